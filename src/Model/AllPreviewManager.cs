/*
 * Builds, for each frame cell of a preview or print canvas, an illuminance-distribution table read
 * from a per-frame CSV file, and records where its parts sit so they can be written to DXF.
 * AllPreviewManager is a lazily created singleton. It captures the settings, plot-list and title
 * managers when first built and holds per-frame coordinate lists shared across its partial parts.
 * DrawBrightScopeGrid walks the frame grid row by row and picks the plot-list rows for each cell.
 * For each drawn table it reads the CSV, adds a child Canvas with header captions, ruled lines and
 * value labels to that cell's Canvas, and returns each table's height per frame. In preview mode
 * it also appends exactly one stBSGridDXF per visited cell to lstBSGridCordinate, zeroed where no
 * table is drawn. In print mode that list is left as the last preview filled it.
 */
using System;
using System.Collections.Generic;
using WW.Math;
using JALRALOR.StaticClass;
using C1.WPF.C1Report;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Shapes;

namespace JALRALOR.Model
{
    partial class AllPreviewManager
    {
        // ---------------------------------------------------------------------
        // シングルトン・参照するマネージャ
        // ---------------------------------------------------------------------
        private static AllPreviewManager mInstance;
        /// <summary>
        /// Captured once in the constructor; DrawBrightScopeGrid reads the path, frame and drawing
        /// settings through it on every call, so changes to those settings take effect on the next
        /// draw.
        /// </summary>
        private SettingsManager mSettingsMgr;
        /// <summary>
        /// Captured once in the constructor, so the singleton keeps whichever PlotListManager and
        /// TitleManager instances existed when Instance was first read.
        /// </summary>
        private PlotListManager mPlotListMgr;
        private TitleManager mTitleMgr;

        // Ctrl キー押下中フラグ（CtrlOn プロパティの実体）
        private bool bCtrlOn;

        // ---------------------------------------------------------------------
        // 枠ごとの座標リスト（添字＝枠番号－１、位置はプレビュー倍率で割った値）
        // ---------------------------------------------------------------------
        private List<Point3D> lstPlotCD = new List<Point3D>();                  // 姿図の左上（姿図表示エリア内）
        private List<Point3D> lstSpecCD = new List<Point3D>();                  // 仕様の左上（姿図表示エリア内）
        private List<Point3D> lstPlotDrawArea = new List<Point3D>();            // 姿図表示エリアの枠内位置
        private List<Size> lstPlotDrawAreaSize = new List<Size>();              // 姿図表示エリアの大きさ
        private List<stPlotSize> lstPlotCtrlSize = new List<stPlotSize>();      // 姿図コントロールの大きさ
        /// <summary>
        /// Filled only by DrawBrightScopeGrid in preview mode: cleared at the start of the call,
        /// then one entry per visited frame cell in row-major order (row i outer, column j inner).
        /// Cells with no table get a zeroed entry, so an entry's position matches the frame's
        /// position. A print call neither clears nor appends.
        /// </summary>
        private List<stBSGridDXF> lstBSGridCordinate = new List<stBSGridDXF>(); // 照度分布グリッドのDXF用座標
        private List<Point3D> lstFrameCD = new List<Point3D>();                 // 枠の左上（全景プレビュー内）

        /// <summary>
        /// インスタンスの取得（他のマネージャの作成後に作る）
        /// </summary>
        public static AllPreviewManager Instance
        {
            get
            {
                // The first access creates the object. Later accesses return the same one. Because
                // the constructor reads the other managers' Instance properties, the first access
                // fixes which of them this object holds.
                if (mInstance == null)
                {
                    mInstance = new AllPreviewManager();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Private so the only way to get an object is through Instance.
        /// </summary>
        private AllPreviewManager()
        {
            // The three manager references are read here once and kept for the life of the
            // singleton.
            mSettingsMgr = SettingsManager.Instance;
            mPlotListMgr = PlotListManager.Instance;
            mTitleMgr = TitleManager.Instance;
            // The preview scale starts at 1.0, unscaled, until a caller assigns AllPreviewScale.
            AllPreviewScale = 1.0;
            // 枠数分の座標リストを用意する
            ClearCordinateData();
        }

        /// <summary>全景プレビューの倍率</summary>
        public double AllPreviewScale { get; set; }

        /// <summary>入力データ（.spl）の保存・読込フォルダ</summary>
        public string ImportFilePath { get; set; }

        /// <summary>図面枠設定データの保存・読込フォルダ</summary>
        public string SettingsFilePath { get; set; }

        /// <summary>DXF出力フォルダ</summary>
        public string DXFFilePath { get; set; }

        // ---------------------------------------------------------------------
        // 機　能：照度分布グリッドを描画
        // 引　数：[I/ ]Canvas / 配置キャット
        // 　　　：[I/ ]INT / フレームX数
        // 　　　：[I/ ]INT / フレームY数
        // 　　　：[I/ ]List(of stRowData) / 印刷リスト情報
        // 　　　：[I/ ]Double / プレビュー画面の拡大率
        // 戻り値：Double[] / 照度分布グリッド高さ
        // 処　理：
        // ---------------------------------------------------------------------
        private double[] DrawBrightScopeGrid(ref Canvas cv, int iFrameX, int iFrameY,
                                             List<PlotListManager.stRowData> lstPlotListData,
                                             List<PlotListManager.stPlotListRowData> lstPlotListFrameInRowData,
                                             Double dbScale, Boolean bPrint)
        {
            // Declared once for the whole call, outside both frame loops. It becomes true when a
            // frame Canvas is taller than it is wide, and later labels in the table check it to
            // decide whether to add the horizontal squeeze transform.
            Boolean bStretch = false;
            // Receives whether BrightScopeCSV.GetFileInfo read the frame's CSV; only a true result
            // leads to drawing a table.
            Boolean bReadRet;
            // One slot per element of lstPlotListFrameInRowData; that list is used only for this
            // count. Slots of frames where no table is drawn keep the default 0.0. Every write
            // below uses a 1-based frame position minus one, so that position must stay within
            // this length.
            double[] dblRet = new double[lstPlotListFrameInRowData.Count];
            // Holds the first plot-list row matched for the current cell; its range name and
            // display flag decide whether a table is drawn.
            PlotListManager.stRowData stData = default(PlotListManager.stRowData);

            // str1stPath from these settings is the root folder under which the BRIGHTSCOPE folder
            // and the CSV files are looked up.
            SettingsManager.stPathSettings stPathSettingsData = mSettingsMgr.GetPathSettingsData();
            // dblLowerRowHeight from the frame settings is the height of each lower row, used at
            // the end to lift the table above those rows.
            SettingsManager.stFrameSettings stFrameSettingsData = mSettingsMgr.GetFrameSettingsData();
            // iFrameCountX times iFrameCountY from the drawing settings is the threshold that, in
            // print mode, switches to recovering row and column from a running index and to
            // page-relative child indices.
            SettingsManager.stDrawingSettings stDrawingSettingsData = mSettingsMgr.GetDrawSettingsData();

            // Only a preview call resets the DXF coordinate list; a print call leaves the
            // coordinates gathered by the last preview untouched.
            if (!bPrint)
            {
                //　照度分布グリッド情報をクリアする
                lstBSGridCordinate.Clear();
            }

            //　各フレーム情報を随時表示する
            for (int i = 0; i < iFrameY; i++)
            {
                // Row-major traversal: all columns of frame row i before row i+1, which is the
                // order in which lstBSGridCordinate entries and Canvas children are matched.
                for (int j = 0; j < iFrameX; j++)
                {
                    // 1-based frame number in row-major order, equal to i*iFrameX + j + 1. For
                    // example, iFrameX 3, i 1 and j 2 give 2*3 - 3 + 3 = 6, the sixth frame. In
                    // preview it runs from 1 to iFrameX*iFrameY.
                    int iIndexInScretch = (i + 1) * iFrameX - iFrameX + (j + 1);

                    // Print mode may draw a block that does not start at frame 1, so the starting
                    // frame is taken from the data instead of the loop.
                    if (bPrint)
                    {
                        // Reads lstPlotListData[0], so in print mode the list must contain at
                        // least one row. iBeginIndex is the 1-based frame number of that first
                        // row; for example, row 4, column 1 with iFrameX 3 gives 4*3 - 3 + 1 = 10.
                        int iBeginIndex = lstPlotListData[0].iFrameRow * iFrameX - iFrameX + lstPlotListData[0].iFrameCol;

                        // When the first row's frame lies beyond the iFrameX by iFrameY block,
                        // numbering continues from that frame. With iBeginIndex 10, i 0 and j 1
                        // the index becomes 11. Otherwise the plain row-major number from above is
                        // kept.
                        if (iBeginIndex > iFrameX * iFrameY)
                        {
                            iIndexInScretch = iBeginIndex + i * iFrameX + j;
                        }
                    }

                    //　指定されるフレーム行、フレーム列順に印刷リスト情報を抽出する
                    List<PlotListManager.stRowData> lstTemp = new List<PlotListManager.stRowData>();
                    // Rows store 1-based iFrameRow and iFrameCol, hence the minus one against the
                    // 0-based loop counters. Several rows may match one cell: the first supplies
                    // the range name and display flag, and all of them are scanned for lower rows
                    // later.
                    if (!bPrint)
                    {
                        // Preview always addresses cells directly by the loop's row and column.
                        lstTemp = lstPlotListData.FindAll(x => x.iFrameRow - 1 == i && x.iFrameCol - 1 == j);
                    }
                    else
                    {
                        // 印刷の場合
                        if (iIndexInScretch > stDrawingSettingsData.iFrameCountX * stDrawingSettingsData.iFrameCountY)
                        {
                            // Whole rows before this index and the position within the current
                            // row, both against iFrameX.
                            int iLines = (iIndexInScretch) / iFrameX;
                            int iRemaining = (iIndexInScretch) % iFrameX;
                            int iFrameRow = 0;
                            int iFrameCol = 0;

                            // A remainder of zero means the index is the last column of row
                            // iLines: index 12 with iFrameX 3 gives iLines 4, so row 4, column 3.
                            if (iRemaining == 0)
                            {
                                iFrameRow = iLines;
                                iFrameCol = iFrameX;
                            }
                            else
                            {
                                // Otherwise the frame is in the next row and the column comes from
                                // j. Index 11 with iFrameX 3 gives iLines 3 and remainder 2, so
                                // row 4 and column j+1, which is 2 when j is 1.
                                iFrameRow = iLines + 1;
                                iFrameCol = j + 1;
                            }
                            // Selects the rows of the recovered frame; an empty match falls
                            // through to the branch at the end that draws nothing.
                            lstTemp = lstPlotListData.FindAll(x => x.iFrameRow - 1 == iFrameRow - 1 && x.iFrameCol - 1 == iFrameCol - 1);
                        }
                        else
                        {
                            // Within the drawing settings' frame count, print addresses cells
                            // directly, the same way preview does.
                            lstTemp = lstPlotListData.FindAll(x => x.iFrameRow - 1 == i && x.iFrameCol - 1 == j);
                        }
                    }

                    // No matched row means this cell has no plot-list data; the final else branch
                    // records a zeroed DXF entry in preview.
                    if (lstTemp.Count > 0)
                    {
                        // Only the first matching row is read for the range name and display flag;
                        // any others matter only as lower rows.
                        stData = lstTemp[0];// フレーム情報

                        // An empty strBrightScope names no CSV, so no table is drawn. In preview a
                        // zeroed entry still goes into lstBSGridCordinate to keep one entry per
                        // cell, and the result slot stays 0.0.
                        if (stData.strBrightScope == "")
                        {
                            // 照度範囲がない場合、照度範囲グリッドを表示させない
                            if (!bPrint)
                            {
                                //　Grid情報をクリアする
                                stBSGridDXF stBSGrid = new stBSGridDXF();

                                // The grid origin is set to 0,0 for a frame that has no table.
                                stBSGrid.p2d_BSGrid.X = 0;
                                stBSGrid.p2d_BSGrid.Y = 0;

                                lstBSGridCordinate.Add(stBSGrid);
                            }
                        }
                        else
                        {
                            // A named range whose display flag is off is handled like an empty
                            // one. Continue goes to the next column, and since nothing follows the
                            // if chain for this cell, the outcome is the same as falling through.
                            if (!stData.bIsBrightScopeDisplay)
                            {
                                // 照度範囲がチェックされていない場合、照度範囲グリッドを表示させない
                                if (!bPrint)
                                {
                                    //　照度分布グリッド情報をクリアする
                                    stBSGridDXF stBSGrid = new stBSGridDXF();

                                    stBSGrid.p2d_BSGrid.X = 0;
                                    stBSGrid.p2d_BSGrid.Y = 0;

                                    lstBSGridCordinate.Add(stBSGrid);
                                }
                                continue;
                            }

                            // 照度範囲ファイルパス
                            string strFilePath = stPathSettingsData.str1stPath + @"\" + @"BRIGHTSCOPE\" + stData.strBrightScope + ".csv";

                            // 各フレーム情報のCSVファイルの情報
                            BrightScopeCSV.stBrightScopeData stTemp = BrightScopeCSV.GetFileInfo(strFilePath, out bReadRet);

                            // The table is drawn only when the CSV was read; otherwise the preview
                            // records a zeroed entry, as for a frame with no range.
                            if (bReadRet)
                            {
                                // このフレームの下段の行（行位置が 100 を超える行）
                                List<PlotListManager.stRowData> lstPlotListDataB = lstTemp.FindAll(x => x.iLinePos > 100);

                                // The frame cell's own Canvas; the table Canvas is added to it as
                                // a child, and its width and height drive all positions below.
                                Canvas cvBorder;

                                // Preview takes child number iIndexInScretch - 1 of cv as this
                                // frame's Canvas, so cv's children must be frame Canvases in
                                // row-major order. A child that is not a Canvas makes the cast
                                // throw.
                                if (!bPrint)
                                {
                                    // プレビュー画面
                                    cvBorder = (Canvas)cv.Children[iIndexInScretch - 1];
                                }
                                else if (iIndexInScretch > stDrawingSettingsData.iFrameCountX * stDrawingSettingsData.iFrameCountY)
                                {
                                    // iIndexInScretch - (iIndexInScretch - 1) is always 1, so this
                                    // is i*iFrameX + j + 1: the frame's position on the current
                                    // page rather than its running number. For example, i 0 and j
                                    // 1 give 2, so child index 1.
                                    int iChildIndex = (i * iFrameX) + (iIndexInScretch - (iIndexInScretch - 1)) + j;
                                    // Page-relative child index, used because the print canvas
                                    // here is indexed from its own first frame.
                                    cvBorder = (Canvas)cv.Children[iChildIndex - 1];
                                }
                                else
                                {
                                    // Within the first block, the running number and the page
                                    // position coincide.
                                    cvBorder = (Canvas)cv.Children[iIndexInScretch - 1];
                                }

                                // The Canvas that holds the whole table. It takes the frame's
                                // width, so every column position below, written as a fraction of
                                // cvBorder.Width, scales with the frame.
                                Canvas cvBSGrid = new Canvas();
                                // Only the width is set; the table's vertical extent comes from
                                // the row pitch and the row count.
                                cvBSGrid.Width = cvBorder.Width;

                                //　文字の高さを取得する
                                double dbFontHeight = 4.251968503937008 * dbScale;

                                //　照度分布グリッド用DXF情報
                                stBSGridDXF stBSGrid = new stBSGridDXF();
                                //　照度分布グリッド用DXFの表座標情報
                                stBSGrid.iclTableDataCD = new List<stTableDataCD>();
                                //　照度分布グリッド用DXFの横線情報
                                stBSGrid.lstHLineCD = new List<Point2D>();
                                //　照度分布グリッド用DXFの縦線情報・開始位置情報
                                stBSGrid.lstVLineCD_Start = new List<Point2D>();
                                //　照度分布グリッド用DXFの縦線情報・終了位置情報
                                stBSGrid.lstVLineCD_End = new List<Point2D>();

                                //ラベル③－１「ランプ」
                                Label lbLamp01 = new Label();

                                // The caption is a fixed label plus the CSV's lamp value,
                                // separated by a space.
                                lbLamp01.Content = "ﾗﾝﾌﾟ " + stTemp.strLamp;

                                // FormattedText measures the caption in Meiryo at the scaled font
                                // height. The label's Height and Width are then set from this
                                // measurement, so the box fits the drawn text exactly.
                                FormattedText ftText_lbLamp01 = new FormattedText((string)lbLamp01.Content,
                                                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                                                  FlowDirection.LeftToRight,
                                                                                  new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                  dbFontHeight, Brushes.White);

                                // The font size must equal the height used in the measurement
                                // above, or the measured box and the drawn text would differ.
                                lbLamp01.FontSize = dbFontHeight;
                                lbLamp01.HorizontalContentAlignment = HorizontalAlignment.Left;
                                lbLamp01.VerticalAlignment = VerticalAlignment.Center;
                                // Zero margin and padding make the label box equal the measured
                                // text box, so positions computed from it are exact.
                                lbLamp01.Margin = new Thickness(0);
                                lbLamp01.Padding = new Thickness(0);
                                // This height is the row pitch for the whole table. The header
                                // row, the outer rectangle, the horizontal rules, each text row,
                                // the table's placement and the returned height all step by
                                // lbLamp01.Height.
                                lbLamp01.Height = ftText_lbLamp01.Height;
                                lbLamp01.Width = ftText_lbLamp01.Width;

                                //ラベル③－２「光束」
                                Label lbLuminousFlux02 = new Label();

                                // The second caption pairs the luminous-flux value with its label
                                // and is measured and sized exactly like the lamp caption.
                                lbLuminousFlux02.Content = "光束 " + stTemp.strLuminousFlux;

                                FormattedText ftText_lbLuminousFlux02 = new FormattedText((string)lbLuminousFlux02.Content,
                                                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                                                  FlowDirection.LeftToRight,
                                                                                  new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                  dbFontHeight, Brushes.White);

                                // Same font size as the measurement, so the label's assigned Width
                                // and Height match the text.
                                lbLuminousFlux02.FontSize = dbFontHeight;
                                lbLuminousFlux02.HorizontalContentAlignment = HorizontalAlignment.Left;
                                lbLuminousFlux02.VerticalAlignment = VerticalAlignment.Center;
                                lbLuminousFlux02.Margin = new Thickness(0);
                                lbLuminousFlux02.Padding = new Thickness(0);
                                // Its measured size is kept, but the table's row pitch still comes
                                // only from the lamp caption.
                                lbLuminousFlux02.Height = ftText_lbLuminousFlux02.Height;
                                lbLuminousFlux02.Width = ftText_lbLuminousFlux02.Width;

                                //ラベル③－３「光束比」
                                Label lbLuminousFluxRatio03 = new Label();

                                // The third caption shows the flux-ratio value; sizing follows the
                                // same measure-then-assign pattern.
                                lbLuminousFluxRatio03.Content = "光束比 " + stTemp.strLuminousFluxRatio;

                                FormattedText ftText_lbLuminousFluxRatio03 = new FormattedText((string)lbLuminousFluxRatio03.Content,
                                                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                                                  FlowDirection.LeftToRight,
                                                                                  new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                  dbFontHeight, Brushes.White);

                                lbLuminousFluxRatio03.FontSize = dbFontHeight;
                                lbLuminousFluxRatio03.HorizontalContentAlignment = HorizontalAlignment.Left;
                                lbLuminousFluxRatio03.VerticalAlignment = VerticalAlignment.Center;
                                lbLuminousFluxRatio03.Margin = new Thickness(0);
                                lbLuminousFluxRatio03.Padding = new Thickness(0);
                                lbLuminousFluxRatio03.Height = ftText_lbLuminousFluxRatio03.Height;
                                lbLuminousFluxRatio03.Width = ftText_lbLuminousFluxRatio03.Width;

                                //ラベル③－４「保守率」
                                Label lbLightLossFactor04 = new Label();

                                // The fourth caption shows the maintenance-factor value, sized the
                                // same way.
                                lbLightLossFactor04.Content = "保守率 " + stTemp.strLightLossFactor;

                                FormattedText ftText_lbLightLossFactor04 = new FormattedText((string)lbLightLossFactor04.Content,
                                                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                                                  FlowDirection.LeftToRight,
                                                                                  new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                  dbFontHeight, Brushes.White);

                                lbLightLossFactor04.FontSize = dbFontHeight;
                                lbLightLossFactor04.HorizontalContentAlignment = HorizontalAlignment.Left;
                                lbLightLossFactor04.VerticalAlignment = VerticalAlignment.Center;
                                lbLightLossFactor04.Margin = new Thickness(0);
                                lbLightLossFactor04.Padding = new Thickness(0);
                                lbLightLossFactor04.Height = ftText_lbLightLossFactor04.Height;
                                lbLightLossFactor04.Width = ftText_lbLightLossFactor04.Width;

                                //ラベル③－５「廊下巾」
                                Label lbCorridorWidth05 = new Label();

                                // The fifth caption shows the corridor-width value, sized the same
                                // way.
                                lbCorridorWidth05.Content = "廊下巾 " + stTemp.strCorridorWidth;

                                FormattedText ftText_lbCorridorWidth05 = new FormattedText((string)lbCorridorWidth05.Content,
                                                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                                                  FlowDirection.LeftToRight,
                                                                                  new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                  dbFontHeight, Brushes.White);

                                lbCorridorWidth05.FontSize = dbFontHeight;
                                lbCorridorWidth05.HorizontalContentAlignment = HorizontalAlignment.Left;
                                lbCorridorWidth05.VerticalAlignment = VerticalAlignment.Center;
                                lbCorridorWidth05.Margin = new Thickness(0);
                                lbCorridorWidth05.Padding = new Thickness(0);
                                lbCorridorWidth05.Height = ftText_lbCorridorWidth05.Height;
                                lbCorridorWidth05.Width = ftText_lbCorridorWidth05.Width;

                                //ラベル③－６「照度範囲」
                                Label lbBrightScope06 = new Label();

                                // The sixth caption shows the range name read from the CSV. Unlike
                                // the other five, no Height or Width is assigned to it, so WPF
                                // sizes this label from its content.
                                lbBrightScope06.Content = "照度範囲 " + stTemp.strBrightScope;

                                FormattedText ftText_lbBrightScope06 = new FormattedText((string)lbCorridorWidth05.Content,
                                                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                                                  FlowDirection.LeftToRight,
                                                                                  new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                  dbFontHeight, Brushes.White);

                                lbBrightScope06.FontSize = dbFontHeight;
                                lbBrightScope06.HorizontalContentAlignment = HorizontalAlignment.Left;
                                lbBrightScope06.VerticalAlignment = VerticalAlignment.Center;
                                lbBrightScope06.Margin = new Thickness(0);
                                lbBrightScope06.Padding = new Thickness(0);

                                // サイズ調整
                                double dbScaleRate = 1;
                                // Frames taller than they are wide get their text squeezed
                                // horizontally by width divided by height. For example, a frame
                                // 200 wide and 400 high gives a rate of 0.5. Square and landscape
                                // frames keep a rate of 1 and get no transform.
                                if (cvBorder.Height > cvBorder.Width)
                                {
                                    bStretch = true;

                                    // Always below 1 inside this branch, because the height
                                    // exceeds the width.
                                    dbScaleRate = cvBorder.Width / cvBorder.Height;

                                    #region ストレッチ設定

                                    // ストレッチ設定
                                    TransformGroup tfTransformGroup = new TransformGroup();
                                    // Scales X only; the skew and rotate children keep their
                                    // default values and change nothing.
                                    ScaleTransform tfScaleTransform = new ScaleTransform(dbScaleRate, 1);
                                    SkewTransform tfSkewTransform = new SkewTransform();
                                    RotateTransform tfRotateTransform = new RotateTransform();
                                    tfTransformGroup.Children.Add(tfScaleTransform);
                                    tfTransformGroup.Children.Add(tfSkewTransform);
                                    tfTransformGroup.Children.Add(tfRotateTransform);
                                    // One TransformGroup instance is shared by all six captions.
                                    // As a render transform it narrows the drawn text without
                                    // changing the layout size or the Canvas positions set below,
                                    // so the stored DXF coordinates are unaffected.
                                    lbLamp01.RenderTransform = tfTransformGroup;
                                    lbLuminousFlux02.RenderTransform = tfTransformGroup;
                                    lbLuminousFluxRatio03.RenderTransform = tfTransformGroup;
                                    lbLightLossFactor04.RenderTransform = tfTransformGroup;
                                    lbCorridorWidth05.RenderTransform = tfTransformGroup;
                                    lbBrightScope06.RenderTransform = tfTransformGroup;

                                    #endregion
                                }

                                #region ストレッチ文字

                                //　ラベル③－１「ランプ」
                                Canvas.SetTop(lbLamp01, 0);
                                // The lamp caption starts 4 units in from the left edge, and the
                                // DXF record below stores the same point.
                                Canvas.SetLeft(lbLamp01, 4);
                                cvBSGrid.Children.Add(lbLamp01);

                                //　Grid情報の文字の情報をセットする
                                //　器具名称「ランプ」
                                stBSGrid.p2d_Lamp.X = 4;
                                stBSGrid.p2d_Lamp.Y = 0;

                                //　ラベル③－２「光束」
                                Canvas.SetTop(lbLuminousFlux02, 0);
                                // The remaining captions sit at fixed fractions of the table
                                // width: 25, 40, 55, 70 and 85 percent. With a width of 200 the
                                // flux caption starts at x 50.
                                Canvas.SetLeft(lbLuminousFlux02, cvBSGrid.Width * 0.25);
                                cvBSGrid.Children.Add(lbLuminousFlux02);

                                //　Grid情報の文字の情報をセットする
                                //　器具名称「光束」
                                stBSGrid.p2d_LuminousFlux.X = cvBSGrid.Width * 0.25;
                                stBSGrid.p2d_LuminousFlux.Y = 0;

                                //　ラベル③－３「光束比」
                                Canvas.SetTop(lbLuminousFluxRatio03, 0);
                                // At 40 percent, x 80 for a width of 200.
                                Canvas.SetLeft(lbLuminousFluxRatio03, cvBSGrid.Width * 0.40);
                                cvBSGrid.Children.Add(lbLuminousFluxRatio03);

                                //　Grid情報の文字の情報をセットする
                                //　器具名称「光束比」
                                stBSGrid.p2d_LuminousFluxRatio.X = cvBSGrid.Width * 0.40;
                                stBSGrid.p2d_LuminousFluxRatio.Y = 0;

                                //　ラベル③－４「保守率」
                                Canvas.SetTop(lbLightLossFactor04, 0);
                                // At 55 percent, x 110 for a width of 200.
                                Canvas.SetLeft(lbLightLossFactor04, cvBSGrid.Width * 0.55);
                                cvBSGrid.Children.Add(lbLightLossFactor04);

                                //　Grid情報の文字の情報をセットする
                                //　器具名称「保守率」
                                stBSGrid.p2d_LightLossFactor.X = cvBSGrid.Width * 0.55;
                                stBSGrid.p2d_LightLossFactor.Y = 0;

                                //　ラベル③－５「廊下巾」
                                Canvas.SetTop(lbCorridorWidth05, 0);
                                // At 70 percent, x 140 for a width of 200.
                                Canvas.SetLeft(lbCorridorWidth05, cvBSGrid.Width * 0.70);
                                cvBSGrid.Children.Add(lbCorridorWidth05);

                                //　Grid情報の文字の情報をセットする
                                //　器具名称「廊下巾」
                                stBSGrid.p2d_CorridorWidth.X = cvBSGrid.Width * 0.70;
                                stBSGrid.p2d_CorridorWidth.Y = 0;

                                //　ラベル③－６「照度範囲」
                                Canvas.SetTop(lbBrightScope06, 0);
                                // At 85 percent, x 170 for a width of 200.
                                Canvas.SetLeft(lbBrightScope06, cvBSGrid.Width * 0.85);
                                cvBSGrid.Children.Add(lbBrightScope06);

                                //　Grid情報の文字の情報をセットする
                                //　器具名称「照度範囲」
                                stBSGrid.p2d_BrightScope.X = cvBSGrid.Width * 0.85;
                                stBSGrid.p2d_BrightScope.Y = 0;

                                #endregion

                                //　表の行数を取得する
                                int iRowCount = stTemp.iclTableData.Count;
                                //　表全体の線の太さを取得する
                                double dbThickness = 1 * dbScale;
                                //　表全体（外枠線）を作る
                                Rectangle rect = new Rectangle();
                                // The outer border spans the full frame width and one row pitch
                                // per CSV table row. It starts one pitch down so the header
                                // captions sit above it: five rows at pitch 10 give a box from y
                                // 10 to y 60. An empty table gives a zero-height box.
                                rect.Width = cvBorder.Width;
                                rect.Height = iRowCount * lbLamp01.Height;
                                // The line weight follows the preview scale, so it stays in
                                // proportion when zoomed.
                                rect.StrokeThickness = dbThickness;
                                rect.Stroke = new SolidColorBrush(Colors.Black);
                                Canvas.SetTop(rect, lbLamp01.Height);
                                Canvas.SetLeft(rect, 0);
                                //　Grid情報の表全体（外枠線）の情報をセットする
                                stBSGrid.p2d_Rect.X = 0;
                                stBSGrid.p2d_Rect.Y = lbLamp01.Height;

                                cvBSGrid.Children.Add(rect);

                                //　横線をセットする
                                double dbHPos = lbLamp01.Height * 2;
                                // Draws iRowCount - 1 separators between table rows, starting at
                                // twice the pitch, the bottom of the first table row. With pitch
                                // 10 and five rows they fall at y 20, 30, 40 and 50. With one row
                                // or none, no lines are drawn.
                                for (int k = 0; k < iRowCount - 1; k++)
                                {
                                    // The check looks at the row below the line. If that row has a
                                    // name, the separator spans the full width.
                                    if (stTemp.iclTableData[k + 1].strName != "")
                                    {
                                        Line line = new Line();
                                        line.Stroke = new SolidColorBrush(Colors.Black);
                                        line.StrokeThickness = dbThickness;
                                        line.SnapsToDevicePixels = true;
                                        line.X1 = 0;
                                        line.Y1 = dbHPos;
                                        line.X2 = cvBorder.Width;
                                        line.Y2 = dbHPos;
                                        
                                        // Only the start point is stored for DXF; every horizontal
                                        // rule ends at the frame width.
                                        Point2D p2dOut1 = new Point2D(0, dbHPos);
                                        stBSGrid.lstHLineCD.Add(p2dOut1);

                                        cvBSGrid.Children.Add(line);
                                    }
                                    else
                                    {
                                        // A row with an empty name continues the group above, so
                                        // its top separator starts at 18 percent of the width (0.3
                                        // times 0.6). That leaves the name cell merged across the
                                        // group; with a width of 200 the line starts at x 36.
                                        Line line = new Line();
                                        line.Stroke = new SolidColorBrush(Colors.Black);
                                        line.StrokeThickness = dbThickness;
                                        line.SnapsToDevicePixels = true;
                                        line.X1 = cvBorder.Width * 0.3 * 0.6;
                                        line.Y1 = dbHPos;
                                        line.X2 = cvBorder.Width;
                                        line.Y2 = dbHPos;

                                        Point2D p2dOut1 = new Point2D(cvBorder.Width * 0.3 * 0.6, dbHPos);
                                        stBSGrid.lstHLineCD.Add(p2dOut1);

                                        cvBSGrid.Children.Add(line);
                                    }

                                    // Moves to the boundary below the next table row.
                                    dbHPos += lbLamp01.Height;
                                }

                                //　縦線をセットする
                                double dbVPos = cvBorder.Width * 0.3;
                                // Nine vertical rules: the first divides the name and sub-name
                                // columns, and the other eight mark the left edges of the eight
                                // value columns. The rectangle supplies the outer right edge.
                                for (int k = 0; k < 9; k++)
                                {
                                    if (k == 0)
                                    {
                                        Line line = new Line();
                                        line.Stroke = new SolidColorBrush(Colors.Black);
                                        line.StrokeThickness = dbThickness;
                                        line.SnapsToDevicePixels = true;
                                        // The name/sub-name divider at 18 percent of the width
                                        // starts at the bottom of the first table row, so the
                                        // first row's name spans both columns. With width 200,
                                        // pitch 10 and five rows it runs from (36,20) to (36,60).
                                        line.X1 = dbVPos * 0.6;
                                        line.Y1 = lbLamp01.Height * 2;     //開始座標
                                        line.X2 = dbVPos * 0.6;
                                        line.Y2 = iRowCount * lbLamp01.Height + lbLamp01.Height;           //終了座標

                                        Point2D p2dOut1 = new Point2D(dbVPos * 0.6, lbLamp01.Height * 2);            //開始座標
                                        Point2D p2dOut2 = new Point2D(dbVPos * 0.6, iRowCount * lbLamp01.Height + lbLamp01.Height); //終了座標
                                        stBSGrid.lstVLineCD_Start.Add(p2dOut1);
                                        stBSGrid.lstVLineCD_End.Add(p2dOut2);

                                        cvBSGrid.Children.Add(line);

                                        // Resets to the 30 percent position, which dbVPos already
                                        // holds, so the next rule starts the value columns there.
                                        dbVPos = cvBorder.Width * 0.3;
                                    }
                                    else
                                    {
                                        //　器具高さの高さ列の右側枠線
                                        Line line = new Line();
                                        line.Stroke = new SolidColorBrush(Colors.Black);
                                        line.StrokeThickness = dbThickness;
                                        line.SnapsToDevicePixels = true;
                                        line.X1 = dbVPos;
                                        // On screen these rules start one unit below the header
                                        // row's bottom (pitch + 1), while the DXF start point
                                        // below uses the pitch without the extra unit.
                                        line.Y1 = lbLamp01.Height + 1; //ヘッダー行を除外
                                        line.X2 = dbVPos;
                                        line.Y2 = iRowCount * lbLamp01.Height + lbLamp01.Height;   //終了座標

                                        // Each vertical rule's start and end are stored in two
                                        // parallel lists, so a DXF writer pairs them by position.
                                        Point2D p2dOut1 = new Point2D(dbVPos, lbLamp01.Height);            //開始座標
                                        Point2D p2dOut2 = new Point2D(dbVPos, iRowCount * lbLamp01.Height + lbLamp01.Height); //終了座標
                                        stBSGrid.lstVLineCD_Start.Add(p2dOut1);
                                        stBSGrid.lstVLineCD_End.Add(p2dOut2);

                                        cvBSGrid.Children.Add(line);

                                        // Steps by one eighth of the remaining 70 percent. With a
                                        // width of 200 the rules fall at x 60, 77.5, 95 and so on
                                        // up to 182.5, and the rectangle's right edge at 200
                                        // closes the last column.
                                        dbVPos += (cvBorder.Width * 0.7) / 8;
                                    }
                                }

                                //　文字をセットする
                                int iCase = 0;
                                // dbTextPosX and dbTextPosY are the text cursor. X moves across a
                                // row and is reset to 0 after each row.
                                double dbTextPosX = 0;
                                // Y starts at the first table row, one pitch below the top, and
                                // advances one pitch per CSV row, matching the horizontal rules.
                                double dbTextPosY = lbLamp01.Height;

                                foreach (BrightScopeCSV.stTableData stTableData in stTemp.iclTableData)
                                {
                                    stTableDataCD stTableDataCD = new stTableDataCD();

                                    // Rows are recognised by their name text. A named row sets
                                    // iCase, the group that following rows with an empty name
                                    // belong to, and that group decides whether a continuation row
                                    // also shows a sub-name label.
                                    switch (stTableData.strName)
                                    {
                                        #region Case 1
                                        //　１行目の場合
                                        case "器具高さ(m)":
                                            {
                                                // Height row: only the name label is drawn, then the
                                                // cursor jumps to the 30 percent column where the
                                                // eight values start.
                                                iCase = 0;

                                                //　器具高さの行
                                                Label lbHeight = new Label();
                                                lbHeight.Content = stTableData.strName;

                                                // This measurement is not used to size the label;
                                                // only FontSize, alignment and spacing are set, so
                                                // WPF sizes the label from its content.
                                                FormattedText ftText_lbHeight = new FormattedText((string)lbHeight.Content,
                                                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                                                  FlowDirection.LeftToRight,
                                                                                  new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                  dbFontHeight, Brushes.White);

                                                lbHeight.FontSize = dbFontHeight;
                                                lbHeight.HorizontalContentAlignment = HorizontalAlignment.Left;
                                                lbHeight.VerticalAlignment = VerticalAlignment.Center;
                                                lbHeight.Margin = new Thickness(0);
                                                lbHeight.Padding = new Thickness(0);

                                                //　ストレッチ
                                                if (bStretch)
                                                {

                                                    // Same squeeze rate as the header captions, but each
                                                    // table label gets its own TransformGroup instance.
                                                    TransformGroup tfTransformGroup = new TransformGroup();
                                                    ScaleTransform tfScaleTransform = new ScaleTransform(dbScaleRate, 1);
                                                    SkewTransform tfSkewTransform = new SkewTransform();
                                                    RotateTransform tfRotateTransform = new RotateTransform();
                                                    tfTransformGroup.Children.Add(tfScaleTransform);
                                                    tfTransformGroup.Children.Add(tfSkewTransform);
                                                    tfTransformGroup.Children.Add(tfRotateTransform);
                                                    lbHeight.RenderTransform = tfTransformGroup;

                                                }

                                                Canvas.SetTop(lbHeight, dbTextPosY);
                                                // The +1 keeps the name text one unit clear of the
                                                // left border, and the DXF point repeats the same
                                                // offset.
                                                Canvas.SetLeft(lbHeight, dbTextPosX + 1);

                                                //　Grid情報の文字の情報をセットする
                                                Point2D p2dOut1 = new Point2D(dbTextPosX + 1, dbTextPosY);
                                                stTableDataCD.p2d_Name = p2dOut1;

                                                cvBSGrid.Children.Add(lbHeight);

                                                //　次列の位置
                                                dbTextPosX = cvBorder.Width * 0.30;

                                                break;
                                            }
                                        #endregion
                                        //　2行目の場合
                                        case "単体配置":
                                            {
                                                // Single-placement group: the name goes at the left,
                                                // then a sub-name is centred in the column from 18
                                                // to 30 percent, then the values follow.
                                                iCase = 1;

                                                //　「単体配置」の「配灯・配光記号」行
                                                Label lbTanPatternSymbol = new Label();
                                                lbTanPatternSymbol.Content = stTableData.strName;

                                                FormattedText ftText_lbTanPatternSymbol = new FormattedText((string)lbTanPatternSymbol.Content,
                                                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                                                  FlowDirection.LeftToRight,
                                                                                  new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                  dbFontHeight, Brushes.White);

                                                lbTanPatternSymbol.FontSize = dbFontHeight;
                                                lbTanPatternSymbol.HorizontalContentAlignment = HorizontalAlignment.Left;
                                                lbTanPatternSymbol.VerticalAlignment = VerticalAlignment.Center;
                                                lbTanPatternSymbol.Margin = new Thickness(0);
                                                lbTanPatternSymbol.Padding = new Thickness(0);

                                                //　ストレッチ
                                                if (bStretch)
                                                {

                                                    TransformGroup tfTransformGroup = new TransformGroup();
                                                    ScaleTransform tfScaleTransform = new ScaleTransform(dbScaleRate, 1);
                                                    SkewTransform tfSkewTransform = new SkewTransform();
                                                    RotateTransform tfRotateTransform = new RotateTransform();
                                                    tfTransformGroup.Children.Add(tfScaleTransform);
                                                    tfTransformGroup.Children.Add(tfSkewTransform);
                                                    tfTransformGroup.Children.Add(tfRotateTransform);
                                                    lbTanPatternSymbol.RenderTransform = tfTransformGroup;

                                                }

                                                Canvas.SetTop(lbTanPatternSymbol, dbTextPosY);
                                                Canvas.SetLeft(lbTanPatternSymbol, dbTextPosX + 1);
                                                cvBSGrid.Children.Add(lbTanPatternSymbol);

                                                //　Grid情報の文字の情報をセットする
                                                Point2D p2dOut1 = new Point2D(dbTextPosX + 1, dbTextPosY);
                                                stTableDataCD.p2d_Name = p2dOut1;

                                                //　次列の位置
                                                dbTextPosX = cvBorder.Width * 0.30 * 0.6;

                                                //　１列目の単体配置の情報
                                                Label lbPattern = new Label();
                                                // The sub-name comes from the same CSV row as the
                                                // name.
                                                lbPattern.Content = stTableData.strSubName;

                                                FormattedText ftText_lbPattern = new FormattedText((string)lbPattern.Content,
                                                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                                                  FlowDirection.LeftToRight,
                                                                                  new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                  dbFontHeight, Brushes.White);

                                                lbPattern.FontSize = dbFontHeight;
                                                // Centred content combined with the fixed width
                                                // below puts the text in the middle of the sub-name
                                                // column.
                                                lbPattern.HorizontalContentAlignment = HorizontalAlignment.Center;
                                                lbPattern.VerticalAlignment = VerticalAlignment.Center;
                                                lbPattern.Margin = new Thickness(0);
                                                // The fixed width is 12 percent of the frame (0.3W -
                                                // 0.18W), the span between the divider and the first
                                                // value column. With a width of 200 the label is 24
                                                // wide and starts at x 36.
                                                lbPattern.Width = cvBorder.Width * 0.30 - (cvBorder.Width * 0.30 * 0.6);
                                                lbPattern.Padding = new Thickness(0);

                                                //　ストレッチ
                                                if (bStretch)
                                                {

                                                    TransformGroup tfTransformGroup = new TransformGroup();
                                                    ScaleTransform tfScaleTransform = new ScaleTransform(dbScaleRate, 1);
                                                    SkewTransform tfSkewTransform = new SkewTransform();
                                                    RotateTransform tfRotateTransform = new RotateTransform();
                                                    tfTransformGroup.Children.Add(tfScaleTransform);
                                                    tfTransformGroup.Children.Add(tfSkewTransform);
                                                    tfTransformGroup.Children.Add(tfRotateTransform);
                                                    lbPattern.RenderTransform = tfTransformGroup;

                                                }

                                                Canvas.SetTop(lbPattern, dbTextPosY);
                                                // Placed exactly at the divider position, with no +1
                                                // offset, because the text is centred inside the
                                                // fixed width.
                                                Canvas.SetLeft(lbPattern, dbTextPosX);
                                                cvBSGrid.Children.Add(lbPattern);

                                                //　Grid情報の文字の情報をセットする
                                                Point2D p2dOut3 = new Point2D(dbTextPosX, dbTextPosY);
                                                stTableDataCD.p2d_SubName = p2dOut3;

                                                //　次列の位置
                                                dbTextPosX = cvBorder.Width * 0.30;

                                                break;
                                            }
                                        #region Case 3
                                        //　3行目の場合
                                        case "直線配置":
                                            {
                                                // Straight-line group: the same name, sub-name and
                                                // value layout as the single-placement row; only
                                                // iCase differs, which routes its continuation rows
                                                // to case 2.
                                                iCase = 2;

                                                //　「直線・長方形配置」の「配灯・配光記号」行
                                                Label lbLSPatternSymbol = new Label();
                                                lbLSPatternSymbol.Content = stTableData.strName;

                                                FormattedText ftText_lbLSPatternSymbol = new FormattedText((string)lbLSPatternSymbol.Content,
                                                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                                                  FlowDirection.LeftToRight,
                                                                                  new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                  dbFontHeight, Brushes.White);

                                                lbLSPatternSymbol.FontSize = dbFontHeight;
                                                lbLSPatternSymbol.HorizontalContentAlignment = HorizontalAlignment.Left;
                                                lbLSPatternSymbol.VerticalAlignment = VerticalAlignment.Center;
                                                lbLSPatternSymbol.Margin = new Thickness(0);
                                                lbLSPatternSymbol.Padding = new Thickness(0);

                                                //　ストレッチ
                                                if (bStretch)
                                                {

                                                    TransformGroup tfTransformGroup = new TransformGroup();
                                                    ScaleTransform tfScaleTransform = new ScaleTransform(dbScaleRate, 1);
                                                    SkewTransform tfSkewTransform = new SkewTransform();
                                                    RotateTransform tfRotateTransform = new RotateTransform();
                                                    tfTransformGroup.Children.Add(tfScaleTransform);
                                                    tfTransformGroup.Children.Add(tfSkewTransform);
                                                    tfTransformGroup.Children.Add(tfRotateTransform);
                                                    lbLSPatternSymbol.RenderTransform = tfTransformGroup;

                                                }

                                                Canvas.SetTop(lbLSPatternSymbol, dbTextPosY);
                                                Canvas.SetLeft(lbLSPatternSymbol, dbTextPosX + 1);
                                                cvBSGrid.Children.Add(lbLSPatternSymbol);

                                                //　Grid情報の文字の情報をセットする
                                                Point2D p2dOut1 = new Point2D(dbTextPosX + 1, dbTextPosY);
                                                stTableDataCD.p2d_Name = p2dOut1;

                                                //　次列の位置
                                                dbTextPosX = cvBorder.Width * 0.30 * 0.6;

                                                //　「直線・長方形配置」の「器具配置間隔」行
                                                Label lbLSInstallationInterval = new Label();
                                                // The sub-name of the straight-line row, laid out in
                                                // the 12 percent column like the single-placement
                                                // sub-name.
                                                lbLSInstallationInterval.Content = stTableData.strSubName;

                                                FormattedText ftText_lbLSInstallationInterval = new FormattedText((string)lbLSInstallationInterval.Content,
                                                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                                                  FlowDirection.LeftToRight,
                                                                                  new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                  dbFontHeight, Brushes.White);

                                                lbLSInstallationInterval.FontSize = dbFontHeight;
                                                lbLSInstallationInterval.HorizontalContentAlignment = HorizontalAlignment.Center;
                                                lbLSInstallationInterval.VerticalAlignment = VerticalAlignment.Center;
                                                lbLSInstallationInterval.Margin = new Thickness(0);
                                                // The same 12 percent width keeps this sub-name
                                                // column aligned with the other groups.
                                                lbLSInstallationInterval.Width = cvBorder.Width * 0.30 - (cvBorder.Width * 0.30 * 0.6);
                                                lbLSInstallationInterval.Padding = new Thickness(0);

                                                //　ストレッチ
                                                if (bStretch)
                                                {

                                                    TransformGroup tfTransformGroup = new TransformGroup();
                                                    ScaleTransform tfScaleTransform = new ScaleTransform(dbScaleRate, 1);
                                                    SkewTransform tfSkewTransform = new SkewTransform();
                                                    RotateTransform tfRotateTransform = new RotateTransform();
                                                    tfTransformGroup.Children.Add(tfScaleTransform);
                                                    tfTransformGroup.Children.Add(tfSkewTransform);
                                                    tfTransformGroup.Children.Add(tfRotateTransform);
                                                    lbLSInstallationInterval.RenderTransform = tfTransformGroup;

                                                }

                                                Canvas.SetTop(lbLSInstallationInterval, dbTextPosY);
                                                Canvas.SetLeft(lbLSInstallationInterval, dbTextPosX);
                                                cvBSGrid.Children.Add(lbLSInstallationInterval);

                                                //　Grid情報の文字の情報をセットする
                                                Point2D p2dOut3 = new Point2D(dbTextPosX, dbTextPosY);
                                                stTableDataCD.p2d_SubName = p2dOut3;

                                                //　次列の位置
                                                dbTextPosX = cvBorder.Width * 0.30;

                                                break;
                                            }
                                        #endregion
                                        //　4行目の場合
                                        case "四角配置":
                                            {
                                                // Square-placement group: the same three-part
                                                // layout, with iCase 3 for its continuation rows.
                                                iCase = 3;

                                                //　「四角配置」の「配灯・配光記号」行
                                                Label lbSQPatternSymbol = new Label();
                                                lbSQPatternSymbol.Content = stTableData.strName;

                                                FormattedText ftText_lbSQPatternSymbol = new FormattedText((string)lbSQPatternSymbol.Content,
                                                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                                                  FlowDirection.LeftToRight,
                                                                                  new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                  dbFontHeight, Brushes.White);

                                                lbSQPatternSymbol.FontSize = dbFontHeight;
                                                lbSQPatternSymbol.HorizontalContentAlignment = HorizontalAlignment.Left;
                                                lbSQPatternSymbol.VerticalAlignment = VerticalAlignment.Center;
                                                lbSQPatternSymbol.Margin = new Thickness(0);
                                                lbSQPatternSymbol.Padding = new Thickness(0);

                                                //　ストレッチ
                                                if (bStretch)
                                                {

                                                    TransformGroup tfTransformGroup = new TransformGroup();
                                                    ScaleTransform tfScaleTransform = new ScaleTransform(dbScaleRate, 1);
                                                    SkewTransform tfSkewTransform = new SkewTransform();
                                                    RotateTransform tfRotateTransform = new RotateTransform();
                                                    tfTransformGroup.Children.Add(tfScaleTransform);
                                                    tfTransformGroup.Children.Add(tfSkewTransform);
                                                    tfTransformGroup.Children.Add(tfRotateTransform);
                                                    lbSQPatternSymbol.RenderTransform = tfTransformGroup;

                                                }

                                                Canvas.SetTop(lbSQPatternSymbol, dbTextPosY);
                                                Canvas.SetLeft(lbSQPatternSymbol, dbTextPosX + 1);
                                                cvBSGrid.Children.Add(lbSQPatternSymbol);

                                                //　Grid情報の文字の情報をセットする
                                                Point2D p2dOut1 = new Point2D(dbTextPosX + 1, dbTextPosY);
                                                stTableDataCD.p2d_Name = p2dOut1;

                                                //　次列の位置
                                                dbTextPosX = cvBorder.Width * 0.30 * 0.6;

                                                //　「四角配置」の「器具配置間隔」行
                                                Label lbSQInstallationInterval = new Label();
                                                // The sub-name of the square row, in the same
                                                // centred 12 percent column.
                                                lbSQInstallationInterval.Content = stTableData.strSubName;

                                                FormattedText ftText_lbSQInstallationInterval = new FormattedText((string)lbSQInstallationInterval.Content,
                                                                                  System.Globalization.CultureInfo.CurrentCulture,
                                                                                  FlowDirection.LeftToRight,
                                                                                  new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                  dbFontHeight, Brushes.White);

                                                lbSQInstallationInterval.FontSize = dbFontHeight;
                                                lbSQInstallationInterval.HorizontalContentAlignment = HorizontalAlignment.Center;
                                                lbSQInstallationInterval.VerticalAlignment = VerticalAlignment.Center;
                                                lbSQInstallationInterval.Margin = new Thickness(0);
                                                // The same fixed width as the other sub-name labels,
                                                // so every group's column lines up.
                                                lbSQInstallationInterval.Width = cvBorder.Width * 0.30 - (cvBorder.Width * 0.30 * 0.6);
                                                lbSQInstallationInterval.Padding = new Thickness(0);

                                                //　ストレッチ
                                                if (bStretch)
                                                {

                                                    TransformGroup tfTransformGroup = new TransformGroup();
                                                    ScaleTransform tfScaleTransform = new ScaleTransform(dbScaleRate, 1);
                                                    SkewTransform tfSkewTransform = new SkewTransform();
                                                    RotateTransform tfRotateTransform = new RotateTransform();
                                                    tfTransformGroup.Children.Add(tfScaleTransform);
                                                    tfTransformGroup.Children.Add(tfSkewTransform);
                                                    tfTransformGroup.Children.Add(tfRotateTransform);
                                                    lbSQInstallationInterval.RenderTransform = tfTransformGroup;

                                                }

                                                Canvas.SetTop(lbSQInstallationInterval, dbTextPosY);
                                                Canvas.SetLeft(lbSQInstallationInterval, dbTextPosX);
                                                cvBSGrid.Children.Add(lbSQInstallationInterval);

                                                //　Grid情報の文字の情報をセットする
                                                Point2D p2dOut3 = new Point2D(dbTextPosX, dbTextPosY);
                                                stTableDataCD.p2d_SubName = p2dOut3;

                                                //　次列の位置
                                                dbTextPosX = cvBorder.Width * 0.30;

                                                break;
                                            }

                                        // Any other name. An empty name continues the last named
                                        // group. A non-empty name that matches no case draws no
                                        // name or sub-name, and dbTextPosX stays at 0, so its
                                        // values start from the left edge.
                                        default:

                                            //　空の場合
                                            if (stTableData.strName == "")
                                            {
                                                // For the height group, a continuation row gets no
                                                // text in the name or sub-name area, only the eight
                                                // values from 30 percent on.
                                                switch (iCase)
                                                {
                                                    //　1行目の場合
                                                    case 0:
                                                        {
                                                            //　次列の位置
                                                            dbTextPosX = cvBorder.Width * 0.30;

                                                            break;
                                                        }
                                                    //　2行目の場合
                                                    case 1:
                                                        {
                                                            //　次列の位置
                                                            dbTextPosX = cvBorder.Width * 0.30 * 0.60;

                                                            //　「単体配置」の「[高さ]/[間隔]」行
                                                            Label lbTanPattern = new Label();
                                                            // Continuation rows of the single-placement group
                                                            // show only their sub-name, centred in the 12
                                                            // percent column; the merged name cell above stays
                                                            // empty.
                                                            lbTanPattern.Content = stTableData.strSubName;

                                                            FormattedText ftText_lbTanPattern = new FormattedText((string)lbTanPattern.Content,
                                                                                              System.Globalization.CultureInfo.CurrentCulture,
                                                                                              FlowDirection.LeftToRight,
                                                                                              new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                              dbFontHeight, Brushes.White);

                                                            lbTanPattern.FontSize = dbFontHeight;
                                                            lbTanPattern.HorizontalContentAlignment = HorizontalAlignment.Center;
                                                            lbTanPattern.VerticalAlignment = VerticalAlignment.Center;
                                                            lbTanPattern.Margin = new Thickness(0);
                                                            lbTanPattern.Width = cvBorder.Width * 0.30 - (cvBorder.Width * 0.30 * 0.6);
                                                            lbTanPattern.Padding = new Thickness(0);

                                                            
                                                            //　ストレッチ
                                                            if (bStretch)
                                                            {

                                                                TransformGroup tfTransformGroup = new TransformGroup();
                                                                ScaleTransform tfScaleTransform = new ScaleTransform(dbScaleRate, 1);
                                                                SkewTransform tfSkewTransform = new SkewTransform();
                                                                RotateTransform tfRotateTransform = new RotateTransform();
                                                                tfTransformGroup.Children.Add(tfScaleTransform);
                                                                tfTransformGroup.Children.Add(tfSkewTransform);
                                                                tfTransformGroup.Children.Add(tfRotateTransform);
                                                                lbTanPattern.RenderTransform = tfTransformGroup;

                                                            }

                                                            Canvas.SetTop(lbTanPattern, dbTextPosY);
                                                            Canvas.SetLeft(lbTanPattern, dbTextPosX);

                                                            //　Grid情報の文字の情報をセットする
                                                            Point2D p2dOut1 = new Point2D(dbTextPosX, dbTextPosY);
                                                            stTableDataCD.p2d_SubName = p2dOut1;

                                                            cvBSGrid.Children.Add(lbTanPattern);

                                                            //　次列の位置
                                                            dbTextPosX = cvBorder.Width * 0.30;

                                                            break;
                                                        }
                                                    //　3行目の場合
                                                    case 2:
                                                        {
                                                            //　次列の位置
                                                            dbTextPosX = cvBorder.Width * 0.30 * 0.60;

                                                            //　「直線・長方形配置」の「配灯列数/直線間隔」行
                                                            Label lbLSLightingRows_LleSpacing = new Label();
                                                            // Continuation rows of the straight-line group show
                                                            // only their sub-name in the same column.
                                                            lbLSLightingRows_LleSpacing.Content = stTableData.strSubName;

                                                            FormattedText ftText_lbLSLightingRows_LleSpacing = new FormattedText((string)lbLSLightingRows_LleSpacing.Content,
                                                                                              System.Globalization.CultureInfo.CurrentCulture,
                                                                                              FlowDirection.LeftToRight,
                                                                                              new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                              dbFontHeight, Brushes.White);

                                                            lbLSLightingRows_LleSpacing.FontSize = dbFontHeight;
                                                            lbLSLightingRows_LleSpacing.HorizontalContentAlignment = HorizontalAlignment.Center;
                                                            lbLSLightingRows_LleSpacing.VerticalAlignment = VerticalAlignment.Center;
                                                            lbLSLightingRows_LleSpacing.Margin = new Thickness(0);
                                                            lbLSLightingRows_LleSpacing.Width = cvBorder.Width * 0.30 - (cvBorder.Width * 0.30 * 0.6);
                                                            lbLSLightingRows_LleSpacing.Padding = new Thickness(0);

                                                            //　ストレッチ
                                                            if (bStretch)
                                                            {

                                                                TransformGroup tfTransformGroup = new TransformGroup();
                                                                ScaleTransform tfScaleTransform = new ScaleTransform(dbScaleRate, 1);
                                                                SkewTransform tfSkewTransform = new SkewTransform();
                                                                RotateTransform tfRotateTransform = new RotateTransform();
                                                                tfTransformGroup.Children.Add(tfScaleTransform);
                                                                tfTransformGroup.Children.Add(tfSkewTransform);
                                                                tfTransformGroup.Children.Add(tfRotateTransform);
                                                                lbLSLightingRows_LleSpacing.RenderTransform = tfTransformGroup;

                                                            }

                                                            Canvas.SetTop(lbLSLightingRows_LleSpacing, dbTextPosY);
                                                            Canvas.SetLeft(lbLSLightingRows_LleSpacing, dbTextPosX);
                                                            cvBSGrid.Children.Add(lbLSLightingRows_LleSpacing);

                                                            //　Grid情報の文字の情報をセットする
                                                            Point2D p2dOut3 = new Point2D(dbTextPosX, dbTextPosY);
                                                            stTableDataCD.p2d_SubName = p2dOut3;

                                                            //　次列の位置
                                                            dbTextPosX = cvBorder.Width * 0.30;

                                                            break;
                                                        }
                                                    //　4行目の場合
                                                    case 3:
                                                        {
                                                            //　次列の位置
                                                            dbTextPosX = cvBorder.Width * 0.30 * 0.60;

                                                            //　「四角配置」の「配灯数(Ｚｘ既Ｚｙ)/一辺の間隔」行
                                                            Label lbSQLightingRows_LleSpacing = new Label();
                                                            // Continuation rows of the square group show only
                                                            // their sub-name in the same column.
                                                            lbSQLightingRows_LleSpacing.Content = stTableData.strSubName;

                                                            FormattedText ftText_lbSQLightingRows_LleSpacing = new FormattedText((string)lbSQLightingRows_LleSpacing.Content,
                                                                                              System.Globalization.CultureInfo.CurrentCulture,
                                                                                              FlowDirection.LeftToRight,
                                                                                              new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                                              dbFontHeight, Brushes.White);

                                                            lbSQLightingRows_LleSpacing.FontSize = dbFontHeight;
                                                            lbSQLightingRows_LleSpacing.HorizontalContentAlignment = HorizontalAlignment.Center;
                                                            lbSQLightingRows_LleSpacing.VerticalAlignment = VerticalAlignment.Center;
                                                            lbSQLightingRows_LleSpacing.Margin = new Thickness(0);
                                                            lbSQLightingRows_LleSpacing.Width = cvBorder.Width * 0.30 - (cvBorder.Width * 0.30 * 0.6);
                                                            lbSQLightingRows_LleSpacing.Padding = new Thickness(0);

                                                            //　ストレッチ
                                                            if (bStretch)
                                                            {

                                                                TransformGroup tfTransformGroup = new TransformGroup();
                                                                ScaleTransform tfScaleTransform = new ScaleTransform(dbScaleRate, 1);
                                                                SkewTransform tfSkewTransform = new SkewTransform();
                                                                RotateTransform tfRotateTransform = new RotateTransform();
                                                                tfTransformGroup.Children.Add(tfScaleTransform);
                                                                tfTransformGroup.Children.Add(tfSkewTransform);
                                                                tfTransformGroup.Children.Add(tfRotateTransform);
                                                                lbSQLightingRows_LleSpacing.RenderTransform = tfTransformGroup;

                                                            }

                                                            Canvas.SetTop(lbSQLightingRows_LleSpacing, dbTextPosY);
                                                            Canvas.SetLeft(lbSQLightingRows_LleSpacing, dbTextPosX);
                                                            cvBSGrid.Children.Add(lbSQLightingRows_LleSpacing);

                                                            //　Grid情報の文字の情報をセットする
                                                            Point2D p2dOut4 = new Point2D(dbTextPosX, dbTextPosY);
                                                            stTableDataCD.p2d_SubName = p2dOut4;

                                                            //　次列の位置
                                                            dbTextPosX = cvBorder.Width * 0.30;

                                                            break;
                                                        }
                                                    // iCase is only ever set to 0 through 3, so this
                                                    // branch is not reached.
                                                    default:

                                                        break;
                                                }

                                            }

                                            break;
                                    }

                                    //　器具高さ列の幅
                                    double dbIluPos = cvBorder.Width * 0.70 / 8;

                                    //　器具高さに対する、照度分布グリッドの高さ
                                    stTableDataCD.p2d_UnitHeight = new Point2D[] { 
                                        new Point2D(0, 0),
                                        new Point2D(0, 0),
                                        new Point2D(0, 0),
                                        new Point2D(0, 0),
                                        new Point2D(0, 0),
                                        new Point2D(0, 0),
                                        new Point2D(0, 0),
                                        new Point2D(0, 0)
                                    };

                                    // Eight value cells, each one eighth of 70 percent of the
                                    // width and centred, placed from the cursor. After a
                                    // recognised or continuation row the cursor is at 30 percent,
                                    // so the cells line up with the vertical rules. strUnitHeight
                                    // must hold at least eight entries.
                                    for (int k = 0; k < 8; k++)
                                    {
                                        //　器具高さ
                                        Label lb = new Label();

                                        string pUnitHeight = "";
                                        // A one-character value gets ".0" appended, so "3" is
                                        // shown as "3.0". Longer strings are shown as they are,
                                        // and an empty string stays empty.
                                        if (stTableData.strUnitHeight[k].Length == 1)
                                        {
                                            pUnitHeight = stTableData.strUnitHeight[k] + ".0";
                                        }
                                        else
                                        {
                                            pUnitHeight = stTableData.strUnitHeight[k];
                                        }
                                        lb.Content = pUnitHeight;

                                        // Measured like the other labels, but only the fixed cell
                                        // width is applied; the height comes from the content.
                                        FormattedText ftText_lb = new FormattedText((string)lb.Content,
                                                                          System.Globalization.CultureInfo.CurrentCulture,
                                                                          FlowDirection.LeftToRight,
                                                                          new Typeface(new System.Windows.Media.FontFamily("Meiryo"), FontStyles.Normal, FontWeights.Regular, FontStretches.Normal),
                                                                          dbFontHeight, Brushes.White);

                                        lb.FontSize = dbFontHeight;
                                        lb.HorizontalContentAlignment = HorizontalAlignment.Center;
                                        lb.VerticalAlignment = VerticalAlignment.Center;
                                        lb.Margin = new Thickness(0);
                                        lb.Padding = new Thickness(0);

                                        //　ストレッチ
                                        if (bStretch)
                                        {
                                            // Each value cell gets its own squeeze transform with
                                            // the frame's rate when the frame is portrait.
                                            TransformGroup tfTransformGroup = new TransformGroup();
                                            ScaleTransform tfScaleTransform = new ScaleTransform(dbScaleRate, 1);
                                            SkewTransform tfSkewTransform = new SkewTransform();
                                            RotateTransform tfRotateTransform = new RotateTransform();
                                            tfTransformGroup.Children.Add(tfScaleTransform);
                                            tfTransformGroup.Children.Add(tfSkewTransform);
                                            tfTransformGroup.Children.Add(tfRotateTransform);
                                            lb.RenderTransform = tfTransformGroup;
                                        }

                                        // The fixed width matches the column spacing, so centred
                                        // values fall midway between two vertical rules.
                                        lb.Width = dbIluPos;

                                        Canvas.SetTop(lb, dbTextPosY);
                                        Canvas.SetLeft(lb, dbTextPosX);

                                        //　Grid情報の文字の情報をセットする
                                        Point2D p2dOut1 = new Point2D(dbTextPosX, dbTextPosY);
                                        // Slot k of p2d_UnitHeight gets the left edge of value
                                        // column k. The array was pre-filled with zero points, so
                                        // it always has eight entries.
                                        stTableDataCD.p2d_UnitHeight[k] = p2dOut1;

                                        cvBSGrid.Children.Add(lb);

                                        // With a width of 200 the cells start at x 60, 77.5, 95
                                        // and so on up to 182.5.
                                        dbTextPosX += dbIluPos;
                                    }

                                    //　格子情報のリストに情報を設置する
                                    stBSGrid.iclTableDataCD.Add(stTableDataCD);

                                    //　次行の位置
                                    dbTextPosX = 0;
                                    // Moves down one pitch to the next CSV row, in step with the
                                    // horizontal rules drawn earlier.
                                    dbTextPosY += lbLamp01.Height;
                                }
                                
                                // The table always sits flush with the frame's left edge.
                                double dbSetLeft = 0;
                                
                                double dbSetTop = 0;

                                // Lower rows are this cell's plot-list rows with iLinePos above
                                // 100. The table is lifted by their total height so its bottom
                                // sits directly above them.
                                if (lstPlotListDataB.Count > 0)
                                {
                                    // Example: frame height 500, two lower rows of 20 scaled units
                                    // each, pitch 10 and five table rows give 500 - (40 + 60) =
                                    // 400. The row height setting is converted with
                                    // Utility.ConvMiliToPix and then multiplied by dbScale.
                                    dbSetTop = cvBorder.Height - ((lstPlotListDataB.Count * (Utility.ConvMiliToPix(stFrameSettingsData.dblLowerRowHeight) * dbScale)) + lbLamp01.Height * (iRowCount + 1));
                                }
                                else
                                {
                                    // Without lower rows the table's bottom meets the frame's
                                    // bottom: 500 - 10 * 6 = 440 for the same numbers.
                                    dbSetTop = cvBorder.Height - lbLamp01.Height * (iRowCount + 1);
                                }

                                // The position is relative to the frame Canvas, not to the whole
                                // page.
                                Canvas.SetTop(cvBSGrid, dbSetTop);
                                Canvas.SetLeft(cvBSGrid, dbSetLeft);

                                // The grid origin is divided by dbScale, so the stored origin is
                                // unscaled. The height and every coordinate inside the table stay
                                // in this call's scaled units.
                                if (!bPrint)
                                {
                                    //　Grid情報の定義座標をセットする
                                    Point2D p2dOut1 = new Point2D(dbSetLeft / dbScale, dbSetTop / dbScale);
                                    stBSGrid.p2d_BSGrid = p2dOut1;
                                    // The total table height is the header row plus one pitch per
                                    // table row, the same value returned for this frame.
                                    stBSGrid.dbBSGridHeight = lbLamp01.Height * (iRowCount + 1);

                                    //　SmepleのCASE個数分、lstBSGridCordinateが作成される
                                    lstBSGridCordinate.Add(stBSGrid);
                                }

                                // The table is attached in both modes; in print mode only its DXF
                                // record and list entry are skipped.
                                cvBorder.Children.Add(cvBSGrid);

                                // The returned height is the header row plus all table rows, in
                                // scaled units, stored at the frame's slot.
                                if (!bPrint)
                                {
                                    //　照度分布グリッド高さを蓄積する
                                    dblRet[iIndexInScretch - 1] = lbLamp01.Height * (iRowCount + 1);
                                }
                                else
                                {
                                    // 印刷の場合
                                    if (iIndexInScretch > stDrawingSettingsData.iFrameCountX * stDrawingSettingsData.iFrameCountY)
                                    {
                                        // The same page-relative index used to pick cvBorder, so
                                        // the height goes into the page's slot for this frame.
                                        int iChildIndex = (i * iFrameX) + (iIndexInScretch - (iIndexInScretch - 1)) + j;
                                        dblRet[iChildIndex - 1] = lbLamp01.Height * (iRowCount + 1);
                                    }
                                    else
                                    {
                                        // Within the first block the running number is also the
                                        // slot.
                                        dblRet[iIndexInScretch - 1] = lbLamp01.Height * (iRowCount + 1);
                                    }
                                }
                            }
                            else if (!bPrint)
                            {
                                //　照度範囲ファイルが読めない場合も枠ごとに１件（DXF用座標の並びを揃える）
                                lstBSGridCordinate.Add(new stBSGridDXF());
                            }
                        }
                    }
                    else
                    {
                        // No plot-list row matched this cell. In preview a zeroed entry is still
                        // recorded so lstBSGridCordinate keeps one entry per cell.
                        if (!bPrint)
                        {
                            //　照度分布グリッド情報をクリアする
                            stBSGridDXF stBSGrid = new stBSGridDXF();

                            stBSGrid.p2d_BSGrid.X = 0;
                            stBSGrid.p2d_BSGrid.Y = 0;

                            lstBSGridCordinate.Add(stBSGrid);
                        }
                    }
                }
            }
            
            // Heights are in scaled canvas units, and frames where no table was drawn keep 0.0.
            return dblRet;
        }
    }
}
