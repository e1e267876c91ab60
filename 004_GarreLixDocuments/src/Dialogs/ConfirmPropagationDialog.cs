using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GarreLix.Documents.Models;

namespace GarreLix.Documents.Dialogs
{
    /// <summary>
    /// Asks whether a changed text or data is to be given to the linked nodes that share it
    /// (NodeContainer.Name, ContentNode's text and data): shows the message and the paths of the
    /// linked nodes; Confirmed is the answer. A plain window built in code, with no XAML.
    /// </summary>
    public class ConfirmPropagationDialog : Window
    {
        private readonly TextBlock message = new TextBlock();
        private readonly ListBox paths = new ListBox();

        public ConfirmPropagationDialog()
        {
            Width = 480;
            Height = 320;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            message.TextWrapping = TextWrapping.Wrap;
            message.Margin = new Thickness(8);
            paths.Margin = new Thickness(8, 0, 8, 0);
            paths.DisplayMemberPath = "Document.DisplayName";

            Button yes = new Button { Content = "Yes", IsDefault = true, MinWidth = 75, Margin = new Thickness(4) };
            yes.Click += delegate { DialogResult = true; };
            Button no = new Button { Content = "No", IsCancel = true, MinWidth = 75, Margin = new Thickness(4) };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(4) };
            buttons.Children.Add(yes);
            buttons.Children.Add(no);

            DockPanel root = new DockPanel();
            DockPanel.SetDock(message, Dock.Top);
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(message);
            root.Children.Add(buttons);
            root.Children.Add(paths);
            Content = root;
        }

        public string Message { get { return message.Text; } set { message.Text = value; } }

        /// <summary>
        /// The linked nodes shown; Items and List are the two names the callers use.
        /// </summary>
        public ObservableCollection<DocumentPathModel> Items
        {
            get { return paths.ItemsSource as ObservableCollection<DocumentPathModel>; }
            set { paths.ItemsSource = value; }
        }

        public ObservableCollection<DocumentPathModel> List { get { return Items; } set { Items = value; } }

        public string DocumentId { get { return Title; } set { Title = value; } }

        public string PageKey { get { return Title; } set { Title = value; } }

        public bool? Confirmed { get { return DialogResult; } }
    }
}
