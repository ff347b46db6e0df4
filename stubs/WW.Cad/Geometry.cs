// 外部 CAD ライブラリの幾何型（WW.Math）の代替: Point2D, Point3D, Vector3D, Matrix4D, Bounds3D。
namespace WW.Math
{
    /// <summary>
    /// 2 次元の点（値型。構造体のフィールドに入れたまま X, Y を書き換えられる）
    /// </summary>
    public struct Point2D
    {
        public double X;
        public double Y;

        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// 3 次元の点
    /// </summary>
    public struct Point3D
    {
        public double X;
        public double Y;
        public double Z;

        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        // Z を捨てて 2 次元の点にする（PlotControl は Bounds3D の角をそのまま Point2D の引数に渡す）
        public static implicit operator Point2D(Point3D p)
        {
            return new Point2D(p.X, p.Y);
        }
    }

    /// <summary>
    /// 3 次元のベクトル
    /// </summary>
    public struct Vector3D
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>
    /// 4x4 の変換行列（最下行は 0 0 0 1 とし、アフィン部分だけを持つ）
    /// </summary>
    public struct Matrix4D
    {
        public double M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23;

        public static readonly Matrix4D Identity = new Matrix4D { M00 = 1, M11 = 1, M22 = 1 };

        // 点を変換する
        public Point3D Transform(Point3D p)
        {
            return new Point3D(M00 * p.X + M01 * p.Y + M02 * p.Z + M03,
                               M10 * p.X + M11 * p.Y + M12 * p.Z + M13,
                               M20 * p.X + M21 * p.Y + M22 * p.Z + M23);
        }
    }

    /// <summary>
    /// 座標軸に平行な直方体の範囲。点を加えて広げる。点がないときは原点の大きさ 0 の範囲
    /// </summary>
    public class Bounds3D
    {
        private bool bInitialized;
        private Point3D p3dMin;
        private Point3D p3dMax;

        public Point3D Corner1 { get { return p3dMin; } }
        public Point3D Corner2 { get { return p3dMax; } }
        public Point3D Center
        {
            get { return new Point3D((p3dMin.X + p3dMax.X) / 2, (p3dMin.Y + p3dMax.Y) / 2, (p3dMin.Z + p3dMax.Z) / 2); }
        }
        public Vector3D Delta
        {
            get { return new Vector3D(p3dMax.X - p3dMin.X, p3dMax.Y - p3dMin.Y, p3dMax.Z - p3dMin.Z); }
        }

        // 点を含むように範囲を広げる
        public void Update(Point3D p)
        {
            if (!bInitialized)
            {
                p3dMin = p;
                p3dMax = p;
                bInitialized = true;
                return;
            }
            p3dMin = new Point3D(System.Math.Min(p3dMin.X, p.X), System.Math.Min(p3dMin.Y, p.Y), System.Math.Min(p3dMin.Z, p.Z));
            p3dMax = new Point3D(System.Math.Max(p3dMax.X, p.X), System.Math.Max(p3dMax.Y, p.Y), System.Math.Max(p3dMax.Z, p.Z));
        }
    }
}
