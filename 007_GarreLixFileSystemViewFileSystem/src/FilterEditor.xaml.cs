/*
 * A WPF dialog around a filter-builder control: it seeds the builder with a copy of a filter
 * template and, on load, with any saved query. The output button asks the builder for a
 * pseudo-query and token list. A valid result becomes a LINQ expression tree over the target type,
 * shown beside its pseudo-code, and the tokens are joined into FilterQuery. OK reruns that step,
 * records success in DoneModified and stores the result as the template. Cancel clears it, and
 * closing makes the builder clean up.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Windows;
using GarreLix.FileSystem.View.FileSystemVShellDB.Properties;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.View.FileSystemVShellDB
{
    public partial class FilterEditor : Window
    {
        Type _Type;
        public string FilterQuery;

        /// <summary>
        /// Right-to-left mode is held only as the visibility of DockTxt; the getter reads it back.
        /// </summary>
        public bool RTLMode
        {
            get
            {
                return DockTxt.Visibility == Visibility.Visible;
            }
            set
            {
                DockTxt.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public string Query
        {
            get
            {
                return TxtQuery.Text;
            }
            set
            {
                TxtQuery.Text = value;
                // Remembered so that OK can pass the starting query to CallBackClose if the user
                // empties the box.
                OriginalQuery = value;
            }
        }

        public Func<string, string> CallBackClose = null;
        string OriginalQuery = null;
        public bool DoneModified = false;
        public string CreatedExpression = "";
        FilterExpression FilterExpression = null;
        bool ForceExpressionReBuild = false;
        System.Linq.Expressions.Expression Exp = null;

        public FilterEditor()
        {
            InitializeComponent();
        }

        public FilterEditor(FilterExpression filterTemplate, Type Type)
        {
            InitializeComponent();
            FilterExpressionTemplate = filterTemplate.CreateCopy();
            FilterExpBuilder.FilterTemplate = FilterExpressionTemplate;
            // The expression parameter type; the parameterless constructor leaves it null.
            _Type = Type;
        }

        public bool Valid
        {
            get
            {
                return FilterExpBuilder.Valid;
            }
        }


        public FilterExpression FilterExpressionTemplate
        {
            get
            {
                return FilterExpBuilder.FilterTemplate;
            }
            set
            {
                FilterExpBuilder.FilterTemplate = value;
            }
        }

        void Editor_Loaded(object sender, RoutedEventArgs e)
        {
            // Restores the builder from a previously produced FilterQuery when one was set before
            // showing.
            if (!string.IsNullOrEmpty(FilterQuery)) FilterExpBuilder.Build(FilterQuery, true, false);
        }

        void BtnOutput_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<FilterToken> TokensList;
                FilterExpression = FilterExpBuilder.GetFilterPseudoQuery(out TokensList);
                FilterQuery = "";
                if (FilterExpBuilder.Valid)
                {
                    // Once OK sets ForceExpressionReBuild it stays true, so from then on no
                    // expression tree is built and the label is cleared; only FilterQuery is
                    // rebuilt.
                    if (!ForceExpressionReBuild && FilterExpression != null)
                    {
                        var p = System.Linq.Expressions.Expression.Parameter(_Type, "d");
                        Exp = FilterExpression.GetExpressionTree(p, out CreatedExpression);
                        LblP.Text = Properties.Resources.PseudoCodeQ + "\r\n\r\n" + CreatedExpression + "\r\n\r\n" + Properties.Resources.ExpressionQ + "\r\n\r\n" + Exp.ToString();
                    }
                    else LblP.Text = "";
                    foreach (FilterToken ft in TokensList)
                    {
                        // A space goes before a token only if it is not the first and its
                        // QuerySyntaxSpaceSync is set. For example, tokens "a", "=", "b" with
                        // flags false, true, true give "a = b".
                        if (FilterQuery != "" && ft.QuerySyntaxSpaceSync) FilterQuery += " ";
                        FilterQuery += ft.QueryText;
                    }
                }
                else
                {
                    LblP.Text = Properties.Resources.FailedP;
                    Exp = null;
                }
            }
            catch
            {
                LblP.Text = Properties.Resources.FailedP;
                Exp = null;
            }
        }

        void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // Set before reusing the output handler so OK rebuilds FilterQuery without building a
            // tree.
            ForceExpressionReBuild = true;
            BtnOutput_Click(sender, e);
            DoneModified = FilterExpBuilder.Valid;
            if (!DoneModified)
                MessageBox.Show(Properties.Resources.ExprInvalidNotToUpdate);
            else
            {
                if (CallBackClose != null)
                {
                    // The callback runs only when the query box is empty; a non-empty return
                    // replaces its text.
                    if (string.IsNullOrEmpty(Query))
                    {
                        string AlQ = CallBackClose(OriginalQuery);
                        if (!string.IsNullOrEmpty(AlQ)) TxtQuery.Text = AlQ;
                    }
                }
                FilterExpressionTemplate = FilterExpression;
                Close();
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DoneModified = false;
            // Callers reading FilterExpressionTemplate after Cancel get null.
            FilterExpressionTemplate = null;
            Exp = null;
            Close();
        }

        private void Editor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            FilterExpBuilder.CleanUp();
        }
    }
}
