using System;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// A saved filter of a node set (the node set view's filter box lists them, newest use first, and
    /// keeps them through NodeDataProvider's property-bag history): its id, name, the parsed filter
    /// (API.EditFilter's result, as the set's ActiveFilter is), the filter's text, how often and when
    /// it was last chosen. Written from the node set view, its one caller.
    /// </summary>
    public class SavedFilter
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public __1613773853 Filter { get; set; }
        public string Expression { get; set; }
        public int UseCount { get; set; }
        public DateTime LastUsed { get; set; }
    }

    /// <summary>
    /// A filter being edited in the node set view: the parsed result of the edit, its text and the
    /// name it is to be saved under. Expression is a field, as the view hands it to API.EditFilter by
    /// reference.
    /// </summary>
    public class FilterEdit
    {
        public __1613773853 Result;
        public string Expression;
        public string Name;
    }
}
