/*
 * Drives the title edit view model through its commands and checks when the edits reach the title
 * singleton.
 */
using System;
using JALRALOR.Model;
using JALRALOR.ViewModel;
using Xunit;

namespace JALRALOR.Tests
{
    public class TitleEditViewModelTests
    {
        // 表題編集：OK の後、閉じるときのキャンセルが走っても確定した値は残る。
        // 空や読めない日付は元の日付のまま。キャンセルは編集を捨てる。
        [Fact]
        public void OkSurvivesTheCancelOnClosingAndCancelDropsEdits()
        {
            TitleManager mgr = TitleManager.Instance;
            mgr.ClearTitleData();
            mgr.IsDisplayCampany = false;
            DateTime dtDate = new DateTime(2024, 5, 6);

            TitleEditViewModel vm = new TitleEditViewModel();
            vm.OnLoadCommand.Execute(true);
            vm.ChangeTitleCmd.Execute("工事A");
            // The short date text uses the current culture, so it parses back to the same date.
            vm.ChangeDateCmd.Execute(dtDate.ToShortDateString());
            vm.ChangeDateCmd.Execute("");
            vm.ChangeDateCmd.Execute("日付でない");
            vm.ChangeDisplayCampany.Execute(true);
            // The edits stay in the view model until OK, so the cleared manager still holds
            // today's date.
            Assert.Equal(DateTime.Today, mgr.Date);

            vm.OKCommand.Execute(false);
            vm.CancelCommand.Execute(false);
            Assert.Equal(("工事A", dtDate, true), (mgr.Title, mgr.Date, mgr.IsDisplayCampany));

            vm.ChangeTitleCmd.Execute("工事B");
            vm.CancelCommand.Execute(false);
            vm.CancelCommand.Execute(false);
            // Cancel puts the view model back to the committed title, and a second cancel changes
            // nothing.
            Assert.Equal(("工事A", "工事A"), (mgr.Title, vm.Title));
        }
    }
}
