/*
 * Tests of the supplier-material screen, opened directly with the supplier code and name set
 * before Show. Type, Tick and Leave drive the underlying DataGridView the way a user would. Grid
 * rows are numbered from 1 in the tests, after one header row, so grid row n is DataGridView row n
 * - 1. S01 starts with one material, M01, in row 1, and row 2 is the blank row for adding. Saving
 * takes place when the cursor leaves an edited row.
 */
using System.Windows.Forms;
using Xunit;
using ZENLEREX.Client.Cg;
using ZENLEREX.Win.UserControl;

namespace Tests
{
	public class SupplierMaterialTests : Screen
	{
		/// <summary>
		/// Set by Open and shared by every helper, so Open must run first.
		/// </summary>
		GridInput grid;

		/// <summary>Opens the materials of a supplier as the list's Materials button does.</summary>
		Cg_SupplierMaterial Open(string supplierCode, string supplierName)
		{
			Cg_SupplierMaterial screen = new Cg_SupplierMaterial();
			screen.QueryConditionCodeText = supplierCode;
			screen.QueryConditionNameText = supplierName;
			screen.Show();
			grid = (GridInput)ZENLEREX.Win.Common.CommonFunction.FindControl(screen, "gridInputAddRow");
			return screen;
		}

		/// <summary>Types into a cell as the user does: the cell becomes current, is edited and committed.</summary>
		void Type(int row, string column, string text)
		{
			DataGridView view = grid;
			// Converts the test's grid row number to the DataGridView index. For example, grid row
			// 2 is view row 1.
			view.CurrentCell = view[column, row - 1];
			view.BeginEdit(true);
			view.EditingControl.Text = text;
			view.EndEdit();
		}

		/// <summary>Clicks the IsDefault check box of a row, and commits it.</summary>
		void Tick(int row)
		{
			DataGridView view = grid;
			view.CurrentCell = view["IsDefault", row - 1];
			// The protected OnCellContentClick is invoked as if the check box were clicked, and
			// EndEdit then commits the value.
			typeof(DataGridView).GetMethod("OnCellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(view, new object[] { new DataGridViewCellEventArgs(view.CurrentCell.ColumnIndex, row - 1) });
			view.EndEdit();
		}

		/// <summary>Moves the cursor to another row.</summary>
		void Leave(int row)
		{
			((DataGridView)grid).CurrentCell = ((DataGridView)grid)["MaterialCode", row - 1];
		}

		[Fact]
		public void LeavingAnEditedRowInsertsItThenUpdatesIt()
		{
			Open("S01", "华东电机");

			Type(2, "MaterialCode", "M05");
			Leave(1);
			Type(2, "MaterialCode", "M06");
			Leave(1);

			// The first leave inserts M05 as ID 3, and the second leave updates that same record
			// to M06, so M05 no longer exists on the server.
			Assert.Equal(3, grid[2, "SupplierMaterialID"]);
			System.Data.DataRow saved = Run("Cg_SupplierMaterial_QueryAll", "SupplierMaterialID", "3");
			Assert.Equal("M06", saved["MaterialCode"]);
			Assert.Equal("S01", saved["SupplierCode"]);
			Assert.Null(Run("Cg_SupplierMaterial_QueryAll", "MaterialCode", "M05"));
			Assert.Empty(Messages);
		}
		[Fact]
		public void AMaterialTheSupplierHasIsRefusedMarkedAndKeepsTheCursor()
		{
			Open("S01", "华东电机");

			Type(2, "MaterialCode", "M01");
			Leave(1);

			Assert.Equal(new[] { "已存在相同编码的记录，不能重复保存！" }, Messages);
			// The refused row keeps the cursor on row 2 in MaterialCode. The cell carries the
			// message as its error text, and no ID is assigned.
			Assert.Equal(2, grid.Row);
			Assert.Equal(grid.Cols["MaterialCode"].Index, grid.Col);
			Assert.Equal(Messages[0], ((DataGridView)grid)["MaterialCode", 1].ErrorText);
			Assert.Null(grid[2, "SupplierMaterialID"]);
		}

		[Fact]
		public void DeleteRowRemovesAnUnsavedRowLocallyAndASavedOneOnTheServer()
		{
			Cg_SupplierMaterial screen = Open("S01", "华东电机");

			// Row 0 is the header, and deleting there must leave M01 in place.
			grid.Row = 0;
			Click(screen.toolBarBase, "DelButton");
			Assert.Equal("M01", grid[1, "MaterialCode"]);

			// The unsaved M07 row is removed locally only, and the server never receives it.
			Type(2, "MaterialCode", "M07");
			Click(screen.toolBarBase, "DelButton");
			Assert.Null(Run("Cg_SupplierMaterial_QueryAll", "MaterialCode", "M07"));

			grid.Row = 1;
			Click(screen.toolBarBase, "DelButton");
			Assert.Null(Run("Cg_SupplierMaterial_QueryAll", "SupplierMaterialID", "1"));
			Assert.Null(grid[1, "MaterialCode"]);
			// Only the header and one row remain after the saved M01 is deleted.
			Assert.Equal(1 + 1, grid.Rows.Count);
		}

		[Fact]
		public void OnlyOneRowCanBeTheDefault()
		{
			Open("S01", "华东电机");

			// Ticking the blank row leaves IsDefault null. Ticking row 1 and then row 2 moves the
			// default to row 2.
			Tick(2);
			Assert.Null(grid[2, "IsDefault"]);

			Tick(1);
			Tick(2);
			Assert.Equal(false, grid[1, "IsDefault"]);
			Assert.Equal(true, grid[2, "IsDefault"]);
		}

		[Fact]
		public void WithoutTheEditRightTheGridIsReadOnlyAndDeleteIsOff()
		{
			Assert.True(Program.SignIn("guest"));
			Cg_SupplierMaterial screen = Open("S01", "华东电机");

			Assert.False(grid.AllowEditing);
			// A read-only grid has no blank row, so only the header and M01 are present.
			Assert.Equal(1 + 1, grid.Rows.Count);
			foreach (ToolBarButton button in screen.toolBarBase.Buttons)
				Assert.Equal(!"DelButton".Equals(button.Tag), button.Enabled);
		}

		[Fact]
		public void PrintSetupPreviewAndPrintTheGrid()
		{
			Cg_SupplierMaterial screen = Open("S01", "华东电机");
			string folder = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "PDF");
			// Files already in the PDF folder are counted first, because printing is expected to
			// add exactly one file there.
			int printed = System.IO.Directory.Exists(folder) ? System.IO.Directory.GetFiles(folder).Length : 0;
			System.Collections.Generic.List<string> dialogs = new System.Collections.Generic.List<string>();
			Answer(dialog => { dialogs.Add(dialog.GetType().Name); dialog.Close(); }, dialog => { dialogs.Add(dialog.GetType().Name); dialog.Close(); });

			Click(screen.toolBarBase, "PrintSetButton");
			Click(screen.toolBarBase, "PrintViewButton");
			Click(screen.toolBarBase, "PrintButton");

			Assert.Equal(2, dialogs.Count);
			Assert.Contains("PrintPreviewDialog", dialogs);
			// The file is written asynchronously, so the test polls up to 300 times at 100 ms,
			// about 30 seconds in all.
			for (int wait = 0; wait < 300 && (System.IO.Directory.Exists(folder) ? System.IO.Directory.GetFiles(folder).Length : 0) == printed; wait++)
				System.Threading.Thread.Sleep(100);
			Assert.Equal(printed + 1, System.IO.Directory.GetFiles(folder).Length);
		}

		[Fact]
		public void ExitSavesThePendingRowFirst()
		{
			Cg_SupplierMaterial screen = Open("S01", "华东电机");

			Type(2, "MaterialCode", "M08");
			Click(screen.toolBarBase, "ExitButton");

			// Exit must save the pending M08 row before the screen is disposed.
			Assert.Equal("S01", Run("Cg_SupplierMaterial_QueryAll", "MaterialCode", "M08")["SupplierCode"]);
			Assert.True(screen.IsDisposed);
		}
	}
}
