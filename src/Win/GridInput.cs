using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.UserControl
{
	/// <summary>
	/// 录入网格：绑定GridDataSource的表，在最后一行下面输入即新增一行；离开已修改的行时引发RowEditChange。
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

		private bool rowEdited;
		private DataTable gridDataSource;
		private ColmnCollection colmns;

		public GridInput()
		{
			AllowUserToAddRows = true;
			CellValueChanged += delegate(object sender, DataGridViewCellEventArgs e) { rowEdited = true; };
			RowValidating += delegate(object sender, DataGridViewCellCancelEventArgs e)
			{
				if (rowEdited == false || RowEditChange == null) return;
				RowChangeEventArgs args = new RowChangeEventArgs(e.RowIndex + 1);
				RowEditChange(this, args);
				e.Cancel = args.Cancel;
				rowEdited = args.Cancel;
			};
		}

		protected override void OnReadOnlyChanged(System.EventArgs e)
		{
			AllowUserToAddRows = !ReadOnly;
			base.OnReadOnlyChanged(e);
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
				DataSource = value;
				foreach (DataGridViewColumn column in Columns)
				{
					DataRow[] styles = StylesData == null ? new DataRow[0] : StylesData.Select("Kind = 'Grid' AND ColumnName = '" + column.Name + "'");
					column.Visible = styles.Length > 0;
					if (styles.Length > 0) column.HeaderText = styles[0]["Caption"].ToString();
				}
				rowEdited = false;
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
			DataGridViewRow row = ((DataGridView)this).Rows[Row - 1];
			if (row.IsNewRow == false) ((DataRowView)row.DataBoundItem).Delete();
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
				set { ((DataGridView)grid)[columnName, int.Parse(Row.Trim('{', '}')) - 1].ErrorText = value; }
			}
		}
	}
}
