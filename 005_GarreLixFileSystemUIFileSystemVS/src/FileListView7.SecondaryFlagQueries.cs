/*
 * Builds query pipelines for a file list. Each Enumerate orders the Source sequence by one
 * nullable Boolean member of FileEntry3, then applies the context's primary sort and any named
 * sort columns on top, then narrows the sequence with a predicate. QueryContext supplies the sort
 * direction, the primary sort, and the available and already applied sort columns. BuildPredicate
 * and the optional FilterExpression/FilterPredicate pair supply the filter. An IQueryable source
 * stays on the Queryable path, where expression trees are built so a provider can translate them;
 * other sources use delegates. If a sorter or the predicate step fails, the call returns null with
 * succeeded false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView7 : System.Windows.DependencyObject, IPagedDocument
	{

		public partial class PlainFilter<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView7.QueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			/// <summary>
			/// Returns Source ordered by the _226531243 member, then by the primary sort and named
			/// columns, then filtered. The LINQ operators used here are deferred, so ordering and
			/// filtering happen only when the caller enumerates the result.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(
					GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
					out System.Boolean succeeded)
			{
				System.Collections.Generic.IEnumerable<ItemType> result;
				// Set up front because an out parameter must be assigned before any return. The
				// sorter and BuildPredicate calls below overwrite it.
				succeeded = true;

				// In LINQ to Objects, ascending order on a bool? key puts null first, then false,
				// then true. For keys true, null, false the order is null, false, true, and
				// descending reverses it. A query provider applies its own null ordering.
				if (QueryContext.SortAscending)
				{
					// On the Queryable path the key selector stays an expression tree that the
					// provider can translate. Passing an IQueryable to Enumerable.OrderBy would
					// pull every item into memory instead.
					if ((Source is System.Linq.IQueryable<ItemType>))
					{
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						// Builds by hand the equivalent of d => ((IFileEntry)(d as
						// FileEntry3))._226531243. TypeAs mirrors the as cast, and the property is
						// bound through the IFileEntry getter found by reflection. If no
						// parameterless instance getter of that name exists, GetMethod returns
						// null and Expression.Property throws.
						System.Linq.Expressions.ParameterExpression sortParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						result = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<System.Boolean>>(
							query,
							System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(
							System.Linq.Expressions.Expression.Property(
							System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__226531243", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
													}, null)),
							new System.Linq.Expressions.ParameterExpression[] {
											sortParameter}));
					}
					else
					{
						// Delegate path for in-memory sources; it reads the same member that the
						// expression tree binds on the Queryable path.
						result = Source.OrderBy(
									   d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3))._226531243);
					}

				}
				else
				{
					if ((Source is System.Linq.IQueryable<ItemType>))
					{
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression sortParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						result = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<System.Boolean>>(
							query,
							System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(
							System.Linq.Expressions.Expression.Property(
							System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__226531243", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
													}, null)),
							new System.Linq.Expressions.ParameterExpression[] {
											sortParameter}));
					}
					else
					{
						result = Source.OrderByDescending(
									   d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3))._226531243);
					}

				}

				// The primary sort runs after the flag ordering. ApplySort gets result by ref and
				// may replace it, and a false succeeded stops the call before any columns or
				// filters are added.
				if (QueryContext.PrimarySort != null)
				{
					QueryContext.PrimarySort.Sorter.ApplySort<ItemType>(ref result, out succeeded);

					if (succeeded != true)
					{
						return null;
					}
				}

				// Named sort columns are used only when FileNames has at least one entry; a null
				// or empty array skips straight to filtering.
				if ((this.FileNames != null)
							&& (this.FileNames.Length > 0))
				{
					// Candidates come in SortColumns order, not FileNames order, and Contains on
					// the string array compares names ordinally and case-sensitively. For example,
					// FileNames {"Size", "Name"} with SortColumns Name, Size, Date selects Name,
					// then Size.
					System.Collections.Generic.IEnumerable<FileNode> selectedColumns =
						from d in QueryContext.SortColumns
						where this.FileNames.Contains(d.Name)
						select d;

					// Read once; the appends below do not update this array.
					FileNode[] appliedColumns = QueryContext.AppliedSortColumns;

					foreach (FileNode column in selectedColumns)
					{
						// A column is skipped when it or its direct parent is disabled; only one
						// parent level is checked.
						if (column.IsDisabled
									|| ((column.Parent != null)
									&& column.Parent.IsDisabled))
						{
							continue;
						}

						// Linear search by name. Continuing the example, if Name is already
						// applied, only Size reaches Append.
						bool alreadyApplied = false;

						foreach (FileNode applied in appliedColumns)
						{
							if (applied.Name == column.Name)
							{
								alreadyApplied = true;
								break;
							}
						}

						if (alreadyApplied == false)
						{
							AppendResult appendResult;
							// Append extends result by ref in the current direction, passed as a
							// non-null bool?. AppendResult is ignored. On failure the method
							// returns null at once, and earlier appends are dropped with result.
							column.Sorter.Append<ItemType>(
								ref result,
								new System.Nullable<System.Boolean>(QueryContext.SortAscending),
								out appendResult,
								out succeeded);

							if (succeeded != true)
							{
								return null;
							}
						}

					}

				}
				System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> filterExpression = null;

				System.Func<ItemType, System.Boolean> filter = null;
				System.Func<ItemType, System.Boolean> combinedFilter = null;
				System.Linq.Expressions.ParameterExpression filterParameter = null;

				// The predicate has to be built on FilterExpression's own parameter so that both
				// bodies can later share one lambda. Without a FilterExpression, a parameter named
				// d is created on first use, cached in this.parameter and reused on later calls.
				if (this.FilterExpression != null)
				{
					filterParameter = this.FilterExpression.Parameters[0];
				}
				else
				{
					filterParameter = (this.parameter ?? (this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				}
				// Produces an expression form and a delegate form of the predicate for the entry
				// and FileNames. A null expression is treated below as having no predicate of its
				// own.
				this.BuildPredicate(
						entry,
						this.FileNames,
						filterParameter,
						out filterExpression,
						out filter,
						out succeeded);

				if (succeeded != true)
				{
					return null;
				}

				// When both filters exist they are joined with AndAlso over the shared parameter,
				// so the BuildPredicate test runs first and short-circuits. A matching delegate
				// pair is kept for the in-memory path. If BuildPredicate gave no expression, the
				// extra filter is used alone.
				if ((this.FilterExpression != null))
				{
					if ((filterExpression != null))
					{
						filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(
							System.Linq.Expressions.Expression.AndAlso(
							filterExpression.Body,
							this.FilterExpression.Body),
							new System.Linq.Expressions.ParameterExpression[] {
										filterParameter});

						combinedFilter = d => (filter(d)
										&& this.FilterPredicate(d));
					}
					else
					{
						filterExpression = this.FilterExpression;
						filter = this.FilterPredicate;
					}

				}

				// If there is no filter expression, the ordered sequence is returned unfiltered.
				// The sorters may have replaced result, so its type is tested again rather than
				// relying on the earlier Source test.
				if ((filterExpression != null))
				{
					if ((result is System.Linq.IQueryable<ItemType>))
					{
						result = System.Linq.Queryable.Where<ItemType>(
							 System.Linq.Queryable.AsQueryable<ItemType>(result), filterExpression);
					}
					else
					{
						// combinedFilter is set only when both filters were present. Otherwise
						// filter holds either BuildPredicate's delegate or FilterPredicate.
						result = System.Linq.Enumerable.Where<ItemType>(
							result,
							combinedFilter ?? filter);
					}

				}

				return result;
			}

		}
		/// <summary>
		/// Runs the same ordering, sorting and filtering pipeline, keyed on the __1947635438 member
		/// of FileEntry3, and keeps its own list of sort-column names.
		/// </summary>
		public class SecondaryFlagQuery2<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView7.QueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			/// <summary>
			/// Names of sort columns to append, also passed to BuildPredicate; null or empty
			/// disables the column step.
			/// </summary>
			protected System.String[] FileNames = null;

			public SecondaryFlagQuery2(
					System.String[] fileNames)
			{
				// The caller's array is stored as given, so later changes to its elements are seen
				// by this query.
				this.FileNames = fileNames;
			}

			/// <summary>
			/// The clone gets the same FileNames array instance and takes over ParameterExpr from
			/// this query. This initializer sets nothing else.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView7.SecondaryFlagQuery2<ItemType>(
					 FileNames)
					{
						ParameterExpr = this.ParameterExpr
					};
			}

			/// <summary>
			/// Follows the same steps as PlainFilter.Enumerate; only the member used for the first
			/// ordering differs.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(
					GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
					out System.Boolean succeeded)
			{
				System.Collections.Generic.IEnumerable<ItemType> result;
				succeeded = true;

				if (QueryContext.SortAscending)
				{
					if ((Source is System.Linq.IQueryable<ItemType>))
					{
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression sortParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// Ascending tree over the __1947635438 getter. The getter name must match
						// an IFileEntry member exactly or Expression.Property throws.
						result = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<System.Boolean>>(
							query,
							System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(
							System.Linq.Expressions.Expression.Property(
							System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1947635438", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
													}, null)),
							new System.Linq.Expressions.ParameterExpression[] {
											sortParameter}));
					}
					else
					{
						result = Source.OrderBy(
									   d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).__1947635438);
					}

				}
				else
				{
					if ((Source is System.Linq.IQueryable<ItemType>))
					{
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression sortParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						result = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<System.Boolean>>(
							query,
							System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(
							System.Linq.Expressions.Expression.Property(
							System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1947635438", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
													}, null)),
							new System.Linq.Expressions.ParameterExpression[] {
											sortParameter}));
					}
					else
					{
						// Descending delegate form of the same key for non-queryable sources.
						result = Source.OrderByDescending(
									   d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).__1947635438);
					}

				}

				if (QueryContext.PrimarySort != null)
				{
					// A null PrimarySort leaves the flag ordering as the only ordering before
					// column appends.
					QueryContext.PrimarySort.Sorter.ApplySort<ItemType>(ref result, out succeeded);

					if (succeeded != true)
					{
						return null;
					}
				}

				if ((this.FileNames != null)
							&& (this.FileNames.Length > 0))
				{
					System.Collections.Generic.IEnumerable<FileNode> selectedColumns =
						from d in QueryContext.SortColumns
						where this.FileNames.Contains(d.Name)
						select d;

					FileNode[] appliedColumns = QueryContext.AppliedSortColumns;

					// Each selected column that is enabled and not yet applied is appended once,
					// in SortColumns order.
					foreach (FileNode column in selectedColumns)
					{
						if (column.IsDisabled
									|| ((column.Parent != null)
									&& column.Parent.IsDisabled))
						{
							continue;
						}

						bool alreadyApplied = false;

						foreach (FileNode applied in appliedColumns)
						{
							if (applied.Name == column.Name)
							{
								alreadyApplied = true;
								break;
							}
						}

						if (alreadyApplied == false)
						{
							AppendResult appendResult;
							column.Sorter.Append<ItemType>(
								ref result,
								new System.Nullable<System.Boolean>(QueryContext.SortAscending),
								out appendResult,
								out succeeded);

							if (succeeded != true)
							{
								return null;
							}
						}

					}

				}
				System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> filterExpression = null;

				System.Func<ItemType, System.Boolean> filter = null;
				System.Func<ItemType, System.Boolean> combinedFilter = null;
				System.Linq.Expressions.ParameterExpression filterParameter = null;

				if (this.FilterExpression != null)
				{
					filterParameter = this.FilterExpression.Parameters[0];
				}
				else
				{
					// The cached parameter is created at most once per instance and shared by
					// every later call without a FilterExpression.
					filterParameter = (this.parameter ?? (this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				}
				this.BuildPredicate(
						entry,
						this.FileNames,
						filterParameter,
						out filterExpression,
						out filter,
						out succeeded);

				if (succeeded != true)
				{
					return null;
				}

				if ((this.FilterExpression != null))
				{
					if ((filterExpression != null))
					{
						// Both bodies must reference the same filterParameter in the new lambda. A
						// different parameter would leave them unbound when the tree is compiled
						// or translated.
						filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(
							System.Linq.Expressions.Expression.AndAlso(
							filterExpression.Body,
							this.FilterExpression.Body),
							new System.Linq.Expressions.ParameterExpression[] {
										filterParameter});

						combinedFilter = d => (filter(d)
										&& this.FilterPredicate(d));
					}
					else
					{
						filterExpression = this.FilterExpression;
						filter = this.FilterPredicate;
					}

				}

				if ((filterExpression != null))
				{
					if ((result is System.Linq.IQueryable<ItemType>))
					{
						// The combined expression tree goes to the provider, so the delegate forms
						// are not used on this path.
						result = System.Linq.Queryable.Where<ItemType>(
							 System.Linq.Queryable.AsQueryable<ItemType>(result), filterExpression);
					}
					else
					{
						result = System.Linq.Enumerable.Where<ItemType>(
							result,
							combinedFilter ?? filter);
					}

				}

				return result;
			}

		}
		/// <summary>
		/// Runs the same pipeline again, this time keyed on the __208263238 member of FileEntry3.
		/// </summary>
		public class TertiaryFlagQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView7.QueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			/// <summary>
			/// Sort-column names for the append step and for BuildPredicate.
			/// </summary>
			protected System.String[] FileNames = null;

			/// <summary>
			/// Stores the given array reference; a null array is allowed and turns off the column
			/// step.
			/// </summary>
			public TertiaryFlagQuery(
					System.String[] fileNames)
			{
				this.FileNames = fileNames;
			}

			/// <summary>
			/// Shares FileNames with the original and copies ParameterExpr, as in the other Clone
			/// overrides.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView7.TertiaryFlagQuery<ItemType>(
					 FileNames)
					{
						ParameterExpr = this.ParameterExpr
					};
			}

			/// <summary>
			/// Any failing step returns null with succeeded false. On success, succeeded holds the
			/// last value set by BuildPredicate.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(
					GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
					out System.Boolean succeeded)
			{
				System.Collections.Generic.IEnumerable<ItemType> result;
				succeeded = true;

				if (QueryContext.SortAscending)
				{
					if ((Source is System.Linq.IQueryable<ItemType>))
					{
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression sortParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// Expression-tree ascending order on the __208263238 key, kept queryable
						// for the provider.
						result = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<System.Boolean>>(
							query,
							System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(
							System.Linq.Expressions.Expression.Property(
							System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___208263238", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
													}, null)),
							new System.Linq.Expressions.ParameterExpression[] {
											sortParameter}));
					}
					else
					{
						result = Source.OrderBy(
									   d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).__208263238);
					}

				}
				else
				{
					if ((Source is System.Linq.IQueryable<ItemType>))
					{
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression sortParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						result = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<System.Boolean>>(
							query,
							System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(
							System.Linq.Expressions.Expression.Property(
							System.Linq.Expressions.Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___208263238", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
													}, null)),
							new System.Linq.Expressions.ParameterExpression[] {
											sortParameter}));
					}
					else
					{
						result = Source.OrderByDescending(
									   d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).__208263238);
					}

				}

				// The primary sort is applied on top of the __208263238 ordering before any named
				// columns.
				if (QueryContext.PrimarySort != null)
				{
					QueryContext.PrimarySort.Sorter.ApplySort<ItemType>(ref result, out succeeded);

					if (succeeded != true)
					{
						return null;
					}
				}

				if ((this.FileNames != null)
							&& (this.FileNames.Length > 0))
				{
					System.Collections.Generic.IEnumerable<FileNode> selectedColumns =
						from d in QueryContext.SortColumns
						where this.FileNames.Contains(d.Name)
						select d;

					FileNode[] appliedColumns = QueryContext.AppliedSortColumns;

					foreach (FileNode column in selectedColumns)
					{
						if (column.IsDisabled
									|| ((column.Parent != null)
									&& column.Parent.IsDisabled))
						{
							continue;
						}

						bool alreadyApplied = false;

						foreach (FileNode applied in appliedColumns)
						{
							if (applied.Name == column.Name)
							{
								alreadyApplied = true;
								break;
							}
						}

						if (alreadyApplied == false)
						{
							AppendResult appendResult;
							// The direction passed to each appended column is the same one used
							// for the first ordering.
							column.Sorter.Append<ItemType>(
								ref result,
								new System.Nullable<System.Boolean>(QueryContext.SortAscending),
								out appendResult,
								out succeeded);

							if (succeeded != true)
							{
								return null;
							}
						}

					}

				}
				System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> filterExpression = null;

				System.Func<ItemType, System.Boolean> filter = null;
				System.Func<ItemType, System.Boolean> combinedFilter = null;
				System.Linq.Expressions.ParameterExpression filterParameter = null;

				if (this.FilterExpression != null)
				{
					filterParameter = this.FilterExpression.Parameters[0];
				}
				else
				{
					filterParameter = (this.parameter ?? (this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				}
				this.BuildPredicate(
						entry,
						this.FileNames,
						filterParameter,
						out filterExpression,
						out filter,
						out succeeded);

				if (succeeded != true)
				{
					return null;
				}

				if ((this.FilterExpression != null))
				{
					if ((filterExpression != null))
					{
						// AndAlso puts the BuildPredicate condition on the left, so it is
						// evaluated first.
						filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(
							System.Linq.Expressions.Expression.AndAlso(
							filterExpression.Body,
							this.FilterExpression.Body),
							new System.Linq.Expressions.ParameterExpression[] {
										filterParameter});

						combinedFilter = d => (filter(d)
										&& this.FilterPredicate(d));
					}
					else
					{
						filterExpression = this.FilterExpression;
						filter = this.FilterPredicate;
					}

				}

				if ((filterExpression != null))
				{
					if ((result is System.Linq.IQueryable<ItemType>))
					{
						result = System.Linq.Queryable.Where<ItemType>(
							 System.Linq.Queryable.AsQueryable<ItemType>(result), filterExpression);
					}
					else
					{
						result = System.Linq.Enumerable.Where<ItemType>(
							result,
							combinedFilter ?? filter);
					}

				}

				// Either the ordered and filtered sequence or the ordered sequence alone; a failed
				// step returned null earlier.
				return result;
			}

		}


		public partial class NamedFileQueryByPrimary<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView7.QueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			/// <summary>
			/// Column names given at construction; no Enumerate override appears among these
			/// members.
			/// </summary>
			protected System.String[] FileNames = null;

			public NamedFileQueryByPrimary(
					System.String[] fileNames)
			{
				// Keeps the caller's array without copying it.
				this.FileNames = fileNames;
			}

			/// <summary>
			/// The copy shares FileNames and takes over ParameterExpr.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView7.NamedFileQueryByPrimary<ItemType>(
					 FileNames)
				{
					ParameterExpr = this.ParameterExpr
				};
			}
		}
	}
}
#pragma warning restore 1591
