/*
 * Searches the equipment data in the first-path folder by unit-name prefix, or a chosen folder for
 * DXF files by name prefix, and refills the bound collections with numbered results. Each result
 * also gets a CAD part through the partial methods, so the CAD list follows whichever search ran
 * last, while each result collection is emptied only by its own search. The equipment search
 * classifies its outcome from the number of exact name matches and keeps the exact match for
 * GetSplResult. HitCount holds the size of the last search of either kind.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using JALRALOR.StaticClass;

namespace JALRALOR.Model
{
    /// <summary>
    /// 検索管理クラス
    /// 器具データ（SplData.csv、第１パス）と DXF フォルダを検索し、検索画面が表示する結果を保持する。
    /// 結果のコレクションは検索のたびに中身だけを入れ替える（画面は一度だけバインドする）。
    /// CAD 部品（CADPartsControl）の作成は SearchingManager.Wpf.cs にある。
    /// </summary>
    public partial class SearchingManager
    {
        // 唯一のインスタンス
        private static SearchingManager mInstance;

        // 設定管理クラス（DXF データフォルダ）
        private SettingsManager mSettingsMgr;

        // 一致した器具データ
        private stSplResult stMatchResult;

        /// <summary>
        /// 器具データ検索の結果
        /// </summary>
        public enum eResult
        {
            MATCH,          //形名が一致する器具が１件
            PARTIAL,        //候補から選ぶ
            UNMATCH,        //該当なし
        }

        /// <summary>
        /// 器具データ検索結果の１件（画面がバインドするのでプロパティ）
        /// </summary>
        public struct stSplResult
        {
            public int iIndex { get; set; }                     //番号
            public string strSPLUnitName { get; set; }          //形名
            public string strSPLProductName { get; set; }       //品名
            public string strDXFName { get; set; }              //DXFファイル名（拡張子なし）
            public string strBrightScope { get; set; }          //照度範囲
            public string[] strSpec { get; set; }               //仕様
        }

        /// <summary>
        /// DXF ファイル検索結果の１件
        /// </summary>
        public struct stDxfResult
        {
            public int iIndex { get; set; }                     //番号
            public string strDXFNameOnly { get; set; }          //DXFファイル名（拡張子なし）
        }

        /// <summary>
        /// インスタンスの取得
        /// </summary>
        public static SearchingManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new SearchingManager();
                }
                return mInstance;
            }
        }

        private SearchingManager()
        {
            mSettingsMgr = SettingsManager.Instance;
            // The collections are created once here and are afterwards only cleared and refilled,
            // so a screen bound to them sees each new search.
            mPatialResult = new ObservableCollection<stSplResult>();
            mDxfResult = new ObservableCollection<stDxfResult>();
        }

        /// <summary>器具データ検索結果</summary>
        public ObservableCollection<stSplResult> mPatialResult { get; private set; }

        /// <summary>器具データ検索結果（mPatialResult と同じコレクション）</summary>
        public ObservableCollection<stSplResult> SplReault
        {
            get { return mPatialResult; }
        }

        /// <summary>DXF ファイル検索結果</summary>
        public ObservableCollection<stDxfResult> mDxfResult { get; private set; }

        /// <summary>最後の検索の件数</summary>
        public int HitCount { get; private set; }

        /// <summary>
        /// 器具データ検索：形名が検索語で始まる器具を SplData.csv（第１パス）から探す
        /// </summary>
        /// <param name="strWord">検索語（大文字）</param>
        /// <returns>該当なし:UNMATCH、形名が一致する器具が１件:MATCH、それ以外:PARTIAL</returns>
        public eResult SerchingSplData(string strWord)
        {
            SettingsManager.stPathSettings stPath = mSettingsMgr.GetPathSettingsData();
            List<SplDataCSV.stSPLDATA> lstCandidate = SplDataCSV.GetSplUnitCandidate(stPath.str1stPath, strWord);

            // Clearing in place raises change notifications for the bound view. The CAD parts are
            // cleared as well, so their order matches the new results.
            mPatialResult.Clear();
            ClearCADResult();
            int iMatchCount = 0;
            for (int i = 0; i < lstCandidate.Count; i++)
            {
                stSplResult stResult = new stSplResult();
                stResult.iIndex = i + 1;
                stResult.strSPLUnitName = lstCandidate[i].strUnit;
                stResult.strSPLProductName = lstCandidate[i].strProduct;
                stResult.strDXFName = lstCandidate[i].strDXFFile;
                stResult.strBrightScope = lstCandidate[i].strBrightScope;
                stResult.strSpec = lstCandidate[i].strSpec;
                mPatialResult.Add(stResult);

                // サムネイルは DXF が第１パスにあればそこから、なければ第２パスから
                string strFolder = DXFFileIO.DXFFileExist(stPath.str1stPath + "\\" + stResult.strDXFName + ".dxf") ? stPath.str1stPath : stPath.str2ndPath;
                AddCADResult(stResult.strSPLUnitName, stResult.strSPLProductName, stResult.strDXFName, strFolder);

                // strWord is expected in upper case, so only the stored name is upper-cased.
                // stMatchResult is written only here and keeps the last exact match seen.
                if (stResult.strSPLUnitName.ToUpper() == strWord)
                {
                    iMatchCount++;
                    stMatchResult = stResult;
                }
            }
            HitCount = lstCandidate.Count;

            if (HitCount == 0)
            {
                return eResult.UNMATCH;
            }
            // Example: five candidates with one exact name return MATCH with HitCount 5. Two exact
            // names, or none among the hits, return PARTIAL.
            if (iMatchCount == 1)
            {
                return eResult.MATCH;
            }
            return eResult.PARTIAL;
        }

        /// <summary>
        /// 器具データ検索で一致した器具
        /// </summary>
        public stSplResult GetSplResult()
        {
            return stMatchResult;
        }

        /// <summary>
        /// DXF ファイル検索：名前が検索語で始まる .dxf を第１（true）または第２（false）パスから探す
        /// </summary>
        /// <param name="strWord">検索語（大文字）</param>
        /// <param name="bPath">true:第１パス false:第２パス</param>
        /// <returns>件数</returns>
        public int SerchingDxfFile(string strWord, bool bPath)
        {
            SettingsManager.stPathSettings stPath = mSettingsMgr.GetPathSettingsData();
            string strFolder = bPath ? stPath.str1stPath : stPath.str2ndPath;
            bool bResult;
            List<string> lstFile = DXFFileIO.GetDXFFileCandidate(strFolder, strWord, out bResult);
            // The names are sorted with the default string comparer before numbering, so iIndex
            // follows the sorted name order.
            lstFile.Sort();

            mDxfResult.Clear();
            ClearCADResult();
            for (int i = 0; i < lstFile.Count; i++)
            {
                stDxfResult stResult = new stDxfResult();
                stResult.iIndex = i + 1;
                // Strips the folder and the extension, leaving the bare name that is also passed
                // to the CAD part.
                stResult.strDXFNameOnly = Path.GetFileNameWithoutExtension(lstFile[i]);
                mDxfResult.Add(stResult);
                // DXF hits carry no unit or product, hence the empty strings.
                AddCADResult("", "", stResult.strDXFNameOnly, strFolder);
            }
            HitCount = lstFile.Count;
            return HitCount;
        }

        //------------------------------------------------------------------
        // CAD 部品の結果（実装は SearchingManager.Wpf.cs）
        partial void ClearCADResult();
        partial void AddCADResult(string strUnit, string strProduct, string strDxfFile, string strFolder);
    }
}
