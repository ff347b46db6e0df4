/*
 * Turns the on-screen layout of each drawing frame into entities in a shared DxfModel. It draws a
 * title block spanning all frame columns, the symbol and product-name rows of each frame, the
 * fixture outline read from its own DXF file and inserted as a block, the spec lines, and a table
 * whose header values and rows are read from a CSV file named by the frame's number.
 * CreateBlock_BSGrid returns the height of that table. The other per-frame methods take such a
 * height as dbBSGridHeight and keep their content above it. All lines go on layer "1" and all text
 * on layer "2". Shared helpers turn frame row and column into an index and work out row counts and
 * the outline area, so every method uses the same frame geometry.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WW.Cad.Model;
using Microsoft.Win32;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Math;
using WW.Cad.Drawing;
using JALRALOR.StaticClass;

namespace JALRALOR.Model
{
    //==============================================================
    // プレビュー管理クラス
    //==============================================================
    //図面枠付近のブロック(BSﾃｷｽﾄ[配光番号、型式明細、ﾗﾝﾌﾟ、光束、光束比、保守率、廊下巾、照度範囲])
    partial class AllPreviewManager
    {

        #region "ブライトスコープ情報ブロック作図（READファイルを解析してCreateBlockする）
        //---------------------------------------------------------------
        // ブライトスコープ情報ブロック作図
        // 引数　　：[R] model – モデル
        //         ：[R] lstPlotListData – プロットリストデータ
        //         ：[R] lstPlotListFrameRowData – 点滅リスト図面枠情報データ
        //         ：[R] iRow – 行数
        //         ：[R] iCol – 列数
        //         ：[R] dbFrameX – 深さ（横幅）
        //         ：[R] dbFrameY – 幅（縦幅）
        //         ：[R] p2DFramePos – 図面枠基準位置
        // 戻り値　：座標位置
        //---------------------------------------------------------------
        private double CreateBlock_BSGrid(ref DxfModel model
                                , List<PlotListManager.stRowData> lstPlotListData
                                , List<PlotListManager.stPlotListRowData> lstPlotListFrameRowData
                                , int iRow
                                , int iCol
                                , double dbFrameX
                                , double dbFrameY
                                , Point2D p2DFramePos)
        {
            // Return value: stays 0 when nothing is drawn (no rows, no number, or a failed read),
            // otherwise it becomes the drawn table's height.
            double y = 0.0;
            //プロットリストデータ数が０の場合は処理を行わない
            if (lstPlotListData.Count == 0) return y;
            // Drawing settings are used only for dbStartPosX in the short row-separator lines.
            // Frame settings give the row heights, and path settings give the folder that holds
            // the CSV files.
            SettingsManager.stDrawingSettings stDrawSettingsData = mSettingsMgr.GetDrawSettingsData();
            SettingsManager.stFrameSettings stFrameSettingsData = mSettingsMgr.GetFrameSettingsData();
            SettingsManager.stPathSettings stPathSettingsData = mSettingsMgr.GetPathSettingsData();

            // Narrows the list to the rows of this frame; iRow and iCol are matched against each
            // row's frame row and column.
            List<PlotListManager.stRowData> lstfindData = lstPlotListData.FindAll(x => x.iFrameRow == iRow && x.iFrameCol == iCol);
            // The split is by iLinePos: values 1 to 99 are upper rows and values above 100 are
            // lower rows, so 0, 100 and negative values fall in neither list.
            List<PlotListManager.stRowData> lstUpper = lstfindData.FindAll(x => x.iLinePos > 0 && x.iLinePos < 100); //※上辺トランクダクト
            List<PlotListManager.stRowData> lstLower = lstfindData.FindAll(x => x.iLinePos > 100); //※下向きﾜｲﾔ下辺
            // This check comes after the filters, so a frame with no rows returns 0 without
            // touching the file system.
            if (lstfindData.Count == 0) return y;

            //図面枠毎に配光番号をリストから取得
            string strBrightScopeNo = "";
            // Every qualifying row overwrites the number, so when several rows of the frame
            // qualify, the last one in list order decides which CSV is read.
            foreach (PlotListManager.stRowData itm in lstfindData)
            {
                // A row qualifies only with a non-empty outline file name, its plot display flag
                // set, a non-empty number and its number display flag set.
                if (itm.strDXFFile != null && itm.strDXFFile != "" && itm.bIsDisplayPlot && itm.strBrightScope != null && itm.strBrightScope != "" && itm.bIsBrightScopeDisplay)
                {
                    strBrightScopeNo = itm.strBrightScope;
                }
            }

            //図面枠毎の配光番号に対するブライトスコープ情報を読込む
            if (strBrightScopeNo != "")
            {
                // Set by GetFileInfo; when it comes back false nothing is drawn and the method
                // returns 0.
                bool blnReadFinish;
                string strFileName;
                //ファイルパスを設定
                strFileName = stPathSettingsData.str1stPath + "\\BRIGHTSCOPE\\" + strBrightScopeNo + ".csv";

                // Holds the header strings and iclTableData, the list of table rows. Each row has
                // a name, a sub-name and at least eight strUnitHeight values.
                JALRALOR.StaticClass.BrightScopeCSV.stBrightScopeData stBSData;
                stBSData = JALRALOR.StaticClass.BrightScopeCSV.GetFileInfo(strFileName, out blnReadFinish);

                // Everything below depends on a successful read; on failure y keeps 0.
                if (blnReadFinish)
                {
                    // This one variable is reused for all six header texts. After the last one
                    // (照度範囲) it is still read through text.Height, which sets the vertical offset
                    // of every table cell.
                    DxfText text;
                    // dbX and dbY are the left edge and the top reference of the table. dbY is the
                    // frame position raised by the height of this frame's upper rows.
                    double dbX, dbY, dbRatio, dbTextX, dbTextY;

                    //ブライトスコープ格子の外枠テキスト座標(3列目)
                    dbX = p2DFramePos.X;
                    //ブライトスコープ格子の外枠テキスト座標(4列目)
                    dbY = p2DFramePos.Y + lstUpper.Count * stFrameSettingsData.dblUpperRowHeight;

                    //ブライトスコープ格子のテキストサイズ比率
                    dbRatio = 1;
                    // Frame aspect ratio truncated to one decimal, used to widen or narrow the
                    // header and row-name text. Example: dbFrameX 60 and dbFrameY 45 give 1.333,
                    // then 13.33, floor 13, so dbRatio is 1.3.
                    dbRatio = dbFrameX / dbFrameY;
                    dbRatio *= 10;
                    dbRatio = Math.Floor(dbRatio);
                    dbRatio = dbRatio / 10;

                    //ブライトスコープ格子の外枠テキストY座標（配光番号の線を出さない部品だった場合は線引分のスペースをなくす）
                    //ブライトスコープ格子の外枠テキスト高さ
                    double dbTextHeight = 1.6872;
                    // Distance from dbY down to the header text line. It is chosen so the header
                    // row plus all table rows, each 1.6872 high, end just above the lower rows, or
                    // at the frame bottom when there are none. Example: dbFrameY 100, 2 lower rows
                    // of 5 and 4 table rows give 100 - (10 + 1.6872 × 5) = 81.564.
                    double dbTextYFactor = 0;
                    if (lstLower.Count > 0)
                    {
                        //ブライトスコープ格子の外枠テキストY座標（配光番号の線を出す部品だった場合）
                        dbTextYFactor = dbFrameY - (lstLower.Count * stFrameSettingsData.dblLowerRowHeight + dbTextHeight * (stBSData.iclTableData.Count + 1));
                    }
                    else
                    {
                        //ブライトスコープ格子の外枠テキストY座標（配光番号の線を出さない部品だった場合）
                        dbTextYFactor = dbFrameY - dbTextHeight * (stBSData.iclTableData.Count + 1);
                    }

                    // The first header starts at a fixed small inset from the left edge. The other
                    // five start at 25%, 40%, 55%, 68% and 83% of the frame width.
                    dbTextX = dbX + 1.0583333333333336;
                    dbTextY = dbY - dbTextYFactor;

                    // The header text is created at height 1.0. That same value becomes the
                    // text.Height later subtracted from every cell's y position.
                    text = new DxfText("ﾗﾝﾌﾟ " + stBSData.strLamp,
                        new Point3D(dbTextX, dbTextY, 0), 1.0);

                    // Each header follows the same steps: default text style, an alignment point
                    // one box height below the insertion point, width scaled by dbRatio, then
                    // layer "2".
                    text.Style = model.DefaultTextStyle;
                    //中央揃え位置の下側の頂点
                    text.AlignmentPoint1 = new Point3D(dbTextX, dbTextY - text.BoxHeight, 0);
                    //幅を調整
                    text.WidthFactor = text.WidthFactor * dbRatio;
                    // Text entities go on layer "2" and table lines on layer "1", matching the
                    // other methods here.
                    text.Layer = new DxfLayer("2");
                    model.Entities.Add(text);

                    // Second header column, at a quarter of the frame width.
                    dbTextX = dbX + dbFrameX * 0.25;
                    dbTextY = dbY - dbTextYFactor;

                    text = new DxfText("光束 " + stBSData.strLuminousFlux,
                       new Point3D(dbTextX, dbTextY, 0), 1.0);

                    text.Style = model.DefaultTextStyle;
                    //中央揃え位置の下側の頂点
                    text.AlignmentPoint1 = new Point3D(dbTextX, dbTextY - text.BoxHeight, 0);
                    //幅を調整
                    text.WidthFactor = text.WidthFactor * dbRatio;
                    text.Layer = new DxfLayer("2");
                    model.Entities.Add(text);

                    // Third header column, at 40% of the frame width.
                    dbTextX = dbX + dbFrameX * 0.4;
                    dbTextY = dbY - dbTextYFactor;

                    text = new DxfText("光束比 " + stBSData.strLuminousFluxRatio,
                       new Point3D(dbTextX, dbTextY, 0), 1.0);

                    text.Style = model.DefaultTextStyle;
                    //中央揃え位置の下側の頂点
                    text.AlignmentPoint1 = new Point3D(dbTextX, dbTextY - text.BoxHeight, 0);
                    //幅を調整
                    text.WidthFactor = text.WidthFactor * dbRatio;
                    text.Layer = new DxfLayer("2");
                    model.Entities.Add(text);

                    // Fourth header column, at 55% of the frame width.
                    dbTextX = dbX + dbFrameX * 0.55;
                    dbTextY = dbY - dbTextYFactor;

                    text = new DxfText("保守率 " + stBSData.strLightLossFactor,
                       new Point3D(dbTextX, dbTextY, 0), 1.0);

                    text.Style = model.DefaultTextStyle;
                    //中央揃え位置の下側の頂点
                    text.AlignmentPoint1 = new Point3D(dbTextX, dbTextY - text.BoxHeight, 0);
                    //幅を調整
                    text.WidthFactor = text.WidthFactor * dbRatio;
                    text.Layer = new DxfLayer("2");
                    model.Entities.Add(text);

                    // Fifth header column, at 68% of the frame width.
                    dbTextX = dbX + dbFrameX * 0.68;
                    dbTextY = dbY - dbTextYFactor;

                    text = new DxfText("廊下巾 " + stBSData.strCorridorWidth,
                       new Point3D(dbTextX, dbTextY, 0), 1.0);

                    text.Style = model.DefaultTextStyle;
                    //中央揃え位置の下側の頂点
                    text.AlignmentPoint1 = new Point3D(dbTextX, dbTextY - text.BoxHeight, 0);
                    //幅を調整
                    text.WidthFactor = text.WidthFactor * dbRatio;
                    text.Layer = new DxfLayer("2");
                    model.Entities.Add(text);

                    // Sixth header column, at 83% of the frame width; this text stays in the
                    // variable text after the headers are drawn.
                    dbTextX = dbX + dbFrameX * 0.83;
                    dbTextY = dbY - dbTextYFactor;

                    text = new DxfText("照度範囲 " + stBSData.strBrightScope,
                       new Point3D(dbTextX, dbTextY, 0), 1.0);
                    text.Style = model.DefaultTextStyle;
                    //中央揃え位置の下側の頂点
                    text.AlignmentPoint1 = new Point3D(dbTextX, dbTextY - text.BoxHeight, 0);
                    //幅を調整
                    text.WidthFactor = text.WidthFactor * dbRatio;
                    text.Layer = new DxfLayer("2");
                    model.Entities.Add(text);

                    //表を作成する際の初期値
                    double dbRectangle = 1.6872;
                    double dbStartXOut = dbX;
                    // First full-width line, one row pitch below the header line, separating the
                    // header strip from the table rows.
                    double dbStartYOut = dbY - (dbTextYFactor + dbRectangle);
                    //横線(記入欄（ブライトスコープ格子について）と記入欄間の線)
                    DxfLine lineOut;
                    lineOut = new DxfLine();
                    lineOut.Start = new Point3D(dbStartXOut, dbStartYOut, 0);
                    lineOut.End = new Point3D(dbStartXOut + dbFrameX, dbStartYOut, 0);
                    lineOut.Layer = new DxfLayer("1");

                    model.Entities.Add(lineOut);

                    //ブライトスコープ制御情報作図
                    for (int i = 0; i < stBSData.iclTableData.Count - 1; i++)
                    {
                        // Advances by one row pitch before drawing, so the first separator inside
                        // the loop lies two pitches below the header line.
                        dbRectangle += 1.6872;
                        //横線
                        if (stBSData.iclTableData[i + 1].strName != "")
                        {
                            DxfLine line;
                            line = new DxfLine();
                            line.Start = new Point3D(dbStartXOut, dbY - (dbTextYFactor + dbRectangle), 0);
                            line.End = new Point3D(dbStartXOut + dbFrameX, dbY - (dbTextYFactor + dbRectangle), 0);
                            line.Layer = new DxfLayer("1");

                            model.Entities.Add(line);
                        }
                        else
                        {
                            DxfLine line;
                            line = new DxfLine();
                            // When the next row has no name, it continues the previous one. The
                            // line starts at 18% of the frame width (60% of the 30% name column),
                            // so the name cell spans both rows while the sub-name and value cells
                            // are still split.
                            line.Start = new Point3D(dbStartXOut + dbFrameX * 0.3 * 0.6, dbY - (dbTextYFactor + dbRectangle), 0);
                            // The end x reduces to dbFrameX × iCol + dbStartPosX, the right edge
                            // of column iCol measured from the drawing start. Example: dbFrameX
                            // 60, iCol 2 and dbStartPosX 10 give an end x of 130.
                            line.End = new Point3D(dbStartXOut + dbFrameX * 0.3 * 0.6 + (dbFrameX * iCol + stDrawSettingsData.dbStartPosX - (dbStartXOut + dbFrameX * 0.3 * 0.6)), dbY - (dbTextYFactor + dbRectangle), 0);
                            line.Layer = new DxfLayer("1");

                            model.Entities.Add(line);
                        }
                    }


                    double dbLongLineStart = 0;
                    double dbLongLineEnd = 0;
                    // The name column takes 30% of the frame width, and the other 70% is split
                    // into eight equal value columns, matching the eight values drawn for each
                    // row.
                    double dbV0Width = dbFrameX * 0.3;  //器具名
                    double dbV1Width = dbFrameX * 0.7 / 8;
                    // Nine vertical lines: step 0 is the divider inside the name column, and steps
                    // 1 to 8 are the left edges of the eight value columns.
                    for (int i = 0; i < 9; i++)
                    {

                        if (i == 0)
                        {
                            //器具形状と配置・段位置の間の縦線
                            double dbVerticalLineStartIn = dbStartXOut + dbV0Width * 0.6;
                            // This divider starts two pitches down, below the first table row, so
                            // that row's name cell runs across the whole name column. It ends at
                            // (Count + 1) pitches, the bottom of the last row.
                            double dbVerticalLineStartOut = dbY - (dbTextYFactor + 1.6872 * 2);
                            double dbVerticalLineEndOut = dbY - (dbTextYFactor + (stBSData.iclTableData.Count + 1) * 1.6872);
                            DxfLine lineV0;
                            lineV0 = new DxfLine();
                            lineV0.Start = new Point3D(dbVerticalLineStartIn, dbVerticalLineStartOut, 0);
                            lineV0.End = new Point3D(dbVerticalLineStartIn, dbVerticalLineEndOut, 0);
                            lineV0.Layer = new DxfLayer("1");

                            model.Entities.Add(lineV0);

                            if (dbLongLineStart == 0)
                            {
                                //器具形状と配置・段位置の間の横線
                                dbLongLineStart = dbStartXOut + dbV0Width - dbVerticalLineStartIn;
                            }
                        }
                        else
                        {
                            //単位高さの間の縦線
                            double dbVerticalLineStartIn = dbStartXOut + dbV0Width;
                            // Value-column edges start one pitch down, so they cut through the
                            // first table row as well but not the header strip.
                            double dbVerticalLineStartOut = dbY - (dbTextYFactor + 1.6872);
                            double dbVerticalLineEndOut = dbY - (dbTextYFactor + (stBSData.iclTableData.Count + 1) * 1.6872);
                            DxfLine lineV1;
                            lineV1 = new DxfLine();
                            lineV1.Start = new Point3D(dbVerticalLineStartIn, dbVerticalLineStartOut, 0);
                            lineV1.End = new Point3D(dbVerticalLineStartIn, dbVerticalLineEndOut, 0);
                            lineV1.Layer = new DxfLayer("1");

                            model.Entities.Add(lineV1);

                            if (dbLongLineEnd == 0)
                            {
                                //単位高さの列幅
                                dbLongLineEnd = dbStartXOut + dbV0Width + dbV1Width - dbVerticalLineStartIn;
                            }
                            // Moves to the next value-column edge. Example with width 60: the
                            // edges lie at 18, 23.25, 28.5 and so on up to 54.75.
                            dbV0Width += dbV1Width;
                        }
                    }

                    // Cell cursor: dbMaxXSpace is the x offset from the left edge for the next
                    // cell in the row, and dbMaxYSpace is the depth of the current row's top below
                    // the header line.
                    double dbTextXIn = 0;
                    double dbTextYIn = 0;
                    double dbMaxXSpace = 0;
                    // Starts one pitch down, the top of the first table row, just under the first
                    // separator.
                    double dbMaxYSpace = 1.6872;
                    // iLastPlacement records which placement kind the last named row was. A following row
                    // with an empty name then draws its sub-name in the same cell column. Case 0
                    // (器具高さ) has no sub-name, so only the x position is reset.
                    int iLastPlacement = 0;
                    //器具形状
                    for (int i = 0; i < stBSData.iclTableData.Count; i++)
                    {
                        // One table row per step; its name picks the layout below.
                        JALRALOR.StaticClass.BrightScopeCSV.stTableData stTableData = stBSData.iclTableData[i];
                        //器具形状
                        switch (stTableData.strName)
                        {
                            case "器具高さ(m)":
                                {
                                    // Records that no sub-name column is in use, so a following
                                    // unnamed row draws only its values.
                                    iLastPlacement = 0;
                                    //器具形状
                                    dbTextXIn = dbStartXOut + (dbMaxXSpace + 0.264);
                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                    DxfText textName;
                                    // Cell text y is the row top minus the last header's height
                                    // minus 0.25, and the same offset is used for all cell texts.
                                    textName = new DxfText(stTableData.strName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                    textName.Style = model.DefaultTextStyle;
                                    textName.WidthFactor = textName.WidthFactor * dbRatio;
                                    textName.Layer = new DxfLayer("2");

                                    model.Entities.Add(textName);
                                    // The values of this row start after the full name column, at
                                    // 30% of the frame width.
                                    dbMaxXSpace = dbFrameX * 0.3;
                                    break;
                                }
                            case "単体配置":
                                {
                                    // Remembered so that later unnamed rows draw their sub-names
                                    // in the sub-name cell under this one.
                                    iLastPlacement = 1;

                                    //配置
                                    dbTextXIn = dbStartXOut + (dbMaxXSpace + 0.264);
                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                    DxfText textName;
                                    textName = new DxfText(stTableData.strName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                    textName.Style = model.DefaultTextStyle;
                                    textName.WidthFactor = textName.WidthFactor * dbRatio;
                                    textName.Layer = new DxfLayer("2");

                                    model.Entities.Add(textName);

                                    // The sub-name cell starts at the name-column divider, 18% of
                                    // the frame width.
                                    dbMaxXSpace = dbFrameX * 0.3 * 0.6;

                                    dbTextXIn = dbStartXOut + dbMaxXSpace; 
                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                    DxfText text1;
                                    text1 = new DxfText(stTableData.strSubName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                    text1.Style = model.DefaultTextStyle;


                                    // Fit rule, repeated for every sub-name and value. Text wider
                                    // than 95% of the cell is squeezed by (limit / width - 0.1)
                                    // and placed 5% in from the left; otherwise it is centred.
                                    // Example: cell 7.2 gives a limit of 6.84, so a width of 9
                                    // gives 0.76 - 0.1, and the WidthFactor is multiplied by 0.66.
                                    if (text1.BoxWidth > dbLongLineStart - dbLongLineStart * 0.05)
                                    {
                                        double dbFitRatio = (dbLongLineStart - dbLongLineStart * 0.05) / text1.BoxWidth;
                                        //横位置、縦位置
                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineStart * 0.05, dbTextYIn - text.Height - 0.25, 0);

                                        //幅を調整
                                        text1.WidthFactor = text1.WidthFactor * (dbFitRatio - 0.1);
                                    }
                                    else
                                    {
                                        //横位置、縦位置
                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + (dbLongLineStart - text1.BoxWidth) / 2, dbTextYIn - text.Height - 0.25, 0);
                                    }
                                    text1.Layer = new DxfLayer("2");
                                    model.Entities.Add(text1);
                                    // Values follow after the full name column, as for the other
                                    // named rows.
                                    dbMaxXSpace = dbFrameX * 0.3;
                                    break;
                                }
                            case "直線配置":
                                {
                                    // Same layout as 単体配置; only the placement code stored for
                                    // continuation rows differs.
                                    iLastPlacement = 2;
                                    //配置
                                    dbTextXIn = dbStartXOut + (dbMaxXSpace + 0.264);
                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                    DxfText textName;
                                    textName = new DxfText(stTableData.strName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                    textName.Style = model.DefaultTextStyle;
                                    textName.WidthFactor = textName.WidthFactor * dbRatio;
                                    textName.Layer = new DxfLayer("2");

                                    model.Entities.Add(textName);

                                    dbMaxXSpace = dbFrameX * 0.3 * 0.6;

                                    dbTextXIn = dbStartXOut + dbMaxXSpace;
                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                    DxfText text1;
                                    text1 = new DxfText(stTableData.strSubName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                    text1.Style = model.DefaultTextStyle;
                                    if (text1.BoxWidth > dbLongLineStart - dbLongLineStart * 0.05)
                                    {
                                        double dbFitRatio = (dbLongLineStart - dbLongLineStart * 0.05) / text1.BoxWidth;
                                        //横位置、縦位置
                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineStart * 0.05, dbTextYIn - text.Height - 0.25, 0);
                                        //幅を調整
                                        text1.WidthFactor = text1.WidthFactor * (dbFitRatio - 0.1);
                                    }
                                    else
                                    {
                                        //横位置、縦位置
                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + (dbLongLineStart - text1.BoxWidth) / 2, dbTextYIn - text.Height - 0.25, 0);
                                    }

                                    text1.Layer = new DxfLayer("2");
                                    model.Entities.Add(text1);
                                    dbMaxXSpace = dbFrameX * 0.3;
                                    break;
                                }
                            case "四角配置":
                                {
                                    // Same layout again, with placement code 3 for later unnamed
                                    // rows.
                                    iLastPlacement = 3;
                                    //配置
                                    dbTextXIn = dbStartXOut + (dbMaxXSpace + 0.264);
                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                    DxfText textName;
                                    textName = new DxfText(stTableData.strName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                    textName.Style = model.DefaultTextStyle;
                                    textName.WidthFactor = textName.WidthFactor * dbRatio;
                                    textName.Layer = new DxfLayer("2");

                                    model.Entities.Add(textName);

                                    dbMaxXSpace = dbFrameX * 0.3 * 0.6;

                                    dbTextXIn = dbStartXOut + dbMaxXSpace;
                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                    DxfText text1;
                                    text1 = new DxfText(stTableData.strSubName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                    text1.Style = model.DefaultTextStyle;

                                    if (text1.BoxWidth > dbLongLineStart - dbLongLineStart * 0.05)
                                    {
                                        double dbFitRatio = (dbLongLineStart - dbLongLineStart * 0.05) / text1.BoxWidth;
                                        //横位置、縦位置
                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineStart * 0.05, dbTextYIn - text.Height - 0.25, 0);

                                        //幅を調整
                                        text1.WidthFactor = text1.WidthFactor * (dbFitRatio - 0.1);
                                    }
                                    else
                                    {
                                        //横位置、縦位置
                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + (dbLongLineStart - text1.BoxWidth) / 2, dbTextYIn - text.Height - 0.25, 0);
                                    }

                                    text1.Layer = new DxfLayer("2");
                                    model.Entities.Add(text1);
                                    dbMaxXSpace = dbFrameX * 0.3;
                                    break;
                                }
                            default:
                                {
                                    // Only an empty name counts as a continuation row and goes on
                                    // to draw a sub-name under the last placement kind.
                                    if (stTableData.strName == "")
                                    {
                                        // An unnamed row that appears before any placement row
                                        // keeps iLastPlacement at 0 and draws no sub-name. A non-empty name
                                        // that matches no case draws no label either, but its
                                        // values are still drawn.
                                        switch (iLastPlacement)
                                        {
                                            case 0:
                                                {
                                                    // A continuation of 器具高さ, or an unnamed row before
                                                    // any placement row, draws no sub-name; its values
                                                    // still start at 30%.
                                                    dbMaxXSpace = dbFrameX * 0.3;
                                                    break;
                                                }
                                            case 1:
                                                {
                                                    // Continuation of 単体配置: same sub-name cell position
                                                    // and fit rule as the named row.
                                                    dbMaxXSpace = dbFrameX * 0.3 * 0.6;

                                                    dbTextXIn = dbStartXOut + dbMaxXSpace;
                                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                                    DxfText text1;
                                                    text1 = new DxfText(stTableData.strSubName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                                    text1.Style = model.DefaultTextStyle;
                                                    if (text1.BoxWidth > dbLongLineStart - dbLongLineStart * 0.05)
                                                    {
                                                        double dbFitRatio = (dbLongLineStart - dbLongLineStart * 0.05) / text1.BoxWidth;
                                                        //横位置、縦位置
                                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineStart * 0.05, dbTextYIn - text.Height - 0.25, 0);
                                                        //幅を調整
                                                        text1.WidthFactor = text1.WidthFactor * (dbFitRatio - 0.1);
                                                    }
                                                    else
                                                    {
                                                        //横位置、縦位置
                                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + (dbLongLineStart - text1.BoxWidth) / 2, dbTextYIn - text.Height - 0.25, 0);
                                                    }

                                                    text1.Layer = new DxfLayer("2");
                                                    model.Entities.Add(text1);
                                                    dbMaxXSpace = dbFrameX * 0.3;
                                                    break;
                                                }
                                            case 2:
                                                {
                                                    // Continuation of 直線配置, drawn the same way.
                                                    dbMaxXSpace = dbFrameX * 0.3 * 0.6;

                                                    dbTextXIn = dbStartXOut + dbMaxXSpace;
                                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                                    DxfText text1;
                                                    text1 = new DxfText(stTableData.strSubName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                                    text1.Style = model.DefaultTextStyle;
                                                    if (text1.BoxWidth > dbLongLineStart - dbLongLineStart * 0.05)
                                                    {
                                                        double dbFitRatio = (dbLongLineStart - dbLongLineStart * 0.05) / text1.BoxWidth;
                                                        //横位置、縦位置
                                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineStart * 0.05, dbTextYIn - text.Height - 0.25, 0);
                                                        //幅を調整
                                                        text1.WidthFactor = text1.WidthFactor * (dbFitRatio - 0.1);
                                                    }
                                                    else
                                                    {
                                                        //横位置、縦位置
                                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + (dbLongLineStart - text1.BoxWidth) / 2, dbTextYIn - text.Height - 0.25, 0);
                                                    }

                                                    text1.Layer = new DxfLayer("2");
                                                    model.Entities.Add(text1);
                                                    dbMaxXSpace = dbFrameX * 0.3;
                                                    break;
                                                }
                                            case 3:
                                                {
                                                    // Continuation of 四角配置, drawn the same way.
                                                    dbMaxXSpace = dbFrameX * 0.3 * 0.6;

                                                    dbTextXIn = dbStartXOut + dbMaxXSpace;
                                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                                    DxfText text1;
                                                    text1 = new DxfText(stTableData.strSubName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                                    text1.Style = model.DefaultTextStyle;
                                                    if (text1.BoxWidth > dbLongLineStart - dbLongLineStart * 0.05)
                                                    {
                                                        double dbFitRatio = (dbLongLineStart - dbLongLineStart * 0.05) / text1.BoxWidth;
                                                        //横位置、縦位置
                                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineStart * 0.05, dbTextYIn - text.Height - 0.25, 0);
                                                        //幅を調整
                                                        text1.WidthFactor = text1.WidthFactor * (dbFitRatio - 0.1);
                                                    }
                                                    else
                                                    {
                                                        //横位置、縦位置
                                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + (dbLongLineStart - text1.BoxWidth) / 2, dbTextYIn - text.Height - 0.25, 0);
                                                    }

                                                    text1.Layer = new DxfLayer("2");
                                                    model.Entities.Add(text1);
                                                    dbMaxXSpace = dbFrameX * 0.3;
                                                    break;
                                                }
                                        }
                                    }
                                    // Leaves the outer switch; the value loop below runs for every
                                    // row, named or not.
                                    break;
                                }
                        }

                        //値
                        for (int j = 0; j < 8; j++)
                        {
                            //ユニットの高さ
                            dbTextXIn = dbStartXOut + (dbMaxXSpace);
                            dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                            string strValue = "";
                            //ユニットによって小数点の点を左に一つ移動させて見えるので、移動しないように「.」を入れる
                            if (stTableData.strUnitHeight[j].Length == 1)
                            {
                                // Example: a value of "3" is drawn as "3.0", while "12" or "2.5"
                                // is drawn as it is.
                                strValue = stTableData.strUnitHeight[j] + ".0";
                            }
                            else
                            {
                                strValue = stTableData.strUnitHeight[j];
                            }

                            DxfText textValue;
                            textValue = new DxfText(strValue, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                            textValue.Style = model.DefaultTextStyle;
                            // Same fit rule as the sub-names, but against the value-column width
                            // dbLongLineEnd.
                            if (textValue.BoxWidth > dbLongLineEnd - dbLongLineEnd * 0.05)
                            {
                                double dbFitRatio = (dbLongLineEnd - dbLongLineEnd * 0.05) / textValue.BoxWidth;
                                //横位置、縦位置
                                textValue.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineEnd * 0.05, dbTextYIn - text.Height - 0.25, 0);
                                textValue.WidthFactor = textValue.WidthFactor * (dbFitRatio - 0.1);
                            }
                            else
                            {
                                textValue.AlignmentPoint1 = new Point3D(dbTextXIn + (dbLongLineEnd - textValue.BoxWidth) / 2, dbTextYIn - text.Height - 0.25, 0);
                            }


                            textValue.Layer = new DxfLayer("2");
                            model.Entities.Add(textValue);
                            // Moves the cursor to the next value column.
                            dbMaxXSpace += dbV1Width;

                        }
                        // Resets to the left edge and moves down one pitch for the next table row.
                        dbMaxXSpace = 0;
                        dbMaxYSpace += 1.6872;
                    }

                    //ブライトスコープの情報を図面枠毎にブロック作図し、ブロックの深さ参照位置を返却する
                    y = (stBSData.iclTableData.Count + 1) * 1.69;
                }

            }

            // Returns 0 on every early exit and the table height after a successful draw.
            return y;
        }

        #endregion //ブライトスコープ情報ブロック作図

        #region "タイトル・文字・姿図・仕様ブロック作図"
        //---------------------------------------------------------------
        // タイトル欄ブロック作図（DrawTitle の DXF 版）
        // 引数　　：[R] model – モデル
        //         ：[R] dbSheetWidth / dbSheetHeight – 図面の幅・高さ
        //         ：[R] iFrameCountX / iFrameCountY – 枠の列数・行数
        //         ：[R] dbFrameSizeX / dbFrameSizeY – 枠の幅・高さ
        //         ：[R] dbStartPosX / dbStartPosY – 開始位置（左下）
        //         ：[R] dbTitleY – タイトル欄の高さ
        //---------------------------------------------------------------
        private void CreateBlock_Title(ref DxfModel model, double dbSheetWidth, double dbSheetHeight,
                                int iFrameCountX, int iFrameCountY, double dbFrameSizeX, double dbFrameSizeY,
                                double dbStartPosX, double dbStartPosY, double dbTitleY)
        {
            // Only the frame-display flag is read from the drawing settings.
            SettingsManager.stDrawingSettings stDrawSettingsData = mSettingsMgr.GetDrawSettingsData();

            // タイトル欄は枠の下（開始位置から枠の列数分の幅）
            double dbX = dbStartPosX;
            // The title block starts at the drawing start point, is as wide as all frame columns
            // together and is dbTitleY high; the sheet size arguments are not used.
            double dbY = dbStartPosY;
            double dbW = iFrameCountX * dbFrameSizeX;
            double dbH = dbTitleY;

            //枠線（外枠、右側の縦線、右側の中線）
            if (stDrawSettingsData.bIsDispalyFrame)
            {
                // Four outer edges, a divider at 80% of the width, and a horizontal midline only
                // across the right 20%, which splits the date and company cells.
                AddDxfLine(ref model, dbX, dbY, dbX + dbW, dbY);
                AddDxfLine(ref model, dbX, dbY + dbH, dbX + dbW, dbY + dbH);
                AddDxfLine(ref model, dbX, dbY, dbX, dbY + dbH);
                AddDxfLine(ref model, dbX + dbW, dbY, dbX + dbW, dbY + dbH);
                AddDxfLine(ref model, dbX + dbW * 0.8, dbY, dbX + dbW * 0.8, dbY + dbH);
                AddDxfLine(ref model, dbX + dbW * 0.8, dbY + dbH / 2, dbX + dbW, dbY + dbH / 2);
            }

            //タイトル（左寄せ、5%～80%の間に収める）
            DxfText text = CreateDxfText(ref model, mTitleMgr.Title, System.Math.Min(PreviewFontToMili(24), dbH), dbW * 0.75);
            // Vertically centred: the bottom sits half the spare height above the block's lower
            // edge.
            text.Position = new Point3D(dbX + dbW * 0.05, dbY + (dbH - text.Height) / 2, 0);

            //作成日（右上、中央揃え）
            text = CreateDxfText(ref model, mTitleMgr.Date.ToString("yyyy/MM/dd"), System.Math.Min(PreviewFontToMili(18), dbH / 2), dbW * 0.2);
            // Centred horizontally in the right cell and vertically in its upper half.
            text.Position = new Point3D(dbX + dbW * 0.8 + (dbW * 0.2 - text.BoxWidth) / 2, dbY + dbH / 2 + (dbH / 2 - text.Height) / 2, 0);

            //作成会社（右下、中央揃え）
            if (mTitleMgr.IsDisplayCampany)
            {
                text = CreateDxfText(ref model, mTitleMgr.Company, System.Math.Min(PreviewFontToMili(18), dbH / 2), dbW * 0.2);
                // Centred in the lower half of the right cell.
                text.Position = new Point3D(dbX + dbW * 0.8 + (dbW * 0.2 - text.BoxWidth) / 2, dbY + (dbH / 2 - text.Height) / 2, 0);
            }
        }

        //---------------------------------------------------------------
        // 文字ブロック作図（DrawText の DXF 版：上段・下段の記号と品名、大記号、形名の行）
        // 引数　　：[R] model – モデル
        //         ：[R] lstPlotListData – プロットリストデータ
        //         ：[R] lstPlotListFrameRowData – 図面枠ごとの行数
        //         ：[R] iRow / iCol – 図面枠の行・列（１始まり）
        //         ：[R] dbFrameX / dbFrameY – 枠の幅・高さ
        //         ：[R] dbBSGridHeight – 照度分布グリッドの高さ
        //         ：[R] p2DFramePos – 枠の左端、上段の表の下端
        //---------------------------------------------------------------
        private void CreateBlock_Text(ref DxfModel model
                                , List<PlotListManager.stRowData> lstPlotListData
                                , List<PlotListManager.stPlotListRowData> lstPlotListFrameRowData
                                , int iRow
                                , int iCol
                                , double dbFrameX
                                , double dbFrameY
                                , double dbBSGridHeight
                                , Point2D p2DFramePos)
        {
            // Frame settings give every row height, column width and string height used below.
            SettingsManager.stFrameSettings stFrame = mSettingsMgr.GetFrameSettingsData();

            // Same selection as in CreateBlock_BSGrid: this frame's rows, split by iLinePos into
            // upper (1 to 99) and lower (above 100).
            List<PlotListManager.stRowData> lstfindData = lstPlotListData.FindAll(x => x.iFrameRow == iRow && x.iFrameCol == iCol);
            List<PlotListManager.stRowData> lstUpper = lstfindData.FindAll(x => x.iLinePos > 0 && x.iLinePos < 100);
            List<PlotListManager.stRowData> lstLower = lstfindData.FindAll(x => x.iLinePos > 100);

            // p2DFramePos.Y is the lower edge of the upper table. GetFrameTopForDXF adds the upper
            // rows' height from the per-frame row list, or from the settings for frames not in it.
            double dbLeft = p2DFramePos.X;
            double dbTop = GetFrameTopForDXF(lstPlotListFrameRowData, iRow, iCol, p2DFramePos);
            // Frame bottom, the base from which the lower rows, the grid and the unit lines are
            // stacked upward.
            double dbBottom = dbTop - dbFrameY;

            //上段（枠の上端から下へ）
            if (lstUpper.Count > 0)
            {
                // The symbol and product columns shift right by the large-symbol column's width
                // only when that column is enabled.
                double dbSymbolX = stFrame.bIsAvailableUpperLargeSymbolColumn ? stFrame.dblUpperLargeSymbolColWidth : 0;
                // The large symbol is the first character of the first upper row's symbol, centred
                // across the height of all upper rows. Example: 3 rows of 5 put its centre 7.5
                // below the top.
                if (stFrame.bIsAvailableUpperLargeSymbolColumn && lstUpper[0].strSymbol != "")
                {
                    //大記号（先頭１文字、上段の全行の中央）
                    AddCellText(ref model, lstUpper[0].strSymbol.Substring(0, 1), stFrame.dblUpperLargeSymbolStringHeight,
                        dbLeft, stFrame.dblUpperLargeSymbolColWidth, dbTop - stFrame.dblUpperRowHeight * lstUpper.Count / 2, true);
                }
                for (int i = 0; i < lstUpper.Count; i++)
                {
                    // Row centre, counted down from the top. Example: a row height of 5 puts row 0
                    // at 2.5 and row 1 at 7.5 below the top.
                    double dbRowCenter = dbTop - stFrame.dblUpperRowHeight * (i + 0.5);
                    // Symbols are centred in their column, and product names are left-aligned with
                    // a 0.53 inset.
                    AddCellText(ref model, lstUpper[i].strSymbol, stFrame.dblUpperRowSymbolStringHeight,
                        dbLeft + dbSymbolX, stFrame.dblUpperRowSymbolColWidth, dbRowCenter, true);
                    AddCellText(ref model, lstUpper[i].strProductName, stFrame.dblUpperRowProductStringHeight,
                        dbLeft + dbSymbolX + stFrame.dblUpperRowSymbolColWidth, stFrame.dblUpperRowProductColWidth, dbRowCenter, false);
                }
            }

            //下段（下段の表の上端から下へ）
            if (lstLower.Count > 0)
            {
                // The lower table sits on the frame bottom, so its top is the bottom raised by all
                // lower rows.
                double dbLowerTop = dbBottom + stFrame.dblLowerRowHeight * lstLower.Count;
                double dbSymbolX = stFrame.bIsAvailableLowerLargeSymbolColumn ? stFrame.dblLowerLargeSymbolColWidth : 0;
                // Same large-symbol rule as the upper table, using the lower-table settings.
                if (stFrame.bIsAvailableLowerLargeSymbolColumn && lstLower[0].strSymbol != "")
                {
                    AddCellText(ref model, lstLower[0].strSymbol.Substring(0, 1), stFrame.dblLowerLargeSymbolStringHeight,
                        dbLeft, stFrame.dblLowerLargeSymbolColWidth, dbLowerTop - stFrame.dblLowerRowHeight * lstLower.Count / 2, true);
                }
                for (int i = 0; i < lstLower.Count; i++)
                {
                    // Lower row centres are counted down from the lower table's top, just as for
                    // the upper rows.
                    double dbRowCenter = dbLowerTop - stFrame.dblLowerRowHeight * (i + 0.5);
                    AddCellText(ref model, lstLower[i].strSymbol, stFrame.dblLowerRowSymbolStringHeight,
                        dbLeft + dbSymbolX, stFrame.dblLowerRowSymbolColWidth, dbRowCenter, true);
                    AddCellText(ref model, lstLower[i].strProductName, stFrame.dblLowerRowProductStringHeight,
                        dbLeft + dbSymbolX + stFrame.dblLowerRowSymbolColWidth, stFrame.dblLowerRowProductColWidth, dbRowCenter, false);
                }
            }

            //形名の行（右寄せ、下段と照度分布グリッドの上に積む）
            List<PlotListManager.stRowData> lstUnit = lstfindData.FindAll(x => x.strUnitName != "");
            // Top of the first unit line: the frame bottom plus the lower rows, the grid height
            // and one line per unit row, so the lines stack just above the grid.
            double dbUnitTop = dbBottom + stFrame.dblLowerRowHeight * lstLower.Count + dbBSGridHeight + stFrame.dblUnitStringHight * lstUnit.Count;
            foreach (PlotListManager.stRowData row in lstUnit)
            {
                // Fixed maker prefix, then the unit name, then a marker when the equivalent flag
                // is set.
                string strUnit = "三菱 " + row.strUnitName + (row.bIsDisplayEquivalent ? "相当品 " : " ");
                // With more than one unit line, each line starts with its row's symbol so the
                // lines can be told apart.
                if (lstUnit.Count > 1)
                {
                    strUnit = row.strSymbol + " " + strUnit;
                }
                // The setting in mm is turned into points and then read as preview units, which
                // gives 0.75 of the setting. Example: 4 mm becomes 11.34 and then 3.0 mm. A
                // maximum width of 0 means no squeezing.
                DxfText text = CreateDxfText(ref model, strUnit, PreviewFontToMili(72.0 * stFrame.dblUnitStringHight / 25.4), 0);
                // Right-aligned to the frame's right edge. If the text plus the 0.53 inset would
                // fill the whole width, it is left-aligned at 0.53 instead.
                double dbX = dbLeft + dbFrameX - text.BoxWidth;
                if (text.BoxWidth + 0.53 >= dbFrameX)
                {
                    dbX = dbLeft + 0.53;
                }
                // The baseline sits half the difference of line height and text height below the
                // line top, which centres the text in the line.
                text.Position = new Point3D(dbX, dbUnitTop - (stFrame.dblUnitStringHight + text.Height) / 2, 0);
                // Moves down one line for the next unit row.
                dbUnitTop -= stFrame.dblUnitStringHight;
            }
        }

        //---------------------------------------------------------------
        // 姿図ブロック作図（DrawPlotAndSpec の姿図の DXF 版）
        // 姿図の DXF を読み、ブロックにして姿図表示エリア内のプレビューと同じ位置・大きさで挿入する
        // 引数　　：CreateBlock_Text と同じ
        //---------------------------------------------------------------
        private void CreateBlock_Plot(ref DxfModel model
                                , List<PlotListManager.stRowData> lstPlotListData
                                , List<PlotListManager.stPlotListRowData> lstPlotListFrameRowData
                                , int iRow
                                , int iCol
                                , double dbFrameX
                                , double dbFrameY
                                , double dbBSGridHeight
                                , Point2D p2DFramePos)
        {
            // Gives the first and second folders searched for the outline DXF.
            SettingsManager.stPathSettings stPath = mSettingsMgr.GetPathSettingsData();

            // Only the first row of this frame with its display flag set is used; its file name
            // and scale drive everything below.
            PlotListManager.stRowData stData = lstPlotListData.Find(x => x.iFrameRow == iRow && x.iFrameCol == iCol && x.bIsDisplayPlot);
            // No displayed row or no file name means no outline is drawn for this frame.
            if (!stData.bIsDisplayPlot || stData.strDXFFile == null || stData.strDXFFile == "")
            {
                return;
            }

            //姿図ファイル（第１パス、無ければ第２パス）
            string strFile = stPath.str1stPath + "\\" + stData.strDXFFile + ".dxf";
            if (!DXFFileIO.DXFFileExist(strFile))
            {
                strFile = stPath.str2ndPath + "\\" + stData.strDXFFile + ".dxf";
            }
            DxfModel plotModel = DXFFileIO.DXFFileRead(strFile);
            if (plotModel == null)
            {
                return;
            }
            //PlotControl と同じく文字を除き、色を画層の色にする
            DXFFileIO.RemoveTextData(ref plotModel);
            DXFFileIO.ChangeEntityColor(ref plotModel);

            // Bounds of the whole outline after the text has been removed; its centre becomes the
            // block base point and its size sets the scale.
            BoundsCalculator calc = new BoundsCalculator();
            calc.GetBounds(plotModel);
            Bounds3D bounds = calc.Bounds;
            // Only when both sizes are zero or less is nothing drawn; a drawing that is flat in
            // one direction still goes on.
            if (bounds.Delta.X <= 0 && bounds.Delta.Y <= 0)
            {
                return;
            }

            //姿図表示エリア（上段の表の下から、下段・照度分布グリッドの上まで）
            double dbAreaW, dbAreaH;
            // Area width is the frame width; the height is the frame minus the upper rows, lower
            // rows and grid.
            GetPlotAreaForDXF(lstPlotListFrameRowData, iRow, iCol, dbFrameX, dbFrameY, dbBSGridHeight, out dbAreaW, out dbAreaH);

            //姿図の枠（エリアの半分×倍率）と左上（保存位置、未配置なら既定の位置）
            double dbPlotW = dbAreaW * 0.5 * stData.dblScale / 100;
            double dbPlotH = dbAreaH * 0.5 * stData.dblScale / 100;
            int iFrameNo = GetFrameIndexForDXF(iRow, iCol);
            // Default top-left of the box: centred horizontally, and 20% of the spare height down
            // from the area top. Example: an area height of 40 with a box height of 20 puts it 4
            // down.
            double dbPlotX = (dbAreaW - dbPlotW) / 2;
            double dbPlotY = (dbAreaH - dbPlotH) * 0.2;
            // A stored position counts only if the index is within the list and the position is
            // not (0, 0). It is kept in pixels, so it is divided by the pixels per mm.
            if (iFrameNo < lstPlotCD.Count && (lstPlotCD[iFrameNo].X != 0 || lstPlotCD[iFrameNo].Y != 0))
            {
                dbPlotX = lstPlotCD[iFrameNo].X / Utility.ConvMiliToPix(1.0);
                dbPlotY = lstPlotCD[iFrameNo].Y / Utility.ConvMiliToPix(1.0);
            }

            //枠に収まる縮尺で、姿図の中心を枠の中心へ（幅か高さが０の図は他方で決まる）
            double dbScale = System.Math.Min(dbPlotW / bounds.Delta.X, dbPlotH / bounds.Delta.Y);

            // Block name from the 1-based frame number, e.g. PLOT_1 for the first frame.
            DxfBlock block = new DxfBlock("PLOT_" + (iFrameNo + 1));
            // With the base point at the bounds centre, the insertion point below is where the
            // outline's centre lands.
            block.BasePoint = bounds.Center;
            // The read outline's entities are added straight into the block after being moved to
            // layer "0".
            foreach (DxfEntity entity in plotModel.Entities)
            {
                //ブロック内は画層 "0"（挿入した画層で表示）
                entity.Layer = new DxfLayer("0");
                block.Entities.Add(entity);
            }
            model.Blocks.Add(block);

            // Insertion at the box centre: x runs right from the frame's left edge, y runs down
            // from p2DFramePos.Y, the upper table's lower edge and the area's top.
            DxfInsert insert = new DxfInsert(block, new Point3D(p2DFramePos.X + dbPlotX + dbPlotW / 2, p2DFramePos.Y - dbPlotY - dbPlotH / 2, 0));
            // Same factor on x and y keeps the outline's proportions; z stays 1.
            insert.ScaleFactor = new Vector3D(dbScale, dbScale, 1);
            insert.Layer = new DxfLayer("1");
            model.Entities.Add(insert);
        }

        //---------------------------------------------------------------
        // 仕様ブロック作図（DrawPlotAndSpec の仕様の DXF 版：5pt、１行ずつ）
        // 引数　　：CreateBlock_Text と同じ
        //---------------------------------------------------------------
        private void CreateBlock_Spec(ref DxfModel model
                                , List<PlotListManager.stRowData> lstPlotListData
                                , List<PlotListManager.stPlotListRowData> lstPlotListFrameRowData
                                , int iRow
                                , int iCol
                                , double dbFrameX
                                , double dbFrameY
                                , double dbBSGridHeight
                                , Point2D p2DFramePos)
        {
            // Uses the same row as CreateBlock_Plot: the first displayed row of this frame.
            PlotListManager.stRowData stData = lstPlotListData.Find(x => x.iFrameRow == iRow && x.iFrameCol == iCol && x.bIsDisplayPlot);
            if (!stData.bIsDisplayPlot || stData.strSpec == null)
            {
                return;
            }
            // Null and empty spec strings are dropped so they take no line; with none left,
            // nothing is drawn.
            List<string> lstSpec = new List<string>();
            foreach (string strSpec in stData.strSpec)
            {
                if (strSpec != null && strSpec != "")
                {
                    lstSpec.Add(strSpec);
                }
            }
            if (lstSpec.Count == 0)
            {
                return;
            }

            double dbAreaW, dbAreaH;
            GetPlotAreaForDXF(lstPlotListFrameRowData, iRow, iCol, dbFrameX, dbFrameY, dbBSGridHeight, out dbAreaW, out dbAreaH);

            //5pt の文字、行の間隔は文字の 1.5 倍（プレビューの行の高さ）
            double dbHeight = PreviewFontToMili(5.0 * 96 / 72);
            double dbPitch = dbHeight * 1.5;
            double dbTextW = 0;
            foreach (string strSpec in lstSpec)
            {
                // Measures the widest line, plus a trailing space, at the starting height; these
                // measuring texts are not added to the model.
                dbTextW = System.Math.Max(dbTextW, new DxfText(strSpec + " ", new Point3D(), dbHeight).BoxWidth);
            }
            //エリアより大きい場合は縮める（幅はエリアの95%）
            double dbWidthScale = 1;
            // Squeezes all lines by one factor so the widest fits 95% of the area width. Example:
            // an area width of 60 with a widest line of 70 gives 57 / 70 ≈ 0.81.
            if (dbTextW > dbAreaW * 0.95)
            {
                dbWidthScale = dbAreaW * 0.95 / dbTextW;
            }
            // If the lines do not fit the area height, the pitch becomes area height divided by
            // line count and the height a third smaller. Example: 20 lines in 40 give a pitch of
            // 2.0 and a height of about 1.33.
            if (dbPitch * lstSpec.Count > dbAreaH)
            {
                dbPitch = dbAreaH / lstSpec.Count;
                dbHeight = dbPitch / 1.5;
            }

            //左上（保存位置、未配置なら左寄せ・下寄せ）
            int iFrameNo = GetFrameIndexForDXF(iRow, iCol);
            // Default: 5% in from the left, with the top set so the last line ends one pitch above
            // the area bottom.
            double dbSpecX = dbAreaW * 0.05;
            double dbSpecY = dbAreaH - dbPitch * (lstSpec.Count + 1);
            // Same stored-position rule as the outline: used only when in range and not (0, 0),
            // and turned from pixels to mm.
            if (iFrameNo < lstSpecCD.Count && (lstSpecCD[iFrameNo].X != 0 || lstSpecCD[iFrameNo].Y != 0))
            {
                dbSpecX = lstSpecCD[iFrameNo].X / Utility.ConvMiliToPix(1.0);
                dbSpecY = lstSpecCD[iFrameNo].Y / Utility.ConvMiliToPix(1.0);
            }

            // Top of the first line, measured down from the area top at p2DFramePos.Y.
            double dbLineTop = p2DFramePos.Y - dbSpecY;
            foreach (string strSpec in lstSpec)
            {
                // Each baseline is half of (pitch minus height) above its band's lower edge, which
                // centres the text in its band.
                DxfText text = new DxfText(strSpec, new Point3D(p2DFramePos.X + dbSpecX, dbLineTop - (dbPitch + dbHeight) / 2, 0), dbHeight);
                text.Style = model.DefaultTextStyle;
                // The squeeze factor replaces the WidthFactor outright rather than multiplying it.
                text.WidthFactor = dbWidthScale;
                text.Layer = new DxfLayer("2");
                model.Entities.Add(text);
                dbLineTop -= dbPitch;
            }
        }

        // プレビューの文字サイズ（1/96 インチ単位）を mm にする
        private static double PreviewFontToMili(double dbFontSize)
        {
            // Preview units are 1/96 inch. Example: 24 gives 24 × 25.4 / 96 = 6.35 mm.
            return dbFontSize * 25.4 / 96;
        }

        // 線を画層 "1" に追加
        private static void AddDxfLine(ref DxfModel model, double dbX1, double dbY1, double dbX2, double dbY2)
        {
            DxfLine line = new DxfLine(new Point2D(dbX1, dbY1), new Point2D(dbX2, dbY2));
            line.Layer = new DxfLayer("1");
            model.Entities.Add(line);
        }

        // 文字を画層 "2" に追加（幅 dbMaxWidth を超える場合は横に縮める、０は縮めない）。位置は呼び出し側で決める
        private static DxfText CreateDxfText(ref DxfModel model, string strText, double dbHeight, double dbMaxWidth)
        {
            // Null text becomes an empty string. The entity is added at the origin, and the caller
            // positions the returned object.
            DxfText text = new DxfText(strText ?? "", new Point3D(), dbHeight);
            text.Style = model.DefaultTextStyle;
            // Squeezes only when a positive limit is exceeded. Example: a box width of 50 with a
            // limit of 40 multiplies the WidthFactor by 0.8.
            if (text.BoxWidth > dbMaxWidth && dbMaxWidth > 0)
            {
                text.WidthFactor = text.WidthFactor * dbMaxWidth / text.BoxWidth;
            }
            text.Layer = new DxfLayer("2");
            model.Entities.Add(text);
            return text;
        }

        // 欄の文字（欄の幅に収め、中央揃えまたは左寄せ、縦は dbCenterY を中心）。文字高さは設定の mm をプレビューと同じ大きさにする
        private static void AddCellText(ref DxfModel model, string strText, double dbStringHeight, double dbCellX, double dbCellW, double dbCenterY, bool bCenter)
        {
            // Null or empty cell text adds no entity at all.
            if (strText == null || strText == "")
            {
                return;
            }
            // mm to points to preview units gives 0.75 of the setting, the same conversion as the
            // unit lines. The cell width is the squeeze limit.
            DxfText text = CreateDxfText(ref model, strText, PreviewFontToMili(72.0 * dbStringHeight / 25.4), dbCellW);
            // Centred text is placed by its measured box width; left-aligned text gets a 0.53
            // inset from the cell edge.
            double dbX = bCenter ? dbCellX + (dbCellW - text.BoxWidth) / 2 : dbCellX + 0.53;
            text.Position = new Point3D(dbX, dbCenterY - text.Height / 2, 0);
        }

        // 図面枠の添字（０始まり、行順）
        private int GetFrameIndexForDXF(int iRow, int iCol)
        {
            // Row-major, 0-based index. Example: 3 frames per row with row 2, column 1 gives index
            // 3.
            return (iRow - 1) * mSettingsMgr.GetDrawSettingsData().iFrameCountX + (iCol - 1);
        }

        // 図面枠の上段・下段の行数（一覧に無い枠は設定の行数、DrawFrameToDXF と同じ）
        private void GetFrameRowCountForDXF(List<PlotListManager.stPlotListRowData> lstPlotListFrameRowData, int iRow, int iCol, out int iUpper, out int iLower)
        {
            SettingsManager.stFrameSettings stFrame = mSettingsMgr.GetFrameSettingsData();
            int iFrameNo = GetFrameIndexForDXF(iRow, iCol);
            // Defaults from the settings, used when the per-frame list is shorter than the frame
            // index.
            iUpper = stFrame.iUpperRowCount;
            iLower = stFrame.iLowerRowCount;
            if (iFrameNo < lstPlotListFrameRowData.Count)
            {
                iUpper = lstPlotListFrameRowData[iFrameNo].iUpperRowCount;
                iLower = lstPlotListFrameRowData[iFrameNo].iLowerRowCount;
            }
        }

        // 図面枠の上端（上段の表の下端＋上段の高さ）
        private double GetFrameTopForDXF(List<PlotListManager.stPlotListRowData> lstPlotListFrameRowData, int iRow, int iCol, Point2D p2DFramePos)
        {
            int iUpper, iLower;
            GetFrameRowCountForDXF(lstPlotListFrameRowData, iRow, iCol, out iUpper, out iLower);
            // Frame top is the upper table's lower edge plus the upper rows' height, with the row
            // count taken as above.
            return p2DFramePos.Y + mSettingsMgr.GetFrameSettingsData().dblUpperRowHeight * iUpper;
        }

        // 姿図表示エリアの大きさ（DrawPlotAndSpec と同じ：上段の下から、下段と照度分布グリッドの上まで）
        private void GetPlotAreaForDXF(List<PlotListManager.stPlotListRowData> lstPlotListFrameRowData, int iRow, int iCol,
                                double dbFrameX, double dbFrameY, double dbBSGridHeight, out double dbAreaW, out double dbAreaH)
        {
            SettingsManager.stFrameSettings stFrame = mSettingsMgr.GetFrameSettingsData();
            int iUpper, iLower;
            GetFrameRowCountForDXF(lstPlotListFrameRowData, iRow, iCol, out iUpper, out iLower);
            // Area height is the frame height minus the upper rows, lower rows and grid. Example:
            // 100 - 3 × 5 - 2 × 5 - 10.14 = 64.86.
            dbAreaW = dbFrameX;
            dbAreaH = dbFrameY - stFrame.dblUpperRowHeight * iUpper - stFrame.dblLowerRowHeight * iLower - dbBSGridHeight;
        }
        #endregion
    }
}
