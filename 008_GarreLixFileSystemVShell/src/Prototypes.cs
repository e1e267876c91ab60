// SelectionChangedHandler's data is the strip's NodePathChangedEventArgs (FileSelectionStrip raises
// it with one), and VShellNode raises ItemChangedHandler with EventArgs.Empty: the two argument names
// are those types.
using FolderChangedEventArgs = GarreLix.FileSystem.VShell.NodePathChangedEventArgs;
using __980468862 = System.EventArgs;

namespace GarreLix.FileSystem.VShell
{
    public delegate void RefreshHandler(object sender, _2040886695 e);
    public delegate void StatusChangedHandler(object sender, _1835987433 e);
    public delegate void SelectionChangedHandler(object sender, FolderChangedEventArgs e);
    public delegate void ClosingHandler(object sender, __1886522938 e);
    public delegate void ProgressChangedHandler(object sender, SelectionEventArgs e);
    public delegate void ValueChangedHandler(object sender, __538993327 e);
    public delegate void ErrorRaisedHandler(object sender, _2099148354 e);
    public delegate void DataLoadedHandler(object sender, ContentChangedEventArgs e);
    public delegate void ItemChangedHandler(object sender, __980468862 e);
    public delegate void SaveCompletedHandler(object sender, _1261191779 e);
    public delegate void SetValueHandler(object sender, Models.FileNode @set);
}

namespace GarreLix.FileSystem.VShell.Models
{
    public delegate void ItemCallback(__1707459605 item);
    public delegate void NotifyHandler(object sender, System.EventArgs e);
    public delegate void ItemAction(__1735588375 item);
    /// <summary>
    /// None is first, so it takes the value zero and is what a default or uninitialised ValueState
    /// reads as. Adding members before the end shifts the numbers of those that follow.
    /// </summary>
    public enum ValueState
    {
        None,
        Set,
        Replaced,
        Removed,
        Cleared
    }
}

namespace GarreLix.FileSystem.VShell.RoutedEvents
{
    public delegate void RoutedItemHandler(object sender, NodeChangedArgs e);
}

namespace GarreLix.FileSystem.VShell.Parsers
{
    /// <summary>
    /// The handled flag is passed by value, so a handler that sets it changes only its own copy and
    /// the caller never sees the change.
    /// </summary>
    public delegate void ParseValueHandler(
         GarreLix.FileSystem.VShell.Plugins.ValuesInfo valuesInfo,
         GarreLix.FileSystem.UI.FileSystemVShellDB.FilterResult filterResult, object value, bool handled,
       System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.ParseToken> tokens);
    /// <summary>
    /// Idle takes the value zero, so it is the default ParseState.
    /// </summary>
    public enum ParseState
    {
        Idle,
        Reading,
        Writing,
        Closing,
        Failed
    }
    /// <summary>
    /// Unknown takes the value zero, so an unset TokenKind reads as Unknown.
    /// </summary>
    public enum TokenKind
    {
        Unknown,
        Begin,
        Literal,
        Separator,
        Quote,
        End,
        Term
    }

}

// The node tree view's routed-event handlers, which it names in the global namespace: NodeSelected is
// raised with NodeMoveEventArgs, NodeDropped with NodeSelectionEventArgs. NodeChanged and NodeDeleted
// have no raiser in the first commit; their data is the node change and the node with its operation
// (our choice).
public delegate void NodeSelectedHandler(object sender, GarreLix.FileSystem.VShell.NodeMoveEventArgs e);
public delegate void NodeDroppedHandler(object sender, GarreLix.FileSystem.VShell.NodeSelectionEventArgs e);
public delegate void NodeChangedHandler(object sender, GarreLix.FileSystem.VShell.NodeChangeEventArgs e);
public delegate void NodeDeletedHandler(object sender, GarreLix.FileSystem.VShell.NodeSelectionEventArgs e);
