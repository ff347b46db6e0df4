/*
 * Backs a search dialog that reads results from the shared SearchingManager and applies a chosen
 * result to the plot list. A DXF search runs through ChangePath, which passes the upper-cased word
 * to the manager. The SPL and DXF result lists are the manager's own collections, exposed as they
 * are. CAD part results are copied eight at a time into one ObservableCollection:
 * CreateListBoxItem rebuilds it on page one when TAB changes to a non-zero value, and the Prev and
 * Next commands move it through CreatePageData. Those two methods share the page count, current
 * page, first-item index and last-page size fields, so CreateListBoxItem must run before any
 * paging; the OK commands write the selected result into the row at SelectedPlotListRow and then
 * clear that frame's stored preview data.
 */
using JALRALOR.Model;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using JALRALOR.ViewModel;

namespace JALRALOR.ViewModel {
    class SearchingViewModel : INotifyPropertyChanged {

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises one PropertyChanged event per name in the array, in array order; with no
        /// subscribers nothing is raised and the array is not read.
        /// </summary>
        protected void RaisePropertyChanged(string[] name) {
            if (PropertyChanged != null) {
                foreach (var item in name) {
                    PropertyChanged(this, new PropertyChangedEventArgs(item));
                }
            }
        }

        public ICommand OKCommandSpl { get; private set; }
        public ICommand OKCommandDxf { get; private set; }
        public ICommand OKCommandCad { get; private set; }
        public ICommand ChangePath { get; private set; }
        public ICommand ChangeTab { get; private set; }
        public ICommand ScrollUp { get; private set; }
        public ICommand ScrollDown { get; private set; }
        public ICommand ExecSearch { get; private set; }
        public ICommand PrevPage { get; private set; }
        public ICommand NextPage { get; private set; }
        private int iSelectedIndex;
        private int iPath;
        private int iSelectedPlotListRow;
        private ObservableCollection<stListView> ocListView;
        private ObservableCollection<CADPartsControl> ocListBox;
        private SearchingManager cSerachingMgr;
        /// <summary>
        /// Total hits, copied from the manager each time page one is rebuilt.
        /// </summary>
        private int iHitCount;
        /// <summary>
        /// Number of eight-item pages, counting a partial last page: 19 hits gives 2 full pages
        /// plus one partial, so 3.
        /// </summary>
        private int iPageNum;
        /// <summary>
        /// One-based position of the first item on the shown page (1, 9, 17 and so on); the loops
        /// subtract one to get the list index.
        /// </summary>
        private int iCurrentIndex;
        private int iCurrentPageNum;
        /// <summary>
        /// Number of items on the last page: the remainder of hits divided by eight, or 8 when the
        /// hits divide evenly.
        /// </summary>
        private int iDivNum;
        /// <summary>
        /// The top and last page flags are kept in step with iCurrentPageNum by CreateListBoxItem
        /// and CreatePageData.
        /// </summary>
        private bool bTopPage;
        private bool bLastPage;

        private int iTab { get; set; }

        /// <summary>
        /// Each command receives this instance as its owner, except ExecSearch, which takes none.
        /// </summary>
        public SearchingViewModel() {
            cSerachingMgr = SearchingManager.Instance;
            OKCommandSpl = new OKCommandSplImp(this);
            OKCommandDxf = new OKCommandDxfImp(this);
            OKCommandCad = new OKCommandCadImp(this);
            ChangePath = new ChangePathImp(this);
            ChangeTab = new ChangeTabImp(this);
            ExecSearch = new ExecSearchImp();
            PrevPage = new PrevCommandImp(this);
            NextPage = new NextCommandImp(this);
            ocListView = new ObservableCollection<stListView>();
            ocListBox = new ObservableCollection<CADPartsControl>();
        }

        public int SelectedIndex {
            get {
                return iSelectedIndex;
            }
            set {
                if (iSelectedIndex != value) {
                    iSelectedIndex = value;
                }
            }
        }

        /// <summary>
        /// Setting a different non-zero value rebuilds the paged list from page one; setting zero,
        /// or the same value again, leaves the list as it is.
        /// </summary>
        public int TAB {
            get {
                return iTab;
            }
            set {
                if (iTab != value) {
                    iTab = value;
                    if (iTab != 0) {
                        CreateListBoxItem();
                    }
                }
            }
        }

        public int SelectedPath {
            get {
                return iPath;
            }
            set {
                if (iPath != value) {
                    iPath = value;
                }
            }
        }

        /// <summary>
        /// Index of the plot list row that both OK commands read, edit and write back.
        /// </summary>
        public int SelectedPlotListRow {
            get {
                return iSelectedPlotListRow;
            }
            set {
                if (iSelectedPlotListRow != value) {
                    iSelectedPlotListRow = value;
                }
            }
        }

        /// <summary>
        /// Returns the manager's collection instance itself, so changes the manager makes to it
        /// reach bound views directly.
        /// </summary>
        public ObservableCollection<SearchingManager.stSplResult> SearchResultListView {
            get {
                return cSerachingMgr.mPatialResult;
            }
        }

        /// <summary>
        /// The setter discards its value, so the view always keeps the one collection created in
        /// the constructor and sees paging through Clear and Add on it.
        /// </summary>
        public ObservableCollection<CADPartsControl> SearchResultListBox {
            get {
                return ocListBox;
            }
            set {
            }
        }

        public ObservableCollection<SearchingManager.stDxfResult> SearchDxfResultListView {
            get {
                return cSerachingMgr.mDxfResult;
            }
        }

        /// <summary>
        /// CreateListBoxItem overwrites this with the manager's count, so a value set here lasts
        /// only until the next rebuild.
        /// </summary>
        public int HitCount {
            get {
                return iHitCount;
            }
            set {
                iHitCount = value;
            }
        }

        public bool IsTopPage {
            get {
                return bTopPage;
            }
        }

        public bool IsLastPage {
            get {
                return bLastPage;
            }
        }

        /// <summary>
        /// Recomputes the page layout from the manager's hit count and shows page one. For example,
        /// 19 hits gives 19 / 8 = 2 with remainder 3, so iPageNum is 3 and iDivNum is 3, while 16
        /// hits gives 2 pages with iDivNum 8. With 0 hits iPageNum is 0, so bLastPage is left
        /// false.
        /// </summary>
        public void CreateListBoxItem() {
            iHitCount = cSerachingMgr.HitCount;
            iPageNum = iHitCount / 8;
            int iDiv = iHitCount % 8;
            if (iDiv != 0) {
                iPageNum++;
                iDivNum = iDiv;
            } else {
                iDivNum = 8;
            }
            iCurrentPageNum = 1;
            iCurrentIndex = 1;
            bTopPage = true;
            if (iPageNum == 1) {
                bLastPage = true;
            } else {
                bLastPage = false;
            }

            ocListBox.Clear();

            // Reads list indices 0 to 7; the Count check stops early when the manager holds fewer
            // than eight CAD results.
            for (int i = iCurrentIndex - 1; i < iCurrentIndex - 1 + 8; i++) {
                if (i < cSerachingMgr.mPatialResultCAD.Count) {
                    ocListBox.Add(cSerachingMgr.mPatialResultCAD[i]);
                }
            }
        }

        /// <summary>
        /// Moves one page back or forward and refills the list with that page's items. The
        /// first-item index moves by 8 on each step, so page 2 starts at position 9, which is list
        /// index 8.
        /// </summary>
        private void CreatePageData(ePageAvtion eAction) {
            ocListBox.Clear();
            if (eAction == ePageAvtion.ePrev) {
                if (iCurrentPageNum != 1) {
                    iCurrentIndex -= 8;
                    iCurrentPageNum--;
                    if (iCurrentPageNum == 1) {
                        bTopPage = true;
                        if (iPageNum > 1) {
                            if (bLastPage) {
                                bLastPage = false;
                            }
                        }
                    } else {
                        bTopPage = false;
                        // Stepping back from the last page to the page before it clears the
                        // last-page flag, for example going from page 3 to page 2 of 3.
                        if (iCurrentPageNum + 1 == iPageNum) {
                            if (bLastPage) {
                                bLastPage = false;
                            }
                        }

                    }
                    for (int i = iCurrentIndex - 1; i < iCurrentIndex - 1 + 8; i++) {
                        if (i < cSerachingMgr.mPatialResultCAD.Count) {
                            ocListBox.Add(cSerachingMgr.mPatialResultCAD[i]);
                        }
                    }
                }
            } else if(eAction == ePageAvtion.eNext) {
                // Moves only when a later page exists.
                if (iPageNum > iCurrentPageNum) {
                    // The step onto the final page loads only iDivNum items and sets the last-page
                    // flag; every other forward step loads a full eight.
                    if (iCurrentPageNum + 1 == iPageNum) {
                        iCurrentIndex += 8;
                        iCurrentPageNum += 1;
                        bLastPage = true;
                        if (bTopPage){
                            bTopPage = false;
                        }
                        for (int i = iCurrentIndex - 1; i < iCurrentIndex - 1 + iDivNum; i++) {
                            if (i < cSerachingMgr.mPatialResultCAD.Count) {
                                ocListBox.Add(cSerachingMgr.mPatialResultCAD[i]);
                            }
                        }
                    } else {
                        iCurrentIndex += 8;
                        iCurrentPageNum += 1;
                        bLastPage = false;
                        if (bTopPage){
                            bTopPage = false;
                        }
                        for (int i = iCurrentIndex - 1; i < iCurrentIndex - 1 + 8; i++) {
                            if (i < cSerachingMgr.mPatialResultCAD.Count) {
                                ocListBox.Add(cSerachingMgr.mPatialResultCAD[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parameter for ChangePath: strWord is the search word, upper-cased before use, and bPath
        /// is passed through as the second argument of SerchingDxfFile.
        /// </summary>
        public struct stSearchingPathChange {
            public bool bPath;
            public string strWord;
        }

        /// <summary>
        /// Page direction, passed as the command parameter of PrevPage and NextPage.
        /// </summary>
        public enum ePageAvtion {
            ePrev,
            eNext,
        }

        /// <summary>
        /// Applies a chosen SPL result to the selected plot list row.
        /// </summary>
        class OKCommandSplImp : ICommand {
            SearchingViewModel owner;

            public OKCommandSplImp(SearchingViewModel vm) {
                owner = vm;
            }

            public bool CanExecute(object pm) {
                return true;
            }
            public event EventHandler CanExecuteChanged;

            public void Execute(object pm) {
                // A null parameter does nothing; any other value must be an stSplResult, because
                // the cast throws InvalidCastException for any other type.
                if (pm != null) {
                    SearchingManager.stSplResult stSPL = (SearchingManager.stSplResult)pm;

                    PlotListManager pltMgr = PlotListManager.Instance;
                    PlotListManager.stRowData stData = pltMgr.GetRowData(owner.SelectedPlotListRow);

                    stData.strUnitName = stSPL.strSPLUnitName;
                    stData.strProductName = stSPL.strSPLProductName;
                    stData.strDXFFile = stSPL.strDXFName;
                    stData.strBrightScope = stSPL.strBrightScope;
                    // This branch only ever sets the display flag; an empty or null bright scope
                    // leaves the row's earlier flag value unchanged.
                    if (stSPL.strBrightScope != null && stSPL.strBrightScope != "") {
                        stData.bIsBrightScopeDisplay = true;
                    }
                    // Resets the spec to ten empty strings before copying, so any entries the
                    // result lacks come out empty. The source must hold at most ten entries, or
                    // the copy throws IndexOutOfRangeException.
                    stData.strSpec = new string[] { "", "", "", "", "", "", "", "", "", "" };
                    if (stSPL.strSpec != null) {
                        for (int i = 0; i < stSPL.strSpec.Length; i++) {
                            stData.strSpec[i] = stSPL.strSpec[i];
                        }
                    }
                    // The scale is 100 for rows shown on the plot and 0 otherwise.
                    if (stData.bIsDisplayPlot) {
                        stData.dblScale = 100;
                    } else {
                        stData.dblScale = 0;
                    }
                    pltMgr.SetPlotListRowData(owner.SelectedPlotListRow, stData);

                    // 描画設定情報格納
                    SettingsManager stgMgr = SettingsManager.Instance;
                    SettingsManager.stDrawingSettings stWndDraw = stgMgr.GetDrawSettingsData();
                    // Converts the row's one-based frame row and column into a zero-based frame
                    // index, counted row by row. With 4 frames across, row 2 and column 3 give 2*4
                    // - 4 + 3 - 1 = 6.
                    int iWnd = (stData.iFrameRow * stWndDraw.iFrameCountX) - stWndDraw.iFrameCountX + stData.iFrameCol - 1;

                    AllPreviewManager allMgr = AllPreviewManager.Instance;
                    // Clears the stored data for that frame, so the newly assigned drawing does
                    // not pick up the previous drawing's state.
                    allMgr.ClearCDData(iWnd);
                }
            }
        }

        class OKCommandDxfImp : ICommand {
            SearchingViewModel owner;

            public OKCommandDxfImp(SearchingViewModel vm) {
                owner = vm;
            }

            public bool CanExecute(object pm) {
                return true;
            }
            public event EventHandler CanExecuteChanged;

            public void Execute(object pm) {
                // The null and cast rules match the SPL command, with stDxfResult as the required
                // type.
                if (pm != null) {
                    SearchingManager.stDxfResult stDXF = (SearchingManager.stDxfResult)pm;

                    PlotListManager pltMgr = PlotListManager.Instance;
                    // The frame to clear is found from the row's one-based iFrameNo minus one, not
                    // from the row and column as in the SPL command.
                    PlotListManager.stRowData stData = pltMgr.GetRowData(owner.SelectedPlotListRow);

                    // Only the file name and scale change, and the frame's stored plot position is
                    // cleared. Unit, product and spec data on the row are kept.
                    stData.strDXFFile = stDXF.strDXFNameOnly;
                    if (stData.bIsDisplayPlot) {
                        stData.dblScale = 100;
                    } else {
                        stData.dblScale = 0;
                    }
                    pltMgr.SetPlotListRowData(owner.SelectedPlotListRow, stData);

                    // 器具の登録と同じく、その枠の座標情報を初期化（前の図面の位置に置かない）
                    AllPreviewManager.Instance.ClearCDData(stData.iFrameNo - 1);
                }
            }
        }

        class OKCommandCadImp : ICommand {
            SearchingViewModel owner;

            public OKCommandCadImp(SearchingViewModel vm) {
                owner = vm;
            }

            public bool CanExecute(object pm) {
                return true;
            }
            public event EventHandler CanExecuteChanged;

            public void Execute(object pm) {
            }
        }

        class SelectChangeImp : ICommand {
            public bool CanExecute(object pm) {
                return true;
            }
            public event EventHandler CanExecuteChanged;

            public void Execute(object pm) {
            }
        }

        class SelectedImp : ICommand {
            public bool CanExecute(object pm) {
                return true;
            }
            public event EventHandler CanExecuteChanged;

            public void Execute(object pm) {
            }
        }

        class ChangePathImp : ICommand {
            SearchingViewModel owner;

            public ChangePathImp(SearchingViewModel vm) {
                owner = vm;
            }

            public bool CanExecute(object pm) {
                return true;
            }
            public event EventHandler CanExecuteChanged;

            public void Execute(object pm) {
                // When a parameter is given, strWord must not be null, since ToUpper is called on
                // it; the manager receives the upper-cased word.
                if (pm != null) {
                    stSearchingPathChange st = (stSearchingPathChange)pm;
                    owner.cSerachingMgr.SerchingDxfFile(st.strWord.ToUpper(), st.bPath);
                }
            }
        }

        class ChangeTabImp : ICommand {
            SearchingViewModel owner;

            public ChangeTabImp(SearchingViewModel vm) {
                owner = vm;
            }

            public bool CanExecute(object pm) {
                return true;
            }
            public event EventHandler CanExecuteChanged;

            public void Execute(object pm) {
            }
        }

        class ExecSearchImp : ICommand {
            public bool CanExecute(object pm) {
                return true;
            }
            public event EventHandler CanExecuteChanged;

            public void Execute(object pm) {
            }
        }

        /// <summary>
        /// Runs CreatePageData only when the parameter is ePrev; a null parameter or eNext does
        /// nothing.
        /// </summary>
        class PrevCommandImp : ICommand {
            SearchingViewModel owner;

            public PrevCommandImp(SearchingViewModel vm) {
                owner = vm;
            }

            public bool CanExecute(object pm) {
                return true;
            }
            public event EventHandler CanExecuteChanged;

            public void Execute(object pm) {
                if (pm != null) {
                    ePageAvtion ePage = (ePageAvtion)pm;
                    if (ePage == ePageAvtion.ePrev) {
                        owner.CreatePageData(ePage);
                    }
                }
            }
        }

        /// <summary>
        /// Runs CreatePageData only when the parameter is eNext; a null parameter or ePrev does
        /// nothing.
        /// </summary>
        class NextCommandImp : ICommand {
            SearchingViewModel owner;

            public NextCommandImp(SearchingViewModel vm) {
                owner = vm;
            }

            public bool CanExecute(object pm) {
                return true;
            }
            public event EventHandler CanExecuteChanged;

            public void Execute(object pm) {
                if (pm != null) {
                    ePageAvtion ePage = (ePageAvtion)pm;
                    if (ePage == ePageAvtion.eNext) {
                        owner.CreatePageData(ePage);
                    }
                }
            }
        }

        /// <summary>
        /// Row shape with get and set properties for the unit, product and DXF file names; the
        /// constructor creates an empty ObservableCollection of this type.
        /// </summary>
        public class stListView {
            public string strUnit { get; set; }
            public string strProduct { get; set; }
            public string strDXFFile { get; set; }
        }

        public class stListViewSpl {
            public int iRow;
            public string strUnit;
            public string strProduct;
            public string strDXFFile;
            public string[] strSpec;
        }

        public class stListViewDxf {
            public int iRow;
            public string strDXFFile;
        }

        /// <summary>
        /// Image here is the WPF control from System.Windows.Controls.
        /// </summary>
        public class stListBox {
            public string strName { get; set; }
            public bool IsSelected { get; set; }
            public Image imgModel { get; set; }

        }
    }
}
