// 外部ライブラリ System.Windows.Interactivity のビヘイビア（Behavior / Behavior<T>）の代替。
// AllPreviewManager.DragBehavior.cs の MouseDragElementBehaviorEx が使う分だけを持つ:
// DependencyObject であること、AssociatedObject、OnAttached、OnDetaching と、OnAttached を呼ぶ Attach。
namespace System.Windows.Interactivity
{
    /// <summary>
    /// 要素に付けて動作を足すビヘイビアの基底。Interaction.GetBehaviors の集合が型を問わず付けるのに使う。
    /// </summary>
    public abstract class Behavior : DependencyObject
    {
        // 要素に付ける
        public abstract void Attach(DependencyObject dependencyObject);
    }

    /// <summary>
    /// T 型の要素に付けるビヘイビア。付けると AssociatedObject が決まり OnAttached が走る。
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        // 付けている要素
        protected T AssociatedObject { get; private set; }

        public override void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        // 付けた直後の処理（派生クラスでイベントを登録する）
        protected virtual void OnAttached()
        {
        }

        // 外す直前の処理（派生クラスでイベントを解除する。この代替は外さないので呼ばない）
        protected virtual void OnDetaching()
        {
        }
    }
}
