/*
 * Saves and loads drawing-frame settings as a fixed-position text file in Shift_JIS, with one
 * value per line. The ZMW enum gives each line its index. Export fills a string array slot by slot
 * and writes it top to bottom, and Import reads every line into a list and takes each slot back by
 * the same index. Each section is a label line from the resources followed by one or two value
 * lines, and Import fills a section only when its label line matches. Both methods catch
 * exceptions, log them through Utility.ErrorLogger and report failure through a bool.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace JALRALOR.StaticClass
{
    public static class SettingsFileIO
    {
        /// <summary>
        /// ZMWファイルから読み込む列の定義
        /// </summary>
        //================================================================================
        public enum ZMW
        {
            /// <summary>
            /// Each member's value is the zero-based line number in the file. A label line is
            /// followed by its value line or lines, so inserting or reordering a member shifts
            /// every later line. Files written before such a change then fail the label checks in
            /// Import.
            /// </summary>
            ZMW_VERSION,                //  0    zmwファイルのバージョン
            /// <summary>
            /// This label is followed by a single quoted value line, such as "A3", rather than a
            /// space-padded number.
            /// </summary>
            ZMW_DRAW_SIZE,              //  1    図面サイズ
            ZMW_DRAW_SIZE_VALUE,        //  2    図面サイズ値
            /// <summary>
            /// This label governs two value lines, width and then height. Import reads both only
            /// when this label matches.
            /// </summary>
            ZMW_DRAW_SIZE_DETAIL,       //  3    図面サイズ幅・高さ
            ZMW_DRAW_SIZE_X_VALUE,      //  4    図面サイズ幅値
            ZMW_DRAW_SIZE_Y_VALUE,      //  5    図面サイズ高さ値
            ZMW_FRAME_COUNT,            //  6    図面内の枠数
            ZMW_FRAME_COUNT_X_VALUE,    //  7        横の枠数値
            ZMW_FRAME_COUNT_Y_VALUE,    //  8        縦の枠数値
            ZMW_DRAW_START_POS,         //  9    図面描画開始位置
            ZMW_START_POS_X_VALUE,      // 10        開始位置横値
            ZMW_START_POS_Y_VALUE,      // 11        開始位置縦値
            /// <summary>
            /// The value line under this label is "yes" or "no", written without the space padding
            /// the numeric lines get.
            /// </summary>
            ZMW_FRAME_DISP,             // 12    枠線の描画有無
            ZMW_FRAME_DISP_VALUE,       // 13        枠線の描画可否値
            ZMW_FRAME_SIZE,             // 14    枠のサイズ
            ZMW_FRAME_SIZE_X_VALUE,     // 15        枠サイズ横値
            ZMW_FRAME_SIZE_Y_VALUE,     // 16        枠サイズ縦値
            /// <summary>
            /// The lower-left section below uses the same label resources as this upper-left
            /// section. The two label lines therefore read identically in the file, and only their
            /// position tells them apart.
            /// </summary>
            ZMW_UL_SYMBOL_COL_WIDTH,    // 17  枠左上ロゴマーク表示横幅
            ZMW_UL_SYMBOL_COL_WIDTH_VALUE,  // 18      枠左上ロゴマーク表示横幅値
            ZMW_UL_SYMBOL_SIZE,         // 19  枠左上ロゴマーク倍率
            ZMW_UL_SYMBOL_SIZE_VALUE,   // 20      枠左上ロゴマーク倍率値
            ZMW_U_ROW_COUNT,            // 21  枠左上テーブル行数
            ZMW_U_ROW_COUNT_VALUE,      // 22      枠左上テーブル行数値
            ZMW_U_ROW_HEIGHT,           // 23  枠左上テーブル行高さ
            ZMW_U_ROW_HEIGHT_VALUE,     // 24      枠左上テーブル行高さ値
            ZMW_U_SYMBOL_COL_WIDTH,     // 25  枠左上ロゴ列横幅
            ZMW_U_SYMBOL_COL_WIDTH_VALUE,// 26     枠左上ロゴ列横幅値
            ZMW_U_PRODUCT_COL_WIDTH,    // 27  枠左上製品図番列横幅
            ZMW_U_PRODUCT_COL_WIDTH_VALUE,// 28    枠左上製品図番列横幅値
            ZMW_U_SYMBOL_SIZE,          // 29  枠左上ロゴ倍率
            ZMW_U_SYMBOL_SIZE_VALUE,    // 30     枠左上ロゴ倍率値
            ZMW_U_PRODUCT_SIZE,         // 31  枠左上製品図番倍率
            ZMW_U_PRODUCT_SIZE_VALUE,   // 32     枠左上製品図番倍率値
            ZMW_LL_SYMBOL_COL_WIDTH,    // 33  枠左下ロゴマーク表示横幅
            ZMW_LL_SYMBOL_COL_WIDTH_VALUE,  // 34    枠左下ロゴマーク表示横幅値
            ZMW_LL_SYMBOL_SIZE,         // 35  枠左下ロゴマーク倍率
            ZMW_LL_SYMBOL_SIZE_VALUE,   // 36    枠左下ロゴマーク倍率値
            ZMW_L_ROW_COUNT,            // 37  枠左下テーブル行数
            ZMW_L_ROW_COUNT_VALUE,      // 38    枠左下テーブル行数値
            ZMW_L_ROW_HEIGHT,           // 39  枠左下テーブル行高さ
            ZMW_L_ROW_HEIGHT_VALUE,     // 40     枠左下テーブル行高さ値
            ZMW_L_SYMBOL_COL_WIDTH,     // 41  枠左下ロゴ列横幅
            ZMW_L_SYMBOL_COL_WIDTH_VALUE,// 42      枠左下ロゴ列横幅値
            ZMW_L_PRODUCT_COL_WIDTH,    // 43  枠左下製品図番列横幅
            ZMW_L_PRODUCT_COL_WIDTH_VALUE,// 44     枠左下製品図番列横幅値
            ZMW_L_SYMBOL_SIZE,          // 45  枠左下ロゴ倍率
            ZMW_L_SYMBOL_SIZE_VALUE,    // 46      枠左下ロゴ倍率値
            ZMW_L_PRODUCT_SIZE,         // 47  枠左下製品図番倍率
            ZMW_L_PRODUCT_SIZE_VALUE,   // 48      枠左下製品図番倍率値
            /// <summary>
            /// This is the last label/value pair, at indices 49 and 50.
            /// </summary>
            ZMW_UNITNAME_SIZE,          // 49   機体番号倍率
            ZMW_UNITNAME_SIZE_VALUE,    // 50      機体番号倍率値

            /// <summary>
            /// Its value is 51, the number of members before it. It sizes the array Export writes,
            /// and Import needs at least 51 lines because it reads up to index 50.
            /// </summary>
            ZMW_MAX,
        };
        //================================================================================

        /// <summary>
        /// 設定を保存する構造体
        /// </summary>
        //================================================================================
        public struct stSettingsInfo
        {
            /**　転写データ情報　*/
            public string strVersion;                   // バージョン番号
            /// <summary>
            /// Expected range is 0 to 3, matching Utility.ConvDrawingSize. Any other value is
            /// written as "A3" and reads back as 1.
            /// </summary>
            public int iDrawingSize;                    // 図紙サイズ区分
            /// <summary>
            /// This value is saved on its own line and is not derived from iDrawingSize, so the two
            /// can disagree in a saved file.
            /// </summary>
            public int iDrawingAreaX;                   // 図紙サイズX
            public int iDrawingAreaY;                   // 図紙サイズY
            public int iFrameCountX;                    // 枠数X
            public int iFrameCountY;                    // 枠数Y
            public double dbStartPosX;                  // 枠表示位置X
            public double dbStartPosY;                  // 枠表示位置Y
            /// <summary>
            /// Saved as "yes" or "no". Import sets it to true only when the value line is exactly
            /// "yes".
            /// </summary>
            public bool blsFrameDisplay;                // 枠枠表示有無
            public double dbFrameSizeX;                 // 枠サイズX
            public double dbFrameSizeY;                 // 枠サイズY

            public double dbULargeSymbolColWidth;           // 枠左上の大ロゴ列表示横幅
            public double dbULargeSymbolSize;               // 枠左上の大ロゴ列表示倍率
            /// <summary>
            /// The row counts are the only section values stored as int; int.Parse on import
            /// rejects a decimal value.
            /// </summary>
            public int iURowCount;                          // 枠左上の行数
            public double dbURowHeight;                     // 枠左上の行高さ
            public double dbUSymbolColWidth;                // 枠左上の製品図番列表示横幅
            public double dbUProductNameColWidth;           // 枠左上の製品名列表示横幅
            public double dbUSymbolSize;                    // 枠左上の製品図番列表示倍率
            public double dbUProductNameSize;               // 枠左上の製品名列表示倍率


            public double dbLLargeSymbolColWidth;           // 枠左下の大ロゴ列表示横幅
            public double dbLLargeSymbolSize;               // 枠左下の大ロゴ列表示倍率
            public int iLRowCount;                          // 枠左下の行数
            public double dbLRowHeight;                     // 枠左下の行高さ
            public double dbLSymbolColWidth;                // 枠左下の製品図番列表示横幅
            public double dbLProductNameColWidth;           // 枠左下の製品名列表示横幅
            public double dbLSymbolSize;                    // 枠左下の製品図番列表示倍率
            public double dbLProductNameSize;               // 枠左下の製品名列表示倍率

            public double dbUnitNameSize;                   // 機体番号の倍率
        };
        //================================================================================

        /// <summary>
        /// 設定をファイルに保存
        /// </summary>
        /// <param name="strPath">ファイル保存先</param>
        /// <param name="stData">保存データ</param>
        /// <returns>結果</returns>
        public static bool Export(string strPath, stSettingsInfo stData)
        {
            // There is one slot per ZMW member, so slot index equals line index in the output
            // file.
            string[] strTemp = new string[(int)ZMW.ZMW_MAX];
            // Every slot is assigned below. The blank fill only matters if a member is added to
            // ZMW without a matching assignment; that line is then written empty instead of null.
            for(int cnt = 0;cnt < strTemp.Length;cnt++)
            {
                strTemp[cnt] = "";
            }

            // The version line is written verbatim from the resources. Import compares against the
            // same resource string, so both must come from the same build to match.
            strTemp[(int)ZMW.ZMW_VERSION] = Properties.Resources.STR_IMP_ZMW_VERSION;
            strTemp[(int)ZMW.ZMW_DRAW_SIZE] = Properties.Resources.STR_ZMW_DRAW_SIZE;
            // The size code is quoted. For example, iDrawingSize 2 becomes "A2" in quotes, and
            // Import strips the quotes before converting it back to 2.
            strTemp[(int)ZMW.ZMW_DRAW_SIZE_VALUE] = "\"" + Utility.ConvDrawingSize(stData.iDrawingSize) + "\"";
            strTemp[(int)ZMW.ZMW_DRAW_SIZE_DETAIL] = Properties.Resources.STR_ZMW_DRAW_SIZE_DETAIL;
            // Numbers are padded with a space on each side, and Import trims them before parsing.
            // For example, 420 is written as " 420 ".
            strTemp[(int)ZMW.ZMW_DRAW_SIZE_X_VALUE] = " " + stData.iDrawingAreaX.ToString() + " ";
            strTemp[(int)ZMW.ZMW_DRAW_SIZE_Y_VALUE] = " " + stData.iDrawingAreaY.ToString() + " ";

            strTemp[(int)ZMW.ZMW_FRAME_COUNT] = Properties.Resources.STR_ZMW_FRAME_COUNT;
            strTemp[(int)ZMW.ZMW_FRAME_COUNT_X_VALUE] = " " + stData.iFrameCountX.ToString() + " ";
            strTemp[(int)ZMW.ZMW_FRAME_COUNT_Y_VALUE] = " " + stData.iFrameCountY.ToString() + " ";

            strTemp[(int)ZMW.ZMW_DRAW_START_POS] = Properties.Resources.STR_ZMW_DRAW_START_POSITION;
            // double.ToString uses the current culture, and Import parses with double.Parse under
            // the current culture. The file round-trips only when both run with the same decimal
            // separator; 12.5 is written as " 12.5 " under a culture that uses a period.
            strTemp[(int)ZMW.ZMW_START_POS_X_VALUE] = " " + stData.dbStartPosX.ToString() + " ";
            strTemp[(int)ZMW.ZMW_START_POS_Y_VALUE] = " " + stData.dbStartPosY.ToString() + " ";
            
            strTemp[(int)ZMW.ZMW_FRAME_DISP] = Properties.Resources.STR_ZMW_FRAME_DISPLAY;
            // This line is not padded, because Import compares it to "yes" without trimming.
            strTemp[(int)ZMW.ZMW_FRAME_DISP_VALUE] = Utility.ConvBooleanToYesNo(stData.blsFrameDisplay);

            strTemp[(int)ZMW.ZMW_FRAME_SIZE] = Properties.Resources.STR_ZMW_FRAME_SIZE;
            strTemp[(int)ZMW.ZMW_FRAME_SIZE_X_VALUE] = " " + stData.dbFrameSizeX.ToString() + " ";
            strTemp[(int)ZMW.ZMW_FRAME_SIZE_Y_VALUE] = " " + stData.dbFrameSizeY.ToString() + " ";

            strTemp[(int)ZMW.ZMW_UL_SYMBOL_COL_WIDTH] = Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_COL_WIDTH;
            strTemp[(int)ZMW.ZMW_UL_SYMBOL_COL_WIDTH_VALUE] = " " + stData.dbULargeSymbolColWidth.ToString() + " ";
            strTemp[(int)ZMW.ZMW_UL_SYMBOL_SIZE] = Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_SIZE;
            strTemp[(int)ZMW.ZMW_UL_SYMBOL_SIZE_VALUE] = " " + stData.dbULargeSymbolSize.ToString() + " ";

            strTemp[(int)ZMW.ZMW_U_ROW_COUNT] = Properties.Resources.STR_ZMW_UL_ROW_COUNT;
            strTemp[(int)ZMW.ZMW_U_ROW_COUNT_VALUE] = " " + stData.iURowCount.ToString() + " ";
            strTemp[(int)ZMW.ZMW_U_ROW_HEIGHT] = Properties.Resources.STR_ZMW_UL_ROW_HEIGHT;
            strTemp[(int)ZMW.ZMW_U_ROW_HEIGHT_VALUE] = " " + stData.dbURowHeight.ToString() + " ";

            strTemp[(int)ZMW.ZMW_U_SYMBOL_COL_WIDTH] = Properties.Resources.STR_ZMW_UL_SYMBOL_COL_WIDTH;
            strTemp[(int)ZMW.ZMW_U_SYMBOL_COL_WIDTH_VALUE] = " " + stData.dbUSymbolColWidth.ToString() + " ";
            strTemp[(int)ZMW.ZMW_U_PRODUCT_COL_WIDTH] = Properties.Resources.STR_ZMW_UL_PRODUCTNAME_COL_WIDTH;
            strTemp[(int)ZMW.ZMW_U_PRODUCT_COL_WIDTH_VALUE] = " " + stData.dbUProductNameColWidth.ToString() + " ";
            strTemp[(int)ZMW.ZMW_U_SYMBOL_SIZE] = Properties.Resources.STR_ZMW_UL_SYMBOL_SIZE;
            strTemp[(int)ZMW.ZMW_U_SYMBOL_SIZE_VALUE] = " " + stData.dbUSymbolSize.ToString() + " ";
            strTemp[(int)ZMW.ZMW_U_PRODUCT_SIZE] = Properties.Resources.STR_ZMW_UL_PRODUCTNAME_SIZE;
            strTemp[(int)ZMW.ZMW_U_PRODUCT_SIZE_VALUE] = " " + stData.dbUProductNameSize.ToString() + " ";
            
            // This lower-left block writes the upper-left label resources on purpose. The Import
            // checks for these lines compare against the same upper-left resources.
            strTemp[(int)ZMW.ZMW_LL_SYMBOL_COL_WIDTH] = Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_COL_WIDTH;
            strTemp[(int)ZMW.ZMW_LL_SYMBOL_COL_WIDTH_VALUE] = " " + stData.dbLLargeSymbolColWidth.ToString() + " ";
            strTemp[(int)ZMW.ZMW_LL_SYMBOL_SIZE] = Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_SIZE;
            strTemp[(int)ZMW.ZMW_LL_SYMBOL_SIZE_VALUE] = " " + stData.dbLLargeSymbolSize.ToString() + " ";

            strTemp[(int)ZMW.ZMW_L_ROW_COUNT] = Properties.Resources.STR_ZMW_UL_ROW_COUNT;
            strTemp[(int)ZMW.ZMW_L_ROW_COUNT_VALUE] = " " + stData.iLRowCount.ToString() + " ";
            strTemp[(int)ZMW.ZMW_L_ROW_HEIGHT] = Properties.Resources.STR_ZMW_UL_ROW_HEIGHT;
            strTemp[(int)ZMW.ZMW_L_ROW_HEIGHT_VALUE] = " " + stData.dbLRowHeight.ToString() + " ";

            strTemp[(int)ZMW.ZMW_L_SYMBOL_COL_WIDTH] = Properties.Resources.STR_ZMW_UL_SYMBOL_COL_WIDTH;
            strTemp[(int)ZMW.ZMW_L_SYMBOL_COL_WIDTH_VALUE] = " " + stData.dbLSymbolColWidth.ToString() + " ";
            strTemp[(int)ZMW.ZMW_L_PRODUCT_COL_WIDTH] = Properties.Resources.STR_ZMW_UL_PRODUCTNAME_COL_WIDTH;
            strTemp[(int)ZMW.ZMW_L_PRODUCT_COL_WIDTH_VALUE] = " " + stData.dbLProductNameColWidth.ToString() + " ";
            strTemp[(int)ZMW.ZMW_L_SYMBOL_SIZE] = Properties.Resources.STR_ZMW_UL_SYMBOL_SIZE;
            strTemp[(int)ZMW.ZMW_L_SYMBOL_SIZE_VALUE] = " " + stData.dbLSymbolSize.ToString() + " ";
            strTemp[(int)ZMW.ZMW_L_PRODUCT_SIZE] = Properties.Resources.STR_ZMW_UL_PRODUCTNAME_SIZE;
            strTemp[(int)ZMW.ZMW_L_PRODUCT_SIZE_VALUE] = " " + stData.dbLProductNameSize.ToString() + " ";

            strTemp[(int)ZMW.ZMW_UNITNAME_SIZE] = Properties.Resources.STR_ZMW_UNITNAME_SIZE;
            strTemp[(int)ZMW.ZMW_UNITNAME_SIZE_VALUE] = " " + stData.dbUnitNameSize.ToString() + " ";


            // Starting at null lets the finally block tell whether the file was ever opened.
            StreamWriter sw = null;
            try{
                // The false argument overwrites any existing file. A null or invalid strPath
                // throws here, and the catch turns that into a false result.
                sw = new StreamWriter(strPath, false, Encoding.GetEncoding("shift_jis"));

                for(int cnt = 0;cnt < strTemp.Length;cnt++)
                {
                    // Lines go out in enum order, so line n of the file holds strTemp[n].
                    sw.WriteLine(strTemp[cnt]);
                }

                // Close flushes the buffered lines. If WriteLine throws, finally closes the
                // writer, and the file is left partially written but not locked.
                sw.Close();
                return true;
            }
            catch(Exception ex)
            {
                // The log entry records the executing assembly's path, the exception source and
                // its message. The caller only sees false, and the target file may already be
                // truncated or partly written.
                Utility.ErrorLogger(DateTime.Now, System.Reflection.Assembly.GetExecutingAssembly().Location, ex.Source, ex.Message);
                return false;
            }
            finally
            {
                // 書込み途中で失敗したときもファイルを閉じる（失敗は記録済みなので、閉じる時の書込み失敗は捨てる）
                try { if (sw != null) sw.Close(); } catch (IOException) { }
            }
        }

        /// <summary>
        /// 設定ファイルをインポートする
        /// </summary>
        /// <param name="strPath">インポート先</param>
        /// <returns>設定ファイル情報</returns>
        public static stSettingsInfo Import(string strPath, out bool bResult)
        {
            // A default struct has strVersion null, numeric fields 0 and blsFrameDisplay false.
            // Any section whose label does not match, and any field not reached before an
            // exception, keeps these values.
            stSettingsInfo stTemp = new stSettingsInfo();

            StreamReader sr = null;
            try
            {
                // A missing file throws here, and the catch reports it as bResult false with the
                // all-default struct.
                sr = new StreamReader(strPath, Encoding.GetEncoding("shift_jis"));

                List<string> strRead = new List<string>();
                while (!sr.EndOfStream)
                {
                    // All lines are loaded before any checks, so the file is fully read even when
                    // a later check fails.
                    strRead.Add(sr.ReadLine());
                }

                // Each slot is indexed directly with no length check. A file shorter than 51 lines
                // throws ArgumentOutOfRangeException at the first index past its end; for example,
                // a 10-line file fails at index 10 or 12, after the first sections are already
                // filled.
                if (strRead[(int)ZMW.ZMW_VERSION] == Properties.Resources.STR_IMP_ZMW_VERSION)
                {
                    // Quotes are removed before storing. If the line does not match, strVersion
                    // stays null.
                    stTemp.strVersion = strRead[(int)ZMW.ZMW_VERSION].Replace("\"", "");
                }

                if (strRead[(int)ZMW.ZMW_DRAW_SIZE] == Properties.Resources.STR_ZMW_DRAW_SIZE)
                {
                    // For example, the line "A1" in quotes becomes A1 after the Replace, then 3.
                    // Any unrecognised text maps to 1.
                    stTemp.iDrawingSize = Utility.ConvDrawingSizeToInt(strRead[(int)ZMW.ZMW_DRAW_SIZE_VALUE].Replace("\"", ""));
                }

                if (strRead[(int)ZMW.ZMW_DRAW_SIZE_DETAIL] == Properties.Resources.STR_ZMW_DRAW_SIZE_DETAIL)
                {
                    // The trim undoes Export's padding, so " 297 " parses as 297. Non-numeric text
                    // makes int.Parse throw FormatException, which ends the import with bResult
                    // false.
                    strRead[(int)ZMW.ZMW_DRAW_SIZE_X_VALUE] = strRead[(int)ZMW.ZMW_DRAW_SIZE_X_VALUE].Trim();
                    stTemp.iDrawingAreaX = int.Parse(strRead[(int)ZMW.ZMW_DRAW_SIZE_X_VALUE]);

                    strRead[(int)ZMW.ZMW_DRAW_SIZE_Y_VALUE] = strRead[(int)ZMW.ZMW_DRAW_SIZE_Y_VALUE].Trim();
                    stTemp.iDrawingAreaY = int.Parse(strRead[(int)ZMW.ZMW_DRAW_SIZE_Y_VALUE]);
                }

                if (strRead[(int)ZMW.ZMW_FRAME_COUNT] == Properties.Resources.STR_ZMW_FRAME_COUNT)
                {
                    strRead[(int)ZMW.ZMW_FRAME_COUNT_X_VALUE] = strRead[(int)ZMW.ZMW_FRAME_COUNT_X_VALUE].Trim();
                    stTemp.iFrameCountX = int.Parse(strRead[(int)ZMW.ZMW_FRAME_COUNT_X_VALUE]);

                    strRead[(int)ZMW.ZMW_FRAME_COUNT_Y_VALUE] = strRead[(int)ZMW.ZMW_FRAME_COUNT_Y_VALUE].Trim();
                    stTemp.iFrameCountY = int.Parse(strRead[(int)ZMW.ZMW_FRAME_COUNT_Y_VALUE]);
                }

                if (strRead[(int)ZMW.ZMW_DRAW_START_POS] == Properties.Resources.STR_ZMW_DRAW_START_POSITION)
                {
                    strRead[(int)ZMW.ZMW_START_POS_X_VALUE] = strRead[(int)ZMW.ZMW_START_POS_X_VALUE].Trim();
                    stTemp.dbStartPosX = double.Parse(strRead[(int)ZMW.ZMW_START_POS_X_VALUE]);

                    strRead[(int)ZMW.ZMW_START_POS_Y_VALUE] = strRead[(int)ZMW.ZMW_START_POS_Y_VALUE].Trim();
                    stTemp.dbStartPosY = double.Parse(strRead[(int)ZMW.ZMW_START_POS_Y_VALUE]);
                }

                if (strRead[(int)ZMW.ZMW_FRAME_DISP] == Properties.Resources.STR_ZMW_FRAME_DISPLAY)
                {
                    bool blsFrameDisplay;
                    // The comparison is exact and case-sensitive on the untrimmed line. "Yes", "
                    // yes" or any other text gives false.
                    if (strRead[(int)ZMW.ZMW_FRAME_DISP_VALUE] == "yes")
                    {
                        blsFrameDisplay = true;
                    }
                    else
                    {
                        blsFrameDisplay = false;
                    }
                    stTemp.blsFrameDisplay = blsFrameDisplay;
                }

                if (strRead[(int)ZMW.ZMW_FRAME_SIZE] == Properties.Resources.STR_ZMW_FRAME_SIZE)
                {
                    strRead[(int)ZMW.ZMW_FRAME_SIZE_X_VALUE] = strRead[(int)ZMW.ZMW_FRAME_SIZE_X_VALUE].Trim();
                    stTemp.dbFrameSizeX = double.Parse(strRead[(int)ZMW.ZMW_FRAME_SIZE_X_VALUE]);

                    strRead[(int)ZMW.ZMW_FRAME_SIZE_Y_VALUE] = strRead[(int)ZMW.ZMW_FRAME_SIZE_Y_VALUE].Trim();
                    stTemp.dbFrameSizeY = double.Parse(strRead[(int)ZMW.ZMW_FRAME_SIZE_Y_VALUE]);
                }

                // From here on, each label/value pair is checked separately. A mismatched label
                // skips only its own value, not the rest of the block.
                if (strRead[(int)ZMW.ZMW_UL_SYMBOL_COL_WIDTH] == Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_COL_WIDTH)
                {
                    strRead[(int)ZMW.ZMW_UL_SYMBOL_COL_WIDTH_VALUE] = strRead[(int)ZMW.ZMW_UL_SYMBOL_COL_WIDTH_VALUE].Trim();
                    stTemp.dbULargeSymbolColWidth = double.Parse(strRead[(int)ZMW.ZMW_UL_SYMBOL_COL_WIDTH_VALUE]);
                }
                if (strRead[(int)ZMW.ZMW_UL_SYMBOL_SIZE] == Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_SIZE)
                {
                    strRead[(int)ZMW.ZMW_UL_SYMBOL_SIZE_VALUE] = strRead[(int)ZMW.ZMW_UL_SYMBOL_SIZE_VALUE].Trim();
                    stTemp.dbULargeSymbolSize = double.Parse(strRead[(int)ZMW.ZMW_UL_SYMBOL_SIZE_VALUE]);
                }

                if (strRead[(int)ZMW.ZMW_U_ROW_COUNT] == Properties.Resources.STR_ZMW_UL_ROW_COUNT)
                {
                    strRead[(int)ZMW.ZMW_U_ROW_COUNT_VALUE] = strRead[(int)ZMW.ZMW_U_ROW_COUNT_VALUE].Trim();
                    stTemp.iURowCount = int.Parse(strRead[(int)ZMW.ZMW_U_ROW_COUNT_VALUE]);
                }
                if (strRead[(int)ZMW.ZMW_U_ROW_HEIGHT] == Properties.Resources.STR_ZMW_UL_ROW_HEIGHT)
                {
                    strRead[(int)ZMW.ZMW_U_ROW_HEIGHT_VALUE] = strRead[(int)ZMW.ZMW_U_ROW_HEIGHT_VALUE].Trim();
                    stTemp.dbURowHeight = double.Parse(strRead[(int)ZMW.ZMW_U_ROW_HEIGHT_VALUE]);

                }
                if (strRead[(int)ZMW.ZMW_U_SYMBOL_COL_WIDTH] == Properties.Resources.STR_ZMW_UL_SYMBOL_COL_WIDTH)
                {
                    strRead[(int)ZMW.ZMW_U_SYMBOL_COL_WIDTH_VALUE] = strRead[(int)ZMW.ZMW_U_SYMBOL_COL_WIDTH_VALUE].Trim();
                    stTemp.dbUSymbolColWidth = double.Parse(strRead[(int)ZMW.ZMW_U_SYMBOL_COL_WIDTH_VALUE]);
                }
                if (strRead[(int)ZMW.ZMW_U_PRODUCT_COL_WIDTH] == Properties.Resources.STR_ZMW_UL_PRODUCTNAME_COL_WIDTH)
                {
                    strRead[(int)ZMW.ZMW_U_PRODUCT_COL_WIDTH_VALUE] = strRead[(int)ZMW.ZMW_U_PRODUCT_COL_WIDTH_VALUE].Trim();
                    stTemp.dbUProductNameColWidth = double.Parse(strRead[(int)ZMW.ZMW_U_PRODUCT_COL_WIDTH_VALUE]);
                }
                if (strRead[(int)ZMW.ZMW_U_SYMBOL_SIZE] == Properties.Resources.STR_ZMW_UL_SYMBOL_SIZE)
                {
                    strRead[(int)ZMW.ZMW_U_SYMBOL_SIZE_VALUE] = strRead[(int)ZMW.ZMW_U_SYMBOL_SIZE_VALUE].Trim();
                    stTemp.dbUSymbolSize = double.Parse(strRead[(int)ZMW.ZMW_U_SYMBOL_SIZE_VALUE]);
                }
                if (strRead[(int)ZMW.ZMW_U_PRODUCT_SIZE] == Properties.Resources.STR_ZMW_UL_PRODUCTNAME_SIZE)
                {
                    strRead[(int)ZMW.ZMW_U_PRODUCT_SIZE_VALUE] = strRead[(int)ZMW.ZMW_U_PRODUCT_SIZE_VALUE].Trim();
                    stTemp.dbUProductNameSize = double.Parse(strRead[(int)ZMW.ZMW_U_PRODUCT_SIZE_VALUE]);
                }

                // These lower-left lines are matched against the upper-left label resources,
                // mirroring what Export writes.
                if (strRead[(int)ZMW.ZMW_LL_SYMBOL_COL_WIDTH] == Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_COL_WIDTH)
                {
                    strRead[(int)ZMW.ZMW_LL_SYMBOL_COL_WIDTH_VALUE] = strRead[(int)ZMW.ZMW_LL_SYMBOL_COL_WIDTH_VALUE].Trim();
                    stTemp.dbLLargeSymbolColWidth = double.Parse(strRead[(int)ZMW.ZMW_LL_SYMBOL_COL_WIDTH_VALUE]);
                }
                if (strRead[(int)ZMW.ZMW_LL_SYMBOL_SIZE] == Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_SIZE)
                {
                    strRead[(int)ZMW.ZMW_LL_SYMBOL_SIZE_VALUE] = strRead[(int)ZMW.ZMW_LL_SYMBOL_SIZE_VALUE].Trim();
                    stTemp.dbLLargeSymbolSize = double.Parse(strRead[(int)ZMW.ZMW_LL_SYMBOL_SIZE_VALUE]);
                }

                if (strRead[(int)ZMW.ZMW_L_ROW_COUNT] == Properties.Resources.STR_ZMW_UL_ROW_COUNT)
                {
                    strRead[(int)ZMW.ZMW_L_ROW_COUNT_VALUE] = strRead[(int)ZMW.ZMW_L_ROW_COUNT_VALUE].Trim();
                    stTemp.iLRowCount = int.Parse(strRead[(int)ZMW.ZMW_L_ROW_COUNT_VALUE]);
                }
                if (strRead[(int)ZMW.ZMW_L_ROW_HEIGHT] == Properties.Resources.STR_ZMW_UL_ROW_HEIGHT)
                {
                    strRead[(int)ZMW.ZMW_L_ROW_HEIGHT_VALUE] = strRead[(int)ZMW.ZMW_L_ROW_HEIGHT_VALUE].Trim();
                    stTemp.dbLRowHeight = double.Parse(strRead[(int)ZMW.ZMW_L_ROW_HEIGHT_VALUE]);
                }
                if (strRead[(int)ZMW.ZMW_L_SYMBOL_COL_WIDTH] == Properties.Resources.STR_ZMW_UL_SYMBOL_COL_WIDTH)
                {
                    strRead[(int)ZMW.ZMW_L_SYMBOL_COL_WIDTH_VALUE] = strRead[(int)ZMW.ZMW_L_SYMBOL_COL_WIDTH_VALUE].Trim();
                    stTemp.dbLSymbolColWidth = double.Parse(strRead[(int)ZMW.ZMW_L_SYMBOL_COL_WIDTH_VALUE]);
                }
                if (strRead[(int)ZMW.ZMW_L_PRODUCT_COL_WIDTH] == Properties.Resources.STR_ZMW_UL_PRODUCTNAME_COL_WIDTH)
                {
                    strRead[(int)ZMW.ZMW_L_PRODUCT_COL_WIDTH_VALUE] = strRead[(int)ZMW.ZMW_L_PRODUCT_COL_WIDTH_VALUE].Trim();
                    stTemp.dbLProductNameColWidth = double.Parse(strRead[(int)ZMW.ZMW_L_PRODUCT_COL_WIDTH_VALUE]);
                }
                if (strRead[(int)ZMW.ZMW_L_SYMBOL_SIZE] == Properties.Resources.STR_ZMW_UL_SYMBOL_SIZE)
                {
                    strRead[(int)ZMW.ZMW_L_SYMBOL_SIZE_VALUE] = strRead[(int)ZMW.ZMW_L_SYMBOL_SIZE_VALUE].Trim();
                    stTemp.dbLSymbolSize = double.Parse(strRead[(int)ZMW.ZMW_L_SYMBOL_SIZE_VALUE]);
                }
                if (strRead[(int)ZMW.ZMW_L_PRODUCT_SIZE] == Properties.Resources.STR_ZMW_UL_PRODUCTNAME_SIZE)
                {
                    strRead[(int)ZMW.ZMW_L_PRODUCT_SIZE_VALUE] = strRead[(int)ZMW.ZMW_L_PRODUCT_SIZE_VALUE].Trim();
                    stTemp.dbLProductNameSize = double.Parse(strRead[(int)ZMW.ZMW_L_PRODUCT_SIZE_VALUE]);
                }

                if (strRead[(int)ZMW.ZMW_UNITNAME_SIZE] == Properties.Resources.STR_ZMW_UNITNAME_SIZE)
                {
                    strRead[(int)ZMW.ZMW_UNITNAME_SIZE_VALUE] = strRead[(int)ZMW.ZMW_UNITNAME_SIZE_VALUE].Trim();
                    stTemp.dbUnitNameSize = double.Parse(strRead[(int)ZMW.ZMW_UNITNAME_SIZE_VALUE]);
                }
                // This is the only place bResult becomes true, and it is reached only if every
                // index access and parse above succeeded.
                bResult = true;

                // This line is reached only on success. If parsing throws, finally closes the
                // reader.
                sr.Close();

                return stTemp;
            }
            catch (Exception ex)
            {
                // The same logging path as Export is used.
                Utility.ErrorLogger(DateTime.Now, System.Reflection.Assembly.GetExecutingAssembly().Location, ex.Source, ex.Message);
                bResult = false;
                // The struct returned on failure is not all defaults: it holds every field
                // assigned before the exception.
                return stTemp;
            }
            finally
            {
                // 読込み途中で失敗したときもファイルを閉じる
                if (sr != null) sr.Close();
            }
        }

        /// <summary>
        /// Returns false for null instead of passing it on. Otherwise the result is whatever
        /// File.Exists reports, which is false, not an exception, for an empty or malformed path.
        /// </summary>
        public static bool SettingsFileExist(string strFilePath)
        {
            if(strFilePath == null)
            {
                return false;
            }

            if (File.Exists(strFilePath) == false)
            {
                return false;
            }
            return true;
        }
    }
}
