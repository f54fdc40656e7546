/*
 * Dialog for adding, editing or viewing one record, with input controls built from
 * InputControlsStylesCode. Callers validate with CommonlyInputDataValidity and build the request
 * table with CommonlyInputGetData. After a save they refresh the list through UpdateQueryCondition
 * and UpdateQueryData, and CommonlyInputBrowseData fills the controls from a reply. All of these
 * look up controls by the style rows' column names, so OnLoad must have built the controls first.
 */
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 通用录入窗体：按外观编码生成录入控件，新增(OperationState 0)、修改(1)、浏览(2)一条记录
	/// </summary>
	public class FrmCommonlyInput : FrmBaseInput
	{
		public Button SaveButton = CreateButton("SaveButton", "保存");
		public Button CancelOperationButton = CreateButton("CancelOperationButton", "取消");

		public FrmCommonlyInput()
		{
			ClientSize = new System.Drawing.Size(480, 200);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MainTableName = "BaseSetDataTable";
			IsAllowOperation = true;
		}

		public string InputControlsStylesCode { get; set; }
		/// <summary>
		/// 查询条件的关键字段
		/// </summary>
		public string QueryConditionObjectCode { get; set; }
		public string ServerInsertOperationObjectCode { get; set; }
		public string ServerQueryOperationObjectCode { get; set; }
		public string ServerUpdateOperationObjectCode { get; set; }
		/// <summary>
		/// 0 新增，1 修改，2 浏览
		/// </summary>
		public int OperationState { get; set; }
		public bool Copy { get; set; }
		/// <summary>
		/// 为false时不能保存
		/// </summary>
		public bool IsAllowOperation { get; set; }
		/// <summary>
		/// 列表窗体的数据表
		/// </summary>
		public DataTable QueryData { get; set; }
		public DataTable QueryCondition { get; set; }
		public string MainTableName { get; set; }

		protected override void OnLoad(System.EventArgs e)
		{
			CommonlyInputInitialize(InputControlsStylesCode, 0);
			PlaceButtons(SaveButton, CancelOperationButton);
			// The client height fits the inputs plus the buttons placed 12 pixels below them.
			ClientSize = new System.Drawing.Size(ClientSize.Width, InputBottom + 50);
			base.OnLoad(e);
			// This is set after base.OnLoad so Load handlers can still change IsAllowOperation or
			// OperationState. Viewing (state 2) never allows saving.
			SaveButton.Enabled = IsAllowOperation && OperationState != 2;
		}

		/// <summary>
		/// 必填项为空时提示并返回false
		/// </summary>
		public bool CommonlyInputDataValidity()
		{
			foreach (DataRow dataRow in StylesData.Rows)
			{
				Control control = FindControl(dataRow["ColumnName"].ToString());
				// Only text inputs are checked, in style-row order. A required row is marked by
				// the exact value "1".
				if (dataRow["Required"].ToString() == "1" && control is ZENLEREX.Win.UserControl.MyInputText && control.Text.Trim() == "")
				{
					ZENLEREX.Win.Common.MessageWindow.Show(dataRow["Caption"].ToString() + "不能为空！", ZENLEREX.Win.Common.StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					control.Focus();
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 把录入控件的值作为主表的一行加入请求数据集
		/// </summary>
		public void CommonlyInputGetData(DataSet RequestDataSet)
		{
			// Adding the table twice to one request throws, because table names in a DataSet must
			// be unique. The row exists before its columns, and each new column extends existing
			// rows.
			DataTable dataTable = RequestDataSet.Tables.Add(MainTableName);
			DataRow dataRow = dataTable.Rows.Add();
			foreach (DataRow style in StylesData.Rows)
			{
				Control control = FindControl(style["ColumnName"].ToString());
				if (control is CheckBox)
				{
					dataTable.Columns.Add(control.Name, typeof(bool));
					dataRow[control.Name] = ((CheckBox)control).Checked;
				}
				else if (control != null)
				{
					dataTable.Columns.Add(control.Name);
					dataRow[control.Name] = control.Text.Trim();
				}
			}
		}

		/// <summary>
		/// 把主表第一行的值显示在录入控件中
		/// </summary>
		public void CommonlyInputBrowseData(DataSet OutDataSet)
		{
			DataRow dataRow = OutDataSet.Tables[MainTableName].Rows[0];
			foreach (DataRow style in StylesData.Rows)
			{
				Control control = FindControl(style["ColumnName"].ToString());
				if (control is CheckBox)
					((CheckBox)control).Checked = dataRow[control.Name] is bool && (bool)dataRow[control.Name];
				else if (control != null)
					control.Text = dataRow[control.Name].ToString();
			}
		}

		/// <summary>
		/// 查询条件改为关键字段的当前值
		/// </summary>
		public void UpdateQueryCondition()
		{
			QueryCondition = new DataTable("QueryCondition");
			QueryCondition.Columns.Add("Name");
			QueryCondition.Columns.Add("Value");
			QueryCondition.Rows.Add(QueryConditionObjectCode, FindControl(QueryConditionObjectCode).Text.Trim());
		}

		/// <summary>
		/// 保存后的记录替换列表中关键字段相同的行，没有时加入列表
		/// </summary>
		public void UpdateQueryData(DataTable ReturnTable)
		{
			foreach (DataRow returnRow in ReturnTable.Rows)
			{
				DataRow listRow = null;
				foreach (DataRow dataRow in QueryData.Rows)
					if (dataRow[QueryConditionObjectCode].ToString() == returnRow[QueryConditionObjectCode].ToString()) listRow = dataRow;
				if (listRow == null)
					QueryData.ImportRow(returnRow);
				else
					listRow.ItemArray = returnRow.ItemArray;
			}
		}
	}
}
