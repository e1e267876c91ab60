/*
 * Builds sorted and filtered item sequences for AudioColumns queries, and looks up single records
 * by label. ItemKeyHelper resolves one non-deleted record by label, optionally narrowed by a
 * static cached expression or predicate. The three ordered query classes share one pipeline: order
 * Source by Label, SecondaryKey or TertiaryKey in the direction given by QueryContext.OrderAsc,
 * apply the context's filter expression, append the named filter columns, and then AND a predicate
 * built from filterRecord with the instance predicate. Each filter step uses the expression form
 * while the sequence is IQueryable and the delegate form otherwise. A failing step sets OK to
 * false and returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class AudioColumns : DependencyObject, IPagedDocument
    {
		public abstract partial class ItemKeyHelper<ItemType> : AudioColumns.FilterBase where ItemType : FileRecord22
		{
			/// <summary>
			/// Returns the single non-deleted record whose Label equals label, or null if there is
			/// none. SingleOrDefault throws if two or more records match. Both in-memory branches
			/// return null without searching while FileSystemSyncView.IsInitialized is true; the
			/// IQueryable branch does not check that flag.
			/// </summary>
			public override FileRecord22 ResolveItem(string label)
			{
				// ItemType is constrained to the FileRecord22 class, so default is null, and that
				// null is returned when nothing matches.
				ItemType item = default(ItemType);
				if (CachedExpression == null)
				{
					if (FileSystemSyncView.IsInitialized)
						return null;
					var ds = Source.Where(d => d.Label == label && d.Deleted == false);
					item = ds.SingleOrDefault();
				}
				else
				{
					// The expression tree is used only when Source is IQueryable, so the provider
					// can translate CachedExpression. Otherwise the compiled CachedPredicate is
					// applied in memory.
					if (Source is IQueryable<ItemType>)
					{
						item = ((IQueryable<ItemType>)Source.AsQueryable())
							.Where(d => d.Label == label && !d.Deleted)
							.Where(CachedExpression)
							.SingleOrDefault();
					}
					else
					{
						if (FileSystemSyncView.IsInitialized)
							return null;
						var ds = Source.Where(d => d.Label == label && d.Deleted == false).Where(CachedPredicate);
						item = ds.SingleOrDefault();
					}
				}
				return (FileRecord22)item;
			}

			private static FilterExpression defaultRootTerm = new AudioCriteria();
			/// <summary>
			/// Static fields in a generic class are shared by all instances of the same closed
			/// ItemType, and each ItemType has its own copy of these caches.
			/// </summary>
			protected static Dictionary<FilterExpression, ArrayList> SortCache = new Dictionary<FilterExpression, ArrayList>();
			protected static Dictionary<string, ArrayList> NameCache = new Dictionary<string, ArrayList>();
			/// <summary>
			/// Whether this is null decides which branch ResolveItem takes. Null means the lookup
			/// matches on label and deleted state alone.
			/// </summary>
			protected static Expression<Func<ItemType, bool>> CachedExpression = null;
			protected static Func<ItemType, bool> CachedPredicate = null;
		}

		public class OrderedFilterQuery<ItemType> : ItemKeyHelper<ItemType> where ItemType : FileRecord22
		{
			/// <summary>
			/// The key selectors are created on first use, once per ItemType, and then reused, so
			/// the in-memory OrderBy calls do not build a new delegate each time.
			/// </summary>
			private static Func<ItemType, string> ascendingKey;
			private static Func<ItemType, string> descendingKey;
			/// <summary>
			/// Holds the column names passed to the constructor. Calling the constructor with no
			/// arguments gives an empty array, and an empty array skips the column-append loop.
			/// </summary>
			protected string[] FilterNames = null;
			
			public OrderedFilterQuery(params string[] filter)
			{
				FilterNames = filter;
			}

			public override IQueryCopy CloneQuery()
			{
				// The clone shares the same FilterNames array reference and copies ParameterExpr.
				// Query state such as the cached filters is not carried over.
				return new OrderedFilterQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
			
			/// <summary>
			/// Returns a lazy sequence: nothing runs against Source until the caller enumerates it.
			/// Ordering comes first, so the appended columns and filters build on the primary Label
			/// order. When OK comes back false, the result is null.
			/// </summary>
			public override IEnumerable<ItemType> EnumerateItems(FileRecord22 filterRecord, out bool OK)
			{
				IEnumerable<ItemType> Cache;
				AppendResult Appended;
				Expression<Func<ItemType, bool>> FuncFilter;
				Func<ItemType, bool> QueryFilter;
				Func<ItemType, bool> CombinedFilter;
				ParameterExpression xParam;
				
				OK = true;

				if (QueryContext.OrderAsc)
				{
					if (Source is IQueryable<ItemType>)
					{
						// The key is written inline as a lambda so it stays an expression tree
						// that the IQueryable provider can translate.
						Cache = ((IQueryable<ItemType>)Source.AsQueryable())
							.OrderBy(d => d.Label);
					}
					else
					{
						if (ascendingKey == null) ascendingKey = d => d.Label;
						Cache = Source.OrderBy(ascendingKey);
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						Cache = ((IQueryable<ItemType>)Source.AsQueryable())
							.OrderByDescending(d => d.Label);
					}
					else
					{
						if (descendingKey == null) descendingKey = d => d.Label;
						Cache = Source.OrderByDescending(descendingKey);
					}

				}
				
				// ExpressionFilter may replace Cache through ref. If it reports failure, the
				// method stops before any column append or predicate is applied.
				if (QueryContext.FilterExpression != null)
				{
					QueryContext.FilterExpression.AuxiliaryX.ExpressionFilter<ItemType>(ref Cache, out OK);
					if (!OK)
						return null;
				}

				if (FilterNames != null && FilterNames.Length > 0)
				{
					// Picks the definition columns whose name is in FilterNames. SDCs is checked
					// by name to skip columns already listed there.
					IEnumerable<FileNode> ACs = QueryContext.FileSystemDefCs.Where(d => FilterNames.Contains(d.Name));
					FileNode[] SDCs = QueryContext.FileSystemDCs;

					foreach (FileNode DC in ACs)
					{
						// Primary-key columns, and columns whose BrotherX is a primary key, are
						// never appended. Example: FilterNames {"A","B"}, where FileSystemDCs
						// contains "B" and neither column is a key; only "A" reaches Append.
						if (DC.IsPrimaryKey || (DC.BrotherX != null && DC.BrotherX.IsPrimaryKey))
							continue;

						bool Identified = false;
						foreach (FileNode SDC in SDCs)
						{
							if (SDC.Name == DC.Name)
							{
								Identified = true;
								break;
							}
						}

						if (!Identified)
						{
							// Append receives the current direction so the added column follows
							// the same ascending or descending order as the primary key.
							DC.AuxiliaryX.Append<ItemType>(ref Cache, QueryContext.OrderAsc, out Appended, out OK);
							if (!OK)
								return null;
						}
					}
				}

				FuncFilter = null; QueryFilter = null; CombinedFilter = null;
				// The predicate built below must use the same ParameterExpression as
				// predicateExpression. Otherwise the AndAlso lambda would refer to an unbound
				// parameter and fail when it is compiled or translated.
				if (predicateExpression != null)
					xParam = predicateExpression.Parameters[0];
				else
				{
					// The fallback parameter is created once and stored, so later calls reuse the
					// same parameter object.
					if (parameter == null)
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					xParam = parameter;
				}
					
				// Builds both an expression form and a delegate form of the filter from
				// filterRecord, for the names in FilterNames.
				BuildPredicate(filterRecord, FilterNames, xParam, out FuncFilter, out QueryFilter, out OK);
				if (!OK)
					return null;
	
				if (predicateExpression != null)
				{
					if (FuncFilter != null)
					{
						// Joins the record filter and the instance predicate into one lambda over
						// xParam, so an IQueryable provider receives a single Where.
						Expression<Func<ItemType, bool>> TFilter = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(FuncFilter.Body, predicateExpression.Body), new[] { xParam } );
						FuncFilter = TFilter;
						// This is the delegate twin of TFilter, used when Cache is not IQueryable.
						CombinedFilter = d => QueryFilter(d) && predicate(d);
					}
					else
					{
						// When BuildPredicate produced no filter, the instance predicate alone is
						// applied, in both its expression and delegate forms.
						FuncFilter = predicateExpression;
						QueryFilter = predicate;
					}
				}

				// If neither a record filter nor an instance predicate exists, Cache is returned
				// only ordered and filtered by the earlier steps.
				if (FuncFilter != null)
				{
					// Checks the current Cache rather than Source, because the earlier
					// ExpressionFilter and Append steps may have changed what kind of sequence it
					// is.
					if (Cache is IQueryable<ItemType>)
						Cache = Cache.AsQueryable().Where(FuncFilter);
					else
						Cache = Cache.Where(CombinedFilter != null ? CombinedFilter : QueryFilter);
				}
				
				return Cache;
			}
		}

		/// <summary>
		/// Runs the same pipeline as OrderedFilterQuery, except that the primary ordering is by
		/// SecondaryKey.
		/// </summary>
		public class SecondaryOrderedQuery<ItemType> : ItemKeyHelper<ItemType> where ItemType : FileRecord22
		{
			private static Func<ItemType, string> secondaryAscendingKey;
			private static Func<ItemType, string> secondaryDescendingKey;
			protected string[] SecondaryFilterNames = null;
			
			public SecondaryOrderedQuery(params string[] filter)
			{
				SecondaryFilterNames = filter;
			}

			public override IQueryCopy CloneQuery()
			{
				// The clone shares the SecondaryFilterNames array and copies ParameterExpr.
				return new SecondaryOrderedQuery<ItemType>(SecondaryFilterNames) { ParameterExpr = ParameterExpr };
			}
			
			/// <summary>
			/// Returns null with OK set to false at the first failing filter or append step.
			/// Otherwise it returns a deferred sequence ordered first by SecondaryKey.
			/// </summary>
			public override IEnumerable<ItemType> EnumerateItems(FileRecord22 filterRecord, out bool OK)
			{
				IEnumerable<ItemType> Cache;
				AppendResult Appended;
				Expression<Func<ItemType, bool>> FuncFilter;
				Func<ItemType, bool> QueryFilter;
				Func<ItemType, bool> CombinedFilter;
				ParameterExpression xParam;
				
				OK = true;

				if (QueryContext.OrderAsc)
				{
					if (Source is IQueryable<ItemType>)
					{
						// Kept as an inline lambda so an IQueryable source can translate the
						// SecondaryKey ordering.
						Cache = ((IQueryable<ItemType>)Source.AsQueryable())
							.OrderBy(d => d.SecondaryKey);
					}
					else
					{
						if (secondaryAscendingKey == null) secondaryAscendingKey = d => d.SecondaryKey;
						Cache = Source.OrderBy(secondaryAscendingKey);
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						Cache = ((IQueryable<ItemType>)Source.AsQueryable())
							.OrderByDescending(d => d.SecondaryKey);
					}
					else
					{
						if (secondaryDescendingKey == null) secondaryDescendingKey = d => d.SecondaryKey;
						Cache = Source.OrderByDescending(secondaryDescendingKey);
					}

				}
				
				if (QueryContext.FilterExpression != null)
				{
					QueryContext.FilterExpression.AuxiliaryX.ExpressionFilter<ItemType>(ref Cache, out OK);
					if (!OK)
						return null;
				}

				// Non-key columns named here that are not already in FileSystemDCs are appended
				// after the SecondaryKey ordering.
				if (SecondaryFilterNames != null && SecondaryFilterNames.Length > 0)
				{
					IEnumerable<FileNode> ACs = QueryContext.FileSystemDefCs.Where(d => SecondaryFilterNames.Contains(d.Name));
					FileNode[] SDCs = QueryContext.FileSystemDCs;

					foreach (FileNode DC in ACs)
					{
						if (DC.IsPrimaryKey || (DC.BrotherX != null && DC.BrotherX.IsPrimaryKey))
							continue;

						bool Identified = false;
						foreach (FileNode SDC in SDCs)
						{
							if (SDC.Name == DC.Name)
							{
								Identified = true;
								break;
							}
						}

						if (!Identified)
						{
							DC.AuxiliaryX.Append<ItemType>(ref Cache, QueryContext.OrderAsc, out Appended, out OK);
							if (!OK)
								return null;
						}
					}
				}

				FuncFilter = null; QueryFilter = null; CombinedFilter = null;
				// Reusing predicateExpression's parameter keeps the combined AndAlso lambda at the
				// next step bound to a single parameter.
				if (predicateExpression != null)
					xParam = predicateExpression.Parameters[0];
				else
				{
					if (parameter == null)
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					xParam = parameter;
				}
					
				BuildPredicate(filterRecord, SecondaryFilterNames, xParam, out FuncFilter, out QueryFilter, out OK);
				if (!OK)
					return null;
	
				if (predicateExpression != null)
				{
					if (FuncFilter != null)
					{
						Expression<Func<ItemType, bool>> TFilter = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(FuncFilter.Body, predicateExpression.Body), new[] { xParam } );
						FuncFilter = TFilter;
						CombinedFilter = d => QueryFilter(d) && predicate(d);
					}
					else
					{
						FuncFilter = predicateExpression;
						QueryFilter = predicate;
					}
				}

				if (FuncFilter != null)
				{
					if (Cache is IQueryable<ItemType>)
						Cache = Cache.AsQueryable().Where(FuncFilter);
					else
						Cache = Cache.Where(CombinedFilter != null ? CombinedFilter : QueryFilter);
				}
				
				return Cache;
			}
		}

		/// <summary>
		/// Runs the same pipeline as OrderedFilterQuery, except that the primary ordering is by
		/// TertiaryKey.
		/// </summary>
		public class TertiaryOrderedQuery<ItemType> : ItemKeyHelper<ItemType> where ItemType : FileRecord22
		{
			private static Func<ItemType, string> tertiaryAscendingKey;
			private static Func<ItemType, string> tertiaryDescendingKey;
			protected string[] TertiaryFilterNames = null;
			
			public TertiaryOrderedQuery(params string[] filter)
			{
				TertiaryFilterNames = filter;
			}

			public override IQueryCopy CloneQuery()
			{
				// The clone shares the TertiaryFilterNames array and copies ParameterExpr.
				return new TertiaryOrderedQuery<ItemType>(TertiaryFilterNames) { ParameterExpr = ParameterExpr };
			}
			
			/// <summary>
			/// Returns null with OK set to false at the first failing step. Otherwise it returns a
			/// deferred sequence ordered first by TertiaryKey.
			/// </summary>
			public override IEnumerable<ItemType> EnumerateItems(FileRecord22 filterRecord, out bool OK)
			{
				IEnumerable<ItemType> Cache;
				AppendResult Appended;
				Expression<Func<ItemType, bool>> FuncFilter;
				Func<ItemType, bool> QueryFilter;
				Func<ItemType, bool> CombinedFilter;
				ParameterExpression xParam;
				
				OK = true;

				if (QueryContext.OrderAsc)
				{
					if (Source is IQueryable<ItemType>)
					{
						// Kept as an inline lambda so an IQueryable source can translate the
						// TertiaryKey ordering.
						Cache = ((IQueryable<ItemType>)Source.AsQueryable())
							.OrderBy(d => d.TertiaryKey);
					}
					else
					{
						if (tertiaryAscendingKey == null) tertiaryAscendingKey = d => d.TertiaryKey;
						Cache = Source.OrderBy(tertiaryAscendingKey);
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						Cache = ((IQueryable<ItemType>)Source.AsQueryable())
							.OrderByDescending(d => d.TertiaryKey);
					}
					else
					{
						if (tertiaryDescendingKey == null) tertiaryDescendingKey = d => d.TertiaryKey;
						Cache = Source.OrderByDescending(tertiaryDescendingKey);
					}

				}
				
				if (QueryContext.FilterExpression != null)
				{
					QueryContext.FilterExpression.AuxiliaryX.ExpressionFilter<ItemType>(ref Cache, out OK);
					if (!OK)
						return null;
				}

				// Non-key columns named here that are not already in FileSystemDCs are appended
				// after the TertiaryKey ordering.
				if (TertiaryFilterNames != null && TertiaryFilterNames.Length > 0)
				{
					IEnumerable<FileNode> ACs = QueryContext.FileSystemDefCs.Where(d => TertiaryFilterNames.Contains(d.Name));
					FileNode[] SDCs = QueryContext.FileSystemDCs;

					foreach (FileNode DC in ACs)
					{
						if (DC.IsPrimaryKey || (DC.BrotherX != null && DC.BrotherX.IsPrimaryKey))
							continue;

						bool Identified = false;
						foreach (FileNode SDC in SDCs)
						{
							if (SDC.Name == DC.Name)
							{
								Identified = true;
								break;
							}
						}

						if (!Identified)
						{
							DC.AuxiliaryX.Append<ItemType>(ref Cache, QueryContext.OrderAsc, out Appended, out OK);
							if (!OK)
								return null;
						}
					}
				}

				FuncFilter = null; QueryFilter = null; CombinedFilter = null;
				// Reusing predicateExpression's parameter keeps the combined AndAlso lambda bound
				// to a single parameter.
				if (predicateExpression != null)
					xParam = predicateExpression.Parameters[0];
				else
				{
					if (parameter == null)
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					xParam = parameter;
				}
					
				BuildPredicate(filterRecord, TertiaryFilterNames, xParam, out FuncFilter, out QueryFilter, out OK);
				if (!OK)
					return null;
	
				if (predicateExpression != null)
				{
					if (FuncFilter != null)
					{
						Expression<Func<ItemType, bool>> TFilter = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(FuncFilter.Body, predicateExpression.Body), new[] { xParam } );
						FuncFilter = TFilter;
						CombinedFilter = d => QueryFilter(d) && predicate(d);
					}
					else
					{
						FuncFilter = predicateExpression;
						QueryFilter = predicate;
					}
				}

				if (FuncFilter != null)
				{
					// Uses the expression filter when Cache is still IQueryable, and the delegate
					// filter otherwise.
					if (Cache is IQueryable<ItemType>)
						Cache = Cache.AsQueryable().Where(FuncFilter);
					else
						Cache = Cache.Where(CombinedFilter != null ? CombinedFilter : QueryFilter);
				}
				
				return Cache;
			}
		}

		public partial class CloneOnlyQuery<ItemType> : ItemKeyHelper<ItemType> where ItemType : FileRecord22
		{
			/// <summary>
			/// Like the key selectors of the ordered queries, these static fields are shared across
			/// all instances for the same ItemType.
			/// </summary>
			private static Func<ItemType, string> ascNameSelector;
			private static Func<ItemType, string> cloneDescendingKey;
			protected string[] CloneFilterNames = null;
			
			/// <summary>
			/// Stores the given column names. Calling it with no arguments gives an empty array
			/// rather than null.
			/// </summary>
			public CloneOnlyQuery(params string[] filter)
			{
				CloneFilterNames = filter;
			}

			public override IQueryCopy CloneQuery()
			{
				// The clone shares the CloneFilterNames array and copies ParameterExpr.
				return new CloneOnlyQuery<ItemType>(CloneFilterNames) { ParameterExpr = ParameterExpr };
			}
		}
    }
}
