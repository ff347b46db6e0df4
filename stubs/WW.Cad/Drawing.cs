// 外部 CAD ライブラリの描画まわりの型（WW.Cad.Drawing）のうち WPF に依らない部分の代替:
// BoundsCalculator（図形の範囲）と、描画の簡易な代役 GraphicsConfig, WireframeGraphics2Cache,
// IWireframeDrawable2, IWireframeGraphicsFactory2。代役は図形の線画（線分・ポリライン・円弧・円を折れ線に
// したもの）だけを渡し、塗りつぶし・文字・ハッチは描かない。
using System;
using System.Collections.Generic;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Math;

namespace WW.Cad.Drawing
{
    /// <summary>
    /// モデルの図形の範囲を求める
    /// </summary>
    public class BoundsCalculator
    {
        public Bounds3D Bounds { get; private set; } = new Bounds3D();

        // モデル空間の図形の範囲
        public void GetBounds(DxfModel model)
        {
            Bounds3D bounds = new Bounds3D();
            List<Point3D> lstPoints = new List<Point3D>();
            foreach (DxfEntity e in model.Entities) e.GetBoundPoints(lstPoints);
            foreach (Point3D p in lstPoints) bounds.Update(p);
            Bounds = bounds;
        }

        // レイアウトの範囲（この代替はレイアウトを持たないのでモデル空間と同じ）
        public void GetBounds(DxfModel model, DxfLayout layout)
        {
            GetBounds(model);
        }
    }

    /// <summary>
    /// 描画の設定
    /// </summary>
    public class GraphicsConfig : ICloneable
    {
        // 白い背景に描く設定（色番号 7 は黒で描く）
        public static readonly GraphicsConfig WhiteBackgroundCorrectForBackColor = new GraphicsConfig();

        // 100 で割ると 1 画素の図面上の長さ（呼び出し側が 100 / 1 単位あたりの画素数 を入れる）。ペンの太さに使う
        public double DotsPerInch { get; set; } = 100.0;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// 線画を受け取って描く側（WPF 側が実装する）
    /// </summary>
    public interface IWireframeGraphicsFactory2
    {
        // 図面座標の折れ線を 1 本描く
        void DrawPolyline(IList<Point2D> points);
    }

    /// <summary>
    /// 描画できる 1 つの図形
    /// </summary>
    public interface IWireframeDrawable2
    {
        void Draw(IWireframeGraphicsFactory2 factory);
    }

    /// <summary>
    /// モデルの図形から描画物を作って持つ
    /// </summary>
    public class WireframeGraphics2Cache
    {
        // 呼び出し側は常に (false, false) を渡す。この代替には該当する選択肢がない
        public WireframeGraphics2Cache(bool option1, bool option2)
        {
        }

        public GraphicsConfig Config { get; set; }
        public List<IWireframeDrawable2> Drawables { get; } = new List<IWireframeDrawable2>();

        // モデル空間の図形を、変換をかけて描画物にする
        public void CreateDrawables(DxfModel model, Matrix4D transform)
        {
            foreach (DxfEntity e in model.Entities)
            {
                List<Point3D[]> lstLines = new List<Point3D[]>();
                e.GetLineWork(lstLines);
                if (lstLines.Count == 0) continue;
                List<Point2D[]> lstOut = new List<Point2D[]>();
                foreach (Point3D[] line in lstLines)
                {
                    lstOut.Add(Array.ConvertAll(line, p => (Point2D)transform.Transform(p)));
                }
                Drawables.Add(new Drawable(lstOut));
            }
        }

        // レイアウトの図形（この代替はレイアウトを持たないのでモデル空間をそのまま）
        public void CreateDrawables(DxfModel model, DxfLayout layout)
        {
            CreateDrawables(model, Matrix4D.Identity);
        }

        public void Clear()
        {
            Drawables.Clear();
        }

        // 1 つの図形の折れ線
        private class Drawable : IWireframeDrawable2
        {
            private readonly List<Point2D[]> lstLines;

            public Drawable(List<Point2D[]> lines)
            {
                lstLines = lines;
            }

            public void Draw(IWireframeGraphicsFactory2 factory)
            {
                foreach (Point2D[] line in lstLines) factory.DrawPolyline(line);
            }
        }
    }
}
