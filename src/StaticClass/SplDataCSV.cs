/*
 * Searches a quoted CSV file in a given folder for rows whose first column matches a search
 * string. GetSplUnitCandidate first parses every line into an eleven-slot array with its own
 * quote-aware splitter. It then walks the rows, skipping the header, and copies each exact or
 * prefix match into an stSPLDATA entry with its seven spec columns. SplDataExist builds the same
 * folder-plus-resource path, so callers can check for the file first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace JALRALOR.StaticClass
{
    public static class SplDataCSV
    {
        /// <summary>
        /// This equals the number of spec columns, SPLCOL_SPEC1 through SPLCOL_SPEC7 (indices 4 to
        /// 10).
        /// </summary>
        public const int SPLDATA_SPEC_COL_NUM = 7;
        /// <summary>
        /// A row whose first field equals this text exactly is treated as the header and never
        /// returned.
        /// </summary>
        private const string SPLDATA_HEADER_MARK = "SPL機種名";

        /// <summary>
        /// SPLDATA.CSVの列定義
        /// </summary>
        private enum SplCol
        {
            /// <summary>
            /// Values are field positions in a parsed row: 0 to 3 for the named columns and 4 to 10
            /// for the seven specs.
            /// </summary>
            SPLCOL_SPL_UNIT_NAME=0,         //機体番号記載列
            SPLCOL_SPL_PRODUCT_NAME,        //製品名記載列
            SPLCOL_DXF_FILENAME,            //図面データファイル名記載列
            SPLCOL_BRIGHTSCOPE,             //Brightscopeデータ記載列

            SPLCOL_SPEC1,                   // スペック
            SPLCOL_SPEC2,                   // スペック
            SPLCOL_SPEC3,                   // スペック
            SPLCOL_SPEC4,                   // スペック
            SPLCOL_SPEC5,                   // スペック
            SPLCOL_SPEC6,                   // スペック
            SPLCOL_SPEC7,                   // スペック

            SPLCOL_MAX = 10,
        };

        /// <summary>
        /// SPLデータ定義表
        /// </summary>
        //========================================================
        public struct stSPLDATA
        {
            public string strUnit;
            public string strProduct;
            public string strDXFFile;
            public string strBrightScope;
            /// <summary>
            /// Holds the seven spec fields in column order; each match gets its own array.
            /// </summary>
            public string[] strSpec;
        };
        //========================================================

        public static List<stSPLDATA> GetSplUnitCandidate(string strPath,string strString)
        {
            List<stSPLDATA> stTemp = new List<stSPLDATA>();
            // A single struct is reused for every match. Adding it to the list copies the struct,
            // so only the array field needs a fresh instance per match.
            stSPLDATA stTemp2 = new stSPLDATA();
            stTemp2.strSpec = new string[SPLDATA_SPEC_COL_NUM];
            for(var i = 0;i < stTemp2.strSpec.Length;i++)
            {
                stTemp2.strSpec[i] = "";
            }

            StreamReader sr = null;
            try
            {
                // The folder and the resource file name are joined with a backslash. SplDataExist
                // builds the same path.
                string strPathCsv = strPath + "\\" + Properties.Resources.STR_JALRALOR_SPLDATA_CSV;

                sr = new StreamReader(strPathCsv, Encoding.GetEncoding("shift_jis"));

                List<string> list = new List<string>();
                List<string[]> list2 = new List<string[]>();

                while (!sr.EndOfStream)
                {
                    // Fields are collected per line, so the list is cleared before each new line
                    // is parsed.
                    list.Clear();
                    string temp = sr.ReadLine();

                    string work = "";
                    // inData is true between an opening and closing quote. Commas seen while it is
                    // true stay inside the field.
                    bool inData = false;
                    for (int i = 0; i < temp.Length; i++)
                    {
                        char item = temp[i];
                        // Quote characters are kept in work and stripped later. A closing quote
                        // finishes the field and adds it to the list.
                        if (item == '"')
                        {
                            work += item;
                            if (inData == false)
                            {
                                inData = true;
                            }
                            else
                            {
                                inData = false;
                                list.Add(work);
                                work = "";
                            }
                        }
                        else if (item == ',')
                        {
                            if (inData == true)
                            {
                                work += item;
                            }
                            else 
                            {
                                // A comma that ends the line records one trailing empty field.
                                if (i == (temp.Length - 1))
                                {
                                    if (item == '"')
                                    {
                                        work += item;
                                        list.Add(work);
                                        work = "";
                                    }
                                    else
                                    {
                                        list.Add("");
                                        work = "";
                                    }
                                }
                                else if (temp[i + 1] != '"')
                                {
                                    list.Add("");
                                    work = "";
                                }
                            }
                        }
                        else if (inData == true)
                        {
                            work += item;
                            if (item == '"')
                            {
                                list.Add(work);
                                work = "";
                                inData = false;
                            }
                        }
                    }

                    // Eleven slots per row. Fields past the eleventh are ignored.
                    string[] work2 = new string[] { "", "", "", "", "", "", "", "", "", "", "" };
                    // Each field has its quotes removed and is placed in its slot; the eleven
                    // slots were pre-filled with empty strings. Lines with fewer fields leave the
                    // remaining slots empty.
                    for (int i = 0; i < list.Count && i < work2.Length; i++)
                    {
                        string csvData = list[i];
                        if (csvData.IndexOf("\"") != -1)
                        {
                            csvData = csvData.Replace("\"", "");
                            list[i] = csvData;
                        }
                        else
                        {
                            list[i] = csvData;
                        }
                        work2[i] = list[i];

                    }
                    list2.Add(work2);
                }
                sr.Close();

                for (int i = 0; i < list2.Count; i ++)
                {
                    // Only the first column is compared with the header mark, before any
                    // upper-casing.
                    if (list2[i][(int)SplCol.SPLCOL_SPL_UNIT_NAME] != SPLDATA_HEADER_MARK)
                    {
                        // The row's unit name is upper-cased but strString is not, so a match
                        // needs strString in upper case. This exact-match branch and the prefix
                        // branch below are exclusive, so a row is added at most once.
                        if (list2[i][(int)SplCol.SPLCOL_SPL_UNIT_NAME].ToUpper() == strString)
                        {
                            stTemp2.strUnit = list2[i][(int)SplCol.SPLCOL_SPL_UNIT_NAME];
                            stTemp2.strProduct = list2[i][(int)SplCol.SPLCOL_SPL_PRODUCT_NAME];
                            stTemp2.strDXFFile = list2[i][(int)SplCol.SPLCOL_DXF_FILENAME];
                            if (list2[i][(int)SplCol.SPLCOL_BRIGHTSCOPE] == null)
                            {
                                stTemp2.strBrightScope = "";
                            }
                            else
                            {
                                stTemp2.strBrightScope = list2[i][(int)SplCol.SPLCOL_BRIGHTSCOPE];
                            }
                            // Every row has eleven slots, so this test always passes. The loop
                            // copies slots 4 to 10 into strSpec 0 to 6, exactly seven values.
                            if (list2[i].Length > (int)SplCol.SPLCOL_SPEC1)
                            {
                                //スペックをここで取り出す
                                int j = 0;
                                // A fresh array per match is required. Reusing the old one would
                                // make every earlier list entry's strSpec change with each later
                                // match, because the struct copy shares the array reference.
                                stTemp2.strSpec = new string[SPLDATA_SPEC_COL_NUM] { "", "", "", "", "", "", ""};
                                for (int x = (int)SplCol.SPLCOL_SPEC1; x < list2[i].Length; x++)
                                {
                                    stTemp2.strSpec[j] = list2[i][x];
                                    j++;
                                }
                            }
                            else
                            {
                                stTemp2.strSpec = new string[SPLDATA_SPEC_COL_NUM] { "", "", "", "", "", "", "" };
                            }
                            // Adds a copy of the struct, so later changes to stTemp2's string
                            // fields do not affect entries already in the list.
                            stTemp.Add(stTemp2);
                        }
                        else
                        {
                            // IndexOf returning 0 means the upper-cased unit name starts with
                            // strString. For example, "ABC12" matches "ABC". An empty strString
                            // returns 0 for every row, so every non-header row is returned.
                            int iSearch = list2[i][(int)SplCol.SPLCOL_SPL_UNIT_NAME].ToUpper().IndexOf(strString);
                            if (iSearch == 0x00)
                            {
                                stTemp2.strUnit = list2[i][(int)SplCol.SPLCOL_SPL_UNIT_NAME];
                                stTemp2.strProduct = list2[i][(int)SplCol.SPLCOL_SPL_PRODUCT_NAME];
                                stTemp2.strDXFFile = list2[i][(int)SplCol.SPLCOL_DXF_FILENAME];
                                if (list2[i][(int)SplCol.SPLCOL_BRIGHTSCOPE] == null)
                                {
                                    stTemp2.strBrightScope = "";
                                }
                                else
                                {
                                    stTemp2.strBrightScope = list2[i][(int)SplCol.SPLCOL_BRIGHTSCOPE];
                                }
                                if (list2[i].Length > (int)SplCol.SPLCOL_SPEC1)
                                {
                                    //スペックをここで取り出す
                                    int j = 0;
                                    stTemp2.strSpec = new string[SPLDATA_SPEC_COL_NUM] { "", "", "", "", "", "", "" };
                                    for (int x = (int)SplCol.SPLCOL_SPEC1; x < list2[i].Length; x++)
                                    {
                                        stTemp2.strSpec[j] = list2[i][x];
                                        j++;
                                    }
                                }
                                else
                                {
                                    stTemp2.strSpec = new string[SPLDATA_SPEC_COL_NUM] { "", "", "", "", "", "", "" };
                                }
                                stTemp.Add(stTemp2);
                            }
                        }
                    }
                }

                // Rows come back in file order, and an empty list means no row matched.
                return stTemp;
            }
            catch(Exception ex)
            {
                // The same list is returned after logging. It is empty when the failure happens
                // while opening or reading the file, because matching starts only after every line
                // is read.
                Utility.ErrorLogger(DateTime.Now, System.Reflection.Assembly.GetExecutingAssembly().Location, ex.Source, ex.Message);
                return stTemp;
            }
            finally
            {
                // 読込み途中で失敗したときもファイルを閉じる
                if (sr != null) sr.Close();
            }
        }

        /// <summary>
        /// The path is built exactly as in GetSplUnitCandidate, so a true result means that method
        /// will find the file at that path.
        /// </summary>
        public static bool SplDataExist(string strPath)
        {
            if (strPath == null)
            {
                return false;
            }
            string strPathCsv = strPath + "\\" + Properties.Resources.STR_JALRALOR_SPLDATA_CSV;

            if(File.Exists(strPathCsv)== false)
            {
                return false;
            }
            return true;
        }
    }
}
