// 外部コントロール ライブラリの文書ビューアー C1.WPF.C1Report.C1DocumentViewer の代替。
// PrintPreview.xaml(.cs) が使う分だけを持つ: Document に設定した FixedDocument の表示と、
// ContentRendered でたどるビジュアル ツリー・コンテキスト メニュー。
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;

namespace C1.WPF.C1Report
{
    /// <summary>
    /// 固定文書を表示するビューアー。ページ表示・スクロール・印刷コマンドは WPF の DocumentViewer に任せ、
    /// テンプレートとコンテキスト メニューはコンストラクタで組む（ContentRendered の時点でそろっている）。
    /// ビジュアル ツリー: Border ＞ Grid {
    ///   [0] ContentControl（テンプレートのルートが ToolBar: Items[0] 印刷 Button, Items[1] コピー Button）,
    ///   [1] ScrollViewer（ページ表示）, [2] ツール バー下の区切り線, [3] ContentControl（検索バーの置き場所） }
    /// コンテキスト メニュー: [0] コピー, [1] すべて選択
    /// </summary>
    public class C1DocumentViewer : DocumentViewer
    {
        // ビューアーのテンプレート（PART_ContentHost と PART_FindToolBarHost は DocumentViewer が使う名前）
        private const string strTemplate =
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'" +
            "                 xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='DocumentViewer'>" +
            "  <Border BorderBrush='{TemplateBinding BorderBrush}' BorderThickness='{TemplateBinding BorderThickness}' Focusable='False'>" +
            "    <Grid Background='{TemplateBinding Background}' KeyboardNavigation.TabNavigation='Local'>" +
            "      <Grid.RowDefinitions>" +
            "        <RowDefinition Height='Auto'/><RowDefinition Height='*'/><RowDefinition Height='Auto'/>" +
            "      </Grid.RowDefinitions>" +
            "      <ContentControl Grid.Row='0' Focusable='False'>" +
            "        <ContentControl.Template>" +
            "          <ControlTemplate TargetType='ContentControl'>" +
            "            <ToolBar>" +
            "              <Button Content='印刷' Command='ApplicationCommands.Print'" +
            "                      CommandTarget='{Binding TemplatedParent, RelativeSource={RelativeSource TemplatedParent}}'/>" +
            "              <Button Content='コピー' Command='ApplicationCommands.Copy'" +
            "                      CommandTarget='{Binding TemplatedParent, RelativeSource={RelativeSource TemplatedParent}}'/>" +
            "            </ToolBar>" +
            "          </ControlTemplate>" +
            "        </ContentControl.Template>" +
            "      </ContentControl>" +
            "      <ScrollViewer x:Name='PART_ContentHost' Grid.Row='1' CanContentScroll='True' HorizontalScrollBarVisibility='Auto'/>" +
            "      <Border Grid.Row='1' Height='1' VerticalAlignment='Top' Background='Gray' IsHitTestVisible='False'/>" +
            "      <ContentControl x:Name='PART_FindToolBarHost' Grid.Row='2' Focusable='False'/>" +
            "    </Grid>" +
            "  </Border>" +
            "</ControlTemplate>";

        // コンストラクタ
        public C1DocumentViewer()
        {
            Template = (ControlTemplate)XamlReader.Parse(strTemplate);

            ContextMenu = new ContextMenu();
            ContextMenu.Items.Add(new MenuItem { Header = "コピー", Command = ApplicationCommands.Copy });
            ContextMenu.Items.Add(new MenuItem { Header = "すべて選択", Command = ApplicationCommands.SelectAll });
        }

        /// <summary>
        /// 表示する文書。同じ文書を設定し直しても表示し直す（呼び出し側はページを描き直した後に再設定する）。
        /// </summary>
        public new IDocumentPaginatorSource Document
        {
            get { return base.Document; }
            set
            {
                base.Document = null;
                base.Document = value;
            }
        }
    }
}
