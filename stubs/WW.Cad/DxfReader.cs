// 外部 CAD ライブラリの DXF 読込 DxfReader（WW.Cad.IO）の代替。
// ASCII の DXF を読む: ヘッダー（バージョン、コードページ、範囲）、画層・線種・文字スタイルの表、ブロック、
// 図形（LINE, CIRCLE, ARC, LWPOLYLINE, POLYLINE/VERTEX, TEXT, INSERT は形を、それ以外は種類名と生のグループを保持）。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Math;

namespace WW.Cad.IO
{
    /// <summary>
    /// DXF ファイルの読込
    /// </summary>
    public static class DxfReader
    {
        /// <summary>
        /// ファイルを読んでモデルを返す。DXF でなければ DxfException、読めなければ IOException
        /// </summary>
        public static DxfModel Read(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            List<KeyValuePair<int, string>> pairs = ReadPairs(data);
            DxfModel model = new DxfModel(DxfVersion.AutoCad2000);
            Dictionary<DxfEntity, string> dicInserts = new Dictionary<DxfEntity, string>();
            int i = 0;
            while (i < pairs.Count)
            {
                if (pairs[i].Key == 0 && pairs[i].Value == "EOF") break;
                if (pairs[i].Key != 0 || pairs[i].Value != "SECTION" || i + 1 >= pairs.Count || pairs[i + 1].Key != 2)
                {
                    throw new DxfException("SECTION が必要な位置に " + pairs[i].Key + " " + pairs[i].Value + " があります。");
                }
                string strSection = pairs[i + 1].Value;
                i += 2;
                int iEnd = i;
                while (iEnd < pairs.Count && !(pairs[iEnd].Key == 0 && pairs[iEnd].Value == "ENDSEC")) iEnd++;
                if (iEnd == pairs.Count) throw new DxfException("セクション " + strSection + " に ENDSEC がありません。");

                // Sections other than these four, such as CLASSES and OBJECTS, are skipped in this
                // stub, so the dictionaries and layouts that the library reads from them are not
                // loaded.
                if (strSection == "HEADER") ReadHeader(model, pairs, i, iEnd);
                else if (strSection == "TABLES") ReadTables(model, pairs, i, iEnd);
                else if (strSection == "BLOCKS") ReadBlocks(model, pairs, i, iEnd, dicInserts);
                else if (strSection == "ENTITIES") model.Entities.AddRange(ReadEntities(model, pairs, i, iEnd, dicInserts));
                i = iEnd + 1;
            }

            // 挿入と寸法をブロック定義へ結び付ける（ない名前は空のブロック）
            foreach (KeyValuePair<DxfEntity, string> ins in dicInserts)
            {
                DxfBlock block = model.Blocks.Find(b => string.Equals(b.Name, ins.Value, StringComparison.OrdinalIgnoreCase)) ?? new DxfBlock(ins.Value);
                if (ins.Key is DxfInsert) ((DxfInsert)ins.Key).Block = block;
                else ((DxfGenericEntity)ins.Key).Block = block;
            }
            return model;
        }

        // グループコードと値の組に分ける。文字列はヘッダーのコードページ（AC1021 以降は UTF-8）で解読する
        private static List<KeyValuePair<int, string>> ReadPairs(byte[] data)
        {
            // This stub refuses binary DXF, whereas the library reads binary DXF as well as ASCII
            // DXF.
            if (data.Length >= 18 && Encoding.ASCII.GetString(data, 0, 18) == "AutoCAD Binary DXF")
            {
                throw new DxfException("バイナリ DXF は読めません。");
            }
            Encoding latin1 = Encoding.GetEncoding(28591);
            string[] lines = latin1.GetString(data).Split('\n');
            Encoding enc = FindEncoding(lines);
            if (enc != null) lines = enc.GetString(data).Split('\n');

            List<KeyValuePair<int, string>> pairs = new List<KeyValuePair<int, string>>();
            int n = lines.Length;
            // 最後の改行のあとの空行は数えない
            if (n > 0 && lines[n - 1].Trim().Length == 0) n--;
            for (int i = 0; i + 1 < n; i += 2)
            {
                int code;
                if (!int.TryParse(lines[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
                {
                    throw new DxfException((i + 1) + " 行目がグループコードではありません: " + lines[i].Trim());
                }
                if (code == 999) continue;
                // コードページにない文字は \U+XXXX と書かれている
                string strValue = lines[i + 1].TrimEnd('\r');
                if (strValue.Contains("\\U+")) strValue = Regex.Replace(strValue, @"\\U\+([0-9A-Fa-f]{4})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
                pairs.Add(new KeyValuePair<int, string>(code, strValue));
                // EOF のあとの行（空行や DOS の終端文字 ^Z など）は読まない
                if (code == 0 && strValue == "EOF") return pairs;
            }
            if (n % 2 != 0) throw new DxfException("グループコードの値がありません。");
            if (pairs.Count == 0) throw new DxfException("DXF のデータがありません。");
            return pairs;
        }

        // ヘッダーの $ACADVER と $DWGCODEPAGE から文字コードを決める（null は ASCII のみ）
        private static Encoding FindEncoding(string[] lines)
        {
            string strVersion = null, strCodePage = null;
            for (int i = 0; i + 3 < lines.Length; i++)
            {
                string s = lines[i].Trim();
                if (s == "$ACADVER") strVersion = lines[i + 2].Trim();
                else if (s == "$DWGCODEPAGE") strCodePage = lines[i + 2].Trim();
                else if (s == "ENDSEC") break;
            }
            if (strVersion != null && string.CompareOrdinal(strVersion, "AC1021") >= 0) return new UTF8Encoding(false);
            int iCodePage;
            if (strCodePage != null && strCodePage.StartsWith("ANSI_", StringComparison.OrdinalIgnoreCase)
                && int.TryParse(strCodePage.Substring(5), out iCodePage))
            {
                return Encoding.GetEncoding(iCodePage);
            }
            return Encoding.GetEncoding(1252);
        }

        private static double Num(string s)
        {
            double d;
            if (!double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                throw new DxfException("数値ではありません: " + s.Trim());
            }
            return d;
        }

        private static int Int(string s)
        {
            return (int)Num(s);
        }

        // 範囲 [i, iEnd) から code と code+10, code+20 の座標を読む（なければ既定値）
        private static Point3D Point(List<KeyValuePair<int, string>> pairs, int i, int iEnd, int code)
        {
            double x = 0, y = 0, z = 0;
            for (int k = i; k < iEnd; k++)
            {
                if (pairs[k].Key == code) x = Num(pairs[k].Value);
                else if (pairs[k].Key == code + 10) y = Num(pairs[k].Value);
                else if (pairs[k].Key == code + 20) z = Num(pairs[k].Value);
            }
            return new Point3D(x, y, z);
        }

        private static void ReadHeader(DxfModel model, List<KeyValuePair<int, string>> pairs, int i, int iEnd)
        {
            DxfHeader h = model.Header;
            while (i < iEnd)
            {
                string strName = pairs[i].Value;
                int iNext = i + 1;
                while (iNext < iEnd && pairs[iNext].Key != 9) iNext++;
                switch (strName)
                {
                    case "$DWGCODEPAGE":
                        // Any code page other than ANSI_932 is recorded here as Ansi1252, even
                        // when ReadPairs decoded the text with another page named in the file,
                        // whereas the library records the code page that the file names.
                        h.DrawingCodePage = pairs[i + 1].Value.Trim().ToUpperInvariant() == "ANSI_932" ? DrawingCodePage.Windows932 : DrawingCodePage.Ansi1252;
                        break;
                    case "$EXTMIN": h.ExtMin = Point(pairs, i + 1, iNext, 10); break;
                    case "$EXTMAX": h.ExtMax = Point(pairs, i + 1, iNext, 10); break;
                    case "$LIMMIN": h.LimitsMin = Point(pairs, i + 1, iNext, 10); break;
                    case "$LIMMAX": h.LimitsMax = Point(pairs, i + 1, iNext, 10); break;
                    case "$PEXTMIN": h.PaperSpaceExtMin = Point(pairs, i + 1, iNext, 10); break;
                    case "$PEXTMAX": h.PaperSpaceExtMax = Point(pairs, i + 1, iNext, 10); break;
                    case "$PLIMMIN": h.PaperSpaceLimitsMin = Point(pairs, i + 1, iNext, 10); break;
                    case "$PLIMMAX": h.PaperSpaceLimitsMax = Point(pairs, i + 1, iNext, 10); break;
                    case "$TILEMODE": h.ShowModelSpace = Int(pairs[i + 1].Value) != 0; break;
                }
                i = iNext;
            }
        }

        // 同じ名前の項目を置き換え、なければ加える
        private static void Put<T>(List<T> list, T item, Func<T, string> name)
        {
            int k = list.FindIndex(x => string.Equals(name(x), name(item), StringComparison.OrdinalIgnoreCase));
            if (k >= 0) list[k] = item;
            else list.Add(item);
        }

        private static void ReadTables(DxfModel model, List<KeyValuePair<int, string>> pairs, int i, int iEnd)
        {
            while (i < iEnd)
            {
                string strType = pairs[i].Value;
                int iNext = i + 1;
                while (iNext < iEnd && pairs[iNext].Key != 0) iNext++;
                string strName = null;
                for (int k = i + 1; k < iNext; k++)
                {
                    if (pairs[k].Key == 2) { strName = pairs[k].Value; break; }
                }
                if (strName != null)
                {
                    if (strType == "LAYER")
                    {
                        DxfLayer layer = new DxfLayer(strName);
                        for (int k = i + 1; k < iNext; k++)
                        {
                            // 負の色番号は非表示の画層（この代替は色だけを持つ）
                            if (pairs[k].Key == 62) layer.Color = Color.CreateFromColorIndex((short)System.Math.Abs(Int(pairs[k].Value)));
                        }
                        Put(model.Layers, layer, x => x.Name);
                    }
                    else if (strType == "LTYPE")
                    {
                        string strDesc = "";
                        List<double> elements = new List<double>();
                        for (int k = i + 1; k < iNext; k++)
                        {
                            if (pairs[k].Key == 3) strDesc = pairs[k].Value;
                            else if (pairs[k].Key == 49) elements.Add(Num(pairs[k].Value));
                        }
                        Put(model.LineTypes, new DxfLineType(strName, strDesc, elements.ToArray()), x => x.Name);
                    }
                    else if (strType == "STYLE" && strName.Length > 0)
                    {
                        DxfTextStyle style = new DxfTextStyle(strName);
                        for (int k = i + 1; k < iNext; k++)
                        {
                            if (pairs[k].Key == 3) style.FontFilename = pairs[k].Value;
                            else if (pairs[k].Key == 4) style.BigFontFilename = pairs[k].Value;
                        }
                        Put(model.TextStyles, style, x => x.Name);
                    }
                }
                i = iNext;
            }
        }

        private static void ReadBlocks(DxfModel model, List<KeyValuePair<int, string>> pairs, int i, int iEnd, Dictionary<DxfEntity, string> dicInserts)
        {
            while (i < iEnd)
            {
                if (pairs[i].Key != 0 || pairs[i].Value != "BLOCK") throw new DxfException("BLOCK が必要な位置に " + pairs[i].Value + " があります。");
                int iHead = i + 1;
                while (iHead < iEnd && pairs[iHead].Key != 0) iHead++;
                int iEndBlk = iHead;
                while (iEndBlk < iEnd && !(pairs[iEndBlk].Key == 0 && pairs[iEndBlk].Value == "ENDBLK")) iEndBlk++;
                if (iEndBlk == iEnd) throw new DxfException("ブロックに ENDBLK がありません。");

                string strName = "";
                for (int k = i + 1; k < iHead; k++)
                {
                    if (pairs[k].Key == 2) { strName = pairs[k].Value; break; }
                }
                // モデル空間・ペーパー空間の定義（*Model_Space, R12 では $MODEL_SPACE など）は持たない
                string strBare = strName.TrimStart('*', '$');
                if (strBare.Length == strName.Length
                    || !(strBare.StartsWith("Model_Space", StringComparison.OrdinalIgnoreCase) || strBare.StartsWith("Paper_Space", StringComparison.OrdinalIgnoreCase)))
                {
                    DxfBlock block = new DxfBlock(strName);
                    block.BasePoint = Point(pairs, i + 1, iHead, 10);
                    block.Entities.AddRange(ReadEntities(model, pairs, iHead, iEndBlk, dicInserts));
                    model.Blocks.Add(block);
                }
                i = iEndBlk + 1;
                while (i < iEnd && pairs[i].Key != 0) i++;
            }
        }

        private static List<DxfEntity> ReadEntities(DxfModel model, List<KeyValuePair<int, string>> pairs, int i, int iEnd, Dictionary<DxfEntity, string> dicInserts)
        {
            List<DxfEntity> list = new List<DxfEntity>();
            DxfEntity owner = null;  // VERTEX / ATTRIB を受けるポリラインか挿入
            while (i < iEnd)
            {
                if (pairs[i].Key != 0) throw new DxfException("図形の種類が必要な位置にグループ " + pairs[i].Key + " があります。");
                string strType = pairs[i].Value;
                int s = i + 1;
                int e = s;
                while (e < iEnd && pairs[e].Key != 0) e++;
                i = e;

                if (owner != null)
                {
                    if (strType == "VERTEX" && owner is DxfPolyline)
                    {
                        ((DxfPolyline)owner).Vertices.Add(new DxfVertex(Point(pairs, s, e, 10), Value(pairs, s, e, 42)));
                        continue;
                    }
                    // Attributes following an insert are dropped in this stub, whereas the library
                    // keeps them on the insert.
                    if (strType == "ATTRIB") continue;
                    if (strType == "SEQEND")
                    {
                        owner = null;
                        continue;
                    }
                    owner = null;
                }

                DxfEntity entity;
                switch (strType)
                {
                    case "LINE":
                        entity = new DxfLine { Start = Point(pairs, s, e, 10), End = Point(pairs, s, e, 11) };
                        break;
                    case "CIRCLE":
                    case "ARC":
                        DxfCircle circle = strType == "ARC"
                            ? new DxfArc { StartAngle = Value(pairs, s, e, 50), EndAngle = Value(pairs, s, e, 51) }
                            : new DxfCircle();
                        circle.Center = Point(pairs, s, e, 10);
                        circle.Radius = Value(pairs, s, e, 40);
                        circle.ZAxis = ZAxis(pairs, s, e);
                        entity = circle;
                        break;
                    case "LWPOLYLINE":
                        DxfPolyline lw = new DxfPolyline(true) { Flags = (int)Value(pairs, s, e, 70), ZAxis = ZAxis(pairs, s, e) };
                        double dbElevation = Value(pairs, s, e, 38);
                        for (int k = s; k < e; k++)
                        {
                            // Only X, Y and bulge are read for each vertex, and the start, end and
                            // constant widths are ignored here, whereas the library keeps them.
                            if (pairs[k].Key == 10) lw.Vertices.Add(new DxfVertex(new Point3D(Num(pairs[k].Value), 0, dbElevation), 0));
                            else if (pairs[k].Key == 20 && lw.Vertices.Count > 0) Set(lw, v => { v.Position.Y = Num(pairs[k].Value); return v; });
                            else if (pairs[k].Key == 42 && lw.Vertices.Count > 0) Set(lw, v => { v.Bulge = Num(pairs[k].Value); return v; });
                        }
                        entity = lw;
                        break;
                    case "POLYLINE":
                        DxfPolyline pl = new DxfPolyline(false) { Flags = (int)Value(pairs, s, e, 70), ZAxis = ZAxis(pairs, s, e) };
                        entity = owner = pl;
                        break;
                    case "TEXT":
                        // This stub reads no rotation, oblique angle or alignment groups for TEXT,
                        // whereas the library keeps them on the text entity.
                        DxfText text = new DxfText(Text(pairs, s, e, 1), Point(pairs, s, e, 10), Value(pairs, s, e, 40));
                        text.WidthFactor = Value(pairs, s, e, 41, 1.0);
                        string strStyle = Text(pairs, s, e, 7) ?? "STANDARD";
                        text.Style = model.TextStyles.Find(x => string.Equals(x.Name, strStyle, StringComparison.OrdinalIgnoreCase)) ?? new DxfTextStyle(strStyle);
                        entity = text;
                        break;
                    case "INSERT":
                        // The column and row counts, their spacing and the extrusion direction of
                        // an INSERT are not read in this stub, unlike the library.
                        DxfInsert insert = new DxfInsert
                        {
                            InsertionPoint = Point(pairs, s, e, 10),
                            ScaleFactor = new Vector3D(Value(pairs, s, e, 41, 1), Value(pairs, s, e, 42, 1), Value(pairs, s, e, 43, 1)),
                            Rotation = Value(pairs, s, e, 50),
                        };
                        dicInserts[insert] = Text(pairs, s, e, 2) ?? "";
                        // 属性（ATTRIB）が続くときは SEQEND まで読み飛ばす
                        if (Value(pairs, s, e, 66) != 0) owner = insert;
                        entity = insert;
                        break;
                    default:
                        DxfGenericEntity generic = new DxfGenericEntity(strType);
                        bool bReactors = false;
                        for (int k = s; k < e; k++)
                        {
                            // ハンドル・所有者・反応子は書き出し時に付け直す
                            int code = pairs[k].Key;
                            if (code == 102) bReactors = pairs[k].Value.StartsWith("{");
                            // 塗りつぶしの境界の図形（97 の数の 330）は書き出す図面にないので、数を 0 にする
                            else if (!bReactors && code != 5 && code != 330) generic.Groups.Add(code == 97 && strType == "HATCH" ? new KeyValuePair<int, string>(97, "0") : pairs[k]);
                        }
                        // 名前で指す文字スタイルと寸法の図形のブロックを結び付ける（書き出しで表とブロックに加える）
                        string strGenericStyle = Text(pairs, s, e, 7);
                        generic.Style = model.TextStyles.Find(x => string.Equals(x.Name, strGenericStyle, StringComparison.OrdinalIgnoreCase));
                        if (strType == "DIMENSION") dicInserts[generic] = Text(pairs, s, e, 2) ?? "";
                        entity = generic;
                        break;
                }

                // For the LINE, CIRCLE, ARC, polyline, TEXT and INSERT cases, only the groups read
                // above are kept; thickness, extended data and every other group are lost in this
                // stub, whereas the library keeps them.
                string strLayer = Text(pairs, s, e, 8);
                entity.Layer = model.Layers.Find(x => x.Name == strLayer) ?? new DxfLayer(strLayer ?? "0");
                entity.Color = new EntityColor((short)Value(pairs, s, e, 62, 256));
                string strLineType = Text(pairs, s, e, 6);
                entity.LineType = model.LineTypes.Find(x => string.Equals(x.Name, strLineType, StringComparison.OrdinalIgnoreCase));
                // ペーパー空間の図形（67 = 1、表示中のレイアウトのもの）はモデル空間の図形に入れない
                if (Value(pairs, s, e, 67) == 0) list.Add(entity);
            }
            return list;
        }

        // 最後の頂点を書き換える
        private static void Set(DxfPolyline pl, Func<DxfVertex, DxfVertex> f)
        {
            pl.Vertices[pl.Vertices.Count - 1] = f(pl.Vertices[pl.Vertices.Count - 1]);
        }

        private static double Value(List<KeyValuePair<int, string>> pairs, int s, int e, int code, double dbDefault = 0)
        {
            for (int k = s; k < e; k++)
            {
                if (pairs[k].Key == code) return Num(pairs[k].Value);
            }
            return dbDefault;
        }

        private static string Text(List<KeyValuePair<int, string>> pairs, int s, int e, int code)
        {
            for (int k = s; k < e; k++)
            {
                if (pairs[k].Key == code) return pairs[k].Value;
            }
            return null;
        }

        private static Vector3D ZAxis(List<KeyValuePair<int, string>> pairs, int s, int e)
        {
            Point3D p = Point(pairs, s, e, 210);
            return p.X == 0 && p.Y == 0 && p.Z == 0 ? new Vector3D(0, 0, 1) : new Vector3D(p.X, p.Y, p.Z);
        }
    }
}
