/*
 * Base window that builds input controls from a style code and prints a grid. Style rows come from
 * an embedded CSV, which is cached once per process. CommonlyInputInitialize lays out Text and
 * Check rows as controls named after their column, records InputBottom for PlaceButtons, and hands
 * the same rows to every nested GridInput. Printing shares one PrintDocument, and printRow carries
 * over between pages so long grids continue onto later pages.
 */
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 录入窗体基类：按外观编码生成录入控件，打印网格
	/// </summary>
	public class FrmBaseInput : Form
	{
		private static DataTable allStylesData;
		private PrintDocument printDocument = new PrintDocument();
		private DataGridView printGrid;
		private int printRow;

		/// <summary>
		/// 当前外观编码的外观数据
		/// </summary>
		protected DataTable StylesData;
		/// <summary>
		/// 录入控件的下边界
		/// </summary>
		protected int InputBottom;

		public FrmBaseInput()
		{
			printDocument.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);
		}

		public bool StateExplain { get; set; }

		/// <summary>
		/// 取得外观编码的外观数据(Styles.csv：外观编码、列名、标题、类型Text/Check/Grid、是否必填)
		/// </summary>
		public static DataTable GetStylesData(string StylesCode)
		{
			// The CSV is loaded on the first call only. Its first line names the columns, and
			// every later line is split on each comma, so values cannot contain commas.
			if (allStylesData == null)
			{
				allStylesData = new DataTable("Styles");
				using (System.IO.StreamReader reader = new System.IO.StreamReader(typeof(FrmBaseInput).Assembly.GetManifestResourceStream("ZENLEREX.Win.Frm.Styles.csv")))
				{
					foreach (string column in reader.ReadLine().Split(','))
						allStylesData.Columns.Add(column);
					for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
						allStylesData.Rows.Add(line.Split(','));
				}
			}
			// Clone copies only the columns, so each caller gets its own table of matching rows
			// and cannot change the cache. An unknown code gives an empty table.
			DataTable stylesData = allStylesData.Clone();
			foreach (DataRow dataRow in allStylesData.Rows)
				if (dataRow["StylesCode"].ToString() == StylesCode) stylesData.ImportRow(dataRow);
			return stylesData;
		}

		/// <summary>
		/// 按外观编码在窗体上部停靠控件下面的空白处生成录入控件(以列名命名)，并把外观数据交给窗体上的网格
		/// </summary>
		public void CommonlyInputInitialize(string StylesCode, int Top)
		{
			StylesData = GetStylesData(StylesCode);
			int x = 10, y = Top + 10;
			foreach (Control control in Controls)
				if (control.Dock == DockStyle.Top) y = System.Math.Max(y, control.Bottom + Top + 4);
			InputBottom = y;
			foreach (DataRow dataRow in StylesData.Rows)
			{
				Control control;
				if (dataRow["Kind"].ToString() == "Text")
					control = new ZENLEREX.Win.UserControl.MyInputText(dataRow["Caption"].ToString());
				else if (dataRow["Kind"].ToString() == "Check")
					control = new CheckBox { Text = dataRow["Caption"].ToString(), Width = 220 };
				else
					continue;
				control.Name = dataRow["ColumnName"].ToString();
				// A control wraps to a new row when it would pass the right edge. With a width of
				// 480 and 220-pixel controls, the first two go at x 10 and 240, and the third
				// wraps to x 10 one 28-pixel row lower.
				if (x + control.Width > ClientSize.Width)
				{
					x = 10;
					y += 28;
				}
				control.Location = new Point(x, y);
				x += control.Width + 10;
				InputBottom = y + 28;
				Controls.Add(control);
			}
			SetGridStylesData(this);
		}

		private void SetGridStylesData(Control Parent)
		{
			foreach (Control control in Parent.Controls)
			{
				if (control is ZENLEREX.Win.UserControl.GridInput)
					((ZENLEREX.Win.UserControl.GridInput)control).StylesData = StylesData;
				SetGridStylesData(control);
			}
		}

		/// <summary>
		/// 生成对话框按钮，由窗体设计器设为可见
		/// </summary>
		protected static Button CreateButton(string Name, string Text)
		{
			// The method is static because derived classes call it from field initializers.
			return new Button { Name = Name, Text = Text, Visible = false };
		}

		/// <summary>
		/// 对话框按钮放在录入控件下面的右侧
		/// </summary>
		protected void PlaceButtons(Button First, Button Second)
		{
			First.Location = new Point(ClientSize.Width - 180, InputBottom + 12);
			Second.Location = new Point(ClientSize.Width - 90, InputBottom + 12);
		}

		public Control FindControl(string Name)
		{
			return ZENLEREX.Win.Common.CommonFunction.FindControl(this, Name);
		}

		/// <summary>
		/// 显示服务端返回的异常信息
		/// </summary>
		protected static void ShowException(DataSet OutDataSet)
		{
			ZENLEREX.Win.Common.MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(), ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		#region 打印
		public void PrintSetupOperation(string StylesCode)
		{
			using (PageSetupDialog dialog = new PageSetupDialog())
			{
				dialog.Document = printDocument;
				dialog.ShowDialog(this);
			}
		}

		public void PrintViewOperation(string StylesCode, Control PrintControl)
		{
			SetPrintGrid(StylesCode, PrintControl);
			using (PrintPreviewDialog dialog = new PrintPreviewDialog())
			{
				dialog.Document = printDocument;
				dialog.ShowDialog(this);
			}
		}

		public void PrintOperation(string StylesCode, Control PrintControl)
		{
			SetPrintGrid(StylesCode, PrintControl);
			// StandardPrintController prints without the progress dialog that is shown by default.
			printDocument.PrintController = new StandardPrintController();
			printDocument.Print();
		}

		private void SetPrintGrid(string StylesCode, Control PrintControl)
		{
			// PrintControl must be a DataGridView, or the cast throws.
			printGrid = (DataGridView)PrintControl;
			printDocument.DocumentName = StylesCode;
		}

		/// <summary>
		/// 打印网格的可见列：标题行，然后逐行打印，一页放不下时续页
		/// </summary>
		private void PrintDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			float height = Font.GetHeight(e.Graphics) + 6;
			float y = e.MarginBounds.Top;
			PrintLine(e, y, null);
			// Example: with margins from 100 to 1000 and a line height of 20, the header prints at
			// 100 and rows at 120 through 980, which gives 44 rows per page. The next page resumes
			// at printRow.
			for (y += height; printRow < printGrid.Rows.Count && y + height <= e.MarginBounds.Bottom; printRow++)
			{
				PrintLine(e, y, printGrid.Rows[printRow]);
				y += height;
			}
			e.HasMorePages = printRow < printGrid.Rows.Count;
			// printRow is reset after the last page, so the next preview or print starts again
			// from the first row.
			if (e.HasMorePages == false) printRow = 0;
		}

		private void PrintLine(PrintPageEventArgs e, float y, DataGridViewRow row)
		{
			float x = e.MarginBounds.Left;
			foreach (DataGridViewColumn column in printGrid.Columns)
			{
				if (column.Visible == false) continue;
				// A null row prints the header line. Hidden columns are skipped, and x advances by
				// each column's on-screen width.
				object text = row == null ? column.HeaderText : row.Cells[column.Index].FormattedValue;
				e.Graphics.DrawString(System.Convert.ToString(text), Font, Brushes.Black, x, y);
				x += column.Width;
			}
		}
		#endregion
	}
}
