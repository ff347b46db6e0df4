/*
 * Checks that BrightScopeCSV.GetFileInfo splits one CSV into two parts. The "key,value" lines up
 * to the blank line fill the named strings of stBrightScopeData, and the lines after the lone 照度範囲
 * line become table rows. The file is written through TestSetup.WriteSjis. The key 照度範囲 appears
 * twice: once with a value, and once alone as the marker that starts the table.
 */
using System.IO;
using JALRALOR.StaticClass;
using Xunit;

namespace JALRALOR.Tests
{
    public class BrightScopeCSVTests
    {
        [Fact]
        public void ReadsKeyLinesAndTableRows()
        {
            string strPath = Path.Combine(TestSetup.NewDir(), "BS01.csv");
            TestSetup.WriteSjis(strPath,
                "器具情報", "機種,ABC-1", "定格,100V", "ﾗﾝﾌﾟ,LED", "オプション,なし", "光束,300",
                "光束比,0.8", "保守率,0.7", "廊下巾,2.0", "照度範囲,1lx以上", "",
                "照度範囲",
                "器具高さ(m),,0.08,0.1,0.3,0.5,0.7,0.8,0.85,0.9",
                "単体配置,左,1,2,3,4,5,6,7,8",
                ",右,11,12,13,14,15,16,17,18");

            BrightScopeCSV.stBrightScopeData st = BrightScopeCSV.GetFileInfo(strPath, out bool bResult);
            Assert.True(bResult);
            Assert.Equal(new[] { "ABC-1", "100V", "LED", "なし", "300", "0.8", "0.7", "2.0", "1lx以上" },
                new[] { st.strUnitName, st.strRating, st.strLamp, st.strOption, st.strLuminousFlux,
                        st.strLuminousFluxRatio, st.strLightLossFactor, st.strCorridorWidth, st.strBrightScope });
            // There are three rows because the 器具高さ(m) heading line is kept as row 0, so the 単体配置
            // row is index 1 and its continuation line is index 2.
            Assert.Equal(3, st.iclTableData.Count);
            Assert.Equal(("単体配置", "左", "1", "8"), (st.iclTableData[1].strName, st.iclTableData[1].strSubName,
                st.iclTableData[1].strUnitHeight1, st.iclTableData[1].strUnitHeight8));
            // A row whose first cell is empty keeps an empty name rather than taking 単体配置 from the
            // line above.
            Assert.Equal(("", "右"), (st.iclTableData[2].strName, st.iclTableData[2].strSubName));
            // strUnitHeight holds the eight cells after the two name cells, in column order: 11 to
            // 18 for the 右 row.
            Assert.Equal(new[] { "11", "12", "13", "14", "15", "16", "17", "18" }, st.iclTableData[2].strUnitHeight);
        }
    }
}
