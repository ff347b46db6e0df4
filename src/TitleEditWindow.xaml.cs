/*
 * Forwards every user action in a title-editing window to commands on the TitleEditViewModel held
 * in DataContext, passing each control's current value as the command parameter. Both buttons run
 * their command and then close the window, which raises Closing and so runs CancelCommand again;
 * after OK, OKCommand therefore runs before CancelCommand. DataContext must already be a
 * TitleEditViewModel when Loaded fires, or each cast throws.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using JALRALOR.ViewModel;

namespace JALRALOR
{
    /// <summary>
    /// TitleEditWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class TitleEditWindow : Window
    {
        public TitleEditWindow()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            TitleEditViewModel vm = (TitleEditViewModel)this.DataContext;
            bool isClose = false;
            // The parameter passed here is always false, whatever the window's state.
            vm.OKCommand.Execute(isClose);
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            TitleEditViewModel vm = (TitleEditViewModel)this.DataContext;
            bool isCansel = false;
            vm.CancelCommand.Execute(isCansel);
            this.Close();
        }

        private void cbIsDisplayCampanyName_Checked(object sender, RoutedEventArgs e)
        {
            TitleEditViewModel vm = (TitleEditViewModel)this.DataContext;
            // Checked and Unchecked share this logic, so the command receives true or false from
            // the box's state; Value throws if IsChecked is null.
            bool buf = this.cbIsDisplayCampanyName.IsChecked.Value;
            vm.ChangeDisplayCampany.Execute(buf);
        }

        private void cbIsDisplayCampanyName_Unchecked(object sender, RoutedEventArgs e)
        {
            TitleEditViewModel vm = (TitleEditViewModel)this.DataContext;
            bool buf = this.cbIsDisplayCampanyName.IsChecked.Value;
            vm.ChangeDisplayCampany.Execute(buf);
        }

        private void tbTitle_LostFocus(object sender, RoutedEventArgs e)
        {
            TitleEditViewModel vm = (TitleEditViewModel)this.DataContext;
            var buf = this.tbTitle.Text;
            vm.ChangeTitleCmd.Execute(buf);
        }

        private void dpDateSelect_LostFocus(object sender, RoutedEventArgs e)
        {
            TitleEditViewModel vm = (TitleEditViewModel)this.DataContext;
            // Text is the picker's formatted date string, empty when no date is chosen, rather
            // than SelectedDate.
            string date = this.dpDateSelect.Text;
            vm.ChangeDateCmd.Execute(date);
        }

        private void JalralorTitleEditWindow_Loaded(object sender, RoutedEventArgs e)
        {
            TitleEditViewModel vm = (TitleEditViewModel)this.DataContext;
            bool buf = true;
            vm.OnLoadCommand.Execute(buf);
        }

        private void JalralorTitleEditWindow_Closing(object sender, CancelEventArgs e)
        {
            TitleEditViewModel vm = (TitleEditViewModel)this.DataContext;
            bool buf = false;
            // Runs on every close, including the title-bar close button.
            vm.CancelCommand.Execute(buf);
        }
    }
}
