/*
 * View model for the main WPF window. It keeps window geometry, window state, paper-size text and
 * preview scale as properties that raise PropertyChanged, and it exposes menu and button actions
 * as ICommand objects built from nested classes. Each command unpacks its parameter (a Canvas, a
 * file name or one of the parameter structs) and hands the work to the AllPreviewManager,
 * SettingsManager, PlotListManager and TitleManager singletons, then usually redraws the canvas.
 * The scale commands keep PreviewScale on this object and AllPreviewScale on the preview manager
 * in step before each redraw. IsAvailable is set true by the new-file command and false after a
 * successful input-file read.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JALRALOR.Model;

namespace JALRALOR.ViewModel
{
    /// <summary>
    /// Implements INotifyPropertyChanged by hand, so every property setter must call
    /// RaisePropertyChanged with its own exact property name for bindings to refresh.
    /// </summary>
    public class MainWindowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 入力ファイル有効/無効フラグ
        /// </summary>
        private bool bIsAvailable;

        /// <summary>
        /// ウィンドウ 高さ
        /// </summary>
        private int iWindowHight;

        /// <summary>
        ///  ウィンドウ 幅
        /// </summary>
        private int iWindowWidth;

        /// <summary>
        ///  ウィンドウ 上位置
        /// </summary>
        private int iWindowTop;

        /// <summary>
        ///  ウィンドウ 左位置
        /// </summary>
        private int iWindowLeft;

        /// <summary>
        ///  Window表示状態
        /// </summary>
        private System.Windows.WindowState eWindowState;

        /// <summary>
        /// ステータス 倍率
        /// </summary>
        private string strScale;

        /// <summary>
        /// 外部変数
        /// </summary>
        private AllPreviewManager mAllPrevMgr;
        /// <summary>
        /// Manager references cached by the constructor. Only mSettingsMgr is public; the nested
        /// command classes still read the private mAllPrevMgr through their owner, because nested
        /// types may use private members of the enclosing class.
        /// </summary>
        public SettingsManager mSettingsMgr;
        private PlotListManager mPlotListMgr;
        private TitleManager mTitleMgr;

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        //
        // INotifyPropertyChanged members
        //
        /// <summary>
        /// プロパティを通知します。
        /// </summary>
        protected void RaisePropertyChanged(string[] name)
        {
            // Copies the event to a local first, so a subscriber removed by another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // One event is raised per name, in array order; an empty array raises nothing.
                foreach (string s in name)
                {
                    handler(this, new PropertyChangedEventArgs(s));
                }
            }
        }


        /// <summary>
        /// Commandプロパティを定義
        /// </summary>
        public ICommand NewCreateCmd { get; private set; }
        /// <summary>
        /// Each command is assigned once in the constructor and cannot be replaced from outside
        /// because the setter is private.
        /// </summary>
        public ICommand SaveImportFileCmd { get; private set; }
        public ICommand ReadImportFileCmd { get; private set; }
        public ICommand ExportDXFFileCmd { get; private set; }
        public ICommand PrintCmd { get; private set; }
        public ICommand SaveSettingsFileCmd { get; private set; }
        public ICommand ReadSettingsFileCmd { get; private set; }
        public ICommand ZoomCmd { get; private set; }
        public ICommand ReductionCmd { get; private set; }
        public ICommand ScaleChange { get; private set; }
        public ICommand ExitCmd { get; private set; }
        public ICommand ScaleChangeAllPreviewCmd { get; private set; }
        public ICommand ScaleChangePlotCmd { get; private set; }
        public ICommand SelectFrameCmd { get; private set; }
        public ICommand SelectPlotCmd { get; private set; }
        public ICommand MovePlotCmd { get; private set; }
        public ICommand MoveSpecCmd { get; private set; }
        public ICommand AllPreviewDrawCmd { get; private set; }

        /// <summary>
        /// プレビュー倍率
        /// </summary>
        private double dblScale = 1.0;

        /// <summary>
        /// 図面サイズ
        /// </summary>
        private string strPaperSize = "図面サイズ：A4";

        /// <summary>
        /// 実寸値
        /// </summary>
        private string strActualPaperSize = "210 * 297";

        /// <summary>
        /// 拡大可能フラグ
        /// </summary>
        private bool bIsZoomEnable = true;

        /// <summary>
        /// 縮小可能フラグ
        /// </summary>
        private bool bIsReductionEnable = true;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MainWindowViewModel()
        {
            // Commandメソッドをセットする
            NewCreateCmd = new NewCreateCmdImp(this);
            // Commands that read or write view model state (IsAvailable, PreviewScale,
            // mAllPrevMgr) get this; the others work only through the manager singletons and take
            // no owner.
            SaveImportFileCmd = new SaveImportFileCmdImp();
            ReadImportFileCmd = new ReadImportFileCmdImp(this);
            SaveSettingsFileCmd = new SaveSettingsFileCmdImp();
            ReadSettingsFileCmd = new ReadSettingsFileCmdImp();
            ExportDXFFileCmd = new ExportDXFFileCmdImp();
            PrintCmd = new PrintCmdImp(this);
            ZoomCmd = new ZoomCmdImp(this);
            ReductionCmd = new ReductionCmdImp(this);
            ScaleChange = new ScaleChangeCmdImp(this);
            ExitCmd = new ExitCmdImp();
            ScaleChangeAllPreviewCmd = new ScaleChangeAllPreviewCmdImp();
            ScaleChangePlotCmd = new ScaleChangePlotCmdImp();
            AllPreviewDrawCmd = new AllPreviewDrawCmdImp(this);

            // 各マネージャのインスタンスを取得
            mAllPrevMgr = AllPreviewManager.Instance;
            // Instance is read once here. Several commands also read Instance directly inside
            // Execute rather than going through these fields.
            mSettingsMgr = SettingsManager.Instance;
            mPlotListMgr = PlotListManager.Instance;
            mTitleMgr = TitleManager.Instance;

            // The initial value matches what NewCreateCmd sets, so a fresh window and a newly
            // created file start in the same state.
            bIsAvailable = true;
        }

        /// <summary>
        /// 入力ファイル有効/無効フラグ プロパティ
        /// </summary>
        public bool IsAvailable
        {
            get { return bIsAvailable; }
            set
            {
                // The event fires only on a real change; assigning the current value is silent.
                if (bIsAvailable != value)
                {
                    bIsAvailable = value;
                    RaisePropertyChanged(new string[] {"IsAvailable"});
                }
            }
        }

        /// <summary>
        /// ウィンドウ 高さ プロパティ
        /// </summary>
        public int WindowHight
        {
            // The property keeps the spelling WindowHight, and the string passed to
            // RaisePropertyChanged must match it exactly, or bound controls will not refresh.
            get { return iWindowHight; }
            set
            {
                if (iWindowHight != value)
                {
                    iWindowHight = value;
                    RaisePropertyChanged(new string[] {"WindowHight"});
                }
            }
        }

        /// <summary>
        /// ウィンドウ 幅 プロパティ
        /// </summary>
        public int WindowWidth
        {
            get { return iWindowWidth; }
            set
            {
                // The event fires only when the width actually changes.
                if (iWindowWidth != value)
                {
                    iWindowWidth = value;
                    RaisePropertyChanged(new string[] { "WindowWidth" });
                }
            }
        }

        /// <summary>
        /// ウィンドウ 上位置 プロパティ
        /// </summary>
        public int WindowTop
        {
            get { return iWindowTop; }
            set
            {
                // The event fires only when the top position actually changes.
                if (iWindowTop != value)
                {
                    iWindowTop = value;
                    RaisePropertyChanged(new string[] { "WindowTop" });
                }
            }
        }

        /// <summary>
        /// ウィンドウ 左位置 プロパティ
        /// </summary>
        public int WindowLeft
        {
            get { return iWindowLeft; }
            set
            {
                // The event fires only when the left position actually changes.
                if (iWindowLeft != value)
                {
                    iWindowLeft = value;
                    RaisePropertyChanged(new string[] { "WindowLeft" });
                }
            }
        }

        /// <summary>
        /// Window表示状態 プロパティ
        /// </summary>
        public System.Windows.WindowState WinState
        {
            get { return eWindowState; }
            set
            {
                // Compares enum values, so re-applying the same WindowState raises no event.
                if (eWindowState != value)
                {
                    eWindowState = value;
                    RaisePropertyChanged(new string[] { "WinState" });
                }
            }
        }

        /// <summary>
        /// 倍率 プロパティ
        /// </summary>
        public double PreviewScale
        {
            // The status bar binds PreviewScale itself; the setter also publishes StatusBarScale
            // and the zoom and reduction flags.
            get { return dblScale; }
            // Unlike most setters here there is no equality check, so every assignment raises
            // PreviewScale and also rewrites StatusBarScale and both enable flags.
            set
            {
                dblScale = value;
                RaisePropertyChanged(new string[] { "PreviewScale" });
                // The status text is built from the double's default ToString, so a scale of 0.75
                // shows as "倍率：×0.75" and a scale of 2 shows as "倍率：×2".
                StatusBarScale = "倍率：×" + dblScale.ToString();

                if (dblScale == 3.0)
                {
                    IsZoomEnable = false;
                    IsReductionEnable = true;
                    return;
                }
                else if (dblScale == 0.5)
                {
                    IsReductionEnable = false;
                }
                else
                {
                    IsReductionEnable = true;
                }
                // Reached for every scale except 3.0, so moving down from the top stop turns zoom
                // back on.
                IsZoomEnable = true;
            }
        }

        /// <summary>
        /// 図面サイズ プロパティ
        /// </summary>
        public string PaperSize
        {
            get { return strPaperSize; }
            set
            {
                // The event fires only when the paper size text changes.
                if (strPaperSize != value)
                {
                    strPaperSize = value;
                    RaisePropertyChanged(new string[] { "PaperSize" });
                }
            }
        }

        /// <summary>
        /// 実寸値 プロパティ
        /// </summary>
        public string ActPaperSize
        {
            get { return strActualPaperSize; }
            set
            {
                // The event fires only when the actual-size text changes.
                if (strActualPaperSize != value)
                {
                    strActualPaperSize = value;
                    RaisePropertyChanged(new string[] { "ActPaperSize" });
                }
            }
        }

        /// <summary>
        /// Status bar text for the scale. It is written only by the PreviewScale setter in this
        /// class, so it always follows the latest scale.
        /// </summary>
        public string StatusBarScale
        {
            get { return strScale; }
            set
            {
                // There is no equality check, so PropertyChanged fires even when the text is
                // unchanged.
                strScale = value;
                RaisePropertyChanged(new string[] { "StatusBarScale" });
            }
        }

        /// <summary>
        /// Enable flag for zoom, set by the PreviewScale setter. CanExecute on ZoomCmd always
        /// returns true, so the upper limit is exposed only through this property.
        /// </summary>
        public bool IsZoomEnable
        {
            get { return bIsZoomEnable; }
            set
            {
                bIsZoomEnable = value;
                RaisePropertyChanged(new string[] { "IsZoomEnable" });
            }
        }

        /// <summary>
        /// Enable flag for reduction, cleared by the PreviewScale setter at 0.5 and set again at
        /// any other scale.
        /// </summary>
        public bool IsReductionEnable
        {
            get { return bIsReductionEnable; }
            set
            {
                bIsReductionEnable = value;
                RaisePropertyChanged(new string[] { "IsReductionEnable" });
            }
        }
        /// <summary>
        /// ICommandインターフェース実装(新規ファイル作成メニュー用クラス)
        /// </summary>
        class NewCreateCmdImp : ICommand
        {
            /// <summary>
            /// View model whose IsAvailable flag this command sets after resetting.
            /// </summary>
            MainWindowViewModel owner;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="vm"></param>
            public NewCreateCmdImp(MainWindowViewModel vm)
            {
                owner = vm;
            }

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Returns true for any parameter. CanExecuteChanged is never raised in this class.
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // The parameter must be the preview Canvas; a null parameter does nothing, and any
                // other type throws InvalidCastException in the cast below.
                if (pm != null)
                {
                    // The reset order is fixed: draw and frame settings are re-read first, then
                    // plot list and title data are cleared, the canvas is cleared, and IsAvailable
                    // is set to true last.
                    System.Windows.Controls.Canvas canvas = (System.Windows.Controls.Canvas)pm;
                    AllPreviewManager allpreviewmgr = AllPreviewManager.Instance;
                    PlotListManager plotlistmgr = PlotListManager.Instance;
                    TitleManager titlemgr = TitleManager.Instance;
                    SettingsManager settingsmgr = SettingsManager.Instance;

                    // 図面枠設定値初期化
                    settingsmgr.GetDrawSettingsData();
                    // Both settings getters run before the plot list is cleared, so the list is
                    // cleared under freshly loaded settings.
                    settingsmgr.GetFrameSettingsData();

                    // 入力ファイルに関連する情報の初期化
                    plotlistmgr.ClearPlotListData();
                    // Title data is cleared together with the plot list, because both are tied to
                    // the input file.
                    titlemgr.ClearTitleData();

                    // 図面プレビュー初期化
                    allpreviewmgr.ClearAllPreview(ref canvas);

                    // 入力ファイルの有効/無効フラグ
                    owner.IsAvailable = true;
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(入力ファイルセーブメニュー用クラス)
        /// </summary>
        class SaveImportFileCmdImp : ICommand
        {
            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Returns true for any parameter.
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // The parameter is the target file name; with null nothing is saved and no message
                // appears.
                if (pm != null)
                {
                    // 入力ファイルセーブ
                    string strFilename = (string)pm;
                    AllPreviewManager allpreviewmgr = AllPreviewManager.Instance;

                    // ExportInitDataFile reports failure by returning false, and only that case
                    // shows the error box; on success nothing is displayed.
                    bool retval = allpreviewmgr.ExportInitDataFile(strFilename);
                    if (retval == false)
                    {
                        // エラー処理
                        MessageBox.Show("入力ファイルの保存に失敗しました。", "入力ﾃﾞｰﾀﾌｧｲﾙ保存エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(入力ファイルリードメニュー用クラス)
        /// </summary>
        class ReadImportFileCmdImp : ICommand
        {
            /// <summary>
            /// View model whose IsAvailable flag is cleared after a successful read.
            /// </summary>
            MainWindowViewModel owner;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="vm"></param>
            public ReadImportFileCmdImp(MainWindowViewModel vm)
            {
                owner = vm;
            }

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Returns true for any parameter.
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // The parameter is the boxed MainWindow.stImportReadParam carrying both the file
                // name and the canvas to draw on.
                if (pm != null)
                {
                    // 入力ファイルリード
                    MainWindow.stImportReadParam stParam = (MainWindow.stImportReadParam)pm;
                    AllPreviewManager allpreviewmgr = AllPreviewManager.Instance;
                    System.Windows.Controls.Canvas canvas = stParam.cnvCanvas;

                    // On success the whole preview is redrawn with start 0, count 0 and the last
                    // flag false, the same arguments the zoom commands use, and then IsAvailable
                    // becomes false. On failure the canvas and IsAvailable are left untouched and
                    // an error box is shown.
                    bool retval = allpreviewmgr.ImportInitDataFile(stParam.strFilename);
                    if (retval == true)
                    {
                        allpreviewmgr.DrawAllPreview(ref canvas, 0, 0, false);

                        // 入力ファイルの有効/無効フラグ
                        owner.IsAvailable = false;
                    }
                    else
                    {
                        // エラー処理
                        MessageBox.Show("入力ファイルの読込みに失敗しました。", "入力ﾃﾞｰﾀﾌｧｲﾙ読込エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(DXF出力メニュー用クラス)
        /// </summary>
        class ExportDXFFileCmdImp : ICommand
        {
            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Returns true for any parameter.
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // The parameter must be a boxed stDXFCmdParam; a null parameter does nothing.
                if (pm != null)
                {
                    // DXFファイル出力
                    stDXFCmdParam stParam = (stDXFCmdParam)pm;
                    // The canvas is passed by value here, unlike the ref canvas taken by
                    // DrawAllPreview.
                    AllPreviewManager allpreviewmgr = AllPreviewManager.Instance;
                    // A failed write is reported by DrawAllPreviewToDXF itself.
                    allpreviewmgr.DrawAllPreviewToDXF(stParam.cnvCanvas, stParam.strDxfFile);
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(印刷メニュー用クラス)
        /// </summary>
        class PrintCmdImp : ICommand
        {
            /// <summary>
            /// 外部変数
            /// </summary>
            public MainWindowViewModel owner;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="vm"></param>
            public PrintCmdImp(MainWindowViewModel vm)
            {
                // Stored so Execute can reach the owner's cached mAllPrevMgr.
                owner = vm;
            }

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Returns true for any parameter.
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // The parameter must be a boxed stPrintParam; a null parameter does nothing.
                if (pm != null)
                {
                    // 印刷処理
                    stPrintParam stParam = (stPrintParam)pm;
                    // This is the only call in the class that passes a start frame, a frame count
                    // and true as the last argument; every other redraw passes 0, 0 and false. The
                    // ref refers to the field of the unboxed local copy, so a reassigned canvas is
                    // not seen by the caller.
                    owner.mAllPrevMgr.DrawAllPreview(ref stParam.cnvPrintCanvas, stParam.iStartFramePos, stParam.iPrintFrameNum, true);
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(図面枠設定ファイルセーブメニュー用クラス)
        /// </summary>
        class SaveSettingsFileCmdImp : ICommand
        {
            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Returns true for any parameter.
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // The parameter is the target file name; with null nothing is saved.
                if (pm != null)
                {
                    // 図面枠設定ファイルセーブ
                    string strFilename = (string)pm;
                    SettingsManager settingsmgr = SettingsManager.Instance;

                    // Only a false return shows the error box; on success the command stays
                    // silent.
                    bool retval = settingsmgr.ExportSettingsDataFile(strFilename);
                    if (retval == false)
                    {
                        // エラー処理
                        MessageBox.Show("図面枠設定ファイルの保存に失敗しました。", "図面枠設定ﾌｧｲﾙ保存エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(図面枠設定ファイルリードメニュー用クラス)
        /// </summary>
        class ReadSettingsFileCmdImp : ICommand
        {
            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Returns true for any parameter.
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // 図面枠設定ファイルリード
                MainWindow.stImportReadParam stParam = (MainWindow.stImportReadParam)pm;
                // There is no null check here; the parameter is unboxed directly, so the caller
                // must always pass an stImportReadParam.
                SettingsManager settingsmgr = SettingsManager.Instance;
                AllPreviewManager allpreviewmgr = AllPreviewManager.Instance;
                // On success the plot list is rebuilt or renumbered, ClearCordinateData runs, and
                // only then is the canvas redrawn from frame 0. On failure none of these steps run
                // and only the error box is shown.
                bool retval = settingsmgr.ImportSettingsDataFile(stParam.strFilename);
                if (retval == true)
                {
                    // プロット一覧が未登録なら、読み込んだ枠数・行数で作り直す（設定画面の OK と同じ）
                    if (!PlotListManager.Instance.EditPlotList)
                    {
                        // With no plot list registered yet, clearing it leaves it to be rebuilt
                        // with the frame and row counts just loaded.
                        PlotListManager.Instance.ClearPlotListData();
                    }
                    else
                    {
                        // 登録済みなら、各行の枠位置を読み込んだ列数で振り直す
                        PlotListManager.Instance.RenumberRowData();
                    }

                    // Called after the plot list step and before the redraw below.
                    allpreviewmgr.ClearCordinateData();

                    // Copied into a local because DrawAllPreview takes its canvas by ref.
                    System.Windows.Controls.Canvas canvas = stParam.cnvCanvas;
                    allpreviewmgr.DrawAllPreview(ref canvas, 0, 0, false);
                }
                else
                {
                    // エラー処理
                   MessageBox.Show("図面枠設定ファイルの読込みに失敗しました。", "図面枠設定ﾌｧｲﾙ読込エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(ズームボタン用クラス)
        /// </summary>
        class ZoomCmdImp : ICommand
        {
            /// <summary>
            /// 外部変数
            /// </summary>
            MainWindowViewModel owner;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="vm"></param>
            public ZoomCmdImp(MainWindowViewModel vm)
            {
                // Stored so Execute can read and write PreviewScale and reach mAllPrevMgr.
                owner = vm;
            }

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Always true; the upper limit is exposed through IsZoomEnable instead of
                // CanExecute.
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // プレビュウを拡大する
                if (pm != null)
                {
                    // The parameter must be the preview Canvas; a null parameter does nothing.
                    Canvas canvas = (Canvas)pm;
                    // Steps are 1.0 from 1.0 upward and 0.25 below 1.0. Traced: 0.5 to 0.75 to 1.0
                    // to 2.0 to 3.0. At 3.0 neither branch runs, so a further zoom neither redraws
                    // nor changes the scale.
                    if(owner.PreviewScale >= 1.0 && owner.PreviewScale < 3.0)
                    {
                        // PreviewScale is set first, which also updates the status text and enable
                        // flags. The same value is then copied into the manager's AllPreviewScale
                        // before the redraw call.
                        owner.PreviewScale = owner.PreviewScale + 1.0;
                        owner.mAllPrevMgr.AllPreviewScale = owner.PreviewScale;
                        owner.mAllPrevMgr.DrawAllPreview(ref canvas, 0, 0, false);
                    }
                    else if(owner.PreviewScale < 1.0)
                    {
                        // Quarter steps from 0.5 or 0.75 land exactly on 1.0, after which the
                        // first branch takes over.
                        owner.PreviewScale = owner.PreviewScale + 0.25;
                        owner.mAllPrevMgr.AllPreviewScale = owner.PreviewScale;
                        owner.mAllPrevMgr.DrawAllPreview(ref canvas, 0, 0, false);
                    }
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(縮小ボタン用クラス)
        /// </summary>
        class ReductionCmdImp : ICommand
        {
            /// <summary>
            /// Stored so Execute can read and write PreviewScale and reach mAllPrevMgr.
            /// </summary>
            MainWindowViewModel owner;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ReductionCmdImp(MainWindowViewModel vm)
            {
                owner = vm;
            }

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Always true; the lower limit is exposed through IsReductionEnable instead of
                // CanExecute.
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // プレビュウを縮小する
                if (pm != null)
                {
                    // The parameter must be the preview Canvas; a null parameter does nothing.
                    Canvas canvas = (Canvas)pm;
                    // This mirrors ZoomCmd. Traced: 3.0 to 2.0 to 1.0, then 1.0 falls to the
                    // second branch and goes to 0.75 and then 0.5. At 0.5 neither branch runs and
                    // nothing is redrawn.
                    if (owner.PreviewScale > 1.0 && owner.PreviewScale <= 3.0)
                    {
                        owner.PreviewScale = owner.PreviewScale - 1.0;
                        owner.mAllPrevMgr.AllPreviewScale = owner.PreviewScale;
                        owner.mAllPrevMgr.DrawAllPreview(ref canvas, 0, 0, false);
                    }
                    else if(owner.PreviewScale <= 1.0 && owner.PreviewScale > 0.5)
                    {
                        // The lower bound 0.5 is exclusive, so the smallest result is 0.75 - 0.25
                        // = 0.5.
                        owner.PreviewScale = owner.PreviewScale - 0.25;
                        owner.mAllPrevMgr.AllPreviewScale = owner.PreviewScale;
                        owner.mAllPrevMgr.DrawAllPreview(ref canvas, 0, 0, false);
                    }
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(倍率変更用クラス)
        /// </summary>
        class ScaleChangeCmdImp : ICommand
        {
            /// <summary>
            /// 外部変数
            /// </summary>
            MainWindowViewModel owner;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ScaleChangeCmdImp(MainWindowViewModel vm)
            {
                // Stored so Execute can set PreviewScale and reach mAllPrevMgr.
                owner = vm;
            }

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Returns true for any parameter.
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // プレビュウの倍率を変更する
                if (pm != null)
                {
                    // Any dbScale is accepted without a range check. For example, 0.75 sets the
                    // status text to "倍率：×0.75" and leaves both enable flags true; the next zoom
                    // or reduction then steps from that value.
                    stScaleChange stParam = (stScaleChange)pm;
                    owner.PreviewScale = stParam.dbScale;
                    owner.mAllPrevMgr.AllPreviewScale = owner.PreviewScale;
                    // The canvas field of the unboxed local copy is passed by ref, so a reassigned
                    // canvas is not seen by the caller's struct.
                    owner.mAllPrevMgr.DrawAllPreview(ref stParam.cnvCanvas, 0, 0, false);
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(終了メニュー用クラス)
        /// </summary>
        class ExitCmdImp : ICommand
        {
            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Returns true for any parameter.
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // 終了処理
                MessageBox.Show("JALRALOR終了ボタンが押されました。");
            }
        }

        class ScaleChangeAllPreviewCmdImp : ICommand
        {
            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
            }
        }

        class ScaleChangePlotCmdImp : ICommand
        {
            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
            }
        }

        class SelectFrameCmdImp : ICommand
        {
            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
            }
        }

        class SelectPlotCmdImp : ICommand
        {
            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
            }
        }

        class MovePlotCmdImp : ICommand
        {
            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
            }
        }

        class MoveSpecCmdImp : ICommand
        {
            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(全体表示再描画(PreviewContentControl用))
        /// </summary>
        class AllPreviewDrawCmdImp : ICommand
        {
            /// <summary>
            /// 外部変数
            /// </summary>
            MainWindowViewModel owner;

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Returns true for any parameter.
                return true;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="vm"></param>
            public AllPreviewDrawCmdImp(MainWindowViewModel vm)
            {
                // Stored so Execute can reach the owner's cached mAllPrevMgr.
                owner = vm;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // The parameter must be the preview Canvas; a null parameter does nothing.
                if (pm != null)
                {
                    System.Windows.Controls.Canvas canvas = (System.Windows.Controls.Canvas)pm;

                    // Redraws at whatever AllPreviewScale the manager already holds; PreviewScale
                    // and the status text are not touched.
                    owner.mAllPrevMgr.DrawAllPreview(ref canvas, 0, 0, false);
                }
            }
        }

        /// <summary>
        /// 構造体(DXF出力)
        /// </summary>
        public struct stDXFCmdParam
        {
            /// <summary>
            /// Canvas handed to DrawAllPreviewToDXF together with the output path below.
            /// </summary>
            public System.Windows.Controls.Canvas cnvCanvas;
            public string strDxfFile;
        }

        /// <summary>
        /// 構造体(印刷)
        /// </summary>
        public struct stPrintParam
        {
            /// <summary>
            /// Canvas passed by ref to DrawAllPreview with the print flag set to true.
            /// </summary>
            public System.Windows.Controls.Canvas cnvPrintCanvas;
            /// <summary>
            /// Becomes the second argument of DrawAllPreview; screen redraws pass 0 there.
            /// </summary>
            public int iStartFramePos;
            /// <summary>
            /// Becomes the third argument of DrawAllPreview; screen redraws pass 0 there.
            /// </summary>
            public int iPrintFrameNum;
        }

        /// <summary>
        /// 構造体(倍率変更)
        /// </summary>
        public struct stScaleChange
        {
            /// <summary>
            /// New scale assigned straight to PreviewScale, with no range check and no rounding.
            /// </summary>
            public double dbScale;
            /// <summary>
            /// Passed by ref to DrawAllPreview after the scale is applied.
            /// </summary>
            public Canvas cnvCanvas;
        }
    }
}
