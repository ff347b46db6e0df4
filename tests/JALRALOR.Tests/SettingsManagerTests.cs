/*
 * Checks that the settings singleton writes drawing and frame settings to a file and reads them
 * back, and that a failed read leaves them alone. Each test sets every field first and then
 * compares whole structs, so values left by other tests do not matter.
 */
using System.IO;
using JALRALOR.Model;
using Xunit;

namespace JALRALOR.Tests
{
    public class SettingsManagerTests
    {
        /// <summary>
        /// Builds drawing settings whose fields all differ with i; the size index i % 4 stays
        /// within 0 to 3, and the frame flag is on for even i.
        /// </summary>
        private static SettingsManager.stDrawingSettings Draw(int i, bool bAuto)
        {
            return new SettingsManager.stDrawingSettings
            {
                iDrawingSize = i % 4, iFrameCountX = i + 1, iFrameCountY = i + 2, dbStartPosX = i + 3.5,
                dbStartPosY = i + 4.25, bIsDispalyFrame = i % 2 == 0, dbFrameSizeX = i + 5.5, dbFrameSizeY = i + 6.75,
                bAuto = bAuto,
            };
        }

        /// <summary>
        /// Builds frame settings with each field offset by i, and the lower large-symbol flag is
        /// always the opposite of the upper one. Fractions such as .5 or .25 are exact in binary,
        /// so whole-struct equality is not upset by rounding.
        /// </summary>
        private static SettingsManager.stFrameSettings Frame(int i, bool bLarge)
        {
            return new SettingsManager.stFrameSettings
            {
                bIsAvailableUpperLargeSymbolColumn = bLarge, dblUpperLargeSymbolColWidth = i + 1.5,
                dblUpperLargeSymbolStringHeight = i + 2.5, iUpperRowCount = i + 3, dblUpperRowHeight = i + 4.5,
                dblUpperRowSymbolColWidth = i + 5.5, dblUpperRowProductColWidth = i + 6.5,
                dblUpperRowSymbolStringHeight = i + 7.5, dblUpperRowProductStringHeight = i + 8.5,
                bIsAvailableLowerLargeSymbolColumn = !bLarge, dblLowerLargeSymbolColWidth = i + 9.25,
                dblLowerLargeSymbolStringHeight = i + 10.25, iLowerRowCount = i + 11, dblLowerRowHeight = i + 12.25,
                dblLowerRowSymbolColWidth = i + 13.25, dblLowerRowProductColWidth = i + 14.25,
                dblLowerRowSymbolStringHeight = i + 15.25, dblLowerRowProductStringHeight = i + 16.25,
                dblUnitStringHight = i + 17.75,
            };
        }

        // 設定ファイルの保存と読込み：書いた値が戻り、ファイルに無い項目（大枠記号列の有無、自動設定）は読込み前のまま
        [Fact]
        public void ImportGivesBackExportedSettingsAndKeepsWhatTheFileLacks()
        {
            SettingsManager mgr = SettingsManager.Instance;
            string strPath = Path.Combine(TestSetup.NewDir(), "s.zmw");
            mgr.SetDrawSettingsData(Draw(2, false));
            mgr.SetFrameSettingsData(Frame(0, true));
            Assert.True(mgr.ExportSettingsDataFile(strPath));

            mgr.SetDrawSettingsData(Draw(1, true));
            mgr.SetFrameSettingsData(Frame(20, false));
            Assert.True(mgr.ImportSettingsDataFile(strPath));

            // Draw(2, true) holds the file's values with bAuto from before the import, and
            // Frame(0, false) keeps both large-symbol flags from Frame(20, false) as well.
            Assert.Equal(Draw(2, true), mgr.GetDrawSettingsData());
            Assert.Equal(Frame(0, false), mgr.GetFrameSettingsData());
        }

        // 読込み失敗（ファイルが無い）：false を返し、設定は変わらない
        [Fact]
        public void ImportOfMissingFileFailsAndChangesNothing()
        {
            SettingsManager mgr = SettingsManager.Instance;
            mgr.SetDrawSettingsData(Draw(3, false));
            mgr.SetFrameSettingsData(Frame(5, true));

            Assert.False(mgr.ImportSettingsDataFile(Path.Combine(TestSetup.NewDir(), "none.zmw")));

            Assert.Equal(Draw(3, false), mgr.GetDrawSettingsData());
            Assert.Equal(Frame(5, true), mgr.GetFrameSettingsData());
        }
    }
}
