// 外部ライブラリ System.Windows.Interactivity の Interaction（要素ごとのビヘイビア集合）の代替。
// Interaction.GetBehaviors(要素).Add(ビヘイビア) でビヘイビアを要素に付ける使い方だけを持つ。
using System.Collections.ObjectModel;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// 要素に付いたビヘイビアの集合を返す。
    /// </summary>
    public static class Interaction
    {
        // 要素ごとの集合を持つ添付プロパティ
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached(
                "Behaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        // 要素の集合を返す（初めてのときに作る）
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            BehaviorCollection behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }

    /// <summary>
    /// 一つの要素に付いたビヘイビアの集合。入れると要素に付ける。
    /// </summary>
    public class BehaviorCollection : Collection<Behavior>
    {
        // 持ち主の要素
        private readonly DependencyObject objOwner;

        internal BehaviorCollection(DependencyObject owner)
        {
            objOwner = owner;
        }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            // A behavior added twice, or to a second element, is simply attached again in this
            // stub, whereas the library throws when one behavior would be hosted more than once.
            item.Attach(objOwner);
        }
    }
}
