using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>The UI the views run in: whether the calling thread is the application's UI thread.</summary>
    public static class UIContext
    {
        /// <summary>True on the thread of the application's dispatcher; false off it or without an application.</summary>
        public static bool IsUIThread
        {
            get { return Application.Current != null && Application.Current.Dispatcher.CheckAccess(); }
        }
    }
}
