/*
 * Hosts an expression editing view (View) as a WPF user control, mirroring its text into a two-way
 * bindable Text dependency property and raising TextChanged after each edit. Text flows both ways:
 * bound values are pushed into View, while typing in View.ContentArea writes back into the
 * property under the _isSilent flag so the edit is not echoed back into the view. Editing is
 * allowed only while IsEditable is true and Expression is non-null, and both setters recompute
 * that read-only state. When Expression is a ProcessSettings owned by an IVShellExtension and
 * ParsedDocument is an ExpressionParser, the parser is wired to the extension's context parameters
 * and its configured instance replaces ParsedDocument, which refreshes the displayed expression.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.Plugins;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.View.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Parsers;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// ExpressionBlockEditor.xaml の相互作用ロジック
    /// </summary>
    public partial class ExpressionBlockEditor : UserControl
    {
        /// <summary>
        /// Sets the content area up for multi-line input in which Return and Tab insert characters
        /// rather than moving focus.
        /// </summary>
        public ExpressionBlockEditor()
        {
            InitializeComponent();
            // Subscribing here lets every change typed into the content area flow back into
            // TextProperty and out through TextChanged.
            View.ContentArea.TextChanged += ContentArea_TextChanged;
            View.IsExpressionEditor = true;
            View.ContentArea.AcceptsReturn = true;
            View.ContentArea.AcceptsTab = true;
        }

        /// <summary>
        /// 値が変更されました。<see cref="Text" />
        /// </summary>
        public event TextChangedEventHandler TextChanged;

        /// <summary>
        /// 値を取得または設定します。
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                // The property-changed callback calls this setter again with the new value; this
                // check skips a second SetValue, so the callback does not recurse.
                if (value != Text)
                    SetValue(TextProperty, value);
                // _isSilent is true only while ContentArea_TextChanged writes the view's own text
                // back, so that text is not pushed into the view a second time.
                if (!_isSilent)
                    this.View.Text = value;
            }
        }

        // Using a DependencyProperty as the backing store for Text.  This enables animation, styling, binding, etc...
        /// <summary>
        /// <see cref="Text" />の依存関係プロパティを表すことができます。このフィールドは読み取り専用です。
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(ExpressionBlockEditor), new FrameworkPropertyMetadata((string)null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (o, e) => ((ExpressionBlockEditor)o).Text = (string)e.NewValue));
        
        /// <summary>
        /// 編集が可能かどうかを取得または設定します。
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set
            {
                // The value is stored only on a real change, which stops the
                // property-changed callback from recursing.
                if (value != IsEditable)
                {
                    SetValue(IsEditableProperty, value);
                }
                // Example: IsEditable true with Expression null still leaves the area read-only;
                // it becomes writable only once both conditions allow it.
                this.View.ContentArea.IsReadOnly = !value || Expression == null;
            }
        }

        // Using a DependencyProperty as the backing store for IsEditable.  This enables animation, styling, binding, etc...
        /// <summary>
        /// <see cref="IsEditable" />の依存関係プロパティを表すことができます。このフィールドは読み取り専用です。
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(ExpressionBlockEditor), new UIPropertyMetadata(true, (obj, e) => ((ExpressionBlockEditor)obj).IsEditable = (bool)e.NewValue));


        /// <summary>
        /// 実行コンテキスト式を含むオブジェクトを取得または設定します。
        /// </summary>
        public object Expression
        {
            get { return GetValue(ExpressionProperty); }
            set { 
                // Assigned both directly and from the dependency property callback, so the rest of
                // this setter runs for bindings and styles too.
                if (Expression != value)
                    SetValue(ExpressionProperty, value);
                // The editor is read-only whenever no expression is set, and writable for any
                // non-null value when IsEditable is set, even when it is not ProcessSettings.
                this.View.ContentArea.IsReadOnly = value == null || !IsEditable;
                if (value != null)
                {
                    if (value is ProcessSettings)
                    {
                        if ((value as ProcessSettings).Data.Owner is IVShellExtension)
                        {
                            ExpressionParser parser;
                            var extension = (value as ProcessSettings).Data.Owner as IVShellExtension;
                            // Nothing is configured unless an ExpressionParser is already in place
                            // as ParsedDocument.
                            if (this.ParsedDocument != null && (this.ParsedDocument as ExpressionParser) != null)
                            {
                                parser = (this.ParsedDocument as ExpressionParser);
                                parser.BeforeParse =
                                    expr =>
                                    {
                                        // A fresh list is built on each parse, so parameters never
                                        // pile up across parses.
                                        expr.ContextParams = new List<KeyValuePair<ContextParamKey, ContextParam>>();
                                        foreach (var param in extension.ContextParams)
                                        {
                                            var contextParam = new ContextParam();
                                            contextParam.IsVAD = false;
                                            contextParam.Optional = param.IsOptional;
                                            // A parameter with no default expression gets an empty
                                            // string as its value instead of null.
                                            if (param.DefaultExpr != null)
                                                contextParam.Value = param.DefaultExpr;
                                            else
                                                contextParam.Value = "";
                                            var kp = new KeyValuePair<ContextParamKey, ContextParam>(param, contextParam);
                                            expr.ContextParams.Add(kp);
                                        }
                                        // Returning true lets parsing go on after the parameters
                                        // are filled.
                                        return true;
                                    };
                                parser.GetContextParamValues = param => extension.ContextParamValues(param);
                                // Setting ParsedDocument to the configured instance pushes it into
                                // View.ParserInfo and redraws the expression text, provided the
                                // instance differs from the current one.
                                this.ParsedDocument = parser.GetConfiguredInstance();
                            }
                        }
                    }
                }
                    
            }
        }

        // Using a DependencyProperty as the backing store for Expression.  This enables animation, styling, binding, etc...
        /// <summary>
        /// <see cref="Expression" />の依存関係プロパティを表すことができます。このフィールドは読み取り専用です。
        /// </summary>
        public static readonly DependencyProperty ExpressionProperty =
            DependencyProperty.Register("Expression", typeof(object), typeof(ExpressionBlockEditor), new UIPropertyMetadata((object)null, (obj, e) => ((ExpressionBlockEditor)obj).Expression = e.NewValue));

        /// <summary>
        /// Backing field for ParsedDocument; it is a plain field, not a dependency property, so it
        /// cannot be bound.
        /// </summary>
        ExpressionDocument _parsedDocument = null;

        /// <summary>
        /// 解析に使用するドキュメントを取得または設定します。
        /// </summary>
        public ExpressionDocument ParsedDocument
        {
            get { return _parsedDocument; }
            set
            {
                // Reassigning the same document does nothing, so the view is refreshed only on a
                // real change.
                if (_parsedDocument != value)
                {
                    _parsedDocument = value;
                    View.ParserInfo = _parsedDocument;
                    // Redraws the ProcessSettings context expression with the new parser info;
                    // other Expression types get no refresh here.
                    if (Expression is ProcessSettings) View.RefreshExprText((Expression as ProcessSettings).ContextExpr, true, true);
                }
            }
        }

        /// <summary>
        /// 表示を更新します。
        /// </summary>
        public void RefreshView()
        {
            View.Refresh();
        }

        #region Private
        private void ExpressionBlockEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // Editing capability follows only whether an Expression is present at load time.
            View.ContentArea.CanEdit = this.Expression != null;
        }

        private void ContentArea_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The flag must be set before SetValue, because the property callback reenters the
            // Text setter, which would otherwise write the same text back into the view.
            _isSilent = true;
            SetValue(TextProperty, View.ContentArea.Text);
            _isSilent = false;
            // The event is raised after the property has been updated, so handlers that read Text
            // see the new value.
            if(TextChanged != null)
                TextChanged(sender, e);
        }

        /// <summary>
        /// True only for the short span in which ContentArea_TextChanged updates TextProperty.
        /// </summary>
        private bool _isSilent = false;

        #endregion
    }
}
