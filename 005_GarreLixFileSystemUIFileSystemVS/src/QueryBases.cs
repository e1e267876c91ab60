using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.ExceptionServices;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The lambda parts that the steps of one sort chain share: the parameter their key selectors
	/// are built over and the expression that reaches the row (a reference step sets it to the
	/// member it walks through; a group step clears it before it hands on). Each step holds one;
	/// a step hands its parameter on to the next by setting the next step's context.
	/// </summary>
	public class SortContext
	{
		public ParameterExpression CachedParameter { get; set; }
		public System.Linq.Expressions.Expression CachedMemberSource { get; set; }

		public ParameterExpression ParameterExpr { get { return CachedParameter; } set { CachedParameter = value; } }
		public System.Linq.Expressions.Expression CachedExpression { get { return CachedMemberSource; } set { CachedMemberSource = value; } }
		public System.Linq.Expressions.Expression BodyExpr { get { return CachedMemberSource; } set { CachedMemberSource = value; } }
		public System.Linq.Expressions.Expression Body { get { return CachedMemberSource; } set { CachedMemberSource = value; } }
		public System.Linq.Expressions.Expression ExpressionBody { get { return CachedMemberSource; } set { CachedMemberSource = value; } }
		public System.Linq.Expressions.Expression Expression { get { return CachedMemberSource; } set { CachedMemberSource = value; } }
		public System.Linq.Expressions.Expression Member { get { return CachedMemberSource; } set { CachedMemberSource = value; } }
		public System.Linq.Expressions.Expression FilterExpression { get { return CachedMemberSource; } set { CachedMemberSource = value; } }
		public System.Linq.Expressions.Expression PredicateExpr { get { return CachedMemberSource; } set { CachedMemberSource = value; } }
		public System.Linq.Expressions.Expression WhereResult { get { return CachedMemberSource; } set { CachedMemberSource = value; } }
		public System.Linq.Expressions.Expression CompiledExpression { get { return CachedMemberSource; } set { CachedMemberSource = value; } }
		public System.Linq.Expressions.Expression _1422758704 { get { return CachedMemberSource; } set { CachedMemberSource = value; } }
		public System.Linq.Expressions.Expression Predicate { get { return CachedMemberSource; } set { CachedMemberSource = value; } }
	}

	/// <summary>
	/// The sort state a query reads when it runs: the direction, the node whose sort chain continues
	/// the query's own order, the primary column's sort link, and the column node lists (the nodes a
	/// query picks its named columns from and the ones already applied, which it skips by name).
	/// A view sets them; a query that has none runs ascending on its own order and filter.
	/// </summary>
	public class QueryContext
	{
		private static readonly FileNode[] NoNodes = new FileNode[0];

		public bool IsAscending { get; set; } = true;
		public FileNode SortNode { get; set; }
		public AppendResult Sorter { get; set; }
		public string Path { get; set; } = "";

		// The direction, under the families' names.
		public bool SortAscending { get { return IsAscending; } set { IsAscending = value; } }
		public bool _566407612 { get { return IsAscending; } set { IsAscending = value; } }
		public bool Ascending { get { return IsAscending; } set { IsAscending = value; } }
		public bool Ordering { get { return IsAscending; } set { IsAscending = value; } }
		public bool OrderAsc { get { return IsAscending; } set { IsAscending = value; } }
		public bool AscendingOrDescending { get { return IsAscending; } set { IsAscending = value; } }
		public bool IsOrderByBool { get { return IsAscending; } set { IsAscending = value; } }
		public bool defaultIsAscending { get { return IsAscending; } set { IsAscending = value; } }
		public bool OrderingAlignment { get { return IsAscending; } set { IsAscending = value; } }
		public bool OrderByAscending { get { return IsAscending; } set { IsAscending = value; } }
		public bool IsQueryResultAllowOrdering { get { return IsAscending; } set { IsAscending = value; } }
		public bool OrderByDescending { get { return IsAscending; } set { IsAscending = value; } }
		public bool _IsOrderByEnabled { get { return IsAscending; } set { IsAscending = value; } }
		public bool _NowIsReverse { get { return IsAscending; } set { IsAscending = value; } }
		public bool AccessToDB { get { return IsAscending; } set { IsAscending = value; } }

		// The node whose sort chain continues the query's own order, under the families' names.
		public FileNode _909329986 { get { return SortNode; } set { SortNode = value; } }
		public FileNode SortColumn { get { return SortNode; } set { SortNode = value; } }
		public FileNode PrimarySortNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode PrimaryNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode CurrentNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode Child { get { return SortNode; } set { SortNode = value; } }
		public FileNode CurrentSortNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode PrimarySort { get { return SortNode; } set { SortNode = value; } }
		public FileNode PrimaryColumn { get { return SortNode; } set { SortNode = value; } }
		public FileNode PrimarySortColumn { get { return SortNode; } set { SortNode = value; } }
		public FileNode ParentNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode NextSort { get { return SortNode; } set { SortNode = value; } }
		public FileNode Successor { get { return SortNode; } set { SortNode = value; } }
		public FileNode ActiveNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode GroupingNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode SortField { get { return SortNode; } set { SortNode = value; } }
		public FileNode DefaultSort { get { return SortNode; } set { SortNode = value; } }
		public FileNode ThenBy { get { return SortNode; } set { SortNode = value; } }
		public FileNode CurrentColumn { get { return SortNode; } set { SortNode = value; } }
		public FileNode CurrentSortColumn { get { return SortNode; } set { SortNode = value; } }
		public FileNode PrimarySortField { get { return SortNode; } set { SortNode = value; } }
		public FileNode Linked { get { return SortNode; } set { SortNode = value; } }
		public FileNode PrimaryField { get { return SortNode; } set { SortNode = value; } }
		public FileNode ActiveSortNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode LinkedNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode Parent { get { return SortNode; } set { SortNode = value; } }
		public FileNode AnchorColumn { get { return SortNode; } set { SortNode = value; } }
		public FileNode ExtraOrdering { get { return SortNode; } set { SortNode = value; } }
		public FileNode OrderNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode GroupRule { get { return SortNode; } set { SortNode = value; } }
		public FileNode Join { get { return SortNode; } set { SortNode = value; } }
		public FileNode Filter { get { return SortNode; } set { SortNode = value; } }
		public FileNode FilterNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode DefaultSortField { get { return SortNode; } set { SortNode = value; } }
		public FileNode Overrides { get { return SortNode; } set { SortNode = value; } }
		public FileNode SortedNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode bDbObject { get { return SortNode; } set { SortNode = value; } }
		public FileNode UserFilter { get { return SortNode; } set { SortNode = value; } }
		public FileNode My { get { return SortNode; } set { SortNode = value; } }
		public FileNode RootNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode BeforeNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode ChildColumn { get { return SortNode; } set { SortNode = value; } }
		public FileNode KeyColumn { get { return SortNode; } set { SortNode = value; } }
		public FileNode BaseSort { get { return SortNode; } set { SortNode = value; } }
		public FileNode Continuation { get { return SortNode; } set { SortNode = value; } }
		public FileNode PartitionNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode BaseOrderColumn { get { return SortNode; } set { SortNode = value; } }
		public FileNode NextSortNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode Chained { get { return SortNode; } set { SortNode = value; } }
		public FileNode LeadingNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode Interface { get { return SortNode; } set { SortNode = value; } }
		public FileNode QueryRequestManager { get { return SortNode; } set { SortNode = value; } }
		public FileNode Next { get { return SortNode; } set { SortNode = value; } }
		public FileNode CurrentGroup { get { return SortNode; } set { SortNode = value; } }
		public FileNode TempSorter { get { return SortNode; } set { SortNode = value; } }
		public FileNode PagingNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode Extension { get { return SortNode; } set { SortNode = value; } }
		public FileNode _FilterSortingSkipTake { get { return SortNode; } set { SortNode = value; } }
		public FileNode GroupByNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode ScopeNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode GroupingColumn { get { return SortNode; } set { SortNode = value; } }
		public FileNode ParentOrderField { get { return SortNode; } set { SortNode = value; } }
		public FileNode FilterExpression { get { return SortNode; } set { SortNode = value; } }
		public FileNode GroupColumn { get { return SortNode; } set { SortNode = value; } }
		public FileNode ChainedSort { get { return SortNode; } set { SortNode = value; } }
		public FileNode PrecedingNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode _CurrentColumnMethodsArrayDictionary { get { return SortNode; } set { SortNode = value; } }
		public FileNode ForeignNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode NextNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode NextStep { get { return SortNode; } set { SortNode = value; } }
		public FileNode ReferenceNode { get { return SortNode; } set { SortNode = value; } }
		public FileNode LeadColumn { get { return SortNode; } set { SortNode = value; } }
		public FileNode Tail { get { return SortNode; } set { SortNode = value; } }
		public FileNode ActiveGroup { get { return SortNode; } set { SortNode = value; } }
		public FileNode NextFilter { get { return SortNode; } set { SortNode = value; } }
		public FileNode CurrentTable { get { return SortNode; } set { SortNode = value; } }
		public FileNode Target { get { return SortNode; } set { SortNode = value; } }

		// The primary column's sort link, under the families' names.
		public AppendResult ItemAppender { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortRule { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortStep { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Criterion { get { return Sorter; } set { Sorter = value; } }
		public AppendResult _377027632 { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortOptions { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortOption { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortKey { get { return Sorter; } set { Sorter = value; } }
		public AppendResult SortOrder { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Stage { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Column { get { return Sorter; } set { Sorter = value; } }
		public AppendResult Term { get { return Sorter; } set { Sorter = value; } }

		// The column node lists, each under the name its family reads; empty until a view sets them.
		public FileNode[] _976691184 { get; set; } = NoNodes;
		public FileNode[] __1125584296 { get; set; } = NoNodes;
		public FileNode[] AllNodes { get; set; } = NoNodes;
		public FileNode[] Columns { get; set; } = NoNodes;
		public FileNode[] AppliedNodes { get; set; } = NoNodes;
		public FileNode[] SortNodes { get; set; } = NoNodes;
		public FileNode[] Nodes { get; set; } = NoNodes;
		public FileNode[] SortedColumns { get; set; } = NoNodes;
		public FileNode[] AllColumns { get; set; } = NoNodes;
		public FileNode[] SortedNodes { get; set; } = NoNodes;
		public FileNode[] SortColumns { get; set; } = NoNodes;
		public FileNode[] ExcludedNodes { get; set; } = NoNodes;
		public FileNode[] AppliedColumns { get; set; } = NoNodes;
		public FileNode[] Fields { get; set; } = NoNodes;
		public FileNode[] OrderedNodes { get; set; } = NoNodes;
		public FileNode[] AppliedSortNodes { get; set; } = NoNodes;
		public FileNode[] AllFields { get; set; } = NoNodes;
		public FileNode[] OrderedColumns { get; set; } = NoNodes;
		public FileNode[] SortedFields { get; set; } = NoNodes;
		public FileNode[] PathNodes { get; set; } = NoNodes;
		public FileNode[] ActiveNodes { get; set; } = NoNodes;
		public FileNode[] KeyNodes { get; set; } = NoNodes;
		public FileNode[] ColumnNodes { get; set; } = NoNodes;
		public FileNode[] Chain { get; set; } = NoNodes;
		public FileNode[] IncludedNodes { get; set; } = NoNodes;
		public FileNode[] ParentNodes { get; set; } = NoNodes;
		public FileNode[] KeyColumns { get; set; } = NoNodes;
		public FileNode[] IgnoreRules { get; set; } = NoNodes;
		public FileNode[] Appends { get; set; } = NoNodes;
		public FileNode[] ExistingNodes { get; set; } = NoNodes;
		public FileNode[] FilterableFields { get; set; } = NoNodes;
		public FileNode[] SortFields { get; set; } = NoNodes;
		public FileNode[] KeyFields { get; set; } = NoNodes;
		public FileNode[] AvailableNodes { get; set; } = NoNodes;
		public FileNode[] Children { get; set; } = NoNodes;
		public FileNode[] EagerNodes { get; set; } = NoNodes;
		public FileNode[] AppendedNodes { get; set; } = NoNodes;
		public FileNode[] ArgumentIgnoreRules { get; set; } = NoNodes;
		public FileNode[] AppendsForRead { get; set; } = NoNodes;
		public FileNode[] AllProperties { get; set; } = NoNodes;
		public FileNode[] EntityProperties { get; set; } = NoNodes;
		public FileNode[] LoadedNodes { get; set; } = NoNodes;
		public FileNode[] FixedSortNodes { get; set; } = NoNodes;
		public FileNode[] ForeignKeys { get; set; } = NoNodes;
		public FileNode[] LoadedKeys { get; set; } = NoNodes;
		public FileNode[] OriginalNodes { get; set; } = NoNodes;
		public FileNode[] Descendants { get; set; } = NoNodes;
		public FileNode[] bDbObjects { get; set; } = NoNodes;
		public FileNode[] KeyObjects { get; set; } = NoNodes;
		public FileNode[] ViewNodes { get; set; } = NoNodes;
		public FileNode[] MemberBindings { get; set; } = NoNodes;
		public FileNode[] ExistingMemberBindings { get; set; } = NoNodes;
		public FileNode[] AppliedSortColumns { get; set; } = NoNodes;
		public FileNode[] Criteria { get; set; } = NoNodes;
		public FileNode[] GroupNodes { get; set; } = NoNodes;
		public FileNode[] AppliedSorts { get; set; } = NoNodes;
		public FileNode[] FilterNodes { get; set; } = NoNodes;
		public FileNode[] FulltextNodes { get; set; } = NoNodes;
		public FileNode[] ExclusiveNodes { get; set; } = NoNodes;
		public FileNode[] AppliedFields { get; set; } = NoNodes;
		public FileNode[] FieldInfos { get; set; } = NoNodes;
		public FileNode[] UpdatedFields { get; set; } = NoNodes;
		public FileNode[] OrderedFields { get; set; } = NoNodes;
		public FileNode[] LoadedFields { get; set; } = NoNodes;
		public FileNode[] ChildNodes { get; set; } = NoNodes;
		public FileNode[] PreSortedColumns { get; set; } = NoNodes;
		public FileNode[] SchemeFields { get; set; } = NoNodes;
		public FileNode[] FixedColumns { get; set; } = NoNodes;
		public FileNode[] OrderNodes { get; set; } = NoNodes;
		public FileNode[] RemovedNodes { get; set; } = NoNodes;
		public FileNode[] FileTags { get; set; } = NoNodes;
		public FileNode[] Tablies { get; set; } = NoNodes;
		public FileNode[] DataFields { get; set; } = NoNodes;
		public FileNode[] HullFields { get; set; } = NoNodes;
		public FileNode[] Tables { get; set; } = NoNodes;
		public FileNode[] IncludedTablesRecursive { get; set; } = NoNodes;
		public FileNode[] SortSupplement { get; set; } = NoNodes;
		public FileNode[] ActiveSortNodes { get; set; } = NoNodes;
		public FileNode[] FormNodes { get; set; } = NoNodes;
		public FileNode[] ToolStripNodes { get; set; } = NoNodes;
		public FileNode[] ExcludedColumns { get; set; } = NoNodes;
		public FileNode[] SortableNodes { get; set; } = NoNodes;
		public FileNode[] _ForceIncludeColumns { get; set; } = NoNodes;
		public FileNode[] __IncludeColumns { get; set; } = NoNodes;
		public FileNode[] NodesInUse { get; set; } = NoNodes;
		public FileNode[] SelectedOrderFields { get; set; } = NoNodes;
		public FileNode[] AppendedColumns { get; set; } = NoNodes;
		public FileNode[] PresetColumns { get; set; } = NoNodes;
		public FileNode[] AccessGrants { get; set; } = NoNodes;
		public FileNode[] FileSystemDefCs { get; set; } = NoNodes;
		public FileNode[] FileSystemDCs { get; set; } = NoNodes;
		public FileNode[] ChildrenDependenceProperty { get; set; } = NoNodes;
		public FileNode[] PreLoadArray { get; set; } = NoNodes;
		public FileNode[] ExistingColumns { get; set; } = NoNodes;
		public FileNode[] Groups { get; set; } = NoNodes;
		public FileNode[] PropertyNodes { get; set; } = NoNodes;
		public FileNode[] _ColumnMethodsArray { get; set; } = NoNodes;
		public FileNode[] AllColumnMethodsArray { get; set; } = NoNodes;
		public FileNode[] AddedFields { get; set; } = NoNodes;
		public FileNode[] UsedGroups { get; set; } = NoNodes;
		public FileNode[] FilterItems { get; set; } = NoNodes;
		public FileNode[] SortedItems { get; set; } = NoNodes;
		public FileNode[] DefaultColumns { get; set; } = NoNodes;
		public FileNode[] FixedFields { get; set; } = NoNodes;
		public FileNode[] PresetNodes { get; set; } = NoNodes;
		public FileNode[] Properties { get; set; } = NoNodes;
		public FileNode[] PropertyPath { get; set; } = NoNodes;
		public FileNode[] OrderColumns { get; set; } = NoNodes;
		public FileNode[] SelectedColumns { get; set; } = NoNodes;
		public FileNode[] CurrentColumns { get; set; } = NoNodes;
		public FileNode[] PageSortColumns { get; set; } = NoNodes;
		public FileNode[] IncludedColumns { get; set; } = NoNodes;
	}

	/// <summary>
	/// The filter's compiled form, and the test of one item against it under the names the families
	/// call it by (ExtraFilter(d), BaseFilter(d)): the same names read without a call are the filter
	/// itself (QueryBase, a QueryFilter), which hides these everywhere but in a call. No filter lets
	/// every item through. Every query is a FileListView10.ColumnFilter, the query the list items keep
	/// to find their record again (FileListControl, FileListView8 and FileListView13 hand theirs to it).
	/// </summary>
	public abstract class QueryFilterTest<ItemType> : FileListView10.ColumnFilter
	{
		public Func<ItemType, bool> FilterPredicate { get; set; }

		public bool ExtraFilter(ItemType item)
		{
			return FilterPredicate == null || FilterPredicate(item);
		}

		public bool BaseFilter(ItemType item)
		{
			return ExtraFilter(item);
		}
	}

	/// <summary>
	/// A query's filter as the families read it under ExtraFilter and BaseFilter: its expression (Body,
	/// Parameters; it converts to the expression for a query source) and its compiled form (it converts
	/// to the predicate for a sequence in memory). A query without a filter reads null.
	/// </summary>
	public sealed class QueryFilter<ItemType>
	{
		private QueryFilter(Expression<Func<ItemType, bool>> expression, Func<ItemType, bool> predicate)
		{
			Expression = expression;
			Predicate = predicate ?? expression.Compile();
		}

		public Expression<Func<ItemType, bool>> Expression { get; private set; }
		public Func<ItemType, bool> Predicate { get; private set; }
		public System.Linq.Expressions.Expression Body { get { return Expression.Body; } }
		public System.Collections.ObjectModel.ReadOnlyCollection<ParameterExpression> Parameters { get { return Expression.Parameters; } }

		internal static QueryFilter<ItemType> Of(QueryBase<ItemType> query)
		{
			return query.FilterExpression == null ? null : new QueryFilter<ItemType>(query.FilterExpression, query.FilterPredicate);
		}

		internal static void Set(QueryBase<ItemType> query, QueryFilter<ItemType> filter)
		{
			query.FilterExpression = filter == null ? null : filter.Expression;
			query.FilterPredicate = filter == null ? null : filter.Predicate;
		}

		public static implicit operator Expression<Func<ItemType, bool>>(QueryFilter<ItemType> filter)
		{
			return filter == null ? null : filter.Expression;
		}

		public static implicit operator Func<ItemType, bool>(QueryFilter<ItemType> filter)
		{
			return filter == null ? null : filter.Predicate;
		}

		public static implicit operator QueryFilter<ItemType>(Expression<Func<ItemType, bool>> expression)
		{
			return expression == null ? null : new QueryFilter<ItemType>(expression, null);
		}
	}

	/// <summary>
	/// The base of the nested queries: the source they are handed (an IQueryable for LINQ to SQL, so
	/// that ordering and filtering go into the SQL, or any sequence in memory), the filter that
	/// ApplyFilter compiles from a filter-language node, the key filter built for an entity, and the
	/// entry point a view calls. Each family names the filter, its compiled form, the shared lambda
	/// parameter, the key-filter builder and the entry point its own way; the names below are those
	/// names. A view may call any entry point: one the query doesn't override runs the one it does,
	/// and a query that overrides none yields its source, ordered by the context's sort chain and
	/// filtered.
	/// </summary>
	public abstract partial class QueryBase<ItemType> : QueryFilterTest<ItemType>
	{
		private static readonly string[] EntryPoints = { "Enumerate", "BuildQuery", "Execute", "ApplyQuery", "Apply", "ApplyFilter", "QueryFiles", "Query", "BuildFileQuery", "ExecuteQuery", "QueryItems", "GetFilteredItems", "Evaluate", "BuildSortedQuery", "BuildFilteredSequence", "ApplyTo", "ApplyOrderingAndFilter", "ApplyOrderAndFilter", "ApplyFilters", "QuerySelected", "QueryBySize", "QueryByModified", "QueryByCreated", "BuildFolderQuery", "BuildDocumentQuery", "GetItems", "Sort" };
		private static readonly Dictionary<Type, MethodInfo> overridden = new Dictionary<Type, MethodInfo>();
		private readonly Dictionary<FilterExpression, object[]> filters = new Dictionary<FilterExpression, object[]>();

		public IEnumerable<ItemType> Source = null;
		public string FilterPath = "";

		protected QueryBase()
		{
		}

		public Expression<Func<ItemType, bool>> FilterExpression { get; set; }

		// The filter, its compiled form and the lambda parameter, under the families' names.
		public Expression<Func<ItemType, bool>> __1510851633 { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> ExtraFilterExpression { get { return FilterExpression; } set { FilterExpression = value; } }
		public new QueryFilter<ItemType> ExtraFilter { get { return QueryFilter<ItemType>.Of(this); } set { QueryFilter<ItemType>.Set(this, value); } }
		public Expression<Func<ItemType, bool>> BaseFilterExpression { get { return FilterExpression; } set { FilterExpression = value; } }
		public new QueryFilter<ItemType> BaseFilter { get { return QueryFilter<ItemType>.Of(this); } set { QueryFilter<ItemType>.Set(this, value); } }
		public Expression<Func<ItemType, bool>> _FilterExpression { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> AdvancedFilterExpression { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> ExtraFilterExpr { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> ResultantSearchExpression { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> FilterExpr { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> Where { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> ExpressionWhere { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> linqFilter { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> ParentLamda { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> TreeMain { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> RowStaticFilter { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> junctionPredicate { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> ConditionExpression { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> Criteria { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> _UI_ComposeFilterCondition { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> WhereExpression { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> FilteringParameter { get { return FilterExpression; } set { FilterExpression = value; } }
		public Expression<Func<ItemType, bool>> ExpressionParameter { get { return FilterExpression; } set { FilterExpression = value; } }
		public Func<ItemType, bool> __1488656347 { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> FilterFunc { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> CompiledFilter { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> ExtraFilterFunc { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> ExtraPredicate { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> BaseFilterPredicate { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> FilterDelegate { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> BaseFilterFunc { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> CompiledWhere { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> BaseFilterCompiled { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> LocalExpressionWhere { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> _SortClosure { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> Predicate_ConditionClosure { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> ParentDel { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> FilterLambda { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> TreeMapMain { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> FilteringPredicate { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> ResultantSearchFunction { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> RowFilter { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> AdvancedFilterFunc { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> mainPredicatePredicate { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> junctionPredicate_ { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> ConditionFunc { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> FilterItemFunction { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> CriteriaFunc { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> WherePredicate { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> WhereCompiled { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> linqFilter2 { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> _UI_ComposeFilterCondition_Funct { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public Func<ItemType, bool> BaseFilterDelegate { get { return FilterPredicate; } set { FilterPredicate = value; } }
		public ParameterExpression DefaultParameter { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression _1860837233 { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression FilterParameter { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression CachedParameter { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression cachedParameter { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression defaultParameter { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression ParameterCache { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression _DefaultParameter { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression _CachedParameter { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression ItemParameter { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression _pe0 { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression itemParameterCache { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression QueryParameter { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression _UI_ParameterExpression { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression parameterCache { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression WhereParameter { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression parameter { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression filterParameter { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression _ret_where_prmExp_ { get { return Parameter; } set { Parameter = value; } }
		public ParameterExpression __1768156952 { get { return Parameter; } set { Parameter = value; } }
		public QueryContext __223378760 { get { return QueryContext; } set { QueryContext = value; } }

		/// <summary>
		/// Only a query or a list can take inserts and deletes.
		/// </summary>
		public bool IsEditable
		{
			get { return Source is IQueryable<ItemType> || Source is IList<ItemType>; }
		}

		public void ApplyFilter(FilterExpression filter)
		{
			ApplyFilter(filter, false);
		}

		/// <summary>
		/// Compiles filter over the query's lambda parameter (the one the queries join their key filter
		/// to) and keeps it, with its description in FilterPath, until rebuild asks for a new compile
		/// or RemoveFilter drops it. A null filter clears the filter.
		/// </summary>
		public void ApplyFilter(FilterExpression filter, bool rebuild)
		{
			if (filter == null)
			{
				FilterExpression = null;
				FilterPredicate = null;
				FilterPath = "";
				return;
			}
			object[] compiled;
			if (rebuild || !filters.TryGetValue(filter, out compiled))
			{
				if (Parameter == null) Parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				string path;
				System.Linq.Expressions.Expression body = filter.ToExpression(Parameter, out path);
				Expression<Func<ItemType, bool>> expression = body == null ? null : System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, Parameter);
				compiled = new object[] { expression, expression == null ? null : expression.Compile(), path ?? "" };
				filters[filter] = compiled;
			}
			FilterExpression = (Expression<Func<ItemType, bool>>)compiled[0];
			FilterPredicate = (Func<ItemType, bool>)compiled[1];
			FilterPath = (string)compiled[2];
		}

		/// <summary>
		/// The filter, applied to a sequence of this query's items.
		/// </summary>
		public override void Apply<T>(ref IEnumerable<T> items, out bool succeeded)
		{
			succeeded = true;
			if (FilterExpression == null || !(items is IEnumerable<ItemType>)) return;
			IEnumerable<ItemType> typed = (IEnumerable<ItemType>)items;
			typed = typed is IQueryable<ItemType> ? ((IQueryable<ItemType>)typed).Where(FilterExpression) : typed.Where(FilterPredicate);
			items = (IEnumerable<T>)typed;
		}

		public void RemoveFilter(FilterExpression filter)
		{
			if (filter != null) filters.Remove(filter);
		}

		/// <summary>
		/// The items the filter lets through; a query source counts in the database.
		/// </summary>
		public int CountItems()
		{
			if (Source == null) return 0;
			if (FilterExpression == null) return Source.Count();
			return Source is IQueryable<ItemType> ? ((IQueryable<ItemType>)Source).Count(FilterExpression) : Source.Count(FilterPredicate);
		}

		public int CountRows() { return CountItems(); }

		/// <summary>
		/// A LINQ to SQL table queues the insert until the context submits; a list takes it at once.
		/// </summary>
		public void InsertOnSubmit(ItemType entity)
		{
			if (!IsEditable) return;
			if (Source is ITable) ((ITable)Source).InsertOnSubmit(entity);
			else if (Source is IList<ItemType>) ((IList<ItemType>)Source).Add(entity);
		}

		public void DeleteOnSubmit(ItemType entity)
		{
			if (!IsEditable) return;
			if (Source is ITable) ((ITable)Source).DeleteOnSubmit(entity);
			else if (Source is IList<ItemType>) ((IList<ItemType>)Source).Remove(entity);
		}

		public void DeleteOnSubmit3(ItemType entity) { DeleteOnSubmit(entity); }

		/// <summary>
		/// Adds to an entity set only when it is loaded already, so that the add doesn't load it.
		/// </summary>
		public void AddIfLoaded(ItemType entity)
		{
			if (IsLoadedSet()) ((IList)Source).Add(entity);
		}

		public void RemoveIfLoaded(ItemType entity)
		{
			if (IsLoadedSet()) ((IList)Source).Remove(entity);
		}

		private bool IsLoadedSet()
		{
			if (Source == null || !Source.GetType().IsGenericType || Source.GetType().GetGenericTypeDefinition() != typeof(EntitySet<>)) return false;
			return (bool)Source.GetType().GetProperty("HasLoadedOrAssignedValues").GetValue(Source, null);
		}

		/// <summary>
		/// The item that the query's Path (dot-separated members such as "A.B.") reaches from item;
		/// with last only the final member is read, directly on item. An empty Path is item itself.
		/// </summary>
		protected ItemType ResolveItem(RecordBase item, bool last)
		{
			object value = item;
			string[] members = Path.Trim() == "" ? new string[0] : Path.TrimEnd('.').Split('.');
			if (last && members.Length > 0) members = new string[] { members[members.Length - 1] };
			foreach (string member in members)
			{
				if (value == null) break;
				value = value.GetType().GetProperty(member).GetValue(value, null);
			}
			return value is ItemType ? (ItemType)value : default(ItemType);
		}

		protected ItemType ResolveEntity(RecordBase item, bool last) { return ResolveItem(item, last); }
		protected ItemType CastItem(RecordBase item, bool last) { return ResolveItem(item, last); }
		protected ItemType GetTableRow(RecordBase item, bool last) { return ResolveItem(item, last); }
		protected ItemType GetRealItem(RecordBase item, bool last) { return ResolveItem(item, last); }

		/// <summary>
		/// The key filter of entity: the records after entity in the order of the key columns, in both forms (the
		/// expression for a query source, the delegate in memory), built over parameter so that it can
		/// be joined to the filter. A query that names its sort fields (SortFields) continues on its
		/// sort path, then the key columns, each key in the direction it is sorted in. No entity, or a
		/// key text that doesn't parse, gives no key filter; a key column the query can't resolve fails
		/// the build.
		/// </summary>
		protected virtual void BuildPredicate(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded)
		{
			expression = null;
			predicate = null;
			succeeded = true;
			if (entity == null) return;
			bool[] ascending = null;
			string keyText = GetKeyText(entity, SortFields == null ? keys : SortPath(SortFields, keys, out ascending), ascending, out succeeded);
			if (!succeeded) return;
			FilterExpression root = CreateFilterRoot();
			if (root == null || ParseCriteria(root, keyText) != root) return;
			string text;
			System.Linq.Expressions.Expression body = root.ToExpression(parameter, System.Linq.Expressions.Expression.Constant(entity), false, out text);
			if (body == null) return;
			expression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
			predicate = expression.Compile();
		}

		protected void BuildFilter(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void _147161953(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void BuildFilterExpression(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void BuildCondition(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void BuildWhere(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void ExtendExpression(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void BuildCriteria(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void ExpressionOf(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void EvaluateSearchQueries(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void GetFilterExpression(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void _SafelyApplyDynamicTreeFiler(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void CreateArrayFiltersTree(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void BuildFilterCondition(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void PrepareSearchExpressions(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void FillPredicate(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void BuildQueryableWherePredicate(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void ReadOnSQLServer(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void BuildFulltextPredicate(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void CheckDaDiMi(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void CriterionCopmarer_Where(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void BuildNamePredicate(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void BuildWhereExpressions(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }
		protected void Search(object entity, string[] keys, ParameterExpression parameter, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded) { BuildPredicate(entity, keys, parameter, out expression, out predicate, out succeeded); }

		public virtual IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> Apply(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> QueryFiles(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> Query(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> BuildFileQuery(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> ExecuteQuery(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> QueryItems(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> GetFilteredItems(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> Evaluate(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> BuildSortedQuery(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> BuildFilteredSequence(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> ApplyTo(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> ApplyOrderingAndFilter(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> ApplyOrderAndFilter(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> ApplyFilters(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> QuerySelected(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> QueryBySize(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> QueryByModified(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> QueryByCreated(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> BuildFolderQuery(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> BuildDocumentQuery(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> GetItems(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }
		public virtual IEnumerable<ItemType> Sort(IFileEntry entry, out bool succeeded) { return Dispatch(entry, out succeeded); }

		/// <summary>
		/// Runs the entry point this query overrides, or, when it overrides none, its source ordered by
		/// the context's sort chain and filtered.
		/// </summary>
		private IEnumerable<ItemType> Dispatch(IFileEntry entry, out bool succeeded)
		{
			MethodInfo method;
			lock (overridden)
			{
				if (!overridden.TryGetValue(GetType(), out method))
				{
					method = null;
					foreach (string name in EntryPoints)
					{
						MethodInfo candidate = GetType().GetMethod(name, new Type[] { typeof(IFileEntry), typeof(bool).MakeByRefType() });
						if (candidate != null && candidate.DeclaringType != typeof(QueryBase<ItemType>))
						{
							method = candidate;
							break;
						}
					}
					overridden[GetType()] = method;
				}
			}
			object[] arguments = { entry, false };
			// A query whose pages continue on its sort path (SortFields) reads its source ordered by the key column its
			// continuation ends on (FileID), in the direction it takes there (the context's): whatever order the query
			// puts on it then ends on that key, since OrderBy and ThenBy keep the order of the records that tie (LINQ to
			// SQL keeps an earlier ordering behind a later OrderBy), and records that tie on every sort step follow it.
			IEnumerable<ItemType> source = Source;
			Expression<Func<ItemType, string>> key = d => ((IFileEntry)d).__390303800;
			if (SortFields != null && source is IQueryable<ItemType>) Source = QueryContext.IsAscending ? ((IQueryable<ItemType>)source).OrderBy(key) : ((IQueryable<ItemType>)source).OrderByDescending(key);
			else if (SortFields != null && source != null) Source = QueryContext.IsAscending ? source.OrderBy(key.Compile()) : source.OrderByDescending(key.Compile());
			try
			{
				if (method == null) return OrderAndFilter(out succeeded);
				IEnumerable<ItemType> result = (IEnumerable<ItemType>)method.Invoke(this, arguments);
				succeeded = (bool)arguments[1];
				return result;
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			finally
			{
				Source = source;
			}
		}

		private IEnumerable<ItemType> OrderAndFilter(out bool succeeded)
		{
			succeeded = true;
			IEnumerable<ItemType> items = Source ?? Enumerable.Empty<ItemType>();
			FileNode node = QueryContext.SortNode;
			if (node != null && node.Sorter != null)
			{
				node.Sorter.ApplyChain<ItemType>(ref items, out succeeded);
				if (!succeeded) return null;
			}
			if (FilterExpression != null)
				items = items is IQueryable<ItemType> ? ((IQueryable<ItemType>)items).Where(FilterExpression) : items.Where(FilterPredicate);
			return items;
		}
	}

	/// <summary>
	/// The names most families and the column catalog give the query base; they are QueryBase.
	/// </summary>
	public abstract class FileQueryBase<ItemType> : QueryBase<ItemType>
	{
		protected FileQueryBase()
		{
		}
	}

	public abstract class QueryOperatorBase<ItemType> : QueryBase<ItemType>
	{
		protected QueryOperatorBase()
		{
		}
	}
}
