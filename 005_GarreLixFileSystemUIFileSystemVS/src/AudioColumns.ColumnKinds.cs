/*
 * Builds sort keys and child column lists for an audio file view. FileSizeSortColumn orders a
 * sequence by each item's String member _1879619971, and it picks OrderBy or ThenBy, over compiled
 * delegates or expression trees, from the runtime type of the sequence. Its Sort walks a chain of
 * AppendResult objects through Next, one Append per column. The two Append overloads share state
 * through SortContext: the overload that takes a parameter and source stores that parameter in
 * SortContext.CachedParameter, and the other overload reuses it when it runs later. Each column
 * class fills Items the same way: a fixed list, three more groups gated on
 * FileSystemSyncView.IsInitialized, and then, unless DisableDefaultSort is set, the flag cleared
 * on each child and the first GroupMarker from ColumnSource appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class AudioColumns: DependencyObject,  IPagedDocument
	{
		public partial class FileSizeSortColumn<ItemType>: AppendResult
		{
			/// <summary>
			/// Applies this column's key in its default direction, then hands the newly ordered
			/// sequence to the next column in the chain, so a chain of N columns makes N Append
			/// calls from first to last. The walk ends when Next is null or when an Append reports
			/// continueChain as false; this class's own Append always reports true.
			/// </summary>
			public override void Sort<T>(ref IEnumerable<T> Enum, out Boolean continueChain)
			{
				AppendResult result;
				Append<T>(ref Enum, out result, out continueChain);
				// Next being null ends the chain normally, and a false continueChain lets a column
				// stop every column after it.
				if (((result.Next == null)) || (!continueChain))
					return;
				// Enum now holds the sequence ordered by this column, so a following Append that
				// tests for IOrderedEnumerable<T> or an ordered IQueryable<T>, as the ones below
				// do, adds a secondary key with ThenBy instead of starting a new order.
				result.Next.Sort<T>(ref Enum, out continueChain);
			}
			
			/// <summary>
			/// Passing null as the direction makes the three-argument overload fall back to
			/// DefaultAscending.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out Boolean continueChain)
			{
				Append<T>(ref Enum, null, out result, out continueChain);
			}
			
			/// <summary>
			/// Replaces Enum with a version ordered by the member _1879619971 of each item, read as
			/// a String. The direction is the ascending argument when one is given, otherwise
			/// DefaultAscending, and the result handed back is always this instance.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, Nullable<Boolean> ascending, out AppendResult result, out Boolean continueChain)
			{
				continueChain = true;
				result = this;
				// Example: with ascending null and DefaultAscending false this gives false, and a
				// plain in-memory sequence then goes through OrderByDescending.
				Boolean Append = ((ascending != null) ? ascending.Value : DefaultAscending);
				
      Expression<Func<T, String>> sortExpression;
      
      // A parameter cached by the overload that takes a parameter and source is reused, so this
      // lambda shares its parameter with the tree the caller is building. Without a cache a fresh
      // parameter of type ItemType is made.
      var parameter = ((SortContext.CachedParameter) ?? (Expression.Parameter(typeof(ItemType), "d")));
      
      MemberExpression member;
      // When SortContext holds a cached member source, the member is read from that expression
      // instead of directly from the parameter. The key can then be taken from an expression the
      // caller built over the shared parameter.
      if(SortContext.CachedMemberSource == null)
      {
        member = Expression.PropertyOrField(parameter, "_1879619971");
      }
      else
      {
        member = Expression.PropertyOrField(SortContext.CachedMemberSource, "_1879619971");
      }
      // The cast gives null unless the lambda is exactly Func<T, String>. That needs T to match
      // the parameter type (ItemType, or the cached parameter's type) and the member to be a String.
      // Otherwise Compile below throws a NullReferenceException.
      sortExpression = Expression.Lambda(member, new[]{parameter}) as Expression<Func<T, String>>;
      
      // The compiled delegate serves the in-memory branches. The queryable branches pass the
      // expression tree itself, so a query provider can translate it.
      Func<T, String> expressionDelegate = sortExpression.Compile();
      // A switch tries its case labels before it falls back to default, whatever order they are
      // written in. Default is therefore reached only for a sequence that is neither queryable nor
      // an ordered enumerable, and such a sequence is sorted from scratch.
      switch(Enum)
      {
        default:
          if(Append)
          {
            Enum = Enum.OrderBy(expressionDelegate);
          }
          else
          {
            Enum = Enum.OrderByDescending(expressionDelegate);
          }
          break;
        // A queryable can implement IOrderedQueryable<T> without having been ordered, as
        // EnumerableQuery<T> from AsQueryable does, so the static type of its expression is
        // checked. Only a query whose last step returned IOrderedQueryable<T> gets ThenBy; any
        // other query falls through to the next case.
        case IOrderedQueryable<T> orderedQueryable when orderedQueryable.Expression.Type == typeof(IOrderedQueryable<T>):
        if(Append)
        {
          Enum = orderedQueryable.ThenBy(sortExpression);
        }
        else
        {
          Enum = orderedQueryable.ThenByDescending(sortExpression);
        }
        break;
        // This case has to come after the ordered one, because an ordered queryable also matches
        // IQueryable<T> and would otherwise lose its earlier keys to OrderBy.
        case IQueryable<T> queryable:
        if(Append)
          {
            Enum = queryable.OrderBy(sortExpression);
          }
          else
          {
            Enum = queryable.OrderByDescending(sortExpression);
          }
          break;
        // An in-memory sequence that is already ordered keeps its earlier keys and gets this
        // column's key as a tie-breaker through the compiled delegate.
        case IOrderedEnumerable<T> orderedEnumerable:
        if(Append)
          {
            Enum = orderedEnumerable.ThenBy(expressionDelegate);
          }
          else
          {
            Enum = orderedEnumerable.ThenByDescending(expressionDelegate);
          }
          break;
          
      }
    }

    /// <summary>
    /// Variant for a caller that builds one lambda for several columns: the key is read from
    /// source, an expression over parameter. The parameter is also stored in
    /// SortContext.CachedParameter, and calls of the three-argument overload made after this one
    /// reuse that stored parameter.
    /// </summary>
    public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, Nullable<Boolean> ascending, out AppendResult result, out Boolean continueChain)
    {
      continueChain = true;
      result = this;
      Boolean Append = ((ascending != null)?ascending.Value:DefaultAscending);

      // This write outlives the call: it stays in SortContext and changes how the three-argument
      // overload builds its lambda.
      SortContext.CachedParameter = parameter;
      
      var target = source;
      // Source is used as given; unlike the other overload, this one does not consult
      // SortContext.CachedMemberSource.
      var member = Expression.PropertyOrField(target, "_1879619971");
      // The lambda is declared over parameter, so source must be built on that same
      // ParameterExpression. A source built on a different parameter leaves that parameter
      // unbound, and Compile then throws.
      Expression<Func<T, String>> sortExpression = Expression.Lambda(member, new[]{parameter}) as Expression<Func<T, String>>;
      
      Func<T, String> sortDelegate = sortExpression.Compile();
      // The branches match the three-argument overload: an ordered queryable gets ThenBy, any
      // other queryable gets OrderBy, an ordered enumerable gets ThenBy with the delegate, and
      // anything else gets OrderBy.
      switch(Enum)
      {
        default:
          if(Append)
          {
            Enum = Enum.OrderBy(sortDelegate);
          }
          else
          {
            Enum = Enum.OrderByDescending(sortDelegate);
          }
          break;
        case IOrderedQueryable<T> orderedQueryable when orderedQueryable.Expression.Type == typeof(IOrderedQueryable<T>):
        if(Append)
        {
          Enum = orderedQueryable.ThenBy(sortExpression);
        }
        else
        {
          Enum = orderedQueryable.ThenByDescending(sortExpression);
        }
        break;
        case IQueryable<T> queryable:
        if(Append)
          {
            Enum = queryable.OrderBy(sortExpression);
          }
          else
          {
            Enum = queryable.OrderByDescending(sortExpression);
          }
          break;
        case IOrderedEnumerable<T> orderedEnumerable:
        if(Append)
          {
            Enum = orderedEnumerable.ThenBy(sortDelegate);
          }
          else
          {
            Enum = orderedEnumerable.ThenByDescending(sortDelegate);
          }
          break;
          
      }
    }
    
    /// <summary>
    /// Fills Items with new child column instances in a fixed order: nine columns always, then
    /// three groups that are each added only when FileSystemSyncView.IsInitialized is true. With
    /// the flag false, Items holds those nine columns, plus a GroupMarker when one is appended
    /// below.
    /// </summary>
    protected override void BuildColumns()
    {
      // This list holds no FileSizeSortColumn, while the lists built by TrackedColumnSet,
      // ColumnKindB, ColumnKindC and ColumnKindD below include one as their tenth fixed entry.
      List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{new AudioColumns.ColumnKindA<ItemType>(false, false, false, false), new AudioColumns.AlbumSortColumn<ItemType>(true, false, false, true), new AudioColumns.AudioAlbumColumn<ItemType>(true, false, false, true), new AudioColumns.AudioGenreColumn<ItemType>(true, false, false, true), new AudioColumns.AuthorSortColumn<ItemType>(true, false, false, true), new AudioColumns.LengthSortColumn<ItemType>(true, true, false, true), new AudioColumns.NumericSortRule<ItemType>(true, true, false, false), new AudioColumns.AlbumAuthorSortRule<ItemType>(true, false, false, false), new AudioColumns.BitRateSortRule<ItemType>(true, true, false, false)});
      // The flag is read again before each of the three groups. With it true the list reaches 9 +
      // 3 + 15 + 1 = 28 columns before any group marker.
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.ColumnKindB<ItemType>(true, false, false, false), new AudioColumns.ColumnKindC<ItemType>(true, false, false, false), new AudioColumns.ColumnKindD<ItemType>(true, true, false, false)});
      }
      
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.ColumnKindE<ItemType>(false, false, false, true), new AudioColumns.ColumnKindF<ItemType>(false, false, false, true), new AudioColumns.ArchiveRuleSet<ItemType>(true, false, false, true), new AudioColumns.ColumnKindH<ItemType>(true, true, true, false), new AudioColumns.ColumnKindI<ItemType>(true, false, false, false), new AudioColumns.CacheRuleSet<ItemType>(true, true, false, true), new AudioColumns.ColumnKindK<ItemType>(false, false, true, false), new AudioColumns.ColumnKindL<ItemType>(false, false, true, false), new AudioColumns.ColumnKindM<ItemType>(false, false, false, false), new AudioColumns.ColumnKindN<ItemType>(true, true, true, false), new AudioColumns.CodecSortColumn<ItemType>(true, true, true, false), new AudioColumns.ColumnSetVariantC<ItemType>(true, true, false, false), new AudioColumns.ColumnSetVariantD<ItemType>(true, true, false, false), new AudioColumns.ColumnSetVariantE<ItemType>(true, true, false, false), new AudioColumns.ColumnSetVariantF<ItemType>(true, true, false, true)});
      }
      
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.CloneableColumnSet<ItemType>(false, false, false)});
      }
      
      // When default sort is not disabled here, each child built above has its own flag cleared as
      // well, overriding whatever its constructor set. When it is disabled, the children keep
      // their constructed settings and no marker is added.
      if(!DisableDefaultSort)
      {
        foreach(AppendResult column in columns)
        {
          column.DisableDefaultSort = false;
        }
        if(ColumnSource != null)
        {
          // The marker is appended after the clearing loop, so its own DisableDefaultSort is left
          // as it was in ColumnSource.
          foreach(AppendResult column in ColumnSource.Columns)
          {
            if(column is GroupMarker)
            {
              columns.Add(column);
              // Only the first GroupMarker is taken, and it is the same object that ColumnSource
              // holds, not a new one.
              break;
            }
          }
        }
      }
      
      // Items is replaced as a whole on each run, so columns from an earlier run do not remain.
      Items = columns.ToArray();
    }
  }
  
  /// <summary>
  /// Column kind on FileListView9.MediaUriSortColumn. Its child list matches FileSizeSortColumn's,
  /// except that a FileSizeSortColumn is added as the tenth fixed entry.
  /// </summary>
  public class TrackedColumnSet<TItem>: FileListView9.MediaUriSortColumn<TItem>
  {
    public TrackedColumnSet():base()
    {
    }
    
    /// <summary>
    /// Each constructor passes its flags straight to the base. The three-flag form forwards
    /// option1, option2 and option4 and supplies no third flag.
    /// </summary>
    public TrackedColumnSet(Boolean option1, Boolean option2, Boolean option4):base(option1, option2, option4)
    {
    }
    
    public TrackedColumnSet(Boolean option1, Boolean option2, Boolean option3, Boolean option4):base(option1, option2, option3, option4)
    {
    }
    
    /// <summary>
    /// Returns a fresh instance from the parameterless constructor, so the flags this instance was
    /// built with are not carried over.
    /// </summary>
    public override AppendResult CreateInstance()
    {
      return new AudioColumns.TrackedColumnSet<TItem>();
    }
    
    protected override void InitializeColumns()
    {
      // The same steps as FileSizeSortColumn.BuildColumns. With IsInitialized true the list holds
      // 10 + 3 + 15 + 1 = 29 columns before any group marker.
      List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{new AudioColumns.ColumnKindA<TItem>(false, false, false, false), new AudioColumns.AlbumSortColumn<TItem>(true, false, false, true), new AudioColumns.AudioAlbumColumn<TItem>(true, false, false, true), new AudioColumns.AudioGenreColumn<TItem>(true, false, false, true), new AudioColumns.AuthorSortColumn<TItem>(true, false, false, true), new AudioColumns.LengthSortColumn<TItem>(true, true, false, true), new AudioColumns.NumericSortRule<TItem>(true, true, false, false), new AudioColumns.AlbumAuthorSortRule<TItem>(true, false, false, false), new AudioColumns.BitRateSortRule<TItem>(true, true, false, false), new AudioColumns.FileSizeSortColumn<TItem>(true, false, false, true)});
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.ColumnKindB<TItem>(true, false, false, false), new AudioColumns.ColumnKindC<TItem>(true, false, false, false), new AudioColumns.ColumnKindD<TItem>(true, true, false, false)});
      }
      
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.ColumnKindE<TItem>(false, false, false, true), new AudioColumns.ColumnKindF<TItem>(false, false, false, true), new AudioColumns.ArchiveRuleSet<TItem>(true, false, false, true), new AudioColumns.ColumnKindH<TItem>(true, true, true, false), new AudioColumns.ColumnKindI<TItem>(true, false, false, false), new AudioColumns.CacheRuleSet<TItem>(true, true, false, true), new AudioColumns.ColumnKindK<TItem>(false, false, true, false), new AudioColumns.ColumnKindL<TItem>(false, false, true, false), new AudioColumns.ColumnKindM<TItem>(false, false, false, false), new AudioColumns.ColumnKindN<TItem>(true, true, true, false), new AudioColumns.CodecSortColumn<TItem>(true, true, true, false), new AudioColumns.ColumnSetVariantC<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantD<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantE<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantF<TItem>(true, true, false, true)});
      }
      
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.CloneableColumnSet<TItem>(false, false, false)});
      }
      
      // The same rule as above: clear the flag on every child, then append the first GroupMarker
      // from ColumnSource, if there is one.
      if(!DisableDefaultSort)
      {
        foreach(AppendResult column in columns)
        {
          column.DisableDefaultSort = false;
        }
        if(ColumnSource != null)
        {
          foreach(AppendResult column in ColumnSource.Columns)
          {
            if(column is GroupMarker)
            {
              columns.Add(column);
              break;
            }
          }
        }
      }
      
      Items = columns.ToArray();
    }
  }
  
  /// <summary>
  /// Column kind on FileListView9.FileIdEqualityFilter. Its flag-gated first group holds only
  /// ColumnKindC and ColumnKindD, so its children never include a ColumnKindB.
  /// </summary>
  public class ColumnKindB<TItem>: FileListView9.FileIdEqualityFilter<TItem>
  {
    public ColumnKindB():base()
    {
    }
    
    public ColumnKindB(Boolean option1, Boolean option2, Boolean option4):base(option1, option2, option4)
    {
    }
    
    public ColumnKindB(Boolean option1, Boolean option2, Boolean option3, Boolean option4):base(option1, option2, option3, option4)
    {
    }
    
    /// <summary>
    /// Builds a new default instance rather than copying this one's flags.
    /// </summary>
    public override AppendResult CreateInstance()
    {
      return new AudioColumns.ColumnKindB<TItem>();
    }
    
    protected override void InitializeChildren()
    {
      // With IsInitialized true: 10 + 2 + 15 + 1 = 28 children, plus a GroupMarker when default
      // sort is enabled and ColumnSource holds one.
      List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{new AudioColumns.ColumnKindA<TItem>(false, false, false, false), new AudioColumns.AlbumSortColumn<TItem>(true, false, false, true), new AudioColumns.AudioAlbumColumn<TItem>(true, false, false, true), new AudioColumns.AudioGenreColumn<TItem>(true, false, false, true), new AudioColumns.AuthorSortColumn<TItem>(true, false, false, true), new AudioColumns.LengthSortColumn<TItem>(true, true, false, true), new AudioColumns.NumericSortRule<TItem>(true, true, false, false), new AudioColumns.AlbumAuthorSortRule<TItem>(true, false, false, false), new AudioColumns.BitRateSortRule<TItem>(true, true, false, false), new AudioColumns.FileSizeSortColumn<TItem>(true, false, false, true)});
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.ColumnKindC<TItem>(true, false, false, false), new AudioColumns.ColumnKindD<TItem>(true, true, false, false)});
      }
      
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.ColumnKindE<TItem>(false, false, false, true), new AudioColumns.ColumnKindF<TItem>(false, false, false, true), new AudioColumns.ArchiveRuleSet<TItem>(true, false, false, true), new AudioColumns.ColumnKindH<TItem>(true, true, true, false), new AudioColumns.ColumnKindI<TItem>(true, false, false, false), new AudioColumns.CacheRuleSet<TItem>(true, true, false, true), new AudioColumns.ColumnKindK<TItem>(false, false, true, false), new AudioColumns.ColumnKindL<TItem>(false, false, true, false), new AudioColumns.ColumnKindM<TItem>(false, false, false, false), new AudioColumns.ColumnKindN<TItem>(true, true, true, false), new AudioColumns.CodecSortColumn<TItem>(true, true, true, false), new AudioColumns.ColumnSetVariantC<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantD<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantE<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantF<TItem>(true, true, false, true)});
      }
      
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.CloneableColumnSet<TItem>(false, false, false)});
      }
      
      if(!DisableDefaultSort)
      {
        foreach(AppendResult column in columns)
        {
          column.DisableDefaultSort = false;
        }
        if(ColumnSource != null)
        {
          foreach(AppendResult column in ColumnSource.Columns)
          {
            if(column is GroupMarker)
            {
              columns.Add(column);
              break;
            }
          }
        }
      }
      
      Items = columns.ToArray();
    }
  }
  
  /// <summary>
  /// Column kind on FileListView9.FileIdOrderFilter. Its flag-gated pair is ColumnKindB and
  /// ColumnKindD, so no ColumnKindC appears among its children.
  /// </summary>
  public class ColumnKindC<TItem>: FileListView9.FileIdOrderFilter<TItem>
  {
    public ColumnKindC():base()
    {
    }
    
    public ColumnKindC(Boolean option1, Boolean option2, Boolean option4):base(option1, option2, option4)
    {
    }
    
    public ColumnKindC(Boolean option1, Boolean option2, Boolean option3, Boolean option4):base(option1, option2, option3, option4)
    {
    }
    
    /// <summary>
    /// CreateCopy builds a new default instance; nothing from this instance is copied.
    /// </summary>
    public override AppendResult CreateCopy()
    {
      return new AudioColumns.ColumnKindC<TItem>();
    }
    
    protected override void InitializeChildren()
    {
      // The counts match ColumnKindB: 28 children with IsInitialized true, 10 with it false,
      // before any GroupMarker.
      List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{new AudioColumns.ColumnKindA<TItem>(false, false, false, false), new AudioColumns.AlbumSortColumn<TItem>(true, false, false, true), new AudioColumns.AudioAlbumColumn<TItem>(true, false, false, true), new AudioColumns.AudioGenreColumn<TItem>(true, false, false, true), new AudioColumns.AuthorSortColumn<TItem>(true, false, false, true), new AudioColumns.LengthSortColumn<TItem>(true, true, false, true), new AudioColumns.NumericSortRule<TItem>(true, true, false, false), new AudioColumns.AlbumAuthorSortRule<TItem>(true, false, false, false), new AudioColumns.BitRateSortRule<TItem>(true, true, false, false), new AudioColumns.FileSizeSortColumn<TItem>(true, false, false, true)});
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.ColumnKindB<TItem>(true, false, false, false), new AudioColumns.ColumnKindD<TItem>(true, true, false, false)});
      }
      
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.ColumnKindE<TItem>(false, false, false, true), new AudioColumns.ColumnKindF<TItem>(false, false, false, true), new AudioColumns.ArchiveRuleSet<TItem>(true, false, false, true), new AudioColumns.ColumnKindH<TItem>(true, true, true, false), new AudioColumns.ColumnKindI<TItem>(true, false, false, false), new AudioColumns.CacheRuleSet<TItem>(true, true, false, true), new AudioColumns.ColumnKindK<TItem>(false, false, true, false), new AudioColumns.ColumnKindL<TItem>(false, false, true, false), new AudioColumns.ColumnKindM<TItem>(false, false, false, false), new AudioColumns.ColumnKindN<TItem>(true, true, true, false), new AudioColumns.CodecSortColumn<TItem>(true, true, true, false), new AudioColumns.ColumnSetVariantC<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantD<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantE<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantF<TItem>(true, true, false, true)});
      }
      
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.CloneableColumnSet<TItem>(false, false, false)});
      }
      
      if(!DisableDefaultSort)
      {
        foreach(AppendResult column in columns)
        {
          column.DisableDefaultSort = false;
        }
        if(ColumnSource != null)
        {
          foreach(AppendResult column in ColumnSource.Columns)
          {
            if(column is GroupMarker)
            {
              columns.Add(column);
              break;
            }
          }
        }
      }
      
      Items = columns.ToArray();
    }
  }
  
  /// <summary>
  /// Column kind on FileListView9.FileIdGroupFilter. Its flag-gated pair is ColumnKindB and
  /// ColumnKindC, so no ColumnKindD appears among its children.
  /// </summary>
  public class ColumnKindD<TItem>: FileListView9.FileIdGroupFilter<TItem>
  {
    public ColumnKindD():base()
    {
    }
    
    public ColumnKindD(Boolean option1, Boolean option2, Boolean option4):base(option1, option2, option4)
    {
    }
    
    public ColumnKindD(Boolean option1, Boolean option2, Boolean option3, Boolean option4):base(option1, option2, option3, option4)
    {
    }
    
    /// <summary>
    /// Returns a fresh default instance; the flags given to this one's constructor are not passed
    /// on.
    /// </summary>
    public override AppendResult CreateCopy()
    {
      return new AudioColumns.ColumnKindD<TItem>();
    }
    
    protected override void InitializeChildren()
    {
      // With IsInitialized true the list holds 10 + 2 + 15 + 1 = 28 columns, and with it false
      // only the ten fixed ones.
      List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{new AudioColumns.ColumnKindA<TItem>(false, false, false, false), new AudioColumns.AlbumSortColumn<TItem>(true, false, false, true), new AudioColumns.AudioAlbumColumn<TItem>(true, false, false, true), new AudioColumns.AudioGenreColumn<TItem>(true, false, false, true), new AudioColumns.AuthorSortColumn<TItem>(true, false, false, true), new AudioColumns.LengthSortColumn<TItem>(true, true, false, true), new AudioColumns.NumericSortRule<TItem>(true, true, false, false), new AudioColumns.AlbumAuthorSortRule<TItem>(true, false, false, false), new AudioColumns.BitRateSortRule<TItem>(true, true, false, false), new AudioColumns.FileSizeSortColumn<TItem>(true, false, false, true)});
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.ColumnKindB<TItem>(true, false, false, false), new AudioColumns.ColumnKindC<TItem>(true, false, false, false)});
      }
      
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.ColumnKindE<TItem>(false, false, false, true), new AudioColumns.ColumnKindF<TItem>(false, false, false, true), new AudioColumns.ArchiveRuleSet<TItem>(true, false, false, true), new AudioColumns.ColumnKindH<TItem>(true, true, true, false), new AudioColumns.ColumnKindI<TItem>(true, false, false, false), new AudioColumns.CacheRuleSet<TItem>(true, true, false, true), new AudioColumns.ColumnKindK<TItem>(false, false, true, false), new AudioColumns.ColumnKindL<TItem>(false, false, true, false), new AudioColumns.ColumnKindM<TItem>(false, false, false, false), new AudioColumns.ColumnKindN<TItem>(true, true, true, false), new AudioColumns.CodecSortColumn<TItem>(true, true, true, false), new AudioColumns.ColumnSetVariantC<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantD<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantE<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantF<TItem>(true, true, false, true)});
      }
      
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.CloneableColumnSet<TItem>(false, false, false)});
      }
      
      if(!DisableDefaultSort)
      {
        foreach(AppendResult column in columns)
        {
          column.DisableDefaultSort = false;
        }
        if(ColumnSource != null)
        {
          foreach(AppendResult column in ColumnSource.Columns)
          {
            if(column is GroupMarker)
            {
              columns.Add(column);
              break;
            }
          }
        }
      }
      
      Items = columns.ToArray();
    }
  }
  
  /// <summary>
  /// Column kind on FileListView10.DateSort with a shorter child list. ColumnKindA through
  /// ColumnKindD are always present, and none of the album, genre, author, length or size columns
  /// are included.
  /// </summary>
  public class ColumnKindE<TItem>: FileListView10.DateSort<TItem>
  {
    public ColumnKindE():base()
    {
    }
    
    public ColumnKindE(Boolean option1, Boolean option2, Boolean option4):base(option1, option2, option4)
    {
    }
    
    public ColumnKindE(Boolean option1, Boolean option2, Boolean option3, Boolean option4):base(option1, option2, option3, option4)
    {
    }
    
    /// <summary>
    /// CreateEmpty returns a new default instance; none of this instance's flags or children are
    /// copied.
    /// </summary>
    public override AppendResult CreateEmpty()
    {
      return new AudioColumns.ColumnKindE<TItem>();
    }
    
    protected override void BuildColumns()
    {
      // With IsInitialized true the list holds 4 + 14 + 1 = 19 columns, since the large group
      // leaves out ColumnKindE. With it false only the four fixed columns remain, plus a
      // GroupMarker when default sort is enabled.
      List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{new AudioColumns.ColumnKindA<TItem>(false, false, false, false), new AudioColumns.ColumnKindB<TItem>(true, false, false, false), new AudioColumns.ColumnKindC<TItem>(true, false, false, false), new AudioColumns.ColumnKindD<TItem>(true, true, false, false)});
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.ColumnKindF<TItem>(false, false, false, true), new AudioColumns.ArchiveRuleSet<TItem>(true, false, false, true), new AudioColumns.ColumnKindH<TItem>(true, true, true, false), new AudioColumns.ColumnKindI<TItem>(true, false, false, false), new AudioColumns.CacheRuleSet<TItem>(true, true, false, true), new AudioColumns.ColumnKindK<TItem>(false, false, true, false), new AudioColumns.ColumnKindL<TItem>(false, false, true, false), new AudioColumns.ColumnKindM<TItem>(false, false, false, false), new AudioColumns.ColumnKindN<TItem>(true, true, true, false), new AudioColumns.CodecSortColumn<TItem>(true, true, true, false), new AudioColumns.ColumnSetVariantC<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantD<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantE<TItem>(true, true, false, false), new AudioColumns.ColumnSetVariantF<TItem>(true, true, false, true)});
      }
      
      if(FileSystemSyncView.IsInitialized)
      {
        columns.AddRange(new AppendResult[]{new AudioColumns.CloneableColumnSet<TItem>(false, false, false)});
      }
      
      if(!DisableDefaultSort)
      {
        foreach(AppendResult column in columns)
        {
          column.DisableDefaultSort = false;
        }
        if(ColumnSource != null)
        {
          foreach(AppendResult column in ColumnSource.Columns)
          {
            if(column is GroupMarker)
            {
              columns.Add(column);
              break;
            }
          }
        }
      }
      
      Items = columns.ToArray();
    }
  }
  
  public partial class ColumnKindF<ItemType>: FileListView10.HiddenFilter<ItemType>
  {
    /// <summary>
    /// ColumnKindF adds only constructors and Clone over FileListView10.HiddenFilter and builds no
    /// child list of its own.
    /// </summary>
    public ColumnKindF():base()
    {
    }
    
    public ColumnKindF(Boolean option1, Boolean option2, Boolean option4):base(option1, option2, option4)
    {
    }
    
    public ColumnKindF(Boolean option1, Boolean option2, Boolean option3, Boolean option4):base(option1, option2, option3, option4)
    {
    }
    
    /// <summary>
    /// Clone returns a new default-built instance, so the flags given to this instance's
    /// constructor are not copied.
    /// </summary>
    public override AppendResult Clone()
    {
      return new AudioColumns.ColumnKindF<ItemType>();
    }
  }
}
}
