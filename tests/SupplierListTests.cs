/*
 * Tests of the supplier list screen, built on Screen's queue of answers for modal windows and its
 * record of message boxes. Each test starts the list through Start, then clicks toolbar buttons by
 * tag, sends keys or double-clicks through reflection, and queues in advance one answer for each
 * dialog that the action opens. Results are checked in three places: the list's grid codes, the
 * recorded Messages, and server rows read back with Run. The starting data holds suppliers S01 and
 * S02, and S02 has one material, M02.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.Cg;

namespace Tests
{
	public class SupplierListTests : Screen
	{
		/// <summary>Starts the list as the program does: its condition dialog opens and is answered.</summary>
		Gy_SupplierList Start(string supplierCode)
		{
			// The answer is queued before Show because the condition dialog opens while the list
			// is being shown, and the tests read the grid right after Start returns.
			Answer(dialog => { Input(dialog, "SupplierCode", supplierCode); Click(dialog, "OkButton"); });
			Gy_SupplierList list = new Gy_SupplierList();
			list.Show();
			return list;
		}

		static List<string> Codes(Gy_SupplierList list)
		{
			List<string> codes = new List<string>();
			// Counting starts at Rows.Fixed, which skips the header rows. With one fixed row and
			// suppliers S01 and S02, rows 1 and 2 give ["S01", "S02"].
			for (int row = list.gridQuery1.Rows.Fixed; row < list.gridQuery1.Rows.Count; row++)
				codes.Add(list.gridQuery1[row, "SupplierCode"].ToString());
			return codes;
		}

		[Fact]
		public void StartTellsAnUnknownUserAndEnds()
		{
			// Main is non-public and static, so it is invoked through reflection with the single
			// argument "nobody". Its message box is recorded by the base class, and no form may
			// stay open after it.
			typeof(Program).GetMethod("Main", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { new[] { "nobody" } });

			Assert.Equal(new[] { "用户“nobody”不存在！" }, Messages);
			Assert.Empty(Application.OpenForms);
		}

		[Fact]
		public void StartAsksTheConditionAndListsTheMatchingSuppliers()
		{
			Gy_SupplierList list = Start("S01");

			Assert.Equal(new[] { "S01" }, Codes(list));
			Assert.Equal("供应商编码：S01", TextOf(list.TitleBar, "QueryCondition"));
			Assert.Equal("供应商名称", list.gridQuery1.Columns["SupplierName"].HeaderText);
		}

		[Fact]
		public void QueryDefaultsTheInputsAndClosingWithoutOkKeepsTheList()
		{
			Gy_SupplierList list = Start("S01");

			// The default button must clear the typed code. Ok then runs an empty condition, so
			// the list shows both suppliers instead of only S02.
			Answer(dialog => { Input(dialog, "SupplierCode", "S02"); Click(dialog, "DefaultButton"); Assert.Equal("", TextOf(dialog, "SupplierCode")); Click(dialog, "OkButton"); });
			Click(list.toolBarBase, "QueryButton");
			Assert.Equal(new[] { "S01", "S02" }, Codes(list));

			// Closing the dialog without Ok must leave the earlier result unchanged.
			Answer(dialog => { Input(dialog, "SupplierCode", "S02"); dialog.Close(); });
			Click(list.toolBarBase, "QueryButton");
			Assert.Equal(new[] { "S01", "S02" }, Codes(list));
		}

		[Fact]
		public void RefreshRunsTheConditionAgain()
		{
			Gy_SupplierList list = Start("");
			// S02 is deleted on the server while the list still shows it. Refresh reruns the empty
			// condition and drops S02.
			Run("Gy_Supplier_Delete", "SupplierCode", "S02");

			Click(list.toolBarBase, "RefreshButton");

			Assert.Equal(new[] { "S01" }, Codes(list));
		}

		[Fact]
		public void AddSavesTheSupplierAndKeepsTheDialogOpen()
		{
			Gy_SupplierList list = Start("");
			bool stayedOpen = false;
			Answer(dialog =>
			{
				Input(dialog, "SupplierCode", "S03");
				Input(dialog, "SupplierName", "北方塑料");
				Click(dialog, "SaveButton");
				stayedOpen = dialog.Visible;
			});

			// F5 is sent through the protected OnKeyDown and opens the add dialog. The answer
			// leaves the dialog open, and once no answers remain the base class closes it on a
			// later tick.
			typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(list, new object[] { new KeyEventArgs(Keys.F5) });

			Assert.Equal(new[] { "保存完毕！" }, Messages);
			Assert.True(stayedOpen);
			Assert.Equal(new[] { "S01", "S02", "S03" }, Codes(list));
			Assert.Equal("北方塑料", Run("Gy_Supplier_QueryOne", "SupplierCode", "S03")["SupplierName"]);
		}

		[Fact]
		public void AddRefusesAnEmptyRequiredFieldAndAnExistingCode()
		{
			Gy_SupplierList list = Start("");
			Answer(dialog =>
			{
				// The first save has no code and gets the required-field message. The second save
				// reuses S01 and gets the duplicate message. Neither save may change the server or
				// the list.
				Input(dialog, "SupplierName", "重复");
				Click(dialog, "SaveButton");
				Input(dialog, "SupplierCode", "S01");
				Click(dialog, "SaveButton");
			});

			Click(list.toolBarBase, "AddButton");

			Assert.Equal(new[] { "供应商编码不能为空！", "已存在相同编码的记录，不能重复保存！" }, Messages);
			Assert.Equal("华东电机", Run("Gy_Supplier_QueryOne", "SupplierCode", "S01")["SupplierName"]);
			Assert.Equal(2, Codes(list).Count);
		}

		[Fact]
		public void UpdateLoadsTheSupplierWithTheUserAndSavesIt()
		{
			Gy_SupplierList list = Start("");
			// Row 2 is S02, the second data row after the single header row.
			list.gridQuery1.Row = 2;
			bool stopFlagEnabled = false;
			Answer(dialog =>
			{
				Assert.Equal("南方钢材", TextOf(dialog, "SupplierName"));
				Assert.Equal("admin", TextOf(dialog, "Modifier"));
				Assert.Equal("管理员", TextOf(dialog, "ModifyName"));
				Assert.NotEqual("", TextOf(dialog, "ModifyDate"));
				stopFlagEnabled = ZENLEREX.Win.Common.CommonFunction.FindControl(dialog, "StopFlag").Enabled;
				Input(dialog, "SupplierName", "南方钢铁");
				Click(dialog, "SaveButton");
			});

			Click(list.toolBarBase, "UpdateButton");

			Assert.True(stopFlagEnabled);
			Assert.Equal(new[] { "保存完毕！" }, Messages);
			Assert.Equal("南方钢铁", list.gridQuery1[2, "SupplierName"]);
			Assert.Equal("admin", Run("Gy_Supplier_QueryOne", "SupplierCode", "S02")["Modifier"]);
			// After the save, the edit dialog must be gone and only the list may remain visible.
			Assert.Single(Application.OpenForms.Cast<Form>(), form => form.Visible);
		}
		[Fact]
		public void BrowseShowsTheSupplierAndNothingCanBeSaved()
		{
			Gy_SupplierList list = Start("S01");
			list.gridQuery1.Row = 1;
			string name = null;
			bool canSave = true;
			Answer(dialog => { name = TextOf(dialog, "SupplierName"); canSave = ((Button)ZENLEREX.Win.Common.CommonFunction.FindControl(dialog, "SaveButton")).Enabled; });

			// A double-click on the grid, invoked through the protected OnDoubleClick, opens the
			// supplier read-only.
			typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(list.gridQuery1, new object[] { System.EventArgs.Empty });

			Assert.Equal("华东电机", name);
			Assert.False(canSave);
		}

		[Fact]
		public void CopyLoadsTheSupplierIntoANewOne()
		{
			Gy_SupplierList list = Start("");
			list.gridQuery1.Row = 1;
			Answer(dialog => { Input(dialog, "SupplierCode", "S09"); Click(dialog, "SaveButton"); });

			Click(list.toolBarBase, "CopyButton");

			Assert.Equal(new[] { "保存完毕！" }, Messages);
			Assert.Equal(new[] { "S01", "S02", "S09" }, Codes(list));
			Assert.Equal("华东电机", Run("Gy_Supplier_QueryOne", "SupplierCode", "S09")["SupplierName"]);
			Assert.NotNull(Run("Gy_Supplier_QueryOne", "SupplierCode", "S01"));
		}

		[Fact]
		public void ASupplierDeletedMeanwhileIsReportedAndCannotBeSaved()
		{
			Gy_SupplierList list = Start("");
			list.gridQuery1.Row = 1;
			// The row is deleted on the server after the list has loaded it, so the update dialog
			// finds it missing.
			Run("Gy_Supplier_Delete", "SupplierCode", "S01");
			bool canSave = true;
			Answer(dialog => canSave = ((Button)ZENLEREX.Win.Common.CommonFunction.FindControl(dialog, "SaveButton")).Enabled);

			Click(list.toolBarBase, "UpdateButton");

			Assert.Equal(new[] { "当前记录已被删除！" }, Messages);
			Assert.False(canSave);
		}

		[Fact]
		public void DeleteRemovesTheSupplierOnTheServerAndFromTheList()
		{
			Gy_SupplierList list = Start("");
			list.gridQuery1.Row = 2;

			Click(list.toolBarBase, "DelButton");

			Assert.Equal(new[] { "S01" }, Codes(list));
			Assert.Null(Run("Gy_Supplier_QueryOne", "SupplierCode", "S02"));
		}

		[Fact]
		public void AUserWithoutTheEditRightIsRefusedAndCannotChangeStopFlag()
		{
			// Signs in as guest, replacing the admin that the base constructor signed in.
			Assert.True(Program.SignIn("guest"));
			Gy_SupplierList list = Start("");
			list.gridQuery1.Row = 1;
			bool stopFlagEnabled = true;
			Answer(dialog => stopFlagEnabled = ZENLEREX.Win.Common.CommonFunction.FindControl(dialog, "StopFlag").Enabled);

			// Of the five buttons, four are refused with a message. The one dialog that opens
			// takes the single queued answer, which checks StopFlag.
			foreach (string button in new[] { "AddButton", "UpdateButton", "CopyButton", "DelButton", "BrowseButton" })
				Click(list.toolBarBase, button);

			Assert.Equal(4, Messages.Count(message => message == "您没有此项操作的权限！"));
			Assert.False(stopFlagEnabled);
			Assert.Equal(new[] { "S01", "S02" }, Codes(list));
		}

		[Fact]
		public void MaterialsOpenForTheCurrentSupplier()
		{
			Gy_SupplierList list = Start("");
			list.gridQuery1.Row = 2;
			string code = null, name = null;
			bool codeEnabled = true;
			int rows = 0;
			Answer(screen =>
			{
				code = TextOf(screen, "SupplierCode");
				name = TextOf(screen, "SupplierName");
				codeEnabled = ZENLEREX.Win.Common.CommonFunction.FindControl(screen, "SupplierCode").Enabled;
				ZENLEREX.Win.UserControl.GridInput grid = (ZENLEREX.Win.UserControl.GridInput)ZENLEREX.Win.Common.CommonFunction.FindControl(screen, "gridInputAddRow");
				// Blank rows are left out of the count. Grid row 1 is the first data row, and it
				// holds S02's only material.
				rows = grid.GridDataSource.Select("MaterialCode IS NOT NULL").Length;
				Assert.Equal("M02", grid[1, "MaterialCode"]);
			});

			Click(list.toolBarBase, "MaterialButton");

			Assert.Equal("S02", code);
			Assert.Equal("南方钢材", name);
			Assert.False(codeEnabled);
			Assert.Equal(1, rows);
		}

		[Fact]
		public void ExitClosesTheList()
		{
			Gy_SupplierList list = Start("");

			Click(list.toolBarBase, "ExitButton");

			// Exit must dispose the list, not just hide it.
			Assert.True(list.IsDisposed);
		}
	}
}
