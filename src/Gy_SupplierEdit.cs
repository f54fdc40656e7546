using System.Windows.Forms;

namespace ZENLEREX.Client.Cg
{
	/// <summary>
	/// Gy_SupplierEdit 的摘要说明。
	/// </summary>
	public class Gy_SupplierEdit : ZENLEREX.Win.Frm.FrmCommonlyInput
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Gy_SupplierEdit()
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
			if ( disposing )
			{
				if ( components != null ) 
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
			this.SuspendLayout();
			// 
			// CancelOperationButton
			// 
			this.CancelOperationButton.Visible = true;
			this.CancelOperationButton.Click += new System.EventHandler(this.CancelOperationButton_Click);
			// 
			// SaveButton
			// 
			this.SaveButton.Visible = true;
			this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
			// 
			// Gy_SupplierEdit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.CancelOperationButton,
																		  this.SaveButton});
			this.InputControlsStylesCode = "Gy_SupplierEdit";
			this.Name = "Gy_SupplierEdit";
			this.QueryConditionObjectCode = "SupplierCode";
			this.ServerInsertOperationObjectCode = "Gy_Supplier_Insert";
			this.ServerQueryOperationObjectCode = "Gy_Supplier_QueryOne";
			this.ServerUpdateOperationObjectCode = "Gy_Supplier_Update";
			this.Load += new System.EventHandler(this.Gy_SupplierEdit_Load);
			this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Sends the inputs as an insert (state 0) or an update (state 1) and returns true only
		/// when the server accepted it. On success the row is also refreshed in the list form's
		/// table.
		/// </summary>
		private bool SaveOperation()
		{
            // A required text input left empty stops the save before any request is built.
            if (this.CommonlyInputDataValidity() == false)
            {
                return false;
            }
			bool Flag = false;

			ZENLEREX.Win.Common.AccessDataSet AccessAdapter = new ZENLEREX.Win.Common.AccessDataSet();
			System.Data.DataSet RequestDataSet = null;
			System.Data.DataSet OutDataSet;

			//插入操作
			if ( this.OperationState == 0 )
			{
				//声明通用信息
				RequestDataSet = AccessAdapter.CreatInDataSet(this.ServerInsertOperationObjectCode);
				this.CommonlyInputGetData(RequestDataSet);
			}

			//修改操作
			if ( this.OperationState == 1 )
			{
				//声明通用信息
				RequestDataSet = AccessAdapter.CreatInDataSet(this.ServerUpdateOperationObjectCode);
				this.CommonlyInputGetData(RequestDataSet);
			}

			//交互信息成功
			if ( ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(RequestDataSet,out OutDataSet) == true)
			{
						//刷新
						if ( this.QueryData != null )
						{
							// The condition is rebuilt from the key input's current text, so the
							// refresh reads back the record just saved, a new one included.
							this.UpdateQueryCondition();
							System.Data.DataSet ReturnDataSet;
							if ( this.QueryOperation(this.ServerQueryOperationObjectCode,out ReturnDataSet) == true )
							{
								// Replaces the list row with the same key, or appends the record
								// when the list has no such row.
								this.UpdateQueryData(ReturnDataSet.Tables[this.MainTableName]);
							}
						}

						Flag = true;
						ZENLEREX.Win.Common.MessageWindow.Show("保存完毕！",ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			else
			{
				ZENLEREX.Win.Common.MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
            return Flag;
		}

		private bool BrowseOperation()
		{
			System.Data.DataSet OutDataSet;

			if ( this.QueryOperation(this.ServerQueryOperationObjectCode,out OutDataSet) == true )
			{
				//当前记录已被删除时，提示并返回失败
				if ( OutDataSet.Tables[this.MainTableName].Rows.Count == 0 )
				{
					ZENLEREX.Win.Common.MessageWindow.Show("当前记录已被删除！",ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
					return false;
				}
				else
				{
					this.CommonlyInputBrowseData(OutDataSet);
					return true;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Sends one query with the form's QueryCondition attached and shows the server's message
		/// when the call fails.
		/// </summary>
		private bool QueryOperation(string ObjectCode,out System.Data.DataSet OutDataSet)
		{
			//查询操作
			ZENLEREX.Win.Common.AccessDataSet AccessAdapter = new ZENLEREX.Win.Common.AccessDataSet();

			System.Data.DataSet RequestDataSet = AccessAdapter.CreatInDataSet(ObjectCode);
			RequestDataSet.Tables.Add(this.QueryCondition);

			//交互信息
			if ( ZENLEREX.Win.Common.StaticVariable.sZENLEREXWebService.Execute(RequestDataSet,out OutDataSet) == true)
			{
				// A DataTable can belong to only one DataSet, so the condition is detached in both
				// branches to let the next query attach it again.
				RequestDataSet.Tables.Remove("QueryCondition");
				RequestDataSet.Dispose();
				return true;
			}
			else
			{
				RequestDataSet.Tables.Remove("QueryCondition");
				RequestDataSet.Dispose();
				ZENLEREX.Win.Common.MessageWindow.Show(OutDataSet.Tables["Exception"].Rows[0]["Message"].ToString().Trim(),ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle,MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
		}

		/// <summary>
		/// 装载窗体时，根据操作类型浏览窗体列表中指定的一条记录(修改、察看和复制状态)
		/// </summary>
		private void Gy_SupplierEdit_Load(object sender, System.EventArgs e)
		{
			//根据操作类型浏览窗体列表中指定的一条记录
			if ( (this.OperationState == 1)||(this.OperationState == 2)||(this.Copy == true) )
			{
				// A failed browse keeps the form open but blocks saving. OnLoad reads
				// IsAllowOperation after the Load event, so setting it here still disables
				// SaveButton.
				if ( this.BrowseOperation() == false )
				{
					this.IsAllowOperation = false;
				}

				// In update state the modifier fields take the signed-in user and the current
				// local time, and they are saved with the record.
				if ( this.OperationState == 1 )
				{
					//显示基本信息
					(ZENLEREX.Win.Common.CommonFunction.FindControl(this,"Modifier") as ZENLEREX.Win.UserControl.MyInputText).TextBoxText = ZENLEREX.Win.Common.StaticVariable.OperationUserCode;
					(ZENLEREX.Win.Common.CommonFunction.FindControl(this,"ModifyName") as ZENLEREX.Win.UserControl.MyInputText).TextBoxText = ZENLEREX.Win.Common.StaticVariable.OperationUserName;
					(ZENLEREX.Win.Common.CommonFunction.FindControl(this,"ModifyDate") as ZENLEREX.Win.UserControl.MyInputText).TextBoxText = ZENLEREX.Win.Common.StaticVariable.NewDateTime.ToString();
				}
			}

            // This check passes false, so a user without the Gy_Supplier_Stop right gets no
            // message, only a StopFlag that cannot be changed.
            if (!ZENLEREX.Win.Common.CommonFunction.Security("Gy_Supplier_Stop", false))
            {
                this.FindControl("StopFlag").Enabled = false;
            }
            else
            {
                this.FindControl("StopFlag").Enabled = true;
            }
		}

		/// <summary>
		/// 保存按钮事件
		/// </summary>
		private void SaveButton_Click(object sender, System.EventArgs e)
		{
			if ( this.SaveOperation() == true )
			{
				// After an insert the dialog stays open for the next record. Any other state
				// closes it.
				if ( this.OperationState == 0 )
				{
					this.OperationState = 0;
				}
				else
				{
					this.Close();
				}
			}
		}

		/// <summary>
		/// 取消按钮事件
		/// </summary>
		private void CancelOperationButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
