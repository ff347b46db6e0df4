/*
 * Draws the text of each frame in a preview or print grid onto that frame's own child canvas.
 * DrawText walks the grid row by row and picks the records whose frame row and column match the
 * cell. It splits them by iLinePos into an upper block of rows drawn down from the top of the cell
 * and a lower block drawn up from its bottom, then stacks unit-name labels above the lower block.
 * All sizes come from millimetre settings read from mSettingsMgr, turned into pixels by
 * Utility.ConvMiliToPix and multiplied by dbScale. Text too wide for its column is squeezed
 * horizontally with a render transform rather than cut, and in print mode a page whose first
 * record lies beyond one full grid is remapped onto the page's own child canvases.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using JALRALOR.StaticClass;

namespace JALRALOR.Model
{
    internal partial class AllPreviewManager
    {
        #region プレビュー表示
        //=========================================================================================
        //関　数　名 ： DrawText
        //戻　り　値 ： なし
        //処理機能　 ： プレビュー画面テキスト表示処理
        //注　意　点 ： なし
        //引　　　数 ： cnvCanvas        [in,out]プレビュー画面キャンバス
        //            lstPlotListData   [in    ]オブジェクト内情報一覧
        //            dbFrameX          [in    ]枠のX方向の間隔
        //            dbFrameY          [in    ]枠のY方向の間隔
        //            iFrameX           [in    ]枠のX方向の配置数
        //            iFrameY           [in    ]枠のY方向の配置数
        //            dbBSGridHeight    [in    ]BS表示分を考慮したラベルの位置を出力する
        //            dbScale           [in    ]プレビュー画面倍率
        //            bPrint            [in    ]印刷の有無
        //=========================================================================================
        private void DrawText(
            ref Canvas cnvCanvas, List<PlotListManager.stRowData> lstPlotListData,
            List<PlotListManager.stPlotListRowData> lstPlotListFrameInRowData,
            double dbFrameX, double dbFrameY,
            int iFrameX, int iFrameY, double[] dbBSGridHeight, double dbScale, bool bPrint
        )
        {
            // An empty record list draws nothing at all; this return also keeps the print branch
            // below from reading lstPlotListData[0] on an empty list.
            if (lstPlotListData.Count == 0)
                return;

            // Both settings objects are read once per call and shared by every cell: drawSettings
            // supplies the frame counts used to recognise a shifted print page, frameSettings
            // every column width, row height and text height in millimetres.
            var drawSettings = mSettingsMgr.GetDrawSettingsData();
            var frameSettings = mSettingsMgr.GetFrameSettingsData();

            // Cells are visited row-major, iFrameY rows of iFrameX columns, so every cell of the
            // grid is handled; a cell with no matching records still has its canvas looked up but
            // receives no labels.
            for (int nRowIdx = 0; nRowIdx < iFrameY; nRowIdx++)
            {
                for (int nColIdx = 0; nColIdx < iFrameX; nColIdx++)
                {
                    // Gives the 1-based row-major position of the cell, since (r+1)*X - X + (c+1)
                    // reduces to r*X + c + 1. With iFrameX = 3, row index 1 and column index 2
                    // give 3*1 + 2 + 1 = 6, the sixth child canvas.
                    int nCanvasIdx = (nRowIdx + 1) * iFrameX - iFrameX + (nColIdx + 1);
                    // Stays 0 except on a shifted print page, where it holds the cell's 1-based
                    // position within that page; the unit-label code later tests it against 0 to
                    // choose which index to use into dbBSGridHeight.
                    int nCanvasPrintIdx = 0;

                    // In print mode a later page carries frame rows beyond the page's own grid, so
                    // the cell's position may be rebased on the first record.
                    if (bPrint)
                    {
                        // Frame number of the first record, using the same row-major formula as
                        // nCanvasIdx; the first entry of the list is taken as the top-left frame
                        // of the page being printed.
                        int nTopFrameNo = lstPlotListData[0].iFrameRow * iFrameX - iFrameX + lstPlotListData[0].iFrameCol;

                        // The index is shifted only when that frame lies beyond one full grid of
                        // iFrameX by iFrameY cells; on the first page nCanvasIdx keeps its plain
                        // value.
                        if (nTopFrameNo > (iFrameX * iFrameY))
                        {
                            // For example, with a 3x2 page and the first record at frame row 3,
                            // column 1, nTopFrameNo = 7. The cell at row index 0, column index 1 then
                            // maps to position 7 + 0 + 1 = 8.
                            nCanvasIdx = nTopFrameNo + nRowIdx * iFrameX + nColIdx;
                        }
                    }

                    // Records that belong to this cell; every branch below replaces this list with
                    // a FindAll result, which is empty when no record matches.
                    List<PlotListManager.stRowData> lstRowData = new List<PlotListManager.stRowData>();

                    // Preview mode matches records directly against the 1-based loop row and
                    // column.
                    if (!bPrint)
                    {
                        lstRowData = lstPlotListData.FindAll(
                        delegate (PlotListManager.stRowData x)
                        {
                            // Frame rows and columns in the records are 1-based, hence the +1 on
                            // both loop indices.
                            return (x.iFrameRow == (nRowIdx + 1) && x.iFrameCol == (nColIdx + 1));
                        }
                    );
                    }
                    else if (nCanvasIdx > (drawSettings.iFrameCountX * drawSettings.iFrameCountY))
                    {
                        // On a shifted print page the frame row and column are recovered from the
                        // shifted nCanvasIdx. The test above compares against
                        // drawSettings.iFrameCountX by iFrameCountY, not against the iFrameX and
                        // iFrameY arguments.
                        int iFrameRow = 0;
                        int iFrameCol = 0;

                        // Splits the 1-based position into whole rows and a remainder. For iFrameX
                        // = 3 and nCanvasIdx = 8 the quotient is 2 and the remainder 2, which
                        // gives frame row 3.
                        int iQuotient = nCanvasIdx / iFrameX;
                        int iRemainder = nCanvasIdx % iFrameX;

                        // A zero remainder means the position is the last column of a row:
                        // nCanvasIdx = 9 with iFrameX = 3 gives quotient 3 and remainder 0, so
                        // frame row 3 and column 3, not row 4.
                        if (iRemainder == 0)
                        {
                            iFrameRow = iQuotient;
                            iFrameCol = iFrameX;
                        }
                        else
                        {
                            // A nonzero remainder means the position lies partway into the next
                            // row, so the row is one more than the quotient.
                            iFrameRow = iQuotient + 1;
                            // The column comes from the loop, not from the remainder. This matches
                            // only because nTopFrameNo starts a row at column 1.
                            iFrameCol = nColIdx + 1;
                        }

                        // Matches records against the recovered frame row and column of the
                        // shifted page.
                        lstRowData = lstPlotListData.FindAll(x => x.iFrameRow == iFrameRow && x.iFrameCol == iFrameCol);
                    }
                    else
                    {
                        // A print page that is not shifted matches records by loop position,
                        // exactly as preview mode does.
                        lstRowData = lstPlotListData.FindAll(
                        delegate (PlotListManager.stRowData x)
                        {
                            return (x.iFrameRow == (nRowIdx + 1) && x.iFrameCol == (nColIdx + 1));
                        }
                    );
                    }

                    // iLinePos from 1 to 99 puts a record in the upper block, and its order in
                    // lstRowData becomes the top-to-bottom row order. Records with iLinePos of 0
                    // or less, or exactly 100, fall in neither block but can still produce a unit
                    // label further down.
                    List<PlotListManager.stRowData> lstUpperData = lstRowData.FindAll(x => x.iLinePos > 0 && x.iLinePos < 100);
                    // iLinePos above 100 puts a record in the lower block, which is laid out
                    // upward from the bottom edge of the cell.
                    List<PlotListManager.stRowData> lstLowerData = lstRowData.FindAll(x => x.iLinePos > 100);

                    //プレビュー画面キャンバスを取得
                    Canvas cnvSheet;

                    // Each cell owns one child canvas of cnvCanvas, addressed by its 1-based
                    // position minus 1; every label for the cell is added to that child.
                    if (!bPrint)
                    {
                        // Preview always uses the plain position, since preview records are
                        // matched by loop row and column.
                        cnvSheet = (Canvas)cnvCanvas.Children[nCanvasIdx - 1];
                    }
                    else if (nCanvasIdx > (drawSettings.iFrameCountX * drawSettings.iFrameCountY))
                    {
                        // The expression simplifies to r*X + c + 1, because nCanvasIdx -
                        // (nCanvasIdx - 1) is 1: the cell's position within the printed page. With
                        // iFrameX = 3, row index 1 and column index 0 give 4, so Children[3] is
                        // used even when nCanvasIdx is 10.
                        nCanvasPrintIdx = nRowIdx * iFrameX + nCanvasIdx - (nCanvasIdx - 1) + nColIdx;
                        // Children is indexed from 0, so the 1-based page position is reduced by
                        // one.
                        cnvSheet = (Canvas)cnvCanvas.Children[nCanvasPrintIdx - 1];
                    }
                    else
                    {
                        // Unshifted print cells use their plain position, the same as preview.
                        cnvSheet = (Canvas)cnvCanvas.Children[nCanvasIdx - 1];
                    }

                    //上部エリア表記処理
                    if (lstUpperData.Count > 0)
                    {
                        //大きな記号列 部分処理
                        if (frameSettings.bIsAvailableUpperLargeSymbolColumn && lstUpperData[0].strSymbol != "")
                        {
                            // The large symbol column shows only the first character of the first
                            // upper record's symbol and spans the whole upper block. The font size
                            // treats the millimetre height as height / 25.4 inches times 72, so
                            // 25.4 mm gives 72 before dbScale is applied.
                            Label lblUpperLargeSymbol = new Label
                            {
                                Content = lstUpperData[0].strSymbol.Substring(0, 1),
                                FontSize = 72.0 * (frameSettings.dblUpperLargeSymbolStringHeight / 25.4) * dbScale
                            };

                            // Measures the text in the same typeface and size the comparison
                            // needs, so its width can be checked against the column width in
                            // pixels; the culture, direction and brush only serve this measurement
                            // object.
                            FormattedText formattedText = new FormattedText(
                                    (string)lblUpperLargeSymbol.Content,
                                    CultureInfo.CurrentCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface("Meiryo"),
                                    lblUpperLargeSymbol.FontSize,
                                    Brushes.White
                                );

                            // Text wider than the scaled column is compressed horizontally instead
                            // of being wrapped or clipped.
                            if (formattedText.Width > Utility.ConvMiliToPix(frameSettings.dblUpperLargeSymbolColWidth) * dbScale)
                            {
                                // Ratio of column width to text width, below 1 in this branch. For
                                // example a 60 px character in a 40 px column gives about 0.667.
                                double dblScale = (Utility.ConvMiliToPix(frameSettings.dblUpperLargeSymbolColWidth) * dbScale) / (formattedText.Width);

                                // Only the ScaleTransform changes anything; the skew and rotate
                                // transforms stay at their identity defaults.
                                TransformGroup transformGroup = new TransformGroup();
                                ScaleTransform scaleTransform = new ScaleTransform(dblScale, 1);
                                SkewTransform skewTransform = new SkewTransform();
                                RotateTransform rotateTransform = new RotateTransform();
                                transformGroup.Children.Add(scaleTransform);
                                transformGroup.Children.Add(skewTransform);
                                transformGroup.Children.Add(rotateTransform);

                                // A render transform does not affect layout, so the label is sized
                                // to the full text width and then drawn narrower, scaled from its
                                // left edge, filling the column width on screen.
                                lblUpperLargeSymbol.RenderTransform = transformGroup;

                                lblUpperLargeSymbol.Padding = new Thickness(0, 0, 0, 0);
                                // Padding is cleared first so the measured text width is enough to
                                // hold the whole text.
                                lblUpperLargeSymbol.Width = formattedText.Width;
                            }
                            else
                            {
                                // Text that fits takes exactly the column width and is centred in
                                // it; the default label padding is kept in this case.
                                lblUpperLargeSymbol.Width = Utility.ConvMiliToPix(frameSettings.dblUpperLargeSymbolColWidth) * dbScale;
                            }
                            // Height is one upper row per upper record: with 3 upper records and 5
                            // mm rows the symbol spans 15 mm at the current scale and is centred
                            // against the whole block.
                            lblUpperLargeSymbol.Height = Utility.ConvMiliToPix(frameSettings.dblUpperRowHeight) * lstUpperData.Count * dbScale;
                            lblUpperLargeSymbol.HorizontalContentAlignment = HorizontalAlignment.Center;
                            lblUpperLargeSymbol.VerticalContentAlignment = VerticalAlignment.Center;
                            // The large symbol sits at the top-left corner of the cell; row
                            // symbols and product names are moved right by its column width when
                            // the column is enabled.
                            Canvas.SetTop(lblUpperLargeSymbol, 0);
                            Canvas.SetLeft(lblUpperLargeSymbol, 0);
                            // Labels are appended to the cell's canvas, so drawing order follows
                            // these Add calls: large symbol, then each row's symbol and name, then
                            // unit lines.
                            cnvSheet.Children.Add(lblUpperLargeSymbol);
                        }

                        //レコードループ（標準記号列＝形名専用コメント列＋共通FA）
                        double dblUpperRowMargin = 0;

                        // Each upper record fills one row. dblUpperRowMargin holds the top of the
                        // current row in unscaled pixels and is multiplied by dbScale when placed;
                        // it advances even when a record has an empty symbol and name, so such
                        // records still take a row.
                        for (int nRecordIdx = 0; nRecordIdx < lstUpperData.Count; nRecordIdx++)
                        {
                            //標準記号列 部分処理
                            if (lstUpperData[nRecordIdx].strSymbol != "")
                            {
                                // Row symbol shown in full, not only its first character, with its
                                // own text height setting.
                                Label lblUpperRowSymbol = new Label
                                {
                                    Content = lstUpperData[nRecordIdx].strSymbol,
                                    FontSize = 72.0 * (frameSettings.dblUpperRowSymbolStringHeight / 25.4) * dbScale
                                };

                                FormattedText formattedText = new FormattedText(
                                        (string)lblUpperRowSymbol.Content,
                                        CultureInfo.CurrentCulture,
                                        FlowDirection.LeftToRight,
                                        new Typeface("Meiryo"),
                                        lblUpperRowSymbol.FontSize,
                                        Brushes.White
                                    );

                                // With the large symbol column enabled the row symbol sits to its
                                // right, otherwise at the left edge; the fitting rule is the same
                                // in both branches.
                                if (frameSettings.bIsAvailableUpperLargeSymbolColumn)
                                {
                                    // Same squeeze rule as the large symbol: a symbol wider than
                                    // the row symbol column is scaled down to that width.
                                    if (formattedText.Width > Utility.ConvMiliToPix(frameSettings.dblUpperRowSymbolColWidth) * dbScale)
                                    {
                                        double dblScale = (Utility.ConvMiliToPix(frameSettings.dblUpperRowSymbolColWidth) * dbScale) / (formattedText.Width);

                                        TransformGroup transformGroup = new TransformGroup();
                                        ScaleTransform scaleTransform = new ScaleTransform(dblScale, 1);
                                        SkewTransform skewTransform = new SkewTransform();
                                        RotateTransform rotateTransform = new RotateTransform();
                                        transformGroup.Children.Add(scaleTransform);
                                        transformGroup.Children.Add(skewTransform);
                                        transformGroup.Children.Add(rotateTransform);

                                        lblUpperRowSymbol.RenderTransform = transformGroup;

                                        lblUpperRowSymbol.Padding = new Thickness(0, 0, 0, 0);
                                        // Padding is cleared before this so the label width equals
                                        // the unscaled text width; the scale then brings the drawn
                                        // text down to the column width.
                                        lblUpperRowSymbol.Width = formattedText.Width;
                                    }
                                    else
                                    {
                                        lblUpperRowSymbol.Padding = new Thickness(0, 0, 0, 0);
                                        // A fitting symbol gets exactly the column width and is
                                        // centred in it.
                                        lblUpperRowSymbol.Width = Utility.ConvMiliToPix(frameSettings.dblUpperRowSymbolColWidth) * dbScale;
                                    }
                                    // The left edge equals the scaled large symbol column width,
                                    // so the two columns touch.
                                    Canvas.SetLeft(lblUpperRowSymbol, Utility.ConvMiliToPix(frameSettings.dblUpperLargeSymbolColWidth) * dbScale);
                                }
                                else
                                {
                                    if (formattedText.Width > Utility.ConvMiliToPix(frameSettings.dblUpperRowSymbolColWidth) * dbScale)
                                    {
                                        double dblScale = (Utility.ConvMiliToPix(frameSettings.dblUpperRowSymbolColWidth) * dbScale) / (formattedText.Width);

                                        TransformGroup transformGroup = new TransformGroup();
                                        ScaleTransform scaleTransform = new ScaleTransform(dblScale, 1);
                                        SkewTransform skewTransform = new SkewTransform();
                                        RotateTransform rotateTransform = new RotateTransform();
                                        transformGroup.Children.Add(scaleTransform);
                                        transformGroup.Children.Add(skewTransform);
                                        transformGroup.Children.Add(rotateTransform);

                                        lblUpperRowSymbol.RenderTransform = transformGroup;

                                        lblUpperRowSymbol.Padding = new Thickness(0, 0, 0, 0);
                                        lblUpperRowSymbol.Width = formattedText.Width;
                                    }
                                    else
                                    {
                                        lblUpperRowSymbol.Padding = new Thickness(0, 0, 0, 0);
                                        lblUpperRowSymbol.Width = Utility.ConvMiliToPix(frameSettings.dblUpperRowSymbolColWidth) * dbScale;
                                    }
                                    // Without a large symbol column the row symbol takes the
                                    // leftmost position.
                                    Canvas.SetLeft(lblUpperRowSymbol, 0);
                                }
                                // Each row symbol is one row high, with its content centred both
                                // ways.
                                lblUpperRowSymbol.Height = Utility.ConvMiliToPix(frameSettings.dblUpperRowHeight) * dbScale;
                                lblUpperRowSymbol.HorizontalContentAlignment = HorizontalAlignment.Center;
                                lblUpperRowSymbol.VerticalContentAlignment = VerticalAlignment.Center;
                                // Scales the unscaled running top at placement time; at dbScale 2
                                // the second row lands at twice the pixel offset of one row
                                // height.
                                Canvas.SetTop(lblUpperRowSymbol, dblUpperRowMargin * dbScale);
                                cnvSheet.Children.Add(lblUpperRowSymbol);
                            }

                            //形名専用コメント列 部分処理
                            if (lstUpperData[nRecordIdx].strProductName != "")
                            {
                                // The product name follows the symbol column or columns on the
                                // same row and is left-aligned.
                                Label lblUpperRowProduct = new Label
                                {
                                    Content = lstUpperData[nRecordIdx].strProductName,
                                    FontSize = 72.0 * (frameSettings.dblUpperRowProductStringHeight / 25.4) * dbScale
                                };

                                FormattedText formattedText = new FormattedText(
                                        (string)lblUpperRowProduct.Content,
                                        CultureInfo.CurrentCulture,
                                        FlowDirection.LeftToRight,
                                        new Typeface("Meiryo"),
                                        lblUpperRowProduct.FontSize,
                                        Brushes.White
                                    );

                                // With the large column enabled the name starts after both the
                                // large symbol and row symbol columns, otherwise after the row
                                // symbol column alone.
                                if (frameSettings.bIsAvailableUpperLargeSymbolColumn)
                                {
                                    // The fit test uses the product column width setting, while a
                                    // fitting name is given all the remaining width of the cell.
                                    if (formattedText.Width > Utility.ConvMiliToPix(frameSettings.dblUpperRowProductColWidth) * dbScale)
                                    {
                                        double dblScale = (Utility.ConvMiliToPix(frameSettings.dblUpperRowProductColWidth) * dbScale) / (formattedText.Width);

                                        TransformGroup transformGroup = new TransformGroup();
                                        ScaleTransform scaleTransform = new ScaleTransform(dblScale, 1);
                                        SkewTransform skewTransform = new SkewTransform();
                                        RotateTransform rotateTransform = new RotateTransform();
                                        transformGroup.Children.Add(scaleTransform);
                                        transformGroup.Children.Add(skewTransform);
                                        transformGroup.Children.Add(rotateTransform);

                                        lblUpperRowProduct.RenderTransform = transformGroup;

                                        lblUpperRowProduct.Padding = new Thickness(0, 0, 0, 0);
                                        lblUpperRowProduct.Width = formattedText.Width;

                                        // A squeezed name also starts right after the two symbol
                                        // columns, and its drawn width equals the product column
                                        // width.
                                        Canvas.SetLeft(lblUpperRowProduct, (
                                            Utility.ConvMiliToPix(frameSettings.dblUpperRowSymbolColWidth) +
                                            Utility.ConvMiliToPix(frameSettings.dblUpperLargeSymbolColWidth)) * dbScale
                                        );
                                    }
                                    else
                                    {
                                        lblUpperRowProduct.Padding = new Thickness(0, 0, 0, 0);
                                        // A fitting name stretches to the right edge of the cell:
                                        // for a 200 px cell with 20 px and 30 px symbol columns at
                                        // scale 1 it is 150 px wide.
                                        lblUpperRowProduct.Width = cnvSheet.Width - (
                                            Utility.ConvMiliToPix(frameSettings.dblUpperRowSymbolColWidth) +
                                            Utility.ConvMiliToPix(frameSettings.dblUpperLargeSymbolColWidth)) * dbScale;

                                        Canvas.SetLeft(lblUpperRowProduct, (
                                            Utility.ConvMiliToPix(frameSettings.dblUpperRowSymbolColWidth) +
                                            Utility.ConvMiliToPix(frameSettings.dblUpperLargeSymbolColWidth)) * dbScale
                                        );
                                    }
                                }
                                else
                                {
                                    // Without the large column the name begins right after the row
                                    // symbol column.
                                    if (formattedText.Width > Utility.ConvMiliToPix(frameSettings.dblUpperRowProductColWidth) * dbScale)
                                    {
                                        double dblScale = (Utility.ConvMiliToPix(frameSettings.dblUpperRowProductColWidth) * dbScale) / (formattedText.Width);

                                        TransformGroup transformGroup = new TransformGroup();
                                        ScaleTransform scaleTransform = new ScaleTransform(dblScale, 1);
                                        SkewTransform skewTransform = new SkewTransform();
                                        RotateTransform rotateTransform = new RotateTransform();
                                        transformGroup.Children.Add(scaleTransform);
                                        transformGroup.Children.Add(skewTransform);
                                        transformGroup.Children.Add(rotateTransform);

                                        lblUpperRowProduct.RenderTransform = transformGroup;

                                        // In this layout the name keeps 2 px of left padding
                                        // beside the symbol; in the squeezed case that padding is
                                        // scaled together with the text.
                                        lblUpperRowProduct.Padding = new Thickness(2, 0, 0, 0);
                                        lblUpperRowProduct.Width = formattedText.Width;

                                        Canvas.SetLeft(lblUpperRowProduct, Utility.ConvMiliToPix(frameSettings.dblUpperRowSymbolColWidth) * dbScale);
                                    }
                                    else
                                    {
                                        lblUpperRowProduct.Padding = new Thickness(2, 0, 0, 0);
                                        // Fills the rest of the cell after the row symbol column.
                                        lblUpperRowProduct.Width = cnvSheet.Width - Utility.ConvMiliToPix(frameSettings.dblUpperRowSymbolColWidth) * dbScale;

                                        Canvas.SetLeft(lblUpperRowProduct, Utility.ConvMiliToPix(frameSettings.dblUpperRowSymbolColWidth) * dbScale);
                                    }
                                }
                                // Symbol and name labels share the upper row height, so each row's
                                // symbol and name line up vertically.
                                lblUpperRowProduct.Height = Utility.ConvMiliToPix(frameSettings.dblUpperRowHeight) * dbScale;
                                lblUpperRowProduct.HorizontalContentAlignment = HorizontalAlignment.Left;
                                lblUpperRowProduct.VerticalContentAlignment = VerticalAlignment.Center;
                                Canvas.SetTop(lblUpperRowProduct, dblUpperRowMargin * dbScale);
                                cnvSheet.Children.Add(lblUpperRowProduct);
                            }

                            // Advances by one unscaled row height, since scaling happens at
                            // placement; the lower rows instead accumulate already scaled values.
                            dblUpperRowMargin += Utility.ConvMiliToPix(frameSettings.dblUpperRowHeight);
                        }
                    }

                    //下部エリア表記処理
                    if (lstLowerData.Count > 0)
                    {
                        //大きな記号列 部分処理
                        if (frameSettings.bIsAvailableLowerLargeSymbolColumn && lstLowerData[0].strSymbol != "")
                        {
                            // First character of the first lower record's symbol, sized from its
                            // millimetre height in the same way as the upper large symbol.
                            Label lblLowerLargeSymbol = new Label
                            {
                                Content = lstLowerData[0].strSymbol.Substring(0, 1),
                                FontSize = 72.0 * (frameSettings.dblLowerLargeSymbolStringHeight / 25.4) * dbScale
                            };

                            FormattedText formattedText = new FormattedText(
                                    (string)lblLowerLargeSymbol.Content,
                                    CultureInfo.CurrentCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface("Meiryo"),
                                    lblLowerLargeSymbol.FontSize,
                                    Brushes.White
                                );

                            // Squeezed exactly like the upper large symbol when it is wider than
                            // its column.
                            if (formattedText.Width > Utility.ConvMiliToPix(frameSettings.dblLowerLargeSymbolColWidth) * dbScale)
                            {
                                // Shrink factor; a 45 px character in a 30 px column gives about
                                // 0.667.
                                double dblScale = (Utility.ConvMiliToPix(frameSettings.dblLowerLargeSymbolColWidth) * dbScale) / (formattedText.Width);

                                TransformGroup transformGroup = new TransformGroup();
                                ScaleTransform scaleTransform = new ScaleTransform(dblScale, 1);
                                SkewTransform skewTransform = new SkewTransform();
                                RotateTransform rotateTransform = new RotateTransform();
                                transformGroup.Children.Add(scaleTransform);
                                transformGroup.Children.Add(skewTransform);
                                transformGroup.Children.Add(rotateTransform);

                                lblLowerLargeSymbol.RenderTransform = transformGroup;

                                lblLowerLargeSymbol.Padding = new Thickness(0, 0, 0, 0);
                                lblLowerLargeSymbol.Width = formattedText.Width;
                            }
                            else
                            {
                                // A fitting symbol takes the whole lower large symbol column
                                // width.
                                lblLowerLargeSymbol.Width = Utility.ConvMiliToPix(frameSettings.dblLowerLargeSymbolColWidth) * dbScale;
                            }

                            // Spans all lower rows: row height times the number of lower records,
                            // scaled.
                            lblLowerLargeSymbol.Height = Utility.ConvMiliToPix(frameSettings.dblLowerRowHeight) * lstLowerData.Count * dbScale;
                            lblLowerLargeSymbol.HorizontalContentAlignment = HorizontalAlignment.Center;
                            lblLowerLargeSymbol.VerticalContentAlignment = VerticalAlignment.Center;
                            // Anchored to the bottom: its top is the cell height minus the lower
                            // block height, so for a 300 px cell with two 20 px rows at scale 1 it
                            // starts at 260.
                            Canvas.SetTop(lblLowerLargeSymbol, cnvSheet.Height - (
                                    Utility.ConvMiliToPix(frameSettings.dblLowerRowHeight) * dbScale * lstLowerData.Count));
                            Canvas.SetLeft(lblLowerLargeSymbol, 0);
                            cnvSheet.Children.Add(lblLowerLargeSymbol);
                        }

                        //レコードループ（標準記号列＝形名専用コメント列＋共通FA）
                        double dblLowerRowMargin = cnvSheet.Height - (
                                Utility.ConvMiliToPix(frameSettings.dblLowerRowHeight) * dbScale * lstLowerData.Count);

                        // dblLowerRowMargin starts at the top of the lower block, already scaled,
                        // and each record's labels are placed there before it grows by one scaled
                        // row height. Records with empty text still advance it.
                        for (int nRecordIdx = 0; nRecordIdx < lstLowerData.Count; nRecordIdx++)
                        {
                            //標準記号列 部分処理
                            if (lstLowerData[nRecordIdx].strSymbol != "")
                            {
                                // Row symbol for a lower record, shown in full with the lower
                                // symbol text height.
                                Label lblLowerRowSymbol = new Label
                                {
                                    Content = lstLowerData[nRecordIdx].strSymbol,
                                    FontSize = 72.0 * (frameSettings.dblLowerRowSymbolStringHeight / 25.4) * dbScale
                                };

                                FormattedText formattedText = new FormattedText(
                                    (string)lblLowerRowSymbol.Content,
                                    CultureInfo.CurrentCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface("Meiryo"),
                                    lblLowerRowSymbol.FontSize,
                                    Brushes.White
                                    );

                                // Placement mirrors the upper block: after the lower large symbol
                                // column when it is enabled, at the left edge otherwise.
                                if (frameSettings.bIsAvailableLowerLargeSymbolColumn)
                                {
                                    if (formattedText.Width > Utility.ConvMiliToPix(frameSettings.dblLowerRowSymbolColWidth) * dbScale)
                                    {
                                        double dblScale = (Utility.ConvMiliToPix(frameSettings.dblLowerRowSymbolColWidth) * dbScale) / (formattedText.Width);

                                        TransformGroup transformGroup = new TransformGroup();
                                        ScaleTransform scaleTransform = new ScaleTransform(dblScale, 1);
                                        SkewTransform skewTransform = new SkewTransform();
                                        RotateTransform rotateTransform = new RotateTransform();
                                        transformGroup.Children.Add(scaleTransform);
                                        transformGroup.Children.Add(skewTransform);
                                        transformGroup.Children.Add(rotateTransform);

                                        lblLowerRowSymbol.RenderTransform = transformGroup;

                                        lblLowerRowSymbol.Padding = new Thickness(0, 0, 0, 0);
                                        lblLowerRowSymbol.Width = formattedText.Width;

                                        // The left offset is set inside both fitting branches
                                        // here, where the upper block sets it once after them; the
                                        // resulting position is the same.
                                        Canvas.SetLeft(lblLowerRowSymbol, Utility.ConvMiliToPix(frameSettings.dblLowerLargeSymbolColWidth) * dbScale);
                                    }
                                    else
                                    {
                                        lblLowerRowSymbol.Padding = new Thickness(0, 0, 0, 0);
                                        lblLowerRowSymbol.Width = Utility.ConvMiliToPix(frameSettings.dblLowerRowSymbolColWidth) * dbScale;

                                        Canvas.SetLeft(lblLowerRowSymbol, Utility.ConvMiliToPix(frameSettings.dblLowerLargeSymbolColWidth) * dbScale);
                                    }
                                }
                                else
                                {
                                    if (formattedText.Width > Utility.ConvMiliToPix(frameSettings.dblLowerRowSymbolColWidth) * dbScale)
                                    {
                                        double dblScale = (Utility.ConvMiliToPix(frameSettings.dblLowerRowSymbolColWidth) * dbScale) / (formattedText.Width);

                                        TransformGroup transformGroup = new TransformGroup();
                                        ScaleTransform scaleTransform = new ScaleTransform(dblScale, 1);
                                        SkewTransform skewTransform = new SkewTransform();
                                        RotateTransform rotateTransform = new RotateTransform();
                                        transformGroup.Children.Add(scaleTransform);
                                        transformGroup.Children.Add(skewTransform);
                                        transformGroup.Children.Add(rotateTransform);

                                        lblLowerRowSymbol.RenderTransform = transformGroup;

                                        lblLowerRowSymbol.Padding = new Thickness(0, 0, 0, 0);
                                        lblLowerRowSymbol.Width = formattedText.Width;
                                    }
                                    else
                                    {
                                        lblLowerRowSymbol.Padding = new Thickness(0, 0, 0, 0);
                                        lblLowerRowSymbol.Width = Utility.ConvMiliToPix(frameSettings.dblLowerRowSymbolColWidth) * dbScale;
                                    }
                                    // No lower large symbol column, so the symbol starts at x = 0.
                                    Canvas.SetLeft(lblLowerRowSymbol, 0);
                                }

                                lblLowerRowSymbol.Height = Utility.ConvMiliToPix(frameSettings.dblLowerRowHeight) * dbScale;
                                lblLowerRowSymbol.HorizontalContentAlignment = HorizontalAlignment.Center;
                                lblLowerRowSymbol.VerticalContentAlignment = VerticalAlignment.Center;
                                // The running top is already scaled, so no dbScale factor appears
                                // here, unlike the upper rows.
                                Canvas.SetTop(lblLowerRowSymbol, dblLowerRowMargin);
                                cnvSheet.Children.Add(lblLowerRowSymbol);
                            }

                            //形名専用コメント列 部分処理
                            if (lstLowerData[nRecordIdx].strProductName != "")
                            {
                                // Lower product name, left-aligned after the symbol columns.
                                Label lblLowerRowProduct = new Label
                                {
                                    Content = lstLowerData[nRecordIdx].strProductName,
                                    FontSize = 72.0 * (frameSettings.dblLowerRowProductStringHeight / 25.4) * dbScale
                                };

                                FormattedText formattedText = new FormattedText(
                                        (string)lblLowerRowProduct.Content,
                                        CultureInfo.CurrentCulture,
                                        FlowDirection.LeftToRight,
                                        new Typeface("Meiryo"),
                                        lblLowerRowProduct.FontSize,
                                        Brushes.White
                                    );

                                if (frameSettings.bIsAvailableLowerLargeSymbolColumn)
                                {
                                    if (formattedText.Width > Utility.ConvMiliToPix(frameSettings.dblLowerRowProductColWidth) * dbScale)
                                    {
                                        double dblScale = (Utility.ConvMiliToPix(frameSettings.dblLowerRowProductColWidth) * dbScale) / (formattedText.Width);

                                        TransformGroup transformGroup = new TransformGroup();
                                        ScaleTransform scaleTransform = new ScaleTransform(dblScale, 1);
                                        SkewTransform skewTransform = new SkewTransform();
                                        RotateTransform rotateTransform = new RotateTransform();
                                        transformGroup.Children.Add(scaleTransform);
                                        transformGroup.Children.Add(skewTransform);
                                        transformGroup.Children.Add(rotateTransform);

                                        lblLowerRowProduct.RenderTransform = transformGroup;

                                        // With the lower large column enabled names keep 2 px of
                                        // left padding, and without it the padding is 0, the
                                        // reverse of the upper block.
                                        lblLowerRowProduct.Padding = new Thickness(2, 0, 0, 0);
                                        lblLowerRowProduct.Width = formattedText.Width;

                                        Canvas.SetLeft(
                                            lblLowerRowProduct,
                                            (Utility.ConvMiliToPix(frameSettings.dblLowerRowSymbolColWidth) +
                                             Utility.ConvMiliToPix(frameSettings.dblLowerLargeSymbolColWidth)) * dbScale
                                        );
                                    }
                                    else
                                    {
                                        lblLowerRowProduct.Padding = new Thickness(2, 0, 0, 0);
                                        // Stretches to the cell's right edge after both lower
                                        // symbol columns.
                                        lblLowerRowProduct.Width =
                                            cnvSheet.Width -
                                            (Utility.ConvMiliToPix(frameSettings.dblLowerRowSymbolColWidth) +
                                             Utility.ConvMiliToPix(frameSettings.dblLowerLargeSymbolColWidth)) * dbScale;

                                        Canvas.SetLeft(
                                            lblLowerRowProduct,
                                            (Utility.ConvMiliToPix(frameSettings.dblLowerRowSymbolColWidth) +
                                             Utility.ConvMiliToPix(frameSettings.dblLowerLargeSymbolColWidth)) * dbScale
                                        );
                                    }
                                }
                                else
                                {
                                    if (formattedText.Width > Utility.ConvMiliToPix(frameSettings.dblLowerRowProductColWidth) * dbScale)
                                    {
                                        double dblScale = (Utility.ConvMiliToPix(frameSettings.dblLowerRowProductColWidth) * dbScale) / (formattedText.Width);

                                        TransformGroup transformGroup = new TransformGroup();
                                        ScaleTransform scaleTransform = new ScaleTransform(dblScale, 1);
                                        SkewTransform skewTransform = new SkewTransform();
                                        RotateTransform rotateTransform = new RotateTransform();
                                        transformGroup.Children.Add(scaleTransform);
                                        transformGroup.Children.Add(skewTransform);
                                        transformGroup.Children.Add(rotateTransform);

                                        lblLowerRowProduct.RenderTransform = transformGroup;

                                        lblLowerRowProduct.Padding = new Thickness(0, 0, 0, 0);
                                        lblLowerRowProduct.Width = formattedText.Width;

                                        // Without the large column the name starts right after the
                                        // lower row symbol column.
                                        Canvas.SetLeft(lblLowerRowProduct, Utility.ConvMiliToPix(frameSettings.dblLowerRowSymbolColWidth) * dbScale);
                                    }
                                    else
                                    {
                                        lblLowerRowProduct.Padding = new Thickness(0, 0, 0, 0);

                                        // Takes the rest of the cell after the row symbol column.
                                        lblLowerRowProduct.Width = cnvSheet.Width -
                                                Utility.ConvMiliToPix(frameSettings.dblLowerRowSymbolColWidth) * dbScale;

                                        Canvas.SetLeft(lblLowerRowProduct, Utility.ConvMiliToPix(frameSettings.dblLowerRowSymbolColWidth) * dbScale);
                                    }
                                }

                                // Lower labels share the lower row height so each row's symbol and
                                // name line up.
                                lblLowerRowProduct.Height = Utility.ConvMiliToPix(frameSettings.dblLowerRowHeight) * dbScale;
                                lblLowerRowProduct.HorizontalContentAlignment = HorizontalAlignment.Left;
                                lblLowerRowProduct.VerticalContentAlignment = VerticalAlignment.Center;
                                Canvas.SetTop(lblLowerRowProduct, dblLowerRowMargin);
                                cnvSheet.Children.Add(lblLowerRowProduct);
                            }

                            // A scaled step, matching the scaled starting value of the running
                            // top.
                            dblLowerRowMargin += Utility.ConvMiliToPix(frameSettings.dblLowerRowHeight) * dbScale;
                        }
                    }

                    //下部エリア単位処理
                    List<PlotListManager.stRowData> UnitData = lstRowData.FindAll(delegate (PlotListManager.stRowData x)
                    {
                        // Unit labels come from every record of the cell with a non-empty unit
                        // name, whatever its iLinePos, in list order.
                        return (x.strUnitName != "");
                    });

                    // Unit lines are stacked above the lower block, and above the bright-scope
                    // grid height when one applies. dblUnitMargin is first set to the distance
                    // from the bottom of the cell to the top of the whole stack.
                    if (UnitData.Count > 0)
                    {
                        double dblUnitMargin;
                        double dblBSHeight;
                        double dblLowerHeight;

                        // With a lower block present, the stack starts above it, so its height is
                        // added.
                        if (lstLowerData.Count > 0)
                        {
                            // Here bright-scope text marked for display in either block adds this
                            // cell's entry from dbBSGridHeight; without a lower block, further
                            // down, only the upper records are checked.
                            if (lstUpperData.Exists(x => x.strBrightScope != "" && x.bIsBrightScopeDisplay == true) ||
                                lstLowerData.Exists(x => x.strBrightScope != "" && x.bIsBrightScopeDisplay == true))
                            {
                                dblLowerHeight = lstLowerData.Count * (
                                    Utility.ConvMiliToPix(frameSettings.dblLowerRowHeight) * dbScale);

                                // A shifted print page indexes dbBSGridHeight by its page-local
                                // position, every other cell by nCanvasIdx; both are 1-based,
                                // hence the -1.
                                if (nCanvasPrintIdx > 0)
                                {
                                    // For two unit lines, a 30 px lower block and a 12 px grid
                                    // entry, the margin is two scaled unit text heights plus 30
                                    // plus 12.
                                    dblUnitMargin =
                                        Utility.ConvMiliToPix(frameSettings.dblUnitStringHight) * dbScale * UnitData.Count +
                                        dblLowerHeight + dbBSGridHeight[nCanvasPrintIdx - 1];
                                }
                                else
                                {
                                    dblUnitMargin =
                                        Utility.ConvMiliToPix(frameSettings.dblUnitStringHight) * dbScale * UnitData.Count +
                                        dblLowerHeight + dbBSGridHeight[nCanvasIdx - 1];
                                }
                            }
                            else
                            {
                                // No bright-scope text shown: only the unit lines and the lower
                                // block count.
                                dblLowerHeight = lstLowerData.Count * (
                                    Utility.ConvMiliToPix(frameSettings.dblLowerRowHeight) * dbScale);

                                dblUnitMargin = Utility.ConvMiliToPix(frameSettings.dblUnitStringHight) * dbScale * UnitData.Count + dblLowerHeight;
                            }
                        }
                        else
                        {
                            // No lower block: the stack rests on the bottom of the cell, raised by
                            // the grid height when an upper record has bright-scope text marked
                            // for display.
                            if (lstUpperData.Exists(x => x.strBrightScope != "" && x.bIsBrightScopeDisplay == true))
                            {
                                if (nCanvasPrintIdx > 0)
                                {
                                    dblUnitMargin =
                                        Utility.ConvMiliToPix(frameSettings.dblUnitStringHight) * dbScale * UnitData.Count +
                                        dbBSGridHeight[nCanvasPrintIdx - 1];
                                }
                                else
                                {
                                    dblUnitMargin =
                                        Utility.ConvMiliToPix(frameSettings.dblUnitStringHight) * dbScale * UnitData.Count +
                                        dbBSGridHeight[nCanvasIdx - 1];
                                }
                            }
                            else
                            {
                                // Neither a lower block nor bright-scope display: the unit lines
                                // sit directly on the bottom edge.
                                dblUnitMargin = Utility.ConvMiliToPix(frameSettings.dblUnitStringHight) * dbScale * UnitData.Count;
                            }
                        }

                        // The first unit is placed highest, and each later one goes one unit line
                        // lower.
                        foreach (PlotListManager.stRowData row in UnitData)
                        {
                            Label lblUnit = new Label();
                            // bIsDisplayEquivalent selects the variant with an extra fixed suffix
                            // after the unit name; both variants start with the same fixed prefix
                            // and end with a space.
                            if (row.bIsDisplayEquivalent)
                            {
                                lblUnit.Content = "三菱 " + row.strUnitName + "相当品 ";
                            }
                            else
                            {
                                lblUnit.Content = "三菱 " + row.strUnitName + " ";
                            }

                            // With more than one unit in the cell, each line is prefixed by its
                            // record's symbol and a space so the lines can be told apart; a single
                            // unit line carries no symbol.
                            if (UnitData.Count > 1)
                            {
                                lblUnit.Content = row.strSymbol + " " + lblUnit.Content;
                            }

                            // Unit text height in millimetres is converted to a font size the same
                            // way as every other label.
                            lblUnit.FontSize = 72.0 * (frameSettings.dblUnitStringHight / 25.4) * dbScale;

                            FormattedText formattedText = new FormattedText(
                                    (string)lblUnit.Content,
                                    CultureInfo.CurrentCulture,
                                    FlowDirection.LeftToRight,
                                    new Typeface("Meiryo"),
                                    lblUnit.FontSize,
                                    Brushes.White
                                );

                            lblUnit.Padding = new Thickness(0, 0, 0, 0);
                            // The width includes trailing whitespace, so the final space counts
                            // and keeps the text off the right edge when right-aligned.
                            lblUnit.Width = formattedText.WidthIncludingTrailingWhitespace;
                            // Each unit line is exactly one unit text height tall, the same step
                            // used when dblUnitMargin was computed.
                            lblUnit.Height = Utility.ConvMiliToPix(frameSettings.dblUnitStringHight) * dbScale;
                            lblUnit.HorizontalContentAlignment = HorizontalAlignment.Left;
                            lblUnit.VerticalContentAlignment = VerticalAlignment.Center;

                            // Adds 2 px so a label that nearly fills the cell is treated as too
                            // wide.
                            double dblLabelWidth = lblUnit.Width + 2;

                            // A label too wide for the cell is pinned 2 px from the left edge and
                            // may extend past the right edge; otherwise it is right-aligned.
                            if (dblLabelWidth >= cnvSheet.Width)
                            {
                                Canvas.SetLeft(lblUnit, 2);
                            }
                            else
                            {
                                // Right alignment: a 120 px label in a 200 px cell goes to x = 80.
                                Canvas.SetLeft(lblUnit, (cnvSheet.Width - lblUnit.Width));
                            }

                            // All four branches set the same top, cell height minus dblUnitMargin
                            // minus 1, so the position depends only on dblUnitMargin.
                            if (lstLowerData.Count > 0)
                            {
                                if (lstUpperData.Exists(x => x.strBrightScope != "" && x.bIsBrightScopeDisplay == true))
                                {
                                    // With two 10 px unit lines over a 30 px lower block,
                                    // dblUnitMargin is 50: the first label goes to H - 51 and the
                                    // second to H - 41, ending 1 px above the lower block at H -
                                    // 30.
                                    Canvas.SetTop(lblUnit, cnvSheet.Height - dblUnitMargin - 1);
                                }
                                else
                                {
                                    Canvas.SetTop(lblUnit, cnvSheet.Height - dblUnitMargin - 1);
                                }
                            }
                            else
                            {
                                if (lstUpperData.Exists(x => x.strBrightScope != "" && x.bIsBrightScopeDisplay == true))
                                {
                                    Canvas.SetTop(lblUnit, cnvSheet.Height - dblUnitMargin - 1);
                                }
                                else
                                {
                                    Canvas.SetTop(lblUnit, cnvSheet.Height - dblUnitMargin - 1);
                                }
                            }

                            cnvSheet.Children.Add(lblUnit);
                            // Lowers the stack top by one line before the next unit is placed.
                            dblUnitMargin -= lblUnit.Height;
                        }
                    }
                }
            } //for rowIdx
        }
        #endregion プレビュー表示
    }
}
