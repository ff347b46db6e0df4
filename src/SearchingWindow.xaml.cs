/*
 * Shows search results in one of two modes chosen at construction: a device search (bSearchKind
 * true) with unit, product and DXF columns, or a DXF search (false) with DXF names and a folder
 * combo. Results appear on two tabs, both bound to SearchingViewModel collections. Tab 0 holds a
 * list view and the other tab holds a CAD list box. Selection handlers copy the chosen DXF, unit
 * and product names into fields that the confirm and preview handlers read later. Confirming
 * builds a result record, hands it to the view model's OK command and closes the window. In device
 * mode it also checks for the DXF file in the two configured folders first. Cancel reports back
 * through DialogResult and through flags on the owning PlotListWindow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.ObjectModel;

using JALRALOR.Model;
using JALRALOR.ViewModel;
using JALRALOR.StaticClass;

namespace JALRALOR
{
    /// <summary>
    /// デバイス検索ウィンドウ(変更)
    /// </summary>
    public partial class SearchingWindow : Window
    {
        #region メンバ変数

        /// <summary>
        /// 検索結果DXFプレビューウィンドウ
        /// </summary>
        SearchingPreview searchPrev = null;

        //器具当たり時にListBoxのプレビューがおかしいので対処
        bool bShow = false;

        /// <summary>
        /// false:DXF検索 true:器具検索
        /// </summary>
        private bool bSearchKind;

        /// <summary>
        /// 呼び出し行
        /// </summary>
        private int iSelectedRow;

        /// <summary>
        /// 選択されているDXF
        /// </summary>
        private string strSelectedDxf;

        /// <summary>
        /// 選択されているユニット名
        /// </summary>
        private string strSelectedUnit;

        /// <summary>
        /// 選択されている製品名
        /// </summary>
        private string strSelectedProduct;

        /// <summary>
        /// 検索ワード
        /// </summary>
        private string strSerachingWord;
        #endregion

        //--------------------------------
        #region コンストラクタ

        /// <summary>
        /// デバイスリスト作成コンストラクタ
        /// </summary>
        /// <param name="iRow">行番号</param>
        /// <param name="bKind">true:器具検索 false:DXF検索</param>
        /// <param name="strWord">検索ワード</param>
        public SearchingWindow(int iRow, bool bKind, string strWord)
        {
            // InitializeComponent must run first because it creates the named controls used below.
            // The cast that follows needs DataContext to already be a SearchingViewModel when it
            // returns; any other type throws InvalidCastException.
            this.InitializeComponent();

            // The selection fields start empty so the preview and CAD-tab confirm paths have a
            // defined string before any selection event sets them.
            searchPrev = null;
            strSelectedDxf = "";
            strSelectedUnit = "";
            strSelectedProduct = "";
            SearchingViewModel vm = (SearchingViewModel)this.DataContext;
            // iRow is kept here so the confirm handlers can stamp it onto the records they build.
            // It is also given to the view model.
            iSelectedRow = iRow;
            vm.SelectedPlotListRow = iSelectedRow;  //検索開始時の行を記憶。ReloadするたびにCollectionが初期化されるので

            strSerachingWord = strWord;
            bSearchKind = bKind;
            // bKind decides the whole layout. True binds the list view to SearchResultListView
            // with four columns (#, unit, product, DXF name) and disables the folder combo. False
            // binds it to SearchDxfResultListView with two columns (#, DXF name only) and enables
            // the combo. Both modes bind the CAD list box to SearchResultListBox. Each
            // DisplayMemberBinding names a member of the result records, so the names must match
            // those records.
            if (bSearchKind)
            {
                //lviewItemListビンド
                lviewItemList.SetBinding(ListView.ItemsSourceProperty, "SearchResultListView");
                //GridviewColumn作成
                GridViewColumn gvcIndex = new GridViewColumn();
                gvcIndex.Header = "#";
                gvcIndex.Width = 50;
                gvcIndex.DisplayMemberBinding = new Binding("iIndex");
                GridViewColumn gvc1 = new GridViewColumn();
                // Headers come from resources; the widths are fixed, 50 + 290 + 290 + 270 = 900 in
                // total.
                gvc1.Header = Properties.Resources.STR_SEARCH_LISTVIEW_COLUMN_HEADER1;
                gvc1.Width = 290;
                gvc1.DisplayMemberBinding = new Binding("strSPLUnitName");
                GridViewColumn gvc2 = new GridViewColumn();
                gvc2.Header = Properties.Resources.STR_SEARCH_LISTVIEW_COLUMN_HEADER2;
                gvc2.Width = 290;
                gvc2.DisplayMemberBinding = new Binding("strSPLProductName");
                GridViewColumn gvc3 = new GridViewColumn();
                gvc3.Header = Properties.Resources.STR_SEARCH_LISTVIEW_COLUMN_HEADER3;
                gvc3.Width = 270;
                gvc3.DisplayMemberBinding = new Binding("strDXFName");
                lviewGridView.Columns.Add(gvcIndex);
                lviewGridView.Columns.Add(gvc1);
                lviewGridView.Columns.Add(gvc2);
                lviewGridView.Columns.Add(gvc3);

                //DXF検索コンボ不要
                cmbPath.IsEnabled = false;

                //リストボックスバインド
                lboxCADList.SetBinding(ListBox.ItemsSourceProperty, "SearchResultListBox");
            }
            else
            {
                //DXF検索コンボ必要
                cmbPath.IsEnabled = true;
                // This selection is made before bShow is set at the end of the constructor. Any
                // combo item Selected handler it reaches finds bShow false and does nothing, so
                // the view model's initial results are shown as they are.
                cmbPath.SelectedIndex = 0;

                //lviewItemListビンド
                lviewItemList.SetBinding(ListView.ItemsSourceProperty, "SearchDxfResultListView");
                //GridviewColumn作成
                GridViewColumn gvcIndex = new GridViewColumn();
                gvcIndex.Header = "#";
                gvcIndex.Width = 50;
                gvcIndex.DisplayMemberBinding = new Binding("iIndex");
                GridViewColumn gvc3 = new GridViewColumn();
                gvc3.Header = Properties.Resources.STR_SEARCH_LISTVIEW_COLUMN_HEADER3;
                gvc3.Width = 300;
                gvc3.DisplayMemberBinding = new Binding("strDXFNameOnly");
                lviewGridView.Columns.Add(gvcIndex);
                lviewGridView.Columns.Add(gvc3);

                //リストボックスバインド
                lboxCADList.SetBinding(ListBox.ItemsSourceProperty, "SearchResultListBox");

                // An empty result is handled here only in DXF mode. With HitCount 0, the CAD tab,
                // preview and OK are disabled, so nothing can be confirmed from an empty list.
                SearchingManager Searching = SearchingManager.Instance;
                if (Searching.HitCount == 0)
                {
                    tabItemCADList.IsEnabled = false;   //CADタブ項目使用不可（Enableをfalse）
                    btnCADPreview.IsEnabled = false;
                    btnOK.IsEnabled = false;
                }
            }
            // bShow is set last so combo Selected events raised during construction are ignored;
            // from here on, choosing a folder reloads the search.
            bShow = true;
        }
        #endregion

        #region OKボタン
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Tab 0 is the list view, whose selected row is read directly. Any other tab is the
            // CAD list box, whose choice is read from the strSelected fields. The window closes
            // afterwards in every case, and no OK command runs when nothing is selected.
            if (tabSerchingResult.SelectedIndex == 0)
            {
                if (lviewItemList.SelectedItems.Count > 0)
                {
                    SearchingViewModel vm = (SearchingViewModel)this.DataContext;
                    if (bSearchKind)
                    {
                        SearchingManager.stSplResult selectItem = (SearchingManager.stSplResult)lviewItemList.SelectedItems[0];
                        //選択された器具のDXFは存在するかチェック
                        SettingsManager Settings = SettingsManager.Instance;
                        SettingsManager.stPathSettings stPath = Settings.GetPathSettingsData();
                        // The DXF is looked up as <name>.dxf in the first configured folder, then
                        // the second. For name A100 and folders P1 and P2, that checks P1\A100.dxf
                        // and P2\A100.dxf. If neither exists, the owner's bDXFExist is set false
                        // and the record's DXF name is blanked before it reaches OKCommandSpl. The
                        // Owner cast requires this window to be owned by a PlotListWindow.
                        if (DXFFileIO.DXFFileExist(stPath.str1stPath + "\\" + selectItem.strDXFName + ".dxf") == false &&
                            DXFFileIO.DXFFileExist(stPath.str2ndPath + "\\" + selectItem.strDXFName + ".dxf") == false)
                        {
                            PlotListWindow lstWnd = (PlotListWindow)this.Owner;
                            lstWnd.bDXFExist = false;
                            selectItem.strDXFName = "";
                        }
                        // On the list tab, the record keeps its own iIndex from the result row.
                        vm.OKCommandSpl.Execute(selectItem);
                    }
                    else
                    {
                        // In DXF mode, the selected row is passed straight to OKCommandDxf with no
                        // file check.
                        SearchingManager.stDxfResult selectDxf = (SearchingManager.stDxfResult)lviewItemList.SelectedItems[0];
                        vm.OKCommandDxf.Execute(selectDxf);
                    }
                }
            }
            else
            {
                if (lboxCADList.SelectedItems.Count > 0)
                {
                    SearchingViewModel vm = (SearchingViewModel)this.DataContext;
                    if (bSearchKind)
                    {
                        //文字列一致で要素指定
                        SettingsManager Settings = SettingsManager.Instance;
                        SearchingManager manSearch = SearchingManager.Instance;
                        ObservableCollection<SearchingManager.stSplResult> collSplResult = manSearch.SplReault;
                        List<SearchingManager.stSplResult> lstSplResult = collSplResult.ToList();
                        // The CAD list box holds CADPartsControl items, not result records. The
                        // matching record is therefore found in SearchingManager's SplReault by
                        // equal unit, product and DXF name, the three values captured by
                        // lboxCADList_SelectionChanged. When several records share all three, the
                        // first one wins.
                        SearchingManager.stSplResult selectItem = lstSplResult.Find(x => x.strSPLUnitName == strSelectedUnit && x.strSPLProductName == strSelectedProduct && x.strDXFName == strSelectedDxf);
                        SettingsManager.stPathSettings stPath = Settings.GetPathSettingsData();
                        //選択された器具のDXFは存在するかチェック
                        if (DXFFileIO.DXFFileExist(stPath.str1stPath + "\\" + selectItem.strDXFName + ".dxf") == false &&
                            DXFFileIO.DXFFileExist(stPath.str2ndPath + "\\" + selectItem.strDXFName + ".dxf") == false)
                        {
                            PlotListWindow lstWnd = (PlotListWindow)this.Owner;
                            lstWnd.bDXFExist = false;
                            selectItem.strDXFName = "";
                        }
                        // iIndex is replaced with the row the search started from, whatever
                        // position the record had in the results.
                        selectItem.iIndex = iSelectedRow;
                        vm.OKCommandSpl.Execute(selectItem);
                    }
                    else
                    {
                        // DXF mode builds a new record that carries only the start row and the
                        // captured DXF name; its other members keep their defaults.
                        SearchingManager.stDxfResult selectDxf = new SearchingManager.stDxfResult();
                        selectDxf.iIndex = iSelectedRow;
                        selectDxf.strDXFNameOnly = strSelectedDxf;
                        vm.OKCommandDxf.Execute(selectDxf);
                    }
                }
            }
            this.Close();
        }
        #endregion

        #region キャンセル
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // In device mode, Cancel asks whether to register manually. Yes closes with
            // DialogResult true. No closes with DialogResult false and sets bManualCancel on the
            // owning PlotListWindow. DXF mode always closes with DialogResult true. Setting
            // DialogResult in WPF needs the window to have been opened with ShowDialog.
            if (bSearchKind)
            {
                MessageBoxResult result = MessageBox.Show("マニュアル登録しますか？", "器具検索", MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                if (result == MessageBoxResult.Yes)
                {
                    this.DialogResult = true;
                    this.Close();
                    return;
                }
                else
                {
                    this.DialogResult = false;
                    PlotListWindow lstWnd = (PlotListWindow)this.Owner;
                    lstWnd.bManualCancel = true;
                    this.Close();
                    return;
                }
            }
            this.DialogResult = true;
            this.Close();
        }
        #endregion

        #region サウンド検索リストExcel仕様
        private void lviewItemList_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the list view confirms like OK on the list tab: the same file check in
            // device mode, then the OK command. The window then closes on Enter even when no row
            // is selected. Other keys are left alone.
            if (e.Key == Key.Return)
            {
                if (lviewItemList.SelectedItems.Count > 0)
                {
                    SearchingViewModel vm = (SearchingViewModel)this.DataContext;
                    if (bSearchKind)
                    {
                        SearchingManager.stSplResult selectItem = (SearchingManager.stSplResult)lviewItemList.SelectedItems[0];
                        //選択された器具のDXFは存在するかチェック
                        SettingsManager Settings = SettingsManager.Instance;
                        SettingsManager.stPathSettings stPath = Settings.GetPathSettingsData();
                        if (DXFFileIO.DXFFileExist(stPath.str1stPath + "\\" + selectItem.strDXFName + ".dxf") == false &&
                            DXFFileIO.DXFFileExist(stPath.str2ndPath + "\\" + selectItem.strDXFName + ".dxf") == false)
                        {
                            PlotListWindow lstWnd = (PlotListWindow)this.Owner;
                            lstWnd.bDXFExist = false;
                            selectItem.strDXFName = "";
                        }
                        vm.OKCommandSpl.Execute(selectItem);
                    }
                    else
                    {
                        SearchingManager.stDxfResult selectDxf = (SearchingManager.stDxfResult)lviewItemList.SelectedItems[0];
                        vm.OKCommandDxf.Execute(selectDxf);
                    }
                }
                this.Close();
            }
        }
        #endregion

        #region リスト選択
        #region リストビューダブルクリック
        private void lviewItemList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }
        #endregion

        #region ListBox左マウスButton
        private void lviewItemList_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion

        #region ListBox MouseWheel
        private void lviewItemList_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
        #endregion

        #region リストビュー選択
        private void lviewItemList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only additions matter; a deselection leaves strSelectedDxf at its last value. The
            // name is read from SelectedItems[0], the first selected row, not from AddedItems. The
            // cast must match the collection bound for the current mode.
            if (e.AddedItems.Count > 0)
            {
                if (bSearchKind)
                {
                    SearchingManager.stSplResult splRet = (SearchingManager.stSplResult)lviewItemList.SelectedItems[0];
                    strSelectedDxf = splRet.strDXFName;
                }
                else
                {
                    SearchingManager.stDxfResult dxfRet = (SearchingManager.stDxfResult)lviewItemList.SelectedItems[0];
                    strSelectedDxf = dxfRet.strDXFNameOnly;
                }
            }
        }
        #endregion
        #endregion

        #region ローロード
        private void SearchingView_Loaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region タブ選択変更
        private void tabSerchingResult_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Tab 0 shows the preview button and hides both paging buttons; paging is offered only
            // for the CAD list.
            if (tabSerchingResult.SelectedIndex == 0)
            {
                if (btnCADPreview.Visibility == Visibility.Collapsed)
                {
                    btnCADPreview.Visibility = Visibility.Visible;
                }
                if (btnPrevPage.Visibility == Visibility.Visible)
                {
                    btnPrevPage.Visibility = Visibility.Collapsed;
                }
                if (btnNextPage.Visibility == Visibility.Visible)
                {
                    btnNextPage.Visibility = Visibility.Collapsed;
                }
                return;
            }
            SearchingViewModel vm = (SearchingViewModel)this.DataContext;
            SearchingManager Searching = SearchingManager.Instance;
            // With no hits, the CAD tab is disabled and nothing else changes.
            if (Searching.HitCount == 0)
            {
                tabItemCADList.IsEnabled = false;   //CADタブ項目使用不可（Enableをfalse）
                return;
            }
            // Leaving the list tab hides the preview button and closes an open preview window
            // whose bState is true. Its Closed handler then clears searchPrev.
            if (btnCADPreview.Visibility == Visibility.Visible)
            {
                btnCADPreview.Visibility = Visibility.Collapsed;
                if (searchPrev != null)
                {
                    if (searchPrev.bState == true)
                    {
                        searchPrev.Close();
                    }
                }
            }
            // Both paging buttons were collapsed while tab 0 was showing. Each return to this tab
            // therefore re-reads IsTopPage and IsLastPage to set whether they are enabled.
            if (btnPrevPage.Visibility == Visibility.Collapsed)
            {
                btnPrevPage.Visibility = Visibility.Visible;
                if (vm.IsTopPage)
                {
                    btnPrevPage.IsEnabled = false;
                }
                else
                {
                    btnPrevPage.IsEnabled = true;
                }
            }
            if (btnNextPage.Visibility == Visibility.Collapsed)
            {
                btnNextPage.Visibility = Visibility.Visible;
                if (vm.IsLastPage)
                {
                    btnNextPage.IsEnabled = false;
                }
                else
                {
                    btnNextPage.IsEnabled = true;
                }
            }
            
            return;
        }
        #endregion

        #region パスコンボ変更イベント
        private void cmbPath_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        #endregion

        #region DXFリスト変更
        private void lboxCADList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Items are CADPartsControl. Device mode keeps unit, product and DXF name because the
            // CAD-tab confirm path needs all three to find the matching record. DXF mode needs
            // only the file name.
            if (e.AddedItems.Count > 0)
            {
                CADPartsControl cparts = (CADPartsControl)e.AddedItems[0];
                if (bSearchKind)
                {
                    strSelectedUnit = cparts.CADParts.UnitName;
                    strSelectedProduct = cparts.CADParts.ProductName;
                    strSelectedDxf = cparts.CADParts.DxfFileName;
                }
                else
                {
                    strSelectedDxf = cparts.CADParts.DxfFileName;
                }
            }
        }
        #endregion

        #region DXFリスト マウスダブルクリック
        private void lboxCADList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking the CAD list box confirms exactly as OK does on that tab, then
            // always closes.
            if (lboxCADList.SelectedItems.Count > 0)
            {
                SearchingViewModel vm = (SearchingViewModel)this.DataContext;
                if (bSearchKind)
                {
                        //文字列一致で要素指定
                        SettingsManager Settings = SettingsManager.Instance;
                        SearchingManager manSearch = SearchingManager.Instance;
                        ObservableCollection<SearchingManager.stSplResult> collSplResult = manSearch.SplReault;
                        List<SearchingManager.stSplResult> lstSplResult = collSplResult.ToList();
                        SearchingManager.stSplResult selectItem = lstSplResult.Find(x => x.strSPLUnitName == strSelectedUnit && x.strSPLProductName == strSelectedProduct && x.strDXFName == strSelectedDxf);
                        SettingsManager.stPathSettings stPath = Settings.GetPathSettingsData();
                        //選択された器具のDXFは存在するかチェック
                        if (DXFFileIO.DXFFileExist(stPath.str1stPath + "\\" + selectItem.strDXFName + ".dxf") == false &&
                            DXFFileIO.DXFFileExist(stPath.str2ndPath + "\\" + selectItem.strDXFName + ".dxf") == false)
                        {
                            PlotListWindow lstWnd = (PlotListWindow)this.Owner;
                            lstWnd.bDXFExist = false;
                            selectItem.strDXFName = "";
                        }
                        selectItem.iIndex = iSelectedRow;
                        vm.OKCommandSpl.Execute(selectItem);
                }
                else
                {
                    SearchingManager.stDxfResult selectDxf = new SearchingManager.stDxfResult();
                    selectDxf.iIndex = iSelectedRow;
                    selectDxf.strDXFNameOnly = strSelectedDxf;
                    vm.OKCommandDxf.Execute(selectDxf);
                }
            }
            this.Close();
        }
        #endregion

        #region DXFリスト キーダウン
        private void lboxCADList_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter on the CAD list box follows the CAD-tab path of OK. The window closes on Enter
            // even when nothing is selected.
            if (e.Key == Key.Return)
            {
                if (lboxCADList.SelectedItems.Count > 0)
                {
                    SearchingViewModel vm = (SearchingViewModel)this.DataContext;
                    if (bSearchKind)
                    {
                        //文字列一致で要素指定
                        SettingsManager Settings = SettingsManager.Instance;
                        SearchingManager manSearch = SearchingManager.Instance;
                        ObservableCollection<SearchingManager.stSplResult> collSplResult = manSearch.SplReault;
                        List<SearchingManager.stSplResult> lstSplResult = collSplResult.ToList();
                        SearchingManager.stSplResult selectItem = lstSplResult.Find(x => x.strSPLUnitName == strSelectedUnit && x.strSPLProductName == strSelectedProduct && x.strDXFName == strSelectedDxf);
                        SettingsManager.stPathSettings stPath = Settings.GetPathSettingsData();
                        //選択された器具のDXFは存在するかチェック
                        if (DXFFileIO.DXFFileExist(stPath.str1stPath + "\\" + selectItem.strDXFName + ".dxf") == false &&
                            DXFFileIO.DXFFileExist(stPath.str2ndPath + "\\" + selectItem.strDXFName + ".dxf") == false)
                        {
                            PlotListWindow lstWnd = (PlotListWindow)this.Owner;
                            lstWnd.bDXFExist = false;
                            selectItem.strDXFName = "";
                        }
                        selectItem.iIndex = iSelectedRow;
                        vm.OKCommandSpl.Execute(selectItem);
                    }
                    else
                    {
                        SearchingManager.stDxfResult selectDxf = new SearchingManager.stDxfResult();
                        selectDxf.iIndex = iSelectedRow;
                        selectDxf.strDXFNameOnly = strSelectedDxf;
                        vm.OKCommandDxf.Execute(selectDxf);
                    }
                }
                this.Close();
            }
        }
        #endregion

        #region CAD Preview
        #region プレビューボタン押下
        private void btnCADPreview_Click(object sender, RoutedEventArgs e)
        {
            SettingsManager Settings = SettingsManager.Instance;
            SettingsManager.stPathSettings stPath = Settings.GetPathSettingsData();
            string strPath = "";
            // The preview uses the first configured folder that holds <strSelectedDxf>.dxf,
            // otherwise the second. If neither holds it, strPath stays empty and is passed to the
            // preview as it is.
            if (DXFFileIO.DXFFileExist(stPath.str1stPath + "\\" + strSelectedDxf + ".dxf"))
            {
                strPath = stPath.str1stPath;
            }
            else if (DXFFileIO.DXFFileExist(stPath.str2ndPath + "\\" + strSelectedDxf + ".dxf"))
            {
                strPath = stPath.str2ndPath;
            }

            // The first click creates the preview window, owned by this window, and shows it.
            // Later clicks reload that same window through ChangePreviewPlot until its Closed
            // event clears searchPrev.
            if (searchPrev == null)
            {
                searchPrev = new SearchingPreview(strSelectedDxf, strPath);
                searchPrev.Owner = this;
                searchPrev.Closed += new System.EventHandler(SearchingPreview_Closed);
                searchPrev.Show();
            }
            else
            {
                searchPrev.ChangePreviewPlot(strSelectedDxf, strPath);
            }
        }

        private void SearchingPreview_Closed(object sender, EventArgs e)
        {
            SearchingPreview closedPrev = (SearchingPreview)sender;
            // searchPrev is cleared only when the closed preview reports bState true, which lets
            // the next preview click create a new window.
            if (closedPrev.bState == true)
            {
                searchPrev = null;
            }
        }
        #endregion
        #endregion

        #region レンダリングやり直し
        private void SearchingView_ContentRendered(object sender, EventArgs e)
        {
            // Once the window renders, focus goes to the list view and row 0 is selected. That
            // selection raises lviewItemList_SelectionChanged, which fills strSelectedDxf so that
            // preview and Enter work without a click. An empty list leaves no row selected.
            lviewItemList.Focus();
            lviewItemList.SelectedIndex = 0;
        }
        #endregion

        #region 前ページボタン
        private void btnPrevPage_Click(object sender, RoutedEventArgs e)
        {
            SearchingViewModel vm = (SearchingViewModel)this.DataContext;
            SearchingViewModel.ePageAvtion action = SearchingViewModel.ePageAvtion.ePrev;
            // After moving back, Prev is disabled on the top page, and Next is enabled unless the
            // new page is also the last. Prev is never enabled here, since it had to be enabled to
            // be clicked.
            vm.PrevPage.Execute(action);
            if (vm.IsTopPage)
            {
                btnPrevPage.IsEnabled = false;
            }
            if (vm.IsLastPage)
            {
                btnNextPage.IsEnabled = false;
            }
            else
            {
                btnNextPage.IsEnabled = true;
            }
        }
        #endregion

        #region 次ページボタン
        private void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            SearchingViewModel vm = (SearchingViewModel)this.DataContext;
            SearchingViewModel.ePageAvtion action = SearchingViewModel.ePageAvtion.eNext;
            // This mirrors the previous-page handler. Next is disabled on the last page, and Prev
            // is enabled unless the new page is also the top page.
            vm.NextPage.Execute(action);
            if (vm.IsLastPage)
            {
                btnNextPage.IsEnabled = false;
            }
            if (vm.IsTopPage)
            {
                btnPrevPage.IsEnabled = false;
            }
            else
            {
                btnPrevPage.IsEnabled = true;
            }
        }
        #endregion

        private void ListViewItem_MouseDoubleClick(object sender, RoutedEventArgs e)
        {
            // Double-clicking a list view row confirms the same way as OK on the list tab,
            // including the DXF file check in device mode, and then closes.
            if (lviewItemList.SelectedItems.Count > 0)
            {
                SearchingViewModel vm = (SearchingViewModel)this.DataContext;
                if (bSearchKind)
                {
                    SearchingManager.stSplResult selectItem = (SearchingManager.stSplResult)lviewItemList.SelectedItems[0];
                    //選択された器具のDXFは存在するかチェック
                    SettingsManager Settings = SettingsManager.Instance;
                    SettingsManager.stPathSettings stPath = Settings.GetPathSettingsData();
                    if (DXFFileIO.DXFFileExist(stPath.str1stPath + "\\" + selectItem.strDXFName + ".dxf") == false &&
                        DXFFileIO.DXFFileExist(stPath.str2ndPath + "\\" + selectItem.strDXFName + ".dxf") == false)
                    {
                        PlotListWindow lstWnd = (PlotListWindow)this.Owner;
                        lstWnd.bDXFExist = false;
                        selectItem.strDXFName = "";
                    }
                    vm.OKCommandSpl.Execute(selectItem);
                }
                else
                {
                    SearchingManager.stDxfResult selectDxf = (SearchingManager.stDxfResult)lviewItemList.SelectedItems[0];
                    vm.OKCommandDxf.Execute(selectDxf);
                }
            }
            this.Close();
        }

        #region コンボ変更
        /// <summary>
        /// Plotフォルダ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbItem1_Selected(object sender, RoutedEventArgs e)
        {
            // The DXF search is reloaded only after construction and only in DXF mode. ChangePath
            // receives bPath true and the original search word, and CreateListBoxItem then
            // rebuilds the CAD list from the new results.
            if (bShow == true && bSearchKind == false)
            {
                SearchingViewModel vm = (SearchingViewModel)this.DataContext;

                // パス変更
                SearchingViewModel.stSearchingPathChange stPathChange =
                    new SearchingViewModel.stSearchingPathChange();
                
                stPathChange.bPath = true;
                stPathChange.strWord = strSerachingWord;

                vm.ChangePath.Execute(stPathChange);

                // リスト作成
                vm.CreateListBoxItem();

                SearchingManager Searching = SearchingManager.Instance;
                // With no hits, the list tab is forced into view and the CAD tab, preview and OK
                // are disabled. Changing the tab here raises tabSerchingResult_SelectionChanged,
                // which shows the preview button again and hides paging.
                if (Searching.HitCount == 0)
                {
                    if (tabSerchingResult.SelectedIndex == 0)
                    {
                        tabItemCADList.IsEnabled = false;   //CADタブ項目使用不可（Enableをfalse）
                        btnCADPreview.IsEnabled = false;
                        btnOK.IsEnabled = false;
                        return;
                    }
                    tabSerchingResult.SelectedIndex = 0;
                    tabItemCADList.IsEnabled = false;   //CADタブ項目使用不可（Enableをfalse）
                    btnCADPreview.IsEnabled = false;
                    btnOK.IsEnabled = false;
                    return;
                }
                // With hits, the CAD tab, preview and OK are enabled again. On the list tab, row 0
                // is selected again so strSelectedDxf follows the new results. On the CAD tab, the
                // paging buttons are reset from the new page state.
                if (tabSerchingResult.SelectedIndex == 0)
                {
                    tabItemCADList.IsEnabled = true;   //CADタブ項目使用可（Enableをtrue）
                    btnCADPreview.IsEnabled = true;
                    btnOK.IsEnabled = true;
                    lviewItemList.Focus();
                    lviewItemList.SelectedIndex = 0;
                    return;
                }
                tabItemCADList.IsEnabled = true;   //CADタブ項目使用可（Enableをtrue）
                btnCADPreview.IsEnabled = true;
                btnOK.IsEnabled = true;
                if (vm.IsTopPage)
                {
                    btnPrevPage.IsEnabled = false;
                }
                else
                {
                    btnPrevPage.IsEnabled = true;
                }
                if (vm.IsLastPage)
                {
                    btnNextPage.IsEnabled = false;
                }
                else
                {
                    btnNextPage.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// SearchDxfフォルダ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbItem2_Selected(object sender, RoutedEventArgs e)
        {
            // This is the same reload as the first folder item, but with bPath false to choose the
            // other folder.
            if (bShow == true && bSearchKind == false)
            {
                SearchingViewModel vm = (SearchingViewModel)this.DataContext;

                // パス変更
                SearchingViewModel.stSearchingPathChange stPathChange =
                    new SearchingViewModel.stSearchingPathChange();

                stPathChange.bPath = false;
                stPathChange.strWord = strSerachingWord;


                vm.ChangePath.Execute(stPathChange);

                // リスト作成
                vm.CreateListBoxItem();
                SearchingManager Searching = SearchingManager.Instance;
                // Empty and non-empty results are handled exactly as in cbItem1_Selected.
                if (Searching.HitCount == 0)
                {
                    if (tabSerchingResult.SelectedIndex == 0)
                    {
                        tabItemCADList.IsEnabled = false;   //CADタブ項目使用不可（Enableをfalse）
                        btnCADPreview.IsEnabled = false;
                        btnOK.IsEnabled = false;
                        return;
                    }
                    tabSerchingResult.SelectedIndex = 0;
                    tabItemCADList.IsEnabled = false;   //CADタブ項目使用不可（Enableをfalse）
                    btnCADPreview.IsEnabled = false;
                    btnOK.IsEnabled = false;
                    return;
                }
                if (tabSerchingResult.SelectedIndex == 0)
                {
                    tabItemCADList.IsEnabled = true;   //CADタブ項目使用可（Enableをtrue）
                    btnCADPreview.IsEnabled = true;
                    btnOK.IsEnabled = true;
                    lviewItemList.Focus();
                    lviewItemList.SelectedIndex = 0;
                    return;
                }
                tabItemCADList.IsEnabled = true;   //CADタブ項目使用可（Enableをtrue）
                btnCADPreview.IsEnabled = true;
                btnOK.IsEnabled = true;
                if (vm.IsTopPage)
                {
                    btnPrevPage.IsEnabled = false;
                }
                else
                {
                    btnPrevPage.IsEnabled = true;
                }
                if (vm.IsLastPage)
                {
                    btnNextPage.IsEnabled = false;
                }
                else
                {
                    btnNextPage.IsEnabled = true;
                }
            }
        }
        #endregion

        private void SearchingView_Closed(object sender, EventArgs e)
        {

        }
    }
}
