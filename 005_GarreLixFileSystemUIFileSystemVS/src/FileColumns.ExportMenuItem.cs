/*
 * Assembles the column step list for an export menu item, and defines a column entry plus a
 * group-only filter that passes sorting work down a linked chain. BuildSteps starts with one
 * entry, adds fifteen more only when the sync view reports it is initialized, and, unless default
 * sorting is disabled, clears each entry's sort-disable flag and appends the first group marker
 * found in the column source. CurrentTableFilter does no filtering of its own: its Append
 * overloads hand the enumerable to the next filter with a parameter expression, and Evaluate then
 * runs whatever filter hangs off the returned result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  public partial class FileColumns: DependencyObject ,IPagedDocument
  {
    public partial class ExportMenuItem<ItemType>: FileListView10.LastWriteRule<ItemType>
    {
      protected override void BuildSteps()
      {
        // This first entry is added unconditionally, so Items always holds at least one step; the
        // four booleans of each constructor call go straight to that entry's constructor.
        List<AppendResult> entries = new List<AppendResult>(new AppendResult[] {new ColumnEntry01<ItemType>(false, false, false, false)});
        // Fourteen entries depend on the sync view being initialized; when it is not, the list
        // holds only ColumnEntry01 plus at most one group marker.
        if(FileSystemSyncView.IsInitialized)
        {
          entries.AddRange(new AppendResult[] {new ColumnEntry02<ItemType>(
              false,
              false,
              false,
              true),new ColumnEntry03<ItemType>(
              false,
              false,
              false,
              true),new ColumnEntry04<ItemType>(
              true,
              false,
              false,
              true),new ColumnEntry05<ItemType>(
              true,
              true,
              true,
              false),new ColumnEntry06<ItemType>(
              true,
              false,
              false,
              false),new CheckColumn<ItemType>(
              true,
              true,
              false,
              true),new ColumnEntry08<ItemType>(
              false,
              false,
              true,
              false),new ColumnEntry09<ItemType>(
              false,
              false,
              true,
              false),new ColumnEntry10<ItemType>(
              false,
              false,
              false,
              false),new ColumnEntry11<ItemType>(
              true,
              true,
              true,
              false),new ColumnEntry12<ItemType>(
              true,
              true,
              true,
              false),new SearchColumnLayout<ItemType>(
              true,
              true,
              false,
              false),new MoveMenuItem<ItemType>(
              true,
              true,
              false,
              false),new FolderColumnLayout<ItemType>(
              true,
              true,
              false,
              false)});
        }
        // The same condition is tested again, so ColumnEntry13 lands last among the built entries,
        // after the fourteen above.
        if(FileSystemSyncView.IsInitialized)
        {
          entries.AddRange(new AppendResult[] {new ColumnEntry13<ItemType>(
              false,
              false,
              false)});
        }
        // Only when default sorting is left on does every entry built so far get its flag cleared
        // and a group marker get a chance to be appended.
        if(!DisableDefaultSort)
        {
          foreach(AppendResult entry in entries)
          {
            AppendResult d=entry;
            d.DisableDefaultSort=false;
          }
          if(ColumnSource!=null)
          {
            foreach(AppendResult column in ColumnSource.Columns)
            {
              AppendResult d=column;
              // Only the first GroupMarker in ColumnSource.Columns is taken because the break ends
              // the scan; it is added after the flag loop, so its own DisableDefaultSort value is
              // left as it was.
              if(d is GroupMarker)
              {
                entries.Add(d);
                break;
              }
            }
          }
        }
        // Items is replaced wholesale on each call, in the order the entries were added.
        Items=entries.ToArray();
      }
    }
    /// <summary>
    /// A column entry whose clone also carries the set field; the parameterless constructor is what
    /// CreateNew uses for blank copies.
    /// </summary>
    public class ColumnEntry13<TItem>: FileListView10.ArchiveSort<TItem>
    {
      public ColumnEntry13()
      {
      }
      public ColumnEntry13(bool flagA, bool flagB, bool flagC):base(flagA,flagB,flagC)
      {
      }
      public override AppendResult CreateNew()
      {
        return new ColumnEntry13<TItem>();
      }
      public override AppendResult CloneWithSet()
      {
        // set is copied onto the clone after the base has made it, on top of whatever the base
        // clone already holds.
        AppendResult copy=base.CloneWithSet();
        (copy as ColumnEntry13<TItem>).set=set;
        return copy;
      }
    }
    /// <summary>
    /// A group-only marker that keeps one link to the next filter and delegates all appending to
    /// it.
    /// </summary>
    public class CurrentTableFilter<TItem>:GroupMarker
    {
      public override string FilterKey
      {
        get
        {
          return "_1616782020";
        }
      }
      private AppendResult nextFilter=null;
      public CurrentTableFilter()
      {
        IsGroupOnly=true;
      }
      public override string Name
      {
        get
        {
          return "CurrentTable";
        }
      }
      public override string Property
      {
        get
        {
          return "__1879299157";
        }
      }
      public override AppendResult Next
      {
        get
        {
          return nextFilter;
        }
        set
        {
          nextFilter=value;
        }
      }
      public override AppendResult CreateBlank()
      {
        return new CurrentTableFilter<TItem>();
      }
      #region ClientLinqProvider
      /// <summary>
      /// Runs Append with no sort order; if a result came back with a further filter attached and
      /// proceed is still true, that filter evaluates the same, possibly replaced, enumerable.
      /// </summary>
      public override void Evaluate<TElement>(ref IEnumerable<TElement> Enum,out bool proceed)
      {
        AppendResult d;
        Append<TElement>(ref Enum,out d,out proceed);
        if(d!=null&&d._909329986!=null&&proceed)
d._909329986.Evaluate<TElement>(ref Enum,out proceed);
      }
      public override void Append<TElement>(ref IEnumerable<TElement> Enum,out AppendResult result,out bool proceed)
      {
        Append<TElement>(ref Enum,null,out result,out proceed);
      }
      public override void Append<TElement>(ref IEnumerable<TElement> Enum,bool? sortOrder,out AppendResult result,out bool proceed)
      {
        // With no Next, the enumerable passes through unchanged, result is null and proceed stays
        // true, so Evaluate stops here.
        proceed=true;
        result=null;
        if(Next!=null)
        {
          // Next is given this filter's parameter expression and has its _1422758704 reset before
          // it appends.
          Next.SortContext.ParameterExpr=SortContext.ParameterExpr;
          Next.SortContext._1422758704=null;
          Next.Append<TElement>(ref Enum,sortOrder,out result,out proceed);
        }
      }
      public override void Append<TElement>(global::System.Linq.Expressions.ParameterExpression parameter,global::System.Linq.Expressions.Expression expression,ref IEnumerable<TElement> Enum,bool? sortOrder,out AppendResult result,out bool proceed)
      {
        proceed=true;
        result=null;
        if(Next!=null)
        {
          // Same as the overload above, except the parameter comes from the caller instead of this
          // filter's SortContext.
          Next.SortContext.ParameterExpr=parameter;
          Next.SortContext._1422758704=null;
          Next.Append<TElement>(ref Enum,sortOrder,out result,out proceed);
        }
      }
      #endregion
      #region Table

      /// <summary>
      /// Left empty, so building this marker adds nothing.
      /// </summary>
      protected override void BuildEmpty()
      {
      }

      #endregion
    }
    /// <summary>
    /// One delegate type yields a group model, one a count, one acts on a pair of indexes and one
    /// on a group.
    /// </summary>
    delegate ShellItemModel FilterGroupProvider();
    delegate int CountProvider();
    delegate void IndexPairAction(int first,int second);
    delegate void GroupAction(ShellItemModel group);
  }
}
