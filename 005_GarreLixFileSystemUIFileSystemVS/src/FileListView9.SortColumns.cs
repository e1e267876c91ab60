/*
 * Builds the sorted and filtered item sequence for a keyed file query, and supplies sort columns
 * that each order items by one string member. KeyedQuery.Enumerate starts from Source and applies
 * the query context's primary sorter. It then follows that sorter's chained result, appends each
 * selected column's sort, and finally adds a predicate joined from BuildPredicate and
 * FilterExpression. Each sort column's Append uses ThenBy when the sequence is already ordered and
 * OrderBy otherwise, so the order of the Append calls sets each key's priority. The columns share
 * SortContext.CachedParameter and CachedMemberSource: one Append overload writes the parameter and
 * the other reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Linq.Expressions;
using System.Collections;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  public partial class FileListView9 : System.Windows.DependencyObject, IPagedDocument
  {
    public partial class KeyedQuery<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
    {
      #region ''''|Query
      /// <summary>
      /// Returns the query's items for entry. Returns null, with success false, as soon as any sort
      /// step or BuildPredicate reports failure. All sorts are attached before the Where clause,
      /// and the caller gets the composed sequence.
      /// </summary>
      public override
      IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
      {
        IEnumerable<ItemType> items;
        AppendResult result;
        // Owner is set because closure.Matches, when it is used as the in-memory filter, calls
        // Owner.FilterPredicate for each item tested.
        PredicateClosure closure = new PredicateClosure();
        closure.Owner = this;
        success = true;
        // A queryable source gets an identity Select written as an expression tree, so the
        // sequence stays IQueryable and later OrderBy and Where calls join the same query. Any
        // other source gets a LINQ-to-Objects projection, so an ordered in-memory source is not
        // seen as already sorted by the sort columns' type checks.
        if(Source is IQueryable<ItemType>)
        {
          ParameterExpression selectParam = Expression.Parameter(typeof(ItemType), "d");
          items = Source.AsQueryable().Select(Expression.Lambda<Func<ItemType,ItemType>>(selectParam, new ParameterExpression[]{selectParam}));
        }
        else
          items = Source.Select(d => d);
        // The primary sort goes first, so it becomes the OrderBy. Every sort appended after it
        // becomes a ThenBy and only breaks ties. The same IsAscending is passed to every column
        // below.
        QueryContext.SortColumn.Sorter.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out success);
        if(!success)
          return null;
        // The primary sorter's result may carry a chain of further sorts. AppendChain walks it,
        // each link appending its own key, and the walk stops at the first failure.
        if(result != null && result.ChainedResult != null)
        {
          result.ChainedResult.AppendChain<ItemType>(ref items, out success);
          if(!success)
            return null;
        }
        // Columns are appended in array order with one shared direction. result is overwritten on
        // each pass, and its chained results are not followed here, unlike the primary sorter's.
        if(Columns != null && Columns.Length > 0)
        {
          foreach(FileNode column in Columns)
          {
            column.SortColumn.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out success);
            if(!success)
              return null;
          }
        }
        Expression<Func<ItemType,bool>> predicate = null;
        closure.Predicate = null;
        Func<ItemType,bool> combined = null;
        ParameterExpression filterParam;
        // The predicate is built over FilterExpression's own parameter because both bodies are
        // later joined with AndAlso under one lambda. A body that refers to a different
        // ParameterExpression object would make that lambda fail when it is compiled or
        // translated.
        if(FilterExpression != null)
          filterParam = FilterExpression.Parameters[0];
        else
        {
          // Without a filter, the parameter is created once and kept in the field, so later calls
          // build predicates over the same parameter object.
          if(parameter == null)
            parameter = Expression.Parameter(typeof(ItemType), "d");
          filterParam = parameter;
        }
        // Names of the selected columns go to BuildPredicate. When Columns is null the array is
        // empty rather than null.
        List<string> names = new List<string>();
        if(Columns != null)
        {
          foreach(FileNode column in Columns)
            names.Add(column.Name);
        }
        // BuildPredicate returns an expression form for queryable items, and writes a delegate
        // form straight into closure.Predicate for in-memory items.
        BuildPredicate(entry, names.ToArray(), filterParam, out predicate, out closure.Predicate, out success);
        if(!success)
          return null;
        // There are three outcomes. With no FilterExpression, the built predicate is used alone.
        // With both, the expression is the built predicate AND the filter, and the delegate is
        // closure.Matches. With only FilterExpression, the filter's expression and FilterPredicate
        // are used. If neither exists, predicate stays null and no Where is added.
        if(FilterExpression != null)
        {
          if(predicate != null)
          {
            // AndAlso short-circuits, so the filter body is evaluated only for items the built
            // predicate accepts.
            predicate = Expression.Lambda<Func<ItemType,bool>>(Expression.AndAlso(predicate.Body, FilterExpression.Body), new ParameterExpression[]{filterParam});
            combined = closure.Matches;
          }
          else
          {
            predicate = FilterExpression;
            closure.Predicate = FilterPredicate;
          }
        }
        // The choice depends on what items became after sorting. A queryable chain takes the
        // expression, so it is translated with the rest of the query. Otherwise a delegate runs in
        // memory, and combined is preferred when it was set.
        if(predicate != null)
        {
          if(items is IQueryable<ItemType>)
            items = items.AsQueryable().Where(predicate);
          else
            items = items.Where(combined != null ? combined : closure.Predicate);
        }
        return items;
      }
      #endregion

      /// <summary>
      /// Holds the delegates that an in-memory Where needs. Matches is bound as an instance method,
      /// so it tests with whatever Predicate and Owner hold when the items are actually enumerated.
      /// </summary>
      internal sealed class PredicateClosure
      {
        /// <summary>
        /// Filled by BuildPredicate through an out argument in Enumerate, or set to FilterPredicate
        /// when only a filter exists.
        /// </summary>
        public Func<ItemType,bool> Predicate;
        /// <summary>
        /// The query whose FilterPredicate Matches applies after Predicate.
        /// </summary>
        public KeyedQuery<ItemType> Owner;
        public PredicateClosure()
        {
        }
        /// <summary>
        /// Returns false without calling FilterPredicate when Predicate rejects the item. Predicate
        /// must already be assigned, which Enumerate does before any Where is attached.
        /// </summary>
        public bool Matches(ItemType d)
        {
          return Predicate(d) && Owner.FilterPredicate(d);
        }
      }
    }

    /// <summary>
    /// Sort column keyed on each item's Label member. Name reports FileID, and Property returns
    /// Label, the same member both Append overloads read.
    /// </summary>
    public class FileIdSortColumn<ItemType> : AppendResult
    {
      #region ''''|Constructors
      public FileIdSortColumn()
      {
      }
      /// <summary>
      /// This overload does not assign IsRequired.
      /// </summary>
      public FileIdSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsNegated = isNegated;
      }
      public FileIdSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsRequired = isRequired;
        IsNegated = isNegated;
      }
      /// <summary>
      /// Returns a new instance through the parameterless constructor, which assigns none of the
      /// four flags, so this instance's flag values are not carried over.
      /// </summary>
      public override
      AppendResult CreateInstance()
      {
        return new FileListView9.FileIdSortColumn<ItemType>();
      }
      #endregion
      #region ''''|Properties
      #region ''''|Name,Property,Next
      public 
      override 
      string Name
      {get{
       return "FileID";
      }}
      public 
      override 
      string Property
      {get{
       return "Label";
      }}
      /// <summary>
      /// Next always reads null and its setter discards the value, so AppendChain follows
      /// ChainedResult instead.
      /// </summary>
      public 
      override 
      AppendResult Next
      {get{
        return null;
      }set{
      }}
      #endregion
      #region ''''|Propertys
      /// <summary>
      /// Appends this column's key with the default direction. Then, if that succeeded and a
      /// chained result exists, that result appends its own chain. Append returns this as the
      /// result, so appended is this object and the walk goes through this.ChainedResult.
      /// </summary>
      public override
      void AppendChain
      <TItem>
      (ref IEnumerable<TItem> Enum, out bool success)
      {
        AppendResult appended;
        
        Append<TItem>
        (ref Enum, out appended, out success);
        if(!(appended.ChainedResult == null) && success)
        appended.ChainedResult.AppendChain
        <TItem>(ref Enum, out success);
      }
      
      /// <summary>
      /// Passing a null direction makes the full overload fall back to DefaultAscending.
      /// </summary>
      public override
      void Append
      <TItem>(ref IEnumerable<TItem> Enum,out AppendResult result, out bool success)
      {
        Append<TItem>(ref Enum,null/*NullableBool*/,out result,out success);
      }
      /// <summary>
      /// A null asc falls back to DefaultAscending. For example, asc null with DefaultAscending
      /// true gives OrderBy or ThenBy, while asc false gives the Descending forms. success is
      /// always set to true here.
      /// </summary>
      public override
      void Append
      <TItem>(ref IEnumerable<TItem> Enum, bool?/*NullableBool*/ asc, out AppendResult result, out bool success)
      {
        success = true;
        result = this;
        bool isAscending = asc.HasValue?asc.Value:DefaultAscending;
        Expression<Func<TItem,string>> keySelector;
        ParameterExpression param;
        // Reuses the parameter stored by the other Append overload, so expressions built by
        // several columns share one parameter object. Without it, a new ItemType parameter named d
        // is made.
        if(SortContext.CachedParameter == null)
        param = Expression.Parameter(typeof(ItemType), "d");
        else
        param = SortContext.CachedParameter;
        
        Func<TItem,string> func;
        #region ''''|System.String|FileID
        {
          #region ''''|Label[*]
          // With a cached member source, Label is read from that expression instead of from the
          // item itself, while the lambda still takes param as its only parameter. The as cast
          // yields null unless the lambda type is exactly Func<TItem,string>: the parameter must
          // be of type TItem and Label must be a string.
          if(SortContext.CachedMemberSource == null)
          {MemberExpression memberExpr = Expression.PropertyOrField(param,"Label");
           keySelector = (Expression.Lambda(memberExpr,new ParameterExpression[]{param}) as Expression<Func<TItem,string>>);}
          else
          {MemberExpression memberExpr = Expression.PropertyOrField(SortContext.CachedMemberSource,"Label");
           keySelector = (Expression.Lambda(memberExpr,new ParameterExpression[]{param}) as Expression<Func<TItem,string>>);}
          #endregion
          // The compiled delegate serves the in-memory branches; the queryable branches take the
          // expression tree itself.
          func = keySelector.Compile();
          // The order of these tests matters. A query object can implement IOrderedQueryable
          // without being sorted (EnumerableQuery does), so the expression's static type is
          // checked as well. Only an OrderBy or ThenBy result has that type, and only then is
          // ThenBy used to add a tie-break. Any other queryable restarts ordering with OrderBy. In
          // memory, an IOrderedEnumerable gets ThenBy and anything else gets OrderBy.
          if(Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
          {
            if(isAscending)Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(keySelector);
            else Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(keySelector);
          }else{
          if(Enum is IQueryable<TItem>)
          {
            if(isAscending)Enum = (Enum as IQueryable<TItem>).OrderBy(keySelector);
            else Enum = (Enum as IQueryable<TItem>).OrderByDescending(keySelector);
          }else{
          if(Enum is IOrderedEnumerable<TItem>)
          {
            if(isAscending)Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(func);
            else Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(func);
          }else{
            if(isAscending)Enum = Enum.OrderBy(func);
            else Enum = Enum.OrderByDescending(func);
          }}}
        }
        #endregion
      }
      /// <summary>
      /// Variant for callers that supply the parameter and the expression to read Label from. It
      /// stores the parameter in SortContext.CachedParameter, which the other overload then reuses.
      /// It does not set CachedMemberSource, and it applies the same ordering choice as above.
      /// </summary>
      public override
      void Append
      <TItem>(ParameterExpression parameter,Expression member
      , ref IEnumerable<TItem> Enum, bool?/*NullableBool*/ asc, out AppendResult result, out bool success)
      {
        success = true;
        result = this;
        bool isAscending = asc.HasValue?asc.Value:DefaultAscending;
        SortContext.CachedParameter = parameter;
        Expression<Func<TItem,string>> keySelector = (Expression.Lambda(Expression.PropertyOrField(member, "Label"),new ParameterExpression[]{parameter}) as Expression<Func<TItem,string>>);
        Func<TItem,string> func = keySelector.Compile();
        #region ''''|Label[*]
        {
          if(Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
          {
            if(isAscending)Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(keySelector);
            else Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(keySelector);
          }else{
          if(Enum is IQueryable<TItem>)
          {
            if(isAscending)Enum = (Enum as IQueryable<TItem>).OrderBy(keySelector);
            else Enum = (Enum as IQueryable<TItem>).OrderByDescending(keySelector);
          }else{
          if(Enum is IOrderedEnumerable<TItem>)
          {
            if(isAscending)Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(func);
            else Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(func);
          }else{
            if(isAscending)Enum = Enum.OrderBy(func);
            else Enum = Enum.OrderByDescending(func);
          }}}
        }
        #endregion
      }
      #endregion

      #endregion
      #region __    Properties' related    __
      #region '_____|Initialization
      /// <summary>
      /// Replaces Items with the columns related to this one. The first three entries are always
      /// present. When FileSystemSyncView.IsInitialized is true, fifteen more and then a RootFilter
      /// follow, giving 3 or 3 + 15 + 1 = 19 entries before any group marker.
      /// </summary>
      protected override
      void InitializeColumns()
      {
        List<AppendResult> related = new List<AppendResult>
        {new FileListView9.FileIdEqualityFilter<ItemType>(true,false,false,false)
        ,new FileListView9.FileIdOrderFilter<ItemType>(true,false,false,false)
        ,new FileListView9.FileIdGroupFilter<ItemType>(true,true,false,false)
         };
        #region _|{0}Conditional include |{1}Conditional condition |1#Select
        if(FileSystemSyncView.IsInitialized)
        #region _|{0}||{ResultCounts}(15)||{UniqueCounts}(15)||
        related.AddRange(new AppendResult[]
        {new FileListView9.NameFilter<ItemType>(false,false,false,true)
        ,new FileListView9.SizeFilter<ItemType>(false,false,false,true)
        ,new FileListView9.ExtFilter<ItemType>(true,false,false,true)
        ,new FileListView9.CreateTimeFilter<ItemType>(true,true,true,false)
        ,new FileListView9.ReadOnlyToolbarCatalog<ItemType>(true,false,false,false)
        ,new FileListView9.AdminToolbarCatalog<ItemType>(true,true,false,true)
        ,new FileListView9.ReportToolbarCatalog<ItemType>(false,false,true,false)
        ,new FileListView9.GroupFilter<ItemType>(false,false,true,false)
        ,new FileListView9.MinimalToolbarCatalog<ItemType>(false,false,false,false)
        ,new FileListView9.RangeFilter<ItemType>(true,true,true,false)
        ,new FileListView9.ExtendedCommandSet<ItemType>(true,true,true,false)
        ,new FileListView9.AuditColumnSet<ItemType>(true,true,false,false)
        ,new FileListView9.CompactColumnSet<ItemType>(true,true,false,false)
        ,new FileListView9.ReverseFilter<ItemType>(true,true,false,false)
        ,new FileListView9.CountFilter<ItemType>(true,true,false,true)});
        #endregion
        #endregion
        #region _|{0}Conditional include |{1}Conditional condition |1#Join
        // This block tests the same flag as the one above, so the two are either both added or
        // both skipped.
        if(FileSystemSyncView.IsInitialized)
        #region _|{0}||{ResultCounts}(1)||{UniqueCounts}(1)||
        related.AddRange(new AppendResult[]
        {new FileListView9.RootFilter<ItemType>(false,false,false)
         });
        #endregion
        #endregion
        #region _________|AutoBuildLogic
        // Only when default sorting is enabled here is every related column's DisableDefaultSort
        // cleared. After that, the first GroupMarker in ColumnSource.Columns, if any, is appended,
        // so the reset loop never touches its flag. For example, with IsInitialized true and a
        // marker present, Items holds 20 entries.
        if(!DisableDefaultSort)
        {
          foreach(AppendResult e in related)
          {
            e.DisableDefaultSort = false;
          }


          if(ColumnSource != null)
          {
            foreach(AppendResult e in ColumnSource.Columns)
            {
              // The break keeps at most one group marker, the first one found.
              if(e is GroupMarker)
              {related.Add(e);break;}
            }
          }
        }
        #endregion
        // Items is replaced with a new array on each call; earlier contents are not kept.
        Items = related.ToArray();
      }
      #endregion
      #endregion
    }
    
    public partial class FileIdEqualityFilter<ItemType> : AppendResult
    {
      #region ''''|Constructors
      public FileIdEqualityFilter()
      {
      }
      /// <summary>
      /// This overload does not assign IsRequired.
      /// </summary>
      public FileIdEqualityFilter(bool isFileAttribute, bool isSet, bool isNegated)
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsNegated = isNegated;
      }
      public FileIdEqualityFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsRequired = isRequired;
        IsNegated = isNegated;
      }
      /// <summary>
      /// Returns a new instance with none of this instance's flags copied over.
      /// </summary>
      public override
      AppendResult CreateInstance()
      {
        return new FileListView9.FileIdEqualityFilter<ItemType>();
      }
      #endregion
      #region ''''|Properties
      #region ''''|Name,Property,Next
      /// <summary>
      /// Name reports MediaCopyright, while Property returns __147452562, the member name both
      /// Append overloads read.
      /// </summary>
      public 
      override 
      string Name
      {get{
       return "MediaCopyright";
      }}
      public 
      override 
      string Property
      {get{
       return "__147452562";
      }}
      public 
      override 
      AppendResult Next
      {get{
        return null;
      }set{
      }}
      #endregion
      #region ''''|Propertys
      /// <summary>
      /// Follows the same chain walk as the other sort columns: Append returns this, so recursion
      /// goes through this object's ChainedResult and stops once success is false.
      /// </summary>
      public override
      void AppendChain
      <TItem>
      (ref IEnumerable<TItem> Enum, out bool success)
      {
        AppendResult appended;
        
        Append<TItem>
        (ref Enum, out appended, out success);
        if(!(appended.ChainedResult == null) && success)
        appended.ChainedResult.AppendChain
        <TItem>(ref Enum, out success);
      }
      
      public override
      void Append
      <TItem>(ref IEnumerable<TItem> Enum,out AppendResult result, out bool success)
      {
        Append<TItem>(ref Enum,null/*NullableBool*/,out result,out success);
      }
      /// <summary>
      /// Builds its key on __147452562 exactly as FileIdSortColumn builds its key on Label, and
      /// picks ThenBy or OrderBy by the same rules.
      /// </summary>
      public override
      void Append
      <TItem>(ref IEnumerable<TItem> Enum, bool?/*NullableBool*/ asc, out AppendResult result, out bool success)
      {
        success = true;
        result = this;
        bool isAscending = asc.HasValue?asc.Value:DefaultAscending;
        Expression<Func<TItem,string>> keySelector;
        ParameterExpression param;
        if(SortContext.CachedParameter == null)
        param = Expression.Parameter(typeof(ItemType), "d");
        else
        param = SortContext.CachedParameter;
        
        Func<TItem,string> func;
        #region ''''|System.String|MediaCopyright
        {
          #region ''''|__147452562[*]
          // When set, CachedMemberSource supplies the expression the member is read from; the
          // lambda parameter is still param.
          if(SortContext.CachedMemberSource == null)
          {MemberExpression memberExpr = Expression.PropertyOrField(param,"__147452562");
           keySelector = (Expression.Lambda(memberExpr,new ParameterExpression[]{param}) as Expression<Func<TItem,string>>);}
          else
          {MemberExpression memberExpr = Expression.PropertyOrField(SortContext.CachedMemberSource,"__147452562");
           keySelector = (Expression.Lambda(memberExpr,new ParameterExpression[]{param}) as Expression<Func<TItem,string>>);}
          #endregion
          func = keySelector.Compile();
          // ThenBy is chosen only for a sequence already ordered by an earlier column. For
          // example, after FileIdSortColumn has sorted by Label, items with equal labels are
          // ordered here by __147452562.
          if(Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
          {
            if(isAscending)Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(keySelector);
            else Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(keySelector);
          }else{
          if(Enum is IQueryable<TItem>)
          {
            if(isAscending)Enum = (Enum as IQueryable<TItem>).OrderBy(keySelector);
            else Enum = (Enum as IQueryable<TItem>).OrderByDescending(keySelector);
          }else{
          if(Enum is IOrderedEnumerable<TItem>)
          {
            if(isAscending)Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(func);
            else Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(func);
          }else{
            if(isAscending)Enum = Enum.OrderBy(func);
            else Enum = Enum.OrderByDescending(func);
          }}}
        }
        #endregion
      }
      /// <summary>
      /// Writes the caller's parameter into SortContext.CachedParameter before building the key, so
      /// later calls of the other overload reuse the same parameter.
      /// </summary>
      public override
      void Append
      <TItem>(ParameterExpression parameter,Expression member
      , ref IEnumerable<TItem> Enum, bool?/*NullableBool*/ asc, out AppendResult result, out bool success)
      {
        success = true;
        result = this;
        bool isAscending = asc.HasValue?asc.Value:DefaultAscending;
        SortContext.CachedParameter = parameter;
        Expression<Func<TItem,string>> keySelector = (Expression.Lambda(Expression.PropertyOrField(member, "__147452562"),new ParameterExpression[]{parameter}) as Expression<Func<TItem,string>>);
        Func<TItem,string> func = keySelector.Compile();
        #region ''''|__147452562[*]
        {
          if(Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
          {
            if(isAscending)Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(keySelector);
            else Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(keySelector);
          }else{
          if(Enum is IQueryable<TItem>)
          {
            if(isAscending)Enum = (Enum as IQueryable<TItem>).OrderBy(keySelector);
            else Enum = (Enum as IQueryable<TItem>).OrderByDescending(keySelector);
          }else{
          if(Enum is IOrderedEnumerable<TItem>)
          {
            if(isAscending)Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(func);
            else Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(func);
          }else{
            if(isAscending)Enum = Enum.OrderBy(func);
            else Enum = Enum.OrderByDescending(func);
          }}}
        }
        #endregion
      }
      #endregion
      #endregion
    }

    /// <summary>
    /// Sort column keyed on the string member __1393520307 and reported under the Name MediaUri.
    /// </summary>
    public class MediaUriSortColumn<ItemType> : AppendResult
    {
      #region ''''|Constructors
      public MediaUriSortColumn()
      {
      }
      public MediaUriSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsNegated = isNegated;
      }
      /// <summary>
      /// The four flags are assigned in the order isFileAttribute, isSet, isRequired, isNegated,
      /// the same order the argument lists in InitializeColumns use.
      /// </summary>
      public MediaUriSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsRequired = isRequired;
        IsNegated = isNegated;
      }
      /// <summary>
      /// The new instance does not receive this instance's flag values.
      /// </summary>
      public override
      AppendResult CreateInstance()
      {
        return new FileListView9.MediaUriSortColumn<ItemType>();
      }
      #endregion
      #region ''''|Properties
      #region ''''|Name,Property,Next
      public 
      override 
      string Name
      {get{
       return "MediaUri";
      }}
      public 
      override 
      string Property
      {get{
       return "__1393520307";
      }}
      /// <summary>
      /// Next is fixed at null and ignores assignment; chaining goes through ChainedResult.
      /// </summary>
      public 
      override 
      AppendResult Next
      {get{
        return null;
      }set{
      }}
      #endregion
      #region ''''|Propertys
      /// <summary>
      /// Stops the walk once Append or a deeper link sets success to false.
      /// </summary>
      public override
      void AppendChain
      <TItem>
      (ref IEnumerable<TItem> Enum, out bool success)
      {
        AppendResult appended;
        
        Append<TItem>
        (ref Enum, out appended, out success);
        if(!(appended.ChainedResult == null) && success)
        appended.ChainedResult.AppendChain
        <TItem>(ref Enum, out success);
      }
      
      public override
      void Append
      <TItem>(ref IEnumerable<TItem> Enum,out AppendResult result, out bool success)
      {
        Append<TItem>(ref Enum,null/*NullableBool*/,out result,out success);
      }
      /// <summary>
      /// Direction falls back to DefaultAscending when asc is null. success is always set to true.
      /// </summary>
      public override
      void Append
      <TItem>(ref IEnumerable<TItem> Enum, bool?/*NullableBool*/ asc, out AppendResult result, out bool success)
      {
        success = true;
        result = this;
        bool isAscending = asc.HasValue?asc.Value:DefaultAscending;
        Expression<Func<TItem,string>> keySelector;
        ParameterExpression param;
        // The shared cached parameter lets this key join lambdas built by other columns over the
        // same parameter object.
        if(SortContext.CachedParameter == null)
        param = Expression.Parameter(typeof(ItemType), "d");
        else
        param = SortContext.CachedParameter;
        
        Func<TItem,string> func;
        #region ''''|System.String|MediaUri
        {
          #region ''''|__1393520307[*]
          // The as cast yields null unless the member __1393520307 is a string and the parameter
          // type is TItem.
          if(SortContext.CachedMemberSource == null)
          {MemberExpression memberExpr = Expression.PropertyOrField(param,"__1393520307");
           keySelector = (Expression.Lambda(memberExpr,new ParameterExpression[]{param}) as Expression<Func<TItem,string>>);}
          else
          {MemberExpression memberExpr = Expression.PropertyOrField(SortContext.CachedMemberSource,"__1393520307");
           keySelector = (Expression.Lambda(memberExpr,new ParameterExpression[]{param}) as Expression<Func<TItem,string>>);}
          #endregion
          func = keySelector.Compile();
          // Same ordering choice as the other columns: ThenBy only after a real ordering step, and
          // OrderBy otherwise, which restarts the sort.
          if(Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
          {
            if(isAscending)Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(keySelector);
            else Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(keySelector);
          }else{
          if(Enum is IQueryable<TItem>)
          {
            if(isAscending)Enum = (Enum as IQueryable<TItem>).OrderBy(keySelector);
            else Enum = (Enum as IQueryable<TItem>).OrderByDescending(keySelector);
          }else{
          if(Enum is IOrderedEnumerable<TItem>)
          {
            if(isAscending)Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(func);
            else Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(func);
          }else{
            if(isAscending)Enum = Enum.OrderBy(func);
            else Enum = Enum.OrderByDescending(func);
          }}}
        }
        #endregion
      }
      /// <summary>
      /// The caller's parameter is stored for later calls; member is the expression the key is read
      /// from.
      /// </summary>
      public override
      void Append
      <TItem>(ParameterExpression parameter,Expression member
      , ref IEnumerable<TItem> Enum, bool?/*NullableBool*/ asc, out AppendResult result, out bool success)
      {
        success = true;
        result = this;
        bool isAscending = asc.HasValue?asc.Value:DefaultAscending;
        // This assignment is shared state, so the order of calls across columns decides which
        // parameter the cacheless overload picks up.
        SortContext.CachedParameter = parameter;
        Expression<Func<TItem,string>> keySelector = (Expression.Lambda(Expression.PropertyOrField(member, "__1393520307"),new ParameterExpression[]{parameter}) as Expression<Func<TItem,string>>);
        Func<TItem,string> func = keySelector.Compile();
        #region ''''|__1393520307[*]
        {
          if(Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
          {
            if(isAscending)Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(keySelector);
            else Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(keySelector);
          }else{
          if(Enum is IQueryable<TItem>)
          {
            if(isAscending)Enum = (Enum as IQueryable<TItem>).OrderBy(keySelector);
            else Enum = (Enum as IQueryable<TItem>).OrderByDescending(keySelector);
          }else{
          if(Enum is IOrderedEnumerable<TItem>)
          {
            if(isAscending)Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(func);
            else Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(func);
          }else{
            if(isAscending)Enum = Enum.OrderBy(func);
            else Enum = Enum.OrderByDescending(func);
          }}}
        }
        #endregion
      }
      #endregion

      #endregion
      #region __    Properties' related    __
      #region '_____|Initialization
      /// <summary>
      /// Same construction as in FileIdSortColumn, with a FileIdSortColumn placed at the front.
      /// That gives 4 fixed entries, or 4 + 15 + 1 = 20 when FileSystemSyncView.IsInitialized is
      /// true, plus at most one group marker.
      /// </summary>
      protected override
      void InitializeColumns()
      {
        List<AppendResult> related = new List<AppendResult>
        {new FileListView9.FileIdSortColumn<ItemType>(false,false,false,false)
        ,new FileListView9.FileIdEqualityFilter<ItemType>(true,false,false,false)
        ,new FileListView9.FileIdOrderFilter<ItemType>(true,false,false,false)
        ,new FileListView9.FileIdGroupFilter<ItemType>(true,true,false,false)
         };
        #region _|{0}Conditional include |{1}Conditional condition |1#Select
        if(FileSystemSyncView.IsInitialized)
        #region _|{0}||{ResultCounts}(15)||{UniqueCounts}(15)||
        related.AddRange(new AppendResult[]
        {new FileListView9.NameFilter<ItemType>(false,false,false,true)
        ,new FileListView9.SizeFilter<ItemType>(false,false,false,true)
        ,new FileListView9.ExtFilter<ItemType>(true,false,false,true)
        ,new FileListView9.CreateTimeFilter<ItemType>(true,true,true,false)
        ,new FileListView9.ReadOnlyToolbarCatalog<ItemType>(true,false,false,false)
        ,new FileListView9.AdminToolbarCatalog<ItemType>(true,true,false,true)
        ,new FileListView9.ReportToolbarCatalog<ItemType>(false,false,true,false)
        ,new FileListView9.GroupFilter<ItemType>(false,false,true,false)
        ,new FileListView9.MinimalToolbarCatalog<ItemType>(false,false,false,false)
        ,new FileListView9.RangeFilter<ItemType>(true,true,true,false)
        ,new FileListView9.ExtendedCommandSet<ItemType>(true,true,true,false)
        ,new FileListView9.AuditColumnSet<ItemType>(true,true,false,false)
        ,new FileListView9.CompactColumnSet<ItemType>(true,true,false,false)
        ,new FileListView9.ReverseFilter<ItemType>(true,true,false,false)
        ,new FileListView9.CountFilter<ItemType>(true,true,false,true)});
        #endregion
        #endregion
        #region _|{0}Conditional include |{1}Conditional condition |1#Join
        if(FileSystemSyncView.IsInitialized)
        #region _|{0}||{ResultCounts}(1)||{UniqueCounts}(1)||
        related.AddRange(new AppendResult[]
        {new FileListView9.RootFilter<ItemType>(false,false,false)
         });
        #endregion
        #endregion
        #region _________|AutoBuildLogic
        // The reset runs before the group marker is added, so only the listed columns have
        // DisableDefaultSort cleared.
        if(!DisableDefaultSort)
        {
          foreach(AppendResult e in related)
          {
            e.DisableDefaultSort = false;
          }


          if(ColumnSource != null)
          {
            foreach(AppendResult e in ColumnSource.Columns)
            {
              if(e is GroupMarker)
              {related.Add(e);break;}
            }
          }
        }
        #endregion
        // Replaces Items on each call with the list built above.
        Items = related.ToArray();
      }
      #endregion
      #endregion
    }
  }
}
