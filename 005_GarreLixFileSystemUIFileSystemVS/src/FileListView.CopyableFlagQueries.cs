/*
 * Builds the entry sequences for a file list by running one pipeline per query. Each query sorts
 * its source by a nullable flag (primary, secondary or tertiary) read through an AudioRecord cast.
 * The current table's operator then rewrites the sequence, an ordering step is added for each
 * selected non-key field, and a filter is applied from BuildPredicate and any FilterExpression.
 * The sort and filter steps use Queryable methods when the sequence is IQueryable and Enumerable
 * delegates otherwise. Any failing step ends the call with a null result and success false. Clone
 * passes the same names array and ParameterExpr to a new instance.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;

 namespace GarreLix.FileSystem.UI.FileSystemVShellDB{
	public partial class FileListView:System.Windows.DependencyObject,
		IPagedDocument{
		/// <summary>Query that orders entries by their primary flag, applies the current table step, 
		/// appends sorting for the named fields and applies the filter expression.</summary>
		public partial class CopyableFileQuery<ItemType>:
			FileListView.FileQueryBase<ItemType>
		where ItemType:IFileEntry{
			/// <summary>Returns the ordered and filtered entries, or <c>null</c> when a step fails.</summary>
			public
			override
			System.Collections.Generic.IEnumerable<ItemType>
			Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
				out System.Boolean success) {
				System.Collections.Generic.IEnumerable<ItemType> entries;
				System.Collections.Generic.IEnumerable<FileNode> selectedFields;
				FileNode[] keyFields;
				System.Boolean defaultField;
				// Receives the extra output of each Append call; the value is never read
				// afterwards.
				AppendResult userData;
				System.Linq.Expressions.Expression<System.Func<ItemType,System.Boolean>>
					lambdaExpr;
				System.Func<ItemType, System.Boolean> filterFunc;
				System.Linq.Expressions.ParameterExpression paramInstance;
				// Starts as true so a call that skips the table, field and filter steps still
				// reports success.
				success =
					true;
				System.Collections
					.Generic
					.IEnumerable<ItemType> dt;
				// Sorting on bool? with the default comparer puts null first, then false, then
				// true when ascending, and the reverse when descending.
				if (
					QueryContext.
					IsAscending) {
					// An IQueryable source goes through Queryable.OrderBy, so the key selector
					// stays an expression tree for the provider; any other source is sorted in
					// memory with Enumerable.OrderBy.
					if (Source is System.Linq.IQueryable<ItemType>)
						entries =
							System.Linq.Queryable.OrderBy<ItemType,System.Nullable<System.Boolean>>(
								System.Linq.Queryable.AsQueryable<ItemType>(Source),
								d=>
								((IFileEntry)
								(d as
								AudioRecord))
								.
								PrimaryFlag);
					else
						entries =
							System.Linq.Enumerable.OrderBy<ItemType,System.Nullable<System.Boolean>>(
								Source,
								d=>
								((IFileEntry)
								(d as
								AudioRecord))
								.
								PrimaryFlag);
				} else {
					if (Source is System.Linq.IQueryable<ItemType>)
						entries =
							System.Linq.Queryable.OrderByDescending<ItemType,System.Nullable<System.Boolean>>(
								System.Linq.Queryable.AsQueryable<ItemType>(Source),
								d=>
								((IFileEntry)
								(d as
								AudioRecord))
								.
								PrimaryFlag);
					else
						entries =
							System.Linq.Enumerable.OrderByDescending<ItemType,System.Nullable<System.Boolean>>(
								Source,
								d=>
								((IFileEntry)
								(d as
								AudioRecord))
								.
								PrimaryFlag);
				}
				// The table operator receives the sequence by ref and may replace it with a new
				// one; later steps build on whatever it leaves in entries.
				if (
					QueryContext.CurrentTable != null) {
					QueryContext.
					CurrentTable.
					Operator.
					ApplyChain<ItemType>(
						ref
						entries,
						out
						success);
					// Returning here leaves success false from ApplyChain, so callers can tell a
					// failed step from an empty result.
					if(!
						success) {
						return
							null;
					}
				}
				// A null or empty Names array skips all per-field ordering and goes straight to
				// filtering.
				if (
					Names != null && Names.Length>0) {
					FileNode[]
					fields =
						QueryContext.
						Fields;
					// The result follows the order of QueryContext.Fields, not of Names. For
					// example, Names {"Size","Date"} with Fields [Name, Date, Size] yields Date
					// then Size. This Where is lazy and is evaluated by the foreach below.
					selectedFields =
						System.
						Linq.
						Enumerable.
						Where<
							FileNode>(fields,
							d=>
							System.Linq.Enumerable.Contains<string>(Names,
								d.
								Name));
					keyFields =
						QueryContext.
						KeyFields;
					foreach (
						FileNode
						field in
						selectedFields) {
						// A field is skipped when it or its direct parent is excluded; only one
						// parent level is checked.
						if (
							field.
							IsExcluded ||
							field.
							Parent !=
							null &&
							field.
							Parent.
							IsExcluded) {
						} else {
							defaultField =
								false;
							// Fields whose name matches a key field get no Append step. For
							// example, with KeyFields [Name] and selected [Name, Size], only Size
							// is appended.
							foreach (
								FileNode
								keyField in
								keyFields) {
								if (
									keyField.
									Name ==
									field.
									Name) {
									defaultField =
										true;
									break;
								}
							}
							if (
								!
								defaultField) {
								// Each call receives the sequence left by the previous one, so
								// appended steps follow the Fields order. All of them use the same
								// IsAscending direction as the flag sort.
								field.
								Operator.
								Append<ItemType>(
									ref
									entries,
									QueryContext.
									IsAscending,
									out
									userData,
									out
									success);
								if(!
									success) {
									return
										null;
								}
							}
						}
					}
				}
				lambdaExpr =
					null;
				System.Func<ItemType,System.Boolean>
					predicate =
						null;
				filterFunc =
					null;
				// Reusing FilterExpression's own parameter lets its body and the built predicate
				// refer to the same ParameterExpression, which the AndAlso combination below
				// needs.
				if (
					FilterExpression !=
					null) paramInstance =
					FilterExpression.
					Parameters[0];
				else {
					// The parameter is created once and cached in the field, so later calls build
					// predicates over the same ParameterExpression instance.
					if (parameter == null)
						parameter =
							System.
							Linq.
							Expressions.
							Expression.
							Parameter(typeof(ItemType),
							"d");
					paramInstance =
						parameter;
				}
			// Produces an expression and a delegate form of the predicate for this entry and these
			// names. A failure here only nulls the result and still falls through to the return.
			BuildPredicate(entry,
				Names,
				paramInstance,
				out
				lambdaExpr,
				out
				predicate,
				out
				success);
				if (!success)
				dt =
					null;
			else {
				if (FilterExpression != null) {
					if (lambdaExpr!=null) {
						// Both bodies use paramInstance, so a single lambda over that parameter
						// can wrap their AndAlso.
						System.Linq.Expressions.BinaryExpression
						combined=System.Linq.Expressions.Expression.AndAlso(lambdaExpr.Body,FilterExpression.Body);
						lambdaExpr=System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,System.Boolean>>(combined,paramInstance);
						// The delegate form mirrors the combined expression for the in-memory
						// path, with the built predicate checked before FilterPredicate.
						filterFunc=(d=>
						predicate.
						Invoke
						(d) &&
						FilterPredicate.
						Invoke
						(d));
					} else {
						// With no built expression, the filter alone is used in both expression
						// and delegate form.
						lambdaExpr=FilterExpression;
						predicate=FilterPredicate;
					}
				}
				if(lambdaExpr!=null) {
					// When lambdaExpr is null no filter is applied. An IQueryable gets the
					// expression; other sequences get the combined delegate if one was made, else
					// predicate.
					if(entries is System.Linq.IQueryable<ItemType>) entries=System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(entries),lambdaExpr); else entries=System.Linq.Enumerable.Where<ItemType>(entries,filterFunc??predicate);
				}
				dt=entries;
			}
			return dt;
			}
		}
		
		/// <summary>Query that orders entries by their secondary flag, applies the current table step, 
		/// appends sorting for the named fields and applies the filter expression.</summary>
		public class SecondaryFlagQuery<TItem>:
			FileListView.FileQueryBase<TItem>
		where TItem:IFileEntry{
			/// <summary>
			/// Field names that select which entries of QueryContext.Fields receive an Append step
			/// during Enumerate.
			/// </summary>
			protected string[] Names = null;

			public SecondaryFlagQuery(string[] names) {
				// The array is stored as given, not copied, so later changes to its elements show
				// up in this query.
				Names = names;
			}

			/// <summary>Creates a copy of this query.</summary>
			public
			override
			IQueryCopy
			Clone() {
				// The clone shares the same Names array and carries over ParameterExpr, so both
				// queries start from the same parameter.
				return new
					SecondaryFlagQuery<TItem>(
						Names){
					ParameterExpr=
							ParameterExpr
				};
			}

			/// <summary>Returns the ordered and filtered entries, or <c>null</c> when a step fails.</summary>
			public
			override
			System.Collections.Generic.IEnumerable<TItem>
			Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
				out System.Boolean success) {
				System.Collections.Generic.IEnumerable<TItem> entries;
				System.Collections.Generic.IEnumerable<FileNode> selectedFields;
				FileNode[] keyFields;
				System.Boolean defaultField;
				AppendResult userData;
				System.Linq.Expressions.Expression<System.Func<TItem,System.Boolean>>
					lambdaExpr;
				System.Func<TItem, System.Boolean> filterFunc;
				System.Linq.Expressions.ParameterExpression paramInstance;
				success =
					true;
				System.Collections
					.Generic
					.IEnumerable<TItem> dt;
				// Same pipeline as CopyableFileQuery.Enumerate, keyed on SecondaryFlag instead of
				// PrimaryFlag.
				if (
					QueryContext.
					IsAscending) {
					if (Source is System.Linq.IQueryable<TItem>)
						entries =
							System.Linq.Queryable.OrderBy<TItem,System.Nullable<System.Boolean>>(
								System.Linq.Queryable.AsQueryable<TItem>(Source),
								d=>
								((IFileEntry)
								(d as
								AudioRecord))
								.
								SecondaryFlag);
					else
						entries =
							System.Linq.Enumerable.OrderBy<TItem,System.Nullable<System.Boolean>>(
								Source,
								d=>
								((IFileEntry)
								(d as
								AudioRecord))
								.
								SecondaryFlag);
				} else {
					if (Source is System.Linq.IQueryable<TItem>)
						entries =
							System.Linq.Queryable.OrderByDescending<TItem,System.Nullable<System.Boolean>>(
								System.Linq.Queryable.AsQueryable<TItem>(Source),
								d=>
								((IFileEntry)
								(d as
								AudioRecord))
								.
								SecondaryFlag);
					else
						entries =
							System.Linq.Enumerable.OrderByDescending<TItem,System.Nullable<System.Boolean>>(
								Source,
								d=>
								((IFileEntry)
								(d as
								AudioRecord))
								.
								SecondaryFlag);
				}
				// Any failure from the table operator returns null here with success false.
				if (
					QueryContext.CurrentTable != null) {
					QueryContext.
					CurrentTable.
					Operator.
					ApplyChain<TItem>(
						ref
						entries,
						out
						success);
					if(!
						success) {
						return
							null;
					}
				}
				if (
					Names != null && Names.Length>0) {
					FileNode[]
					fields =
						QueryContext.
						Fields;
					selectedFields =
						System.
						Linq.
						Enumerable.
						Where<
							FileNode>(fields,
							d=>
							System.Linq.Enumerable.Contains<string>(Names,
								d.
								Name));
					keyFields =
						QueryContext.
						KeyFields;
					foreach (
						FileNode
						field in
						selectedFields) {
						// Excluded fields and children of excluded parents are skipped, as in the
						// primary-flag query.
						if (
							field.
							IsExcluded ||
							field.
							Parent !=
							null &&
							field.
							Parent.
							IsExcluded) {
						} else {
							defaultField =
								false;
							foreach (
								FileNode
								keyField in
								keyFields) {
								if (
									keyField.
									Name ==
									field.
									Name) {
									defaultField =
										true;
									break;
								}
							}
							if (
								!
								defaultField) {
								// Non-key fields are appended in Fields order using the query's
								// single sort direction.
								field.
								Operator.
								Append<TItem>(
									ref
									entries,
									QueryContext.
									IsAscending,
									out
									userData,
									out
									success);
								if(!
									success) {
									return
										null;
								}
							}
						}
					}
				}
				lambdaExpr =
					null;
				System.Func<TItem,System.Boolean>
					predicate =
						null;
				filterFunc =
					null;
				if (
					FilterExpression !=
					null) paramInstance =
					FilterExpression.
					Parameters[0];
				else {
					if (parameter == null)
						parameter =
							System.
							Linq.
							Expressions.
							Expression.
							Parameter(typeof(TItem),
							"d");
					paramInstance =
						parameter;
				}
			// The predicate is built over FilterExpression's parameter when one exists, so the two
			// can be merged with AndAlso.
			BuildPredicate(entry,
				Names,
				paramInstance,
				out
				lambdaExpr,
				out
				predicate,
				out
				success);
				if (!success)
				dt =
					null;
			else {
				if (FilterExpression != null) {
					if (lambdaExpr!=null) {
						System.Linq.Expressions.BinaryExpression
						combined=System.Linq.Expressions.Expression.AndAlso(lambdaExpr.Body,FilterExpression.Body);
						lambdaExpr=System.Linq.Expressions.Expression.Lambda<System.Func<TItem,System.Boolean>>(combined,paramInstance);
						filterFunc=(d=>
						predicate.
						Invoke
						(d) &&
						FilterPredicate.
						Invoke
						(d));
					} else {
						lambdaExpr=FilterExpression;
						predicate=FilterPredicate;
					}
				}
				if(lambdaExpr!=null) {
					// The choice between Queryable and Enumerable follows the type the sequence
					// has after all earlier steps.
					if(entries is System.Linq.IQueryable<TItem>) entries=System.Linq.Queryable.Where<TItem>(System.Linq.Queryable.AsQueryable<TItem>(entries),lambdaExpr); else entries=System.Linq.Enumerable.Where<TItem>(entries,filterFunc??predicate);
				}
				dt=entries;
			}
			return dt;
			}
		}
		
		/// <summary>Query that orders entries by their tertiary flag, applies the current table step, 
		/// appends sorting for the named fields and applies the filter expression.</summary>
		public class TertiaryFlagQuery<TItem>:
			FileListView.FileQueryBase<TItem>
		where TItem:IFileEntry{
			/// <summary>
			/// Names used to pick fields from QueryContext.Fields for extra ordering; null or empty
			/// skips that step.
			/// </summary>
			protected string[] Names = null;

			public TertiaryFlagQuery(string[] names) {
				Names = names;
			}

			/// <summary>Creates a copy of this query.</summary>
			public
			override
			IQueryCopy
			Clone() {
				// The clone reuses the same Names array and ParameterExpr.
				return new
					TertiaryFlagQuery<TItem>(
						Names){
					ParameterExpr=
							ParameterExpr
				};
			}

			/// <summary>Returns the ordered and filtered entries, or <c>null</c> when a step fails.</summary>
			public
			override
			System.Collections.Generic.IEnumerable<TItem>
			Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
				out System.Boolean success) {
				System.Collections.Generic.IEnumerable<TItem> entries;
				System.Collections.Generic.IEnumerable<FileNode> selectedFields;
				FileNode[] keyFields;
				System.Boolean defaultField;
				AppendResult userData;
				System.Linq.Expressions.Expression<System.Func<TItem,System.Boolean>>
					lambdaExpr;
				System.Func<TItem, System.Boolean> filterFunc;
				System.Linq.Expressions.ParameterExpression paramInstance;
				success =
					true;
				System.Collections
					.Generic
					.IEnumerable<TItem> dt;
				// Same pipeline as the other flag queries, keyed on TertiaryFlag.
				if (
					QueryContext.
					IsAscending) {
					if (Source is System.Linq.IQueryable<TItem>)
						entries =
							System.Linq.Queryable.OrderBy<TItem,System.Nullable<System.Boolean>>(
								System.Linq.Queryable.AsQueryable<TItem>(Source),
								d=>
								((IFileEntry)
								(d as
								AudioRecord))
								.
								TertiaryFlag);
					else
						entries =
							System.Linq.Enumerable.OrderBy<TItem,System.Nullable<System.Boolean>>(
								Source,
								d=>
								((IFileEntry)
								(d as
								AudioRecord))
								.
								TertiaryFlag);
				} else {
					if (Source is System.Linq.IQueryable<TItem>)
						entries =
							System.Linq.Queryable.OrderByDescending<TItem,System.Nullable<System.Boolean>>(
								System.Linq.Queryable.AsQueryable<TItem>(Source),
								d=>
								((IFileEntry)
								(d as
								AudioRecord))
								.
								TertiaryFlag);
					else
						entries =
							System.Linq.Enumerable.OrderByDescending<TItem,System.Nullable<System.Boolean>>(
								Source,
								d=>
								((IFileEntry)
								(d as
								AudioRecord))
								.
								TertiaryFlag);
				}
				// The table step can replace entries entirely; its failure returns null.
				if (
					QueryContext.CurrentTable != null) {
					QueryContext.
					CurrentTable.
					Operator.
					ApplyChain<TItem>(
						ref
						entries,
						out
						success);
					if(!
						success) {
						return
							null;
					}
				}
				if (
					Names != null && Names.Length>0) {
					FileNode[]
					fields =
						QueryContext.
						Fields;
					selectedFields =
						System.
						Linq.
						Enumerable.
						Where<
							FileNode>(fields,
							d=>
							System.Linq.Enumerable.Contains<string>(Names,
								d.
								Name));
					keyFields =
						QueryContext.
						KeyFields;
					foreach (
						FileNode
						field in
						selectedFields) {
						// Fields that are excluded, or whose parent is excluded, add no ordering.
						if (
							field.
							IsExcluded ||
							field.
							Parent !=
							null &&
							field.
							Parent.
							IsExcluded) {
						} else {
							defaultField =
								false;
							foreach (
								FileNode
								keyField in
								keyFields) {
								if (
									keyField.
									Name ==
									field.
									Name) {
									defaultField =
										true;
									break;
								}
							}
							if (
								!
								defaultField) {
								// A failed Append returns null at once, so no later fields are
								// processed.
								field.
								Operator.
								Append<TItem>(
									ref
									entries,
									QueryContext.
									IsAscending,
									out
									userData,
									out
									success);
								if(!
									success) {
									return
										null;
								}
							}
						}
					}
				}
				lambdaExpr =
					null;
				System.Func<TItem,System.Boolean>
					predicate =
						null;
				filterFunc =
					null;
				if (
					FilterExpression !=
					null) paramInstance =
					FilterExpression.
					Parameters[0];
				else {
					if (parameter == null)
						parameter =
							System.
							Linq.
							Expressions.
							Expression.
							Parameter(typeof(TItem),
							"d");
					paramInstance =
						parameter;
				}
			// A failure leaves dt null while success is already false from this call.
			BuildPredicate(entry,
				Names,
				paramInstance,
				out
				lambdaExpr,
				out
				predicate,
				out
				success);
				if (!success)
				dt =
					null;
			else {
				if (FilterExpression != null) {
					if (lambdaExpr!=null) {
						System.Linq.Expressions.BinaryExpression
						combined=System.Linq.Expressions.Expression.AndAlso(lambdaExpr.Body,FilterExpression.Body);
						lambdaExpr=System.Linq.Expressions.Expression.Lambda<System.Func<TItem,System.Boolean>>(combined,paramInstance);
						filterFunc=(d=>
						predicate.
						Invoke
						(d) &&
						FilterPredicate.
						Invoke
						(d));
					} else {
						lambdaExpr=FilterExpression;
						predicate=FilterPredicate;
					}
				}
				if(lambdaExpr!=null) {
					// Provider queries receive the combined expression; in-memory sequences use
					// filterFunc when both filters exist, otherwise predicate.
					if(entries is System.Linq.IQueryable<TItem>) entries=System.Linq.Queryable.Where<TItem>(System.Linq.Queryable.AsQueryable<TItem>(entries),lambdaExpr); else entries=System.Linq.Enumerable.Where<TItem>(entries,filterFunc??predicate);
				}
				dt=entries;
			}
			return dt;
			}
		}
		
		/// <summary>Query over the named file fields.</summary>
		public partial class EmptyFlagQuery<ItemType>:
			FileListView.FileQueryBase<ItemType>
		where ItemType:IFileEntry{
			/// <summary>
			/// Names given to the constructor, held under a separate field name rather than Names.
			/// </summary>
			protected string[] FileNames = null;

			public EmptyFlagQuery(string[] names) {
				FileNames = names;
			}

			/// <summary>Creates a copy of this query.</summary>
			public
			override
			IQueryCopy
			Clone() {
				// The clone gets the same FileNames array and the current ParameterExpr.
				return new
					EmptyFlagQuery<ItemType>(
						FileNames){
					ParameterExpr=
							ParameterExpr
				};
			}
		}
	}
}
