// Stand-in for System.Windows.Interactivity (Blend behaviours), which the package registry here does not serve.
using System.Windows;

namespace System.Windows.Interactivity
{
    /// <summary>Adds behaviour to the object it is attached to.</summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        public T AssociatedObject { get; private set; }

        public void Attach(T associatedObject)
        {
            AssociatedObject = associatedObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
