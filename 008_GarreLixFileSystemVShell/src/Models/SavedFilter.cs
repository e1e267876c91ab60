using System;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.DataProviders;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// A saved filter of a node set (the node set view's filter box lists them, most used first, and
    /// keeps them through NodeDataProvider's property-bag history): the data providers' saved filter
    /// (VShellNodeHolder: id, name, parsed filter, last use), joined by deriving, with its text and use
    /// count under the names the node set view reads them by.
    /// </summary>
    public class SavedFilter : VShellNodeHolder
    {
        public string Expression
        {
            get { return FilterText; }
            set { FilterText = value; }
        }

        public int UseCount
        {
            get { return UsedCount; }
            set { UsedCount = value; }
        }
    }

    /// <summary>
    /// A filter being edited in the node set view: the parsed result of the edit, its text and the
    /// name it is to be saved under. Expression is a field, as the view hands it to API.EditFilter as
    /// an out argument.
    /// </summary>
    public class FilterEdit
    {
        public __1613773853 Result;
        public string Expression;
        public string Name;
    }
}
