using System.Collections.Generic;
using System.Windows.Controls;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.View.FileSystemVShellDB
{
    /// <summary>
    /// A one-line text view that reads its text with a path filter (008's path line editor holds
    /// one over VShellTextParser): the text is read from the start, one filter step after another;
    /// where it cannot be read on, the rest of the text is selected and the filter's status shown as
    /// the box's tool tip. The text is read as it changes unless that is turned off
    /// (_1777563528), and again on _342977533.
    /// </summary>
    public class PathTextView : UserControl
    {
        private readonly TextBox box = new TextBox();
        private bool readAsTyped = true;

        public PathTextView()
        {
            Content = box;
            box.TextChanged += (s, e) => { if (readAsTyped) _342977533(); };
        }

        /// <summary>The filter the text is read with.</summary>
        public FilterResult __1885785428 { get; set; }

        public TextBox __1076831791
        {
            get { return box; }
        }

        public string _1881675745
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        public bool _1777563528
        {
            get { return readAsTyped; }
            set { readAsTyped = value; }
        }

        public void _342977533()
        {
            FilterResult filter = __1885785428;
            if (filter == null)
                return;
            filter.Reset();
            string text = box.Text ?? "";
            ParseToken previous = null;
            int position = 0;
            while (position < text.Length)
            {
                int consumed, errorPosition;
                List<ParseToken> tokens;
                if (!filter.TryGetInsertions(position, text, previous, out consumed, out tokens, out errorPosition) || consumed == 0)
                {
                    box.Select(position, text.Length - position);
                    break;
                }
                position += consumed;
                previous = tokens[tokens.Count - 1];
            }
            box.ToolTip = filter.Status.ToString();
        }
    }
}
