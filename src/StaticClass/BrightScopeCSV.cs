/*
 * Reads a Shift_JIS brightness-scope CSV into one stBrightScopeData value. GetFileInfo scans the
 * file line by line and fills the fixture fields from rows keyed by their first column. Once a
 * bare "照度範囲" line has been seen, it turns every other non-empty, unkeyed row into a stTableData
 * and appends it to iclTableData. Failure is reported through the bResult out flag rather than an
 * exception, and BrightScopeCSVExist is a separate null and existence check that callers can run
 * before parsing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace JALRALOR.StaticClass
{
    /// <summary>
    /// ブライトスコープCSV入力クラス
    /// </summary>
    public static class BrightScopeCSV
    {
        /// <summary>
        /// ブライトスコープ出力
        /// </summary>
        public const string BS_DIR_NAME = "BRIGHTSCOPE";

        /// <summary>
        /// ブライトスコープ情報構造体
        /// </summary>
        public struct stBrightScopeData
        {
            /// <summary>
            /// 機種
            /// </summary>
            public string strUnitName;
            /// <summary>
            /// 定格
            /// </summary>
            public string strRating;
            /// <summary>
            /// ランプ
            /// </summary>
            public string strLamp;
            /// <summary>
            /// オプション
            /// </summary>
            public string strOption;
            /// <summary>
            /// 光束
            /// </summary>
            public string strLuminousFlux;
            /// <summary>
            /// 光束比
            /// </summary>
            public string strLuminousFluxRatio;
            /// <summary>
            /// 保守率
            /// </summary>
            public string strLightLossFactor;
            /// <summary>
            /// 廊下幅
            /// </summary>
            public string strCorridorWidth;
            /// <summary>
            /// 明視域
            /// </summary>
            public string strBrightScope;
            /// <summary>
            /// 表データ
            /// </summary>
            public List<stTableData> iclTableData;
        }

        /// <summary>
        /// 表データ構造体
        /// </summary>
        public struct stTableData
        {
            /// <summary>
            /// 左右別
            /// </summary>
            public string strName;
            /// <summary>
            /// 進行方向別１
            /// </summary>
            public string strSubName;
            /// <summary>
            /// 80mm
            /// </summary>
            public string strUnitHeight1;
            /// <summary>
            /// 100mm
            /// </summary>
            public string strUnitHeight2;
            /// <summary>
            /// 300mm
            /// </summary>
            public string strUnitHeight3;
            /// <summary>
            /// 500mm
            /// </summary>
            public string strUnitHeight4;
            /// <summary>
            /// 700mm
            /// </summary>
            public string strUnitHeight5;
            /// <summary>
            /// 800mm
            /// </summary>
            public string strUnitHeight6;
            /// <summary>
            /// 850mm
            /// </summary>
            public string strUnitHeight7;
            /// <summary>
            /// 900mm
            /// </summary>
            public string strUnitHeight8;
            /// <summary>
            /// ユニット高さ
            /// </summary>
            public string[] strUnitHeight;
        }

        /// <summary>
        /// 定数　ブライトスコープ情報取得ステップ
        /// </summary>
        private const int STEP_UNIT_INFO = 1;
        /// <summary>
        /// Table rows are taken only while the read stage equals this value. A later "器具情報" row
        /// sets the stage back to STEP_UNIT_INFO, and after that unkeyed rows are ignored again.
        /// </summary>
        private const int STEP_BRIGHT_SCOPE = 2;

        /// <summary>
        /// ブライトスコープ情報取得
        /// </summary>
        /// <param name="strFilePath">CSVファイルパス</param>
        /// <param name="bResult">戻り値ステータス</param>
        /// <returns>ブライトスコープ情報</returns>
        public static stBrightScopeData GetFileInfo(string strFilePath,out bool bResult)
        {
            // ret is returned on both success and failure, so after a parse error the caller gets
            // whatever fields were filled before the failing line, with unfilled strings left
            // null.
            stBrightScopeData ret = new stBrightScopeData();
            // One stTableData value is reused for every table row; since it is a struct, each Add
            // stores a copy of its current fields.
            stTableData _stTableData = new stTableData();
            ret.iclTableData = new List<stTableData>();

            // 読込ステップ
            int iStage = 0;

            StreamReader sr = null;
            try
            {
                sr =
                    new StreamReader(strFilePath, Encoding.GetEncoding("shift_jis"));

                // An exception anywhere in the loop skips sr.Close; finally closes the file then.
                while (sr.EndOfStream == false)
                {
                    // 1行ずつ読み込む
                    string strLine = sr.ReadLine();

                    // ","ごとに分けて配列に入れる
                    string[] strSplit = strLine.Split(',');

                    // Empty lines are skipped. A line of only commas is not empty and reaches the
                    // switch with an empty first field.
                    if (strLine != "")
                    {
                        // Rows are dispatched on their first field only. Each keyed case reads
                        // strSplit[1], so a keyed row with no comma throws
                        // IndexOutOfRangeException and the catch returns bResult false.
                        switch (strSplit[0])
                        {
                            case "器具情報":
                                iStage = STEP_UNIT_INFO;
                                break;
                            case "機種": //器具情報内
                                ret.strUnitName = strSplit[1];
                                break;
                            case "定格": //器具情報内
                                ret.strRating = strSplit[1];
                                break;
                            // Both the half-width katakana and the full-width spelling of the key
                            // are accepted.
                            case "ﾗﾝﾌﾟ":
                            case "ランプ": //器具情報内
                                ret.strLamp = strSplit[1];
                                break;
                            case "ｵﾌﾟｼｮﾝ":
                            case "オプション": //器具情報内
                                ret.strOption = strSplit[1];
                                break;
                            case "光束": //器具情報内
                                ret.strLuminousFlux = strSplit[1];
                                break;
                            case "光束比": //器具情報内
                                ret.strLuminousFluxRatio = strSplit[1];
                                break;
                            case "保守率": //器具情報内
                                ret.strLightLossFactor = strSplit[1];
                                break;
                            // Both written forms of the corridor-width key are accepted.
                            case "廊下巾":
                            case "廊下幅": //器具情報内
                                ret.strCorridorWidth = strSplit[1];
                                break;
                            case "照度範囲": //照度範囲以下
                                // Only a line that is exactly "照度範囲" starts the table. "照度範囲,1.0"
                                // instead sets strBrightScope to "1.0" and leaves iStage
                                // unchanged, and "照度範囲," sets it to an empty string.
                                if (strLine == "照度範囲")
                                {
                                    iStage = STEP_BRIGHT_SCOPE;
                                }
                                else
                                {
                                    ret.strBrightScope = strSplit[1];
                                }
                                break;
                            default:
                                // Unrecognised rows before the table starts are ignored; after it
                                // starts, each one needs at least ten fields. For
                                // ",左,1,2,3,4,5,6,7,8" the name is "", the sub name is "左", and 1
                                // through 8 fill strUnitHeight1 to strUnitHeight8.
                                if (iStage == STEP_BRIGHT_SCOPE)
                                {
                                    if (strSplit[0] == "") { _stTableData.strName = ""; } else { _stTableData.strName = strSplit[0]; }
                                    _stTableData.strSubName = strSplit[1];
                                    _stTableData.strUnitHeight1 = strSplit[2];
                                    _stTableData.strUnitHeight2 = strSplit[3];
                                    _stTableData.strUnitHeight3 = strSplit[4];
                                    _stTableData.strUnitHeight4 = strSplit[5];
                                    _stTableData.strUnitHeight5 = strSplit[6];
                                    _stTableData.strUnitHeight6 = strSplit[7];
                                    _stTableData.strUnitHeight7 = strSplit[8];
                                    _stTableData.strUnitHeight8 = strSplit[9];

                                    // A fresh array per row matters: the struct copy made by Add
                                    // copies only the array reference, so reusing one array would
                                    // make every stored row show the last row's heights.
                                    _stTableData.strUnitHeight = new string[] { "", "", "", "", "", "", "", "" };

                                    for (int i = 0; i < 8; i++)
                                    {
                                        // Index i of the array holds field i+2, so
                                        // strUnitHeight[0] equals strUnitHeight1 and
                                        // strUnitHeight[7] equals strUnitHeight8.
                                        _stTableData.strUnitHeight[i] = strSplit[i + 2];
                                    }

                                    ret.iclTableData.Add(_stTableData);
                                }
                                break;
                        }
                    }
                }
                sr.Close();

                bResult = true;
                return ret;
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing file or a short row, is logged with the
                // assembly location and turned into bResult false instead of propagating.
                Utility.ErrorLogger(DateTime.Now, System.Reflection.Assembly.GetExecutingAssembly().Location,
                    ex.Source, ex.Message);

                bResult = false;
                return ret;
            }
            finally
            {
                // 例外で抜けたときもファイルを閉じる
                if (sr != null) sr.Close();
            }
        }

        /// <summary>
        /// CSVファイルの存在判定
        /// </summary>
        /// <param name="strFilePath">CSVファイルのパス</param>
        /// <returns>true:ファイルが存在する，false:存在しない</returns>
        public static bool BrightScopeCSVExist(string strFilePath)
        {
            // A null path is rejected up front; otherwise File.Exists decides, and it returns
            // false for directories and for paths the process cannot access.
            if (strFilePath == null)
            {
                return false;
            }

            else if (!File.Exists(strFilePath))
            {
                return false;
            }

            return true;
        }
    }
}
