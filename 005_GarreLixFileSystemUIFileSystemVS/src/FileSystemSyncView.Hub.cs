using System.Reflection;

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
		public static PageHostFactory ViewFactory;

		public static ChildViewSource ChildViewFactory;
	}
}
