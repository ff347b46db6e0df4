/*
 * Checks how the search singleton sorts a catalogue lookup by unit-name prefix into no hit, one
 * exact match or a choice, and how it lists drawing files from a folder. Setup gives each test
 * fresh folders in the shared path settings, so the singleton sees only that test's files.
 */
using System.IO;
using System.Linq;
using JALRALOR.Model;
using Xunit;

namespace JALRALOR.Tests
{
    public class SearchingManagerTests
    {
        // 第１パスに SplData.csv、第２パスに DXF を置いた検索管理クラス
        private static SearchingManager Setup(out string dir2)
        {
            string dir1 = TestSetup.NewDir();
            dir2 = TestSetup.NewDir();
            // Rows list the prefix candidate ABC-1 ahead of the exact row ABC, and DUP twice.
            TestSetup.WriteSjis(TestSetup.WinPath(dir1, Properties.Resources.STR_JALRALOR_SPLDATA_CSV),
                "\"ABC-1\",\"製品B\",\"ABC1\",\"\",\"b1\"",
                "\"ABC\",\"製品A\",\"ABC\",\"BS01\",\"a1\"",
                "\"DUP\",\"製品D\",\"D1\",\"\",\"d1\"",
                "\"DUP\",\"製品E\",\"D2\",\"\",\"e1\"");
            SettingsManager.Instance.SetPathSettingsData(new SettingsManager.stPathSettings { str1stPath = dir1, str2ndPath = dir2 });
            return SearchingManager.Instance;
        }

        // 器具データ検索：該当なし、形名の一致が１件、候補が複数
        [Fact]
        public void CatalogueSearchGivesUnmatchMatchOrPartial()
        {
            SearchingManager mgr = Setup(out _);
            Assert.Equal(SearchingManager.eResult.UNMATCH, mgr.SerchingSplData("ZZZ"));
            Assert.Equal(0, mgr.HitCount);

            // 前方一致の候補が先にあっても、形名が一致する１件なら MATCH（その器具を返す）
            Assert.Equal(SearchingManager.eResult.MATCH, mgr.SerchingSplData("ABC"));
            Assert.Equal(("ABC", "製品A", "ABC", "BS01", "a1"), (mgr.GetSplResult().strSPLUnitName, mgr.GetSplResult().strSPLProductName,
                mgr.GetSplResult().strDXFName, mgr.GetSplResult().strBrightScope, mgr.GetSplResult().strSpec[0]));
            // HitCount counts every prefix hit, ABC and ABC-1, even when the result is MATCH.
            Assert.Equal(2, mgr.HitCount);

            Assert.Equal(SearchingManager.eResult.PARTIAL, mgr.SerchingSplData("AB"));
            // 形名が一致する器具が２件（品名違い）なら選ばせる
            Assert.Equal(SearchingManager.eResult.PARTIAL, mgr.SerchingSplData("DUP"));
            Assert.Equal(new[] { "製品D", "製品E" }, mgr.mPatialResult.Select(x => x.strSPLProductName));
        }

        // DXF 検索：選んだフォルダの、名前が検索語で始まる .dxf を拡張子なしで
        [Fact]
        public void DxfSearchListsNamesWithoutExtensionFromTheChosenFolder()
        {
            SearchingManager mgr = Setup(out string dir2);
            foreach (string name in new[] { "ABC2.dxf", "ABC1.dxf", "XABC.dxf" })
                File.WriteAllText(Path.Combine(dir2, name), "0\nEOF\n");

            Assert.Equal(2, mgr.SerchingDxfFile("ABC", false));
            // The files were written as ABC2 then ABC1 and come back sorted; XABC is left out
            // because it only contains the word.
            Assert.Equal(new[] { "ABC1", "ABC2" }, mgr.mDxfResult.Select(x => x.strDXFNameOnly));
            // With the flag true the search does not use dir2 and finds nothing, and the empty
            // list shows that earlier results are replaced rather than added to.
            Assert.Equal(0, mgr.SerchingDxfFile("ABC", true));
            Assert.Empty(mgr.mDxfResult);
        }
    }
}
