/*
 * Holds the entry fields for one plot-list row: its index, a unit name, a product name and ten
 * spec strings. Each field raises PropertyChanged only when its value actually changes. When the
 * view runs OnLoadCommand, it fills the specs from a SearchingManager match on the upper-cased
 * unit name, but only if the static search flag is up, the unit name is non-empty and all ten
 * specs are empty. OKCommand writes the fields into that row through PlotListManager and turns
 * nulls into empty strings. CancelCommand only clears the flag.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using JALRALOR.Model;

namespace JALRALOR.ViewModel
{
    /// <summary>
    /// スペック入力画面のViewModel
    /// 画面を作った後に行番号・器具名称・商品名称・仕様1～10が設定されるので、どれも変更を通知する。
    /// </summary>
    public class SpecEditViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 仕様の行数
        /// </summary>
        private const int SPEC_COUNT = 10;

        /// <summary>
        /// SpecTable検索実行フラグ（プロット一覧画面のスペック入力ボタンで立て、画面を閉じる時に下ろす）
        /// </summary>
        public static bool IsSpecTableSearch { get; set; }

        /// <summary>
        /// 対象行・器具名称・商品名称・仕様
        /// </summary>
        private int iSelectedRowIndex;
        /// <summary>
        /// Starts as null until the view sets it. OnLoadCommand treats null like empty, and
        /// OKCommand stores null as an empty string.
        /// </summary>
        private string strUnitName;
        private string strProductName;
        /// <summary>
        /// Fixed at SPEC_COUNT slots. GetSpec and SetSpec index it directly, so an index outside 0
        /// to 9 throws IndexOutOfRangeException.
        /// </summary>
        private string[] strSpec = new string[SPEC_COUNT];

        /// <summary>
        /// 外部変数
        /// </summary>
        private PlotListManager mPlotListMgr;

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティを通知します。
        /// </summary>
        protected void RaisePropertyChanged(string[] name)
        {
            // Reading the event into a local first means a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // Raises one event per name, in array order. Every caller in this class passes a
                // single name.
                foreach (string s in name)
                {
                    handler(this, new PropertyChangedEventArgs(s));
                }
            }
        }

        /// <summary>
        /// Commandプロパティを定義
        /// </summary>
        public ICommand OKCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand OnLoadCommand { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SpecEditViewModel()
        {
            // OK and OnLoad receive this instance because they read and write its private fields.
            // Cancel only touches the static flag, so it needs none.
            OKCommand = new OKCommandImp(this);
            CancelCommand = new CancelCommandImp();
            OnLoadCommand = new OnLoadCommandImp(this);

            // The singleton is cached here, and OKCommand both reads and writes rows through it.
            mPlotListMgr = PlotListManager.Instance;
            for (int i = 0; i < SPEC_COUNT; i++)
            {
                // Filled with empty strings so the ten spec properties read as empty text rather
                // than null before anything is set.
                strSpec[i] = "";
            }
        }

        /// <summary>
        /// 対象行 プロパティ
        /// </summary>
        public int SelectedRowIndex
        {
            get { return iSelectedRowIndex; }
            set
            {
                // Setting the same value again raises nothing.
                if (iSelectedRowIndex != value)
                {
                    iSelectedRowIndex = value;
                    RaisePropertyChanged(new string[] { "SelectedRowIndex" });
                }
            }
        }

        /// <summary>
        /// 器具名称 プロパティ
        /// </summary>
        public string UnitName
        {
            get { return strUnitName; }
            set
            {
                // String inequality compares by value, so null and an empty string count as
                // different, and setting an empty string over null does raise a notification.
                if (strUnitName != value)
                {
                    strUnitName = value;
                    RaisePropertyChanged(new string[] { "UnitName" });
                }
            }
        }

        /// <summary>
        /// 商品名称 プロパティ
        /// </summary>
        public string ProductName
        {
            get { return strProductName; }
            set
            {
                if (strProductName != value)
                {
                    strProductName = value;
                    RaisePropertyChanged(new string[] { "ProductName" });
                }
            }
        }

        /// <summary>
        /// 仕様1～10 プロパティ
        /// </summary>
        public string Spec01 { get { return GetSpec(0); } set { SetSpec(0, value); } }
        /// <summary>
        /// Each SpecNN property maps to index NN minus one; for example, Spec07 reads and writes
        /// index 6.
        /// </summary>
        public string Spec02 { get { return GetSpec(1); } set { SetSpec(1, value); } }
        public string Spec03 { get { return GetSpec(2); } set { SetSpec(2, value); } }
        public string Spec04 { get { return GetSpec(3); } set { SetSpec(3, value); } }
        public string Spec05 { get { return GetSpec(4); } set { SetSpec(4, value); } }
        public string Spec06 { get { return GetSpec(5); } set { SetSpec(5, value); } }
        public string Spec07 { get { return GetSpec(6); } set { SetSpec(6, value); } }
        public string Spec08 { get { return GetSpec(7); } set { SetSpec(7, value); } }
        public string Spec09 { get { return GetSpec(8); } set { SetSpec(8, value); } }
        public string Spec10 { get { return GetSpec(9); } set { SetSpec(9, value); } }

        private string GetSpec(int i)
        {
            return strSpec[i];
        }

        private void SetSpec(int i, string value)
        {
            if (strSpec[i] != value)
            {
                strSpec[i] = value;
                // The two-digit format builds the notified name from the index: 0 gives "Spec01"
                // and 9 gives "Spec10". This keeps the name matching the properties above; without
                // padding, index 0 would notify "Spec1", which no property has.
                RaisePropertyChanged(new string[] { "Spec" + (i + 1).ToString("00") });
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(OK：器具名称・商品名称・仕様を対象行に登録)
        /// </summary>
        class OKCommandImp : ICommand
        {
            SpecEditViewModel owner;

            public OKCommandImp(SpecEditViewModel vm)
            {
                owner = vm;
            }

            public bool CanExecute(object pm)
            {
                // Always executable, and CanExecuteChanged is never raised.
                return true;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object pm)
            {
                // Starts from the row's current data, so any fields other than the three
                // overwritten below keep the values they had when the row is written back.
                PlotListManager.stRowData stData = owner.mPlotListMgr.GetRowData(owner.SelectedRowIndex);
                stData.strUnitName = owner.UnitName ?? "";
                stData.strProductName = owner.ProductName ?? "";
                // A new array means the saved row does not share this view model's array, so later
                // edits here cannot change the stored row.
                stData.strSpec = new string[SPEC_COUNT];
                for (int i = 0; i < SPEC_COUNT; i++)
                {
                    // A slot that holds null, for instance from a null search result entry, is
                    // saved as an empty string.
                    stData.strSpec[i] = owner.strSpec[i] ?? "";
                }
                owner.mPlotListMgr.SetPlotListRowData(owner.SelectedRowIndex, stData);
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(キャンセル・画面を閉じる時)
        /// OKの後にも呼ばれるので、登録した内容は戻さない。検索実行フラグを下ろすだけ。
        /// </summary>
        class CancelCommandImp : ICommand
        {
            public bool CanExecute(object pm)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object pm)
            {
                // Because the flag is static, clearing it affects every instance, and no later
                // load searches until the flag is set again.
                IsSpecTableSearch = false;
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(画面表示時：SpecTable検索)
        /// 検索実行フラグが立っていて仕様が１行も入っていない時、器具名称が器具データ（SplData.csv）と
        /// 一致すれば、その仕様を入れる。
        /// </summary>
        class OnLoadCommandImp : ICommand
        {
            SpecEditViewModel owner;

            public OnLoadCommandImp(SpecEditViewModel vm)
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
                // Any one condition stops the lookup. If only Spec03 holds text, Array.Exists
                // finds it and the method returns, so specs the user already entered are never
                // overwritten.
                if (IsSpecTableSearch == false || string.IsNullOrEmpty(owner.UnitName)
                    || Array.Exists(owner.strSpec, x => !string.IsNullOrEmpty(x)))
                {
                    return;
                }
                SearchingManager searchingMgr = SearchingManager.Instance;
                // The unit name is upper-cased with the current culture before searching, so
                // lower-case input is looked up in upper case.
                if (searchingMgr.SerchingSplData(owner.UnitName.ToUpper()) == SearchingManager.eResult.MATCH)
                {
                    string[] strSplSpec = searchingMgr.GetSplResult().strSpec;
                    // Bounded by both lengths: a 12-entry result fills all ten specs, a 4-entry
                    // result fills Spec01 to Spec04 and leaves the rest empty, and a null array
                    // fills nothing.
                    for (int i = 0; strSplSpec != null && i < strSplSpec.Length && i < SPEC_COUNT; i++)
                    {
                        // Going through SetSpec raises a notification for each slot that changes,
                        // so the view shows the filled specs.
                        owner.SetSpec(i, strSplSpec[i]);
                    }
                }
            }
        }
    }
}
