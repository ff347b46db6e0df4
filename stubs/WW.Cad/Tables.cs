// 外部 CAD ライブラリの表の項目（WW.Cad.Model.Tables）の代替: 画層、線種、文字スタイル。
using WW.Cad.Model;

namespace WW.Cad.Model.Tables
{
    /// <summary>
    /// 画層。図形は画層を名前で指す（同じ名前の DxfLayer は同じ画層）
    /// </summary>
    public class DxfLayer
    {
        public DxfLayer(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        // 画層の色（既定は 7: 背景に応じて白または黒）
        public Color Color { get; set; } = Color.CreateFromColorIndex(7);
        internal ulong Handle { get; set; }
    }

    /// <summary>
    /// 線種。要素は正が線、負が空白、0 が点の長さ
    /// </summary>
    public class DxfLineType
    {
        public DxfLineType(string name, string description, params double[] elements)
        {
            Name = name;
            Description = description;
            Elements = elements ?? new double[0];
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public double[] Elements { get; set; }
        internal ulong Handle { get; set; }
    }

    /// <summary>
    /// 文字スタイル
    /// </summary>
    public class DxfTextStyle
    {
        public DxfTextStyle(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        // 半角文字用の字体ファイル
        public string FontFilename { get; set; } = "txt";
        // 全角文字用の字体ファイル（ビッグフォント）
        public string BigFontFilename { get; set; } = "";
        internal ulong Handle { get; set; }
    }
}
