using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.View.FileSystemVShellDB
{
    /// <summary>
    /// The builder FilterEditor places: a box holding the filter-language text, parsed against the filter
    /// template (a root of the filter language, whose grammar is its record's fields) as it is typed, and
    /// beside it the template's grammar, whose entries a double click writes into the text at the caret.
    /// The box's border turns red while the text does not parse. Our choice: the layout (text left, grammar
    /// right) and the red border; the first commit has no XAML for the control.
    /// </summary>
    public class FilterExpressionBuilder : UserControl
    {
        private readonly TextBox editor = new TextBox();
        private readonly ListBox fields = new ListBox();
        private readonly Brush border;
        private FilterExpression filterTemplate = null;
        // The text last parsed (null when nothing was) and whether it parsed.
        private string parsedText = null;
        private bool parsedValid = false;

        public FilterExpressionBuilder()
        {
            editor.AcceptsReturn = true;
            editor.TextWrapping = TextWrapping.Wrap;
            editor.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            fields.DisplayMemberPath = "Keyword";
            fields.Width = 160;
            fields.Margin = new Thickness(4, 0, 0, 0);
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(fields, Dock.Right);
            panel.Children.Add(fields);
            panel.Children.Add(editor);
            Content = panel;
            border = editor.BorderBrush;
            editor.TextChanged += Editor_TextChanged;
            fields.MouseDoubleClick += Fields_MouseDoubleClick;
        }

        /// <summary>
        /// The root the text is parsed against. Setting it shows its grammar and parses the text anew.
        /// </summary>
        public FilterExpression FilterTemplate
        {
            get
            {
                return filterTemplate;
            }
            set
            {
                filterTemplate = value;
                SearchNode root = value as SearchNode;
                fields.ItemsSource = root == null ? null : root.Grammar;
                parsedText = null;
            }
        }

        /// <summary>
        /// Whether the text parses against the template. An empty text is a valid filter that selects
        /// everything (its filter is null); with no template nothing is valid.
        /// </summary>
        public bool Valid
        {
            get
            {
                Check();
                return parsedValid;
            }
        }

        /// <summary>
        /// Writes query into the box: in place of the text when replaceText, else at the caret (after which
        /// the caret stands behind it); then parses it and, when focusEditor, moves the focus to the box.
        /// </summary>
        public void Build(string query, bool replaceText, bool focusEditor)
        {
            if (query == null) query = "";
            if (replaceText)
                editor.Text = query;
            else
            {
                int at = editor.CaretIndex;
                editor.Text = editor.Text.Insert(at, query);
                editor.CaretIndex = at + query.Length;
            }
            Check();
            if (focusEditor) editor.Focus();
        }

        /// <summary>
        /// Parses the text into a new node of the template and gives it (null when the text is empty or
        /// does not parse; Valid tells which), with the tokens read, in order.
        /// </summary>
        public FilterExpression GetFilterPseudoQuery(out List<FilterToken> tokens)
        {
            bool hasError;
            tokens = new List<FilterToken>();
            string text = editor.Text;
            FilterExpression result = Parse(text, tokens, out hasError);
            Show(text, !hasError);
            return result;
        }

        /// <summary>
        /// Runs when the editor closes: the builder stops following the box and the grammar list, and
        /// forgets its last parse. The template stays, for the editor's caller to read.
        /// </summary>
        public void CleanUp()
        {
            editor.TextChanged -= Editor_TextChanged;
            fields.MouseDoubleClick -= Fields_MouseDoubleClick;
            fields.ItemsSource = null;
            parsedText = null;
        }

        private void Editor_TextChanged(object sender, TextChangedEventArgs e)
        {
            Check();
        }

        private void Fields_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            FieldDescriptor field = fields.SelectedItem as FieldDescriptor;
            if (field != null) Build(field.Keyword + " ", false, true);
        }

        private void Check()
        {
            string text = editor.Text;
            if (parsedText == text) return;
            bool hasError;
            Parse(text, null, out hasError);
            Show(text, !hasError);
        }

        private void Show(string text, bool valid)
        {
            parsedText = text;
            parsedValid = valid;
            editor.BorderBrush = valid ? border : Brushes.Red;
        }

        /// <summary>
        /// The parse of QueryParser.ParseQuery (a new node of the template, through IQueryCopy.ParseCriteria: token
        /// by token in strict mode, failing on a token that does not parse or on a group left open), keeping the
        /// tokens it reads: each token notes whether whitespace stood between it and the one before.
        /// </summary>
        private FilterExpression Parse(string text, List<FilterToken> tokens, out bool hasError)
        {
            hasError = filterTemplate == null;
            if (hasError || string.IsNullOrWhiteSpace(text)) return null;
            List<QueryToken> read = new List<QueryToken>();
            FilterExpression result = IQueryCopy.ParseCriteria(filterTemplate.CreateNode(), text, read);
            hasError = result == null;
            QueryToken previous = null;
            foreach (QueryToken hit in read)
            {
                if (string.IsNullOrEmpty(hit.Text)) continue;
                if (tokens != null)
                    tokens.Add(new FilterToken(hit, previous != null && hit.Offset > previous.Offset + previous.Text.Length));
                previous = hit;
            }
            return result;
        }
    }
}
