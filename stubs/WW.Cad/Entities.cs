// 外部 CAD ライブラリの図形（WW.Cad.Model.Entities）の代替:
// DxfEntity と LINE, CIRCLE, ARC, LWPOLYLINE, POLYLINE, TEXT, INSERT、その他の図形（種類名と生のグループを保持）。
using System.Collections.Generic;
using WW.Cad.Model.Tables;
using WW.Math;

namespace WW.Cad.Model.Entities
{
    /// <summary>
    /// 図形の基底。画層は名前で指す（null は画層 "0"）
    /// </summary>
    public abstract class DxfEntity
    {
        // DXF の種類名（グループ 0、大文字）
        public abstract string EntityType { get; }
        public EntityColor Color { get; set; } = EntityColors.ByLayer;
        public DxfLayer Layer { get; set; }
        // 線種（グループ 6、null は ByLayer）
        internal DxfLineType LineType { get; set; }
        internal ulong Handle { get; set; }

        // 線画（描画と範囲に使う折れ線）。既定は持たない
        internal virtual void GetLineWork(List<Point3D[]> lstLines)
        {
        }

        // 範囲に入れる点（既定は線画の点）
        internal virtual void GetBoundPoints(List<Point3D> lstPoints)
        {
            List<Point3D[]> lstLines = new List<Point3D[]>();
            GetLineWork(lstLines);
            foreach (Point3D[] line in lstLines) lstPoints.AddRange(line);
        }

        // 円弧を折れ線にする（角度はラジアン、反時計回り）。押し出し方向が -Z のときは X を反転する（OCS）
        internal static Point3D[] ArcPoints(Point3D center, double radius, double start, double sweep, bool bFlipX)
        {
            int n = System.Math.Max(4, (int)System.Math.Ceiling(System.Math.Abs(sweep) / (System.Math.PI / 36)));
            Point3D[] pts = new Point3D[n + 1];
            for (int i = 0; i <= n; i++)
            {
                double a = start + sweep * i / n;
                double x = center.X + radius * System.Math.Cos(a);
                pts[i] = new Point3D(bFlipX ? -x : x, center.Y + radius * System.Math.Sin(a), center.Z);
            }
            return pts;
        }

        // 頂点列（ふくらみ付き）を折れ線にする
        internal static Point3D[] BulgePoints(IList<Point3D> vertices, IList<double> bulges, bool bClosed, bool bFlipX)
        {
            List<Point3D> pts = new List<Point3D>();
            int n = vertices.Count;
            int iSegs = bClosed ? n : n - 1;
            for (int i = 0; i < iSegs; i++)
            {
                Point3D p1 = vertices[i];
                Point3D p2 = vertices[(i + 1) % n];
                double b = bulges[i];
                // 長さ 0 の区間は円弧にならない（中心が求まらない）
                if (b == 0 || (p1.X == p2.X && p1.Y == p2.Y))
                {
                    pts.Add(p1);
                    continue;
                }
                // ふくらみ b は中心角 θ の 4 分の 1 の正接
                double theta = 4 * System.Math.Atan(b);
                double dx = p2.X - p1.X, dy = p2.Y - p1.Y;
                double chord = System.Math.Sqrt(dx * dx + dy * dy);
                double r = chord / (2 * System.Math.Sin(theta / 2));
                double h = r * System.Math.Cos(theta / 2);
                Point3D c = new Point3D((p1.X + p2.X) / 2 - h * dy / chord, (p1.Y + p2.Y) / 2 + h * dx / chord, p1.Z);
                double a1 = System.Math.Atan2(p1.Y - c.Y, p1.X - c.X);
                Point3D[] arc = ArcPoints(c, System.Math.Abs(r), a1, theta, false);
                for (int k = 0; k < arc.Length - 1; k++) pts.Add(arc[k]);
            }
            if (n > 0) pts.Add(bClosed ? vertices[0] : vertices[n - 1]);
            if (bFlipX)
            {
                for (int i = 0; i < pts.Count; i++) pts[i] = new Point3D(-pts[i].X, pts[i].Y, pts[i].Z);
            }
            return pts.ToArray();
        }
    }

    /// <summary>
    /// 線分
    /// </summary>
    public class DxfLine : DxfEntity
    {
        public DxfLine()
        {
        }

        public DxfLine(Point2D start, Point2D end)
        {
            Start = new Point3D(start.X, start.Y, 0);
            End = new Point3D(end.X, end.Y, 0);
        }

        public override string EntityType { get { return "LINE"; } }
        public Point3D Start { get; set; }
        public Point3D End { get; set; }

        internal override void GetLineWork(List<Point3D[]> lstLines)
        {
            lstLines.Add(new Point3D[] { Start, End });
        }
    }

    /// <summary>
    /// 円（中心は OCS。押し出し方向 Z が負なら X が反転した図形）
    /// </summary>
    public class DxfCircle : DxfEntity
    {
        public override string EntityType { get { return "CIRCLE"; } }
        public Point3D Center { get; set; }
        public double Radius { get; set; }
        public Vector3D ZAxis { get; set; } = new Vector3D(0, 0, 1);

        internal override void GetLineWork(List<Point3D[]> lstLines)
        {
            lstLines.Add(ArcPoints(Center, Radius, 0, 2 * System.Math.PI, ZAxis.Z < 0));
        }
    }

    /// <summary>
    /// 円弧（角度は度、開始角から終了角へ反時計回り）
    /// </summary>
    public class DxfArc : DxfCircle
    {
        public override string EntityType { get { return "ARC"; } }
        public double StartAngle { get; set; }
        public double EndAngle { get; set; }

        internal override void GetLineWork(List<Point3D[]> lstLines)
        {
            double sweep = EndAngle - StartAngle;
            while (sweep <= 0) sweep += 360;
            while (sweep > 360) sweep -= 360;
            lstLines.Add(ArcPoints(Center, Radius, StartAngle * System.Math.PI / 180, sweep * System.Math.PI / 180, ZAxis.Z < 0));
        }
    }

    /// <summary>
    /// ふくらみ付きの頂点
    /// </summary>
    public struct DxfVertex
    {
        public Point3D Position;
        public double Bulge;

        public DxfVertex(Point3D position, double bulge)
        {
            Position = position;
            Bulge = bulge;
        }
    }

    /// <summary>
    /// 軽量ポリライン（LWPOLYLINE）と旧形式のポリライン（POLYLINE と VERTEX, SEQEND）
    /// </summary>
    public class DxfPolyline : DxfEntity
    {
        private readonly bool bLightweight;

        public DxfPolyline(bool lightweight)
        {
            bLightweight = lightweight;
        }

        public override string EntityType { get { return bLightweight ? "LWPOLYLINE" : "POLYLINE"; } }
        public List<DxfVertex> Vertices { get; } = new List<DxfVertex>();
        // グループ 70（1 = 閉じる、8 = 3D ポリライン、16/64 = メッシュ）
        public int Flags { get; set; }
        public bool Closed { get { return (Flags & 1) != 0; } }
        public Vector3D ZAxis { get; set; } = new Vector3D(0, 0, 1);

        internal override void GetLineWork(List<Point3D[]> lstLines)
        {
            // メッシュは線画にしない
            if (Vertices.Count == 0 || (Flags & (16 | 64)) != 0) return;
            List<Point3D> pts = new List<Point3D>();
            List<double> bulges = new List<double>();
            foreach (DxfVertex v in Vertices)
            {
                pts.Add(v.Position);
                bulges.Add(v.Bulge);
            }
            lstLines.Add(BulgePoints(pts, bulges, Closed, ZAxis.Z < 0));
        }
    }

    /// <summary>
    /// 1 行の文字。幅と高さは固定の字幅で求める（全角 1.0、半角 0.5 × 文字高さ × 幅係数）
    /// </summary>
    public class DxfText : DxfEntity
    {
        public DxfText(string text, Point3D position, double height)
        {
            Text = text;
            Position = position;
            Height = height;
        }

        public override string EntityType { get { return "TEXT"; } }
        public string Text { get; set; } = "";
        public Point3D Position { get; set; }
        public double Height { get; set; } = 1.0;
        public double WidthFactor { get; set; } = 1.0;
        public DxfTextStyle Style { get; set; }
        // 位置合わせ点（グループ 11）。指定した文字はこの点を左下として置く
        public Point3D? AlignmentPoint1 { get; set; }

        // 文字列の幅
        public double BoxWidth
        {
            get
            {
                double dbEm = 0;
                foreach (char c in Text ?? "")
                {
                    // ASCII と半角カタカナは半角、それ以外は全角
                    dbEm += (c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F)) ? 0.5 : 1.0;
                }
                return dbEm * Height * WidthFactor;
            }
        }

        // 文字列の高さ
        public double BoxHeight
        {
            get { return Height; }
        }

        internal override void GetBoundPoints(List<Point3D> lstPoints)
        {
            lstPoints.Add(Position);
            lstPoints.Add(new Point3D(Position.X + BoxWidth, Position.Y + BoxHeight, Position.Z));
        }
    }

    /// <summary>
    /// ブロックの挿入
    /// </summary>
    public class DxfInsert : DxfEntity
    {
        public DxfInsert()
        {
        }

        public DxfInsert(DxfBlock block, Point3D insertionPoint)
        {
            Block = block;
            InsertionPoint = insertionPoint;
        }

        public override string EntityType { get { return "INSERT"; } }
        public DxfBlock Block { get; set; }
        public Point3D InsertionPoint { get; set; }
        public Vector3D ScaleFactor { get; set; } = new Vector3D(1, 1, 1);
        // 回転角（度）
        public double Rotation { get; set; }

        // ブロックの線画を基点から挿入点へ、尺度と回転をかけて移す
        internal override void GetLineWork(List<Point3D[]> lstLines)
        {
            if (Block == null) return;
            List<Point3D[]> lstBlock = new List<Point3D[]>();
            foreach (DxfEntity e in Block.Entities) e.GetLineWork(lstBlock);
            double a = Rotation * System.Math.PI / 180, cos = System.Math.Cos(a), sin = System.Math.Sin(a);
            foreach (Point3D[] line in lstBlock)
            {
                Point3D[] pts = new Point3D[line.Length];
                for (int i = 0; i < line.Length; i++)
                {
                    double x = (line[i].X - Block.BasePoint.X) * ScaleFactor.X;
                    double y = (line[i].Y - Block.BasePoint.Y) * ScaleFactor.Y;
                    pts[i] = new Point3D(InsertionPoint.X + x * cos - y * sin, InsertionPoint.Y + x * sin + y * cos,
                        InsertionPoint.Z + (line[i].Z - Block.BasePoint.Z) * ScaleFactor.Z);
                }
                lstLines.Add(pts);
            }
        }
    }

    /// <summary>
    /// この代替が形を解釈しない図形（MTEXT, HATCH, DIMENSION など）。種類名と生のグループを持ち、そのまま書き出す
    /// </summary>
    public class DxfGenericEntity : DxfEntity
    {
        private readonly string strType;

        public DxfGenericEntity(string entityType)
        {
            strType = entityType;
        }

        public override string EntityType { get { return strType; } }
        // グループ 0・ハンドル（5）・所有者（330）を除いた生のグループ
        public List<KeyValuePair<int, string>> Groups { get; } = new List<KeyValuePair<int, string>>();
        // 名前で指す文字スタイル（グループ 7）と、寸法（DIMENSION）の図形のブロック（グループ 2）
        internal DxfTextStyle Style { get; set; }
        internal DxfBlock Block { get; set; }
    }
}
