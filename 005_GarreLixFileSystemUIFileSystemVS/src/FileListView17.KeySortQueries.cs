/*
 * Builds sorted and filtered sequences of file entries for a list view. NameSortQuery2,
 * SizeSortQuery and KeySortQuery each order the query's Source by one entry key and then run the
 * same steps. First the active sort column's chain is applied. Then columns named in Names are
 * appended as extra sort keys. Last, the predicate from BuildPredicate is joined with any
 * FilterExpression and applied with Where. Each step keeps the IQueryable form when Source has it,
 * so a provider can translate the whole query; otherwise it uses in-memory LINQ. BoolSortQuery
 * only stores names and copies itself.
 */
using System.Linq;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public partial class FileListView17 : System.Windows.DependencyObject, IPagedDocument {
		public partial class
			NameSortQuery2<ItemType>
			:
				FileListView17.QueryBase<ItemType>
			where
				ItemType :
					GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			/// <summary>
			/// Returns a deferred query ordered by __1325259344 in the direction given by
			/// QueryContext.SortAscending, and nothing runs until the caller enumerates it. Every
			/// early exit returns null right after a step set succeeded to false, so callers should
			/// check succeeded before using the sequence.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
				succeeded = true;
				// The IQueryable branch passes the key as an expression tree so a provider can
				// translate it, while the other branch runs the same key as a delegate over
				// objects in memory.
				var e = QueryContext.SortAscending ?
					Source is System.Linq.IQueryable<ItemType>
						? (global::System.Collections.Generic.IEnumerable<ItemType>)System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(Source), (System.Linq.Expressions.Expression<System.Func<ItemType, string>>)(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__1325259344))
						: global::System.Linq.Enumerable.OrderBy(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__1325259344)
					: Source is System.Linq.IQueryable<ItemType>
						? (global::System.Collections.Generic.IEnumerable<ItemType>)System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(Source), (System.Linq.Expressions.Expression<System.Func<ItemType, string>>)(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__1325259344))
						: global::System.Linq.Enumerable.OrderByDescending(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__1325259344)
					;
				// ApplyChain can replace e through the ref parameter, so the later steps build on
				// the chained ordering rather than on the bare primary key.
				if(QueryContext.SortColumn != null) {
					QueryContext.SortColumn.Sorter.
						ApplyChain<ItemType>(
							ref e
							,out succeeded
						);
					// Returning here keeps a failed chain from being combined with further sort
					// keys or filters.
					if(!succeeded)return null;
				};
				if(
					Names != null && Names.Length > 0
				) {
					AppendResult appendResult;
					// Columns come in AllColumns order, not Names order: with AllColumns A, B, C
					// and Names {"C","A"}, A is appended before C.
					foreach(
						var t in
							from d in QueryContext.AllColumns where global::System.Linq.Enumerable.Contains(Names, d.Name)
							select d
					) {
						// A column is skipped when its own IsDisabled, or its parent's, equals
						// true.
						if(
							t.IsDisabled == true ||
							t.Parent != null &&
							t.Parent.IsDisabled == true
						) continue;
						var exists = false;
						// Columns already in SortedColumns are matched by name and not appended
						// again, so with SortedColumns holding B and Names {"A","B"}, only A is
						// appended.
						foreach(var exists4all in QueryContext.SortedColumns)
							if(exists4all.Name == t.Name) {exists = true;break;}
						if(
							!exists
						) {
							// Each appended key uses the same SortAscending direction as the
							// primary key, and Append may replace e through ref.
							t.Sorter.Append(
								ref e
								,QueryContext.SortAscending
								,out appendResult
								,out succeeded
							);
							if(!succeeded)return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
				System.Func<ItemType, bool> and;
				System.Func<ItemType, bool> andv = null;
				// The predicate built next must share FilterExpression's ParameterExpression,
				// since otherwise AndAlso would join bodies that refer to different parameters and
				// the lambda would not compile. With no FilterExpression, a parameter named "d" is
				// made once and cached in the parameter field for later calls.
				var p = (this.FilterExpression!=null ? this.FilterExpression.Parameters[0] : parameter ?? (parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				// BuildPredicate returns an expression form and a delegate form of the test;
				// filter may come back null, and then a Where is only added if FilterExpression is
				// set.
				this.BuildPredicate(entry, Names, p, out filter, out and, out succeeded);
				if(!succeeded)return null;
				// When both predicates exist they are joined with AndAlso, and their delegates
				// with &&. When only FilterExpression exists it is used alone. When neither
				// exists, filter stays null and the sequence is returned unfiltered.
				if(this.FilterExpression != null) {
					if(filter != null) {
						var b = global::System.Linq.Expressions.Expression.AndAlso(filter.Body, this.FilterExpression.Body);
						filter = global::System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(b, p);
						// The combined delegate goes into andv because the lambda captures the
						// variable and; assigning the lambda to and itself would make it call
						// itself without end.
						andv = d => and(d) && this.FilterPredicate(d);
					} else {
						filter = this.FilterExpression;
						and = this.FilterPredicate;
					}
				}
				// The expression filter is used for IQueryable sequences and the delegate for
				// in-memory ones, so both forms have to express the same test.
				if(filter != null)
					if(e is System.Linq.IQueryable<ItemType>) e = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(e), filter);
					else e = System.Linq.Enumerable.Where(e, andv ?? and);
				return e;
			}
		}
		public class
			SizeSortQuery<ItemType>
			:
				FileListView17.QueryBase<ItemType>
			where
				ItemType :
					GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			/// <summary>
			/// Column names whose sorters are appended after the primary key and which are also
			/// passed to BuildPredicate; null or empty skips the append step.
			/// </summary>
			protected string[] Names = null;
			public SizeSortQuery(string[] names) {
				Names = names;
			}
			/// <summary>
			/// The copy receives the same Names array reference and the same ParameterExpr.
			/// </summary>
			public override  IQueryCopy Clone() {
				return new FileListView17.SizeSortQuery<ItemType>(Names){
					ParameterExpr = ParameterExpr
				};
			}
			/// <summary>
			/// Same steps as NameSortQuery2.Enumerate, but the primary key is the long __446967716,
			/// so entries are ordered numerically.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
				succeeded = true;
				var e = QueryContext.SortAscending ?
					Source is System.Linq.IQueryable<ItemType>
						? (global::System.Collections.Generic.IEnumerable<ItemType>)System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(Source), (System.Linq.Expressions.Expression<System.Func<ItemType, long>>)(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__446967716))
						: global::System.Linq.Enumerable.OrderBy(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__446967716)
					: Source is System.Linq.IQueryable<ItemType>
						? (global::System.Collections.Generic.IEnumerable<ItemType>)System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(Source), (System.Linq.Expressions.Expression<System.Func<ItemType, long>>)(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__446967716))
						: global::System.Linq.Enumerable.OrderByDescending(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__446967716)
					;
				if(QueryContext.SortColumn != null) {
					QueryContext.SortColumn.Sorter.
						ApplyChain<ItemType>(
							ref e
							,out succeeded
						);
					// Returning here keeps a failed chain from being extended with further keys or
					// filters.
					if(!succeeded)return null;
				};
				if(
					Names != null && Names.Length > 0
				) {
					AppendResult appendResult;
					foreach(
						var t in
							from d in QueryContext.AllColumns where global::System.Linq.Enumerable.Contains(Names, d.Name)
							select d
					) {
						if(
							t.IsDisabled == true ||
							t.Parent != null &&
							t.Parent.IsDisabled == true
						) continue;
						var exists = false;
						foreach(var exists4all in QueryContext.SortedColumns)
							if(exists4all.Name == t.Name) {exists = true;break;}
						if(
							!exists
						) {
							t.Sorter.Append(
								ref e
								,QueryContext.SortAscending
								,out appendResult
								,out succeeded
							);
							// A failing Append ends the method at once, so later columns in Names
							// are not appended.
							if(!succeeded)return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
				System.Func<ItemType, bool> and;
				System.Func<ItemType, bool> andv = null;
				// Reusing the cached parameter field keeps repeated calls building predicates over
				// one ParameterExpression.
				var p = (this.FilterExpression!=null ? this.FilterExpression.Parameters[0] : parameter ?? (parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				this.BuildPredicate(entry, Names, p, out filter, out and, out succeeded);
				if(!succeeded)return null;
				if(this.FilterExpression != null) {
					if(filter != null) {
						var b = global::System.Linq.Expressions.Expression.AndAlso(filter.Body, this.FilterExpression.Body);
						filter = global::System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(b, p);
						andv = d => and(d) && this.FilterPredicate(d);
					} else {
						filter = this.FilterExpression;
						and = this.FilterPredicate;
					}
				}
				// Expression filter for IQueryable sequences, delegate for in-memory ones.
				if(filter != null)
					if(e is System.Linq.IQueryable<ItemType>) e = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(e), filter);
					else e = System.Linq.Enumerable.Where(e, andv ?? and);
				return e;
			}
		}
		public class
			KeySortQuery<ItemType>
			:
				FileListView17.QueryBase<ItemType>
			where
				ItemType :
					GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			/// <summary>
			/// Same role as SizeSortQuery.Names: extra sort columns and predicate input; null or
			/// empty skips the append step.
			/// </summary>
			protected string[] Names = null;
			public KeySortQuery(string[] names) {
				Names = names;
			}
			/// <summary>
			/// The clone gets the same Names array reference and ParameterExpr, so changing the
			/// array's contents affects both queries.
			/// </summary>
			public override  IQueryCopy Clone() {
				return new FileListView17.KeySortQuery<ItemType>(Names){
					ParameterExpr = ParameterExpr
				};
			}
			/// <summary>
			/// Same steps as NameSortQuery2.Enumerate, with the string __1301504490 as the primary
			/// key.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
				succeeded = true;
				var e = QueryContext.SortAscending ?
					Source is System.Linq.IQueryable<ItemType>
						? (global::System.Collections.Generic.IEnumerable<ItemType>)System.Linq.Queryable.OrderBy(System.Linq.Queryable.AsQueryable(Source), (System.Linq.Expressions.Expression<System.Func<ItemType, string>>)(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__1301504490))
						: global::System.Linq.Enumerable.OrderBy(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__1301504490)
					: Source is System.Linq.IQueryable<ItemType>
						? (global::System.Collections.Generic.IEnumerable<ItemType>)System.Linq.Queryable.OrderByDescending(System.Linq.Queryable.AsQueryable(Source), (System.Linq.Expressions.Expression<System.Func<ItemType, string>>)(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__1301504490))
						: global::System.Linq.Enumerable.OrderByDescending(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)).__1301504490)
					;
				if(QueryContext.SortColumn != null) {
					QueryContext.SortColumn.Sorter.
						ApplyChain<ItemType>(
							ref e
							,out succeeded
						);
					if(!succeeded)return null;
				};
				if(
					Names != null && Names.Length > 0
				) {
					AppendResult appendResult;
					foreach(
						var t in
							from d in QueryContext.AllColumns where global::System.Linq.Enumerable.Contains(Names, d.Name)
							select d
					) {
						if(
							t.IsDisabled == true ||
							t.Parent != null &&
							t.Parent.IsDisabled == true
						) continue;
						var exists = false;
						// Name comparison uses string equality, so the match is exact and
						// case-sensitive.
						foreach(var exists4all in QueryContext.SortedColumns)
							if(exists4all.Name == t.Name) {exists = true;break;}
						if(
							!exists
						) {
							t.Sorter.Append(
								ref e
								,QueryContext.SortAscending
								,out appendResult
								,out succeeded
							);
							if(!succeeded)return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter;
				System.Func<ItemType, bool> and;
				System.Func<ItemType, bool> andv = null;
				var p = (this.FilterExpression!=null ? this.FilterExpression.Parameters[0] : parameter ?? (parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				this.BuildPredicate(entry, Names, p, out filter, out and, out succeeded);
				if(!succeeded)return null;
				if(this.FilterExpression != null) {
					if(filter != null) {
						var b = global::System.Linq.Expressions.Expression.AndAlso(filter.Body, this.FilterExpression.Body);
						filter = global::System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(b, p);
						// andv is needed for the same reason as in NameSortQuery2: and is captured
						// by this lambda and must not be reassigned to it.
						andv = d => and(d) && this.FilterPredicate(d);
					} else {
						filter = this.FilterExpression;
						and = this.FilterPredicate;
					}
				}
				if(filter != null)
					if(e is System.Linq.IQueryable<ItemType>) e = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(e), filter);
					else e = System.Linq.Enumerable.Where(e, andv ?? and);
				return e;
			}
		}
		public partial class
			BoolSortQuery<ItemType>
			:
				FileListView17.QueryBase<ItemType>
			where
				ItemType :
					GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{

			/// <summary>
			/// Unlike the other queries, the names are kept in FileNames rather than in a Names
			/// field.
			/// </summary>
			protected string[] FileNames = null;
			public BoolSortQuery(string[] names) {
				FileNames = names;
			}
			/// <summary>
			/// The clone gets the same FileNames array reference and ParameterExpr.
			/// </summary>
			public override  IQueryCopy Clone() {
				return new FileListView17.BoolSortQuery<ItemType>(FileNames){
					ParameterExpr = ParameterExpr
				};
			}
		}
	}
}
