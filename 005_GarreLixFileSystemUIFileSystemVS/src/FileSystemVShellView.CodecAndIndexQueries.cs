/*
 * Builds ordered and filtered sequences of file entries for paged queries, with one query class
 * per primary sort key. Each BuildQuery sorts Source by its class's key, lets the context's sort
 * node extend that order, adds ordering for requested fields not already included, and finally
 * applies a filter. QueryContext.SortAscending sets the direction for every ordering step. An
 * IQueryable Source gets expression-tree keys so a query provider can translate the chain; any
 * other Source is sorted in memory with delegates. A failing stage sets succeeded to false, and
 * BuildQuery returns null at that point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemVShellView : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class NullableFlagQuery<ItemType> : FileSystemVShellView.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: the root's IsArchive (__834638788).
			protected override string[] SortFields { get { return new[] { "IsArchive" }; } }
			/// <summary>
			/// Set only by the constructor and handed unchanged to Clone, so a clone holds the same
			/// array reference.
			/// </summary>
			protected string[] ColumnNames = null;

			public NullableFlagQuery(string[] columnNames) : base()
			{
				this.ColumnNames = columnNames;
			}

			/// <summary>
			/// The new instance gets ColumnNames through its constructor and only ParameterExpr
			/// through the initializer, so nothing else set on this instance is carried over.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemVShellView.NullableFlagQuery<ItemType>(this.ColumnNames)
				{
					ParameterExpr = this.ParameterExpr
				};
			}
		}

		public partial class FilterOnlyQuery<ItemType> : FileSystemVShellView.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: the root's FileExists (_1278711427).
			protected override string[] SortFields { get { return new[] { "FileExists" }; } }
			/// <summary>
			/// Runs four stages in a fixed order: primary sort, sort-node chain, appended field
			/// orders, then filter. The result is a deferred LINQ sequence, or null whenever a
			/// stage reports failure.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				succeeded = true;
				System.Collections.Generic.IEnumerable<ItemType> items;
				// The same flag is passed to Append below, so appended field orders follow the
				// primary direction.
				if (this.QueryContext.SortAscending)
				{
					// This branch keeps the sequence an IQueryable, so later stages can still add
					// to an expression tree rather than pulling rows into memory.
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						System.Linq.IQueryable<ItemType> query = (System.Linq.IQueryable<ItemType>)Source;
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// GetMethod with an empty Type array finds the parameterless accessor on
						// IFileEntry, and Expression.Property turns that accessor into a property
						// node over the parameter cast with TypeAs.
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1278711427", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] {
						}, null));
						// The lambda must list the same ParameterExpression instance that the
						// member node references, or the tree would hold an unbound parameter.
						System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
						parameters[0] = param;
						// With a bool key, ascending puts false before true: keys true, false,
						// true come out as false, true, true.
						items = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(member, parameters));
					}
					else
					{
						System.Collections.Generic.IEnumerable<ItemType> source = Source;
						// In-memory path: the delegate reads the same property that the expression
						// tree reads.
						items = System.Linq.Enumerable.OrderBy(source, new System.Func<ItemType, bool>(MatchFlagForOrder));
					}
				}
				else
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						System.Linq.IQueryable<ItemType> query = (System.Linq.IQueryable<ItemType>)Source;
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1278711427", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] {
						}, null));
						System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
						parameters[0] = param;
						// Descending puts true first: keys false, true, false come out as true,
						// false, false.
						items = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(member, parameters));
					}
					else
					{
						System.Collections.Generic.IEnumerable<ItemType> source = Source;
						items = System.Linq.Enumerable.OrderByDescending(source, new System.Func<ItemType, bool>(MatchFlagForOrderDesc));
					}
				}

				// ApplyChain takes items by ref so it can replace the sequence with one built on
				// the primary order. If it fails, the query is dropped.
				if (this.QueryContext.SortNode != null)
				{
					this.QueryContext.SortNode.Sorter.ApplyChain<ItemType>(ref items, out succeeded);

					if (succeeded == false)
					{
						return null;
					}
				}

				// Example: with FilterNames {"A","B"} and only A in IncludedNodes, only B's sorter
				// is appended, unless B is a key node or the child of one.
				if (FilterNames != null && FilterNames.Length > 0)
				{
					System.Collections.Generic.IEnumerable<FileNode> requested;
					FileNode[] nodes = this.QueryContext.AllNodes;
					// Iterates nodes, not names, so a name with no matching node is ignored and a
					// name listed twice still yields each node once.
					requested = System.Linq.Enumerable.Where(nodes, d => System.Linq.Enumerable.Contains(FilterNames, d.Name));
					FileNode[] presentFields = this.QueryContext.IncludedNodes;

					foreach (FileNode field in requested)
					{
						// Only the immediate parent is checked, so a grandchild of a key node is
						// not skipped.
						if (field.IsKeyNode || (field.ParentNode != null && field.ParentNode.IsKeyNode))
						{
							continue;
						}

						bool present = false;

						// Matches by name with ordinal string equality in a nested loop, so the
						// cost grows with requested times included fields.
						foreach (FileNode presentField in presentFields)
						{
							if (presentField.Name == field.Name)
							{
								present = true;
								break;
							}
						}

						if (!present)
						{
							AppendResult fieldInfo;
							// On failure the loop stops at once. Orders appended earlier in this
							// call are discarded along with items, because null is returned.
							field.Sorter.Append(ref items, this.QueryContext.SortAscending, out fieldInfo, out succeeded);

							if (succeeded == false)
							{
								return null;
							}
						}
					}
				}

				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
				System.Func<ItemType, bool> filterFunc = null;
				System.Func<ItemType, bool> combinedFunc = null;
				System.Linq.Expressions.ParameterExpression parm;

				// When an external FilterExpression exists, its own parameter is reused so that
				// its body and the built filter share one parameter after the AndAlso below.
				if (this.FilterExpression != null)
				{
					parm = this.FilterExpression.Parameters[0];
				}
				else
				{
					// Created lazily and kept on the instance, so repeated BuildQuery calls hand
					// BuildFilter the same ParameterExpression.
					if (CachedParameter == null)
					{
						CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}

					parm = CachedParameter;
				}

				// BuildFilter yields both an expression and a delegate for the same filter. In
				// this method a null filterExpr means no built filter, and without
				// FilterExpression no Where is applied.
				this.BuildFilter(entry, FilterNames, parm, out filterExpr, out filterFunc, out succeeded);

				if (succeeded == false)
				{
					return null;
				}

				if (this.FilterExpression != null)
				{
					if (filterExpr != null)
					{
						// The built filter is the left operand, so the short-circuiting AndAlso
						// evaluates FilterExpression's body only where the built filter is true.
						System.Linq.Expressions.BinaryExpression combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, this.FilterExpression.Body);

						System.Linq.Expressions.ParameterExpression[] parms =
							new System.Linq.Expressions.ParameterExpression[1];
						parms[0] = parm;
						filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combinedBody, parms);
						// The lambda captures the local filterFunc, which is not reassigned on
						// this branch, so it calls BuildFilter's delegate.
						combinedFunc = d => filterFunc(d) && this.FilterPredicate(d);
					}
					else
					{
						// No built filter: the external expression and its predicate are used
						// alone.
						filterExpr = this.FilterExpression;
						filterFunc = this.FilterPredicate;
					}
				}

				if (filterExpr != null)
				{
					// The test is on items, not Source, because ApplyChain or Append may have
					// replaced the queryable sequence with an in-memory one.
					if (items is System.Linq.IQueryable<ItemType>)
					{
						items = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(items), filterExpr);
					}
					else
					{
						// combinedFunc is set only when both filters exist. Otherwise filterFunc
						// is either BuildFilter's delegate or FilterPredicate.
						items = System.Linq.Enumerable.Where(items, combinedFunc != null ? combinedFunc : filterFunc);
					}
				}

				return items;
			}

			/// <summary>
			/// The value passes through an `as` cast to FileEntry12 and is then read via
			/// IFileEntry.
			/// </summary>
			private static bool MatchFlagForOrder(ItemType d)
			{
				return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12))._1278711427;
			}

			/// <summary>
			/// Same body as the ascending key. Direction comes only from OrderByDescending.
			/// </summary>
			private static bool MatchFlagForOrderDesc(ItemType d)
			{
				return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12))._1278711427;
			}
		}

		/// <summary>
		/// Same pipeline as the other query classes, with IsReadOnly as the primary key. Its
		/// constructor's FilterNames drive both the appended field orders and BuildFilter.
		/// </summary>
		public class CodecSource<ItemType> : FileSystemVShellView.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: the root's IsReadOnly (IsReadOnly).
			protected override string[] SortFields { get { return new[] { "IsReadOnly" }; } }
			/// <summary>
			/// A null or empty array skips the appended-field stage, but it is still passed to
			/// BuildFilter.
			/// </summary>
			protected string[] FilterNames = null;

			/// <summary>
			/// FilterNames goes through the constructor and ParameterExpr through the initializer.
			/// A cached parameter is not carried to the copy.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemVShellView.CodecSource<ItemType>(this.FilterNames)
				{
					ParameterExpr = this.ParameterExpr
				};
			}

			/// <summary>
			/// Returns null with succeeded false as soon as ApplyChain, an Append or BuildFilter
			/// fails. Otherwise it returns a deferred, unexecuted sequence.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				succeeded = true;
				System.Collections.Generic.IEnumerable<ItemType> items;
				if (this.QueryContext.SortAscending)
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						System.Linq.IQueryable<ItemType> query = (System.Linq.IQueryable<ItemType>)Source;
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_IsReadOnly", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] {
						}, null));
						System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
						parameters[0] = param;
						// Ascending on IsReadOnly: entries with keys true then false come out as
						// the false entry first.
						items = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(member, parameters));
					}
					else
					{
						System.Collections.Generic.IEnumerable<ItemType> source = Source;
						// Without IQueryable, ordering runs in memory via the delegate, and every
						// later stage then works on an in-memory sequence.
						items = System.Linq.Enumerable.OrderBy(source, new System.Func<ItemType, bool>(MatchReadOnlyForOrder));
					}
				}
				else
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						System.Linq.IQueryable<ItemType> query = (System.Linq.IQueryable<ItemType>)Source;
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_IsReadOnly", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] {
						}, null));
						System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
						parameters[0] = param;
						// Descending on the same bool key lists entries whose IsReadOnly is true
						// first.
						items = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(member, parameters));
					}
					else
					{
						System.Collections.Generic.IEnumerable<ItemType> source = Source;
						items = System.Linq.Enumerable.OrderByDescending(source, new System.Func<ItemType, bool>(MatchReadOnlyForOrderDesc));
					}
				}

				if (this.QueryContext.SortNode != null)
				{
					// The sort node is optional. Without it the sequence keeps only the IsReadOnly
					// order plus any appended orders.
					this.QueryContext.SortNode.Sorter.ApplyChain<ItemType>(ref items, out succeeded);

					if (succeeded == false)
					{
						return null;
					}
				}

				if (FilterNames != null && FilterNames.Length > 0)
				{
					System.Collections.Generic.IEnumerable<FileNode> requested;
					FileNode[] nodes = this.QueryContext.AllNodes;
					// Only nodes from AllNodes whose Name is in FilterNames take part. Nodes
					// already in IncludedNodes are skipped below.
					requested = System.Linq.Enumerable.Where(nodes, d => System.Linq.Enumerable.Contains(FilterNames, d.Name));
					FileNode[] presentFields = this.QueryContext.IncludedNodes;

					foreach (FileNode field in requested)
					{
						if (field.IsKeyNode || (field.ParentNode != null && field.ParentNode.IsKeyNode))
						{
							continue;
						}

						bool present = false;

						foreach (FileNode presentField in presentFields)
						{
							if (presentField.Name == field.Name)
							{
								present = true;
								break;
							}
						}

						if (!present)
						{
							AppendResult fieldInfo;
							// fieldInfo is received but not read in this method. Only succeeded
							// decides whether to continue.
							field.Sorter.Append(ref items, this.QueryContext.SortAscending, out fieldInfo, out succeeded);

							if (succeeded == false)
							{
								return null;
							}
						}
					}
				}

				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
				System.Func<ItemType, bool> filterFunc = null;
				System.Func<ItemType, bool> combinedFunc = null;
				System.Linq.Expressions.ParameterExpression parm;

				// Using FilterExpression's parameter lets one lambda wrap both bodies without
				// rewriting either tree.
				if (this.FilterExpression != null)
				{
					parm = this.FilterExpression.Parameters[0];
				}
				else
				{
					if (CachedParameter == null)
					{
						CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}

					parm = CachedParameter;
				}

				// entry is passed straight to BuildFilter. This method reads nothing from it
				// directly.
				this.BuildFilter(entry, FilterNames, parm, out filterExpr, out filterFunc, out succeeded);

				if (succeeded == false)
				{
					return null;
				}

				if (this.FilterExpression != null)
				{
					if (filterExpr != null)
					{
						// Both bodies refer to parm, so wrapping them in a lambda with parm as its
						// only parameter binds both.
						System.Linq.Expressions.BinaryExpression combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, this.FilterExpression.Body);

						System.Linq.Expressions.ParameterExpression[] parms =
							new System.Linq.Expressions.ParameterExpression[1];
						parms[0] = parm;
						filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combinedBody, parms);
						// In-memory counterpart of the combined expression, evaluated in the same
						// left-to-right, short-circuit order.
						combinedFunc = d => filterFunc(d) && this.FilterPredicate(d);
					}
					else
					{
						filterExpr = this.FilterExpression;
						filterFunc = this.FilterPredicate;
					}
				}

				if (filterExpr != null)
				{
					// Queryable.Where on an IQueryable items adds the combined tree for the
					// provider to translate.
					if (items is System.Linq.IQueryable<ItemType>)
					{
						items = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(items), filterExpr);
					}
					else
					{
						// This path never uses filterExpr itself. Only the delegates run.
						items = System.Linq.Enumerable.Where(items, combinedFunc != null ? combinedFunc : filterFunc);
					}
				}

				return items;
			}

			/// <summary>
			/// The filterNames array is stored by reference, so later changes to it affect this
			/// query and its clones.
			/// </summary>
			public CodecSource(string[] filterNames)
				: base()
			{
				this.FilterNames = filterNames;
			}

			/// <summary>
			/// In-memory key for the ascending order, reading IsReadOnly through IFileEntry after
			/// the `as` cast.
			/// </summary>
			private static bool MatchReadOnlyForOrder(ItemType d)
			{
				return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)).IsReadOnly;
			}

			private static bool MatchReadOnlyForOrderDesc(ItemType d)
			{
				return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)).IsReadOnly;
			}
		}

		/// <summary>
		/// Orders by the int property __1911286021 before the same chain, append and filter stages
		/// as the other query classes.
		/// </summary>
		public class IndexOrderedQuery<ItemType> : FileSystemVShellView.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: the root's VisitPriority (__1911286021).
			protected override string[] SortFields { get { return new[] { "VisitPriority" }; } }
			/// <summary>
			/// Like the other FilterNames fields, it decides which fields get extra orderings and
			/// is passed on to BuildFilter.
			/// </summary>
			protected string[] FilterNames = null;

			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
			{
				// The copy gets the same FilterNames array and ParameterExpr.
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemVShellView.IndexOrderedQuery<ItemType>(this.FilterNames)
				{
					ParameterExpr = this.ParameterExpr
				};
			}

			/// <summary>
			/// Differs from the bool-keyed versions only in the key type, which is int here, so the
			/// lambdas are typed Func&lt;ItemType, int&gt;.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				succeeded = true;
				System.Collections.Generic.IEnumerable<ItemType> items;
				if (this.QueryContext.SortAscending)
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						System.Linq.IQueryable<ItemType> query = (System.Linq.IQueryable<ItemType>)Source;
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1911286021", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] {
						}, null));
						System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
						parameters[0] = param;
						// The lambda's return type must be int to match the property getter found
						// via get___1911286021, or Expression.Lambda rejects the body.
						items = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, int>>(member, parameters));
					}
					else
					{
						System.Collections.Generic.IEnumerable<ItemType> source = Source;
						// In memory, keys 5, 2, 9 sort to 2, 5, 9, and Enumerable.OrderBy keeps
						// the source order of equal keys.
						items = System.Linq.Enumerable.OrderBy(source, new System.Func<ItemType, int>(IndexOrderKey));
					}
				}
				else
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						System.Linq.IQueryable<ItemType> query = (System.Linq.IQueryable<ItemType>)Source;
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1911286021", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] {
						}, null));
						System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
						parameters[0] = param;
						// Descending turns keys 5, 2, 9 into 9, 5, 2.
						items = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, int>>(member, parameters));
					}
					else
					{
						System.Collections.Generic.IEnumerable<ItemType> source = Source;
						items = System.Linq.Enumerable.OrderByDescending(source, new System.Func<ItemType, int>(IndexOrderKeyDesc));
					}
				}

				if (this.QueryContext.SortNode != null)
				{
					// Later orderings from the sort node can only break ties left by the int key,
					// if ApplyChain builds on items.
					this.QueryContext.SortNode.Sorter.ApplyChain<ItemType>(ref items, out succeeded);

					if (succeeded == false)
					{
						return null;
					}
				}

				if (FilterNames != null && FilterNames.Length > 0)
				{
					System.Collections.Generic.IEnumerable<FileNode> requested;
					FileNode[] nodes = this.QueryContext.AllNodes;
					// The Contains test is evaluated lazily as the foreach below walks nodes.
					requested = System.Linq.Enumerable.Where(nodes, d => System.Linq.Enumerable.Contains(FilterNames, d.Name));
					FileNode[] presentFields = this.QueryContext.IncludedNodes;

					foreach (FileNode field in requested)
					{
						if (field.IsKeyNode || (field.ParentNode != null && field.ParentNode.IsKeyNode))
						{
							continue;
						}

						bool present = false;

						foreach (FileNode presentField in presentFields)
						{
							if (presentField.Name == field.Name)
							{
								present = true;
								break;
							}
						}

						if (!present)
						{
							AppendResult fieldInfo;
							// Each missing field is appended in the order it appears in AllNodes,
							// not in FilterNames.
							field.Sorter.Append(ref items, this.QueryContext.SortAscending, out fieldInfo, out succeeded);

							if (succeeded == false)
							{
								return null;
							}
						}
					}
				}

				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
				System.Func<ItemType, bool> filterFunc = null;
				System.Func<ItemType, bool> combinedFunc = null;
				System.Linq.Expressions.ParameterExpression parm;

				if (this.FilterExpression != null)
				{
					// With no external expression, the parameter comes from CachedParameter,
					// created on the first call that needs it.
					parm = this.FilterExpression.Parameters[0];
				}
				else
				{
					if (CachedParameter == null)
					{
						CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}

					parm = CachedParameter;
				}

				// A failed BuildFilter discards the already ordered items and returns null.
				this.BuildFilter(entry, FilterNames, parm, out filterExpr, out filterFunc, out succeeded);

				if (succeeded == false)
				{
					return null;
				}

				if (this.FilterExpression != null)
				{
					if (filterExpr != null)
					{
						System.Linq.Expressions.BinaryExpression combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, this.FilterExpression.Body);

						System.Linq.Expressions.ParameterExpression[] parms =
							new System.Linq.Expressions.ParameterExpression[1];
						parms[0] = parm;
						// Rebuilds the lambda around the AndAlso body. filterExpr now holds the
						// combined filter instead of BuildFilter's own.
						filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combinedBody, parms);
						combinedFunc = d => filterFunc(d) && this.FilterPredicate(d);
					}
					else
					{
						filterExpr = this.FilterExpression;
						filterFunc = this.FilterPredicate;
					}
				}

				if (filterExpr != null)
				{
					// Only the expression goes to Queryable.Where. The delegates are used when
					// items is no longer queryable.
					if (items is System.Linq.IQueryable<ItemType>)
					{
						items = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(items), filterExpr);
					}
					else
					{
						items = System.Linq.Enumerable.Where(items, combinedFunc != null ? combinedFunc : filterFunc);
					}
				}

				return items;
			}

			/// <summary>
			/// Sets FilterNames after base() has run, so the base constructor does not see it.
			/// </summary>
			public IndexOrderedQuery(string[] filterNames)
				: base()
			{
				this.FilterNames = filterNames;
			}

			/// <summary>
			/// Key delegate for ascending order, reading __1911286021 after the `as` cast to
			/// FileEntry12.
			/// </summary>
			private static int IndexOrderKey(ItemType d)
			{
				return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)).__1911286021;
			}

			/// <summary>
			/// Identical to the ascending key. OrderByDescending reverses the order.
			/// </summary>
			private static int IndexOrderKeyDesc(ItemType d)
			{
				return ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12)).__1911286021;
			}
		}
	}
}
