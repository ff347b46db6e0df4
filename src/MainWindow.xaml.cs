/*
 * Code-behind for the ribbon main window that hosts the drawing preview canvas. Ribbon clicks open
 * file dialogs and child windows, then hand file names or the cnvAllPreview canvas to commands on
 * the MainWindowViewModel found in DataContext. Folders chosen in dialogs are stored back on the
 * AllPreviewManager singleton so the next dialog opens there. The preview scale is kept in step
 * among the gallery combo, the five preset items, the zoom buttons and Ctrl+wheel. A Ctrl flag,
 * mirrored into AllPreviewManager.CtrlOn, together with a button-down flag lets Ctrl+left-drag pan
 * the scroll viewer. Window bounds and state are loaded from user settings at construction and
 * saved when closing is confirmed.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Ribbon;
using System.Reflection;
using Microsoft.VisualBasic;
using Microsoft.Win32;

using JALRALOR.Model;
using JALRALOR.ViewModel;
using JALRALOR.StaticClass;


namespace JALRALOR
{
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindow : RibbonWindow
	{
		public MainWindow()
		{
			
			// The bounds and state are assigned after InitializeComponent, so the saved user
			// values replace whatever the XAML set.
			InitializeComponent();
			//ウィンドウ位置情報を読み込む
			Left = Properties.Settings.Default.USER_JALRALOR_WINDOW_POSITION_LEFT;
			// The Closing handler always stores Normal in place of Minimized, so the window never
			// reopens minimized from these settings.
			Top = Properties.Settings.Default.USER_JALRALOR_WINDOW_POSITION_TOP;
			Width = Properties.Settings.Default.USER_JALRALOR_WINDOW_SIZE_WIDTH;
			Height = Properties.Settings.Default.USER_JALRALOR_WINDOW_SIZE_HEIGHT;
			WindowState = Properties.Settings.Default.USER_JALRALOR_WINDOW_STATE;
		}

		//■ ボタン、メニューのイベント
		private void rButton_NewCreate_Click(object sender, RoutedEventArgs e)
		{
			// The default button is Cancel, so pressing Enter on the prompt keeps the current
			// content.
			MessageBoxResult retq = MessageBox.Show(this, "画面の内容をクリアし、新規作成してよろしいですか？", "新規作成確認", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel);

			if (retq == MessageBoxResult.OK)
			{
				// Only OK reaches the new-create command, and the preview canvas is passed so the
				// command can act on the drawing directly.
				MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
				mainWindowViewModel.NewCreateCmd.Execute(cnvAllPreview);
			}
		}

		//登録ファイルダイアログ
		private void rButton_Export_InputFile_Click(object sender, RoutedEventArgs e)
		{
			AllPreviewManager mAllPreviewManager = AllPreviewManager.Instance;	//Model
			Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();

			saveFileDialog.Title = "入力データ登録";
			// A stored folder that no longer exists (or is empty) falls back to the user's
			// Documents folder so the dialog has a valid start.
			string strDir = mAllPreviewManager.ImportFilePath;
			if (!Directory.Exists(strDir))
			{
				strDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); //出力時のデフォルトパスを取得
			}

			saveFileDialog.InitialDirectory = strDir;
			saveFileDialog.FileName = "入力ﾃﾞｰﾀ保存.spl";
			saveFileDialog.DefaultExt = ".spl";
			saveFileDialog.Filter = "splﾌｧｲﾙ|*.spl";

			try
			{
				if (saveFileDialog.ShowDialog() == true)
				{
					// The chosen folder is stored before the save command runs, so it is kept even
					// if the save throws.
					mAllPreviewManager.ImportFilePath = Path.GetDirectoryName(saveFileDialog.FileName);
					string strFileName = saveFileDialog.FileName;
					MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
					// Any exception from the dialog or the command is caught below, shown with its
					// message and written to the error log with time, assembly path and source.
					mainWindowViewModel.SaveImportFileCmd.Execute(strFileName);
				}
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show("システムエラーが発生しました。\r\n" + ex.Message, "入力ﾃﾞｰﾀ保存 エラー", MessageBoxButton.OK, MessageBoxImage.Error);	//VB6.0 vbCritical = 16
				Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ex.Source, ex.Message);
			}
		}

		//読込ファイルダイアログ
		public struct stImportReadParam
		{
			/// <summary>
			/// Carries the file name and target canvas as one command parameter, because
			/// ICommand.Execute takes a single object; both the input-data and settings read
			/// commands receive it.
			/// </summary>
			public string strFilename;
			public Canvas cnvCanvas;
		}
		private void rButton_Import_InputFile_Click(object sender, RoutedEventArgs e)
		{
			AllPreviewManager mAllPreviewManager = AllPreviewManager.Instance;	//Model
			Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
			
			
			openFileDialog.Title = "入力データ読込";
			string strDir = mAllPreviewManager.ImportFilePath;
			if (!Directory.Exists(strDir))
			{
				strDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); //デフォルトパスを取得
			}

			openFileDialog.InitialDirectory = strDir;
			openFileDialog.FileName = "入力ﾃﾞｰﾀ保存.spl";
			openFileDialog.DefaultExt = ".spl";
			openFileDialog.Filter = "splﾌｧｲﾙ|*.spl";

			try
			{
				if (openFileDialog.ShowDialog() == true)
				{
					mAllPreviewManager.ImportFilePath = Path.GetDirectoryName(openFileDialog.FileName);
					stImportReadParam structImportFile = new stImportReadParam();
					structImportFile.strFilename = openFileDialog.FileName;
					// The read command redraws the canvas only on success; on failure the old
					// drawing stays.
					structImportFile.cnvCanvas = this.cnvAllPreview;
					// The struct is boxed into the command parameter, so the command gets both the
					// path and the canvas it draws on.
					MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
					mainWindowViewModel.ReadImportFileCmd.Execute(structImportFile);

				}
			}
			catch(Exception ex)
			{
				System.Windows.MessageBox.Show("システムエラーが発生しました。\r\n" + ex.Message, "入力ﾃﾞｰﾀ読込 エラー", MessageBoxButton.OK, MessageBoxImage.Error);	//VB6.0 vbCritical = 16
				Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ex.Source, ex.Message);
			}
		}

		//DXFファイルダイアログ
		private void rButton_Export_DXFFile_Click(object sender, RoutedEventArgs e)
		{
			AllPreviewManager mAllPreviewManager = AllPreviewManager.Instance;	//Model
			Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();


			saveFileDialog.Title = "DXFファイル出力";
			// DXF output keeps its own remembered folder, separate from the input-data folder.
			string strDir = mAllPreviewManager.DXFFilePath;
			if (!Directory.Exists(strDir))
			{
				strDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); //出力時のデフォルトパスを取得
			}

			saveFileDialog.InitialDirectory = strDir;
			saveFileDialog.FileName = "SUGATAZU.dxf";
			saveFileDialog.DefaultExt = ".dxf";
			saveFileDialog.Filter = "dxfﾌｧｲﾙ|*.dxf";

			try
			{
				if (saveFileDialog.ShowDialog() == true)
				{
					mAllPreviewManager.DXFFilePath = Path.GetDirectoryName(saveFileDialog.FileName);
					// The DXF command gets the canvas along with the output path.
					MainWindowViewModel.stDXFCmdParam structDXFFile = new MainWindowViewModel.stDXFCmdParam();
					structDXFFile.strDxfFile = saveFileDialog.FileName;
					structDXFFile.cnvCanvas = this.cnvAllPreview;
					MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
					mainWindowViewModel.ExportDXFFileCmd.Execute(structDXFFile);
				}
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show("システムエラーが発生しました。\r\n" + ex.Message, "DXFﾌｧｲﾙ出力 エラー", MessageBoxButton.OK, MessageBoxImage.Error);	//VB6.0 vbCritical = 16
				Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ex.Source, ex.Message);
			}
		}

		//印刷
		private void rButton_Print_Click(object sender, RoutedEventArgs e)
		{
			PrintPreview printpreview = new PrintPreview();
			printpreview.Owner = this;
			// The main window stays hidden for the whole modal preview and is shown again once
			// ShowDialog returns.
			this.Visibility = Visibility.Hidden;	//メインウィンドウを隠す
			printpreview.ShowDialog();
			this.Visibility = Visibility.Visible;	//メインウィンドウを表示
		}


		//リスト編集
		private void rButton_PlotList_Click(object sender, RoutedEventArgs e)
		{
			PlotListWindow perPlotListWindow = new PlotListWindow();
            perPlotListWindow.Owner = this;
            // ShowDialog blocks until the list window closes; the redraw below then runs whatever
            // the result was.
            perPlotListWindow.ShowDialog();
			//プレビュー全図作成			
			cnvAllPreview.Children.Clear();	//描画領域初期化
            // Children are cleared first so the draw command starts from an empty canvas.
            MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
            mainWindowViewModel.AllPreviewDrawCmd.Execute(cnvAllPreview);


		}

		//表題編集
		private void rButton_EditTitle_Click(object sender, RoutedEventArgs e)
		{
			TitleEditWindow titleEditWindow = new TitleEditWindow();
			titleEditWindow.Owner = this;
			titleEditWindow.ShowDialog();
			//プレビュー全図作成
			cnvAllPreview.Children.Clear();	//描画領域初期化
			MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
			// As with the plot list, the preview is redrawn after every close of the title dialog.
			mainWindowViewModel.AllPreviewDrawCmd.Execute(cnvAllPreview);

		}

		//設定
		private void rButton_PlotSettings_Click(object sender, RoutedEventArgs e)
		{
			SettingsWindow PlotSettingsWindow = new SettingsWindow();
			PlotSettingsWindow.Owner = this;
			// Index 0 opens the first tab of the settings window; the path-settings button opens
			// the same window on index 1.
			PlotSettingsWindow.tabCtrl_Settings.SelectedIndex = 0;
			// The redraw below runs when DialogResult is null or true and is skipped only when it
			// is false.
			PlotSettingsWindow.ShowDialog();

			// 閉じるボタン・キャンセルでは DialogResult が false なので、OK のときだけ再描画する
			if (PlotSettingsWindow.DialogResult == null || (bool)PlotSettingsWindow.DialogResult == true )
			{
				//プレビュー全図作成
				cnvAllPreview.Children.Clear();	//描画領域初期化
				MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
				mainWindowViewModel.AllPreviewDrawCmd.Execute(cnvAllPreview);
			}
		}

		//姿図データパス
		private void rButton_PathSettings_Click(object sender, RoutedEventArgs e)
		{

			MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
			// The current first and second data paths are read from the view model's settings
			// manager only to build the confirmation text.
			SettingsManager.stPathSettings structPathSettings = mainWindowViewModel.mSettingsMgr.GetPathSettingsData();
			//姿図データ確認メッセージ
			string strMsg = $"現在の姿図データ第１パス:{structPathSettings.str1stPath}\n現在の姿図データ第２パス:{structPathSettings.str2ndPath}\n\n現在の姿図データパスを変更しますか？";

			MessageBoxResult btnRes = MessageBox.Show(strMsg, "姿図データパスの設定確認", MessageBoxButton.OKCancel, MessageBoxImage.Information);	//Vbinformation = 64
			// With OKCancel the title-bar close button also returns Cancel, so closing the prompt
			// leaves the paths unchanged.
			if (btnRes == MessageBoxResult.Cancel)
			{
				return;
			}

			SettingsWindow PlotSettingsWindow = new SettingsWindow();
			PlotSettingsWindow.Owner = this;
			PlotSettingsWindow.tabCtrl_Settings.SelectedIndex = 1;
			PlotSettingsWindow.ShowDialog();

			// Same rule as the general settings button: false skips the redraw, and null or true
			// redraws with the view model fetched above.
			if (PlotSettingsWindow.DialogResult == null || (bool)PlotSettingsWindow.DialogResult == true)
			{
				//プレビュー全図作成
				cnvAllPreview.Children.Clear();	//描画領域初期化
				mainWindowViewModel.AllPreviewDrawCmd.Execute(cnvAllPreview);
			}
		}

		//設定データ 保存
		private void rButton_Export_SettingFile_Click(object sender, RoutedEventArgs e)
		{
			AllPreviewManager mAllPreviewManager = AllPreviewManager.Instance;	//Model
			Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();


			saveFileDialog.Title = "設定データ登録";
			// Unlike the data and DXF dialogs, the settings folder is used as is, with no check
			// for whether it exists.
			saveFileDialog.InitialDirectory = mAllPreviewManager.SettingsFilePath;
			saveFileDialog.FileName = "図面枠設定ﾃﾞｰﾀ.zmw";
			saveFileDialog.DefaultExt = ".zmw";
			saveFileDialog.Filter = "図面枠設定ﾃﾞｰﾀﾌｧｲﾙ(*.zmw)|*.zmw";

			try
			{

				if (saveFileDialog.ShowDialog() == true)
				{
					mAllPreviewManager.SettingsFilePath = Path.GetDirectoryName(saveFileDialog.FileName);
					string strFileName = saveFileDialog.FileName;

					MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
					mainWindowViewModel.SaveSettingsFileCmd.Execute(strFileName);
				}
			}
			catch (Exception ex)
			{
				// The text here is fixed and does not include ex.Message; the detail goes only to
				// the error log.
				System.Windows.MessageBox.Show("システムエラーが発生しました。\r\nフォルダのアクセス権限を確認してください。", "設定ﾌｧｲﾙ保存 エラー", MessageBoxButton.OK, MessageBoxImage.Error);	//VB6.0 vbCritical = 16
				Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ex.Source, ex.Message);
			}
		}

		//設定データ 読込
		private void rButton_Import_SettingFile_Click(object sender, RoutedEventArgs e)
		{
			AllPreviewManager mAllPreviewManager = AllPreviewManager.Instance;	//Model
			Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();


			openFileDialog.Title = "設定データ読込";
			openFileDialog.InitialDirectory = mAllPreviewManager.SettingsFilePath;
			openFileDialog.FileName = "図面枠設定ﾃﾞｰﾀ.zmw";
			openFileDialog.DefaultExt = ".zmw";
			// Two filter entries let older .dat settings files be opened as well as .zmw; the save
			// dialog offers only .zmw.
			openFileDialog.Filter = "図面枠設定ﾃﾞｰﾀﾌｧｲﾙ(*.zmw)|*.zmw|図面枠設定ﾃﾞｰﾀﾌｧｲﾙ(*.dat)|*.dat";

			try
			{
				if (openFileDialog.ShowDialog() == true)
				{
					mAllPreviewManager.SettingsFilePath = Path.GetDirectoryName(openFileDialog.FileName);
					stImportReadParam structSettingsFile = new stImportReadParam();
					structSettingsFile.strFilename = openFileDialog.FileName;
					// The canvas is passed with the file name, so the settings read command can
					// act on the preview as well.
					structSettingsFile.cnvCanvas = this.cnvAllPreview;
					MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
					mainWindowViewModel.ReadSettingsFileCmd.Execute(structSettingsFile);
				}
			}
			catch (Exception ex)
			{
				System.Windows.MessageBox.Show("システムエラーが発生しました。\r\nフォルダのアクセス権限を確認してください。", "設定ﾌｧｲﾙ読込 エラー", MessageBoxButton.OK, MessageBoxImage.Error);	//VB6.0 vbCritical = 16
				Utility.ErrorLogger(DateTime.Now, Assembly.GetExecutingAssembly().Location, ex.Source, ex.Message);
			}
		}

		//拡大
		private void rButton_Zoom_Click(object sender, RoutedEventArgs e)
		{
			
			MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
			// The scale is read back after the command, so the gallery shows whatever value the
			// command left.
			mainWindowViewModel.ZoomCmd.Execute(cnvAllPreview);
			double dbScale = mainWindowViewModel.PreviewScale * 100;	//％表示に変換
			// The cast truncates toward zero, so 0.75 becomes 75 and the gallery string becomes
			// "75%".
			int iBuf = (int)dbScale;

			// Setting SelectedValue can raise rComboBoxGallery_SelectionChanged, which returns
			// early when AllPreviewManager.AllPreviewScale already equals the chosen value.
			rComboBoxGallery.SelectedValue = iBuf + "%";
		}

		//縮小
		private void rButton_Reduction_Click(object sender, RoutedEventArgs e)
		{
			MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
			// Mirrors the zoom button: run the command, then show the resulting scale as a percent
			// string.
			mainWindowViewModel.ReductionCmd.Execute(cnvAllPreview);
			double dbScale = mainWindowViewModel.PreviewScale * 100;	//％表示に変換
			int iBuf = (int)dbScale;

			rComboBoxGallery.SelectedValue = iBuf + "%";

		}

		//初期設定
		private void rButton_InitSettings_Click(object sender, RoutedEventArgs e)
		{
			// The true argument is what differs from the automatic startup display in
			// ContentRendered, which passes false.
			InitSettingsInfoWindow initSettingsInfoWindow = new InitSettingsInfoWindow(true);
			initSettingsInfoWindow.Owner = this;
			initSettingsInfoWindow.ShowDialog();
		}




		//閉じる
		private void rButton_Exit_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}


		//バージョン情報
		private void rButton_VersionInfo_Click(object sender, RoutedEventArgs e)
		{
			VersionInfoView versionInfoView = new VersionInfoView();
			versionInfoView.Owner = this;
			versionInfoView.ShowDialog();
		}





		//■ ウィンドウイベント
		//ウィンドウの表示が完了したときに発生する
		private void JalralorMainWindow_ContentRendered(object sender, EventArgs e)
		{
			// ContentRendered runs after the first render, so the canvas is sized and drawn only
			// once the window is on screen.
			MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;

			//図面サイズを設定し全図を書く
			SettingsManager mSettingsMgr = SettingsManager.Instance;	//Model
			SettingsManager.stDrawingSettings structDrawSettings = mSettingsMgr.GetDrawSettingsData();

			//描画領域の大きさを図面サイズに合わせて調整
			string strBuf = Utility.ConvDrawSizeDetail(structDrawSettings.iDrawingSize);
			// The detail string must hold at least nine characters, height digits at positions 0-2
			// and width digits at 6-8; a shorter string throws ArgumentOutOfRangeException and
			// non-digits make int.Parse throw FormatException, neither caught here.
			int iBufHeight = int.Parse(strBuf.Substring(0, 3));
			int iBufWidth = int.Parse(strBuf.Substring(6, 3));
			// Millimetre sizes are converted to pixels by Utility.ConvMiliToPix so the canvas
			// matches the drawing sheet size.
			cnvAllPreview.Height = Utility.ConvMiliToPix(iBufHeight);
			cnvAllPreview.Width = Utility.ConvMiliToPix(iBufWidth);


			// The scale is reset to 1 before the first full draw, so the preview always starts at
			// 100%.
			mainWindowViewModel.PreviewScale = 1;	//初期化
			mainWindowViewModel.AllPreviewDrawCmd.Execute(cnvAllPreview);

			// The info window appears at startup only while the user setting is false.
			if (!Properties.Settings.Default.USER_JALRALOR_SHOW_INIT_SETTINGS_MESSAGE)
			{
				//初期設定メッセージ表示フラグが消えていたら表示
				InitSettingsInfoWindow info = new InitSettingsInfoWindow(false);
				info.Owner = this;
				info.ShowDialog();
			}
		}

		//サイズ変更後発生する
		private void JalralorMainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
		{
		}

		//ウィンドウ状態が変更するときした後に発生する
		private void JalralorMainWindow_StateChanged(object sender, EventArgs e)
		{
		}

		//ウィンドウの位置が変わると発生する
		private void JalralorMainWindow_LocationChanged(object sender, EventArgs e)
		{
		}

		//マウスでドラッグ
		bool bDown = false;
		/// <summary>
		/// Scroll offsets and mouse position captured when a drag starts; MouseMove measures
		/// against these fixed values, not against the previous move.
		/// </summary>
		private double hOffset;
		private double vOffset;
		private Point startPos;
		private void JalralorMainWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void JalralorMainWindow_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
		}

		//ウィンドウが閉じる前に発生する
		private void JalralorMainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancel is the default button here too, so Enter does not close the application.
			MessageBoxResult retq = MessageBox.Show(this, "JALRALORを終了します。\nよろしいですか？", "JALRALOR終了確認", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel);

			if (retq != MessageBoxResult.Cancel)
			{
				//ウィンドウの位置情報を保存
				Properties.Settings.Default.USER_JALRALOR_WINDOW_POSITION_LEFT = this.Left;
				Properties.Settings.Default.USER_JALRALOR_WINDOW_POSITION_TOP = this.Top;
				Properties.Settings.Default.USER_JALRALOR_WINDOW_SIZE_WIDTH = this.Width;
				Properties.Settings.Default.USER_JALRALOR_WINDOW_SIZE_HEIGHT = this.Height;
				// A minimized window is saved as Normal so the constructor never restores it
				// minimized.
				if (this.WindowState == WindowState.Minimized)
				{
					Properties.Settings.Default.USER_JALRALOR_WINDOW_STATE = WindowState.Normal;
				}
				else
				{
					Properties.Settings.Default.USER_JALRALOR_WINDOW_STATE = this.WindowState;
				}
				// Save persists the user-scoped settings; without it the values would be lost when
				// the process ends.
				Properties.Settings.Default.Save();
				e.Cancel = false;
			}
			else
			{
				// Setting Cancel keeps the window open, so no settings are written on this path.
				e.Cancel = true;
			}

		}

		//ウィンドウがアクティブになったときに発生
		private void JalralorMainWindow_Activated(object sender, EventArgs e)
		{
			// Activation runs each time the window regains focus, such as after a child dialog
			// closes, so the paper-size text is refreshed from the current settings every time.
			MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;

			SettingsManager mSettingsMgr = SettingsManager.Instance;	//Model
			PlotListManager mPlotListMgr = PlotListManager.Instance;	//Model

			SettingsManager.stDrawingSettings structDrawSettings = mSettingsMgr.GetDrawSettingsData();
			int iDrawSize = structDrawSettings.iDrawingSize;
			string strDrawSize = Utility.ConvDrawingSize(iDrawSize);
			string strDrawSizeDetail = Utility.ConvDrawSizeDetail(iDrawSize);
			string strPaperMsg = "図面サイズ：" + strDrawSize;
			mainWindowViewModel.PaperSize = strPaperMsg;
			mainWindowViewModel.ActPaperSize = strDrawSizeDetail;

			//プロット一覧に１件でも登録があったら図面サイズ、姿図版数を変更不可
			if (mPlotListMgr.EditPlotList)
			{
				// IsAvailable false disables the bound controls while the plot list reports it has
				// entries, so the drawing size cannot change under existing plots.
				mainWindowViewModel.IsAvailable = false;
			}
			else
			{
				mainWindowViewModel.IsAvailable = true;
			}
		}


		//■ コンボボックスのイベント
		//プレビュー 50%
		private void rgItem050_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// The five items are deselected by hand so exactly one shows as selected, and the
			// drop-down is closed before rescaling.
			rgItem050.IsSelected = true;
			rgItem075.IsSelected = false;
			rgItem100.IsSelected = false;
			rgItem200.IsSelected = false;
			rgItem300.IsSelected = false;
			rComboBox_Scale.IsDropDownOpen = false;

			MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
			// The struct is declared without new, so both fields must be assigned before it is
			// passed or the code will not compile.
			MainWindowViewModel.stScaleChange scScale;
			scScale.dbScale = 0.5;
			scScale.cnvCanvas = cnvAllPreview;
			// 0.5 is the smallest preset and matches the lower bound used by the wheel handler.
			mainWindowViewModel.ScaleChange.Execute(scScale);
		}

		//プレビュー 75%
		private void rgItem075_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			rgItem050.IsSelected = false;
			rgItem075.IsSelected = true;
			rgItem100.IsSelected = false;
			rgItem200.IsSelected = false;
			rgItem300.IsSelected = false;
			rComboBox_Scale.IsDropDownOpen = false;

			MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
			MainWindowViewModel.stScaleChange scScale;
			scScale.dbScale = 0.75;
			scScale.cnvCanvas = cnvAllPreview;
			// Same pattern as the 50% item, with scale 0.75.
			mainWindowViewModel.ScaleChange.Execute(scScale);
		}

		//プレビュー 100%
		private void rgItem100_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			rgItem050.IsSelected = false;
			rgItem075.IsSelected = false;
			rgItem100.IsSelected = true;
			rgItem200.IsSelected = false;
			rgItem300.IsSelected = false;
			rComboBox_Scale.IsDropDownOpen = false;

			MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
			MainWindowViewModel.stScaleChange scScale;
			scScale.dbScale = 1;
			scScale.cnvCanvas = cnvAllPreview;
			// Scale 1 is the same value ContentRendered sets on startup.
			mainWindowViewModel.ScaleChange.Execute(scScale);
		}

		//プレビュー 200%
		private void rgItem200_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			rgItem050.IsSelected = false;
			rgItem075.IsSelected = false;
			rgItem100.IsSelected = false;
			rgItem200.IsSelected = true;
			rgItem300.IsSelected = false;
			rComboBox_Scale.IsDropDownOpen = false;

			MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
			MainWindowViewModel.stScaleChange scScale;
			scScale.dbScale = 2;
			scScale.cnvCanvas = cnvAllPreview;
			// Same pattern with scale 2.
			mainWindowViewModel.ScaleChange.Execute(scScale);
		}

		//プレビュー 300%
		private void rgItem300_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			rgItem050.IsSelected = false;
			rgItem075.IsSelected = false;
			rgItem100.IsSelected = false;
			rgItem200.IsSelected = false;
			rgItem300.IsSelected = true;
			rComboBox_Scale.IsDropDownOpen = false;

			MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
			MainWindowViewModel.stScaleChange scScale;
			scScale.dbScale = 3;
			scScale.cnvCanvas = cnvAllPreview;
			// 3 is the largest preset and matches the upper bound used by the wheel handler.
			mainWindowViewModel.ScaleChange.Execute(scScale);
		}

		private void rComboBoxGallery_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			var combo = (RibbonGallery)sender;
			// SelectedValue is expected to be a percent string such as "200%"; anything else,
			// including null, goes to the default branch.
			var strBuf = (string)combo.SelectedValue;

			double dbBuf = 0;
			switch (strBuf)
			{
				case "50%":
					dbBuf = 0.5;
					break;
				case "75%":
					dbBuf = 0.75;
					break;
				case "100%":
					dbBuf = 1;
					break;
				case "200%":
					dbBuf = 2;
					break;
				case "300%":
					dbBuf = 3;
					break;
				// An unlisted value leaves dbBuf at 0.
				default:
					break;
			}
			MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
			MainWindowViewModel.stScaleChange scScale = new MainWindowViewModel.stScaleChange();
			AllPreviewManager mAllPreviewManager = AllPreviewManager.Instance;	//Model

			// Compares against the model's stored scale, not the view model's PreviewScale, so a
			// selection set by the zoom buttons or wheel does not rescale twice when the model
			// already holds that value.
			if (mAllPreviewManager.AllPreviewScale == dbBuf)
			{
				return;	//初期状態、もしくは前回と同じスケールならScaleChange.Executeを実行しない
			}
			scScale.dbScale = dbBuf;
			scScale.cnvCanvas = cnvAllPreview;
			mainWindowViewModel.ScaleChange.Execute(scScale);
		}


		
		private void scViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Only the runtime type's simple name is compared, so wheel turns over a PlotControl
			// or TextBlock never change the scale.
			System.Type typ = e.Source.GetType();
			//文字上、図面上でホイールを回した場合は無効
			if (typ.Name != "PlotControl" && typ.Name != "TextBlock")
			{
				// Without Ctrl the wheel is left to the scroll viewer for ordinary scrolling.
				if (CtrlKeyOn)
				{
					//コンボボックスのスケールを可変させる
					MainWindowViewModel mainWindowViewModel = (MainWindowViewModel)DataContext;
					double dbScale = mainWindowViewModel.PreviewScale * 100;	//％表示に変換
					// The scale becomes an integer percent so it can be matched against the five
					// preset steps.
					int iScale = (int)dbScale;
					// Each notch moves one preset step, for example 100 with a positive Delta
					// gives 2 and 200 with a negative Delta gives 1.
					if (e.Delta > 0)
					{
						switch (iScale)
						{
							case 50:
								dbScale = 0.75; break;
							case 75:
								dbScale = 1; break;
							case 100:
								dbScale = 2; break;
							case 200:
								dbScale = 3; break;

							// At 300 no case matches, so dbScale keeps the percent value 300 and
							// the range check below rejects it; this is what stops zoom past the
							// largest step.
							default:
								break;
						}
					}

					if (e.Delta < 0)
					{
						switch (iScale)
						{
							// At 50 dbScale stays 50, which the range check rejects, so zoom-out
							// stops at the smallest step.
							case 50:
								break;
							case 75:
								dbScale = 0.5; break;
							case 100:
								dbScale = 0.75; break;
							case 200:
								dbScale = 1; break;
							case 300:
								dbScale = 2; break;

							default:
								break;
						}
					}

					// Only values converted to a real scale pass this range; the untouched percent
					// values at either end are filtered out here.
					if (dbScale <= 3 && dbScale >= 0.5)
					{
						MainWindowViewModel.stScaleChange scScale = new MainWindowViewModel.stScaleChange();
						scScale.dbScale = dbScale;
						scScale.cnvCanvas = this.cnvAllPreview;
						mainWindowViewModel.ScaleChange.Execute(scScale);
						dbScale = dbScale * 100;	//％表示に変換
						int iBuf = (int)dbScale;

						// The gallery is updated to match, which routes through SelectionChanged
						// and its same-scale early return.
						rComboBoxGallery.SelectedValue = iBuf + "%";
					}
				}
			}
		}
		//shift,ctrlキーイベント用変数
		private bool CtrlKeyOn;

		private void cnvAllPreview_KeyDown(object sender, KeyEventArgs e)
		{

		}

		private void scViewer_KeyDown(object sender, KeyEventArgs e)
		{


		}
		
		private void cnvAllPreview_PreviewKeyDown(object sender, KeyEventArgs e)
		{


		}
		/// <summary>
		/// Ctrl state is kept both in CtrlKeyOn and in AllPreviewManager.CtrlOn, so code outside
		/// this window can read the same flag.
		/// </summary>
		private void scViewer_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
			{
				CtrlKeyOn = true;
				AllPreviewManager mAllPreviewManager = AllPreviewManager.Instance;	//Model
				//Global情報にCtrlフラグを渡す
				mAllPreviewManager.CtrlOn = true;
				// If the button was already pressed when Ctrl goes down, the hand cursor appears
				// at once so the pan mode is visible.
				if (bDown == true)
				{
					if (JalralorMainWindow.Cursor != Cursors.Hand)
					{
						JalralorMainWindow.Cursor = Cursors.Hand;
					}
				}
				// Marking the Ctrl key handled stops it from travelling further to the scroll
				// viewer's own key handling.
				e.Handled = true;
			}
		}
		/// <summary>
		/// Releasing either Ctrl clears both flags and restores the arrow cursor, but leaves bDown
		/// as is, so panning stops until Ctrl is pressed again.
		/// </summary>
		private void scViewer_PreviewKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
			{
				CtrlKeyOn = false;
				AllPreviewManager mAllPreviewManager = AllPreviewManager.Instance;	//Model
				//Global情報にCtrlフラグを渡す
				mAllPreviewManager.CtrlOn = false;
				if (JalralorMainWindow.Cursor == Cursors.Hand)
				{
					JalralorMainWindow.Cursor = Cursors.Arrow;
				}
				e.Handled = true;
			}
		}
		private void scViewer_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{

			// Handlers guard on sender so only events raised for the scroll viewer start or drive
			// a pan.
			if (sender == scViewer)
			{
				System.Type typ = e.Source.GetType();
				if (typ.Name == "PlotControl" || typ.Name == "TextBlock")
				{
					//文字上、図面上でドラッグした場合は無効
				}
				else
				{

					// Position is taken relative to the window, not the viewer, so scrolling the
					// content does not shift the reference point during a drag.
					startPos = e.GetPosition(this);
					hOffset = scViewer.HorizontalOffset;
					vOffset = scViewer.VerticalOffset;

					if (CtrlKeyOn == true)
					{
						JalralorMainWindow.Cursor = Cursors.Hand;//カーソルの変更
						bDown = true;
					}
					else
					{
						// Without Ctrl the viewer takes focus so a later Ctrl press arrives
						// through its preview key handler.
						scViewer.Focus();
						bDown = true;
					}
				}
			}
		}

		private void scViewer_MouseMove(object sender, MouseEventArgs e)
		{
			if (sender == scViewer)
			{
				if (bDown == true && CtrlKeyOn == true)
				{
					// The scroll moves opposite to the mouse delta so the content follows the
					// pointer: start (100,100) with offsets (50,20) and a move to (130,90) gives
					// x=30, y=-10 and new offsets (20,30).
					Point p = e.GetPosition(this); //移動後のマウスのポイントを取得
					double x = p.X - startPos.X; //マウスの移動pointを取得
					double y = p.Y - startPos.Y;
					double newHOffset = hOffset - x; //移動した分のスクロールビューのオフセットを求める
					double newVOffset = vOffset - y;

					scViewer.ScrollToHorizontalOffset(newHOffset); //移動分のスクロールビューのオフセット
					scViewer.ScrollToVerticalOffset(newVOffset);
				}
				// Every mouse move over the viewer is marked handled, whether or not a pan is in
				// progress.
				e.Handled = true;
			}
		}
		private void scViewer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (sender == scViewer)
			{
				// The pan flag is cleared before the type test, so a release over a plot or text
				// still ends the drag.
				bDown = false;

				System.Type typ = e.Source.GetType();
				if (typ.Name == "PlotControl" || typ.Name == "TextBlock")
				{
					//文字上か図面上でドラッグした場合は無効
					e.Handled = false;
					// Leaving Handled false lets the plot or text element process its own button
					// release.
					return;
				}

				if (scViewer.IsFocused)
				{
					// Focus moves to the next element after a drag ends; MouseEnter gives it back
					// to the viewer on the next entry.
					scViewer.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
				}
				JalralorMainWindow.Cursor = Cursors.Arrow;

				e.Handled = true;
			}
		}

		private void scViewer_MouseLeave(object sender, MouseEventArgs e)
		{
			if (sender == scViewer)
			{
				// Leaving the viewer resets Ctrl state and the drag flag, because key-up or
				// button-up may then reach another element and leave both set.
				CtrlKeyOn = false;
				AllPreviewManager mAllPreviewManager = AllPreviewManager.Instance;	//Model
				//Global情報にCtrlフラグを渡す
				mAllPreviewManager.CtrlOn = false;

				bDown = false;
				if (JalralorMainWindow.Cursor == Cursors.Hand)
				{
					JalralorMainWindow.Cursor = Cursors.Arrow;
				}

				e.Handled = true;
			}
		}
		private void scViewer_MouseEnter(object sender, MouseEventArgs e)
		{
			// Focusing on entry lets the viewer's preview key handlers see Ctrl without a click
			// first.
			if (scViewer.IsFocused == false)
			{
				scViewer.Focus();
			}
		}

		//ウィンドウ上でキーアップした時
		private void JalralorMainWindow_KeyUp(object sender, KeyEventArgs e)
		{
			// Any key released anywhere in the window clears the Ctrl state, a fallback for when
			// the viewer's own key-up was missed.
			if (CtrlKeyOn == true)
			{
				CtrlKeyOn = false;

				AllPreviewManager mAllPreviewManager = AllPreviewManager.Instance;	//Model
				//Global情報にCtrlフラグを渡す
				mAllPreviewManager.CtrlOn = false;
			}


		}

		//ウィンドウ上でキーダウンした時
		private void JalralorMainWindow_KeyDown(object sender, KeyEventArgs e)
		{
			// Every key-down that reaches the window is marked handled, so none bubble further
			// from here.
			e.Handled = true;
		}



	}
}
