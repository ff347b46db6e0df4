/*
 * Tests PlotListViewModel and SpecEditViewModel against the shared PlotListManager. The grid rows
 * of PlotListViewModel must keep matching the model after frame and row commands and after cell
 * edits. SpecEditViewModel writes the fields of its selected row and can fill specs from a
 * catalogue CSV. The add and delete commands act on the row chosen with SelectCellChangeCmd, so
 * that call comes first each time. The catalogue search is switched on by ClickSpecEditCmd and off
 * by the dialog's Cancel, and later SpecEditViewModel instances see that switch.
 */
using System.Collections.Generic;
using System.Linq;
using JALRALOR.Model;
using JALRALOR.ViewModel;
using Xunit;

namespace JALRALOR.Tests
{
    public class PlotListViewModelTests
    {
        // 横２枠の図面に、上段２行・下段１行の枠を２つ（形名 a～f）読み込む
        private static PlotListManager Import()
        {
            SettingsManager.Instance.SetDrawSettingsData(new SettingsManager.stDrawingSettings { iFrameCountX = 2, iFrameCountY = 1 });
            var rows = new List<PlotListManager.stRowData>();
            for (int i = 0; i < 6; i++)
                rows.Add(new PlotListManager.stRowData { strUnitName = ((char)('a' + i)).ToString(), strSymbol = "", strSpec = new string[10] });
            var frames = new List<PlotListManager.stPlotListRowData>();
            frames.Add(new PlotListManager.stPlotListRowData { iUpperRowCount = 2, iLowerRowCount = 1 });
            // Adding frames[0] again gives a second frame with the same 2 + 1 row counts.
            frames.Add(frames[0]);
            PlotListManager.Instance.SetImportFileData(rows, frames);
            return PlotListManager.Instance;
        }

        private static string Grid(PlotListViewModel vm)
        {
            // Each token is position, a slash, row name and unit name, so an empty row shows as
            // just 1-1/02.
            return string.Join(" ", vm.PlotListRowData.Select(r => r.strPos + "/" + r.strLine + r.strUnitName));
        }

        // 枠・行の追加削除：一覧はモデルの行と同じになり、現在行は追加した行（削除後は残った行）へ移る
        [Fact]
        public void FrameAndRowButtonsKeepTheGridInStepWithTheModel()
        {
            Import();
            var vm = new PlotListViewModel();
            Assert.Equal("1-1/01a 1-1/02b 1-1/03c 1-2/01d 1-2/02e 1-2/03f", Grid(vm));

            vm.SelectCellChangeCmd.Execute(new PlotListViewModel.stDataGridPosition { iRowPosition = 0, iColumnPosition = 3 });
            // With row 0 current, a blank row is inserted right after a in the upper part. b and c
            // move down to 03 and 04, and the new row becomes current.
            vm.AddRowUpperCmd.Execute(PlotListViewModel.eOperation.ADD_ROW_UPPER);
            Assert.Equal("1-1/01a 1-1/02 1-1/03b 1-1/04c 1-2/01d 1-2/02e 1-2/03f", Grid(vm));
            Assert.Equal(1, vm.CurrentRow);

            vm.SelectCellChangeCmd.Execute(new PlotListViewModel.stDataGridPosition { iRowPosition = 0, iColumnPosition = 3 });
            // A new frame with one blank row goes in after frame 1 and takes position 1-2, and the
            // old second frame moves to 2-1. The new row, index 4, becomes current.
            vm.AddFrameLowerCmd.Execute(PlotListViewModel.eOperation.ADD_FRAME_LOWER);
            Assert.Equal("1-1/01a 1-1/02 1-1/03b 1-1/04c 1-2/01 2-1/01d 2-1/02e 2-1/03f", Grid(vm));
            Assert.Equal(4, vm.CurrentRow);

            vm.SelectCellChangeCmd.Execute(new PlotListViewModel.stDataGridPosition { iRowPosition = 7, iColumnPosition = 3 });
            // Row 7 is f in the frame at 2-1, so that whole frame with d, e and f goes. The
            // current row falls back to 4, the last row left.
            vm.DeleteFrameCmd.Execute(PlotListViewModel.eOperation.DELETE_FRAME);
            Assert.Equal("1-1/01a 1-1/02 1-1/03b 1-1/04c 1-2/01", Grid(vm));
            Assert.Equal(4, vm.CurrentRow);
        }

        // セル編集：一覧にはモデルに登録した値が出る（登録しなかった入力は前の値に戻る）
        [Fact]
        public void CellEditsShowTheStoredRow()
        {
            PlotListManager mgr = Import();
            var vm = new PlotListViewModel();

            // DataGrid が入力をそのまま行に書いた後、未登録として戻す
            vm.PlotListRowData[1].strUnitName = "typed";
            vm.UnitEditWithUnMatchCmd.Execute(new PlotListViewModel.stEditData { iRow = 1 });
            Assert.Equal("b", vm.PlotListRowData[1].strUnitName);

            // The partial-match command stores the oParam text itself as the unit name, and the
            // symbol stored by the next command shows up in the grid row.
            vm.UnitEditWithPartialCmd.Execute(new PlotListViewModel.stEditData { iRow = 1, oParam = "MANUAL" });
            vm.SymbolEditCmd.Execute(new PlotListViewModel.stEditData { iRow = 1, oParam = "A1" });
            Assert.Equal(("MANUAL", "A1"), (mgr.GetRowData(1).strUnitName, vm.PlotListRowData[1].strSymbol));

            // プロット表示はスケール 100％、外すと 0
            vm.IsPlotDisplayCmd.Execute(new PlotListViewModel.stCheckBoxData { iRow = 2, bParam = true });
            Assert.Equal((true, 100.0), (vm.PlotListRowData[2].bIsDisplayPlot, mgr.GetRowData(2).dblScale));
            vm.IsPlotDisplayCmd.Execute(new PlotListViewModel.stCheckBoxData { iRow = 2, bParam = false });
            Assert.Equal(0.0, vm.PlotListRowData[2].dblScale);

            // 形名を消した行：内容は消え、行名称と位置は残る
            vm.DeleteRowDataCmd.Execute(new PlotListManager.stRowData { iRow = 2, strUnitName = "", strSpec = new string[10] });
            Assert.Equal(("", "03", "1-1"), (mgr.GetRowData(2).strUnitName, mgr.GetRowData(2).strRowName, vm.PlotListRowData[2].strPos));
        }

        // スペック入力：OK で器具名称・商品名称・仕様を行に登録し、その後の Cancel（閉じる時）は戻さない
        [Fact]
        public void SpecEditOkWritesTheRowAndClosingKeepsIt()
        {
            PlotListManager mgr = Import();
            // Spec01 and Spec10 map to strSpec[0] and strSpec[9]. A spec left unset is stored as
            // an empty string, and the array keeps its ten entries.
            var vm = new SpecEditViewModel { SelectedRowIndex = 4, UnitName = "U", ProductName = "P", Spec01 = "s1", Spec10 = "s10" };
            vm.OKCommand.Execute(false);
            // Cancel after OK must leave the row as OK stored it.
            vm.CancelCommand.Execute(false);

            PlotListManager.stRowData row = mgr.GetRowData(4);
            Assert.Equal(("U", "P", "s1", "s10", "", 10), (row.strUnitName, row.strProductName, row.strSpec[0], row.strSpec[9], row.strSpec[5], row.strSpec.Length));
        }

        // SpecTable 検索：スペック入力ボタンから開き、仕様が空なら器具データの仕様を入れる。入力済みの仕様は変えない
        [Fact]
        public void SpecTableSearchFillsBlankSpecsFromTheCatalogue()
        {
            string dir = TestSetup.NewDir();
            // One catalogue line: unit name ABC, product 製品A, ABC again, an empty field, then
            // seven specs a1 to a7. The file is placed under the resource file name in a folder
            // given as both str1stPath and str2ndPath.
            TestSetup.WriteSjis(TestSetup.WinPath(dir, Properties.Resources.STR_JALRALOR_SPLDATA_CSV),
                "\"ABC\",\"製品A\",\"ABC\",\"\",\"a1\",\"a2\",\"a3\",\"a4\",\"a5\",\"a6\",\"a7\"");
            SettingsManager.Instance.SetPathSettingsData(new SettingsManager.stPathSettings { str1stPath = dir, str2ndPath = dir });
            Import();
            // Executing with true switches the catalogue search on, and SpecEditViewModel
            // instances created afterwards pick it up.
            new PlotListViewModel().ClickSpecEditCmd.Execute(true);

            var blank = new SpecEditViewModel { UnitName = "abc" };
            // Lower-case abc still finds ABC. The seven specs fill Spec01 to Spec07, while Spec08
            // stays empty.
            blank.OnLoadCommand.Execute(true);
            Assert.Equal(("a1", "a7", ""), (blank.Spec01, blank.Spec07, blank.Spec08));

            var typed = new SpecEditViewModel { UnitName = "ABC", Spec02 = "mine" };
            // One typed spec is enough to stop the fill, so Spec01 stays empty as well.
            typed.OnLoadCommand.Execute(true);
            Assert.Equal(("", "mine"), (typed.Spec01, typed.Spec02));

            // 閉じた後（フラグなし）は検索しない
            blank.CancelCommand.Execute(false);
            var after = new SpecEditViewModel { UnitName = "ABC" };
            after.OnLoadCommand.Execute(true);
            Assert.Equal("", after.Spec01);
        }
    }
}
