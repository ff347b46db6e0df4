/*
 * Runs a settings window that edits drawing, frame and path settings and draws a scaled preview of
 * the sheet. LoadSettings reads three records from SettingsManager into stDraw, stFrame and stPath
 * and notifies every property. It runs at construction, on the load command and on cancel. Each
 * Change…Cmd command writes its parameter into one field and notifies only the properties that
 * read that field. OkExecute rejects the edit when both row counts are zero. Otherwise it hands
 * all three records back to SettingsManager, and it clears the plot list and preview coordinates
 * when the plot list is empty. DrawPreviewCmd draws from the same fields onto a Canvas.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using JALRALOR.Model;
using JALRALOR.StaticClass;

namespace JALRALOR.ViewModel
{
    /// <summary>
    /// 設定ウインドーのビューモデル。
    /// 図面・枠線・パスの設定値を作業用コピーで編集し、OKで受け付けたときだけ SettingsManager へ戻す。
    /// キャンセル・ウインドーを閉じたときは作業用コピーを捨てる。
    /// </summary>
    public class SettingsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 作業用コピー（図面設定・枠線設定・パス設定）
        /// </summary>
        private SettingsManager.stDrawingSettings stDraw;
        /// <summary>
        /// Frame record with the upper and lower table settings: row counts, row heights, column
        /// widths and text heights, plus the unit text height. OkExecute validates its two row
        /// counts before anything is saved.
        /// </summary>
        private SettingsManager.stFrameSettings stFrame;
        /// <summary>
        /// Path record holding the first and second path strings, read by FirstPath and SecondPath
        /// and written by the two path commands.
        /// </summary>
        private SettingsManager.stPathSettings stPath;

        /// <summary>
        /// 図面範囲・枠数（姿図版数）変更可能フラグ（プロット一覧に登録があれば変更不可）
        /// </summary>
        private bool bIsDrawingSizeEnable = true;

        /// <summary>
        /// 選択中のタブ（0:図面設定 1:パス設定）
        /// </summary>
        private int iTabIndex;

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティを通知します。
        /// </summary>
        protected void RaisePropertyChanged(string[] name)
        {
            // The handler is read into a local once, so a subscriber removed between the null test
            // and the loop cannot make the call fail. With no subscribers nothing is raised.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // One event is raised per name, in array order. An empty string is the binding
                // convention for "every property changed", which LoadSettings uses to refresh the
                // whole window with one event.
                foreach (string s in name)
                {
                    handler(this, new PropertyChangedEventArgs(s));
                }
            }
        }

        /// <summary>
        /// Commandプロパティを定義
        /// </summary>
        public ICommand OnLoadCommand { get; private set; }
        public ICommand ChangeTabCmd { get; private set; }
        /// <summary>
        /// Typed as OKCommandImp rather than ICommand so that a caller can reach OkExecute and
        /// learn whether the settings were accepted, which plain ICommand.Execute cannot report.
        /// </summary>
        public OKCommandImp OKCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand Change1stPathCmd { get; private set; }
        public ICommand Change2ndPathCmd { get; private set; }
        public ICommand ChangeDrawingSizeCmd { get; private set; }
        public ICommand ChangeFrameCountXCmd { get; private set; }
        public ICommand ChangeFrameCountYCmd { get; private set; }
        public ICommand ChangeFrameSizeXCmd { get; private set; }
        public ICommand ChangeFrameSizeYCmd { get; private set; }
        public ICommand ChangeStartPosXCmd { get; private set; }
        public ICommand ChangeStartPosYCmd { get; private set; }
        public ICommand ChangeFrameOutputCmd { get; private set; }
        public ICommand ChangeULargeSymbolDispCmd { get; private set; }
        public ICommand ChangeULargeSymbolColWidthCmd { get; private set; }
        public ICommand ChangeULargeSymbolHeightCmd { get; private set; }
        public ICommand ChangeURowCountCmd { get; private set; }
        public ICommand ChangeURowHightCmd { get; private set; }
        public ICommand ChangeUSymbolColWidthCmd { get; private set; }
        public ICommand ChangeUProductNameColWidthCmd { get; private set; }
        public ICommand ChangeUSymbolHeightCmd { get; private set; }
        public ICommand ChangeUProductNameHeightCmd { get; private set; }
        public ICommand ChangeLLargeSymbolDispCmd { get; private set; }
        public ICommand ChangeLLargeSymbolColWidthCmd { get; private set; }
        public ICommand ChangeLLargeSymbolHeightCmd { get; private set; }
        public ICommand ChangeLRowCountCmd { get; private set; }
        public ICommand ChangeLRowHightCmd { get; private set; }
        public ICommand ChangeLSymbolColWidthCmd { get; private set; }
        public ICommand ChangeLProductNameColWidthCmd { get; private set; }
        public ICommand ChangeLSymbolHeightCmd { get; private set; }
        public ICommand ChangeLProductNameHeightCmd { get; private set; }
        public ICommand ChangeUnitNameHeightCmd { get; private set; }
        public ICommand DrawPreviewCmd { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SettingsViewModel()
        {
            // Commandメソッドをセットする
            OnLoadCommand = new OnLoadCommandImp(this);
            // Every command receives this view model as its owner. Through that owner it reaches
            // the private fields, RaisePropertyChanged and LoadSettings, which nested classes are
            // allowed to access.
            ChangeTabCmd = new ChangeTabCmdImp(this);
            OKCommand = new OKCommandImp(this);
            CancelCommand = new CancelCommandImp(this);
            Change1stPathCmd = new Change1stPathCmdImp(this);
            Change2ndPathCmd = new Change2ndPathCmdImp(this);
            ChangeDrawingSizeCmd = new ChangeDrawingSizeCmdImp(this);
            ChangeFrameCountXCmd = new ChangeFrameCountXCmdImp(this);
            ChangeFrameCountYCmd = new ChangeFrameCountYCmdImp(this);
            ChangeFrameSizeXCmd = new ChangeFrameSizeXCmdImp(this);
            ChangeFrameSizeYCmd = new ChangeFrameSizeYCmdImp(this);
            ChangeStartPosXCmd = new ChangeStartPosXCmdImp(this);
            ChangeStartPosYCmd = new ChangeStartPosYCmdImp(this);
            ChangeFrameOutputCmd = new ChangeFrameOutputCmdImp(this);
            ChangeULargeSymbolDispCmd = new ChangeULargeSymbolDispCmdImp(this);
            ChangeULargeSymbolColWidthCmd = new ChangeULargeSymbolColWidthCmdImp(this);
            ChangeULargeSymbolHeightCmd = new ChangeULargeSymbolHeightCmdImp(this);
            ChangeURowCountCmd = new ChangeURowCountCmdImp(this);
            ChangeURowHightCmd = new ChangeURowHightCmdImp(this);
            ChangeUSymbolColWidthCmd = new ChangeUSymbolColWidthCmdImp(this);
            ChangeUProductNameColWidthCmd = new ChangeUProductNameColWidthCmdImp(this);
            ChangeUSymbolHeightCmd = new ChangeUSymbolHeightCmdImp(this);
            ChangeUProductNameHeightCmd = new ChangeUProductNameHeightCmdImp(this);
            ChangeLLargeSymbolDispCmd = new ChangeLLargeSymbolDispCmdImp(this);
            ChangeLLargeSymbolColWidthCmd = new ChangeLLargeSymbolColWidthCmdImp(this);
            ChangeLLargeSymbolHeightCmd = new ChangeLLargeSymbolHeightCmdImp(this);
            ChangeLRowCountCmd = new ChangeLRowCountCmdImp(this);
            ChangeLRowHightCmd = new ChangeLRowHightCmdImp(this);
            ChangeLSymbolColWidthCmd = new ChangeLSymbolColWidthCmdImp(this);
            ChangeLProductNameColWidthCmd = new ChangeLProductNameColWidthCmdImp(this);
            ChangeLSymbolHeightCmd = new ChangeLSymbolHeightCmdImp(this);
            ChangeLProductNameHeightCmd = new ChangeLProductNameHeightCmdImp(this);
            ChangeUnitNameHeightCmd = new ChangeUnitNameHeightCmdImp(this);
            DrawPreviewCmd = new DrawPreviewCmdImp(this);

            // 現在の設定値を作業用コピーへ読込む（ウインドー生成時のバインドとタブ切替えに間に合わせる）
            LoadSettings();
        }

        /// <summary>
        /// 現在の設定値を SettingsManager から作業用コピーへ読込み、全プロパティを通知する
        /// </summary>
        private void LoadSettings()
        {
            // The three Get calls replace all three fields together, so any edit made since the
            // last load is discarded at this point.
            SettingsManager settingsmgr = SettingsManager.Instance;
            stDraw = settingsmgr.GetDrawSettingsData();
            stFrame = settingsmgr.GetFrameSettingsData();
            stPath = settingsmgr.GetPathSettingsData();

            // プロット一覧に１件でも登録があったら図面サイズ、姿図版数を変更不可（行の枠位置は列数で決まるため）
            bIsDrawingSizeEnable = !PlotListManager.Instance.EditPlotList;

            // 空の名前は全プロパティの変更を表す
            RaisePropertyChanged(new string[] { string.Empty });
        }

        #region 表示用プロパティ（作業用コピーの値）

        /// <summary>
        /// Has no notification of its own. Bound controls refresh it only through the empty-name
        /// notification raised by LoadSettings.
        /// </summary>
        public bool IsDrawingSizeEnable { get { return bIsDrawingSizeEnable; } }
        /// <summary>
        /// The four size flags read one integer: 0 gives A4, 1 A3, 2 A2 and 3 A1. At most one flag
        /// is true, and a value outside 0–3 leaves all four false.
        /// </summary>
        public bool IsA4 { get { return stDraw.iDrawingSize == 0; } }
        public bool IsA3 { get { return stDraw.iDrawingSize == 1; } }
        public bool IsA2 { get { return stDraw.iDrawingSize == 2; } }
        public bool IsA1 { get { return stDraw.iDrawingSize == 3; } }
        public bool IsDisplayFrame { get { return stDraw.bIsDispalyFrame; } }
        public int FrameCountX { get { return stDraw.iFrameCountX; } }
        public int FrameCountY { get { return stDraw.iFrameCountY; } }
        public double FrameSizeX { get { return stDraw.dbFrameSizeX; } }
        public double FrameSizeY { get { return stDraw.dbFrameSizeY; } }
        public double StartPosX { get { return stDraw.dbStartPosX; } }
        public double StartPosY { get { return stDraw.dbStartPosY; } }

        /// <summary>
        /// Upper-table values. Each is set by the matching ChangeU… command, and the flag,
        /// large-symbol width, row count, row height and symbol width feed the upper DrawRows call
        /// of the preview.
        /// </summary>
        public bool IsUpperLargeSymbol { get { return stFrame.bIsAvailableUpperLargeSymbolColumn; } }
        public double UpperLargeSymbolColWidth { get { return stFrame.dblUpperLargeSymbolColWidth; } }
        public double UpperLargeSymbolHeight { get { return stFrame.dblUpperLargeSymbolStringHeight; } }
        public int UpperRowCount { get { return stFrame.iUpperRowCount; } }
        public double UpperRowHeight { get { return stFrame.dblUpperRowHeight; } }
        public double UpperSymbolColWidth { get { return stFrame.dblUpperRowSymbolColWidth; } }
        public double UpperProductColWidth { get { return stFrame.dblUpperRowProductColWidth; } }
        public double UpperSymbolHeight { get { return stFrame.dblUpperRowSymbolStringHeight; } }
        public double UpperProductHeight { get { return stFrame.dblUpperRowProductStringHeight; } }

        /// <summary>
        /// Lower-table values, mirroring the upper group. They feed the lower DrawRows call, which
        /// stacks rows upward from the frame's bottom edge.
        /// </summary>
        public bool IsLowerLargeSymbol { get { return stFrame.bIsAvailableLowerLargeSymbolColumn; } }
        public double LowerLargeSymbolColWidth { get { return stFrame.dblLowerLargeSymbolColWidth; } }
        public double LowerLargeSymbolHeight { get { return stFrame.dblLowerLargeSymbolStringHeight; } }
        public int LowerRowCount { get { return stFrame.iLowerRowCount; } }
        public double LowerRowHeight { get { return stFrame.dblLowerRowHeight; } }
        public double LowerSymbolColWidth { get { return stFrame.dblLowerRowSymbolColWidth; } }
        public double LowerProductColWidth { get { return stFrame.dblLowerRowProductColWidth; } }
        public double LowerSymbolHeight { get { return stFrame.dblLowerRowSymbolStringHeight; } }
        public double LowerProductHeight { get { return stFrame.dblLowerRowProductStringHeight; } }
        /// <summary>
        /// The unit text height is only edited and saved here. The preview draws no text, so
        /// changing it has no visible effect on the canvas.
        /// </summary>
        public double UnitNameHeight { get { return stFrame.dblUnitStringHight; } }

        /// <summary>
        /// 姿図データ第１パス（最後に受け付けた値）
        /// </summary>
        public string FirstPath { get { return stPath.str1stPath; } }

        /// <summary>
        /// 姿図データ第２パス（最後に受け付けた値）
        /// </summary>
        public string SecondPath { get { return stPath.str2ndPath; } }

        #endregion

        /// <summary>
        /// ICommandインターフェース実装の共通部分（実行可能フラグ・イベント・所有ビューモデル）
        /// </summary>
        abstract class SettingsCmdImp : ICommand
        {
            /// <summary>
            /// 外部変数
            /// </summary>
            protected SettingsViewModel owner;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            protected SettingsCmdImp(SettingsViewModel vm)
            {
                // This owner link is the only way a derived command reaches the view model's
                // state. Every command in this class is built with it in the constructor.
                owner = vm;
            }

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Every derived command reports itself as always executable. Value checks are made
                // in OkExecute, not here.
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public abstract void Execute(object pm);
        }

        /// <summary>
        /// ICommandインターフェース実装(ロード時処理用クラス)
        /// </summary>
        class OnLoadCommandImp : SettingsCmdImp
        {
            public OnLoadCommandImp(SettingsViewModel vm) : base(vm) { }

            /// <summary>
            /// Reloading on load picks up SettingsManager and plot list state as it is when the
            /// window appears, including the lock flag derived from EditPlotList.
            /// </summary>
            public override void Execute(object pm)
            {
                // 現在の設定値を読込み直して画面へ表示する
                owner.LoadSettings();
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(タブ切替え時の前処理用クラス)
        /// </summary>
        class ChangeTabCmdImp : SettingsCmdImp
        {
            public ChangeTabCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                // A null parameter is ignored and keeps the previous tab index.
                if (pm != null)
                {
                    // The parameter must be a boxed int. Any other boxed type throws
                    // InvalidCastException from the unboxing cast.
                    owner.iTabIndex = (int)pm;

                    // パス設定タブでは、最後に受け付けたパスをテキストボックスへ表示し直す
                    if (owner.iTabIndex == 1)
                    {
                        // Only the path tab, index 1, triggers a refresh, which pushes the stored
                        // path strings back into the text boxes. Switching to tab 0 raises
                        // nothing.
                        owner.RaisePropertyChanged(new string[] { "FirstPath", "SecondPath" });
                    }
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(OKボタン用クラス)
        /// OkExecute で受付可否を返す。
        /// </summary>
        public class OKCommandImp : ICommand
        {
            /// <summary>
            /// 外部変数
            /// </summary>
            SettingsViewModel owner;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public OKCommandImp(SettingsViewModel vm)
            {
                // Holds the view model whose fields are validated and written back by OkExecute.
                owner = vm;
            }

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
                // The result is dropped on this path, so binding the button to this command saves
                // or shows the error but cannot tell whether to close. Callers that need that call
                // OkExecute directly.
                bool b;
                OkExecute(out b);
            }

            /// <summary>
            /// 設定の確定処理。受け付けたら true を返し、作業用コピーを SettingsManager へ設定する。
            /// </summary>
            /// <param name="bAccepted">受付結果（false のときウインドーは開いたまま）</param>
            public void OkExecute(out bool bAccepted)
            {
                // 上側行数・下側行数が共に０の設定は受け付けない（設定ウインドーの入力時チェックと同じ条件）
                if (owner.stFrame.iUpperRowCount == 0 && owner.stFrame.iLowerRowCount == 0)
                {
                    // Example: upper 0 and lower 0 shows this error and saves nothing. Upper 0 and
                    // lower 3 passes. The fields keep the edited values, so the user can correct
                    // one count and press OK again.
                    MessageBox.Show("上側行数、下側行数を共に、０に設定することはできません。",
                                    "行数入力エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                    bAccepted = false;
                    return;
                }

                // 図面設定・枠線設定・DXFデータパスの再設定
                SettingsManager settingsmgr = SettingsManager.Instance;
                // All three records are written even if only one changed. Nothing here compares
                // them with the stored values or checks the other fields' ranges.
                settingsmgr.SetDrawSettingsData(owner.stDraw);
                settingsmgr.SetFrameSettingsData(owner.stFrame);
                settingsmgr.SetPathSettingsData(owner.stPath);

                // プロット一覧が未登録なら、新しい枠数・行数で作り直す
                if (!PlotListManager.Instance.EditPlotList)
                {
                    // The plot list and preview coordinates are discarded only when no plot list
                    // entry is registered, so they are built again for the new frame and row
                    // counts. With entries present both are kept, which matches
                    // IsDrawingSizeEnable locking size and frame count in that case.
                    PlotListManager.Instance.ClearPlotListData();
                    AllPreviewManager.Instance.ClearCordinateData();
                }
                // Reached only after all writes, so true means SettingsManager has received the
                // edited values.
                bAccepted = true;
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(キャンセルボタン用クラス)
        /// </summary>
        class CancelCommandImp : SettingsCmdImp
        {
            public CancelCommandImp(SettingsViewModel vm) : base(vm) { }

            /// <summary>
            /// Reloading overwrites every edited field and raises the full notification, so all
            /// bound controls return to the stored values at once.
            /// </summary>
            public override void Execute(object pm)
            {
                // 設定の戻し処理：編集内容を捨て、SettingsManager の値へ戻す
                owner.LoadSettings();
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(第１パス変更用クラス)
        /// </summary>
        class Change1stPathCmdImp : SettingsCmdImp
        {
            public Change1stPathCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // The parameter must be a string, or the cast throws. A null parameter changes
                    // nothing and raises nothing, so the text box keeps whatever it shows.
                    owner.stPath.str1stPath = (string)pm;
                    // 同じ値でも通知する（入力エラー時に最後のパスをテキストボックスへ戻すため）
                    owner.RaisePropertyChanged(new string[] { "FirstPath" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(第２パス変更用クラス)
        /// </summary>
        class Change2ndPathCmdImp : SettingsCmdImp
        {
            public Change2ndPathCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Same rule as the first path: a string parameter is stored and notified every
                    // time, and a null one is ignored.
                    owner.stPath.str2ndPath = (string)pm;
                    // 同じ値でも通知する（入力エラー時に最後のパスをテキストボックスへ戻すため）
                    owner.RaisePropertyChanged(new string[] { "SecondPath" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(図面範囲変更用クラス 0:A4 1:A3 2:A2 3:A1)
        /// </summary>
        class ChangeDrawingSizeCmdImp : SettingsCmdImp
        {
            public ChangeDrawingSizeCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // No range check is made. A value outside 0–3 is stored as is, and in the
                    // notification it leaves all four IsA flags false.
                    owner.stDraw.iDrawingSize = (int)pm;
                    owner.RaisePropertyChanged(new string[] { "IsA4", "IsA3", "IsA2", "IsA1" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(枠線列数変更用クラス)
        /// </summary>
        class ChangeFrameCountXCmdImp : SettingsCmdImp
        {
            public ChangeFrameCountXCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Stored without a range check. The preview multiplies by this count, so zero
                    // draws no frame columns and a title band of zero width.
                    owner.stDraw.iFrameCountX = (int)pm;
                    owner.RaisePropertyChanged(new string[] { "FrameCountX" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(枠線行数変更用クラス)
        /// </summary>
        class ChangeFrameCountYCmdImp : SettingsCmdImp
        {
            public ChangeFrameCountYCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // With zero frame rows the preview's nested loop does not run, and only the
                    // paper and the title band are drawn.
                    owner.stDraw.iFrameCountY = (int)pm;
                    owner.RaisePropertyChanged(new string[] { "FrameCountY" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(枠線の幅変更用クラス)
        /// </summary>
        class ChangeFrameSizeXCmdImp : SettingsCmdImp
        {
            public ChangeFrameSizeXCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // The parameter must be a boxed double. A boxed int throws on the unboxing
                    // cast, so the view has to pass doubles to every size and position command.
                    owner.stDraw.dbFrameSizeX = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "FrameSizeX" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(枠線の高さ変更用クラス)
        /// </summary>
        class ChangeFrameSizeYCmdImp : SettingsCmdImp
        {
            public ChangeFrameSizeYCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Frame height also sets how far each row of frames sits above the title band
                    // in the preview, because rows are stacked by this height.
                    owner.stDraw.dbFrameSizeY = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "FrameSizeY" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(始点X座標変更用クラス)
        /// </summary>
        class ChangeStartPosXCmdImp : SettingsCmdImp
        {
            public ChangeStartPosXCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Measured in mm from the paper's left edge in the preview. Frames and the
                    // title band all start at this x.
                    owner.stDraw.dbStartPosX = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "StartPosX" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(始点Y座標変更用クラス)
        /// </summary>
        class ChangeStartPosYCmdImp : SettingsCmdImp
        {
            public ChangeStartPosYCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Measured up from the paper's bottom edge. A larger value lifts the title
                    // band and every frame above it by the same amount.
                    owner.stDraw.dbStartPosY = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "StartPosY" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(外枠線の表示有無変更用クラス)
        /// </summary>
        class ChangeFrameOutputCmdImp : SettingsCmdImp
        {
            public ChangeFrameOutputCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // In the preview this switches frames between solid black and dashed light
                    // gray. It does not hide them, so positions stay visible either way.
                    owner.stDraw.bIsDispalyFrame = (bool)pm;
                    owner.RaisePropertyChanged(new string[] { "IsDisplayFrame" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(上側 縦形縮尺表示の有無変更用クラス)
        /// </summary>
        class ChangeULargeSymbolDispCmdImp : SettingsCmdImp
        {
            public ChangeULargeSymbolDispCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // When true, the preview starts every upper row line except the last at the
                    // large-symbol width and adds a vertical line at that width.
                    owner.stFrame.bIsAvailableUpperLargeSymbolColumn = (bool)pm;
                    owner.RaisePropertyChanged(new string[] { "IsUpperLargeSymbol" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(上側 縦形縮尺表示幅変更用クラス)
        /// </summary>
        class ChangeULargeSymbolColWidthCmdImp : SettingsCmdImp
        {
            public ChangeULargeSymbolColWidthCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Also moves the upper symbol column line to the right, because DrawRows adds
                    // this width to the symbol width when the column is on.
                    owner.stFrame.dblUpperLargeSymbolColWidth = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "UpperLargeSymbolColWidth" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(上側 縦形縮尺文字高さ変更用クラス)
        /// </summary>
        class ChangeULargeSymbolHeightCmdImp : SettingsCmdImp
        {
            public ChangeULargeSymbolHeightCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Text heights are stored and saved only. The preview draws no text.
                    owner.stFrame.dblUpperLargeSymbolStringHeight = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "UpperLargeSymbolHeight" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(上側 行数変更用クラス)
        /// </summary>
        class ChangeURowCountCmdImp : SettingsCmdImp
        {
            public ChangeURowCountCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Zero is accepted here. Only OkExecute rejects it, and only when the lower
                    // count is zero as well.
                    owner.stFrame.iUpperRowCount = (int)pm;
                    owner.RaisePropertyChanged(new string[] { "UpperRowCount" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(上側 行の高さ変更用クラス)
        /// </summary>
        class ChangeURowHightCmdImp : SettingsCmdImp
        {
            public ChangeURowHightCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Row height times row count gives the depth of the upper table, measured down
                    // from the frame's top edge in the preview.
                    owner.stFrame.dblUpperRowHeight = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "UpperRowHeight" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(上側 記号欄の幅変更用クラス)
        /// </summary>
        class ChangeUSymbolColWidthCmdImp : SettingsCmdImp
        {
            public ChangeUSymbolColWidthCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Measured from the frame's left edge, or from the large-symbol column's right
                    // edge when that column is on.
                    owner.stFrame.dblUpperRowSymbolColWidth = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "UpperSymbolColWidth" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(上側 製品名欄の幅変更用クラス)
        /// </summary>
        class ChangeUProductNameColWidthCmdImp : SettingsCmdImp
        {
            public ChangeUProductNameColWidthCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Saved with the frame record only. The preview draws no product column line,
                    // so this width does not change the canvas.
                    owner.stFrame.dblUpperRowProductColWidth = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "UpperProductColWidth" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(上側 記号欄 文字高さ変更用クラス)
        /// </summary>
        class ChangeUSymbolHeightCmdImp : SettingsCmdImp
        {
            public ChangeUSymbolHeightCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Stored and saved only. The preview does not render symbol text.
                    owner.stFrame.dblUpperRowSymbolStringHeight = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "UpperSymbolHeight" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(上側 製品名欄 文字高さ変更用クラス)
        /// </summary>
        class ChangeUProductNameHeightCmdImp : SettingsCmdImp
        {
            public ChangeUProductNameHeightCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Stored and saved only. The preview does not render product text.
                    owner.stFrame.dblUpperRowProductStringHeight = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "UpperProductHeight" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(下側 横形縮尺表示の有無変更用クラス)
        /// </summary>
        class ChangeLLargeSymbolDispCmdImp : SettingsCmdImp
        {
            public ChangeLLargeSymbolDispCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // When true, every lower row line except the last starts at the large-symbol
                    // width, and a vertical line is drawn there up from the frame's bottom.
                    owner.stFrame.bIsAvailableLowerLargeSymbolColumn = (bool)pm;
                    owner.RaisePropertyChanged(new string[] { "IsLowerLargeSymbol" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(下側 横形縮尺表示幅変更用クラス)
        /// </summary>
        class ChangeLLargeSymbolColWidthCmdImp : SettingsCmdImp
        {
            public ChangeLLargeSymbolColWidthCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Also shifts the lower symbol column line right by this amount when the lower
                    // large-symbol column is on.
                    owner.stFrame.dblLowerLargeSymbolColWidth = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "LowerLargeSymbolColWidth" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(下側 横形縮尺文字高さ変更用クラス)
        /// </summary>
        class ChangeLLargeSymbolHeightCmdImp : SettingsCmdImp
        {
            public ChangeLLargeSymbolHeightCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Stored and saved only, with no effect on the preview.
                    owner.stFrame.dblLowerLargeSymbolStringHeight = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "LowerLargeSymbolHeight" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(下側 行数変更用クラス)
        /// </summary>
        class ChangeLRowCountCmdImp : SettingsCmdImp
        {
            public ChangeLRowCountCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Zero is accepted here. It makes the lower DrawRows call return early, and
                    // OkExecute rejects it only together with an upper count of zero.
                    owner.stFrame.iLowerRowCount = (int)pm;
                    owner.RaisePropertyChanged(new string[] { "LowerRowCount" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(下側 行の高さ変更用クラス)
        /// </summary>
        class ChangeLRowHightCmdImp : SettingsCmdImp
        {
            public ChangeLRowHightCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Row height times row count gives how far the lower table reaches up from the
                    // frame's bottom edge.
                    owner.stFrame.dblLowerRowHeight = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "LowerRowHeight" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(下側 記号欄の幅変更用クラス)
        /// </summary>
        class ChangeLSymbolColWidthCmdImp : SettingsCmdImp
        {
            public ChangeLSymbolColWidthCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Measured from the frame's left edge, or from the lower large-symbol column's
                    // right edge when that column is on.
                    owner.stFrame.dblLowerRowSymbolColWidth = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "LowerSymbolColWidth" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(下側 製品名欄の幅変更用クラス)
        /// </summary>
        class ChangeLProductNameColWidthCmdImp : SettingsCmdImp
        {
            public ChangeLProductNameColWidthCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Saved with the frame record only. The preview draws no product column line.
                    owner.stFrame.dblLowerRowProductColWidth = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "LowerProductColWidth" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(下側 記号欄 文字高さ変更用クラス)
        /// </summary>
        class ChangeLSymbolHeightCmdImp : SettingsCmdImp
        {
            public ChangeLSymbolHeightCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Stored and saved only, with no effect on the preview.
                    owner.stFrame.dblLowerRowSymbolStringHeight = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "LowerSymbolHeight" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(下側 製品名欄 文字高さ変更用クラス)
        /// </summary>
        class ChangeLProductNameHeightCmdImp : SettingsCmdImp
        {
            public ChangeLProductNameHeightCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Stored and saved only, with no effect on the preview.
                    owner.stFrame.dblLowerRowProductStringHeight = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "LowerProductHeight" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(単位欄 文字高さ変更用クラス)
        /// </summary>
        class ChangeUnitNameHeightCmdImp : SettingsCmdImp
        {
            public ChangeUnitNameHeightCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                if (pm != null)
                {
                    // Stored and saved only. The unit text is not part of the preview.
                    owner.stFrame.dblUnitStringHight = (double)pm;
                    owner.RaisePropertyChanged(new string[] { "UnitNameHeight" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(外枠線の表示更新用クラス)
        /// 作業用コピーの設定で図面全体の縮図をキャンバスに描く。
        /// </summary>
        class DrawPreviewCmdImp : SettingsCmdImp
        {
            /// <summary>
            /// 大きさの変化で描き直すキャンバス
            /// </summary>
            Canvas cnvHooked;

            public DrawPreviewCmdImp(SettingsViewModel vm) : base(vm) { }

            public override void Execute(object pm)
            {
                // A null parameter leaves the canvas untouched. Any non-Canvas parameter throws on
                // the cast.
                if (pm != null)
                {
                    Canvas canvas = (Canvas)pm;
                    // Clearing first means each redraw, including those fired by SizeChanged,
                    // starts from an empty canvas instead of stacking shapes on the previous
                    // drawing.
                    canvas.Children.Clear();

                    // 初回はレイアウト前（大きさ０）のこともあるので、大きさが決まったら描き直す
                    if (cnvHooked != canvas)
                    {
                        // The handler is subscribed once per distinct canvas, so redrawing the
                        // same canvas does not add handlers. The handler passes its sender, the
                        // canvas itself, back into Execute.
                        cnvHooked = canvas;
                        canvas.SizeChanged += (s, e) => Execute(s);
                    }

                    // Reads the fields that hold the current edits, so the preview shows values
                    // that have not been saved yet.
                    SettingsManager.stDrawingSettings d = owner.stDraw;
                    SettingsManager.stFrameSettings f = owner.stFrame;

                    // 図面の実寸（"短辺 * 長辺" mm、横置き）
                    string strSize = Utility.ConvDrawSizeDetail(d.iDrawingSize);
                    // The size string is cut by position: characters 0–2 are the short side and
                    // 6–8 the long side. For a string laid out as "297 * 420", height is 297 and
                    // width is 420, so the sheet is drawn landscape.
                    double dbPaperH = double.Parse(strSize.Substring(0, 3));
                    double dbPaperW = double.Parse(strSize.Substring(6, 3));

                    // キャンバスに収まる縮尺（レイアウト前で大きさが０なら描かない）
                    double dbScale = Math.Min(canvas.ActualWidth / dbPaperW, canvas.ActualHeight / dbPaperH) * 0.95;
                    // The scale fits the whole sheet in the canvas with a 5% margin. A 400 × 300
                    // canvas and a 420 × 297 sheet give min(0.952, 1.010) × 0.95 ≈ 0.905 px per
                    // mm. A canvas not yet measured has zero size and scale 0, so it stays empty
                    // until SizeChanged draws again.
                    if (dbScale <= 0)
                    {
                        return;
                    }
                    // Centers the sheet. With the numbers above, 420 × 0.905 = 380 px wide gives
                    // left = (400 − 380) / 2 = 10, and 297 × 0.905 ≈ 268.7 px high gives top ≈
                    // 15.6.
                    double dbLeft = (canvas.ActualWidth - dbPaperW * dbScale) / 2;
                    double dbTop = (canvas.ActualHeight - dbPaperH * dbScale) / 2;

                    // 用紙
                    Rectangle rectPaper = new Rectangle();
                    // The paper is added first, and later children of equal z-index are drawn
                    // above it, so frames and lines sit on the white sheet.
                    rectPaper.Width = dbPaperW * dbScale;
                    rectPaper.Height = dbPaperH * dbScale;
                    rectPaper.Fill = Brushes.White;
                    rectPaper.Stroke = Brushes.Gray;
                    Canvas.SetLeft(rectPaper, dbLeft);
                    Canvas.SetTop(rectPaper, dbTop);
                    canvas.Children.Add(rectPaper);

                    // 外枠線を表示しないときは薄い破線で位置だけ示す
                    Brush brFrame = d.bIsDispalyFrame ? Brushes.Black : Brushes.LightGray;

                    // 全図と同じ配置：始点Xは用紙の左から、始点Yは用紙の下からで、その上にタイトル欄（短辺の５％）、さらに上に枠
                    double dbTitleY = dbPaperH * 0.05;
                    // From here all positions are in sheet mm with y down from the top edge,
                    // placed at dbLeft or dbTop + mm × scale. Example with height 297 and start Y
                    // 10: the title band is 14.85 high, and the frames end at 297 − 10 − 14.85 =
                    // 272.15.
                    double dbFramesBottom = dbPaperH - d.dbStartPosY - dbTitleY;
                    // The title band spans every frame column: its width is column count × frame
                    // width, and its top edge is where the frames end.
                    AddRect(canvas, dbLeft + d.dbStartPosX * dbScale, dbTop + dbFramesBottom * dbScale,
                            d.iFrameCountX * d.dbFrameSizeX * dbScale, dbTitleY * dbScale, brFrame, d.bIsDispalyFrame);

                    // Rows of frames stack upward from the title band, with y = 0 as the top row
                    // and x = 0 as the left column.
                    for (int y = 0; y < d.iFrameCountY; y++)
                    {
                        for (int x = 0; x < d.iFrameCountX; x++)
                        {
                            // 枠の左上（mm）
                            double fx = d.dbStartPosX + x * d.dbFrameSizeX;
                            // With the frames ending at 272.15 and 2 rows of height 100, y = 0
                            // gives a top of 72.15 and y = 1 gives 172.15. The last row's bottom
                            // meets the title band.
                            double fy = dbFramesBottom - (d.iFrameCountY - y) * d.dbFrameSizeY;
                            double fw = d.dbFrameSizeX;
                            double fh = d.dbFrameSizeY;

                            // 外枠
                            AddRect(canvas, dbLeft + fx * dbScale, dbTop + fy * dbScale, fw * dbScale, fh * dbScale, brFrame, d.bIsDispalyFrame);

                            // 上側一覧表（枠の上端から下へ）
                            DrawRows(canvas, dbLeft, dbTop, dbScale, fx, fy, fw, f.iUpperRowCount, f.dblUpperRowHeight,
                                     f.bIsAvailableUpperLargeSymbolColumn, f.dblUpperLargeSymbolColWidth, f.dblUpperRowSymbolColWidth, 1);
                            // 下側一覧表（枠の下端から上へ）
                            DrawRows(canvas, dbLeft, dbTop, dbScale, fx, fy + fh, fw, f.iLowerRowCount, f.dblLowerRowHeight,
                                     f.bIsAvailableLowerLargeSymbolColumn, f.dblLowerLargeSymbolColWidth, f.dblLowerRowSymbolColWidth, -1);
                        }
                    }
                }
            }

            /// <summary>
            /// 一覧表の行線と記号欄の縦線を描く（AllPreviewManager.DrawOneFrame と同じ配置）
            /// </summary>
            /// <param name="dbBaseY">一覧表の起点（上側は枠の上端、下側は枠の下端）mm</param>
            /// <param name="iDir">行を重ねる向き（1:下へ -1:上へ）</param>
            private void DrawRows(Canvas canvas, double dbLeft, double dbTop, double dbScale, double fx, double dbBaseY, double fw,
                                  int iRowCount, double dbRowHeight, bool bLargeSymbol, double dbLargeSymbolWidth, double dbSymbolWidth, int iDir)
            {
                // A zero or negative row count draws nothing, not even the vertical column lines.
                if (iRowCount <= 0)
                {
                    return;
                }

                // 縮尺表示ありのときは最終行以外の横線を縮尺欄の右から引く
                for (int i = 1; i <= iRowCount; i++)
                {
                    // Example with 3 rows of 5 mm from the top edge: lines fall at +5, +10 and
                    // +15. With the large-symbol column on, the first two start at its width and
                    // only the last spans the full frame width.
                    double dbX1 = (bLargeSymbol && i != iRowCount) ? dbLargeSymbolWidth : 0;
                    // iDir flips the direction. The lower table passes the frame's bottom edge
                    // with −1, so its lines sit 5, 10 and 15 mm above that edge.
                    double dbY = dbBaseY + iDir * i * dbRowHeight;
                    AddLine(canvas, dbLeft + (fx + dbX1) * dbScale, dbTop + dbY * dbScale, dbLeft + (fx + fw) * dbScale, dbTop + dbY * dbScale);
                }

                // 記号欄（と縮尺欄）の縦線
                double dbYEnd = dbBaseY + iDir * iRowCount * dbRowHeight;
                // Both vertical lines run from the base to the last row line. The symbol line sits
                // at the symbol width from the frame's left edge, or at large-symbol width plus
                // symbol width when that column is on, e.g. 10 + 15 = 25 mm.
                double dbSymX = dbSymbolWidth;
                if (bLargeSymbol)
                {
                    AddLine(canvas, dbLeft + (fx + dbLargeSymbolWidth) * dbScale, dbTop + dbBaseY * dbScale, dbLeft + (fx + dbLargeSymbolWidth) * dbScale, dbTop + dbYEnd * dbScale);
                    dbSymX += dbLargeSymbolWidth;
                }
                AddLine(canvas, dbLeft + (fx + dbSymX) * dbScale, dbTop + dbBaseY * dbScale, dbLeft + (fx + dbSymX) * dbScale, dbTop + dbYEnd * dbScale);
            }

            /// <summary>
            /// 枠（表示しない外枠は破線）を１つ追加する
            /// </summary>
            private void AddRect(Canvas canvas, double x, double y, double w, double h, Brush brush, bool bSolid)
            {
                Rectangle rect = new Rectangle();
                // Sizes are clamped at zero because WPF rejects a negative Width or Height. A
                // negative frame size or count would otherwise throw while drawing.
                rect.Width = Math.Max(w, 0);
                rect.Height = Math.Max(h, 0);
                rect.Stroke = brush;
                // Hidden outer frames get a dash of 2 on and 2 off, in units of stroke thickness.
                // No fill is set, so shapes underneath stay visible.
                if (!bSolid)
                {
                    rect.StrokeDashArray = new DoubleCollection(new double[] { 2, 2 });
                }
                Canvas.SetLeft(rect, x);
                Canvas.SetTop(rect, y);
                canvas.Children.Add(rect);
            }

            /// <summary>
            /// 細線を１本追加する
            /// </summary>
            private void AddLine(Canvas canvas, double x1, double y1, double x2, double y2)
            {
                Line line = new Line();
                line.X1 = x1;
                line.Y1 = y1;
                line.X2 = x2;
                line.Y2 = y2;
                line.Stroke = Brushes.Black;
                // Lines are half the thickness of the frames, which use the default stroke of 1,
                // so table lines read lighter than frame outlines.
                line.StrokeThickness = 0.5;
                canvas.Children.Add(line);
            }
        }
    }
}
