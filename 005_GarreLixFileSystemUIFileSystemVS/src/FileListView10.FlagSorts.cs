/*
 * Defines nested FileListView10 types that order a sequence by one nullable Boolean member and
 * build a default list of sibling column objects. A caller runs ApplyChain or an Append overload.
 * Append builds a key-selector expression over a fixed member name, compiles it, and picks the
 * Queryable or Enumerable OrderBy/ThenBy, depending on whether the source is a query and whether
 * it is already ordered. The parameter-taking Append overload writes SortContext.CachedParameter,
 * which the plain overload reads, so calling it first makes later sorts share one lambda
 * parameter. BuildColumns fills Items with a fixed sequence of columns, optionally extended by
 * ArchiveSort and a GroupMarker taken from ColumnSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using System.Windows;


#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  public partial class FileListView10
  {
    // Classes
    public class EncryptedSort<ItemType> : AppendResult
    {

      // Methods
      public override AppendResult Clone()
      {
        // Clone uses the parameterless constructor, so the copy carries none of the
        // IsFileAttribute, IsSet, IsRequired or IsNegated values set on this instance. It starts
        // from the base defaults.
        return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.EncryptedSort<ItemType>();
      }
      /// <summary>
      /// Leaves every flag at the value the AppendResult base gives it. Clone relies on this
      /// constructor.
      /// </summary>
      public EncryptedSort() 
      {
      }
      /// <summary>
      /// In this three-flag form IsRequired is not touched, so it keeps the base default. Arguments
      /// are positional: for example, (false, false, false) sets IsFileAttribute, IsSet and
      /// IsNegated all to false.
      /// </summary>
      public EncryptedSort(bool isFileAttribute, bool isSet, bool isNegated) 
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsNegated = isNegated;
      }
      /// <summary>
      /// BuildColumns uses this four-flag form. The third argument is IsRequired and the fourth is
      /// IsNegated, so EncryptedSort(true, true, true, false) gives IsFileAttribute, IsSet and
      /// IsRequired true and IsNegated false.
      /// </summary>
      public EncryptedSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) 
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsRequired = isRequired;
        IsNegated = isNegated;
      }
      /// <summary>
      /// A fixed label for this sort. It differs from Property, which is the member name actually
      /// read from each element.
      /// </summary>
      public override string Name
      {
        get
        {
          return "IsEncrypted";
        }
      }
      /// <summary>
      /// Member name passed to Expression.PropertyOrField in both Append overloads. If no such
      /// member exists on the element expression, PropertyOrField throws ArgumentException while
      /// the key selector is built.
      /// </summary>
      public override string Property
      {
        get
        {
          return "__1455719150";
        }
      }
      /// <summary>
      /// Always reads as null and discards any assigned value, so chaining goes through ChainNext,
      /// not Next.
      /// </summary>
      public override AppendResult Next
      {
        get
        {
          return null;
        }
        set
        {
        }
      }
      /// <summary>
      /// Runs this sort, then hands the reordered sequence to ChainNext, which applies its own key
      /// on top. Append always reports appended as this and continueChain as true. The recursion
      /// therefore stops only when ChainNext is null or a later link sets continueChain to false,
      /// and the caller sees the flag from the last link visited.
      /// </summary>
      public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool continueChain) 
      {
        AppendResult appended;
        this.Append<TElement>(ref Enum, out appended, out continueChain);
        if((appended.ChainNext != null)  && continueChain != false) appended.ChainNext.ApplyChain<TElement>(ref Enum, out continueChain);
      }
      /// <summary>
      /// Passing a null direction makes the main overload fall back to DefaultAscending.
      /// </summary>
      public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult appended, out bool continueChain) 
      {
        this.Append<TElement>(ref Enum, default(System.Nullable<bool>), out appended, out continueChain);
      }
      /// <summary>
      /// Sorts Enum in place by the member named in Property. The lambda parameter is
      /// SortContext.CachedParameter when set, otherwise a fresh one of type ItemType. The member
      /// is read from SortContext.CachedMemberSource when set, otherwise directly from that
      /// parameter.
      /// </summary>
      public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out AppendResult appended, out bool continueChain) 
      {
        continueChain = true;
        appended = this;
        // A supplied direction wins: true sorts ascending, false sorts descending, and null uses
        // DefaultAscending.
        System.Boolean ascendingOrder = ascending.HasValue == true  ? ascending.Value : DefaultAscending;
        // A parameter created here is not cached. Its type is ItemType, so the lambda only fits
        // when TElement is ItemType.
        ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
        // Expression.Lambda infers the delegate type from the parameter and member types. If that
        // type is not exactly Func<TElement, bool?>, the as-cast yields null and the Compile call
        // below throws NullReferenceException. The member must therefore be bool? on an element of
        // type TElement.
        System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "__1455719150"), new ParameterExpression[]{parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>;
        // The compiled delegate serves the in-memory Enumerable branches. The Queryable branches
        // keep the expression tree so a query provider can translate it.
        System.Func<TElement, System.Nullable<System.Boolean>> compiledKey = keySelector.Compile();
        // Testing the runtime interface alone is not enough, because a queryable source can
        // implement IOrderedQueryable without having been ordered. Queryable.OrderBy and ThenBy
        // produce a call expression whose Type is IOrderedQueryable<TElement>, so checking
        // Expression.Type separates an existing ordering from an unordered query.
        if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
              {
                    // Adds this key as a secondary ordering and keeps earlier keys first. For a
                    // query already ordered by some name column, items with equal names are then
                    // ranked by this member.
                    Enum = ascendingOrder == true  ? System.Linq.Queryable.ThenBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedQueryable<TElement>, keySelector) : System.Linq.Queryable.ThenByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedQueryable<TElement>, keySelector);
              }
              else
              {
                    // Any other query gets a fresh primary ordering, since no earlier key was
                    // applied to it.
                    if(Enum is System.Linq.IQueryable<TElement>)
                    {
                          Enum = ascendingOrder == true  ? System.Linq.Queryable.OrderBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IQueryable<TElement>, keySelector) : System.Linq.Queryable.OrderByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IQueryable<TElement>, keySelector);
                    }
                    else
                    {
                          // In-memory sequences follow the same rule: an IOrderedEnumerable from
                          // an earlier OrderBy gets ThenBy, and any other sequence gets OrderBy.
                          if(Enum is System.Linq.IOrderedEnumerable<TElement>)
                          {
                                // The default comparer for bool? ranks null before false and false
                                // before true. So ascending inputs null, true, false come out as
                                // null, false, true, and descending gives true, false, null. LINQ
                                // to Objects sorting is stable, so ties keep their prior relative
                                // order.
                                Enum = ascendingOrder == true  ? System.Linq.Enumerable.ThenBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedEnumerable<TElement>, compiledKey) : System.Linq.Enumerable.ThenByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedEnumerable<TElement>, compiledKey);
                          }
                          else
                          {
                                // Sorting is deferred: nothing is evaluated until the caller
                                // enumerates Enum.
                                Enum = ascendingOrder == true  ? System.Linq.Enumerable.OrderBy<TElement, System.Nullable<System.Boolean>>(Enum, compiledKey) : System.Linq.Enumerable.OrderByDescending<TElement, System.Nullable<System.Boolean>>(Enum, compiledKey);
                          }
                    }
              }
      }
      /// <summary>
      /// Builds the key as memberSource.Property instead of parameter.Property, so the member can
      /// be read from an expression derived from the parameter, such as a nested object. It stores
      /// parameter in SortContext.CachedParameter but does not store memberSource in
      /// CachedMemberSource. A later plain Append therefore reuses this parameter together with
      /// whatever member source is cached, or with the parameter itself.
      /// </summary>
      public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out AppendResult appended, out bool continueChain) 
      {
        continueChain = true;
        appended = this;
        System.Boolean ascendingOrder = ascending.HasValue == true  ? ascending.Value : DefaultAscending;
        // The cache write happens before the key is built, so it takes effect even if
        // PropertyOrField or Compile throws below.
        SortContext.CachedParameter = parameter;
        // memberSource must be built over parameter, because compiling a lambda that refers to an
        // unbound parameter throws. The same bool? and TElement requirements as in the other
        // overload apply to the as-cast.
        System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1455719150"), new ParameterExpression[]{parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>;
        System.Func<TElement, System.Nullable<System.Boolean>> compiledKey = keySelector.Compile();
        // Uses the same ordered-query test and four-way choice of OrderBy or ThenBy, Queryable or
        // Enumerable, as the other overload.
        if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
              {
                    Enum = ascendingOrder == true  ? System.Linq.Queryable.ThenBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedQueryable<TElement>, keySelector) : System.Linq.Queryable.ThenByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedQueryable<TElement>, keySelector);
              }
              else
              {
                    if(Enum is System.Linq.IQueryable<TElement>)
                    {
                          Enum = ascendingOrder == true  ? System.Linq.Queryable.OrderBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IQueryable<TElement>, keySelector) : System.Linq.Queryable.OrderByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IQueryable<TElement>, keySelector);
                    }
                    else
                    {
                          if(Enum is System.Linq.IOrderedEnumerable<TElement>)
                          {
                                Enum = ascendingOrder == true  ? System.Linq.Enumerable.ThenBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedEnumerable<TElement>, compiledKey) : System.Linq.Enumerable.ThenByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedEnumerable<TElement>, compiledKey);
                          }
                          else
                          {
                                Enum = ascendingOrder == true  ? System.Linq.Enumerable.OrderBy<TElement, System.Nullable<System.Boolean>>(Enum, compiledKey) : System.Linq.Enumerable.OrderByDescending<TElement, System.Nullable<System.Boolean>>(Enum, compiledKey);
                          }
                    }
              }
      }
      /// <summary>
      /// Rebuilds Items from scratch on each call. It starts with fifteen fixed column objects in a
      /// fixed order, flagged through their four-flag constructors. This type does not include
      /// itself in the list.
      /// </summary>
      protected override void BuildColumns() 
      {
        System.Collections.Generic.List<AppendResult> items = new System.Collections.Generic.List<AppendResult>(new AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.BasicFilter<ItemType>(false, false, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSort<ItemType>(false, false, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.HiddenFilter<ItemType>(false, false, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FolderFilter<ItemType>(true, false, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ExtensionSort<ItemType>(true, true, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ArchiveFilter2<ItemType>(true, false, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CreateTimeSort<ItemType>(true, true, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FileExistsFilter<ItemType>(false, false, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CreatedSort<ItemType>(false, false, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.AccessedSort<ItemType>(false, false, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.AttributeSort<ItemType>(true, true, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSortRule<ItemType>(true, true, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CompressedFilter<ItemType>(true, true, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ChecksumSort<ItemType>(true, true, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.LastWriteRule<ItemType>(true, true, false, true)});
        // ArchiveSort, created with three flags, joins only when FileSystemSyncView.IsInitialized
        // is true, and goes after the fixed columns.
        if(FileSystemSyncView.IsInitialized != false) 
        {
          items.AddRange(new AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ArchiveSort<ItemType>(false, false, false)});
        }
        // When DisableDefaultSort is true on this object, the new columns keep whatever
        // DisableDefaultSort their constructors gave them, and no group marker is added.
        if(DisableDefaultSort == false) 
        {
          // Runs before the group marker is appended, so only the newly created columns are
          // cleared. The marker taken from ColumnSource keeps its own setting.
          foreach(AppendResult item in items) 
          {
            item.DisableDefaultSort = false;
          }
          // With no ColumnSource, Items ends with the built-in columns only.
          if(ColumnSource != null) 
          {
            // Only the first GroupMarker found is added, at the end of the list, and the break
            // skips any further markers. An empty Columns collection adds nothing.
            foreach(AppendResult column in ColumnSource.Columns) 
            {
              if(column is GroupMarker) 
              {
                items.Add(column);
                break;
              }
            }
          }
        }
        // Copying to an array fixes the set, so no later change to the local list can reach Items.
        Items = items.ToArray();
      }
    }
    /// <summary>
    /// Sorts by a different bool? member than EncryptedSort but follows the same Append, ApplyChain
    /// and BuildColumns steps. Its column list also contains an EncryptedSort.
    /// </summary>
    public class NormalSort<ItemType> : AppendResult
    {

      // Methods
      public override AppendResult Clone()
      {
        // Like the other Clone methods, this builds the copy with the parameterless constructor
        // and drops the flags set on this instance.
        return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.NormalSort<ItemType>();
      }
      public NormalSort() 
      {
      }
      /// <summary>
      /// IsRequired keeps its base default in this three-flag form.
      /// </summary>
      public NormalSort(bool isFileAttribute, bool isSet, bool isNegated) 
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsNegated = isNegated;
      }
      /// <summary>
      /// Arguments map in order to IsFileAttribute, IsSet, IsRequired and IsNegated.
      /// </summary>
      public NormalSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) 
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsRequired = isRequired;
        IsNegated = isNegated;
      }
      public override string Name
      {
        get
        {
          return "IsNormal";
        }
      }
      /// <summary>
      /// The member read by the key selector. It must exist as bool? on the element type for Append
      /// to succeed.
      /// </summary>
      public override string Property
      {
        get
        {
          return "__1947635438";
        }
      }
      /// <summary>
      /// The getter is always null and the setter ignores its value.
      /// </summary>
      public override AppendResult Next
      {
        get
        {
          return null;
        }
        set
        {
        }
      }
      /// <summary>
      /// Applies this key, then lets ChainNext add its own key as a tie-breaker while continueChain
      /// stays true.
      /// </summary>
      public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool continueChain) 
      {
        AppendResult appended;
        this.Append<TElement>(ref Enum, out appended, out continueChain);
        if((appended.ChainNext != null)  && continueChain != false) appended.ChainNext.ApplyChain<TElement>(ref Enum, out continueChain);
      }
      public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult appended, out bool continueChain) 
      {
        this.Append<TElement>(ref Enum, default(System.Nullable<bool>), out appended, out continueChain);
      }
      public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out AppendResult appended, out bool continueChain) 
      {
        continueChain = true;
        appended = this;
        // A null direction falls back to DefaultAscending.
        System.Boolean ascendingOrder = ascending.HasValue == true  ? ascending.Value : DefaultAscending;
        // Reuses a parameter cached by an earlier parameter-taking Append. Otherwise a new
        // ItemType parameter is made for this call only.
        ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
        // Resolves to null when the inferred delegate type is not Func<TElement, bool?>, which
        // makes the Compile call throw.
        System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "__1947635438"), new ParameterExpression[]{parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>;
        System.Func<TElement, System.Nullable<System.Boolean>> compiledKey = keySelector.Compile();
        // Expression.Type separates a query that already has OrderBy applied from one that merely
        // implements IOrderedQueryable.
        if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
              {
                    Enum = ascendingOrder == true  ? System.Linq.Queryable.ThenBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedQueryable<TElement>, keySelector) : System.Linq.Queryable.ThenByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedQueryable<TElement>, keySelector);
              }
              else
              {
                    if(Enum is System.Linq.IQueryable<TElement>)
                    {
                          Enum = ascendingOrder == true  ? System.Linq.Queryable.OrderBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IQueryable<TElement>, keySelector) : System.Linq.Queryable.OrderByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IQueryable<TElement>, keySelector);
                    }
                    else
                    {
                          // For example, after an OrderBy on another key this becomes a ThenBy, so
                          // elements with equal first keys are ordered by this member, false
                          // before true when ascending.
                          if(Enum is System.Linq.IOrderedEnumerable<TElement>)
                          {
                                Enum = ascendingOrder == true  ? System.Linq.Enumerable.ThenBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedEnumerable<TElement>, compiledKey) : System.Linq.Enumerable.ThenByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedEnumerable<TElement>, compiledKey);
                          }
                          else
                          {
                                Enum = ascendingOrder == true  ? System.Linq.Enumerable.OrderBy<TElement, System.Nullable<System.Boolean>>(Enum, compiledKey) : System.Linq.Enumerable.OrderByDescending<TElement, System.Nullable<System.Boolean>>(Enum, compiledKey);
                          }
                    }
              }
      }
      /// <summary>
      /// Caches parameter for later plain Append calls and reads the member through memberSource,
      /// which must be built over that parameter.
      /// </summary>
      public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out AppendResult appended, out bool continueChain) 
      {
        continueChain = true;
        appended = this;
        System.Boolean ascendingOrder = ascending.HasValue == true  ? ascending.Value : DefaultAscending;
        // Overwrites any parameter cached earlier, so the most recent call decides what later
        // plain Append calls use.
        SortContext.CachedParameter = parameter;
        System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1947635438"), new ParameterExpression[]{parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>;
        System.Func<TElement, System.Nullable<System.Boolean>> compiledKey = keySelector.Compile();
        // The dispatch matches the other overload: an ordered query gets Queryable.ThenBy, another
        // query gets OrderBy, an ordered sequence gets Enumerable.ThenBy, and any other sequence
        // gets OrderBy.
        if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
              {
                    Enum = ascendingOrder == true  ? System.Linq.Queryable.ThenBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedQueryable<TElement>, keySelector) : System.Linq.Queryable.ThenByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedQueryable<TElement>, keySelector);
              }
              else
              {
                    if(Enum is System.Linq.IQueryable<TElement>)
                    {
                          Enum = ascendingOrder == true  ? System.Linq.Queryable.OrderBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IQueryable<TElement>, keySelector) : System.Linq.Queryable.OrderByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IQueryable<TElement>, keySelector);
                    }
                    else
                    {
                          if(Enum is System.Linq.IOrderedEnumerable<TElement>)
                          {
                                Enum = ascendingOrder == true  ? System.Linq.Enumerable.ThenBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedEnumerable<TElement>, compiledKey) : System.Linq.Enumerable.ThenByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedEnumerable<TElement>, compiledKey);
                          }
                          else
                          {
                                Enum = ascendingOrder == true  ? System.Linq.Enumerable.OrderBy<TElement, System.Nullable<System.Boolean>>(Enum, compiledKey) : System.Linq.Enumerable.OrderByDescending<TElement, System.Nullable<System.Boolean>>(Enum, compiledKey);
                          }
                    }
              }
      }
      /// <summary>
      /// Builds sixteen fixed columns: the fifteen EncryptedSort uses, plus an EncryptedSort placed
      /// after AttributeSort. It then applies the same optional ArchiveSort and GroupMarker steps.
      /// </summary>
      protected override void BuildColumns() 
      {
        System.Collections.Generic.List<AppendResult> items = new System.Collections.Generic.List<AppendResult>(new AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.BasicFilter<ItemType>(false, false, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSort<ItemType>(false, false, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.HiddenFilter<ItemType>(false, false, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FolderFilter<ItemType>(true, false, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ExtensionSort<ItemType>(true, true, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ArchiveFilter2<ItemType>(true, false, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CreateTimeSort<ItemType>(true, true, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FileExistsFilter<ItemType>(false, false, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CreatedSort<ItemType>(false, false, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.AccessedSort<ItemType>(false, false, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.AttributeSort<ItemType>(true, true, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.EncryptedSort<ItemType>(true, true, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSortRule<ItemType>(true, true, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CompressedFilter<ItemType>(true, true, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ChecksumSort<ItemType>(true, true, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.LastWriteRule<ItemType>(true, true, false, true)});
        // This extra column is conditional and is appended after the fixed ones.
        if(FileSystemSyncView.IsInitialized != false) 
        {
          items.AddRange(new AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ArchiveSort<ItemType>(false, false, false)});
        }
        if(DisableDefaultSort == false) 
        {
          // Clears DisableDefaultSort only on the columns created here, before any group marker
          // joins.
          foreach(AppendResult item in items) 
          {
            item.DisableDefaultSort = false;
          }
          if(ColumnSource != null) 
          {
            // The first GroupMarker ends the search and becomes the last entry.
            foreach(AppendResult column in ColumnSource.Columns) 
            {
              if(column is GroupMarker) 
              {
                items.Add(column);
                break;
              }
            }
          }
        }
        // Items is replaced, not merged with its previous contents.
        Items = items.ToArray();
      }
    }
    public partial class NotContentIndexedFilter<ItemType> : AppendResult
    {

      // Methods
      public override AppendResult Clone()
      {
        return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.NotContentIndexedFilter<ItemType>();
      }
      /// <summary>
      /// Leaves all flags at their base defaults.
      /// </summary>
      public NotContentIndexedFilter() 
      {
      }
      /// <summary>
      /// IsRequired is left unchanged in this three-flag form.
      /// </summary>
      public NotContentIndexedFilter(bool isFileAttribute, bool isSet, bool isNegated) 
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsNegated = isNegated;
      }
      /// <summary>
      /// Sets all four flags in the order IsFileAttribute, IsSet, IsRequired, IsNegated.
      /// </summary>
      public NotContentIndexedFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) 
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsRequired = isRequired;
        IsNegated = isNegated;
      }
    }
    public partial class DefaultColumnSet<ItemType> : AppendResult
    {

      // Methods
      protected override void BuildColumns() 
      {
        // Builds the same sixteen columns as NormalSort and HiddenSort, in the same order, and
        // rebuilds the list on each call. For example, with FileSystemSyncView initialized,
        // DisableDefaultSort false and a ColumnSource holding one GroupMarker, Items ends with 18
        // entries: the sixteen fixed columns, then ArchiveSort, then the marker.
        System.Collections.Generic.List<AppendResult> items = new System.Collections.Generic.List<AppendResult>(new AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.BasicFilter<ItemType>(false, false, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSort<ItemType>(false, false, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.HiddenFilter<ItemType>(false, false, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FolderFilter<ItemType>(true, false, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ExtensionSort<ItemType>(true, true, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ArchiveFilter2<ItemType>(true, false, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CreateTimeSort<ItemType>(true, true, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FileExistsFilter<ItemType>(false, false, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CreatedSort<ItemType>(false, false, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.AccessedSort<ItemType>(false, false, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.AttributeSort<ItemType>(true, true, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.EncryptedSort<ItemType>(true, true, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSortRule<ItemType>(true, true, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CompressedFilter<ItemType>(true, true, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ChecksumSort<ItemType>(true, true, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.LastWriteRule<ItemType>(true, true, false, true)});
        // When this is false, ArchiveSort is left out and the count drops by one.
        if(FileSystemSyncView.IsInitialized != false) 
        {
          items.AddRange(new AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ArchiveSort<ItemType>(false, false, false)});
        }
        // If DisableDefaultSort is true here, Items holds at most the sixteen columns plus
        // ArchiveSort.
        if(DisableDefaultSort == false) 
        {
          foreach(AppendResult item in items) 
          {
            item.DisableDefaultSort = false;
          }
          // A null ColumnSource skips the marker search entirely.
          if(ColumnSource != null) 
          {
            foreach(AppendResult column in ColumnSource.Columns) 
            {
              if(column is GroupMarker) 
              {
                items.Add(column);
                break;
              }
            }
          }
        }
        // The finished list becomes Items as a new array.
        Items = items.ToArray();
      }
    }
    /// <summary>
    /// Orders by a third bool? member, with the same chaining, direction and dispatch rules as the
    /// two sort types above.
    /// </summary>
    public class HiddenSort<ItemType> : AppendResult
    {

      // Methods
      public override AppendResult Clone()
      {
        // The copy has default flags, not this instance's values.
        return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.HiddenSort<ItemType>();
      }
      public HiddenSort() 
      {
      }
      /// <summary>
      /// This form leaves IsRequired at its base default.
      /// </summary>
      public HiddenSort(bool isFileAttribute, bool isSet, bool isNegated) 
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsNegated = isNegated;
      }
      /// <summary>
      /// Sets all four flags positionally, IsRequired being the third argument.
      /// </summary>
      public HiddenSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) 
      {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsRequired = isRequired;
        IsNegated = isNegated;
      }
      public override string Name
      {
        get
        {
          return "IsHidden";
        }
      }
      /// <summary>
      /// The member name read in both Append overloads. The member must be bool? on the element
      /// type.
      /// </summary>
      public override string Property
      {
        get
        {
          return "_226531243";
        }
      }
      /// <summary>
      /// Next never holds a value; assigned values are dropped.
      /// </summary>
      public override AppendResult Next
      {
        get
        {
          return null;
        }
        set
        {
        }
      }
      /// <summary>
      /// Sorts by this member, then passes the result to ChainNext for further keys while
      /// continueChain remains true.
      /// </summary>
      public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool continueChain) 
      {
        AppendResult appended;
        this.Append<TElement>(ref Enum, out appended, out continueChain);
        if((appended.ChainNext != null)  && continueChain != false) appended.ChainNext.ApplyChain<TElement>(ref Enum, out continueChain);
      }
      public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult appended, out bool continueChain) 
      {
        this.Append<TElement>(ref Enum, default(System.Nullable<bool>), out appended, out continueChain);
      }
      public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out AppendResult appended, out bool continueChain) 
      {
        continueChain = true;
        appended = this;
        // The explicit direction wins over DefaultAscending.
        System.Boolean ascendingOrder = ascending.HasValue == true  ? ascending.Value : DefaultAscending;
        // Reuses a shared cached parameter if one exists, so the key fits lambdas built by earlier
        // parameter-taking calls.
        ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
        // The cast is null, and Compile then throws, when the member type or the element type does
        // not match Func<TElement, bool?>.
        System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "_226531243"), new ParameterExpression[]{parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>;
        System.Func<TElement, System.Nullable<System.Boolean>> compiledKey = keySelector.Compile();
        // Only a query whose expression is typed IOrderedQueryable<TElement>, as produced by
        // Queryable.OrderBy or ThenBy, gets a secondary key.
        if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
              {
                    Enum = ascendingOrder == true  ? System.Linq.Queryable.ThenBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedQueryable<TElement>, keySelector) : System.Linq.Queryable.ThenByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedQueryable<TElement>, keySelector);
              }
              else
              {
                    if(Enum is System.Linq.IQueryable<TElement>)
                    {
                          Enum = ascendingOrder == true  ? System.Linq.Queryable.OrderBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IQueryable<TElement>, keySelector) : System.Linq.Queryable.OrderByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IQueryable<TElement>, keySelector);
                    }
                    else
                    {
                          if(Enum is System.Linq.IOrderedEnumerable<TElement>)
                          {
                                // With ascending false, values null, true, false come out as true,
                                // false, null, and equal values keep their earlier order.
                                Enum = ascendingOrder == true  ? System.Linq.Enumerable.ThenBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedEnumerable<TElement>, compiledKey) : System.Linq.Enumerable.ThenByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedEnumerable<TElement>, compiledKey);
                          }
                          else
                          {
                                Enum = ascendingOrder == true  ? System.Linq.Enumerable.OrderBy<TElement, System.Nullable<System.Boolean>>(Enum, compiledKey) : System.Linq.Enumerable.OrderByDescending<TElement, System.Nullable<System.Boolean>>(Enum, compiledKey);
                          }
                    }
              }
      }
      /// <summary>
      /// Writes the shared cached parameter, then builds the key as memberSource.Property, so
      /// memberSource must be an expression over parameter.
      /// </summary>
      public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out AppendResult appended, out bool continueChain) 
      {
        continueChain = true;
        appended = this;
        System.Boolean ascendingOrder = ascending.HasValue == true  ? ascending.Value : DefaultAscending;
        SortContext.CachedParameter = parameter;
        // Reads the member through memberSource rather than directly from parameter, so a nested
        // object can supply it.
        System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_226531243"), new ParameterExpression[]{parameter}) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>;
        System.Func<TElement, System.Nullable<System.Boolean>> compiledKey = keySelector.Compile();
        // Starts or extends an ordering depending on whether a Queryable or Enumerable ordering
        // already exists.
        if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>))
              {
                    Enum = ascendingOrder == true  ? System.Linq.Queryable.ThenBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedQueryable<TElement>, keySelector) : System.Linq.Queryable.ThenByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedQueryable<TElement>, keySelector);
              }
              else
              {
                    if(Enum is System.Linq.IQueryable<TElement>)
                    {
                          Enum = ascendingOrder == true  ? System.Linq.Queryable.OrderBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IQueryable<TElement>, keySelector) : System.Linq.Queryable.OrderByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IQueryable<TElement>, keySelector);
                    }
                    else
                    {
                          if(Enum is System.Linq.IOrderedEnumerable<TElement>)
                          {
                                Enum = ascendingOrder == true  ? System.Linq.Enumerable.ThenBy<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedEnumerable<TElement>, compiledKey) : System.Linq.Enumerable.ThenByDescending<TElement, System.Nullable<System.Boolean>>(Enum as System.Linq.IOrderedEnumerable<TElement>, compiledKey);
                          }
                          else
                          {
                                Enum = ascendingOrder == true  ? System.Linq.Enumerable.OrderBy<TElement, System.Nullable<System.Boolean>>(Enum, compiledKey) : System.Linq.Enumerable.OrderByDescending<TElement, System.Nullable<System.Boolean>>(Enum, compiledKey);
                          }
                    }
              }
      }
      /// <summary>
      /// Builds sixteen fixed columns, then the optional ArchiveSort, then, when default sorting is
      /// enabled, the first GroupMarker from ColumnSource.
      /// </summary>
      protected override void BuildColumns() 
      {
        System.Collections.Generic.List<AppendResult> items = new System.Collections.Generic.List<AppendResult>(new AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.BasicFilter<ItemType>(false, false, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSort<ItemType>(false, false, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.HiddenFilter<ItemType>(false, false, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FolderFilter<ItemType>(true, false, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ExtensionSort<ItemType>(true, true, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ArchiveFilter2<ItemType>(true, false, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CreateTimeSort<ItemType>(true, true, false, true),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FileExistsFilter<ItemType>(false, false, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CreatedSort<ItemType>(false, false, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.AccessedSort<ItemType>(false, false, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.AttributeSort<ItemType>(true, true, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.EncryptedSort<ItemType>(true, true, true, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSortRule<ItemType>(true, true, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CompressedFilter<ItemType>(true, true, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ChecksumSort<ItemType>(true, true, false, false),new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.LastWriteRule<ItemType>(true, true, false, true)});
        // ArchiveSort is added only when FileSystemSyncView is initialized.
        if(FileSystemSyncView.IsInitialized != false) 
        {
          items.AddRange(new AppendResult[]{new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ArchiveSort<ItemType>(false, false, false)});
        }
        // Clearing DisableDefaultSort and adding the marker both happen only when
        // DisableDefaultSort on this object is false.
        if(DisableDefaultSort == false) 
        {
          foreach(AppendResult item in items) 
          {
            item.DisableDefaultSort = false;
          }
          if(ColumnSource != null) 
          {
            // Stops at the first GroupMarker, so at most one marker is appended.
            foreach(AppendResult column in ColumnSource.Columns) 
            {
              if(column is GroupMarker) 
              {
                items.Add(column);
                break;
              }
            }
          }
        }
        // Replaces Items with the freshly built array.
        Items = items.ToArray();
      }
    }
  }
}
#pragma warning restore 1591
