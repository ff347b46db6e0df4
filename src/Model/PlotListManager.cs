/*
 * Keeps the plot list as one flat list of rows, ordered frame after frame with the upper section
 * before the lower one in each frame. A second per-frame list of upper and lower row counts says
 * where each frame's rows begin and end. Every editing method changes both lists together and then
 * calls RenumberRowData, which rewrites each row's index, frame number, grid position, section
 * position and two-digit name from those counts. CurrentRow is set by the screen and moved by each
 * edit, and it chooses the frame or row that adding and deleting act on. Edits that affect plotted
 * positions call the partial methods so the preview's per-frame coordinates follow.
 */
using System.Collections.Generic;

namespace JALRALOR.Model
{
    /// <summary>
    /// プロット一覧管理クラス
    /// 枠（フレーム）ごとの上段行・下段行を、枠順・上段→下段の順に一本のリストで保持する。
    /// 行番号 iRow はこのリストの添字で、プロット一覧画面の DataGrid の行番号と同じ。
    /// 描画に関わる部分（WPF、AllPreviewManager）は PlotListManager.Wpf.cs にある。
    /// </summary>
    public partial class PlotListManager
    {
        // 唯一のインスタンス
        private static PlotListManager mInstance;

        // 設定管理クラス（枠数・既定の行数）
        private SettingsManager mSettingsMgr;

        // 全枠の行データ（枠順、枠内は上段行→下段行）
        private List<stRowData> lstRowData;

        // 枠ごとの上段行数・下段行数（添字 = 枠番号 - 1）
        private List<stPlotListRowData> lstFrameRowData;

        // 仕様の行数
        private const int SPEC_COUNT = 10;

        // １枠の最大行数（行名称を２桁で表すため。iLinePos 100 は描画されない）
        private const int MAX_ROW_IN_FRAME = 99;

        /// <summary>
        /// １行分のデータ
        /// </summary>
        public struct stRowData
        {
            /// <summary>
            /// The fields from iRow through strRowName are layout data written by RenumberRowData
            /// and kept unchanged by SetPlotListRowData; the remaining fields are the row's
            /// content.
            /// </summary>
            public int iRow;                        //行番号（０始まり、一覧全体での位置）
            public int iFrameNo;                    //枠番号（１始まり）
            public int iFrameRow;                   //枠の行位置（１始まり）
            public int iFrameCol;                   //枠の列位置（１始まり）
            /// <summary>
            /// Example: in a frame with two upper rows and three lower rows the values are 1, 2,
            /// 101, 102, 103.
            /// </summary>
            public int iLinePos;                    //段内の位置（上段 1～99、下段 101～）
            public string strPosition;              //位置 "行-列"
            /// <summary>
            /// The name counts through the whole frame, not per section: in that example the names
            /// are 01 to 05.
            /// </summary>
            public string strRowName;               //行名称（２文字）
            public string strSymbol;                //符号
            public string strUnitName;              //形名
            public string strProductName;           //品名
            public string strDXFFile;               //DXFファイル名（拡張子なし）
            public string strBrightScope;           //照度範囲
            public bool bIsBrightScopeDisplay;      //照度表示
            public bool bIsDisplayEquivalent;       //相当品表示
            public bool bIsDisplayPlot;             //プロット表示
            public double dblScale;                 //スケール（％）
            public string[] strSpec;                //仕様（１０行）
        }

        /// <summary>
        /// １枠分の行数
        /// </summary>
        public struct stPlotListRowData
        {
            /// <summary>
            /// Either count may be zero; AddFrame creates frames with one upper row and no lower
            /// row, or the reverse.
            /// </summary>
            public int iUpperRowCount;              //上段行数
            public int iLowerRowCount;              //下段行数
        }

        /// <summary>
        /// インスタンスの取得
        /// </summary>
        public static PlotListManager Instance
        {
            get
            {
                // The instance is created on first access, and its constructor builds the default
                // frames from the values SettingsManager holds at that moment.
                if (mInstance == null)
                {
                    mInstance = new PlotListManager();
                }
                return mInstance;
            }
        }

        private PlotListManager()
        {
            mSettingsMgr = SettingsManager.Instance;
            lstRowData = new List<stRowData>();
            lstFrameRowData = new List<stPlotListRowData>();
            // 起動時は新規作成と同じ枠構成
            ClearPlotListData();
        }

        /// <summary>
        /// 現在行（プロット一覧画面で選択中の行）
        /// </summary>
        public int CurrentRow { get; set; }

        /// <summary>
        /// プロット一覧に１件でも登録があるか
        /// </summary>
        public bool EditPlotList
        {
            get
            {
                // Only the text fields checked by IsBlankRow count; a row holding only spec lines
                // or flags is still treated as empty.
                return lstRowData.Exists(x => IsBlankRow(x) == false);
            }
        }

        /// <summary>
        /// 枠数の取得
        /// </summary>
        public int GetPlotListFrameCount()
        {
            return lstFrameRowData.Count;
        }

        /// <summary>
        /// 新規作成：図面設定の枠数分、枠設定の既定行数で空白行を作る
        /// </summary>
        public void ClearPlotListData()
        {
            SettingsManager.stDrawingSettings stDraw = mSettingsMgr.GetDrawSettingsData();
            SettingsManager.stFrameSettings stFrame = mSettingsMgr.GetFrameSettingsData();

            lstRowData.Clear();
            lstFrameRowData.Clear();
            // Example: a 2 × 3 grid with default counts of 3 upper rows and 2 lower rows gives six
            // frames and 30 blank rows. A product of zero or less leaves both lists empty.
            for (int k = 0; k < stDraw.iFrameCountX * stDraw.iFrameCountY; k++)
            {
                stPlotListRowData stFrameRow = new stPlotListRowData();
                stFrameRow.iUpperRowCount = stFrame.iUpperRowCount;
                stFrameRow.iLowerRowCount = stFrame.iLowerRowCount;
                lstFrameRowData.Add(stFrameRow);
                for (int i = 0; i < stFrame.iUpperRowCount + stFrame.iLowerRowCount; i++)
                {
                    lstRowData.Add(NewRowData());
                }
            }
            // The blank rows have no layout fields yet, so renumbering must come after they are
            // filled in.
            RenumberRowData();
            CurrentRow = 0;
        }

        /// <summary>
        /// 行データの取得（コピー）
        /// </summary>
        public stRowData GetRowData(int iRow)
        {
            stRowData stData = lstRowData[iRow];
            if (stData.strSpec != null)
            {
                // stRowData is a struct but strSpec is an array, so without the clone the caller's
                // copy would share the stored array, and edits to it would change the list.
                stData.strSpec = (string[])stData.strSpec.Clone();
            }
            return stData;
        }

        /// <summary>
        /// 行データの登録（内容のみ。行番号・枠位置・行名称は一覧側の値を保つ）
        /// </summary>
        public void SetPlotListRowData(int iRow, stRowData stData)
        {
            // An out-of-range iRow throws from the list indexer, as it does in GetRowData.
            stRowData stOld = lstRowData[iRow];
            stData.iRow = stOld.iRow;
            stData.iFrameNo = stOld.iFrameNo;
            stData.iFrameRow = stOld.iFrameRow;
            stData.iFrameCol = stOld.iFrameCol;
            stData.iLinePos = stOld.iLinePos;
            stData.strPosition = stOld.strPosition;
            stData.strRowName = stOld.strRowName;
            lstRowData[iRow] = stData;
            // プロット表示にした行なら、その枠の座標情報を初期化（検索画面での登録と同じ）
            if (stData.bIsDisplayPlot && !stOld.bIsDisplayPlot)
            {
                PlotPositionCleared(stData.iFrameNo - 1);
            }
        }

        /// <summary>
        /// 全行データの取得
        /// </summary>
        public void GetPlotListData(out List<stRowData> lstData)
        {
            // The result is a new list of struct copies: replacing items in it does not touch the
            // plot list, although each strSpec array is still the stored one.
            lstData = new List<stRowData>(lstRowData);
        }

        /// <summary>
        /// 指定枠の行データの取得
        /// </summary>
        /// <param name="lstData">行データ</param>
        /// <param name="iStartFrame">先頭の枠（０始まり）</param>
        /// <param name="iFrameCount">枠数</param>
        public void GetPlotListData(out List<stRowData> lstData, int iStartFrame, int iFrameCount)
        {
            // Example: iStartFrame 1 with iFrameCount 2 selects the rows whose iFrameNo is 2 or 3.
            lstData = lstRowData.FindAll(x => x.iFrameNo - 1 >= iStartFrame && x.iFrameNo - 1 < iStartFrame + iFrameCount);
        }

        /// <summary>
        /// 枠ごとの行数の取得
        /// </summary>
        public void GetPlotListFrameInRowData(out List<stPlotListRowData> lstData)
        {
            lstData = new List<stPlotListRowData>(lstFrameRowData);
        }

        /// <summary>
        /// 入出力ファイル用データの取得
        /// </summary>
        public void GetImportFileData(out List<stRowData> lstData, out List<stPlotListRowData> lstFrameData)
        {
            GetPlotListData(out lstData);
            GetPlotListFrameInRowData(out lstFrameData);
        }

        /// <summary>
        /// 入出力ファイルから読んだデータの登録
        /// 行は枠順・上段→下段の順に並んでいるので、行番号・枠位置・段内位置はここで振り直す
        /// </summary>
        public void SetImportFileData(List<stRowData> lstData, List<stPlotListRowData> lstFrameData)
        {
            // The incoming rows must already be ordered frame by frame as the counts describe,
            // because RenumberRowData assigns rows to frames purely by position.
            lstRowData = new List<stRowData>(lstData);
            lstFrameRowData = new List<stPlotListRowData>(lstFrameData);
            RenumberRowData();
            CurrentRow = 0;
        }

        /// <summary>
        /// 仕様入力画面用データの取得
        /// </summary>
        public void GetSpecEditData(int iRow, out string strUnitName, out string strProductName, out string[] strSpec)
        {
            stRowData stData = GetRowData(iRow);
            strUnitName = stData.strUnitName;
            strProductName = stData.strProductName;
            strSpec = new string[SPEC_COUNT];
            for (int i = 0; i < SPEC_COUNT; i++)
            {
                // Missing entries are padded with empty strings so the edit screen always gets
                // exactly SPEC_COUNT lines; stored entries beyond ten are not returned.
                strSpec[i] = (stData.strSpec != null && i < stData.strSpec.Length) ? stData.strSpec[i] : "";
            }
        }

        /// <summary>
        /// 上段枠追加：現在の枠の後に上段１行の枠を追加する
        /// </summary>
        public bool AddFrameUpper()
        {
            return AddFrame(true);
        }

        /// <summary>
        /// 下段枠追加：現在の枠の後に下段１行の枠を追加する
        /// </summary>
        public bool AddFrameLower()
        {
            return AddFrame(false);
        }

        /// <summary>
        /// 枠削除の可否：現在行がない、または削除すると一覧に行が残らない場合はFalse
        /// </summary>
        public bool DeleteFrameCheck()
        {
            if (IsValidCurrentRow() == false)
            {
                return false;
            }
            stPlotListRowData stFrameRow = lstFrameRowData[lstRowData[CurrentRow].iFrameNo - 1];
            // Returns false when this frame holds every row, so the list always keeps at least one
            // frame.
            return lstRowData.Count > stFrameRow.iUpperRowCount + stFrameRow.iLowerRowCount;
        }

        /// <summary>
        /// 枠削除：現在行の枠をその行ごと削除する
        /// </summary>
        public bool DeleteFrame()
        {
            if (DeleteFrameCheck() == false)
            {
                return false;
            }
            int iFrame = lstRowData[CurrentRow].iFrameNo - 1;
            int iFirst = GetFirstRowOfFrame(iFrame);
            // A frame's rows are contiguous from iFirst, so a single RemoveRange over its total
            // count removes exactly those rows, and only then is its count entry removed.
            lstRowData.RemoveRange(iFirst, lstFrameRowData[iFrame].iUpperRowCount + lstFrameRowData[iFrame].iLowerRowCount);
            lstFrameRowData.RemoveAt(iFrame);
            RenumberRowData();
            // 次の枠の先頭行（最後の枠を消したときは最終行）
            CurrentRow = System.Math.Min(iFirst, lstRowData.Count - 1);
            // FrameRemoved receives the zero-based index the deleted frame had, so the coordinate
            // entry at that same position is removed.
            FrameRemoved(iFrame);
            return true;
        }

        /// <summary>
        /// 上段行追加：現在行が上段ならその次、下段なら上段の末尾に空白行を追加する
        /// </summary>
        public bool AddRowUpper()
        {
            return AddRow(true);
        }

        /// <summary>
        /// 下段行追加：現在行が下段ならその次、上段なら下段の末尾に空白行を追加する
        /// </summary>
        public bool AddRowLower()
        {
            return AddRow(false);
        }

        /// <summary>
        /// 行削除の可否：現在行がない、または枠の最後の１行の場合はFalse（枠削除で消す）
        /// </summary>
        public bool DeleteRowCheck()
        {
            if (IsValidCurrentRow() == false)
            {
                return false;
            }
            stPlotListRowData stFrameRow = lstFrameRowData[lstRowData[CurrentRow].iFrameNo - 1];
            // A frame must keep at least one row, so its last row can only be removed by deleting
            // the frame.
            return stFrameRow.iUpperRowCount + stFrameRow.iLowerRowCount > 1;
        }

        /// <summary>
        /// 行削除：現在行を削除する
        /// </summary>
        public bool DeleteRow()
        {
            if (DeleteRowCheck() == false)
            {
                return false;
            }
            stRowData stCur = lstRowData[CurrentRow];
            int iFrame = stCur.iFrameNo - 1;
            stPlotListRowData stFrameRow = lstFrameRowData[iFrame];
            // iLinePos 1 to 99 is the upper section and 101 upward is the lower one, so this check
            // picks which count to reduce.
            if (stCur.iLinePos < 100)
            {
                stFrameRow.iUpperRowCount--;
            }
            else
            {
                stFrameRow.iLowerRowCount--;
            }
            lstFrameRowData[iFrame] = stFrameRow;
            lstRowData.RemoveAt(CurrentRow);
            RenumberRowData();
            // 同じ枠の中に留める
            int iLast = GetFirstRowOfFrame(iFrame) + stFrameRow.iUpperRowCount + stFrameRow.iLowerRowCount - 1;
            // Worked case: the frame starts at row 4 with three rows and row 6 is deleted. After
            // renumbering, row 6 belongs to the next frame, while iLast = 4 + 2 − 1 = 5, so
            // CurrentRow becomes 5.
            CurrentRow = System.Math.Min(CurrentRow, iLast);
            // プロットしていた行なら、その枠の座標情報を初期化
            if (stCur.bIsDisplayPlot)
            {
                PlotPositionCleared(iFrame);
            }
            return true;
        }

        //------------------------------------------------------------------
        // AllPreviewManager の枠ごとの座標リストを合わせる（実装は PlotListManager.Wpf.cs）
        partial void FrameInserted(int iFrame);
        /// <summary>
        /// In C# a partial void method with no implementing declaration does nothing at its call
        /// sites, so the core class depends on neither WPF nor AllPreviewManager directly.
        /// </summary>
        partial void FrameRemoved(int iFrame);
        partial void PlotPositionCleared(int iFrame);

        /// <summary>
        /// 枠追加：現在の枠の後（行がなければ末尾）に１行の枠を挿入する
        /// </summary>
        private bool AddFrame(bool bUpper)
        {
            // iFrameNo is one-based, so using it directly as a zero-based index places the new
            // frame right after the current one. Example: a current row in frame 2 gives index 2,
            // which is the third position. With no valid current row the frame is appended at the
            // end.
            int iFrame = IsValidCurrentRow() ? lstRowData[CurrentRow].iFrameNo : lstFrameRowData.Count;
            // When the index equals the frame count, this returns the total row count, so the new
            // row is appended.
            int iFirst = GetFirstRowOfFrame(iFrame);
            stPlotListRowData stFrameRow = new stPlotListRowData();
            stFrameRow.iUpperRowCount = bUpper ? 1 : 0;
            stFrameRow.iLowerRowCount = bUpper ? 0 : 1;
            lstFrameRowData.Insert(iFrame, stFrameRow);
            lstRowData.Insert(iFirst, NewRowData());
            RenumberRowData();
            CurrentRow = iFirst;
            // FrameInserted is called after renumbering, with the new frame's zero-based index.
            FrameInserted(iFrame);
            return true;
        }

        /// <summary>
        /// 行追加：現在行の枠の上段または下段に空白行を挿入する
        /// </summary>
        private bool AddRow(bool bUpper)
        {
            if (IsValidCurrentRow() == false)
            {
                return false;
            }
            stRowData stCur = lstRowData[CurrentRow];
            int iFrame = stCur.iFrameNo - 1;
            stPlotListRowData stFrameRow = lstFrameRowData[iFrame];
            // The cap of MAX_ROW_IN_FRAME keeps the row name built by RenumberRowData within two
            // digits.
            if (stFrameRow.iUpperRowCount + stFrameRow.iLowerRowCount >= MAX_ROW_IN_FRAME)
            {
                return false;
            }
            int iFirst = GetFirstRowOfFrame(iFrame);
            int iInsert;
            if (bUpper)
            {
                // Example: the frame starts at row 10 with 3 upper rows and 2 lower rows. From an
                // upper row at 11, the new upper row goes to 12; from a lower row, it goes to 10 +
                // 3 = 13, the end of the upper section.
                iInsert = (stCur.iLinePos < 100) ? CurrentRow + 1 : iFirst + stFrameRow.iUpperRowCount;
                stFrameRow.iUpperRowCount++;
            }
            else
            {
                // From an upper row, the new lower row goes to the end of the frame: 10 + 3 + 2 =
                // 15 in that example.
                iInsert = (stCur.iLinePos > 100) ? CurrentRow + 1 : iFirst + stFrameRow.iUpperRowCount + stFrameRow.iLowerRowCount;
                stFrameRow.iLowerRowCount++;
            }
            // Both the count and the row list are changed before renumbering, which relies on the
            // two agreeing.
            lstFrameRowData[iFrame] = stFrameRow;
            lstRowData.Insert(iInsert, NewRowData());
            RenumberRowData();
            CurrentRow = iInsert;
            return true;
        }

        /// <summary>
        /// 行番号・枠番号・枠位置・段内位置・行名称を枠順に振り直す
        /// </summary>
        public void RenumberRowData()
        {
            // Each frame's grid row and column come from its position and the horizontal frame
            // count read at this moment, so a changed setting moves positions at the next
            // renumbering.
            int iFrameCountX = mSettingsMgr.GetDrawSettingsData().iFrameCountX;
            int iRow = 0;
            for (int k = 0; k < lstFrameRowData.Count; k++)
            {
                int iUpper = lstFrameRowData[k].iUpperRowCount;
                int iCount = iUpper + lstFrameRowData[k].iLowerRowCount;
                // The iRow bound stops at the end of the row list; rows beyond the sum of all
                // counts are left as they were.
                for (int i = 0; i < iCount && iRow < lstRowData.Count; i++, iRow++)
                {
                    stRowData stData = lstRowData[iRow];
                    stData.iRow = iRow;
                    stData.iFrameNo = k + 1;
                    // Example: with iFrameCountX 3, frame index k = 4 gets grid row 2, column 2
                    // and position "2-2". With iUpper 2, its fourth row (i = 3) gets iLinePos 100
                    // + 1 + 1 = 102 and name "04".
                    stData.iFrameRow = k / iFrameCountX + 1;
                    stData.iFrameCol = k % iFrameCountX + 1;
                    stData.strPosition = stData.iFrameRow + "-" + stData.iFrameCol;
                    stData.iLinePos = (i < iUpper) ? i + 1 : 100 + (i - iUpper) + 1;
                    stData.strRowName = (i + 1).ToString("00");
                    lstRowData[iRow] = stData;
                }
            }
        }

        /// <summary>
        /// 枠の先頭行の行番号（枠がその位置になければ一覧の行数）
        /// </summary>
        private int GetFirstRowOfFrame(int iFrame)
        {
            int iRow = 0;
            // Sums the row counts of the frames before iFrame. For iFrame at or past the frame
            // count it sums every frame, which is the total row count when the two lists agree.
            for (int k = 0; k < iFrame && k < lstFrameRowData.Count; k++)
            {
                iRow += lstFrameRowData[k].iUpperRowCount + lstFrameRowData[k].iLowerRowCount;
            }
            return iRow;
        }

        private bool IsValidCurrentRow()
        {
            return CurrentRow >= 0 && CurrentRow < lstRowData.Count;
        }

        /// <summary>
        /// 空白行の作成
        /// </summary>
        private static stRowData NewRowData()
        {
            // Only the content strings and ten empty spec lines are set. The layout fields stay
            // zero until RenumberRowData runs, the flags are false and dblScale is 0.
            stRowData stData = new stRowData();
            stData.strSymbol = "";
            stData.strUnitName = "";
            stData.strProductName = "";
            stData.strDXFFile = "";
            stData.strBrightScope = "";
            stData.strSpec = new string[] { "", "", "", "", "", "", "", "", "", "" };
            return stData;
        }

        /// <summary>
        /// 符号・形名・品名・DXF・照度範囲のどれも入っていない行か
        /// </summary>
        private static bool IsBlankRow(stRowData stData)
        {
            // Spec lines, flags and scale are not checked.
            return string.IsNullOrEmpty(stData.strSymbol) && string.IsNullOrEmpty(stData.strUnitName)
                && string.IsNullOrEmpty(stData.strProductName) && string.IsNullOrEmpty(stData.strDXFFile)
                && string.IsNullOrEmpty(stData.strBrightScope);
        }
    }
}
