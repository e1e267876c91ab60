using System.Windows;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Models
{
    public partial class TreeItem
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(TreeItem), new PropertyMetadata(false));

        /// <summary>
        /// Whether the item is selected in its set (the node set view's select all / none / invert
        /// commands set it on a folder's items). A dependency property, so the list's item template
        /// sees it change.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// The item's source: for a folder, a path context of its full name (the plug-ins control's base); for a
        /// file of a folder's file set, the media stream the file is, at its full name (the audio host plays it
        /// and walks the set on to the next such item). Every file of the disk is taken as a stream (our choice:
        /// the disk gives no record that says which files are).
        /// </summary>
        public object __1583061360
        {
            get { return Kind == ElementKind.FileSet && !(this is FileNode) ? new StreamPath { Path = FullName } : new PathContext { Path = FullName }; }
        }

        /// <summary>A file's path context that is also the media stream at that path.</summary>
        class StreamPath : PathContext, FileSourceNode
        {
            public string __1393520307 { get { return Path; } }
        }
    }
}
