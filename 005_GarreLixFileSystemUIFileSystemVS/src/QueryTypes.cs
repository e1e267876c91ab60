// The chain link stands under several names in the families' pieces (partial pieces of one class
// name it differently, and steps of one chain hand each other on under either name); they are all
// AppendResult.
global using SortCriterion = GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult;
global using QueryStage = GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult;
global using SortRule = GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult;
global using IColumnOptions = GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult;
global using SortableColumn = GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult;
global using IMenuItem = GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult;
// ShellDatabaseView's rule lists end with the first group marker of their column set, which it names
// SortEndRule.
global using SortEndRule = GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker;
// FileSystemVShellView's column lists end with the first group marker of their column set, which it
// names IShellSeparator.
global using IShellSeparator = GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A link of a sort/column chain: Append adds this link's ordering to a sequence and hands back the link it ended on; the Apply* forms walk on through Next. The members are the ones that the column and sort classes override.
	/// </summary>
	public abstract partial class AppendResult : ColumnStep<AppendResult>
	{
		public bool IsLocked { get; set; }
		public virtual string Name { get; set; }
		public virtual string Property { get; set; }
		public virtual void Append<T>(ParameterExpression p0, Expression p1, ref IEnumerable<T> p2, bool? p3, out AppendResult p4, out bool p5) { Append<T>(ref p2, p3, out p4, out p5); }
		public virtual void Append<T>(ref IEnumerable<T> p0, out AppendResult p1, out bool p2) { Append<T>(ref p0, null, out p1, out p2); }
		public virtual void Append<T>(ref IEnumerable<T> p0, bool? p1, out AppendResult p2, out bool p3) { p2 = this; p3 = true; }
		public virtual AppendResult Next { get; set; }
		public virtual AppendResult Clone() { return (AppendResult)Activator.CreateInstance(GetType()); }
		public virtual AppendResult CreateNew() { return (AppendResult)Activator.CreateInstance(GetType()); }
		public virtual void ApplyChain<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplyChain<T>(ref p0, out p1); }
		public virtual AppendResult CreateInstance() { return (AppendResult)Activator.CreateInstance(GetType()); }
		public virtual AppendResult CreateEmpty() { return (AppendResult)Activator.CreateInstance(GetType()); }
		public virtual void ApplySort<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplySort<T>(ref p0, out p1); }
		public virtual void ApplyTo<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplyTo<T>(ref p0, out p1); }
		protected virtual void BuildSteps() { }
		protected virtual void BuildChildren() { }
		public virtual void ApplyOrdering<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplyOrdering<T>(ref p0, out p1); }
		public virtual AppendResult CreateCopy() { return (AppendResult)Activator.CreateInstance(GetType()); }
		protected virtual void BuildRules() { }
		protected virtual void BuildCriteria() { }
		public virtual void Apply<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.Apply<T>(ref p0, out p1); }
		public virtual void AppendChain<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.AppendChain<T>(ref p0, out p1); }
		protected virtual void InitializeSteps() { }
		protected virtual void InitializeItems() { }
		public virtual void ApplySortChain<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplySortChain<T>(ref p0, out p1); }
		protected virtual void BuildSortChain() { }
		public virtual void ContinueSort<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ContinueSort<T>(ref p0, out p1); }
		public virtual AppendResult CloneNode() { return (AppendResult)MemberwiseClone(); }
		public virtual void Evaluate<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.Evaluate<T>(ref p0, out p1); }
		protected virtual void BuildAlternatives() { }
		public virtual void AppendAndContinue<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.AppendAndContinue<T>(ref p0, out p1); }
		protected virtual void Build() { }
		public virtual void AppendAll<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.AppendAll<T>(ref p0, out p1); }
		protected virtual void BuildChain() { }
		public virtual AppendResult Copy() { return (AppendResult)MemberwiseClone(); }
		protected virtual void BuildFilters() { }
		protected virtual void BuildColumnList() { }
		protected virtual void InitializeRules() { }
		protected virtual void InitializeColumns() { }
		protected virtual void BuildSortSteps() { }
		protected virtual void BuildNodes() { }
		public virtual void ApplyToChain<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplyToChain<T>(ref p0, out p1); }
		public virtual AppendResult CreateFresh() { return (AppendResult)Activator.CreateInstance(GetType()); }
		public virtual void ApplyNext<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplyNext<T>(ref p0, out p1); }
		public virtual AppendResult CreateBlank() { return (AppendResult)Activator.CreateInstance(GetType()); }
		protected virtual void InitItems() { }
		protected virtual void Initialize() { }
		protected virtual void InitializeCriteria() { }
		protected virtual void LoadRules() { }
		public virtual void Traverse<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.Traverse<T>(ref p0, out p1); }
		public virtual void Sort<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.Sort<T>(ref p0, out p1); }
		public virtual void Walk<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.Walk<T>(ref p0, out p1); }
		public virtual void ApplyFilter<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplyFilter<T>(ref p0, out p1); }
		public virtual void AppendContinously<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.AppendContinously<T>(ref p0, out p1); }
		public virtual AppendResult CloneRule() { return (AppendResult)MemberwiseClone(); }
		protected virtual void BuildPropertyCriteria() { }
		public virtual AppendResult CloneTakenOn() { return (AppendResult)MemberwiseClone(); }
		protected virtual void BuildTakenOnCriteria() { }
		public virtual AppendResult CloneUri() { return (AppendResult)MemberwiseClone(); }
		protected virtual void BuildDescriptors() { }
		public virtual void Filter<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.Filter<T>(ref p0, out p1); }
		protected virtual void LoadChildren() { }
		protected virtual void InitializeChain() { }
		public virtual void SortRemaining<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.SortRemaining<T>(ref p0, out p1); }
		protected virtual void BuildTagList() { }
		protected virtual void BuildSortList() { }
		protected virtual void InitializeChildren() { }
		protected virtual void CreateChain() { }
		public virtual void AppendAndChain<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.AppendAndChain<T>(ref p0, out p1); }
		public virtual AppendResult CloneRating() { return (AppendResult)MemberwiseClone(); }
		protected virtual void BuildRatingCriteria() { }
		public virtual AppendResult Duplicate() { return (AppendResult)MemberwiseClone(); }
		public virtual AppendResult CopyState() { return (AppendResult)MemberwiseClone(); }
		public virtual AppendResult CopyWithSet() { return (AppendResult)MemberwiseClone(); }
		public virtual void AppendToChain<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.AppendToChain<T>(ref p0, out p1); }
		public virtual void AppendChained<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.AppendChained<T>(ref p0, out p1); }
		public virtual void AppendNext<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.AppendNext<T>(ref p0, out p1); }
		public virtual void ApplyAndAdvance<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplyAndAdvance<T>(ref p0, out p1); }
		public virtual void AppendThenNext<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.AppendThenNext<T>(ref p0, out p1); }
		public virtual AppendResult CloneStep() { return (AppendResult)MemberwiseClone(); }
		protected virtual void BuildStages() { }
		protected virtual void BuildEntries() { }
		protected virtual void BuildItemList() { }
		protected virtual void InitializeNodes() { }
		protected virtual void BuildSortColumns() { }
		protected virtual void BuildSortNodes() { }
		protected virtual void BuildOrders() { }
		protected virtual void BuildEmpty() { }
		protected virtual void BuildFolderRules() { }
		protected virtual void BuildFileRules() { }
		protected virtual void BuildArchiveRules() { }
		protected virtual void BuildSecureFolderRules() { }
		public virtual AppendResult CreateClone() { return (AppendResult)Activator.CreateInstance(GetType()); }
		public virtual AppendResult CreateVariant() { return (AppendResult)Activator.CreateInstance(GetType()); }
		public virtual AppendResult CreateNode() { return (AppendResult)Activator.CreateInstance(GetType()); }
		public virtual AppendResult CloneFileRules() { return (AppendResult)Activator.CreateInstance(GetType()); }
		public virtual AppendResult CloneArchiveRules() { return (AppendResult)Activator.CreateInstance(GetType()); }
		public virtual AppendResult CloneSecureFolderRules() { return (AppendResult)Activator.CreateInstance(GetType()); }
		public virtual AppendResult CloneNetworkRules() { return (AppendResult)Activator.CreateInstance(GetType()); }
		public virtual void Propagate<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.Propagate<T>(ref p0, out p1); }
		public virtual void ApplyToNext<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplyToNext<T>(ref p0, out p1); }

		/// <summary>
		/// Builds the steps that may follow this one under whichever build hook the step's family
		/// overrides: the column hook, then the other names, until one has set Items.
		/// </summary>
		protected override void BuildItems()
		{
			System.Action[] hooks = { BuildColumns, BuildSteps, BuildStages, BuildChildren, BuildRules, BuildCriteria, InitializeSteps, InitializeItems, BuildSortChain, BuildAlternatives, Build, BuildChain, BuildFilters, BuildColumnList, InitializeRules, InitializeColumns, BuildSortSteps, BuildNodes, InitItems, Initialize, InitializeCriteria, LoadRules, BuildPropertyCriteria, BuildTakenOnCriteria, BuildDescriptors, LoadChildren, InitializeChain, BuildTagList, BuildSortList, InitializeChildren, CreateChain, BuildRatingCriteria, BuildEntries, BuildItemList, InitializeNodes, BuildSortColumns, BuildSortNodes, BuildOrders, BuildEmpty, BuildFolderRules, BuildFileRules, BuildArchiveRules, BuildSecureFolderRules };
			foreach (System.Action hook in hooks)
			{
				hook();
				if (ItemsBuilt) return;
			}
		}

		// The link after the step an Append ended on, under the families' names.
		public AppendResult Successor { get { return Next; } set { Next = value; } }
		public AppendResult Subsequent { get { return Next; } set { Next = value; } }
		public AppendResult NextInChain { get { return Next; } set { Next = value; } }
		public AppendResult Child { get { return Next; } set { Next = value; } }
		public AppendResult NextStep { get { return Next; } set { Next = value; } }
		public AppendResult Continuation { get { return Next; } set { Next = value; } }
		public AppendResult Linked { get { return Next; } set { Next = value; } }
		public AppendResult LinkedNode { get { return Next; } set { Next = value; } }
		public AppendResult NextNode { get { return Next; } set { Next = value; } }
		public AppendResult NextSort { get { return Next; } set { Next = value; } }
		public AppendResult ChainNext { get { return Next; } set { Next = value; } }
		public AppendResult Chained { get { return Next; } set { Next = value; } }
		public AppendResult ChainedResult { get { return Next; } set { Next = value; } }
		public AppendResult ChainedSort { get { return Next; } set { Next = value; } }
		public AppendResult NextResult { get { return Next; } set { Next = value; } }
		public AppendResult NextLink { get { return Next; } set { Next = value; } }
		public AppendResult NextStage { get { return Next; } set { Next = value; } }
		public AppendResult NextRule { get { return Next; } set { Next = value; } }
		public AppendResult NextCriterion { get { return Next; } set { Next = value; } }
		public AppendResult NextFilter { get { return Next; } set { Next = value; } }
		public AppendResult NextChain { get { return Next; } set { Next = value; } }
		public AppendResult NextOrdering { get { return Next; } set { Next = value; } }
		public AppendResult Chain { get { return Next; } set { Next = value; } }
		public AppendResult Tail { get { return Next; } set { Next = value; } }
		public AppendResult ThenBy { get { return Next; } set { Next = value; } }
		public AppendResult SortColumn { get { return Next; } set { Next = value; } }
		public AppendResult SortNode { get { return Next; } set { Next = value; } }
		public AppendResult _Next { get { return Next; } set { Next = value; } }
		public AppendResult _909329986 { get { return Next; } set { Next = value; } }

		// The column set this step belongs to, and its steps, under the families' names.
		public AppendResult SortSource { get { return ColumnSource; } set { ColumnSource = value; } }
		public AppendResult Owner { get { return ColumnSource; } set { ColumnSource = value; } }
		public AppendResult Parent { get { return ColumnSource; } set { ColumnSource = value; } }
		public AppendResult ParentNode { get { return ColumnSource; } set { ColumnSource = value; } }
		public AppendResult Prev { get { return ColumnSource; } set { ColumnSource = value; } }
		public AppendResult Previous { get { return ColumnSource; } set { ColumnSource = value; } }
		public AppendResult _426120368 { get { return ColumnSource; } set { ColumnSource = value; } }
		public IEnumerable<AppendResult> Criteria { get { return Columns; } }
		public SortContext Context { get { return SortContext; } set { SortContext = value; } }

		public virtual void __1968430632<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.__1968430632<T>(ref p0, out p1); }
		public virtual void ApplyAppendChain<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplyAppendChain<T>(ref p0, out p1); }
		public virtual void ApplyOrder<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplyOrder<T>(ref p0, out p1); }
		public virtual void Advance<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.Advance<T>(ref p0, out p1); }
		public virtual void ApplyAll<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplyAll<T>(ref p0, out p1); }
		public virtual void SortInPlace<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.SortInPlace<T>(ref p0, out p1); }
		public virtual void ExpressionFilter<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ExpressionFilter<T>(ref p0, out p1); }
		public virtual void DoAppendOrder<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.DoAppendOrder<T>(ref p0, out p1); }
		public virtual void AppenDynamicLINQkWhereClause<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.AppenDynamicLINQkWhereClause<T>(ref p0, out p1); }
		public virtual void AppendWithRecursive<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.AppendWithRecursive<T>(ref p0, out p1); }
		public virtual void ApplyByRollback<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplyByRollback<T>(ref p0, out p1); }
		public virtual void FilterDataSource<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.FilterDataSource<T>(ref p0, out p1); }
		public virtual void ApplyNestedSort<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ApplyNestedSort<T>(ref p0, out p1); }
		public virtual void Execute<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.Execute<T>(ref p0, out p1); }
		public virtual void Resolve<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.Resolve<T>(ref p0, out p1); }
		public virtual void AppendRecursive<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.AppendRecursive<T>(ref p0, out p1); }
		public virtual void AppendRemaining<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.AppendRemaining<T>(ref p0, out p1); }
		public virtual void ContinueOrdering<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.ContinueOrdering<T>(ref p0, out p1); }
		public virtual void FindNext<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.FindNext<T>(ref p0, out p1); }
		public virtual void SearchNext<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next.SearchNext<T>(ref p0, out p1); }
		public virtual void _ApplyFTPSkipTake<T>(ref IEnumerable<T> p0, out bool p1) { AppendResult last; Append<T>(ref p0, out last, out p1); if (p1 && last != null && last.Next != null) last.Next._ApplyFTPSkipTake<T>(ref p0, out p1); }
		public virtual AppendResult CloneWithSet() { return (AppendResult)MemberwiseClone(); }
		public AppendResult Index { get { return Next; } set { Next = value; } }
		public bool IsComposite { get { return IsGroupOnly; } set { IsGroupOnly = value; } }
		public bool IsAggregated { get { return IsGroupOnly; } set { IsGroupOnly = value; } }
	}

	/// <summary>
	/// A chain link that marks a group boundary; the column builders look for it with "is GroupMarker".
	/// A marker has a fixed key (none in the base), which each family gives under its own name; the
	/// other names read Key unless the family's marker gives its own.
	/// </summary>
	public abstract partial class GroupMarker : AppendResult
	{
		public virtual string Key { get { return null; } }
		public virtual string TableKey { get { return Key; } }
		public virtual string Identifier { get { return Key; } }
		public virtual string TypeKey { get { return Key; } }
		public virtual string Kind { get { return Key; } }
		public virtual string NodeKey { get { return Key; } }
		public virtual string Tag { get { return Key; } }
		public virtual string RuleKey { get { return Key; } }
		public virtual string FilterKey { get { return Key; } }
		public virtual string SourceKey { get { return Key; } }
		public virtual string TableName { get { return Key; } }
		public virtual string KindCode { get { return Key; } }
		public virtual string FilterKind { get { return Key; } }
		public virtual string SourceName { get { return Key; } }
		public virtual string Label { get { return Key; } }
		public virtual string Category { get { return Key; } }
		public virtual string KeyName { get { return Key; } }
		public virtual string Caption { get { return Key; } }
		public virtual string ProviderName { get { return Key; } }
		public virtual string QueryKey { get { return Key; } }
		public virtual string TableTypeCode { get { return Key; } }
		public virtual string LookupKey { get { return Key; } }
		public virtual string DisplayKind { get { return Key; } }
		public virtual string ColumnKey { get { return Key; } }
		public virtual string TemplateKey { get { return Key; } }
		public virtual string KindName { get { return Key; } }
		public virtual string TypeName { get { return Key; } }
		public virtual string EntityName { get { return Key; } }
		public virtual string EntitySetName { get { return Key; } }
		public virtual string ColumnKind { get { return Key; } }
		public virtual string DisplayGroup { get { return Key; } }
		public virtual string Identity { get { return Key; } }
	}

	/// <summary>
	/// The group marker under the name the column sorting classes look for.
	/// </summary>
	public abstract class SortMarker : GroupMarker
	{
	}
}
