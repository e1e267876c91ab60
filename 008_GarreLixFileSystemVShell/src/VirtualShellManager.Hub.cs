using System.Reflection;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell
{
    public partial class VirtualShellManager
    {
        /// <summary>
        /// The shell's data root, made by Load and handed to the data providers (InitializeProviders): the
        /// shell's root set group (RootAccessRootSetGroup), the one SaveConfig asks to save its data.
        /// </summary>
        public static ShellDataRoot DataRoot
        {
            get { return RootAccessRootSetGroup as ShellDataRoot; }
            set { RootAccessRootSetGroup = value; }
        }

        /// <summary>
        /// The shell's stores (disks, shares, virtual folders) under the name the settings dialog and the list
        /// view read them by: one list with DisplayItems.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<Models.BackupStore> Stores
        {
            get { return DisplayItems; }
        }

        /// <summary>
        /// The shell's stores under the name the store chooser reads them by: one list with DisplayItems.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<Models.BackupStore> ShellItems
        {
            get { return DisplayItems; }
        }

        /// <summary>
        /// The connection settings the host gives the shell before it loads; Load hands them to the data providers.
        /// </summary>
        public static Data.FileSystemVShellDB.ConnectionSettings ConnectionSettings { get; set; }

        /// <summary>
        /// The texts that stand for a default choice in the shell's lists.
        /// </summary>
        public static class Placeholders
        {
            /// <summary>
            /// The user entry that means "run as the current user" (the launcher then gives no credentials): the
            /// current user's name (our choice).
            /// </summary>
            public static readonly string DefaultUserName = System.Environment.UserName;
        }

        /// <summary>
        /// Told which part of the shell has finished loading: the data providers' StoreLoad under the name
        /// the shell gives it (one delegate).
        /// </summary>
        public static LoadCompletedHandler LoadCompleted
        {
            get { return StoreLoad; }
            set { StoreLoad = value; }
        }

        /// <summary>
        /// Sets up the hub (005's FileSystemSyncView) from the shell that starts: its data context is
        /// the shell's (the data layer's current context, else one on the application's connection string),
        /// its record-generation switch the shell's IsInitialized (the strip's AllowMultiple; the hub's
        /// IsEnabled is the same switch), its resources the shell's assembly, and the pages it makes the
        /// shell's own sets (DispatchedOperation), so that API.LoadSet hands back sets the shell can show. The
        /// shell has no child page of its own, so the hub keeps its plain ChildView (ChildViewFactory null).
        /// The node model is fed from the data providers (ProviderNodeSets): a node's child sets and the tags of
        /// the records its sets read.
        /// </summary>
        private static void SetUpHub()
        {
            FileSystemSyncView.DataContext = Data.FileSystemVShellDB.FileSystemVShellDataContext.Default;
            FileSystemSyncView.IsInitialized = IsInitialized;
            FileSystemSyncView.ResourceAssembly = ShellDataRoot.HostAssembly;
            FileSystemSyncView.ViewFactory = new ShellPageFactory();
            Models.TreeNodeBase.NodeSetSource = Models.ProviderNodeSets.SetsOf;
            Models.DispatchedOperation.TagSource = Models.ProviderNodeSets.TagOf;
        }

        /// <summary>
        /// Makes the hub's pages as the shell's sets.
        /// </summary>
        private class ShellPageFactory : PageHostFactory
        {
            public override PageHost Create()
            {
                return new Models.DispatchedOperation();
            }
        }
    }

    /// <summary>
    /// The shell's data root: what the data providers tell the shell (RootSetGroupHost: loaded, saving), the
    /// assembly that hosts the shell (its resources) and the set the shell starts from before a root set is
    /// loaded.
    /// </summary>
    public class ShellDataRoot : DataProviders.RootSetGroupHost
    {
        public static Assembly HostAssembly;

        public static Models.DispatchedOperation DefaultOperation;
    }
}
