/*
 * Builds sorted and filtered views of file records for a list control. The shared base turns a
 * column name into either a member-path string or a literal value read from a FileRecord7 row, and
 * hands any other name to the inherited FormatField. Three query classes each pick a different
 * primary sort key, then run the same pipeline in ApplyQuery. The pipeline orders Source, adds the
 * context's child-column ordering and any selected columns not already in OrderedColumns, then
 * applies a filter from ExpressionOf joined with any base filter. Each step reports failure
 * through isValid, and the method returns null as soon as one fails.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
   using System.Linq;
	using System.Linq.Expressions;

   using GarreLix.FileSystem.Data.FileSystemVShellDB;


   /// <summary>
   /// Represents the file list view.
   /// </summary>
   public partial class FileListControl
   {
      /// <summary>
      /// Common base of the file record queries.
      /// </summary>
      public abstract partial class QueryBase<ItemType> : FileColumns.QueryBase<ItemType> where ItemType : IFileEntry
      {
         #region FormatField
         /// <summary>
         /// Returns the specified member value of the file record.
         /// </summary>
         public override string FormatField(RecordBase item, FileNode member, bool Prefix, ref int depth, ref bool isMemberPath, out bool notNull, out bool isValid)
         {
            // Both flags start true, so each named case only has to clear notNull when its value
            // is missing; the default case overwrites both through the base call.
            notNull = true;
            isValid = true;
            // GetTableRow is told whether the member sits under a derived parent node; the cases
            // below then read fields from the row after an as-cast to FileRecord7.
            ItemType source = GetTableRow(item, member.ParentNode != null && member.ParentNode.IsDerived);
            switch (member.Name)
            {
               // FileID never yields "null" and always returns a path: with Path "Row." and Prefix
               // true the result is "_2049591891.Row.__390303800", without Prefix it is
               // "Row.__390303800".
               case "FileID":
               {
                  isMemberPath = true;
                  if (Prefix) 
                     return "_2049591891."+Path+"__390303800";
                  else
                     return Path+"__390303800";
               }
               case "AddDate":
               {
                  // AddDate is always rendered as a literal value, never as a path, and notNull
                  // is false only when no value exists.
                  isMemberPath = true;
                  // The value is written with an invariant-culture pattern of year-month-day
                  // hour:minute:second.millisecond followed by " Utc", so the text does not depend
                  // on the user's culture settings.
                  if ((source as FileRecord7).__1976995655.HasValue)
                     return (source as FileRecord7).__1976995655.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " Utc";
                  // A missing date clears notNull and returns the literal text "null" in place of
                  // a value.
                  notNull = false;
                  return "null";
               }
               case "BaseUrl":
               {
                  isMemberPath = true;
                  // BaseUrl, like ContentUrl, IconUrl and LinkTitle below, checks this row's field
                  // first: a null field gives "null" with notNull false, otherwise a path is built
                  // the same way as for FileID.
                  if (  ((source as FileRecord7)._2049225517 == null) )
                  {
                    notNull = false;
                    return "null"; 
                  }
                  if (Prefix) 
                     return "_2049591891."+Path+"_2049225517";
                  else
                     return Path+"_2049225517";
               }
               case "ContentUrl":
               {
                  isMemberPath = true;
                  if (  ((source as FileRecord7)._922657072 == null) )
                  {
                    notNull = false;
                    return "null"; 
                  }
                  // The prefixed and unprefixed forms differ only by the leading "_2049591891."
                  // segment; Path is inserted unchanged in both.
                  if (Prefix) 
                     return "_2049591891."+Path+"_922657072";
                  else
                     return Path+"_922657072";
               }
               case "IconUrl":
               {
                  isMemberPath = true;
                  // This check uses the value on the current row, so the same column can yield a
                  // path for one row and "null" for another.
                  if (  ((source as FileRecord7).__2110921807 == null) )
                  {
                    notNull = false;
                    return "null"; 
                  }
                  if (Prefix) 
                     return "_2049591891."+Path+"__2110921807";
                  else
                     return Path+"__2110921807";
               }
               case "LinkTitle":
               {
                  isMemberPath = true;
                  if (  ((source as FileRecord7)._739430690 == null) )
                  {
                    notNull = false;
                    return "null"; 
                  }
                  if (Prefix) 
                     return "_2049591891."+Path+"_739430690";
                  else
                     return Path+"_739430690";
               }
               // Any other name goes to the inherited FormatField, which sets notNull and isValid
               // and may change depth and isMemberPath through their refs.
               default:
               {
                  return base.FormatField(item, member, Prefix, ref depth, ref isMemberPath, out notNull, out isValid);
               }
            }
         }
         #endregion
      }

      /// <summary>
      /// Represents the file records query sorted by file identifier.
      /// </summary>
      public class NameSortedQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
      {
         /// <summary>
         /// Selected column names: null or empty means no extra orderings are appended, and the
         /// same array is passed to ExpressionOf when the filter is built.
         /// </summary>
         protected string[] filterNames = null;

         /// <summary>
         /// Create a new query of the specified selected members.
         /// </summary>
         /// <param name="selectedColumns">Selected columns</param>
         public NameSortedQuery(string[] selectedColumns)
         {
            // The array is stored by reference, so the caller and every clone made from this query
            // share the same array.
            filterNames = selectedColumns;
         }

         #region Clone
         /// <summary>
         /// Generates a copy of the query.
         /// </summary>
         public override IQueryCopy Clone()
         {
            // Only filterNames and ParameterExpr are carried into the copy by this method.
            return new NameSortedQuery<ItemType>(filterNames)
            {
               ParameterExpr = ParameterExpr
            };
         }
         #endregion

         #region ApplyQuery
         /// <summary>
         /// Sorts and filters the source collection with the query definition.
         /// </summary>
         public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool isValid)
         {
            // isValid starts true so the success path need not set it again; any later step that
            // reports false makes the method return null at once.
            isValid = true;

            IEnumerable<ItemType> enumerable;

            IEnumerable<FileNode> columns;
            FileNode[] orderedColumns;
            bool inArray;
            AppendResult columnOutput;

            #region Sort
            // When Source is an IQueryable the sort key is built as an expression tree so a query
            // provider can translate it; otherwise the in-memory OrderBy runs the lambda directly.
            if (QueryContext.SortAscending)
            {
               IQueryable<ItemType> _source = (Source as IQueryable<ItemType>);
               if (_source != null)
               {
                  ParameterExpression p = Expression.Parameter(typeof(ItemType), "d");
                  // The parameter is cast with TypeAs to FileRecord7, and the property is the one
                  // whose parameterless getter is found on IFileEntry under the name
                  // get___390303800 at any visibility; the lambda is typed Func<ItemType, string>.
                  MemberExpression m = Expression.Property(Expression.TypeAs(p, typeof(FileRecord7)), typeof(IFileEntry).GetMethod("get___390303800", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                  enumerable = Queryable.OrderBy(_source, Expression.Lambda<Func<ItemType, System.String>>(m, p));
               }
               else
                  enumerable = Enumerable.OrderBy(Source, (ItemType d) => ((IFileEntry)(d as FileRecord7)).__390303800);
            }
            else
            {
               // Mirrors the ascending branch with OrderByDescending on the same key.
               IQueryable<ItemType> dummy = (Source as IQueryable<ItemType>);
               if (dummy != null)
               {
                  ParameterExpression p = Expression.Parameter(typeof(ItemType), "d");
                  MemberExpression m = Expression.Property(Expression.TypeAs(p, typeof(FileRecord7)), typeof(IFileEntry).GetMethod("get___390303800", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                  enumerable = Queryable.OrderByDescending(dummy, Expression.Lambda<Func<ItemType, System.String>>(m, p));
               }
               else
                  enumerable = Enumerable.OrderByDescending(Source, (ItemType d) => ((IFileEntry)(d as FileRecord7)).__390303800);
            }
            #endregion

            #region ExcludeChild
            // The child column's sorter receives the ordered sequence by ref so it can add its own
            // ordering on top; a false isValid ends the whole query with null.
            if (QueryContext.ChildColumn != null)
            {
               QueryContext.ChildColumn.Sorter.ApplyOrdering<ItemType>(ref enumerable, out isValid);
               if (!isValid)
                  return null;
            }
            #endregion

            #region SelectedColumns
            // An ordering is appended only for a selected column that is neither derived nor under
            // a derived parent and whose name matches no entry in OrderedColumns; e.g. with
            // filterNames {"A","B"} and OrderedColumns holding "B", only A's sorter appends.
            if (filterNames != null && filterNames.Length > 0)
            {
               columns = QueryContext.Columns.Where((FileNode d) => filterNames.Contains(d.Name));
               orderedColumns = QueryContext.OrderedColumns;
               // columns is a lazy Where over QueryContext.Columns and is evaluated as this loop
               // runs.
               foreach (var member in columns)
               {
                  if (member.IsDerived || (member.ParentNode != null && member.ParentNode.IsDerived))
                     continue;

                  inArray = false;
                  // A plain linear name match; duplicate names in OrderedColumns make no
                  // difference because the loop stops at the first match.
                  foreach (var column in orderedColumns)
                  {
                     if (column.Name == member.Name)
                     {
                        inArray = true;
                        break;
                     }
                  }

                  if (!inArray)
                  {
                     // The appended ordering uses the same direction flag as the primary sort, and
                     // a failure from any sorter stops the query.
                     member.Sorter.Append<ItemType>(ref enumerable, QueryContext.SortAscending, out columnOutput, out isValid);
                     if (!isValid)
                        return null;
                  }
               }
            }
            #endregion

            #region Filter
            Expression<Func<ItemType, bool>> expr = null;
            Func<ItemType, bool> pred = null;
            Func<ItemType, bool> combined = null;
            ParameterExpression param;
            // The new filter must share its parameter with the base filter, because AndAlso below
            // joins both bodies under one lambda parameter; without a base filter, FilterParameter
            // is created once and reused on later calls.
            if (BaseFilterExpression != null)
               param = BaseFilterExpression.Parameters[0];
            else
            {
               if (FilterParameter == null)
                  FilterParameter = Expression.Parameter(typeof(ItemType), "d");
               param = FilterParameter;
            }

            // ExpressionOf yields an expression and a delegate predicate built from entry and
            // filterNames; expr may come back null, meaning this query adds no filter of its own.
            ExpressionOf(entry, filterNames, param, out expr, out pred, out isValid);
            if (!isValid)
               return null;

            if (BaseFilterExpression != null)
            {
               if (expr != null)
               {
                  // Both bodies are joined under param; the delegate form runs pred first and
                  // calls BaseFilterPredicate only for items pred accepts.
                  var body = Expression.AndAlso(expr.Body, BaseFilterExpression.Body);
                  expr = Expression.Lambda<Func<ItemType, bool>>(body, param);
                  combined = delegate(ItemType d) { return pred(d) && BaseFilterPredicate(d); };
               }
               else
               {
                  // With no filter of its own, the base filter alone is used in both its
                  // expression and delegate forms.
                  expr = BaseFilterExpression;
                  pred = BaseFilterPredicate;
               }
            }

            // A queryable sequence gets the expression so a provider can translate it; an
            // in-memory one gets combined when set, else pred. A null expr leaves the sequence
            // unfiltered.
            if (expr != null)
            {
               if (enumerable is IQueryable<ItemType>)
                  enumerable = (enumerable as IQueryable<ItemType>).Where(expr);
               else
                  enumerable = enumerable.Where(combined != null ? combined : pred);
            }
            #endregion

            // The sequence is deferred: sorting and filtering run only when the caller enumerates
            // it.
            return enumerable;
         }
         #endregion
      }

      /// <summary>
      /// Represents the file records query sorted by the date added.
      /// </summary>
      public class DateSortedQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
      {
         /// <summary>
         /// Same role as in the identifier-sorted query: selected names for appended orderings and
         /// for ExpressionOf.
         /// </summary>
         protected string[] filterNames = null;

         /// <summary>
         /// Create a new query of the specified selected members.
         /// </summary>
         /// <param name="selectedColumns">Selected columns</param>
         public DateSortedQuery(string[] selectedColumns)
         {
            // Stored by reference and shared with any clone.
            filterNames = selectedColumns;
         }

         #region Clone
         /// <summary>
         /// Generates a copy of the query.
         /// </summary>
         public override IQueryCopy Clone()
         {
            // Carries filterNames and ParameterExpr over to the new DateSortedQuery.
            return new DateSortedQuery<ItemType>(filterNames)
            {
               ParameterExpr = ParameterExpr
            };
         }
         #endregion

         #region ApplyQuery
         /// <summary>
         /// Sorts and filters the source collection with the query definition.
         /// </summary>
         public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool isValid)
         {
            // Starts true; every failing step below returns null with isValid false.
            isValid = true;

            IEnumerable<ItemType> enumerable;

            IEnumerable<FileNode> columns;
            FileNode[] orderedColumns;
            bool inArray;
            AppendResult columnOutput;

            #region Sort
            // The same queryable-or-enumerable split as in NameSortedQuery, with a different key.
            if (QueryContext.SortAscending)
            {
               IQueryable<ItemType> _source = (Source as IQueryable<ItemType>);
               if (_source != null)
               {
                  ParameterExpression p = Expression.Parameter(typeof(ItemType), "d");
                  // The key is the nullable DateTime property whose getter get___1976995655 is
                  // found on FileRecord7, the field FormatField shows for AddDate; the lambda is
                  // typed Func<ItemType, DateTime?>.
                  MemberExpression m = Expression.Property(Expression.TypeAs(p, typeof(FileRecord7)), typeof(FileRecord7).GetMethod("get___1976995655", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                  enumerable = Queryable.OrderBy(_source, Expression.Lambda<Func<ItemType, System.Nullable<System.DateTime>>>(m, p));
               }
               else
                  enumerable = Enumerable.OrderBy(Source, (ItemType d) => (d as FileRecord7).__1976995655);
            }
            else
            {
               // Descending order on the same nullable date key.
               IQueryable<ItemType> dummy = (Source as IQueryable<ItemType>);
               if (dummy != null)
               {
                  ParameterExpression p = Expression.Parameter(typeof(ItemType), "d");
                  MemberExpression m = Expression.Property(Expression.TypeAs(p, typeof(FileRecord7)), typeof(FileRecord7).GetMethod("get___1976995655", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                  enumerable = Queryable.OrderByDescending(dummy, Expression.Lambda<Func<ItemType, System.Nullable<System.DateTime>>>(m, p));
               }
               else
                  enumerable = Enumerable.OrderByDescending(Source, (ItemType d) => (d as FileRecord7).__1976995655);
            }
            #endregion

            #region ExcludeChild
            // The child column ordering is layered on the date ordering.
            if (QueryContext.ChildColumn != null)
            {
               QueryContext.ChildColumn.Sorter.ApplyOrdering<ItemType>(ref enumerable, out isValid);
               if (!isValid)
                  return null;
            }
            #endregion

            #region SelectedColumns
            // The same rule picks which selected columns add an ordering after the date sort.
            if (filterNames != null && filterNames.Length > 0)
            {
               columns = QueryContext.Columns.Where((FileNode d) => filterNames.Contains(d.Name));
               orderedColumns = QueryContext.OrderedColumns;
               foreach (var member in columns)
               {
                  if (member.IsDerived || (member.ParentNode != null && member.ParentNode.IsDerived))
                     continue;

                  inArray = false;
                  foreach (var column in orderedColumns)
                  {
                     if (column.Name == member.Name)
                     {
                        inArray = true;
                        break;
                     }
                  }

                  if (!inArray)
                  {
                     member.Sorter.Append<ItemType>(ref enumerable, QueryContext.SortAscending, out columnOutput, out isValid);
                     if (!isValid)
                        return null;
                  }
               }
            }
            #endregion

            #region Filter
            Expression<Func<ItemType, bool>> expr = null;
            Func<ItemType, bool> pred = null;
            Func<ItemType, bool> combined = null;
            ParameterExpression param;
            // Reuses the base filter's parameter when one exists so the two bodies can be joined.
            if (BaseFilterExpression != null)
               param = BaseFilterExpression.Parameters[0];
            else
            {
               if (FilterParameter == null)
                  FilterParameter = Expression.Parameter(typeof(ItemType), "d");
               param = FilterParameter;
            }

            // Builds this query's own filter from entry and filterNames.
            ExpressionOf(entry, filterNames, param, out expr, out pred, out isValid);
            if (!isValid)
               return null;

            if (BaseFilterExpression != null)
            {
               if (expr != null)
               {
                  // Both conditions must hold for a row to pass.
                  var body = Expression.AndAlso(expr.Body, BaseFilterExpression.Body);
                  expr = Expression.Lambda<Func<ItemType, bool>>(body, param);
                  combined = delegate(ItemType d) { return pred(d) && BaseFilterPredicate(d); };
               }
               else
               {
                  expr = BaseFilterExpression;
                  pred = BaseFilterPredicate;
               }
            }

            // Chooses between the expression and delegate forms depending on whether the ordered
            // sequence is still queryable.
            if (expr != null)
            {
               if (enumerable is IQueryable<ItemType>)
                  enumerable = (enumerable as IQueryable<ItemType>).Where(expr);
               else
                  enumerable = enumerable.Where(combined != null ? combined : pred);
            }
            #endregion

            // Returns a deferred, date-ordered and filtered sequence.
            return enumerable;
         }
         #endregion
      }

      /// <summary>
      /// Represents the file records query sorted by the base url.
      /// </summary>
      public class BaseUrlSortedQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
      {
         /// <summary>
         /// Selected names used for appended orderings and for the filter.
         /// </summary>
         protected string[] filterNames = null;

         /// <summary>
         /// Create a new query of the specified selected members.
         /// </summary>
         /// <param name="selectedColumns">Selected columns</param>
         public BaseUrlSortedQuery(string[] selectedColumns)
         {
            // Kept by reference and passed on to clones.
            filterNames = selectedColumns;
         }

         #region Clone
         /// <summary>
         /// Generates a copy of the query.
         /// </summary>
         public override IQueryCopy Clone()
         {
            // Carries filterNames and ParameterExpr over to the new BaseUrlSortedQuery.
            return new BaseUrlSortedQuery<ItemType>(filterNames)
            {
               ParameterExpr = ParameterExpr
            };
         }
         #endregion

         #region ApplyQuery
         /// <summary>
         /// Sorts and filters the source collection with the query definition.
         /// </summary>
         public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool isValid)
         {
            // Starts true; a failing sorter or filter builder returns null.
            isValid = true;

            IEnumerable<ItemType> enumerable;

            IEnumerable<FileNode> columns;
            FileNode[] orderedColumns;
            bool inArray;
            AppendResult columnOutput;

            #region Sort
            // Same split between provider and in-memory ordering as in the other queries.
            if (QueryContext.SortAscending)
            {
               IQueryable<ItemType> _source = (Source as IQueryable<ItemType>);
               if (_source != null)
               {
                  ParameterExpression p = Expression.Parameter(typeof(ItemType), "d");
                  // The key is the string property whose getter get__2049225517 is found on
                  // FileRecord7, the field FormatField shows for BaseUrl; the lambda is typed
                  // Func<ItemType, string>.
                  MemberExpression m = Expression.Property(Expression.TypeAs(p, typeof(FileRecord7)), typeof(FileRecord7).GetMethod("get__2049225517", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                  enumerable = Queryable.OrderBy(_source, Expression.Lambda<Func<ItemType, System.String>>(m, p));
               }
               else
                  enumerable = Enumerable.OrderBy(Source, (ItemType d) => (d as FileRecord7)._2049225517);
            }
            else
            {
               // Descending order on the same key.
               IQueryable<ItemType> dummy = (Source as IQueryable<ItemType>);
               if (dummy != null)
               {
                  ParameterExpression p = Expression.Parameter(typeof(ItemType), "d");
                  MemberExpression m = Expression.Property(Expression.TypeAs(p, typeof(FileRecord7)), typeof(FileRecord7).GetMethod("get__2049225517", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
                  enumerable = Queryable.OrderByDescending(dummy, Expression.Lambda<Func<ItemType, System.String>>(m, p));
               }
               else
                  enumerable = Enumerable.OrderByDescending(Source, (ItemType d) => (d as FileRecord7)._2049225517);
            }
            #endregion

            #region ExcludeChild
            // The child column ordering follows the primary key ordering.
            if (QueryContext.ChildColumn != null)
            {
               QueryContext.ChildColumn.Sorter.ApplyOrdering<ItemType>(ref enumerable, out isValid);
               if (!isValid)
                  return null;
            }
            #endregion

            #region SelectedColumns
            // Adds orderings for qualifying selected columns not already in OrderedColumns.
            if (filterNames != null && filterNames.Length > 0)
            {
               columns = QueryContext.Columns.Where((FileNode d) => filterNames.Contains(d.Name));
               orderedColumns = QueryContext.OrderedColumns;
               foreach (var member in columns)
               {
                  if (member.IsDerived || (member.ParentNode != null && member.ParentNode.IsDerived))
                     continue;

                  inArray = false;
                  foreach (var column in orderedColumns)
                  {
                     if (column.Name == member.Name)
                     {
                        inArray = true;
                        break;
                     }
                  }

                  if (!inArray)
                  {
                     member.Sorter.Append<ItemType>(ref enumerable, QueryContext.SortAscending, out columnOutput, out isValid);
                     if (!isValid)
                        return null;
                  }
               }
            }
            #endregion

            #region Filter
            Expression<Func<ItemType, bool>> expr = null;
            Func<ItemType, bool> pred = null;
            Func<ItemType, bool> combined = null;
            ParameterExpression param;
            // Shares the base filter's parameter when present, otherwise the cached
            // FilterParameter.
            if (BaseFilterExpression != null)
               param = BaseFilterExpression.Parameters[0];
            else
            {
               if (FilterParameter == null)
                  FilterParameter = Expression.Parameter(typeof(ItemType), "d");
               param = FilterParameter;
            }

            // Builds this query's own filter; a failure ends the query with null.
            ExpressionOf(entry, filterNames, param, out expr, out pred, out isValid);
            if (!isValid)
               return null;

            if (BaseFilterExpression != null)
            {
               if (expr != null)
               {
                  // Joins the new condition with the base filter under one parameter.
                  var body = Expression.AndAlso(expr.Body, BaseFilterExpression.Body);
                  expr = Expression.Lambda<Func<ItemType, bool>>(body, param);
                  combined = delegate(ItemType d) { return pred(d) && BaseFilterPredicate(d); };
               }
               else
               {
                  expr = BaseFilterExpression;
                  pred = BaseFilterPredicate;
               }
            }

            // Applies the expression to queryable sources and the delegate to the rest.
            if (expr != null)
            {
               if (enumerable is IQueryable<ItemType>)
                  enumerable = (enumerable as IQueryable<ItemType>).Where(expr);
               else
                  enumerable = enumerable.Where(combined != null ? combined : pred);
            }
            #endregion

            // Returns the deferred, ordered and filtered sequence.
            return enumerable;
         }
         #endregion
      }

      /// <summary>
      /// Represents a file records query of selected members.
      /// </summary>
      public partial class ListQueryWrapper<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
      {
         /// <summary>
         /// Selected column names passed in at construction.
         /// </summary>
         protected string[] filterNames = null;

         /// <summary>
         /// Create a new query of the specified selected members.
         /// </summary>
         /// <param name="selectedColumns">Selected columns</param>
         public ListQueryWrapper(string[] selectedColumns)
         {
            // Stored by reference; clones share the same array.
            filterNames = selectedColumns;
         }

         #region Clone
         /// <summary>
         /// Generates a copy of the query.
         /// </summary>
         public override IQueryCopy Clone()
         {
            // The copy is a ListQueryWrapper with the same filterNames and ParameterExpr.
            return new ListQueryWrapper<ItemType>(filterNames)
            {
               ParameterExpr = ParameterExpr
            };
         }
         #endregion
      }
   }
}
