using System.Windows.Controls;
using GarreLix.FileSystem.VShell.Parsers;

namespace GarreLix.FileSystem.View.FileSystemVShellDB
{
    /// <summary>
    /// The text view of an ExpressionBlockEditor (its XAML names it in this namespace of the shell's own
    /// assembly): 007's syntax editor (SyntaxCodeGen) as its content, its input box as ContentArea, and the
    /// parsed document (ExpressionDocument, a SyntaxNode) as the grammar the editor parses with.
    /// </summary>
    public class EditorView : UserControl
    {
        private readonly SyntaxCodeGen editor;
        private ExpressionDocument parserInfo;
        private bool isExpressionEditor;

        public EditorView()
        {
            editor = new SyntaxCodeGen();
            Content = editor;
        }

        /// <summary>The box the text is typed in.</summary>
        public StateAlertTextBox ContentArea
        {
            get { return editor.InputBox; }
        }

        /// <summary>
        /// True when the view edits a context expression rather than a filter: the expression is edited in
        /// place, so the editor shows no OK mark (our choice: the code says no more of the flag).
        /// </summary>
        public bool IsExpressionEditor
        {
            get { return isExpressionEditor; }
            set
            {
                isExpressionEditor = value;
                editor.ShowOkMark = !value;
            }
        }

        /// <summary>The text shown; a text set is parsed with the document, when there is one.</summary>
        public string Text
        {
            get { return editor.ExpressionText; }
            set { editor.SetText(value ?? "", true, false); }
        }

        /// <summary>The document the text is parsed with (the editor's grammar root).</summary>
        public ExpressionDocument ParserInfo
        {
            get { return parserInfo; }
            set
            {
                parserInfo = value;
                editor.Expression = value;
            }
        }

        /// <summary>Shows the expression's text; parse: parse it with the document; setCaret: put the caret after it.</summary>
        public void RefreshExprText(string text, bool parse, bool setCaret)
        {
            editor.SetText(text ?? "", parse, setCaret);
            // Without a parse the editor places no caret, so it goes after the text.
            if (setCaret && !(parse && editor.Expression != null)) ContentArea.CaretIndex = ContentArea.Text.Length;
        }

        /// <summary>Parses the shown text again with the document.</summary>
        public void Refresh()
        {
            if (editor.Expression != null) editor.Reparse();
        }
    }
}
