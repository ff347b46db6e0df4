// 外部コントロール ライブラリの数値入力ボックス C1.WPF.C1NumericBox の代替。
// SettingsWindow.xaml（xmlns:c1 の URI）と SettingsWindow.xaml.cs が使う分だけを持つ:
// double の Value（依存関係プロパティ）と、テキスト ボックスとしての入力・LostFocus・KeyDown。
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

// SettingsWindow.xaml:4 の名前空間 URI を C1.WPF に対応付ける
[assembly: XmlnsDefinition("http://schemas.componentone.com/winfx/2006/xaml", "C1.WPF")]

namespace C1.WPF
{
    /// <summary>
    /// 数値を入力するテキスト ボックス。入力した文字はフォーカスを失ったときに Value へ取り込む。
    /// </summary>
    public class C1NumericBox : TextBox
    {
        // 数値（バインディングの既定は双方向）
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                "Value", typeof(double), typeof(C1NumericBox),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        // コンストラクタ
        public C1NumericBox()
        {
            ShowValue();
        }

        // Value が変わったら表示文字を合わせる
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1NumericBox)d).ShowValue();
        }

        // 表示文字を Value に合わせる
        private void ShowValue()
        {
            Text = Value.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 入力した文字を Value に取り込んでから LostFocus を通知する。クラス ハンドラーは
        /// インスタンス ハンドラーより先に走るので、画面側の LostFocus では新しい Value が読める。
        /// 数値として読めない文字は捨て、直前の Value の表示に戻す。
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            double dbValue;
            if (double.TryParse(Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out dbValue))
            {
                SetCurrentValue(ValueProperty, dbValue);
            }
            ShowValue();
            base.OnLostFocus(e);
        }
    }
}
