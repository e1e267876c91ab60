/*
 * Defines FileListView6 filter queries that order a source of file entries by one key, let objects
 * held by the query context rewrite or extend that ordered sequence, and then narrow it with a
 * predicate. ApplyFilter runs its stages in a fixed order: sort, pass the result through
 * QueryContext._909329986._377027632.__1968430632, append contributions from named FileNode
 * entries, then AND the condition from _147161953 with any stored __1510851633. Each stage takes
 * the sequence by ref or reassigns it, so later stages see the output of earlier ones. The three
 * ApplyFilter bodies differ only in their sort key: _1278711427, IsReadOnly or SortKey. A failing
 * stage sets succeeded to false and ApplyFilter returns null at once, skipping the remaining
 * stages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Linq.Expressions;
using System.Data.Linq.Mapping;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView6 : DependencyObject, IPagedDocument
	{
		public partial class FlaggedFileFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's FileExists (_1278711427).
			protected override string[] SortFields { get { return new[] { "FileExists" }; } }
			/// <summary>
			/// Returns the filtered sequence or null, so callers must read succeeded, which starts
			/// true and is left false by whichever stage failed.
			/// </summary>
			public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> result = null;
				succeeded = true;
				// QueryContext._566407612 picks the direction: true orders _1278711427 ascending,
				// false descending, and the same flag is later passed to Append.
				if (this.QueryContext._566407612)
				{
					// The IQueryable branch keeps the ordering inside the provider's expression
					// tree; the other branch orders in memory with LINQ to Objects.
					if (this.Source is IQueryable<ItemType>)
						result = (from d in ((IQueryable<ItemType>)this.Source).AsQueryable() orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry10))._1278711427 select d);
					else result = (from d in this.Source orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry10))._1278711427 select d);
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
						result = (from d in ((IQueryable<ItemType>)this.Source).AsQueryable() orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry10))._1278711427 descending select d);
					else result = (from d in this.Source orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry10))._1278711427 descending select d);
				}
				// A null QueryContext._909329986 skips this stage; otherwise __1968430632 may
				// replace result through its ref argument.
				if (this.QueryContext._909329986 != null)
				{
					this.QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);
					if (!succeeded) return null;
				}
				// Null or empty FileNames skips the whole append stage.
				if (this.FileNames != null && this.FileNames.Length > 0)
				{
					// Only nodes in QueryContext._976691184 whose Name appears in FileNames are
					// visited; with FileNames {"a","b"}, nodes named a and b qualify.
					IEnumerable<FileNode> candidates = from d in this.QueryContext._976691184 where this.FileNames.Contains(d.Name) select d;
					var excludedNodes = this.QueryContext.__1125584296;
					foreach (var itemCatalog_itemCatalog_itemCatalog in candidates)
					{
						// A node is skipped when its own _213761316 is true, or when it has a
						// non-null _426120368 whose _213761316 is true.
						if (itemCatalog_itemCatalog_itemCatalog._213761316 || (itemCatalog_itemCatalog_itemCatalog._426120368 != null && itemCatalog_itemCatalog_itemCatalog._426120368._213761316)) continue;
						bool found = false;
						// Linear scan by Name over QueryContext.__1125584296: with candidates a
						// and b and an excluded node named b, only a reaches Append.
						foreach (var excluded in excludedNodes)
						{
							if (excluded.Name == itemCatalog_itemCatalog_itemCatalog.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult appendResult;
							// Append can extend result through ref and receives the same direction
							// flag as the sort; appendResult is not read afterwards.
							itemCatalog_itemCatalog_itemCatalog._377027632.Append(ref result, this.QueryContext._566407612, out appendResult, out succeeded);
							if (!succeeded) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				// When no __1510851633 is stored, the cached _1860837233 is reused or a new
				// parameter named d is created and cached; otherwise __1510851633's own parameter
				// is taken. Expression trees bind parameters by object identity, so sharing one
				// ParameterExpression lets both bodies sit under a single lambda.
				System.Linq.Expressions.ParameterExpression parameter = (this.__1510851633 == null) ? (this._1860837233 = (this._1860837233 != null) ? this._1860837233 : System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : this.__1510851633.Parameters[0];
				// _147161953 yields both an expression form and a delegate form of this filter's
				// condition; a null filterExpression means it added no condition.
				_147161953(entry, FileNames, parameter, out filterExpression, out predicate, out succeeded);
				if (!succeeded) return null;
				if (__1510851633 != null)
				{
					if (filterExpression != null)
					{
						// Both conditions must hold: the new body is ANDed with __1510851633's
						// body and rewrapped around the shared parameter.
						System.Linq.Expressions.Expression body = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, __1510851633.Body);
						filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
						// Delegate counterpart of the combined expression, pairing predicate with
						// __1488656347 so the in-memory path applies both conditions too.
						combinedPredicate = d => predicate.Invoke(d) && this.__1488656347.Invoke(d);
					}
					else
					{
						// With no condition of its own, the stored expression and its delegate
						// __1488656347 are used as they are.
						filterExpression = __1510851633;
						predicate = this.__1488656347;
					}
				}
				if (filterExpression != null)
				{
					// An IQueryable result receives the expression so the provider can translate
					// it; an in-memory sequence uses combinedPredicate when it was built,
					// otherwise predicate.
					if (result is IQueryable<ItemType>)
						result = ((IQueryable<ItemType>)result).AsQueryable().Where<ItemType>(filterExpression);
					else result = result.Where<ItemType>((combinedPredicate != null) ? combinedPredicate : predicate);
				}
				// If filterExpression stayed null, only the ordering and any appended nodes shape
				// the result.
				return result;
			}
		}
		/// <summary>
		/// Runs the same pipeline as FlaggedFileFilter but orders by IsReadOnly, so in ascending
		/// order false sorts before true.
		/// </summary>
		public class ReadOnlyFileFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's IsReadOnly (IsReadOnly).
			protected override string[] SortFields { get { return new[] { "IsReadOnly" }; } }
			/// <summary>
			/// Names matched against QueryContext._976691184 nodes in ApplyFilter; null or empty
			/// turns appending off.
			/// </summary>
			protected string[] FileNames = null;
			public ReadOnlyFileFilter(string[] fileNames) { this.FileNames = fileNames; }
			/// <summary>
			/// The copy receives the same FileNames array instance rather than a clone, and only
			/// ParameterExpr is carried over by the initializer.
			/// </summary>
			public override IQueryCopy CreateCopy() { return new ReadOnlyFileFilter<ItemType>(this.FileNames) { ParameterExpr = ParameterExpr }; }
			public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> result = null;
				succeeded = true;
				// The direction again follows QueryContext._566407612, and the key here is
				// IsReadOnly.
				if (this.QueryContext._566407612)
				{
					if (this.Source is IQueryable<ItemType>)
						result = (from d in ((IQueryable<ItemType>)this.Source).AsQueryable() orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry10)).IsReadOnly select d);
					else result = (from d in this.Source orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry10)).IsReadOnly select d);
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
						result = (from d in ((IQueryable<ItemType>)this.Source).AsQueryable() orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry10)).IsReadOnly descending select d);
					else result = (from d in this.Source orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry10)).IsReadOnly descending select d);
				}
				if (this.QueryContext._909329986 != null)
				{
					this.QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);
					if (!succeeded) return null;
				}
				// Exclusion works as in FlaggedFileFilter: a candidate is appended only if no node
				// in __1125584296 has the same Name.
				if (this.FileNames != null && this.FileNames.Length > 0)
				{
					IEnumerable<FileNode> candidates = from d in this.QueryContext._976691184 where this.FileNames.Contains(d.Name) select d;
					var excludedNodes = this.QueryContext.__1125584296;
					foreach (var itemCatalog_itemCatalog_itemCatalog in candidates)
					{
						if (itemCatalog_itemCatalog_itemCatalog._213761316 || (itemCatalog_itemCatalog_itemCatalog._426120368 != null && itemCatalog_itemCatalog_itemCatalog._426120368._213761316)) continue;
						bool found = false;
						foreach (var excluded in excludedNodes)
						{
							if (excluded.Name == itemCatalog_itemCatalog_itemCatalog.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult appendResult;
							itemCatalog_itemCatalog_itemCatalog._377027632.Append(ref result, this.QueryContext._566407612, out appendResult, out succeeded);
							if (!succeeded) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				// Parameter chosen as in FlaggedFileFilter, so the new body and __1510851633's
				// body share one ParameterExpression.
				System.Linq.Expressions.ParameterExpression parameter = (this.__1510851633 == null) ? (this._1860837233 = (this._1860837233 != null) ? this._1860837233 : System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : this.__1510851633.Parameters[0];
				_147161953(entry, FileNames, parameter, out filterExpression, out predicate, out succeeded);
				if (!succeeded) return null;
				if (__1510851633 != null)
				{
					if (filterExpression != null)
					{
						System.Linq.Expressions.Expression body = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, __1510851633.Body);
						filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
						combinedPredicate = d => predicate.Invoke(d) && this.__1488656347.Invoke(d);
					}
					else
					{
						filterExpression = __1510851633;
						predicate = this.__1488656347;
					}
				}
				// Expression for IQueryable results, delegate for in-memory ones, keeping both
				// paths under the same conditions.
				if (filterExpression != null)
				{
					if (result is IQueryable<ItemType>)
						result = ((IQueryable<ItemType>)result).AsQueryable().Where<ItemType>(filterExpression);
					else result = result.Where<ItemType>((combinedPredicate != null) ? combinedPredicate : predicate);
				}
				return result;
			}
		}
		/// <summary>
		/// Runs the same pipeline again but orders by the entry's SortKey, so in ascending order
		/// the smallest SortKey comes first.
		/// </summary>
		public class PriorityFileFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: its SortKey, the root's VisitPriority (__1911286021).
			protected override string[] SortFields { get { return new[] { "VisitPriority" }; } }
			/// <summary>
			/// Names of FileNode entries whose contributions are appended; null or empty skips that
			/// stage.
			/// </summary>
			protected string[] FileNames = null;
			public PriorityFileFilter(string[] fileNames) { this.FileNames = fileNames; }
			/// <summary>
			/// Shares the FileNames array with the copy and carries over ParameterExpr.
			/// </summary>
			public override IQueryCopy CreateCopy() { return new PriorityFileFilter<ItemType>(this.FileNames) { ParameterExpr = ParameterExpr }; }
			public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> result = null;
				succeeded = true;
				// True gives ascending SortKey order, false descending.
				if (this.QueryContext._566407612)
				{
					if (this.Source is IQueryable<ItemType>)
						result = (from d in ((IQueryable<ItemType>)this.Source).AsQueryable() orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry10)).SortKey select d);
					else result = (from d in this.Source orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry10)).SortKey select d);
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
						result = (from d in ((IQueryable<ItemType>)this.Source).AsQueryable() orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry10)).SortKey descending select d);
					else result = (from d in this.Source orderby ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry10)).SortKey descending select d);
				}
				if (this.QueryContext._909329986 != null)
				{
					this.QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);
					if (!succeeded) return null;
				}
				if (this.FileNames != null && this.FileNames.Length > 0)
				{
					IEnumerable<FileNode> candidates = from d in this.QueryContext._976691184 where this.FileNames.Contains(d.Name) select d;
					var excludedNodes = this.QueryContext.__1125584296;
					foreach (var itemCatalog_itemCatalog_itemCatalog in candidates)
					{
						// Skipped when the node or its non-null _426120368 has _213761316 set, as
						// in the other filters.
						if (itemCatalog_itemCatalog_itemCatalog._213761316 || (itemCatalog_itemCatalog_itemCatalog._426120368 != null && itemCatalog_itemCatalog_itemCatalog._426120368._213761316)) continue;
						bool found = false;
						foreach (var excluded in excludedNodes)
						{
							if (excluded.Name == itemCatalog_itemCatalog_itemCatalog.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult appendResult;
							// Any failed Append ends ApplyFilter with null, dropping work already
							// done on result.
							itemCatalog_itemCatalog_itemCatalog._377027632.Append(ref result, this.QueryContext._566407612, out appendResult, out succeeded);
							if (!succeeded) return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				System.Linq.Expressions.ParameterExpression parameter = (this.__1510851633 == null) ? (this._1860837233 = (this._1860837233 != null) ? this._1860837233 : System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : this.__1510851633.Parameters[0];
				_147161953(entry, FileNames, parameter, out filterExpression, out predicate, out succeeded);
				if (!succeeded) return null;
				if (__1510851633 != null)
				{
					if (filterExpression != null)
					{
						System.Linq.Expressions.Expression body = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, __1510851633.Body);
						filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, parameter);
						// Combined delegate for the in-memory path, pairing this filter's
						// predicate with __1488656347.
						combinedPredicate = d => predicate.Invoke(d) && this.__1488656347.Invoke(d);
					}
					else
					{
						filterExpression = __1510851633;
						predicate = this.__1488656347;
					}
				}
				if (filterExpression != null)
				{
					if (result is IQueryable<ItemType>)
						result = ((IQueryable<ItemType>)result).AsQueryable().Where<ItemType>(filterExpression);
					else result = result.Where<ItemType>((combinedPredicate != null) ? combinedPredicate : predicate);
				}
				// Returned sequence, ordered by SortKey and possibly extended by appended nodes
				// and narrowed by the combined condition.
				return result;
			}
		}
		public partial class NullableFlagFileFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Names stored for this filter; the constructor below keeps the passed array as is,
			/// including null.
			/// </summary>
			protected string[] FileNames = null;
			public NullableFlagFileFilter(string[] fileNames) { this.FileNames = fileNames; }
			/// <summary>
			/// Copies share the same FileNames array instance, and only ParameterExpr is set by the
			/// initializer.
			/// </summary>
			public override IQueryCopy CreateCopy() { return new NullableFlagFileFilter<ItemType>(this.FileNames) { ParameterExpr = ParameterExpr }; }
		}
	}
}
