/*
 * Turns a tree node into the child collection a WPF binding shows under it. A Route-kind
 * VShellNode is unwrapped to the ImageFileRecord in its Data, a bare ImageFileRecord is used as
 * is, and either way EnsureLoaded is called on its Owner, cast to ShellRepository, before Items is
 * returned. Any other value gives null.
 */
using System;
using System.Windows.Data;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;
// FileNode is the folder tree's set here (ImageFileRecord is one), not 005's sort node.
using FileNode = GarreLix.FileSystem.VShell.Models.FileNode;

namespace GarreLix.FileSystem.VShell.Converters
{
    public class ShellItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A VShellNode of any other kind is not unwrapped and falls through to the
            // ImageFileRecord check.
            if (value is VShellNode && (value as VShellNode).Kind == NodeKind.Route)
            {
                ImageFileRecord item = ((value as VShellNode).Data as ImageFileRecord);
                (item.Owner as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellRepository).EnsureLoaded();
                return item.Items;
            }
            else
                if (value is ImageFileRecord)
                {
                    ImageFileRecord item = value as ImageFileRecord;
                    (item.Owner as GarreLix.FileSystem.Data.FileSystemVShellDB.ShellRepository).EnsureLoaded();
                    return item.Items;
                }
                else return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
