/*
 * Wraps a line editor named view and keeps the Text, Separator and IsRelative dependency
 * properties in step with that view and with a VShellTextParser built in the constructor. Each
 * property's change callback calls the matching CLR setter again; the setter's equality check
 * stops the recursion and then passes the value on. This way bindings and direct assignments take
 * the same path. Text flows both ways: edits in the view's inner text box come back through
 * OnViewTextChanged under the updatingFromView flag, which stops them being pushed into the view
 * again. Model gives a TreeItem to the parser through SetNode.
 */
using System.Windows;

namespace GarreLix.FileSystem.VShell.Controls {
    
    public partial class RelativePathLineEditor : System.Windows.Controls.UserControl {
        private GarreLix.FileSystem.VShell.Parsers.VShellTextParser parser;
        
        /// <summary>
        /// Raised when the text of the line editor changes.
        /// </summary>
        public event System.Windows.Controls.TextChangedEventHandler TextChanged {
            // Lock-free add: the new delegate list is built from a snapshot and stored only if the
            // field still holds that snapshot. If another thread changed the field in between, the
            // loop retries with the value that CompareExchange returned.
            add {
                System.Windows.Controls.TextChangedEventHandler handler = textChanged;
                System.Windows.Controls.TextChangedEventHandler prev;
                do {
                    prev = handler;
                    System.Windows.Controls.TextChangedEventHandler next = (System.Windows.Controls.TextChangedEventHandler)System.Delegate.Combine(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref textChanged, next, prev);
                }
                while ((object)handler != prev);
            }
            remove {
                System.Windows.Controls.TextChangedEventHandler handler = textChanged;
                System.Windows.Controls.TextChangedEventHandler prev;
                do {
                    prev = handler;
                    System.Windows.Controls.TextChangedEventHandler next = (System.Windows.Controls.TextChangedEventHandler)System.Delegate.Remove(prev, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref textChanged, next, prev);
                }
                while ((object)handler != prev);
            }
        }

        /// <summary>
        /// The callback sends values set by bindings or styles through the Model setter, so they
        /// reach the parser as well.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ModelProperty = System.Windows.DependencyProperty.Register("Model", typeof(GarreLix.FileSystem.VShell.Models.TreeItem), typeof(RelativePathLineEditor), new UIPropertyMetadata(null, (d, e) => {
                ((d as RelativePathLineEditor)).Model = (e.NewValue as GarreLix.FileSystem.VShell.Models.TreeItem);
        }));

        public GarreLix.FileSystem.VShell.Models.TreeItem Model {
            get {
                return (GarreLix.FileSystem.VShell.Models.TreeItem)this.GetValue(ModelProperty);
            }
            set {
                // Assigning through the CLR property fires the callback, which calls this setter
                // again with an equal value. The check skips a second SetValue, while SetNode runs
                // on both passes for a non-null value.
                if (!(value == Model))
                    this.SetValue(ModelProperty, value);
                if (value != null)
                    parser.SetNode(value);
            }
        }

        /// <summary>
        /// TextProperty
        /// </summary>
        public static readonly System.Windows.DependencyProperty TextProperty = System.Windows.DependencyProperty.Register("Text", typeof(string), typeof(RelativePathLineEditor), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => {
            (d as RelativePathLineEditor).Text = (string)e.NewValue;
        }));
        
        /// <summary>
        /// The text of the line editor.
        /// </summary>
        public string Text {
            get { return (string)this.GetValue(TextProperty); }
            set {
                // Example: assigning "a\b" differs from the stored value, so SetValue runs. Its
                // callback comes back here with "a\b", which is now equal, and the else branch
                // copies it into view._1881675745. When the change came from the view,
                // updatingFromView is true and the copy is skipped, which prevents a feedback
                // loop.
                if (value != Text)
                    this.SetValue(TextProperty, value);
                else if (!updatingFromView)
                    view._1881675745 = value;
            }
        }
        
        /// <summary>
        /// SeparatorProperty
        /// </summary>
        public static readonly System.Windows.DependencyProperty SeparatorProperty = System.Windows.DependencyProperty.Register("Separator", typeof(string), typeof(RelativePathLineEditor), new UIPropertyMetadata(@"\", (d, e) => {
                ((d as RelativePathLineEditor)).Separator = (e.NewValue as string);
        }));
        
        /// <summary>
        /// A separator property for RelativePathLineEditor
        /// </summary>
        public string Separator {
            get { return (string)this.GetValue(SeparatorProperty); }
            set {
                // Every assignment, changed or not, is passed to _337662738 of view.__1885785428
                // taken as a PathSeparatorNode. The default backslash matches what the constructor
                // gives the parser.
                if (value != Separator)
                    this.SetValue(SeparatorProperty, value);
                (view.__1885785428 as GarreLix.FileSystem.UI.FileSystemVShellDB.PathSeparatorNode)._337662738 = value;
            }
        }

        public static readonly System.Windows.DependencyProperty IsRelativeProperty = System.Windows.DependencyProperty.Register("IsRelative", typeof(bool), typeof(RelativePathLineEditor), new UIPropertyMetadata(true, (d, e) => {
            ((d as RelativePathLineEditor)).IsRelative = ((bool)(e.NewValue));
        }));

        public bool IsRelative {
            get {
                return (bool)this.GetValue(IsRelativeProperty);
            }
            set {
                if (!(value == IsRelative))
                    this.SetValue(IsRelativeProperty, value);
                // UseGroups follows IsRelative only while the view's __1885785428 is a
                // VShellTextParser. The default of true is not pushed to the parser until the
                // property changes.
                if (view.__1885785428 is GarreLix.FileSystem.VShell.Parsers.VShellTextParser)
                    (view.__1885785428 as GarreLix.FileSystem.VShell.Parsers.VShellTextParser).UseGroups = value;
            }
        }

        /// <summary>
        /// Backing delegate for TextChanged; it is null while no handler is attached.
        /// </summary>
        private System.Windows.Controls.TextChangedEventHandler textChanged = null;

        /// <summary>
        /// True only while OnViewTextChanged calls SetValue, so the Text setter knows the value
        /// came from the view.
        /// </summary>
        private bool updatingFromView = false;

        public RelativePathLineEditor() {
            // InitializeComponent must run first because it creates the view element that the
            // following lines use.
            InitializeComponent();
            view.__1076831791.TextChanged += OnViewTextChanged;
            view._1777563528 = false;
            // Rejecting Return keeps the inner text box to a single line.
            view.__1076831791.AcceptsReturn = false;
            parser = new GarreLix.FileSystem.VShell.Parsers.VShellTextParser();
            parser._337662738 = @"\";
            parser.IgnoreCase = false;
            ((GarreLix.FileSystem.UI.FileSystemVShellDB.ITokenContainer)parser)._1876169660 = true;
            // The parser is fully configured before it is handed to the view.
            view.__1885785428 = parser;
        }

        public void RefreshView() {
            view._342977533();
        }
        
        ///<summary>
        /// Text changed event handler for parser line editor
        ///</summary>
        private void OnViewTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e) {
            updatingFromView = true;
            // The callback still reaches the Text setter, but the flag stops the text being
            // written back into the view.
            SetValue(TextProperty, view.__1076831791.Text);
            updatingFromView = false;
            // Subscribers receive the inner text box's sender and arguments, after Text already
            // holds the new value.
            if (textChanged != null) textChanged(sender, e);
        }
    }
}
