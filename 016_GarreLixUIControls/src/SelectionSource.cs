using System.Windows.Controls;

namespace GarreLix.UIControls
{
    /// <summary>
    /// A selector's selection change handed on as a command parameter: the shell's node lists and backup
    /// control read the nodes the change added (Args.AddedItems).
    /// </summary>
    public class SelectionSource
    {
        public SelectionSource()
        {
        }

        public SelectionSource(SelectionChangedEventArgs args)
        {
            Args = args;
        }

        public SelectionChangedEventArgs Args { get; set; }
    }
}
