using System.Reflection;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemSyncView
	{
		/// <summary>
		/// The assembly whose embedded resources QueryParser.GetResourceString reads; the entry
		/// assembly when the host sets none.
		/// </summary>
		public static Assembly ResourceAssembly;

		/// <summary>
		/// Set by a host that shows the pages itself; the view models make plain pages without it.
		/// </summary>
		public static PageHostFactory ViewFactory
		{
			get { return PageHostFactory.Current; }
			set { PageHostFactory.Current = value; }
		}

		public static ChildViewSource ChildViewFactory;

		private static bool isInitialized;

		private StringPredicate savedHandler;

		private ErrorFilter refreshedHandler;

		public static readonly DependencyProperty __962484600Property = DependencyProperty.Register("IsActive", typeof(bool), typeof(FileSystemSyncView), new UIPropertyMetadata(false));
	}
}
