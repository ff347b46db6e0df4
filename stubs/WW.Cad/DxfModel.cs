// 外部 CAD ライブラリの図面モデル（WW.Cad.Model）の代替: DxfModel とそのヘッダー・ブロック・色・列挙型。
using System.Collections.Generic;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Math;

namespace WW.Cad.Model
{
    /// <summary>
    /// DXF のバージョン（書き出しは AutoCad2000 = AC1015）
    /// </summary>
    public enum DxfVersion
    {
        AutoCad2000
    }

    /// <summary>
    /// 文字列のコードページ（$DWGCODEPAGE）
    /// </summary>
    public enum DrawingCodePage
    {
        Ansi1252,
        Windows932
    }

    /// <summary>
    /// 色番号（ACI）で表す色。画層の色に使う
    /// </summary>
    public struct Color
    {
        private readonly short sIndex;

        private Color(short index)
        {
            // This stub's Color holds only a colour index, while the library's Color can also hold
            // an RGB true colour.
            sIndex = index;
        }

        public short ColorIndex { get { return sIndex; } }

        public static Color CreateFromColorIndex(short index)
        {
            return new Color(index);
        }
    }

    /// <summary>
    /// 図形の色。0 = ByBlock、256 = ByLayer、1～255 = 色番号
    /// </summary>
    public struct EntityColor
    {
        private readonly short sIndex;

        internal EntityColor(short index)
        {
            sIndex = index;
        }

        public short ColorIndex { get { return sIndex; } }

        public static bool operator ==(EntityColor a, EntityColor b) { return a.sIndex == b.sIndex; }
        public static bool operator !=(EntityColor a, EntityColor b) { return a.sIndex != b.sIndex; }
        public override bool Equals(object obj) { return obj is EntityColor && ((EntityColor)obj).sIndex == sIndex; }
        public override int GetHashCode() { return sIndex; }
    }

    /// <summary>
    /// 特別な図形の色
    /// </summary>
    public static class EntityColors
    {
        /// <summary>
        /// Only ByLayer is defined in this stub, while the library also offers ByBlock.
        /// </summary>
        public static readonly EntityColor ByLayer = new EntityColor(256);
    }

    /// <summary>
    /// ヘッダー変数
    /// </summary>
    public class DxfHeader
    {
        public Point2D LimitsMin { get; set; }
        public Point2D LimitsMax { get; set; } = new Point2D(420, 297);
        public Point3D ExtMin { get; set; }
        public Point3D ExtMax { get; set; }
        public Point2D PaperSpaceLimitsMin { get; set; }
        public Point2D PaperSpaceLimitsMax { get; set; } = new Point2D(420, 297);
        public Point3D PaperSpaceExtMin { get; set; }
        public Point3D PaperSpaceExtMax { get; set; }
        public DrawingCodePage DrawingCodePage { get; set; } = DrawingCodePage.Ansi1252;
        // モデル空間を表示するか（$TILEMODE = 1）
        public bool ShowModelSpace { get; set; } = true;
    }

    /// <summary>
    /// ブロック定義
    /// </summary>
    public class DxfBlock
    {
        public DxfBlock(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public Point3D BasePoint { get; set; }
        public List<DxfEntity> Entities { get; } = new List<DxfEntity>();
        internal ulong Handle { get; set; }
    }

    /// <summary>
    /// レイアウト（この代替はペーパー空間のレイアウトを読まないので、モデルの ActiveLayout は常に null）
    /// </summary>
    public class DxfLayout
    {
    }

    /// <summary>
    /// DXF 図面のモデル: ヘッダー、表（線種・画層・文字スタイル）、ブロック、モデル空間の図形
    /// </summary>
    public class DxfModel
    {
        // 次に割り当てるハンドル
        internal ulong ulNextHandle = 1;

        /// <summary>
        /// 既定の表を持つモデルを作る: 画層 "0"、線種 BYBLOCK / BYLAYER / CONTINUOUS、文字スタイル STANDARD
        /// </summary>
        public DxfModel(DxfVersion version)
        {
            // This stub ignores the version argument and always builds the same default tables,
            // whereas the library builds the model for the version it is given.
            Layers.Add(new DxfLayer("0"));
            LineTypes.Add(new DxfLineType("BYBLOCK", ""));
            LineTypes.Add(new DxfLineType("BYLAYER", ""));
            LineTypes.Add(new DxfLineType("CONTINUOUS", "Solid line"));
            TextStyles.Add(new DxfTextStyle("STANDARD"));
        }

        public DxfHeader Header { get; } = new DxfHeader();
        public List<DxfTextStyle> TextStyles { get; } = new List<DxfTextStyle>();
        public List<DxfLineType> LineTypes { get; } = new List<DxfLineType>();
        public List<DxfLayer> Layers { get; } = new List<DxfLayer>();
        public List<DxfBlock> Blocks { get; } = new List<DxfBlock>();
        public List<DxfEntity> Entities { get; } = new List<DxfEntity>();

        // 既定の文字スタイル（表の先頭）
        public DxfTextStyle DefaultTextStyle
        {
            get { return TextStyles.Count > 0 ? TextStyles[0] : null; }
        }

        // 表示中のレイアウト（この代替では常に null: モデル空間）
        public DxfLayout ActiveLayout
        {
            get { return null; }
        }

        /// <summary>
        /// 表の項目・ブロック・図形に 1 から順にハンドルを振り直す
        /// </summary>
        public void ResetHandles()
        {
            ulNextHandle = 1;
            foreach (DxfLineType lt in LineTypes) lt.Handle = ulNextHandle++;
            foreach (DxfLayer layer in Layers) layer.Handle = ulNextHandle++;
            foreach (DxfTextStyle style in TextStyles) style.Handle = ulNextHandle++;
            foreach (DxfBlock block in Blocks)
            {
                block.Handle = ulNextHandle++;
                foreach (DxfEntity e in block.Entities) e.Handle = ulNextHandle++;
            }
            foreach (DxfEntity e in Entities) e.Handle = ulNextHandle++;
        }
    }
}
