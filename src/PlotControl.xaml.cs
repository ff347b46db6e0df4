/*
 * Shows a DXF drawing, read from a project path or a fallback second path, as a scaled wireframe
 * inside the cnvPlot canvas. The constructor only settles the file path, and the drawing is built
 * by Init when the control is loaded or ReDraw is called. Init reads the model, fits its bounds to
 * the control and renders the cached drawables into a WPF canvas. UpdateRenderTransform refits the
 * drawing whenever the size changes, applying the zoom and pan fields about the canvas centre.
 */
using JALRALOR.Model;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using WW.Cad.Base;
using WW.Cad.Drawing;
using WW.Cad.Drawing.Wpf;
using WW.Cad.Model;
using WW.Math;
using JALRALOR.StaticClass;

namespace JALRALOR
{
  /// <summary>
  /// Interaction logic for PlotControl.xaml
  /// </summary>
  public partial class PlotControl : System.Windows.Controls.UserControl
  {
    /// <summary>
    /// Kept from the constructor; when false, the left-button and wheel handlers are detached.
    /// </summary>
    private Boolean bCtrl;
    private DxfModel model;
    private string mDxfFile;
    /// <summary>
    /// Owns the canvas that Init adds to cnvPlot; each Init makes a new one.
    /// </summary>
    private WpfWireframeGraphics3DUsingDrawingVisual wpfGraphics;
    /// <summary>
    /// Holds drawables only until UpdateWpfGraphics draws and clears them.
    /// </summary>
    private WireframeGraphics2Cache graphicsCache;
    private GraphicsConfig graphicsConfig;

    /// <summary>
    /// Stays null until Init reads a model, so resize handling waits until then.
    /// </summary>
    private Bounds3D bounds;
    /// <summary>
    /// Pan offset in units of half the canvas size, applied last in the render transform.
    /// </summary>
    private Vector3D translation = new Vector3D();
    /// <summary>
    /// Zoom factor about the canvas centre; it also lowers DotsPerInch as it grows.
    /// </summary>
    private double scaling = 1.0;

    private double dbPlotX = 0;     // 作図枠生成用　作図枠長さX
    private double dbPlotY = 0;     // 作図枠生成用　作図枠長さY
    private int iFrameNo = 0;    // 作図枠生成用　作図枠番号
    private double plotScale = 1.0;  // 作図枠生成用  倍率

    //::*** 作図枠長さX
    public double PLOT_X {
      get {
        return dbPlotX;
      }
      set {
        dbPlotX = value;
      }
    }

    //::*** 作図枠長さY
    public double PLOT_Y {
      get {
        return dbPlotY;
      }
      set {
        dbPlotY = value;
      }
    }


    //::*** 作図枠番号
    public int FRAME_NO {
      get {
        return iFrameNo;
      }
      set {
        iFrameNo = value;
      }
    }

    //::*** 倍率
    public double PLOT_SCALE {
      get {
        return plotScale;
      }
      set {
        plotScale = value;
      }
    }

    /// <summary>
    /// Read-only here: the zoom factor used by UpdateRenderTransform.
    /// </summary>
    public double SCALING
    {
      get
      {
        return scaling;
      }
    }

    /// <summary>
    /// The path is stored before it is checked, so if neither location has the file, the original
    /// path stays and the mouse handlers stay attached.
    /// </summary>
    public PlotControl(string strDxf, Boolean bCtrlFlg)
    {
      this.InitializeComponent();
      this.bCtrl = bCtrlFlg;
      this.mDxfFile = strDxf;

      //ファイルパスチェック
      if (!DXFFileIO.DXFFileExist(strDxf))  //ファイルがプロジェクトフォルダに無い場合
      {
        // With no backslash, LastIndexOf gives -1 and the whole string is kept as the file name.
        int intLength = strDxf.LastIndexOf("\\");           //黒表示フォルダ名
        string strFilenameOnly = strDxf.Substring(intLength + 1);  //黒表示フォルダ名無しファイル名
        SettingsManager settingManager = SettingsManager.Instance;
        SettingsManager.stPathSettings stPathData = settingManager.GetPathSettingsData();
        if (DXFFileIO.DXFFileExist(stPathData.str2ndPath + "\\" + strFilenameOnly))  //第二参照パスにあるとき
        {
          mDxfFile = stPathData.str2ndPath + "\\" + strFilenameOnly;
        }
        else //ファイルが見つからない場合
        {
          return;
        }
      }


      //
      //  Ctrlフラグが偽のとき　図枠のパン・ズーム　禁止
      //
      if (!bCtrlFlg)
      {
        // Removing a new delegate works because delegates with the same target and method compare
        // equal.
        this.MouseLeftButtonDown -= new System.Windows.Input.MouseButtonEventHandler(this.Canvas_LeftButtonDown);
        this.MouseLeftButtonUp -= new System.Windows.Input.MouseButtonEventHandler(this.Canvas_LeftButtonUp);
        this.MouseWheel -= new System.Windows.Input.MouseWheelEventHandler(this.Canvas_MouseWheel);
      }

    }

    private void Init(string strDxf)
    {
      // A null model leaves every drawing field unset, and nothing is drawn.
      model = DXFFileIO.DXFFileRead(strDxf);

      if (model == null) return;

      //テキストの除去
      DXFFileIO.RemoveTextData(ref model);

      //エンティティ色の黒を白色へ変換
      DXFFileIO.ChangeEntityColor(ref model);

      
      // Cloned so the DotsPerInch changes below do not alter the shared preset.
      graphicsConfig = (GraphicsConfig)GraphicsConfig.WhiteBackgroundCorrectForBackColor.Clone();


      BoundsCalculator calc = new BoundsCalculator();
      // The same model-space versus layout choice is repeated below for the drawables, so the
      // bounds and the drawn content match.
      if (model.ActiveLayout == null || model.Header.ShowModelSpace)
      {
        calc.GetBounds(model);
      }
      else
      {
        calc.GetBounds(model, model.ActiveLayout);
      }
      bounds = calc.Bounds;

      Vector3D delta = bounds.Delta;

      double width = this.Width;
      double height = this.Height;

      // Fits the tighter axis: a 400×300 control with an 800×300 drawing gives min(0.5, 1) = 0.5,
      // so DotsPerInch = 200.
      double scale = System.Math.Min(width / delta.X, height / delta.Y);
      graphicsConfig.DotsPerInch = 100.0 / scale;


      graphicsCache = new WireframeGraphics2Cache(false, false);
      graphicsCache.Config = this.graphicsConfig;
      if (model.ActiveLayout == null || model.Header.ShowModelSpace)
      {
        graphicsCache.CreateDrawables(model, Matrix4D.Identity);
      }
      else
      {
        graphicsCache.CreateDrawables(model, model.ActiveLayout);
      }

      wpfGraphics = new WpfWireframeGraphics3DUsingDrawingVisual();
      wpfGraphics.Config = this.graphicsConfig;

      // cnvPlot hosts the graphics canvas, and its RenderTransform maps drawing coordinates to
      // pixels.
      cnvPlot.Children.Add(wpfGraphics.Canvas);


      // The target points pair Corner1 with the bottom-left pixel and Corner2 with the top-right,
      // so the drawing's Y axis points up on screen.
      MatrixTransform m = DxfUtil.GetScaleWMMatrixTransform(bounds.Corner1, bounds.Corner2, bounds.Center,
        new Point2D(1, height), new Point2D(width, 1), new Point2D(0.5 * (width + 1), 0.5 * (height + 1)));
      TransformGroup g = new TransformGroup();
      g.Children.Add(m);
      cnvPlot.RenderTransform = g;

      UpdateWpfGraphics();

    }

    //
    //  CG全体を再描画
    //
    public void ReDraw()
    {
      // Removes the previous graphics canvas so that Init's new one is not stacked on top of it.
      this.cnvPlot.Children.Clear();
      this.Init(this.mDxfFile);
    }

    private void UpdateWpfGraphics()
    {
      wpfGraphics.DrawingVisuals.Clear();

      IWireframeGraphicsFactory2 g = wpfGraphics.CreateGraphicsFactory();
      foreach (IWireframeDrawable2 drawable in graphicsCache.Drawables)
      {
        drawable.Draw(g);
      }

      // The cache is cleared after drawing, so a second call draws nothing until Init or a resize
      // has rebuilt the drawables.
      graphicsCache.Clear();
    }
    /// <summary>
    /// Rebuilds and refits the drawing for the new size.
    /// </summary>
    private void canvas_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      UpdateRenderTransform();
    }

    private void Canvas_LeftButtonDown(object sender, MouseButtonEventArgs e)
    {
    }

    private void Canvas_MouseMove(object sender, MouseEventArgs e)
    {
    }

    private void Canvas_LeftButtonUp(object sender, MouseButtonEventArgs e)
    {
    }

    private void Canvas_MouseWheel(object sender, MouseWheelEventArgs e)
    {
    }

    private void Canvas_LostMouseCapture(object sender, MouseEventArgs e)
    {
       // nop
    }

    private void UpdateRenderTransform()
    {
      // 図面を読む前（Loaded より先の SizeChanged）や読めなかったときは範囲がない
      if (bounds == null) return;
      double width = cnvPlot.ActualWidth;
      double height = cnvPlot.ActualHeight;

      //約1000倍で精度が落ちており、のちの再計算で丸め誤差を起こす原因となる。　次元を1にして再計算するように変更。
      //表示されるごとに置換される
      if (model != null)
      {
        // Only model space is re-rendered at the new resolution; a layout just gets a new
        // transform.
        if (model.ActiveLayout == null || model.Header.ShowModelSpace)
        {
          Vector3D delta = bounds.Delta;

          double scale = System.Math.Min(width / delta.X, height / delta.Y);
          graphicsConfig.DotsPerInch = 100.0 / scale;

          // With scaling 2, DotsPerInch halves, keeping line detail as the view is enlarged.
          graphicsConfig.DotsPerInch /= scaling;

          // 描画後にキャッシュは空になるので、新しい DotsPerInch で作り直してから描く
          graphicsCache.CreateDrawables(model, Matrix4D.Identity);
          UpdateWpfGraphics();
        }
      }


      MatrixTransform m = DxfUtil.GetScaleWMMatrixTransform(bounds.Corner1, bounds.Corner2, bounds.Center,
        new Point2D(1, height), new Point2D(width, 1), new Point2D(0.5 * (width + 1), 0.5 * (height + 1)));
      TransformGroup g = new TransformGroup();
      g.Children.Add(m);
      // Moving the centre to the origin, scaling, then moving it back zooms about the canvas
      // middle instead of its corner.
      g.Children.Add(new TranslateTransform() { X = -width / 2, Y = -height / 2 });
      g.Children.Add(new ScaleTransform() { ScaleX = scaling, ScaleY = scaling });
      g.Children.Add(new TranslateTransform() { X = width / 2, Y = height / 2 });
      // translation.X = 1 on a 400-pixel canvas shifts 200 px right; Y is negated because screen Y
      // runs downward.
      g.Children.Add(new TranslateTransform() { X = translation.X * width / 2, Y = -translation.Y * height / 2 });

      cnvPlot.RenderTransform = g;
    }

    /// <summary>
    /// 読込時に図面を描画
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void PlotCtrl_Loaded(object sender, RoutedEventArgs e)
    {
      // Runs here rather than in the constructor, once the control exists in the visual tree.
      Init(this.mDxfFile);
    }

  }
}
