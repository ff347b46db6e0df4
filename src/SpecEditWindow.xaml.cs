/*
 * Code-behind for a modal dialog that edits one row of a spec table. The constructor pushes the
 * row index, unit and product names and ten spec strings into the SpecEditViewModel held in
 * DataContext, and each button or window event forwards to a view-model command. OK and Cancel run
 * their command with false and then close the window, Loaded runs OnLoadCommand with true, and
 * Closing runs CancelCommand.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;


namespace JALRALOR
{
    /// <summary>
    /// SpecEditWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class SpecEditWindow : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SpecEditWindow(int iRow, string[] strSpecData, string strUnitName, string strProductName)
        {
            // The view model is read from DataContext right after InitializeComponent. A
            // DataContext of another type makes the cast throw InvalidCastException, and a null
            // one makes the first assignment below throw NullReferenceException.
            InitializeComponent();

            //MAIN
            JALRALOR.ViewModel.SpecEditViewModel MainViewModel =
                (JALRALOR.ViewModel.SpecEditViewModel)this.DataContext;
            //行番号
            MainViewModel.SelectedRowIndex = iRow;
            //器具名称
            MainViewModel.UnitName = strUnitName;
            //商品名称
            MainViewModel.ProductName = strProductName;
            //仕様表レコード

            MainViewModel.Spec01 = strSpecData[0];
            // strSpecData must hold at least ten entries, because Spec01 through Spec10 take
            // indexes 0 through 9. A shorter array throws IndexOutOfRangeException from the
            // constructor, so the window is never created; any extra entries are ignored.
            MainViewModel.Spec02 = strSpecData[1];
            MainViewModel.Spec03 = strSpecData[2];
            MainViewModel.Spec04 = strSpecData[3];
            MainViewModel.Spec05 = strSpecData[4];
            MainViewModel.Spec06 = strSpecData[5];
            MainViewModel.Spec07 = strSpecData[6];
            MainViewModel.Spec08 = strSpecData[7];
            MainViewModel.Spec09 = strSpecData[8];
            MainViewModel.Spec10 = strSpecData[9];
        }

        /// <summary>
        /// OKボタン押下時
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The command runs before Close, so the view model finishes handling OK while the
            // window is still open.
            JALRALOR.ViewModel.SpecEditViewModel MainViewModel =
                (JALRALOR.ViewModel.SpecEditViewModel)this.DataContext;

            //報告件名チェックは不要なのでfalseを入れておく
            bool isChecked = false;

            //OKボタン
            MainViewModel.OKCommand.Execute(isChecked);

            //ダイアログを閉じる
            this.Close();
        }

        /// <summary>
        /// Cancelボタン押下時
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            JALRALOR.ViewModel.SpecEditViewModel MainViewModel =
                (JALRALOR.ViewModel.SpecEditViewModel)this.DataContext;

            //報告件名チェックは不要なのでfalseを入れておく
            bool isChecked = false;

            //Cancelボタン
            MainViewModel.CancelCommand.Execute(isChecked);

            //ダイアログを閉じる
            this.Close();
        }

        /// <summary>
        /// ダイアログ閉じるとき
        /// </summary>
        private void JalralorSpecEditWindow_Closing(object sender, CancelEventArgs e)
        {
            JALRALOR.ViewModel.SpecEditViewModel MainViewModel =
                (JALRALOR.ViewModel.SpecEditViewModel)this.DataContext;

            //報告件名チェックは不要なのでfalseを入れておく
            bool isChecked = false;

            //Cancelボタン
            MainViewModel.CancelCommand.Execute(isChecked);
        }

        /// <summary>
        /// ダイアログ表示時
        /// </summary>
        private void JalralorSpecEditWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Unlike the other three handlers, Loaded passes true as the command parameter.
            JALRALOR.ViewModel.SpecEditViewModel MainViewModel =
                (JALRALOR.ViewModel.SpecEditViewModel)this.DataContext;

            //Loaded時の処理
            bool isChecked = true;

            //Load処理
            MainViewModel.OnLoadCommand.Execute(isChecked);
        }
    }
}
