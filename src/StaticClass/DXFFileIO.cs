/*
 * Wraps a DXF library for reading, creating, cleaning and writing drawings. DXFFileRead and Export
 * catch every exception, log it and report failure as null or false, and GetDXFFileCandidate lists
 * the DXF files in a folder whose names start with a given prefix. CreateDxfModel builds an
 * AutoCAD 2000 model sized to the given width and height, with Japanese font settings and eight
 * registered line types. RemoveTextData and ChangeEntityColor change an existing model in place:
 * the first strips TEXT and INSERT entities and the SPEC_BLOCK definition, the second forces
 * layers to colour 7 and entities to ByLayer.
 */
using System;
using System.Collections.Generic;
using System.IO;

using WW.Cad;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Cad.IO;
using WW.Math;

namespace JALRALOR.StaticClass
{
    /// <summary>
    /// DXF入出力クラス
    /// </summary>
    public static class DXFFileIO
    {
        /// <summary>
        /// DXFファイルの読込
        /// </summary>
        /// <param name="strFilePath">DXFファイルテンプレートのパス</param>
        /// <returns>DXFモデル</returns>
        public static DxfModel DXFFileRead(string strFilePath)
        {
            // Callers must check for null: every failure, whether a malformed drawing, an I/O
            // error or anything else, is logged and yields null rather than an exception.
            try
            {
                //モデルインスタンス作成
                return DxfReader.Read(strFilePath);
            }
            catch (DxfException ex)
            {
                Utility.ErrorLogger(DateTime.Now, System.Reflection.Assembly.GetExecutingAssembly().Location,
                    ex.Source, ex.Message);

                return null;
            }
            catch (IOException ex)
            {
                Utility.ErrorLogger(DateTime.Now, System.Reflection.Assembly.GetExecutingAssembly().Location,
                    ex.Source, ex.Message);

                return null;
            }
            catch (Exception ex)
            {
                Utility.ErrorLogger(DateTime.Now, System.Reflection.Assembly.GetExecutingAssembly().Location,
                    ex.Source, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// DXFファイルの出力
        /// </summary>
        /// <param name="strPath">出力パス</param>
        /// <param name="dModel">DXFモデル</param>
        /// <returns>true:正常終了，false:異常終了</returns>
        public static bool Export(string strPath, DxfModel dModel)
        {
            // Handles are reset before writing. A null dModel throws NullReferenceException there,
            // which the general catch turns into false.
            try
            {
                // モデルのハンドリングをリセット
                dModel.ResetHandles();
                // 出力
                DxfWriter.Write(strPath, dModel, false);

                return true;
            }
            catch (DxfException ex)
            {
                Utility.ErrorLogger(DateTime.Now, System.Reflection.Assembly.GetExecutingAssembly().Location,
                    ex.Source, ex.Message);

                return false;
            }
            catch (IOException ex)
            {
                Utility.ErrorLogger(DateTime.Now, System.Reflection.Assembly.GetExecutingAssembly().Location,
                    ex.Source, ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                Utility.ErrorLogger(DateTime.Now, System.Reflection.Assembly.GetExecutingAssembly().Location,
                    ex.Source, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// "積-”抽出
        /// </summary>
        /// <param name="strPath">パス</param>
        /// <param name="strString">抽出文字列</param>
        /// <returns>出力候補一覧</returns>
        public static List<string> GetDXFFileCandidate(string strPath, string strString, out bool bResult)
        {
            List<string> strCandidateList = new List<string>();

            try
            {
                // The search pattern is the prefix followed by *.dxf. An empty result sets bResult
                // false, while any files found set it true even if the filters below keep no name.
                string[] strAllFile = Directory.GetFiles(strPath, strString + "*.dxf");

                if (strAllFile.Length == 0) 
                {
                    bResult = false;
                    return strCandidateList; 
                }

                foreach (string strName in strAllFile)
                {
                    if (DXFFileIO.DXFFileExist(strName) == true)
                    {
                        string ext = Path.GetExtension(strName);
                        // Only the extensions .dxf and .DXF pass, so a mixed-case name such as
                        // a.Dxf is skipped.
                        if (ext == ".dxf" || ext == ".DXF")
                        {
                            string strFileName = Path.GetFileName(strName);
                            // The upper-cased file name is compared against strString as given, so
                            // a Latin prefix only matches when it is itself upper case. For
                            // example, prefix "積-" keeps "積-a.dxf", since "積-A.DXF" starts with
                            // it; an exact match is also a prefix match, so both branches add the
                            // name the same way.
                            if (strFileName.ToUpper() == strString)
                            {
                                strCandidateList.Add(strFileName);
                            }
                            else if (strFileName.ToUpper().IndexOf(strString) == 0)
                            {
                                strCandidateList.Add(strFileName);
                            }
                        }
                    }
                }

                bResult = true;
                return strCandidateList;
            }
            catch (Exception ex)
            {
                Utility.ErrorLogger(DateTime.Now, System.Reflection.Assembly.GetExecutingAssembly().Location,
                    ex.Source, ex.Message);

                bResult = false;
                return strCandidateList;
            }
        }

        /// <summary>
        /// DXFファイルの存在判定
        /// </summary>
        /// <param name="strFilePath">DXFファイルのパス</param>
        /// <returns>true:ファイルが存在する，false:存在しない</returns>
        public static bool DXFFileExist(string strFilePath)
        {
            // Null is rejected before File.Exists is asked; directories and inaccessible paths
            // also give false.
            if (strFilePath == null)
            {
                return false;
            }

            else if (!File.Exists(strFilePath))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// DXフォーマットのオブジェクト生成
        /// </summary>
        /// <returns>DXFモデルのインスタンス</returns>
        public static DxfModel CreateDxfModel(double dbWidth, double dbHeight)
        {
            // DXフォーマットバージョン指定
            DxfModel model = new DxfModel(DxfVersion.AutoCad2000);

            // ヘッダー情報にGUIで指定された図面サイズをセット
            model.Header.LimitsMin = new Point2D(0, 0);
            // For 841 and 594 the limits span (0,0) to (841,594).
            model.Header.LimitsMax = new Point2D(dbWidth,dbHeight);
            // The model extents and the paper-space extents and limits are all set to the same
            // rectangle as the limits.
            model.Header.ExtMin = new Point3D(0, 0, 0);
            model.Header.ExtMax = new Point3D(dbWidth, dbHeight, 0);
            model.Header.PaperSpaceExtMin = new Point3D(0, 0, 0);
            model.Header.PaperSpaceExtMax = new Point3D(dbWidth, dbHeight, 0);
            model.Header.PaperSpaceLimitsMin = new Point2D(0, 0);
            model.Header.PaperSpaceLimitsMax = new Point2D(dbWidth, dbHeight);
            // Code page 932 is the Japanese Windows code page, matching the big font set below for
            // full-width text.
            model.Header.DrawingCodePage = DrawingCodePage.Windows932;

            // ヘッダ情報に日本語文字を指定
            model.TextStyles[0].FontFilename = "txt.shx";    // 半角文字用の字体
            // This writes to the first text style entry, so the new model must already contain at
            // least one text style.
            model.TextStyles[0].BigFontFilename = "extfont2.shx"; // 全角文字用の字体

            // DXF Format にLineType を登録
            CreateLineType(ref model);

            return model;
        }

        /// <summary>
        /// DXF Format にLineType を登録
        /// </summary>
        /// <param name="model">DXFモデルのインスタンス</param>
        private static void CreateLineType(ref DxfModel model)
        {
            // iCnt must equal the length of all three tables, since entry i of each forms one line
            // type; eight names, eight descriptions and eight length arrays are listed.
            int iCnt = 8;
            string[] strLineTypeName = { "DASHED", "HIDDEN", "CENTER", "PHANTOM", "DOT", "DASHDOT", "BORDER", "DIVIDE" };
            string[] strLineTypeDesc =
            {
                	"__ __ __ __ __ __ __ __ __ __ __ __ __ __ __",
	                "_ _ _ _ _ _ _ _ _ _ _ _ _ _ _ _ _ _ _ _ _ _ _",
	                "____ _ ____ _ ____ _ ____ _ ____ _ ____ _ ____",
	                "_____ _ _ _____ _ _ _____ _ _ _____ _ _ ____",
	                "...............................................",
	                "__ . __ . __ . __ . __ . __ . __ . __ . __ . __",
	                "__ __ . __ __ . __ __ . __ __ . __ __ . __ __",
	                "__ . . __ . . __ . . __ . . __ . . __ . . __",
            };

            // In DXF line-type patterns a positive length is a dash, a negative one a gap and zero
            // a dot. CENTER, for example, is a 1.25 dash, 0.25 gap, 0.25 dash and 0.25 gap,
            // repeating every 2.0 units.
            List<double[]> dbElementLengths = new List<double[]>();
            dbElementLengths.Add(new double[] { 0.5, -0.25 });
            dbElementLengths.Add(new double[] { 0.25, -0.125 });
            dbElementLengths.Add(new double[] { 1.25, -0.25, 0.25, -0.25 });
            dbElementLengths.Add(new double[] { 1.25, -0.25, 0.25, -0.25, 0.25, -0.25 });
            dbElementLengths.Add(new double[] { 0, -0.25 });
            dbElementLengths.Add(new double[] { 0.5, -0.25, 0, -0.25 });
            dbElementLengths.Add(new double[] { 0.5, -0.25, 0.5, -0.25, 0, -0.25 });
            dbElementLengths.Add(new double[] { 0.5, -0.25, 0, -0.25, 0, -0.25 });

            for (int i = 0; i < iCnt; i++)
            {
                DxfLineType LineType = new DxfLineType(strLineTypeName[i], strLineTypeDesc[i], dbElementLengths[i]);
                model.LineTypes.Add(LineType);
            }
        }

        /// <summary>
        /// DXF Format に登録する文字を消去
        /// </summary>
        /// <param name="model">DXFモデルのインスタンス</param>
        public static void RemoveTextData(ref DxfModel model)
        {
            //TEXT/INSERT属性テキストを消す
            for (int i = model.Entities.Count - 1; i >= 0; i--)
            {
                // The loop runs from the last index down so that RemoveAt only shifts entities
                // already checked; counting upward would skip the entity after each removed one.
                DxfEntity entity = model.Entities[i];
                // Every INSERT is removed, not only those carrying text, so all top-level block
                // references go along with the TEXT entities.
                if (entity.EntityType == "TEXT" || entity.EntityType=="INSERT")
                {
                    model.Entities.RemoveAt(i);
                }
            }

            //ブロック定義のTEXTテンプレートを消す
            for (int i = model.Blocks.Count - 1; i >= 0; i--)
            {
                DxfBlock Block = model.Blocks[i];
                // Block definitions are scanned in reverse for the same index reason. Every block
                // named SPEC_BLOCK is dropped after its references were cleared above.
                if (Block.Name == "SPEC_BLOCK")
                {
                    model.Blocks.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Entityおよび Layerの色をByLayerに変更
        /// </summary>
        /// <param name="model">DXFモデルのインスタンス</param>
        public static void ChangeEntityColor(ref DxfModel model)
        {
            for (int i = 0; i < model.Layers.Count; i++)
            {
                DxfLayer Layer = model.Layers[i];
                // Colour index 7 is the standard AutoCAD colour drawn white or black depending on
                // the background; layers already at 7 are left as they are.
                if (Layer.Color.ColorIndex != 7)
                {
                    Layer.Color = Color.CreateFromColorIndex(7);

                    model.Layers[i] = Layer;
                }
            }

            for (int i = 0; i < model.Entities.Count; i++)
            {
                DxfEntity entity = model.Entities[i];
                // Only entities in model.Entities are visited; entities inside block definitions
                // keep their own colours. After this loop each top-level entity draws in its
                // layer's colour, which is 7 after the first loop.
                if (entity.Color != EntityColors.ByLayer)
                {
                    entity.Color = EntityColors.ByLayer;

                    model.Entities[i] = entity;
                }
            }
        }
    }
}
