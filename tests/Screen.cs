using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Win.Common;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Base of the screen tests: the server on a fresh copy of the test data, the user signed in as the
	/// start does it, and answers for the modal windows the screens open. Message boxes are recorded in
	/// Messages and closed; any other modal window takes the next answer, run from its own message loop,
	/// or is closed when none is left. A failed assertion in an answer fails the test.
	/// </summary>
	public abstract class Screen : IDisposable
	{
		protected readonly List<string> Messages = new List<string>();
		readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
		readonly Timer timer = new Timer { Interval = 50 };
		readonly string dataFile = System.IO.Path.GetTempFileName();
		Form answering;
		Exception failure;

		protected Screen()
		{
			System.IO.File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData.xml"), dataFile, true);
			StaticVariable.sZENLEREXWebService = new ZENLEREXWebService(dataFile);
			Assert.True(ZENLEREX.Client.Cg.Program.SignIn("admin"));
			timer.Tick += delegate
			{
				Form top = null;
				foreach (Form form in Application.OpenForms)
					if (form.Modal && form.Visible && form.DialogResult == DialogResult.None) top = form;
				if (top == null) return;
				FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (text != null)
				{
					Messages.Add((string)text.GetValue(top));
					top.Close();
				}
				else if (answers.Count > 0 && top != answering)
				{
					Action<Form> answer = answers.Dequeue();
					answering = top;
					top.BeginInvoke((MethodInvoker)delegate
					{
						try { answer(top); }
						catch (Exception e) { failure = failure ?? e; }
						answering = null;
					});
				}
				else if (top != answering)
					top.Close();
			};
			timer.Start();
		}

		public void Dispose()
		{
			timer.Dispose();
			foreach (Form form in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
				form.Dispose();
			System.IO.File.Delete(dataFile);
			if (failure != null) throw failure;
		}

		/// <summary>The answers for the next modal windows, in order.</summary>
		protected void Answer(params Action<Form>[] next)
		{
			foreach (Action<Form> answer in next) answers.Enqueue(answer);
		}

		protected static void Click(ToolBar toolBar, string tag)
		{
			foreach (ToolBarButton button in toolBar.Buttons)
				if (tag.Equals(button.Tag))
					typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(toolBar, new object[] { new ToolBarButtonClickEventArgs(button) });
		}

		protected static void Click(Form form, string buttonName)
		{
			((Button)CommonFunction.FindControl(form, buttonName)).PerformClick();
		}

		protected static void Input(Form form, string name, string text)
		{
			CommonFunction.FindControl(form, name).Text = text;
		}

		protected static string TextOf(Control parent, string name)
		{
			return CommonFunction.FindControl(parent, name).Text;
		}

		/// <summary>Runs an object on the server with one condition; the first row it answers, or null.</summary>
		protected static System.Data.DataRow Run(string objectCode, string name, string value)
		{
			System.Data.DataSet request = new AccessDataSet().CreatInDataSet(objectCode);
			System.Data.DataTable condition = request.Tables.Add("QueryCondition");
			condition.Columns.Add("Name");
			condition.Columns.Add("Value");
			condition.Rows.Add(name, value);
			System.Data.DataSet response;
			Assert.True(StaticVariable.sZENLEREXWebService.Execute(request, out response));
			System.Data.DataTable rows = response.Tables["BaseSetDataTable"];
			return rows == null || rows.Rows.Count == 0 ? null : rows.Rows[0];
		}
	}
}
