// 外部 CAD ライブラリの例外 DxfException（WW.Cad）の代替。DXF ファイルの形式の誤りを表す。
using System;

namespace WW.Cad
{
    /// <summary>
    /// DXF の読み書きの誤り（ファイルの入出力の誤りは IOException のまま）
    /// </summary>
    public class DxfException : Exception
    {
        public DxfException(string message) : base(message)
        {
        }
    }
}
