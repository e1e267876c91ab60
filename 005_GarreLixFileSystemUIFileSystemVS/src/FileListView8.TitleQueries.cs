/*
 * Builds the sorted and filtered item sequence that FileListView8 gets for one level of IFileEntry
 * data. Each query class runs the same steps in Apply. It sorts Source by a single key, ascending
 * when QueryContext._566407612 is true and descending when it is false. It then lets
 * QueryContext._909329986 rework the sequence, appends the named columns that
 * QueryContext.__1125584296 lacks, and narrows the result with a filter. The shared out flag
 * success stops the work: once any step clears it, Apply returns null. Apart from their
 * constructors and Clone, the Apply methods differ only in the sort key and in the source of their
 * name list.
 */
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using DataSource = global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry;
    using FileRecord13 = global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13;
    using Expression = global::System.Linq.Expressions.Expression;

    public partial class FileListView8 : DependencyObject, IPagedDocument
    {
		/// <summary>
		/// Класс, представляющий процедуру сортировки для услуги FileSystemVShellDataService, 
		/// по данным некоторого уровня (DataSource).
		/// </summary>
		public partial class FileIdExtQuery<ItemType>: FileQueryBase<ItemType>
			where ItemType : DataSource
		{
			/// <summary>
			/// Produces the level's sequence in four steps: order, hook, column append, filter.
			/// Every LINQ stage is deferred, so ordering and filtering run when the caller
			/// enumerates the result.
			/// </summary>
			public override IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
			{
				// Starts as true so that a run in which no step reports failure hands back the
				// sequence.
				success = true;
				IEnumerable<ItemType> dt;
				// The IQueryable test picks the path. A queryable source gets Queryable.OrderBy
				// with an expression tree so its provider can run the sort. Any other source gets
				// Enumerable.OrderBy with a compiled delegate. The cast gives both ternary
				// branches a common type.
				if(QueryContext._566407612) dt = Source as IQueryable<ItemType> == null ? (IEnumerable<ItemType>)Source.OrderBy(d => ((DataSource)(d as FileRecord13)).__446967716) : Source.AsQueryable().OrderBy(d => ((DataSource)(d as FileRecord13)).__446967716);
                else dt = Source as IQueryable<ItemType> == null ? (IEnumerable<ItemType>)Source.OrderByDescending(d => ((DataSource)(d as FileRecord13)).__446967716) : Source.AsQueryable().OrderByDescending(d => ((DataSource)(d as FileRecord13)).__446967716);
				
				// The hook gets dt by ref and may replace it. If it clears success, the check
				// below returns null before any later step.
				if(QueryContext._909329986 != null)
                    QueryContext._909329986._377027632.__1968430632(ref dt, out success);
                if(!success) return null;
				
				// A null or empty name array skips the column step entirely.
				if(FileNames != null && FileNames.Length > 0) 
                {
                    // Array Contains uses default string equality, which is case-sensitive.
                    // Example: with FileNames {"A"} and columns A and B, only A is visited.
                    foreach(var col in QueryContext._976691184.Where(d => FileNames.Contains(d.Name)))
                    {
                        // && binds tighter than ||, so the null check on _426120368 guards its
                        // _213761316 read. Either flag being true skips the column.
                        if(col._213761316 || col._426120368 != null && col._426120368._213761316) continue;
                        // В колонки не вошли запрошенные FilterColumns. Добиваем их.
                        bool bFound = false;
                        // Linear scan by Name that stops at the first match; duplicates in
                        // __1125584296 do not matter.
                        foreach(var tc in QueryContext.__1125584296)
                            if(tc.Name == col.Name) {
                                bFound = true;
                                break;
                            }
                        
                        if(!bFound)
                        {
                            AppendResult appendResult;
                            // Append gets the same direction flag that chose OrderBy or
                            // OrderByDescending above. A failure aborts Apply with null.
                            col._377027632.Append(ref dt, QueryContext._566407612, out appendResult, out success);
                            if(!success) return null;
                        }
                    }
                }
				
				Expression<Func<ItemType, bool>> exc = null; // Фильтр данного уровня
                Func<ItemType, bool> filter = null;
                // When __1510851633 exists, its parameter is reused, so both bodies joined by
                // AndAlso below refer to one ParameterExpression. Otherwise a parameter "d" is
                // created once and cached in _1860837233 for later calls.
                ParameterExpression param = __1510851633 != null ? __1510851633.Parameters[0] : (_1860837233 ?? (_1860837233 = Expression.Parameter(typeof(ItemType), "d")));
                // Builds this level's filter from entry and the names, in expression form (exc)
                // and in delegate form (filter), over the shared param.
                _147161953(entry, FileNames, param, out exc, out filter, out success);
                if(!success) return null;
                
                // Merges the stored expression/delegate pair __1510851633/__1488656347 with this
                // level's filter when one is stored.
                if(__1510851633 != null)
                {
                    if(exc != null)
                    {
                        // AndAlso short-circuits, so the level condition is tested first. Example:
                        // d => d.X and d => d.Y become d => d.X && d.Y, both bound to param.
                        var bin = Expression.AndAlso(exc.Body, __1510851633.Body);
                        exc = Expression.Lambda<Func<ItemType, bool>>(bin, param);
                        var ownFilter = filter;
                        // The old delegate is copied to ownFilter first; capturing filter itself
                        // would make the lambda call itself and recurse without end.
                        filter = d => ownFilter(d) && __1488656347(d);
                    } else {
                        // With no level filter, the stored pair is used unchanged.
                        exc = __1510851633;
                        filter = __1488656347;
                    }
                }
                
                // A null exc means no filtering, and dt comes back only sorted. The test is made
                // on dt as it now stands, because the hook or Append may have replaced it with a
                // sequence of a different kind.
                if(exc != null) // Механизм фильтрации
                    dt = dt as IQueryable<ItemType> == null ? dt.Where(filter) : dt.AsQueryable().Where(exc);

                return dt;
			}
		};
		
		
		/// <summary>
		/// Класс, представляющий процедуру сортировки для услуги FileSystemVShellDataService, 
		/// по данным некоторого уровня (DataSource).
		/// </summary>
		public class FileIdDateQuery<ItemType>: FileQueryBase<ItemType>
			where ItemType : DataSource
		{
			// ------------------ Механизм фильтрации ------------------
			protected string[] fileNames = null;
			/// <summary>
			/// Keeps the given array reference without copying it. A null or empty array turns off
			/// the column step in Apply.
			/// </summary>
			public FileIdDateQuery(string[] names)
            {
				fileNames = names;
			}
			
			/// <summary>
			/// The clone shares the same name array and carries ParameterExpr over; other state
			/// starts fresh.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileIdDateQuery<ItemType>(fileNames){ParameterExpr = ParameterExpr};
			}
			
			/// <summary>
			/// Runs the same pipeline as FileIdExtQuery.Apply, but reads names from the fileNames
			/// field and sorts by __1301504490.
			/// </summary>
			public override IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
			{
				success = true;
				IEnumerable<ItemType> dt;
				// The sort key here is __1301504490; the direction and IQueryable rules match the
				// other classes.
				if(QueryContext._566407612) dt = Source as IQueryable<ItemType> == null ? (IEnumerable<ItemType>)Source.OrderBy(d => ((DataSource)(d as FileRecord13)).__1301504490) : Source.AsQueryable().OrderBy(d => ((DataSource)(d as FileRecord13)).__1301504490);
                else dt = Source as IQueryable<ItemType> == null ? (IEnumerable<ItemType>)Source.OrderByDescending(d => ((DataSource)(d as FileRecord13)).__1301504490) : Source.AsQueryable().OrderByDescending(d => ((DataSource)(d as FileRecord13)).__1301504490);
				
				if(QueryContext._909329986 != null)
                    QueryContext._909329986._377027632.__1968430632(ref dt, out success);
                if(!success) return null;
				
				if(fileNames != null && fileNames.Length > 0) 
                {
                    foreach(var col in QueryContext._976691184.Where(d => fileNames.Contains(d.Name)))
                    {
                        if(col._213761316 || col._426120368 != null && col._426120368._213761316) continue;
                        // В колонки не вошли запрошенные FilterColumns. Добиваем их.
                        bool bFound = false;
                        foreach(var tc in QueryContext.__1125584296)
                            if(tc.Name == col.Name) {
                                bFound = true;
                                break;
                            }
                        
                        if(!bFound)
                        {
                            AppendResult appendResult;
                            col._377027632.Append(ref dt, QueryContext._566407612, out appendResult, out success);
                            if(!success) return null;
                        }
                    }
                }
				
				Expression<Func<ItemType, bool>> exc = null; // Фильтр данного уровня
                Func<ItemType, bool> filter = null;
                ParameterExpression param = __1510851633 != null ? __1510851633.Parameters[0] : (_1860837233 ?? (_1860837233 = Expression.Parameter(typeof(ItemType), "d")));
                _147161953(entry, fileNames, param, out exc, out filter, out success);
                if(!success) return null;
                
                if(__1510851633 != null)
                {
                    if(exc != null)
                    {
                        var bin = Expression.AndAlso(exc.Body, __1510851633.Body);
                        exc = Expression.Lambda<Func<ItemType, bool>>(bin, param);
                        // The old delegate is captured before reassignment, for the same reason as
                        // in FileIdExtQuery.Apply.
                        var ownFilter = filter;
                        filter = d => ownFilter(d) && __1488656347(d);
                    } else {
                        exc = __1510851633;
                        filter = __1488656347;
                    }
                }
                
                if(exc != null) // Механизм фильтрации
                    dt = dt as IQueryable<ItemType> == null ? dt.Where(filter) : dt.AsQueryable().Where(exc);

                return dt;
			}
		};
		
		
		/// <summary>
		/// Класс, представляющий процедуру сортировки для услуги FileSystemVShellDataService, 
		/// по данным некоторого уровня (DataSource).
		/// </summary>
		public class FileIdTitleQuery<ItemType>: FileQueryBase<ItemType>
			where ItemType : DataSource
		{
			// ------------------ Механизм фильтрации ------------------
			protected string[] fileNames = null;
			/// <summary>
			/// Stores the name array by reference, as FileIdDateQuery does.
			/// </summary>
			public FileIdTitleQuery(string[] names)
            {
				fileNames = names;
			}
			
			public override IQueryCopy Clone()
			{
				// The clone shares the name array and copies ParameterExpr.
				return new FileIdTitleQuery<ItemType>(fileNames){ParameterExpr = ParameterExpr};
			}
			
			/// <summary>
			/// Same pipeline again, with _1216886533 as the sort key and fileNames as the column
			/// list.
			/// </summary>
			public override IEnumerable<ItemType> Apply(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
			{
				success = true;
				IEnumerable<ItemType> dt;
				// Sorting on _1216886533 is the only step here that differs from
				// FileIdDateQuery.Apply.
				if(QueryContext._566407612) dt = Source as IQueryable<ItemType> == null ? (IEnumerable<ItemType>)Source.OrderBy(d => ((DataSource)(d as FileRecord13))._1216886533) : Source.AsQueryable().OrderBy(d => ((DataSource)(d as FileRecord13))._1216886533);
                else dt = Source as IQueryable<ItemType> == null ? (IEnumerable<ItemType>)Source.OrderByDescending(d => ((DataSource)(d as FileRecord13))._1216886533) : Source.AsQueryable().OrderByDescending(d => ((DataSource)(d as FileRecord13))._1216886533);
				
				if(QueryContext._909329986 != null)
                    QueryContext._909329986._377027632.__1968430632(ref dt, out success);
                if(!success) return null;
				
				if(fileNames != null && fileNames.Length > 0) 
                {
                    foreach(var col in QueryContext._976691184.Where(d => fileNames.Contains(d.Name)))
                    {
                        if(col._213761316 || col._426120368 != null && col._426120368._213761316) continue;
                        // В колонки не вошли запрошенные FilterColumns. Добиваем их.
                        bool bFound = false;
                        foreach(var tc in QueryContext.__1125584296)
                            if(tc.Name == col.Name) {
                                bFound = true;
                                break;
                            }
                        
                        if(!bFound)
                        {
                            AppendResult appendResult;
                            // A failed append ends Apply with null, and no filter is applied.
                            col._377027632.Append(ref dt, QueryContext._566407612, out appendResult, out success);
                            if(!success) return null;
                        }
                    }
                }
				
				Expression<Func<ItemType, bool>> exc = null; // Фильтр данного уровня
                Func<ItemType, bool> filter = null;
                ParameterExpression param = __1510851633 != null ? __1510851633.Parameters[0] : (_1860837233 ?? (_1860837233 = Expression.Parameter(typeof(ItemType), "d")));
                _147161953(entry, fileNames, param, out exc, out filter, out success);
                if(!success) return null;
                
                if(__1510851633 != null)
                {
                    if(exc != null)
                    {
                        var bin = Expression.AndAlso(exc.Body, __1510851633.Body);
                        exc = Expression.Lambda<Func<ItemType, bool>>(bin, param);
                        var ownFilter = filter;
                        // filter is copied to ownFilter first, so the new delegate calls the level
                        // delegate and not itself.
                        filter = d => ownFilter(d) && __1488656347(d);
                    } else {
                        exc = __1510851633;
                        filter = __1488656347;
                    }
                }
                
                if(exc != null) // Механизм фильтрации
                    dt = dt as IQueryable<ItemType> == null ? dt.Where(filter) : dt.AsQueryable().Where(exc);

                return dt;
			}
		};
		
		
		/// <summary>
		/// Класс, представляющий процедуру сортировки для услуги FileSystemVShellDataService, 
		/// по данным некоторого уровня (DataSource).
		/// </summary>
		public partial class FlagSortQuery<ItemType>: FileQueryBase<ItemType>
			where ItemType : DataSource
		{
			// ------------------ Механизм фильтрации ------------------
			protected string[] fileNames = null;
			/// <summary>
			/// Holds only the name array in this part of the class.
			/// </summary>
			public FlagSortQuery(string[] names)
            {
				fileNames = names;
			}
			
			public override IQueryCopy Clone()
			{
				// The copy keeps the same name array instance and ParameterExpr, like the other
				// Clone methods.
				return new FlagSortQuery<ItemType>(fileNames){ParameterExpr = ParameterExpr};
			}
		};
    }
}
