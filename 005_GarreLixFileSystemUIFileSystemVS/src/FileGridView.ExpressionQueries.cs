/*
 * Builds and runs grid queries over FileRecord sources, either as expression trees for IQueryable
 * sources or as delegates for in-memory ones. ResetCache stacks a shared filter in static
 * per-ItemType state, and SetKey combines a per-key filter with it and caches the expression, text
 * and compiled delegate. Execute then orders by __390303800, applies the sort column's sorter,
 * appends sorts for the selected columns and ANDs the BuildFilter result onto FilterExpression.
 * ResetCache clears QueryCache, so SetKey should be called again afterwards to pick up the new
 * shared filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
#pragma warning disable 1591
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region FileGridView Class
	public partial class FileGridView : System.Windows.DependencyObject, IPagedDocument
	{
		#region ColumnFilteredQuery Class
		/// <summary>
		/// Query whose extra sorting and filtering is limited to the columns named in ColumnNames.
		/// </summary>
		public class ColumnFilteredQuery<ItemType> : FileGridView.ExpressionQueryProvider<ItemType> where ItemType : FileRecord
		{
			/// <summary>
			/// A null or empty array skips the column-sort step in Execute and is passed on to
			/// BuildFilter as it is.
			/// </summary>
			protected string[] ColumnNames = null;
			public ColumnFilteredQuery(string[] columnNames) : base()
			{
				this.ColumnNames = columnNames;
			}
			#region Clone
			public override IQueryCopy Clone()
			{
				// The clone shares the same ColumnNames array reference and ParameterExpr, so
				// filters built from either copy use one parameter.
				return new ColumnFilteredQuery<ItemType>(this.ColumnNames) {
					ParameterExpr = this.ParameterExpr
				};
			}
			#endregion
			#region Execute
			/// <summary>
			/// Returns null with success false as soon as the sorter, an appended sort or
			/// BuildFilter fails; otherwise it returns the ordered and filtered sequence.
			/// </summary>
			public override IEnumerable<ItemType> Execute(FileRecord record, out bool success)
			{
				IEnumerable<ItemType> __result;
				success = true;
				// Order
				if (QueryContext.SortAscending)
				{
					// IQueryable sources get an expression-tree key selector so the provider can
					// translate the ordering; other sources fall back to LINQ to Objects.
					if (this.Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> sourceQ = this.Source.AsQueryable<ItemType>();
						ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
						MemberExpression prop = Expression.Property(param, typeof(FileRecord).GetMethod("get___390303800"));
						__result = sourceQ.OrderBy(Expression.Lambda<Func<ItemType, string>>(prop, new ParameterExpression[] { param}));
					}
					else
					{
						__result = from d in this.Source orderby d.__390303800 select d;
					}
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> sourceQ = this.Source.AsQueryable<ItemType>();
						ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
						MemberExpression prop = Expression.Property(param, typeof(FileRecord).GetMethod("get___390303800"));
						__result = sourceQ.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(prop, new ParameterExpression[] { param}));
					}
					else
					{
						__result = from d in this.Source orderby d.__390303800 descending select d;
					}
				}
				// SortHandler
				if (QueryContext.SortColumn != null)
				{
					// The sorter rewrites __result in place, after the __390303800 ordering.
					QueryContext.SortColumn.Sorter.Apply(ref __result, out success);
					if (!success) return null;
				}
				// ColumnFilter
				if (this.ColumnNames != null && this.ColumnNames.Length > 0)
				{
					// Keeps only grid columns whose Name appears in ColumnNames; with ColumnNames
					// ["FileID"], only the FileID column is appended.
					IEnumerable<FileNode> selectedColumns = from d
						in QueryContext.Columns
						where Array.Exists<string>(
							this.ColumnNames, e => e == d.Name)
						select d;
					FileNode[] sortColumns = QueryContext.SortColumns;
					foreach (FileNode rm in selectedColumns)
					{
						// Virtual columns, and columns whose AuxiliaryProperty is virtual, get no
						// sort appended.
						if (rm.IsVirtual || rm.AuxiliaryProperty != null && rm.AuxiliaryProperty.IsVirtual) continue;
						bool bHasFlag = false;
						// A column already in SortColumns is skipped so it is not ordered twice.
						foreach (FileNode hs in sortColumns)
						{
							if (hs.Name == rm.Name) { bHasFlag = true; break; }
						}
						if (!bHasFlag)
						{
							AppendResult appendResult;
							rm.Sorter.Append<ItemType>(ref __result, QueryContext.SortAscending, out appendResult, out success);
							if (!success) return null;
						}
					}
				}
				// Filter
				Expression<Func<ItemType, bool>> filter = null;
				ParameterExpression param2;
				// Reusing FilterExpression's own parameter lets the two bodies be joined with
				// AndAlso below; bodies built on different parameter objects would leave one
				// parameter unbound.
				if (this.FilterExpression != null) param2 = this.FilterExpression.Parameters[0];
				else
				{
					// The parameter is created once and kept, so later Execute calls and clones
					// share it.
					if (parameterExpr == null)
						parameterExpr = Expression.Parameter(typeof(ItemType), "d");
					param2 = parameterExpr;
				}
				Func<ItemType, bool> filterDel = null;
				Func<ItemType, bool> combinedDel = null;
				BuildFilter(record, this.ColumnNames, param2, out filter, out filterDel, out success);
				if (!success) return null;
				// MergeFilter
				if (this.FilterExpression != null)
				{
					if (filter != null)
					{
						// Both bodies use param2, so the merged lambda binds every reference to d.
						BinaryExpression _exp1 = Expression.AndAlso(filter.Body, this.FilterExpression.Body);
						filter = Expression.Lambda<Func<ItemType, bool>>(
							_exp1, new ParameterExpression[] { param2 });
						// In-memory sources use this delegate pair instead of compiling the merged
						// expression.
						combinedDel = (d) => filterDel.Invoke(d) && this.CompiledFilter.Invoke(d);
					}
					else { filter = this.FilterExpression; filterDel = this.CompiledFilter; }
				}
				if (filter != null)
				{
					// A queryable result keeps the filter as an expression; anything else runs the
					// delegate in memory.
					if (__result is IQueryable<ItemType>) __result = ((IQueryable<ItemType>)__result).Where(filter);
					else __result = __result.Where(combinedDel != null ? combinedDel : filterDel);
				}
				return __result;
			}
			#endregion
		}
		#endregion ColumnFilteredQuery Class
		#region AscendingFirstStringQuery Class
		public partial class AscendingFirstStringQuery<ItemType> : FileGridView.ExpressionQueryProvider<ItemType> where ItemType : FileRecord
		{
			/// <summary>
			/// Column names passed on by Clone.
			/// </summary>
			protected string[] ColumnNames = null;
			public AscendingFirstStringQuery(string[] columnNames) : base()
			{
				this.ColumnNames = columnNames;
			}
			#region Clone
			public override IQueryCopy Clone()
			{
				return new AscendingFirstStringQuery<ItemType>(this.ColumnNames) {
					ParameterExpr = this.ParameterExpr
				};
			}
			#endregion
		}
		#endregion AscendingFirstStringQuery Class
		#region ExpressionQueryProvider Class
		public abstract partial class ExpressionQueryProvider<ItemType> : FileGridView.QueryProvider where ItemType : FileRecord
		{
			#region Static Variables ...
			/// <summary>
			/// Cache slot used by SetKey when it is given a null key.
			/// </summary>
			private static FilterExpression DefaultKey = new MediaCriteria2();
			/// <summary>
			/// Static fields are separate for each closed ItemType, so each record type has its own
			/// caches and shared filter.
			/// </summary>
			protected static Dictionary<FilterExpression, ArrayList> QueryCache = 
				new Dictionary<FilterExpression, ArrayList>();
			protected static Dictionary<string, ArrayList> StringQueryCache = 
				new Dictionary<string, ArrayList>();
			/// <summary>
			/// Set and extended only by ResetCache; SetKey reuses its parameter and body.
			/// </summary>
			protected static Expression<Func<ItemType, bool>> SharedFilter = null;
			protected static Func<ItemType, bool> SharedCompiledFilter = null;
			#endregion Static Variables ...

			#region FormatColumn
			/// <summary>
			/// Returns the member path of a known column, with "_2049591891." in front when Prefix
			/// is set. With Path "Parent." and no Prefix, "FileID" gives "Parent.__390303800".
			/// Unknown columns return "" with handled false.
			/// </summary>
			public override string FormatColumn(RecordBase item, FileNode column, bool Prefix, ref int index, ref bool used, out bool hasValue, out bool handled)
			{
				hasValue = true; handled = true;
				ItemType record = this.ResolvePath(item, column.AuxiliaryProperty != null ? column.AuxiliaryProperty.IsVirtual : false);
				string filter;
				switch (column.Name)
				{
					case "FileID":
					{
						used = true;
						filter = Prefix ? "_2049591891." + Path + "__390303800" : Path + "__390303800";
						break;
					}
					case "MediaUri":
					{
						used = true;
						filter = Prefix ? "_2049591891." + Path + "__1393520307" : Path + "__1393520307";
						break;
					}
					case "MediaCopyright":
					{
						used = true;
						// A null value returns the literal "null" with hasValue false, in place of
						// a path.
						if (record.__147452562 == null) { hasValue = false; filter = "null"; break; }
						filter = Prefix ? "_2049591891." + Path + "__147452562" : Path + "__147452562";
						break;
					}
					case "MediaDescription":
					{
						used = true;
						if (record._1679200658 == null) { hasValue = false; filter = "null"; break; }
						filter = Prefix ? "_2049591891." + Path + "_1679200658" : Path + "_1679200658";
						break;
					}
					case "MediaRating":
					{
						used = true;
						if (!record.__592675569.HasValue) { hasValue = false; filter = "null"; break; }
						filter = Prefix ? "_2049591891." + Path + "__592675569" : Path + "__592675569";
						break;
					}
					default:
					{
						handled = false;
						filter = ""; break;
					}
				}
				return (filter);
			}
			#endregion
			/// <summary>
			/// Follows Path by reflection from item. With Path "A.B.", last false reads A and then
			/// B off its value, while last true reads only B, directly on item. A blank Path
			/// returns item itself.
			/// </summary>
			protected ItemType ResolvePath(RecordBase item, bool last)
			{
				if (Path.Trim() == "") return (object)item as ItemType;
				// TrimEnd removes the trailing dot so Split leaves no empty last segment.
				string[] parts = (Path.TrimEnd('.')).Split('.');
				object value = item;
				if (last)
				{
					System.Reflection.PropertyInfo prop = value.GetType().
						GetProperty(parts[parts.Length - 1]);
					value = prop.GetValue(value, null);
				}
				else
				{
					for (int i = 0; i < parts.Length; i++)
					{
						System.Reflection.PropertyInfo prop = value.
							GetType().GetProperty(parts[i]);
						value = prop.GetValue(value, null);
					}
				}
				return value as ItemType;
			}

			#region SetKey
			public void SetKey(FilterExpression key)
			{
				SetKey(key, false);
			}
			/// <summary>
			/// Looks up the filter for key in QueryCache and builds it on a miss; reset rebuilds it
			/// and replaces the cached entry.
			/// </summary>
			public void SetKey(FilterExpression key, bool reset)
			{
				this.CacheKey = key;
				ArrayList _new_filter;
				FilterExpression _key = key != null ? key : ExpressionQueryProvider<ItemType>.DefaultKey;
				if (reset || !ExpressionQueryProvider<ItemType>.QueryCache.TryGetValue(_key, out _new_filter))
				{
					_new_filter = new ArrayList();
					Expression<Func<ItemType, bool>> ___filter;
					ParameterExpression param;
					Expression body;
					if (key != null)
					{
						// Uses SharedFilter's parameter when there is one, so the key body can be
						// merged with the shared body.
						param = ExpressionQueryProvider<ItemType>.SharedFilter == null ?
							Expression.Parameter(typeof(ItemType), "d") :
							ExpressionQueryProvider<ItemType>.SharedFilter.Parameters[0];
						body = key.ToExpression(param, out FilterText);
						Expression expr = body;
						___filter = Expression.Lambda<Func<ItemType, bool>>(expr, new [] { param });
					}
					else
					{
						___filter = null;
					}
					// With no shared filter, the key filter is used alone and may be null.
					if (ExpressionQueryProvider<ItemType>.SharedFilter == null)
					{
						FilterExpression = ___filter;
						CompiledFilter = FilterExpression == null ? null : FilterExpression.Compile();
					}
					else if (___filter != null)
					{
						ParameterExpression param1 = ExpressionQueryProvider<ItemType>.SharedFilter.Parameters[0];
						// Records whose __1267499714 is false pass the shared part whatever
						// SharedFilter says; the key filter must still hold.
						UnaryExpression exp3 = Expression.Not(Expression.PropertyOrField(param1, "__1267499714"));
						BinaryExpression exp4 = Expression.OrElse(exp3, ExpressionQueryProvider<ItemType>.SharedFilter.Body);
						FilterExpression = Expression.Lambda<Func<ItemType, bool>>(
							Expression.AndAlso(exp4, ___filter.Body), new ParameterExpression[] { param1 });
						CompiledFilter = FilterExpression.Compile();
					}
					else
					{
						// With no key filter, only the __1267499714 / shared-filter test is kept.
						ParameterExpression param1 = ExpressionQueryProvider<ItemType>.SharedFilter.Parameters[0];
						UnaryExpression exp3 = Expression.Not(Expression.PropertyOrField(param1, "__1267499714"));
						BinaryExpression alternative = Expression.OrElse(exp3, ExpressionQueryProvider<ItemType>.SharedFilter.Body);
						FilterExpression = Expression.Lambda<Func<ItemType, bool>>(alternative, new ParameterExpression[] { param1 });
						CompiledFilter = FilterExpression.Compile();
					}
					// The read-back below depends on this order: expression, text, compiled
					// delegate.
					_new_filter.Add(FilterExpression);
					_new_filter.Add(FilterText);
					_new_filter.Add(CompiledFilter);
					if ((reset && ExpressionQueryProvider<ItemType>.QueryCache.ContainsKey(_key))) ExpressionQueryProvider<ItemType>.QueryCache[_key] = _new_filter;
					else ExpressionQueryProvider<ItemType>.QueryCache.Add(_key, _new_filter);
				}
				else
				{
					FilterExpression = (Expression<Func<ItemType, bool>>)_new_filter[0];
					FilterText = (string)_new_filter[1];
					CompiledFilter = (Func<ItemType, bool>)_new_filter[2];
				}
				// LastKey keeps the key as given, which may be null, not DefaultKey.
				LastKey = key;
			}
			#endregion
			#region ResetCache
			/// <summary>
			/// A null key drops the shared filter and clears QueryCache. A non-null key
			/// clears QueryCache, because each cached entry has the old shared filter built into
			/// it. Repeated calls AND each new key onto the existing shared filter instead of
			/// replacing it.
			/// </summary>
			public static string ResetCache(FilterExpression key)
			{
				if (key == null)
				{
					FileGridView.ExpressionQueryProvider<ItemType>.SharedFilter = null;
					FileGridView.ExpressionQueryProvider<ItemType>.SharedCompiledFilter = null;
					if (FileGridView.ExpressionQueryProvider<ItemType>.QueryCache != null) FileGridView.ExpressionQueryProvider<ItemType>.QueryCache.Clear();
					return "";
				}
				if (FileGridView.ExpressionQueryProvider<ItemType>.QueryCache != null) FileGridView.ExpressionQueryProvider<ItemType>.QueryCache.Clear();
				string filter;
				ParameterExpression param;
				Expression body;
				if (FileGridView.ExpressionQueryProvider<ItemType>.SharedFilter == null)
				{
					param = Expression.Parameter(typeof(ItemType), "d");
					body = key.ToExpression(param, true, out filter);
					FileGridView.ExpressionQueryProvider<ItemType>.SharedFilter = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { param });
					FileGridView.ExpressionQueryProvider<ItemType>.SharedCompiledFilter = FileGridView.ExpressionQueryProvider<ItemType>.SharedFilter.Compile();
				}
				else
				{
					param = FileGridView.ExpressionQueryProvider<ItemType>.SharedFilter.Parameters[0];
					body = key.ToExpression(param, true, out filter);
					Expression ret = Expression.AndAlso(FileGridView.ExpressionQueryProvider<ItemType>.SharedFilter.Body, body);
					FileGridView.ExpressionQueryProvider<ItemType>.SharedFilter = Expression.Lambda<Func<ItemType, bool>>(ret, new ParameterExpression[] { param });
					FileGridView.ExpressionQueryProvider<ItemType>.SharedCompiledFilter = FileGridView.ExpressionQueryProvider<ItemType>.SharedFilter.Compile();
				}
				return filter;
			}
			#endregion
			/// <summary>
			/// Removes the entry stored under key itself; an entry for a null key is stored under
			/// DefaultKey.
			/// </summary>
			public void RemoveCacheEntry(FilterExpression key)
			{
				ExpressionQueryProvider<ItemType>.QueryCache.Remove(key);
			}
			#region CountRecords
			/// <summary>
			/// Counts with FilterExpression on IQueryable sources and CompiledFilter otherwise.
			/// </summary>
			public int CountRecords()
			{
				int retval;
				try
				{
					if (this.FilterExpression == null)
					{
						if (this.Source is IQueryable<ItemType>) retval = (from d in this.Source.AsQueryable() select d).Count();
						else retval = (from d in this.Source select d).Count();
					}
					else
					{
						if (this.Source is IQueryable<ItemType>) retval = (from d in this.Source.AsQueryable() select d).Where(this.FilterExpression).Count();
						else retval = (from d in this.Source select d).Where(this.CompiledFilter).Count();
					}
				}
				catch (Exception e)
				{
					System.Windows.MessageBox.Show(e.Message);
					retval = 0;
				}
				return retval;
			}
			#endregion
			#region Table Insert & Delete
			/// <summary>
			/// Does nothing unless CanWrite is set. Table sources queue the insert for the next
			/// submit, List sources change at once, and any other source is left unchanged.
			/// </summary>
			public void InsertOnSubmit(ItemType item)
			{
				if (this.CanWrite)
				{ 
					if (this.Source is Table<ItemType>) (this.Source as Table<ItemType>).InsertOnSubmit(item);
					else if (this.Source is List<ItemType>) (this.Source as List<ItemType>).Add(item);
				}
			}
			public void RemoveOnSubmit(ItemType item)
			{
				if (this.CanWrite)
				{
					if (this.Source is Table<ItemType>) (this.Source as Table<ItemType>).DeleteOnSubmit(item);
					else if (this.Source is List<ItemType>) (this.Source as List<ItemType>).Remove(item);
				}
			}
			/// <summary>
			/// The item is added only when the EntitySet already has loaded or assigned values;
			/// otherwise nothing happens.
			/// </summary>
			public void AddToEntitySet(ItemType item)
			{
				if (this.Source is EntitySet<ItemType>)
				{
					EntitySet<ItemType> hs = this.Source as EntitySet<ItemType>;
					if (hs.HasLoadedOrAssignedValues) hs.Add(item);
				}
			}
			public void RemoveFromEntitySet(ItemType item)
			{
				if (this.Source is EntitySet<ItemType>)
				{
					EntitySet<ItemType> hs = this.Source as EntitySet<ItemType>;
					if (hs.HasLoadedOrAssignedValues) hs.Remove(item);
				}
			}
			#endregion
			#region FindDataEntry
			/// <summary>
			/// Matches __390303800 against fileId and skips records with _52993035 set.
			/// SingleOrDefault returns null when nothing matches and throws when more than one
			/// record does.
			/// </summary>
			public override FileRecord FindDataEntry(string fileId)
			{
				ItemType retval = default(ItemType);
				if (ExpressionQueryProvider<ItemType>.SharedFilter == null)
				{
					// Once FileSystemSyncView is initialized, non-queryable sources return null
					// without a search.
					if (FileSystemSyncView.IsInitialized && !(this.Source is IQueryable<ItemType>)) return null;
					retval = (from d 
						in this.Source where d.__390303800 == fileId && !d._52993035 select d) .SingleOrDefault();
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> sourceQ = this.Source.AsQueryable<ItemType>();
						// SharedFilter is applied only on the queryable path; the in-memory path
						// below does not apply it.
						retval = (from d 
							in sourceQ where d.__390303800 == fileId && !d._52993035 select d)
							.Where(ExpressionQueryProvider<ItemType>.SharedFilter).SingleOrDefault<ItemType>();
					}
					else
					{
						if (FileSystemSyncView.IsInitialized) return null;
						retval = (from d 
							in this.Source where d.__390303800 == fileId && !d._52993035 select d) .SingleOrDefault();
					}
				}
				return retval;
			}
			#endregion FindDataEntry
		}
		#endregion ExpressionQueryProvider Class
	}
	#endregion FileGridView Class
}
#pragma warning restore 1591
