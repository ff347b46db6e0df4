/*
 * Draws the ruled grid of one frame on a preview canvas and handles mouse input on the plot
 * controls placed in the frames. It also keeps the per-frame coordinate lists and writes the
 * settings and plot list to a file. DrawOneFrame clears the canvas and rebuilds everything: the
 * outer rectangle, then upper rows stacked down from the top and lower rows stacked up from the
 * bottom, with an optional large-symbol column. A click focuses a plot control, and the wheel then
 * resizes it in two-point percentage steps, guarded by IsCanZoom, saving the new scale to the plot
 * list. Drag ends store positions divided by AllPreviewScale, so the five per-frame lists hold
 * unscaled values and must stay equal in length, indexed by frame number minus one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using WW.Math;

using JALRALOR.StaticClass;

namespace JALRALOR.Model
{
	internal partial class AllPreviewManager
	{
		/// <summary>１枠部分の描画</summary>
		/// <param name="cnvCanvas">キャンパスコントロールのオブジェクト</param>
		/// <param name="bPrint">印刷区分</param>
		/// <param name="stFrameRow">枠の行数（省略時は設定の行数）</param>
		public void DrawOneFrame(ref Canvas cnvCanvas, bool bPrint, PlotListManager.stPlotListRowData? stFrameRow = null)
		{
			//全景プレビューの設定情報取得
			SettingsManager.stFrameSettings stFrameSettings = mSettingsMgr.GetFrameSettingsData();
			//枠ごとの行数（プロット一覧で行を追加・削除した枠は設定と異なる）
			if (stFrameRow.HasValue)
			{
				// The passed row's upper and lower counts replace the configured ones for the
				// drawing below, because frames edited in the plot list can differ from the
				// settings.
				stFrameSettings.iUpperRowCount = stFrameRow.Value.iUpperRowCount;
				stFrameSettings.iLowerRowCount = stFrameRow.Value.iLowerRowCount;
			}
			double dbScale;
			if (bPrint == false)
			{
				// On screen the grid follows the current preview zoom, while printing always uses
				// the fixed factor below.
				dbScale = AllPreviewScale;
			}
			else
			{
				dbScale = 0.95;
			}
			// Line width scales with the drawing, so a scale of 0.5 gives 0.5-pixel lines.
			double dbStrokeThickness = 1.0 * dbScale;
			// Clearing first makes each call a full redraw, so repeated calls do not stack
			// duplicate lines.
			cnvCanvas.Children.Clear();


			//外枠
			Rectangle rectOuterFrame = new Rectangle();
			// Every line here is placed from cnvCanvas.Width and Height, so these must be set to
			// real numbers before the call rather than left at WPF's NaN default.
			rectOuterFrame.Width = cnvCanvas.Width;
			rectOuterFrame.Height = cnvCanvas.Height;
			rectOuterFrame.Stroke = new SolidColorBrush(Colors.Black);
			rectOuterFrame.StrokeThickness = dbStrokeThickness;
			Canvas.SetTop(rectOuterFrame, 0);
			Canvas.SetLeft(rectOuterFrame, 0);
			//描画
			cnvCanvas.Children.Add(rectOuterFrame);


			//上段がありの場合の処理－－－－－－－－－－－－－－－－－－－－－－
			if (stFrameSettings.iUpperRowCount > 0)
			{
				// dbY is the bottom edge of the rows drawn so far. For example, if a row converts
				// to 20 pixels at scale 0.5, each row adds 10, so three rows put lines at 10, 20
				// and 30.
				double dbY = 0;
				//段差を設ける場合の処理
				for (int i = 0; i < stFrameSettings.iUpperRowCount; i++)
				{
					//横線
					Line lineHoriz = new Line();
					//色＆太さ
					lineHoriz.Stroke = new SolidColorBrush(Colors.Black);
					lineHoriz.StrokeThickness = dbStrokeThickness;
					lineHoriz.SnapsToDevicePixels = true;

					//段差あり
					if (stFrameSettings.bIsAvailableUpperLargeSymbolColumn)
					{
						//最終行以外＝段差あり
						if (i != (stFrameSettings.iUpperRowCount - 1))
						{
							// Inner lines start at the right edge of the large-symbol column,
							// which keeps that column one merged cell across all upper rows. The
							// last upper line spans the full width to close the block.
							lineHoriz.X1 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperLargeSymbolColWidth) * dbScale;
							lineHoriz.Y1 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowHeight) * dbScale + dbY;
							lineHoriz.X2 = cnvCanvas.Width;
							lineHoriz.Y2 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowHeight) * dbScale + dbY;
						}
						//最終行＝段差なし
						else
						{
							lineHoriz.X1 = 0;
							lineHoriz.Y1 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowHeight) * dbScale + dbY;
							lineHoriz.X2 = cnvCanvas.Width;
							lineHoriz.Y2 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowHeight) * dbScale + dbY;
						}
						//描画
						cnvCanvas.Children.Add(lineHoriz);
					}
					//段差なし
					else
					{
						//通常の位置＝段差なし
						{
							lineHoriz.X1 = 0;
							lineHoriz.Y1 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowHeight) * dbScale + dbY;
							lineHoriz.X2 = cnvCanvas.Width;
							lineHoriz.Y2 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowHeight) * dbScale + dbY;
						}
						//描画
						cnvCanvas.Children.Add(lineHoriz);
					}
					//段差ありとなしの場合でlineHorizの描画位置での場合分けはなし（共通で使える）
					//描画縦座標値を代入
					dbY += JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowHeight) * dbScale;
				}

				//①上段_段差あり処理
				if (stFrameSettings.bIsAvailableUpperLargeSymbolColumn)
				{
					//段差による処理
					Line lineVerticalLargeSymbolCol = new Line();
					//色＆太さ
					lineVerticalLargeSymbolCol.Stroke = new SolidColorBrush(Colors.Black);
					lineVerticalLargeSymbolCol.StrokeThickness = dbStrokeThickness;
					lineVerticalLargeSymbolCol.SnapsToDevicePixels = true;
					//段差の縦線
					lineVerticalLargeSymbolCol.X1 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperLargeSymbolColWidth) * dbScale;
					lineVerticalLargeSymbolCol.Y1 = 0;
					lineVerticalLargeSymbolCol.X2 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperLargeSymbolColWidth) * dbScale;
					// The large-symbol divider runs from the top down to row height times row
					// count, the total height of the upper block.
					lineVerticalLargeSymbolCol.Y2 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowHeight) * dbScale * stFrameSettings.iUpperRowCount;
					//描画
					cnvCanvas.Children.Add(lineVerticalLargeSymbolCol);

					//線
					Line lineVertical = new Line();
					//色＆太さ
					lineVertical.Stroke = new SolidColorBrush(Colors.Black);
					lineVertical.StrokeThickness = dbStrokeThickness;
					lineVertical.SnapsToDevicePixels = true;
					//段差による列の縦線
					lineVertical.X1 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperLargeSymbolColWidth) * dbScale + JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowSymbolColWidth) * dbScale;
					lineVertical.Y1 = 0;
					lineVertical.X2 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperLargeSymbolColWidth) * dbScale + JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowSymbolColWidth) * dbScale;
					lineVertical.Y2 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowHeight) * dbScale * stFrameSettings.iUpperRowCount;
					//描画
					cnvCanvas.Children.Add(lineVertical);
				}
				//①上段_段差なし処理
				else
				{
					//線
					Line lineVertical = new Line();
					//色＆太さ
					lineVertical.Stroke = new SolidColorBrush(Colors.Black);
					lineVertical.StrokeThickness = dbStrokeThickness;
					lineVertical.SnapsToDevicePixels = true;
					//縦線
					lineVertical.X1 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowSymbolColWidth) * dbScale;
					lineVertical.Y1 = 0;
					lineVertical.X2 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowSymbolColWidth) * dbScale;
					lineVertical.Y2 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblUpperRowHeight) * dbScale * stFrameSettings.iUpperRowCount;
					//描画
					cnvCanvas.Children.Add(lineVertical);
				}
			}

			//下段がありの場合の処理－－－－－－－－－－－－－－－－－－－－－－
			if (stFrameSettings.iLowerRowCount > 0)
			{
				//最終下段位置から開始
				double dbY = cnvCanvas.Height;
				//【段差を設ける場合の処理】
				for (int i = 0; i < stFrameSettings.iLowerRowCount; i++)
				{
					//横線を描画
					Line lineHoriz = new Line();
					//色＆太さ
					lineHoriz.Stroke = new SolidColorBrush(Colors.Black);
					lineHoriz.StrokeThickness = dbStrokeThickness;
					lineHoriz.SnapsToDevicePixels = true;

					//②下段段差あり
					if (stFrameSettings.bIsAvailableLowerLargeSymbolColumn)
					{
						//最終行
						if (i == (stFrameSettings.iLowerRowCount - 1))
						{
							//横線だけの処理
							lineHoriz.X1 = 0;
							lineHoriz.Y1 = dbY - JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowHeight) * dbScale;
							lineHoriz.X2 = cnvCanvas.Width;
							lineHoriz.Y2 = dbY - JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowHeight) * dbScale;
						}
						//最終行じゃない
						else
						{
							//段差の位置から横線を引く
							lineHoriz.X1 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerLargeSymbolColWidth) * dbScale;
							lineHoriz.Y1 = dbY - JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowHeight) * dbScale;
							lineHoriz.X2 = cnvCanvas.Width;
							lineHoriz.Y2 = dbY - JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowHeight) * dbScale;
						}
						cnvCanvas.Children.Add(lineHoriz);
					}
					//段差なし
					else
					{
						//横線だけの処理
						lineHoriz.X1 = 0;
						lineHoriz.Y1 = dbY - JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowHeight) * dbScale;
						lineHoriz.X2 = cnvCanvas.Width;
						lineHoriz.Y2 = dbY - JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowHeight) * dbScale;
						cnvCanvas.Children.Add(lineHoriz);
					}


					//Y座標を上へ移動
					dbY -= JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowHeight) * dbScale;
				}

				//③下段_段差あり
				if (stFrameSettings.bIsAvailableLowerLargeSymbolColumn)
				{
					//段差による処理
					Line lineVerticalLargeSymbolCol = new Line();//縦線が２本
					//色＆太さ
					lineVerticalLargeSymbolCol.Stroke = new SolidColorBrush(Colors.Black);
					lineVerticalLargeSymbolCol.StrokeThickness = dbStrokeThickness;
					lineVerticalLargeSymbolCol.SnapsToDevicePixels = true;
					//段差の縦線
					lineVerticalLargeSymbolCol.X1 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerLargeSymbolColWidth) * dbScale;
					// Lower dividers run from the top of the lower block, the canvas height minus
					// the total lower row height, down to the canvas bottom.
					lineVerticalLargeSymbolCol.Y1 = cnvCanvas.Height - JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowHeight) * dbScale * stFrameSettings.iLowerRowCount;
					lineVerticalLargeSymbolCol.X2 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerLargeSymbolColWidth) * dbScale;
					lineVerticalLargeSymbolCol.Y2 = cnvCanvas.Height;
					//描画
					cnvCanvas.Children.Add(lineVerticalLargeSymbolCol);

					//線
					Line lineVertical = new Line();//縦線が２本
					//色＆太さ
					lineVertical.Stroke = new SolidColorBrush(Colors.Black);
					lineVertical.StrokeThickness = dbStrokeThickness;
					lineVertical.SnapsToDevicePixels = true;
					//段差による列の縦線
					lineVertical.X1 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerLargeSymbolColWidth) * dbScale + JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowSymbolColWidth) * dbScale;
					lineVertical.Y1 = cnvCanvas.Height - JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowHeight) * dbScale * stFrameSettings.iLowerRowCount;
					lineVertical.X2 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerLargeSymbolColWidth) * dbScale + JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowSymbolColWidth) * dbScale;
					lineVertical.Y2 = cnvCanvas.Height;
					//描画
					cnvCanvas.Children.Add(lineVertical);
				}
				//④下段_段差なし
				else
				{
					//線
					Line lineVertical = new Line();
					//色＆太さ
					lineVertical.Stroke = new SolidColorBrush(Colors.Black);
					lineVertical.StrokeThickness = dbStrokeThickness;
					lineVertical.SnapsToDevicePixels = true;
					//縦線
					lineVertical.X1 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowSymbolColWidth) * dbScale;
					lineVertical.Y1 = cnvCanvas.Height - JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowHeight) * dbScale * stFrameSettings.iLowerRowCount;
					lineVertical.X2 = JALRALOR.StaticClass.Utility.ConvMiliToPix(stFrameSettings.dblLowerRowSymbolColWidth) * dbScale;
					lineVertical.Y2 = cnvCanvas.Height;
					//描画
					cnvCanvas.Children.Add(lineVertical);
				}
			}
			return;
		}
		/// <summary>プロットコントロールからマウスが離れたときの動作</summary>
		private void plotCtrl_MouseLeave(object sender, MouseEventArgs e)
		{
			// This removes the red border and releases the capture that
			// plotCtrl_MouseLeftButtonDown sets.
			PlotControl conPlot = (PlotControl)e.Source;
			conPlot.BorderThickness = new Thickness(0);
			conPlot.ReleaseMouseCapture();
		}
		/// <summary>プロットコントロールのホイールを動かした時の動作</summary>
		private void plotCtrl_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			//ホイールは姿図の線の上で発生し e.Source は姿図内の描画キャンバスになるので、ハンドラを登録したコントロールを使う
			PlotControl conPlot = (PlotControl)sender;
			// Wheel zoom only acts on a focused plot control, which gets focus from a left click.
			// Wheel input over an unfocused control is consumed without any change.
			if (conPlot.IsFocused == false)
			{
				e.Handled = true;
				return;
			}

			//フレームＮｏ取得
			int iFrameNo = conPlot.FRAME_NO;
			//プロット一覧の情報を取得
			List<PlotListManager.stRowData> lstRowData;
			// This fetches the rows of this one frame only, with a count of 1 starting at the
			// zero-based frame index.
			mPlotListMgr.GetPlotListData(out lstRowData, (iFrameNo - 1), 1);   //プロット一覧は０始まりなので１ずらす
			// 姿図表示の行が無い枠には姿図が無いので、倍率も変えない
			PlotListManager.stRowData stUseData = lstRowData.Find(x => x.bIsDisplayPlot);
			if (!stUseData.bIsDisplayPlot)
			{
				return;
			}
			//倍率を取得⇒拡大縮小後の倍率をプロット一覧にセット＆幅・高さを再設定して再描画
			double dbCurrentScale = stUseData.dblScale;

			if (e.Delta > 0)
			{
				//拡大
				//倍率値算出
				dbCurrentScale = (dbCurrentScale + 2) / 100;

				// The check runs on the size before the 2% growth, and IsCanZoom applies the 1.02
				// factor itself, so the size is only changed after it is known to fit. The stored
				// area and position are divided by the preview scale, so the on-screen size is too.
				bool bResult = IsCanZoom(iFrameNo - 1, conPlot.Width / AllPreviewScale, conPlot.Height / AllPreviewScale);
				if (bResult == false)
				{
					e.Handled = true;
					return;
				}

				// 大きさは新旧の倍率の比で変える（全体の再描画で倍率から求める大きさと同じ）
				conPlot.Width = conPlot.Width * dbCurrentScale * 100 / stUseData.dblScale;
				conPlot.Height = conPlot.Height * dbCurrentScale * 100 / stUseData.dblScale;
				//PlotControlに保存する寸の値はキャンパスと等倍なので同じように再設定
				conPlot.cnvPlot.Width = conPlot.Width;
				conPlot.cnvPlot.Height = conPlot.Height;

				//プロットサイズを再設定
				this.lstPlotCtrlSize[iFrameNo - 1] = new stPlotSize() { plotWidth = conPlot.Width, plotHeight = conPlot.Height };
				//倍率を保存
				stUseData.dblScale = Math.Abs(dbCurrentScale * 100);
				mPlotListMgr.SetPlotListRowData(stUseData.iRow, stUseData);

				// The control is redrawn at its new size, and the event is consumed.
				conPlot.ReDraw();
				e.Handled = true;
			}
			// A Delta of zero changes nothing and leaves the event unhandled.
			if (e.Delta < 0)
			{
				//縮小
				dbCurrentScale = (dbCurrentScale - 2) / 100;
				//縮小は範囲チェックなし
				if (dbCurrentScale < 0.25)
				{
					e.Handled = true;
					return;
				}
				conPlot.Width = conPlot.Width * dbCurrentScale * 100 / stUseData.dblScale;
				conPlot.Height = conPlot.Height * dbCurrentScale * 100 / stUseData.dblScale;
				//PlotControlに保存する寸の値はキャンパスと等倍なので同じように再設定
				conPlot.cnvPlot.Width = conPlot.Width;
				conPlot.cnvPlot.Height = conPlot.Height;

				//プロットサイズを再設定
				this.lstPlotCtrlSize[iFrameNo - 1] = new stPlotSize() { plotWidth = conPlot.Width, plotHeight = conPlot.Height };
				//倍率を保存
				stUseData.dblScale = Math.Abs(dbCurrentScale * 100);
				mPlotListMgr.SetPlotListRowData(stUseData.iRow, stUseData);
				conPlot.ReDraw();
				e.Handled = true;
			}

		}

		/// <summary>プロットが拡大可能かどうか</summary>
		public bool IsCanZoom(int iFrameNo, double dbPlotWidth, double dbPlotHeight)
		{
			bool result = true;
			// The frame index is zero-based, and the area, position and size are all unscaled.
			// Because X is added on both sides, the width test reduces to 1.02 * width > area
			// width - X.
			double dbMagRate = 1.02;	//２％ずつ

			//プロットを２％拡大した結果、描画可能範囲に収まるかをチェック
			var plotDrawingArea = this.lstPlotDrawAreaSize[iFrameNo];
			double dbPlotWidthArea = plotDrawingArea.Width;
			double dbPlotHeightArea = plotDrawingArea.Height;

			double dbPlotX = this.lstPlotCD[iFrameNo].X;
			double dbPlotY = this.lstPlotCD[iFrameNo].Y;

			double dbOKWidth = dbPlotWidthArea - dbPlotX;
			double dbOKHeight = dbPlotHeightArea - dbPlotY;

			double dbPlotZoomWidth = dbPlotWidth * dbMagRate;
			double dbPlotZoomHeight = dbPlotHeight * dbMagRate;

			// For example, with an area width of 300 and X = 100, a width of 196 gives 199.92 and
			// passes, but 197 gives 200.94 and fails. A zero-sized area, as after ClearCDData,
			// refuses any positive size.
			if ((dbPlotX + dbPlotZoomWidth) > (dbPlotX + dbOKWidth))
			{
				result = false;
				return result;
			}
			if ((dbPlotY + dbPlotZoomHeight) > (dbPlotY + dbOKHeight))
			{
				result = false;
				return result;
			}
			return result;

		}
		/// <summary>プロットが拡大可能かどうかを計算して判定（プロット一覧画面の　"Zoom" 用）（プロット上にマウスポインタを持ってきたときの拡大縮小には使わない）</summary>
		public bool IsCanZoomEx(int iFrameNo, double dbCurrentScale)
		{
			// Models the plot as half the area times dbCurrentScale, centred in the area. dbPlotY
			// holds the horizontal margin and dbPlotX the vertical one.
			bool result = true;
			double dbMagRate = 1.02;	//2%ずつ	⇒	拡大する可能性があるのでこの２％を残している。

			//（プロット倍率の計算）
			var plotDrawingArea = this.lstPlotDrawAreaSize[iFrameNo];
			double dbPlotWidthArea = plotDrawingArea.Width;		//全景プレビューの可動領域の幅の最大値
			double dbPlotHeightArea = plotDrawingArea.Height;	//全景プレビューの可動領域の高さの最大値

			double dbPlotZoomRectWidth = dbPlotWidthArea * 0.5 * dbCurrentScale;		//プロットの幅×倍率＝プロットのそう相当値
			double dbPlotZoomRectHeight = dbPlotHeightArea * 0.5 * dbCurrentScale;		//プロットの高さ×倍率＝プロットのそう相当値

			double dbPlotX = (dbPlotHeightArea - dbPlotZoomRectHeight) * 0.5;							//Y座標の基準が左下のため
			double dbPlotY = dbPlotWidthArea / 2 - dbPlotZoomRectWidth / 2;

			//プロットのくくれるエリアとプロットのそう相当値の比較
			double dbOKEndX = dbPlotWidthArea - dbPlotY;
			double dbOKEndY = dbPlotHeightArea - dbPlotX;

			double dbPlotZoomWidth = dbPlotZoomRectWidth * dbMagRate;
			double dbPlotZoomHeight = dbPlotZoomRectHeight * dbMagRate;

			// Both tests reduce to 1.04 * rect > area, so the result turns false when
			// dbCurrentScale goes above about 1.923 for any positive area. At 1.9, 0.969A stays
			// within 0.975A, but at 2.0, 1.02A exceeds A. With a zero area the result is true.
			if ((dbPlotY + dbPlotZoomWidth) > (dbPlotY + dbOKEndX))
			{
				result = false;
				return result;
			}
			if ((dbPlotX + dbPlotZoomHeight) > (dbPlotX + dbOKEndY))
			{
				result = false;
				return result;
			}
			return result;

		}

		/// <summary>プロットのCDを取得する</summary>
		public void GetPlotCD(int iFrameNo, out double dbPlotX, out double dbPlotY)
		{
			//位置取得
			dbPlotX = this.lstPlotCD[iFrameNo].X;
			// This returns the stored unscaled position. The index is zero-based, and an index
			// outside the list makes the List indexer throw ArgumentOutOfRangeException.
			dbPlotY = this.lstPlotCD[iFrameNo].Y;
		}

		/// <summary>プロットコントロールのマウスの左ボタンを押したときの動作</summary>
		private void plotCtrl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			//各フォームで発動するかのチェック
			if (this.CtrlOn == true)
				return;

			//マウスの左ボタンを押したときにフォーカスを移動
			PlotControl conPlot = (PlotControl)sender;
			// Focus comes before capture, and the red border is shown only when focus actually
			// moved. The wheel handler relies on that same focus.
			conPlot.Focus();
			conPlot.CaptureMouse();
			//移動先のフォーカスにある場合だけ処理
			if (conPlot.IsFocused == true)
			{
				//枠付きに
				conPlot.BorderThickness = new Thickness(1);
				conPlot.BorderBrush = System.Windows.Media.Brushes.Red;
			}
		}
		/// <summary>符号のTextblockが左マウスボタンを押した</summary>
		private void tbxSpec_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			//各フォームで発動するかのチェック
			if (this.CtrlOn == true)
				return;

			//マウスの左ボタンを押したとき
			TextBlock tbxSpec = (TextBlock)sender;
			// The symbol text block takes focus and mouse capture in the same way, with no border
			// change.
			tbxSpec.Focus();
			tbxSpec.CaptureMouse();
		}

		/// <summary>プロットが左ボタンを離した際（移動が完了した時）の動き</summary>
		private void mouseDragPlot_DragFinishedEvent(object sender, MouseDragElementBehaviorEx.DragFinishedEventArgs e)
		{
			//各フォームで発動するかのチェック
			if (this.CtrlOn == true)
				return;

			//プロットのCDを格納
			PlotControl conPlot = (PlotControl)e.TargetObject;
			int iFrameNo = conPlot.FRAME_NO;

			// FRAME_NO is one-based. The drop position is divided by the preview scale, so an X of
			// 150 at scale 0.5 is stored as 300.
			this.lstPlotCD[iFrameNo - 1] = new Point3D(e.X_Value / this.AllPreviewScale, (e.Y_Value) / this.AllPreviewScale, 0);
		}

		/// <summary>符号が左ボタンを離した際（移動が完了した時）の動き</summary>
		private void mouseDragSpec_DragFinishedEvent(object sender, MouseDragElementBehaviorEx.DragFinishedEventArgs e)
		{

			//各フォームで発動するかのチェック
			if (this.CtrlOn == true)
				return;

			//Name="tbxSpec_1"で定義してあるのでNameで判定
			TextBlock tbxSpec = (TextBlock)e.TargetObject;
			// The frame number is the text after the first underscore, so "tbxSpec_3" writes index
			// 2. A non-numeric suffix makes int.Parse throw.
			int iPos = tbxSpec.Name.IndexOf('_');
			int iFrameNo = int.Parse(tbxSpec.Name.Substring(iPos + 1));
			this.lstSpecCD[iFrameNo - 1] = new Point3D(e.X_Value / this.AllPreviewScale, (e.Y_Value) / this.AllPreviewScale, 0);
		}
		/// <summary>座標リストを追加する(「前に挿入」の場合に使用)</summary>
		/// <param name="iFrameNo">プロット一覧の挿入枠</param>
		public void AddCDData(int iFrameNo)
		{
			// A zeroed entry is inserted at the same index in all five parallel lists, which
			// shifts later frames up by one and keeps the indexes aligned. The valid range is 0
			// through Count.
			this.lstPlotDrawArea.Insert(iFrameNo, new Point3D(0, 0, 0));
			this.lstPlotDrawAreaSize.Insert(iFrameNo, new Size() { Width = 0, Height = 0 });
			this.lstPlotCD.Insert(iFrameNo, new Point3D(0, 0, 0));
			this.lstSpecCD.Insert(iFrameNo, new Point3D(0, 0, 0));
			this.lstPlotCtrlSize.Insert(iFrameNo, new stPlotSize() { plotWidth = 0, plotHeight = 0 });
		}
		/// <summary>座標リストを枠数分追加する</summary>
		/// <param name="iCount">フレーム数分</param>
		public void AddCDDataMulti(int iCount)
		{
			for (int i = 0; i < iCount; i++)
			{
				// This appends iCount zeroed entries to each of the five lists, leaving existing
				// entries untouched.
				this.lstPlotDrawArea.Add(new Point3D(0, 0, 0));
				this.lstPlotDrawAreaSize.Add(new Size() { Width = 0, Height = 0 });
				this.lstPlotCD.Add(new Point3D(0, 0, 0));
				this.lstSpecCD.Add(new Point3D(0, 0, 0));
				this.lstPlotCtrlSize.Add(new stPlotSize() { plotWidth = 0, plotHeight = 0 });
			}
		}
		/// <summary>座標リストを削除する(「前に挿入」からの「元に戻す」場合に使用)</summary>
		/// <param name="iFrameNo">プロット一覧の削除枠</param>
		public void RemoveCDData(int iFrameNo)
		{
			// The same index is removed from all five lists so they stay aligned. Later frames
			// move down by one.
			this.lstPlotDrawArea.RemoveAt(iFrameNo);
			this.lstPlotDrawAreaSize.RemoveAt(iFrameNo);
			this.lstPlotCD.RemoveAt(iFrameNo);
			this.lstSpecCD.RemoveAt(iFrameNo);
			this.lstPlotCtrlSize.RemoveAt(iFrameNo);
		}
		/// <summary>座標リストを枠数分削除する</summary>
		/// <param name="iLastFrame">最終項目数</param>
		/// <param name="iCount">フレーム数分</param>
		public void RemoveCDDataMulti(int iLastFrame, int iCount)
		{
			// This removes indexes downward from iLastFrame, so iLastFrame 9 with iCount 3 removes
			// 9, 8 and 7. Working downward keeps the remaining target indexes valid, and
			// iLastFrame must be an existing index.
			for (int i = iLastFrame; i > (iLastFrame - iCount); i--)
			{
				this.lstPlotDrawArea.RemoveAt(i);
				this.lstPlotDrawAreaSize.RemoveAt(i);
				this.lstPlotCD.RemoveAt(i);
				this.lstSpecCD.RemoveAt(i);
				this.lstPlotCtrlSize.RemoveAt(i);
			}
		}

		/// <summary>座標リストの座標情報を初期化</summary>
		/// <param name="iFrameNo">プロット一覧の該当枠</param>
		public void ClearCDData(int iFrameNo)
		{
			// The entry is reset in place, so list lengths and the positions of other frames do
			// not change.
			this.lstPlotDrawArea[iFrameNo] = new Point3D(0, 0, 0);
			this.lstPlotDrawAreaSize[iFrameNo] = new Size() { Width = 0, Height = 0 };
			this.lstPlotCD[iFrameNo] = new Point3D(0, 0, 0);
			this.lstSpecCD[iFrameNo] = new Point3D(0, 0, 0);
			this.lstPlotCtrlSize[iFrameNo] = new stPlotSize() { plotWidth = 0, plotHeight = 0 };
		}
		/// <summary>全景プレビューの初期化</summary>
		public void ClearAllPreview(ref Canvas cnvCanvas)
		{
			// The order matters: the canvas is emptied, the lists are rebuilt for the current
			// frame count, and then the preview is drawn from them.
			cnvCanvas.Children.Clear();
			ClearCordinateData();
			DrawAllPreview(ref cnvCanvas, 0, 0, false);
		}

		/// <summary>全景プレビューの座標情報を初期化</summary>
		public void ClearCordinateData()
		{
			// lstBSGridCordinate and lstFrameCD are only emptied here. The five per-frame lists
			// are refilled below.
			lstBSGridCordinate.Clear();
			lstPlotCD.Clear();
			lstFrameCD.Clear();
			lstPlotDrawArea.Clear();
			lstPlotDrawAreaSize.Clear();
			lstPlotCtrlSize.Clear();
			lstSpecCD.Clear();

			int iPlotListFrameCount = mPlotListMgr.GetPlotListFrameCount();

			// Each of the five per-frame lists gets one zeroed entry for every frame in the plot
			// list.
			for (int i = 0; i < iPlotListFrameCount; i++)
			{
				this.lstPlotDrawArea.Add(new Point3D(0, 0, 0));
				this.lstPlotDrawAreaSize.Add(new Size() { Width = 0, Height = 0 });
				this.lstPlotCD.Add(new Point3D(0, 0, 0));
				this.lstPlotCtrlSize.Add(new stPlotSize() { plotWidth = 0, plotHeight = 0 });
				this.lstSpecCD.Add(new Point3D(0, 0, 0));
			}
		}

		/// <summary>設定情報・プロット一覧情報の入出力ファイルを出力する</summary>
		public bool ExportInitDataFile(string strFileName)
		{
			//設定管理クラスから設定情報を取得
			SettingsManager.stDrawingSettings stDrawingSettings = mSettingsMgr.GetDrawSettingsData();
			SettingsManager.stFrameSettings stFrameSettings = mSettingsMgr.GetFrameSettingsData();
			//プロット一覧管理クラスからプロット一覧情報を取得
			List<PlotListManager.stRowData> lstRowData;
			List<PlotListManager.stPlotListRowData> lstPlotListRowData;
			mPlotListMgr.GetImportFileData(out lstRowData, out lstPlotListRowData);

			//入出力ファイル用にパラメータ＆配列作成
			JALRALOR.StaticClass.ImportFileIO.stImportInfo stImportInfo;
			stImportInfo = new JALRALOR.StaticClass.ImportFileIO.stImportInfo();
			stImportInfo.stSettingsData = new StaticClass.SettingsFileIO.stSettingsInfo();
			stImportInfo.iclRowCountInFrame = new List<StaticClass.ImportFileIO.stPlotListFrameRowInfo>();
			stImportInfo.iclPlotListData = new List<StaticClass.ImportFileIO.stPlotListDataInfo>();

			//設定情報を格納
			stImportInfo.stSettingsData.iDrawingSize = stDrawingSettings.iDrawingSize;
			string strDrawSize = StaticClass.Utility.ConvDrawSizeDetail(stDrawingSettings.iDrawingSize);
			// The detail string is read at fixed positions, three characters from index 0 and
			// three from index 6. A shorter or non-numeric string makes Substring or int.Parse
			// throw.
			stImportInfo.stSettingsData.iDrawingAreaX = int.Parse(strDrawSize.Substring(0, 3));
			stImportInfo.stSettingsData.iDrawingAreaY = int.Parse(strDrawSize.Substring(6, 3));
			stImportInfo.stSettingsData.iFrameCountX = stDrawingSettings.iFrameCountX;
			stImportInfo.stSettingsData.iFrameCountY = stDrawingSettings.iFrameCountY;
			stImportInfo.stSettingsData.dbStartPosX = stDrawingSettings.dbStartPosX;
			stImportInfo.stSettingsData.dbStartPosY = stDrawingSettings.dbStartPosY;
			stImportInfo.stSettingsData.blsFrameDisplay = stDrawingSettings.bIsDispalyFrame;
			stImportInfo.stSettingsData.dbFrameSizeX = stDrawingSettings.dbFrameSizeX;
			stImportInfo.stSettingsData.dbFrameSizeY = stDrawingSettings.dbFrameSizeY;
			stImportInfo.stSettingsData.dbULargeSymbolColWidth = stFrameSettings.dblUpperLargeSymbolColWidth;
			stImportInfo.stSettingsData.dbULargeSymbolSize = stFrameSettings.dblUpperLargeSymbolStringHeight;
			stImportInfo.stSettingsData.iURowCount = stFrameSettings.iUpperRowCount;
			stImportInfo.stSettingsData.dbURowHeight = stFrameSettings.dblUpperRowHeight;
			stImportInfo.stSettingsData.dbUSymbolColWidth = stFrameSettings.dblUpperRowSymbolColWidth;
			stImportInfo.stSettingsData.dbUProductNameColWidth = stFrameSettings.dblUpperRowProductColWidth;
			stImportInfo.stSettingsData.dbUSymbolSize = stFrameSettings.dblUpperRowSymbolStringHeight;
			stImportInfo.stSettingsData.dbUProductNameSize = stFrameSettings.dblUpperRowProductStringHeight;
			stImportInfo.stSettingsData.dbLLargeSymbolColWidth = stFrameSettings.dblLowerLargeSymbolColWidth;
			stImportInfo.stSettingsData.dbLLargeSymbolSize = stFrameSettings.dblLowerLargeSymbolStringHeight;
			stImportInfo.stSettingsData.iLRowCount = stFrameSettings.iLowerRowCount;
			stImportInfo.stSettingsData.dbLRowHeight = stFrameSettings.dblLowerRowHeight;
			stImportInfo.stSettingsData.dbLSymbolColWidth = stFrameSettings.dblLowerRowSymbolColWidth;
			stImportInfo.stSettingsData.dbLProductNameColWidth = stFrameSettings.dblLowerRowProductColWidth;
			stImportInfo.stSettingsData.dbLSymbolSize = stFrameSettings.dblLowerRowSymbolStringHeight;
			stImportInfo.stSettingsData.dbLProductNameSize = stFrameSettings.dblLowerRowProductStringHeight;

			stImportInfo.stSettingsData.dbUnitNameSize = stFrameSettings.dblUnitStringHight;

			//プロット一覧情報を格納
			JALRALOR.StaticClass.ImportFileIO.stPlotListDataInfo stData;
			int i, j;
			foreach (var stRowData in lstRowData)
			{
				stData = new StaticClass.ImportFileIO.stPlotListDataInfo();
				stData.strPosition = stRowData.strPosition;
				stData.strRowName = stRowData.strRowName;
				stData.srtSymbol = stRowData.strSymbol;
				stData.strUnitName = stRowData.strUnitName;
				stData.strProductName = stRowData.strProductName;
				stData.strDXFFile = stRowData.strDXFFile;
				stData.strBrightScope = stRowData.strBrightScope;
				stData.bIsBrightScopeDisplay = stRowData.bIsBrightScopeDisplay;
				stData.bIsDisplayEquivalent = stRowData.bIsDisplayEquivalent;
				stData.bIsDisplayPlot = stRowData.bIsDisplayPlot;
				stData.dblScale = stRowData.dblScale;
				//符号10個分の用意
				stData.strSpec = new string[] { "", "", "", "", "", "", "", "", "", "" };
				if (stRowData.strSpec != null && stRowData.strSpec.Length > 0)
				{
					for (i = 0; i < 10; i++)
					{
						stData.strSpec[i] = stRowData.strSpec[i];
					}
				}
				//フレームが有効なときだけ値をセット
				if (stRowData.bIsDisplayPlot == true)
				{
					// Frame row and column are one-based, and j = (row - 1) * countX + col. With
					// countX = 4, row 2 and column 3, j is 7, which reads index 6.
					j = (stRowData.iFrameRow * stDrawingSettings.iFrameCountX) - stDrawingSettings.iFrameCountX + stRowData.iFrameCol;
					stData.dbPlotX = this.lstPlotCD[j - 1].X;//１始まりを０始まりに修正
					stData.dbPlotY = this.lstPlotCD[j - 1].Y;//１始まりを０始まりに修正
					stData.dbSpecX = this.lstSpecCD[j - 1].X;//１始まりを０始まりに修正
					stData.dbSpecY = this.lstSpecCD[j - 1].Y;//１始まりを０始まりに修正
				}
				else
				{
					// Rows without a plot export zero positions.
					stData.dbPlotX = 0;
					stData.dbPlotY = 0;
					stData.dbSpecX = 0;
					stData.dbSpecY = 0;
				}
				stImportInfo.iclPlotListData.Add(stData);
			}
			JALRALOR.StaticClass.ImportFileIO.stPlotListFrameRowInfo stRow;
			foreach (var stRwData in lstPlotListRowData)
			{
				// One entry is written per frame, holding that frame's own upper and lower row
				// counts.
				stRow = new StaticClass.ImportFileIO.stPlotListFrameRowInfo();
				stRow.iUpperRowCount = stRwData.iUpperRowCount;
				stRow.iLowerRowCount = stRwData.iLowerRowCount;
				stImportInfo.iclRowCountInFrame.Add(stRow);
			}

			//タイトル文字列の取得
			TitleManager tm = TitleManager.Instance;
			stImportInfo.strTitle = tm.Title;
			// In a custom format, '/' is replaced by the current culture's date separator.
			stImportInfo.strDate = tm.Date.ToString("yyyy/MM/dd");
			//入出力ファイルの書き込みをして終了
			bool bResult = JALRALOR.StaticClass.ImportFileIO.Export(strFileName, stImportInfo);
			if (bResult == false)
			{
				return false;
			}
			return true;
		}

	}
}
