/*
 * Draws the plot list screen's preview of one frame on a WPF canvas, and forwards frame
 * insertions, frame removals and plot resets to AllPreviewManager's per-frame coordinate list. The
 * three partial methods are the bodies that the core PlotListManager calls after it changes its
 * frame list, and each receives a zero-based frame index. DrawPreviewSelectedRow clears the
 * canvas, scales the frame from millimetres to fit, and passes the upper and lower sections to
 * DrawRows, which builds the rectangles and text through AddRect and AddText.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using JALRALOR.StaticClass;

namespace JALRALOR.Model
{
    /// <summary>
    /// プロット一覧管理クラスの WPF 部分（プロット一覧画面のプレビュー描画、全景プレビューの座標リスト）
    /// </summary>
    public partial class PlotListManager
    {
        // 枠を挿入した：全景プレビューの座標リストにも同じ位置へ追加
        partial void FrameInserted(int iFrame)
        {
            AllPreviewManager.Instance.AddCDData(iFrame);
        }

        // 枠を削除した：全景プレビューの座標リストからも削除
        partial void FrameRemoved(int iFrame)
        {
            AllPreviewManager.Instance.RemoveCDData(iFrame);
        }

        // プロット表示の行を削除した・行をプロット表示にした：その枠の座標情報を初期化
        partial void PlotPositionCleared(int iFrame)
        {
            AllPreviewManager.Instance.ClearCDData(iFrame);
        }

        /// <summary>
        /// 選択中の行の枠をプレビューに描画する（枠ごとの上段・下段行数で表を描き、選択行を塗る）
        /// </summary>
        /// <param name="cnvCanvas">プロット一覧画面のプレビューキャンバス</param>
        /// <param name="iRow">選択中の行番号</param>
        public void DrawPreviewSelectedRow(ref Canvas cnvCanvas, int iRow)
        {
            // The canvas is cleared before any check, so an out-of-range row or a canvas with no
            // size leaves an empty preview rather than the previous frame.
            cnvCanvas.Children.Clear();
            if (iRow < 0 || iRow >= lstRowData.Count)
            {
                return;
            }

            SettingsManager.stDrawingSettings stDraw = mSettingsMgr.GetDrawSettingsData();
            SettingsManager.stFrameSettings stFrame = mSettingsMgr.GetFrameSettingsData();
            stRowData stSelected = lstRowData[iRow];
            List<stRowData> lstFrameRows;
            // iFrameNo is one-based while this overload takes a zero-based start frame, so
            // subtracting one with a count of one returns only the rows of the selected row's
            // frame.
            GetPlotListData(out lstFrameRows, stSelected.iFrameNo - 1, 1);

            //キャンバスに収まる倍率（枠サイズはmm）
            double dbFrameW = Utility.ConvMiliToPix(stDraw.dbFrameSizeX);
            double dbFrameH = Utility.ConvMiliToPix(stDraw.dbFrameSizeY);
            // An unset WPF Width is NaN, so the laid-out ActualWidth is used instead; before
            // layout that is zero and the size check below returns with the canvas empty.
            double dbCanvasW = double.IsNaN(cnvCanvas.Width) ? cnvCanvas.ActualWidth : cnvCanvas.Width;
            double dbCanvasH = double.IsNaN(cnvCanvas.Height) ? cnvCanvas.ActualHeight : cnvCanvas.Height;
            if (dbFrameW <= 0 || dbFrameH <= 0 || dbCanvasW <= 0 || dbCanvasH <= 0)
            {
                return;
            }
            // The smaller ratio keeps the whole frame inside the canvas, with a 5% margin.
            // Example: a 400×200 px frame on a 300×300 canvas gives min(0.75, 1.5) × 0.95 =
            // 0.7125, so the frame is drawn at 285 × 142.5.
            double dbScale = Math.Min(dbCanvasW / dbFrameW, dbCanvasH / dbFrameH) * 0.95;
            double dbW = dbFrameW * dbScale;
            double dbH = dbFrameH * dbScale;

            //外枠
            AddRect(cnvCanvas, 0, 0, dbW, dbH, null);

            //上段行は枠の上から下へ、下段行は下段の上端から下へ
            List<stRowData> lstUpper = lstFrameRows.FindAll(x => x.iLinePos > 0 && x.iLinePos < 100);
            List<stRowData> lstLower = lstFrameRows.FindAll(x => x.iLinePos > 100);
            double dbUpperH = Utility.ConvMiliToPix(stFrame.dblUpperRowHeight) * dbScale;
            double dbLowerH = Utility.ConvMiliToPix(stFrame.dblLowerRowHeight) * dbScale;
            DrawRows(cnvCanvas, lstUpper, 0, dbW, dbUpperH, iRow,
                Utility.ConvMiliToPix(stFrame.dblUpperRowSymbolColWidth) * dbScale,
                Utility.ConvMiliToPix(stFrame.dblUpperRowSymbolStringHeight) * dbScale,
                Utility.ConvMiliToPix(stFrame.dblUpperRowProductStringHeight) * dbScale);
            // Lower rows are stacked so that the last one ends on the frame's bottom edge: three
            // lower rows of 20 px in a 142.5 px frame start at 82.5.
            DrawRows(cnvCanvas, lstLower, dbH - dbLowerH * lstLower.Count, dbW, dbLowerH, iRow,
                Utility.ConvMiliToPix(stFrame.dblLowerRowSymbolColWidth) * dbScale,
                Utility.ConvMiliToPix(stFrame.dblLowerRowSymbolStringHeight) * dbScale,
                Utility.ConvMiliToPix(stFrame.dblLowerRowProductStringHeight) * dbScale);
        }

        /// <summary>
        /// 段の行を描画する（罫線、符号列、符号・品名の文字、選択行の塗り）
        /// </summary>
        private static void DrawRows(Canvas cnvCanvas, List<stRowData> lstRows, double dbTop, double dbW, double dbRowH,
            int iSelectedRow, double dbSymbolColW, double dbSymbolFontSize, double dbProductFontSize)
        {
            for (int i = 0; i < lstRows.Count; i++)
            {
                double dbY = dbTop + dbRowH * i;
                // iSelectedRow is the list-wide index, so only the row whose iRow equals it is
                // filled. The full-width rectangle is added first so that the symbol column and
                // the texts are drawn over it.
                Brush brFill = (lstRows[i].iRow == iSelectedRow) ? Brushes.LightSkyBlue : null;
                AddRect(cnvCanvas, 0, dbY, dbW, dbRowH, brFill);
                AddRect(cnvCanvas, 0, dbY, dbSymbolColW, dbRowH, null);
                AddText(cnvCanvas, lstRows[i].strSymbol, 0, dbY, dbSymbolFontSize);
                AddText(cnvCanvas, lstRows[i].strProductName, dbSymbolColW, dbY, dbProductFontSize);
            }
        }

        private static void AddRect(Canvas cnvCanvas, double dbX, double dbY, double dbW, double dbH, Brush brFill)
        {
            Rectangle rect = new Rectangle();
            rect.Width = dbW;
            rect.Height = dbH;
            rect.Stroke = Brushes.Black;
            rect.StrokeThickness = 1.0;
            rect.Fill = brFill;
            Canvas.SetLeft(rect, dbX);
            Canvas.SetTop(rect, dbY);
            cnvCanvas.Children.Add(rect);
        }

        private static void AddText(Canvas cnvCanvas, string strText, double dbX, double dbY, double dbFontSize)
        {
            // Blank text, or a scaled size of zero or less (for example an unset string height),
            // adds nothing.
            if (string.IsNullOrEmpty(strText) || dbFontSize <= 0)
            {
                return;
            }
            TextBlock tb = new TextBlock();
            tb.Text = strText;
            tb.FontSize = dbFontSize;
            Canvas.SetLeft(tb, dbX + 2);
            Canvas.SetTop(tb, dbY);
            cnvCanvas.Children.Add(tb);
        }
    }
}
