/*
 * Shows a DXF file as a wireframe preview scaled to fit a canvas. When the window loads, and
 * whenever ChangePreviewPlot names a new file, the DXF at the given folder and name is read. Its
 * text is removed and its colours changed, then its extents are measured. The WW.Cad drawables are
 * built with a DPI chosen so the extents fit the canvas. A render transform then maps the extents
 * onto the canvas area.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using WW.Cad.Base;
using WW.Cad.Drawing;
using WW.Cad.Drawing.Wpf;
using WW.Cad.Model;
using WW.Math;
using System.Windows.Media;

using JALRALOR.StaticClass;
using System.Windows.Controls.Primitives;

namespace JALRALOR {
    /// <summary>
    /// Interaction logic for SearchingPreview.xaml
    /// </summary>
    public partial class SearchingPreview : Window {
        #region "内部変数定義"
        private string strDXFFile = "";
        private string strDXFPath = "";
        private WpfWireframeGraphics3DUsingDrawingVisual wpfGraphics = null;
        private WireframeGraphics2Cache graphicsCache = null;
        private GraphicsConfig graphicsConfig = null;
        private double scaling = 1.0;
        /// <summary>
        /// Extents of the loaded model. They set the DPI and are the source rectangle for the
        /// render transform.
        /// </summary>
        private Bounds3D bounds;
        private DxfModel model = null;
        /// <summary>
        /// Public flag, set true by the constructor and by the close button.
        /// </summary>
        public bool bState = false;
        #endregion
        #region "コンストラクタ"
        public SearchingPreview(string strFile, string strPath) {
            InitializeComponent();
            strDXFFile = strFile;
            strDXFPath = strPath;
            this.bState = true;
        }
        #endregion
        #region "ウィンドウ イベントハンドラ"
        private void btnClose_Click(object sender, RoutedEventArgs e) {
            bState = true;
            this.Close(); 
            
        }
        #endregion
        private void SearchingPreviewWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // pathにファイルへの絶対パスを指定する。
            string path = strDXFPath + "\\" + strDXFFile + ".dxf";

            // Loads only once. ChangePreviewPlot clears the model to force a reload.
            if (model == null) {
                model = JALRALOR.StaticClass.DXFFileIO.DXFFileRead(path);
                DrawDXF();
            }
        }
        private void DrawDXF() {
            if (model != null) {
                // Remove textdata.
                JALRALOR.StaticClass.DXFFileIO.RemoveTextData(ref model);

                // change entities color 7 to 254.
                JALRALOR.StaticClass.DXFFileIO.ChangeEntityColor(ref model);

                // draw dxf file from here
                // White background.
                graphicsConfig = (GraphicsConfig)GraphicsConfig.WhiteBackgroundCorrectForBackColor.Clone();

                // Get the extents, which are used to set the view by ZoomToBounds().
                BoundsCalculator boundsCalculator = new BoundsCalculator();
                // Measures model space when there is no active layout or the header asks for model
                // space. Otherwise it measures the active layout. The drawables below use the same
                // choice.
                if (model.ActiveLayout == null || model.Header.ShowModelSpace) {
                    boundsCalculator.GetBounds(model);
                } else {
                    boundsCalculator.GetBounds(model, model.ActiveLayout);
                }
                bounds = boundsCalculator.Bounds;
                Vector3D size = bounds.Delta;
                // Uses the canvas's laid-out size, so this needs to run after layout, as it does
                // from Loaded.
                double drawingWidth = cnvPrev.ActualWidth;
                double drawingHeight = cnvPrev.ActualHeight;
                // The fit ratio is the smaller of the two axis ratios. Example: a 400x300 canvas
                // with 800x300 extents gives min(0.5, 1) = 0.5, so the DPI is 100 / 0.5 = 200,
                // then divided by scaling.
                double previewMagnificationRatio = Math.Min((drawingWidth / size.X), (drawingHeight / size.Y));
                graphicsConfig.DotsPerInch = (100.0 / previewMagnificationRatio);
                graphicsConfig.DotsPerInch /= scaling;

                graphicsCache = new WireframeGraphics2Cache(false, false);
                graphicsCache.Config = graphicsConfig;
                if (model.ActiveLayout == null || model.Header.ShowModelSpace) {
                    graphicsCache.CreateDrawables(model, Matrix4D.Identity);
                } else {
                    graphicsCache.CreateDrawables(model, model.ActiveLayout);
                }

                wpfGraphics = new WpfWireframeGraphics3DUsingDrawingVisual();
                wpfGraphics.Config = graphicsConfig;

                // The WPF graphics canvas goes inside cnvPrev, so cnvPrev's RenderTransform
                // applies to every drawn visual.
                cnvPrev.Children.Add(wpfGraphics.Canvas);

                // Extents corners are paired with canvas points: Corner1 with (1, height), Corner2
                // with (width, 1), and the centres with each other. The drawing's Y runs upward on
                // screen.
                MatrixTransform mTrf = DxfUtil.GetScaleWMMatrixTransform((Point2D)bounds.Corner1, (Point2D)bounds.Corner2, (Point2D)bounds.Center, new Point2D(1, drawingHeight), new Point2D(drawingWidth, 1), new Point2D(0.5 * (drawingWidth + 1), 0.5 * (drawingHeight + 1)));

                TransformGroup transformGroup = new TransformGroup();
                transformGroup.Children.Add(mTrf);

                cnvPrev.RenderTransform = transformGroup;
                this.UpdateWpfGraphics();
            }
        }
        /// <summary>
        /// Needs both graphicsCache and wpfGraphics, so it runs only after DrawDXF has created
        /// them. It clears existing visuals before drawing, so repeated calls do not stack copies.
        /// </summary>
        private void UpdateWpfGraphics() {
            wpfGraphics.DrawingVisuals.Clear();
            IWireframeGraphicsFactory2 graphicsFactory = wpfGraphics.CreateGraphicsFactory();
            foreach (IWireframeDrawable2 drawable in graphicsCache.Drawables) {
                drawable.Draw(graphicsFactory);
            }
        }
        /// <summary>
        /// Recalculates the fitting DPI and redraws only in the model-space case. The transform is
        /// rebuilt from the stored bounds in every case.
        /// </summary>
        private void UpdateRenderTransform() {
            double drawingWidth = cnvPrev.ActualWidth;
            double drawingHeight = cnvPrev.ActualHeight;

            if (model != null) {
                if (model.ActiveLayout == null || model.Header.ShowModelSpace) {
                    Vector3D size = bounds.Delta;
                    double previewMagnificationRatio = Math.Min((drawingWidth / size.X), (drawingHeight / size.Y));
                    graphicsConfig.DotsPerInch = (100.0 / previewMagnificationRatio);
                    graphicsConfig.DotsPerInch /= scaling;

                    this.UpdateWpfGraphics();
                }
            }
            MatrixTransform mTrf = DxfUtil.GetScaleWMMatrixTransform((Point2D)bounds.Corner1, (Point2D)bounds.Corner2, (Point2D)bounds.Center, new Point2D(1, drawingHeight), new Point2D(drawingWidth, 1), new Point2D(0.5 * (drawingWidth + 1), 0.5 * (drawingHeight + 1)));
            TransformGroup transformGroup = new TransformGroup();
            transformGroup.Children.Add(mTrf);
            cnvPrev.RenderTransform = transformGroup;
        }
        public void ChangePreviewPlot(string strFile, string strPath) {
            strDXFFile = strFile;
            strDXFPath = strPath;
            // pathにファイルへの絶対パスを指定する。
            string path = strDXFPath + "\\" + strDXFFile + ".dxf";
            // The model is reset and the canvas emptied so the old drawing is removed and the load
            // branch below runs for the new file.
            this.model = null;
            cnvPrev.Children.Clear();
            if (model == null) {
                model = JALRALOR.StaticClass.DXFFileIO.DXFFileRead(path);
                DrawDXF();
            }
        }
    }
}
