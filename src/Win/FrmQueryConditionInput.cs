/*
 * Dialog that gathers query conditions from controls built from InputControlsStylesCode.
 * InputControlResume clears those controls. CreateQueryConditionString turns every non-blank
 * control into a Name/Value row and also builds a readable title.
 */
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.Frm
{
	/// <summary>
	/// 查询条件录入窗体：按外观编码生成条件录入控件，确定时生成查询条件
	/// </summary>
	public class FrmQueryConditionInput : FrmBaseInput
	{
		public Button OkButton = CreateButton("OkButton", "确定");
		public Button DefaultButton = CreateButton("DefaultButton", "默认");

		public FrmQueryConditionInput()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			Text = "查询条件";
		}

		public string InputControlsStylesCode { get; set; }
		/// <summary>
		/// 查询条件(Name/Value)，确定之前为null
		/// </summary>
		public DataTable QueryCondition { get; private set; }
		/// <summary>
		/// 查询条件的文字说明
		/// </summary>
		public string TitleCondition { get; private set; }

		protected override void OnLoad(System.EventArgs e)
		{
			CommonlyInputInitialize(InputControlsStylesCode, 0);
			PlaceButtons(OkButton, DefaultButton);
			base.OnLoad(e);
		}

		/// <summary>
		/// 清空录入控件
		/// </summary>
		public void InputControlResume()
		{
			foreach (DataRow style in StylesData.Rows)
			{
				Control control = FindControl(style["ColumnName"].ToString());
				if (control != null) control.Text = "";
			}
		}

		/// <summary>
		/// 由已录入的条件生成查询条件和它的文字说明
		/// </summary>
		public bool CreateQueryConditionString()
		{
			DataTable condition = new DataTable("QueryCondition");
			condition.Columns.Add("Name");
			condition.Columns.Add("Value");
			string title = "";
			foreach (DataRow style in StylesData.Rows)
			{
				Control control = FindControl(style["ColumnName"].ToString());
				// Blank inputs add no condition, so leaving everything empty gives an empty table
				// and an empty title.
				if (control == null || control.Text.Trim() == "") continue;
				condition.Rows.Add(control.Name, control.Text.Trim());
				// Example: inputs captioned A and B holding 1 and 2 give the title "A：1  B：2" once
				// the trailing spaces are trimmed.
				title += style["Caption"].ToString() + "：" + control.Text.Trim() + "  ";
			}
			QueryCondition = condition;
			TitleCondition = title.Trim();
			return true;
		}
	}
}
