/*
 * Editable grid bound to a DataTable. While editable it keeps one blank row at the end and adds
 * another as soon as that row is written to. It tracks the last edited row and raises
 * RowEditChange when the current cell leaves it, moving back if the handler cancels. Row numbers
 * it takes or raises are the view's index plus one.
 */
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 录入网格：绑定GridDataSource的表，在最后的空行中输入即新增一行；离开已修改的行时引发RowEditChange。
	/// 列标题取自StylesData，没有外观行的列不显示。
	/// </summary>
	public class GridInput : C1.Win.C1FlexGrid.C1FlexGrid
	{
		public delegate void RowChangeEventHandler(object sender, RowChangeEventArgs e);

		public class RowChangeEventArgs : System.EventArgs
		{
			public RowChangeEventArgs(int Row)
			{
				this.Row = Row;
			}

			public int Row { get; private set; }
			public bool Cancel { get; set; }
		}

		/// <summary>
		/// 离开已修改的行时发生，Cancel为true时光标留在该行
		/// </summary>
		public event RowChangeEventHandler RowEditChange;

		private int editedRow = -1;
		private DataRow blankRow;
		private DataTable gridDataSource;
		private ColmnCollection colmns;

		public GridInput()
		{
			CellValueChanged += delegate(object sender, DataGridViewCellEventArgs e)
			{
				editedRow = e.RowIndex;
				// The cast reaches the view's own Rows, which the base class hides with a new
				// Rows. Writing into the blank row turns it into a data row, so a fresh blank row
				// is added.
				if (blankRow != null && ((DataRowView)((DataGridView)this).Rows[e.RowIndex].DataBoundItem).Row == blankRow)
					blankRow = gridDataSource.Rows.Add();
			};
			CurrentCellChanged += delegate
			{
				int row = editedRow;
				// The handler returns when nothing was edited, the cell is still on the edited
				// row, or no handler is attached.
				if (row < 0 || CurrentCell != null && CurrentCell.RowIndex == row || RowEditChange == null) return;
				//事件处理中移动光标或写入单元格时不再引发
				editedRow = -1;
				RowChangeEventArgs args = new RowChangeEventArgs(row + 1);
				RowEditChange(this, args);
				// editedRow is cleared again because the handler's own writes set it through
				// CellValueChanged.
				editedRow = -1;
				if (args.Cancel == false) return;
				// Moving back raises CurrentCellChanged again, which returns at once because
				// editedRow is -1. editedRow is then restored so that leaving the row again raises
				// the event again.
				Row = row + 1;
				editedRow = row;
			};
		}

		/// <summary>
		/// 可编辑时表的最后总有一个空行，在其中输入即新增一行
		/// </summary>
		protected override void OnReadOnlyChanged(System.EventArgs e)
		{
			base.OnReadOnlyChanged(e);
			if (ReadOnly && blankRow != null)
				blankRow.Delete();
			blankRow = ReadOnly || gridDataSource == null ? null : gridDataSource.Rows.Add();
		}

		public bool CopyOperation { get; set; }
		public int DataRows { get; set; }
		public string DataTableName { get; set; }
		public int FixedRowHeigth { get; set; }
		public string GridStylesCode { get; set; }
		public int OperationState { get; set; }
		public bool Print { get; set; }
		public bool ReferenceDataOperation { get; set; }
		public bool Resume { get; set; }
		public bool ReturnData { get; set; }
		public int RowHeigth { get; set; }
		public string SelectColumnName { get; set; }
		public bool ShowDelete { get; set; }
		public bool ShowErrMessage { get; set; }
		public bool ShowFixedRowInput { get; set; }
		public bool ShowInsert { get; set; }
		public bool ShowSelectColumn { get; set; }
		public bool ShowSumGrid { get; set; }
		/// <summary>
		/// 外观数据：每列一行(ColumnName、Caption、Kind)
		/// </summary>
		public DataTable StylesData { get; set; }
		public DataTable StylesDataColmns { get; set; }
		public DataSet StylesDatas { get; set; }
		public System.Drawing.Color SumGridBackColor { get; set; }
		public string SumLabel { get; set; }

		/// <summary>
		/// 网格绑定的表
		/// </summary>
		public DataTable GridDataSource
		{
			get { return gridDataSource; }
			set
			{
				gridDataSource = value;
				blankRow = ReadOnly || value == null ? null : value.Rows.Add();
				DataSource = value;
				foreach (DataGridViewColumn column in Columns)
				{
					// Columns without a Grid style row are hidden, so StylesData must be set
					// before this. Example: a style row (ColumnName X, Caption Y, Kind Grid) shows
					// column X headed Y.
					DataRow[] styles = StylesData == null ? new DataRow[0] : StylesData.Select("Kind = 'Grid' AND ColumnName = '" + column.Name + "'");
					column.Visible = styles.Length > 0;
					if (styles.Length > 0) column.HeaderText = styles[0]["Caption"].ToString();
				}
				editedRow = -1;
			}
		}

		public ColmnCollection Colmns
		{
			get { return colmns ?? (colmns = new ColmnCollection(this)); }
			set { colmns = value; }
		}

		/// <summary>
		/// 取得一行数据，生成只有该行的表
		/// </summary>
		public DataTable GetGridRowData(int Row)
		{
			DataTable dataTable = gridDataSource.Clone();
			DataRow dataRow = dataTable.Rows.Add();
			foreach (DataColumn column in dataTable.Columns)
				dataRow[column] = base[column.ColumnName, Row - 1].Value ?? System.DBNull.Value;
			return dataTable;
		}

		/// <summary>
		/// 删除一行，同时从绑定的表中删除
		/// </summary>
		public void DelRow(int Row)
		{
			DataRowView row = (DataRowView)((DataGridView)this).Rows[Row - 1].DataBoundItem;
			// The blank row is never deleted, so it stays available for input.
			if (row.Row == blankRow) return;
			editedRow = -1;
			row.Delete();
		}

		public class ColmnCollection
		{
			private GridInput grid;

			public ColmnCollection(GridInput Grid)
			{
				grid = Grid;
			}

			public Colmn this[string Name]
			{
				get { return new Colmn(grid, Name); }
			}
		}

		public class Colmn
		{
			public Colmn(GridInput Grid, string Name)
			{
				ValidityValue = new CellMessages(Grid, Name);
			}

			/// <summary>
			/// 按"{行号}"标记该列单元格的错误信息
			/// </summary>
			public CellMessages ValidityValue { get; private set; }
		}

		public class CellMessages
		{
			private GridInput grid;
			private string columnName;

			public CellMessages(GridInput Grid, string ColumnName)
			{
				grid = Grid;
				columnName = ColumnName;
			}

			public string this[string Row]
			{
				// Example: "{3}" parses to 3 and sets the error text of this column's cell in view
				// row 2.
				set { ((DataGridView)grid)[columnName, int.Parse(Row.Trim('{', '}')) - 1].ErrorText = value; }
			}
		}
	}
}
