/*
 * Adds frame edge lines to a DXF model and lets the user drag a WPF element around its parent
 * Canvas while keeping it inside the canvas. When MouseDragElementBehaviorEx is attached, it hooks
 * the element's left-button down, move and up events. Button down records where the mouse and the
 * element started and captures the mouse. Each move offsets the element by the mouse travel and
 * clamps it, and button up releases capture and raises DragFinishedEvent with the final position.
 * Button down and move both read the CtrlOn flag of AllPreviewManager.Instance. The structs hold
 * corner and label coordinates for the DXF output.
 */
using C1.WPF.C1Report;
using System;
using System.Collections.Generic;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Math;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace JALRALOR.Model
{
    partial class AllPreviewManager
    {
        /// <summary>
        /// Adds up to four DxfLine entities to model.Entities, one for each true flag, and gives
        /// each line its own new DxfLayer named "1". The corners go in order around the frame: top
        /// joins 1 and 2, right joins 2 and 3, bottom joins 4 and 3, and left joins 1 and 4. With
        /// all flags true the result is the closed outline 1-2-3-4, and with all flags false the
        /// model is left unchanged.
        /// </summary>
        private void setDxfFameLines(ref DxfModel model, pointFrame pFrame, bool top, bool bottom, bool left, bool right)
        {
            if (top)
            {
                var e = new DxfLine(new Point2D(pFrame.pointX1, pFrame.pointY1), new Point2D(pFrame.pointX2, pFrame.pointY2))
                {
                    Layer = new DxfLayer("1")
                };
                model.Entities.Add(e);
            }

            if (bottom)
            {
                var e = new DxfLine(new Point2D(pFrame.pointX4, pFrame.pointY4), new Point2D(pFrame.pointX3, pFrame.pointY3))
                {
                    Layer = new DxfLayer("1")
                };
                model.Entities.Add(e);
            }

            if (left)
            {
                var e = new DxfLine(new Point2D(pFrame.pointX1, pFrame.pointY1), new Point2D(pFrame.pointX4, pFrame.pointY4))
                {
                    Layer = new DxfLayer("1")
                };
                model.Entities.Add(e);
            }

            if (right)
            {
                var e = new DxfLine(new Point2D(pFrame.pointX2, pFrame.pointY2), new Point2D(pFrame.pointX3, pFrame.pointY3))
                {
                    Layer = new DxfLayer("1")
                };
                model.Entities.Add(e);
            }

        }

        /// <summary>
        /// Wraps the bCtrlOn field. Every drag behavior checks it on button down and on each move.
        /// Setting it to true stops new drags and freezes a drag already running. It does not end
        /// that drag, so the later button-up still raises DragFinishedEvent.
        /// </summary>
        public bool CtrlOn
        {
            get { return bCtrlOn; }
            set { bCtrlOn = value; }
        }


        /// <summary>
        /// Moves its element by setting Canvas.Left and Canvas.Top, so the movement only shows when
        /// the element is laid out by a Canvas. XPosition and YPosition mirror the last values
        /// written, and they are what DragFinishedEvent reports.
        /// </summary>
        public class MouseDragElementBehaviorEx : Behavior<FrameworkElement>
        {
            //目次形地の初期値取得
            public static readonly DependencyProperty ParentCanvasProperty =
                 DependencyProperty.Register(
                    "ParentCanvas", typeof(Canvas), typeof(MouseDragElementBehaviorEx), new PropertyMetadata(null));

            /// <summary>
            /// Registered under the name "TargetPlot", although its wrapper is TargetObject and its
            /// field is TargetProperty. Its runtime type name picks the horizontal limit in the
            /// move handler, and it is passed back in DragFinishedEventArgs.
            /// </summary>
            public static readonly DependencyProperty TargetProperty =
                DependencyProperty.Register(
                    "TargetPlot", typeof(object), typeof(MouseDragElementBehaviorEx), new PropertyMetadata(null));

            /// <summary>
            /// new PropertyMetadata(null) takes the PropertyChangedCallback overload (null converts
            /// to the delegate type first), so no default is given and WPF uses the property
            /// type's own default; a null default value for these value types would throw.
            /// </summary>
            public static readonly DependencyProperty XYPositionProperty =
                DependencyProperty.Register(
                    "XYPosition", typeof(WW.Math.Point3D), typeof(MouseDragElementBehaviorEx), new PropertyMetadata(null));

            /// <summary>
            /// Mirrors Canvas.Left during a drag. It is seeded from the element's start position on
            /// button down and updated after clamping on each move.
            /// </summary>
            public static readonly DependencyProperty XPositionProperty =
                        DependencyProperty.Register(
                            "XPosition", typeof(double), typeof(MouseDragElementBehaviorEx), new PropertyMetadata(null));

            /// <summary>
            /// Mirrors Canvas.Top in the same way XPosition mirrors Left, clamped vertically before
            /// it is written.
            /// </summary>
            public static readonly DependencyProperty YPositionProperty =
                        DependencyProperty.Register(
                            "YPosition", typeof(double), typeof(MouseDragElementBehaviorEx), new PropertyMetadata(null));
            /// <summary>
            /// Captured when the behavior object is created; every later CtrlOn check reads this
            /// reference rather than Instance again.
            /// </summary>
            AllPreviewManager model = AllPreviewManager.Instance;

            //変更完了通知に必要な情報を保持する
            public class DragFinishedEventArgs
            {
                /// <summary>
                /// Stores the values as handed in; the setters are private, so subscribers cannot
                /// change them.
                /// </summary>
                public DragFinishedEventArgs(double X, double Y, object Target)
                {
                    X_Value = X;
                    Y_Value = Y;
                    TargetObject = Target;
                }
                public double X_Value { get; private set; }
                public double Y_Value { get; private set; }
                public object TargetObject { get; private set; }

            }

            //変更完了通知イベントハンドラ
            public delegate void DragFinishedEventHandler(object sender, DragFinishedEventArgs e);

            //変更完了通知イベント
            public event DragFinishedEventHandler DragFinishedEvent;

            //変更完了通知イベントの呼び出し
            protected virtual void RaiseDragFinishedEvent()
            {
                // Skips raising when nothing is subscribed, because invoking a null delegate would
                // throw.
                if (DragFinishedEvent != null)
                {
                    // Reports the last clamped position. If the button went up with no move, this
                    // is the start position seeded on button down, which is 0 for an unset Left or
                    // Top.
                    DragFinishedEvent(this, new DragFinishedEventArgs(XPosition, YPosition, TargetObject));
                }
            }

            //マウスドラッグ中フラグ
            private bool IsDrag;
            //ドラッグ開始時のマウス座標
            private Point MouseStartPosition;
            //ドラッグ開始時のコントロール座標
            private Point ElementStartPosition;

            //親画面を取得
            public Canvas ParentCanvas
            {
                get { return (Canvas)GetValue(ParentCanvasProperty); }
                set { SetValue(ParentCanvasProperty, value); }
            }

            //目次画地情報
            public Object TargetObject
            {
                get { return GetValue(TargetProperty); }
                set { SetValue(TargetProperty, value); }
            }

            public WW.Math.Point3D XYPosition
            {
                get { return (WW.Math.Point3D)GetValue(XYPositionProperty); }
                set { SetValue(XYPositionProperty, value); }
            }

            public double XPosition
            {
                get { return (double)GetValue(XPositionProperty); }
                set { SetValue(XPositionProperty, value); }
            }

            public double YPosition
            {
                get { return (double)GetValue(YPositionProperty); }
                set { SetValue(YPositionProperty, value); }
            }


            /// <summary>
            /// Each handler uses AssociatedObject, which is only available once the behavior is
            /// attached.
            /// </summary>
            protected override void OnAttached()
            {
                base.OnAttached();
                //マウス押下
                AssociatedObject.MouseLeftButtonDown += this.AssociatedObject_MouseLeftButtonDown;
                //マウス移動
                AssociatedObject.MouseMove += this.AssociatedObject_MouseMove;
                //マウスボタンを離す
                AssociatedObject.MouseLeftButtonUp += this.AssociatedObject_MouseLeftButtonUp;
            }
            /// <summary>
            /// Unsubscribes before base.OnDetaching, while AssociatedObject is still set, so a
            /// detached element stops reacting to drags.
            /// </summary>
            protected override void OnDetaching()
            {
                AssociatedObject.MouseLeftButtonDown -= this.AssociatedObject_MouseLeftButtonDown;
                AssociatedObject.MouseMove -= this.AssociatedObject_MouseMove;
                AssociatedObject.MouseLeftButtonUp -= this.AssociatedObject_MouseLeftButtonUp;
                base.OnDetaching();
            }


            //マウスボタンが押されたら
            private void AssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                // Without ParentCanvas there is no frame to measure mouse positions in, so no drag
                // starts and IsDrag stays false.
                if (ParentCanvas == null)
                {
                    return;
                }

                // While CtrlOn is set, a press does not start a drag.
                if (model.CtrlOn)
                {
                    return;
                }
                // マウスの座標を記憶
                MouseStartPosition = e.GetPosition(ParentCanvas);

                // コントロールの座標記憶
                ElementStartPosition = new Point(
                    Canvas.GetLeft(AssociatedObject),
                    Canvas.GetTop(AssociatedObject));

                // Canvas.GetLeft and GetTop return NaN when the attached property was never set.
                // Treating that as 0 keeps NaN out of the position arithmetic in the move handler.
                if (double.IsNaN(ElementStartPosition.X))
                    ElementStartPosition.X = 0;
                if (double.IsNaN(ElementStartPosition.Y))
                    ElementStartPosition.Y = 0;

                // Seeded here so that a click with no movement still reports a real position.
                XPosition = ElementStartPosition.X;
                YPosition = ElementStartPosition.Y;

                IsDrag = true;
                // Capture keeps move and button-up events coming to this element even after the
                // pointer leaves it, so the drag can still end.
                AssociatedObject.CaptureMouse();
            }

            //マウスが移動したら、図形を移動する
            private void AssociatedObject_MouseMove(object sender, MouseEventArgs e)
            {
                if (ParentCanvas == null)
                {
                    return;
                }

                // A move with no drag started on button down is ignored.
                if (!IsDrag)
                    return;

                // If CtrlOn is set mid-drag, the element stops following the mouse but IsDrag
                // stays true.
                if (model.CtrlOn)
                {
                    return;
                }

                // ドラッグ
                var mousePosition = e.GetPosition(ParentCanvas);
                // Adds the mouse travel since the press to the element's start position. For
                // example, start (100, 50), press at (10, 10) and mouse now at (30, 5) give (120,
                // 45).
                var newPosition = ElementStartPosition + (mousePosition - MouseStartPosition);

                // Right-hand limit for X. It stays 0 when the target is neither a PlotControl nor
                // a TextBlock, so X is held at 0, or at 1 when the new X is negative.
                double width = 0.0;

                // Only the simple type name is compared, so a type of that name in any namespace
                // matches.
                Type target = TargetObject.GetType();
                if (target.Name == "PlotControl")
                {
                    // Largest Left that keeps the unscaled element inside the canvas: a canvas 500
                    // wide and an element 80 wide give 420.
                    width = ParentCanvas.ActualWidth - AssociatedObject.ActualWidth;
                }
                else if (target.Name == "TextBlock")
                {
                    // Only text wider than the canvas has the horizontal scale M11 of its
                    // RenderTransform applied; narrower text uses its unscaled width.
                    if (AssociatedObject.ActualWidth > ParentCanvas.ActualWidth)
                    {
                        double r = AssociatedObject.RenderTransform.Value.M11;
                        // Example: canvas 400 wide, text 600 wide and M11 of 0.5 give a drawn
                        // width of 300 and a limit of 100.
                        width = ParentCanvas.ActualWidth - AssociatedObject.ActualWidth * r;
                    }
                    else
                    {
                        width = ParentCanvas.ActualWidth - AssociatedObject.ActualWidth;
                    }
                }

                // 横方向の制限
                if (newPosition.X < 0.0)
                    newPosition.X = 1;
                else if (width < newPosition.X)
                    newPosition.X =  width;

                // X was clamped just above: below 0 it becomes 1, and past width it becomes width.
                // With width 420, an X of 450 becomes 420 and an X of -5 becomes 1.
                XPosition = newPosition.X;
                // Stored in XPosition first, so the finished event reports exactly the Left that
                // was applied.
                Canvas.SetLeft(AssociatedObject, XPosition);

                // The height after the render transform's vertical scale (M22) is used, so spec
                // text shrunk to fit the area stays inside it.
                double height = ParentCanvas.ActualHeight - AssociatedObject.ActualHeight * AssociatedObject.RenderTransform.Value.M22;


                // 縦方向の制限
                if (newPosition.Y < 0)
                    newPosition.Y = 0;
                else if (height < newPosition.Y)
                    newPosition.Y = height;

                // Y was clamped to the range 0 to height. A canvas 300 high and an element 100
                // high with M22 of 0.5 give a height of 250, so a Y of 280 becomes 250.
                YPosition = newPosition.Y;
                Canvas.SetTop(AssociatedObject, YPosition);
            }

            //マウスボタンを放したら、移動終了
            private void AssociatedObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
            {
                // Only a drag that actually started ends here. A release after a press that was
                // blocked by a null ParentCanvas or by CtrlOn does nothing.
                if (IsDrag)
                {
                    IsDrag = false;
                    AssociatedObject.ReleaseMouseCapture();
                    AssociatedObject.Focus();
                    // Raised last, after IsDrag is cleared and capture is released.
                    this.RaiseDragFinishedEvent();
                }
            }
        }

        /// <summary>
        /// Four frame corners as separate X and Y fields. setDxfFameLines treats 1-2 as top, 2-3 as
        /// right, 4-3 as bottom and 1-4 as left, so the corners must be filled in that order around
        /// the frame.
        /// </summary>
        private struct pointFrame
        {
            public double pointX1;
            public double pointY1;
            public double pointX2;
            public double pointY2;
            public double pointX3;
            public double pointY3;
            public double pointX4;
            public double pointY4;
        }

        /// <summary>
        /// Label, grid and rectangle coordinates for the DXF output of one grid. In a default
        /// instance the list fields are null, so they must be assigned before anything is added.
        /// </summary>
        public struct stBSGridDXF
        {
            public Point2D p2d_UnitName;                    // PNO
            public Point2D p2d_Rating;                      // 定格電流
            public Point2D p2d_Lamp;                        // ランプ種別
            public Point2D p2d_Option;                      // 機器の特徴
            public Point2D p2d_LuminousFlux;                // 光束[lm]
            public Point2D p2d_LuminousFluxRatio;           // 光束減衰率
            public Point2D p2d_LightLossFactor;             // 照明率
            public Point2D p2d_CorridorWidth;               // 使用照度・YZ平面
            public Point2D p2d_BrightScope;                 // 輝度値

            public List<stTableDataCD> iclTableDataCD;      // 表記の座標
            public Point2D p2d_BSGrid;                      // グリッドの左下座標   
            public Point2D p2d_Rect;                        // 矩形の左下座標  

            public List<Point2D> lstHLineCD;                // 横グリッド線の左端座標
            public List<Point2D> lstVLineCD_Start;          // 縦グリッド線の下端座標
            public List<Point2D> lstVLineCD_End;            // 縦グリッド線の上端座標
            public double dbBSGridHeight;                   // 縦グリッド長さ
        }


        /// <summary>
        /// Coordinates of table entries. p2d_UnitHeight is an array that stays null until it is
        /// assigned.
        /// </summary>
        public struct stTableDataCD
        {
            public Point2D p2d_Name;                        // PNO、光源設備コード、輝度測定
            public Point2D p2d_SubName;                     // 定格電流
            public Point2D[] p2d_UnitHeight;                // 機器の特徴、ランプ種別、
        }

        /// <summary>
        /// A pair of height and width values; the code attaches no unit to them.
        /// </summary>
        public struct stPlotSize
        {
            public double plotHeight;
            public double plotWidth;
        }

    }
}
