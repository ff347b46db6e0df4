/*
 * Holds the drawing-side commands of the plot list view model and the preview canvas they share.
 * OnLoadCommand and DrawPreviewCmd receive the canvas and store it. DrawPreview then reloads the
 * rows from PlotListManager and has it draw the current row onto that canvas, skipping the drawing
 * when no canvas is held. The zoom command changes a row's scale in the model before redrawing,
 * the matching-unit command registers through a new SearchingViewModel, and CloseCmd drops the
 * canvas, so later redraws only reload rows until a canvas is supplied again.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using JALRALOR.Model;

namespace JALRALOR.ViewModel
{
    /// <summary>
    /// プロット一覧画面のViewModelの描画部分（プレビューのCanvas、全景プレビューの座標、検索画面の登録処理）
    /// </summary>
    public partial class PlotListViewModel
    {
        /// <summary>
        /// プレビューのキャンバス（OnLoadCommand・DrawPreviewCmdで受け取り、ZOOM/REDUCTION後の再描画に使う）
        /// </summary>
        private Canvas cnvPreview;

        /// <summary>
        /// 描画を伴うコマンドの作成
        /// </summary>
        partial void CreateDrawCommands()
        {
            // Each command only keeps a reference to the view model, so building them before the
            // constructor creates the row list does not touch that list.
            OnLoadCommand = new OnLoadCmdImp(this);
            DrawPreviewCmd = new DrawPreviewCmdImp(this);
            UnitEditWithMatchCmd = new UnitEditWithMatchCmdImp(this);
            ZoomCmd = new ZoomCmdImp(this);
            // ReductionCmd uses the same class as ZoomCmd; the direction comes from the bParam of
            // the stZoomData it receives, not from which command is run.
            ReductionCmd = new ZoomCmdImp(this);
            CloseCmd = new CloseCmdImp(this);
        }

        /// <summary>
        /// 一覧をモデルから読み直し、現在行の枠をプレビューに描画する
        /// </summary>
        private void DrawPreview()
        {
            // Rows are reloaded first so the drawing follows the current model; with no canvas
            // held, only the reload happens.
            RefreshRows();
            if (cnvPreview != null)
            {
                // The canvas is passed by reference, so the field keeps whatever canvas reference
                // the manager leaves in it.
                mPlotListMgr.DrawPreviewSelectedRow(ref cnvPreview, CurrentRow);
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(画面表示時)
        /// </summary>
        class OnLoadCmdImp : ICommand
        {
            PlotListViewModel owner;

            public OnLoadCmdImp(PlotListViewModel vm)
            {
                owner = vm;
            }

            public bool CanExecute(object pm)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object pm)
            {
                // A null parameter does nothing; a non-null parameter must be a Canvas, or the
                // cast throws.
                if (pm != null)
                {
                    owner.cnvPreview = (Canvas)pm;
                    // 画面を開いた時は先頭行から
                    owner.CurrentRow = 0;
                    // Both the view model's and the manager's current row are reset, so the drawn
                    // row and the row the manager works on agree.
                    owner.mPlotListMgr.CurrentRow = 0;
                    owner.DrawPreview();
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(プレビュー再描画)
        /// 検索画面などがモデルに直接書いた値も一覧に戻してから描画する。
        /// </summary>
        class DrawPreviewCmdImp : ICommand
        {
            PlotListViewModel owner;

            public DrawPreviewCmdImp(PlotListViewModel vm)
            {
                owner = vm;
            }

            public bool CanExecute(object pm)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object pm)
            {
                if (pm != null)
                {
                    // Storing the canvas again lets drawing resume after CloseCmd has cleared it.
                    owner.cnvPreview = (Canvas)pm;
                    owner.DrawPreview();
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(形名が器具データと一致)
        /// 検索画面で器具を選んだ時と同じ登録をする（SearchingViewModel.OKCommandSpl）。
        /// </summary>
        class UnitEditWithMatchCmdImp : ICommand
        {
            PlotListViewModel owner;

            public UnitEditWithMatchCmdImp(PlotListViewModel vm)
            {
                owner = vm;
            }

            public bool CanExecute(object pm)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object pm)
            {
                if (pm != null)
                {
                    stEditData stEdit = (stEditData)pm;
                    // A new SearchingViewModel is created on every call; only its selected row is
                    // set before OKCommandSpl runs with the edit value.
                    SearchingViewModel searchingVM = new SearchingViewModel();
                    searchingVM.SelectedPlotListRow = stEdit.iRow;
                    searchingVM.OKCommandSpl.Execute(stEdit.oParam);
                    // Rows are reloaded so any model change made by OKCommandSpl shows in the
                    // list; the preview is not redrawn here.
                    owner.RefreshRows();
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(ZOOM/REDUCTION)
        /// プロット表示の行のスケールを2％ずつ変える。拡大は枠に収まる間だけ、縮小は25％まで
        /// （全景プレビューのマウスホイールと同じ刻み）。
        /// </summary>
        class ZoomCmdImp : ICommand
        {
            PlotListViewModel owner;

            public ZoomCmdImp(PlotListViewModel vm)
            {
                owner = vm;
            }

            public bool CanExecute(object pm)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object pm)
            {
                if (pm != null)
                {
                    stZoomData stZoom = (stZoomData)pm;
                    PlotListManager.stRowData stData = owner.mPlotListMgr.GetRowData(stZoom.iRow);
                    // Rows whose plot is hidden keep their scale, which IsPlotDisplayCmd sets to 0
                    // when hiding.
                    if (stData.bIsDisplayPlot == false)
                    {
                        return;
                    }
                    if (stZoom.bParam)
                    {
                        // The frame number is passed minus one, and the scale as a fraction: frame
                        // 3 at scale 100 is passed as 2 and 1.0. If the call returns false, the
                        // scale is left as it is.
                        if (AllPreviewManager.Instance.IsCanZoomEx(stData.iFrameNo - 1, stData.dblScale / 100) == false)
                        {
                            return;
                        }
                        stData.dblScale += 2;
                    }
                    else
                    {
                        // From 27 a step gives 25; from 25 the test 23 < 25 returns early, so this
                        // step never takes the scale below 25.
                        if (stData.dblScale - 2 < 25)
                        {
                            return;
                        }
                        stData.dblScale -= 2;
                    }
                    // The changed row is written back to the model before redrawing, because
                    // DrawPreview reloads and draws from the model.
                    owner.mPlotListMgr.SetPlotListRowData(stZoom.iRow, stData);
                    owner.DrawPreview();
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(CLOSE　true:プレビューも消す)
        /// </summary>
        class CloseCmdImp : ICommand
        {
            PlotListViewModel owner;

            public CloseCmdImp(PlotListViewModel vm)
            {
                owner = vm;
            }

            public bool CanExecute(object pm)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object pm)
            {
                if (pm != null)
                {
                    // The parameter must be a bool: true also empties the canvas, and false leaves
                    // the drawing in place but detaches the canvas.
                    if ((bool)pm && owner.cnvPreview != null)
                    {
                        owner.cnvPreview.Children.Clear();
                    }
                    // After this, DrawPreview only reloads rows until OnLoadCommand or
                    // DrawPreviewCmd supplies a canvas again.
                    owner.cnvPreview = null;
                }
            }
        }
    }
}
