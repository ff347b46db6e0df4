/*
 * Keeps an observable list that mirrors the rows held by the PlotListManager singleton, together
 * with the selected row and column. Each command receives a boxed struct or value from the view,
 * casts it and changes the model. Most commands do this through EditRow, which reads a row, lets a
 * setter change it, writes it back and then calls RefreshRows. RefreshRows copies every model row
 * into the existing row objects in place. The current row is kept both here and in the manager;
 * frame and row commands copy this side's value to the manager before acting. The constructor gets
 * the singleton managers, builds the commands (the drawing ones through CreateDrawCommands) and
 * then fills the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using JALRALOR.Model;

namespace JALRALOR.ViewModel
{
    /// <summary>
    /// プロット一覧画面のViewModel
    /// 一覧（PlotListRowData）はPlotListManagerの行の写しで、コマンドでモデルを変えるたびに
    /// モデルから読み直す。描画（Canvas）と全景プレビューに関わるコマンドは PlotListViewModel.Wpf.cs にある。
    /// </summary>
    public partial class PlotListViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 外部変数
        /// </summary>
        public PlotListManager mPlotListMgr;
        public SettingsManager mSettingsMgr;
        public SearchingManager mSearchingMgr;

        /// <summary>
        /// 現在行・現在列（DataGridの行番号、列のDisplayIndex）
        /// </summary>
        private int iCurrentRow;
        private int iCurrentColumn;

        /// <summary>
        /// 一覧の行
        /// </summary>
        private ObservableCollection<stPlotListRowData> ocPlotListRowData;

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティを通知します。
        /// </summary>
        protected void RaisePropertyChanged(string[] name)
        {
            // A local copy is taken so the null check and the calls use the same delegate list.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // One event is raised per name, in array order.
                foreach (string s in name)
                {
                    handler(this, new PropertyChangedEventArgs(s));
                }
            }
        }

        /// <summary>
        /// Commandプロパティを定義
        /// </summary>
        public ICommand OnLoadCommand { get; private set; }
        public ICommand DrawPreviewCmd { get; private set; }
        public ICommand SelectCellChangeCmd { get; private set; }
        public ICommand AddFrameUpperCmd { get; private set; }
        public ICommand AddFrameLowerCmd { get; private set; }
        public ICommand DeleteFrameCmd { get; private set; }
        public ICommand AddRowUpperCmd { get; private set; }
        public ICommand AddRowLowerCmd { get; private set; }
        public ICommand DeleteRowCmd { get; private set; }
        public ICommand DeleteRowDataCmd { get; private set; }
        public ICommand SymbolEditCmd { get; private set; }
        public ICommand ProductEditCmd { get; private set; }
        public ICommand UnitEditWithMatchCmd { get; private set; }
        public ICommand UnitEditWithPartialCmd { get; private set; }
        public ICommand UnitEditWithUnMatchCmd { get; private set; }
        public ICommand DXFFileEditCmd { get; private set; }
        public ICommand DXFFileEditCancelCmd { get; private set; }
        public ICommand BrightScopeEditCmd { get; private set; }
        public ICommand IsBrightScopeDispCmd { get; private set; }
        public ICommand IsEquivalentDisplayCmd { get; private set; }
        public ICommand IsPlotDisplayCmd { get; private set; }
        public ICommand ClickSpecEditCmd { get; private set; }
        public ICommand ZoomCmd { get; private set; }
        public ICommand ReductionCmd { get; private set; }
        public ICommand CloseCmd { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PlotListViewModel()
        {
            // 各マネージャのインスタンスを取得
            mPlotListMgr = PlotListManager.Instance;
            mSettingsMgr = SettingsManager.Instance;
            mSearchingMgr = SearchingManager.Instance;

            // Commandメソッドをセットする
            SelectCellChangeCmd = new SelectCellChangeCmdImp(this);
            AddFrameUpperCmd = new EditFrameRowCmdImp(this);
            AddFrameLowerCmd = new EditFrameRowCmdImp(this);
            DeleteFrameCmd = new EditFrameRowCmdImp(this);
            AddRowUpperCmd = new EditFrameRowCmdImp(this);
            AddRowLowerCmd = new EditFrameRowCmdImp(this);
            DeleteRowCmd = new EditFrameRowCmdImp(this);
            DeleteRowDataCmd = new DeleteRowDataCmdImp(this);
            // Each setter gets the row wrapper and the raw oParam; the string casts mean these
            // commands expect string edit values.
            SymbolEditCmd = new EditRowCmdImp(this, (r, o) => r.stData.strSymbol = (string)o);
            ProductEditCmd = new EditRowCmdImp(this, (r, o) => r.stData.strProductName = (string)o);
            // マニュアル登録：入力された形名をそのまま登録する
            UnitEditWithPartialCmd = new EditRowCmdImp(this, (r, o) => r.stData.strUnitName = (string)o);
            // 未登録：モデルは変えず、一覧を前の値に戻す
            UnitEditWithUnMatchCmd = new EditRowCmdImp(this, null);
            DXFFileEditCmd = new DXFFileEditCmdImp(this);
            // With no setter, the command only reloads rows, so the grid shows the model's DXF
            // file name again.
            DXFFileEditCancelCmd = new EditRowCmdImp(this, null);
            BrightScopeEditCmd = new EditRowCmdImp(this, (r, o) => r.stData.strBrightScope = (string)o);
            // Check box setters receive the new checked state taken from stCheckBoxData.bParam.
            IsBrightScopeDispCmd = new CheckBoxCmdImp(this, (r, b) => r.stData.bIsBrightScopeDisplay = b);
            IsEquivalentDisplayCmd = new CheckBoxCmdImp(this, (r, b) => r.stData.bIsDisplayEquivalent = b);
            // プロット表示中はスケール100％、非表示は0（検索画面での登録と同じ）
            IsPlotDisplayCmd = new CheckBoxCmdImp(this, (r, b) => { r.stData.bIsDisplayPlot = b; r.stData.dblScale = b ? 100 : 0; });
            // No owner is passed because this command only sets a static flag on
            // SpecEditViewModel.
            ClickSpecEditCmd = new ClickSpecEditCmdImp();
            // Builds the load, preview, matching-unit, zoom, reduction and close commands.
            CreateDrawCommands();

            // The collection is created once; after this only its contents change, so bindings to
            // PlotListRowData keep the same object.
            ocPlotListRowData = new ObservableCollection<stPlotListRowData>();
            // The list is filled from the model at once, so the grid has rows before any command
            // runs.
            RefreshRows();
        }

        /// <summary>
        /// 描画を伴うコマンドの作成（PlotListViewModel.Wpf.cs）
        /// </summary>
        partial void CreateDrawCommands();

        /// <summary>
        /// 一覧の行 プロパティ
        /// </summary>
        public ObservableCollection<stPlotListRowData> PlotListRowData
        {
            // There is no setter and no change notification, because the collection is never
            // replaced; the grid follows it through collection change events.
            get { return ocPlotListRowData; }
        }

        /// <summary>
        /// 現在行 プロパティ
        /// </summary>
        public int CurrentRow
        {
            get { return iCurrentRow; }
            set
            {
                if (iCurrentRow != value)
                {
                    iCurrentRow = value;
                    // The event is raised only when the value actually changes, so assigning the
                    // same row again does not notify.
                    RaisePropertyChanged(new string[] { "CurrentRow" });
                }
            }
        }

        /// <summary>
        /// 現在列 プロパティ
        /// </summary>
        public int CurrentColumn
        {
            get { return iCurrentColumn; }
            set
            {
                if (iCurrentColumn != value)
                {
                    iCurrentColumn = value;
                    RaisePropertyChanged(new string[] { "CurrentColumn" });
                }
            }
        }

        /// <summary>
        /// 一覧をモデルから読み直す
        /// 行オブジェクトはそのまま使い、内容だけを入れ替える（DataGridの現在セルを保つため）。
        /// 行数が変わったときは末尾で足し引きする。
        /// </summary>
        public void RefreshRows()
        {
            List<PlotListManager.stRowData> lstRowData;
            // Reads the model's full row list on every call, even when only one row was edited.
            mPlotListMgr.GetPlotListData(out lstRowData);

            for (int i = 0; i < lstRowData.Count; i++)
            {
                if (i < ocPlotListRowData.Count)
                {
                    ocPlotListRowData[i].SetData(lstRowData[i]);
                }
                else
                {
                    stPlotListRowData stItem = new stPlotListRowData();
                    stItem.SetData(lstRowData[i]);
                    ocPlotListRowData.Add(stItem);
                }
            }
            // Example: with 3 model rows and 5 list rows, rows 0 to 2 are updated in place, then
            // rows 4 and 3 are removed from the end.
            while (ocPlotListRowData.Count > lstRowData.Count)
            {
                ocPlotListRowData.RemoveAt(ocPlotListRowData.Count - 1);
            }

            // 現在行は一覧の範囲に収める
            if (CurrentRow >= ocPlotListRowData.Count)
            {
                // With an empty model, Count is 0, so this sets -1; the next check then raises it
                // to 0, so CurrentRow is 0 even when there are no rows.
                CurrentRow = ocPlotListRowData.Count - 1;
            }
            if (CurrentRow < 0)
            {
                CurrentRow = 0;
            }
        }

        /// <summary>
        /// 行データを変更してモデルに登録し、一覧を読み直す
        /// </summary>
        private void EditRow(int iRow, Action<stRowDataRef> edit)
        {
            // The range is checked against the displayed list, not the model; an index outside it
            // returns without reloading.
            if (iRow < 0 || iRow >= ocPlotListRowData.Count)
            {
                return;
            }
            // With no setter, the model is untouched and only the reload runs, which puts the
            // model's values back over anything typed in the grid.
            if (edit != null)
            {
                stRowDataRef stRef = new stRowDataRef();
                // The row is read from the model, changed by the lambda through the wrapper, and
                // then stored back with SetPlotListRowData.
                stRef.stData = mPlotListMgr.GetRowData(iRow);
                edit(stRef);
                mPlotListMgr.SetPlotListRowData(iRow, stRef.stData);
            }
            RefreshRows();
        }

        /// <summary>
        /// 変更する行データの受け渡し用（ラムダ式で構造体を書き換えるため）
        /// </summary>
        private class stRowDataRef
        {
            /// <summary>
            /// The field is public so a lambda can either replace the whole row or change its
            /// members.
            /// </summary>
            public PlotListManager.stRowData stData;
        }

        #region 構造体・列挙型

        /// <summary>
        /// 枠・行の追加削除操作
        /// </summary>
        public enum eOperation
        {
            /// <summary>
            /// Boxed values of this enum are the parameter of EditFrameRowCmdImp; the six members
            /// map one-to-one to manager methods.
            /// </summary>
            ADD_FRAME_UPPER,
            ADD_FRAME_LOWER,
            DELETE_FRAME,
            ADD_ROW_UPPER,
            ADD_ROW_LOWER,
            DELETE_ROW,
        }

        /// <summary>
        /// 構造体(セル編集)
        /// </summary>
        public struct stEditData
        {
            /// <summary>
            /// The row index that EditRow checks against the list before anything is changed.
            /// </summary>
            public int iRow;
            public int iCol;
            public string strLine;
            /// <summary>
            /// 編集値（文字列、または SearchingManager.stSplResult）
            /// </summary>
            public object oParam;
        }

        /// <summary>
        /// 構造体(チェックボックス)
        /// </summary>
        public struct stCheckBoxData
        {
            public int iRow;
            public int iCol;
            /// <summary>
            /// The new checked state, passed unchanged to the check box command's setter.
            /// </summary>
            public bool bParam;
        }

        /// <summary>
        /// 構造体(ZOOM/REDUCTION　bParam true:拡大 false:縮小)
        /// </summary>
        public struct stZoomData
        {
            public int iRow;
            public int iCol;
            public bool bParam;
        }

        /// <summary>
        /// 構造体(DataGridの選択位置)
        /// </summary>
        public struct stDataGridPosition
        {
            /// <summary>
            /// SelectCellChangeCmdImp copies both positions into CurrentRow and CurrentColumn, and
            /// the row position into the manager too.
            /// </summary>
            public int iRowPosition;
            public int iColumnPosition;
        }

        /// <summary>
        /// 一覧の１行（DataGridがバインドするのでプロパティ）
        /// 名前は"st"で始まるが、DataGridが同じオブジェクトを保てるようにクラスにしている。
        /// </summary>
        public class stPlotListRowData : INotifyPropertyChanged
        {
            private int _iRow;
            private int _iFrameRow;
            private int _iFrameCol;
            private int _iLinePos;
            private string _strPos;
            private string _strLine;
            private string _strSymbol;
            private string _strUnitName;
            private string _strProductName;
            private string _strDXFFile;
            private string _strBrightScope;
            private bool _bIsBrightScopeDisplay;
            private bool _bIsDisplayEquivalent;
            private bool _bIsDisplayPlot;
            private double _dblScale;

            /// <summary>
            /// Raised by SetValue once for each property whose value changed.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Every setter goes through SetValue, so writing an unchanged value raises nothing.
            /// </summary>
            public int iRow { get { return _iRow; } set { SetValue(ref _iRow, value, "iRow"); } }
            public int iFrameRow { get { return _iFrameRow; } set { SetValue(ref _iFrameRow, value, "iFrameRow"); } }
            public int iFrameCol { get { return _iFrameCol; } set { SetValue(ref _iFrameCol, value, "iFrameCol"); } }
            public int iLinePos { get { return _iLinePos; } set { SetValue(ref _iLinePos, value, "iLinePos"); } }
            public string strPos { get { return _strPos; } set { SetValue(ref _strPos, value, "strPos"); } }
            public string strLine { get { return _strLine; } set { SetValue(ref _strLine, value, "strLine"); } }
            public string strSymbol { get { return _strSymbol; } set { SetValue(ref _strSymbol, value, "strSymbol"); } }
            public string strUnitName { get { return _strUnitName; } set { SetValue(ref _strUnitName, value, "strUnitName"); } }
            public string strProductName { get { return _strProductName; } set { SetValue(ref _strProductName, value, "strProductName"); } }
            public string strDXFFile { get { return _strDXFFile; } set { SetValue(ref _strDXFFile, value, "strDXFFile"); } }
            public string strBrightScope { get { return _strBrightScope; } set { SetValue(ref _strBrightScope, value, "strBrightScope"); } }
            public bool bIsBrightScopeDisplay { get { return _bIsBrightScopeDisplay; } set { SetValue(ref _bIsBrightScopeDisplay, value, "bIsBrightScopeDisplay"); } }
            public bool bIsDisplayEquivalent { get { return _bIsDisplayEquivalent; } set { SetValue(ref _bIsDisplayEquivalent, value, "bIsDisplayEquivalent"); } }
            public bool bIsDisplayPlot { get { return _bIsDisplayPlot; } set { SetValue(ref _bIsDisplayPlot, value, "bIsDisplayPlot"); } }
            public double dblScale { get { return _dblScale; } set { SetValue(ref _dblScale, value, "dblScale"); } }

            /// <summary>
            /// モデルの行データを写す（値が変わったプロパティだけ通知する）
            /// </summary>
            public void SetData(PlotListManager.stRowData stData)
            {
                // Events are raised in this order, and at most once per property in each call.
                iRow = stData.iRow;
                iFrameRow = stData.iFrameRow;
                iFrameCol = stData.iFrameCol;
                iLinePos = stData.iLinePos;
                // The model's field names differ here: strPosition fills strPos and strRowName
                // fills strLine.
                strPos = stData.strPosition;
                strLine = stData.strRowName;
                strSymbol = stData.strSymbol;
                strUnitName = stData.strUnitName;
                strProductName = stData.strProductName;
                strDXFFile = stData.strDXFFile;
                strBrightScope = stData.strBrightScope;
                bIsBrightScopeDisplay = stData.bIsBrightScopeDisplay;
                bIsDisplayEquivalent = stData.bIsDisplayEquivalent;
                bIsDisplayPlot = stData.bIsDisplayPlot;
                dblScale = stData.dblScale;
            }

            private void SetValue<T>(ref T field, T value, string name)
            {
                // The default comparer compares strings by value, so calling SetData again with an
                // unchanged row raises no events.
                if (!EqualityComparer<T>.Default.Equals(field, value))
                {
                    field = value;
                    // A local copy is taken so the null check and the call use the same delegate
                    // list.
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs(name));
                    }
                }
            }
        }
        #endregion

        #region コマンド

        /// <summary>
        /// ICommandインターフェース実装(選択セル変更)
        /// </summary>
        class SelectCellChangeCmdImp : ICommand
        {
            PlotListViewModel owner;

            public SelectCellChangeCmdImp(PlotListViewModel vm)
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
                    // A non-null parameter must be a boxed stDataGridPosition, or the cast throws.
                    stDataGridPosition stPos = (stDataGridPosition)pm;
                    owner.CurrentRow = stPos.iRowPosition;
                    // The column is kept only here; the manager receives just the row.
                    owner.CurrentColumn = stPos.iColumnPosition;
                    // 枠・行の削除チェックと追加削除はPlotListManagerの現在行で行う
                    owner.mPlotListMgr.CurrentRow = stPos.iRowPosition;
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(枠追加・枠削除・行追加・行削除)
        /// </summary>
        class EditFrameRowCmdImp : ICommand
        {
            PlotListViewModel owner;

            public EditFrameRowCmdImp(PlotListViewModel vm)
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
                    PlotListManager mgr = owner.mPlotListMgr;
                    // The manager acts on the row selected in the grid, even if its own current
                    // row was changed elsewhere.
                    mgr.CurrentRow = owner.CurrentRow;
                    // An enum value with no case changes nothing, but the rows are still reloaded
                    // and the current row is still taken from the manager.
                    switch ((eOperation)pm)
                    {
                        case eOperation.ADD_FRAME_UPPER:
                            mgr.AddFrameUpper();
                            break;
                        case eOperation.ADD_FRAME_LOWER:
                            mgr.AddFrameLower();
                            break;
                        case eOperation.DELETE_FRAME:
                            mgr.DeleteFrame();
                            break;
                        case eOperation.ADD_ROW_UPPER:
                            mgr.AddRowUpper();
                            break;
                        case eOperation.ADD_ROW_LOWER:
                            mgr.AddRowLower();
                            break;
                        case eOperation.DELETE_ROW:
                            mgr.DeleteRow();
                            break;
                    }
                    // 追加した行（削除後は残った行）に現在行を移す
                    owner.RefreshRows();
                    // RefreshRows runs first so the list already has the new row count when
                    // CurrentRow moves to the manager's row; this overrides the clamp RefreshRows
                    // applied.
                    owner.CurrentRow = mgr.CurrentRow;
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(形名削除による行データのクリア)
        /// </summary>
        class DeleteRowDataCmdImp : ICommand
        {
            PlotListViewModel owner;

            public DeleteRowDataCmdImp(PlotListViewModel vm)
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
                    // 行番号・枠位置・行名称はPlotListManagerが一覧側の値を保つ
                    PlotListManager.stRowData stData = (PlotListManager.stRowData)pm;
                    // The whole model row is replaced by the struct passed in, and the target
                    // index comes from that struct's iRow, not from the grid selection.
                    owner.EditRow(stData.iRow, r => r.stData = stData);
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(セル編集：符号・品名・形名・照度範囲)
        /// 編集値(oParam)を行に設定する。設定処理がなければモデルは変えず一覧だけを読み直す。
        /// </summary>
        class EditRowCmdImp : ICommand
        {
            PlotListViewModel owner;
            Action<stRowDataRef, object> edit;

            public EditRowCmdImp(PlotListViewModel vm, Action<stRowDataRef, object> setter)
            {
                owner = vm;
                edit = setter;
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
                    if (edit == null)
                    {
                        // Passing null makes EditRow skip the model and only reload, which puts
                        // the previous value back in the grid.
                        owner.EditRow(stEdit.iRow, null);
                    }
                    else
                    {
                        // The lambda captures stEdit, so the setter receives this edit's oParam
                        // when EditRow calls it.
                        owner.EditRow(stEdit.iRow, r => edit(r, stEdit.oParam));
                    }
                }
            }
        }
        /// <summary>
        /// ICommandインターフェース実装(チェックボックス：照度表示・等価表示・プロット表示)
        /// </summary>
        class CheckBoxCmdImp : ICommand
        {
            PlotListViewModel owner;
            Action<stRowDataRef, bool> edit;

            public CheckBoxCmdImp(PlotListViewModel vm, Action<stRowDataRef, bool> setter)
            {
                owner = vm;
                edit = setter;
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
                    stCheckBoxData stCheck = (stCheckBoxData)pm;
                    // All three check box commands are built in the constructor with a setter, so
                    // edit is called directly with the new state.
                    owner.EditRow(stCheck.iRow, r => edit(r, stCheck.bParam));
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(DXFファイル名編集：検索画面を開く前にDXFを検索する)
        /// 検索画面はDXF検索では最初の検索をしないので、ここで第１パス（Plotフォルダ）を検索しておく。
        /// </summary>
        class DXFFileEditCmdImp : ICommand
        {
            PlotListViewModel owner;

            public DXFFileEditCmdImp(PlotListViewModel vm)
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
                    // The parameter must be a string; this command only runs the search and
                    // neither changes the model nor reloads rows.
                    owner.mSearchingMgr.SerchingDxfFile((string)pm, true);
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(スペック入力：SpecTable検索実行フラグ保管)
        /// </summary>
        class ClickSpecEditCmdImp : ICommand
        {
            public bool CanExecute(object pm)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object pm)
            {
                if (pm != null)
                {
                    // The flag is static, so the value set here is shared by every
                    // SpecEditViewModel.
                    SpecEditViewModel.IsSpecTableSearch = (bool)pm;
                }
            }
        }
        #endregion
    }
}
