/*
 * List window with a toolbar, a title bar whose label is named "QueryCondition", and a read-only
 * query grid. QueryOperation fills the grid from the server using QueryCondition. DeleteOperation
 * builds a one-row condition from the current row's key column. Once the server succeeds, it
 * removes that row from the grid and commits the change to QueryReturnTable.
 */
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 列表窗体：工具栏、显示查询条件的标题栏和只读的查询网格
	/// </summary>
	public class FrmList : FrmBaseInput
	{
		public ToolBar toolBarBase = new ToolBar();
		public ImageList imageListBase = new ImageList();
		public Panel TitleBar = new Panel();
		public ZENLEREX.Win.UserControl.GridInput gridQuery1 = new ZENLEREX.Win.UserControl.GridInput();
		/// <summary>
		/// 当前行的查询条件(Name/Value)
		/// </summary>
		public DataTable BrowseRowQueryCondition = new DataTable("QueryCondition");

		public FrmList()
		{
			toolBarBase.Appearance = ToolBarAppearance.Flat;
			toolBarBase.ButtonSize = new System.Drawing.Size(37, 39);
			toolBarBase.ImageList = imageListBase;
			toolBarBase.ShowToolTips = true;
			TitleBar.Dock = DockStyle.Top;
			TitleBar.Height = 24;
			TitleBar.Controls.Add(new Label { Name = "QueryCondition", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft });
			gridQuery1.Dock = DockStyle.Fill;
			gridQuery1.AllowEditing = false;
			gridQuery1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			// The fill grid is added first and the toolbar last. This way the toolbar docks at the
			// very top, the title bar sits below it, and the grid takes the rest.
			Controls.Add(gridQuery1);
			Controls.Add(TitleBar);
			Controls.Add(toolBarBase);
			BrowseRowQueryCondition.Columns.Add("Name");
			BrowseRowQueryCondition.Columns.Add("Value");
			KeyPreview = true;
		}

		/// <summary>
		/// 当前行查询条件的字段名
		/// </summary>
		public string BrowseQueryConditionColmnsCode { get; set; }
		public string InputControlsStylesCode { get; set; }
		public string ServerQueryOperationObjectCode { get; set; }
		public string ServerDelOperationObjectCode { get; set; }
		/// <summary>
		/// 为true时装载窗体即按QueryCondition查询，不显示查询条件窗体
		/// </summary>
		public bool ShowFormQuery { get; set; }
		public DataTable QueryCondition { get; set; }
		/// <summary>
		/// 查询结果，网格显示的表
		/// </summary>
		public DataTable QueryReturnTable { get; set; }

		protected override void OnLoad(System.EventArgs e)
		{
			// This runs before base.OnLoad so the generated controls and the grid's style rows
			// exist when Load handlers run.
			CommonlyInputInitialize(InputControlsStylesCode, 0);
			base.OnLoad(e);
		}

		/// <summary>
		/// 按QueryCondition查询，结果显示在网格中
		/// </summary>
		public void QueryOperation()
		{
			DataSet dataSet = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet(ServerQueryOperationObjectCode);
			// A copy is added because a DataTable can belong to only one DataSet.
			dataSet.Tables.Add(QueryCondition.Copy());
			DataSet outDataSet;
			if (ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(dataSet, out outDataSet))
			{
				// Grid columns are shown according to the style rows set in OnLoad, so this call
				// must come after loading.
				QueryReturnTable = outDataSet.Tables["BaseSetDataTable"];
				gridQuery1.GridDataSource = QueryReturnTable;
			}
			else
				ShowException(outDataSet);
		}

		/// <summary>
		/// 在服务端删除当前行的记录，再从网格中删除
		/// </summary>
		public void DeleteOperation()
		{
			// There is nothing to delete when the grid has only fixed rows or the current row is a
			// fixed one.
			if (gridQuery1.Rows.Count == gridQuery1.Rows.Fixed || gridQuery1.Row < gridQuery1.Rows.Fixed) return;
			UpdateBrowseRowQueryCondition();
			DataSet dataSet = new ZENLEREX.Win.Common.AccessDataSet().CreatInDataSet(ServerDelOperationObjectCode);
			dataSet.Tables.Add(BrowseRowQueryCondition.Copy());
			DataSet outDataSet;
			if (ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(dataSet, out outDataSet))
			{
				gridQuery1.DelRow(gridQuery1.Row);
				// AcceptChanges commits the deletion, so the row is removed from the table rather
				// than only marked.
				QueryReturnTable.AcceptChanges();
			}
			else
				ShowException(outDataSet);
		}

		/// <summary>
		/// 当前行查询条件改为当前行关键字段的值
		/// </summary>
		public void UpdateBrowseRowQueryCondition()
		{
			BrowseRowQueryCondition.Rows.Clear();
			// Clearing first keeps the condition to a single Name/Value pair: the key column name
			// and the current row's value in it.
			BrowseRowQueryCondition.Rows.Add(BrowseQueryConditionColmnsCode, gridQuery1[gridQuery1.Row, BrowseQueryConditionColmnsCode].ToString());
		}
	}

	public class CommonProcess
	{
		/// <summary>
		/// 在容器中按名称找到控件，显示文字
		/// </summary>
		public void BrowseRowData(Control Container, string ControlName, string Text)
		{
			ZENLEREX.Win.Common.CommonFunction.FindControl(Container, ControlName).Text = Text;
		}
	}
}
