// 外部 CAD ライブラリの DXF 出力 DxfWriter（WW.Cad.IO）の代替。
// ASCII の DXF（AutoCAD 2000 = AC1015）を書く: ヘッダー（バージョン、コードページ、範囲、ハンドルの種）、
// 表（VPORT, LTYPE, LAYER, STYLE, VIEW, UCS, APPID, DIMSTYLE, BLOCK_RECORD）、ブロック、図形、ルート辞書と印刷スタイル名。
// 文字列はヘッダーのコードページ（Windows932 なら Shift-JIS）で書く。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Math;

namespace WW.Cad.IO
{
    /// <summary>
    /// DXF ファイルの出力
    /// </summary>
    public static class DxfWriter
    {
        /// <summary>
        /// モデルを DXF ファイルに書く（binary = true のバイナリ DXF は扱わない）
        /// </summary>
        public static void Write(string path, DxfModel model, bool binary)
        {
            // Asking for binary output throws in this stub, unlike the library's writer, which can
            // write a binary DXF.
            if (binary) throw new DxfException("バイナリ DXF は書けません。");
            // Only two code pages are handled here: Windows932 maps to 932, and every other
            // setting falls back to 1252. The library's writer supports more code pages than this.
            Encoding enc = Encoding.GetEncoding(model.Header.DrawingCodePage == DrawingCodePage.Windows932 ? 932 : 1252);
            File.WriteAllBytes(path, enc.GetBytes(Escape(new Output(model).Build(), enc)));
        }

        // コードページにない文字を \U+XXXX にする
        private static string Escape(string text, Encoding enc)
        {
            if (enc.GetString(enc.GetBytes(text)) == text) return text;
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                string s = c.ToString();
                if (c < 0x80 || enc.GetString(enc.GetBytes(s)) == s) sb.Append(c);
                else sb.Append("\\U+").Append(((int)c).ToString("X4"));
            }
            return sb.ToString();
        }

        // 1 回の書き出し
        private class Output
        {
            private readonly DxfModel model;
            private readonly StringBuilder sb = new StringBuilder();
            // 名前を付け直した名前のない（* で始まる）ブロック
            private readonly Dictionary<DxfBlock, string> dicBlockNames = new Dictionary<DxfBlock, string>();

            public Output(DxfModel model)
            {
                this.model = model;
            }

            private void G(int code, string value)
            {
                sb.Append(code.ToString(CultureInfo.InvariantCulture).PadLeft(3)).Append("\r\n").Append(value).Append("\r\n");
            }

            private void G(int code, double value)
            {
                G(code, value.ToString("0.0###############", CultureInfo.InvariantCulture));
            }

            private void G(int code, int value)
            {
                G(code, value.ToString(CultureInfo.InvariantCulture));
            }

            private void P(int code, Point3D p)
            {
                G(code, p.X);
                G(code + 10, p.Y);
                G(code + 20, p.Z);
            }

            // 新しいハンドル
            private string NewHandle()
            {
                return (model.ulNextHandle++).ToString("X");
            }

            // 振られたハンドル（0 なら新しく振る）
            private string Handle(ulong handle, Action<ulong> set)
            {
                if (handle == 0)
                {
                    handle = model.ulNextHandle++;
                    set(handle);
                }
                return handle.ToString("X");
            }

            // 同じ名前（大文字小文字を区別しない）のものを 1 つにまとめる
            private static void AddByName<T>(List<T> list, T item, Func<T, string> name)
            {
                if (item != null && !list.Exists(x => string.Equals(name(x), name(item), StringComparison.OrdinalIgnoreCase))) list.Add(item);
            }

            // ブロックを加える。名前のないブロック（*D1 など）は図面ごとに同じ名前が付くので、別の名前で書く
            private void AddBlock(List<DxfBlock> list, DxfBlock block)
            {
                if (block == null || list.Contains(block)) return;
                if (!block.Name.StartsWith("*")) AddByName(list, block, x => x.Name);
                else
                {
                    list.Add(block);
                    dicBlockNames[block] = block.Name.TrimEnd("0123456789".ToCharArray()) + list.Count;
                }
            }

            // 書き出すブロックの名前
            private string BlockName(DxfBlock block)
            {
                string strName;
                return block == null ? "" : dicBlockNames.TryGetValue(block, out strName) ? strName : block.Name;
            }

            public string Build()
            {
                // 表には、モデルの表の項目と、図形が名前で指すものを入れる
                // （挿入と寸法が指すブロックも、その中の図形が指すものも）
                List<DxfEntity> all = new List<DxfEntity>(model.Entities);
                List<DxfBlock> blocks = new List<DxfBlock>();
                foreach (DxfBlock b in model.Blocks) AddBlock(blocks, b);
                for (int i = 0, k = 0; i < all.Count || k < blocks.Count;)
                {
                    if (k < blocks.Count)
                    {
                        all.AddRange(blocks[k++].Entities);
                        continue;
                    }
                    DxfEntity e = all[i++];
                    AddBlock(blocks, e is DxfInsert ? ((DxfInsert)e).Block : e is DxfGenericEntity ? ((DxfGenericEntity)e).Block : null);
                }
                List<DxfLineType> lineTypes = new List<DxfLineType>();
                foreach (DxfLineType lt in model.LineTypes) AddByName(lineTypes, lt, x => x.Name);
                AddByName(lineTypes, new DxfLineType("BYBLOCK", ""), x => x.Name);
                AddByName(lineTypes, new DxfLineType("BYLAYER", ""), x => x.Name);
                AddByName(lineTypes, new DxfLineType("CONTINUOUS", "Solid line"), x => x.Name);
                foreach (DxfEntity e in all) AddByName(lineTypes, e.LineType, x => x.Name);
                List<DxfLayer> layers = new List<DxfLayer>();
                AddByName(layers, model.Layers.Count > 0 ? model.Layers[0] : null, x => x.Name);
                AddByName(layers, new DxfLayer("0"), x => x.Name);
                foreach (DxfLayer l in model.Layers) AddByName(layers, l, x => x.Name);
                foreach (DxfEntity e in all) AddByName(layers, e.Layer, x => x.Name);
                List<DxfTextStyle> styles = new List<DxfTextStyle>();
                foreach (DxfTextStyle st in model.TextStyles) AddByName(styles, st, x => x.Name);
                foreach (DxfEntity e in all)
                {
                    if (e is DxfText) AddByName(styles, ((DxfText)e).Style, x => x.Name);
                    if (e is DxfGenericEntity) AddByName(styles, ((DxfGenericEntity)e).Style, x => x.Name);
                }
                AddByName(styles, new DxfTextStyle("STANDARD"), x => x.Name);
                // 寸法スタイルは名前だけ（値は既定）。寸法・引出線・公差の図形が名前で指すもの（グループ 3）
                List<string> dimStyles = new List<string> { "STANDARD" };
                foreach (DxfEntity e in all)
                {
                    if (e.EntityType == "DIMENSION" || e.EntityType == "LEADER" || e.EntityType == "TOLERANCE")
                    {
                        foreach (KeyValuePair<int, string> g in ((DxfGenericEntity)e).Groups)
                        {
                            if (g.Key == 3) AddByName(dimStyles, g.Value, x => x);
                        }
                    }
                }

                // ルート辞書、グループ辞書、印刷スタイル名の辞書とその既定（Normal）。画層が印刷スタイル名を指す（390）
                string strRoot = NewHandle();
                string strGroup = NewHandle();
                string strPlotStyles = NewHandle();
                string strPlotStyleNormal = NewHandle();

                // TABLES
                G(0, "SECTION");
                G(2, "TABLES");
                string strVport = Table("VPORT", 1);
                Record("VPORT", NewHandle(), strVport, "AcDbViewportTableRecord", "*Active");
                WriteViewport();
                EndTable();

                string strLtype = Table("LTYPE", lineTypes.Count);
                foreach (DxfLineType lt in lineTypes)
                {
                    Record("LTYPE", Handle(lt.Handle, h => lt.Handle = h), strLtype, "AcDbLinetypeTableRecord", lt.Name);
                    G(3, lt.Description ?? "");
                    G(72, 65);
                    G(73, lt.Elements.Length);
                    double dbTotal = 0;
                    foreach (double d in lt.Elements) dbTotal += System.Math.Abs(d);
                    G(40, dbTotal);
                    foreach (double d in lt.Elements)
                    {
                        G(49, d);
                        G(74, 0);
                    }
                }
                EndTable();

                string strLayer = Table("LAYER", layers.Count);
                foreach (DxfLayer l in layers)
                {
                    Record("LAYER", Handle(l.Handle, h => l.Handle = h), strLayer, "AcDbLayerTableRecord", l.Name);
                    G(62, (int)l.Color.ColorIndex);
                    G(6, "CONTINUOUS");
                    G(390, strPlotStyleNormal);
                }
                EndTable();

                string strStyle = Table("STYLE", styles.Count);
                foreach (DxfTextStyle st in styles)
                {
                    Record("STYLE", Handle(st.Handle, h => st.Handle = h), strStyle, "AcDbTextStyleTableRecord", st.Name);
                    G(40, 0.0);
                    G(41, 1.0);
                    G(50, 0.0);
                    G(71, 0);
                    G(42, 2.5);
                    G(3, st.FontFilename ?? "");
                    G(4, st.BigFontFilename ?? "");
                }
                EndTable();

                Table("VIEW", 0);
                EndTable();
                Table("UCS", 0);
                EndTable();
                string strAppId = Table("APPID", 1);
                Record("APPID", NewHandle(), strAppId, "AcDbRegAppTableRecord", "ACAD");
                EndTable();
                string strDimStyle = Table("DIMSTYLE", dimStyles.Count);
                G(100, "AcDbDimStyleTable");
                foreach (string strName in dimStyles) Record("DIMSTYLE", NewHandle(), strDimStyle, "AcDbDimStyleTableRecord", strName, 105);
                EndTable();

                string strBlockRecord = Table("BLOCK_RECORD", blocks.Count + 2);
                string strModelSpace = NewHandle();
                string strPaperSpace = NewHandle();
                Record("BLOCK_RECORD", strModelSpace, strBlockRecord, "AcDbBlockTableRecord", "*Model_Space");
                Record("BLOCK_RECORD", strPaperSpace, strBlockRecord, "AcDbBlockTableRecord", "*Paper_Space");
                List<string> lstRecords = new List<string>();
                foreach (DxfBlock b in blocks)
                {
                    lstRecords.Add(Handle(b.Handle, h => b.Handle = h));
                    Record("BLOCK_RECORD", lstRecords[lstRecords.Count - 1], strBlockRecord, "AcDbBlockTableRecord", BlockName(b));
                }
                EndTable();
                G(0, "ENDSEC");

                // BLOCKS
                G(0, "SECTION");
                G(2, "BLOCKS");
                WriteBlock("*Model_Space", strModelSpace, new Point3D(), new List<DxfEntity>(), false);
                WriteBlock("*Paper_Space", strPaperSpace, new Point3D(), new List<DxfEntity>(), true);
                for (int i = 0; i < blocks.Count; i++)
                {
                    WriteBlock(BlockName(blocks[i]), lstRecords[i], blocks[i].BasePoint, blocks[i].Entities, false);
                }
                G(0, "ENDSEC");

                // ENTITIES
                G(0, "SECTION");
                G(2, "ENTITIES");
                foreach (DxfEntity e in model.Entities) WriteEntity(e, strModelSpace);
                G(0, "ENDSEC");

                // OBJECTS: ルート辞書とグループ辞書
                G(0, "SECTION");
                G(2, "OBJECTS");
                G(0, "DICTIONARY");
                G(5, strRoot);
                G(330, "0");
                G(100, "AcDbDictionary");
                G(281, 1);
                G(3, "ACAD_GROUP");
                G(350, strGroup);
                G(3, "ACAD_PLOTSTYLENAME");
                G(350, strPlotStyles);
                G(0, "DICTIONARY");
                G(5, strGroup);
                G(330, strRoot);
                G(100, "AcDbDictionary");
                G(281, 1);
                G(0, "ACDBDICTIONARYWDFLT");
                G(5, strPlotStyles);
                G(330, strRoot);
                G(100, "AcDbDictionary");
                G(281, 1);
                G(3, "Normal");
                G(350, strPlotStyleNormal);
                G(100, "AcDbDictionaryWithDefault");
                G(340, strPlotStyleNormal);
                G(0, "ACDBPLACEHOLDER");
                G(5, strPlotStyleNormal);
                G(330, strPlotStyles);
                G(0, "ENDSEC");
                G(0, "EOF");

                // HEADER はハンドルの種が決まってから先頭に置く
                string strBody = sb.ToString();
                sb.Clear();
                WriteHeader();
                return sb.ToString() + strBody;
            }

            private void WriteHeader()
            {
                DxfHeader h = model.Header;
                G(0, "SECTION");
                G(2, "HEADER");
                G(9, "$ACADVER");
                // The version written is always AC1015 here, whatever version the model's header
                // holds. The library's writer writes the model's own version.
                G(1, "AC1015");
                G(9, "$DWGCODEPAGE");
                G(3, h.DrawingCodePage == DrawingCodePage.Windows932 ? "ANSI_932" : "ANSI_1252");
                G(9, "$HANDSEED");
                G(5, model.ulNextHandle.ToString("X"));
                G(9, "$EXTMIN");
                P(10, h.ExtMin);
                G(9, "$EXTMAX");
                P(10, h.ExtMax);
                G(9, "$LIMMIN");
                G(10, h.LimitsMin.X);
                G(20, h.LimitsMin.Y);
                G(9, "$LIMMAX");
                G(10, h.LimitsMax.X);
                G(20, h.LimitsMax.Y);
                G(9, "$TILEMODE");
                G(70, h.ShowModelSpace ? 1 : 0);
                G(9, "$PEXTMIN");
                P(10, h.PaperSpaceExtMin);
                G(9, "$PEXTMAX");
                P(10, h.PaperSpaceExtMax);
                G(9, "$PLIMMIN");
                G(10, h.PaperSpaceLimitsMin.X);
                G(20, h.PaperSpaceLimitsMin.Y);
                G(9, "$PLIMMAX");
                G(10, h.PaperSpaceLimitsMax.X);
                G(20, h.PaperSpaceLimitsMax.Y);
                G(0, "ENDSEC");
                G(0, "SECTION");
                G(2, "CLASSES");
                foreach (string[] cls in new[] { new[] { "ACDBDICTIONARYWDFLT", "AcDbDictionaryWithDefault" }, new[] { "ACDBPLACEHOLDER", "AcDbPlaceHolder" } })
                {
                    G(0, "CLASS");
                    G(1, cls[0]);
                    G(2, cls[1]);
                    G(3, "ObjectDBX Classes");
                    G(90, 0);
                    G(280, 0);
                    G(281, 0);
                }
                G(0, "ENDSEC");
            }

            // 表の頭を書き、表のハンドルを返す
            private string Table(string name, int count)
            {
                string strHandle = NewHandle();
                G(0, "TABLE");
                G(2, name);
                G(5, strHandle);
                G(330, "0");
                G(100, "AcDbSymbolTable");
                G(70, count);
                return strHandle;
            }

            private void EndTable()
            {
                G(0, "ENDTAB");
            }

            private void Record(string type, string handle, string owner, string subclass, string name, int handleCode = 5)
            {
                G(0, type);
                G(handleCode, handle);
                G(330, owner);
                G(100, "AcDbSymbolTableRecord");
                G(100, subclass);
                G(2, name);
                G(70, 0);
            }

            // 作図範囲の中心を表示する既定のビューポート
            private void WriteViewport()
            {
                Point3D p1 = model.Header.ExtMin, p2 = model.Header.ExtMax;
                double dbHeight = System.Math.Max(p2.Y - p1.Y, 1.0);
                double dbWidth = System.Math.Max(p2.X - p1.X, 1.0);
                G(10, 0.0); G(20, 0.0); G(11, 1.0); G(21, 1.0);
                G(12, (p1.X + p2.X) / 2); G(22, (p1.Y + p2.Y) / 2);
                G(13, 0.0); G(23, 0.0); G(14, 10.0); G(24, 10.0); G(15, 10.0); G(25, 10.0);
                G(16, 0.0); G(26, 0.0); G(36, 1.0); G(17, 0.0); G(27, 0.0); G(37, 0.0);
                G(40, dbHeight * 1.1); G(41, dbWidth / dbHeight); G(42, 50.0); G(43, 0.0); G(44, 0.0);
                G(50, 0.0); G(51, 0.0);
                G(71, 0); G(72, 100); G(73, 1); G(74, 3); G(75, 0); G(76, 0); G(77, 0); G(78, 0);
            }

            private void WriteBlock(string name, string record, Point3D basePoint, List<DxfEntity> entities, bool paperSpace)
            {
                G(0, "BLOCK");
                G(5, NewHandle());
                G(330, record);
                G(100, "AcDbEntity");
                if (paperSpace) G(67, 1);
                G(8, "0");
                G(100, "AcDbBlockBegin");
                G(2, name);
                G(70, 0);
                P(10, basePoint);
                G(3, name);
                G(1, "");
                foreach (DxfEntity e in entities) WriteEntity(e, record);
                G(0, "ENDBLK");
                G(5, NewHandle());
                G(330, record);
                G(100, "AcDbEntity");
                if (paperSpace) G(67, 1);
                G(8, "0");
                G(100, "AcDbBlockEnd");
            }

            // 図形の共通部分（種類、ハンドル、所有者、画層、色）
            private string Head(DxfEntity e, string type, string handle, string owner)
            {
                G(0, type);
                G(5, handle);
                G(330, owner);
                G(100, "AcDbEntity");
                Common(e);
                return handle;
            }

            private void Common(DxfEntity e)
            {
                G(8, e.Layer != null && !string.IsNullOrEmpty(e.Layer.Name) ? e.Layer.Name : "0");
                if (e.LineType != null) G(6, e.LineType.Name);
                if (e.Color != EntityColors.ByLayer) G(62, (int)e.Color.ColorIndex);
            }

            private void ZAxis(Vector3D z)
            {
                if (z.X != 0 || z.Y != 0 || z.Z != 1)
                {
                    G(210, z.X);
                    G(220, z.Y);
                    G(230, z.Z);
                }
            }

            private void WriteEntity(DxfEntity e, string owner)
            {
                string strHandle = Handle(e.Handle, h => e.Handle = h);
                if (e is DxfLine)
                {
                    DxfLine line = (DxfLine)e;
                    Head(e, "LINE", strHandle, owner);
                    G(100, "AcDbLine");
                    P(10, line.Start);
                    P(11, line.End);
                }
                else if (e is DxfCircle)
                {
                    DxfCircle circle = (DxfCircle)e;
                    Head(e, e.EntityType, strHandle, owner);
                    G(100, "AcDbCircle");
                    P(10, circle.Center);
                    G(40, circle.Radius);
                    ZAxis(circle.ZAxis);
                    if (e is DxfArc)
                    {
                        G(100, "AcDbArc");
                        G(50, ((DxfArc)e).StartAngle);
                        G(51, ((DxfArc)e).EndAngle);
                    }
                }
                else if (e is DxfPolyline && e.EntityType == "LWPOLYLINE")
                {
                    DxfPolyline pl = (DxfPolyline)e;
                    Head(e, "LWPOLYLINE", strHandle, owner);
                    G(100, "AcDbPolyline");
                    G(90, pl.Vertices.Count);
                    G(70, pl.Flags);
                    if (pl.Vertices.Count > 0 && pl.Vertices[0].Position.Z != 0) G(38, pl.Vertices[0].Position.Z);
                    foreach (DxfVertex v in pl.Vertices)
                    {
                        G(10, v.Position.X);
                        G(20, v.Position.Y);
                        if (v.Bulge != 0) G(42, v.Bulge);
                    }
                    ZAxis(pl.ZAxis);
                }
                else if (e is DxfPolyline)
                {
                    DxfPolyline pl = (DxfPolyline)e;
                    bool b3D = (pl.Flags & 8) != 0;
                    Head(e, "POLYLINE", strHandle, owner);
                    G(100, b3D ? "AcDb3dPolyline" : "AcDb2dPolyline");
                    G(66, 1);
                    P(10, new Point3D(0, 0, pl.Vertices.Count > 0 && !b3D ? pl.Vertices[0].Position.Z : 0));
                    G(70, pl.Flags);
                    ZAxis(pl.ZAxis);
                    foreach (DxfVertex v in pl.Vertices)
                    {
                        Head(e, "VERTEX", NewHandle(), strHandle);
                        G(100, "AcDbVertex");
                        G(100, b3D ? "AcDb3dPolylineVertex" : "AcDb2dVertex");
                        P(10, v.Position);
                        if (v.Bulge != 0) G(42, v.Bulge);
                        G(70, b3D ? 32 : 0);
                    }
                    Head(e, "SEQEND", NewHandle(), strHandle);
                }
                else if (e is DxfText)
                {
                    DxfText text = (DxfText)e;
                    Head(e, "TEXT", strHandle, owner);
                    G(100, "AcDbText");
                    P(10, text.Position);
                    G(40, text.Height);
                    G(1, text.Text ?? "");
                    if (text.WidthFactor != 1.0) G(41, text.WidthFactor);
                    G(7, text.Style != null ? text.Style.Name : "STANDARD");
                    if (text.AlignmentPoint1.HasValue) P(11, text.AlignmentPoint1.Value);
                    G(100, "AcDbText");
                    if (text.AlignmentPoint1.HasValue) G(73, 1);
                }
                else if (e is DxfInsert)
                {
                    DxfInsert insert = (DxfInsert)e;
                    Head(e, "INSERT", strHandle, owner);
                    G(100, "AcDbBlockReference");
                    G(2, BlockName(insert.Block));
                    P(10, insert.InsertionPoint);
                    if (insert.ScaleFactor.X != 1 || insert.ScaleFactor.Y != 1 || insert.ScaleFactor.Z != 1)
                    {
                        G(41, insert.ScaleFactor.X);
                        G(42, insert.ScaleFactor.Y);
                        G(43, insert.ScaleFactor.Z);
                    }
                    if (insert.Rotation != 0) G(50, insert.Rotation);
                }
                else if (e is DxfGenericEntity)
                {
                    // 読んだグループをそのまま書く（画層・線種・色はモデルの値に、寸法のブロック名は書き出す名前に置き換え、
                    // 表にない文字スタイルは省く）
                    DxfGenericEntity generic = (DxfGenericEntity)e;
                    List<KeyValuePair<int, string>> groups = generic.Groups;
                    G(0, e.EntityType);
                    G(5, strHandle);
                    G(330, owner);
                    bool bMarker = groups.Exists(g => g.Key == 100 && g.Value == "AcDbEntity");
                    if (!bMarker) Common(e);
                    foreach (KeyValuePair<int, string> g in groups)
                    {
                        if (g.Key == 8 || g.Key == 6 || g.Key == 62 || (g.Key == 7 && generic.Style == null)) continue;
                        G(g.Key, g.Key == 2 && generic.Block != null ? BlockName(generic.Block) : g.Value);
                        if (g.Key == 100 && g.Value == "AcDbEntity") Common(e);
                    }
                }
            }
        }
    }
}
