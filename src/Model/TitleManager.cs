/*
 * Holds one lazily created set of heading data: a title, a date, a company-name display flag and a
 * company name. The constructor reads the company name once from the executing assembly's company
 * attribute. It then calls ClearTitleData, so a new instance starts with an empty title and
 * today's date.
 */
using System;
using System.Reflection;

namespace JALRALOR.Model
{
    /// <summary>
    /// 表題（タイトル・日付・会社名）の管理クラス
    /// </summary>
    public class TitleManager
    {
        // 唯一のインスタンス
        private static TitleManager mInstance;

        private string mTitle;
        private string mCompany;

        /// <summary>
        /// インスタンスの取得
        /// </summary>
        public static TitleManager Instance
        {
            get
            {
                // The object is built on first access, and later reads return that same object.
                if (mInstance == null)
                {
                    mInstance = new TitleManager();
                }
                return mInstance;
            }
        }

        private TitleManager()
        {
            // 会社名はアセンブリの会社名（バージョン情報と同じ）
            mCompany = "";
            // Only the first company attribute is used; if there is none, the name stays empty.
            object[] attribs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            if (attribs != null && attribs.Length > 0)
            {
                // A null Company value is stored as an empty string, so the Company property never
                // returns null.
                mCompany = ((AssemblyCompanyAttribute)attribs[0]).Company ?? "";
            }
            ClearTitleData();
        }

        /// <summary>表題（null は空文字で保持）</summary>
        public string Title
        {
            get { return mTitle; }
            // Setting null stores an empty string, so readers never get a null title.
            set { mTitle = value ?? ""; }
        }

        /// <summary>日付</summary>
        public DateTime Date { get; set; }

        /// <summary>会社名の表示有無</summary>
        public bool IsDisplayCampany { get; set; }

        /// <summary>会社名</summary>
        public string Company
        {
            get { return mCompany; }
        }

        /// <summary>
        /// 表題の初期化（新規作成）：表題は空、日付は今日
        /// </summary>
        public void ClearTitleData()
        {
            Title = "";
            // DateTime.Today has its time part at midnight, so only the calendar day is kept.
            Date = DateTime.Today;
        }
    }
}
