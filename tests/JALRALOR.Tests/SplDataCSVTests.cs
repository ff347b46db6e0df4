/*
 * Checks the catalogue reader's candidate search on a Shift-JIS file with a header row, a quoted
 * comma, an empty unquoted field, short rows and mixed case.
 */
using System.Linq;
using JALRALOR.StaticClass;
using Xunit;

namespace JALRALOR.Tests
{
    public class SplDataCSVTests
    {
        [Fact]
        public void SearchReturnsRowsWhoseUnitNameStartsWithTheWord()
        {
            string dir = TestSetup.NewDir();
            TestSetup.WriteSjis(TestSetup.WinPath(dir, Properties.Resources.STR_JALRALOR_SPLDATA_CSV),
                "\"SPL機種名\",\"製品名\",\"DXF\",\"照度範囲\",\"1\",\"2\",\"3\",\"4\",\"5\",\"6\",\"7\"",
                "\"ABC\",\"製品A\",\"ABC\",\"BS01\",\"a1\",\"a2\",\"a3\",\"a4\",\"a5\",\"a6\",\"a7\"",
                "\"ABC-1\",\"壁付, 片面\",\"ABC1\",,\"b1\"",
                "\"abc-2\",\"製品C\",\"ABC2\",\"\",\"c1\",\"c2\"",
                "\"XABC\",\"製品X\",\"XABC\",\"BS02\",\"x1\"");

            var list = SplDataCSV.GetSplUnitCandidate(dir, "ABC");
            // abc-2 shows the prefix test ignores case, and XABC is left out because it only
            // contains the word.
            Assert.Equal(new[] { "ABC", "ABC-1", "abc-2" }, list.Select(x => x.strUnit));
            Assert.Equal(new[] { "a1", "a2", "a3", "a4", "a5", "a6", "a7" }, list[0].strSpec);
            Assert.Equal("BS01", list[0].strBrightScope);
            Assert.Equal(("壁付, 片面", "ABC1", ""), (list[1].strProduct, list[1].strDXFFile, list[1].strBrightScope));
            // ABC-1 has one spec field, so the other six come back as empty strings rather than as
            // a shorter array.
            Assert.Equal(new[] { "b1", "", "", "", "", "", "" }, list[1].strSpec);

            // 見出し行（SPL機種名）は対象外
            Assert.Empty(SplDataCSV.GetSplUnitCandidate(dir, "SPL"));
            Assert.Empty(SplDataCSV.GetSplUnitCandidate(dir, "ZZZ"));
        }
    }
}
