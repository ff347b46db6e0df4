/*
 * Loads an input file into the settings and plot-list managers, then renders the sheet of frames
 * in two ways: as WPF shapes on a Canvas for the preview or one printed page, and as DXF entities
 * for export. The drawing methods take the frame grid, frame sizes, paper size, frame visibility
 * and table row counts from mSettingsMgr and mPlotListMgr, so whatever ImportInitDataFile stored
 * there is what gets drawn. DrawAllPreview sizes the canvas, lays out the frame canvases, then
 * adds the grid, text, plot marks and title. DrawAllPreviewToDXF takes its DXF sheet size from
 * that canvas, so it relies on a preview having been drawn first. Outside printing, both paths lay
 * out just enough rows of iFrameCountX frames to hold every frame in the plot list, rounding up.
 */
using JALRALOR.StaticClass;
using JALRALOR.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using WW.Math;
using WW.Cad.Model.Tables;
using WW.Cad.Model;
using WW.Cad.Model.Entities;

namespace JALRALOR.Model
{
    internal partial class AllPreviewManager
    {
        /// <summary>
        /// Imports the initialize data file.
        /// </summary>
        /// <param name="strFileName">Name of the string file.</param>
        public bool ImportInitDataFile(string strFileName)
        {
            bool bRes = true;
            // Import reports success through bRes. On failure the method returns before touching
            // any manager, so the current settings, plot list and coordinates stay as they were.
            ImportFileIO.stImportInfo ImportData = ImportFileIO.Import(strFileName, out bRes);

            if (bRes == false)
            {
                return false;
            }

            SettingsManager.stDrawingSettings stInitData = new SettingsManager.stDrawingSettings();
            stInitData.iDrawingSize = ImportData.stSettingsData.iDrawingSize;
            stInitData.iFrameCountX = ImportData.stSettingsData.iFrameCountX;
            stInitData.iFrameCountY = ImportData.stSettingsData.iFrameCountY;
            stInitData.dbStartPosX = ImportData.stSettingsData.dbStartPosX;
            stInitData.dbStartPosY = ImportData.stSettingsData.dbStartPosY;
            stInitData.bIsDispalyFrame = ImportData.stSettingsData.blsFrameDisplay;
            stInitData.dbFrameSizeX = ImportData.stSettingsData.dbFrameSizeX;
            stInitData.dbFrameSizeY = ImportData.stSettingsData.dbFrameSizeY;
            SettingsManager.stFrameSettings stFrameSetting = new SettingsManager.stFrameSettings();
            // 入力ファイルに大記号列の有無はないので、現在の設定を引き継ぐ
            stFrameSetting.bIsAvailableUpperLargeSymbolColumn = mSettingsMgr.GetFrameSettingsData().bIsAvailableUpperLargeSymbolColumn;
            stFrameSetting.bIsAvailableLowerLargeSymbolColumn = mSettingsMgr.GetFrameSettingsData().bIsAvailableLowerLargeSymbolColumn;
            stFrameSetting.dblUpperLargeSymbolColWidth = ImportData.stSettingsData.dbULargeSymbolColWidth;
            stFrameSetting.dblUpperLargeSymbolStringHeight = ImportData.stSettingsData.dbULargeSymbolSize;
            stFrameSetting.iUpperRowCount = ImportData.stSettingsData.iURowCount;
            stFrameSetting.dblUpperRowHeight = ImportData.stSettingsData.dbURowHeight;
            stFrameSetting.dblUpperRowSymbolColWidth = ImportData.stSettingsData.dbUSymbolColWidth;
            stFrameSetting.dblUpperRowProductColWidth = ImportData.stSettingsData.dbUProductNameColWidth;
            stFrameSetting.dblUpperRowSymbolStringHeight = ImportData.stSettingsData.dbUSymbolSize;
            stFrameSetting.dblUpperRowProductStringHeight = ImportData.stSettingsData.dbUProductNameSize;
            stFrameSetting.dblLowerLargeSymbolColWidth = ImportData.stSettingsData.dbLLargeSymbolColWidth;
            stFrameSetting.dblLowerLargeSymbolStringHeight = ImportData.stSettingsData.dbLLargeSymbolSize;
            stFrameSetting.iLowerRowCount = ImportData.stSettingsData.iLRowCount;
            stFrameSetting.dblLowerRowHeight = ImportData.stSettingsData.dbLRowHeight;
            stFrameSetting.dblLowerRowSymbolColWidth = ImportData.stSettingsData.dbLSymbolColWidth;
            stFrameSetting.dblLowerRowProductColWidth = ImportData.stSettingsData.dbLProductNameColWidth;
            stFrameSetting.dblLowerRowSymbolStringHeight = ImportData.stSettingsData.dbLSymbolSize;
            stFrameSetting.dblLowerRowProductStringHeight = ImportData.stSettingsData.dbLProductNameSize;
            stFrameSetting.dblUnitStringHight = ImportData.stSettingsData.dbUnitNameSize;

            // The two lists are built in full and then handed together to SetImportFileData: one
            // holds the plot rows and the other holds each frame's upper and lower table row
            // counts.
            List<PlotListManager.stRowData> lstInitPlotList = new List<PlotListManager.stRowData>();
            List<PlotListManager.stPlotListRowData> lstInitFrameRowCount = new List<PlotListManager.stPlotListRowData>();

            //プロットリスト枠行情報を作成
            foreach (var data in ImportData.iclRowCountInFrame)
            {
                // One entry per frame, in file order. A frame's position in this list is its frame
                // number minus one, and the drawing code uses that position to find the frame's
                // row counts.
                PlotListManager.stPlotListRowData RowTempData = new PlotListManager.stPlotListRowData();
                RowTempData.iUpperRowCount = data.iUpperRowCount;
                RowTempData.iLowerRowCount = data.iLowerRowCount;
                lstInitFrameRowCount.Add(RowTempData);
            }
            //プロットリスト枠情報を作成
            foreach (ImportFileIO.stPlotListDataInfo data in ImportData.iclPlotListData)
            {
                PlotListManager.stRowData tempData = new PlotListManager.stRowData();
                tempData.strPosition = data.strPosition;
                tempData.strRowName = data.strRowName;
                tempData.strSymbol = data.srtSymbol;
                tempData.strUnitName = data.strUnitName;
                tempData.strProductName = data.strProductName;
                tempData.strDXFFile = data.strDXFFile;
                tempData.strBrightScope = data.strBrightScope;
                tempData.bIsBrightScopeDisplay = data.bIsBrightScopeDisplay;
                tempData.bIsDisplayEquivalent = data.bIsDisplayEquivalent;
                tempData.bIsDisplayPlot = data.bIsDisplayPlot;
                tempData.dblScale = data.dblScale;
                // strSpec always gets ten slots. They stay empty when the file gives no spec;
                // otherwise the first ten file entries are copied in.
                tempData.strSpec = new string[] { "", "", "", "", "", "", "", "", "", "" };
                if (data.strSpec != null && data.strSpec.Length > 0)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        tempData.strSpec[i] = data.strSpec[i];
                    }
                }
                lstInitPlotList.Add(tempData);
            }
            // The managers are updated only after both lists are fully built, so a failure in the
            // loops above leaves them unchanged.
            mSettingsMgr.SetDrawSettingsData(stInitData);
            mSettingsMgr.SetFrameSettingsData(stFrameSetting);
            mPlotListMgr.SetImportFileData(lstInitPlotList, lstInitFrameRowCount);

            // Called after the new settings are applied and before the loop below writes imported
            // coordinates into lstPlotCD and lstSpecCD.
            ClearCordinateData();

            //作図済みデータを作成する
            foreach (ImportFileIO.stPlotListDataInfo data in ImportData.iclPlotListData)
            {
                // Only rows flagged for plotting carry coordinates to restore. Both parts of the
                // position string are one-based, so "1-1" lands in slot 0.
                if (data.bIsDisplayPlot == true)
                {
                    // A position without '-' makes iWk -1, so Substring(0, -1) throws;
                    // non-numeric parts make int.Parse throw, and either aborts the import after
                    // settings were already applied.
                    int iWk = data.strPosition.IndexOf('-');
                    int Row = int.Parse(data.strPosition.Substring(0, iWk));
                    int Column = int.Parse(data.strPosition.Substring(iWk + 1));
                    // Row-major frame number (Row - 1) * iFrameCountX + Column, using the file's
                    // frame count, which was just written to the settings. With iFrameCountX = 3,
                    // "2-1" gives 2*3 - 3 + 1 = 4, stored in slot 3 of both coordinate lists.
                    int index = Row * ImportData.stSettingsData.iFrameCountX - ImportData.stSettingsData.iFrameCountX + Column;
                    // Plot and spec positions are kept as 3D points with Z fixed at 0.
                    lstPlotCD[index - 1] = new Point3D(data.dbPlotX, data.dbPlotY, 0);
                    lstSpecCD[index - 1] = new Point3D(data.dbSpecX, data.dbSpecY, 0);
                }
            }

            // Title and date go to the shared TitleManager instance.
            TitleManager tilMgr = JALRALOR.Model.TitleManager.Instance;
            tilMgr.Title = ImportData.strTitle;
            // DateTime.Parse reads with the current culture and throws on a string it cannot read.
            // By then the settings, plot list and coordinates have already been replaced, so the
            // method does not reach return true.
            tilMgr.Date = DateTime.Parse(ImportData.strDate);
            return true;
        }

        /// <summary>
        /// Draws the title.
        /// </summary>
        /// <param name="cv">The cv.</param>
        /// <param name="iFrameX">The i frame x.</param>
        /// <param name="iFrameY">The i frame y.</param>
        /// <param name="dbFrameSizeX">The db frame size x.</param>
        /// <param name="dbFrameSizeY">The db frame size y.</param>
        /// <param name="dbStartX">The db start x.</param>
        /// <param name="dbStartY">The db start y.</param>
        private void DrawTitle(ref Canvas cv, int iFrameX, int iFrameY, double dbFrameSizeX,
            double dbFrameSizeY, double dbStartX, double dbStartY, double dbScale, double dbTitleY)
        {
            //タイトル欄
            Canvas Title = new Canvas();
            // Neighbouring frames share a one-pixel line, so N frames of width W span N*W - N + 1
            // pixels. For example, 3 frames of 100 px give 298 px, which matches the X*(W-1)+1
            // span DrawAllPreview uses.
            double wkWidth = iFrameX * Utility.ConvMiliToPix(dbFrameSizeX) - iFrameX + 1;
            // dbTitleY arrives already in pixels and is not converted again, unlike the frame
            // sizes and start positions, which arrive in millimetres pre-multiplied by the scale.
            double wkHeight = dbTitleY;
            Title.Width = wkWidth;
            Title.Height = wkHeight;

            double wkStartX = Utility.ConvMiliToPix(dbStartX);
            double wkStartY = Utility.ConvMiliToPix(dbStartY);

            // Line width scales with the preview or print factor, so lines keep their proportion
            // at any zoom.
            double StrokeThickness = 1 * dbScale;


            // With frame display off, lines are drawn in white rather than left out, so every
            // shape and position stays the same.
            Brush brFrames = new SolidColorBrush(Colors.Black);
            if (mSettingsMgr.GetDrawSettingsData().bIsDispalyFrame == false)
            {
                brFrames = new SolidColorBrush(Colors.White);
            }

            //タイトル欄外枠
            System.Windows.Shapes.Rectangle rectTitleOuter = new System.Windows.Shapes.Rectangle();
            rectTitleOuter.Width = wkWidth;
            rectTitleOuter.Height = Title.Height;
            rectTitleOuter.Stroke = brFrames;
            rectTitleOuter.StrokeThickness = StrokeThickness;
            rectTitleOuter.SetValue(Border.BorderThicknessProperty, new Thickness(1, 0, 1, 1));
            Canvas.SetTop(rectTitleOuter, 0);
            Canvas.SetLeft(rectTitleOuter, 0);
            Title.Children.Add(rectTitleOuter);

            //右側部分枠線
            System.Windows.Shapes.Rectangle rectRight = new System.Windows.Shapes.Rectangle();
            // The right cell covers the last 20% of the width at full height. Its left edge at 80%
            // separates the title from the date and company cells.
            rectRight.Width = wkWidth * 0.2;
            rectRight.Height = Title.Height;
            rectRight.Stroke = brFrames;
            rectRight.StrokeThickness = StrokeThickness;
            rectRight.SetValue(Border.BorderThicknessProperty, new Thickness(1, 0, 0, 0));
            Canvas.SetTop(rectRight, 0);
            Canvas.SetLeft(rectRight, wkWidth * 0.8);
            Title.Children.Add(rectRight);

            //右側線
            Line hairMidRight = new Line();
            // This horizontal line at half height splits the right cell into a top half for the
            // date and a bottom half for the company.
            hairMidRight.X1 = wkWidth * 0.8;
            hairMidRight.Y1 = Title.Height / 2;
            hairMidRight.X2 = wkWidth;
            hairMidRight.Y2 = Title.Height / 2;
            hairMidRight.Stroke = brFrames;
            hairMidRight.StrokeThickness = StrokeThickness;
            hairMidRight.SnapsToDevicePixels = true;
            Title.Children.Add(hairMidRight);

            //タイトル
            Label TitleName = new Label();
            TitleName.Visibility = Visibility.Visible;
            TitleName.Content = mTitleMgr.Title;
            // Base font size 24, multiplied by the same scale as the lines.
            TitleName.FontSize = 24 * dbScale;
            TitleName.Padding = new Thickness(0);

            // 文字数に合わせたレイアウトを行う
            var t1 = new FormattedText((String)TitleName.Content,
   System.Globalization.CultureInfo.CurrentCulture,
   FlowDirection.LeftToRight,
   new Typeface("Meiryo"),
   TitleName.FontSize,
   Brushes.White);
            // FormattedText measures the string as it would render in Meiryo at the label's font
            // size. These unscaled width and height values drive the fitting below; the brush
            // colour plays no part in the measurement.
            double w1 = t1.Width;
            double h1 = t1.Height;

            //縮尺の計算
            double r1_x = (Title.Width * 0.8 - Title.Width * 0.05) / t1.Width;
            double r1_y = Title.Height / t1.Height;
            // The title slot runs from 5% to 80% of the width, i.e. 75%. If the text is narrower,
            // no scaling is applied and the label widens to the whole slot. If it is wider, the
            // label keeps its natural width and the transform shrinks it: a 1500 px title in a 750
            // px slot gets r1_x = 0.5. Height works the same way against the full band height, so
            // both factors only ever shrink.
            if (r1_x > 1)
            {
                r1_x = 1;
                w1 = Title.Width * 0.75;
            }
            if (r1_y > 1)
            {
                r1_y = 1;
                h1 = Title.Height;
            }
            // Only the scale changes anything here; the skew and rotate transforms keep their
            // default zero angles.
            TransformGroup wk = new TransformGroup();
            ScaleTransform scaleTransform = new ScaleTransform(r1_x, r1_y);
            SkewTransform skewTransform = new SkewTransform();
            RotateTransform rotateTransform = new RotateTransform();
            wk.Children.Add(scaleTransform);
            wk.Children.Add(skewTransform);
            wk.Children.Add(rotateTransform);

            // A RenderTransform acts after layout, so Width and Height are the pre-scale size and
            // the visible width is Width * r1_x. With the default origin at (0,0), the label
            // shrinks toward its top-left corner at the 5% margin.
            TitleName.RenderTransform = wk;
            TitleName.Width = w1;
            TitleName.Height = h1;
            TitleName.HorizontalContentAlignment = HorizontalAlignment.Left;
            TitleName.VerticalContentAlignment = VerticalAlignment.Center;
            Canvas.SetLeft(TitleName, Title.Width * 0.05);
            Canvas.SetTop(TitleName, 0);
            Title.Children.Add(TitleName);

            //作成日
            Label TitleDate = new Label();
            TitleDate.Visibility = Visibility.Visible;
            TitleDate.FontSize = 18 * dbScale;
            TitleDate.Padding = new Thickness(0);
            // In a custom format string "/" stands for the current culture's date separator, so
            // the shown separator follows the culture.
            TitleDate.Content = mTitleMgr.Date.ToString("yyyy/MM/dd");

            // 文字数に合わせたレイアウトを行う
            var t2 = new FormattedText((String)TitleDate.Content,
   System.Globalization.CultureInfo.CurrentCulture,
   FlowDirection.LeftToRight,
   new Typeface("Meiryo"),
   TitleDate.FontSize,
   Brushes.White);
            TitleDate.VerticalAlignment = VerticalAlignment.Center;
            double w2 = t2.Width;
            double h2 = t2.Height;

            //縮尺の計算
            double r2_x = (Title.Width * 0.2) / t2.Width;
            double r2_y = (Title.Height / 2) / t2.Height;
            // The date cell is 20% of the width and half the band height, capped the same way as
            // the title. For example, text 300 px wide in a 200 px cell is scaled by 2/3, while
            // shorter text fills the cell unscaled and is centred.
            if (r2_x > 1)
            {
                r2_x = 1;
                w2 = Title.Width * 0.2;
            }
            if (r2_y > 1)
            {
                r2_y = 1;
                h2 = Title.Height / 2;
            }
            TransformGroup wk2 = new TransformGroup();
            ScaleTransform scaleTransform2 = new ScaleTransform(r2_x, r2_y);
            SkewTransform skewTransform2 = new SkewTransform();
            RotateTransform rotateTransform2 = new RotateTransform();
            wk2.Children.Add(scaleTransform2);
            wk2.Children.Add(skewTransform2);
            wk2.Children.Add(rotateTransform2);

            TitleDate.RenderTransform = wk2;
            TitleDate.Width = w2;
            TitleDate.Height = h2;
            TitleDate.HorizontalContentAlignment = HorizontalAlignment.Center;
            TitleDate.VerticalContentAlignment = VerticalAlignment.Center;
            // The date sits in the top half of the right cell, starting at 80% of the width.
            Canvas.SetLeft(TitleDate, Title.Width * 0.8);
            Canvas.SetTop(TitleDate, 0);
            Title.Children.Add(TitleDate);

            //作成会社
            if (mTitleMgr.IsDisplayCampany)
            {
                // The company is drawn only when IsDisplayCampany is set; otherwise the lower
                // right cell stays empty.
                Label TitleCampany = new Label();
                TitleCampany.Visibility = Visibility.Visible;
                TitleCampany.FontSize = 18 * dbScale;
                TitleCampany.Padding = new Thickness(0);
                TitleCampany.Content = mTitleMgr.Company;

                // 文字数に合わせたレイアウトを行う
                var t3 = new FormattedText((String)TitleCampany.Content,
       System.Globalization.CultureInfo.CurrentCulture,
       FlowDirection.LeftToRight,
       new Typeface("Meiryo"),
       TitleCampany.FontSize,
       Brushes.White);

                double w3 = t3.Width;
                double h3 = t3.Height;

                //縮尺の計算
                double r3_x = (Title.Width * 0.2) / t3.Width;
                double r3_y = (Title.Height / 2) / t3.Height;
                // Same fitting as the date: at most 20% of the width and half the band height,
                // shrinking only.
                if (r3_x > 1)
                {
                    r3_x = 1;
                    w3 = Title.Width * 0.2;
                }
                if (r3_y > 1)
                {
                    r3_y = 1;
                    h3 = Title.Height / 2;
                }
                TransformGroup wk3 = new TransformGroup();
                ScaleTransform scaleTransform3 = new ScaleTransform(r3_x, r3_y);
                SkewTransform skewTransform3 = new SkewTransform();
                RotateTransform rotateTransform3 = new RotateTransform();
                wk3.Children.Add(scaleTransform3);
                wk3.Children.Add(skewTransform3);
                wk3.Children.Add(rotateTransform3);

                TitleCampany.RenderTransform = wk3;
                TitleCampany.Width = w3;
                TitleCampany.Height = h3;
                TitleCampany.HorizontalContentAlignment = HorizontalAlignment.Center;
                TitleCampany.VerticalContentAlignment = VerticalAlignment.Center;
                Canvas.SetLeft(TitleCampany, Title.Width * 0.8);
                // The company goes in the bottom half of the right cell, below the dividing line.
                Canvas.SetTop(TitleCampany, Title.Height * 0.5);
                Title.Children.Add(TitleCampany);
            }

            // Canvas Y grows downward, so Top = height - (start + band height) puts the band's
            // bottom edge wkStartY above the canvas bottom. cv.Height must already be set, which
            // DrawAllPreview does before calling.
            Canvas.SetTop(Title, cv.Height - (wkStartY + wkHeight));
            Canvas.SetLeft(Title, wkStartX);
            cv.Children.Add(Title);
        }

        /// <summary>
        /// 全景プレビューを描画する（印刷時は１ページ分）
        /// </summary>
        /// <param name="cnvCanvas">描画先のキャンバス（この中へ描く）</param>
        /// <param name="iStartFramePos">印刷：ページ先頭の枠（０始まり）</param>
        /// <param name="iPrintFrameNum">印刷：ページの枠数</param>
        /// <param name="bPrint">印刷区分</param>
        public void DrawAllPreview(ref Canvas cnvCanvas, int iStartFramePos, int iPrintFrameNum, bool bPrint)
        {
            // The settings are read once; every size below comes from this copy.
            SettingsManager.stDrawingSettings drawData = mSettingsMgr.GetDrawSettingsData();

            // 倍率（DrawOneFrame と同じ：プレビューは表示倍率、印刷は 0.95）
            double dbScale = bPrint ? 0.95 : AllPreviewScale;

            //プロット一覧の情報を取得
            List<PlotListManager.stRowData> lstPlotListData;
            List<PlotListManager.stPlotListRowData> lstPlotListFrameRowData;
            // The per-frame row counts are fetched first because their count is the number of
            // frames, and both the coordinate lists and the grid height depend on it.
            mPlotListMgr.GetPlotListFrameInRowData(out lstPlotListFrameRowData);

            // 座標リストを枠数分用意する（枠番号－１で引くため）
            if (lstPlotCD.Count < lstPlotListFrameRowData.Count)
            {
                // Requests the shortfall so the coordinate list has a slot for every frame: with 8
                // frames and 5 slots, 3 are requested.
                AddCDDataMulti(lstPlotListFrameRowData.Count - lstPlotCD.Count);
            }

            int iFrameX = drawData.iFrameCountX;
            int iFrameY = drawData.iFrameCountY;
            if (!bPrint)
            {
                // The preview uses every plot row. The row count just below is a ceiling division:
                // 7 frames with 3 per row gives (7 + 2) / 3 = 3 rows, and 0 frames gives 0 rows,
                // in which case no frame canvases are added.
                mPlotListMgr.GetPlotListData(out lstPlotListData);
                // 行数は全枠が入るように切り上げる（DrawAllPreviewToDXF と同じ）
                iFrameY = (lstPlotListFrameRowData.Count + iFrameX - 1) / iFrameX;
            }
            else
            {
                // 印刷は１ページ分の枠（枠ごとの行数はページ内の位置で引く）
                mPlotListMgr.GetPlotListData(out lstPlotListData, iStartFramePos, iPrintFrameNum);
                // The frames on this page are the requested number, cut to those left after
                // iStartFramePos. For example, 10 frames, start 8 and 4 per page gives 2. iFrameY
                // keeps the configured iFrameCountY, so a short last page still lays out the full
                // grid and passes null row data for the missing cells.
                int iCount = System.Math.Min(iPrintFrameNum, lstPlotListFrameRowData.Count - iStartFramePos);
                // After this, list indices count from the page's first frame, which is what the
                // loop's k indexes.
                lstPlotListFrameRowData = lstPlotListFrameRowData.GetRange(iStartFramePos, iCount);
            }

            // 用紙サイズ（"短辺 * 長辺"、横置き）とタイトル欄の高さ（短辺の５％、DXF と同じ）
            string strDrawSize = Utility.ConvDrawSizeDetail(drawData.iDrawingSize);
            // The size string is read by fixed position: three digits at offset 0 for the short
            // side and three at offset 6 for the long side. A shorter string makes Substring
            // throw.
            int iPaperShort = int.Parse(strDrawSize.Substring(0, 3));
            int iPaperLong = int.Parse(strDrawSize.Substring(6, 3));
            // The title band is 5% of the short side in millimetres; for example, a short side of
            // 400 gives 20.
            double dbTitleY = iPaperShort * 0.05;

            // Millimetres are converted to pixels and then scaled, so every length from here on is
            // in canvas units.
            double dbFrameW = Utility.ConvMiliToPix(drawData.dbFrameSizeX) * dbScale;
            double dbFrameH = Utility.ConvMiliToPix(drawData.dbFrameSizeY) * dbScale;
            double dbStartX = Utility.ConvMiliToPix(drawData.dbStartPosX) * dbScale;
            // 枠の下端から用紙の下端まで（開始位置＋タイトル欄）
            double dbBottom = Utility.ConvMiliToPix(drawData.dbStartPosY + dbTitleY) * dbScale;

            // キャンバスを用紙の大きさに（プレビューで枠が用紙を超える場合はそこまで広げる）
            double dbSheetW = Utility.ConvMiliToPix(iPaperLong) * dbScale;
            double dbSheetH = Utility.ConvMiliToPix(iPaperShort) * dbScale;
            if (!bPrint)
            {
                // Preview only: the canvas grows when the frames exceed the paper. Frames overlap
                // by one pixel, so X frames of width W need X*(W-1)+1; for example, 3 frames of
                // 101 px need 301 px beyond the start offset.
                dbSheetW = System.Math.Max(dbSheetW, dbStartX + iFrameX * (dbFrameW - 1) + 1);
                dbSheetH = System.Math.Max(dbSheetH, dbBottom + iFrameY * (dbFrameH - 1) + 1);
            }
            // Earlier drawing is removed, so each call rebuilds the whole canvas.
            cnvCanvas.Children.Clear();
            cnvCanvas.Width = dbSheetW;
            cnvCanvas.Height = dbSheetH;

            // 枠を行順に配置（Children[k] が枠 k+1、隣の枠とは線を１ピクセル重ねる）
            double dbTop = dbSheetH - dbBottom - iFrameY * (dbFrameH - 1) - 1;
            // The first row's top is placed so the grid ends dbBottom above the sheet's bottom
            // edge. With sheet height 800, bottom 60 and 2 rows of 101, the top is 800 - 60 - 200
            // - 1 = 539; the rows start at 539 and 639, and the second ends at 740 = 800 - 60.
            for (int i = 0; i < iFrameY; i++)
            {
                for (int j = 0; j < iFrameX; j++)
                {
                    // Each frame is drawn into its own canvas, which is then positioned on the
                    // sheet.
                    Canvas cnvFrame = new Canvas();
                    cnvFrame.Width = dbFrameW;
                    cnvFrame.Height = dbFrameH;
                    // k is the row-major frame index. Cells past the end of the frame list get
                    // null row data instead of indexing out of range.
                    int k = i * iFrameX + j;
                    DrawOneFrame(ref cnvFrame, bPrint, k < lstPlotListFrameRowData.Count ? lstPlotListFrameRowData[k] : (PlotListManager.stPlotListRowData?)null);

                    // 外枠線を表示しない場合は白で描く（DrawTitle と同じ）
                    if (drawData.bIsDispalyFrame == false)
                    {
                        // Every child that DrawOneFrame added is cast to Shape and given a white
                        // stroke, which hides the frame lines while keeping the geometry that the
                        // grid and text rely on.
                        foreach (Shape shape in cnvFrame.Children)
                        {
                            shape.Stroke = new SolidColorBrush(Colors.White);
                        }
                    }

                    // Steps of W-1 and H-1 make neighbouring frames share their border pixel,
                    // matching the sizes used for the canvas and title.
                    double dbLeft = dbStartX + j * (dbFrameW - 1);
                    double dbFrameTop = dbTop + i * (dbFrameH - 1);
                    Canvas.SetLeft(cnvFrame, dbLeft);
                    Canvas.SetTop(cnvFrame, dbFrameTop);
                    cnvCanvas.Children.Add(cnvFrame);
                }
            }

            // 照度分布グリッド → 文字 → 姿図・仕様（印刷は先頭行から枠位置を求めるので行がある時だけ）
            if (lstPlotListData.Count > 0)
            {
                // DrawBrightScopeGrid returns heights that DrawText and DrawPlotAndSpec both take,
                // so it must run before them.
                double[] dbBSGridHeight = DrawBrightScopeGrid(ref cnvCanvas, iFrameX, iFrameY, lstPlotListData, lstPlotListFrameRowData, dbScale, bPrint);
                DrawText(ref cnvCanvas, lstPlotListData, lstPlotListFrameRowData, drawData.dbFrameSizeX, drawData.dbFrameSizeY, iFrameX, iFrameY, dbBSGridHeight, dbScale, bPrint);
                DrawPlotAndSpec(ref cnvCanvas, iFrameX, iFrameY, lstPlotListData, lstPlotListFrameRowData, dbBSGridHeight, bPrint, dbScale);
            }

            // タイトル欄は枠の後（DrawTitle は倍率を掛けないので、倍率を掛けた値を渡す）
            DrawTitle(ref cnvCanvas, iFrameX, iFrameY, drawData.dbFrameSizeX * dbScale, drawData.dbFrameSizeY * dbScale,
                drawData.dbStartPosX * dbScale, drawData.dbStartPosY * dbScale, dbScale, Utility.ConvMiliToPix(dbTitleY) * dbScale);
        }

        /// <summary>
        /// Draws all preview to dxf.
        /// </summary>
        /// <param name="cnvCanvas">The CNV canvas.</param>
        /// <param name="strDXFFile">The string DXF file.</param>
        public void DrawAllPreviewToDXF(Canvas cnvCanvas, string strDXFFile)
        {
            // Exports always cover the full plot list, not a print page.
            List<PlotListManager.stRowData> lstPlotListData = null;
            mPlotListMgr.GetPlotListData(out lstPlotListData);

            List<PlotListManager.stPlotListRowData> lstPlotListFrameRowData = null;
            mPlotListMgr.GetPlotListFrameInRowData(out lstPlotListFrameRowData);

            SettingsManager.stDrawingSettings drawData = mSettingsMgr.GetDrawSettingsData();

            // The canvas is sized at the preview scale, so the scale is taken out again.
            double wkWidth = cnvCanvas.Width / AllPreviewScale;
            double wkHeight = cnvCanvas.Height / AllPreviewScale;

            // 3.7795275590551176 equals 96 / 25.4. Dividing the unscaled pixel size by it gives
            // the sheet size passed to CreateDxfModel. This assumes the canvas was last sized by
            // DrawAllPreview in preview mode at the current AllPreviewScale; a canvas sized at the
            // print factor 0.95 would give a different sheet.
            double dbWidthForDXF = wkWidth / 3.7795275590551176;
            double dbHeightForDXF = wkHeight / 3.7795275590551176;

            //タイトル部文字枠の高さ
            string strDrawSize = Utility.ConvDrawSizeDetail(drawData.iDrawingSize);
            // The size string is read by fixed position: the short side in three digits at
            // offset 0; a shorter or differently laid out string throws.
            int iPaperShort = Int32.Parse(strDrawSize.Substring(0, 3));
            // The title band height is 5% of the short side, the sheet height.
            double dbTitleY = iPaperShort * 0.05;

            int iFrameCountX = drawData.iFrameCountX;
            int iFrameCountY = drawData.iFrameCountY;
            // The configured grid capacity, compared below with the real number of frames.
            int iWkAllFrameCount = iFrameCountX * iFrameCountY;

            // Both branches reduce the total to the plot list's frame count (count - total +
            // total, and total - (total - count)) and round it up to whole rows. With 3 per row
            // and 2 rows configured, 7 frames gives 7, remainder 1, 9, so 3 rows. With 3×3
            // configured, 4 frames gives 6, so 2 rows. When the counts are equal, iFrameCountY is
            // kept, which is the same result. This matches the preview's ceiling division.
            if (lstPlotListFrameRowData.Count > iWkAllFrameCount)
            {
                iWkAllFrameCount = lstPlotListFrameRowData.Count - iWkAllFrameCount + iWkAllFrameCount;
                int remainder = iWkAllFrameCount % drawData.iFrameCountX;
                if (remainder > 0)
                {
                    int iWk = drawData.iFrameCountX - remainder;
                    iWkAllFrameCount += iWk;
                    iFrameCountY = iWkAllFrameCount / iFrameCountX;
                }
                else
                {
                    iFrameCountY = iWkAllFrameCount / iFrameCountX;
                }
            }
            else if (lstPlotListFrameRowData.Count < iWkAllFrameCount)
            {
                iWkAllFrameCount = iWkAllFrameCount - (iWkAllFrameCount - lstPlotListFrameRowData.Count);
                int remainder = iWkAllFrameCount % drawData.iFrameCountX;
                if (remainder > 0)
                {
                    int iWk = drawData.iFrameCountX - remainder;
                    iWkAllFrameCount += iWk;
                    iFrameCountY = iWkAllFrameCount / iFrameCountX;
                }
                else
                {
                    iFrameCountY = iWkAllFrameCount / iFrameCountX;
                }
            }

            DxfModel dxfModel = DXFFileIO.CreateDxfModel(dbWidthForDXF, dbHeightForDXF);
            // The model's layers are replaced by layers named "0", "1" and "2"; every frame and
            // table line below is put on a layer named "1".
            dxfModel.Layers.Clear();
            dxfModel.Layers.Add(new DxfLayer("0"));
            dxfModel.Layers.Add(new DxfLayer("1")); //使用レイヤー
            dxfModel.Layers.Add(new DxfLayer("2"));
            // Frames and their per-frame blocks are written first, then the title block, using the
            // recomputed row count for both.
            DrawFrameToDXF(ref dxfModel, lstPlotListData, lstPlotListFrameRowData, drawData.iFrameCountX, iFrameCountY, drawData.dbFrameSizeX, drawData.dbFrameSizeY, drawData.dbStartPosX, drawData.dbStartPosY, dbWidthForDXF, dbHeightForDXF, dbTitleY);

            CreateBlock_Title(ref dxfModel, dbWidthForDXF, dbHeightForDXF, iFrameCountX, iFrameCountY, drawData.dbFrameSizeX, drawData.dbFrameSizeY, drawData.dbStartPosX, drawData.dbStartPosY, dbTitleY);

            // 書けなかったときは知らせる（入力ファイル・図面枠設定ファイルの保存と同じ）
            if (!DXFFileIO.Export(strDXFFile, dxfModel))
                MessageBox.Show("DXFファイルの出力に失敗しました。", "DXFﾌｧｲﾙ出力エラー", MessageBoxButton.OK, MessageBoxImage.Error);
        }
        /// <summary>
        /// Draws the frame to DXF.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="lstPlotListData">The LST plot list data.</param>
        /// <param name="lstPlotListFrameRowData">The LST plot list frame row data.</param>
        /// <param name="iFrameX">The i frame x.</param>
        /// <param name="iFrameY">The i frame y.</param>
        /// <param name="dbFrameX">The db frame x.</param>
        /// <param name="dbFrameY">The db frame y.</param>
        /// <param name="dbStartPosX">The db start pos x.</param>
        /// <param name="dbStartPosY">The db start pos y.</param>
        /// <param name="dbPrevAreaX">The db prev area x.</param>
        /// <param name="dbPrevAreaY">The db prev area y.</param>
        /// <param name="dbTitleY">The db title y.</param>
        private void DrawFrameToDXF(ref DxfModel model, List<PlotListManager.stRowData> lstPlotListData, List<PlotListManager.stPlotListRowData> lstPlotListFrameRowData, int iFrameX, int iFrameY, double dbFrameX, double dbFrameY, double dbStartPosX, double dbStartPosY, double dbPrevAreaX, double dbPrevAreaY, double dbTitleY)
        {
            // The settings are read again here for frame visibility and for the default table row
            // counts and column widths.
            SettingsManager.stDrawingSettings drawData = mSettingsMgr.GetDrawSettingsData();
            SettingsManager.stFrameSettings frameData = mSettingsMgr.GetFrameSettingsData();

            // DXF Y grows upward, so drawing starts at the top edge of the top row and each row
            // moves down. With start 10, 2 rows of 100 and a title of 20, this gives 230: row 0
            // spans 230 to 130 and row 1 spans 130 to 30, leaving 30 below for the start margin
            // and title band.
            double iWkStartX = dbStartPosX;
            double iWkStartY = dbStartPosY + (iFrameY * dbFrameY) + dbTitleY;

            double iWkX = iWkStartX;
            double iWkY = iWkStartY;

            // frameCnt counts cells in row-major order, so it equals row * iFrameX + col and
            // indexes lstPlotListFrameRowData.
            int frameCnt = 0;

            #region レイヤー関連
            bool bLayer1IsVisible = true;
            // With frame display off, no outline or table lines are added at all, unlike the
            // preview, which repaints them white. The blocks are still created.
            if (drawData.bIsDispalyFrame == false)
            {
                bLayer1IsVisible = false;
            }
            #endregion

            for (int row = 0; row < iFrameY; row++)
            { // 縦（行）
                for (int col = 0; col < iFrameX; col++)
                { // 横（列）

                    //縦方向何行存在しているかをピックアップする
                    int wkUpperRowCount = 0;
                    int wkLowerRowCount = 0;
                    // Cells past the end of the frame list fall back to the frame settings' row
                    // counts, so they still get tables.
                    if (frameCnt < lstPlotListFrameRowData.Count)
                    {
                        wkUpperRowCount = lstPlotListFrameRowData[frameCnt].iUpperRowCount;
                        wkLowerRowCount = lstPlotListFrameRowData[frameCnt].iLowerRowCount;
                    }
                    else
                    {
                        wkUpperRowCount = frameData.iUpperRowCount;
                        wkLowerRowCount = frameData.iLowerRowCount;
                    }

                    #region 外枠描画

                    //外枠座標
                    double p1_x = iWkX;
                    // Corners run clockwise from the top left: p1 top left, p2 top right, p3
                    // bottom right, p4 bottom left. DXF frames meet exactly, with no one-unit
                    // overlap as in the preview.
                    double p1_y = iWkY;

                    double p2_x = iWkX + dbFrameX;
                    double p2_y = iWkY;

                    double p3_x = iWkX + dbFrameX;
                    double p3_y = iWkY - dbFrameY;

                    double p4_x = iWkX;
                    double p4_y = iWkY - dbFrameY;

                    if (bLayer1IsVisible)
                    {
                        pointFrame pf = new pointFrame();
                        pf.pointX1 = p1_x; pf.pointY1 = p1_y;
                        pf.pointX2 = p2_x; pf.pointY2 = p2_y;
                        pf.pointX3 = p3_x; pf.pointY3 = p3_y;
                        pf.pointX4 = p4_x; pf.pointY4 = p4_y;

                        // In every case checked, a frame gets its bottom and right edges, gets its
                        // top edge only in row 0 and gets its left edge only in column 0. Each
                        // edge shared by two neighbours is therefore flagged once, by the frame
                        // above or to the left of it.
                        bool blUp = false;
                        bool blDown = false;
                        bool blLeft = false;
                        bool blRight = false;
                        if (row == 0 && col == 0)
                        {
                            blUp = true;
                            blDown = true;
                            blLeft = true;
                            blRight = true;
                        }
                        else if (row == 0 && col == iFrameX - 1)
                        {
                            blUp = true;
                            blDown = true;
                            blRight = true;
                        }
                        else if (row == iFrameY - 1 && col == 0)
                        {
                            blDown = true;
                            blLeft = true;
                            blRight = true;
                        }
                        else if (row == iFrameY - 1 && col == 0)
                        {
                            blDown = true;
                            blRight = true;
                        }
                        else if (row == 0 && col != 0 && col != iFrameX - 1)
                        {
                            blUp = true;
                            blDown = true;
                            blRight = true;
                        }
                        else if (row == iFrameY - 1 && col != 0 && col != iFrameX - 1)
                        {
                            blDown = true;
                            blRight = true;
                        }
                        else if (col == 0 && row != 0 && row != iFrameY - 1)
                        {
                            blDown = true;
                            blLeft = true;
                            blRight = true;
                        }
                        else if (col == iFrameX - 1 && row != 0 && row != iFrameY - 1)
                        {
                            blDown = true;
                            blRight = true;
                        }
                        else
                        {
                            blDown = true;
                            blRight = true;
                        }

                        // The four flags above are passed to setDxfFameLines together with the
                        // corners.
                        setDxfFameLines(ref model, pf, blUp, blDown, blLeft, blRight);
                    }

                    //仕様書欄を作成
                    Point2D ptWkTable = new Point2D(p1_x, p1_y);

                    #region 上部仕様書欄
                    // ptWkTable starts at the frame's top left corner. When an upper table exists,
                    // it moves to that table's bottom left, and the CreateBlock_* calls take it as
                    // their reference point.
                    if (wkUpperRowCount > 0)
                    {
                        // Horizontal lines go at the bottom of each upper row, working down from
                        // the frame top. For example, 3 rows of height 8 from Y 230 give lines at
                        // 222, 214 and 206.
                        double wkRowHeight = iWkY;
                        //横線を描く
                        for (int currentRow = 0; currentRow < wkUpperRowCount; currentRow++)
                        {
                            if (frameData.bIsAvailableUpperLargeSymbolColumn)
                            {
                                // With a large-symbol column, the lines between rows start after
                                // that column so its cell spans every row. The last row's line
                                // runs the full width to close the table.
                                if (currentRow != wkUpperRowCount - 1)
                                {
                                    // Table lines start at this frame's X, like its outline.
                                    DxfLine newLine = new DxfLine(new Point2D(iWkX + frameData.dblUpperLargeSymbolColWidth, wkRowHeight - frameData.dblUpperRowHeight), new Point2D(iWkX + dbFrameX, wkRowHeight - frameData.dblUpperRowHeight));
                                    if (bLayer1IsVisible)
                                    {
                                        newLine.Layer = new DxfLayer("1");
                                        model.Entities.Add(newLine);
                                    }

                                }
                                else
                                {
                                    DxfLine newLine = new DxfLine(new Point2D(iWkX, wkRowHeight - frameData.dblUpperRowHeight), new Point2D(iWkX + dbFrameX, wkRowHeight - frameData.dblUpperRowHeight));
                                    if (bLayer1IsVisible)
                                    {
                                        newLine.Layer = new DxfLayer("1");
                                        model.Entities.Add(newLine);
                                    }
                                }
                            }
                            else
                            {
                                DxfLine newLineMid = new DxfLine(new Point2D(iWkX, wkRowHeight - frameData.dblUpperRowHeight), new Point2D(iWkX + dbFrameX, wkRowHeight - frameData.dblUpperRowHeight));
                                if (bLayer1IsVisible)
                                {
                                    newLineMid.Layer = new DxfLayer("1");
                                    model.Entities.Add(newLineMid);
                                }
                            }
                            // Moves down one row, so that after the loop wkRowHeight is the
                            // table's bottom edge.
                            wkRowHeight -= frameData.dblUpperRowHeight;
                        }
                        // The vertical lines run the full table height: with a large-symbol
                        // column, one after it and one after the symbol column that follows it.
                        if (frameData.bIsAvailableUpperLargeSymbolColumn)
                        {
                            //両端の線を追加する
                            DxfLine newLeftSideLine = new DxfLine(new Point2D(iWkX + frameData.dblUpperLargeSymbolColWidth, iWkY), new Point2D(iWkX + frameData.dblUpperLargeSymbolColWidth, iWkY - frameData.dblUpperRowHeight * wkUpperRowCount));
                            DxfLine newRightSideLine = new DxfLine(new Point2D(iWkX + frameData.dblUpperLargeSymbolColWidth + frameData.dblUpperRowSymbolColWidth, iWkY), new Point2D(iWkX + frameData.dblUpperLargeSymbolColWidth + frameData.dblUpperRowSymbolColWidth, iWkY - frameData.dblUpperRowHeight * wkUpperRowCount));
                            if (bLayer1IsVisible)
                            {
                                newLeftSideLine.Layer = new DxfLayer("1");
                                newRightSideLine.Layer = new DxfLayer("1");
                                model.Entities.Add(newLeftSideLine);
                                model.Entities.Add(newRightSideLine);
                            }
                        }
                        else
                        {
                            // Without a large-symbol column, a single vertical line separates the
                            // symbol column from the rest of the row.
                            DxfLine newLineRightSide = new DxfLine(new Point2D(iWkX + frameData.dblUpperRowSymbolColWidth, iWkY), new Point2D(iWkX + frameData.dblUpperRowSymbolColWidth, iWkY - frameData.dblUpperRowHeight * wkUpperRowCount));
                            if (bLayer1IsVisible)
                            {
                                newLineRightSide.Layer = new DxfLayer("1");
                                model.Entities.Add(newLineRightSide);
                            }
                        }

                        // The blocks are anchored below the upper table, for example at Y 206 in
                        // the three-row example.
                        ptWkTable = new Point2D(p1_x, wkRowHeight);
                    }
                    #endregion
                    //下限仕様書欄
                    if (wkLowerRowCount > 0)
                    {
                        // The lower table is built upward from the frame's bottom edge, each line
                        // at the top of a row.
                        double wkRowHeight = iWkY - dbFrameY;
                        //横線を描く
                        for (int currentRow = 0; currentRow < wkLowerRowCount; currentRow++)
                        {
                            if (frameData.bIsAvailableLowerLargeSymbolColumn)
                            {
                                // Here the last row is the topmost one, so its line runs the full
                                // width to close the table, while the lines below it stop at the
                                // large-symbol column.
                                if (currentRow == wkLowerRowCount - 1)
                                {
                                    DxfLine newLine = new DxfLine(new Point2D(iWkX, wkRowHeight + frameData.dblLowerRowHeight), new Point2D(iWkX + dbFrameX, wkRowHeight + frameData.dblLowerRowHeight));
                                    if (bLayer1IsVisible)
                                    {
                                        newLine.Layer = new DxfLayer("1");
                                        model.Entities.Add(newLine);
                                    }
                                }
                                else
                                {
                                    DxfLine newLine = new DxfLine(new Point2D(iWkX + frameData.dblLowerLargeSymbolColWidth, wkRowHeight + frameData.dblLowerRowHeight), new Point2D(iWkX + dbFrameX, wkRowHeight + frameData.dblLowerRowHeight));
                                    if (bLayer1IsVisible)
                                    {
                                        newLine.Layer = new DxfLayer("1");
                                        model.Entities.Add(newLine);
                                    }
                                }
                            }
                            else
                            {
                                DxfLine newLine = new DxfLine(new Point2D(iWkX, wkRowHeight + frameData.dblLowerRowHeight), new Point2D(iWkX + dbFrameX, wkRowHeight + frameData.dblLowerRowHeight));
                                if (bLayer1IsVisible)
                                {
                                    newLine.Layer = new DxfLayer("1");
                                    model.Entities.Add(newLine);
                                }
                            }
                            wkRowHeight += frameData.dblLowerRowHeight;
                        }

                        if (frameData.bIsAvailableLowerLargeSymbolColumn)
                        {
                            // The vertical lines rise from the frame bottom through the whole
                            // lower table, mirroring the upper table's layout.
                            DxfLine newLeftSideLine = new DxfLine(new Point2D(iWkX + frameData.dblLowerLargeSymbolColWidth, iWkY - dbFrameY), new Point2D(iWkX + frameData.dblLowerLargeSymbolColWidth, (iWkY - dbFrameY) + frameData.dblLowerRowHeight * wkLowerRowCount));
                            DxfLine newRightSideLine = new DxfLine(new Point2D(iWkX + frameData.dblLowerLargeSymbolColWidth + frameData.dblLowerRowSymbolColWidth, iWkY - dbFrameY), new Point2D(iWkX + frameData.dblLowerLargeSymbolColWidth + frameData.dblLowerRowSymbolColWidth, (iWkY - dbFrameY) + frameData.dblLowerRowHeight * wkLowerRowCount));
                            if (bLayer1IsVisible)
                            {
                                newLeftSideLine.Layer = new DxfLayer("1");
                                newRightSideLine.Layer = new DxfLayer("1");
                                model.Entities.Add(newLeftSideLine);
                                model.Entities.Add(newRightSideLine);
                            }
                        }
                        else
                        {
                            DxfLine newLineRightSide = new DxfLine(new Point2D(iWkX + frameData.dblLowerRowSymbolColWidth, iWkY - dbFrameY), new Point2D(iWkX + frameData.dblLowerRowSymbolColWidth, (iWkY - dbFrameY) + frameData.dblLowerRowHeight * wkLowerRowCount));
                            if (bLayer1IsVisible)
                            {
                                newLineRightSide.Layer = new DxfLayer("1");
                                model.Entities.Add(newLineRightSide);
                            }
                        }
                    }
                    #endregion

                    #region Blockデータの作成
                    //疑似プレビュー枠の作成
                    double dbBSGridHeight = CreateBlock_BSGrid(ref model, lstPlotListData, lstPlotListFrameRowData, row + 1, col + 1, dbFrameX, dbFrameY, ptWkTable);

                    //テキストの作成
                    CreateBlock_Text(ref model, lstPlotListData, lstPlotListFrameRowData, row + 1, col + 1, dbFrameX, dbFrameY, dbBSGridHeight, ptWkTable);

                    //プロット個所座標の求める
                    CreateBlock_Plot(ref model, lstPlotListData, lstPlotListFrameRowData, row + 1, col + 1, dbFrameX, dbFrameY, dbBSGridHeight, ptWkTable);

                    //仕様書プロット個所座標の求める
                    CreateBlock_Spec(ref model, lstPlotListData, lstPlotListFrameRowData, row + 1, col + 1, dbFrameX, dbFrameY, dbBSGridHeight, ptWkTable);
                    #endregion

                    //次の枠位置へ移動
                    iWkX += dbFrameX;
                    // Advancing once per cell keeps frameCnt equal to row * iFrameX + col. The
                    // CreateBlock_* calls above take one-based positions (row + 1, col + 1)
                    // instead.
                    frameCnt++;
                }
                //次の行へ移動
                iWkX = iWkStartX;
                // The next row starts at the left again, one frame height lower.
                iWkY -= dbFrameY;
            }
        }

    }
}
