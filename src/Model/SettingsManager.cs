/*
 * Holds the drawing, frame and path settings in one instance each of DrawingSettings,
 * FrameSettings and PathSettings, created on first access, and passes them in and out as whole
 * struct values. Because the structs are copied, a caller changes a setting by getting it, editing
 * the copy and handing it back to the matching Set method. Export maps both structs field by field
 * into a SettingsFileIO record and writes it. Import reads such a record and, on success, lays its
 * values over copies of the current settings before storing them.
 */
using JALRALOR.StaticClass;

namespace JALRALOR.Model
{
    /// <summary>
    /// 図面設定・枠設定・パス設定の管理クラス
    /// 値は DrawingSettings / FrameSettings / PathSettings に保持し、構造体のコピーで受け渡す。
    /// </summary>
    public class SettingsManager
    {
        // 唯一のインスタンス
        private static SettingsManager mInstance;

        // 設定値の保持クラス
        private DrawingSettings mDrawingSettings;
        private FrameSettings mFrameSettings;
        private PathSettings mPathSettings;

        /// <summary>
        /// Frame sizes are in millimetres; the plot list preview converts dbFrameSizeX and
        /// dbFrameSizeY with ConvMiliToPix. iFrameCountX × iFrameCountY is the number of frames
        /// ClearPlotListData creates, and iFrameCountX alone decides each frame's grid row and
        /// column.
        /// </summary>
        public struct stDrawingSettings
        {
            public int iDrawingSize;                    //作図サイズ
            public int iFrameCountX;                    //割付表数（横）
            public int iFrameCountY;                    //割付表数（縦）
            public double dbStartPosX;                  //開始位置（横）
            public double dbStartPosY;                  //開始位置（縦）
            public bool bIsDispalyFrame;                //枠表示有無
            public double dbFrameSizeX;                 //枠横座標
            public double dbFrameSizeY;                 //枠縦座標
            public bool bAuto;                          //自動設定フラグ
        }

        /// <summary>
        /// The preview also converts the row heights, row symbol column widths and row string
        /// heights from millimetres and scales them. iUpperRowCount and iLowerRowCount are the row
        /// counts each frame gets when the plot list is cleared.
        /// </summary>
        public struct stFrameSettings
        {
            public bool bIsAvailableUpperLargeSymbolColumn;                         //上段大枠記号列の有無
            public double dblUpperLargeSymbolColWidth;                              //上段大枠記号列の横肥大率
            public double dblUpperLargeSymbolStringHeight;                          //上段大枠記号文字サイズ

            public int iUpperRowCount;                                              //上段行数
            public double dblUpperRowHeight;                                        //上段行高さ
            public double dblUpperRowSymbolColWidth;                                //上段行の記号列横拡大率
            public double dblUpperRowProductColWidth;                               //上段行の機器列横拡大率
            public double dblUpperRowSymbolStringHeight;                            //上段行記号部文字サイズ
            public double dblUpperRowProductStringHeight;                           //上段行機器部文字サイズ

            public bool bIsAvailableLowerLargeSymbolColumn;                         //下段大枠記号列の有無
            public double dblLowerLargeSymbolColWidth;                              //下段大枠記号列の横肥大率
            public double dblLowerLargeSymbolStringHeight;                          //下段大枠記号文字サイズ

            public int iLowerRowCount;                                              //下段行数
            public double dblLowerRowHeight;                                        //下段行高さ
            public double dblLowerRowSymbolColWidth;                                //下段行の記号列横拡大率
            public double dblLowerRowProductColWidth;                               //下段行の機器列横拡大率
            public double dblLowerRowSymbolStringHeight;                            //下段行記号部文字サイズ
            public double dblLowerRowProductStringHeight;                           //下段行機器部文字サイズ

            public double dblUnitStringHight;                                       //機器名文字サイズ
        }

        /// <summary>
        /// SearchingManager reads the equipment data and the first DXF folder from str1stPath.
        /// str2ndPath is the fallback folder for thumbnails and the folder for the second DXF
        /// search.
        /// </summary>
        public struct stPathSettings
        {
            public string str1stPath;                     //第一プロット 
            public string str2ndPath;                     //第二プロット 
        };

        /// <summary>
        /// インスタンスの取得
        /// </summary>
        public static SettingsManager Instance
        {
            get
            {
                // PlotListManager and SearchingManager both read their settings through this one
                // lazily created instance.
                if (mInstance == null)
                {
                    mInstance = new SettingsManager();
                }
                return mInstance;
            }
        }

        private SettingsManager()
        {
            mDrawingSettings = new DrawingSettings();
            mFrameSettings = new FrameSettings();
            mPathSettings = new PathSettings();
        }

        /// <summary>図面設定の取得（コピー）</summary>
        public stDrawingSettings GetDrawSettingsData()
        {
            // Returns the struct by value, so edits to the result change nothing until it is
            // passed to SetDrawSettingsData.
            return mDrawingSettings.stDrawingSetting;
        }

        /// <summary>図面設定の登録</summary>
        public void SetDrawSettingsData(stDrawingSettings stData)
        {
            // Only stores the value and notifies nothing; the plot list picks up new frame counts
            // the next time it reads them.
            mDrawingSettings.stDrawingSetting = stData;
        }

        /// <summary>枠設定の取得（コピー）</summary>
        public stFrameSettings GetFrameSettingsData()
        {
            return mFrameSettings.stFrameSettings;
        }

        /// <summary>枠設定の登録</summary>
        public void SetFrameSettingsData(stFrameSettings stData)
        {
            mFrameSettings.stFrameSettings = stData;
        }

        /// <summary>パス設定の取得（コピー）</summary>
        public stPathSettings GetPathSettingsData()
        {
            return mPathSettings.stPathData;
        }

        /// <summary>パス設定の登録</summary>
        public void SetPathSettingsData(stPathSettings stData)
        {
            mPathSettings.stPathData = stData;
        }

        /// <summary>
        /// 図面枠設定ファイル(.zmw)を出力する
        /// </summary>
        /// <param name="strFileName">出力ファイル名</param>
        /// <returns>結果</returns>
        public bool ExportSettingsDataFile(string strFileName)
        {
            stDrawingSettings stDraw = GetDrawSettingsData();
            stFrameSettings stFrame = GetFrameSettingsData();
            SettingsFileIO.stSettingsInfo stInfo = new SettingsFileIO.stSettingsInfo();

            //図面設定を格納
            stInfo.iDrawingSize = stDraw.iDrawingSize;
            // The drawing area's width and height are read from fixed places in this string: three
            // characters at offset 0 and three at offset 6, each parsed as an integer. A string
            // shorter than nine characters makes Substring throw, and non-digits make int.Parse
            // throw.
            string strDrawSize = Utility.ConvDrawSizeDetail(stDraw.iDrawingSize);
            stInfo.iDrawingAreaX = int.Parse(strDrawSize.Substring(0, 3));
            stInfo.iDrawingAreaY = int.Parse(strDrawSize.Substring(6, 3));
            stInfo.iFrameCountX = stDraw.iFrameCountX;
            stInfo.iFrameCountY = stDraw.iFrameCountY;
            stInfo.dbStartPosX = stDraw.dbStartPosX;
            stInfo.dbStartPosY = stDraw.dbStartPosY;
            stInfo.blsFrameDisplay = stDraw.bIsDispalyFrame;
            stInfo.dbFrameSizeX = stDraw.dbFrameSizeX;
            stInfo.dbFrameSizeY = stDraw.dbFrameSizeY;

            //枠設定を格納
            stInfo.dbULargeSymbolColWidth = stFrame.dblUpperLargeSymbolColWidth;
            stInfo.dbULargeSymbolSize = stFrame.dblUpperLargeSymbolStringHeight;
            stInfo.iURowCount = stFrame.iUpperRowCount;
            stInfo.dbURowHeight = stFrame.dblUpperRowHeight;
            stInfo.dbUSymbolColWidth = stFrame.dblUpperRowSymbolColWidth;
            stInfo.dbUProductNameColWidth = stFrame.dblUpperRowProductColWidth;
            stInfo.dbUSymbolSize = stFrame.dblUpperRowSymbolStringHeight;
            stInfo.dbUProductNameSize = stFrame.dblUpperRowProductStringHeight;
            stInfo.dbLLargeSymbolColWidth = stFrame.dblLowerLargeSymbolColWidth;
            stInfo.dbLLargeSymbolSize = stFrame.dblLowerLargeSymbolStringHeight;
            stInfo.iLRowCount = stFrame.iLowerRowCount;
            stInfo.dbLRowHeight = stFrame.dblLowerRowHeight;
            stInfo.dbLSymbolColWidth = stFrame.dblLowerRowSymbolColWidth;
            stInfo.dbLProductNameColWidth = stFrame.dblLowerRowProductColWidth;
            stInfo.dbLSymbolSize = stFrame.dblLowerRowSymbolStringHeight;
            stInfo.dbLProductNameSize = stFrame.dblLowerRowProductStringHeight;
            stInfo.dbUnitNameSize = stFrame.dblUnitStringHight;

            // The result is whatever SettingsFileIO.Export reports; nothing is stored here.
            return SettingsFileIO.Export(strFileName, stInfo);
        }

        /// <summary>
        /// 図面枠設定ファイル(.zmw)を読み込む
        /// 読込みに失敗した時は現在の設定のまま。ファイルに無い項目（大枠記号列の有無など）も現在の値のまま。
        /// </summary>
        /// <param name="strFileName">読込みファイル名</param>
        /// <returns>結果</returns>
        public bool ImportSettingsDataFile(string strFileName)
        {
            bool bResult;
            SettingsFileIO.stSettingsInfo stInfo = SettingsFileIO.Import(strFileName, out bResult);
            if (bResult == false)
            {
                // On failure nothing changes, because neither Set call has run yet.
                return false;
            }

            //図面設定を更新
            stDrawingSettings stDraw = GetDrawSettingsData();
            stDraw.iDrawingSize = stInfo.iDrawingSize;
            stDraw.iFrameCountX = stInfo.iFrameCountX;
            stDraw.iFrameCountY = stInfo.iFrameCountY;
            stDraw.dbStartPosX = stInfo.dbStartPosX;
            stDraw.dbStartPosY = stInfo.dbStartPosY;
            stDraw.bIsDispalyFrame = stInfo.blsFrameDisplay;
            stDraw.dbFrameSizeX = stInfo.dbFrameSizeX;
            stDraw.dbFrameSizeY = stInfo.dbFrameSizeY;

            //枠設定を更新
            stFrameSettings stFrame = GetFrameSettingsData();
            stFrame.dblUpperLargeSymbolColWidth = stInfo.dbULargeSymbolColWidth;
            stFrame.dblUpperLargeSymbolStringHeight = stInfo.dbULargeSymbolSize;
            stFrame.iUpperRowCount = stInfo.iURowCount;
            stFrame.dblUpperRowHeight = stInfo.dbURowHeight;
            stFrame.dblUpperRowSymbolColWidth = stInfo.dbUSymbolColWidth;
            stFrame.dblUpperRowProductColWidth = stInfo.dbUProductNameColWidth;
            stFrame.dblUpperRowSymbolStringHeight = stInfo.dbUSymbolSize;
            stFrame.dblUpperRowProductStringHeight = stInfo.dbUProductNameSize;
            stFrame.dblLowerLargeSymbolColWidth = stInfo.dbLLargeSymbolColWidth;
            stFrame.dblLowerLargeSymbolStringHeight = stInfo.dbLLargeSymbolSize;
            stFrame.iLowerRowCount = stInfo.iLRowCount;
            stFrame.dblLowerRowHeight = stInfo.dbLRowHeight;
            stFrame.dblLowerRowSymbolColWidth = stInfo.dbLSymbolColWidth;
            stFrame.dblLowerRowProductColWidth = stInfo.dbLProductNameColWidth;
            stFrame.dblLowerRowSymbolStringHeight = stInfo.dbLSymbolSize;
            stFrame.dblLowerRowProductStringHeight = stInfo.dbLProductNameSize;
            stFrame.dblUnitStringHight = stInfo.dbUnitNameSize;

            // Both structs are stored only after both are filled, so a successful import replaces
            // the drawing and frame settings together.
            SetDrawSettingsData(stDraw);
            SetFrameSettingsData(stFrame);
            return true;
        }
    }
}
