/*
 * Code-behind for a small dialog that edits a list of file extensions. A caller may fill the text
 * box, show the dialog and, after a true DialogResult, read back the cleaned-up extensions. OK and
 * Cancel set DialogResult and then close. Mouse events drag the window by the pointer's movement,
 * measured against an optional reference element, and on load the window may move so that its
 * right edge sits near a caller-given X anchor.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GarreLix.FileSystem.VShell.Dialogs
{
    /// <summary>
    /// Interaction logic for FileExtensionsInput.xaml
    /// </summary>
    public partial class FileExtensionsInput
    {
        public FileExtensionsInput(FrameworkElement elm = null)
        {
            InitializeComponent();
            referenceElement = elm;
        }
        private FrameworkElement referenceElement;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (AnchorX > 0)
            {
                // The right edge lands 10 units past the anchor: with AnchorX 500 and ActualWidth
                // 300, Left becomes 210 and the right edge 510.
                this.Left = AnchorX - this.ActualWidth + 10;
            }
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        #region Drag Window
        private Point dragStart;
        private bool isDragging = false;
        private void OnDragMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            isDragging = true;
            this.dragStart = e.GetPosition(referenceElement);
        }

        private void OnDragMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            isDragging = false;
        }

        private void OnDragMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (isDragging)
            {
                var position = e.GetPosition(referenceElement);
                this.Left += (position.X - this.dragStart.X);
                this.Top += (position.Y - this.dragStart.Y);
                // With a reference element, re-basing each move makes every step add only the new
                // offset; positions relative to the window already move with it.
                if (referenceElement != null) this.dragStart = position;
            }
        }

        /// <summary>
        /// At -1, or at any value that is not positive, the window stays where it opened.
        /// </summary>
        public double AnchorX = -1;
        #endregion
        #region Input Helpers
        /// <summary>
        /// A null value leaves the current text unchanged.
        /// </summary>
        public string ExtensionsText { set { if (null != value) ExtensionsTextBox.Text = value; } }
        public string[] ExtensionList
        {
            // Splits on space, tab, comma, pipe and semicolon, drops empty pieces and adds a
            // leading dot where one is missing, so "xls;doc" gives .doc and .xls. Sorting happens
            // on the raw pieces before dots are added, and duplicates are kept, so "doc .doc"
            // gives .doc twice.
            get { return ExtensionsTextBox.Text.Split(" \t,|;".ToArray()).OrderBy(d => d).Where(d => d.Trim(" \t,|;".ToArray()) != "").Select(d => d.StartsWith(".") ? d : "." + d).ToArray(); }
        }

        #endregion
    }
}
