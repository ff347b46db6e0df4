/*
 * Code-behind for a WPF window that lists plot rows in the DataGrid dgPlotList and draws them on
 * the canvas cnvPlotPreview, passing each user action to commands on a PlotListViewModel created
 * in the constructor. The frame and row buttons run a command, then rebuild a one-cell selection
 * at the view model's CurrentRow and CurrentColumn and redraw the preview. Committed cell edits
 * are checked column by column in CellEditEnding, which may open modal dialogs before it calls a
 * view-model command. After every edit a full preview redraw is queued on the dispatcher. The
 * checkbox and zoom handlers stay inactive until the window's Loaded handler sets bDisp, and two
 * public flags are read and reset after the search dialog closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Runtime.CompilerServices;

namespace JALRALOR
{
    /// <summary>
    /// PlotListWindow.xaml の相互作用ロジック
    /// </summary>
    /// 

    public partial class PlotListWindow : Window
    {
        /// <summary>
        /// Set to true when CellEditEnding reaches the column switch for a row with a non-negative
        /// index. It goes back to false when the switch's default case cancels the edit.
        /// </summary>
        private bool bEdit = false;
        /// <summary>
        /// Stays false from construction until the window's Loaded handler runs. Until then the
        /// checkbox, zoom and reduction handlers return without doing anything, so Checked or
        /// Unchecked events raised while the grid first binds its rows never reach the view model.
        /// </summary>
        private bool bDisp = false;
        /// <summary>
        /// Public, so it can be set from outside this class. CellEditEnding reads it only after the
        /// search dialog in the partial-match case closes without returning true. When it is false,
        /// a missing-DXF message is shown and the flag is put back to true, so one false setting
        /// produces one message.
        /// </summary>
        public bool bDXFExist = true;
        /// <summary>
        /// Public, so it can be set from outside this class. After the partial-match search dialog
        /// closes without returning true, a true value makes the row update as unmatched, and the
        /// flag is then reset to false so the next edit starts clean.
        /// </summary>
        public bool bManualCancel = false;

        /// <summary>
        /// 一覧表用ヘッダー列挙型
        /// </summary>
        /// <remarks>
        /// データグリッドのVisibleIndexから実際のIndexを返すもの
        /// </remarks>
        private enum ePlotListColumnHeader : int
        {
            /// <summary>
            /// Each value is compared with DataGridColumn.DisplayIndex, which is the column's
            /// visual position and not its declaration order. The numbering must therefore follow
            /// the column order on screen. If a column is moved, a different case of the edit
            /// switch handles it.
            /// </summary>
            COLUMN_POSITION     =   0,
            COLUMN_LINE         =   1,
            COLUMN_SYMBOL       =   2,
            COLUMN_UNIT         =   3,
            COLUMN_PRODUCT      =   4,
            /// <summary>
            /// Edits in this column are treated as a DXF file name. CellEditEnding looks for that
            /// name with a .dxf extension under the first and second paths from the settings.
            /// </summary>
            COLUMN_PLOTDATA     =   5,
            /// <summary>
            /// Edits in this column are treated as the name of a CSV file. CellEditEnding looks for
            /// it in the BRIGHTSCOPE folder under the first path.
            /// </summary>
            COLUMN_BRIGHT_SCOPE =   6,
            /// <summary>
            /// Together with COLUMN_EQUIVALENT and COLUMN_PLOT_DISPLAY, this is a checkbox column.
            /// Its Checked and Unchecked handlers act only when the grid's current cell is in this
            /// column.
            /// </summary>
            COLUMN_BS_DISPLAY   =   7,
            COLUMN_EQUIVALENT   =   8,
            COLUMN_PLOT_DISPLAY =   9,
            /// <summary>
            /// COLUMN_SCALE, COLUMN_ZOOM and COLUMN_REDUCTION have no case in the CellEditEnding
            /// switch. A text edit that ends in any of them falls to the default case and is
            /// cancelled.
            /// </summary>
            COLUMN_SCALE        =   10,
            COLUMN_ZOOM         =   11,
            COLUMN_REDUCTION    =   12
        }

        /// <summary>
        /// DataGrid初期化
        /// </summary>
        public PlotListWindow()
        {
            InitializeComponent();

            // Every handler below gets this object back with an "as" cast. If DataContext were
            // replaced with another type, viewModel would be null and the first member access in
            // that handler would throw.
            DataContext = new ViewModel.PlotListViewModel();
            // The constructor starts with bDisp false, so CheckBox events raised while
            // InitializeComponent and the first binding run are ignored until Loaded sets it to
            // true.
            bEdit = false;
            bDisp = false;
        }

        /// <summary>
        /// CLOSEボタンイベントメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>
        /// ウィンドウを閉じる
        /// DataGridのCellEditEndingイベントで
        /// 入力値検査を行っているため
        /// 再描画は不要。
        /// </remarks>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Runs CloseCmd with a boxed false before Close(), so the command executes while the
            // window, grid and canvas still exist.
            ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;

            bool cloesePreview = false;
            viewModel.CloseCmd.Execute(cloesePreview);

            Close();
        }

        /// <summary>
        /// 上段枠追加ボタンイベントメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddFlameUpper_Click(object sender, RoutedEventArgs e)
        {
            // The sequence is: focus the grid, run the view-model command, focus again, rebuild a
            // single-cell selection at CurrentRow and CurrentColumn, then draw only that row on
            // the left side of the preview. The other add and delete handlers follow the same
            // order.
            ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;

            //枠追加前に現在行を記憶させるためにフォーカスを移す
            dgPlotList.Focus();

            ViewModel.PlotListViewModel.eOperation oeOperation = ViewModel.PlotListViewModel.eOperation.ADD_FRAME_UPPER;
            // The enum value is passed as the command parameter. The code below reads CurrentRow
            // and CurrentColumn only after this call, so whatever the command leaves in them
            // decides which cell is selected and drawn.
            viewModel.AddFrameUpperCmd.Execute(oeOperation);

            //特化プレビュー描画前に現在行描画するのに
            //データグリッドで新しく行が追加された状態かつ
            //CurrentRowが追加行に移っている状況
            dgPlotList.Focus();

            //データグリッドで選択されている行番号メモリ
            dgPlotList.SelectedCells.Clear();
            dgPlotList.SelectedItem = viewModel.CurrentColumn;
            // CurrentRow and CurrentColumn must be valid indexes into Items and Columns after the
            // command runs; otherwise the indexers throw here. For example, with three rows,
            // CurrentRow must be between 0 and 2.
            System.Windows.Controls.DataGridCellInfo cellInfo = new DataGridCellInfo(
                                    this.dgPlotList.Items[viewModel.CurrentRow],
                                    this.dgPlotList.Columns[viewModel.CurrentColumn]);
            dgPlotList.CurrentCell = cellInfo;
            // SelectedCells was cleared above, so after this Add exactly one cell, the current
            // one, is selected. DrawPreviewSelectedRow then takes the canvas by ref together with
            // that same row index.
            dgPlotList.SelectedCells.Add(cellInfo);

            //選択中の行をプレビュー左側に描画
            viewModel.mPlotListMgr.DrawPreviewSelectedRow(ref cnvPlotPreview, viewModel.CurrentRow);
        }

        /// <summary>
        /// 下段枠追加ボタンイベントメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddFlameLower_Click(object sender, RoutedEventArgs e)
        {
            // Lower-frame counterpart of btnAddFlameUpper_Click. The steps are the same; only the
            // operation value and the command (AddFrameLowerCmd) differ.
            ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
            
            //枠追加前に現在行を記憶させるためにフォーカスを移す
            dgPlotList.Focus();

            ViewModel.PlotListViewModel.eOperation oeOperation = ViewModel.PlotListViewModel.eOperation.ADD_FRAME_LOWER;
            // As in the upper case, CurrentRow and CurrentColumn are read only after this command,
            // so they decide which cell gets selected and which row is drawn.
            viewModel.AddFrameLowerCmd.Execute(oeOperation);

            //特化プレビュー描画前に現在行描画するのに
            //データグリッドで新しく行が追加された状態かつ
            //CurrentRowが追加行に移っている状況
            dgPlotList.Focus();

            //データグリッドで選択されている行番号メモリ
            dgPlotList.SelectedCells.Clear();
            dgPlotList.SelectedItem = viewModel.CurrentColumn;
            // Same precondition as the upper handler: after AddFrameLowerCmd, CurrentRow must
            // index an existing item and CurrentColumn an existing column.
            System.Windows.Controls.DataGridCellInfo cellInfo = new DataGridCellInfo(
                                    dgPlotList.Items[viewModel.CurrentRow],
                                    dgPlotList.Columns[viewModel.CurrentColumn]);
            dgPlotList.CurrentCell = cellInfo;
            dgPlotList.SelectedCells.Add(cellInfo);

            //選択中の行をプレビュー左側に描画
            viewModel.mPlotListMgr.DrawPreviewSelectedRow(ref cnvPlotPreview, viewModel.CurrentRow);
        }

        /// <summary>
        /// 枠削除ボタンイベントメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeleteFlame_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is checked or changed unless the user answers OK. Cancel or closing the box
            // leaves the grid, the model and the preview as they were.
            MessageBoxResult result = MessageBox.Show("指定された枠を削除してよいですか？",
                                        "枠削除確認", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            if (result == MessageBoxResult.OK)
            {
                ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
                // The check uses the PlotListManager singleton, while the drawing at the end of
                // this method goes through viewModel.mPlotListMgr. Both are called with no row
                // argument or with CurrentRow.
                Model.PlotListManager plotListMgr = Model.PlotListManager.Instance;

                //枠が空白ならFalse
                bool bFlameDelCheck = plotListMgr.DeleteFrameCheck();
                // A false result shows a stop message. The branch below then leaves before any
                // focus change, command or redraw, so the frame is kept.
                if (bFlameDelCheck == false)
                {
                    MessageBoxResult check = MessageBox.Show(
                        "指定された枠を削除することはできません。",
                        "枠削除確認",
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);

                    // The box offers only an OK button, so acknowledging it reaches this return
                    // and the deletion is abandoned.
                    if (check == MessageBoxResult.OK)
                    {
                        //入力チェックに引っかかったらここから抜ける
                        return;
                    }
                }

                dgPlotList.Focus();

                ViewModel.PlotListViewModel.eOperation oeOperation = ViewModel.PlotListViewModel.eOperation.DELETE_FRAME;
                // DeleteFrameCmd runs only after both the confirmation and DeleteFrameCheck have
                // passed. The grid was focused just before, matching the order used by the add
                // handlers.
                viewModel.DeleteFrameCmd.Execute(oeOperation);

                //特化プレビュー描画前に現在行描画するのに
                //データグリッドで新しく行が追加された状態かつ
                //CurrentRowが追加行に移っている状況
                dgPlotList.Focus();

                //データグリッドで選択されている行番号メモリ
                dgPlotList.SelectedCells.Clear();
                dgPlotList.SelectedItem = viewModel.CurrentColumn;
                // After a deletion the item count can shrink, so CurrentRow must already point to
                // a row that still exists when this cell info is built, or the Items indexer
                // throws.
                System.Windows.Controls.DataGridCellInfo cellInfo = new DataGridCellInfo(
                                        this.dgPlotList.Items[viewModel.CurrentRow],
                                        this.dgPlotList.Columns[viewModel.CurrentColumn]);
                dgPlotList.CurrentCell = cellInfo;
                dgPlotList.SelectedCells.Add(cellInfo);

                //選択中の行をプレビュー左側に描画
                viewModel.mPlotListMgr.DrawPreviewSelectedRow(ref cnvPlotPreview, viewModel.CurrentRow);
            }
        }

        /// <summary>
        /// プレビューへ行追加ボタンイベントメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddRowUpper_Click(object sender, RoutedEventArgs e)
        {
            // Same focus, command, reselect and selected-row draw sequence as the frame handlers,
            // with ADD_ROW_UPPER passed to AddRowUpperCmd.
            ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;

            //行追加前に現在行を記憶させるためにフォーカスを移す
            dgPlotList.Focus();

            ViewModel.PlotListViewModel.eOperation oeOperation = ViewModel.PlotListViewModel.eOperation.ADD_ROW_UPPER;
            viewModel.AddRowUpperCmd.Execute(oeOperation);

            //特化プレビュー描画前に現在行描画するのに
            //データグリッドで新しく行が追加された状態かつ
            //CurrentRowが追加行に移っている状況
            dgPlotList.Focus();

            //データグリッドで選択されている行番号メモリ
            dgPlotList.SelectedCells.Clear();
            dgPlotList.SelectedItem = viewModel.CurrentColumn;
            // As in the other handlers, the new cell is built from CurrentRow and CurrentColumn as
            // they stand after AddRowUpperCmd, so both must be in range.
            System.Windows.Controls.DataGridCellInfo cellInfo = new DataGridCellInfo(
                                    this.dgPlotList.Items[viewModel.CurrentRow],
                                    this.dgPlotList.Columns[viewModel.CurrentColumn]);
            dgPlotList.CurrentCell = cellInfo;
            dgPlotList.SelectedCells.Add(cellInfo);

            //選択中の行をプレビュー左側に描画
            viewModel.mPlotListMgr.DrawPreviewSelectedRow(ref cnvPlotPreview, viewModel.CurrentRow);
        }

        /// <summary>
        /// プレビューへ行追加ボタンイベントメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddRowLower_Click(object sender, RoutedEventArgs e)
        {
            // Same sequence as btnAddRowUpper_Click up to the reselection. This handler ends
            // differently: it redraws the whole canvas through DrawPreviewCmd instead of drawing
            // only the selected row.
            ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
            
            //行追加前に現在行を記憶させるためにフォーカスを移す
            dgPlotList.Focus();

            ViewModel.PlotListViewModel.eOperation oeOperation = ViewModel.PlotListViewModel.eOperation.ADD_ROW_LOWER;
            viewModel.AddRowLowerCmd.Execute(oeOperation);

            //特化プレビュー描画前に現在行描画するのに
            //データグリッドで新しく行が追加された状態かつ
            //CurrentRowが追加行に移っている状況
            dgPlotList.Focus();

            //データグリッドで選択されている行番号メモリ
            dgPlotList.SelectedCells.Clear();
            dgPlotList.SelectedItem = viewModel.CurrentColumn;
            // The cell is built from CurrentRow and CurrentColumn after AddRowLowerCmd, so both
            // must be within Items and Columns.
            System.Windows.Controls.DataGridCellInfo cellInfo = new DataGridCellInfo(
                                    dgPlotList.Items[viewModel.CurrentRow],
                                    dgPlotList.Columns[viewModel.CurrentColumn]);
            dgPlotList.CurrentCell = cellInfo;
            dgPlotList.SelectedCells.Add(cellInfo);

            //全描画（余白を確認するため枠がなくても描画処理）
            viewModel.DrawPreviewCmd.Execute(cnvPlotPreview);
        }

        /// <summary>
        /// プレビューへ行削除ボタンイベントメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeleteRow_Click(object sender, RoutedEventArgs e)
        {
            // Confirms before anything changes; only OK continues to the DeleteRowCheck test and
            // the delete command.
            MessageBoxResult result = MessageBox.Show("指定された行を削除してよいですか？",
                                        "行削除確認", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            if (result == MessageBoxResult.OK)
            {
                ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
                Model.PlotListManager plotListMgr = Model.PlotListManager.Instance;

                //行が空白ならFalse
                bool bRowDelCheck = plotListMgr.DeleteRowCheck();
                if (bRowDelCheck == false)
                {
                    MessageBoxResult check = MessageBox.Show(
                        "指定された行を削除することはできません。",
                        "行削除確認",
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand);

                    // Only OK is offered, so acknowledging the message reaches this return and the
                    // delete is abandoned.
                    if (check == MessageBoxResult.OK)
                    {
                        //入力チェックに引っかかったらここから抜ける
                        return;
                    }
                }

                dgPlotList.Focus();

                ViewModel.PlotListViewModel.eOperation oeOperation = ViewModel.PlotListViewModel.eOperation.DELETE_ROW;
                // DeleteRowCmd runs only after both the confirmation and DeleteRowCheck have
                // passed.
                viewModel.DeleteRowCmd.Execute(oeOperation);

                //特化プレビュー描画前に現在行描画するのに
                //データグリッドで新しく行が追加された状態かつ
                //CurrentRowが追加行に移っている状況
                dgPlotList.Focus();

                //データグリッドで選択されている行番号メモリ
                dgPlotList.SelectedCells.Clear();
                dgPlotList.SelectedItem = viewModel.CurrentColumn;
                // After a row is removed, CurrentRow must already index a remaining item, or
                // building this cell info throws.
                System.Windows.Controls.DataGridCellInfo cellInfo = new DataGridCellInfo(
                                        this.dgPlotList.Items[viewModel.CurrentRow],
                                        this.dgPlotList.Columns[viewModel.CurrentColumn]);
                dgPlotList.CurrentCell = cellInfo;
                dgPlotList.SelectedCells.Add(cellInfo);

                //選択中の行をプレビュー左側に描画
                viewModel.mPlotListMgr.DrawPreviewSelectedRow(ref cnvPlotPreview, viewModel.CurrentRow);
            }
        }

        /// <summary>
        /// データグリッド編集完了イベントメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgPlotList_CellEditEnding(object sender, System.Windows.Controls.DataGridCellEditEndingEventArgs e)
        {
            // All edit checks and view-model updates happen inside CellEditEnding. Every early
            // return there, including the Esc cancel, comes back to this handler, so the
            // background redraw below is queued after every edit, whether it was accepted,
            // rejected or cancelled.
            CellEditEnding(e);

            // 確定（DataGridが入力値を行に書く）の後で、一覧をモデルの行に戻して再描画する。
            // 検索画面がモデルに書いた値、登録しなかった入力もこれで一覧に正しく出る。
            ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
            // Background priority places the redraw behind pending input and layout work on the
            // dispatcher. The lambda captures the viewModel read just above.
            Dispatcher.BeginInvoke(new Action(() => viewModel.DrawPreviewCmd.Execute(cnvPlotPreview)),
                System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// Picks one branch by the edited column's DisplayIndex. Each branch checks the typed text,
        /// calls one view-model command with newData, and then puts the grid's current cell back at
        /// the position saved in oldData. A column with no case is cancelled.
        /// </summary>
        private void CellEditEnding(System.Windows.Controls.DataGridCellEditEndingEventArgs e)
        {
            // Escで取り消した編集は確定しない（入力値を登録・検索しない）
            if (e.EditAction == DataGridEditAction.Cancel) return;

            ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
            // oldData holds the grid's current cell position before the edit settles, and newData
            // holds the edited row's position plus the value passed to the chosen command in
            // oParam.
            ViewModel.PlotListViewModel.stEditData oldData = new ViewModel.PlotListViewModel.stEditData();
            ViewModel.PlotListViewModel.stEditData newData = new ViewModel.PlotListViewModel.stEditData();
            Model.SettingsManager settingsMgr = Model.SettingsManager.Instance;
            // Path settings are read fresh on every edit, so a change to the first or second path
            // applies from the next committed edit onward.
            Model.SettingsManager.stPathSettings pathSettings = settingsMgr.GetPathSettingsData();

            //編集前の値、行列番号退避
            System.Windows.Controls.DataGridCellInfo cellInfo = this.dgPlotList.CurrentCell;

            //CountがIndexにかかるのでcountIndexでガード
            if (cellInfo.Column != null &&
                dgPlotList.Items.IndexOf(dgPlotList.CurrentItem) >= 0)
            {
                //編集前の行データ(DataGrid内Index)
                oldData.iRow = dgPlotList.Items.IndexOf(dgPlotList.CurrentItem);
                // The row index comes from looking up CurrentItem and the column from
                // DisplayIndex. Every branch below uses these two values to restore the current
                // cell.
                oldData.iCol = cellInfo.Column.DisplayIndex;
                // The line value is taken from the current cell's item, before the grid writes the
                // edited text into the row.
                ViewModel.PlotListViewModel.stPlotListRowData plotListRowData = (ViewModel.PlotListViewModel.stPlotListRowData)cellInfo.Item;
                oldData.strLine = plotListRowData.strLine;
                
                //編集後の行列番号保存
                newData.iRow = e.Row.GetIndex();
                // newData comes from the row and column that raised the event. The view-model
                // commands receive newData, so they act on the row being edited, while focus is
                // restored from oldData.
                newData.iCol = e.Column.DisplayIndex;
                //編集後の行データ(DataGrid内Index)
                ViewModel.PlotListViewModel.stPlotListRowData nowPlotListRowData = (ViewModel.PlotListViewModel.stPlotListRowData)e.Row.Item;
                // newData.strLine comes from the edited row's item, just as oldData.strLine came
                // from the current cell's item.
                newData.strLine = nowPlotListRowData.strLine;

                // GetIndex returns -1 for a row that has no index in the grid. Only rows with a
                // non-negative index enter the column switch and set bEdit.
                if (e.Row.GetIndex() >= 0)
                {
                    this.bEdit = true;

                    // The switch tests DisplayIndex, the column's position on screen, against the
                    // enum values. This is why the enum order must follow the visible column
                    // order.
                    switch (e.Column.DisplayIndex)
                    {
                        //形名の入力チェックを行う
                        //形名PlotDataが紐付いていない段も内部的にはPlotDataないはずなのでそこ対策
                        case (int)ePlotListColumnHeader.COLUMN_UNIT:
                            // Needs the column's editing element to be a TextBox. With any other
                            // editor pTextBox is null, and the text comparisons below throw.
                            TextBox pTextBox = e.EditingElement as TextBox;
                            ViewModel.PlotListViewModel.stPlotListRowData currentStRow = (ViewModel.PlotListViewModel.stPlotListRowData)e.Row.Item;

                            Model.PlotListManager plotListManager = Model.PlotListManager.Instance;
                            // stCurRow is read from the model, which the grid has not yet updated.
                            // Comparing its unit name with the TextBox text therefore shows what
                            // the user actually changed.
                            Model.PlotListManager.stRowData stCurRow = plotListManager.GetRowData(e.Row.GetIndex());
                            bool bEditUnit = false;
                            Model.PlotListManager.stRowData stRow;
                            System.Windows.Controls.DataGridCellInfo currentCell;
                            //形名一文字削除対応
                            if (stCurRow.strUnitName == "" && pTextBox.Text != "")
                            {
                                // Empty model value and non-empty text means a new unit name. For
                                // example, a stored "" and typed "AB12" goes on to the SplData
                                // check and the search.
                                bEditUnit = true;
                            }
                            else if (stCurRow.strUnitName != "" && pTextBox.Text == "")
                            {
                                    //PlotData紐づいているPosition、ItemID削除
                                    bEditUnit = false;
                                    //行データ様に使いまわす
                                    stRow = new Model.PlotListManager.stRowData();
                                    // Position-related fields and the plot display flag are copied
                                    // from the grid row. Every descriptive field is emptied, the
                                    // spec array gets ten empty slots, and the scale becomes 0.
                                    // DeleteRowDataCmd receives this cleared row.
                                    stRow.iRow = currentStRow.iRow;
                                    stRow.iFrameRow = currentStRow.iFrameRow;
                                    stRow.iFrameCol = currentStRow.iFrameCol;
                                    stRow.iLinePos = currentStRow.iLinePos;
                                    stRow.strPosition = currentStRow.strPos;
                                    stRow.strSymbol = "";
                                    stRow.strUnitName = "";
                                    stRow.strProductName = "";
                                    stRow.strDXFFile = "";
                                    stRow.strBrightScope = "";
                                    stRow.bIsBrightScopeDisplay = false;
                                    stRow.bIsDisplayEquivalent = false;
                                    stRow.bIsDisplayPlot = currentStRow.bIsDisplayPlot;
                                    stRow.strSpec = new string[] { "", "", "", "", "", "", "", "", "", "" };
                                    stRow.dblScale = 0.000;
                                    // bEditUnit stays false on this path, so after the row is
                                    // cleared the break further down skips the SplData check and
                                    // the search.
                                    viewModel.DeleteRowDataCmd.Execute(stRow);

                                    //新規入力行はない（CanUserAddRows=False）ので、最終行も編集した行に戻す
                                    if (oldData.iRow != dgPlotList.Items.Count - 1)
                                    {
                                        //フォーカスあてるものを更新
                                        currentCell = new DataGridCellInfo(
                                        this.dgPlotList.Items[oldData.iRow],
                                        this.dgPlotList.Columns[oldData.iCol]);
                                    } else if (dgPlotList.Items.Count == 1) {
                                        // Each branch of this if chain builds the cell at
                                        // oldData.iRow and oldData.iCol. Focus goes back to the
                                        // edited cell whether it is the last row, the only row or
                                        // any other row.
                                        currentCell = new DataGridCellInfo(
                                        this.dgPlotList.Items[oldData.iRow],
                                        this.dgPlotList.Columns[oldData.iCol]);
                                    } else {
                                        currentCell = new DataGridCellInfo(
                                        this.dgPlotList.Items[oldData.iRow],
                                        this.dgPlotList.Columns[oldData.iCol]);
                                    }
                                    //フォーカスを合わせる
                                    dgPlotList.CurrentCell = currentCell;
                            }
                            else if (stCurRow.strUnitName == "" && pTextBox.Text == "")
                            {
                                //バグ回避に出る反応無害なイレギュラーなので処理不要
                                bEditUnit = false;
                            }
                            else if (stCurRow.strUnitName != "" && pTextBox.Text != "")
                            {
                                // The comparison is case-sensitive. Stored "AB12" against typed
                                // "ab12" counts as a change and triggers a new search, which
                                // uppercases the text to "AB12" again.
                                if (stCurRow.strUnitName == pTextBox.Text)
                                {
                                    //値に変化はなし、再描画も不要
                                    bEditUnit = false;
                                }
                                else
                                {
                                    //値の変化あり、再描画必要
                                    bEditUnit = true;
                                }
                            }

                            // The unit was cleared, stayed empty or stayed the same, so no file
                            // check or search is needed. Only a new or changed name goes past this
                            // break.
                            if (bEditUnit == false) break;

                            //入力チェック
                            if (!JALRALOR.StaticClass.SplDataCSV.SplDataExist(pathSettings.str1stPath))
                            {
                                //SplData.csvファイル無し
                                MessageBox.Show(pathSettings.str1stPath + "にSplData.csvが\n見つかりません。"
                                                , "SplData.csvエラー", MessageBoxButton.OK, MessageBoxImage.Hand);

                                //NULL値でリストの更新
                                viewModel.UnitEditWithUnMatchCmd.Execute(newData);

                                //エラーが出た後、続けて同じ操作をし続けたらCurrentRowがずれる対策
                                if (oldData.iRow != dgPlotList.Items.Count - 1)
                                {
                                    currentCell = new DataGridCellInfo(
                                    this.dgPlotList.Items[oldData.iRow],
                                    this.dgPlotList.Columns[oldData.iCol]);
                                }else if (dgPlotList.Items.Count == 1) {
                                    currentCell = new DataGridCellInfo(
                                    this.dgPlotList.Items[oldData.iRow],
                                    this.dgPlotList.Columns[oldData.iCol]);
                                } else {
                                    currentCell = new DataGridCellInfo(
                                    this.dgPlotList.Items[oldData.iRow],
                                    this.dgPlotList.Columns[oldData.iCol]);
                                }

                                // Focus returns to the grid before the current cell is set, so the
                                // cell at oldData is both current and focused after the error
                                // message closes.
                                dgPlotList.Focus();
                                dgPlotList.CurrentCell = currentCell;
                                // With the SplData file missing under the first path, no search is
                                // attempted. The row has already been updated as unmatched, and
                                // the match, partial and not-found handling below does not run.
                                return;
                            }

                            // The typed text is searched in upper case, so "ab12" and "AB12" give
                            // the same result. The result decides which of the three branches
                            // below runs.
                            Model.SearchingManager.eResult eResult = viewModel.mSearchingMgr.SerchingSplData(pTextBox.Text.ToUpper());
                            Model.SearchingManager.stSplResult stParam;

                            // An exact match takes its values from GetSplResult, and the row is
                            // updated through UnitEditWithMatchCmd.
                            if (eResult == Model.SearchingManager.eResult.MATCH)
                            {
                                //元々編集入力後に入力値チェックがこのイベントに移行するまで
                                //途中で数秒の間があることがあったので対策

                                //見つかったSplDataの値を取得
                                stParam = viewModel.mSearchingMgr.GetSplResult();

                                //DXFファイルが存在しなくても登録は止めない
                                if (!StaticClass.DXFFileIO.DXFFileExist(pathSettings.str1stPath + "\\" + stParam.strDXFName + ".dxf")
                                    && !StaticClass.DXFFileIO.DXFFileExist(pathSettings.str2ndPath + "\\" + stParam.strDXFName + ".dxf"))
                                {
                                    // Each path is built as folder plus a backslash plus the DXF
                                    // name plus ".dxf". The message appears only when neither the
                                    // first-path nor the second-path file exists.
                                    MessageBox.Show("第1パス、第2パス共に該当するDXFファイルが存在しません。"
                                                , "DXFファイルエラー", MessageBoxButton.OK, MessageBoxImage.Hand);
                                    // Registration continues without a drawing: the match result
                                    // is kept, and only its DXF name is blanked before it is
                                    // passed on.
                                    stParam.strDXFName = "";
                                }

                                //Excel形式から受け取った編集値に更新
                                newData.oParam = stParam;
                                // oParam carries the whole match result, with the DXF name
                                // possibly blanked, to UnitEditWithMatchCmd.
                                viewModel.UnitEditWithMatchCmd.Execute(newData);

                                //編集後、Enterでブレたフォーカス戻す
                                if (oldData.iRow != dgPlotList.Items.Count - 1)
                                {
                                    currentCell = new DataGridCellInfo(
                                    this.dgPlotList.Items[oldData.iRow],
                                    this.dgPlotList.Columns[oldData.iCol]);
                                }else if (dgPlotList.Items.Count == 1) {
                                    currentCell = new DataGridCellInfo(
                                    this.dgPlotList.Items[oldData.iRow],
                                    this.dgPlotList.Columns[oldData.iCol]);
                                } else {
                                    currentCell = new DataGridCellInfo(
                                    this.dgPlotList.Items[oldData.iRow],
                                    this.dgPlotList.Columns[oldData.iCol]);
                                }
                                dgPlotList.CurrentCell = currentCell;
                            }
                            else if (eResult == Model.SearchingManager.eResult.PARTIAL)
                            {
                                //元々編集入力後に入力値チェックがこのイベントに移行するまで
                                //途中で数秒の間があることがあったので対策

                                //「現在の入力値から始まる形名の中から検索するが、
                                //入力代名形名を指定」した場合は強制登録し
                                //登録形名あたるSplDataの値を取得
                                string strDefaultValue = "";
                                // Opens the search window as a modal dialog owned by this window.
                                // It receives the edited row index, true and an empty default
                                // string. The code below branches on its ShowDialog result.
                                SearchingWindow searchWindow = new SearchingWindow(newData.iRow, true, strDefaultValue);
                                searchWindow.Owner = this;
                                // ShowDialog returns a nullable bool. Only true counts as the
                                // register button; false and null both take the else branch.
                                bool? bResult = searchWindow.ShowDialog();
                                if (bResult == true)
                                {
                                    //登録ボタンが押された

                                    //入力値と一致する形名の登録が選択されたか
                                    //見つけてなかったら現時点で入力されてる値で登録(検索ワード)
                                    newData.oParam = pTextBox.Text;
                                    // On registration, the text is passed exactly as typed, not
                                    // uppercased, to UnitEditWithPartialCmd.
                                    viewModel.UnitEditWithPartialCmd.Execute(newData);
                                }
                                else
                                {
                                    //キャンセルボタンが押された
                                    //前の値のままの名称を元に描画処理行ってほしい
                                    //入力値代名形名指定専用の処理とする
                                    if (bManualCancel == true)
                                    {
                                        //NULL値でリストの更新
                                        viewModel.UnitEditWithUnMatchCmd.Execute(newData);
                                        // bManualCancel is reset right after it is used, so a
                                        // later cancel does not repeat the unmatched update unless
                                        // the flag is set to true again.
                                        bManualCancel = false;
                                    }

                                    // Shows the missing-DXF message once when bDXFExist is false,
                                    // then restores the flag to true.
                                    if (bDXFExist == false)
                                    {
                                        //未入力で登録専用のチェック回避
                                        MessageBox.Show("第1パス、第2パス共に該当するDXFファイルが存在しません。"
                                                                , "DXFファイルエラー", MessageBoxButton.OK, MessageBoxImage.Hand);
                                        bDXFExist = true;
                                    }
                                }

                                //編集後、Enterでブレたフォーカス戻す
                                if (oldData.iRow != dgPlotList.Items.Count - 1)
                                {
                                    currentCell = new DataGridCellInfo(
                                    this.dgPlotList.Items[oldData.iRow],
                                    this.dgPlotList.Columns[oldData.iCol]);
                                }else if (dgPlotList.Items.Count == 1) {
                                    currentCell = new DataGridCellInfo(
                                    this.dgPlotList.Items[oldData.iRow],
                                    this.dgPlotList.Columns[oldData.iCol]);
                                } else {
                                    currentCell = new DataGridCellInfo(
                                    this.dgPlotList.Items[oldData.iRow],
                                    this.dgPlotList.Columns[oldData.iCol]);
                                }
                                // Both outcomes of the dialog come back here, so focus and the
                                // current cell return to the edited cell whether the user
                                // registered or cancelled.
                                dgPlotList.Focus();
                                dgPlotList.CurrentCell = currentCell;
                            }
                            else
                            {
                                // Reached when the search returns neither MATCH nor PARTIAL. The
                                // user chooses between manual registration of the typed text and
                                // an unmatched update.
                                MessageBoxResult check = MessageBox.Show(
                                "該当機種が見つかりませんでした。\nマニュアル登録しますか？",
                                "形名検索",
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Asterisk);

                                // Yes sends the text as typed to UnitEditWithPartialCmd, the same
                                // command used after the partial-match dialog. No updates the row
                                // as unmatched.
                                if (check == MessageBoxResult.Yes)
                                {
                                    //登録形名あたるSplDataの値を取得
                                    newData.oParam = pTextBox.Text;
                                    viewModel.UnitEditWithPartialCmd.Execute(newData);
                                }
                                else
                                {
                                    //NULL値でリストの更新
                                    viewModel.UnitEditWithUnMatchCmd.Execute(newData);
                                }

                                //編集後、Enterでブレたフォーカス戻す
                                if (oldData.iRow != dgPlotList.Items.Count - 1)
                                {
                                    currentCell = new DataGridCellInfo(
                                    this.dgPlotList.Items[oldData.iRow],
                                    this.dgPlotList.Columns[oldData.iCol]);
                                }else if (dgPlotList.Items.Count == 1) {
                                    currentCell = new DataGridCellInfo(
                                    this.dgPlotList.Items[oldData.iRow],
                                    this.dgPlotList.Columns[oldData.iCol]);
                                } else {
                                    currentCell = new DataGridCellInfo(
                                    this.dgPlotList.Items[oldData.iRow],
                                    this.dgPlotList.Columns[oldData.iCol]);
                                }
                                // Focus is restored after either answer, so the next keystroke
                                // goes to the edited cell.
                                dgPlotList.Focus();
                                dgPlotList.CurrentCell = currentCell;
                            }

                            break;
                        
                        //一致した機種DXFファイル
                        case (int)ePlotListColumnHeader.COLUMN_PLOTDATA:
                            //枠の編集した列にフォーカス当てたのに
                            //元々のbakupの列のDXF編集しようとすることあるので
                            TextBox pPlotTextBox = e.EditingElement as TextBox;

                            //いったん編集前の値に戻す
                            Model.PlotListManager plotListMgrEdit = Model.PlotListManager.Instance;
                            //編集後の値
                            Model.PlotListManager.stRowData stPlotCurRow = plotListMgrEdit.GetRowData(e.Row.GetIndex());

                            //プレビューに擬似DXFを使っているので
                            //埋まっている枠は多いコールしてるから
                            if (stPlotCurRow.strDXFFile != "" && pPlotTextBox.Text != "")
                            {
                                //一致してないことはない前提
                                if (stPlotCurRow.strDXFFile == pPlotTextBox.Text)
                                {
                                    //ガード
                                    bool bFileExist_1st = 
                                        StaticClass.DXFFileIO.DXFFileExist(pathSettings.str1stPath + "\\" + pPlotTextBox.Text + ".dxf");
                                    // An unchanged, non-empty DXF name that exists under the first
                                    // path ends the edit here. No command runs and focus is not
                                    // moved. The second path is checked only when the first
                                    // misses.
                                    if (bFileExist_1st == true) { return; }
                                    
                                    bool bFileExist_2nd =
                                        StaticClass.DXFFileIO.DXFFileExist(pathSettings.str2ndPath + "\\" + pPlotTextBox.Text + ".dxf");
                                    // The same early return applies when the unchanged name exists
                                    // under the second path.
                                    if (bFileExist_2nd == true) { return; }

                                    //プレビュー描画のみ
                                    newData.oParam = "";
                                    // The name is unchanged but found under neither path.
                                    // DXFFileEditCancelCmd then runs with an empty parameter, and
                                    // the method returns before the focus restore further down.
                                    viewModel.DXFFileEditCancelCmd.Execute(newData);
                                    return;
                                }
                            }

                            // Reached when either the stored or the typed DXF name is empty, or
                            // when they differ. For example, stored "" and typed "X" arrive here,
                            // as do stored "A" and typed "".
                            string strEditDXF = pPlotTextBox.Text;
                            // The model row is read again through the view model's manager, using
                            // the same row index as stPlotCurRow.
                            Model.PlotListManager.stRowData stDXFCurRow =
                                viewModel.mPlotListMgr.GetRowData(newData.iRow);

                            // The case-sensitive comparison uses the text as typed, but
                            // DXFFileEditCmd receives it uppercased. An edit that matches the
                            // stored name exactly sends nothing.
                            if (strEditDXF != stDXFCurRow.strDXFFile)
                            {
                                //登録形名のDXFをプレビューに描画&登録形名の再描画
                                viewModel.DXFFileEditCmd.Execute(strEditDXF.ToUpper());

                                //DXF変更があった場合はReductionとる前に
                                //枠選択させとく
                                SearchingWindow searchWindow = new SearchingWindow(newData.iRow, false, strEditDXF);
                                // The dialog gets the edited row index, false and the new DXF name
                                // as the starting value. It runs only when the name changed.
                                searchWindow.Owner = this;
                                bool? bResult = searchWindow.ShowDialog();

                                // When the dialog returns true, DXFFileEditCancelCmd runs with an
                                // empty parameter. When it returns false or null, nothing more is
                                // sent for this edit.
                                if (bResult == true)
                                {
                                    //編集した列の値に置き換える
                                    //キャンセルボタンが押された
                                    //前の値のままの名称を元に描画処理行ってほしい
                                    newData.oParam = "";
                                    viewModel.DXFFileEditCancelCmd.Execute(newData);
                                }
                            }

                            //必ずキャンセルボタンは存在するから対策しない
                            //編集後、Enterでブレたフォーカス戻す
                            if (oldData.iRow != dgPlotList.Items.Count - 1)
                            {
                                currentCell = new DataGridCellInfo(
                                this.dgPlotList.Items[oldData.iRow],
                                this.dgPlotList.Columns[oldData.iCol]);
                            }else if (dgPlotList.Items.Count == 1) {
                                currentCell = new DataGridCellInfo(
                                this.dgPlotList.Items[oldData.iRow],
                                this.dgPlotList.Columns[oldData.iCol]);
                            } else {
                                currentCell = new DataGridCellInfo(
                                this.dgPlotList.Items[oldData.iRow],
                                this.dgPlotList.Columns[oldData.iCol]);
                            }
                            // The focus restore runs for changed names and for the cases where one
                            // side was empty, but not after the early returns above.
                            dgPlotList.Focus();
                            dgPlotList.CurrentCell = currentCell;
                            break;

                        //照度データ入力チェック
                        case (int)ePlotListColumnHeader.COLUMN_BRIGHT_SCOPE:
                            TextBox pBsTextBox = e.EditingElement as TextBox;
                            string bs_csv_name = pBsTextBox.Text;

                            // An empty or null name skips the file check and goes straight to
                            // BrightScopeEditCmd with that empty value.
                            if (bs_csv_name != null && bs_csv_name != "")
                            {
                                Model.SettingsManager.stPathSettings pathSettings_BS = viewModel.mSettingsMgr.GetPathSettingsData();
                                // Example: a first path P and a typed name X give
                                // P\BRIGHTSCOPE\X.csv. The second path is not consulted for this
                                // file.
                                string strBsCsvPath = pathSettings_BS.str1stPath + "\\BRIGHTSCOPE\\" + bs_csv_name + ".csv";
                                bool bsCsvExist = StaticClass.BrightScopeCSV.BrightScopeCSVExist(strBsCsvPath);
                                if (bsCsvExist == false)
                                {
                                    MessageBox.Show("照度範囲ファイルがありません。"
                                            , "照度範囲ﾃﾞｰﾀ名 エラー", MessageBoxButton.OK, MessageBoxImage.Hand);

                                    // A missing CSV returns before BrightScopeEditCmd and before
                                    // the focus restore. The edit is not cancelled, so only the
                                    // model is left without the new name.
                                    return;
                                }
                            }

                            //MOで登録名が消される対策し
                            //毎回弾かれるようにものを作った
                            newData.oParam = bs_csv_name;
                            // Runs for every name that reaches this point: an empty one, or one
                            // whose CSV exists.
                            viewModel.BrightScopeEditCmd.Execute(newData);

                            //編集後、Enterでブレたフォーカス戻す
                            if (oldData.iRow != dgPlotList.Items.Count - 1)
                            {
                                currentCell = new DataGridCellInfo(
                                this.dgPlotList.Items[oldData.iRow],
                                this.dgPlotList.Columns[oldData.iCol]);
                            }else if (dgPlotList.Items.Count == 1) {
                                currentCell = new DataGridCellInfo(
                                this.dgPlotList.Items[oldData.iRow],
                                this.dgPlotList.Columns[oldData.iCol]);
                            } else {
                                currentCell = new DataGridCellInfo(
                                this.dgPlotList.Items[oldData.iRow],
                                this.dgPlotList.Columns[oldData.iCol]);
                            }
                            dgPlotList.Focus();
                            dgPlotList.CurrentCell = currentCell;
                            // The bright-scope branch, like the others, restores focus to the cell
                            // saved in oldData before breaking.
                            break;

                        //符号編集
                        case (int)ePlotListColumnHeader.COLUMN_SYMBOL:
                            TextBox pSymbolTextBox = e.EditingElement as TextBox;
                            string strSymbolValue = pSymbolTextBox.Text;

                            //Enter決定で登録
                            newData.oParam = strSymbolValue;
                            // The symbol text is passed as typed, with no checks and no case
                            // change, to SymbolEditCmd.
                            viewModel.SymbolEditCmd.Execute(newData);

                            if (oldData.iRow != dgPlotList.Items.Count - 1)
                            {
                                currentCell = new DataGridCellInfo(
                                this.dgPlotList.Items[oldData.iRow],
                                this.dgPlotList.Columns[oldData.iCol]);
                            }else if (dgPlotList.Items.Count == 1) {
                                currentCell = new DataGridCellInfo(
                                this.dgPlotList.Items[oldData.iRow],
                                this.dgPlotList.Columns[oldData.iCol]);
                            } else {
                                currentCell = new DataGridCellInfo(
                                this.dgPlotList.Items[oldData.iRow],
                                this.dgPlotList.Columns[oldData.iCol]);
                            }
                            // Only the current cell is reset here; unlike the unit and DXF
                            // branches, there is no Focus call first.
                            dgPlotList.CurrentCell = currentCell;
                            break;

                        //品名編集
                        case (int)ePlotListColumnHeader.COLUMN_PRODUCT:
                            TextBox pProductTextBox = e.EditingElement as TextBox;
                            string strProductValue = pProductTextBox.Text;

                            //Enter決定で登録
                            newData.oParam = strProductValue;
                            // The product text is passed as typed, with no checks, to
                            // ProductEditCmd, and the current cell then returns to oldData.
                            viewModel.ProductEditCmd.Execute(newData);

                            if (oldData.iRow != dgPlotList.Items.Count - 1)
                            {
                                currentCell = new DataGridCellInfo(
                                this.dgPlotList.Items[oldData.iRow],
                                this.dgPlotList.Columns[oldData.iCol]);
                            }else if (dgPlotList.Items.Count == 1) {
                                currentCell = new DataGridCellInfo(
                                this.dgPlotList.Items[oldData.iRow],
                                this.dgPlotList.Columns[oldData.iCol]);
                            } else {
                                currentCell = new DataGridCellInfo(
                                this.dgPlotList.Items[oldData.iRow],
                                this.dgPlotList.Columns[oldData.iCol]);
                            }
                            dgPlotList.CurrentCell = currentCell;
                            break;

                        default:
                            this.bEdit = false;
                            // Setting Cancel stops the grid from committing the edit. Every column
                            // without its own case (position, line, the three checkboxes, scale,
                            // zoom, reduction) keeps its previous value.
                            e.Cancel = true;
                            break;
                    }
                }
            }
        }

        private void dgPlotList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                System.Windows.Controls.DataGridCellInfo cellInfo = this.dgPlotList.CurrentCell;
                int iKeyRow = dgPlotList.Items.IndexOf(dgPlotList.CurrentItem);
                int iKeyCol = cellInfo.Column != null ? cellInfo.Column.DisplayIndex : -1;
            }
        }

        /// <summary>
        /// Spec入力に移る
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSpecEdit_Click(object sender, RoutedEventArgs e)
        {
            // Reads the target row from CurrentRow, passes the matching unit, product and spec
            // values to a modal SpecEditWindow, and then restores the current cell and redraws the
            // whole preview.
            ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
            Model.PlotListManager mPlotListMgr = Model.PlotListManager.Instance;

            //対象行データ
            int iTargetRow = viewModel.CurrentRow;
            //そこから連動しているUnitName, ProductNameを得る
            string strUnitName = "";
            string strProductName = "";
            // These initial values are always replaced, because GetSpecEditData fills all three
            // through out parameters. The array has ten slots, the same size the clear-unit path
            // in CellEditEnding uses.
            string[] strSpecList = new string[] { "", "", "", "", "", "", "", "", "", "" };

            //CurrentRowでSpec入力する行の情報取得
            mPlotListMgr.GetSpecEditData(iTargetRow, out strUnitName, out strProductName, out strSpecList);

            //SpecTable検索実行フラグ保管
            bool bIsSpecTableSearch = true;
            // ClickSpecEditCmd runs with true before the dialog opens, so the view model already
            // holds that value while the spec window is shown.
            viewModel.ClickSpecEditCmd.Execute(bIsSpecTableSearch);

            //スペック入力ウィンドウ開いて
            JALRALOR.SpecEditWindow specEditWindow = new SpecEditWindow(iTargetRow, strSpecList, strUnitName, strProductName);
            specEditWindow.Owner = this;
            // ShowDialog blocks until the spec window closes. The cell restore and the redraw
            // below therefore see any changes made in it.
            specEditWindow.ShowDialog();

            // CurrentRow and CurrentColumn are read after the dialog closes, and both must still
            // be valid indexes into the grid.
            var currentCellInfo = new DataGridCellInfo(
                                    this.dgPlotList.Items[viewModel.CurrentRow],
                                    this.dgPlotList.Columns[viewModel.CurrentColumn]);

            // The grid is focused before its current cell is set, so keyboard input lands on the
            // restored cell.
            dgPlotList.Focus();
            this.dgPlotList.CurrentCell = currentCellInfo;

            //プレビュー書き換え
            viewModel.DrawPreviewCmd.Execute(cnvPlotPreview);
        }

        /// <summary>
        /// 選択セル変更イベントメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgPlotList_SelectedCellsChanged(object sender, System.Windows.Controls.SelectedCellsChangedEventArgs e)
        {
            // Tells the view model the position of the current cell whenever cells are added to
            // the selection, then redraws the full preview.
            ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;

            System.Windows.Controls.DataGridCellInfo cellInfo = this.dgPlotList.CurrentCell;
            
            //CountがIndexにかかるのでcountIndexしてる
            if (e.AddedCells.Count != 0)
            {
                // A change that only removes cells, such as clearing the selection, has no added
                // cells and never reaches this lookup.
                int iRowIndex = dgPlotList.Items.IndexOf(dgPlotList.CurrentItem);

                // Skips the update while CurrentItem is not in Items (index -1).
                if (iRowIndex >= 0)
                {
                    //IndexNGになる可能性ある
                    ViewModel.PlotListViewModel.stDataGridPosition oData = new ViewModel.PlotListViewModel.stDataGridPosition();

                    oData.iRowPosition = dgPlotList.Items.IndexOf(dgPlotList.CurrentItem);
                    // The column is the current cell's DisplayIndex, the same convention that the
                    // edit switch and the checkbox handlers use.
                    oData.iColumnPosition = cellInfo.Column.DisplayIndex;
                    // The position is passed to the view model first, and the full redraw follows
                    // it.
                    viewModel.SelectCellChangeCmd.Execute(oData);

                    //枠の再描画関係なく描画をして正確な表示を保つ
                    viewModel.DrawPreviewCmd.Execute(cnvPlotPreview);
                }
            }
        }

        /// <summary>
        /// プレビューウィンドウが開いた時イベントメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JalralorPlotListWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // From here on the checkbox and zoom handlers respond. Before Loaded, any Checked or
            // Unchecked events raised while rows bind are ignored.
            bDisp = true; //チェックボックスが常にチェックされる対策

            //プレビューを描画する
            ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
            // OnLoadCommand receives the preview canvas as its parameter, so the first drawing
            // happens only once the window has loaded.
            viewModel.OnLoadCommand.Execute(cnvPlotPreview);
        }

        /// <summary>
        /// 照度HUポップアップ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IsBSDisplay_Checked(object sender, RoutedEventArgs e)
        {
            // Checking a bright-scope box updates the model only when the event comes from the
            // current row's checkbox in the bright-scope column. It then redraws and restores the
            // current cell.
            if (sender is CheckBox)
            {
                ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
                ViewModel.PlotListViewModel.stCheckBoxData CBData = new ViewModel.PlotListViewModel.stCheckBoxData();

                // Does nothing before the window has loaded; see bDisp.
                if (bDisp == true)
                {
                    System.Windows.Controls.DataGridCellInfo cellInfo = this.dgPlotList.CurrentCell;

                    //CountがIndexにかかるのでcountIndexしてる
                    if (cellInfo.Column != null)
                    {
                        //Indexは合わせて取っておく
                        int iCbRow = dgPlotList.Items.IndexOf(dgPlotList.CurrentItem);
                        // Row and column are taken from the grid's current cell and not from the
                        // sender, so clicking a box first makes its cell current.
                        int iCbCol = cellInfo.Column.DisplayIndex;

                        // A Checked event counts only when it comes from the current cell's own
                        // checkbox (this column, current row). Checked also fires when rows are
                        // realized or rebound, and this test keeps those cases from changing the
                        // model.
                        if (iCbRow >= 0 && iCbCol == (int)ePlotListColumnHeader.COLUMN_BS_DISPLAY && ((CheckBox)sender).DataContext == dgPlotList.CurrentItem)
                        {
                            CBData.iCol = iCbCol;
                            CBData.iRow = iCbRow;
                            CBData.bParam = true;

                            // When the model already has the flag set, the command and the redraw
                            // are skipped. For example, rebinding a checked row does not run them
                            // again.
                            if (viewModel.mPlotListMgr.GetRowData(iCbRow).bIsBrightScopeDisplay == true)
                            {
                                return; //不要な実行を省く
                            }
                            
                            //コマンドにパラメータ代入
                            viewModel.IsBrightScopeDispCmd.Execute(CBData);

                            //特化プレビュー描画処理追加
                            viewModel.DrawPreviewCmd.Execute(cnvPlotPreview);

                            //描画が終わったらフォーカス合わせる
                            dgPlotList.Focus();
                            // Focus and the current cell return to the cell captured before the
                            // command, since the command and the redraw run in between.
                            dgPlotList.CurrentCell = cellInfo;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors the Checked handler with bParam false. It has no early exit for a flag that is
        /// already false, so every qualifying uncheck runs the command and the redraw.
        /// </summary>
        private void IsBSDisplay_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
                ViewModel.PlotListViewModel.stCheckBoxData CBData = new ViewModel.PlotListViewModel.stCheckBoxData();

                if (bDisp == true)
                {
                    System.Windows.Controls.DataGridCellInfo cellInfo = this.dgPlotList.CurrentCell;

                    //CountがIndexにかかるのでcountIndexしてる
                    if (cellInfo.Column != null)
                    {
                        //Indexは合わせて取っておく
                        int iCbRow = dgPlotList.Items.IndexOf(dgPlotList.CurrentItem);
                        int iCbCol = cellInfo.Column.DisplayIndex;

                        // Same three-part test as the Checked handler: a valid row, the
                        // bright-scope column, and a sender bound to the current item.
                        if (iCbRow >= 0 && iCbCol == (int)ePlotListColumnHeader.COLUMN_BS_DISPLAY && ((CheckBox)sender).DataContext == dgPlotList.CurrentItem)
                        {
                            CBData.iCol = iCbCol;
                            CBData.iRow = iCbRow;
                            CBData.bParam = false;

                            //コマンドにパラメータ代入
                            viewModel.IsBrightScopeDispCmd.Execute(CBData);

                            //特化プレビュー描画処理追加
                            viewModel.DrawPreviewCmd.Execute(cnvPlotPreview);

                            //描画が終わったらフォーカス合わせる
                            dgPlotList.Focus();
                            dgPlotList.CurrentCell = cellInfo;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 等価HUポップアップ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IsEquivalentDisplay_Checked(object sender, RoutedEventArgs e)
        {
            // Same pattern as the bright-scope handlers, applied to the equivalent column and
            // IsEquivalentDisplayCmd.
            if (sender is CheckBox)
            {
                ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
                ViewModel.PlotListViewModel.stCheckBoxData CBData = new ViewModel.PlotListViewModel.stCheckBoxData();

                if (bDisp == true)
                {
                    System.Windows.Controls.DataGridCellInfo cellInfo = this.dgPlotList.CurrentCell;

                    //CountがIndexにかかるのでcountIndexしてる
                    if (cellInfo.Column != null)
                    {
                        //Indexは合わせて取っておく
                        int iCbRow = dgPlotList.Items.IndexOf(dgPlotList.CurrentItem);
                        int iCbCol = cellInfo.Column.DisplayIndex;

                        if (iCbRow >= 0 && iCbCol == (int)ePlotListColumnHeader.COLUMN_EQUIVALENT && ((CheckBox)sender).DataContext == dgPlotList.CurrentItem)
                        {
                            CBData.iCol = iCbCol;
                            CBData.iRow = iCbRow;
                            CBData.bParam = true;

                            // A row already marked in the model skips the command and the redraw.
                            if (viewModel.mPlotListMgr.GetRowData(iCbRow).bIsDisplayEquivalent == true)
                            {
                                return; //不要な実行を省く
                            }

                            //コマンドにパラメータ代入
                            viewModel.IsEquivalentDisplayCmd.Execute(CBData);

                            //特化プレビュー描画処理追加
                            viewModel.DrawPreviewCmd.Execute(cnvPlotPreview);

                            //描画が終わったらフォーカス合わせる
                            dgPlotList.Focus();
                            dgPlotList.CurrentCell = cellInfo;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sends false for the equivalent flag whenever the current-cell test passes, then redraws
        /// and restores the cell.
        /// </summary>
        private void IsEquivalentDisplay_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
                ViewModel.PlotListViewModel.stCheckBoxData CBData = new ViewModel.PlotListViewModel.stCheckBoxData();

                if (bDisp == true)
                {
                    System.Windows.Controls.DataGridCellInfo cellInfo = this.dgPlotList.CurrentCell;

                    //CountがIndexにかかるのでcountIndexしてる
                    if (cellInfo.Column != null)
                    {
                        //Indexは合わせて取っておく
                        int iCbRow = dgPlotList.Items.IndexOf(dgPlotList.CurrentItem);
                        int iCbCol = cellInfo.Column.DisplayIndex;

                        if (iCbRow >= 0 && iCbCol == (int)ePlotListColumnHeader.COLUMN_EQUIVALENT && ((CheckBox)sender).DataContext == dgPlotList.CurrentItem)
                        {
                            CBData.iCol = iCbCol;
                            CBData.iRow = iCbRow;
                            CBData.bParam = false;

                            //コマンドにパラメータ代入
                            viewModel.IsEquivalentDisplayCmd.Execute(CBData);

                            //特化プレビュー描画処理追加
                            viewModel.DrawPreviewCmd.Execute(cnvPlotPreview);

                            //描画が終わったらフォーカス合わせる
                            dgPlotList.Focus();
                            dgPlotList.CurrentCell = cellInfo;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// プロットHUポップアップ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IsPlotDisplay_Checked(object sender, RoutedEventArgs e)
        {
            // Same pattern for the plot display column and IsPlotDisplayCmd, with true as the
            // parameter.
            if (sender is CheckBox)
            {
                ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
                ViewModel.PlotListViewModel.stCheckBoxData CBData = new ViewModel.PlotListViewModel.stCheckBoxData();

                if (bDisp == true)
                {
                    System.Windows.Controls.DataGridCellInfo cellInfo = dgPlotList.CurrentCell;

                    //CountがIndexにかかるのでcountIndexしてる
                    if (cellInfo.Column != null)
                    {
                        //Indexは合わせて取っておく
                        int iCbRow = dgPlotList.Items.IndexOf(dgPlotList.CurrentItem);
                        int iCbCol = cellInfo.Column.DisplayIndex;

                        if (iCbRow >= 0 && iCbCol == (int)ePlotListColumnHeader.COLUMN_PLOT_DISPLAY && ((CheckBox)sender).DataContext == dgPlotList.CurrentItem)
                        {
                            CBData.iCol = iCbCol;
                            CBData.iRow = iCbRow;
                            CBData.bParam = true;

                            // Skips the work when the model's plot display flag is already true
                            // for the row.
                            if (viewModel.mPlotListMgr.GetRowData(iCbRow).bIsDisplayPlot == true)
                            {
                                return; //不要な実行を省く
                            }

                            //コマンドにパラメータ代入
                            viewModel.IsPlotDisplayCmd.Execute(CBData);

                            //特化プレビュー描画処理追加
                            viewModel.DrawPreviewCmd.Execute(cnvPlotPreview);

                            //描画が終わったらフォーカス合わせる
                            dgPlotList.Focus();
                            dgPlotList.CurrentCell = cellInfo;
                        }
                    }
                }
            }
        }        
        /// <summary>
        /// Sends false for the plot display flag on every qualifying uncheck, then redraws and
        /// restores the cell.
        /// </summary>
        private void IsPlotDisplay_Unchecked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
                ViewModel.PlotListViewModel.stCheckBoxData CBData = new ViewModel.PlotListViewModel.stCheckBoxData();

                if (bDisp == true)
                {
                    System.Windows.Controls.DataGridCellInfo cellInfo = this.dgPlotList.CurrentCell;

                    //CountがIndexにかかるのでcountIndexしてる
                    if (cellInfo.Column != null)
                    {
                        //Indexは合わせて取っておく
                        int iCbRow = dgPlotList.Items.IndexOf(dgPlotList.CurrentItem);
                        int iCbCol = cellInfo.Column.DisplayIndex;

                        if (iCbRow >= 0 && iCbCol == (int)ePlotListColumnHeader.COLUMN_PLOT_DISPLAY && ((CheckBox)sender).DataContext == dgPlotList.CurrentItem)
                        {
                            CBData.iCol = iCbCol;
                            CBData.iRow = iCbRow;
                            CBData.bParam = false;

                            //コマンドにパラメータ代入
                            viewModel.IsPlotDisplayCmd.Execute(CBData);

                            //特化プレビュー描画処理追加
                            viewModel.DrawPreviewCmd.Execute(cnvPlotPreview);

                            //描画が終わったらフォーカス合わせる
                            dgPlotList.Focus();
                            dgPlotList.CurrentCell = cellInfo;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ZOOMボタンチェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btZoom_Click(object sender, RoutedEventArgs e)
        {
            // Passes the current cell's row and DisplayIndex with bParam true to ZoomCmd. No
            // redraw or focus change happens in this handler.
            ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
            ViewModel.PlotListViewModel.stZoomData ZoomData = new ViewModel.PlotListViewModel.stZoomData();

            if (bDisp == true)
            {
                System.Windows.Controls.DataGridCellInfo cellInfo = this.dgPlotList.CurrentCell;

                //CountがIndexにかかるのでcountIndexしてる
                if (cellInfo.Column != null)
                {
                    //Indexは合わせて取っておく
                    int iZoomRow = dgPlotList.Items.IndexOf(dgPlotList.CurrentItem);
                    int iZoomCol = cellInfo.Column.DisplayIndex;

                    // Needs a current cell with a column and a CurrentItem found in Items;
                    // otherwise the click does nothing.
                    if (iZoomRow >= 0)
                    {
                        ZoomData.iCol = iZoomCol;
                        ZoomData.iRow = iZoomRow;
                        ZoomData.bParam = true;

                        //コマンドにパラメータ代入
                        viewModel.ZoomCmd.Execute(ZoomData);
                    }
                }
            }
        }

        /// <summary>
        /// Reduction
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btReduct_Click(object sender, RoutedEventArgs e)
        {
            // Counterpart of btZoom_Click. It sends the same position data with bParam false,
            // through ReductionCmd instead of ZoomCmd.
            ViewModel.PlotListViewModel viewModel = DataContext as ViewModel.PlotListViewModel;
            ViewModel.PlotListViewModel.stZoomData ZoomData = new ViewModel.PlotListViewModel.stZoomData();

            if (bDisp == true)
            {
                System.Windows.Controls.DataGridCellInfo cellInfo = this.dgPlotList.CurrentCell;

                //CountがIndexにかかるのでcountIndexしてる
                if (cellInfo.Column != null)
                {
                    //Indexは合わせて取っておく
                    int iZoomRow = dgPlotList.Items.IndexOf(dgPlotList.CurrentItem);
                    int iZoomCol = cellInfo.Column.DisplayIndex;

                    if (iZoomRow >= 0)
                    {
                        ZoomData.iCol = iZoomCol;
                        ZoomData.iRow = iZoomRow;
                        // bParam is false here and true in btZoom_Click; the two handlers
                        // otherwise build the same data.
                        ZoomData.bParam = false;

                        //コマンドにパラメータ代入
                        viewModel.ReductionCmd.Execute(ZoomData);
                    }
                }
            }

        }
        #region 
        #region Window
        #region 初期化メソッド

        private void JalralorPlotListWindow_Activated(object sender, EventArgs e)
        {
        }
        #endregion
        #endregion

        #region DataGrid
        #region 初期化メソッド
        private void dgPlotList_GotFocus(object sender, RoutedEventArgs e)
        {
        }
        private void dgPlotList_LostFocus(object sender, RoutedEventArgs e)
        {
        }
        private void dgPlotList_CurrentCellChanged(object sender, EventArgs e)
        {
        }
        private void dgPlotList_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
        }

        #endregion

        #region Class

        #region EventArgs

        private void dgPlotList_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void dgPlotList_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void dgPlotList_LoadingRow(object sender, DataGridRowEventArgs e)
        {
        }
        private void dgPlotList_AddingNewItem(object sender, AddingNewItemEventArgs e)
        {
        }
        private void dgPlotList_AutoGeneratedColumns(object sender, EventArgs e)
        {
        }
        private void dgPlotList_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
        }
        private void dgPlotList_ColumnDisplayIndexChanged(object sender, DataGridColumnEventArgs e)
        {
        }
        private void dgPlotList_ColumnHeaderDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
        }
        private void dgPlotList_ColumnHeaderDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
        }
        private void dgPlotList_ColumnHeaderDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
        }
        private void dgPlotList_ColumnReordered(object sender, DataGridColumnEventArgs e)
        {
        }
        private void dgPlotList_ColumnReordering(object sender, DataGridColumnReorderingEventArgs e)
        {
        }
        private void dgPlotList_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
        }
        private void dgPlotList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
        }
        private void dgPlotList_CopyingRowClipboardContent(object sender, DataGridRowClipboardEventArgs e)
        {
        }
        private void dgPlotList_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void dgPlotList_DragEnter(object sender, DragEventArgs e)
        {
        }
        private void dgPlotList_DragLeave(object sender, DragEventArgs e)
        {
        }
        private void dgPlotList_DragOver(object sender, DragEventArgs e)
        {
        }
        private void dgPlotList_Drop(object sender, DragEventArgs e)
        {
        }
        private void dgPlotList_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
        }
        private void dgPlotList_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
        private void dgPlotList_GotMouseCapture(object sender, MouseEventArgs e)
        {
        }
        private void dgPlotList_GotStylusCapture(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_GotTouchCapture(object sender, TouchEventArgs e)
        {
        }
        private void dgPlotList_Initialized(object sender, EventArgs e)
        {
        }
        private void dgPlotList_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
        }
        private void dgPlotList_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void dgPlotList_IsHitTestVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void dgPlotList_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void dgPlotList_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void dgPlotList_IsMouseCapturedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void dgPlotList_IsMouseCaptureWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void dgPlotList_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void dgPlotList_IsStylusCapturedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void dgPlotList_IsStylusCaptureWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void dgPlotList_IsStylusDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void dgPlotList_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void dgPlotList_KeyUp(object sender, KeyEventArgs e)
        {
        }
        private void dgPlotList_LayoutUpdated(object sender, EventArgs e)
        {
        }
        private void dgPlotList_LoadingRowDetails(object sender, DataGridRowDetailsEventArgs e)
        {
        }
        private void dgPlotList_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
        private void dgPlotList_LostMouseCapture(object sender, MouseEventArgs e)
        {
        }
        private void dgPlotList_LostStylusCapture(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_LostTouchCapture(object sender, TouchEventArgs e)
        {
        }
        private void dgPlotList_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
        }
        private void dgPlotList_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
        }
        private void dgPlotList_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
        }
        private void dgPlotList_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
        {
        }
        private void dgPlotList_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
        }
        private void dgPlotList_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
        }
        private void dgPlotList_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void dgPlotList_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void dgPlotList_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        private void dgPlotList_MouseLeave(object sender, MouseEventArgs e)
        {
        }
        private void dgPlotList_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void dgPlotList_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void dgPlotList_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        /// <summary>
        /// マウス右クリック入力イベントメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>
        /// DataGridコンテキストメニュー実装時は不要
        /// </remarks>
        private void dgPlotList_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// マウス右クリック解放イベントメソッド
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>
        /// DataGridコンテキストメニュー実装時は不要
        /// </remarks>
        private void dgPlotList_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void dgPlotList_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a right-button release whose Source is the grid itself is marked handled. This
            // stops it from continuing to other handlers on its route; releases from other sources
            // pass through.
            if (e.Source == this.dgPlotList &&
                        e.ChangedButton == System.Windows.Input.MouseButton.Right &&
                        e.RightButton == System.Windows.Input.MouseButtonState.Released)
            {
                //DataGrid全体での右クリックイベントを受け取らないようにしておく
                e.Handled = true;
            }
        }
        private void dgPlotList_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
        private void dgPlotList_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
        }
        private void dgPlotList_PreviewDragEnter(object sender, DragEventArgs e)
        {
        }
        private void dgPlotList_PreviewDragLeave(object sender, DragEventArgs e)
        {
        }
        private void dgPlotList_PreviewDragOver(object sender, DragEventArgs e)
        {
        }
        private void dgPlotList_PreviewDrop(object sender, DragEventArgs e)
        {
        }
        private void dgPlotList_PreviewGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
        }
        private void dgPlotList_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
        private void dgPlotList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
        private void dgPlotList_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }
        private void dgPlotList_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
        private void dgPlotList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
        private void dgPlotList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void dgPlotList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void dgPlotList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        private void dgPlotList_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }
        private void dgPlotList_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void dgPlotList_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        private void dgPlotList_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
        }
        private void dgPlotList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
        private void dgPlotList_PreviewQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
        }
        private void dgPlotList_PreviewStylusButtonDown(object sender, StylusButtonEventArgs e)
        {
        }
        private void dgPlotList_PreviewStylusButtonUp(object sender, StylusButtonEventArgs e)
        {
        }
        private void dgPlotList_PreviewStylusDown(object sender, StylusDownEventArgs e)
        {
        }
        private void dgPlotList_PreviewStylusInAirMove(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_PreviewStylusInRange(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_PreviewStylusMove(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_PreviewStylusOutOfRange(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_PreviewStylusSystemGesture(object sender, StylusSystemGestureEventArgs e)
        {
        }
        private void dgPlotList_PreviewStylusUp(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }
        private void dgPlotList_PreviewTouchDown(object sender, TouchEventArgs e)
        {
        }
        private void dgPlotList_PreviewTouchMove(object sender, TouchEventArgs e)
        {
        }
        private void dgPlotList_PreviewTouchUp(object sender, TouchEventArgs e)
        {
        }
        private void dgPlotList_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
        }
        private void dgPlotList_QueryCursor(object sender, QueryCursorEventArgs e)
        {
        }
        private void dgPlotList_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
        }
        private void dgPlotList_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
        }
        private void dgPlotList_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
        }
        private void dgPlotList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        private void dgPlotList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        private void dgPlotList_Sorting(object sender, DataGridSortingEventArgs e)
        {
        }
        private void dgPlotList_SourceUpdated(object sender, DataTransferEventArgs e)
        {
        }
        private void dgPlotList_StylusButtonDown(object sender, StylusButtonEventArgs e)
        {
        }
        private void dgPlotList_StylusButtonUp(object sender, StylusButtonEventArgs e)
        {
        }
        private void dgPlotList_StylusDown(object sender, StylusDownEventArgs e)
        {
        }
        private void dgPlotList_StylusEnter(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_StylusInAirMove(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_StylusInRange(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_StylusLeave(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_StylusMove(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_StylusOutOfRange(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_StylusSystemGesture(object sender, StylusSystemGestureEventArgs e)
        {
        }
        private void dgPlotList_StylusUp(object sender, StylusEventArgs e)
        {
        }
        private void dgPlotList_TargetUpdated(object sender, DataTransferEventArgs e)
        {
        }
        private void dgPlotList_TextInput(object sender, TextCompositionEventArgs e)
        {
        }
        private void dgPlotList_ToolTipClosing(object sender, ToolTipEventArgs e)
        {
        }
        private void dgPlotList_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
        }
        private void dgPlotList_TouchDown(object sender, TouchEventArgs e)
        {
        }
        private void dgPlotList_TouchEnter(object sender, TouchEventArgs e)
        {
        }
        private void dgPlotList_TouchLeave(object sender, TouchEventArgs e)
        {
        }
        private void dgPlotList_TouchMove(object sender, TouchEventArgs e)
        {
        }
        private void dgPlotList_TouchUp(object sender, TouchEventArgs e)
        {
        }
        private void dgPlotList_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        private void dgPlotList_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
        }
        private void dgPlotList_UnloadingRowDetails(object sender, DataGridRowDetailsEventArgs e)
        {
        }
        #endregion

        #endregion
        #endregion

        #region CheckBox
        #region 初期化メソッド
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region Class
        #region Events
        private void CheckBox_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
        }
        private void CheckBox_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
        }
        private void CheckBox_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void CheckBox_DragEnter(object sender, DragEventArgs e)
        {
        }
        private void CheckBox_DragLeave(object sender, DragEventArgs e)
        {
        }
        private void CheckBox_DragOver(object sender, DragEventArgs e)
        {
        }
        private void CheckBox_Drop(object sender, DragEventArgs e)
        {
        }
        private void CheckBox_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void CheckBox_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
        }
        private void CheckBox_GotFocus(object sender, RoutedEventArgs e)
        {
        }
        private void CheckBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
        private void CheckBox_GotMouseCapture(object sender, MouseEventArgs e)
        {
        }
        private void CheckBox_GotStylusCapture(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_GotTouchCapture(object sender, TouchEventArgs e)
        {
        }
        private void CheckBox_Indeterminate(object sender, RoutedEventArgs e)
        {
        }
        private void CheckBox_Initialized(object sender, EventArgs e)
        {
        }
        private void CheckBox_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void CheckBox_IsHitTestVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void CheckBox_IsKeyboardFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void CheckBox_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void CheckBox_IsMouseCapturedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void CheckBox_IsMouseCaptureWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void CheckBox_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void CheckBox_IsStylusCapturedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void CheckBox_IsStylusCaptureWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void CheckBox_IsStylusDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void CheckBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        private void CheckBox_KeyDown(object sender, KeyEventArgs e)
        {
        }
        private void CheckBox_KeyUp(object sender, KeyEventArgs e)
        {
        }
        private void CheckBox_LayoutUpdated(object sender, EventArgs e)
        {
        }
        private void CheckBox_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void CheckBox_LostFocus(object sender, RoutedEventArgs e)
        {
        }
        private void CheckBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
        private void CheckBox_LostMouseCapture(object sender, MouseEventArgs e)
        {
        }
        private void CheckBox_LostStylusCapture(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_LostTouchCapture(object sender, TouchEventArgs e)
        {
        }
        private void CheckBox_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
        }
        private void CheckBox_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
        }
        private void CheckBox_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
        }
        private void CheckBox_ManipulationInertiaStarting(object sender, ManipulationInertiaStartingEventArgs e)
        {
        }
        private void CheckBox_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
        }
        private void CheckBox_ManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
        }
        private void CheckBox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void CheckBox_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void CheckBox_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        private void CheckBox_MouseLeave(object sender, MouseEventArgs e)
        {
        }
        private void CheckBox_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void CheckBox_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void CheckBox_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }
        private void CheckBox_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void CheckBox_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void CheckBox_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }
        private void CheckBox_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
        private void CheckBox_PreviewDragEnter(object sender, DragEventArgs e)
        {
        }
        private void CheckBox_PreviewDragLeave(object sender, DragEventArgs e)
        {
        }
        private void CheckBox_PreviewDragOver(object sender, DragEventArgs e)
        {
        }
        private void CheckBox_PreviewDrop(object sender, DragEventArgs e)
        {
        }
        private void CheckBox_PreviewGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
        }
        private void CheckBox_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
        private void CheckBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
        private void CheckBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
        }
        private void CheckBox_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
        private void CheckBox_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
        private void CheckBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void CheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void CheckBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        private void CheckBox_PreviewMouseMove(object sender, MouseEventArgs e)
        {
        }
        private void CheckBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        private void CheckBox_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        private void CheckBox_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
        }
        private void CheckBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
        private void CheckBox_PreviewQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
        }
        private void CheckBox_PreviewStylusButtonDown(object sender, StylusButtonEventArgs e)
        {
        }
        private void CheckBox_PreviewStylusButtonUp(object sender, StylusButtonEventArgs e)
        {
        }
        private void CheckBox_PreviewStylusDown(object sender, StylusDownEventArgs e)
        {
        }
        private void CheckBox_PreviewStylusInAirMove(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_PreviewStylusInRange(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_PreviewStylusMove(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_PreviewStylusOutOfRange(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_PreviewStylusSystemGesture(object sender, StylusSystemGestureEventArgs e)
        {
        }
        private void CheckBox_PreviewStylusUp(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }
        private void CheckBox_PreviewTouchDown(object sender, TouchEventArgs e)
        {
        }
        private void CheckBox_PreviewTouchMove(object sender, TouchEventArgs e)
        {
        }
        private void CheckBox_PreviewTouchUp(object sender, TouchEventArgs e)
        {
        }
        private void CheckBox_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
        }
        private void CheckBox_QueryCursor(object sender, QueryCursorEventArgs e)
        {
        }
        private void CheckBox_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
        }
        private void CheckBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
        private void CheckBox_SourceUpdated(object sender, DataTransferEventArgs e)
        {
        }
        private void CheckBox_StylusButtonDown(object sender, StylusButtonEventArgs e)
        {
        }
        private void CheckBox_StylusButtonUp(object sender, StylusButtonEventArgs e)
        {
        }
        private void CheckBox_StylusDown(object sender, StylusDownEventArgs e)
        {
        }
        private void CheckBox_StylusEnter(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_StylusInAirMove(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_StylusInRange(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_StylusLeave(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_StylusMove(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_StylusOutOfRange(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_StylusSystemGesture(object sender, StylusSystemGestureEventArgs e)
        {
        }
        private void CheckBox_StylusUp(object sender, StylusEventArgs e)
        {
        }
        private void CheckBox_TargetUpdated(object sender, DataTransferEventArgs e)
        {
        }
        private void CheckBox_TextInput(object sender, TextCompositionEventArgs e)
        {
        }
        private void CheckBox_ToolTipClosing(object sender, ToolTipEventArgs e)
        {
        }
        private void CheckBox_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
        }
        private void CheckBox_TouchDown(object sender, TouchEventArgs e)
        {
        }
        private void CheckBox_TouchEnter(object sender, TouchEventArgs e)
        {
        }
        private void CheckBox_TouchLeave(object sender, TouchEventArgs e)
        {
        }
        private void CheckBox_TouchMove(object sender, TouchEventArgs e)
        {
        }
        private void CheckBox_TouchUp(object sender, TouchEventArgs e)
        {
        }
        private void CheckBox_Unloaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        #endregion
        #region DataGridコンテキストメニュー
        private void JalralorPlotListWindow_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
        }
        #endregion
        #endregion
        #endregion
    }
}
