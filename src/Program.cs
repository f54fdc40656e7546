/*
 * Starts the supplier module by connecting the service and signing in the user named by the first
 * argument. Only if that user is found does it run the supplier list window until it closes.
 * SignIn stores the user's code, name and rights in StaticVariable, where later permission checks
 * read them.
 */
using System.Windows.Forms;
using ZENLEREX.Win.Common;

namespace ZENLEREX.Client.Cg
{
	/// <summary>
	/// 供应商模块的启动：第一个参数是用户编码
	/// </summary>
	public static class Program
	{
		[System.STAThread]
		static void Main(string[] args)
		{
			// The service has to exist before SignIn, because SignIn sends its request through it.
			// The data file is read from the executable's folder.
			StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ZENLEREX.xml"));
			string userCode = args.Length > 0 ? args[0] : "";
			if (SignIn(userCode) == false)
			{
				MessageWindow.Show("用户“" + userCode + "”不存在！", StaticVariable.MessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			Application.Run(new Gy_SupplierList());
		}

		/// <summary>
		/// 通过服务端查找用户，找到时记下用户编码、姓名和权限
		/// </summary>
		public static bool SignIn(string UserCode)
		{
			System.Data.DataSet dataSet = new AccessDataSet().CreatInDataSet("Gy_User_QueryOne");
			System.Data.DataTable condition = dataSet.Tables.Add("QueryCondition");
			condition.Columns.Add("Name");
			condition.Columns.Add("Value");
			condition.Rows.Add("UserCode", UserCode);
			System.Data.DataSet outDataSet;
			// The check short-circuits, so when Execute fails outDataSet is never read.
			if (StaticVariable.sZENLEREXWebService.Execute(dataSet, out outDataSet) == false || outDataSet.Tables["BaseSetDataTable"].Rows.Count == 0)
				return false;
			System.Data.DataRow user = outDataSet.Tables["BaseSetDataTable"].Rows[0];
			StaticVariable.OperationUserCode = user["UserCode"].ToString();
			StaticVariable.OperationUserName = user["UserName"].ToString();
			StaticVariable.OperationUserRights = user["Rights"].ToString();
			return true;
		}
	}
}
