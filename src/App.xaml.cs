/*
 * Loads the user's stored configuration from the application settings at startup, pushes it into
 * the model singletons, and writes the models' current values back to the settings when the
 * application exits. OnStartup first fills the wUserConig struct through ReadUserConfig. It then
 * obtains SettingsManager and copies the drawing, frame and DXF path values into it through
 * SetUserConfig, and hands three file paths to AllPreviewManager before any view model is created.
 * SaveUserConfig works in the opposite direction: it reads from SettingsManager and
 * AllPreviewManager rather than from wUserConig, and commits everything with one Save call. During
 * the read, four of the stored folder paths fall back to the user's Personal folder when empty.
 */
using System;
using System.Windows;
using JALRALOR.ViewModel;
using JALRALOR.Model;

namespace JALRALOR
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        // ViewModel
        MainWindowViewModel VMMainWindow;
        PlotListViewModel VMPlotList;
        SettingsViewModel VMSettings;
        TitleEditViewModel VMTitleEdit;
        SearchingViewModel VMSearch;

        // Model
        AllPreviewManager MdlAllPreviewMgr;
        /// <summary>
        /// Each model field holds its manager's Instance, fetched in OnStartup. SaveUserConfig
        /// dereferences MdlSettingsMgr and MdlAllPreviewMgr, so it must not be called before
        /// OnStartup has assigned both.
        /// </summary>
        PlotListManager MdlPlotListMgr;
        SearchingManager MdlSearchingMgr;
        SettingsManager MdlSettingsMgr;
        TitleManager MdlTitleMgr;

        // ユーザーコンフィグ(グローバル)
        public workUserConfig wUserConig;

        /// <summary>
        /// Indexes for the user configuration items, listed in the same order as the fields of
        /// workUserConfig, from the window state through to the settings file path.
        /// </summary>
        public enum UserConfigIndex
        { 
            /// <summary>
            /// No explicit values are given, so numbering starts at zero with this entry and rises
            /// by one per item.
            /// </summary>
            IDX_UCONF_WINDOW_STATE,
            IDX_UCONF_WINDOW_POS_TOP,
            IDX_UCONF_WINDOW_POS_LEFT,
            IDX_UCONF_WINDOW_SIZE_HEIGHT,
            IDX_UCONF_WINDOW_SIZE_WIDTH,
            IDX_UCONF_DXFDATA_1ST_PATH,
            IDX_UCONF_DXFDATA_2ND_PATH,
            IDX_UCONF_DRAWING_SIZE,
            IDX_UCONF_FRAME_COUNT_X,
            IDX_UCONF_FRAME_COUNT_Y,
            IDX_UCONF_MAX_FRAME_COUNT_X,
            IDX_UCONF_MAX_FRAME_COUNT_Y,
            IDX_UCONF_FRAME_START_X,
            IDX_UCONF_FRAME_START_Y,
            IDX_UCONF_FRAME_DISPLAY,
            IDX_UCONF_FRAME_SIZE_X,
            IDX_UCONF_FRAME_SIZE_Y,
            IDX_UCONF_U_LARGE_SYMBOL,
            IDX_UCONF_U_LARGE_SYMBOL_COL_WIDTH,
            IDX_UCONF_U_LARGE_SYMBOL_STR_HEIGHT,
            IDX_UCONF_U_ROW_COUNT,
            IDX_UCONF_U_ROW_HEIGHT,
            IDX_UCONF_U_ROW_SYMBOL_COL_WIDTH,
            IDX_UCONF_U_ROW_PRODUCT_COL_WIDTH,
            IDX_UCONF_U_ROW_SYMBOL_STR_HEIGHT,
            IDX_UCONF_U_ROW_PRODUCT_STR_HEIGHT,
            IDX_UCONF_L_LARGE_SYMBOL,
            IDX_UCONF_L_LARGE_SYMBOL_COL_WIDTH,
            IDX_UCONF_L_LARGE_SYMBOL_STR_HEIGHT,
            IDX_UCONF_L_ROW_COUNT,
            IDX_UCONF_L_ROW_HEIGHT,
            IDX_UCONF_L_ROW_SYMBOL_COL_WIDTH,
            IDX_UCONF_L_ROW_PRODUCT_COL_WIDTH,
            IDX_UCONF_L_ROW_SYMBOL_STR_HEIGHT,
            IDX_UCONF_L_ROW_PRODUCT_STR_HEIGHT,
            IDX_UCONF_UNIT_NAME_STR_HEIGHT,
            IDX_UCONF_IMPORT_FILE_PATH,
            IDX_UCONF_DXFFILE_EXPORT_PATH,
            IDX_UCONF_SETTINGSFILE_PATH,
            /// <summary>
            /// Because numbering starts at zero, this value equals the number of items before it,
            /// 39, and can serve as a count or array length.
            /// </summary>
            IDX_UCONF_MAX
        }

        /// <summary>
        /// ユーザーコンフィグ用構造体
        /// </summary>
        public struct workUserConfig
        {
            /// <summary>
            /// The five window values are filled by ReadUserConfig. Neither SetUserConfig nor
            /// SaveUserConfig reads or writes them.
            /// </summary>
            public WindowState mUserWindowState;                                // ウィンドウの状態(ステート)
            public double mUserWindowPositionTop;                               // ウィンドウ表示位置（上）　
            public double mUserWindowPositionLeft;                              // ウィンドウ表示位置（左）
            public double mUserWindowSizeHeight;                                // ウィンドウの高さ
            public double mUserWindowSizeWidth;                                 // ウィンドウの幅
            /// <summary>
            /// Copied into SettingsManager's path settings as str1stPath. Unlike the other four
            /// paths, it is taken as stored, with no Personal-folder fallback when empty.
            /// </summary>
            public string mUserDxfData1stPath;                                  // ファイルDIALOG： 製品部抜き用ファイルパス(DXFDATA)
            /// <summary>
            /// Copied into SettingsManager as str2ndPath. ReadUserConfig replaces an empty stored
            /// value with the Personal folder.
            /// </summary>
            public string mUserDxfData2ndPath;                                  // ファイルDIALOG： 図種記号(NEW, REV)用ファイルパス(DXFDATA)
            public int mUserDrawingSize;                                        // 図紙サイズ（ 0= A0, 1= A0×2/3, 2= A1, 3= A1×2/3, 4= A2×2/3, 5= A2, 6= A2×1/2, 7=A2×1/3, 8= A3, 9= A3×2/3, 10= A4)
            /// <summary>
            /// The frame count, start and size values below map one-to-one onto SettingsManager's
            /// drawing settings in SetUserConfig.
            /// </summary>
            public int mUserFrameCountX;                                        // 枠Ｘ軸方向 枠表示数
            public int mUserFrameCountY;                                        // 枠Ｙ軸方向 枠表示数
            public int mUserMaxFrameCountX;                                     // 枠Ｘ軸方向 最大枠表示数
            public int mUserMaxFrameCountY;                                     // 枠Ｙ軸方向 最大枠表示数
            public double mUserFrameStartX;                                     // 枠の開始座標 Ｘ
            public double mUserFrameStartY;                                     // 枠の開始座標 Ｙ
            public bool mUserFrameDisplay;                                      // 枠表示（ON/OFF）
            public double mUserFrameSizeX;                                      // サイズ　枠表示単位 枠 Ｘ方向
            public double mUserFrameSizeY;                                      // サイズ　枠表示単位 枠 Ｙ方向
            /// <summary>
            /// The Upper fields map to the Upper members of SettingsManager's frame settings. The
            /// LOWER group further down mirrors them for the lower area.
            /// </summary>
            public bool mUserUpperLargeSymbol;                                  // 上欄 大記号列(ON/OFF)
            public double mUserUpperLargeSymbolColumnWidth;                     // 上欄列幅 大記号列(mm）	
            public double mUserUpperLargeSymbolStringHeight;                    // 上欄文字高さ 大記号列(mm）
            public int mUserUpperRowCount;                                      // 上欄行数
            public double mUserUpperRowHeight;                                  // 上欄行高さ
            public double mUserUpperRowSymbolColumnWidth;                       // 上欄列幅 小記号列(mm）
            public double mUserUpperRowProductColmunWidth;                      // 上欄列幅 品名列(mm）
            public double mUserUpperRowSymbolStringHeight;                      // 上欄文字高さ 小記号列(mm）
            public double mUserUpperRowProductStringHeight;                     // 上欄文字高さ 品名列(mm）
            /// <summary>
            /// Same meaning as the Upper group above, but for the lower area. These fields map to
            /// the Lower members of the frame settings.
            /// </summary>
            public bool mUserLOWERLARGESymbol;                                  // 下欄 大記号列(ON/OFF)
            public double mUserLOWERLARGESymbolColmunWidth;                     // 下欄列幅 大記号列(mm）	
            public double mUserLOWERLARGESymbolStringHeight;                    // 下欄文字高さ 大記号列(mm）
            public int mUserLOWERRowCount;                                      // 下欄行数
            public double mUserLOWERRowHeight;                                  // 下欄行高さ
            public double mUserLOWERRowSymbolColmunWidth;                       // 下欄列幅 小記号列(mm）
            public double mUserLOWERRowProductColmunWidth;                      // 下欄列幅 品名列(mm）
            public double mUserLOWERRowSymbolStringHeight;                      // 下欄文字高さ 小記号列(mm）	
            public double mUserLOWERRowProductStringHeight;                     // 下欄文字高さ 品名列(mm）
            /// <summary>
            /// Sent to the frame settings as dblUnitStringHight and saved back from there as
            /// USER_UNIT_NAME_STRING_HEIGHT.
            /// </summary>
            public double mUserUnitNameStringHeight;                            // 下欄図番文字高さ 品名列(mm）
            /// <summary>
            /// These three paths never go to SettingsManager. OnStartup gives them to
            /// AllPreviewManager, and SaveUserConfig reads them back from that manager's
            /// properties.
            /// </summary>
            public string mUserImportFilePath;                                  // インポートファイルパス
            public string mUserDxfFileExportPath;                               // DXFファイルエクスポートパス
            public string mUserSettingsFilePath;                                // 設定ファイルパス	
        }

        /// <summary>
        /// アプリケーション起動時の処理
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartup(StartupEventArgs e)
        {
            // ユーザーコンフィグファイル情報の読み込み
            ReadUserConfig();

            // Model作成 
            MdlTitleMgr = TitleManager.Instance;
            // SettingsManager must exist before SetUserConfig runs, because SetUserConfig reads
            // and writes through MdlSettingsMgr; calling it earlier would dereference a null
            // field.
            MdlSettingsMgr = SettingsManager.Instance;
            SetUserConfig();                    // ユーザーコンフィグ情報を反映（他の Model 作成前）
            MdlPlotListMgr = PlotListManager.Instance;
            MdlSearchingMgr = SearchingManager.Instance;
            MdlAllPreviewMgr = AllPreviewManager.Instance;
            // The import, settings-file and DXF export paths go straight to AllPreviewManager.
            // From here on, the manager's properties are what SaveUserConfig persists, not
            // wUserConig.
            MdlAllPreviewMgr.ImportFilePath = this.wUserConig.mUserImportFilePath;
            MdlAllPreviewMgr.SettingsFilePath = this.wUserConig.mUserSettingsFilePath;
            MdlAllPreviewMgr.DXFFilePath = this.wUserConig.mUserDxfFileExportPath;

            // ViewModel作成処理
            VMTitleEdit = new TitleEditViewModel();
            // View models are built only after every model has been obtained and configured, so a
            // view model that reads a manager while being constructed sees the restored settings.
            VMSettings = new SettingsViewModel();
            VMPlotList = new PlotListViewModel();
            VMSearch = new SearchingViewModel();
            VMMainWindow = new MainWindowViewModel();
        }

        /// <summary>
        /// ユーザーコンフィグ情報を設定管理クラスへ反映（SaveUserConfig の逆）
        /// </summary>
        private void SetUserConfig()
        {
            // 描画設定画面
            SettingsManager.stDrawingSettings drawingSettingsData = MdlSettingsMgr.GetDrawSettingsData();
            // Fields are changed on the value returned by GetDrawSettingsData, and
            // SetDrawSettingsData below hands the edited value back to the manager. The same get,
            // edit, set sequence is used for the frame and path settings.
            drawingSettingsData.iDrawingSize = this.wUserConig.mUserDrawingSize;
            drawingSettingsData.iFrameCountX = this.wUserConig.mUserFrameCountX;
            drawingSettingsData.iFrameCountY = this.wUserConig.mUserFrameCountY;
            drawingSettingsData.bIsDispalyFrame = this.wUserConig.mUserFrameDisplay;
            drawingSettingsData.dbFrameSizeX = this.wUserConig.mUserFrameSizeX;
            drawingSettingsData.dbFrameSizeY = this.wUserConig.mUserFrameSizeY;
            // The stored frame start coordinates become dbStartPosX and dbStartPosY in the drawing
            // settings.
            drawingSettingsData.dbStartPosX = this.wUserConig.mUserFrameStartX;
            drawingSettingsData.dbStartPosY = this.wUserConig.mUserFrameStartY;
            MdlSettingsMgr.SetDrawSettingsData(drawingSettingsData);

            // 枠設定画面
            SettingsManager.stFrameSettings frameSettingsData = MdlSettingsMgr.GetFrameSettingsData();
            // Nineteen frame values are copied: nine for the upper area, nine for the lower area,
            // and the unit name string height.
            frameSettingsData.bIsAvailableUpperLargeSymbolColumn = this.wUserConig.mUserUpperLargeSymbol;
            frameSettingsData.dblUpperLargeSymbolColWidth = this.wUserConig.mUserUpperLargeSymbolColumnWidth;
            frameSettingsData.dblUpperLargeSymbolStringHeight = this.wUserConig.mUserUpperLargeSymbolStringHeight;
            frameSettingsData.iUpperRowCount = this.wUserConig.mUserUpperRowCount;
            frameSettingsData.dblUpperRowHeight = this.wUserConig.mUserUpperRowHeight;
            frameSettingsData.dblUpperRowProductColWidth = this.wUserConig.mUserUpperRowProductColmunWidth;
            frameSettingsData.dblUpperRowProductStringHeight = this.wUserConig.mUserUpperRowProductStringHeight;
            frameSettingsData.dblUpperRowSymbolColWidth = this.wUserConig.mUserUpperRowSymbolColumnWidth;
            frameSettingsData.dblUpperRowSymbolStringHeight = this.wUserConig.mUserUpperRowSymbolStringHeight;
            frameSettingsData.bIsAvailableLowerLargeSymbolColumn = this.wUserConig.mUserLOWERLARGESymbol;
            frameSettingsData.dblLowerLargeSymbolColWidth = this.wUserConig.mUserLOWERLARGESymbolColmunWidth;
            frameSettingsData.dblLowerLargeSymbolStringHeight = this.wUserConig.mUserLOWERLARGESymbolStringHeight;
            frameSettingsData.iLowerRowCount = this.wUserConig.mUserLOWERRowCount;
            frameSettingsData.dblLowerRowHeight = this.wUserConig.mUserLOWERRowHeight;
            frameSettingsData.dblLowerRowProductColWidth = this.wUserConig.mUserLOWERRowProductColmunWidth;
            frameSettingsData.dblLowerRowProductStringHeight = this.wUserConig.mUserLOWERRowProductStringHeight;
            frameSettingsData.dblLowerRowSymbolColWidth = this.wUserConig.mUserLOWERRowSymbolColmunWidth;
            frameSettingsData.dblLowerRowSymbolStringHeight = this.wUserConig.mUserLOWERRowSymbolStringHeight;
            frameSettingsData.dblUnitStringHight = this.wUserConig.mUserUnitNameStringHeight;
            // Only after this call does SettingsManager hold the restored frame layout;
            // GetFrameSettingsData called before it would return the manager's own values.
            MdlSettingsMgr.SetFrameSettingsData(frameSettingsData);

            // パス設定
            SettingsManager.stPathSettings pathSettingsData = MdlSettingsMgr.GetPathSettingsData();
            // Only the two DXF data paths are kept in SettingsManager's path settings. The other
            // three paths went to AllPreviewManager in OnStartup.
            pathSettingsData.str1stPath = this.wUserConig.mUserDxfData1stPath;
            pathSettingsData.str2ndPath = this.wUserConig.mUserDxfData2ndPath;
            MdlSettingsMgr.SetPathSettingsData(pathSettingsData);
        }

        /// <summary>
        /// ユーザーコンフィグファイル情報の保存
        /// </summary>
        public void SaveUserConfig()
        {
            // 描画設定画面
            SettingsManager.stDrawingSettings drawingSettingsData = MdlSettingsMgr.GetDrawSettingsData();
            // Each setting written here has a matching read in ReadUserConfig, so the value saved
            // on exit is the one restored at the next start. For example, an iDrawingSize of 2 is
            // saved to USER_DRAWING_SIZE, read back into mUserDrawingSize as 2, and becomes
            // iDrawingSize 2 again through SetUserConfig.
            JALRALOR.Properties.Settings.Default.USER_DRAWING_SIZE = drawingSettingsData.iDrawingSize;
            JALRALOR.Properties.Settings.Default.USER_FRAME_COUNT_X = drawingSettingsData.iFrameCountX;
            JALRALOR.Properties.Settings.Default.USER_FRAME_COUNT_Y = drawingSettingsData.iFrameCountY;
            JALRALOR.Properties.Settings.Default.USER_FRAME_DISPLAY = drawingSettingsData.bIsDispalyFrame;
            JALRALOR.Properties.Settings.Default.USER_FRAME_SIZE_X = drawingSettingsData.dbFrameSizeX;
            JALRALOR.Properties.Settings.Default.USER_FRAME_SIZE_Y = drawingSettingsData.dbFrameSizeY;
            JALRALOR.Properties.Settings.Default.USER_FRAME_START_X = drawingSettingsData.dbStartPosX;
            JALRALOR.Properties.Settings.Default.USER_FRAME_START_Y = drawingSettingsData.dbStartPosY;

            // 枠設定画面
            SettingsManager.stFrameSettings frameSettingsData = MdlSettingsMgr.GetFrameSettingsData();
            // The upper and lower symbol and row values are taken from the same frame settings
            // fields that SetUserConfig filled at startup.
            JALRALOR.Properties.Settings.Default.USER_UPPER_LARGE_SYMBOL = frameSettingsData.bIsAvailableUpperLargeSymbolColumn;
            JALRALOR.Properties.Settings.Default.USER_UPPER_LARGE_SYMBOL_COLUMN_WIDTH = frameSettingsData.dblUpperLargeSymbolColWidth;
            JALRALOR.Properties.Settings.Default.USER_UPPER_LARGE_SYMBOL_STRING_HEIGHT = frameSettingsData.dblUpperLargeSymbolStringHeight;
            JALRALOR.Properties.Settings.Default.USER_UPPER_ROW_COUNT = frameSettingsData.iUpperRowCount;
            JALRALOR.Properties.Settings.Default.USER_UPPER_ROW_HEIGHT = frameSettingsData.dblUpperRowHeight;
            JALRALOR.Properties.Settings.Default.USER_UPPER_ROW_PRODUCT_COLUMN_WIDTH = frameSettingsData.dblUpperRowProductColWidth;
            JALRALOR.Properties.Settings.Default.USER_UPPER_ROW_PRODUCT_STRING_HEIGHT = frameSettingsData.dblUpperRowProductStringHeight;
            JALRALOR.Properties.Settings.Default.USER_UPPER_ROW_SYMBOL_COLUMN_WIDTH = frameSettingsData.dblUpperRowSymbolColWidth;
            JALRALOR.Properties.Settings.Default.USER_UPPER_ROW_SYMBOL_STRING_HEIGHT = frameSettingsData.dblUpperRowSymbolStringHeight;
            JALRALOR.Properties.Settings.Default.USER_LOWER_LARGE_SYMBOL= frameSettingsData.bIsAvailableLowerLargeSymbolColumn;
            JALRALOR.Properties.Settings.Default.USER_LOWER_LARGE_SYMBOL_COLUMN_WIDTH = frameSettingsData.dblLowerLargeSymbolColWidth;
            JALRALOR.Properties.Settings.Default.USER_LOWER_LARGE_SYMBOL_STRING_HEIGHT = frameSettingsData.dblLowerLargeSymbolStringHeight;
            JALRALOR.Properties.Settings.Default.USER_LOWER_ROW_COUNT = frameSettingsData.iLowerRowCount;
            JALRALOR.Properties.Settings.Default.USER_LOWER_ROW_HEIGHT = frameSettingsData.dblLowerRowHeight;
            JALRALOR.Properties.Settings.Default.USER_LOWER_ROW_PRODUCT_COLUMN_WIDTH = frameSettingsData.dblLowerRowProductColWidth;
            JALRALOR.Properties.Settings.Default.USER_LOWER_ROW_PRODUCT_STRING_HEIGHT = frameSettingsData.dblLowerRowProductStringHeight;
            JALRALOR.Properties.Settings.Default.USER_LOWER_ROW_SYMBOL_COLUMN_WIDTH = frameSettingsData.dblLowerRowSymbolColWidth;
            JALRALOR.Properties.Settings.Default.USER_LOWER_ROW_SYMBOL_STRING_HEIGHT = frameSettingsData.dblLowerRowSymbolStringHeight;
            // dblUnitStringHight is saved under USER_UNIT_NAME_STRING_HEIGHT, the same key
            // ReadUserConfig reads into mUserUnitNameStringHeight.
            JALRALOR.Properties.Settings.Default.USER_UNIT_NAME_STRING_HEIGHT = frameSettingsData.dblUnitStringHight;

            // パス設定
            SettingsManager.stPathSettings pathSettingsData = MdlSettingsMgr.GetPathSettingsData();
            // The two DXF data paths are saved as SettingsManager holds them now, including any
            // change made after startup.
            JALRALOR.Properties.Settings.Default.USER_DXFDATA_1ST_PATH = pathSettingsData.str1stPath;
            JALRALOR.Properties.Settings.Default.USER_DXFDATA_2ND_PATH = pathSettingsData.str2ndPath;
            // These three paths come from AllPreviewManager, so the folder it holds at save time
            // replaces the stored one. That includes a Personal-folder fallback chosen during
            // ReadUserConfig.
            JALRALOR.Properties.Settings.Default.USER_IMPORTFILE_SAVE_AND_READ_PATH = MdlAllPreviewMgr.ImportFilePath;
            JALRALOR.Properties.Settings.Default.USER_SETTINGSFILE_SAVE_AND_PATH = MdlAllPreviewMgr.SettingsFilePath;
            // The assignments above only change the in-memory settings object; nothing reaches the
            // user settings store until the Save call that follows.
            JALRALOR.Properties.Settings.Default.USER_DXF_EXPORT_PATH = MdlAllPreviewMgr.DXFFilePath;

            // コンフィグ情報の保存
            JALRALOR.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// ユーザーコンフィグファイル情報の取得
        /// </summary>
        private void ReadUserConfig()
        {
            // Starts from a fresh struct, so any field not assigned below keeps its type's default
            // value: zero, false or null.
            this.wUserConig = new workUserConfig();

            // ユーザーコンフィグ情報
            this.wUserConig.mUserWindowPositionLeft = JALRALOR.Properties.Settings.Default.USER_JALRALOR_WINDOW_POSITION_LEFT;
            // Each setting is copied as stored into the field of the same meaning, with no range
            // or validity check. Out-of-range numbers pass straight through to SettingsManager in
            // SetUserConfig.
            this.wUserConig.mUserWindowPositionTop = JALRALOR.Properties.Settings.Default.USER_JALRALOR_WINDOW_POSITION_TOP;
            this.wUserConig.mUserWindowSizeHeight = JALRALOR.Properties.Settings.Default.USER_JALRALOR_WINDOW_SIZE_HEIGHT;
            this.wUserConig.mUserWindowSizeWidth = JALRALOR.Properties.Settings.Default.USER_JALRALOR_WINDOW_SIZE_WIDTH;
            // The window state is stored in the settings as a WindowState value and is assigned
            // without conversion.
            this.wUserConig.mUserWindowState = JALRALOR.Properties.Settings.Default.USER_JALRALOR_WINDOW_STATE;
            this.wUserConig.mUserDrawingSize = JALRALOR.Properties.Settings.Default.USER_DRAWING_SIZE;
            this.wUserConig.mUserFrameCountX = JALRALOR.Properties.Settings.Default.USER_FRAME_COUNT_X;
            this.wUserConig.mUserFrameCountY = JALRALOR.Properties.Settings.Default.USER_FRAME_COUNT_Y;
            this.wUserConig.mUserFrameDisplay = JALRALOR.Properties.Settings.Default.USER_FRAME_DISPLAY;
            this.wUserConig.mUserFrameSizeX = JALRALOR.Properties.Settings.Default.USER_FRAME_SIZE_X;
            this.wUserConig.mUserFrameSizeY = JALRALOR.Properties.Settings.Default.USER_FRAME_SIZE_Y;
            this.wUserConig.mUserFrameStartX = JALRALOR.Properties.Settings.Default.USER_FRAME_START_X;
            this.wUserConig.mUserFrameStartY = JALRALOR.Properties.Settings.Default.USER_FRAME_START_Y;
            this.wUserConig.mUserUpperLargeSymbol = JALRALOR.Properties.Settings.Default.USER_UPPER_LARGE_SYMBOL;
            this.wUserConig.mUserUpperLargeSymbolColumnWidth = JALRALOR.Properties.Settings.Default.USER_UPPER_LARGE_SYMBOL_COLUMN_WIDTH;
            this.wUserConig.mUserUpperLargeSymbolStringHeight = JALRALOR.Properties.Settings.Default.USER_UPPER_LARGE_SYMBOL_STRING_HEIGHT;
            this.wUserConig.mUserUpperRowCount = JALRALOR.Properties.Settings.Default.USER_UPPER_ROW_COUNT;
            this.wUserConig.mUserUpperRowHeight = JALRALOR.Properties.Settings.Default.USER_UPPER_ROW_HEIGHT;
            this.wUserConig.mUserUpperRowProductColmunWidth = JALRALOR.Properties.Settings.Default.USER_UPPER_ROW_PRODUCT_COLUMN_WIDTH;
            this.wUserConig.mUserUpperRowProductStringHeight = JALRALOR.Properties.Settings.Default.USER_UPPER_ROW_PRODUCT_STRING_HEIGHT;
            this.wUserConig.mUserUpperRowSymbolColumnWidth = JALRALOR.Properties.Settings.Default.USER_UPPER_ROW_SYMBOL_COLUMN_WIDTH;
            this.wUserConig.mUserUpperRowSymbolStringHeight = JALRALOR.Properties.Settings.Default.USER_UPPER_ROW_SYMBOL_STRING_HEIGHT;
            this.wUserConig.mUserLOWERLARGESymbol = JALRALOR.Properties.Settings.Default.USER_LOWER_LARGE_SYMBOL;
            this.wUserConig.mUserLOWERLARGESymbolColmunWidth = JALRALOR.Properties.Settings.Default.USER_LOWER_LARGE_SYMBOL_COLUMN_WIDTH;
            this.wUserConig.mUserLOWERLARGESymbolStringHeight = JALRALOR.Properties.Settings.Default.USER_LOWER_LARGE_SYMBOL_STRING_HEIGHT;
            this.wUserConig.mUserLOWERRowCount = JALRALOR.Properties.Settings.Default.USER_LOWER_ROW_COUNT;
            this.wUserConig.mUserLOWERRowHeight = JALRALOR.Properties.Settings.Default.USER_LOWER_ROW_HEIGHT;
            this.wUserConig.mUserLOWERRowProductColmunWidth = JALRALOR.Properties.Settings.Default.USER_LOWER_ROW_PRODUCT_COLUMN_WIDTH;
            this.wUserConig.mUserLOWERRowProductStringHeight = JALRALOR.Properties.Settings.Default.USER_LOWER_ROW_PRODUCT_STRING_HEIGHT;
            this.wUserConig.mUserLOWERRowSymbolColmunWidth = JALRALOR.Properties.Settings.Default.USER_LOWER_ROW_SYMBOL_COLUMN_WIDTH;
            this.wUserConig.mUserLOWERRowSymbolStringHeight = JALRALOR.Properties.Settings.Default.USER_LOWER_ROW_SYMBOL_STRING_HEIGHT;
            // The unit name string height ends the block of values that need no fallback; the path
            // settings below get special handling.
            this.wUserConig.mUserUnitNameStringHeight = JALRALOR.Properties.Settings.Default.USER_UNIT_NAME_STRING_HEIGHT;

            // パス設定
            this.wUserConig.mUserDxfData1stPath = JALRALOR.Properties.Settings.Default.USER_DXFDATA_1ST_PATH;

            // An empty stored path is replaced by the Personal folder, which is written both to
            // the setting and to the struct, then saved at once so the next start finds a
            // non-empty value. A null setting fails the comparison with "" and is copied through
            // unchanged.
            if (JALRALOR.Properties.Settings.Default.USER_DXFDATA_2ND_PATH == "")
            {
                // Environment.SpecialFolder.Personal resolves to the current user's documents
                // folder.
                string tmpPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                JALRALOR.Properties.Settings.Default.USER_DXFDATA_2ND_PATH= tmpPath;
                this.wUserConig.mUserDxfData2ndPath = tmpPath;
                // Each fallback saves on its own, so one startup can call Save up to four times:
                // once for each empty path.
                JALRALOR.Properties.Settings.Default.Save();
            }
            else
            {
                // A non-empty stored value is used as is, without checking that the folder exists.
                this.wUserConig.mUserDxfData2ndPath = JALRALOR.Properties.Settings.Default.USER_DXFDATA_2ND_PATH;
            }

            // Same fallback for the import path. OnStartup later hands this value to
            // AllPreviewManager.ImportFilePath.
            if (JALRALOR.Properties.Settings.Default.USER_IMPORTFILE_SAVE_AND_READ_PATH == "")
            {
                string tmpPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                JALRALOR.Properties.Settings.Default.USER_IMPORTFILE_SAVE_AND_READ_PATH = tmpPath;
                this.wUserConig.mUserImportFilePath = tmpPath;
                JALRALOR.Properties.Settings.Default.Save();
            }
            else
            {
                this.wUserConig.mUserImportFilePath = JALRALOR.Properties.Settings.Default.USER_IMPORTFILE_SAVE_AND_READ_PATH;
            }

            // Same fallback for the settings-file path, which OnStartup passes to
            // AllPreviewManager.SettingsFilePath.
            if (JALRALOR.Properties.Settings.Default.USER_SETTINGSFILE_SAVE_AND_PATH == "")
            {
                string tmpPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                JALRALOR.Properties.Settings.Default.USER_SETTINGSFILE_SAVE_AND_PATH = tmpPath;
                this.wUserConig.mUserSettingsFilePath = tmpPath;
                JALRALOR.Properties.Settings.Default.Save();
            }
            else
            {
                this.wUserConig.mUserSettingsFilePath = JALRALOR.Properties.Settings.Default.USER_SETTINGSFILE_SAVE_AND_PATH;
            }

            // Same fallback for the DXF export path. For example, if USER_DXF_EXPORT_PATH is
            // empty, tmpPath becomes the documents folder and both the setting and
            // mUserDxfFileExportPath take it. OnStartup then passes it to
            // AllPreviewManager.DXFFilePath.
            if (JALRALOR.Properties.Settings.Default.USER_DXF_EXPORT_PATH == "")
            {
                string tmpPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                JALRALOR.Properties.Settings.Default.USER_DXF_EXPORT_PATH = tmpPath;
                this.wUserConig.mUserDxfFileExportPath = tmpPath;
                JALRALOR.Properties.Settings.Default.Save();
            }
            else
            {
                // A non-empty stored export path is used without checking that the folder exists.
                this.wUserConig.mUserDxfFileExportPath = JALRALOR.Properties.Settings.Default.USER_DXF_EXPORT_PATH;
            }
        }

        /// <summary>
        /// アプリケーション終了時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_Exit(object sender, System.Windows.ExitEventArgs e)
        {
            // ユーザーコンフィグファイル情報の保存
            SaveUserConfig();
        }
    }
}
