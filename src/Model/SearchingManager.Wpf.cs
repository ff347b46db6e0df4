/*
 * Keeps one CADPartsControl per search hit, built from the unit, product, DXF name and folder
 * passed in search order. Both searches empty this list first, so it holds the parts of the latest
 * search of either kind.
 */
using System.Collections.Generic;

namespace JALRALOR.Model
{
    /// <summary>
    /// 検索管理クラスの WPF 部分（検索画面の CAD タブに並べる CAD 部品）
    /// </summary>
    public partial class SearchingManager
    {
        /// <summary>CAD 部品の検索結果（１件に１つ）</summary>
        public List<CADPartsControl> mPatialResultCAD { get; private set; } = new List<CADPartsControl>();

        // 部品は画面に一度しか置けないので、検索のたびに作り直す
        partial void ClearCADResult()
        {
            mPatialResultCAD.Clear();
        }

        partial void AddCADResult(string strUnit, string strProduct, string strDxfFile, string strFolder)
        {
            mPatialResultCAD.Add(new CADPartsControl(strUnit, strProduct, strDxfFile, strFolder));
        }
    }
}
