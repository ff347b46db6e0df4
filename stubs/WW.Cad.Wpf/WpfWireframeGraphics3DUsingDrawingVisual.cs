// 外部 CAD ライブラリの WPF 描画クラス WpfWireframeGraphics3DUsingDrawingVisual（WW.Cad.Drawing.Wpf）の代替。
// レンダラーではなく簡易な代役: 描画物が渡す折れ線を、設定のペン（黒、太さ DotsPerInch / 100 の図面単位）で
// DrawingVisual に描き、それを載せたキャンバスを返すだけ。図面座標で描くので、呼び出し側がキャンバスに
// 図面→画面の変換（DxfUtil.GetScaleWMMatrixTransform）をかける。
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;
using WW.Cad.Drawing;
using WW.Math;

namespace WW.Cad.Drawing.Wpf
{
    /// <summary>
    /// DrawingVisual に線画を描く
    /// </summary>
    public class WpfWireframeGraphics3DUsingDrawingVisual
    {
        private readonly VisualCanvas canvas;

        public WpfWireframeGraphics3DUsingDrawingVisual()
        {
            canvas = new VisualCanvas();
            DrawingVisuals = new VisualCollection(canvas);
        }

        public GraphicsConfig Config { get; set; }

        // 描いた DrawingVisual を載せるキャンバス
        public Canvas Canvas { get { return canvas; } }

        // 描いた DrawingVisual（消すとキャンバスからも消える）
        public Collection<DrawingVisual> DrawingVisuals { get; }

        // 折れ線を DrawingVisual に描く側を作る
        public IWireframeGraphicsFactory2 CreateGraphicsFactory()
        {
            return new Factory(this);
        }

        // DrawingVisual を子に持つキャンバス
        private class VisualCanvas : Canvas
        {
            internal readonly List<Visual> lstVisuals = new List<Visual>();

            internal void Add(Visual v)
            {
                lstVisuals.Add(v);
                AddVisualChild(v);
            }

            internal void Remove(Visual v)
            {
                lstVisuals.Remove(v);
                RemoveVisualChild(v);
            }

            protected override int VisualChildrenCount
            {
                get { return base.VisualChildrenCount + lstVisuals.Count; }
            }

            protected override Visual GetVisualChild(int index)
            {
                int iBase = base.VisualChildrenCount;
                return index < iBase ? base.GetVisualChild(index) : lstVisuals[index - iBase];
            }
        }

        // キャンバスと連動する DrawingVisual の集まり
        private class VisualCollection : Collection<DrawingVisual>
        {
            private readonly VisualCanvas canvas;

            public VisualCollection(VisualCanvas canvas)
            {
                this.canvas = canvas;
            }

            protected override void InsertItem(int index, DrawingVisual item)
            {
                base.InsertItem(index, item);
                canvas.Add(item);
            }

            protected override void ClearItems()
            {
                foreach (DrawingVisual v in this) canvas.Remove(v);
                base.ClearItems();
            }
        }

        // 折れ線ごとに DrawingVisual を 1 つ作る
        private class Factory : IWireframeGraphicsFactory2
        {
            private readonly WpfWireframeGraphics3DUsingDrawingVisual owner;

            public Factory(WpfWireframeGraphics3DUsingDrawingVisual owner)
            {
                this.owner = owner;
            }

            public void DrawPolyline(IList<Point2D> points)
            {
                if (points.Count < 2) return;
                double dbDpi = owner.Config != null ? owner.Config.DotsPerInch : 100.0;
                Pen pen = new Pen(Brushes.Black, dbDpi / 100.0);
                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext ctx = geometry.Open())
                {
                    ctx.BeginFigure(new System.Windows.Point(points[0].X, points[0].Y), false, false);
                    for (int i = 1; i < points.Count; i++)
                    {
                        ctx.LineTo(new System.Windows.Point(points[i].X, points[i].Y), true, false);
                    }
                }
                geometry.Freeze();
                DrawingVisual visual = new DrawingVisual();
                using (DrawingContext dc = visual.RenderOpen())
                {
                    dc.DrawGeometry(null, pen, geometry);
                }
                owner.DrawingVisuals.Add(visual);
            }
        }
    }
}
