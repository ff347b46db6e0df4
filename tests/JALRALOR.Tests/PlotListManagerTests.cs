/*
 * Tests the PlotListManager singleton: how imported rows are placed into frames and numbered,
 * which deletions and additions it refuses, renumbering after the column count changes, and the
 * empty document it builds. Frame positions follow iFrameCountX from SettingsManager.Instance, so
 * every test sets the drawing settings before importing or clearing. Both singletons carry state
 * from one test to the next. Layout is the common check: besides rendering the rows as text, it
 * asserts that row indices, row names and per-frame counts agree with the frame list.
 */
using System.Collections.Generic;
using System.Linq;
using JALRALOR.Model;
using Xunit;

// 管理クラスはシングルトンで設定を共有するので、テストを並行させない
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JALRALOR.Tests
{
    public class PlotListManagerTests
    {
        // 横 iX 枠の図面にして、枠ごとの（上段, 下段）行数で形名 a, b, c… の行を読み込む
        private static PlotListManager Import(int iX, params (int u, int l)[] frames)
        {
            SettingsManager.Instance.SetDrawSettingsData(new SettingsManager.stDrawingSettings { iFrameCountX = iX, iFrameCountY = 1 });
            var rows = new List<PlotListManager.stRowData>();
            var counts = new List<PlotListManager.stPlotListRowData>();
            foreach (var f in frames)
            {
                counts.Add(new PlotListManager.stPlotListRowData { iUpperRowCount = f.u, iLowerRowCount = f.l });
                for (int i = 0; i < f.u + f.l; i++)
                    rows.Add(new PlotListManager.stRowData { strUnitName = ((char)('a' + rows.Count)).ToString(), strSpec = new string[10] });
            }
            PlotListManager mgr = PlotListManager.Instance;
            mgr.SetImportFileData(rows, counts);
            return mgr;
        }

        // 行を「枠番号 段 段内位置 形名」で並べる。行番号・位置・行名称・枠ごとの行数の整合も確かめる
        private static string Layout(PlotListManager mgr)
        {
            mgr.GetPlotListData(out var rows);
            mgr.GetPlotListFrameInRowData(out var frames);
            Assert.Equal(Enumerable.Range(0, rows.Count), rows.Select(r => r.iRow));
            for (int k = 0; k < frames.Count; k++)
            {
                var inFrame = rows.Where(r => r.iFrameNo == k + 1).ToList();
                // iLinePos encodes the part: below 100 is the upper part and above 100 the lower,
                // with the position inside the part given by % 100, so 101 is the first lower row.
                Assert.Equal(frames[k].iUpperRowCount, inFrame.Count(r => r.iLinePos < 100));
                Assert.Equal(frames[k].iLowerRowCount, inFrame.Count(r => r.iLinePos > 100));
                // Row names restart at 01 in every frame and run on from the upper rows into the
                // lower ones, e.g. 01, 02, 03 for two upper rows and one lower.
                Assert.Equal(Enumerable.Range(1, inFrame.Count).Select(i => i.ToString("00")), inFrame.Select(r => r.strRowName));
            }
            Assert.Equal(frames.Count, mgr.GetPlotListFrameCount());
            // Each token is frame number, U or L, position in the part and unit name, e.g. 2L1e
            // for the first lower row of frame 2.
            return string.Join(" ", rows.Select(r => $"{r.iFrameNo}{(r.iLinePos < 100 ? 'U' : 'L')}{r.iLinePos % 100}{r.strUnitName}"));
        }

        [Fact]
        public void ImportedRowsGetTheirFramePositionIndexAndLinePosition()
        {
            // Three frames on a sheet two frames wide: frame 3 wraps to the second row, so its
            // position is 2-1, row then column.
            PlotListManager mgr = Import(2, (2, 1), (1, 2), (1, 0));
            Assert.Equal("1U1a 1U2b 1L1c 2U1d 2L1e 2L2f 3U1g", Layout(mgr));

            // Row 4 is e, the first lower row of frame 2, so it has frame row 1, column 2,
            // position 1-2 and line position 101.
            PlotListManager.stRowData row = mgr.GetRowData(4);
            Assert.Equal((4, 2, 1, 2, "1-2", 101), (row.iRow, row.iFrameNo, row.iFrameRow, row.iFrameCol, row.strPosition, row.iLinePos));
            Assert.Equal("2-1", mgr.GetRowData(6).strPosition);

            // １枠分だけ（０始まりの枠番号）
            mgr.GetPlotListData(out var one, 1, 1);
            Assert.Equal(new[] { "d", "e", "f" }, one.Select(r => r.strUnitName));

            // 内容の登録は行番号・位置・行名称を変えない
            mgr.SetPlotListRowData(4, new PlotListManager.stRowData { strUnitName = "X" });
            row = mgr.GetRowData(4);
            // The row name is 02 because e is the second row of frame 2, counting its upper row d.
            Assert.Equal((4, 2, "1-2", "02", 101, "X"), (row.iRow, row.iFrameNo, row.strPosition, row.strRowName, row.iLinePos, row.strUnitName));
        }

        // 削除できない: 枠の最後の１行（枠削除で消す）、現在行なし、最後の枠（一覧に行が残らない）
        [Fact]
        public void DeleteRefusesTheLastRowOfAFrameNoCurrentRowAndTheLastFrame()
        {
            // Frame 1 holds just a, so with row 0 current both the check and DeleteRow itself
            // refuse.
            PlotListManager mgr = Import(2, (1, 0), (1, 1));
            mgr.CurrentRow = 0;
            Assert.False(mgr.DeleteRowCheck());
            Assert.False(mgr.DeleteRow());
            // 9 is past the three rows, so the row and frame operations tried here are refused and
            // the layout stays as it was.
            mgr.CurrentRow = 9;
            Assert.False(mgr.DeleteRowCheck());
            Assert.False(mgr.DeleteFrameCheck());
            Assert.False(mgr.AddRowUpper());
            Assert.Equal("1U1a 2U1b 2L1c", Layout(mgr));

            // A single frame with two rows: the frame cannot go because it is the last one, but
            // its row could. DeleteRowCheck changes nothing on its own, as the layout shows.
            mgr = Import(2, (1, 1));
            mgr.CurrentRow = 1;
            Assert.False(mgr.DeleteFrameCheck());
            Assert.False(mgr.DeleteFrame());
            Assert.True(mgr.DeleteRowCheck());
            Assert.Equal("1U1a 1L1b", Layout(mgr));
        }

        // 設定ファイル読込（一覧は編集済み）: 列数が変わると、各行の枠位置を新しい列数で振り直す
        [Fact]
        public void RenumberGivesEachRowTheFramePositionForTheNewColumnCount()
        {
            PlotListManager mgr = Import(2, (1, 0), (1, 1), (1, 0));
            // The column count goes from 2 to 3 after the rows are already in place.
            SettingsManager.Instance.SetDrawSettingsData(new SettingsManager.stDrawingSettings { iFrameCountX = 3, iFrameCountY = 1 });
            mgr.RenumberRowData();

            mgr.GetPlotListData(out var rows);
            // With three columns, frame 3 moves from 2-1 to 1-3. b and c share frame 2, hence 1-2
            // twice.
            Assert.Equal(new[] { "1-1", "1-2", "1-2", "1-3" }, rows.Select(r => r.strPosition));
            Assert.Equal(new[] { (1, 1), (1, 2), (1, 2), (1, 3) }, rows.Select(r => (r.iFrameRow, r.iFrameCol)));
        }

        [Fact]
        public void NewDocumentHoldsTheSheetFramesWithDefaultRowCounts()
        {
            SettingsManager.Instance.SetDrawSettingsData(new SettingsManager.stDrawingSettings { iFrameCountX = 2, iFrameCountY = 2 });
            SettingsManager.Instance.SetFrameSettingsData(new SettingsManager.stFrameSettings { iUpperRowCount = 2, iLowerRowCount = 1 });
            PlotListManager mgr = PlotListManager.Instance;
            // ClearPlotListData builds the 2 × 2 = 4 frames of the sheet, each with the 2 upper
            // and 1 lower rows from the frame settings, giving 12 empty rows.
            mgr.ClearPlotListData();

            Assert.Equal("1U1 1U2 1L1 2U1 2U2 2L1 3U1 3U2 3L1 4U1 4U2 4L1", Layout(mgr));
            // Row 11 is the last row of frame 4, which sits in sheet row 2, column 2.
            Assert.Equal("2-2", mgr.GetRowData(11).strPosition);
            Assert.False(mgr.EditPlotList);
            PlotListManager.stRowData row = mgr.GetRowData(5);
            row.strSymbol = "A";
            mgr.SetPlotListRowData(5, row);
            // Storing a changed symbol sets EditPlotList, which the clear had left false.
            Assert.True(mgr.EditPlotList);
        }
    }
}
