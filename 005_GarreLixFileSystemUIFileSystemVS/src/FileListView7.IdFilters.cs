/*
 * Declares dependency properties and routed commands for a paged file list, plus nested query
 * classes that build field-reference strings and ordered, filtered record sequences. The two
 * Enumerate methods share one pipeline: sort Source by a string member of FileEntry3, let the
 * context's reference node append its items, add sort steps for visible named nodes not already
 * sorted, then apply a predicate from BuildPredicate combined with FilterExpression. Any step that
 * reports failure ends the pipeline with a null result. The QueryBase overrides answer two field
 * names themselves and pass every other name to the base class.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Data;
	using System.Windows.Ink;
	using System.Windows.Input;
	using System.Windows.Markup;
	using System.Windows.Media.Animation;
	using System.Windows.Media.Effects;
	using System.Windows.Shapes;
	using System.Xml.Serialization;


    #region AAABBBCCC
    public partial class FileListView7 : DependencyObject, IPagedDocument
    {
        #region Properties

        /// <summary>
        /// String property with a null default; no change callback is attached.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty
            = DependencyProperty.Register("Caption", typeof(string), typeof(FileListView7), new UIPropertyMetadata(null));
        public static readonly DependencyProperty NameProperty
            = DependencyProperty.Register("Name", typeof(string), typeof(FileListView7), new UIPropertyMetadata(null));
        public static readonly DependencyProperty Caption2Property
            = DependencyProperty.Register("Caption2", typeof(string), typeof(FileListView7), new UIPropertyMetadata(null));
        /// <summary>
        /// Integer property defaulting to 0, whose change callback copies each new value into the
        /// instance's PageCount member.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty
            = DependencyProperty.Register("PageCount", typeof(int), typeof(FileListView7), new UIPropertyMetadata(0, (o, e) => (o as FileListView7).PageCount = (int)e.NewValue));
        /// <summary>
        /// Defaults to true, so a new instance counts as active until the property is set.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty
            = DependencyProperty.Register("IsActive", typeof(bool), typeof(FileListView7), new UIPropertyMetadata(true));
        #endregion

        #region Commands

        /// <summary>
        /// Routed commands created with this class as owner; no input gestures are attached to them
        /// here.
        /// </summary>
        public static readonly RoutedCommand FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(FileListView7));
        public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FileListView7));
        public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FileListView7));
        public static readonly RoutedCommand LastPageCommand = new RoutedCommand("LastPageCommand", typeof(FileListView7));
        public static readonly RoutedCommand ResetCommand = new RoutedCommand("ResetCommand", typeof(FileListView7));
        #endregion

        /// <summary>
        /// Static, so one value is shared by every instance; it starts as null.
        /// </summary>
        private static FilterExpression cachedRule = null;
        /// <summary>
        /// Static registry keyed by string and shared by all instances; it starts empty.
        /// </summary>
        private static Dictionary<string, ColumnEntry> filterRegistry = new Dictionary<string, ColumnEntry>();


        /// <summary>
        /// Clause that adds nothing of its own: evaluation by node forwards to the node's reference
        /// binding, and evaluation by name yields an empty string.
        /// </summary>
        public class MatchAllClause : IQueryCopy
        {
            #region fields & Properties

            /// <summary>
            /// Keyword and Text return the same fixed string.
            /// </summary>
            public override string Keyword
            {
                get { return "_95289348"; }
            }

            public override string Text
            {
                get { return "_95289348"; }
            }

            /// <summary>
            /// Set by the constructor and passed on unchanged by Clone.
            /// </summary>
            private FileNode[] clauses = null;

            #endregion

            #region new public stuff

            /// <summary>
            /// Returns null, so this clause supplies no rule.
            /// </summary>
            public override FilterExpression CreateRule() { return null; }
            public MatchAllClause(FileNode[] nodes) { clauses = nodes; }
            /// <summary>
            /// The copy shares the same array reference rather than copying its elements, and
            /// carries over ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone() { return new FileListView7.MatchAllClause(clauses) { ParameterExpr = ParameterExpr }; }
            #endregion

            #region overrides

            /// <summary>
            /// Always reports success with a value and returns an empty string, raising level by
            /// one; isField is left as passed in.
            /// </summary>
            public override string Evaluate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int level, ref bool isField, out bool hasValue, out bool succeeded)
            {
                succeeded = true;
                hasValue = true;
                level = level + 1;
                return "";
            }
            /// <summary>
            /// level is raised before delegating, so the reference binding sees the deeper level; a
            /// node whose ReferenceNode is null throws NullReferenceException here.
            /// </summary>
            public override string Evaluate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int level, ref bool isField, out bool hasValue, out bool succeeded)
            {
                level = level + 1;

                return node.ReferenceNode.Binding.Evaluate(item, node.ReferenceNode, ref level, ref isField, out hasValue, out succeeded);
            }

            /// <summary>
            /// Same forwarding as the overload above, with Prefix passed through unchanged.
            /// </summary>
            public override string Evaluate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int level, ref bool isField, out bool hasValue, out bool succeeded)
            {
                level = level + 1;

                return node.ReferenceNode.Binding.Evaluate(item, node.ReferenceNode, Prefix, ref level, ref isField, out hasValue, out succeeded);
            }
            #endregion
        }

        /// <summary>
        /// Shared base for the filters below; it resolves two field names itself and leaves the
        /// rest to FileListView17.QueryBase.
        /// </summary>
        public abstract class QueryBase<ItemType> : FileListView17.QueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region fields & Properties

            public override string FilterKey
            {
                get { return "_95289348"; }
            }

            public override string FilterLabel
            {
                get { return "_95289348"; }
            }
            #endregion

            #region new public stuff

            public QueryBase() { }
            /// <summary>
            /// Each call returns a new FileInfoFilter instance.
            /// </summary>
            public override FilterExpression CreateNode() { return new FileInfoFilter(); }

            #endregion

            #region overrides
            /// <summary>
            /// Lookup by field name; hasValue and succeeded start as true and change only in the
            /// cases below or in the base call.
            /// </summary>
            public override string Match(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int level, ref bool isField, out bool hasValue, out bool succeeded)
            {
                hasValue = true;
                succeeded = true;

                // Resolves the record to an ItemType, always passing false as the second argument
                // in this overload.
                ItemType d = ResolveItem(item, false);

                switch (Name)
                {
                    // Marks the result as a field and joins a fixed leading segment, Path and a
                    // fixed suffix; for example, a Path of "x" gives the fixed segment, then "x",
                    // then the suffix.
                    case "FileID": isField = true; return "_2049591891." + Path + "__390303800";
                    // The record is cast with as, so an item that is not a FileEntry3 throws
                    // NullReferenceException on the member read; when the member is null the
                    // method reports no value and returns the literal text "null".
                    case "InfoPlaceHolder": isField = true; if ((d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3).__1673830117 == null) { hasValue = false; return "null"; } return "_2049591891." + Path + "__1673830117";
                }
                // Any other name goes to the base class, which sets the out values afresh.
                return base.Match(item, Name, ref level, ref isField, out hasValue, out succeeded);
            }

            /// <summary>
            /// Node-based matching always asks for the prefixed form.
            /// </summary>
            public override string Match(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int level, ref bool isField, out bool hasValue, out bool succeeded)
            {
                return BuildClause(item, node, true, ref level, ref isField, out hasValue, out succeeded);
            }

            /// <summary>
            /// Like Match by name, but Prefix decides whether the fixed leading segment is
            /// included.
            /// </summary>
            public override string BuildClause(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int level, ref bool isField, out bool hasValue, out bool succeeded)
            {
                hasValue = true;
                succeeded = true;

                // The second argument is true only when the node has a parent and that parent is
                // hidden.
                ItemType d = ResolveItem(item, node.ParentNode != null && node.ParentNode.IsHidden);

                switch (node.Name)
                {
                    // With Prefix false only Path and the suffix remain, e.g. a Path of "x" gives
                    // "x" followed by the suffix.
                    case "FileID": isField = true; if (Prefix) return "_2049591891." + Path + "__390303800"; return Path + "__390303800";
                    // Same null rule as in Match; the prefix choice applies only when the member
                    // holds a value.
                    case "InfoPlaceHolder": isField = true; if ((d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3).__1673830117 == null) { hasValue = false; return "null"; } if (Prefix) return "_2049591891." + Path + "__1673830117"; return Path + "__1673830117";
                }
                // Names not handled above fall through to the base implementation.
                return base.BuildClause(item, node, Prefix, ref level, ref isField, out hasValue, out succeeded);
            }
            #endregion
        }

        /// <summary>
        /// Filter whose sequence is ordered by a string member of FileEntry3, read through a getter
        /// looked up on IFileEntry.
        /// </summary>
        public class IdFilter<ItemType> : QueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region fields & Properties

            /// <summary>
            /// Names of the nodes whose sort steps and predicates this filter adds; null or empty
            /// skips the extra sort steps.
            /// </summary>
            protected string[] fieldNames = null;

            #endregion

            #region new public stuff

            /// <summary>
            /// Keeps the given array itself; later changes to the caller's array are seen here.
            /// </summary>
            public IdFilter(string[] names) { fieldNames = names; }
            /// <summary>
            /// The clone shares the same names array and ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone() { return new IdFilter<ItemType>(fieldNames) { ParameterExpr = ParameterExpr }; }

            public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                #region Declarations

                IEnumerable<ItemType> Result;
                IEnumerable<FileNode> nodes;
                FileNode[] sortNodes;
                bool blnExists;
                AppendResult appendResult;
                Expression<Func<ItemType, bool>> predicateExpression;
                Func<ItemType, bool> FilterMethod;
                Func<ItemType, bool> InlineFilterMethod;
                ParameterExpression p;

                #endregion

                // Set to true first; the appender calls and BuildPredicate below may overwrite it
                // with false.
                succeeded = true;
                // IsAscending chooses between OrderBy and OrderByDescending on the same key.
                if (QueryContext.IsAscending)
                {

                    // For an IQueryable source the key selector is built as an expression tree so
                    // a LINQ provider can translate it; the getter is found by reflection on
                    // IFileEntry with any visibility and no parameters, and the item is converted
                    // with TypeAs to FileEntry3.
                    if (Source is IQueryable<ItemType>)
                    {
                        p = Expression.Parameter(typeof(ItemType), "d");
                        Result = (Source as IQueryable<ItemType>).AsQueryable().OrderBy(Expression.Lambda<Func<ItemType, string>>((Expression.Property((Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___390303800", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null))), p));
                    }
                    else
                        Result = Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3).__390303800);
                }
                else
                {

                    // Descending counterpart of the branch above, with the same reflected getter.
                    if (Source is IQueryable<ItemType>)
                    {
                        p = Expression.Parameter(typeof(ItemType), "d");
                        Result = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(Expression.Lambda<Func<ItemType, string>>((Expression.Property((Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___390303800", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null))), p));
                    }
                    else
                        Result = Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3).__390303800);
                }

                // Only when the context has a reference node does its appender get a chance to
                // extend or replace Result.
                if (QueryContext.ReferenceNode != null)
                {
                    // Result is passed by ref, so the appender can swap in a new sequence; on
                    // failure the method returns null at once.
                    QueryContext.ReferenceNode.ItemAppender.AppendNext<ItemType>(ref Result, out succeeded);
                    if (!succeeded)
                        return null;
                }

                // Adds a sort step for each named node not already among the context's sort nodes.
                if ((fieldNames != null) && (fieldNames.Length > 0))
                {
                    // Keeps nodes whose name is listed, that are not hidden, and whose parent, if
                    // any, is not hidden; the query is evaluated lazily by the foreach below.
                    nodes = from d in QueryContext.AllNodes.Where(d => fieldNames.Contains(d.Name))
                            where !d.IsHidden && (d.ParentNode == null || !d.ParentNode.IsHidden)
                            select d;
                    sortNodes = QueryContext.SortNodes;
                    // Nodes are matched to sort nodes by name only; for example, with names
                    // {"A","B"} and a sort node named "B", only "A" gets a sort step.
                    foreach (FileNode node in nodes)
                    {
                        blnExists = false;
                        foreach (FileNode sortNode in sortNodes)
                            if (sortNode.Name == node.Name)
                            {
                                blnExists = true;
                                break;
                            }

                        if (!blnExists)
                        {
                            // The step's direction follows IsAscending; a failed append ends the
                            // method with null.
                            node.ItemAppender.Append<ItemType>(ref Result, (QueryContext.IsAscending), out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }


                // Outputs are cleared before BuildPredicate so stale delegates cannot leak into
                // the combination below.
                predicateExpression = null;
                FilterMethod = null;
                InlineFilterMethod = null;
                // Without FilterExpression, the parameter field is created once and reused;
                // otherwise FilterExpression's own parameter is passed, so both lambda bodies
                // refer to one ParameterExpression and can be joined by AndAlso.
                BuildPredicate(entry, fieldNames, (FilterExpression == null ? (parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d"))) : FilterExpression.Parameters[0]), out predicateExpression, out FilterMethod, out succeeded);
                if (!succeeded)
                    return null;

                if (FilterExpression != null)
                {
                    if (predicateExpression != null)
                    {
                        // The built predicate comes first in AndAlso, so FilterExpression's body
                        // is evaluated only for items that pass it.
                        predicateExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(predicateExpression.Body, FilterExpression.Body), (FilterExpression == null ? parameter = Expression.Parameter(typeof(ItemType), "d") : FilterExpression.Parameters[0]));
                        // Delegate twin of the combined expression, used when Result is not an
                        // IQueryable.
                        InlineFilterMethod = (d => FilterMethod(d) && FilterPredicate(d));
                    }
                    else
                    {
                        // Without a predicate of its own, the filter falls back to
                        // FilterExpression and its compiled FilterPredicate alone.
                        predicateExpression = FilterExpression;
                        FilterMethod = FilterPredicate;
                    }
                }
                // An IQueryable Result receives the expression tree; any other sequence receives
                // the combined delegate if one was built, else FilterMethod.
                if (predicateExpression != null)
                {
                    if (Result is IQueryable<ItemType>)
                        Result = (Result as IQueryable<ItemType>).AsQueryable().Where(predicateExpression);
                    else
                        Result = Result.Where(InlineFilterMethod ?? FilterMethod);
                }
                // Sorting and filtering are deferred LINQ operators, so they run when the caller
                // enumerates Result.
                return Result;
            }
            #endregion
        }

        /// <summary>
        /// Same pipeline as IdFilter, but the sort key is the member checked for null in QueryBase,
        /// and its getter is looked up on FileEntry3 instead of IFileEntry.
        /// </summary>
        public class InfoFilter<ItemType> : QueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region fields & Properties

            /// <summary>
            /// Names of the nodes whose sort steps and predicates this filter adds.
            /// </summary>
            protected string[] fieldNames = null;

            #endregion

            #region new public stuff

            /// <summary>
            /// Stores the array reference; Clone passes the same array to the copy.
            /// </summary>
            public InfoFilter(string[] names) { fieldNames = names; }
            public override IQueryCopy Clone() { return new InfoFilter<ItemType>(fieldNames) { ParameterExpr = ParameterExpr }; }

            /// <summary>
            /// Steps and failure rules match IdFilter.Enumerate: order, reference append, extra
            /// sort steps, predicate, then Where.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                #region Declarations

                IEnumerable<ItemType> Result;
                IEnumerable<FileNode> nodes;
                FileNode[] sortNodes;
                bool blnExists;
                AppendResult appendResult;
                Expression<Func<ItemType, bool>> predicateExpression;
                Func<ItemType, bool> FilterMethod;
                Func<ItemType, bool> InlineFilterMethod;
                ParameterExpression p;

                #endregion

                // Starts true; later calls may overwrite it with false.
                succeeded = true;
                if (QueryContext.IsAscending)
                {

                    // Expression-tree ordering for IQueryable sources, with the getter found by
                    // reflection on FileEntry3.
                    if (Source is IQueryable<ItemType>)
                    {
                        p = Expression.Parameter(typeof(ItemType), "d");
                        Result = (Source as IQueryable<ItemType>).AsQueryable().OrderBy(Expression.Lambda<Func<ItemType, string>>((Expression.Property((Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3).GetMethod("get___1673830117", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null))), p));
                    }
                    else
                        Result = Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3).__1673830117);
                }
                else
                {

                    // Descending counterpart using the same getter lookup.
                    if (Source is IQueryable<ItemType>)
                    {
                        p = Expression.Parameter(typeof(ItemType), "d");
                        Result = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(Expression.Lambda<Func<ItemType, string>>((Expression.Property((Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3).GetMethod("get___1673830117", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null))), p));
                    }
                    else
                        Result = Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3).__1673830117);
                }

                // A reference node's appender may extend or replace Result; failure returns null.
                if (QueryContext.ReferenceNode != null)
                {
                    QueryContext.ReferenceNode.ItemAppender.AppendNext<ItemType>(ref Result, out succeeded);
                    if (!succeeded)
                        return null;
                }

                // Named, visible nodes whose names are absent from SortNodes each add a sort step
                // in the current direction.
                if ((fieldNames != null) && (fieldNames.Length > 0))
                {
                    nodes = from d in QueryContext.AllNodes.Where(d => fieldNames.Contains(d.Name))
                            where !d.IsHidden && (d.ParentNode == null || !d.ParentNode.IsHidden)
                            select d;
                    sortNodes = QueryContext.SortNodes;
                    foreach (FileNode node in nodes)
                    {
                        blnExists = false;
                        foreach (FileNode sortNode in sortNodes)
                            if (sortNode.Name == node.Name)
                            {
                                blnExists = true;
                                break;
                            }

                        if (!blnExists)
                        {
                            node.ItemAppender.Append<ItemType>(ref Result, (QueryContext.IsAscending), out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }


                predicateExpression = null;
                FilterMethod = null;
                InlineFilterMethod = null;
                // The parameter is chosen as in IdFilter, so the predicate and FilterExpression
                // share one ParameterExpression.
                BuildPredicate(entry, fieldNames, (FilterExpression == null ? (parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d"))) : FilterExpression.Parameters[0]), out predicateExpression, out FilterMethod, out succeeded);
                if (!succeeded)
                    return null;

                if (FilterExpression != null)
                {
                    if (predicateExpression != null)
                    {
                        // Joins both bodies with AndAlso under FilterExpression's parameter, the
                        // built predicate first.
                        predicateExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(predicateExpression.Body, FilterExpression.Body), (FilterExpression == null ? parameter = Expression.Parameter(typeof(ItemType), "d") : FilterExpression.Parameters[0]));
                        InlineFilterMethod = (d => FilterMethod(d) && FilterPredicate(d));
                    }
                    else
                    {
                        predicateExpression = FilterExpression;
                        FilterMethod = FilterPredicate;
                    }
                }
                // The expression form goes to IQueryable results and the delegate form to
                // in-memory sequences.
                if (predicateExpression != null)
                {
                    if (Result is IQueryable<ItemType>)
                        Result = (Result as IQueryable<ItemType>).AsQueryable().Where(predicateExpression);
                    else
                        Result = Result.Where(InlineFilterMethod ?? FilterMethod);
                }
                // Nothing runs until the caller enumerates the returned sequence.
                return Result;
            }
            #endregion
        }



        public partial class DefaultFilter<ItemType> : QueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region fields & Properties

            /// <summary>
            /// Names given to the constructor and handed unchanged to clones.
            /// </summary>
            protected string[] SelectedNames = null;

            #endregion

            #region new public stuff

            /// <summary>
            /// Stores the given array reference as SelectedNames.
            /// </summary>
            public DefaultFilter(string[] names) { SelectedNames = names; }
            /// <summary>
            /// The copy shares SelectedNames and carries over ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone() { return new DefaultFilter<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr }; }

            #endregion
        }
    }
    #endregion

}
#pragma warning restore 1591
