using System.Windows;

namespace GarreLix.FileSystem.VShell.Dialogs
{
    /// <summary>
    /// A dialog of the shell that stays open beside the tree (VirtualShellManager.ActiveDialog): the
    /// shell closes it when it shuts down, and the controls inside it ask the shell's main tree to reload
    /// through MainReloadTreeViewEvent.
    /// </summary>
    public class ShellDialog : Window
    {
        /// <summary>
        /// Raised (bubbling, from the dialog) when the dialog's edits need the shell's main tree to reload.
        /// </summary>
        public static readonly RoutedEvent MainReloadTreeViewEvent = EventManager.RegisterRoutedEvent(
            "MainReloadTreeView", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ShellDialog));

        public event RoutedEventHandler MainReloadTreeView
        {
            add { AddHandler(MainReloadTreeViewEvent, value); }
            remove { RemoveHandler(MainReloadTreeViewEvent, value); }
        }

        public void RaiseMainReloadTreeViewEvent()
        {
            RaiseEvent(new RoutedEventArgs(MainReloadTreeViewEvent, this));
        }

        /// <summary>
        /// Closes the dialog and clears it as the shell's active dialog.
        /// </summary>
        public void CloseDialog()
        {
            if (VirtualShellManager.ActiveDialog == this)
                VirtualShellManager.ActiveDialog = null;
            Close();
        }
    }
}
