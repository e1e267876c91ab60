/*
 * Builds ordering steps over a sequence of items, one node class per string member, and fills each
 * node's list of sibling sort nodes. ApplySort runs a node's Append, then hands the result to the
 * node's Successor when one is set. Append picks OrderBy or ThenBy, and an expression tree or a
 * compiled delegate, depending on whether the input is a query or an in-memory sequence and
 * whether it is already ordered. The expression parameter is shared through
 * SortContext.CachedParameter: the Append overload that takes an explicit parameter stores it
 * there, and the other overload reuses it when present. LoadChildren builds the Items array of
 * sibling nodes, adding most of them only when FileSystemSyncView.IsInitialized is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListFilter : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class BaseRule<ItemType> : AppendResult
		{
			/// <summary>
			/// Fills Items with the sort nodes offered beside this one. The first four are always
			/// added, then blocks of 8, 15 and 1 more when FileSystemSyncView.IsInitialized is
			/// true, so Items holds 4 or 28 nodes before any group marker is added. Each call
			/// creates new node instances, so Items keeps no references from an earlier call.
			/// </summary>
			protected override void LoadChildren()
			{
				AppendResult[] batch;
				List<AppendResult> nodes;
				AppendResult node;

				// The four entries passed to the List constructor come first in Items, in this
				// order. For the node classes whose constructors are shown, the four booleans map
				// in order to IsFileAttribute, IsSet, IsRequired and IsNegated.
				nodes = new List<AppendResult>(
					batch = new AppendResult[] {
						new FileListFilter.ToSortNode<ItemType>(true, false, false, true),
						new FileListFilter.CcSortNode<ItemType>(true, false, false, false),
						new FileListFilter.BccSortNode<ItemType>(true, false, false, false),
						new FileListFilter.PrioritySortCriterion<ItemType>(true, true, false, false)
					});

				// Each guarded block reads FileSystemSyncView.IsInitialized on its own. AddRange
				// keeps array order, so appended nodes follow the first four in the order they are
				// listed.
				if (FileSystemSyncView.IsInitialized)
				{
					nodes.AddRange(
						batch = new AppendResult[] {
							new FileListFilter.ArchiveSortOrder<ItemType>(true, false, false, true),
							new FileListFilter.DateColumn<ItemType>(true, false, false, true),
							new FileListFilter.RangeRule<ItemType>(true, false, false, true),
							new FileListFilter.ActionColumn<ItemType>(true, true, false, true),
							new FileListFilter.FolderShellMenu<ItemType>(true, false, false, false),
							new FileListFilter.DriveShellMenu<ItemType>(true, false, false, false),
							new FileListFilter.CutCommand<ItemType>(true, false, false, false),
							new FileListFilter.CopyCommand<ItemType>(true, false, false, false)
						}
					);
				}
				if (FileSystemSyncView.IsInitialized)
				{
					nodes.AddRange(
						batch = new AppendResult[] {
							new FileListFilter.ArchiveShellMenu<ItemType>(false, false, false, true),
							new FileListFilter.ClipboardShellMenu<ItemType>(false, false, false, true),
							new FileListFilter.ExtendedRuleSet<ItemType>(true, false, false, true),
							new FileListFilter.LinkColumn<ItemType>(true, true, true, false),
							new FileListFilter.LegacyRuleSet<ItemType>(true, false, false, false),
							new FileListFilter.BasicRuleSet<ItemType>(true, true, false, true),
							new FileListFilter.CompactRuleSet<ItemType>(false, false, true, false),
							new FileListFilter.ChecksumColumn<ItemType>(false, false, true, false),
							new FileListFilter.HelpCommand<ItemType>(false, false, false, false),
							new FileListFilter.NotEmptyRule<ItemType>(true, true, true, false),
							new FileListFilter.ReferenceColumn<ItemType>(true, true, true, false),
							new FileListFilter.CompactColumnSet<ItemType>(true, true, false, false),
							new FileListFilter.DetailColumnSet<ItemType>(true, true, false, false),
							new FileListFilter.EmailRule<ItemType>(true, true, false, false),
							new FileListFilter.CloseViewCommand<ItemType>(true, true, false, true)
						});

				}
				if (FileSystemSyncView.IsInitialized)
				{
					nodes.AddRange(

						batch = new AppendResult[] {
							new FileListFilter.AuditRule<ItemType>(false, false, false)
						});
				}

				// Whether the children are touched and a group marker is appended depends on this
				// node's own DisableDefaultSort, not on any child's. When it is true, Items is
				// just the listed nodes and each child keeps whatever DisableDefaultSort its
				// constructor left.
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in nodes)
					{
						node = item;
						node.DisableDefaultSort = false;
					}
					// At most one column is appended, because the scan stops at the first
					// GroupMarker. With columns [A, Marker1, B, Marker2], only Marker1 is added,
					// at the end after all sort nodes. It is added after the flag loop has run, so
					// the marker's own DisableDefaultSort is left as it was.
					if (this.ColumnSource != null)
					{
						foreach (AppendResult column in this.ColumnSource.Columns)
						{
							node = column;
							if (node is GroupMarker)
							{
								nodes.Add(node);
								break;
							}
						}
					}
				}
				// ToArray takes a snapshot, so changes to nodes after this line would not reach
				// Items.
				this.Items = nodes.ToArray();
			}
		}
		/// <summary>
		/// A sort node whose key is one string member of the item. The member name literal appears
		/// in Property and in both key-building Append overloads, and all three must name the same
		/// member for Property to describe what the node actually sorts by.
		/// </summary>
		public class ToSortNode<ItemType> : AppendResult
		{
			public ToSortNode()
			{
			}

			/// <summary>
			/// Sets three of the four flags; IsRequired keeps its default value.
			/// </summary>
			public ToSortNode(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			/// <summary>
			/// Arguments map in order to IsFileAttribute, IsSet, IsRequired and IsNegated, which is
			/// the order the LoadChildren lists rely on.
			/// </summary>
			public ToSortNode(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}

			/// <summary>
			/// Returns a fresh node from the parameterless constructor, so the copy does not carry
			/// this instance's four flag values.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListFilter.ToSortNode<ItemType>();
			}

			/// <summary>
			/// Name is a fixed label kept apart from Property, which holds the member the sort key
			/// is read from.
			/// </summary>
			public override string Name
			{
				get { return "MsgTo"; }
			}
			public override string Property
			{
				get { return "_1894252926"; }
			}
			/// <summary>
			/// Next always reads null and discards any value written to it. The chain that
			/// ApplySort follows goes through Successor instead.
			/// </summary>
			public override AppendResult Next
			{
				get { return null; }
				set { }
			}
			/// <summary>
			/// Applies this node's ordering first. Then, if the node returned as last has a
			/// Successor and this step succeeded, it recurses into that successor. Because Append
			/// sets last to this node, the walk follows this node's own Successor. If successors
			/// behave like this node, a chain A, B, C over a plain list gives
			/// OrderBy(A).ThenBy(B).ThenBy(C).
			/// </summary>
			public override void ApplySort<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
				out bool succeeded)
			{
				AppendResult last;
				this.Append<TItem>(ref Enum, out last, out succeeded);
				if ((last.Successor != null) && succeeded)
					last.Successor.ApplySort<TItem>(ref Enum, out succeeded);
			}

			/// <summary>
			/// Passes a null override so the node's DefaultAscending decides the direction.
			/// </summary>
			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
				out AppendResult last,
				out bool succeeded)
			{
				this.Append<TItem>(ref Enum, null, out last, out succeeded);
			}

			/// <summary>
			/// Adds one ordering step keyed on the node's string member. Enum is replaced with the
			/// new ordered sequence, succeeded always comes back true, and last always comes back
			/// as this node.
			/// </summary>
			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
				bool? ascendingOverride,
				out AppendResult last,
				out bool succeeded)
			{
				succeeded = true;
				last = this;
				// A non-null override wins: passing false sorts descending even when
				// DefaultAscending is true.
				bool ascending =
					ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
				// If the explicit-parameter overload has stored a parameter, it is reused here, so
				// keys built by several nodes share one parameter object. Otherwise a new
				// parameter of type ItemType named d is made for this call only and is not stored.
				System.Linq.Expressions.ParameterExpression parameter =
					(SortContext.CachedParameter == null) ?
					System.Linq.Expressions.Expression.Parameter(
						type: typeof(ItemType),
						name: "d") :
					SortContext.CachedParameter;
				// The key reads the member from CachedMemberSource when that is set, otherwise
				// straight from the parameter, giving d => d.member in the plain case. The as-cast
				// yields a usable lambda only when the member is a string and the parameter type
				// equals TItem.
				System.Linq.Expressions.Expression<System.Func<
					TItem,
					System.String>> keyExpression =
					System.Linq.Expressions.Expression.Lambda(
						body: System.Linq.Expressions.Expression.PropertyOrField(
							expression: (
								(SortContext.CachedMemberSource == null) ?
								(System.Linq.Expressions.Expression)parameter :
								SortContext.CachedMemberSource),
							propertyOrFieldName: "_1894252926"),
						parameters: new System.Linq.Expressions.ParameterExpression[] {
						parameter})
					as System.Linq.Expressions.Expression<System.Func<
						TItem,
						System.String>>;
				// The compiled delegate is what the in-memory branches pass to Enumerable. The
				// query branches pass the expression tree instead, so a query provider can
				// translate the key.
				System.Func<
					TItem,
					System.String> keySelector =
					keyExpression.Compile();
				// A query counts as already ordered only if it implements IOrderedQueryable and
				// its expression's static type is IOrderedQueryable<TItem>. The second test
				// matters because a source from AsQueryable already implements IOrderedQueryable
				// before any OrderBy, while Queryable.OrderBy and ThenBy return expressions of
				// exactly that type. So list.AsQueryable() takes the OrderBy branch, and
				// list.AsQueryable().OrderBy(x => x.A) lands here and gets ThenBy, keeping A as
				// the primary key.
				if ((Enum as System.Linq.IOrderedQueryable<
						TItem>) != null && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
					if (ascending)
						Enum = ((Enum as System.Linq.IOrderedQueryable<
							TItem>).ThenBy<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
					else
						Enum = ((Enum as System.Linq.IOrderedQueryable<
							TItem>).ThenByDescending<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
				}
				else if ((Enum as System.Linq.IQueryable<
					TItem>) != null)
				{
					// An unordered query starts a new ordering, so this member becomes the primary
					// key and any earlier order is not kept.
					if (ascending)
						Enum = ((Enum as System.Linq.IQueryable<
							TItem>).OrderBy<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
					else
						Enum = ((Enum as System.Linq.IQueryable<
							TItem>).OrderByDescending<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
				}
				else if ((Enum as System.Linq.IOrderedEnumerable<
					TItem>) != null)
				{
					// An in-memory sequence that is already ordered keeps its earlier keys and
					// uses this member only to break ties. For example, items already ordered by
					// size are then ordered by this member within each size.
					if (ascending)
						Enum = (Enum as System.Linq.IOrderedEnumerable<
							TItem>).ThenBy<
							TItem,
							System.String>(
								keySelector: keySelector);
					else
						Enum = (Enum as System.Linq.IOrderedEnumerable<
							TItem>).ThenByDescending<
							TItem,
							System.String>(
								keySelector: keySelector);
				}
				else
				{
					// Any other sequence, such as a list or array, is sorted from scratch.
					// Enumerable.OrderBy is stable, so items with equal keys keep their input
					// order. Sorting is deferred until the result is enumerated.
					if (ascending)
						Enum = Enum.OrderBy<
							TItem,
							System.String>(
								keySelector: keySelector);
					else
						Enum = Enum.OrderByDescending<
							TItem,
							System.String>(
								keySelector: keySelector);
				}
			}

			/// <summary>
			/// For callers that supply their own parameter and member source. The parameter is
			/// stored in SortContext.CachedParameter before the key is built, so later calls to the
			/// other overload reuse it. CachedMemberSource is read by the other overload but is not
			/// set here.
			/// </summary>
			public override void Append<TItem>(
				System.Linq.Expressions.ParameterExpression parameter,
				System.Linq.Expressions.Expression memberSource,
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
				bool? ascendingOverride,
				out AppendResult last,
				out bool succeeded)
			{
				succeeded = true;
				last = this;
				bool ascending =
					ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
				SortContext.CachedParameter = parameter;
				// The key reads the member from memberSource, so memberSource must be built over
				// the same parameter for the compiled key to run. For example, parameter d with
				// memberSource d.Item gives d => d.Item.member.
				System.Linq.Expressions.Expression<System.Func<
					TItem,
					System.String>> keyExpression =
					System.Linq.Expressions.Expression.Lambda(
						body: System.Linq.Expressions.Expression.PropertyOrField(
							expression: memberSource,
							propertyOrFieldName: "_1894252926"),
						parameters: new System.Linq.Expressions.ParameterExpression[] {
						parameter})
					as System.Linq.Expressions.Expression<System.Func<
						TItem,
						System.String>>;
				System.Func<
					TItem,
					System.String> keySelector =
					keyExpression.Compile();
				// Branch choice matches the other overload: an ordered query gets ThenBy with the
				// tree, any other query gets OrderBy with the tree, an ordered sequence gets
				// ThenBy with the delegate, and anything else gets OrderBy with the delegate.
				if ((Enum as System.Linq.IOrderedQueryable<
						TItem>) != null && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
					if (ascending)
						Enum = ((Enum as System.Linq.IOrderedQueryable<
							TItem>).ThenBy<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
					else
						Enum = ((Enum as System.Linq.IOrderedQueryable<
							TItem>).ThenByDescending<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
				}
				else if ((Enum as System.Linq.IQueryable<
					TItem>) != null)
				{
					if (ascending)
						Enum = ((Enum as System.Linq.IQueryable<
							TItem>).OrderBy<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
					else
						Enum = ((Enum as System.Linq.IQueryable<
							TItem>).OrderByDescending<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
				}
				else if ((Enum as System.Linq.IOrderedEnumerable<
					TItem>) != null)
				{
					if (ascending)
						Enum = (Enum as System.Linq.IOrderedEnumerable<
							TItem>).ThenBy<
							TItem,
							System.String>(
								keySelector: keySelector);
					else
						Enum = (Enum as System.Linq.IOrderedEnumerable<
							TItem>).ThenByDescending<
							TItem,
							System.String>(
								keySelector: keySelector);
				}
				else
				{
					if (ascending)
						Enum = Enum.OrderBy<
							TItem,
							System.String>(
								keySelector: keySelector);
					else
						Enum = Enum.OrderByDescending<
							TItem,
							System.String>(
								keySelector: keySelector);
				}
			}

			/// <summary>
			/// Same layout and conditions as BaseRule.LoadChildren, except that BaseRule replaces
			/// this node's own type in the first four. This list therefore never offers a
			/// ToSortNode among its fixed entries.
			/// </summary>
			protected override void LoadChildren()
			{
				AppendResult[] batch;
				List<AppendResult> nodes;
				AppendResult node;

				// BaseRule is created here with all four flags false, unlike the flag values the
				// sort nodes receive.
				nodes = new List<AppendResult>(
					batch = new AppendResult[] {
						new FileListFilter.BaseRule<ItemType>(false, false, false, false),
						new FileListFilter.CcSortNode<ItemType>(true, false, false, false),
						new FileListFilter.BccSortNode<ItemType>(true, false, false, false),
						new FileListFilter.PrioritySortCriterion<ItemType>(true, true, false, false)
					});

				if (FileSystemSyncView.IsInitialized)
				{
					nodes.AddRange(
						batch = new AppendResult[] {
							new FileListFilter.ArchiveSortOrder<ItemType>(true, false, false, true),
							new FileListFilter.DateColumn<ItemType>(true, false, false, true),
							new FileListFilter.RangeRule<ItemType>(true, false, false, true),
							new FileListFilter.ActionColumn<ItemType>(true, true, false, true),
							new FileListFilter.FolderShellMenu<ItemType>(true, false, false, false),
							new FileListFilter.DriveShellMenu<ItemType>(true, false, false, false),
							new FileListFilter.CutCommand<ItemType>(true, false, false, false),
							new FileListFilter.CopyCommand<ItemType>(true, false, false, false)
						}
					);
				}
				if (FileSystemSyncView.IsInitialized)
				{
					nodes.AddRange(
						batch = new AppendResult[] {
							new FileListFilter.ArchiveShellMenu<ItemType>(false, false, false, true),
							new FileListFilter.ClipboardShellMenu<ItemType>(false, false, false, true),
							new FileListFilter.ExtendedRuleSet<ItemType>(true, false, false, true),
							new FileListFilter.LinkColumn<ItemType>(true, true, true, false),
							new FileListFilter.LegacyRuleSet<ItemType>(true, false, false, false),
							new FileListFilter.BasicRuleSet<ItemType>(true, true, false, true),
							new FileListFilter.CompactRuleSet<ItemType>(false, false, true, false),
							new FileListFilter.ChecksumColumn<ItemType>(false, false, true, false),
							new FileListFilter.HelpCommand<ItemType>(false, false, false, false),
							new FileListFilter.NotEmptyRule<ItemType>(true, true, true, false),
							new FileListFilter.ReferenceColumn<ItemType>(true, true, true, false),
							new FileListFilter.CompactColumnSet<ItemType>(true, true, false, false),
							new FileListFilter.DetailColumnSet<ItemType>(true, true, false, false),
							new FileListFilter.EmailRule<ItemType>(true, true, false, false),
							new FileListFilter.CloseViewCommand<ItemType>(true, true, false, true)
						});

				}
				if (FileSystemSyncView.IsInitialized)
				{
					nodes.AddRange(

						batch = new AppendResult[] {
							new FileListFilter.AuditRule<ItemType>(false, false, false)
						});
				}

				// Child flags are cleared and the first GroupMarker is appended only when this
				// node's own DisableDefaultSort is false.
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in nodes)
					{
						node = item;
						node.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					{
						foreach (AppendResult column in this.ColumnSource.Columns)
						{
							node = column;
							if (node is GroupMarker)
							{
								nodes.Add(node);
								break;
							}
						}
					}
				}
				// The array snapshot replaces any earlier Items, so repeated loads do not
				// accumulate entries.
				this.Items = nodes.ToArray();
			}
		}

		/// <summary>
		/// Same ordering logic as ToSortNode, but it reads a different string member. That member
		/// is named in Property and in both key-building Append overloads, which must stay in
		/// agreement.
		/// </summary>
		public class CcSortNode<ItemType> : AppendResult
		{
			public CcSortNode()
			{
			}

			/// <summary>
			/// Leaves IsRequired at its default; only three flags are assigned.
			/// </summary>
			public CcSortNode(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			/// <summary>
			/// The four flags are assigned in the same order as the other node classes, which the
			/// LoadChildren lists rely on.
			/// </summary>
			public CcSortNode(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}

			/// <summary>
			/// The clone is built through the parameterless constructor, so its flags come back at
			/// their defaults.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListFilter.CcSortNode<ItemType>();
			}

			public override string Name
			{
				get { return "MsgCc"; }
			}
			public override string Property
			{
				get { return "_1198777124"; }
			}
			/// <summary>
			/// Writes are ignored and reads give null; chaining uses Successor.
			/// </summary>
			public override AppendResult Next
			{
				get { return null; }
				set { }
			}
			/// <summary>
			/// Runs this node's step, then continues down Successor only while each step reports
			/// success. With successors of this kind, there is one nested call per node in the
			/// chain.
			/// </summary>
			public override void ApplySort<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
				out bool succeeded)
			{
				AppendResult last;
				this.Append<TItem>(ref Enum, out last, out succeeded);
				if ((last.Successor != null) && succeeded)
					last.Successor.ApplySort<TItem>(ref Enum, out succeeded);
			}

			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
				out AppendResult last,
				out bool succeeded)
			{
				// A null override makes DefaultAscending choose the direction.
				this.Append<TItem>(ref Enum, null, out last, out succeeded);
			}

			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
				bool? ascendingOverride,
				out AppendResult last,
				out bool succeeded)
			{
				succeeded = true;
				last = this;
				bool ascending =
					ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
				// The cached parameter from the explicit-parameter overload takes priority. A
				// freshly made parameter is local to this call.
				System.Linq.Expressions.ParameterExpression parameter =
					(SortContext.CachedParameter == null) ?
					System.Linq.Expressions.Expression.Parameter(
						type: typeof(ItemType),
						name: "d") :
					SortContext.CachedParameter;
				// With no cached member source, the lambda reads the member directly from the
				// item; otherwise it reads it from the cached source expression.
				System.Linq.Expressions.Expression<System.Func<
					TItem,
					System.String>> keyExpression =
					System.Linq.Expressions.Expression.Lambda(
						body: System.Linq.Expressions.Expression.PropertyOrField(
							expression: (
								(SortContext.CachedMemberSource == null) ?
								(System.Linq.Expressions.Expression)parameter :
								SortContext.CachedMemberSource),
							propertyOrFieldName: "_1198777124"),
						parameters: new System.Linq.Expressions.ParameterExpression[] {
						parameter})
					as System.Linq.Expressions.Expression<System.Func<
						TItem,
						System.String>>;
				System.Func<
					TItem,
					System.String> keySelector =
					keyExpression.Compile();
				// Same ordered-query test as in ToSortNode. An IOrderedQueryable whose expression
				// type is not IOrderedQueryable<TItem> is treated as unordered and gets OrderBy
				// below.
				if ((Enum as System.Linq.IOrderedQueryable<
						TItem>) != null && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
					if (ascending)
						Enum = ((Enum as System.Linq.IOrderedQueryable<
							TItem>).ThenBy<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
					else
						Enum = ((Enum as System.Linq.IOrderedQueryable<
							TItem>).ThenByDescending<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
				}
				else if ((Enum as System.Linq.IQueryable<
					TItem>) != null)
				{
					if (ascending)
						Enum = ((Enum as System.Linq.IQueryable<
							TItem>).OrderBy<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
					else
						Enum = ((Enum as System.Linq.IQueryable<
							TItem>).OrderByDescending<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
				}
				else if ((Enum as System.Linq.IOrderedEnumerable<
					TItem>) != null)
				{
					// ThenBy keeps the ordering already applied and uses this member only for
					// ties.
					if (ascending)
						Enum = (Enum as System.Linq.IOrderedEnumerable<
							TItem>).ThenBy<
							TItem,
							System.String>(
								keySelector: keySelector);
					else
						Enum = (Enum as System.Linq.IOrderedEnumerable<
							TItem>).ThenByDescending<
							TItem,
							System.String>(
								keySelector: keySelector);
				}
				else
				{
					// A plain sequence gets a fresh stable sort, evaluated lazily on enumeration.
					if (ascending)
						Enum = Enum.OrderBy<
							TItem,
							System.String>(
								keySelector: keySelector);
					else
						Enum = Enum.OrderByDescending<
							TItem,
							System.String>(
								keySelector: keySelector);
				}
			}

			/// <summary>
			/// Stores the supplied parameter as the shared cached parameter before building the
			/// key. Any node reading the cache afterwards builds keys over the same parameter.
			/// </summary>
			public override void Append<TItem>(
				System.Linq.Expressions.ParameterExpression parameter,
				System.Linq.Expressions.Expression memberSource,
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
				bool? ascendingOverride,
				out AppendResult last,
				out bool succeeded)
			{
				succeeded = true;
				last = this;
				bool ascending =
					ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
				SortContext.CachedParameter = parameter;
				// The key is built on memberSource, ignoring any cached member source.
				System.Linq.Expressions.Expression<System.Func<
					TItem,
					System.String>> keyExpression =
					System.Linq.Expressions.Expression.Lambda(
						body: System.Linq.Expressions.Expression.PropertyOrField(
							expression: memberSource,
							propertyOrFieldName: "_1198777124"),
						parameters: new System.Linq.Expressions.ParameterExpression[] {
						parameter})
					as System.Linq.Expressions.Expression<System.Func<
						TItem,
						System.String>>;
				System.Func<
					TItem,
					System.String> keySelector =
					keyExpression.Compile();
				if ((Enum as System.Linq.IOrderedQueryable<
						TItem>) != null && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
					if (ascending)
						Enum = ((Enum as System.Linq.IOrderedQueryable<
							TItem>).ThenBy<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
					else
						Enum = ((Enum as System.Linq.IOrderedQueryable<
							TItem>).ThenByDescending<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
				}
				else if ((Enum as System.Linq.IQueryable<
					TItem>) != null)
				{
					if (ascending)
						Enum = ((Enum as System.Linq.IQueryable<
							TItem>).OrderBy<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
					else
						Enum = ((Enum as System.Linq.IQueryable<
							TItem>).OrderByDescending<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
				}
				else if ((Enum as System.Linq.IOrderedEnumerable<
					TItem>) != null)
				{
					if (ascending)
						Enum = (Enum as System.Linq.IOrderedEnumerable<
							TItem>).ThenBy<
							TItem,
							System.String>(
								keySelector: keySelector);
					else
						Enum = (Enum as System.Linq.IOrderedEnumerable<
							TItem>).ThenByDescending<
							TItem,
							System.String>(
								keySelector: keySelector);
				}
				else
				{
					if (ascending)
						Enum = Enum.OrderBy<
							TItem,
							System.String>(
								keySelector: keySelector);
					else
						Enum = Enum.OrderByDescending<
							TItem,
							System.String>(
								keySelector: keySelector);
				}
			}

			/// <summary>
			/// Lists BaseRule, ToSortNode, BccSortNode and PrioritySortCriterion first, leaving out
			/// this node's own type. The later blocks and the group-marker step are the same as in
			/// the other LoadChildren methods.
			/// </summary>
			protected override void LoadChildren()
			{
				AppendResult[] batch;
				List<AppendResult> nodes;
				AppendResult node;

				nodes = new List<AppendResult>(
					batch = new AppendResult[] {
						new FileListFilter.BaseRule<ItemType>(false, false, false, false),
						new FileListFilter.ToSortNode<ItemType>(true, false, false, true),
						new FileListFilter.BccSortNode<ItemType>(true, false, false, false),
						new FileListFilter.PrioritySortCriterion<ItemType>(true, true, false, false)
					});

				if (FileSystemSyncView.IsInitialized)
				{
					nodes.AddRange(
						batch = new AppendResult[] {
							new FileListFilter.ArchiveSortOrder<ItemType>(true, false, false, true),
							new FileListFilter.DateColumn<ItemType>(true, false, false, true),
							new FileListFilter.RangeRule<ItemType>(true, false, false, true),
							new FileListFilter.ActionColumn<ItemType>(true, true, false, true),
							new FileListFilter.FolderShellMenu<ItemType>(true, false, false, false),
							new FileListFilter.DriveShellMenu<ItemType>(true, false, false, false),
							new FileListFilter.CutCommand<ItemType>(true, false, false, false),
							new FileListFilter.CopyCommand<ItemType>(true, false, false, false)
						}
					);
				}
				if (FileSystemSyncView.IsInitialized)
				{
					nodes.AddRange(
						batch = new AppendResult[] {
							new FileListFilter.ArchiveShellMenu<ItemType>(false, false, false, true),
							new FileListFilter.ClipboardShellMenu<ItemType>(false, false, false, true),
							new FileListFilter.ExtendedRuleSet<ItemType>(true, false, false, true),
							new FileListFilter.LinkColumn<ItemType>(true, true, true, false),
							new FileListFilter.LegacyRuleSet<ItemType>(true, false, false, false),
							new FileListFilter.BasicRuleSet<ItemType>(true, true, false, true),
							new FileListFilter.CompactRuleSet<ItemType>(false, false, true, false),
							new FileListFilter.ChecksumColumn<ItemType>(false, false, true, false),
							new FileListFilter.HelpCommand<ItemType>(false, false, false, false),
							new FileListFilter.NotEmptyRule<ItemType>(true, true, true, false),
							new FileListFilter.ReferenceColumn<ItemType>(true, true, true, false),
							new FileListFilter.CompactColumnSet<ItemType>(true, true, false, false),
							new FileListFilter.DetailColumnSet<ItemType>(true, true, false, false),
							new FileListFilter.EmailRule<ItemType>(true, true, false, false),
							new FileListFilter.CloseViewCommand<ItemType>(true, true, false, true)
						});

				}
				if (FileSystemSyncView.IsInitialized)
				{
					nodes.AddRange(

						batch = new AppendResult[] {
							new FileListFilter.AuditRule<ItemType>(false, false, false)
						});
				}

				// This node's own DisableDefaultSort gates both the child flag reset and the
				// group-marker append.
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult item in nodes)
					{
						node = item;
						node.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					{
						foreach (AppendResult column in this.ColumnSource.Columns)
						{
							node = column;
							if (node is GroupMarker)
							{
								nodes.Add(node);
								break;
							}
						}
					}
				}
				this.Items = nodes.ToArray();
			}
		}
		public partial class BccSortNode<ItemType> : AppendResult
		{
			/// <summary>
			/// Third string-member sort node. It has the same constructors, Clone, Next and
			/// ordering branches as the other two, but its key member differs.
			/// </summary>
			public BccSortNode()
			{
			}
			public BccSortNode(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			/// <summary>
			/// Flag order is IsFileAttribute, IsSet, IsRequired, IsNegated, matching the lists that
			/// create these nodes.
			/// </summary>
			public BccSortNode(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}

			/// <summary>
			/// The new instance comes from the parameterless constructor, so flags are not copied.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileListFilter.BccSortNode<ItemType>();
			}

			public override string Name
			{
				get { return "MsgBcc"; }
			}
			public override string Property
			{
				get { return "_1593787413"; }
			}
			/// <summary>
			/// Chaining does not use Next; it always reads null.
			/// </summary>
			public override AppendResult Next
			{
				get { return null; }
				set { }
			}
			/// <summary>
			/// Continues into last.Successor only after a successful step. Since last is this node,
			/// this node's Successor is the next step.
			/// </summary>
			public override void ApplySort<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
				out bool succeeded)
			{
				AppendResult last;
				this.Append<TItem>(ref Enum, out last, out succeeded);
				if ((last.Successor != null) && succeeded)
					last.Successor.ApplySort<TItem>(ref Enum, out succeeded);
			}

			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
				out AppendResult last,
				out bool succeeded)
			{
				this.Append<TItem>(ref Enum, null, out last, out succeeded);
			}

			/// <summary>
			/// Direction is the override if given, otherwise DefaultAscending. The result replaces
			/// Enum, and succeeded is always true.
			/// </summary>
			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
				bool? ascendingOverride,
				out AppendResult last,
				out bool succeeded)
			{
				succeeded = true;
				last = this;
				bool ascending =
					ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
				// Reuses SortContext.CachedParameter when set, so this overload depends on whether
				// the explicit-parameter overload ran earlier.
				System.Linq.Expressions.ParameterExpression parameter =
					(SortContext.CachedParameter == null) ?
					System.Linq.Expressions.Expression.Parameter(
						type: typeof(ItemType),
						name: "d") :
					SortContext.CachedParameter;
				// The member is read from the cached member source if present, else from the
				// parameter. Built as Func<TItem, string> only when the member is a string.
				System.Linq.Expressions.Expression<System.Func<
					TItem,
					System.String>> keyExpression =
					System.Linq.Expressions.Expression.Lambda(
						body: System.Linq.Expressions.Expression.PropertyOrField(
							expression: (
								(SortContext.CachedMemberSource == null) ?
								(System.Linq.Expressions.Expression)parameter :
								SortContext.CachedMemberSource),
							propertyOrFieldName: "_1593787413"),
						parameters: new System.Linq.Expressions.ParameterExpression[] {
						parameter})
					as System.Linq.Expressions.Expression<System.Func<
						TItem,
						System.String>>;
				System.Func<
					TItem,
					System.String> keySelector =
					keyExpression.Compile();
				// Already-ordered queries get ThenBy with the expression tree; other queries start
				// over with OrderBy.
				if ((Enum as System.Linq.IOrderedQueryable<
						TItem>) != null && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
					if (ascending)
						Enum = ((Enum as System.Linq.IOrderedQueryable<
							TItem>).ThenBy<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
					else
						Enum = ((Enum as System.Linq.IOrderedQueryable<
							TItem>).ThenByDescending<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
				}
				else if ((Enum as System.Linq.IQueryable<
					TItem>) != null)
				{
					if (ascending)
						Enum = ((Enum as System.Linq.IQueryable<
							TItem>).OrderBy<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
					else
						Enum = ((Enum as System.Linq.IQueryable<
							TItem>).OrderByDescending<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
				}
				else if ((Enum as System.Linq.IOrderedEnumerable<
					TItem>) != null)
				{
					// An already-ordered in-memory sequence keeps its keys, and this member breaks
					// ties through the compiled delegate.
					if (ascending)
						Enum = (Enum as System.Linq.IOrderedEnumerable<
							TItem>).ThenBy<
							TItem,
							System.String>(
								keySelector: keySelector);
					else
						Enum = (Enum as System.Linq.IOrderedEnumerable<
							TItem>).ThenByDescending<
							TItem,
							System.String>(
								keySelector: keySelector);
				}
				else
				{
					if (ascending)
						Enum = Enum.OrderBy<
							TItem,
							System.String>(
								keySelector: keySelector);
					else
						Enum = Enum.OrderByDescending<
							TItem,
							System.String>(
								keySelector: keySelector);
				}
			}

			/// <summary>
			/// Explicit-parameter overload: sets SortContext.CachedParameter, which later calls of
			/// the other overload will pick up, then keys on memberSource.
			/// </summary>
			public override void Append<TItem>(
				System.Linq.Expressions.ParameterExpression parameter,
				System.Linq.Expressions.Expression memberSource,
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
				bool? ascendingOverride,
				out AppendResult last,
				out bool succeeded)
			{
				succeeded = true;
				last = this;
				bool ascending =
					ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
				SortContext.CachedParameter = parameter;
				// memberSource must be rooted in the given parameter for the compiled delegate to
				// run.
				System.Linq.Expressions.Expression<System.Func<
					TItem,
					System.String>> keyExpression =
					System.Linq.Expressions.Expression.Lambda(
						body: System.Linq.Expressions.Expression.PropertyOrField(
							expression: memberSource,
							propertyOrFieldName: "_1593787413"),
						parameters: new System.Linq.Expressions.ParameterExpression[] {
						parameter})
					as System.Linq.Expressions.Expression<System.Func<
						TItem,
						System.String>>;
				System.Func<
					TItem,
					System.String> keySelector =
					keyExpression.Compile();
				if ((Enum as System.Linq.IOrderedQueryable<
						TItem>) != null && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
					if (ascending)
						Enum = ((Enum as System.Linq.IOrderedQueryable<
							TItem>).ThenBy<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
					else
						Enum = ((Enum as System.Linq.IOrderedQueryable<
							TItem>).ThenByDescending<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
				}
				else if ((Enum as System.Linq.IQueryable<
					TItem>) != null)
				{
					if (ascending)
						Enum = ((Enum as System.Linq.IQueryable<
							TItem>).OrderBy<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
					else
						Enum = ((Enum as System.Linq.IQueryable<
							TItem>).OrderByDescending<
							TItem,
							System.String>(
								keySelector: keyExpression) as
						System.Collections.Generic.IEnumerable<
							TItem>);
				}
				else if ((Enum as System.Linq.IOrderedEnumerable<
					TItem>) != null)
				{
					if (ascending)
						Enum = (Enum as System.Linq.IOrderedEnumerable<
							TItem>).ThenBy<
							TItem,
							System.String>(
								keySelector: keySelector);
					else
						Enum = (Enum as System.Linq.IOrderedEnumerable<
							TItem>).ThenByDescending<
							TItem,
							System.String>(
								keySelector: keySelector);
				}
				else
				{
					// Fallback for unordered in-memory input: a fresh stable sort by this member,
					// run lazily.
					if (ascending)
						Enum = Enum.OrderBy<
							TItem,
							System.String>(
								keySelector: keySelector);
					else
						Enum = Enum.OrderByDescending<
							TItem,
							System.String>(
								keySelector: keySelector);
				}
			}
		}
	}
}
