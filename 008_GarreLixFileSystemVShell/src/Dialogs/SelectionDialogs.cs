using System.Collections;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.VShell.Dialogs
{
    /// <summary>
    /// The shell's small modal dialogs in their plainest form, windows built in code: a list to choose
    /// from (or a few text fields) above OK and Cancel; OK closes the window with DialogResult true.
    /// </summary>
    public class ChoiceWindow : Window
    {
        protected readonly StackPanel Body = new StackPanel { Margin = new Thickness(8) };

        public ChoiceWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ResizeMode = ResizeMode.NoResize;
            var ok = new Button { Content = "OK", IsDefault = true, Width = 75, Margin = new Thickness(0, 0, 8, 0) };
            ok.Click += (s, e) => DialogResult = true;
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 75 };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var root = new DockPanel { Margin = new Thickness(8) };
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(buttons);
            root.Children.Add(Body);
            Content = root;
        }
    }

    /// <summary>
    /// Chooses one of the domain nodes the shell found for an account or security domain; the
    /// choice's Name is the selected value.
    /// </summary>
    public class DomainSelectDialog : ChoiceWindow
    {
        private readonly ListBox list = new ListBox { MinWidth = 240, MinHeight = 120, DisplayMemberPath = "Name", SelectedValuePath = "Name" };

        public DomainSelectDialog()
        {
            Body.Children.Add(list);
        }

        public IEnumerable Choices
        {
            get { return list.ItemsSource; }
            set { list.ItemsSource = value; }
        }

        public string SelectedValue
        {
            get { return list.SelectedValue as string; }
        }
    }

    /// <summary>
    /// Asks for the user name and password a request (RequestContext: what asks for them) needs.
    /// </summary>
    public class CredentialsDialog : ChoiceWindow
    {
        private readonly TextBlock context = new TextBlock { Margin = new Thickness(0, 0, 0, 8) };
        private readonly TextBox userEdit = new TextBox { MinWidth = 240, Margin = new Thickness(0, 0, 0, 8) };
        public readonly TextBox pwdEdit = new TextBox { MinWidth = 240 };

        public CredentialsDialog()
        {
            Body.Children.Add(context);
            Body.Children.Add(userEdit);
            Body.Children.Add(pwdEdit);
        }

        public string RequestContext
        {
            get { return context.Text; }
            set { context.Text = value; Title = value; }
        }

        public string UserName
        {
            get { return userEdit.Text; }
            set { userEdit.Text = value; }
        }

        public string Password
        {
            get { return pwdEdit.Text; }
            set { pwdEdit.Text = value; }
        }
    }

    /// <summary>
    /// Chooses the backup version of a file: the folders of the backup store (BackupPath) are its
    /// versions. With none chosen (or no store), Version stays null.
    /// </summary>
    public class VersionSelector : ChoiceWindow
    {
        private readonly TextBlock file = new TextBlock { Margin = new Thickness(0, 0, 0, 8) };
        private readonly ListBox list = new ListBox { MinWidth = 240, MinHeight = 120 };
        private string backupPath;

        public VersionSelector()
        {
            Body.Children.Add(file);
            Body.Children.Add(list);
        }

        public string FileName
        {
            get { return file.Text; }
            set { file.Text = value; }
        }

        public string BackupPath
        {
            get { return backupPath; }
            set
            {
                backupPath = value;
                list.ItemsSource = Directory.Exists(value) ? Directory.GetDirectories(value).Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];
            }
        }

        public string Version
        {
            get { return list.SelectedItem as string; }
        }
    }
}
