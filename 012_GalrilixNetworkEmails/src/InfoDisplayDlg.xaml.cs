/*
 * Shows rich content in a WPF window built from appended XAML blocks or plain text, and forwards
 * interaction with embedded controls to caller-supplied delegates. AppendBlock parses markup into
 * a Block, adds it to the document, and AddEventHooks walks it recursively. Hyperlinks get a
 * navigation handler, inline controls are registered at once, and block-level controls are
 * registered when they raise Loaded. PushChild records buttons, text boxes and check boxes in
 * TrackedControls and routes their events to ButtonClick, TextBoxChanged and CheckBoxClick. While
 * HideOnClose is set, closing only hides the window.
 */
namespace Galrilix.Network.Emails
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using Galrilix.Network.Emails.Utils;
    
    public partial class InfoDisplayDialog 
    {
        /// <summary>
        /// Backing store for TrackedControls; it stays null until the first AppendBlock call
        /// assigns a fresh list.
        /// </summary>
        private List<UIElement> controls;
        #region Interface

        public string WindowTitle
        {
            get => Title; 
            set => Title = value; 
        }

        public string AppendBlock
        {
            set
            {
                Block blk = XamlBlockParser.ParseXaml(value);
                ContentDocument.Blocks.Add(blk);
                // The tracked list is replaced for each appended block. Earlier BlockUIContainer
                // children that load later still add to whichever list is current, because their
                // Loaded handlers read TrackedControls at that time. The list must exist before
                // AddEventHooks, which may push inline controls immediately.
                TrackedControls = new List<UIElement>();
                AddEventHooks(blk);
            }
        }

        public string AppendTextSection
        {
            set
            {
                // Plain text gets no event hooks and leaves TrackedControls unchanged; the string
                // is wrapped as Section, Paragraph, Run.
                Section section = new Section();

                Paragraph paragraph = new Paragraph();

                section.Blocks.Add(paragraph);

                Run run = new Run(value);

                paragraph.Inlines.Add(run);

                ContentDocument.Blocks.Add(section);
            }
        }

        public FlowDocument Document => ContentDocument;
        #endregion Interface

        public bool HideOnClose
        {
            get => Modeless;
            set
            {
                // Ignoring an unchanged value keeps a repeated assignment from re-running the
                // close check below.
                if (Modeless == value) return;
                
                Modeless = value;
                // Clearing the flag after a close request was already turned into a hide finishes
                // that close now; before any such request, it only restores normal closing.
                if (!value && ForceHide)
                    Close();
            }
        }

        public InfoDisplayDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Modeless backs HideOnClose; ForceHide records that at least one close was intercepted
        /// and is never reset.
        /// </summary>
        private bool Modeless = false;
        private bool ForceHide = false;

        /// <summary>
        /// Optional callbacks; when one is null the matching event is still marked handled but
        /// nobody is notified. LoadCompleted runs after each block-level control loads, not once
        /// per document.
        /// </summary>
        public Action LoadCompleted = null;
        public Action<object, RoutedEventArgs> ButtonClick = null;
        public Action<object, RoutedEventArgs> CheckBoxClick = null;
        public Action<object, RoutedEventArgs> AuxiliaryClick = null;
        public Action<object, System.Windows.Controls.TextChangedEventArgs> TextBoxChanged = null;

        //MARK: event handlers

        private void OnDlg_DownloadContent(object sender, RoutedEventArgs e)
        {
        }

        private void OnDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!HideOnClose) return;

            ForceHide = true;
            // Cancelling keeps the window object alive so it can be shown again; Hide only makes
            // it invisible.
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// Recurses through sections, table cells and list items down to paragraphs and block UI
        /// containers; any other block type is passed over.
        /// </summary>
        private void AddEventHooks(Block block)
        {
            switch (block)
            {
                case Section section:
                    {
                        foreach (var child in section.Blocks)
                        {
                            AddEventHooks(child);
                        }
                        break;
                    }
                case Paragraph paragraph:
                    {
                        // Only the paragraph's direct inlines are examined, so a hyperlink or
                        // container nested inside another inline such as a Span is not hooked.
                        foreach (var tmpInline in paragraph.Inlines)
                        {
                            switch (tmpInline)
                            {
                                case Hyperlink link:
                                    link.RequestNavigate += OnRequestNavigate;
                                    break;
                                case InlineUIContainer container:
                                    PushChild(container.Child);
                                    break;
                            }
                        }
                        break;
                    }
                case Table table:
                    {
                        foreach (TableRowGroup group in table.RowGroups)
                        {
                            foreach (TableRow row in group.Rows)
                            {
                                foreach (TableCell cell in row.Cells)
                                {
                                    foreach (Block child in cell.Blocks)
                                    {
                                        AddEventHooks(child);
                                    }
                                }
                            }
                        }
                        break;
                    }
                case List list:
                    {
                        foreach (ListItem listItem in list.ListItems)
                        {
                            foreach (Block child in listItem.Blocks)
                            {
                                AddEventHooks(child);
                            }
                        }
                        break;
                    }
                // Block-level controls are registered on Loaded so that PushChild's default branch
                // can walk their visual tree once the element has loaded.
                case BlockUIContainer container:
                    (container.Child as FrameworkElement).Loaded += OnFrameworkElement_Loaded;
                    break;
            }
        }

        private void OnFrameworkElement_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again if the element is re-added to a visual tree; PushChild's
            // duplicate checks keep such repeats from registering twice.
            PushChild(sender as UIElement);
            LoadCompleted?.Invoke();
        }

        // ReSharper disable once MemberCanBePrivate.Global
        public List<UIElement> TrackedControls
        {
            get => controls;
            set => controls = value;
        }

        private void PushChild(UIElement element)
        {
            switch (element)
            {
                case Button _:
                    // The Contains check and the remove-before-add of each handler make repeated
                    // pushes of the same control idempotent: one list entry and one subscription.
                    if (!TrackedControls.Contains(element)) TrackedControls.Add(element);
                    (element as Button).Click -= OnButtonClick;
                    (element as Button).Click += OnButtonClick;
                    break;
                case TextBox _:
                    if (!TrackedControls.Contains(element)) TrackedControls.Add(element);
                    (element as TextBox).TextChanged -= OnTextBox_TextChanged;
                    (element as TextBox).TextChanged += OnTextBox_TextChanged;
                    break;
                case CheckBox _:
                    if (!TrackedControls.Contains(element)) TrackedControls.Add(element);
                    (element as CheckBox).Click -= OnCheckbox_Clicked;
                    (element as CheckBox).Click += OnCheckbox_Clicked;
                    break;
                // Any other element is searched through its visual children, so a panel holding a
                // button registers the button; an element with no visual children ends the
                // recursion.
                default:
                    {
                        int children = System.Windows.Media.VisualTreeHelper.GetChildrenCount(element);
                        for (int kk = 0; kk < children; kk++)
                        {
                            var child = System.Windows.Media.VisualTreeHelper.GetChild(element, kk);
                            switch (child)
                            {
                                case UIElement container:
                                    PushChild(container);
                                    break;
                                case FlowDocument document:
                                    {
                                        foreach (Block block in document.Blocks)
                                            AddEventHooks(block);
                                        break;
                                    }
                            }
                        }

                        break;
                    }
            }
        }

        private void OnCheckbox_Clicked(object sender, RoutedEventArgs e)
        {
            CheckBoxClick?.Invoke(sender, e);
            // Marking the routed event handled stops it bubbling to handlers on ancestor elements.
            e.Handled = true;
        }

        private void OnTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            TextBoxChanged?.Invoke(sender, e);
            e.Handled = true;
        }

        private void OnRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Links that are not file URIs are opened through Process.Start with the URI text;
            // file links do nothing, and the event is marked handled either way.
            if (!e.Uri.IsFile) Process.Start(new ProcessStartInfo(e.Uri.ToString()));
            e.Handled = true;
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            ButtonClick?.Invoke(sender, e);
            e.Handled = true;
        }
    }
}
