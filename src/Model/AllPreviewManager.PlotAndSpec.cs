/*
 * Draws each frame's plot figure and spec text onto the frame canvases held in cv, for the
 * on-screen preview (bPrint false) or for a printed page (bPrint true). Each frame number picks
 * its rows from lstPlotListData, the matching Canvas in cv.Children, and its per-frame height
 * data. From these it builds a plot area canvas between the upper and lower rows, places a
 * PlotControl in it, and then places the spec TextBlock in that same area. Positions and sizes are
 * kept in the class-level lists lstPlotDrawAreaSize, lstPlotCtrlSize, lstPlotCD, lstSpecCD and
 * lstPlotDrawArea, divided by dbScale so they survive a scale change. The preview writes the plot
 * size and the plot and spec positions back to those lists, while print mode mostly only reads
 * them. cv must already hold one Canvas per frame slot before the call.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Interactivity;

using WW.Math;

using JALRALOR.StaticClass;

namespace JALRALOR.Model
{
    partial class AllPreviewManager
    {
        /// <summary>
        /// データ一覧に表示するデータ取得(条件は指定フレーム数)
        /// </summary>
        /// <param name="iFrameX">列方向のフレーム数</param>
        /// <param name="iFrameY">行方向のフレーム数</param>
        /// <param name="lstPlotListData">表示するデータを含めたデータリスト</param>
        /// <param name="lstPlotListFrameInRowData">フレーム情報保管リスト</param>
        /// <returns>セットしたかどうか</returns>
        private bool DrawPlotAndSpec(ref Canvas cv, int iFrameX, int iFrameY, List<PlotListManager.stRowData> lstPlotListData, List<PlotListManager.stPlotListRowData> lstPlotListFrameInRowData, double[] dbBSGridHeight, bool bPrint, double dbScale)
        {
            // 設定取得
            SettingsManager.stDrawingSettings stDraw = mSettingsMgr.GetDrawSettingsData();
            // Only the path settings (DXF folder), the frame settings (row heights) and the
            // configured frame counts in stDraw are used below.
            SettingsManager.stPathSettings stPath = mSettingsMgr.GetPathSettingsData();
            SettingsManager.stFrameSettings stFrame = mSettingsMgr.GetFrameSettingsData();

            // The outer loop walks frame rows (i) and the inner loop walks columns (j), so frames
            // are handled in row-major order.
            for (int i = 0; i < iFrameY; i++)
            {
                // The frame number set below is i * iFrameX + j + 1, 1-based and row-major; for
                // example, iFrameX = 3, i = 1, j = 2 gives 6.
                for (int j = 0; j < iFrameX; j++)
                {
                    // フレーム番号取得
                    int iFrameNo = 0;
                    double dWidthMargin = 0d;
                    double dHeightMargin = 0d;
                    double dWidthRati = 0d;
                    double dHeightRati = 0d;
                    bool blnSetScale = false;

                    // ﾌﾚｰﾑ番号取得
                    iFrameNo = (i + 1) * iFrameX - iFrameX + (j + 1);

                    // When printing a later page, the page's first frame number comes from the row
                    // and column of the first data row. For example, with a 2 x 2 page and a first
                    // row at row 3, column 1, nTopFrameNo = 3*2 - 2 + 1 = 5, which is above 4. The
                    // loop then numbers the frames 5 to 8, and i = 1, j = 1 gives 5 + 2 + 1 = 8.
                    if (bPrint)
                    {
                        int nTopFrameNo = lstPlotListData[0].iFrameRow * iFrameX - iFrameX + lstPlotListData[0].iFrameCol;

                        if (nTopFrameNo > iFrameX * iFrameY)
                        {
                            iFrameNo = nTopFrameNo + i * iFrameX + j;
                        }
                    }

                    List<PlotListManager.stRowData> lst = new List<PlotListManager.stRowData>();
                    // The preview matches rows by their stored frame number; printing matches by
                    // frame number only while it lies within the configured grid of iFrameCountX *
                    // iFrameCountY.
                    if (!bPrint)
                    {
                        // 全体ﾌﾟﾚﾋﾞｭｰは、ﾌﾚｰﾑ列で検索
                        lst = lstPlotListData.FindAll(
                                delegate(PlotListManager.stRowData d)
                                {
                                    return d.iFrameNo == iFrameNo;
                                }
                            );
                    }
                    else
                    {
                        // Beyond the configured grid, the row and column are rebuilt from
                        // iFrameNo. For example, with iFrameX = 2 and iFrameNo = 8, Y = 4 with no
                        // remainder, giving row 4, column 2; iFrameNo = 7 gives Y = 3, remainder
                        // 1, so row 4 and column j + 1.
                        if (iFrameNo > stDraw.iFrameCountX * stDraw.iFrameCountY)
                        {
                            int Y = iFrameNo / iFrameX;
                            int Amari = iFrameNo % iFrameX;
                            
                            
                            int row = 0,col=0;

                            if(Amari == 0)
                            {
                                row = Y;
                                col = iFrameX;

                            }
                            else
                            {
                                row = Y +1;
                                col = j+1;
                            }

                            // All rows whose stored column and row equal the rebuilt pair are
                            // collected, so several rows can fall into one frame.
                            lst = lstPlotListData.FindAll(
                                delegate(PlotListManager.stRowData d)
                                {
                                    return d.iFrameCol == col && d.iFrameRow == row;
                                }
                                );


                        }
                        else
                        {
                            // Within the configured grid, print mode matches on the stored frame
                            // number, as the preview does.
                            lst = lstPlotListData.FindAll(
                                delegate(PlotListManager.stRowData d)
                                {
                                    return d.iFrameNo == iFrameNo;
                                }
                            );

                        }
                    }

                    // bIsValidInfo is true only for the preview and is passed to the PlotControl
                    // constructor below.
                    bool bIsValidInfo = false;
                    Canvas cnvFrame = new Canvas();
                    // The preview reads the canvas at iFrameNo - 1. A print page beyond the
                    // configured grid holds only its own frames, so the page-local slot is used
                    // instead.
                    if (!bPrint)
                    {
                        cnvFrame = (Canvas)cv.Children[iFrameNo - 1];
                        bIsValidInfo = true;
                    }
                    else
                    {
                        if (iFrameNo > stDraw.iFrameCountX * stDraw.iFrameCountY)
                        {
                            int iKeta = 0;
                            iKeta = iFrameNo - (iFrameNo - 1);

                            // iKeta is always 1, so iWhere is i * iFrameX + j + 1: the frame's
                            // place on this page, and the child index used is iWhere - 1.
                            int iWhere = i * iFrameX + iKeta + j;

                            cnvFrame = (Canvas)cv.Children[iWhere - 1];
                        }
                        else
                        {
                            cnvFrame = (Canvas)cv.Children[iFrameNo - 1];
                        }

                        bIsValidInfo = false;
                    }

                    // A frame with no matching rows is left exactly as it is in cv.
                    if (lst.Count != 0)
                    {
                        // dBottomMarginTop is the total height of the upper rows, and
                        // dBottomMarginBottom is the y where the lower rows and the grid begin;
                        // the plot area lies between them.
                        double dBottomMarginTop = 0d;
                        double dBottomMarginBottom = 0d;
                        // フレームエリア変更
                        if (!bPrint)
                        {
                            // Upper row height in millimetres is turned into pixels, scaled, and
                            // multiplied by the row count. For example, if one row converts to 20
                            // px, dbScale is 1 and there are 2 upper rows, the area starts at y =
                            // 40.
                            dBottomMarginTop = Utility.ConvMiliToPix(stFrame.dblUpperRowHeight) * dbScale * lstPlotListFrameInRowData[iFrameNo - 1].iUpperRowCount;
                            dBottomMarginBottom = cnvFrame.Height - Utility.ConvMiliToPix(stFrame.dblLowerRowHeight) * dbScale * lstPlotListFrameInRowData[iFrameNo - 1].iLowerRowCount;
                            dBottomMarginBottom -= dbBSGridHeight[iFrameNo - 1];


                        }
                        else
                        {
                            if (iFrameNo > stDraw.iFrameCountX * stDraw.iFrameCountY )
                            {
                                // iFrameNo - (iFrameNo - 1) is always 1, so nComp is i * iFrameX + j
                                // + 1: the frame's place on this page, which indexes this page's
                                // row counts and grid heights.
                                int nComp = i * iFrameX + iFrameNo - (iFrameNo - 1) + j;

                                dBottomMarginTop = Utility.ConvMiliToPix(stFrame.dblUpperRowHeight) * dbScale * lstPlotListFrameInRowData[nComp - 1].iUpperRowCount;
                                dBottomMarginBottom = cnvFrame.Height - Utility.ConvMiliToPix(stFrame.dblLowerRowHeight) * dbScale * lstPlotListFrameInRowData[nComp - 1].iLowerRowCount;
                                dBottomMarginBottom -= dbBSGridHeight[nComp - 1];

                            }
                            else
                            {
                                dBottomMarginTop = Utility.ConvMiliToPix(stFrame.dblUpperRowHeight) * dbScale * lstPlotListFrameInRowData[iFrameNo - 1].iUpperRowCount;
                                dBottomMarginBottom = cnvFrame.Height - Utility.ConvMiliToPix(stFrame.dblLowerRowHeight) * dbScale * lstPlotListFrameInRowData[iFrameNo - 1].iLowerRowCount;
                                dBottomMarginBottom -= dbBSGridHeight[iFrameNo - 1];

                            }
                            
                        }

                        // dHeight is the free height between the rows. For example, a 300 px frame
                        // with top 40, lower rows 60 and grid 20 gives bottom 220 and height 180.
                        double dHeight = dBottomMarginBottom - dBottomMarginTop;
                        double dWidth = cnvFrame.Width;
                        double topMargin = 0;

                        // 座標から表示図高さが負になっていないかﾁｪｯｸ
                        if (dHeight < 0)
                        {
                            // When the rows and grid overlap, the frame is cleared and only its
                            // outline is redrawn, so no plot or spec is shown for it and none of
                            // the stored sizes or positions change.
                            cnvFrame.Children.Clear();
                            // 外枠描画
                            DrawOneFrame(ref cnvFrame, bPrint, lstPlotListFrameInRowData[i * iFrameX + j]);

                            // The outline-only canvas goes back into the slot it was read from;
                            // DrawOneFrame above takes its row info by the page-local index i *
                            // iFrameX + j in both modes.
                            if (!bPrint)
                            {
                                cv.Children[iFrameNo - 1] = cnvFrame;
                            }
                            else
                            {
                                if (iFrameNo > stDraw.iFrameCountX * stDraw.iFrameCountY)
                                {
                                    int iKeta = 0;
                                    iKeta = iFrameNo - (iFrameNo - 1);

                                    int iWhere = i * iFrameX + iKeta + j;

                                    cv.Children[iWhere - 1] = cnvFrame;
                                }
                                else
                                {
                                    cv.Children[iFrameNo - 1] = cnvFrame;
                                }
                            }

                            // A message box is shown once for each frame that fails, and the loop
                            // moves on to the next frame.
                            MessageBox.Show("姿図が表示できませんでした。\r\n枠の設定を確認してください。", "全体ﾌﾟﾚﾋﾞｭｰ ｴﾗｰ", MessageBoxButton.OK, MessageBoxImage.Hand);
                            continue;
                        }

                        // 姿図表示ｴﾘｱ
                        Canvas cnvPlotDrawArea = new Canvas();
                        // The plot area spans the full frame width and the free height between the
                        // rows.
                        cnvPlotDrawArea.Width = dWidth;
                        cnvPlotDrawArea.Height = dHeight;

                        // A stored size of zero means no earlier area to compare with. When the
                        // stored size times dbScale differs from the new size, per-axis ratios are
                        // kept for moving the plot. For example, a stored width of 200 at dbScale
                        // 1 against a new 300 gives dWidthRati = 1.5. The new size is then stored
                        // divided by dbScale in both modes.
                        if ((lstPlotDrawAreaSize[iFrameNo-1].Width * dbScale) != 0 && (lstPlotDrawAreaSize[iFrameNo-1].Height * dbScale) != 0)
                        {
                            if (System.Math.Abs(lstPlotDrawAreaSize[iFrameNo-1].Width * dbScale - cnvPlotDrawArea.Width) > 0 ||
                                System.Math.Abs(lstPlotDrawAreaSize[iFrameNo-1].Height * dbScale - cnvPlotDrawArea.Height) > 0.001)
                            {
                                dWidthMargin = cnvPlotDrawArea.Width - lstPlotDrawAreaSize[iFrameNo - 1].Width * dbScale;
                                dWidthRati = cnvPlotDrawArea.Width / (lstPlotDrawAreaSize[iFrameNo - 1].Width * dbScale);

                                dHeightMargin = cnvPlotDrawArea.Height - lstPlotDrawAreaSize[iFrameNo - 1].Height * dbScale;
                                dHeightRati = cnvPlotDrawArea.Height / (lstPlotDrawAreaSize[iFrameNo - 1].Height * dbScale);

                                blnSetScale = true;
                            }
                        }

                        //「/dbScale」は最後に姿図と共に調整のこと
                        lstPlotDrawAreaSize[iFrameNo-1] = new Size { Width = dWidth / dbScale, Height = dHeight / dbScale};

                        // 記入情報取得
                        PlotListManager.stRowData data = lst.Find(x => x.bIsDisplayPlot);

                        // 姿図ｺﾝﾄﾛｰﾙ
                        string strDXF = data.strDXFFile;
                        // The row flagged bIsDisplayPlot supplies the DXF name, the scale and the
                        // spec lines. The scale is a percentage, so 80 becomes 0.8.
                        double dblScale = data.dblScale / 100;

                        // The DXF file is loaded from the first configured path as
                        // <path>\<name>.dxf.
                        PlotControl plotCtrl = new PlotControl(stPath.str1stPath + "\\" + strDXF + ".dxf", bIsValidInfo);
                        // Click, wheel and leave handlers are attached in both modes; FRAME_NO and
                        // PLOT_SCALE below give the control its frame and scale.
                        plotCtrl.MouseLeftButtonDown += new MouseButtonEventHandler(plotCtrl_MouseLeftButtonDown);
                        plotCtrl.MouseWheel += new MouseWheelEventHandler(plotCtrl_MouseWheel);
                        plotCtrl.MouseLeave += new MouseEventHandler(plotCtrl_MouseLeave);

                        plotCtrl.FRAME_NO = iFrameNo;
                        plotCtrl.PLOT_SCALE = dblScale;

                        // CP計算
                        double topLeft_X = 0.0;
                        double topLeft_Y = 0.0;

                        // All-zero stored size and position mean this frame's plot has never been
                        // placed, so a default placement is computed.
                        if (lstPlotCtrlSize[iFrameNo-1].plotHeight==0&&
                            lstPlotCtrlSize[iFrameNo-1].plotWidth==0&&
                            lstPlotCD[iFrameNo-1].X==0&&
                            lstPlotCD[iFrameNo-1].Y==0)
                        {
                            
                            // The plot takes half the area in each direction, times the plot
                            // scale; for example, a 400 x 300 area at 80% gives 160 x 120.
                            plotCtrl.Width = dWidth * 0.5 * dblScale;
                            plotCtrl.Height = dHeight * 0.5 * dblScale;
                            

                        
                            // The inner plot canvas is sized to match the control.
                            plotCtrl.cnvPlot.Width = plotCtrl.Width;
                            plotCtrl.cnvPlot.Height = plotCtrl.Height;
                        
                            // 中央配置
                            topMargin = (dHeight - plotCtrl.Height) * 0.2;
                            // Default placement centres the plot horizontally and puts it 20% of
                            // the spare height from the top. For example, (300 - 120) * 0.2 = 36,
                            // and X = 200 - 80 = 120.
                            topLeft_X = (cnvPlotDrawArea.Width / 2) - (plotCtrl.Width / 2);
                            topLeft_Y = topMargin;

                            // 位置とサイズを相対的に保持する
                            if (!bPrint)
                            {
                                // Only the preview records the default size and position, divided
                                // by dbScale; a printed frame with no stored data gets the default
                                // each time.
                                stPlotSize plotSize = new stPlotSize();
                                plotSize.plotHeight = plotCtrl.Height / dbScale;
                                plotSize.plotWidth = plotCtrl.Width / dbScale;
                                lstPlotCtrlSize[iFrameNo - 1] = plotSize;
                                lstPlotCD[iFrameNo - 1] = new Point3D(topLeft_X / dbScale, topLeft_Y / dbScale, 0.0);
                            }
                        }
                        else
                        {
                            
                            // The size is recomputed from the current area in the same way as in
                            // the first-time branch, so it follows area changes; the stored
                            // position is kept.
                            plotCtrl.Width = dWidth * 0.5 * dblScale;
                            plotCtrl.Height = dHeight * 0.5 * dblScale;
                            

                            plotCtrl.cnvPlot.Width = plotCtrl.Width;
                            plotCtrl.cnvPlot.Height = plotCtrl.Height;

                            // In the preview, if the area size changed, the stored position is
                            // scaled on each axis whose size changed. For example, X = 50 with
                            // dWidthRati = 1.5 at dbScale 1 moves to 75. The result is stored
                            // unscaled.
                            if (!bPrint)
                            {
                                //倍率調整
                                if (blnSetScale)
                                {
                                    double dPosX = 0;
                                    double dPosY = 0;

                                    if (dWidthMargin != 0)
                                    {
                                        dPosX = lstPlotCD[iFrameNo - 1].X * dbScale * dWidthRati;
                                    }
                                    else
                                    {
                                        dPosX = lstPlotCD[iFrameNo - 1].X * dbScale;
                                    }

                                    if (dHeightMargin != 0)
                                    {
                                        dPosY = lstPlotCD[iFrameNo - 1].Y * dbScale * dHeightRati;
                                    }
                                    else
                                    {
                                        dPosY = lstPlotCD[iFrameNo - 1].Y * dbScale;
                                    }

                                    lstPlotCD[iFrameNo - 1] = new Point3D(dPosX / dbScale, dPosY / dbScale, 0.0);
                                }
                            }

                            // Both modes then draw at the stored position times the current scale.
                            topLeft_X = lstPlotCD[iFrameNo - 1].X * dbScale;
                            topLeft_Y = lstPlotCD[iFrameNo - 1].Y * dbScale;

                            // The preview also records the new plot size, unscaled.
                            if (!bPrint)
                            {
                                stPlotSize plotSize = new stPlotSize();
                                plotSize.plotHeight = plotCtrl.Height / dbScale;
                                plotSize.plotWidth = plotCtrl.Width / dbScale;
                                lstPlotCtrlSize[iFrameNo - 1] = plotSize;
                            }
                        }
                        // These Canvas offsets are relative to the plot area canvas that the
                        // control is added to.
                        Canvas.SetTop(plotCtrl, topLeft_Y);
                        Canvas.SetLeft(plotCtrl, topLeft_X);

                        // 20130311 : 姿図のみ、仕様のみの場合はｱｸﾃｨﾌﾞになるのでTABｷｰで移動するとﾌｫｰｶｽが当たる
                        if (!bPrint)
                        {
                            // Focus and dragging are given only in the preview, so a printed page
                            // cannot be edited.
                            plotCtrl.Focusable = true;

                            // ドラッグで姿図を移動（終了時に位置を lstPlotCD へ保存）
                            MouseDragElementBehaviorEx dragPlot = new MouseDragElementBehaviorEx();
                            // The drag is bounded by the plot area canvas.
                            dragPlot.ParentCanvas = cnvPlotDrawArea;
                            dragPlot.TargetObject = plotCtrl;
                            dragPlot.DragFinishedEvent += mouseDragPlot_DragFinishedEvent;
                            Interaction.GetBehaviors(plotCtrl).Add(dragPlot);
                        }

                        // 追加
                        cnvPlotDrawArea.Children.Add(plotCtrl);
                        // The plot area sits just below the upper rows at the left edge of the
                        // frame. Its origin is also stored unscaled in lstPlotDrawArea, and the
                        // area is then appended as the frame's last child.
                        Canvas.SetTop(cnvPlotDrawArea, dBottomMarginTop);
                        Canvas.SetLeft(cnvPlotDrawArea, 0.0);

                        // 姿図表示位置調整（アニメーション・リサイズを見越して調整）
                        lstPlotDrawArea[iFrameNo - 1] = new Point3D(0.0, dBottomMarginTop / dbScale, 0.0);

                        // 枠への配置
                        cnvFrame.Children.Add(cnvPlotDrawArea);

                        // The frame canvas is written back to the slot it was read from.
                        if (!bPrint)
                        {
                            cv.Children[iFrameNo - 1] = cnvFrame;
                        }
                        else
                        {
                            if (iFrameNo > stDraw.iFrameCountX * stDraw.iFrameCountY)
                            {
                                int iKeta = 0;
                                iKeta = iFrameNo - (iFrameNo - 1);

                                int iWhere = i * iFrameX + iKeta + j;

                                cv.Children[iWhere - 1] = cnvFrame;
                            }
                            else
                            {
                                cv.Children[iFrameNo - 1] = cnvFrame;
                            }
                        }

                        // 仕様書がない場合は次へ

                        if (data.strSpec != null && data.strSpec.Length > 0)
                        {
                            // 追加
                            Canvas cnvSpecFrame = new Canvas();
                            // This reads back the same frame canvas stored just above, so its last
                            // child is the plot area added a moment ago; the spec text therefore
                            // shares the plot's area.
                            if (!bPrint)
                            {
                                cnvSpecFrame = (Canvas)cv.Children[iFrameNo - 1];
                            }
                            else
                            {
                                if (iFrameNo > stDraw.iFrameCountX * stDraw.iFrameCountY)
                                {
                                    int iKeta = 0;
                                    iKeta = iFrameNo - (iFrameNo - 1);

                                    int iWhere = i * iFrameX + iKeta + j;

                                    cnvSpecFrame = (Canvas)cv.Children[iWhere - 1];
                                }
                                else
                                {
                                    cnvSpecFrame = (Canvas)cv.Children[iFrameNo - 1];
                                }
                            }


                            // The last child is the plot area canvas, so the spec is laid out and
                            // clamped against the plot area's size.
                            Canvas cnvSpecDrawArea = (Canvas)cnvSpecFrame.Children[cnvSpecFrame.Children.Count - 1];

                            /// テキストブロック生成
                            TextBlock tbxSpec = new TextBlock();
                            // The name ties the TextBlock to its frame number.
                            tbxSpec.Name = "tbxSpec_" + iFrameNo;
                            tbxSpec.MouseLeftButtonDown += new MouseButtonEventHandler(tbxSpec_MouseLeftButtonDown);

                            // テキスト変更後文字ｻｲｽﾞ再設定
                            FontSizeConverter converter = new FontSizeConverter();
                            // FontSizeConverter turns "5pt" into device-independent units (about
                            // 6.67 at 96 per inch), which is then scaled with the page.
                            tbxSpec.FontSize = (double)converter.ConvertFromString("5pt") * dbScale;

                            // 文字数分のﾘｽﾄよりﾃﾞｰﾀ表示（幅と高さはﾃﾞｰﾀ分取得）
                            double FormattedTextHeight = 0.0;
                            double FormattedTextWidth_Max = 0.0;
                            double FormattedTextHeight_MaxOne = 0.0;
                            // Each spec entry becomes one line of the TextBlock; null or empty
                            // entries are skipped entirely.
                            for (int iMoziRetusu = 0; iMoziRetusu < data.strSpec.Length; iMoziRetusu++)
                            {
                                // The null and empty checks also keep the entry from being
                                // measured, so skipped entries add no height or width.
                                if (data.strSpec[iMoziRetusu] != null && data.strSpec[iMoziRetusu] != "" && data.strSpec[iMoziRetusu].Length > 0)
                                {
                                    // A trailing space is measured with each line, which widens
                                    // the measured width slightly.
                                    string strText = data.strSpec[iMoziRetusu] + " ";

            	                    // テキストサイズ取得
                                    FormattedText formattedText = new FormattedText(
                                        strText,
                                        System.Globalization.CultureInfo.CurrentCulture,
                                        FlowDirection.LeftToRight,
                                        new System.Windows.Media.Typeface("Meiryo"),
                                        tbxSpec.FontSize,
                                        System.Windows.Media.Brushes.White);

                                    // テキスト作成
                                    tbxSpec.Inlines.Add(data.strSpec[iMoziRetusu]);
                                    // 最終行以外は改行
                                    if (iMoziRetusu < data.strSpec.Length - 1)
                                    {
                                        // A line break follows every entry except the one at the
                                        // last array index.
                                        tbxSpec.Inlines.Add(new LineBreak());
                                    }

                                    // サイズ決定
                                    // 高さは加算していく
                                    FormattedTextHeight += formattedText.Height;

                                    // 幅は一番長い単語に設定
                                    if (FormattedTextWidth_Max < formattedText.WidthIncludingTrailingWhitespace)
                                    {
                                        // The width is the widest line measured with its trailing
                                        // space, and the height is the sum of the line heights;
                                        // for example, three 9 px lines give 27.
                                        FormattedTextWidth_Max = formattedText.WidthIncludingTrailingWhitespace;
                                    }

                                    // 一つの単語の高さの一番高い物を取得（最後の単語の加算しないよう調整で使用）
                                    if (FormattedTextHeight_MaxOne < formattedText.Height)
                                    {
                                        // The tallest single line is kept for the default bottom
                                        // placement below.
                                        FormattedTextHeight_MaxOne = formattedText.Height;
                                    }
                                }
                            }

                            // サイズ再設定
                            tbxSpec.Height = FormattedTextHeight;
                            // The TextBlock is given exactly the measured size, so the checks
                            // below compare measured text against the area.
                            tbxSpec.Width = FormattedTextWidth_Max;



                            // 余白から表示領域以上に大きい場合は、表示領域内に収まるように、表示率を計算し縮小
                            double dblSpecHeightScale = 1;
                            double dblSpecWidthScale = 1;
                            // The text may use the full area height but only 95% of its width,
                            // since 5% is kept as a left margin. For example, an area 200 wide
                            // allows 190, so 250 wide text gets a width scale of 0.76.
                            if (tbxSpec.Height > cnvSpecDrawArea.Height || tbxSpec.Width > (cnvSpecDrawArea.Width - cnvSpecDrawArea.Width * 0.05))
                            {
                                if (tbxSpec.Height > cnvSpecDrawArea.Height)
                                {
                                    // Each axis is shrunk only when it overflows, so the two
                                    // scales can differ and distort the text.
                                    dblSpecHeightScale = cnvSpecDrawArea.Height / tbxSpec.Height;
                                }
                                if ((tbxSpec.Width > (cnvSpecDrawArea.Width - cnvSpecDrawArea.Width * 0.05)))
                                {
                                    dblSpecWidthScale = (cnvSpecDrawArea.Width - cnvSpecDrawArea.Width * 0.05) / tbxSpec.Width;
                                }

                                // The skew and rotate transforms are left at their defaults, so
                                // only the scale changes the look.
                                TransformGroup trans = new TransformGroup();
                                ScaleTransform st = new ScaleTransform(dblSpecWidthScale, dblSpecHeightScale);
                                SkewTransform sk = new SkewTransform();	// SkewY プロパティは +/-120 度の範囲に制限されます
                                RotateTransform rt = new RotateTransform();
                                trans.Children.Add(st);
                                trans.Children.Add(sk);
                                trans.Children.Add(rt);

                                // A RenderTransform does not change the layout size, so the code
                                // below multiplies the height by dblSpecHeightScale itself when
                                // placing the text.
                                tbxSpec.RenderTransform = trans;
                            }

                            // 仕様書の座標はﾃﾞｰﾀを取ったら、以降編集しないように調整
                            double topLeft_SpecY = 0.0;
                            double topLeft_SpecX = 0.0;


                            // 表示（左詰め、下詰め）
                            if (lstSpecCD[iFrameNo - 1].X == 0 && lstSpecCD[iFrameNo - 1].Y == 0)
                            {
                                // With no stored position, the text goes to the bottom-left,
                                // starting 5% in from the left edge.
                                if (dblSpecHeightScale != 1)
                                {
                                    // When the text was shrunk vertically, its scaled height fills
                                    // the area exactly, so it is set flush with the bottom.
                                    topLeft_SpecY = cnvSpecDrawArea.Height - (tbxSpec.Height * dblSpecHeightScale);
                                }
                                else
                                {
                                    topLeft_SpecY = cnvSpecDrawArea.Height - (tbxSpec.Height * dblSpecHeightScale) - FormattedTextHeight_MaxOne ;
                                }
                                topLeft_SpecX = cnvSpecDrawArea.Width * 0.05;
                           
                                // 位置を相対的に保持する 
                                if (!bPrint)
                                {
                                    // Only the preview stores this default position, unscaled.
                                    lstSpecCD[iFrameNo - 1] = new Point3D(topLeft_SpecX / dbScale, topLeft_SpecY / dbScale, 0.0);
                                }
                            }

                            else
                            {

                                // In the preview, a stored position is clamped so the text stays
                                // inside the area; print mode uses the stored position as it is.
                                if (!bPrint)
                                {
                                    double posX = 0;
                                    double posY = 0;

                                    double posX_Width = 0;
                                    double tsX;

                                    // Text wider than the area has always been shrunk, because it
                                    // also exceeds the 95% limit. M11 is then the width scale, so
                                    // the right limit uses the shrunk width.
                                    if (tbxSpec.Width > cnvSpecDrawArea.Width)
                                    {
                                        tsX = tbxSpec.RenderTransform.Value.M11;
                                        posX_Width = cnvSpecDrawArea.Width - tbxSpec.Width * tsX;
                                    }
                                    else
                                    {
                                        posX_Width = cnvSpecDrawArea.Width - tbxSpec.Width;
                                    }

                                    // A negative x is moved to 1, and an x past the right limit is
                                    // moved to the limit. For example, area 200, text 150 and
                                    // stored x 80 gives 50.
                                    if (lstSpecCD[iFrameNo - 1].X * dbScale < 0)
                                    {//枠よりはみ出ていたら枠内に戻す
                                        posX = 1;
                                    }
                                    else if (posX_Width < lstSpecCD[iFrameNo - 1].X * dbScale)
                                    {//枠よりはみ出ていたら枠内に戻す
                                        posX = posX_Width;
                                    }
                                    else
                                    {
                                        posX = lstSpecCD[iFrameNo - 1].X * dbScale;
                                    }

                                    // The vertical limit uses the text height after the
                                    // vertical shrink, as the horizontal one uses M11.
                                    double posY_Height = cnvSpecDrawArea.Height - tbxSpec.Height * dblSpecHeightScale;

                                    // A negative y is moved to 0, and a y past the bottom limit is
                                    // moved to the limit.
                                    if (lstSpecCD[iFrameNo - 1].Y * dbScale < 0)
                                    {//枠よりはみ出ていたら枠内に戻す
                                        posY = 0;
                                    }
                                    else if (posY_Height < lstSpecCD[iFrameNo - 1].Y * dbScale)
                                    {//枠よりはみ出ていたら枠内に戻す
                                        posY = posY_Height;
                                    }
                                    else
                                    {
                                        posY = lstSpecCD[iFrameNo - 1].Y * dbScale;
                                    }

                                    // The clamped position is stored unscaled so later draws start
                                    // from it.
                                    lstSpecCD[iFrameNo - 1] = new Point3D(posX / dbScale, posY / dbScale, 0.0);
                                }

                                // Both modes draw the spec at the stored position times the
                                // current scale.
                                topLeft_SpecY = lstSpecCD[iFrameNo - 1].Y * dbScale;
                                topLeft_SpecX = lstSpecCD[iFrameNo - 1].X * dbScale;
                            }

                            // These offsets are relative to the plot area canvas that the text is
                            // added to.
                            Canvas.SetTop(tbxSpec, topLeft_SpecY);
                            Canvas.SetLeft(tbxSpec, topLeft_SpecX);

                            if (!bPrint)
                            {
                                // ドラッグで仕様を移動（終了時に位置を lstSpecCD へ保存）
                                MouseDragElementBehaviorEx dragSpec = new MouseDragElementBehaviorEx();
                                // In the preview, the spec drags within the same area as the plot.
                                dragSpec.ParentCanvas = cnvSpecDrawArea;
                                dragSpec.TargetObject = tbxSpec;
                                dragSpec.DragFinishedEvent += mouseDragSpec_DragFinishedEvent;
                                Interaction.GetBehaviors(tbxSpec).Add(dragSpec);
                            }

                            // 仕様書追加
                            cnvSpecDrawArea.Children.Add(tbxSpec);
                            // The area is reassigned to the slot it came from, which keeps the
                            // same last child in place.
                            cnvSpecFrame.Children[cnvSpecFrame.Children.Count - 1] = cnvSpecDrawArea;

                            // The frame canvas goes back into its original cv slot, in the same
                            // way as for the plot.
                            if (!bPrint)
                            {
                                cv.Children[iFrameNo - 1] = cnvSpecFrame;
                            }
                            else
                            {
                                if (iFrameNo > stDraw.iFrameCountX * stDraw.iFrameCountY)
                                {
                                    int iKeta = 0;
                                    iKeta = iFrameNo - (iFrameNo - 1);

                                    int iWhere = i * iFrameX + iKeta + j;

                                    cv.Children[iWhere - 1] = cnvSpecFrame;
                                }
                                else
                                {
                                    cv.Children[iFrameNo - 1] = cnvSpecFrame;
                                }
                            }
                        }
                    }


                }

            }

            // The method returns true in every case, including when frames fail to draw or have no
            // data.
            return true;

        }
    }
}
