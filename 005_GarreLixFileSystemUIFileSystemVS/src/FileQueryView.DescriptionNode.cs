/*
 * Sorts a sequence of items by one string member per column node, and builds for each node the
 * list of other column nodes it offers as Items. Each node's ApplySort calls its own Append with
 * the default direction, then hands the same sequence to the node in NextInChain, so a chain gives
 * one primary OrderBy followed by ThenBy keys. Append chooses the Queryable or Enumerable ordering
 * from what the incoming sequence already is: expression trees go to queryables and compiled
 * delegates to in-memory sequences. SortContext carries a lambda parameter and a member source
 * between calls; the overload that takes an explicit parameter stores it there, and the other
 * overload reuses it.
 */
#pragma warning disable 1591
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileQueryView : global::System.Windows.DependencyObject
	, GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
	{
		public partial class AppCopyrightColumn<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		{
		
			/// <summary>
			/// Builds Items from new sibling nodes: eight always, then fifteen more and one
			/// ExtraNode when FileSystemSyncView.IsInitialized is true, then at most one
			/// GroupMarker from ColumnSource. AppCopyrightColumn itself is not in the list, so the
			/// node never offers itself. Example: with IsInitialized true, DisableDefaultSort false
			/// and a GroupMarker among ColumnSource.Columns, Items ends with 8 + 15 + 1 + 1 = 25
			/// entries.
			/// </summary>
			protected override void BuildChildren()
			{
				global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> children;
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult child;
				// Flags are passed by position. For the nodes whose constructors appear in this
				// document the order is IsFileAttribute, IsSet, IsRequired, IsNegated, so
				// DescriptionNode(true, false, false, false) sets only IsFileAttribute. Entries
				// keep this array order in Items.
				children = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ColumnGroup<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppTitleColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppVersionColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DescriptionNode<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FavoriteShellEntry<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultRuleSet<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.InListRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.LikeRule<ItemType>(true, false, false, true)});
				// The extended set is added only when the sync view reports that it is
				// initialized; otherwise Items holds just the eight entries above, plus any
				// marker.
				if((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized))
				{children.AddRange(new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AssemblyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.CompanyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BetweenRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AndGroupRule<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BookmarkShellEntry<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FormNode<ItemType>(true, true, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveCatalogPage<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.MethodNode<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultLayout<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ButtonNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ListNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveEntryBuilder<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BooleanRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.IdentityRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FilterRuleSet<ItemType>(true, true, false, true)});}
				// The condition is read again here, and when it is true ExtraNode goes after the
				// fifteen nodes above, built with the three-flag constructor form.
				if((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized))
				{children.AddRange(new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ExtraNode<ItemType>(false, false, false)});}
				// Children are reset and a group marker is searched for only when this node keeps
				// default sorting. When DisableDefaultSort is true, the children keep whatever
				// their constructors left and no marker is added.
				if(!DisableDefaultSort)
				{
					foreach(var _ in children)
					{
						child=_;
						// Clearing the flag on each generated sibling makes all of them take part
						// in default sorting, matching this node's setting.
						child.DisableDefaultSort=false;
					}
				
					// A null ColumnSource skips the marker search, and the generated nodes are
					// then the whole list.
					if(ColumnSource!=null)
					foreach(global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult _ in ColumnSource.Columns)
					{
						child=_;
						// Only the first GroupMarker found is taken, and the break ends the scan,
						// so at most one marker is appended. It is the same object reference held
						// by ColumnSource, so both collections point at one instance.
						if(child is GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
						{
							children.Add(child);
							break;
						}
					}
				}
				// Items receives an array built from the list, and each call replaces it with a
				// newly built set of nodes.
				Items=children.ToArray();
			}
		}
		
		/// <summary>
		/// Sorts by the one string member named in Property, and builds a sibling list that leaves
		/// this node out.
		/// </summary>
		public class DescriptionNode<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		{
			/// <summary>
			/// Leaves every flag at its base-class default. Clone uses this constructor.
			/// </summary>
			public DescriptionNode():base(){}
			/// <summary>
			/// Sets three flags and does not touch IsRequired, which keeps its base default.
			/// </summary>
			public DescriptionNode(bool isFileAttribute,bool isSet,bool isNegated):base() {IsFileAttribute=isFileAttribute;IsSet=isSet;IsNegated=isNegated;}
			public DescriptionNode(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated):base() {IsFileAttribute=isFileAttribute;IsSet=isSet;IsRequired=isRequired;IsNegated=isNegated;}
			/// <summary>
			/// Clone builds a new node through the parameterless constructor, so the flags set on
			/// this instance are not passed to the clone.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone() {return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DescriptionNode<ItemType>();}
			/// <summary>
			/// Name and Property are separate fixed strings: Name is the readable identifier, and
			/// Property is the member that the key selectors read.
			/// </summary>
			public override string Name {get {return "AppDescription";}}
			/// <summary>
			/// Property must stay equal to the literal passed to PropertyOrField in both Append
			/// overloads below. If they differ, code that reads Property and the sort itself
			/// address different members.
			/// </summary>
			public override string Property {get {return "_22386139";}}
			/// <summary>
			/// Next is pinned: reads return null and assignments are discarded, so chaining goes
			/// through NextInChain instead.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {get{return null;} set{}}
			/// <summary>
			/// Applies this node's key in the default direction, then passes the reordered sequence
			/// to the ApplySort of the node in NextInChain, which continues the walk. Append always
			/// returns this node with proceed true, so the walk ends where NextInChain is null.
			/// Example: a chain of three nodes over a List gives OrderBy, ThenBy, ThenBy.
			/// </summary>
			public override void ApplySort<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out System.Boolean proceed)
			{
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended;
				Append<TElement>(ref Enum,out appended,out proceed);
				// appended is this node, so this test reads this node's own NextInChain.
				if(!(appended.NextInChain==null) && proceed) appended.NextInChain.ApplySort<TElement>(ref Enum, out proceed);
			}
			/// <summary>
			/// Forwards a null direction, which the next overload turns into DefaultAscending.
			/// </summary>
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out System.Boolean proceed)
			{
				Append<TElement>(ref Enum,(bool?)null,out result,out proceed);
			}

			/// <summary>
			/// Adds one ordering step keyed by the member named in Property, and uses the parameter
			/// and member source cached in SortContext when they are set. The ordered sequence
			/// replaces Enum through the ref parameter, and sorting stays deferred until Enum is
			/// enumerated.
			/// </summary>
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out System.Boolean proceed)
			{
				System.Linq.Expressions.ParameterExpression parameter;
				// proceed and result are fixed before any work, so whichever branch sorts, callers
				// always get this node and permission to continue.
				proceed=(true);
				result=(this);
				// A null direction falls back to DefaultAscending; an explicit true or false
				// overrides it for this call only.
				global::System.Boolean sortAscending=ascending.HasValue?ascending.Value:DefaultAscending;
				System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector;
				// A new parameter is typed ItemType, so the lambda built below is a Func<ItemType,
				// string>. The cast to Func<TElement, string> gives a lambda only when TElement is
				// ItemType and the member is a string.
				if(SortContext.CachedParameter == null){parameter=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");}
				else parameter=SortContext.CachedParameter;
				// With a cached member source, the member is read through that expression instead
				// of directly from the parameter. The parameter must then be the one that
				// expression was built on, which is why the cached parameter is reused above.
				if(SortContext.CachedMemberSource == null)keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "_22386139"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				else keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_22386139"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				// The compiled delegate is used only by the in-memory branches. The queryable
				// branches pass the expression tree so the query provider can translate it.
				System.Func<TElement, string> keyFunction = keySelector.Compile();
				// The ordered-queryable test checks the expression's static type, not just the
				// interface. list.AsQueryable() already implements IOrderedQueryable, yet its
				// expression is a constant of type EnumerableQuery; only output of OrderBy or
				// ThenBy has an expression typed IOrderedQueryable, and only that takes ThenBy.
				// Example: list.AsQueryable() gets OrderBy, and that result, passed in again, gets
				// ThenBy. In-memory sequences follow the same pattern through IOrderedEnumerable.
				if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{if(sortAscending)Enum=System.Linq.Queryable.ThenBy<TElement, System.String>(Enum as System.Linq.IOrderedQueryable<TElement>
				,keySelector);
				else Enum=System.Linq.Queryable.ThenByDescending<TElement, System.String>(Enum as System.Linq.IOrderedQueryable<TElement>
				,keySelector);}
				else if(Enum is System.Linq.IQueryable<TElement>)
				{if(sortAscending)Enum=System.Linq.Queryable.OrderBy<TElement, System.String>(Enum as System.Linq.IQueryable<TElement>
				,keySelector);
				else Enum=System.Linq.Queryable.OrderByDescending<TElement, System.String>(Enum as System.Linq.IQueryable<TElement>
				,keySelector);}
				else if(Enum is System.Linq.IOrderedEnumerable<TElement>)
				{if(sortAscending)Enum=System.Linq.Enumerable.ThenBy<TElement, System.String>(Enum as System.Linq.IOrderedEnumerable<TElement>
				,keyFunction);
				else Enum=System.Linq.Enumerable.ThenByDescending<TElement, System.String>(Enum as System.Linq.IOrderedEnumerable<TElement>
				,keyFunction);}
				else
				{if(sortAscending)Enum=System.Linq.Enumerable.OrderBy<TElement, System.String>(Enum
				, keyFunction);
				else Enum=System.Linq.Enumerable.OrderByDescending<TElement, System.String>(Enum
				, keyFunction);}
				}

			/// <summary>
			/// Overload for callers that supply their own lambda parameter and the expression the
			/// member is read from. It also stores the parameter in SortContext.CachedParameter, so
			/// later calls to the other overload reuse it instead of creating a new one.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter,System.Linq.Expressions.Expression source,ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out System.Boolean proceed)
			{
				proceed=(true);
				result=(this);
				global::System.Boolean sortAscending=ascending.HasValue?ascending.Value:DefaultAscending;
				// Only the parameter is cached. CachedMemberSource is left as it was, so the other
				// overload keeps reading members from its earlier source or from the parameter.
				SortContext.CachedParameter
				= parameter;
				// source must be built on parameter; otherwise Compile fails, because the lambda
				// would refer to a parameter it does not declare.
				System.Linq.Expressions.Expression<System.Func<TElement, string>>keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "_22386139"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				System.Func<TElement, string> keyFunction = keySelector.Compile();
				// Same branch choice as the other overload: ThenBy only for a queryable that is
				// already ordered, OrderBy for other queryables, and the Enumerable forms for
				// in-memory sequences.
				if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{if(sortAscending)Enum=System.Linq.Queryable.ThenBy<TElement, System.String>(Enum as System.Linq.IOrderedQueryable<TElement>
				,keySelector);
				else Enum=System.Linq.Queryable.ThenByDescending<TElement, System.String>(Enum as System.Linq.IOrderedQueryable<TElement>
				,keySelector);}
				else if(Enum is System.Linq.IQueryable<TElement>)
				{if(sortAscending)Enum=System.Linq.Queryable.OrderBy<TElement, System.String>(Enum as System.Linq.IQueryable<TElement>
				,keySelector);
				else Enum=System.Linq.Queryable.OrderByDescending<TElement, System.String>(Enum as System.Linq.IQueryable<TElement>
				,keySelector);}
				else if(Enum is System.Linq.IOrderedEnumerable<TElement>)
				{if(sortAscending)Enum=System.Linq.Enumerable.ThenBy<TElement, System.String>(Enum as System.Linq.IOrderedEnumerable<TElement>
				,keyFunction);
				else Enum=System.Linq.Enumerable.ThenByDescending<TElement, System.String>(Enum as System.Linq.IOrderedEnumerable<TElement>
				,keyFunction);}
				else
				{if(sortAscending)Enum=System.Linq.Enumerable.OrderBy<TElement, System.String>(Enum
				, keyFunction);
				else Enum=System.Linq.Enumerable.OrderByDescending<TElement, System.String>(Enum
				, keyFunction);}
				}
			/// <summary>
			/// Same construction as AppCopyrightColumn.BuildChildren, except that the fourth entry
			/// is AppCopyrightColumn and DescriptionNode itself is left out. The counts, the
			/// conditions and the marker rule are unchanged.
			/// </summary>
			protected override void BuildChildren()
			{
				global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> children;
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult child;
				children = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ColumnGroup<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppTitleColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppVersionColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppCopyrightColumn<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FavoriteShellEntry<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultRuleSet<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.InListRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.LikeRule<ItemType>(true, false, false, true)});
				if((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized))
				{children.AddRange(new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AssemblyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.CompanyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BetweenRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AndGroupRule<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BookmarkShellEntry<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FormNode<ItemType>(true, true, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveCatalogPage<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.MethodNode<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultLayout<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ButtonNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ListNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveEntryBuilder<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BooleanRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.IdentityRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FilterRuleSet<ItemType>(true, true, false, true)});}
				if((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized))
				{children.AddRange(new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ExtraNode<ItemType>(false, false, false)});}
				// When default sort is disabled on this node, the children stay as constructed and
				// no GroupMarker is appended.
				if(!DisableDefaultSort)
				{
					foreach(var _ in children)
					{
						child=_;
						child.DisableDefaultSort=false;
					}
				
					// The marker scan stops at the first GroupMarker, so any further markers in
					// ColumnSource.Columns are never copied.
					if(ColumnSource!=null)
					foreach(global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult _ in ColumnSource.Columns)
					{
						child=_;
						if(child is GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
						{
							children.Add(child);
							break;
						}
					}
				}
				// Items is replaced as a whole; nodes created by an earlier call are not reused.
				Items=children.ToArray();
			}
		}
		
		/// <summary>
		/// Same behavior as DescriptionNode, except for Name, the member the keys read, and which
		/// node is left out of the sibling list.
		/// </summary>
		public class FavoriteShellEntry<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		{
			public FavoriteShellEntry():base(){}
			public FavoriteShellEntry(bool isFileAttribute,bool isSet,bool isNegated):base() {IsFileAttribute=isFileAttribute;IsSet=isSet;IsNegated=isNegated;}
			public FavoriteShellEntry(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated):base() {IsFileAttribute=isFileAttribute;IsSet=isSet;IsRequired=isRequired;IsNegated=isNegated;}
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone() {return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FavoriteShellEntry<ItemType>();}
			public override string Name {get {return "AppProducer";}}
			/// <summary>
			/// The same literal appears in both key selectors below, and all three must change
			/// together.
			/// </summary>
			public override string Property {get {return "__1995697734";}}
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {get{return null;} set{}}
			public override void ApplySort<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out System.Boolean proceed)
			{
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended;
				Append<TElement>(ref Enum,out appended,out proceed);
				// Each node in the chain is called in turn, so the first node sets the primary
				// order and each later one adds a tiebreaker.
				if(!(appended.NextInChain==null) && proceed) appended.NextInChain.ApplySort<TElement>(ref Enum, out proceed);
			}
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out System.Boolean proceed)
			{
				Append<TElement>(ref Enum,(bool?)null,out result,out proceed);
			}

			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out System.Boolean proceed)
			{
				System.Linq.Expressions.ParameterExpression parameter;
				proceed=(true);
				result=(this);
				global::System.Boolean sortAscending=ascending.HasValue?ascending.Value:DefaultAscending;
				System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector;
				// When no parameter is cached, each call makes a fresh one. Each lambda declares
				// the parameter it uses, so separate calls still compile independently.
				if(SortContext.CachedParameter == null){parameter=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");}
				else parameter=SortContext.CachedParameter;
				// The member is looked up by name at run time. If ItemType has no property or
				// field with this name, PropertyOrField throws ArgumentException while the key is
				// built, before any sorting.
				if(SortContext.CachedMemberSource == null)keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1995697734"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				else keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1995697734"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				System.Func<TElement, string> keyFunction = keySelector.Compile();
				// A descending request on an already ordered sequence adds a descending
				// tiebreaker; it does not reverse the earlier keys.
				if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{if(sortAscending)Enum=System.Linq.Queryable.ThenBy<TElement, System.String>(Enum as System.Linq.IOrderedQueryable<TElement>
				,keySelector);
				else Enum=System.Linq.Queryable.ThenByDescending<TElement, System.String>(Enum as System.Linq.IOrderedQueryable<TElement>
				,keySelector);}
				else if(Enum is System.Linq.IQueryable<TElement>)
				{if(sortAscending)Enum=System.Linq.Queryable.OrderBy<TElement, System.String>(Enum as System.Linq.IQueryable<TElement>
				,keySelector);
				else Enum=System.Linq.Queryable.OrderByDescending<TElement, System.String>(Enum as System.Linq.IQueryable<TElement>
				,keySelector);}
				else if(Enum is System.Linq.IOrderedEnumerable<TElement>)
				{if(sortAscending)Enum=System.Linq.Enumerable.ThenBy<TElement, System.String>(Enum as System.Linq.IOrderedEnumerable<TElement>
				,keyFunction);
				else Enum=System.Linq.Enumerable.ThenByDescending<TElement, System.String>(Enum as System.Linq.IOrderedEnumerable<TElement>
				,keyFunction);}
				else
				{if(sortAscending)Enum=System.Linq.Enumerable.OrderBy<TElement, System.String>(Enum
				, keyFunction);
				else Enum=System.Linq.Enumerable.OrderByDescending<TElement, System.String>(Enum
				, keyFunction);}
				}

			/// <summary>
			/// Overload with a caller-supplied parameter. After it runs, the parameter stays in
			/// SortContext and is picked up by later calls to the other Append on any node that
			/// shares that context.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter,System.Linq.Expressions.Expression source,ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out System.Boolean proceed)
			{
				proceed=(true);
				result=(this);
				global::System.Boolean sortAscending=ascending.HasValue?ascending.Value:DefaultAscending;
				SortContext.CachedParameter
				= parameter;
				// TElement must match the parameter's type and the member must be a string;
				// otherwise the as cast gives null and the next line throws
				// NullReferenceException.
				System.Linq.Expressions.Expression<System.Func<TElement, string>>keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "__1995697734"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				System.Func<TElement, string> keyFunction = keySelector.Compile();
				// The queryable branches keep the query deferred and translatable. Only the
				// Enumerable branches call keyFunction, which LINQ to Objects evaluates once per
				// element when the sort runs.
				if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{if(sortAscending)Enum=System.Linq.Queryable.ThenBy<TElement, System.String>(Enum as System.Linq.IOrderedQueryable<TElement>
				,keySelector);
				else Enum=System.Linq.Queryable.ThenByDescending<TElement, System.String>(Enum as System.Linq.IOrderedQueryable<TElement>
				,keySelector);}
				else if(Enum is System.Linq.IQueryable<TElement>)
				{if(sortAscending)Enum=System.Linq.Queryable.OrderBy<TElement, System.String>(Enum as System.Linq.IQueryable<TElement>
				,keySelector);
				else Enum=System.Linq.Queryable.OrderByDescending<TElement, System.String>(Enum as System.Linq.IQueryable<TElement>
				,keySelector);}
				else if(Enum is System.Linq.IOrderedEnumerable<TElement>)
				{if(sortAscending)Enum=System.Linq.Enumerable.ThenBy<TElement, System.String>(Enum as System.Linq.IOrderedEnumerable<TElement>
				,keyFunction);
				else Enum=System.Linq.Enumerable.ThenByDescending<TElement, System.String>(Enum as System.Linq.IOrderedEnumerable<TElement>
				,keyFunction);}
				else
				{if(sortAscending)Enum=System.Linq.Enumerable.OrderBy<TElement, System.String>(Enum
				, keyFunction);
				else Enum=System.Linq.Enumerable.OrderByDescending<TElement, System.String>(Enum
				, keyFunction);}
				}
			/// <summary>
			/// Builds the same kind of sibling set as the other nodes, leaving FavoriteShellEntry
			/// out and including both AppCopyrightColumn and DescriptionNode. With IsInitialized
			/// false and no marker, Items holds eight nodes.
			/// </summary>
			protected override void BuildChildren()
			{
				global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult> children;
				global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult child;
				children = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ColumnGroup<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppTitleColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppVersionColumn<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AppCopyrightColumn<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DescriptionNode<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultRuleSet<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.InListRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.LikeRule<ItemType>(true, false, false, true)});
				if((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized))
				{children.AddRange(new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AssemblyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.CompanyNameRule<ItemType>(false, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BetweenRule<ItemType>(true, false, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.AndGroupRule<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BookmarkShellEntry<ItemType>(true, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FormNode<ItemType>(true, true, false, true), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveCatalogPage<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.MethodNode<ItemType>(false, false, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultLayout<ItemType>(false, false, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ButtonNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ListNode<ItemType>(true, true, true, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ArchiveEntryBuilder<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.BooleanRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.IdentityRule<ItemType>(true, true, false, false), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.FilterRuleSet<ItemType>(true, true, false, true)});}
				if((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized))
				{children.AddRange(new GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.ExtraNode<ItemType>(false, false, false)});}
				// Children are reset to default sorting only when this node itself has it enabled.
				if(!DisableDefaultSort)
				{
					foreach(var _ in children)
					{
						child=_;
						child.DisableDefaultSort=false;
					}
				
					// ColumnSource.Columns is read from the start on each call, so the appended
					// marker is always the first one in that collection.
					if(ColumnSource!=null)
					foreach(global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult _ in ColumnSource.Columns)
					{
						child=_;
						if(child is GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
						{
							children.Add(child);
							break;
						}
					}
				}
				// The new array replaces any Items set by an earlier call.
				Items=children.ToArray();
			}
		}
		
		public partial class DefaultRuleSet<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		{
			/// <summary>
			/// Leaves all flags at their base defaults; Clone uses this constructor.
			/// </summary>
			public DefaultRuleSet():base(){}
			public DefaultRuleSet(bool isFileAttribute,bool isSet,bool isNegated):base() {IsFileAttribute=isFileAttribute;IsSet=isSet;IsNegated=isNegated;}
			public DefaultRuleSet(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated):base() {IsFileAttribute=isFileAttribute;IsSet=isSet;IsRequired=isRequired;IsNegated=isNegated;}
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone() {return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView.DefaultRuleSet<ItemType>();}
			/// <summary>
			/// Name and Property both differ from the class name, so code that looks this node up
			/// by Name must use this exact string.
			/// </summary>
			public override string Name {get {return "AppRuntimeType";}}
			public override string Property {get {return "_709795905";}}
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Next {get{return null;} set{}}
			/// <summary>
			/// Same chain walk as the other nodes: this node sorts in the default direction, then
			/// NextInChain sorts the returned sequence.
			/// </summary>
			public override void ApplySort<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out System.Boolean proceed)
			{
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appended;
				Append<TElement>(ref Enum,out appended,out proceed);
				if(!(appended.NextInChain==null) && proceed) appended.NextInChain.ApplySort<TElement>(ref Enum, out proceed);
			}
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out System.Boolean proceed)
			{
				Append<TElement>(ref Enum,(bool?)null,out result,out proceed);
			}

			/// <summary>
			/// The member must be a string, because Expression.Lambda takes its return type from
			/// the member. Example: an int member gives a Func&lt;ItemType, int&gt; lambda, and
			/// keySelector becomes null.
			/// </summary>
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out System.Boolean proceed)
			{
				System.Linq.Expressions.ParameterExpression parameter;
				proceed=(true);
				result=(this);
				global::System.Boolean sortAscending=ascending.HasValue?ascending.Value:DefaultAscending;
				System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector;
				// When CachedMemberSource is set, the cached parameter has to be reused, because
				// that source expression is built over it.
				if(SortContext.CachedParameter == null){parameter=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");}
				else parameter=SortContext.CachedParameter;
				if(SortContext.CachedMemberSource == null)keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "_709795905"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				else keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_709795905"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				System.Func<TElement, string> keyFunction = keySelector.Compile();
				// Example: with sortAscending false and a List as input, the last branch calls
				// OrderByDescending. If that result is passed to another node's Append, the
				// IOrderedEnumerable branch adds ThenBy or ThenByDescending.
				if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{if(sortAscending)Enum=System.Linq.Queryable.ThenBy<TElement, System.String>(Enum as System.Linq.IOrderedQueryable<TElement>
				,keySelector);
				else Enum=System.Linq.Queryable.ThenByDescending<TElement, System.String>(Enum as System.Linq.IOrderedQueryable<TElement>
				,keySelector);}
				else if(Enum is System.Linq.IQueryable<TElement>)
				{if(sortAscending)Enum=System.Linq.Queryable.OrderBy<TElement, System.String>(Enum as System.Linq.IQueryable<TElement>
				,keySelector);
				else Enum=System.Linq.Queryable.OrderByDescending<TElement, System.String>(Enum as System.Linq.IQueryable<TElement>
				,keySelector);}
				else if(Enum is System.Linq.IOrderedEnumerable<TElement>)
				{if(sortAscending)Enum=System.Linq.Enumerable.ThenBy<TElement, System.String>(Enum as System.Linq.IOrderedEnumerable<TElement>
				,keyFunction);
				else Enum=System.Linq.Enumerable.ThenByDescending<TElement, System.String>(Enum as System.Linq.IOrderedEnumerable<TElement>
				,keyFunction);}
				else
				{if(sortAscending)Enum=System.Linq.Enumerable.OrderBy<TElement, System.String>(Enum
				, keyFunction);
				else Enum=System.Linq.Enumerable.OrderByDescending<TElement, System.String>(Enum
				, keyFunction);}
				}

			/// <summary>
			/// Unlike the other overload, this one never reads CachedMemberSource; the member
			/// always comes from source.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter,System.Linq.Expressions.Expression source,ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult result, out System.Boolean proceed)
			{
				proceed=(true);
				result=(this);
				global::System.Boolean sortAscending=ascending.HasValue?ascending.Value:DefaultAscending;
				// Overwrites any earlier cached parameter, so the most recent caller-supplied
				// parameter is the one reused.
				SortContext.CachedParameter
				= parameter;
				System.Linq.Expressions.Expression<System.Func<TElement, string>>keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "_709795905"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				System.Func<TElement, string> keyFunction = keySelector.Compile();
				// Every branch reassigns Enum, and because it is passed by ref, the caller's
				// variable receives the newly ordered sequence.
				if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
				{if(sortAscending)Enum=System.Linq.Queryable.ThenBy<TElement, System.String>(Enum as System.Linq.IOrderedQueryable<TElement>
				,keySelector);
				else Enum=System.Linq.Queryable.ThenByDescending<TElement, System.String>(Enum as System.Linq.IOrderedQueryable<TElement>
				,keySelector);}
				else if(Enum is System.Linq.IQueryable<TElement>)
				{if(sortAscending)Enum=System.Linq.Queryable.OrderBy<TElement, System.String>(Enum as System.Linq.IQueryable<TElement>
				,keySelector);
				else Enum=System.Linq.Queryable.OrderByDescending<TElement, System.String>(Enum as System.Linq.IQueryable<TElement>
				,keySelector);}
				else if(Enum is System.Linq.IOrderedEnumerable<TElement>)
				{if(sortAscending)Enum=System.Linq.Enumerable.ThenBy<TElement, System.String>(Enum as System.Linq.IOrderedEnumerable<TElement>
				,keyFunction);
				else Enum=System.Linq.Enumerable.ThenByDescending<TElement, System.String>(Enum as System.Linq.IOrderedEnumerable<TElement>
				,keyFunction);}
				else
				{if(sortAscending)Enum=System.Linq.Enumerable.OrderBy<TElement, System.String>(Enum
				, keyFunction);
				else Enum=System.Linq.Enumerable.OrderByDescending<TElement, System.String>(Enum
				, keyFunction);}
				}
		}
	}
}
#pragma warning restore 1591
