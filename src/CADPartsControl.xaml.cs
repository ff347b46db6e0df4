/*
 * Shows one part drawing from a DXF file inside a canvas, with a caption above it. The constructor
 * only stores the names and the folder; the file is read on the first Loaded event. DrawDXF then
 * prepares the model, fits it to the canvas size and fills a drawable cache, which
 * UpdateWpfGraphics draws and then empties. On each size change UpdateRenderTransform refits the
 * drawing: it rebuilds the cache and redraws for model-space drawings, and it replaces the canvas
 * render transform for every drawing. The model, bounds, config and cache fields are shared by
 * these steps and stay null until a drawing has been read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using WW.Cad.Base;
using WW.Cad.Drawing;
using WW.Cad.Drawing.Wpf;
using WW.Cad.Model;
using WW.Math;
using System.Windows.Media;
using JALRALOR.StaticClass;

namespace JALRALOR
{
    /// <summary>
    /// CADPartsControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CADPartsControl : System.Windows.Controls.UserControl
    {
        public CADPartsControl(string strUnit, string strProduct, string strDxfFile, string strPath)
        {
            InitializeComponent();

            strDxfPath = strPath;
            // 名称は表示に関係なく保持する（検索画面が形名・品名・DXFで検索結果を探し直すため）
            mUnitName   = strUnit;
            mProductName = strProduct;

            // The caption uses the unit and product only when all three names are non-empty. For
            // example "A", "B", "C" gives the caption "A(B)", while an empty product makes the
            // caption fall back to the DXF file name.
            if (strUnit != "" && strProduct != "" && strDxfFile != "")
            {
                bKind = true;

                mUnitProduct = strUnit + "(" + strProduct + ")";
                mDxfFile = strDxfFile;
            }
            else
            {
                bKind = false;
                mDxfFile = strDxfFile;
            }
        }

        //==================================================================
        private string mUnitProduct;
        private string mDxfFile;
        private string mUnitName;
        private string mProductName;
        private string strDxfPath;
        /// <summary>
        /// True when the caption is unit(product), false when it is the DXF file name.
        /// </summary>
        private bool   bKind;

        private WpfWireframeGraphics3DUsingDrawingVisual wpfGraphics;
        private WireframeGraphics2Cache graphicsCache;
        private GraphicsConfig graphicsConfig;
        /// <summary>
        /// DotsPerInch is divided by this in both DrawDXF and UpdateRenderTransform; nothing shown
        /// here changes it, so it stays 1.0.
        /// </summary>
        private double scaling = 1.0;
        private Bounds3D bounds;
        private DxfModel model;

        public string DxfFileName
        {
            get { return mDxfFile; }
        }

        public string UnitName
        {
            get { return mUnitName; }
        }

        public string ProductName
        {
            get { return mProductName; }
        }

        //==================================================================
        #region Event

        #region Window Event

        private void CADParts_Loaded(object sender, RoutedEventArgs e)
        {
            if(bKind == true)
            {
                cbName.Content = mUnitProduct;
            }
            else
            {
                cbName.Content = mDxfFile;
            }

            // The path is the folder, a backslash, the file name and a .dxf extension added here,
            // so mDxfFile holds the name without its extension.
            string strDxfFile = this.strDxfPath + "\\" + mDxfFile + ".dxf";

            // Reading only while model is null stops a later Loaded event from reading the file
            // again and adding a second canvas in DrawDXF.
            if (model == null)
            {
                model = DXFFileIO.DXFFileRead(strDxfFile);
                DrawDXF();
            }
        }
        #endregion

        #region DxfModel
        /// <summary>
        /// Does nothing if the read returned null. The order matters: bounds are taken from the
        /// model before the cache is configured, because DotsPerInch depends on them and on the
        /// canvas size.
        /// </summary>
        private void DrawDXF()
        {
            if (model != null)
            {
                DXFFileIO.RemoveTextData(ref model);
                DXFFileIO.ChangeEntityColor(ref model);

                graphicsConfig = (GraphicsConfig)GraphicsConfig.WhiteBackgroundCorrectForBackColor.Clone();

                BoundsCalculator calculator = new BoundsCalculator();
                // Model space is used when there is no active layout or the header asks for it;
                // otherwise the active layout is used. The same test is repeated for the drawables
                // below so that the bounds and the drawing agree.
                if (model.ActiveLayout == null || model.Header.ShowModelSpace)
                {
                    calculator.GetBounds(model);
                }
                else
                {
                    calculator.GetBounds(model, model.ActiveLayout);
                }

                bounds = calculator.Bounds;
                Vector3D delta = bounds.Delta;
                double actualWidth = cvModel.ActualWidth;
                double actualHeight = cvModel.ActualHeight;
                // Taking the smaller ratio fits the drawing in both directions. A 400x200 canvas
                // and a 100x100 drawing give min(4, 2) = 2, so DotsPerInch becomes 100 / 2 = 50,
                // which is then divided by scaling.
                double minScale = System.Math.Min(actualWidth / delta.X, actualHeight / delta.Y);
                graphicsConfig.DotsPerInch = 100.0 / minScale;
                graphicsConfig.DotsPerInch /= scaling;

                graphicsCache = new WireframeGraphics2Cache(false, false);
                graphicsCache.Config = graphicsConfig;

                if (model.ActiveLayout == null || model.Header.ShowModelSpace)
                {
                    graphicsCache.CreateDrawables(model, Matrix4D.Identity);
                }
                else
                {
                    graphicsCache.CreateDrawables(model, model.ActiveLayout);
                }
                wpfGraphics = new WpfWireframeGraphics3DUsingDrawingVisual();
                wpfGraphics.Config = graphicsConfig;
                cvModel.Children.Add(wpfGraphics.Canvas);

                // Maps the drawing's first and second bounds corners to (1, height) and (width,
                // 1), which flips Y so the drawing's up is up on screen. The bounds center goes to
                // the canvas center.
                System.Windows.Media.MatrixTransform scaleTransform =
                    DxfUtil.GetScaleWMMatrixTransform((Point2D)bounds.Corner1, (Point2D)bounds.Corner2, (Point2D)bounds.Center,
                    new Point2D(1.0, actualHeight), new Point2D(actualWidth, 1.0), new Point2D(0.5 * (actualWidth + 1.0), 0.5 * (actualHeight + 1.0)));

                System.Windows.Media.TransformGroup tfGroup = new System.Windows.Media.TransformGroup();
                tfGroup.Children.Add(scaleTransform);
                cvModel.RenderTransform = tfGroup;
                UpdateWpfGraphics();
            }
        }
        #endregion

        #region Draw Wpf Graphic
        private void UpdateWpfGraphics()
        {
            // Old visuals are cleared first so that a redraw replaces the drawing rather than
            // stacking on top of it.
            wpfGraphics.DrawingVisuals.Clear();
            IWireframeGraphicsFactory2 factory = wpfGraphics.CreateGraphicsFactory();
            foreach (IWireframeDrawable2 drawable in graphicsCache.Drawables)
            {
                drawable.Draw(factory);
            }
            graphicsCache.Clear();
        }
        #endregion

        #region Control Size Change Event
        /// <summary>
        /// Every resize of the canvas refits the drawing to its new size.
        /// </summary>
        private void canvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateRenderTransform();
        }

        private void UpdateRenderTransform()
        {
            // 図面を読む前（Loaded より先の SizeChanged）や読めなかったときは範囲がない
            if (bounds == null) return;
            double actualWidth = cvModel.ActualWidth;
            double actualHeight = cvModel.ActualHeight;
            if (model != null)
            {
                // Only model-space drawings are rebuilt at the new size. A layout drawing keeps
                // its first drawables and is only rescaled by the transform below.
                if (model.ActiveLayout == null || model.Header.ShowModelSpace)
                {
                    Vector3D delta = bounds.Delta;
                    double minScale = System.Math.Min(actualWidth / delta.X, actualHeight / delta.Y);
                    graphicsConfig.DotsPerInch = 100.0 / minScale;
                    graphicsConfig.DotsPerInch /= scaling;
                    // 描画後にキャッシュは空になるので、新しい DotsPerInch で作り直してから描く
                    graphicsCache.CreateDrawables(model, Matrix4D.Identity);
                    UpdateWpfGraphics();
                }
            }
            System.Windows.Media.MatrixTransform scaleTransform =
                DxfUtil.GetScaleWMMatrixTransform((Point2D)bounds.Corner1, (Point2D)bounds.Corner2, (Point2D)bounds.Center,
                new Point2D(1.0, actualHeight), new Point2D(actualWidth, 1.0), new Point2D(0.5 * (actualWidth + 1.0), 0.5 * (actualHeight + 1.0)));

            System.Windows.Media.TransformGroup tfGroup = new System.Windows.Media.TransformGroup();
            tfGroup.Children.Add(scaleTransform);
            cvModel.RenderTransform = tfGroup;
        }

        #endregion
        #endregion
    }
}
