/*
 * Builds sorted and filtered item sequences for a paged entry view. Three nested query classes run
 * the same Execute pipeline. It wraps Source, applies QueryContext's sort rule and that rule's
 * successor chain, then each column's sort rule, and then filters with the result of BuildFilter
 * joined to FilterExpression. The filter is applied as an expression tree on IQueryable sources
 * and as a compiled delegate otherwise. Two AppendResult subclasses each add an ordering on one
 * fixed member, choosing OrderBy or ThenBy and the query or in-memory overload from the sequence's
 * runtime type. EntryIdSort.InitializeSteps assembles the available sort steps into Items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.Data.FileSystemVShellDB;



namespace GarreLix.FileSystem.UI
{
  namespace FileSystemVShellDB
  {
    public partial class EntryQueryView : System.Windows.DependencyObject, IPagedDocument
    {
      /// <summary>
      /// Query step that sorts and filters Source; it differs from the two sibling classes below
      /// only in the string returned by StepName.
      /// </summary>
      public class PrimaryRecordQuery<ItemType> : CachedEntitySource<ItemType> where ItemType : class, GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource
      {
        public override string StepName { get { return "__1162393496"; } }
        public override string StepKey { get { return "_1508652526"; } }
        /// <summary>
        /// Перечень сортировок.
        /// </summary>
        protected FileNode[] sortColumns = null;
        /// <summary>
        /// Stores the array reference as given; null is allowed, because Execute checks for null
        /// before using it.
        /// </summary>
        public PrimaryRecordQuery(FileNode[] columns) { sortColumns = columns; }
        /// <summary>
        /// Создаёт копию экземпляра.
        /// </summary>
        /// <returns>Копия экземпляра.</returns>
        public override IQueryCopy Clone()
        {
          // The copy gets the same array instance, not a copy of it, so changing an element later
          // affects both queries; apart from the array, only ParameterExpr is carried over here.
          return new PrimaryRecordQuery<ItemType>(sortColumns) { ParameterExpr = ParameterExpr };
        }
        /// <summary>
        /// Производная операция фильтрации всего списка
        /// данных для отображения в соотвествии с 
        /// применённым фильтром.
        /// </summary>
        /// <param name="dataSource">Контекст работы с данными.</param>
        /// <param name="succeeded">Признак успешного выполнения операции.</param>
        /// <returns>Отфильтрованный перечень данных.</returns>
        public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource dataSource,
          out bool succeeded)
        {
          IEnumerable<ItemType> items;
          AppendResult appended;
          Expression<Func<ItemType, bool>> filter;
          Func<ItemType, bool> predicate, combined, cachedCombined = null;
          ParameterExpression parameter;
          List<string> names;

          // Set first so the out parameter is assigned on every path; the calls below overwrite
          // it, and any false result makes the method return null.
          succeeded = true;

          // The identity Select wraps Source in a fresh, unordered sequence, so the first sort
          // step below starts with OrderBy rather than ThenBy (see the type checks in
          // EntryIdSort.Append).
          items = Source is IQueryable<ItemType> ? Source.AsQueryable()
            .Select(d => d) : Source.Select(d => d);
          // The context's own sort rule becomes the primary key, in the direction given by
          // QueryContext.Ascending.
          QueryContext.SortRule.Append(ref items, QueryContext.Ascending, out appended, out succeeded);
          if (!succeeded) return null;
          // Successors are applied through AppendThenNext, which in the shown steps passes no
          // direction, so each successor uses its own DefaultAscending rather than
          // QueryContext.Ascending.
          if (appended != null && appended.Successor != null)
          {
            appended.Successor.AppendThenNext(ref items, out succeeded);
            if (!succeeded) return null;
          }
          // Each column rule is applied in array order with the context direction; the sequence is
          // already ordered at this point, so these become secondary keys. Only the step itself is
          // applied here; the successors of the returned `appended` are not followed.
          if (sortColumns != null && sortColumns.Length > 0)
            foreach (FileNode column in sortColumns)
            {
              column.SortRule.Append(ref items,
                QueryContext.Ascending, out appended, out succeeded);
              if (!succeeded) return null;
            }

          filter = null;
          predicate = null;
          combined = null;

          // The filter must reuse FilterExpression's own parameter, because the AndAlso below
          // merges both bodies under one lambda and every reference must be the same
          // ParameterExpression.
          if (FilterExpression != null)
            parameter = FilterExpression.Parameters[0];
          else
          {
            // Created lazily and stored, so repeated Execute calls without a FilterExpression
            // build filters over the same parameter object.
            if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
            parameter = DefaultParameter;
          }

          // The column names are handed to BuildFilter; when sortColumns is null the array is
          // empty.
          names = new List<string>();
          if (sortColumns != null) foreach (FileNode column in sortColumns)
            names.Add(column.Name);
          BuildFilter(dataSource,
            names.ToArray(),
            parameter, out filter, out predicate, out succeeded);
          if (!succeeded) return null;

          // Four cases: both filters are joined with AndAlso; only FilterExpression replaces the
          // built filter; only the built filter stays as it is; neither leaves `filter` null, so
          // no Where is added.
          if (FilterExpression != null)
          {
            if (filter != null)
            {
              filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(
                  filter.Body, FilterExpression.Body), parameter);
              // The delegate evaluates predicate first and short-circuits, so FilterPredicate runs
              // only for items that pass the built filter.
              combined = cachedCombined != null ? cachedCombined : (cachedCombined = (ItemType item) =>
                predicate(item) && FilterPredicate(item));
            }
            else
            {
              filter = FilterExpression;
              predicate = FilterPredicate;
            }
          }

          if (filter != null)
          {
            // Query sources get the expression tree so their provider can translate it. In-memory
            // sources get the delegate: the combined one when both filters exist, otherwise
            // `predicate` from BuildFilter or FilterPredicate.
            if (items is IQueryable<ItemType>)
              items = ((IQueryable<ItemType>)items).Where(filter);
            else items = items.Where(combined != null ? combined : predicate);
          }
          // OrderBy, ThenBy and Where are deferred operators, so the sorting and filtering added
          // here run only when the caller enumerates the result.
          return items;
        }
      }

      /// <summary>
      /// Same Execute pipeline as PrimaryRecordQuery; here StepName and StepKey return the same
      /// string.
      /// </summary>
      public class SecondaryRecordQuery<ItemType> : CachedEntitySource<ItemType> where ItemType : class, GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource
      {
        public override string StepName { get { return "_1508652526"; } }
        public override string StepKey { get { return "_1508652526"; } }
        /// <summary>
        /// Перечень сортировок.
        /// </summary>
        protected FileNode[] sortColumns = null;
        /// <summary>
        /// A null or empty array skips the per-column sorting and gives BuildFilter an empty name
        /// list.
        /// </summary>
        public SecondaryRecordQuery(FileNode[] columns) { sortColumns = columns; }
        /// <summary>
        /// Создаёт копию экземпляра.
        /// </summary>
        /// <returns>Копия экземпляра.</returns>
        public override IQueryCopy Clone()
        {
          // Shares the column array with the original instead of copying it.
          return new SecondaryRecordQuery<ItemType>(sortColumns) { ParameterExpr = ParameterExpr };
        }
        /// <summary>
        /// Производная операция фильтрации всего списка
        /// данных для отображения в соотвествии с 
        /// применённым фильтром.
        /// </summary>
        /// <param name="dataSource">Контекст работы с данными.</param>
        /// <param name="succeeded">Признак успешного выполнения операции.</param>
        /// <returns>Отфильтрованный перечень данных.</returns>
        public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource dataSource,
          out bool succeeded)
        {
          IEnumerable<ItemType> items;
          AppendResult appended;
          Expression<Func<ItemType, bool>> filter;
          Func<ItemType, bool> predicate, combined, cachedCombined = null;
          ParameterExpression parameter;
          List<string> names;

          succeeded = true;

          // The identity projection ensures the first appended sort is an OrderBy, not a ThenBy.
          items = Source is IQueryable<ItemType> ? Source.AsQueryable()
            .Select(d => d) : Source.Select(d => d);
          QueryContext.SortRule.Append(ref items, QueryContext.Ascending, out appended, out succeeded);
          if (!succeeded) return null;
          if (appended != null && appended.Successor != null)
          {
            appended.Successor.AppendThenNext(ref items, out succeeded);
            if (!succeeded) return null;
          }
          if (sortColumns != null && sortColumns.Length > 0)
            foreach (FileNode column in sortColumns)
            {
              column.SortRule.Append(ref items,
                QueryContext.Ascending, out appended, out succeeded);
              // Any failing column rule aborts the whole query with null; the sort steps already
              // added are discarded.
              if (!succeeded) return null;
            }

          filter = null;
          predicate = null;
          combined = null;

          if (FilterExpression != null)
            parameter = FilterExpression.Parameters[0];
          else
          {
            // Lazily created parameter, kept in DefaultParameter for later calls.
            if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
            parameter = DefaultParameter;
          }

          names = new List<string>();
          if (sortColumns != null) foreach (FileNode column in sortColumns)
            names.Add(column.Name);
          BuildFilter(dataSource,
            names.ToArray(),
            parameter, out filter, out predicate, out succeeded);
          if (!succeeded) return null;

          if (FilterExpression != null)
          {
            if (filter != null)
            {
              // The joined lambda is valid only because `parameter` came from FilterExpression on
              // the branch above.
              filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(
                  filter.Body, FilterExpression.Body), parameter);
              combined = cachedCombined != null ? cachedCombined : (cachedCombined = (ItemType item) =>
                predicate(item) && FilterPredicate(item));
            }
            else
            {
              filter = FilterExpression;
              predicate = FilterPredicate;
            }
          }

          if (filter != null)
          {
            if (items is IQueryable<ItemType>)
              items = ((IQueryable<ItemType>)items).Where(filter);
            else items = items.Where(combined != null ? combined : predicate);
          }
          return items;
        }
      }

      /// <summary>
      /// Third variant of the same pipeline; only the StepName value distinguishes it from the
      /// other two.
      /// </summary>
      public class ArchivedRecordQuery<ItemType> : CachedEntitySource<ItemType> where ItemType : class, GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource
      {
        public override string StepName { get { return "_1563915653"; } }
        public override string StepKey { get { return "_1508652526"; } }
        /// <summary>
        /// Перечень сортировок.
        /// </summary>
        protected FileNode[] sortColumns = null;
        public ArchivedRecordQuery(FileNode[] columns) { sortColumns = columns; }
        /// <summary>
        /// Создаёт копию экземпляра.
        /// </summary>
        /// <returns>Копия экземпляра.</returns>
        public override IQueryCopy Clone()
        {
          // Like the sibling clones, it keeps the same sortColumns instance.
          return new ArchivedRecordQuery<ItemType>(sortColumns) { ParameterExpr = ParameterExpr };
        }
        /// <summary>
        /// Производная операция фильтрации всего списка
        /// данных для отображения в соотвествии с 
        /// применённым фильтром.
        /// </summary>
        /// <param name="dataSource">Контекст работы с данными.</param>
        /// <param name="succeeded">Признак успешного выполнения операции.</param>
        /// <returns>Отфильтрованный перечень данных.</returns>
        public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.DataSource dataSource,
          out bool succeeded)
        {
          IEnumerable<ItemType> items;
          AppendResult appended;
          Expression<Func<ItemType, bool>> filter;
          Func<ItemType, bool> predicate, combined, cachedCombined = null;
          ParameterExpression parameter;
          List<string> names;

          succeeded = true;

          items = Source is IQueryable<ItemType> ? Source.AsQueryable()
            .Select(d => d) : Source.Select(d => d);
          // With a null QueryContext.SortRule this call would throw before any filtering; the
          // method assumes a sort rule is present.
          QueryContext.SortRule.Append(ref items, QueryContext.Ascending, out appended, out succeeded);
          if (!succeeded) return null;
          if (appended != null && appended.Successor != null)
          {
            appended.Successor.AppendThenNext(ref items, out succeeded);
            if (!succeeded) return null;
          }
          if (sortColumns != null && sortColumns.Length > 0)
            foreach (FileNode column in sortColumns)
            {
              column.SortRule.Append(ref items,
                QueryContext.Ascending, out appended, out succeeded);
              if (!succeeded) return null;
            }

          filter = null;
          predicate = null;
          combined = null;

          if (FilterExpression != null)
            parameter = FilterExpression.Parameters[0];
          else
          {
            if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
            parameter = DefaultParameter;
          }

          names = new List<string>();
          if (sortColumns != null) foreach (FileNode column in sortColumns)
            names.Add(column.Name);
          BuildFilter(dataSource,
            names.ToArray(),
            parameter, out filter, out predicate, out succeeded);
          // A failing BuildFilter returns null even though sorting succeeded.
          if (!succeeded) return null;

          if (FilterExpression != null)
          {
            if (filter != null)
            {
              filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(
                  filter.Body, FilterExpression.Body), parameter);
              combined = cachedCombined != null ? cachedCombined : (cachedCombined = (ItemType item) =>
                predicate(item) && FilterPredicate(item));
            }
            else
            {
              filter = FilterExpression;
              predicate = FilterPredicate;
            }
          }

          // When no filter exists at all, the sorted sequence is returned unfiltered.
          if (filter != null)
          {
            if (items is IQueryable<ItemType>)
              items = ((IQueryable<ItemType>)items).Where(filter);
            else items = items.Where(combined != null ? combined : predicate);
          }
          return items;
        }
      }

      /// <summary>
      /// Sort step whose key is the string member "_1416302395" of the item, or of the cached
      /// member source; Name supplies the constant used to match it in filtering.
      /// </summary>
      public class EntryIdSort<ItemType> : AppendResult
      {
        public EntryIdSort() { }
        /// <summary>
        /// The three-flag constructor leaves IsRequired at its default value.
        /// </summary>
        public EntryIdSort(bool isFileAttribute, bool isSet, bool isNegated)
        {
          IsFileAttribute = isFileAttribute;
          IsSet = isSet;
          IsNegated = isNegated;
        }
        public EntryIdSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
        {
          IsFileAttribute = isFileAttribute;
          IsSet = isSet;
          IsRequired = isRequired;
          IsNegated = isNegated;
        }
        /// <summary>
        /// The clone is built with the parameterless constructor, so the flag values set by the
        /// other constructors are not carried over.
        /// </summary>
        public override AppendResult Clone() { return new EntryIdSort<ItemType>(); }
        /// <summary>
        /// Постоянное название для сопоставления с именем
        /// в функции фильтрации данных.
        /// </summary>
        public override string Name { get { return "EntryID"; } }
        /// <summary>
        /// Наименование сопоставляемого свойства, по которому будет
        /// выполняться сортировка.
        /// </summary>
        public override string Property { get { return "_1416302395"; } }
        /// <summary>
        /// Next is always null, and assignments to it are ignored.
        /// </summary>
        public override AppendResult Next { get { return null; } set { } }
        /// <summary>
        /// Applies this step in its default direction, then recurses into each successor in turn
        /// while the calls succeed; the chain ends at a step whose Successor is null.
        /// </summary>
        public override void AppendThenNext<TEntity>(ref IEnumerable<TEntity> Enum, out bool succeeded)
        {
          AppendResult result;
          this.Append(ref Enum, out result, out succeeded);
          if (result.Successor != null && succeeded)
            result.Successor.AppendThenNext(ref Enum, out succeeded);
        }
        /// <summary>
        /// Добавляет операцию сортировки по имени.
        /// </summary>
        /// <typeparam name="TEntity">Тип данных.</typeparam>
        /// <param name="Enum">Перечень данных для ссылки на новый Sort.</param>
        /// <param name="succeeded">Возвращает флаг результата выполнения операции.</param>
        public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult result, out bool succeeded)
        {
          // A null ASC makes the three-argument overload fall back to DefaultAscending.
          Append(ref Enum, null, out result, out succeeded);
        }
        /// <summary>
        /// Добавляет операцию сортировки по имени.
        /// </summary>
        /// <typeparam name="TEntity">Тип данных.</typeparam>
        /// <param name="Enum">Перечень данных для ссылки на новый Sort.</param>
        /// <param name="ASC">Порядок сортировки.</param>
        /// <param name="succeeded">Возвращает флаг результата выполнения операции.</param>
        public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ASC, out AppendResult result, out bool succeeded)
        {
          succeeded = true;
          result = this;
          bool ascending = ASC.HasValue ? ASC.Value : DefaultAscending;
          // Reuses a parameter cached by the explicit-parameter overload when one exists, so keys
          // from several steps are built over the same parameter; otherwise a new "d" of ItemType
          // is made.
          ParameterExpression parameter = SortContext.CachedParameter != null ? SortContext.CachedParameter :
            Expression.Parameter(typeof(ItemType), "d");
          Expression source = parameter;
          // With a cached member source, the key is read from that expression, for example a
          // member reached from the parameter, while the lambda still takes `parameter`.
          if (SortContext.CachedMemberSource != null) source = SortContext.CachedMemberSource;
          // The non-generic Lambda infers Func<ParameterType, MemberType>. The cast succeeds only
          // when TEntity equals the parameter's type and the member is a string; otherwise
          // keySelector is null and Compile throws.
          Expression<Func<TEntity, string>> keySelector =
            Expression.Lambda(Expression.PropertyOrField(source, "_1416302395"), parameter) as Expression<Func<TEntity, string>>;
          // Compiled on every call, even when a query branch below uses only the expression.
          Func<TEntity, string> keyFunc = keySelector.Compile();
          // The expression's static type is checked as well, because a query object can implement
          // IOrderedQueryable without being ordered. For example, after the identity Select in
          // Execute the type is IQueryable, so OrderBy is used; after that OrderBy it is
          // IOrderedQueryable, so the next step uses ThenBy.
          if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
            Enum = ascending ? ((IOrderedQueryable<TEntity>)Enum).ThenBy(keySelector) :
              ((IOrderedQueryable<TEntity>)Enum).ThenByDescending(keySelector);
          else if (Enum is IQueryable<TEntity>)
            Enum = ascending ? ((IQueryable<TEntity>)Enum).OrderBy(keySelector) :
              ((IQueryable<TEntity>)Enum).OrderByDescending(keySelector);
          else if (Enum is IOrderedEnumerable<TEntity>)
            Enum = ascending ? ((IOrderedEnumerable<TEntity>)Enum).ThenBy(keyFunc) :
              ((IOrderedEnumerable<TEntity>)Enum).ThenByDescending(keyFunc);
          else Enum = ascending ? Enum.OrderBy(keyFunc) :
            Enum.OrderByDescending(keyFunc);
        }
        /// <summary>
        /// Добавляет операцию сортировки по имени.
        /// </summary>
        /// <typeparam name="TEntity">Тип данных.</typeparam>
        /// <param name="Enum">Перечень данных для ссылки на новый Sort.</param>
        /// <param name="parameter">Параметр дерева выражения LINQ.</param>
        /// <param name="source">Лямбда-объект для вычисления.</param>
        /// <param name="ASC">Порядок сортировки.</param>
        /// <param name="succeeded">Возвращает флаг результата выполнения операции.</param>
        public override void Append<TEntity>(ParameterExpression parameter, Expression source, ref IEnumerable<TEntity> Enum, bool? ASC, out AppendResult result, out bool succeeded)
        {
          succeeded = true;
          result = this;
          bool ascending = ASC.HasValue ? ASC.Value : DefaultAscending;
          // Storing the parameter lets later calls of the three-argument overload, which read
          // SortContext.CachedParameter, build keys over this same parameter; CachedMemberSource
          // is left unchanged.
          SortContext.CachedParameter = parameter;
          Expression<Func<TEntity, string>> keySelector =
            Expression.Lambda(Expression.PropertyOrField(source, "_1416302395"), parameter) as Expression<Func<TEntity, string>>;
          Func<TEntity, string> keyFunc = keySelector.Compile();
          if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
            Enum = ascending ? ((IOrderedQueryable<TEntity>)Enum).ThenBy(keySelector) :
              ((IOrderedQueryable<TEntity>)Enum).ThenByDescending(keySelector);
          else if (Enum is IQueryable<TEntity>)
            Enum = ascending ? ((IQueryable<TEntity>)Enum).OrderBy(keySelector) :
              ((IQueryable<TEntity>)Enum).OrderByDescending(keySelector);
          else if (Enum is IOrderedEnumerable<TEntity>)
            Enum = ascending ? ((IOrderedEnumerable<TEntity>)Enum).ThenBy(keyFunc) :
              ((IOrderedEnumerable<TEntity>)Enum).ThenByDescending(keyFunc);
          else Enum = ascending ? Enum.OrderBy(keyFunc) :
            Enum.OrderByDescending(keyFunc);
        }
        /// <summary>
        /// Формирует перечень доступных сортировок.
        /// </summary>
        protected override void InitializeSteps()
        {
          // The first two steps get all flags false; the next four get isFileAttribute and isSet
          // true. The list order is the order of the steps in Items.
          List<AppendResult> steps = new List<AppendResult>(new AppendResult[]{
            new DescendingSortColumn<ItemType>(false, false, false, false),
                    new ColumnSortStepTwo<ItemType>(false, false, false, false),
                    new ColumnSortStepThree<ItemType>(true, true, false, false),
                    new ColumnSortStepFour<ItemType>(true, true, false, false),
                    new ColumnSortStepFive<ItemType>(true, true, false, false),
                    new ColumnSortStepSix<ItemType>(true, true, false, false)
            });
          // Four more steps, built with the three-flag constructor, are offered only while
          // FileSystemSyncView is initialized.
          if (FileSystemSyncView.IsInitialized)
            steps.AddRange(new AppendResult[]{
              new EntryCategoryRef<ItemType>(true, false, false),
                      new FileSysTypeRef<ItemType>(true, false, false),
                      new ExtensionSortColumn<ItemType>(true, false, false),
                      new OptionalSortStepFour<ItemType>(true, false, false)
              });
          // Unless this instance disables default sorting, the flag is cleared on every collected
          // step, and at most one column from ColumnSource is appended: the first GroupMarker,
          // since the loop stops there.
          if (!DisableDefaultSort)
          {
            foreach (AppendResult step in steps)
              step.DisableDefaultSort = false;
            if (ColumnSource != null)
            {
              foreach (AppendResult column in ColumnSource.Columns)
              {
                if (column is GroupMarker)
                {
                  steps.Add(column);
                  break;
                }
              }
            }
          }
          // Replaces Items with the assembled steps; the list is rebuilt on each call.
          Items = steps.ToArray();
        }
      }

      public partial class DescendingSortColumn<ItemType> : AppendResult
      {
        /// <summary>
        /// Sort step of the same shape as EntryIdSort, keyed on the string member "_1537474387".
        /// Its direction still comes from ASC or DefaultAscending, not from the class name.
        /// </summary>
        public DescendingSortColumn() { }
        public DescendingSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
        {
          IsFileAttribute = isFileAttribute;
          IsSet = isSet;
          IsNegated = isNegated;
        }
        public DescendingSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
        {
          IsFileAttribute = isFileAttribute;
          IsSet = isSet;
          IsRequired = isRequired;
          IsNegated = isNegated;
        }
        /// <summary>
        /// As in EntryIdSort, the clone drops any flags set through the constructors.
        /// </summary>
        public override AppendResult Clone() { return new DescendingSortColumn<ItemType>(); }
        /// <summary>
        /// Постоянное название для сопоставления с именем
        /// в функции фильтрации данных.
        /// </summary>
        public override string Name { get { return "DisplayLabel"; } }
        /// <summary>
        /// Наименование сопоставляемого свойства, по которому будет
        /// выполняться сортировка.
        /// </summary>
        public override string Property { get { return "_1537474387"; } }
        /// <summary>
        /// Getter always null; setter discards the value.
        /// </summary>
        public override AppendResult Next { get { return null; } set { } }
        /// <summary>
        /// Chains this step and its successors using each step's default direction, stopping at the
        /// first failure or when there is no successor.
        /// </summary>
        public override void AppendThenNext<TEntity>(ref IEnumerable<TEntity> Enum, out bool succeeded)
        {
          AppendResult result;
          this.Append(ref Enum, out result, out succeeded);
          if (result.Successor != null && succeeded)
            result.Successor.AppendThenNext(ref Enum, out succeeded);
        }
        /// <summary>
        /// Добавляет операцию сортировки по имени.
        /// </summary>
        /// <typeparam name="TEntity">Тип данных.</typeparam>
        /// <param name="Enum">Перечень данных для ссылки на новый Sort.</param>
        /// <param name="succeeded">Возвращает флаг результата выполнения операции.</param>
        public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult result, out bool succeeded)
        {
          // Passing null selects DefaultAscending in the overload below.
          Append(ref Enum, null, out result, out succeeded);
        }
        /// <summary>
        /// Добавляет операцию сортировки по имени.
        /// </summary>
        /// <typeparam name="TEntity">Тип данных.</typeparam>
        /// <param name="Enum">Перечень данных для ссылки на новый Sort.</param>
        /// <param name="ASC">Порядок сортировки.</param>
        /// <param name="succeeded">Возвращает флаг результата выполнения операции.</param>
        public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ASC, out AppendResult result, out bool succeeded)
        {
          succeeded = true;
          result = this;
          bool ascending = ASC.HasValue ? ASC.Value : DefaultAscending;
          // Parameter reuse follows the SortContext cache, exactly as in EntryIdSort.
          ParameterExpression parameter = SortContext.CachedParameter != null ? SortContext.CachedParameter :
            Expression.Parameter(typeof(ItemType), "d");
          Expression source = parameter;
          if (SortContext.CachedMemberSource != null) source = SortContext.CachedMemberSource;
          // Needs TEntity to match the parameter's type and the member to be a string, or the cast
          // yields null and Compile fails.
          Expression<Func<TEntity, string>> keySelector =
            Expression.Lambda(Expression.PropertyOrField(source, "_1537474387"), parameter) as Expression<Func<TEntity, string>>;
          Func<TEntity, string> keyFunc = keySelector.Compile();
          // The same four-way choice as in EntryIdSort: an already ordered query or sequence gets
          // ThenBy or ThenByDescending, and anything else starts a new ordering.
          if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
            Enum = ascending ? ((IOrderedQueryable<TEntity>)Enum).ThenBy(keySelector) :
              ((IOrderedQueryable<TEntity>)Enum).ThenByDescending(keySelector);
          else if (Enum is IQueryable<TEntity>)
            Enum = ascending ? ((IQueryable<TEntity>)Enum).OrderBy(keySelector) :
              ((IQueryable<TEntity>)Enum).OrderByDescending(keySelector);
          else if (Enum is IOrderedEnumerable<TEntity>)
            Enum = ascending ? ((IOrderedEnumerable<TEntity>)Enum).ThenBy(keyFunc) :
              ((IOrderedEnumerable<TEntity>)Enum).ThenByDescending(keyFunc);
          else Enum = ascending ? Enum.OrderBy(keyFunc) :
            Enum.OrderByDescending(keyFunc);
        }
      }
    }
  }
}
