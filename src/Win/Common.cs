/*
 * Shared plumbing for the windows. StaticVariable holds the service and the signed-in user.
 * AccessDataSet starts each request with the object code the server runs. CommonFunction finds
 * controls by name and checks the user against the comma-separated rights stored at sign-in.
 */
using System.Data;
using System.Windows.Forms;

namespace ZENLEREX.Win.Common
{
	/// <summary>
	/// 系统全局变量：应用服务、消息框标题和登录用户
	/// </summary>
	public class StaticVariable
	{
		public static ZENLEREXWebService sZENLEREXWebService;
		public static string MessageBoxTitle = "系统提示";
		public static string OperationUserCode;
		public static string OperationUserName;
		/// <summary>
		/// 登录用户拥有的权限(菜单名称，以逗号分隔)
		/// </summary>
		public static string OperationUserRights;

		public static System.DateTime NewDateTime
		{
			get { return System.DateTime.Now; }
		}
	}

	/// <summary>
	/// 生成请求数据集：第一个表指明服务端要执行的对象代码
	/// </summary>
	public class AccessDataSet
	{
		/// <summary>
		/// The "ObjectCode" table goes first because the server reads the code from the first
		/// table's first row. Callers add their own tables after it.
		/// </summary>
		public DataSet CreatInDataSet(string ObjectCode)
		{
			DataSet dataSet = new DataSet();
			DataTable dataTable = dataSet.Tables.Add("ObjectCode");
			dataTable.Columns.Add("Value");
			dataTable.Rows.Add(ObjectCode);
			return dataSet;
		}
	}

	/// <summary>
	/// 系统消息框
	/// </summary>
	public class MessageWindow
	{
		public static DialogResult Show(string Text, string Title, MessageBoxButtons Buttons, MessageBoxIcon Icon)
		{
			return MessageBox.Show(Text, Title, Buttons, Icon);
		}
	}

	public class CommonFunction
	{
		/// <summary>
		/// 在容器的所有子控件中按名称查找控件，找不到时返回null
		/// </summary>
		public static Control FindControl(Control Parent, string Name)
		{
			// The search also goes into nested containers, and when names repeat the first control
			// found wins.
			Control[] controls = Parent.Controls.Find(Name, true);
			return controls.Length > 0 ? controls[0] : null;
		}

		/// <summary>
		/// 登录用户是否拥有该菜单的权限，没有时提示用户
		/// </summary>
		public static bool Security(string MenuName)
		{
			return Security(MenuName, true);
		}

		/// <summary>
		/// 登录用户是否拥有该菜单的权限，ShowMessage为false时不提示
		/// </summary>
		public static bool Security(string MenuName, bool ShowMessage)
		{
			// Each item must match exactly, because items are not trimmed: rights "A,B" allow "B",
			// but "A, B" do not.
			bool allowed = System.Array.IndexOf((StaticVariable.OperationUserRights ?? "").Split(','), MenuName) >= 0;
			if (allowed == false && ShowMessage == true)
				MessageWindow.Show("您没有此项操作的权限！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return allowed;
		}
	}
}
