using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WW.Cad.IO;
using WW.Cad.Model;
using Microsoft.Win32;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Cad.Model.Objects;
using WW.Math;
using WW.Text;
using WW.Drawing;
using WW.Drawing.Printing;
using WW.Cad.Drawing;
using WW.Cad.Drawing.GDI;
using JALRALOR.PlotViewers;
using System.Windows;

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
            double y = 0.0;
            //プロットリストデータ数が０の場合は処理を行わない
            if (lstPlotListData.Count == 0) return y;
            SettingsManager.stDrawingSettings stDrawSettingsData = mSettingsMgr.GetDrawSettingsData();
            SettingsManager.stFrameSettings stFrameSettingsData = mSettingsMgr.GetFrameSettingsData();
            SettingsManager.stPathSettings stPathSettingsData = mSettingsMgr.GetPathSettingsData();

            // Rows are grouped by iLinePos. Values from 1 to 99 count as upper rows and values
            // above 100 as lower rows. Exactly 100, zero and negative values fall into neither
            // group, so they do not shift the table.
            List<PlotListManager.stRowData> lstfindData = lstPlotListData.FindAll(x => x.iFrameRow == iRow && x.iFrameCol == iCol);
            List<PlotListManager.stRowData> lstSortData1 = lstfindData.FindAll(x => x.iLinePos > 0 && x.iLinePos < 100); //※上辺トランクダクト
            List<PlotListManager.stRowData> lstSortData3 = lstfindData.FindAll(x => x.iLinePos > 100); //※下向きﾜｲﾔ下辺
            if (lstfindData.Count == 0) return y;

            int _iRow = iRow;
            int _iCol = iCol;

            //図面枠毎に配光番号をリストから取得
            string strBrightScopeNo = "";
            foreach (PlotListManager.stRowData itm in lstfindData)
            {
                // The last matching row in the frame wins. Rows without a DXF file, hidden rows,
                // or rows with the scope display off never supply the number.
                if (itm.strDXFFile != null && itm.strDXFFile != "" && itm.bIsDisplayPlot && itm.strBrightScope != null && itm.strBrightScope != "" && itm.bIsBrightScopeDisplay)
                {
                    strBrightScopeNo = itm.strBrightScope;
                }
            }

            //図面枠毎の配光番号に対するブライトスコープ情報を読込む
            if (strBrightScopeNo != "")
            {
                bool blnReadFinish;
                string strFileName;
                //ファイルパスを設定
                strFileName = stPathSettingsData.str1stPath + "\\BRIGHTSCOPE\\" + strBrightScopeNo + ".csv";

                JALRALOR.StaticClass.BrightScopeCSV.stBrightScopeData stBSData;
                stBSData = JALRALOR.StaticClass.BrightScopeCSV.GetFileInfo(strFileName, out blnReadFinish);

                // When the CSV cannot be read, nothing is drawn and 0 is returned.
                if (blnReadFinish)
                {
                    DxfText text;
                    double dbX, dbY, dbRatio, dbTextX, dbTextY;

                    //ブライトスコープ格子の外枠テキスト座標(3列目)
                    dbX = p2DFramePos.X;
                    //ブライトスコープ格子の外枠テキスト座標(4列目)
                    dbY = p2DFramePos.Y + lstSortData1.Count * stFrameSettingsData.dblUpperRowHeight;

                    //ブライトスコープ格子のテキストサイズ比率
                    dbRatio = 1;
                    // Text width scale is the frame's width-to-height ratio truncated to one
                    // decimal. For example, 420 / 297 = 1.414, which becomes 14.14, then 14, then
                    // 1.4. A zero dbFrameY yields infinity or NaN here.
                    dbRatio = dbFrameX / dbFrameY;
                    dbRatio *= 10;
                    dbRatio = Math.Floor(dbRatio);
                    dbRatio = dbRatio / 10;

                    //ブライトスコープ格子の外枠テキストY座標（配光番号の線を出さない部品だった場合は線引分のスペースをなくす）
                    //ブライトスコープ格子の外枠テキスト高さ
                    double dbTextHeight = 1.6872;
                    double dbTextYFactor = 0;
                    if (lstSortData3.Count > 0)
                    {
                        //ブライトスコープ格子の外枠テキストY座標（配光番号の線を出す部品だった場合）
                        dbTextYFactor = dbFrameY - (lstSortData3.Count * stFrameSettingsData.dblLowerRowHeight + dbTextHeight * (stBSData.iclTableData.Count + 1));
                    }
                    else
                    {
                        //ブライトスコープ格子の外枠テキストY座標（配光番号の線を出さない部品だった場合）
                        dbTextYFactor = dbFrameY - dbTextHeight * (stBSData.iclTableData.Count + 1);
                    }

                    dbTextX = dbX + 1.0583333333333336;
                    dbTextY = dbY - dbTextYFactor;

                    text = new DxfText("ﾗﾝﾌﾟ " + stBSData.strLamp,
                        new Point3D(dbTextX, dbTextY, 0), 1.0);

                    text.Style = model.DefaultTextStyle;
                    //中央揃え位置の下側の頂点
                    text.AlignmentPoint1 = new Point3D(dbTextX, dbTextY - text.BoxHeight, 0);
                    //幅を調整
                    text.WidthFactor = text.WidthFactor * dbRatio;
                    text.Layer = new DxfLayer("2");
                    model.Entities.Add(text);

                    // The caption items sit at fixed fractions of the frame width: 25, 40, 55, 68
                    // and 83 percent.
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
                    // The first separator lies one row below the caption line and spans the whole
                    // frame width.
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
                        // Each table row advances 1.6872 downward. The loop draws the line under
                        // rows 2 through Count, so an empty table draws none.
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
                            line.Start = new Point3D(dbStartXOut + dbFrameX * 0.3 * 0.6, dbY - (dbTextYFactor + dbRectangle), 0);
                            line.End = new Point3D(dbStartXOut + dbFrameX * 0.3 * 0.6 + (dbFrameX * _iCol + stDrawSettingsData.dbStartPosX - (dbStartXOut + dbFrameX * 0.3 * 0.6)), dbY - (dbTextYFactor + dbRectangle), 0);
                            line.Layer = new DxfLayer("1");

                            model.Entities.Add(line);
                        }
                    }


                    double dbLongLineStart = 0;
                    double dbLongLineEnd = 0;
                    double dbV0Width = dbFrameX * 0.3;  //器具名
                    double dbV1Width = dbFrameX * 0.7 / 8;
                    // Pass 0 draws the divider at 18% of the width, starting two rows down so the
                    // header and height rows stay unsplit. Passes 1 to 8 draw dividers at 30% plus
                    // k × width/8, starting one row down.
                    for (int i = 0; i < 9; i++)
                    {

                        if (i == 0)
                        {
                            //器具形状と配置・段位置の間の縦線
                            double dbVerticalLineStartIn = dbStartXOut + dbV0Width * 0.6;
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
                            dbV0Width += dbV1Width;
                        }
                    }

                    double dbTextXIn = 0;
                    double dbTextYIn = 0;
                    double dbMaxXSpace = 0;
                    double dbMaxYSpace = 1.6872;
                    // iMax records which placement kind the last named row was. A following row
                    // with an empty name then draws its sub-name in the same cell column. Case 0
                    // (器具高さ) has no sub-name, so only the x position is reset.
                    int iMax = 0;
                    //器具形状
                    for (int i = 0; i < stBSData.iclTableData.Count; i++)
                    {
                        JALRALOR.StaticClass.BrightScopeCSV.stTableData stTableData = stBSData.iclTableData[i];
                        //器具形状
                        switch (stTableData.strName)
                        {
                            case "器具高さ(m)":
                                {
                                    iMax = 0;
                                    //器具形状
                                    dbTextXIn = dbStartXOut + (dbMaxXSpace + 0.264);
                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                    DxfText textName;
                                    // The y offset uses text.Height from the last header text
                                    // (height 1.0) rather than this entity's own height. Every
                                    // cell in the table shares this baseline offset.
                                    textName = new DxfText(stTableData.strName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                    textName.Style = model.DefaultTextStyle;
                                    textName.WidthFactor = textName.WidthFactor * dbRatio;
                                    textName.Layer = new DxfLayer("2");

                                    model.Entities.Add(textName);
                                    dbMaxXSpace = dbFrameX * 0.3;
                                    break;
                                }
                            case "単体配置":
                                {
                                    iMax = 1;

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


                                    // If the sub-name is wider than 95% of the cell, it is shifted
                                    // right by 5% of the cell and squeezed to (fit ratio − 0.1).
                                    // For example, with a cell of 48 and a box of 60: (45.6 / 60)
                                    // − 0.1 = 0.66. Otherwise it is centred in the cell.
                                    if (text1.BoxWidth > dbLongLineStart - dbLongLineStart * 0.05)
                                    {
                                        double dbHankei = (dbLongLineStart - dbLongLineStart * 0.05) / text1.BoxWidth;
                                        //横位置、縦位置
                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineStart * 0.05, dbTextYIn - text.Height - 0.25, 0);

                                        //幅を調整
                                        text1.WidthFactor = text1.WidthFactor * (dbHankei - 0.1);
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
                            case "直線配置":
                                {
                                    iMax = 2;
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
                                        double dbHankei = (dbLongLineStart - dbLongLineStart * 0.05) / text1.BoxWidth;
                                        //横位置、縦位置
                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineStart * 0.05, dbTextYIn - text.Height - 0.25, 0); ;
                                        //幅を調整
                                        text1.WidthFactor = text1.WidthFactor * (dbHankei - 0.1);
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
                                    iMax = 3;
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
                                        double dbHankei = (dbLongLineStart - dbLongLineStart * 0.05) / text1.BoxWidth;
                                        //横位置、縦位置
                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineStart * 0.05, dbTextYIn - text.Height - 0.25, 0);

                                        //幅を調整
                                        text1.WidthFactor = text1.WidthFactor * (dbHankei - 0.1);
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
                                    if (stTableData.strName == "")
                                    {
                                        // An unnamed row that appears before any placement row
                                        // keeps iMax at 0 and draws no sub-name. A non-empty name
                                        // that matches no case draws no label either, but its
                                        // values are still drawn.
                                        switch (iMax)
                                        {
                                            case 0:
                                                {
                                                    dbMaxXSpace = dbFrameX * 0.3;
                                                    break;
                                                }
                                            case 1:
                                                {
                                                    dbMaxXSpace = dbFrameX * 0.3 * 0.6;

                                                    dbTextXIn = dbStartXOut + dbMaxXSpace;
                                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                                    DxfText text1;
                                                    text1 = new DxfText(stTableData.strSubName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                                    text1.Style = model.DefaultTextStyle;
                                                    if (text1.BoxWidth > dbLongLineStart - dbLongLineStart * 0.05)
                                                    {
                                                        double dbHankei = (dbLongLineStart - dbLongLineStart * 0.05) / text1.BoxWidth;
                                                        //横位置、縦位置
                                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineStart * 0.05, dbTextYIn - text.Height - 0.25, 0); ;
                                                        //幅を調整
                                                        text1.WidthFactor = text1.WidthFactor * (dbHankei - 0.1);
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
                                                    dbMaxXSpace = dbFrameX * 0.3 * 0.6;

                                                    dbTextXIn = dbStartXOut + dbMaxXSpace;
                                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                                    DxfText text1;
                                                    text1 = new DxfText(stTableData.strSubName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                                    text1.Style = model.DefaultTextStyle;
                                                    if (text1.BoxWidth > dbLongLineStart - dbLongLineStart * 0.05)
                                                    {
                                                        double dbHankei = (dbLongLineStart - dbLongLineStart * 0.05) / text1.BoxWidth;
                                                        //横位置、縦位置
                                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineStart * 0.05, dbTextYIn - text.Height - 0.25, 0); ;
                                                        //幅を調整
                                                        text1.WidthFactor = text1.WidthFactor * (dbHankei - 0.1);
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
                                                    dbMaxXSpace = dbFrameX * 0.3 * 0.6;

                                                    dbTextXIn = dbStartXOut + dbMaxXSpace;
                                                    dbTextYIn = dbY - (dbTextYFactor + dbMaxYSpace);

                                                    DxfText text1;
                                                    text1 = new DxfText(stTableData.strSubName, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                                                    text1.Style = model.DefaultTextStyle;
                                                    if (text1.BoxWidth > dbLongLineStart - dbLongLineStart * 0.05)
                                                    {
                                                        double dbHankei = (dbLongLineStart - dbLongLineStart * 0.05) / text1.BoxWidth;
                                                        //横位置、縦位置
                                                        text1.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineStart * 0.05, dbTextYIn - text.Height - 0.25, 0); ;
                                                        //幅を調整
                                                        text1.WidthFactor = text1.WidthFactor * (dbHankei - 0.1);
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
                                strValue = stTableData.strUnitHeight[j] + ".0";
                            }
                            else
                            {
                                strValue = stTableData.strUnitHeight[j];
                            }

                            DxfText textValue;
                            textValue = new DxfText(strValue, new Point3D(dbTextXIn, dbTextYIn - text.Height - 0.25, 0), 1.0);
                            textValue.Style = model.DefaultTextStyle;
                            // The value cell uses the same rule as the sub-name: shrink and shift
                            // by 5% when the value is wider than 95% of the cell, otherwise centre
                            // it.
                            if (textValue.BoxWidth > dbLongLineEnd - dbLongLineEnd * 0.05)
                            {
                                double dbHankei = (dbLongLineEnd - dbLongLineEnd * 0.05) / textValue.BoxWidth;
                                //横位置、縦位置
                                textValue.AlignmentPoint1 = new Point3D(dbTextXIn + dbLongLineEnd * 0.05, dbTextYIn - text.Height - 0.25, 0); ;
                                textValue.WidthFactor = textValue.WidthFactor * (dbHankei - 0.1);
                            }
                            else
                            {
                                textValue.AlignmentPoint1 = new Point3D(dbTextXIn + (dbLongLineEnd - textValue.BoxWidth) / 2, dbTextYIn - text.Height - 0.25, 0);
                            }


                            textValue.Layer = new DxfLayer("2");
                            model.Entities.Add(textValue);
                            dbMaxXSpace += dbV1Width;

                        }
                        // After each row, x is reset to the left edge and y moves down one row.
                        dbMaxXSpace = 0;
                        dbMaxYSpace += 1.6872;
                    }

                    //ブライトスコープの情報を図面枠毎にブロック作図し、ブロックの深さ参照位置を返却する
                    y = (stBSData.iclTableData.Count + 1) * 1.69;
                }

            }

            // The return value stays 0 when the frame has no rows, no scope number, or the file
            // read fails.
            return y;
        }

        #endregion //ブライトスコープ情報ブロック作図
    }
}
