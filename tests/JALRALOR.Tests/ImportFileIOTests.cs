/*
 * Round-trip tests for ImportFileIO. A fully populated stImportInfo is written with Export, read
 * back with Import and compared member by member. The frame list states how many upper and lower
 * rows each frame has, and Import has to match those counts against the plot lines. The second
 * test raises one count, so Export still succeeds but Import reports failure through its out flag.
 * The settings Sample() is internal so it can be used outside this class.
 */
using System.Collections.Generic;
using System.IO;
using JALRALOR.StaticClass;
using Xunit;

namespace JALRALOR.Tests
{
    public class ImportFileIOTests
    {
        // 全項目に異なる値を入れた設定
        internal static SettingsFileIO.stSettingsInfo Sample()
        {
            // strVersion is the version resource with its double quotes removed, so the value read
            // back is compared without them. Fractional values such as 12.25 and 140.75 must come
            // back exactly through the file.
            return new SettingsFileIO.stSettingsInfo
            {
                strVersion = Properties.Resources.STR_IMP_ZMW_VERSION.Replace("\"", ""),
                iDrawingSize = 2, iDrawingAreaX = 420, iDrawingAreaY = 594,
                iFrameCountX = 3, iFrameCountY = 4, dbStartPosX = 10.5, dbStartPosY = 12.25,
                blsFrameDisplay = true, dbFrameSizeX = 130.5, dbFrameSizeY = 140.75,
                dbULargeSymbolColWidth = 1.5, dbULargeSymbolSize = 2.5, iURowCount = 5,
                dbURowHeight = 3.5, dbUSymbolColWidth = 4.5, dbUProductNameColWidth = 5.5,
                dbUSymbolSize = 6.5, dbUProductNameSize = 7.5,
                dbLLargeSymbolColWidth = 8.5, dbLLargeSymbolSize = 9.5, iLRowCount = 6,
                dbLRowHeight = 10.25, dbLSymbolColWidth = 11.25, dbLProductNameColWidth = 12.75,
                dbLSymbolSize = 13.25, dbLProductNameSize = 14.25, dbUnitNameSize = 15.25,
            };
        }

        /// <summary>
        /// Builds one plot line whose ten specs are named after the row, e.g. U1仕様0 to U1仕様9. bFlag
        /// sets the bright-scope file and two display flags together, and sets bIsDisplayEquivalent
        /// to the opposite. dbSpecX is dbPlotX plus 0.25. The symbol holds a comma and a space and
        /// the product name holds ㈱, so the file format has to keep both intact.
        /// </summary>
        static ImportFileIO.stPlotListDataInfo Row(string strRowName, bool bFlag, double dbX)
        {
            string[] strSpec = new string[10];
            for (int i = 0; i < strSpec.Length; i++)
            {
                strSpec[i] = strRowName + "仕様" + i;
            }
            return new ImportFileIO.stPlotListDataInfo
            {
                strPosition = "1-2", strRowName = strRowName, srtSymbol = "E1, 誘導灯",
                strUnitName = "ABC-" + strRowName, strProductName = "製品㈱", strDXFFile = "ABC1",
                strBrightScope = bFlag ? "BS01" : "", bIsBrightScopeDisplay = bFlag,
                bIsDisplayEquivalent = !bFlag, bIsDisplayPlot = bFlag, dblScale = 100,
                strSpec = strSpec, dbPlotX = dbX, dbPlotY = -2.5, dbSpecX = dbX + 0.25, dbSpecY = 7,
            };
        }

        // 2 枠分（上下の行数）、プロット行、タイトル、作図日
        static ImportFileIO.stImportInfo Sample(int iExtraRows)
        {
            // Frame 1 has 1 + 1 rows and frame 2 has 2 + (1 + iExtraRows). With iExtraRows 0 that
            // is 2 + 3 = 5, matching the five Row entries in order U1 L1 then U1 U2 L1. With 1,
            // the counts claim 6 lines against the 5 written.
            return new ImportFileIO.stImportInfo
            {
                stSettingsData = Sample(),
                iclRowCountInFrame = new List<ImportFileIO.stPlotListFrameRowInfo>
                {
                    new ImportFileIO.stPlotListFrameRowInfo { iUpperRowCount = 1, iLowerRowCount = 1 },
                    new ImportFileIO.stPlotListFrameRowInfo { iUpperRowCount = 2, iLowerRowCount = 1 + iExtraRows },
                },
                iclPlotListData = new List<ImportFileIO.stPlotListDataInfo>
                {
                    Row("U1", true, 1.5), Row("L1", false, 0), Row("U1", false, 0), Row("U2", true, 3.75), Row("L1", false, 0),
                },
                strTitle = "○○ビル 誘導灯配置図",
                strDate = "2024/05/01",
            };
        }

        [Fact]
        public void ExportThenImportGivesBackTheSameValues()
        {
            string strPath = Path.Combine(TestSetup.NewDir(), "in.spl");
            ImportFileIO.stImportInfo st = Sample(0);
            Assert.True(ImportFileIO.Export(strPath, st));

            ImportFileIO.stImportInfo back = ImportFileIO.Import(strPath, out bool bResult);
            Assert.True(bResult);
            // The final true makes the comparison strict: the value read back may not carry
            // members the expected one lacks, and nested lists and arrays are compared item by
            // item.
            Assert.Equivalent(st, back, true);
        }

        // 行数が実際のプロット行より多い
        [Fact]
        public void RowCountsBeyondThePlotLinesReadAsFailed()
        {
            string strPath = Path.Combine(TestSetup.NewDir(), "in.spl");
            // Export accepts the mismatched counts and writes them, so only Import rejects them.
            Assert.True(ImportFileIO.Export(strPath, Sample(1)));

            // The returned data is ignored; only the failure flag matters here.
            ImportFileIO.Import(strPath, out bool bResult);
            Assert.False(bResult);
        }
    }
}
