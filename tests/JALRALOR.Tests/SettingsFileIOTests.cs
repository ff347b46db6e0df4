using System.IO;
using JALRALOR.StaticClass;
using Xunit;

namespace JALRALOR.Tests
{
    public class SettingsFileIOTests
    {
        // 全項目に異なる値を入れた設定（.spl のテストでも使う）
        internal static SettingsFileIO.stSettingsInfo Sample()
        {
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

        [Fact]
        public void ExportThenImportGivesBackEveryField()
        {
            string strPath = Path.Combine(TestSetup.NewDir(), "s.zmw");
            SettingsFileIO.stSettingsInfo st = Sample();
            Assert.True(SettingsFileIO.Export(strPath, st));
            Assert.Equal((int)SettingsFileIO.ZMW.ZMW_MAX, File.ReadAllLines(strPath).Length);

            SettingsFileIO.stSettingsInfo back = SettingsFileIO.Import(strPath, out bool bResult);
            Assert.True(bResult);
            Assert.Equivalent(st, back, true);
        }

        [Fact]
        public void MissingFileReadsAsFailed()
        {
            SettingsFileIO.Import(Path.Combine(TestSetup.NewDir(), "none.zmw"), out bool bResult);
            Assert.False(bResult);
        }
    }
}
