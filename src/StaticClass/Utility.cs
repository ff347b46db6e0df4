/*
 * Provides static helpers for the settings code. They convert drawing-size codes 0 to 3 to and
 * from their paper-size names and dimension strings, format booleans as yes/no, and convert
 * millimetres to pixels. An error logger appends comma-separated lines to a log file under the
 * local application data folder.
 */
using System;
using System.Text;
using System.IO;

namespace JALRALOR.StaticClass
{
    public static class Utility
    {
        /// <summary>
        /// 数値表示の図面サイズを文字表記の図面サイズへ変換する。
        /// </summary>
        /// <param name="iSize">図面サイズ（数値表示）</param>
        /// <returns>図面サイズ（文字表示）</returns>
        public static string ConvDrawingSize(int iSize)
        {
            // Codes 0 to 3 map to A4, A3, A2 and A1. Any other code falls back to "A3", the same
            // as code 1.
            switch (iSize)
            {
                case 0: return "A4";
                case 1: return "A3";
                case 2: return "A2";
                case 3: return "A1";
                default: return "A3";
            }
        }

        /// <summary>
        /// 文字表記の図面サイズを数値表記の図面サイズへ変換する。
        /// </summary>
        /// <param name="strSize">図面サイズ（文字表示）</param>
        /// <returns>図面サイズ（数値表示）</returns>
        public static int ConvDrawingSizeToInt(string strSize)
        {
            // This is the inverse of ConvDrawingSize, and names are matched case-sensitively.
            // Unknown text, including "a3", returns 1, so a round trip always ends in the range 0
            // to 3.
            switch (strSize)
            {
                case "A4": return 0;
                case "A3": return 1;
                case "A2": return 2;
                case "A1": return 3;
                default: return 1;
            }
        }

        /// <summary>
        /// The result is width * height in the same 0-to-3 order as ConvDrawingSize; for example, 0
        /// gives "210 * 297". Unknown codes fall back to the code-1 string.
        /// </summary>
        public static string ConvDrawSizeDetail(int iSize)
        {
            switch(iSize)
            {
                case 0: return "210 * 297";
                case 1: return "297 * 420";
                case 2: return "420 * 594";
                case 3: return "594 * 841";
                default: return "297 * 420";
            }
        }

        /// <summary>
        /// The output is lower case, which SettingsFileIO.Import compares against exactly.
        /// </summary>
        public static string ConvBooleanToYesNo(bool bValue)
        {
            if (bValue)
            {
                return "yes";
            }
            else
            {
                return "no";
            }
        }

        public static double ConvMiliToPix(int iValue)
        {
            // iValue * 96 is evaluated in int before the division by 25.4. For example, 10 gives
            // 960 / 25.4, about 37.8, and 25.4 millimetres would give 96 pixels.
            return iValue * 96 / 25.4;
        }

        public static double ConvMiliToPix(double dbValue)
        {
            // The same formula applied in double throughout, so fractional millimetres are kept.
            return dbValue * 96d / 25.4;
        }

        public static void ErrorLogger(DateTime dTime, string strFile, string strSource, string strMessage)
        {
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetEntryAssembly();
            string str = myAssembly.Location;
            int n = str.IndexOf("JALRALOR.exe");

            // The log goes to the user's local application data folder under a name taken from the
            // resources.
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            string fileName = folderPath + "\\" + Properties.Resources.STR_ERROR_LOG_NAME;

            try
            {

                // The true argument appends to the log, creating the file if it is missing.
                StreamWriter sw = new StreamWriter(fileName, true, Encoding.GetEncoding("shift_jis"));

                // The timestamp uses the current culture's format. Fields are joined with commas
                // and not quoted, so a comma inside a message splits it across columns.
                sw.WriteLine(dTime.ToString() + "," + strFile + "," + strSource + "," + strMessage);

                sw.Close();
            }
            catch (System.IO.IOException)
            {

            }
        }

    }
}
