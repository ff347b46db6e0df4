// 外部 CAD ライブラリの DxfUtil（WW.Cad.Base）の代替。図面座標から画面座標への WPF の変換を作る。
using System.Windows.Media;
using WW.Math;

namespace WW.Cad.Base
{
    /// <summary>
    /// DXF 表示の補助
    /// </summary>
    public static class DxfUtil
    {
        /// <summary>
        /// from1→to1、from2→to2 の向きで、縦横同じ倍率（両軸の倍率の絶対値の小さいほう）をかけ、
        /// fromCenter を toCenter に移す変換。to の Y が逆向きなら上下を反転する
        /// </summary>
        public static MatrixTransform GetScaleWMMatrixTransform(Point2D from1, Point2D from2, Point2D fromCenter,
            Point2D to1, Point2D to2, Point2D toCenter)
        {
            double sx = (to2.X - to1.X) / (from2.X - from1.X);
            double sy = (to2.Y - to1.Y) / (from2.Y - from1.Y);
            // 片方の軸の幅が 0 のときはもう一方の倍率を使う
            double s = System.Math.Min(double.IsNaN(sx) ? double.PositiveInfinity : System.Math.Abs(sx),
                                       double.IsNaN(sy) ? double.PositiveInfinity : System.Math.Abs(sy));
            // 両方とも 0（図形がない、または 1 点だけ）のときは等倍（無限大の倍率では中心が NaN になる）
            if (double.IsInfinity(s)) s = 1;
            double m11 = sx < 0 ? -s : s;
            double m22 = sy < 0 ? -s : s;
            return new MatrixTransform(m11, 0, 0, m22, toCenter.X - m11 * fromCenter.X, toCenter.Y - m22 * fromCenter.Y);
        }
    }
}
