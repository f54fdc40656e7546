/*
 * A window for keeping the materials of one supplier in an editable grid, where each row is saved
 * to the server as soon as the user leaves it. On load it sets the server operation codes and
 * column names in its properties, initializes the input controls, fetches the supplier's rows and
 * locks the supplier code and name boxes. Leaving an edited row runs SaveRow, which inserts rows
 * without an ID and updates rows that have one. A failed save cancels the row change and keeps the
 * user on that row. Deleting, printing and help go through the toolbar, and editing the IsDefault
 * cell is blocked on a row while another row is marked default.
 */
namespace ZENLEREX.Client.Cg
{
	/// <summary>
	/// Relies on the base input form for CommonlyInputInitialize and for the print setup, preview
	/// and print operations, which all take the style code held in InputControlsStylesCode.
	/// </summary>
	public class Cg_SupplierMaterial : ZENLEREX.Win.Frm.FrmBaseInput
	{
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.ToolBar toolBarBase;
        private System.Windows.Forms.ToolBarButton PrintSetButton;
        private System.Windows.Forms.ToolBarButton PrintButton;
        private System.Windows.Forms.ToolBarButton PrintViewButton;
        private System.Windows.Forms.ToolBarButton toolBarButton;
        public System.Windows.Forms.ImageList imageListBase;
        private System.Windows.Forms.ToolBarButton DelButton;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
        private System.Windows.Forms.ToolBarButton SysHelpButton;
        private System.Windows.Forms.ToolBarButton ExitButton;
        private System.ComponentModel.IContainer components = null;
        private ZENLEREX.Win.UserControl.GridInput gridInputAddRow;
        private System.Windows.Forms.Panel panel2;

        /// <summary>
        /// Code and message of the last failed server save. SaveRow writes them and
        /// gridInputAddRow_RowEditChange reads them; they keep the last failure's values until a
        /// later failure replaces them.
        /// </summary>
        private string sErrorCode;
        private string sErrorMessage;

        public Cg_SupplierMaterial()
		{
			InitializeComponent();
		}
     
		 /// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container of designer components is disposed only on an explicit dispose, not
            // when called from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Cg_SupplierMaterial));
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolBarBase = new System.Windows.Forms.ToolBar();
            this.PrintSetButton = new System.Windows.Forms.ToolBarButton();
            this.PrintButton = new System.Windows.Forms.ToolBarButton();
            this.PrintViewButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton = new System.Windows.Forms.ToolBarButton();
            this.DelButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
            this.ExitButton = new System.Windows.Forms.ToolBarButton();
            this.imageListBase = new System.Windows.Forms.ImageList(this.components);
            this.gridInputAddRow = new ZENLEREX.Win.UserControl.GridInput();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridInputAddRow)).BeginInit();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.Controls.Add(this.toolBarBase);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(464, 42);
            this.panel1.TabIndex = 13;
            // 
            // toolBarBase
            // 
            this.toolBarBase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toolBarBase.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.PrintSetButton,
            this.PrintButton,
            this.PrintViewButton,
            this.toolBarButton,
            this.DelButton,
            this.toolBarButton1,
            this.SysHelpButton,
            this.ExitButton});
            this.toolBarBase.ButtonSize = new System.Drawing.Size(37, 39);
            this.toolBarBase.Divider = false;
            this.toolBarBase.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBarBase.DropDownArrows = true;
            this.toolBarBase.ImageList = this.imageListBase;
            this.toolBarBase.Location = new System.Drawing.Point(10, 1);
            this.toolBarBase.Name = "toolBarBase";
            this.toolBarBase.ShowToolTips = true;
            this.toolBarBase.Size = new System.Drawing.Size(465, 43);
            this.toolBarBase.TabIndex = 13;
            this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
            // 
            // PrintSetButton
            // 
            this.PrintSetButton.ImageIndex = 1;
            this.PrintSetButton.Tag = "PrintSetButton";
            this.PrintSetButton.Text = "设置";
            this.PrintSetButton.ToolTipText = "打印设置";
            // 
            // PrintButton
            // 
            this.PrintButton.ImageIndex = 0;
            this.PrintButton.Tag = "PrintButton";
            this.PrintButton.Text = "打印";
            this.PrintButton.ToolTipText = "打印当前表格内容(Ctrl+P)";
            // 
            // PrintViewButton
            // 
            this.PrintViewButton.ImageIndex = 2;
            this.PrintViewButton.Tag = "PrintViewButton";
            this.PrintViewButton.Text = "预览";
            this.PrintViewButton.ToolTipText = "打印预览";
            // 
            // toolBarButton
            // 
            this.toolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // DelButton
            // 
            this.DelButton.ImageIndex = 5;
            this.DelButton.Tag = "DelButton";
            this.DelButton.Text = "删行";
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // SysHelpButton
            // 
            this.SysHelpButton.ImageIndex = 9;
            this.SysHelpButton.Tag = "SysHelpButton";
            this.SysHelpButton.Text = "帮助";
            this.SysHelpButton.ToolTipText = "系统帮助信息(F1)";
            // 
            // ExitButton
            // 
            this.ExitButton.ImageIndex = 10;
            this.ExitButton.Tag = "ExitButton";
            this.ExitButton.Text = "退出";
            // 
            // imageListBase
            // 
            this.imageListBase.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListBase.ImageSize = new System.Drawing.Size(20, 20);
            this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
            this.imageListBase.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(221)))), ((int)(((byte)(231)))));
            // 
            // gridInputAddRow
            // 
            this.gridInputAddRow.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.RestrictRows;
            this.gridInputAddRow.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gridInputAddRow.BackColor = System.Drawing.SystemColors.Window;
            this.gridInputAddRow.CellButtonImage = ((System.Drawing.Image)(resources.GetObject("gridInputAddRow.CellButtonImage")));
            this.gridInputAddRow.Colmns = null;
            this.gridInputAddRow.ColumnInfo = "5,1,0,0,0,75,Columns:";
            this.gridInputAddRow.CopyOperation = false;
            this.gridInputAddRow.DataRows = 8;
            this.gridInputAddRow.DataTableName = "";
            this.gridInputAddRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridInputAddRow.FixedRowHeigth = 21;
            this.gridInputAddRow.GridDataSource = null;
            this.gridInputAddRow.GridStylesCode = "";
            this.gridInputAddRow.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.gridInputAddRow.Location = new System.Drawing.Point(0, 0);
            this.gridInputAddRow.Name = "gridInputAddRow";
            this.gridInputAddRow.OperationState = 0;
            this.gridInputAddRow.Print = false;
            this.gridInputAddRow.ReferenceDataOperation = false;
            this.gridInputAddRow.Resume = true;
            this.gridInputAddRow.ReturnData = true;
            this.gridInputAddRow.RowHeigth = 21;
            this.gridInputAddRow.Rows.Count = 9;
            this.gridInputAddRow.SelectColumnName = "";
            this.gridInputAddRow.ShowDelete = false;
            this.gridInputAddRow.ShowErrMessage = false;
            this.gridInputAddRow.ShowFixedRowInput = false;
            this.gridInputAddRow.ShowInsert = false;
            this.gridInputAddRow.ShowSelectColumn = false;
            this.gridInputAddRow.ShowSumGrid = false;
            this.gridInputAddRow.Size = new System.Drawing.Size(464, 216);
            this.gridInputAddRow.StylesData = null;
            this.gridInputAddRow.StylesDataColmns = null;
            this.gridInputAddRow.StylesDatas = null;
            this.gridInputAddRow.SumGridBackColor = System.Drawing.Color.Empty;
            this.gridInputAddRow.SumLabel = "";
            this.gridInputAddRow.TabIndex = 16;
            this.gridInputAddRow.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridInputAddRow_BeforeEdit);
            this.gridInputAddRow.RowEditChange += new ZENLEREX.Win.UserControl.GridInput.RowChangeEventHandler(this.gridInputAddRow_RowEditChange);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.gridInputAddRow);
            this.panel2.Location = new System.Drawing.Point(0, 80);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(464, 216);
            this.panel2.TabIndex = 17;
            // 
            // Cg_SupplierMaterial
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(236)))), ((int)(((byte)(243)))));
            this.ClientSize = new System.Drawing.Size(464, 293);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "Cg_SupplierMaterial";
            this.StateExplain = false;
            this.Load += new System.EventHandler(this.Cg_SupplierMaterial_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridInputAddRow)).EndInit();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


#region 属性
/// <summary>
/// 控件组外观编码
/// </summary>
        string _InputControlsStylesCode = string.Empty;
        [System.ComponentModel.Description("控件组外观编码"), System.ComponentModel.Category("新增")]
        public string InputControlsStylesCode
        {
            get { return _InputControlsStylesCode; }
            set { _InputControlsStylesCode = value; }
        }
/// <summary>
/// 操作表唯一ID标识,要求网格列ID与表中ID名称相同
/// </summary>
        string _OperationColumnID = string.Empty;
        /// <summary>
        /// Names both the grid column and the table key. A null value in that column of a row means
        /// the row has never been saved, which selects the insert path in SaveRow and the
        /// local-only path in DeleteRowOperation.
        /// </summary>
        [System.ComponentModel.Description("操作表唯一ID标识,要求网格列ID与表中ID名称相同"), System.ComponentModel.Category("新增")]
        public string OperationColumnID
        {
            get { return _OperationColumnID; }
            set { _OperationColumnID = value; }
        }
/// <summary>
/// 查询条件代码
/// </summary>
        string _QueryConditionCode = string.Empty;
        /// <summary>
        /// Used three ways: as the Name sent in the query condition, as the name of the text box
        /// looked up on load, and as the grid column stamped on new rows.
        /// </summary>
        [System.ComponentModel.Description("查询条件代码"), System.ComponentModel.Category("新增")]
        public string QueryConditionCode
        {
            get { return _QueryConditionCode; }
            set { _QueryConditionCode = value; }
        }
/// <summary>
/// 查询条件名称
/// </summary>
        string _QueryConditionName = string.Empty;
        [System.ComponentModel.Description("查询条件名称"), System.ComponentModel.Category("新增")]
        public string QueryConditionName
        {
            get { return _QueryConditionName; }
            set { _QueryConditionName = value; }
        }
/// <summary>
/// 查询条件代码内容
/// </summary>
        string _QueryConditionCodeText = string.Empty;
        /// <summary>
        /// Load never assigns this, so the caller must set it before the form loads. It is the
        /// supplier code sent in the query, written into each new row and shown in the locked box.
        /// </summary>
        [System.ComponentModel.Description("查询条件代码内容"), System.ComponentModel.Category("新增")]
        public string QueryConditionCodeText
        {
            get { return _QueryConditionCodeText; }
            set { _QueryConditionCodeText = value; }
        }
/// <summary>
/// 查询条件名称内容
/// </summary>
        string _QueryConditionNameText = string.Empty;
        [System.ComponentModel.Description("查询条件名称内容"), System.ComponentModel.Category("新增")]
        public string QueryConditionNameText
        {
            get { return _QueryConditionNameText; }
            set { _QueryConditionNameText = value; }
        }
/// <summary>
/// Server端进行查询操作的对象代码
/// </summary>
        string _ServerQueryOperationObjectCode = string.Empty;
        [System.ComponentModel.Description("Server端进行查询操作的对象代码"), System.ComponentModel.Category("新增")]
        public string ServerQueryOperationObjectCode
        {
            get { return _ServerQueryOperationObjectCode; }
            set { _ServerQueryOperationObjectCode = value; }
        }
/// <summary>
/// Server端进行插入操作的对象代码
/// </summary>
        string _ServerInsertOperationObjectCode = string.Empty;
        [System.ComponentModel.Description("Server端进行插入操作的对象代码"), System.ComponentModel.Category("新增")]
        public string ServerInsertOperationObjectCode
        {
            get { return _ServerInsertOperationObjectCode; }
            set { _ServerInsertOperationObjectCode = value; }
        }
/// <summary>
/// Server端进行修改操作的对象代码
/// </summary>
        string _ServerUpdateOperationObjectCode = string.Empty;
        [System.ComponentModel.Description("Server端进行修改操作的对象代码"), System.ComponentModel.Category("新增")]
        public string ServerUpdateOperationObjectCode
        {
            get { return _ServerUpdateOperationObjectCode; }
            set { _ServerUpdateOperationObjectCode = value; }
        }
/// <summary>
/// Server端进行删除操作的对象代码
/// </summary>
        string _ServerDelOperationObjectCode = string.Empty;
        [System.ComponentModel.Description("Server端进行删除操作的对象代码"), System.ComponentModel.Category("新增")]
        public string ServerDelOperationObjectCode
        {
            get { return _ServerDelOperationObjectCode; }
            set { _ServerDelOperationObjectCode = value; }
        }
#endregion
        
#region 加载操作
        /// <summary>
        /// The order matters here. The codes must be assigned before CommonlyInputInitialize and
        /// QueryOperation, because both read them from the properties set just below.
        /// </summary>
        private void Cg_SupplierMaterial_Load(object sender, System.EventArgs e)
        {
            
            QueryConditionCode = "SupplierCode";
            QueryConditionName = "SupplierName";
            OperationColumnID = "SupplierMaterialID";
            ServerQueryOperationObjectCode = "Cg_SupplierMaterial_QueryAll";
            ServerInsertOperationObjectCode = "Cg_SupplierMaterial_Insert";
            ServerUpdateOperationObjectCode = "Cg_SupplierMaterial_Update";
            ServerDelOperationObjectCode = "Cg_SupplierMaterial_Delete";
            InputControlsStylesCode = "Cg_SupplierMaterialList";

            // Takes the style code assigned above; the 0 is passed as it stands.
            this.CommonlyInputInitialize(InputControlsStylesCode, 0);
               
            QueryOperation();
            
            // Looks up the boxes by the names "SupplierCode" and "SupplierName" and fills them
            // from the properties the caller set. If those were not set, the boxes show the empty
            // default.
            ZENLEREX.Win.Common.CommonFunction.FindControl(this, QueryConditionCode).Text = QueryConditionCodeText;
            ZENLEREX.Win.Common.CommonFunction.FindControl(this, QueryConditionName).Text = QueryConditionNameText;
            // Locked because the shown supplier code is the one stamped into every inserted row,
            // so it must not change while the grid is open.
            ZENLEREX.Win.Common.CommonFunction.FindControl(this, QueryConditionCode).Enabled = false;
            ZENLEREX.Win.Common.CommonFunction.FindControl(this, QueryConditionName).Enabled = false;

            //用户权限设置
            if (SecurityOperation() == false)
            {
                // Without edit permission the grid becomes read-only and delete is disabled, while
                // printing and help stay available.
                this.gridInputAddRow.AllowEditing = false;
                this.DelButton.Enabled = false;
            }
        }

#endregion

#region 查询操作
        /// <summary>
        /// 查询操作
        /// </summary>
        public void QueryOperation()
        {
            // Builds a request named by ServerQueryOperationObjectCode with one extra table,
            // QueryCondition, holding a single Name/Value row, for example Name "SupplierCode" and
            // Value set to QueryConditionCodeText.
            ZENLEREX.Win.Common.AccessDataSet sqlDataSet = new ZENLEREX.Win.Common.AccessDataSet();
            System.Data.DataSet dataSet = sqlDataSet.CreatInDataSet(ServerQueryOperationObjectCode);
            System.Data.DataTable dataTable = new System.Data.DataTable("QueryCondition");
            dataTable.Columns.Add("Name");
            dataTable.Columns.Add("Value");
            System.Data.DataRow dataRow = dataTable.NewRow();
            dataRow["Name"] = QueryConditionCode;
            dataRow["Value"] = QueryConditionCodeText;
            dataTable.Rows.Add(dataRow);
            dataSet.Tables.Add(dataTable);
            System.Data.DataSet dataSetT;
            // On success the rows come back in the table "BaseSetDataTable" and are bound to the
            // grid. On failure the first row of the "Exception" table carries the message shown to
            // the user.
            if (ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(dataSet, out dataSetT))
                this.gridInputAddRow.GridDataSource = dataSetT.Tables["BaseSetDataTable"];
            else
                ZENLEREX.Win.Common.MessageWindow.Show(dataSetT.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
                    ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }    
#endregion

#region 工具栏事件操作

        private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Buttons are told apart by their Tag string, not by reference. The two separators
            // have no Tag and return here.
            if (e.Button.Tag == null) return;
            switch (e.Button.Tag.ToString())
            {
                case "PrintSetButton":
                    PrintSetButtonOperation();
                    break;
                case "PrintViewButton":
                    PrintViewButtonOperation();
                    break;
                case "PrintButton":
                    PrintButtonOperation();
                    break;
                case "DelButton":
                    DeleteRowOperation();
                    break;
                case "SysHelpButton":
                    // Help is raised by sending an F1 keystroke to the active window rather than
                    // by a direct call.
                    System.Windows.Forms.SendKeys.Send("{F1}");
                    break;
                case "ExitButton":
                    this.gridInputAddRow.Row = 0;
                    this.Close();
                    break;
                default: break;
            }

        }
        #region 打印设置
        private void PrintSetButtonOperation()
        {
            // Print setup is keyed by the same style code used to initialize the controls.
            base.PrintSetupOperation(InputControlsStylesCode);
        }
        #endregion
        #region 打印预览
        private void PrintViewButtonOperation()
        {
            // Printing works on the control found by the name "gridInputAddRow".
            System.Windows.Forms.Control controlPrint = ZENLEREX.Win.Common.CommonFunction.FindControl(this, "gridInputAddRow");
            base.PrintViewOperation(InputControlsStylesCode, controlPrint);
        }
        #endregion
        #region 打印
        private void PrintButtonOperation()
        {
            // Uses the same name lookup as the preview, so the grid is printed only while it keeps
            // the name "gridInputAddRow".
            System.Windows.Forms.Control controlPrint = ZENLEREX.Win.Common.CommonFunction.FindControl(this, "gridInputAddRow");
            base.PrintOperation(InputControlsStylesCode, controlPrint);
        }
        #endregion

#endregion

#region 行状态改变事件操作
        /// <summary>
        /// Fires when the user leaves an edited row. A failed save sets e.Cancel and moves the
        /// selection back to that row, so the user cannot leave it until it saves.
        /// </summary>
        private void gridInputAddRow_RowEditChange(object sender, ZENLEREX.Win.UserControl.GridInput.RowChangeEventArgs e)
        {
            //行状态改变事件操作
            if (SaveRow(e.Row) == false)
            {
                e.Cancel = true;
                this.gridInputAddRow.Row = e.Row;
                // Only error code "2601" also marks the MaterialCode cell and moves the cursor to
                // that column; other failures show only the message box. The marker key is the row
                // in braces, for example "{3}" for row 3.
                if (sErrorCode == "2601")
                {
                    this.gridInputAddRow.Colmns["MaterialCode"].ValidityValue["{" + e.Row + "}"] = sErrorMessage;
                    this.gridInputAddRow.Col = this.gridInputAddRow.Cols["MaterialCode"].Index;
                }

            }
        }

#endregion

#region 保存行操作
        /// <summary>
        /// Returns true when the server accepted the row. On false the message has already been
        /// shown and sErrorCode/sErrorMessage hold the failure.
        /// </summary>
        private bool SaveRow(int CurrentRow)
        {
            // A null ID means the row is new, so it is inserted; otherwise the existing record is
            // updated.
            if (this.gridInputAddRow[CurrentRow, OperationColumnID] == null)   //增加
            {
                // The supplier code is written into the row before its data is read out, so the
                // inserted record belongs to the current supplier.
                this.gridInputAddRow[CurrentRow, QueryConditionCode] = QueryConditionCodeText;
                ZENLEREX.Win.Common.AccessDataSet sqlDataSet = new ZENLEREX.Win.Common.AccessDataSet();
                System.Data.DataSet dataSet = sqlDataSet.CreatInDataSet(ServerInsertOperationObjectCode);
                dataSet.Tables.Add(this.gridInputAddRow.GetGridRowData(CurrentRow));
                System.Data.DataSet dataSetT;
                if (ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(dataSet, out dataSetT))
                {
                    // The new ID from "CurrentID" is stored in the row, so a later edit of the
                    // same row takes the update path instead of inserting it again.
                    this.gridInputAddRow[CurrentRow, OperationColumnID] = dataSetT.Tables["CurrentID"].Rows[0]["Value"].ToString();
                    return true;
                }
                else
                {
                    ZENLEREX.Win.Common.MessageWindow.Show(dataSetT.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
                        ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    // Kept for gridInputAddRow_RowEditChange, which decides from the code whether
                    // to mark the material cell.
                    sErrorCode = dataSetT.Tables["Exception"].Rows[0]["Code"].ToString();
                    sErrorMessage = dataSetT.Tables["Exception"].Rows[0]["Message"].ToString();
                    return false;
                }
            }
            else   //更新
            {
                // The update sends the whole row as GetGridRowData returns it, keyed by the ID
                // column already in the row.
                ZENLEREX.Win.Common.AccessDataSet sqlDataSet = new ZENLEREX.Win.Common.AccessDataSet();
                System.Data.DataSet dataSet = sqlDataSet.CreatInDataSet(ServerUpdateOperationObjectCode);
                dataSet.Tables.Add(this.gridInputAddRow.GetGridRowData(CurrentRow));
                System.Data.DataSet dataSetT;
                if (ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(dataSet, out dataSetT))
                    return true;
                else
                {
                    ZENLEREX.Win.Common.MessageWindow.Show(dataSetT.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
                        ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    sErrorCode = dataSetT.Tables["Exception"].Rows[0]["Code"].ToString();
                    sErrorMessage = dataSetT.Tables["Exception"].Rows[0]["Message"].ToString();
                    return false;
                }
            }
        }
#endregion

#region 删除行操作
        /// <summary>
        /// 删除行操作
        /// </summary>
        private void DeleteRowOperation()
        {
            // Does nothing when there are no data rows or the cursor is on the last fixed row. For
            // example, with one fixed row and Rows.Count 1, or with Row 0, it returns at once.
            if (this.gridInputAddRow.Rows.Count == this.gridInputAddRow.Rows.Fixed || this.gridInputAddRow.Row == this.gridInputAddRow.Rows.Fixed - 1) return;
            // A row never saved has no server record, so it is only removed from the grid.
            if (this.gridInputAddRow[this.gridInputAddRow.Row, OperationColumnID] == null)
                this.gridInputAddRow.DelRow(this.gridInputAddRow.Row);
            else
            {
                ZENLEREX.Win.Common.AccessDataSet sqlDataSet = new ZENLEREX.Win.Common.AccessDataSet();
                System.Data.DataSet dataSet = sqlDataSet.CreatInDataSet(ServerDelOperationObjectCode);
                System.Data.DataTable dataTable = new System.Data.DataTable("QueryCondition");
                dataTable.Columns.Add("Name");
                dataTable.Columns.Add("Value");
                System.Data.DataRow dataRow = dataTable.NewRow();
                dataRow["Name"] = OperationColumnID;
                // The delete request carries the row's ID as a single Name/Value pair, in the same
                // shape as the query condition.
                dataRow["Value"] = this.gridInputAddRow[this.gridInputAddRow.Row, OperationColumnID];
                dataTable.Rows.Add(dataRow);
                dataSet.Tables.Add(dataTable);
                System.Data.DataSet dataSetT;
                // The row leaves the grid only after the server confirms the delete; on failure it
                // stays and the message is shown.
                if (ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(dataSet, out dataSetT))
                    this.gridInputAddRow.DelRow(this.gridInputAddRow.Row);
                else
                    ZENLEREX.Win.Common.MessageWindow.Show(dataSetT.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),
                    ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
#endregion

#region 当前行单据数据合法性验证
        /// <summary>
        /// 当前行单据数据合法性验证
        /// </summary>
        private bool ThisBillDataValidity(int CurrentRow)
        {
            // Returns true when the IsDefault cell of this row may be edited. If this row is
            // already default it may always be turned off. Otherwise any default row blocks it:
            // with row 2 default, row 3 gets false while row 2 gets true.
            int count = 0;
            if (this.gridInputAddRow[CurrentRow, "IsDefault"] != null && this.gridInputAddRow[CurrentRow, "IsDefault"].ToString().Trim() == "True")
                return true;
            // Counts default rows over the data rows only, starting past the fixed rows, with this
            // row included; this row is not default once the check above has passed.
            for (int index = this.gridInputAddRow.Rows.Fixed; index < this.gridInputAddRow.Rows.Count; index++)
            {
                if (this.gridInputAddRow[index, "IsDefault"] != null && this.gridInputAddRow[index, "IsDefault"].ToString().Trim() == "True")
                    count++;
            }
            if (count > 0)
                return false;
            else
                return true;
        }

        #endregion

        private void gridInputAddRow_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Only the IsDefault column is checked here; edits in other columns are never
            // cancelled by this handler.
            if (this.gridInputAddRow.Cols[e.Col].Name.Trim() == "IsDefault" && ThisBillDataValidity(e.Row) == false)
                e.Cancel = true;
        }
        
#region 安全控制 窗口加载调用方法
        ///<summary>
        ///操作权限安全过滤编辑权限SecurityOperation
        /// </summary>
       bool SecurityOperation()
       {
           // Permission is checked against this menu name, with false passed as it stands; the
           // result decides whether editing and delete stay enabled on load.
           string MenuName = "Gy_Supplier_Edit";   //根据菜单名称控制按钮权限
           return ZENLEREX.Win.Common.CommonFunction.Security(MenuName,false);
       }
#endregion
	}
}
