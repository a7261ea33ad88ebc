// Stand-in for Behavior<T> of the Blend SDK's System.Windows.Interactivity, which no registry here
// serves. It holds only the members that this program calls.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// A Freezable, so that the element whose Interaction.Behaviors holds it becomes its
    /// inheritance context: bindings on its properties then resolve against that element's
    /// DataContext and names.
    /// </summary>
    public abstract class Behavior : Freezable
    {
        internal DependencyObject associatedObject;

        internal void Attach(DependencyObject dependencyObject)
        {
            associatedObject = dependencyObject;
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        /// <summary>
        /// The element that the behavior is attached to; null until it is added to that element's
        /// Interaction.Behaviors.
        /// </summary>
        protected T AssociatedObject
        {
            get { return (T)associatedObject; }
        }
    }
}
