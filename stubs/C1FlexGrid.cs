// Stand-in for the C1FlexGrid grid library, which no package registry serves: the members that the
// supplier module calls, built on WinForms' DataGridView. As in the library, row 0 and column 0 are
// the fixed header row and column, so the grid's row r is the view's row r - 1, and so for columns.
namespace C1.Win.C1FlexGrid
{
    public enum AllowMergingEnum { None, Free, RestrictRows, RestrictCols, RestrictAll }

    public enum AllowSortingEnum { None, SingleColumn, MultiColumn }

    public enum KeyActionEnum { None, MoveDown, MoveAcross, MoveAcrossOut }

    public delegate void RowColEventHandler(object sender, RowColEventArgs e);

    public class RowColEventArgs : System.EventArgs
    {
        public RowColEventArgs(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public int Row { get; private set; }
        public int Col { get; private set; }
        public bool Cancel { get; set; }
    }

    public class C1FlexGrid : System.Windows.Forms.DataGridView
    {
        public C1FlexGrid()
        {
            Rows = new RowCollection(this);
            Cols = new ColumnCollection(this);
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            CellBeginEdit += delegate(object sender, System.Windows.Forms.DataGridViewCellCancelEventArgs e)
            {
                RowColEventArgs args = new RowColEventArgs(e.RowIndex + 1, e.ColumnIndex + 1);
                if (BeforeEdit != null) BeforeEdit(this, args);
                e.Cancel = args.Cancel;
            };
        }

        public event RowColEventHandler BeforeEdit;

        /// <summary>The view's check box cell toggles even where BeforeEdit cancels its edit, so the edit begins here first.</summary>
        protected override void OnCellContentClick(System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            if (base[e.ColumnIndex, e.RowIndex] is System.Windows.Forms.DataGridViewCheckBoxCell && !IsCurrentCellInEditMode && !BeginEdit(false)) return;
            base.OnCellContentClick(e);
        }

        public new RowCollection Rows { get; private set; }
        public ColumnCollection Cols { get; private set; }
        public AllowMergingEnum AllowMerging { get; set; }
        public AllowSortingEnum AllowSorting { get; set; }
        public KeyActionEnum KeyActionEnter { get; set; }
        public System.Drawing.Image CellButtonImage { get; set; }
        public string ColumnInfo { get; set; }

        public bool AllowEditing
        {
            get { return !ReadOnly; }
            set { ReadOnly = !value; }
        }

        /// <summary>The current row; 0, the header row, when no cell is current.</summary>
        public int Row
        {
            get { return CurrentCell == null ? 0 : CurrentCell.RowIndex + 1; }
            set
            {
                if (value == Row) return;
                CurrentCell = value < 1 ? null : base[CurrentCell == null ? Columns.GetFirstColumn(System.Windows.Forms.DataGridViewElementStates.Visible).Index : CurrentCell.ColumnIndex, value - 1];
            }
        }

        public int Col
        {
            get { return CurrentCell == null ? 0 : CurrentCell.ColumnIndex + 1; }
            set { CurrentCell = base[value - 1, CurrentCell.RowIndex]; }
        }

        /// <summary>The value of a data cell; null where the cell is empty.</summary>
        public object this[int row, string columnName]
        {
            get
            {
                object value = base[columnName, row - 1].Value;
                return value is System.DBNull ? null : value;
            }
            set { base[columnName, row - 1].Value = value; }
        }

        public class RowCollection
        {
            readonly C1FlexGrid grid;

            public RowCollection(C1FlexGrid grid)
            {
                this.grid = grid;
                Fixed = 1;
            }

            public int Fixed { get; set; }

            /// <summary>The fixed rows and the view's rows; the view's rows follow the bound table, so a count set beforehand is not kept.</summary>
            public int Count
            {
                get { return Fixed + ((System.Windows.Forms.DataGridView)grid).Rows.Count; }
                set { }
            }
        }

        public class Column
        {
            public Column(System.Windows.Forms.DataGridViewColumn column)
            {
                Index = column.Index + 1;
                Name = column.Name;
            }

            public int Index { get; private set; }
            public string Name { get; private set; }
        }

        public class ColumnCollection
        {
            readonly C1FlexGrid grid;

            public ColumnCollection(C1FlexGrid grid)
            {
                this.grid = grid;
            }

            public Column this[string name]
            {
                get { return new Column(grid.Columns[name]); }
            }

            public Column this[int index]
            {
                get { return new Column(grid.Columns[index - 1]); }
            }
        }
    }
}
