// Stand-in for Interaction of the Blend SDK's System.Windows.Interactivity, which no registry here
// serves. It holds only the members that this program calls.
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    public static class Interaction
    {
        // Registered under another name than "Behaviors", so that XAML reaches the collection
        // through GetBehaviors, which creates it, and not through GetValue, which would give null.
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(FreezableCollection<Behavior>), typeof(Interaction));

        /// <summary>
        /// The behaviors of an element. A behavior added here is attached to that element, and the
        /// element is its inheritance context, since the collection is a value of the element.
        /// </summary>
        public static FreezableCollection<Behavior> GetBehaviors(DependencyObject obj)
        {
            var behaviors = (FreezableCollection<Behavior>)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new FreezableCollection<Behavior>();
                ((INotifyCollectionChanged)behaviors).CollectionChanged += (sender, e) =>
                {
                    if (e.Action == NotifyCollectionChangedAction.Add)
                    {
                        foreach (Behavior behavior in e.NewItems)
                        {
                            behavior.Attach(obj);
                        }
                    }
                };
                obj.SetValue(BehaviorsProperty, behaviors);
            }

            return behaviors;
        }
    }
}
