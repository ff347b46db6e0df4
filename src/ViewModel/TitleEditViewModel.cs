/*
 * Edits the title, date and company-display flag in a private working copy loaded from the
 * TitleManager singleton. The three properties are read-only, so the view changes them only
 * through the Change commands. Each of those commands ignores a null parameter and notifies its
 * property. OKCommand copies the working copy into TitleManager. OnLoadCommand and CancelCommand
 * reload the copy from TitleManager and notify every property at once, discarding edits that OK
 * has not saved.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using JALRALOR.Model;

namespace JALRALOR.ViewModel
{
    /// <summary>
    /// 表題編集ウインドーのビューモデル。
    /// タイトル・日付・会社名表示を作業用コピーで編集し、OKのときだけ TitleManager へ設定する。
    /// </summary>
    public class TitleEditViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 作業用コピー（タイトル・日付・会社名表示有無）
        /// </summary>
        private string strTitle = "";
        /// <summary>
        /// The constructor's LoadTitle replaces both defaults, so the view never first sees today's
        /// date or false from here.
        /// </summary>
        private DateTime dtDate = DateTime.Today;
        private bool bIsDisplayCampany;

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティを通知します。
        /// </summary>
        protected void RaisePropertyChanged(string[] name)
        {
            // The event is copied to a local so a handler removed between the check and the call
            // cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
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
        public ICommand OKCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand ChangeDisplayCampany { get; private set; }
        public ICommand ChangeTitleCmd { get; private set; }
        public ICommand ChangeDateCmd { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TitleEditViewModel()
        {
            // Commandメソッドをセットする
            OnLoadCommand = new OnLoadCommandImp(this);
            // Every command receives this instance because each one reads or writes its private
            // working-copy fields.
            OKCommand = new OKCommandImp(this);
            CancelCommand = new CancelCommandImp(this);
            ChangeDisplayCampany = new ChangeDisplayCampanyImp(this);
            ChangeTitleCmd = new ChangeTitleCmdImp(this);
            ChangeDateCmd = new ChangeDateCmdImp(this);

            // 現在の表題を作業用コピーへ読込む
            LoadTitle();
        }

        /// <summary>
        /// TitleManager の現在値を作業用コピーへ読込み、全プロパティを通知する
        /// </summary>
        private void LoadTitle()
        {
            // The singleton's values are read afresh on every call, so a reload after OK picks up
            // what OK just wrote.
            TitleManager titlemgr = TitleManager.Instance;
            strTitle = titlemgr.Title;
            dtDate = titlemgr.Date;
            bIsDisplayCampany = titlemgr.IsDisplayCampany;

            // 空の名前は全プロパティの変更を表す
            RaisePropertyChanged(new string[] { string.Empty });
        }

        /// <summary>
        /// タイトル プロパティ
        /// </summary>
        public string Title { get { return strTitle; } }

        /// <summary>
        /// 日付 プロパティ
        /// </summary>
        public DateTime Date { get { return dtDate; } }

        /// <summary>
        /// 会社名表示有無 プロパティ
        /// </summary>
        public bool IsDisplayCampany { get { return bIsDisplayCampany; } }

        /// <summary>
        /// ICommandインターフェース実装(ロード時処理用クラス)
        /// </summary>
        class OnLoadCommandImp : ICommand
        {
            TitleEditViewModel owner;

            public OnLoadCommandImp(TitleEditViewModel vm)
            {
                owner = vm;
            }

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                // Always executable, and CanExecuteChanged is never raised.
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // Reloads each time the window loads, so the working copy starts from
                // TitleManager's current values even if this view model was used before.
                owner.LoadTitle();
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(OKボタン用クラス)
        /// </summary>
        class OKCommandImp : ICommand
        {
            TitleEditViewModel owner;

            public OKCommandImp(TitleEditViewModel vm)
            {
                owner = vm;
            }

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // 編集内容を表題へ設定する
                TitleManager titlemgr = TitleManager.Instance;
                // All three values are written every time, even when unchanged; nothing here
                // compares the working copy with TitleManager.
                titlemgr.Title = owner.strTitle;
                titlemgr.Date = owner.dtDate;
                titlemgr.IsDisplayCampany = owner.bIsDisplayCampany;
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(キャンセル用クラス)
        /// ウインドーを閉じるたび（OKの後も）実行されるので、TitleManager は変えずに作業用コピーだけを戻す。
        /// </summary>
        class CancelCommandImp : ICommand
        {
            TitleEditViewModel owner;

            public CancelCommandImp(TitleEditViewModel vm)
            {
                owner = vm;
            }

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // After OK, the reload reads back the values just saved, so nothing visible
                // changes. Without OK, the stored values come back and the unsaved edits are lost.
                owner.LoadTitle();
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(会社名表示有無変更用クラス)
        /// </summary>
        class ChangeDisplayCampanyImp : ICommand
        {
            TitleEditViewModel owner;

            public ChangeDisplayCampanyImp(TitleEditViewModel vm)
            {
                owner = vm;
            }

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // A null parameter is ignored. A parameter that is not a boxed bool throws
                // InvalidCastException on the unboxing cast.
                if (pm != null)
                {
                    owner.bIsDisplayCampany = (bool)pm;
                    // The notification is raised even when the flag did not actually change.
                    owner.RaisePropertyChanged(new string[] { "IsDisplayCampany" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(タイトル変更用クラス)
        /// </summary>
        class ChangeTitleCmdImp : ICommand
        {
            TitleEditViewModel owner;

            public ChangeTitleCmdImp(TitleEditViewModel vm)
            {
                owner = vm;
            }

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                // Null is ignored, so the title cannot become null through this command, but an
                // empty string is accepted. A non-string parameter throws InvalidCastException.
                if (pm != null)
                {
                    owner.strTitle = (string)pm;
                    owner.RaisePropertyChanged(new string[] { "Title" });
                }
            }
        }

        /// <summary>
        /// ICommandインターフェース実装(日付変更用クラス)
        /// </summary>
        class ChangeDateCmdImp : ICommand
        {
            TitleEditViewModel owner;

            public ChangeDateCmdImp(TitleEditViewModel vm)
            {
                owner = vm;
            }

            /// <summary>
            /// 実行可能フラグ
            /// </summary>
            public bool CanExecute(object pm)
            {
                return true;
            }

            /// <summary>
            /// イベント処理
            /// </summary>
            public event EventHandler CanExecuteChanged;

            /// <summary>
            /// コマンド実行
            /// </summary>
            public void Execute(object pm)
            {
                if (pm != null)
                {
                    // 日付未選択（空）や日付として読めない文字列のときは元の日付のまま
                    DateTime dt;
                    // The text is parsed with the current culture. On failure the old date stays,
                    // because dt is not assigned to the field.
                    if (DateTime.TryParse((string)pm, out dt))
                    {
                        // Any time of day contained in the parsed text is kept in the stored date.
                        owner.dtDate = dt;
                    }
                    // Raised even when parsing failed, so a bound control re-reads the property
                    // and shows the kept date instead of the rejected text.
                    owner.RaisePropertyChanged(new string[] { "Date" });
                }
            }
        }
    }
}
