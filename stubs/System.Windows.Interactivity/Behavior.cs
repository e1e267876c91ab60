// Stand-in for the Blend SDK's Behavior<T> (System.Windows.Interactivity; no registry serves it): a behaviour is
// attached to one object, which it reaches as AssociatedObject between OnAttached and OnDetaching.
namespace System.Windows.Interactivity {
	public abstract class Behavior<T> : DependencyObject where T : DependencyObject {
		protected T AssociatedObject { get; private set; }

		public void Attach(DependencyObject dependencyObject) {
			AssociatedObject = (T)dependencyObject;
			OnAttached();
		}

		public void Detach() {
			OnDetaching();
			AssociatedObject = null;
		}

		protected virtual void OnAttached() { }
		protected virtual void OnDetaching() { }
	}
}
