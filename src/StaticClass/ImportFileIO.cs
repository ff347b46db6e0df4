/*
 * Saves and restores a drawing's layout settings, per-frame row counts, plot list and title block
 * as a Shift-JIS text file. Export flattens an stImportInfo into four blocks and writes them in
 * order. The first is a fixed-position header whose slots are indexed by SettingsFileIO.ZMW. Then
 * come the row counts after their label line, one comma-separated quoted line per plot after its
 * own label, and finally the title and the date, each after a label line. Import reads the whole
 * file into memory and walks the same layout back, using the label lines both to confirm header
 * slots and to find the later blocks. Both methods log exceptions from file access through
 * Utility.ErrorLogger and report failure instead of throwing, while ImportFileExist is a plain
 * pre-check on the path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace JALRALOR.StaticClass
{
  /// <summary>
  /// 配置ファイル編集クラス
  /// </summary>
  public static class ImportFileIO
  {
    /// <summary>
    /// The whole content of one exported file. Export consumes it and Import builds and returns it,
    /// so the two must agree on every field listed here.
    /// </summary>
    public struct stImportInfo
    {
      public SettingsFileIO.stSettingsInfo stSettingsData;              // 設定情報
      /// <summary>
      /// Each entry covers one frame. On import, the sum of its upper and lower counts decides how
      /// many consecutive plot lines belong to that frame, so the total across all entries must
      /// equal the number of plot lines in the file.
      /// </summary>
      public List<stPlotListFrameRowInfo> iclRowCountInFrame;           // フレーム枠の行数
      /// <summary>
      /// A flat list in file order. Import appends plots frame by frame, so the entries for frame 0
      /// come first, then frame 1, and so on.
      /// </summary>
      public List<stPlotListDataInfo> iclPlotListData;                  // プロットリスト情報
      public string strTitle;                                           // 図面タイトル
      public string strDate;                                            // 作図日
    }

    /// <summary>
    /// One plot row. Export writes its fields as 24 quoted columns in this order, except that
    /// position and row name share the first column, joined by a hyphen. Import reads them back by
    /// column index 0 to 23.
    /// </summary>
    public struct stPlotListDataInfo
    {
      public string strPosition;                                        // 位置
      public string strRowName;                                         // 行名称
      public string srtSymbol;                                          // 記号
      public string strUnitName;                                        // 単位名称
      public string strProductName;                                     // 品番
      public string strDXFFile;                                         // DXFファイル
      public string strBrightScope;                                     // 規格
      public bool bIsBrightScopeDisplay;                                // 機種規格図
      public bool bIsDisplayEquivalent;                                 // 換算図
      public bool bIsDisplayPlot;                                       // プロット図
      public double dblScale;                                           // スケール
      /// <summary>
      /// Export reads indices 0 to 9, so the array needs at least ten elements. Import always
      /// allocates exactly ten.
      /// </summary>
      public string[] strSpec;                                          // 仕様値（10個）
      public double dbPlotX;                                            // Xオフセット
      public double dbPlotY;                                            // Yオフセット
      public double dbSpecX;                                            // X仕様値
      public double dbSpecY;                                            // Y仕様値
    }

    /// <summary>
    /// Row counts for one frame's upper and lower sections, written as two consecutive lines per
    /// frame.
    /// </summary>
    public struct stPlotListFrameRowInfo
    {
      public int iUpperRowCount;
      public int iLowerRowCount;
    }

    /// <summary>
    /// Exportファイル書込みメソッド
    /// </summary>
    /// <param name="strPath">保存ファイルパス</param>
    /// <param name="stData">設定情報</param>
    /// <returns>true:成功 false:失敗</returns>
    public static bool Export(string strPath, stImportInfo stData)
    {
      // Everything up to the StreamWriter is built outside the try block. A null list or a strSpec
      // array shorter than ten therefore throws to the caller instead of being logged and returned
      // as false.
      int ii;

      // One slot per header line. Slots that no assignment below touches stay as empty strings and
      // come out as blank lines, which keeps every later slot at its fixed index for Import.
      string[] strTitle = new string[(int)SettingsFileIO.ZMW.ZMW_MAX];
      for (ii = 0; ii < strTitle.Length; ii++)
      {
        strTitle[ii] = "";
      }

      // ZMWバージョン
      strTitle[(int)SettingsFileIO.ZMW.ZMW_VERSION] = Properties.Resources.STR_IMP_ZMW_VERSION;

      // 図面サイズ
      strTitle[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE] = Properties.Resources.STR_ZMW_DRAW_SIZE;
      // The drawing size is written in double quotes, while the numeric values below are padded
      // with one space on each side. Import strips the quotes and trims the spaces before parsing.
      strTitle[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE_VALUE] = "\"" + Utility.ConvDrawingSize(stData.stSettingsData.iDrawingSize) + "\"";

      // 図面サイズ詳細
      strTitle[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE_DETAIL] = Properties.Resources.STR_ZMW_DRAW_SIZE_DETAIL;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE_X_VALUE] = " " + stData.stSettingsData.iDrawingAreaX + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE_Y_VALUE] = " " + stData.stSettingsData.iDrawingAreaY + " ";

      // フレーム横表示回数
      strTitle[(int)SettingsFileIO.ZMW.ZMW_FRAME_COUNT] = Properties.Resources.STR_ZMW_FRAME_COUNT;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_FRAME_COUNT_X_VALUE] = " " + stData.stSettingsData.iFrameCountX + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_FRAME_COUNT_Y_VALUE] = " " + stData.stSettingsData.iFrameCountY + " ";

      // 作図開始位置
      strTitle[(int)SettingsFileIO.ZMW.ZMW_DRAW_START_POS] = Properties.Resources.STR_ZMW_DRAW_START_POSITION;
      // Doubles are formatted through string concatenation in the current culture, and Import
      // parses them with double.Parse in the current culture. A file therefore reads back reliably
      // only under the same decimal separator.
      strTitle[(int)SettingsFileIO.ZMW.ZMW_START_POS_X_VALUE] = " " + stData.stSettingsData.dbStartPosX + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_START_POS_Y_VALUE] = " " + stData.stSettingsData.dbStartPosY + " ";

      // フレーム枠の表示
      strTitle[(int)SettingsFileIO.ZMW.ZMW_FRAME_DISP] = Properties.Resources.STR_ZMW_FRAME_DISPLAY;
      // Import treats only the exact line "yes" as true, so the text this conversion returns
      // decides whether the flag survives a round trip.
      strTitle[(int)SettingsFileIO.ZMW.ZMW_FRAME_DISP_VALUE] = Utility.ConvBooleanToYesNo(stData.stSettingsData.blsFrameDisplay);

      // フレームサイズ
      strTitle[(int)SettingsFileIO.ZMW.ZMW_FRAME_SIZE] = Properties.Resources.STR_ZMW_FRAME_SIZE;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_FRAME_SIZE_X_VALUE] = " " + stData.stSettingsData.dbFrameSizeX + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_FRAME_SIZE_Y_VALUE] = " " + stData.stSettingsData.dbFrameSizeY + " ";

      // 上行デフォルト値
      strTitle[(int)SettingsFileIO.ZMW.ZMW_UL_SYMBOL_COL_WIDTH] = Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_COL_WIDTH;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_UL_SYMBOL_COL_WIDTH_VALUE] = " " + stData.stSettingsData.dbULargeSymbolColWidth + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_UL_SYMBOL_SIZE] = Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_SIZE;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_UL_SYMBOL_SIZE_VALUE] = " " + stData.stSettingsData.dbULargeSymbolSize + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_U_ROW_COUNT] = Properties.Resources.STR_ZMW_UL_ROW_COUNT;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_U_ROW_COUNT_VALUE] = " " + stData.stSettingsData.iURowCount + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_U_ROW_HEIGHT] = Properties.Resources.STR_ZMW_UL_ROW_HEIGHT;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_U_ROW_HEIGHT_VALUE] = " " + stData.stSettingsData.dbURowHeight + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_U_SYMBOL_COL_WIDTH] = Properties.Resources.STR_ZMW_UL_SYMBOL_COL_WIDTH;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_U_SYMBOL_COL_WIDTH_VALUE] = " " + stData.stSettingsData.dbUSymbolColWidth + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_U_PRODUCT_COL_WIDTH] = Properties.Resources.STR_ZMW_UL_PRODUCTNAME_COL_WIDTH;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_U_PRODUCT_COL_WIDTH_VALUE] = " " + stData.stSettingsData.dbUProductNameColWidth + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_U_SYMBOL_SIZE] = Properties.Resources.STR_ZMW_UL_SYMBOL_SIZE;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_U_SYMBOL_SIZE_VALUE] = " " + stData.stSettingsData.dbUSymbolSize + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_U_PRODUCT_SIZE] = Properties.Resources.STR_ZMW_UL_PRODUCTNAME_SIZE;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_U_PRODUCT_SIZE_VALUE] = " " + stData.stSettingsData.dbUProductNameSize + " ";

      // 下行デフォルト値
      strTitle[(int)SettingsFileIO.ZMW.ZMW_LL_SYMBOL_COL_WIDTH] = Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_COL_WIDTH;
      // The lower block reuses the same label resources as the upper block. The two are told apart
      // only by their slot indices, both here and in Import's label checks.
      strTitle[(int)SettingsFileIO.ZMW.ZMW_LL_SYMBOL_COL_WIDTH_VALUE] = " " + stData.stSettingsData.dbLLargeSymbolColWidth + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_LL_SYMBOL_SIZE] = Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_SIZE;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_LL_SYMBOL_SIZE_VALUE] = " " + stData.stSettingsData.dbLLargeSymbolSize + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_L_ROW_COUNT] = Properties.Resources.STR_ZMW_UL_ROW_COUNT;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_L_ROW_COUNT_VALUE] = " " + stData.stSettingsData.iLRowCount + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_L_ROW_HEIGHT] = Properties.Resources.STR_ZMW_UL_ROW_HEIGHT;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_L_ROW_HEIGHT_VALUE] = " " + stData.stSettingsData.dbLRowHeight + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_L_SYMBOL_COL_WIDTH] = Properties.Resources.STR_ZMW_UL_SYMBOL_COL_WIDTH;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_L_SYMBOL_COL_WIDTH_VALUE] = " " + stData.stSettingsData.dbLSymbolColWidth + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_L_PRODUCT_COL_WIDTH] = Properties.Resources.STR_ZMW_UL_PRODUCTNAME_COL_WIDTH;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_L_PRODUCT_COL_WIDTH_VALUE] = " " + stData.stSettingsData.dbLProductNameColWidth + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_L_SYMBOL_SIZE] = Properties.Resources.STR_ZMW_UL_SYMBOL_SIZE;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_L_SYMBOL_SIZE_VALUE] = " " + stData.stSettingsData.dbLSymbolSize + " ";
      strTitle[(int)SettingsFileIO.ZMW.ZMW_L_PRODUCT_SIZE] = Properties.Resources.STR_ZMW_UL_PRODUCTNAME_SIZE;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_L_PRODUCT_SIZE_VALUE] = " " + stData.stSettingsData.dbLProductNameSize + " ";

      // 単位名称
      strTitle[(int)SettingsFileIO.ZMW.ZMW_UNITNAME_SIZE] = Properties.Resources.STR_ZMW_UNITNAME_SIZE;
      strTitle[(int)SettingsFileIO.ZMW.ZMW_UNITNAME_SIZE_VALUE] = " " + stData.stSettingsData.dbUnitNameSize + " ";

      // 枠の行
      int iFrameCount = stData.iclRowCountInFrame.Count;
      // One label line followed by two lines per frame. For example, frames with counts (2,1) and
      // (3,0) give five lines: the label, then " 2 ", " 1 ", " 3 ", " 0 ".
      string[] strRowCountInFrame = new string[(iFrameCount * 2) + 1];
      for (ii = 0; ii < strRowCountInFrame.Length; ii++)
      {
        strRowCountInFrame[ii] = "";
      }

      // Index 0 holds the label, so the pair for frame jj lands at indices 1 + 2*jj and 2 + 2*jj.
      int iRowIdx = 1;
      strRowCountInFrame[0] = Properties.Resources.STR_IMP_ROW_COUNT_IN_FRAME;
      for (int jj = 0; jj < iFrameCount; jj++)
      {
        strRowCountInFrame[iRowIdx] = " " + stData.iclRowCountInFrame[jj].iUpperRowCount + " ";
        strRowCountInFrame[iRowIdx + 1] = " " + stData.iclRowCountInFrame[jj].iLowerRowCount + " ";
        iRowIdx = iRowIdx + 2;
      }

      // プロットリスト
      string[] strPlotList = new string[stData.iclPlotListData.Count + 1];
      for (ii = 0; ii < strPlotList.Length; ii++)
      {
        strPlotList[ii] = "";
      }

      string strSp = ",";
      string strBool;

      strPlotList[0] = Properties.Resources.STR_IMP_PLOTLIST_DATALIST;

      for (int jj = 1; jj < stData.iclPlotListData.Count + 1; jj++)
      {
        // Position and row name are joined with a hyphen. Import splits at the last hyphen and
        // takes exactly two characters after it as the row name.
        strPlotList[jj] = "\"" + stData.iclPlotListData[jj - 1].strPosition + "-" + stData.iclPlotListData[jj - 1].strRowName + "\"" + strSp;
        strPlotList[jj] = strPlotList[jj] + "\"" + stData.iclPlotListData[jj - 1].srtSymbol + "\"" + strSp;
        strPlotList[jj] = strPlotList[jj] + "\"" + stData.iclPlotListData[jj - 1].strUnitName + "\"" + strSp;
        strPlotList[jj] = strPlotList[jj] + "\"" + stData.iclPlotListData[jj - 1].strProductName + "\"" + strSp;
        strPlotList[jj] = strPlotList[jj] + "\"" + stData.iclPlotListData[jj - 1].strDXFFile + "\"" + strSp;
        strPlotList[jj] = strPlotList[jj] + "\"" + stData.iclPlotListData[jj - 1].strBrightScope + "\"" + strSp;
        // Each flag becomes "1" or "0", matching Import's test for exactly "1".
        if (stData.iclPlotListData[jj - 1].bIsBrightScopeDisplay == true)
        {
          strBool = "1";
        }
        else
        {
          strBool = "0";
        }
        strPlotList[jj] = strPlotList[jj] + "\"" + strBool + "\"" + strSp;

        if (stData.iclPlotListData[jj - 1].bIsDisplayEquivalent == true)
        {
          strBool = "1";
        }
        else
        {
          strBool = "0";
        }
        strPlotList[jj] = strPlotList[jj] + "\"" + strBool + "\"" + strSp;

        if (stData.iclPlotListData[jj - 1].bIsDisplayPlot == true)
        {
          strBool = "1";
        }
        else
        {
          strBool = "0";
        }
        strPlotList[jj] = strPlotList[jj] + "\"" + strBool + "\"" + strSp;

        strPlotList[jj] = strPlotList[jj] + "\"" + stData.iclPlotListData[jj - 1].dblScale + "\"" + strSp;
        // Exactly ten spec values are written, filling columns 10 to 19. A null entry concatenates
        // as an empty quoted field.
        for (int kk = 0; kk < 10; kk++)
        {
          strPlotList[jj] = strPlotList[jj] + "\"" + stData.iclPlotListData[jj - 1].strSpec[kk] + "\"" + strSp;
        }

        // Offsets and spec coordinates use default double formatting here and double.Parse on
        // import, both in the current culture.
        strPlotList[jj] = strPlotList[jj] + "\"" + stData.iclPlotListData[jj - 1].dbPlotX + "\"" + strSp;
        strPlotList[jj] = strPlotList[jj] + "\"" + stData.iclPlotListData[jj - 1].dbPlotY + "\"" + strSp;
        strPlotList[jj] = strPlotList[jj] + "\"" + stData.iclPlotListData[jj - 1].dbSpecX + "\"" + strSp;
        // The last column gets no trailing comma, so a full line has 23 separators and 24 quoted
        // fields.
        strPlotList[jj] = strPlotList[jj] + "\"" + stData.iclPlotListData[jj - 1].dbSpecY + "\"";
      }

      // 図面タイトル
      string[] strTitleTitle = new string[4]
                                {
                                    "",
                                    "",
                                    "",
                                    ""
                                };
      // The title block is four lines: label, title, date label, date. Import finds each label by
      // its content and reads the line that follows it.
      strTitleTitle[0] = Properties.Resources.STR_IMP_TITLE;
      strTitleTitle[1] = stData.strTitle;

      strTitleTitle[2] = Properties.Resources.STR_IMP_TITLE_DATE;
      strTitleTitle[3] = stData.strDate;

      StreamWriter sw = null;
      try
      {
        // The false argument overwrites any existing file rather than appending. Shift-JIS is also
        // the encoding Import reads with.
        sw = new StreamWriter(strPath, false, Encoding.GetEncoding("shift_jis"));
        // The blocks are written in a fixed order: header, frame rows, plot list, title. Import
        // relies on this when it reads header slots by index and searches for the later labels.
        for (int ii1 = 0; ii1 < strTitle.Length; ii1++)
        {
          sw.WriteLine(strTitle[ii1]);
        }

        for (int ii2 = 0; ii2 < strRowCountInFrame.Length; ii2++)
        {
          sw.WriteLine(strRowCountInFrame[ii2]);
        }

        for (int ii3 = 0; ii3 < strPlotList.Length; ii3++)
        {
          sw.WriteLine(strPlotList[ii3]);
        }

        for (int ii4 = 0; ii4 < strTitleTitle.Length; ii4++)
        {
          sw.WriteLine(strTitleTitle[ii4]);
        }
        // Closing here flushes the buffered text before success is reported.
        sw.Close();

        return (true);
      }
      catch (Exception error)
      {
        // Failures in opening or writing are logged with the time, the assembly location and the
        // exception details, then reported as false. By this point the target file may already be
        // truncated or only partly written.
        Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, error.Source, error.Message);

        return (false);
      }
      finally
      {
        // 書込み途中で失敗したときもファイルを閉じる（失敗は記録済みなので、閉じる時の書込み失敗は捨てる）
        try { if (sw != null) sw.Close(); } catch (IOException) { }
      }
    }

    /// <summary>
    /// Importファイル読込みメソッド
    /// </summary>
    /// <param name="strPath">設定ファイルパス</param>
    /// <param name="bResult">true:成功 false:失敗</param>
    /// <returns>設定情報</returns>
    public static stImportInfo Import(string strPath, out bool bResult)
    {
      // The lists are created up front, so even a failed import returns a struct with non-null
      // lists that may be partly filled.
      stImportInfo stData = new stImportInfo();
      stData.iclPlotListData = new System.Collections.Generic.List<stPlotListDataInfo>();
      stData.iclRowCountInFrame = new System.Collections.Generic.List<stPlotListFrameRowInfo>();

      try
      {
        // The entire file is buffered in strBuf, so later steps can index header slots directly
        // and search for block labels anywhere in it.
        StreamReader sr = new StreamReader(strPath, Encoding.GetEncoding("shift_jis"));
        List<string> strBuf = new List<string>();

        while (sr.EndOfStream == false)
        {
          strBuf.Add(sr.ReadLine());
        }
        sr.Close();

        // ZMWバージョン
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_VERSION] == Properties.Resources.STR_IMP_ZMW_VERSION)
        {
          // Each header item is read only when the label at its fixed slot matches the expected
          // resource. Otherwise the field keeps its default and no error is raised. The version is
          // taken from that same matching label line with its quotes removed. A file shorter than
          // the header layout throws on indexing and is reported as a failed import.
          string strVersion = strBuf[(int)SettingsFileIO.ZMW.ZMW_VERSION].Replace("\"", "");
          stData.stSettingsData.strVersion = strVersion;
        }

        // 図面サイズ
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE] == Properties.Resources.STR_ZMW_DRAW_SIZE)
        {
          string strDrawingSize = strBuf[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE_VALUE].Replace("\"", "");
          // The drawing size is quoted on export, so its quotes are stripped before the conversion
          // back to an integer code.
          stData.stSettingsData.iDrawingSize = Utility.ConvDrawingSizeToInt(strDrawingSize);
        }

        // 図面サイズ詳細
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE_DETAIL] == Properties.Resources.STR_ZMW_DRAW_SIZE_DETAIL)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE_X_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE_X_VALUE].Trim();
          // Values are trimmed in the buffer before parsing because Export pads them with spaces.
          // A blank or non-numeric value throws and fails the whole import.
          stData.stSettingsData.iDrawingAreaX = int.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE_X_VALUE]);
          strBuf[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE_Y_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE_Y_VALUE].Trim();
          stData.stSettingsData.iDrawingAreaY = int.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_DRAW_SIZE_Y_VALUE]);
        }

        // フレーム横表示回数
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_COUNT] == Properties.Resources.STR_ZMW_FRAME_COUNT)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_COUNT_X_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_COUNT_X_VALUE].Trim();
          stData.stSettingsData.iFrameCountX = int.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_COUNT_X_VALUE]);
          strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_COUNT_Y_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_COUNT_Y_VALUE].Trim();
          stData.stSettingsData.iFrameCountY = int.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_COUNT_Y_VALUE]);
        }

        // 作図開始位置
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_DRAW_START_POS] == Properties.Resources.STR_ZMW_DRAW_START_POSITION)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_START_POS_X_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_START_POS_X_VALUE].Trim();
          stData.stSettingsData.dbStartPosX = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_START_POS_X_VALUE]);
          strBuf[(int)SettingsFileIO.ZMW.ZMW_START_POS_Y_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_START_POS_Y_VALUE].Trim();
          stData.stSettingsData.dbStartPosY = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_START_POS_Y_VALUE]);
        }

        // フレーム枠の表示
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_DISP] == Properties.Resources.STR_ZMW_FRAME_DISPLAY)
        {
          bool blsFrameDisplay;
          // Only the exact text "yes" turns the frame on. Any other value, including a different
          // letter case, leaves it off.
          if (strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_DISP_VALUE] == "yes")
          {
            blsFrameDisplay = true;
          }
          else
          {
            blsFrameDisplay = false;
          }

          stData.stSettingsData.blsFrameDisplay = blsFrameDisplay;
        }

        // フレームサイズ
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_SIZE] == Properties.Resources.STR_ZMW_FRAME_SIZE)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_SIZE_X_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_SIZE_X_VALUE].Trim();
          stData.stSettingsData.dbFrameSizeX = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_SIZE_X_VALUE]);
          strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_SIZE_Y_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_SIZE_Y_VALUE].Trim();
          stData.stSettingsData.dbFrameSizeY = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_FRAME_SIZE_Y_VALUE]);
        }

        // 上行横寸法（記号の列）
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_UL_SYMBOL_COL_WIDTH] == Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_COL_WIDTH)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_UL_SYMBOL_COL_WIDTH_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_UL_SYMBOL_COL_WIDTH_VALUE].Trim();
          // The remaining header items follow the same pattern: a label check at one slot, then a
          // trimmed and parsed value at the paired value slot.
          stData.stSettingsData.dbULargeSymbolColWidth = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_UL_SYMBOL_COL_WIDTH_VALUE]);
        }

        // 上行記号の大きさ
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_UL_SYMBOL_SIZE] == Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_SIZE)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_UL_SYMBOL_SIZE_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_UL_SYMBOL_SIZE_VALUE].Trim();
          stData.stSettingsData.dbULargeSymbolSize = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_UL_SYMBOL_SIZE_VALUE]);
        }

        // 上行行数
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_U_ROW_COUNT] == Properties.Resources.STR_ZMW_UL_ROW_COUNT)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_U_ROW_COUNT_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_U_ROW_COUNT_VALUE].Trim();
          stData.stSettingsData.iURowCount = int.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_U_ROW_COUNT_VALUE]);
        }

        // 上行1行の高さ
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_U_ROW_HEIGHT] == Properties.Resources.STR_ZMW_UL_ROW_HEIGHT)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_U_ROW_HEIGHT_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_U_ROW_HEIGHT_VALUE].Trim();
          stData.stSettingsData.dbURowHeight = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_U_ROW_HEIGHT_VALUE]);
        }

        // 上行横寸度（品番名称の列）
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_U_SYMBOL_COL_WIDTH] == Properties.Resources.STR_ZMW_UL_SYMBOL_COL_WIDTH)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_U_SYMBOL_COL_WIDTH_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_U_SYMBOL_COL_WIDTH_VALUE].Trim();
          stData.stSettingsData.dbUSymbolColWidth = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_U_SYMBOL_COL_WIDTH_VALUE]);
        }

        // 上行品番名称の大きさ
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_U_PRODUCT_COL_WIDTH] == Properties.Resources.STR_ZMW_UL_PRODUCTNAME_COL_WIDTH)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_U_PRODUCT_COL_WIDTH_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_U_PRODUCT_COL_WIDTH_VALUE].Trim();
          stData.stSettingsData.dbUProductNameColWidth = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_U_PRODUCT_COL_WIDTH_VALUE]);
        }

        // 上行データ部記号の大きさ
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_U_SYMBOL_SIZE] == Properties.Resources.STR_ZMW_UL_SYMBOL_SIZE)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_U_SYMBOL_SIZE_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_U_SYMBOL_SIZE_VALUE].Trim();
          stData.stSettingsData.dbUSymbolSize = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_U_SYMBOL_SIZE_VALUE]);
        }

        // 上行データ部品番名称の大きさ
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_U_PRODUCT_SIZE] == Properties.Resources.STR_ZMW_UL_PRODUCTNAME_SIZE)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_U_PRODUCT_SIZE_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_U_PRODUCT_SIZE_VALUE].Trim();
          stData.stSettingsData.dbUProductNameSize = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_U_PRODUCT_SIZE_VALUE]);
        }

        // 下行横寸法（記号の列）
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_LL_SYMBOL_COL_WIDTH] == Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_COL_WIDTH)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_LL_SYMBOL_COL_WIDTH_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_LL_SYMBOL_COL_WIDTH_VALUE].Trim();
          // The lower-block labels are checked against the same resources as the upper block,
          // matching what Export writes to these slots.
          stData.stSettingsData.dbLLargeSymbolColWidth = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_LL_SYMBOL_COL_WIDTH_VALUE]);
        }

        // 下行記号の大きさ
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_LL_SYMBOL_SIZE] == Properties.Resources.STR_ZMW_UL_LARGE_SYMBOL_SIZE)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_LL_SYMBOL_SIZE_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_LL_SYMBOL_SIZE_VALUE].Trim();
          stData.stSettingsData.dbLLargeSymbolSize = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_LL_SYMBOL_SIZE_VALUE]);
        }

        // 下行行数
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_L_ROW_COUNT] == Properties.Resources.STR_ZMW_UL_ROW_COUNT)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_L_ROW_COUNT_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_L_ROW_COUNT_VALUE].Trim();
          stData.stSettingsData.iLRowCount = int.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_L_ROW_COUNT_VALUE]);
        }

        // 下行1行の高さ
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_L_ROW_HEIGHT] == Properties.Resources.STR_ZMW_UL_ROW_HEIGHT)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_L_ROW_HEIGHT_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_L_ROW_HEIGHT_VALUE].Trim();
          stData.stSettingsData.dbLRowHeight = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_L_ROW_HEIGHT_VALUE]);
        }

        // 下行横寸度（品番名称の列）
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_L_SYMBOL_COL_WIDTH] == Properties.Resources.STR_ZMW_UL_SYMBOL_COL_WIDTH)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_L_SYMBOL_COL_WIDTH_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_L_SYMBOL_COL_WIDTH_VALUE].Trim();
          stData.stSettingsData.dbLSymbolColWidth = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_L_SYMBOL_COL_WIDTH_VALUE]);
        }

        // 下行品番名称の大きさ
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_L_PRODUCT_COL_WIDTH] == Properties.Resources.STR_ZMW_UL_PRODUCTNAME_COL_WIDTH)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_L_PRODUCT_COL_WIDTH_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_L_PRODUCT_COL_WIDTH_VALUE].Trim();
          stData.stSettingsData.dbLProductNameColWidth = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_L_PRODUCT_COL_WIDTH_VALUE]);
        }

        // 下行データ部記号の大きさ
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_L_SYMBOL_SIZE] == Properties.Resources.STR_ZMW_UL_SYMBOL_SIZE)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_L_SYMBOL_SIZE_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_L_SYMBOL_SIZE_VALUE].Trim();
          stData.stSettingsData.dbLSymbolSize = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_L_SYMBOL_SIZE_VALUE]);
        }

        // 下行データ部品番名称の大きさ
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_L_PRODUCT_SIZE] == Properties.Resources.STR_ZMW_UL_PRODUCTNAME_SIZE)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_L_PRODUCT_SIZE_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_L_PRODUCT_SIZE_VALUE].Trim();
          stData.stSettingsData.dbLProductNameSize = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_L_PRODUCT_SIZE_VALUE]);
        }

        // 単位名称
        if (strBuf[(int)SettingsFileIO.ZMW.ZMW_UNITNAME_SIZE] == Properties.Resources.STR_ZMW_UNITNAME_SIZE)
        {
          strBuf[(int)SettingsFileIO.ZMW.ZMW_UNITNAME_SIZE_VALUE] = strBuf[(int)SettingsFileIO.ZMW.ZMW_UNITNAME_SIZE_VALUE].Trim();
          stData.stSettingsData.dbUnitNameSize = double.Parse(strBuf[(int)SettingsFileIO.ZMW.ZMW_UNITNAME_SIZE_VALUE]);
        }

        // 枠の行数
        int intStartIndex = strBuf.FindIndex(x => x == Properties.Resources.STR_IMP_ROW_COUNT_IN_FRAME) + 1;
        // The frame row pairs lie between the row-count label and the plot-list label. The start
        // index is one past the label.
        int intEndIndex = strBuf.FindIndex(x => x == Properties.Resources.STR_IMP_PLOTLIST_DATALIST);
        int iRowCount = 0;
        // Lines are consumed two at a time, upper count then lower count. If this range holds an
        // odd number of lines, the last read reaches the plot-list label, whose parse throws.
        for (int ii = intStartIndex; ii < intEndIndex; ii = ii + 2)
        {
          // The counts are trimmed because Export pads them with spaces.
          strBuf[ii] = strBuf[ii].Trim();
          strBuf[ii + 1] = strBuf[ii + 1].Trim();
          stPlotListFrameRowInfo stFrame;
          stFrame.iUpperRowCount = int.Parse(strBuf[ii]);
          iRowCount = iRowCount + stFrame.iUpperRowCount;
          stFrame.iLowerRowCount = int.Parse(strBuf[ii + 1]);
          iRowCount = iRowCount + stFrame.iLowerRowCount;
          stData.iclRowCountInFrame.Add(stFrame);
        }

        // プロットリストデータ
        int intStartIndex2 = strBuf.FindIndex(x => x == Properties.Resources.STR_IMP_PLOTLIST_DATALIST) + 1;
        for (int ii = 0; ii < stData.iclRowCountInFrame.Count; ii++)
        {
          int iRows = stData.iclRowCountInFrame[ii].iUpperRowCount + stData.iclRowCountInFrame[ii].iLowerRowCount;
          List<string> strFramePlotLines = new List<string>();
          // If there are too few lines after the label, strBuf[jj] throws. The import then fails,
          // keeping the plots read so far.
          for (int jj = intStartIndex2; jj < intStartIndex2 + iRows; jj++)
          {
            strFramePlotLines.Add(strBuf[jj]);
          }

          for (int kk = 0; kk < iRows; kk++)
          {
            stPlotListDataInfo stPlotListDataInfo = new stPlotListDataInfo();
            // Fixed 24 slots, one per exported column. Columns missing from the line stay empty,
            // and a line with more than 24 fields throws on the array index.
            string[] strPlotData = new string[24]
                                        {
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            "",
                                            ""
                                        };
            StringBuilder strAllBuf = new StringBuilder();

            // blCheck is true while inside a quoted field. iCommaCount is the index of the next
            // field to fill.
            bool blCheck = false;
            int iCommaCount = 0;
            for (int mm = 0; mm < strFramePlotLines[kk].Length; mm++)
            {
              Char c1 = strFramePlotLines[kk][mm];
              // A quote both opens and closes a field, so a quote inside a value cannot be
              // escaped. The closing quote stores the accumulated text, quotes included, and moves
              // on to the next field.
              if (c1 == '"')
              {
                strAllBuf.Append(c1);
                if (blCheck == false)
                {
                  blCheck = true;
                }
                else
                {
                  blCheck = false;
                  strPlotData[iCommaCount] = strAllBuf.ToString();
                  strAllBuf.Clear();
                  iCommaCount++;
                }
              }
              else if (c1 == ',')
              {
                // A comma inside quotes is kept as part of the value.
                if (blCheck == true)
                {
                  strAllBuf.Append(c1);
                }
                else
                {
                  // A separator at the very end of the line stands for one more empty field.
                  if (mm == strFramePlotLines[kk].Length - 1)
                  {
                    if (c1 == '"')
                    {
                      strAllBuf.Append(c1);
                      strPlotData[iCommaCount] = strAllBuf.ToString();
                      strAllBuf.Clear();
                      iCommaCount++;
                    }
                    else
                    {
                      strPlotData[iCommaCount] = "";
                      strAllBuf.Clear();
                      iCommaCount++;
                    }
                  }
                  else
                  {
                    // A comma not followed by a quote marks an empty, unquoted field. In the line
                    // "A-UP","S",,"x", the comma after "S" is followed by a comma and stores empty
                    // field 2. The next comma is followed by a quote and stores nothing, and "x"
                    // becomes field 3.
                    if (strFramePlotLines[kk][mm + 1] != '"')
                    {
                      strPlotData[iCommaCount] = "";
                      strAllBuf.Clear();
                      iCommaCount++;
                    }
                  }
                }
              }
              else
              {
                // Characters outside quotes are dropped, so unquoted text between separators is
                // never stored.
                if (blCheck == true)
                {
                  strAllBuf.Append(c1);
                  if (c1 == '"')
                  {
                    strPlotData[iCommaCount] = strAllBuf.ToString();
                    strAllBuf.Clear();
                    blCheck = false;
                    iCommaCount++;
                  }
                }
              }
            }

            // The quotes kept during scanning are removed here, leaving the bare values.
            for (int nn = 0; nn < strPlotData.Length; nn++)
            {
              strPlotData[nn] = strPlotData[nn].Replace("\"", "");
            }

            // 位置
            int ii1 = 0;
            // The first field holds the position and row name joined by a hyphen. The split uses
            // the last hyphen, so "A-12-UP" gives position "A-12" and row name "UP".
            ii1 = strPlotData[0].LastIndexOf('-');
            if (ii1 != -1)
            {
              stPlotListDataInfo.strPosition = strPlotData[0].Substring(0, ii1);
            }
            else
            {
              stPlotListDataInfo.strPosition = "";
              // With no hyphen, ii1 is reset to 0 so that the row-name branch below also yields an
              // empty string.
              ii1 = 0;
            }

            // 行名称
            if (ii1 > 0)
            {
              // Exactly two characters are taken after the hyphen: fewer than two throws and fails
              // the import, and any extra are cut off. A hyphen at index 0 gives an empty position
              // and an empty row name, because ii1 is then not greater than zero.
              stPlotListDataInfo.strRowName = strPlotData[0].Substring(ii1 + 1, 2);
            }
            else
            {
              stPlotListDataInfo.strRowName = "";
            }
            stPlotListDataInfo.srtSymbol = strPlotData[1];
            stPlotListDataInfo.strUnitName = strPlotData[2];
            stPlotListDataInfo.strProductName = strPlotData[3];
            stPlotListDataInfo.strDXFFile = strPlotData[4];
            stPlotListDataInfo.strBrightScope = strPlotData[5];

            // 機種規格図
            if (strPlotData[6] == "1")
            {
              // Only "1" sets a flag. "0", an empty field or any other text clears it.
              stPlotListDataInfo.bIsBrightScopeDisplay = true;
            }
            else
            {
              stPlotListDataInfo.bIsBrightScopeDisplay = false;
            }

            // 換算図
            if (strPlotData[7] == "1")
            {
              stPlotListDataInfo.bIsDisplayEquivalent = true;
            }
            else
            {
              stPlotListDataInfo.bIsDisplayEquivalent = false;
            }

            // プロット図
            if (strPlotData[8] == "1")
            {
              stPlotListDataInfo.bIsDisplayPlot = true;
            }
            else
            {
              stPlotListDataInfo.bIsDisplayPlot = false;
            }

            // スケール
            stPlotListDataInfo.dblScale = double.Parse(strPlotData[9]);


            // 仕様値
            stPlotListDataInfo.strSpec = new string[10] { "", "", "", "", "", "", "", "", "", "" };
            // Columns 10 to 19 are copied as text into the ten spec slots, without parsing.
            int iStart = 10;
            for (int ii2 = 0; ii2 < 10; ii2++)
            {
              stPlotListDataInfo.strSpec[ii2] = strPlotData[iStart];
              iStart++;
            }

            // Xオフセット
            stPlotListDataInfo.dbPlotX = double.Parse(strPlotData[20]);

            // Yオフセット
            stPlotListDataInfo.dbPlotY = double.Parse(strPlotData[21]);

            // X仕様値
            stPlotListDataInfo.dbSpecX = double.Parse(strPlotData[22]);

            // Y仕様値
            stPlotListDataInfo.dbSpecY = double.Parse(strPlotData[23]);

            // The scale and the four trailing numbers are parsed before this add. An empty or
            // non-numeric value in any of them drops the whole row and ends the import.
            stData.iclPlotListData.Add(stPlotListDataInfo);
          }
          // Moves past this frame's lines so that the next frame starts right after them.
          intStartIndex2 = intStartIndex2 + iRows;
        }

        // 図面タイトル
        intStartIndex = strBuf.FindIndex(x => x == Properties.Resources.STR_IMP_TITLE) + 1;
        // The title and the date are each the line right after their label, found by content
        // rather than by position.
        stData.strTitle = strBuf[intStartIndex];

        // 作図日
        intStartIndex = strBuf.FindIndex(x => x == Properties.Resources.STR_IMP_TITLE_DATE) + 1;
        stData.strDate = strBuf[intStartIndex];

        // bResult is true only when every step above has completed.
        bResult = true;
        return (stData);
      }
      catch (Exception error)
      {
        Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, error.Source, error.Message);

        // On failure the struct is returned as filled so far. Header fields parsed before the
        // error keep their values, and the lists hold any entries already added.
        bResult = false;
        return (stData);
      }
    }

    /// <summary>
    /// 設定ファイル読込み可能判定メソッド
    /// </summary>
    /// <param name="strFilePath">設定ファイルパス</param>
    /// <returns>true:成功 false:失敗</returns>
    public static bool ImportFileExist(string strFilePath)
    {
      // Returns true only for a non-null path naming an existing file. The file is not opened
      // here, so Import can still fail on its content or on access.
      if (strFilePath == null)
      {
        return (false);
      }
      else
      {
        if (File.Exists(strFilePath) == false)
        {
          return (false);
        }
      }
      return (true);
    }
  }
}
