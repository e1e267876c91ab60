/*
 * Builds filtered and sorted item sequences for the file list by chaining sort and filter steps
 * onto a source sequence. Each Enumerate call orders the source by one fixed entry member, applies
 * the primary sort, then appends sorts for selected columns not already applied, and finally adds
 * a filter from BuildPredicate combined with any existing FilterExpression. When the sequence is
 * an IQueryable, expression trees are used; otherwise, compiled delegates are used. The small
 * scope classes hold the delegate that BuildPredicate produces, so one method can test both
 * filters on in-memory items.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Dynamic;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Reflection;
  using System.Runtime.CompilerServices;
  using System.Windows;
  using GarreLix.FileSystem.Data.FileSystemVShellDB;
  using Expression = System.Linq.Expressions.Expression;

  public partial class FileListView7 : DependencyObject, IPagedDocument
  {
    public partial class NumericFilterQuery<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
    {
      /// <summary>
      /// Holds the delegate that BuildPredicate writes out, together with the query that owns it,
      /// so Matches can test an item against both filters at once.
      /// </summary>
      public class SizeFilterScope
      {
        /// <summary>
        /// Set through an out argument of BuildPredicate, or to the owner's FilterPredicate when
        /// BuildPredicate yields no expression.
        /// </summary>
        public Func<ItemType, bool> SizeFilter;
        /// <summary>
        /// Must be set before Matches runs, because Matches reads FilterPredicate from it.
        /// </summary>
        public NumericFilterQuery<ItemType> Owner;

        public SizeFilterScope()
          : base()
        {}

        /// <summary>
        /// The &amp;&amp; short-circuits, so the owner's FilterPredicate is evaluated only for
        /// items that SizeFilter accepts; both delegates must be non-null here.
        /// </summary>
        public bool Matches(ItemType d)
        {
          return (SizeFilter(d) && Owner.FilterPredicate(d));
        }

      }

      /// <summary>
      /// Returns null, with ok set false, as soon as a sort step or BuildPredicate fails; otherwise
      /// it returns the lazily chained sequence.
      /// </summary>
      public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
      {
        IEnumerable<ItemType> items;
        IEnumerable<FileNode> columns;
        FileNode[] appliedColumns;
        bool alreadyApplied;
        AppendResult appendResult;
        Expression<Func<ItemType, bool>> filterExpr;
        Func<ItemType, bool> combinedPredicate;
        ParameterExpression filterParam;
        // Both start as null on every call, so each is built fresh inside the checks below.
        Func<FileNode, bool> nameMatch = null;
        Func<ItemType, bool> combinedCache = null;
        // The scope object gives the out delegate from BuildPredicate a field to land in, and
        // gives Matches its owner.
        SizeFilterScope scope = new SizeFilterScope();
        scope.Owner = this;
        // Stays true unless ApplySort, Append or BuildPredicate reports a failure.
        ok = true;
        IEnumerable<ItemType> result;
        ParameterExpression keyParam;
        ParameterExpression[] parameters;
        // The base order comes first, so later sort steps run on an already ordered sequence.
        if ((QueryContext.SortAscending))
        {
          // For an IQueryable, the key is built as an expression tree so the query provider can
          // translate it, not as a delegate.
          if ((Source is IQueryable<ItemType>))
          {
            IQueryable<ItemType> query;
            query = (Source as IQueryable<ItemType>);
            keyParam = Expression.Parameter(typeof(ItemType), "d");
            MemberExpression keyExpr;
            // Casts the parameter with TypeAs to FileEntry3 and reads the property whose getter
            // "get__424662796" is looked up by reflection on FileEntry9, public or non-public.
            keyExpr = Expression.Property(Expression.TypeAs(keyParam, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(FileEntry9).GetMethod("get__424662796", (BindingFlags.Public | (BindingFlags.NonPublic | BindingFlags.Instance)), null, new Type[] { }, null));
            parameters = new ParameterExpression[1];
            parameters[0] = keyParam;
            // The nullable double key type must match the getter's return type, or
            // Expression.Lambda throws.
            items = query.OrderBy(Expression.Lambda<Func<ItemType, System.Nullable<double>>>(keyExpr, parameters));
          }
          else
            items = Source.OrderBy(new Func<ItemType, System.Nullable<double>>(delegate (ItemType d)
            {
              // The in-memory path reads the same member through an as cast to FileEntry3.
              return ((d as Data.FileSystemVShellDB.FileEntry3)._424662796);
            }));

        }
        else
        {
          // Mirrors the ascending branch and uses OrderByDescending with the same key.
          if ((Source is IQueryable<ItemType>))
          {
            IQueryable<ItemType> query;
            query = (Source as IQueryable<ItemType>);
            keyParam = Expression.Parameter(typeof(ItemType), "d");
            MemberExpression keyExpr;
            keyExpr = Expression.Property(Expression.TypeAs(keyParam, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(FileEntry9).GetMethod("get__424662796", (BindingFlags.Public | (BindingFlags.NonPublic | BindingFlags.Instance)), null, new Type[] { }, null));
            parameters = new ParameterExpression[1];
            parameters[0] = keyParam;
            items = query.OrderByDescending(Expression.Lambda<Func<ItemType, System.Nullable<double>>>(keyExpr, parameters));
          }
          else
            items = Source.OrderByDescending(new Func<ItemType, System.Nullable<double>>(delegate (ItemType d)
            {
              return ((d as Data.FileSystemVShellDB.FileEntry3)._424662796);
            }));

        }

        // The primary sorter may replace items through the ref argument; a failure ends the whole
        // call with a null result.
        if ((QueryContext.PrimarySort != null))
        {
          QueryContext.PrimarySort.Sorter.ApplySort(ref items, out ok);
          if ((!ok))
          {
            return null;
          }

        }

        // Extra sort columns are appended only when at least one name is selected; a null or empty
        // array skips this step.
        if (((SelectedNames != null)
                      && (SelectedNames.Length > 0)))
        {
          if ((nameMatch == null))
            nameMatch = new Func<FileNode, bool>(delegate (FileNode d)
            {
              return SelectedNames.Contains(d.Name);
            });

          // Keeps the sort columns whose Name appears in SelectedNames. For example, with names
          // {"A","B"}, columns A, B and C, and B already in AppliedSorts, only A is appended,
          // provided it is enabled.
          columns = QueryContext.SortColumns.Where(nameMatch);
          appliedColumns = QueryContext.AppliedSorts;
          foreach (FileNode column in columns)
          {
            // A column is skipped when it is disabled or when its parent is disabled.
            if ((column.IsDisabled
                        || ((column.Parent != null)
                        && column.Parent.IsDisabled)))
              continue;

            alreadyApplied = false;
            // Compares names with the applied sorts so the same column is not appended twice.
            foreach (FileNode applied in appliedColumns)
            {
              if ((applied.Name == column.Name))
              {
                alreadyApplied = true;
                break;
              }

            }

            if ((!alreadyApplied))
            {
              // Appends this column's ordering in the current direction; appendResult is not read
              // afterwards, and ok false aborts.
              column.Sorter.Append(ref items, QueryContext.SortAscending, out appendResult, out ok);
              if ((!ok))
              {
                return null;
              }

            }

          }

        }

        filterExpr = null;
        scope.SizeFilter = null;
        combinedPredicate = null;
        // Reuses the existing filter's parameter, because AndAlso below joins two bodies and the
        // new lambda is valid only if both bodies use the same ParameterExpression.
        if ((FilterExpression != null))
          filterParam = FilterExpression.Parameters[0];
        else
        {
          // The parameter field is created once and kept on the instance, so later calls reuse the
          // same parameter object.
          if ((parameter == null))
            parameter = Expression.Parameter(typeof(ItemType), "d");

          filterParam = parameter;
        }

        // Produces both an expression and a matching delegate for the entry and names; either may
        // come back null when there is nothing to filter.
        BuildPredicate(entry, SelectedNames, filterParam, out filterExpr, out scope.SizeFilter, out ok);
        // A failed build makes the result null, and ok carries the failure back to the caller.
        if ((!ok))
          result = null;
        else
        {
          if ((FilterExpression != null))
          {
            if ((filterExpr != null))
            {
              BinaryExpression body;
              // Both bodies must hold, and the new filter is tested first.
              body = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
              parameters = new ParameterExpression[1];
              parameters[0] = filterParam;
              filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, parameters);
              // Delegate counterpart of the combined expression: scope.Matches runs SizeFilter,
              // then FilterPredicate.
              if ((combinedCache == null))
                combinedCache = new Func<ItemType, bool>(scope.Matches);

              combinedPredicate = combinedCache;
            }
            else
            {
              // With no new filter, the existing expression and its predicate are used unchanged.
              filterExpr = FilterExpression;
              scope.SizeFilter = FilterPredicate;
            }

          }

          // A null filterExpr here means neither filter exists, so the sorted items pass through
          // unfiltered.
          if ((filterExpr != null))
          {
            // Tests the sorted sequence rather than Source, because a sorter step may have turned
            // it into a plain enumerable, which then needs the delegate form.
            if ((items is IQueryable<ItemType>))
              items = (items as IQueryable<ItemType>).Where(filterExpr);
            else
              items = items.Where(((combinedPredicate != null) ? combinedPredicate : scope.SizeFilter));

          }

          // Nothing has been enumerated yet; all steps run when the caller iterates.
          result = items;
        }

        return result;
      }

    }
    public partial class NameSortedQuery<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
    {
      /// <summary>
      /// Shared by Enumerate for column selection and for BuildPredicate; null or empty turns off
      /// the appended column sorts.
      /// </summary>
      protected string[] SelectedNames = null;
      /// <summary>
      /// Holds the same two delegates as SizeFilterScope, typed for this query.
      /// </summary>
      public class NameFilterScope
      {
        public Func<ItemType, bool> NameFilter;
        public NameSortedQuery<ItemType> Owner;

        public NameFilterScope()
          : base()
        {}

        /// <summary>
        /// FilterPredicate is evaluated only when NameFilter returns true.
        /// </summary>
        public bool Matches(ItemType d)
        {
          return (NameFilter(d) && Owner.FilterPredicate(d));
        }

      }

      /// <summary>
      /// Stores the array as given; no copy is made.
      /// </summary>
      public NameSortedQuery(string[] names)
        : base()
      {
        SelectedNames = names;
      }

      /// <summary>
      /// The clone receives the same SelectedNames array instance and the ParameterExpr value; only
      /// these two values are set here.
      /// </summary>
      public override IQueryCopy Clone()
      {
        return new NameSortedQuery<ItemType>(this.SelectedNames)
        {
          ParameterExpr = this.ParameterExpr
        };
      }

      /// <summary>
      /// Follows the same steps as NumericFilterQuery.Enumerate, but the base order uses a string
      /// key.
      /// </summary>
      public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
      {
        IEnumerable<ItemType> items;
        IEnumerable<FileNode> columns;
        FileNode[] appliedColumns;
        bool alreadyApplied;
        AppendResult appendResult;
        Expression<Func<ItemType, bool>> filterExpr;
        Func<ItemType, bool> combinedPredicate;
        ParameterExpression filterParam;
        Func<FileNode, bool> nameMatch = null;
        Func<ItemType, bool> combinedCache = null;
        NameFilterScope scope = new NameFilterScope();
        scope.Owner = this;
        ok = true;
        IEnumerable<ItemType> result;
        ParameterExpression keyParam;
        ParameterExpression[] parameters;
        if ((QueryContext.SortAscending))
        {
          if ((Source is IQueryable<ItemType>))
          {
            IQueryable<ItemType> query;
            query = (Source as IQueryable<ItemType>);
            keyParam = Expression.Parameter(typeof(ItemType), "d");
            MemberExpression keyExpr;
            // Reads the property whose getter "get___1287650592" is found on FileEntry9; the
            // lambda's string result type must match it.
            keyExpr = Expression.Property(Expression.TypeAs(keyParam, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(FileEntry9).GetMethod("get___1287650592", (BindingFlags.Public | (BindingFlags.NonPublic | BindingFlags.Instance)), null, new Type[] { }, null));
            parameters = new ParameterExpression[1];
            parameters[0] = keyParam;
            items = query.OrderBy(Expression.Lambda<Func<ItemType, string>>(keyExpr, parameters));
          }
          else
            items = Source.OrderBy(new Func<ItemType, string>(delegate (ItemType d)
            {
              return ((d as Data.FileSystemVShellDB.FileEntry3).__1287650592);
            }));

        }
        else
        {
          if ((Source is IQueryable<ItemType>))
          {
            IQueryable<ItemType> query;
            query = (Source as IQueryable<ItemType>);
            keyParam = Expression.Parameter(typeof(ItemType), "d");
            MemberExpression keyExpr;
            keyExpr = Expression.Property(Expression.TypeAs(keyParam, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(FileEntry9).GetMethod("get___1287650592", (BindingFlags.Public | (BindingFlags.NonPublic | BindingFlags.Instance)), null, new Type[] { }, null));
            parameters = new ParameterExpression[1];
            parameters[0] = keyParam;
            items = query.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(keyExpr, parameters));
          }
          else
            items = Source.OrderByDescending(new Func<ItemType, string>(delegate (ItemType d)
            {
              return ((d as Data.FileSystemVShellDB.FileEntry3).__1287650592);
            }));

        }

        // A primary sort failure returns null before any column sorts or filters are added.
        if ((QueryContext.PrimarySort != null))
        {
          QueryContext.PrimarySort.Sorter.ApplySort(ref items, out ok);
          if ((!ok))
          {
            return null;
          }

        }

        // For example, with names {"X"} and an enabled, not yet applied column X, that column's
        // sorter is appended after the primary sort.
        if (((SelectedNames != null)
                      && (SelectedNames.Length > 0)))
        {
          if ((nameMatch == null))
            nameMatch = new Func<FileNode, bool>(delegate (FileNode d)
            {
              return SelectedNames.Contains(d.Name);
            });

          columns = QueryContext.SortColumns.Where(nameMatch);
          appliedColumns = QueryContext.AppliedSorts;
          foreach (FileNode column in columns)
          {
            // Disabled columns, and columns with a disabled parent, add no sort.
            if ((column.IsDisabled
                        || ((column.Parent != null)
                        && column.Parent.IsDisabled)))
              continue;

            alreadyApplied = false;
            foreach (FileNode applied in appliedColumns)
            {
              if ((applied.Name == column.Name))
              {
                alreadyApplied = true;
                break;
              }

            }

            if ((!alreadyApplied))
            {
              column.Sorter.Append(ref items, QueryContext.SortAscending, out appendResult, out ok);
              if ((!ok))
              {
                return null;
              }

            }

          }

        }

        filterExpr = null;
        scope.NameFilter = null;
        combinedPredicate = null;
        // Using one shared parameter keeps the combined AndAlso body bound to a single lambda
        // parameter.
        if ((FilterExpression != null))
          filterParam = FilterExpression.Parameters[0];
        else
        {
          if ((parameter == null))
            parameter = Expression.Parameter(typeof(ItemType), "d");

          filterParam = parameter;
        }

        // NameFilter receives the delegate form that is used when the sequence is not queryable.
        BuildPredicate(entry, SelectedNames, filterParam, out filterExpr, out scope.NameFilter, out ok);
        if ((!ok))
          result = null;
        else
        {
          if ((FilterExpression != null))
          {
            if ((filterExpr != null))
            {
              BinaryExpression body;
              // Joins the built filter with the existing one so both must hold.
              body = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
              parameters = new ParameterExpression[1];
              parameters[0] = filterParam;
              filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, parameters);
              if ((combinedCache == null))
                combinedCache = new Func<ItemType, bool>(scope.Matches);

              combinedPredicate = combinedCache;
            }
            else
            {
              // Falls back to the existing filter alone when BuildPredicate returned no
              // expression.
              filterExpr = FilterExpression;
              scope.NameFilter = FilterPredicate;
            }

          }

          if ((filterExpr != null))
          {
            // The queryable path takes the expression; otherwise the combined delegate is used
            // when both filters exist, or NameFilter alone.
            if ((items is IQueryable<ItemType>))
              items = (items as IQueryable<ItemType>).Where(filterExpr);
            else
              items = items.Where(((combinedPredicate != null) ? combinedPredicate : scope.NameFilter));

          }

          result = items;
        }

        return result;
      }

    }
    public partial class TextSortedQuery<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
    {
      /// <summary>
      /// Passed to BuildPredicate and used to pick extra sort columns by name.
      /// </summary>
      protected string[] SelectedNames = null;
      /// <summary>
      /// Holds the BuildPredicate delegate and the owning query for use in Matches.
      /// </summary>
      public class TextFilterScope
      {
        public Func<ItemType, bool> TextFilter;
        public TextSortedQuery<ItemType> Owner;

        public TextFilterScope()
          : base()
        {}

        /// <summary>
        /// The owner's FilterPredicate runs only for items that pass TextFilter.
        /// </summary>
        public bool Matches(ItemType d)
        {
          return (TextFilter(d) && Owner.FilterPredicate(d));
        }

      }

      /// <summary>
      /// Keeps the caller's array reference as SelectedNames.
      /// </summary>
      public TextSortedQuery(string[] names)
        : base()
      {
        SelectedNames = names;
      }

      /// <summary>
      /// Creates a query with the same names array and ParameterExpr.
      /// </summary>
      public override IQueryCopy Clone()
      {
        return new TextSortedQuery<ItemType>(this.SelectedNames)
        {
          ParameterExpr = this.ParameterExpr
        };
      }

      /// <summary>
      /// Uses the same pipeline as the other queries, with a string base key read from a different
      /// member.
      /// </summary>
      public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok)
      {
        IEnumerable<ItemType> items;
        IEnumerable<FileNode> columns;
        FileNode[] appliedColumns;
        bool alreadyApplied;
        AppendResult appendResult;
        Expression<Func<ItemType, bool>> filterExpr;
        Func<ItemType, bool> combinedPredicate;
        ParameterExpression filterParam;
        Func<FileNode, bool> nameMatch = null;
        Func<ItemType, bool> combinedCache = null;
        TextFilterScope scope = new TextFilterScope();
        scope.Owner = this;
        ok = true;
        IEnumerable<ItemType> result;
        ParameterExpression keyParam;
        ParameterExpression[] parameters;
        if ((QueryContext.SortAscending))
        {
          if ((Source is IQueryable<ItemType>))
          {
            IQueryable<ItemType> query;
            query = (Source as IQueryable<ItemType>);
            keyParam = Expression.Parameter(typeof(ItemType), "d");
            MemberExpression keyExpr;
            // Builds the key from the getter "get__1935100339" on FileEntry9, applied after a
            // TypeAs to FileEntry3.
            keyExpr = Expression.Property(Expression.TypeAs(keyParam, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(FileEntry9).GetMethod("get__1935100339", (BindingFlags.Public | (BindingFlags.NonPublic | BindingFlags.Instance)), null, new Type[] { }, null));
            parameters = new ParameterExpression[1];
            parameters[0] = keyParam;
            items = query.OrderBy(Expression.Lambda<Func<ItemType, string>>(keyExpr, parameters));
          }
          else
            items = Source.OrderBy(new Func<ItemType, string>(delegate (ItemType d)
            {
              return ((d as Data.FileSystemVShellDB.FileEntry3)._1935100339);
            }));

        }
        else
        {
          if ((Source is IQueryable<ItemType>))
          {
            IQueryable<ItemType> query;
            query = (Source as IQueryable<ItemType>);
            keyParam = Expression.Parameter(typeof(ItemType), "d");
            MemberExpression keyExpr;
            keyExpr = Expression.Property(Expression.TypeAs(keyParam, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(FileEntry9).GetMethod("get__1935100339", (BindingFlags.Public | (BindingFlags.NonPublic | BindingFlags.Instance)), null, new Type[] { }, null));
            parameters = new ParameterExpression[1];
            parameters[0] = keyParam;
            items = query.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(keyExpr, parameters));
          }
          else
            items = Source.OrderByDescending(new Func<ItemType, string>(delegate (ItemType d)
            {
              return ((d as Data.FileSystemVShellDB.FileEntry3)._1935100339);
            }));

        }

        if ((QueryContext.PrimarySort != null))
        {
          // The primary sorter works on the ordered items and can report failure through ok.
          QueryContext.PrimarySort.Sorter.ApplySort(ref items, out ok);
          if ((!ok))
          {
            return null;
          }

        }

        if (((SelectedNames != null)
                      && (SelectedNames.Length > 0)))
        {
          if ((nameMatch == null))
            nameMatch = new Func<FileNode, bool>(delegate (FileNode d)
            {
              return SelectedNames.Contains(d.Name);
            });

          // Selected names pick the columns; AppliedSorts lists those whose order is already
          // present.
          columns = QueryContext.SortColumns.Where(nameMatch);
          appliedColumns = QueryContext.AppliedSorts;
          foreach (FileNode column in columns)
          {
            if ((column.IsDisabled
                        || ((column.Parent != null)
                        && column.Parent.IsDisabled)))
              continue;

            // Reset for each column before scanning the applied sorts.
            alreadyApplied = false;
            foreach (FileNode applied in appliedColumns)
            {
              if ((applied.Name == column.Name))
              {
                alreadyApplied = true;
                break;
              }

            }

            if ((!alreadyApplied))
            {
              column.Sorter.Append(ref items, QueryContext.SortAscending, out appendResult, out ok);
              if ((!ok))
              {
                return null;
              }

            }

          }

        }

        filterExpr = null;
        scope.TextFilter = null;
        combinedPredicate = null;
        // Takes the existing filter's parameter when there is one, so the two bodies can be
        // combined.
        if ((FilterExpression != null))
          filterParam = FilterExpression.Parameters[0];
        else
        {
          if ((parameter == null))
            parameter = Expression.Parameter(typeof(ItemType), "d");

          filterParam = parameter;
        }

        // Fills filterExpr and scope.TextFilter, or sets ok false.
        BuildPredicate(entry, SelectedNames, filterParam, out filterExpr, out scope.TextFilter, out ok);
        if ((!ok))
          result = null;
        else
        {
          if ((FilterExpression != null))
          {
            if ((filterExpr != null))
            {
              BinaryExpression body;
              // The AndAlso body is wrapped in a new lambda over the shared parameter.
              body = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
              parameters = new ParameterExpression[1];
              parameters[0] = filterParam;
              filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, parameters);
              if ((combinedCache == null))
                combinedCache = new Func<ItemType, bool>(scope.Matches);

              combinedPredicate = combinedCache;
            }
            else
            {
              // TextFilter becomes the owner's FilterPredicate, so the delegate path matches the
              // expression path.
              filterExpr = FilterExpression;
              scope.TextFilter = FilterPredicate;
            }

          }

          if ((filterExpr != null))
          {
            // Expression filtering is used when the items are still queryable, and delegate
            // filtering otherwise.
            if ((items is IQueryable<ItemType>))
              items = (items as IQueryable<ItemType>).Where(filterExpr);
            else
              items = items.Where(((combinedPredicate != null) ? combinedPredicate : scope.TextFilter));

          }

          result = items;
        }

        return result;
      }

    }
    public partial class NameQuery2<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : IFileEntry
    {
      /// <summary>
      /// The names passed in at construction, stored as given.
      /// </summary>
      protected string[] SelectedNames = null;
      /// <summary>
      /// Stores the names array without copying it.
      /// </summary>
      public NameQuery2(string[] names)
        : base()
      {
        SelectedNames = names;
      }

      /// <summary>
      /// Copies SelectedNames and ParameterExpr into a new NameQuery2.
      /// </summary>
      public override IQueryCopy Clone()
      {
        return new NameQuery2<ItemType>(this.SelectedNames)
        {
          ParameterExpr = this.ParameterExpr
        };
      }

    }
  }
}
