/*
 * Shows a one-page print preview of plot frames, paging through them a page of frames at a time,
 * and prints the page on screen. The constructor works out the page count and the frame count of
 * the first page. It asks the main window's view model to draw those frames onto a canvas, which
 * sits inside a FixedPage inside a one-page FixedDocument shown by the viewer. After the viewer
 * renders, ContentRendered rebuilds its toolbar: the print button gets its own handler, copy is
 * hidden, and previous, next and close buttons are added. Paging reuses the same canvas, page and
 * document and redraws the frames from a new start position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

using C1.WPF;
using C1.WPF.C1Report;
using Microsoft.VisualBasic;

using System.Windows.Media;
using System.Printing;

using JALRALOR.StaticClass;
using JALRALOR.ViewModel;
using JALRALOR.Model;

namespace JALRALOR {
    /// <summary>
    /// Interaction logic for PrintPreview.xaml
    /// </summary>
    public partial class PrintPreview : Window {
        #region "内部変数定義"
        private System.Windows.Controls.Button btnPrint = null;
        private System.Windows.Controls.Button btnCopy = null;
        private Canvas cnvPreview = null;
        /// <summary>
        /// Page number on screen, counted from 1.
        /// </summary>
        private int iCurrentPage = 0;
        /// <summary>
        /// Page count; the last page may hold fewer frames than the others.
        /// </summary>
        private int iTotalPage = 0;
        /// <summary>
        /// Zero-based index of the first frame on the current page.
        /// </summary>
        private int iStartFrame = 0;
        /// <summary>
        /// Number of frames drawn on the current page.
        /// </summary>
        private int iPageFrameNum = 0;
        /// <summary>
        /// Frames left over after filling whole pages (frame count modulo X*Y), or 0 if the frames
        /// fill whole pages exactly.
        /// </summary>
        private int iDivFrame = 0;
        private System.Windows.Documents.FixedDocument printDoc = null;
        private System.Windows.Documents.FixedPage printPage = null;
        private System.Windows.Documents.PageContent pageContent = null;
        private PlotListManager mPlotListMgr = null;
        private SettingsManager mSettingsMgr = null;
        private bool bPrevEnabled = false;
        private bool bNextEnabled = false;
        #endregion
        #region "プロパティ定義"
        /// <summary>
        /// Plain accessors over the stored flags; the paging handlers test the page counters
        /// themselves.
        /// </summary>
        public bool PrevPageEnabled {
            get { return bPrevEnabled; }
            set { bPrevEnabled = value; }
        }
        public bool NextPageEnabled {
            get { return bNextEnabled; }
            set { bNextEnabled = value; }
        }
        #endregion
        #region "コンストラクタ"
        public PrintPreview() {
            InitializeComponent();
            mPlotListMgr = PlotListManager.Instance;
            mSettingsMgr = SettingsManager.Instance;
            SettingsManager.stDrawingSettings mDrwSettingsData = mSettingsMgr.GetDrawSettingsData();
            // The view model comes from DataContext, so it must already be a MainWindowViewModel
            // when the window is created.
            MainWindowViewModel mMainWindowVM = (MainWindowViewModel)DataContext;
            this.cnvPreview = new Canvas();
            this.printDoc = new System.Windows.Documents.FixedDocument();
            this.printPage = new System.Windows.Documents.FixedPage();
            this.pageContent = new System.Windows.Documents.PageContent();
            this.iCurrentPage = 1;
            this.iStartFrame = 0;
            this.iDivFrame = 0;
            // X*Y frames fit on a page and it is the divisor here, so it must be nonzero. Example:
            // 10 frames on a 2x2 layout give 10/4 = 2 full pages.
            this.iTotalPage = mPlotListMgr.GetPlotListFrameCount() / (mDrwSettingsData.iFrameCountX * mDrwSettingsData.iFrameCountY);
            int iFpl = mPlotListMgr.GetPlotListFrameCount() % (mDrwSettingsData.iFrameCountX * mDrwSettingsData.iFrameCountY);
            // Both branches do the same thing: a remainder adds one short last page. With 10
            // frames on 2x2 the remainder is 2, so there are 3 pages and iDivFrame is 2. With 3
            // frames there are 0 full pages, giving 1 page of 3.
            if (this.iTotalPage == 0 && iFpl > 0) {
                this.iTotalPage += 1;
                this.iDivFrame = iFpl;
            } else if (iFpl > 0) {
                this.iTotalPage += 1;
                this.iDivFrame = iFpl;
            }
            // Page 1 is short only when it is also the last page. Otherwise it holds a full X*Y
            // frames, even when there are no frames at all.
            if (this.iTotalPage == 1 && this.iDivFrame > 0) {
                this.iPageFrameNum = this.iDivFrame;
            } else {
                this.iPageFrameNum = mDrwSettingsData.iFrameCountX * mDrwSettingsData.iFrameCountY;
            }

            MainWindowViewModel.stPrintParam mParam = new MainWindowViewModel.stPrintParam();
            mParam.cnvPrintCanvas = this.cnvPreview;
            mParam.iStartFramePos = this.iStartFrame;
            mParam.iPrintFrameNum = this.iPageFrameNum;
            // The view model draws frames iStartFramePos through iStartFramePos + iPrintFrameNum -
            // 1 onto cnvPreview.
            mMainWindowVM.PrintCmd.Execute(mParam);
            string sDrawSize = Utility.ConvDrawSizeDetail(mDrwSettingsData.iDrawingSize);
            // The size string from ConvDrawSizeDetail is read as millimetres: characters 0-2 are
            // the height and characters 6-8 are the width.
            int iHeight = int.Parse(sDrawSize.Substring(0, 3));
            int iWidth = int.Parse(sDrawSize.Substring(6, 3));
            // The page is 5% larger than the drawing size, which leaves room for the canvas offset
            // set below.
            this.printPage.Width = Utility.ConvMiliToPix(iWidth) * 1.05;
            this.printPage.Height = Utility.ConvMiliToPix(iHeight) * 1.05;
            Size mSize = new Size(this.printPage.Width, this.printPage.Height);
            // The page is measured and arranged at its fixed size before the canvas is added.
            this.printPage.Measure(mSize);
            this.printPage.Arrange(new Rect(new Point(), mSize));
            this.printPage.UpdateLayout();
            // The canvas is offset by 1/30 of the page height from the top and 1/50 of the width
            // from the left.
            FixedPage.SetTop(cnvPreview, this.printPage.Height / 30);
            FixedPage.SetLeft(cnvPreview, this.printPage.Width / 50);
            this.printPage.Children.Add(cnvPreview);
            ((IAddChild)this.pageContent).AddChild(this.printPage);
            // The document only ever holds this one PageContent. Paging redraws it, so printing
            // outputs only the page on screen.
            this.printDoc.Pages.Add(this.pageContent);
            this.c1DocViewer.Document = this.printDoc;
        }
        #endregion
        #region "DocumentViewerイベント処理"
        private void PrintPreviewWindow_ContentRendered(object sender, EventArgs e) {
            // Walks the viewer's template by position: the root Border's Grid holds the toolbar
            // host at child 0 and another part at child 3, which is hidden. These indices depend
            // on the viewer's template layout.
            System.Windows.Controls.ContentControl ttb1 = (System.Windows.Controls.ContentControl)(((System.Windows.Controls.Border)VisualTreeHelper.GetChild(c1DocViewer, 0)).Child as System.Windows.Controls.Grid).Children[3];
            ttb1.Visibility = Visibility.Hidden;
            System.Windows.Controls.ContentControl ttb = (System.Windows.Controls.ContentControl)(((System.Windows.Controls.Border)VisualTreeHelper.GetChild(c1DocViewer, 0)).Child as System.Windows.Controls.Grid).Children[0];
            this.btnPrint = ((System.Windows.Controls.ToolBar)VisualTreeHelper.GetChild(ttb, 0)).Items[0] as System.Windows.Controls.Button;
            this.btnPrint.Margin = new System.Windows.Thickness(25, 0, 25, 0);
            // Clearing the command stops the viewer's own print action, so only btnPrint_Click
            // runs.
            this.btnPrint.Command = null;
            this.btnPrint.Click += btnPrint_Click;

            this.btnCopy = ((System.Windows.Controls.ToolBar)VisualTreeHelper.GetChild(ttb, 0)).Items[1] as System.Windows.Controls.Button;
            this.btnCopy.Visibility = Visibility.Hidden;
            var mCMenu = ((System.Windows.FrameworkElement)this.c1DocViewer).ContextMenu;
            // Only indices 1 and 0 are removed, and 1 goes first so that removing 0 still hits the
            // original first item. Together this drops the first two context menu entries.
            for (int iIdx = mCMenu.Items.Count; iIdx >= 0; iIdx--) {
                if (iIdx == 1 || iIdx == 0) {
                    mCMenu.Items.RemoveAt(iIdx);
                }
            }
            //ツールバーにボタンを追加
            ((System.Windows.Controls.ToolBar)VisualTreeHelper.GetChild(ttb, 0)).Items.Add(new System.Windows.Controls.Separator());

            System.Windows.Controls.Button btn = new System.Windows.Controls.Button();
            btn.Content = "前ページ";
            btn.Click += this.btnPrevpage_Click;
            ((System.Windows.Controls.ToolBar)VisualTreeHelper.GetChild(ttb, 0)).Items.Add(btn);

            System.Windows.Controls.Button btn2 = new System.Windows.Controls.Button();
            btn2.Content = "次ページ";
            btn2.Click += this.btnNextPage_Click;
            ((System.Windows.Controls.ToolBar)VisualTreeHelper.GetChild(ttb, 0)).Items.Add(btn2);

            ((System.Windows.Controls.ToolBar)VisualTreeHelper.GetChild(ttb, 0)).Items.Add(new System.Windows.Controls.Separator());

            System.Windows.Controls.Button btn3 = new System.Windows.Controls.Button();
            btn3.Content = "閉じる";
            btn3.Click += this.btnClose_Click;
            ((System.Windows.Controls.ToolBar)VisualTreeHelper.GetChild(ttb, 0)).Items.Add(btn3);
        }
        #region "ツールバーメニューの独自処理"
        private void btnClose_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void btnNextPage_Click(object sender, RoutedEventArgs e) {
            // Works only if a later page exists. With 3 pages, the button does nothing on page 3.
            if (this.iTotalPage >= (this.iCurrentPage + 1)) {
                SettingsManager.stDrawingSettings mDrwSettingsData = this.mSettingsMgr.GetDrawSettingsData();
                // pageContent.Child is printPage, so this and the next line both empty the page
                // before the canvas is redrawn and added again.
                this.pageContent.Child.Children.Clear();
                this.printPage.Children.Clear();
                this.cnvPreview.Children.Clear();
                this.iCurrentPage += 1;
                // Moves past the frames of the page just shown. With 10 frames on 2x2, the pages
                // start at 0, 4 and 8.
                this.iStartFrame += this.iPageFrameNum;
                // Only the last page uses the remainder. In the 10-frame example, page 3 draws 2
                // frames.
                if (this.iTotalPage == this.iCurrentPage && this.iDivFrame > 0) {
                    this.iPageFrameNum = this.iDivFrame;
                } else {
                    this.iPageFrameNum = mDrwSettingsData.iFrameCountX * mDrwSettingsData.iFrameCountY;
                }

                MainWindowViewModel mMainWindowVM = (MainWindowViewModel)DataContext;
                MainWindowViewModel.stPrintParam mParam = new MainWindowViewModel.stPrintParam();
                mParam.cnvPrintCanvas = this.cnvPreview;
                mParam.iStartFramePos = this.iStartFrame;
                mParam.iPrintFrameNum = this.iPageFrameNum;
                mMainWindowVM.PrintCmd.Execute(mParam);
                this.printPage.Children.Add(cnvPreview);
                // Assigning the document again makes the viewer show the redrawn page.
                this.c1DocViewer.Document = this.printDoc;
            }
        }
        private void btnPrevpage_Click(object sender, RoutedEventArgs e) {
            // Does nothing on page 1.
            if ((this.iCurrentPage - 1) >= 1) {
                SettingsManager.stDrawingSettings mDrwSettingsData = this.mSettingsMgr.GetDrawSettingsData();

                this.pageContent.Child.Children.Clear();
                this.printPage.Children.Clear();
                this.cnvPreview.Children.Clear();
                this.iCurrentPage -= 1;
                // Steps back a full page. This is correct because only the last page can be short
                // and it is never a previous page. For example, going from page 3 (start 8) lands
                // on start 4 with 4 frames.
                this.iStartFrame -= mDrwSettingsData.iFrameCountX * mDrwSettingsData.iFrameCountY;
                this.iPageFrameNum = mDrwSettingsData.iFrameCountX * mDrwSettingsData.iFrameCountY;

                MainWindowViewModel mMainWindowVM = (MainWindowViewModel)DataContext;
                MainWindowViewModel.stPrintParam mParam = new MainWindowViewModel.stPrintParam();
                mParam.cnvPrintCanvas = this.cnvPreview;
                mParam.iStartFramePos = this.iStartFrame;
                mParam.iPrintFrameNum = this.iPageFrameNum;
                mMainWindowVM.PrintCmd.Execute(mParam);
                this.printPage.Children.Add(cnvPreview);
                this.c1DocViewer.Document = this.printDoc;
            }
        }
        /// <summary>
        /// Prints the single-page document using the drawing size, landscape, borderless,
        /// monochrome and 100x100 resolution.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e) {
            SettingsManager.stDrawingSettings mDrwSettingsData = mSettingsMgr.GetDrawSettingsData();

            PrintDialog mPrintDlg = new PrintDialog();
            // Page range is fixed to the current page, and custom ranges are turned off.
            mPrintDlg.PageRangeSelection = PageRangeSelection.CurrentPage;
            mPrintDlg.UserPageRangeEnabled = false;

            System.Printing.PageMediaSize mPageSize = null;
            // Drawing size codes 0-3 map to ISO A4, A3, A2 and A1. Any other code falls back to
            // A3.
            switch(mDrwSettingsData.iDrawingSize) {
                case 0:
                    mPageSize = new PageMediaSize(PageMediaSizeName.ISOA4);
                    break;
                case 1:
                    mPageSize = new PageMediaSize(PageMediaSizeName.ISOA3);
                    break;
                case 2:
                    mPageSize = new PageMediaSize(PageMediaSizeName.ISOA2);
                    break;
                case 3:
                    mPageSize = new PageMediaSize(PageMediaSizeName.ISOA1);
                    break;
                default:
                    mPageSize = new PageMediaSize(PageMediaSizeName.ISOA3);
                    break;
            }
            mPrintDlg.PrintTicket.PageMediaSize = mPageSize;
            mPrintDlg.PrintTicket.PageOrientation = PageOrientation.Landscape;
            mPrintDlg.PrintTicket.PageBorderless = PageBorderless.Borderless;
            mPrintDlg.PrintTicket.OutputColor = OutputColor.Monochrome;
            mPrintDlg.PrintTicket.PageResolution = new PageResolution(100, 100);
            try {
                // The preview is hidden and the owner shown while the dialog is open, so Owner
                // must be set.
                this.Visibility = Visibility.Hidden;
                this.Owner.Visibility = Visibility.Visible;
                if (mPrintDlg.ShowDialog() == true) {
                    // The whole FixedDocument is sent, which is just the page currently shown. The
                    // window then closes.
                    mPrintDlg.PrintDocument(this.printDoc.DocumentPaginator, "JALRALORⅡ");
                    this.Close();
                }
                else {
                    // On cancel the owner is hidden again and the preview comes back.
                    if (this.Owner.Visibility == Visibility.Visible){
                        this.Owner.Visibility = Visibility.Hidden;
                    }
                    this.Visibility = Visibility.Visible;
                }
            }
            catch(Exception ex) {
                // Any failure while showing the dialog or printing shows an error box and is
                // logged with the assembly location and the exception source and message.
                MessageBox.Show("印刷に失敗しました。\r\nプリンタ設定、印刷設定を確認してください。", "印刷 エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                Utility.ErrorLogger(DateTime.Now, System.Reflection.Assembly.GetExecutingAssembly().Location, ex.Source, ex.Message);
            }
        }
        #endregion
        #endregion
    }
}
