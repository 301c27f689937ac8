// Stand-in for the outside Blend behaviours library (System.Windows.Interactivity, not served): a behaviour attaches to
// one element through the attached collection Interaction.Behaviors.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;

namespace System.Windows.Interactivity
{
    public abstract class Behavior : DependencyObject
    {
        protected DependencyObject AssociatedObjectBase { get; private set; }

        /// <summary>
        /// Attaching again simply replaces the element here; the Blend library throws when a
        /// behaviour is already attached elsewhere.
        /// </summary>
        internal void Attach(DependencyObject element)
        {
            AssociatedObjectBase = element;
            OnAttached();
        }

        internal void Detach()
        {
            OnDetaching();
            AssociatedObjectBase = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject => (T)AssociatedObjectBase;
    }

    public class BehaviorCollection : ObservableCollection<Behavior>
    {
        internal DependencyObject Owner { get; set; }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            if (e.OldItems != null) foreach (Behavior b in e.OldItems) b.Detach();
            if (e.NewItems != null && Owner != null) foreach (Behavior b in e.NewItems) b.Attach(Owner);
        }
    }

    public static class Interaction
    {
        public static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

        public static BehaviorCollection GetBehaviors(DependencyObject element)
        {
            var behaviors = (BehaviorCollection)element.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection { Owner = element };
                element.SetValue(BehaviorsProperty, behaviors);
            }
            return behaviors;
        }
    }
}
