/*
 * Handles the events of a settings dialog and passes nearly every user edit to the
 * SettingsViewModel held in DataContext, whose commands hold the setting values. Numeric and
 * check-box edits follow one pattern: the new value goes to a Change…Cmd, and then DrawPreviewCmd
 * redraws the frame preview on cnvPreview from the updated view model. Pressing Enter in a numeric
 * box is replayed as a Tab key, so focus moves on and the LostFocus handlers commit the value. The
 * two drawing-data folder paths can be picked with a Windows Forms folder dialog or typed in, and
 * both are checked for existence; the first path is also checked for .dxf files. Failures are
 * shown, logged through Utility.ErrorLogger and, for typed paths, reverted. OK asks the view model
 * to accept before closing, and Cancel asks it to roll back first.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using JALRALOR.StaticClass;

using WinForms = System.Windows.Forms;
using System.Reflection;
namespace JALRALOR
{
    /// <summary>
    /// SettingsWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SettingsWindow : Window
    {
        // コンストラクタ
        public SettingsWindow()
        {
            // Builds the controls declared in the XAML and connects the handlers below; named
            // controls such as tBox_1stPath, tabCtrl_Settings or cnvPreview cannot be used until
            // this returns.
            InitializeComponent();
        }

        /// <summary>
        /// Passes load-time setup to the view model with a null command parameter; this handler
        /// produces nothing itself and relies on OnLoadCommand to fill the view model before the
        /// user edits anything.
        /// </summary>
        private void SettingsView_Loaded(object sender, RoutedEventArgs e)
        {
            // DataContext must already hold a SettingsViewModel when the window loads: this cast
            // throws InvalidCastException for any other type, and a null context passes the cast
            // but fails on the next line. Every handler below that uses the view model repeats the
            // same cast.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // ロード時処理メソッド
            svm.OnLoadCommand.Execute(null);
        }

        // 設定ウインドーのタブ切替え処理
        private void tabCtrl_Settings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Because each handler re-reads DataContext, they all work on one shared view model
            // instance, so state set by OnLoadCommand is what ChangeTabCmd and the other commands
            // later read and change.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // Only moving to the second tab (index 1) asks for confirmation. The IsLoaded test
            // keeps the prompt from appearing while the tab control is still being built, when
            // SelectionChanged can already fire for the initial selection.
            if (tabCtrl_Settings.SelectedIndex == 1 && tabCtrl_Settings.IsLoaded)
            {
                // The prompt shows both current folder paths exactly as the two text boxes hold
                // them, so the user can see what would change before the path tab is entered.
                var result = MessageBox.Show("現在の姿図データ第１パス:" + tBox_1stPath.Text + "\n現在の姿図データ第２パス:" + tBox_2ndPath.Text
                            + "\n\n現在の姿図データパスを変更しますか？"
                            , "姿図データパスの設定確認", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);

                // 「キャンセル」を選択したとき
                if (result == MessageBoxResult.Cancel)
                {
                    // Cancel sends the user back to the first tab. Setting SelectedIndex raises
                    // SelectionChanged again from inside this handler; that nested run sees index
                    // 0, skips the prompt and sends ChangeTabCmd(0). This outer run then returns,
                    // so ChangeTabCmd(1) is never sent. Trace: tab 0 to 1, Cancel, nested run
                    // passes 0, outer run stops at the return.
                    this.tabCtrl_Settings.SelectedIndex = 0;
                    return;
                }
            }

            // タブ切替え時の前処理メソッド
            int i = this.tabCtrl_Settings.SelectedIndex;
            // This line is reached only when a tab other than index 1 was chosen, when the tab
            // control was not yet loaded, or when the user confirmed with OK; the new index goes
            // to the view model as the command parameter.
            svm.ChangeTabCmd.Execute(i);
        }

        // OKボタン押下時の処理
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The view model is asked to accept the settings before anything about the window
            // changes, so a refusal leaves the dialog exactly as the user left it.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // After OkExecute, bAccepted set to true means the settings were accepted. While it is false
            // the window stays open, so the user can correct the input.
            bool bAccepted = true;

            // DXFデータパスの再設定メソッド
            svm.OKCommand.OkExecute(out bAccepted);
            // Because the argument is out, OkExecute must assign bAccepted, so only the value it
            // writes decides this branch. Returning here leaves DialogResult unset and closes
            // nothing.
            if (!bAccepted)
                return;

            // 設定ウインドーを閉じる
            this.DialogResult = true;
            // Assigning DialogResult already ends a window opened with ShowDialog, and the
            // assignment throws InvalidOperationException on a window opened with Show, so this
            // dialog must be opened modally. The caller then receives true from ShowDialog.
            this.Close();
        }

        // キャンセルボタン押下時の処理
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;
            // False is handed to CancelCommand as its parameter. The roll-back runs before Close,
            // so the view model is restored while the window still exists.
            bool x =false;

            // 設定の戻し処理メソッド
            svm.CancelCommand.Execute(x);

            // Closing without setting DialogResult makes ShowDialog return false to the caller,
            // which is how a cancelled dialog is told apart from one accepted through btnOK_Click.
            this.Close();
        }

        // <DXFデータ 第１パス> 設定変更ボタン処理
        private void btnChg1stPath_Click(object sender, RoutedEventArgs e)
        {
            // The Windows Forms folder dialog is used here, through the WinForms alias. Its result is
            // compared against the Windows Forms DialogResult, not the WPF MessageBoxResult.
            WinForms.FolderBrowserDialog folderDialog = new WinForms.FolderBrowserDialog();

            // フォルダ作成を不可に
            folderDialog.ShowNewFolderButton = false;

            // 表示する説明
            folderDialog.Description = "姿図データ第１パスを選択してください。";

            // DXFデータパスの設定チェック
            if (this.tBox_1stPath.Text == "" || !Directory.Exists(this.tBox_1stPath.Text))
            {
                // ユーザデフォルトに設定されているパスを選択状態にする
                folderDialog.SelectedPath = Properties.Settings.Default.USER_DXFDATA_1ST_PATH;
            }
            else
            {
                // 現在、設定されているパスを選択状態にする
                folderDialog.SelectedPath = this.tBox_1stPath.Text;
            }

            // When the text box is empty or names a folder that no longer exists, the dialog below
            // starts at the saved USER_DXFDATA_1ST_PATH instead of the typed text. For example, a
            // box holding a deleted folder opens the dialog at the user default.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // Catch order matters: PathTooLongException and DirectoryNotFoundException derive from
            // IOException, and ArgumentNullException derives from ArgumentException, so each must
            // stay above its base class or the compiler rejects it. Every catch shows a message
            // and logs the time, the running assembly's location and the exception's Source and
            // Message; none of them calls Change1stPathCmd.
            try
            {
                // フォルダ選択ダイアログ⇒メインフォルダ
                WinForms.DialogResult result = folderDialog.ShowDialog();

                // OKボタン押下時のみ処理実行
                if (result == WinForms.DialogResult.OK)
                {
                    // 選択したフォルダ内のdxfファイルを取得
                    string[] fileList = Directory.GetFiles(folderDialog.SelectedPath, "*.dxf");

                    // DXFファイルの存在チェック
                    if (fileList.Length == 0)
                    {
                        // GetFiles searches only the top level of the chosen folder, so a folder
                        // whose .dxf files sit only in subfolders counts as empty and is refused
                        // here.
                        MessageBox.Show("このフォルダにDXFファイルがありません。",
                                        "フォルダ選択 エラー", MessageBoxButton.OK, MessageBoxImage.Error);
                        // A return inside try still runs the finally block, so the dialog is
                        // disposed on this early exit too.
                        return;
                    }


                    // Only a folder that GetFiles could read and that holds at least one .dxf file
                    // reaches this line; the view model receives the dialog's full selected path.
                    svm.Change1stPathCmd.Execute(folderDialog.SelectedPath);
                }
            }
            catch (System.UnauthorizedAccessException UnAccEx)
            {
                // このフォルダへのアクセス許可がありません。
                MessageBox.Show("このフォルダへのアクセス許可がありません。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, UnAccEx.Source, UnAccEx.Message);
            }
            catch (System.IO.PathTooLongException LngEx)
            {
                // 選択したパスが長過ぎます。
                MessageBox.Show("選択したパスが長過ぎます。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, LngEx.Source, LngEx.Message);
            }
            catch (System.IO.DirectoryNotFoundException NFEx)
            {
                // 指定したパスが無効です。
                MessageBox.Show("指定したパスが無効です。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, NFEx.Source, NFEx.Message);
            }
            catch (System.ArgumentNullException ArgEx1)
            {
                // 選択したパスは不正です。
                MessageBox.Show("不正なパスです。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ArgEx1.Source, ArgEx1.Message);
            }
            catch (System.ArgumentException ArgEx2)
            {
                // 選択したパスは不正です。
                MessageBox.Show("不正なパスです。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ArgEx2.Source, ArgEx2.Message);
            }
            catch (System.IO.IOException IOEx)
            {
                // IOエラーが発生しました。
                MessageBox.Show("IOエラーが発生しました。\r\n他のフォルダを選択してください。",
                                 "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, IOEx.Source, IOEx.Message);
            }
            catch (Exception ex)
            {
                // システムエラーが発生しました。
                MessageBox.Show("システムエラーが発生しました。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ex.Source, ex.Message);
            }
            finally
            {
                // ダイアログを破棄
                folderDialog.Dispose();
            }
        }

        // <DXFデータ 第２パス> 設定変更ボタン処理
        private void btnChg2ndtPath_Click(object sender, RoutedEventArgs e)
        {
            // This dialog is set up like the first-path dialog, but its OK branch sends the chosen
            // folder straight to Change2ndPathCmd without looking for .dxf files in it.
            WinForms.FolderBrowserDialog folderDialog = new WinForms.FolderBrowserDialog();

            // フォルダ作成を不可に
            folderDialog.ShowNewFolderButton = false;

            // 表示する説明
            folderDialog.Description = "姿図データ第２パスを選択してください。";

            // DXFデータパスの設定チェック
            if (this.tBox_2ndPath.Text == "" || !Directory.Exists(this.tBox_2ndPath.Text))
            {
                // ユーザデフォルトに設定されているパスを選択状態にする
                folderDialog.SelectedPath = Properties.Settings.Default.USER_DXFDATA_2ND_PATH;
            }
            else
            {
                // 現在、設定されているパスを選択状態にする
                folderDialog.SelectedPath = this.tBox_2ndPath.Text;
            }

            // As with the first path, the dialog starts at USER_DXFDATA_2ND_PATH when the box is
            // empty or its folder is missing, and otherwise at the folder currently typed.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // The catches below cover exceptions from ShowDialog and from Change2ndPathCmd. They
            // keep the same derived-before-base order as the first-path handler, and each one only
            // reports and logs; the finally block disposes the dialog on every path.
            try
            {
                // フォルダ選択ダイアログ⇒メインフォルダ
                WinForms.DialogResult result = folderDialog.ShowDialog();

                // OKボタン押下時のみ処理実行
                if (result == WinForms.DialogResult.OK)
                {
                    // 第２パス用変更メソッド
                    svm.Change2ndPathCmd.Execute(folderDialog.SelectedPath);
                }
            }
            catch (System.UnauthorizedAccessException UnAccEx)
            {
                // このフォルダへのアクセス許可がありません。
                MessageBox.Show("このフォルダへのアクセス許可がありません。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, UnAccEx.Source, UnAccEx.Message);
            }
            catch (System.IO.PathTooLongException LngEx)
            {
                // 選択したパスが長過ぎます。
                MessageBox.Show("選択したパスが長過ぎます。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, LngEx.Source, LngEx.Message);
            }
            catch (System.IO.DirectoryNotFoundException NFEx)
            {
                // 指定したパスが無効です。
                MessageBox.Show("指定したパスが無効です。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, NFEx.Source, NFEx.Message);
            }
            catch (System.ArgumentNullException ArgEx1)
            {
                // 選択したパスは不正です。
                MessageBox.Show("不正なパスです。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ArgEx1.Source, ArgEx1.Message);
            }
            catch (System.ArgumentException ArgEx2)
            {
                // 選択したパスは不正です。
                MessageBox.Show("不正なパスです。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ArgEx2.Source, ArgEx2.Message);
            }
            catch (System.IO.IOException IOEx)
            {
                // IOエラーが発生しました。
                MessageBox.Show("IOエラーが発生しました。\r\n他のフォルダを選択してください。",
                                 "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, IOEx.Source, IOEx.Message);
            }
            catch (Exception ex)
            {
                // システムエラーが発生しました。
                MessageBox.Show("システムエラーが発生しました。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ex.Source, ex.Message);
            }
            finally
            {
                // ダイアログを破棄
                folderDialog.Dispose();
            }
        }

        #region 図面範囲＝＞変更チェック時処理

        // A4　変更時処理
        private void rbDrawingSize_A4_Checked(object sender, RoutedEventArgs e)
        {
            // Each size radio button sends its own fixed index: A4 is 0, A3 is 1, A2 is 2 and A1
            // is 3. Checked fires only for the button that becomes checked, so switching from A3
            // to A2 runs just the A2 handler.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;
            // A4
            int i = 0;

            // 図面範囲 変更処理
            svm.ChangeDrawingSizeCmd.Execute(i);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // A3　変更時処理
        private void rbDrawingSize_A3_Checked(object sender, RoutedEventArgs e)
        {
            // Index 1 means A3 to ChangeDrawingSizeCmd; the four handlers and the view model must
            // keep the same numbering.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // A3
            int i = 1;

            // 図面範囲 変更処理
            svm.ChangeDrawingSizeCmd.Execute(i);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // A2　変更時処理
        private void rbDrawingSize_A2_Checked(object sender, RoutedEventArgs e)
        {
            // The size command runs before DrawPreviewCmd. The preview command receives only the
            // canvas, so it can draw only from values the view model already holds, and the new
            // size must be stored first.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // A2
            int i = 2;

            // 図面範囲 変更処理
            svm.ChangeDrawingSizeCmd.Execute(i);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // A1　変更時処理
        private void rbDrawingSize_A1_Checked(object sender, RoutedEventArgs e)
        {
            // A1 is index 3, the highest of the four sizes handled in this window.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // A1
            int i = 3;

            // 図面範囲 変更処理
            svm.ChangeDrawingSizeCmd.Execute(i);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }
        #endregion

        #region 図面配置＝＞割り当てテキストボックス　LostFocusイベント処理

        // 外枠線　列数割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbFrameCountX_LostFocus(object sender, RoutedEventArgs e)
        {
            // The column count is read on LostFocus rather than on each keystroke, so the view
            // model and the preview change once per edit. Enter reaches this point too, through
            // the Tab replay in the KeyDown handlers below.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 枠線列数を再設定メソッド
            int i = (int)this.tbFrameCountX.Value;
            // The (int) cast above drops any fraction of the control's value, for example 2.9
            // becomes 2, before ChangeFrameCountXCmd sees it.
            svm.ChangeFrameCountXCmd.Execute(i);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線　行数割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbFrameCountY_LostFocus(object sender, RoutedEventArgs e)
        {
            // The row count follows the same flow as the column count: read, truncate to int,
            // store through ChangeFrameCountYCmd, then redraw.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 枠線行数を再設定メソッド
            int i = (int)this.tbFrameCountY.Value;
            svm.ChangeFrameCountYCmd.Execute(i);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線　幅割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbFrameWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            // The width passes to the view model as a double without rounding; any limits on it
            // come from the control or the command, not from this handler.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 枠線の幅を再設定メソッド
            double d = this.tbFrameWidth.Value;
            svm.ChangeFrameSizeXCmd.Execute(d);

            // 外枠線の表示更新処理 
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線　高さ割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbFrameHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            // The height follows the width pattern: the raw value goes to ChangeFrameSizeYCmd and
            // the preview is redrawn from the updated view model.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 枠線の高さを再設定メソッド
            double d = this.tbFrameHeight.Value;
            svm.ChangeFrameSizeYCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線 描画プレビュー
        private void tabDrawingAndFrameSettings_Loaded(object sender, RoutedEventArgs e)
        {
            // Draws the preview as soon as the tab holding the canvas is loaded, so current values
            // appear before any edit. WPF can raise Loaded again when a tab's content is shown
            // anew, and the canvas is redrawn each time.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線　開点原点X座標割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbFrameStartX_LostFocus(object sender, RoutedEventArgs e)
        {
            // The X coordinate of the frame's start point is committed on LostFocus like the size
            // boxes and then redrawn.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 外枠線の始点原点X座標を再設定メソッド
            double d = this.tbFrameStartX.Value;
            svm.ChangeStartPosXCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線　開点原点Y座標割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbFrameStartY_LostFocus(object sender, RoutedEventArgs e)
        {
            // The Y coordinate of the start point is handled like X, through ChangeStartPosYCmd.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 外枠線の始点原点Y座標を再設定メソッド
            double d = this.tbFrameStartY.Value;
            svm.ChangeStartPosYCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }
        #endregion

        #region 姿図一覧表＝＞変更チェック時処理 および テキストボックス－フォーカス喪失イベント処理

        // 縦形縮尺表示 変更時処理
        private void cbIsUpperLargeSymbol_Checked(object sender, RoutedEventArgs e)
        {
            // The Checked and Unchecked handlers share this code. IsChecked is a nullable bool,
            // and the cast is sound here because Checked is raised only when the box becomes true
            // and Unchecked only when it becomes false, never for the indeterminate state.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // In the Checked handler b is always true.
            bool b = (bool)this.cbIsUpperLargeSymbol.IsChecked;

            // 上側の一覧表縮尺表示の有無を再設定メソッド
            svm.ChangeULargeSymbolDispCmd.Execute(b);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 縦形縮尺表示 変更時処理
        private void cbIsUpperLargeSymbol_Unchecked(object sender, RoutedEventArgs e)
        {
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // In the Unchecked handler b is always false, so one command both turns the upper
            // scale display on and turns it off.
            bool b = (bool)this.cbIsUpperLargeSymbol.IsChecked;

            // 上側の一覧表縮尺表示の有無を再設定メソッド
            svm.ChangeULargeSymbolDispCmd.Execute(b);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 縦型縮尺表示幅割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbUpperLargeSymbolWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            // The width of the upper table's scale column goes to the view model as entered, then
            // the preview is redrawn.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 上側の一覧表の縦型縮尺表示幅を再設定メソッド
            double d = this.tbUpperLargeSymbolWidth.Value;
            svm.ChangeULargeSymbolColWidthCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 縦型縮尺文字　高さ割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbUpperLargeSymbolStringSizeHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            // The text height of the upper scale labels is committed the same way, on LostFocus.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 上側の一覧表の縦型縮尺文字高さを再設定メソッド
            double d = this.tbUpperLargeSymbolStringSizeHeight.Value;
            svm.ChangeULargeSymbolHeightCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線　上側 行数割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbUpperRowCount_LostFocus(object sender, RoutedEventArgs e)
        {
            // The upper and lower row counts are checked together, reading both boxes. For
            // example, upper 0 with lower 2 passes silently, while upper 0 with lower 0 shows the
            // message.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 外枠線　上側 行数を再設定メソッド
            if ((int)this.tbUpperRowCount.Value == 0 && (int)this.tbLowerRowCount.Value == 0)
                System.Windows.MessageBox.Show("上側行数、下側行数を共に、０に設定することはできません。",
                                               "行数入力エラー", MessageBoxButton.OK, MessageBoxImage.Error);

            int i = (int)this.tbUpperRowCount.Value;
            // The count sent is the truncated int from the box, for example 3.0 becomes 3.
            svm.ChangeURowCountCmd.Execute(i);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線　上側 高さ割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbUpperRowHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            // The upper row height passes through as a double, followed by a redraw.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 外枠線　上側の行の高さを再設定メソッド
            double d = this.tbUpperRowHeight.Value;
            svm.ChangeURowHightCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線　上側 記号欄の幅　割り当てテキストボックス　－ フォーカス喪失イベント処理
        private void tbUSymbolColWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            // The upper table's symbol column width follows the same read, store and redraw order
            // as every other numeric box.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 上側の記号欄の列幅を再設定メソッド
            double d = this.tbUSymbolColWidth.Value;
            svm.ChangeUSymbolColWidthCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線　上側 製品名欄の幅　割り当てテキストボックス　－ フォーカス喪失イベント処理
        private void tbUProductColWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            // The upper table's product-name column width is handled the same way.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 上側の製品名欄の列幅を再設定メソッド
            double d = this.tbUProductColWidth.Value;
            svm.ChangeUProductNameColWidthCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 上側 記号欄 文字高さ　割り当てテキストボックス　－ フォーカス喪失イベント処理
        private void tbUSymbolTextHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            // The upper symbol text height is handled the same way.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 上側の記号欄の文字高さを再設定メソッド
            double d = this.tbUSymbolTextHeight.Value;
            svm.ChangeUSymbolHeightCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 上側 製品名欄 文字高さ　割り当てテキストボックス　－ フォーカス喪失イベント処理
        private void tbUProductTextHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            // The upper product-name text height is handled the same way.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 上側の製品名欄の文字高さを再設定メソッド
            double d = this.tbUProductTextHeight.Value;
            svm.ChangeUProductNameHeightCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 横形縮尺表示 変更時処理
        private void cbIsLowerLargeSymbol_Checked(object sender, RoutedEventArgs e)
        {
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // The lower scale check box mirrors the upper one: in this Checked handler b is always
            // true.
            bool b = (bool)this.cbIsLowerLargeSymbol.IsChecked;

            // 下側の一覧表縮尺表示の有無を再設定メソッド
            svm.ChangeLLargeSymbolDispCmd.Execute(b);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 横形縮尺表示 変更時処理
        private void cbIsLowerLargeSymbol_Unchecked(object sender, RoutedEventArgs e)
        {
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // In this Unchecked handler b is always false, so ChangeLLargeSymbolDispCmd both turns
            // the lower scale display on and turns it off.
            bool b = (bool)this.cbIsLowerLargeSymbol.IsChecked;

            // 下側の一覧表縮尺表示の有無を再設定メソッド
            svm.ChangeLLargeSymbolDispCmd.Execute(b);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 横型縮尺表示幅割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbLowerLargeSymbolWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            // The lower table's scale column width is committed on LostFocus, then redrawn.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 下側の一覧表の横型縮尺表示幅を再設定メソッド
            double d = this.tbLowerLargeSymbolWidth.Value;
            svm.ChangeLLargeSymbolColWidthCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 横型縮尺文字　高さ割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbLowerLargeSymbolStringSizeHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            // The lower scale text height is handled the same way.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 下側の一覧表の横型縮尺文字高さを再設定メソッド
            double d = this.tbLowerLargeSymbolStringSizeHeight.Value;
            svm.ChangeLLargeSymbolHeightCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線　下側 行数割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbLowerRowCount_LostFocus(object sender, RoutedEventArgs e)
        {
            // This repeats the joint zero test from the upper row-count handler, so the message
            // appears whichever of the two boxes is left last with both at 0.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 外枠線　下側 行数を再設定メソッド
            if ((int)this.tbUpperRowCount.Value == 0 && (int)this.tbLowerRowCount.Value == 0)
                System.Windows.MessageBox.Show("上側行数、下側行数を共に、０に設定することはできません。",
                                               "行数入力エラー", MessageBoxButton.OK, MessageBoxImage.Error);

            int i = (int)this.tbLowerRowCount.Value;
            // The truncated lower row count goes to ChangeLRowCountCmd, and the preview follows.
            svm.ChangeLRowCountCmd.Execute(i);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線　下側 高さ割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbLowerRowHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            // The lower row height passes through as a double.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            //  外枠線　下側の行の高さを再設定メソッド
            double d = this.tbLowerRowHeight.Value;
            svm.ChangeLRowHightCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }
        // 外枠線　下側 記号欄の幅　割り当てテキストボックス　－ フォーカス喪失イベント処理
        private void tbLSymbolColWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            // The lower symbol column width is handled the same way.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 下側の記号欄の列幅を再設定メソッド
            double d = this.tbLSymbolColWidth.Value;
            svm.ChangeLSymbolColWidthCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線　下側 製品名欄の幅　割り当てテキストボックス　－ フォーカス喪失イベント処理
        private void tbLProductColWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            // The lower product-name column width is handled the same way.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 下側の製品名欄の列幅を再設定メソッド
            double d = this.tbLProductColWidth.Value;
            svm.ChangeLProductNameColWidthCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 下側 記号欄 文字高さ　割り当てテキストボックス　－ フォーカス喪失イベント処理
        private void tbLSymbolTextHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            // The lower symbol text height is handled the same way.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 下側の記号欄の文字高さを再設定メソッド
            double d = this.tbLSymbolTextHeight.Value;
            svm.ChangeLSymbolHeightCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 下側 製品名欄 文字高さ　割り当てテキストボックス　－ フォーカス喪失イベント処理
        private void tbLProductTextHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            // The lower product-name text height is handled the same way.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 下側の製品名欄の文字高さを再設定メソッド
            double d = this.tbLProductTextHeight.Value;
            svm.ChangeLProductNameHeightCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線　単位欄 文字高さ割り当てテキストボックス － フォーカス喪失イベント処理
        private void tbUnitTextHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            // The unit-label text height is shared by the table rather than tied to the upper or
            // lower part, and is committed the same way.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // 単位欄の文字高さを再設定メソッド
            double d = this.tbUnitTextHeight.Value;
            svm.ChangeUnitNameHeightCmd.Execute(d);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }
        #endregion

        #region 外枠線の表示＝＞文字表の表示　チェック変更時処理

        // 外枠線の表示　チェック変更時処理
        private void cbIsDisplayFrame_Checked(object sender, RoutedEventArgs e)
        {
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // The frame display switch uses the same Checked/Unchecked pairing: b is true here and
            // false in the handler below.
            bool b = (bool)this.cbIsDisplayFrame.IsChecked;

            // 外枠線の表示有無を再設定メソッド
            svm.ChangeFrameOutputCmd.Execute(b);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }

        // 外枠線の表示 チェック変更時処理
        private void cbIsDisplayFrame_Unchecked(object sender, RoutedEventArgs e)
        {
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // b is always false here, so turning the frame off still redraws the preview.
            bool b = (bool)this.cbIsDisplayFrame.IsChecked;

            // 外枠線の表示有無を再設定メソッド
            svm.ChangeFrameOutputCmd.Execute(b);

            // 外枠線の表示更新処理
            svm.DrawPreviewCmd.Execute(this.cnvPreview);
        }
        #endregion

        #region 図面配置＝＞割り当てテキストボックス　KeyDownイベント処理

        // 外枠線　列数割り当てテキストボックス － キー押下イベント処理
        private void tbFrameCountX_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Builds a KeyDown for Tab from the same keyboard device, input source and
                // timestamp and feeds it to the input manager, which routes it like a real Tab
                // press. Keyboard navigation moves focus to the next control, this box raises
                // LostFocus, and its LostFocus handler commits the value and redraws the preview.
                // RoutedEvent must be set because hand-built KeyEventArgs has none. The Enter
                // event itself is not marked handled.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 外枠線　行数割り当てテキストボックス － キー押下イベント処理
        private void tbFrameCountY_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Enter on the row-count box is replayed as Tab in the same way, so the value is
                // committed by the LostFocus handler, not here.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 外枠線　幅割り当てテキストボックス － キー押下イベント処理
        private void tbFrameWidth_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // For example, typing 150 in the width box and pressing Enter moves focus on, and
                // 150 reaches ChangeFrameSizeXCmd through tbFrameWidth_LostFocus.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);

            }
        }

        // 外枠線　高さ割り当てテキストボックス － キー押下イベント処理
        private void tbFrameHeight_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // The height box uses the same Enter-to-Tab replay; any key other than Return
                // passes through untouched.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }

        }

        // 外枠線　開点原点X座標割り当てテキストボックス － キー押下イベント処理
        private void tbFrameStartX_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // The start X box uses the same replay.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 外枠線　開点原点Y座標割り当てテキストボックス － キー押下イベント処理
        private void tbFrameStartY_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // The start Y box uses the same replay.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }
        #endregion

        #region 姿図一覧表＝＞割り当てテキストボックス　KeyDownイベント処理

        // 上側一覧表 縦型縮尺幅割り当てテキストボックス － キー押下イベント処理
        private void tbUpperLargeSymbolWidth_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // The table boxes below copy the frame boxes' Enter-to-Tab replay, one handler per
                // box; a new numeric box needs both a KeyDown and a LostFocus handler to behave
                // the same way.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 上側一覧表 縦型縮尺文字高さ割り当てテキストボックス － キー押下イベント処理
        private void tbUpperLargeSymbolStringSizeHeight_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the upper scale text height.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 上側一覧表 行数割り当てテキストボックス － キー押下イベント処理
        private void tbUpperRowCount_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the upper row count; the joint zero check then runs in its LostFocus
                // handler.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 上側一覧表 行の高さ割り当てテキストボックス － キー押下イベント処理
        private void tbUpperRowHeight_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the upper row height.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 上側一覧表 記号欄 幅割り当てテキストボックス － キー押下イベント処理
        private void tbUSymbolColWidth_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the upper symbol column width.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 上側一覧表 製品名欄 幅割り当てテキストボックス － キー押下イベント処理
        private void tbUProductColWidth_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the upper product-name column width.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 上側一覧表 記号欄 文字高さ割り当てテキストボックス － キー押下イベント処理
        private void tbUSymbolTextHeight_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the upper symbol text height.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 上側一覧表 製品名欄 文字高さ　割り当てテキストボックス　－ キー押下イベント処理
        private void tbUProductTextHeight_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the upper product-name text height.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 下側一覧表 横型縮尺幅割り当てテキストボックス － キー押下イベント処理
        private void tbLowerLargeSymbolWidth_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the lower scale width.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 下側一覧表 横型縮尺文字高さ割り当てテキストボックス － キー押下イベント処理
        private void tbLowerLargeSymbolStringSizeHeight_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the lower scale text height.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 下側一覧表 行数割り当てテキストボックス － キー押下イベント処理
        private void tbLowerRowCount_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the lower row count; its LostFocus handler runs the same joint zero
                // check as the upper one.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 下側一覧表 行の高さ割り当てテキストボックス － キー押下イベント処理
        private void tbLowerRowHeight_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the lower row height.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 下側一覧表 記号欄 幅割り当てテキストボックス － キー押下イベント処理
        private void tbLSymbolColWidth_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the lower symbol column width.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 下側一覧表 製品名欄 幅割り当てテキストボックス － キー押下イベント処理
        private void tbLProductColWidth_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the lower product-name column width.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 下側一覧表 記号欄 文字高さ割り当てテキストボックス － キー押下イベント処理
        private void tbLSymbolTextHeight_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the lower symbol text height.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 下側一覧表 製品名欄 文字高さ　割り当てテキストボックス　－ キー押下イベント処理
        private void tbLProductTextHeight_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the lower product-name text height.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }

        // 外枠線　単位欄 文字高さ割り当てテキストボックス － キー押下イベント処理
        private void tbUnitTextHeight_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enterキー押下時のみ処理実行
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // KeyboardDevice keyboard, PresentationSource inputSource, int timestamp ,Key key
                var keyArgs = new System.Windows.Input.KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab);
                // Replay for the unit text height, the last of the numeric boxes.
                keyArgs.RoutedEvent = System.Windows.Input.Keyboard.KeyDownEvent;

                // キー押下（バブル）イベントを発生させる
                System.Windows.Input.InputManager.Current.ProcessInput(keyArgs);
            }
        }
        #endregion

        #region TextBox LostFocusイベント

        // <DXFパス 第１パス> テキストボックス – LostFocusイベント処理
        private void tBox_1stPath_LostFocus(object sender, RoutedEventArgs e)
        {
            // A typed first path is validated in two stages: the folder must exist, and then it
            // must hold at least one .dxf file directly inside it. Directory.Exists returns false
            // rather than throwing for empty, malformed or unreachable paths, so the first stage
            // needs no try.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // フォルダ存在チェック処理
            bool result = System.IO.Directory.Exists(this.tBox_1stPath.Text);

            // フォルダ存在チェック
            if (!result)
            {
                MessageBox.Show("入力されたフォルダがありません。",
                                "フォルダ入力 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // 現在のパスの復帰処理メソッド
                string x = svm.FirstPath;
                // On rejection the view model's current FirstPath is sent back through the same
                // command, so the last accepted path is applied again instead of the typed text.
                // Trace: FirstPath holds folder A, the user types a missing folder B, Exists
                // returns false, and A is executed again.
                svm.Change1stPathCmd.Execute(x);
                // Returning here skips GetFiles, which would otherwise throw for the missing
                // folder.
                return;
            }

            // GetFiles can still fail after Exists succeeded, for example when the folder is not
            // readable or disappears in between. Each catch below reports, logs and reverts to
            // FirstPath, in the same derived-before-base order as the browse handler.
            try
            {
                // 選択したフォルダ内のdxfファイルを取得
                string[] fileList = Directory.GetFiles(this.tBox_1stPath.Text, "*.dxf");

                // DXFファイルの存在チェック
                if (fileList.Length == 0)
                {
                    MessageBox.Show("このフォルダにDXFファイルがありません。",
                                    "フォルダ選択 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                    // 現在のパスの復帰処理メソッド
                    string pre = svm.FirstPath;
                    // A folder that exists but has no .dxf files at its top level is reverted the
                    // same way as a missing one.
                    svm.Change1stPathCmd.Execute(pre);

                    return;
                }

                // 第１パス用の文字列を渡す
                string strPath = this.tBox_1stPath.Text;

                // 第１パス用変更メソッド
                svm.Change1stPathCmd.Execute(strPath);
            }
            catch (System.UnauthorizedAccessException UnAccEx)
            {
                // このフォルダへのアクセス許可がありません。
                MessageBox.Show("このフォルダへのアクセス許可がありません。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, UnAccEx.Source, UnAccEx.Message);

                // 現在のパスの復帰処理メソッド
                string x = svm.FirstPath;
                // Every catch ends with this revert, so the typed text reaches Change1stPathCmd
                // only on the success line inside try.
                svm.Change1stPathCmd.Execute(x);
            }
            catch (System.IO.PathTooLongException LngEx)
            {
                // 選択したパスが長過ぎます。
                MessageBox.Show("選択したパスが長過ぎます。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, LngEx.Source, LngEx.Message);

                // 現在のパスの復帰処理メソッド
                string x = svm.FirstPath;
                // A path that is too long is reported and reverted like the other failures.
                svm.Change1stPathCmd.Execute(x);
            }
            catch (System.IO.DirectoryNotFoundException NFEx)
            {
                // 指定したパスが無効です。
                MessageBox.Show("指定したパスが無効です。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, NFEx.Source, NFEx.Message);

                // 現在のパスの復帰処理メソッド
                string x = svm.FirstPath;
                // DirectoryNotFoundException can still arise here when the folder is removed
                // between the Exists check and GetFiles.
                svm.Change1stPathCmd.Execute(x);
            }
            catch (System.ArgumentNullException ArgEx1)
            {
                // 選択したパスは不正です。
                MessageBox.Show("不正なパスです。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ArgEx1.Source, ArgEx1.Message);

                // 現在のパスの復帰処理メソッド
                string x = svm.FirstPath;
                // ArgumentNullException is caught before ArgumentException because it derives from
                // it.
                svm.Change1stPathCmd.Execute(x);
            }
            catch (System.ArgumentException ArgEx2)
            {
                // 選択したパスは不正です。
                MessageBox.Show("不正なパスです。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ArgEx2.Source, ArgEx2.Message);

                // 現在のパスの復帰処理メソッド
                string x = svm.FirstPath;
                // A malformed path that GetFiles rejects is reverted here as well.
                svm.Change1stPathCmd.Execute(x);
            }
            catch (System.IO.IOException IOEx)
            {
                // IOエラーが発生しました。
                MessageBox.Show("IOエラーが発生しました。\r\n他のフォルダを選択してください。",
                                 "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, IOEx.Source, IOEx.Message);

                // 現在のパスの復帰処理メソッド
                string x = svm.FirstPath;
                // IOException comes after its two derived types above, so it receives only the
                // remaining I/O failures.
                svm.Change1stPathCmd.Execute(x);
            }
            catch (Exception ex)
            {
                // システムエラーが発生しました。
                MessageBox.Show("システムエラーが発生しました。\r\n他のフォルダを選択してください。",
                                "ﾊﾟｽ設定 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // ログ出力
                Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ex.Source, ex.Message);

                // 現在のパスの復帰処理メソッド
                string x = svm.FirstPath;
                // Any other exception ends here: the user sees a generic message, the details are
                // logged and the path is reverted.
                svm.Change1stPathCmd.Execute(x);
            }
        }

        // <DXFパス 第２パス> テキストボックス – LostFocusイベント処理
        private void tBox_2ndPath_LostFocus(object sender, RoutedEventArgs e)
        {
            // The typed second path is checked only for existence; unlike the first path, it is
            // not scanned for .dxf files and has no try around its update.
            ViewModel.SettingsViewModel svm = (ViewModel.SettingsViewModel)this.DataContext;

            // フォルダ存在チェック処理
            bool result = System.IO.Directory.Exists(this.tBox_2ndPath.Text);

            // フォルダ存在チェック
            if (!result)
            {
                MessageBox.Show("入力されたフォルダがありません。",
                                "フォルダ入力 エラー", MessageBoxButton.OK, MessageBoxImage.Error);

                // 現在のパスの復帰処理メソッド
                string x = svm.SecondPath;
                // Sends SecondPath back through the command, the same way the first-path handler
                // restores FirstPath; the return that follows skips storing the typed text.
                svm.Change2ndPathCmd.Execute(x);
                return;
            }

            // 第２パス用の文字列を渡す
            string strPath = this.tBox_2ndPath.Text;

            // 第２パス用変更メソッド
            svm.Change2ndPathCmd.Execute(strPath);
        }
        #endregion
    }
}
