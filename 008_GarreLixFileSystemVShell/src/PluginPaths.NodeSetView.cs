using System;
using System.Collections.Generic;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell
{
    /// <summary>
    /// What the node set view reads of the shell's settings hub: the location shown, the view's
    /// switches and texts, the stored view states and the shared filter window. Defaults are our
    /// choice where the code gives none: the filter button shown, selection allowed, a group of hosts
    /// shown as one set, no custom texts.
    /// </summary>
    public static partial class PluginPaths
    {
        /// <summary>The kind and path of the disk, site or host group the node set view shows.</summary>
        public class Location
        {
            public ElementKind Kind { get; set; }
            public string Path { get; set; }
        }

        /// <summary>The node set view's settings.</summary>
        public class NodeSetSettings
        {
            /// <summary>Whether a group of hosts is shown as the series of its members.</summary>
            public bool ConnectionsSeriesMode { get; set; }
        }

        /// <summary>
        /// The window objects, in a class of their own, so that PluginPaths itself names no
        /// PresentationFramework type (see IconCache).
        /// </summary>
        private static class Windows
        {
            internal static Dialogs.FilterDialog ActiveFilterDialog;
            internal static System.Windows.Window MainWindow;
        }

        public static readonly Location CurrentLocation = new Location();

        public static readonly NodeSetSettings Settings = new NodeSetSettings();

        public static bool HideFilterButton = false;

        public static bool AllowsSelection = true;

        public static bool HasCustomDescription = false;

        public static string CustomDescription = null;

        public static bool HasFolderDescription = false;

        public static string FolderDescription = null;

        /// <summary>How each node set was last shown, by the set's Id.</summary>
        public static Dictionary<string, NodeViewState> ViewStates = new Dictionary<string, NodeViewState>();

        /// <summary>True while the node set view opens and closes its view-mode box once to fill it.</summary>
        public static bool IsInitializingDropDown = false;

        /// <summary>Run once the node set view has filled its view-mode box.</summary>
        public static Action DropDownInitialized = null;

        public static bool IsFilterDialogShown = false;

        /// <summary>The shell's one filter window, made when first shown.</summary>
        public static Dialogs.FilterDialog ActiveFilterDialog
        {
            get { return Windows.ActiveFilterDialog; }
            set { Windows.ActiveFilterDialog = value; }
        }

        /// <summary>The shell's main window, the owner of the windows the views open.</summary>
        public static System.Windows.Window MainWindow
        {
            get { return Windows.MainWindow; }
            set { Windows.MainWindow = value; }
        }
    }
}
