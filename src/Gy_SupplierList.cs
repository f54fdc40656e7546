using System.Windows.Forms;

namespace ZENLEREX.Client.Cg
{
	/// <summary>
	/// Gy_SupplierList 的摘要说明。
	/// </summary>
	public class Gy_SupplierList : ZENLEREX.Win.Frm.FrmList
	{
		private System.Windows.Forms.ToolBarButton AddButton;
		private System.Windows.Forms.ToolBarButton UpdateButton;
		private System.Windows.Forms.ToolBarButton DelButton;
		private System.Windows.Forms.ToolBarButton ExitButton;
		private System.Windows.Forms.ToolBarButton CopyButton;
		private System.Windows.Forms.ToolBarButton RefreshButton;
		private System.Windows.Forms.ToolBarButton SysHelpButton;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton BrowseButton;
		private System.Windows.Forms.ToolBarButton QueryButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton MaterialButton;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Gy_SupplierList()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Gy_SupplierList));
			this.CopyButton = new System.Windows.Forms.ToolBarButton();
			this.AddButton = new System.Windows.Forms.ToolBarButton();
			this.UpdateButton = new System.Windows.Forms.ToolBarButton();
			this.DelButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.RefreshButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.SysHelpButton = new System.Windows.Forms.ToolBarButton();
			this.ExitButton = new System.Windows.Forms.ToolBarButton();
			this.BrowseButton = new System.Windows.Forms.ToolBarButton();
			this.QueryButton = new System.Windows.Forms.ToolBarButton();
			this.MaterialButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).BeginInit();
			// 
			// gridQuery1
			// 
			this.gridQuery1.Name = "gridQuery1";
			this.gridQuery1.Rows.Count = 2;
			this.gridQuery1.DoubleClick += new System.EventHandler(this.gridQuery1_DoubleClick);
			// 
			// toolBarBase
			// 
			this.toolBarBase.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.BrowseButton,
																							this.CopyButton,
																							this.AddButton,
																							this.UpdateButton,
																							this.DelButton,
																							this.toolBarButton5,
																							this.MaterialButton,
																							this.toolBarButton1,
																							this.QueryButton,
																							this.RefreshButton,
																							this.toolBarButton4,
																							this.SysHelpButton,
																							this.ExitButton});
			this.toolBarBase.Name = "toolBarBase";
			this.toolBarBase.Size = new System.Drawing.Size(1152, 43);
			this.toolBarBase.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarBase_ButtonClick);
			// 
			// imageListBase
			// 
			this.imageListBase.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBase.ImageStream")));
			// 
			// TitleBar
			// 
			this.TitleBar.Name = "TitleBar";
			// 
			// CopyButton
			// 
			this.CopyButton.ImageIndex = 7;
			this.CopyButton.Tag = "CopyButton";
			this.CopyButton.Text = "复制";
			this.CopyButton.ToolTipText = "通过复制当前记录内容来新增一条记录(Ctrl+C)";
			// 
			// AddButton
			// 
			this.AddButton.ImageIndex = 3;
			this.AddButton.Tag = "AddButton";
			this.AddButton.Text = "新增";
			this.AddButton.ToolTipText = "新增一条记录(F5)";
			// 
			// UpdateButton
			// 
			this.UpdateButton.ImageIndex = 4;
			this.UpdateButton.Tag = "UpdateButton";
			this.UpdateButton.Text = "修改";
			this.UpdateButton.ToolTipText = "修改当前记录内容(F3)";
			// 
			// DelButton
			// 
			this.DelButton.ImageIndex = 5;
			this.DelButton.Tag = "DelButton";
			this.DelButton.Text = "删除";
			this.DelButton.ToolTipText = "删除当前记录内容";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.Pushed = true;
			this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// RefreshButton
			// 
			this.RefreshButton.ImageIndex = 8;
			this.RefreshButton.Tag = "RefreshButton";
			this.RefreshButton.Text = "刷新";
			this.RefreshButton.ToolTipText = "刷新当前表格内容";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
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
			this.ExitButton.ToolTipText = "退出窗体";
			// 
			// BrowseButton
			// 
			this.BrowseButton.ImageIndex = 6;
			this.BrowseButton.Tag = "BrowseButton";
			this.BrowseButton.Text = "浏览";
			this.BrowseButton.ToolTipText = "浏览当前记录详细内容";
			// 
			// QueryButton
			// 
			this.QueryButton.ImageIndex = 11;
			this.QueryButton.Tag = "QueryButton";
			this.QueryButton.Text = "查询";
			this.QueryButton.ToolTipText = "查询(Ctrl+F)";
			// 
			// MaterialButton
			// 
			this.MaterialButton.ImageIndex = 15;
			this.MaterialButton.Tag = "MaterialButton";
			this.MaterialButton.Text = "物料";
			this.MaterialButton.ToolTipText = "供应商物料对应表";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// Gy_SupplierList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.BrowseQueryConditionColmnsCode = "SupplierCode";
			this.ClientSize = new System.Drawing.Size(592, 323);
			this.InputControlsStylesCode = "Gy_SupplierList";
			this.Name = "Gy_SupplierList";
			this.ServerDelOperationObjectCode = "Gy_Supplier_Delete";
			this.ServerQueryOperationObjectCode = "Gy_Supplier_QueryAll";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Gy_SupplierList_KeyDown);
			this.Load += new System.EventHandler(this.Gy_SupplierList_Load);
			((System.ComponentModel.ISupportInitialize)(this.BrowseRowQueryCondition)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridQuery1)).EndInit();
        }
		#endregion

		/// <summary>
		/// 添加一条记录
		/// </summary>
		private void AddRowOperation()
		{
			// Passing the list's table lets a saved record appear in the list without a new query.
			Gy_SupplierEdit Dialog = new Gy_SupplierEdit();
			Dialog.QueryData = this.QueryReturnTable;
			Dialog.OperationState = 0;	
			Dialog.ShowDialog();
			Dialog.Dispose();
		}

		/// <summary>
		/// 操作表格中的一条记录
		/// </summary>
		/// <param name="OperationState">操作状态</param>
		/// <param name="Copy">是否进行复制操作</param>
		private void BrowseRowOperation(int OperationState,bool Copy)
		{
			//当前表格为空或表格中当前行为固定行(标题行)
			if ( (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed)||(this.gridQuery1.Row == (this.gridQuery1.Rows.Fixed-1)) )
			{
				// There is no record to open when the grid holds only fixed rows or the cursor is
				// on the last fixed (title) row.
				return;
			}

			// Must run before the dialog takes BrowseRowQueryCondition, because the edit form
			// queries by that table.
			this.UpdateBrowseRowQueryCondition();

			Gy_SupplierEdit Dialog = new Gy_SupplierEdit();
			// Copy with state 0 loads the current row into the inputs and then saves them as a new
			// record.
			Dialog.Copy = Copy;
			Dialog.QueryCondition = this.BrowseRowQueryCondition;
			Dialog.OperationState = OperationState;	
			Dialog.QueryData = this.QueryReturnTable;
			Dialog.ShowDialog();
			Dialog.Dispose();
		}

		private void DeleteButtonOperation()
		{
			this.DeleteOperation();
		}

		private void QueryButtonOperation(bool bShowDialog)
		{
			// With true, the condition dialog decides the query. If it yields no condition,
			// nothing is queried and the list stays as it is.
			if ( bShowDialog == true)
			{
				Gy_SupplierQC Dialog = new Gy_SupplierQC();
				Dialog.ShowDialog();
				Dialog.Dispose();
				if ( Dialog.QueryCondition != null )
				{
					this.QueryCondition = Dialog.QueryCondition;
					ZENLEREX.Win.Frm.CommonProcess Process = new ZENLEREX.Win.Frm.CommonProcess();
					Process.BrowseRowData(this.TitleBar,"QueryCondition",Dialog.TitleCondition);
				}
				else
				{
					return;
				}
			}
			
			// With false (refresh or the first load), the last condition is queried again. Before
			// any condition exists, nothing happens.
			if ( this.QueryCondition != null )
			{
				this.QueryOperation();
			}
			else
			{
				return;
			}
		}

		private void MaterialButtonOperation()
		{
			string SupplierCode = "";
			string SupplierName = "";

			int CurrentRow = this.gridQuery1.Row;
			//当前表格中行为固定行(标题行)
			if ( CurrentRow < this.gridQuery1.Rows.Fixed )
			{
				return;
			}

			// The current row's code and name become the preset condition of the supplier material
			// form.
			SupplierCode = this.gridQuery1[CurrentRow,"SupplierCode"].ToString().Trim();
			SupplierName = this.gridQuery1[CurrentRow,"SupplierName"].ToString().Trim();

			Cg_SupplierMaterial dialog = new Cg_SupplierMaterial();

			dialog.QueryConditionCodeText = SupplierCode;
			dialog.QueryConditionNameText = SupplierName;

			dialog.ShowDialog();
			dialog.Dispose();

		}

		/// <summary>
		/// 装载表格窗体时
		/// </summary>
		private void Gy_SupplierList_Load(object sender, System.EventArgs e)
		{
			//设置表格窗体为查询操作
			if ( this.ShowFormQuery == true )
			{
				// With ShowFormQuery the list queries at once with the condition it already holds.
				// Otherwise the user is asked for a condition first.
				this.QueryButtonOperation(false);
			}

			//设置表格窗体为显示操作
			if ( this.ShowFormQuery == true )
			{
				return;
			}

			this.QueryButtonOperation(true);

		}
		
		/// <summary>
		/// 双击事件
		/// </summary>
		private void gridQuery1_DoubleClick(object sender, System.EventArgs e)
		{
			this.BrowseRowOperation(2,false);
		}

		/// <summary>
		/// 系统工具栏单击事件
		/// </summary>
		private void toolBarBase_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Separators have no Tag, so clicks on them are ignored.
			if ( e.Button.Tag == null )
			{
				return;
			}

			switch(e.Button.Tag.ToString())
			{
				///复制按钮事件
				case "CopyButton":
				{
					// Only copy, add, update and delete are checked for rights. Browse, material,
					// query and refresh always run.
					if ( this.SecurityOperation(sender,e.Button.Tag.ToString()) == false )
					{
						return;
					}
					this.BrowseRowOperation(0,true);
					break;
				}
					///新增按钮事件
				case "AddButton":
				{
					if ( this.SecurityOperation(sender,e.Button.Tag.ToString()) == false )
					{
						return;
					}
					this.AddRowOperation();
					break;
				}
					///修改按钮事件
				case "UpdateButton":
				{
					if ( this.SecurityOperation(sender,e.Button.Tag.ToString()) == false )
					{
						return;
					}
					this.BrowseRowOperation(1,false);
					break;
				}
					///浏览按钮事件
				case "BrowseButton":
				{
					this.BrowseRowOperation(2,false);
					break;
				}
					///删除按钮事件
				case "DelButton":
				{
					if ( this.SecurityOperation(sender,e.Button.Tag.ToString()) == false )
					{
						return;
					}
					this.DeleteButtonOperation();
					break;
				}
				
					/// 物料按钮事件
				case "MaterialButton":
				{
					this.MaterialButtonOperation();
					break;
				}
					///查询按钮事件
				case "QueryButton":
				{
					this.QueryButtonOperation(true);
					break;
				}
					///刷新按钮事件
				case "RefreshButton":
				{
					this.QueryButtonOperation(false);
					break;
				}
					///帮助按钮事件
				case "SysHelpButton":
				{
					// Help raises the F1 key, so it takes the same path as pressing F1.
					SendKeys.Send("{F1}");
					break;
				}
					///退出按钮事件
				case "ExitButton":
				{
					this.Close();
					break;
				}
			}
		}

		#region 表格窗口快捷键处理
		/// <summary>
		/// 快捷键处理
		/// </summary>
		private void Gy_SupplierList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.F5:
				{
					// A shortcut acts only while its toolbar button is enabled and passes the same
					// rights check as a click.
					if ( this.AddButton.Enabled == true)
					{
						if ( this.SecurityOperation(sender,this.AddButton.Tag.ToString()) == false )
						{
							return;
						}
						this.AddRowOperation();
					}
					break;
				}
				case Keys.F3:
				{
					if ( this.UpdateButton.Enabled == true)
					{
						if ( this.SecurityOperation(sender,this.UpdateButton.Tag.ToString()) == false )
						{
							return;
						}
						this.BrowseRowOperation(1,false);
					}
					break;
				}
				case Keys.C:
				{
					// C and F act only while Ctrl is held. Pressed alone, they do nothing.
					if ( (ModifierKeys & Keys.Control) == Keys.Control )
					{
						
						if ( this.CopyButton.Enabled == true)
						{
							if ( this.SecurityOperation(sender,this.CopyButton.Tag.ToString()) == false )
							{
								return;
							}
							this.BrowseRowOperation(0,true);
						}
					}
					break;
				}
				case Keys.F:
				{
					if ( (ModifierKeys & Keys.Control) == Keys.Control )
					{
						if ( this.QueryButton.Enabled == true)
						{
							if ( this.SecurityOperation(sender,this.QueryButton.Tag.ToString()) == false )
							{
								return;
							}
							this.QueryButtonOperation(true);
						}
					}
					break;
				}
				case Keys.F1:
				{
					break;
				}
			}
		}
		#endregion

		#region 安全性控制，如果SecurityOperation返回真，则允许操作，否则控制不允许操作
		/// <summary>
		/// 安全性控制
		/// </summary>
		/// <param name="KeyString">按钮属性名称</param>
		/// <returns>True:允许继续操作，否则不允许继续操作</returns>
		private bool SecurityOperation(object sender,string KeyString)
		{
			// An empty key always passes.
			if ( KeyString.Trim() == "" )
			{
				return true;
			}

			// Copy, add, update and delete all share this single right.
			string SecCode = "Gy_Supplier_Edit";

			switch ( KeyString )
			{
				//安全码参数检查
				case "CopyButton":
				case "AddButton":
				{
					return ZENLEREX.Win.Common.CommonFunction.Security(SecCode);
				}
				case "UpdateButton":
				{
					// With no record selected, update and delete pass without a permission message
					// and then find nothing to act on. Copy has no such exemption.
					if ( (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed)||(this.gridQuery1.Row == (this.gridQuery1.Rows.Fixed-1)) )
					{
						return true;
					}
					return ZENLEREX.Win.Common.CommonFunction.Security(SecCode);
				}
				case "DelButton":
				{
					if ( (this.gridQuery1.Rows.Count == this.gridQuery1.Rows.Fixed)||(this.gridQuery1.Row == (this.gridQuery1.Rows.Fixed-1)) )
					{
						return true;
					}
					return ZENLEREX.Win.Common.CommonFunction.Security(SecCode);
				}

				//其它安全性检查
				default:
				{
					return true;
				}
			}
		}
		#endregion
	}
}
