/*
 * Builds the ordered rule lists that the column-set types nested in ShellDatabaseView publish
 * through Items, and defines a pass-through group marker that forwards enumeration to the next
 * node in a chain. Each builder starts from the same nine rules. Only when
 * FileSystemSyncView.IsInitialized is true does it add a second batch and a DebugMenuItem. Unless
 * the owner's DisableDefaultSort is set, it then clears DisableDefaultSort on every collected rule
 * and appends the first GroupMarker found in ColumnSource.Columns. CurrentTableFilter keeps a Next
 * reference, hands its parameter expression to that node, and lets Advance follow the returned
 * Continuation while proceed stays true.
 */
using System;
using System.ComponentModel; // INotifyPropertyChanged etc
using System.Collections;
using System.Collections.Generic;
using System.Linq; // .ElementAt etc
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
public partial class ShellDatabaseView
{

public partial class DefaultColumnSet<ItemType> : FileListView10.SystemFlagColumn<ItemType>
{
/// <summary>
/// Replaces Items with a freshly built array on each call, so rules from an earlier build are not
/// kept; the order in which rules are added is the order they appear in Items.
/// </summary>
protected override void BuildColumns()
{
   // These nine rules are added unconditionally and always come first, so with FileSystemSyncView
   // not initialized and no marker appended, Items holds exactly these nine.
   var rules = new List<AppendResult>
   {
      new BasicItem<ItemType>(false, false, false, false),
      new ExtendedColumnSet<ItemType>(true, false, false, true),
      new CompactColumnSet<ItemType>(true, false, false, true),
      new ArchiveColumnSet<ItemType>(true, false, false, true),
      new HelpMenuItem<ItemType>(true, true, false, true),
      new ArchivedItem<ItemType>(true, false, false, false),
      new AboutMenuItem<ItemType>(true, false, false, false),
      new FullItemSet<ItemType>(true, false, false, false),
      new ReducedItemSet<ItemType>(true, false, false, false)
   };

   // The fifteen rules in this batch, including ReportColumnSet, AuditColumnSet, CommentMenuItem
   // and HistoryMenuItem, are appended after the base nine only while
   // FileSystemSyncView.IsInitialized is true.
   if (FileSystemSyncView.IsInitialized)
   {
      rules.AddRange(new AppendResult[]
      {
         new ProfileItemSet<ItemType>(false, false, false, true),
         new ArchiveItemSet<ItemType>(false, false, false, true),
         new RestoreMenuItem<ItemType>(true, false, false, true),
         new ReportMenuItem<ItemType>(true, true, true, false),
         new FolderTreeView<ItemType>(true, false, false, false),
         new EncryptedItem<ItemType>(true, true, false, true),
         new ImportMenuItem<ItemType>(false, false, true, false),
         new ExplorerLayout<ItemType>(false, false, true, false),
         new LockMenuItem<ItemType>(false, false, false, false),
         new RemoteItem<ItemType>(true, true, true, false),
         new ExtendedLayout<ItemType>(true, true, true, false),
         new ReportColumnSet<ItemType>(true, true, false, false),
         new AuditColumnSet<ItemType>(true, true, false, false),
         new CommentMenuItem<ItemType>(true, true, false, false),
         new HistoryMenuItem<ItemType>(true, true, false, true)
      });
   }

   // Checks the same flag a second time, so DebugMenuItem always lands after the whole second
   // batch and is present exactly when that batch is; it uses the three-argument constructor,
   // unlike every other rule here.
   if (FileSystemSyncView.IsInitialized)
      rules.AddRange(new AppendResult[] { new DebugMenuItem<ItemType>(false, false, false) });

   // The fourth constructor argument passed above is overridden here: for example
   // ReportColumnSet(true, true, false, false) starts with disableDefaultSort true but ends with
   // DisableDefaultSort false whenever this owner's own DisableDefaultSort is false.
   if (!DisableDefaultSort)
   {
      foreach (AppendResult rule in rules)
         rule.DisableDefaultSort = false;

      // A null ColumnSource skips the marker step without error and leaves the list as built so
      // far.
      if (ColumnSource != null)
      {
         // Only the first GroupMarker in ColumnSource.Columns is taken because of the break; later
         // markers are ignored, and if none exists nothing is added.
         foreach (AppendResult column in ColumnSource.Columns)
         {
            if (column is GroupMarker)
            {
               // The marker object from ColumnSource is added itself rather than a new instance,
               // and it is not touched by the DisableDefaultSort reset above because that loop has
               // already finished.
               rules.Add(column);
               break;
            }
         }
      }
   }

   // Worked count with the flag initialized, the reset branch taken and a marker found: 9 + 15 + 1
   // + 1 = 26 entries.
   Items = rules.ToArray();
}
}

/// <summary>
/// Column set whose BuildColumns is line for line the same as DefaultColumnSet's, including all
/// fifteen second-batch rules, so a change to one list has to be repeated in the other.
/// </summary>
public class BasicColumnSet<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
{
public BasicColumnSet()
{}

/// <summary>
/// Three-flag overload forwards enabled, disableDefaultSort and strict to the base; the four-flag
/// overload below also forwards defaultSatisfied.
/// </summary>
public BasicColumnSet(bool enabled, bool disableDefaultSort, bool strict) : base(enabled, disableDefaultSort, strict)
{}

public BasicColumnSet(bool enabled, bool disableDefaultSort, bool defaultSatisfied, bool strict) : base(enabled, disableDefaultSort, defaultSatisfied, strict)
{}

/// <summary>
/// Returns a new instance made with the parameterless constructor, so none of the flags passed to
/// this object's constructors carry over to the new one.
/// </summary>
public override AppendResult CreateInstance()
{return new BasicColumnSet<ItemType>(); }

/// <summary>
/// Same build sequence as DefaultColumnSet: base nine, flagged batch of fifteen, DebugMenuItem,
/// then the optional reset and marker step.
/// </summary>
protected override void BuildColumns()
{
   var rules = new List<AppendResult>
   {
      new BasicItem<ItemType>(false, false, false, false),
      new ExtendedColumnSet<ItemType>(true, false, false, true),
      new CompactColumnSet<ItemType>(true, false, false, true),
      new ArchiveColumnSet<ItemType>(true, false, false, true),
      new HelpMenuItem<ItemType>(true, true, false, true),
      new ArchivedItem<ItemType>(true, false, false, false),
      new AboutMenuItem<ItemType>(true, false, false, false),
      new FullItemSet<ItemType>(true, false, false, false),
      new ReducedItemSet<ItemType>(true, false, false, false)
   };

   if (FileSystemSyncView.IsInitialized)
   {
      rules.AddRange(new AppendResult[]
      {
         new ProfileItemSet<ItemType>(false, false, false, true),
         new ArchiveItemSet<ItemType>(false, false, false, true),
         new RestoreMenuItem<ItemType>(true, false, false, true),
         new ReportMenuItem<ItemType>(true, true, true, false),
         new FolderTreeView<ItemType>(true, false, false, false),
         new EncryptedItem<ItemType>(true, true, false, true),
         new ImportMenuItem<ItemType>(false, false, true, false),
         new ExplorerLayout<ItemType>(false, false, true, false),
         new LockMenuItem<ItemType>(false, false, false, false),
         new RemoteItem<ItemType>(true, true, true, false),
         new ExtendedLayout<ItemType>(true, true, true, false),
         new ReportColumnSet<ItemType>(true, true, false, false),
         new AuditColumnSet<ItemType>(true, true, false, false),
         new CommentMenuItem<ItemType>(true, true, false, false),
         new HistoryMenuItem<ItemType>(true, true, false, true)
      });
   }

   if (FileSystemSyncView.IsInitialized)
      rules.AddRange(new AppendResult[] { new DebugMenuItem<ItemType>(false, false, false) });

   if (!DisableDefaultSort)
   {
      foreach (AppendResult rule in rules)
         rule.DisableDefaultSort = false;

      if (ColumnSource != null)
      {
         foreach (AppendResult column in ColumnSource.Columns)
         {
            if (column is GroupMarker)
            {
               rules.Add(column);
               break;
            }
         }
      }
   }

   Items = rules.ToArray();
}
}

/// <summary>
/// Column set built on DateSortRule whose rule list is the shared one minus itself.
/// </summary>
public class ReportColumnSet<ItemType> : FileListView10.DateSortRule<ItemType>
{
public ReportColumnSet()
{}

public ReportColumnSet(bool enabled, bool disableDefaultSort, bool strict) : base(enabled, disableDefaultSort, strict)
{}

public ReportColumnSet(bool enabled, bool disableDefaultSort, bool defaultSatisfied, bool strict) : base(enabled, disableDefaultSort, defaultSatisfied, strict)
{}

/// <summary>
/// Fresh default-constructed copy; as with BasicColumnSet this type overrides CreateInstance, while
/// the types further down override CreateNew.
/// </summary>
public override AppendResult CreateInstance()
{return new ReportColumnSet<ItemType>(); }

protected override void BuildColumns()
{
   var rules = new List<AppendResult>
   {
      new BasicItem<ItemType>(false, false, false, false),
      new ExtendedColumnSet<ItemType>(true, false, false, true),
      new CompactColumnSet<ItemType>(true, false, false, true),
      new ArchiveColumnSet<ItemType>(true, false, false, true),
      new HelpMenuItem<ItemType>(true, true, false, true),
      new ArchivedItem<ItemType>(true, false, false, false),
      new AboutMenuItem<ItemType>(true, false, false, false),
      new FullItemSet<ItemType>(true, false, false, false),
      new ReducedItemSet<ItemType>(true, false, false, false)
   };

   // This batch has fourteen entries because ReportColumnSet is left out of its own list, so the
   // fully populated Items has 9 + 14 + 1 + 1 = 25 entries.
   if (FileSystemSyncView.IsInitialized)
   {
      rules.AddRange(new AppendResult[]
      {
         new ProfileItemSet<ItemType>(false, false, false, true),
         new ArchiveItemSet<ItemType>(false, false, false, true),
         new RestoreMenuItem<ItemType>(true, false, false, true),
         new ReportMenuItem<ItemType>(true, true, true, false),
         new FolderTreeView<ItemType>(true, false, false, false),
         new EncryptedItem<ItemType>(true, true, false, true),
         new ImportMenuItem<ItemType>(false, false, true, false),
         new ExplorerLayout<ItemType>(false, false, true, false),
         new LockMenuItem<ItemType>(false, false, false, false),
         new RemoteItem<ItemType>(true, true, true, false),
         new ExtendedLayout<ItemType>(true, true, true, false),
         new AuditColumnSet<ItemType>(true, true, false, false),
         new CommentMenuItem<ItemType>(true, true, false, false),
         new HistoryMenuItem<ItemType>(true, true, false, true)
      });
   }

   if (FileSystemSyncView.IsInitialized)
      rules.AddRange(new AppendResult[] { new DebugMenuItem<ItemType>(false, false, false) });

   if (!DisableDefaultSort)
   {
      foreach (AppendResult rule in rules)
         rule.DisableDefaultSort = false;

      if (ColumnSource != null)
      {
         foreach (AppendResult column in ColumnSource.Columns)
         {
            if (column is GroupMarker)
            {
               rules.Add(column);
               break;
            }
         }
      }
   }

   Items = rules.ToArray();
}
}

/// <summary>
/// Column set based on CompressedFilter; its second batch leaves out AuditColumnSet and keeps
/// ReportColumnSet.
/// </summary>
public class AuditColumnSet<ItemType>:FileListView10.CompressedFilter<ItemType>
{
public AuditColumnSet()
{}

public AuditColumnSet(bool enabled, bool disableDefaultSort, bool strict) : base(enabled, disableDefaultSort, strict)
{}

public AuditColumnSet(bool enabled, bool disableDefaultSort, bool defaultSatisfied, bool strict) : base(enabled, disableDefaultSort, defaultSatisfied, strict)
{}

/// <summary>
/// Creates a blank AuditColumnSet through the parameterless constructor, so no constructor flags
/// are copied.
/// </summary>
public override AppendResult CreateNew() 
{return new AuditColumnSet<ItemType>(); }

protected override void BuildColumns()
{
   var rules = new List<AppendResult>
   {
      new BasicItem<ItemType>(false, false, false, false),
      new ExtendedColumnSet<ItemType>(true, false, false, true),
      new CompactColumnSet<ItemType>(true, false, false, true),
      new ArchiveColumnSet<ItemType>(true, false, false, true),
      new HelpMenuItem<ItemType>(true, true, false, true),
      new ArchivedItem<ItemType>(true, false, false, false),
      new AboutMenuItem<ItemType>(true, false, false, false),
      new FullItemSet<ItemType>(true, false, false, false),
      new ReducedItemSet<ItemType>(true, false, false, false)
   };

   // Fourteen rules again: every shared entry except AuditColumnSet, in the same relative order as
   // in DefaultColumnSet.
   if (FileSystemSyncView.IsInitialized)
   {
      rules.AddRange(new AppendResult[]
      {
         new ProfileItemSet<ItemType>(false, false, false, true),
         new ArchiveItemSet<ItemType>(false, false, false, true),
         new RestoreMenuItem<ItemType>(true, false, false, true),
         new ReportMenuItem<ItemType>(true, true, true, false),
         new FolderTreeView<ItemType>(true, false, false, false),
         new EncryptedItem<ItemType>(true, true, false, true),
         new ImportMenuItem<ItemType>(false, false, true, false),
         new ExplorerLayout<ItemType>(false, false, true, false),
         new LockMenuItem<ItemType>(false, false, false, false),
         new RemoteItem<ItemType>(true, true, true, false),
         new ExtendedLayout<ItemType>(true, true, true, false),
         new ReportColumnSet<ItemType>(true, true, false, false),
         new CommentMenuItem<ItemType>(true, true, false, false),
         new HistoryMenuItem<ItemType>(true, true, false, true)
      });
   }

   if (FileSystemSyncView.IsInitialized)
      rules.AddRange(new AppendResult[] { new DebugMenuItem<ItemType>(false, false, false) });

   if (!DisableDefaultSort)
   {
      foreach (AppendResult rule in rules)
         rule.DisableDefaultSort = false;

      if (ColumnSource != null)
      {
         foreach (AppendResult column in ColumnSource.Columns)
         {
            if (column is GroupMarker)
            {
               rules.Add(column);
               break;
            }
         }
      }
   }

   Items = rules.ToArray();
}
}

/// <summary>
/// Column set based on ChecksumSort; its list is the shared one with CommentMenuItem removed from
/// the flagged batch.
/// </summary>
public class CommentMenuItem<ItemType> : FileListView10.ChecksumSort<ItemType>
{
public CommentMenuItem()
{}

public CommentMenuItem(bool enabled, bool disableDefaultSort, bool strict) : base(enabled, disableDefaultSort, strict)
{}

public CommentMenuItem(bool enabled, bool disableDefaultSort, bool defaultSatisfied, bool strict) : base(enabled, disableDefaultSort, defaultSatisfied, strict)
{}

public override AppendResult CreateNew()
{return new CommentMenuItem<ItemType>(); }

protected override void BuildColumns()
{
   var rules = new List<AppendResult>
   {
      new BasicItem<ItemType>(false, false, false, false),
      new ExtendedColumnSet<ItemType>(true, false, false, true),
      new CompactColumnSet<ItemType>(true, false, false, true),
      new ArchiveColumnSet<ItemType>(true, false, false, true),
      new HelpMenuItem<ItemType>(true, true, false, true),
      new ArchivedItem<ItemType>(true, false, false, false),
      new AboutMenuItem<ItemType>(true, false, false, false),
      new FullItemSet<ItemType>(true, false, false, false),
      new ReducedItemSet<ItemType>(true, false, false, false)
   };

   // CommentMenuItem is absent here, so ReportColumnSet and AuditColumnSet come directly before
   // HistoryMenuItem.
   if (FileSystemSyncView.IsInitialized)
   {
      rules.AddRange(new AppendResult[]
      {
         new ProfileItemSet<ItemType>(false, false, false, true),
         new ArchiveItemSet<ItemType>(false, false, false, true),
         new RestoreMenuItem<ItemType>(true, false, false, true),
         new ReportMenuItem<ItemType>(true, true, true, false),
         new FolderTreeView<ItemType>(true, false, false, false),
         new EncryptedItem<ItemType>(true, true, false, true),
         new ImportMenuItem<ItemType>(false, false, true, false),
         new ExplorerLayout<ItemType>(false, false, true, false),
         new LockMenuItem<ItemType>(false, false, false, false),
         new RemoteItem<ItemType>(true, true, true, false),
         new ExtendedLayout<ItemType>(true, true, true, false),
         new ReportColumnSet<ItemType>(true, true, false, false),
         new AuditColumnSet<ItemType>(true, true, false, false),
         new HistoryMenuItem<ItemType>(true, true, false, true)
      });
   }

   if (FileSystemSyncView.IsInitialized)
      rules.AddRange(new AppendResult[] { new DebugMenuItem<ItemType>(false, false, false) });

   if (!DisableDefaultSort)
   {
      foreach (AppendResult rule in rules)
         rule.DisableDefaultSort = false;

      if (ColumnSource != null)
      {
         foreach (AppendResult column in ColumnSource.Columns)
         {
            if (column is GroupMarker)
            {
               rules.Add(column);
               break;
            }
         }
      }
   }

   Items = rules.ToArray();
}
}

/// <summary>
/// Rule set based on LastWriteRule whose flagged batch omits HistoryMenuItem and therefore ends
/// with CommentMenuItem.
/// </summary>
public class HistoryMenuItem<ItemType> : FileListView10.LastWriteRule<ItemType>
{
public HistoryMenuItem()
{}

public HistoryMenuItem(bool enabled, bool disableDefaultSort, bool strict) : base(enabled, disableDefaultSort, strict)
{}

public HistoryMenuItem(bool enabled, bool disableDefaultSort, bool defaultSatisfied, bool strict) : base(enabled, disableDefaultSort, defaultSatisfied, strict)
{}

public override AppendResult CreateNew()
{return new HistoryMenuItem<ItemType>(); }

/// <summary>
/// Overrides BuildSteps rather than BuildColumns, while filling Items with the same sequence the
/// other types use.
/// </summary>
protected override void BuildSteps()
{
   var rules = new List<AppendResult>
   {
      new BasicItem<ItemType>(false, false, false, false),
      new ExtendedColumnSet<ItemType>(true, false, false, true),
      new CompactColumnSet<ItemType>(true, false, false, true),
      new ArchiveColumnSet<ItemType>(true, false, false, true),
      new HelpMenuItem<ItemType>(true, true, false, true),
      new ArchivedItem<ItemType>(true, false, false, false),
      new AboutMenuItem<ItemType>(true, false, false, false),
      new FullItemSet<ItemType>(true, false, false, false),
      new ReducedItemSet<ItemType>(true, false, false, false)
   };

   // Fourteen entries, without HistoryMenuItem; everything else matches the shared batch in order.
   if (FileSystemSyncView.IsInitialized)
   {
      rules.AddRange(new AppendResult[]
      {
         new ProfileItemSet<ItemType>(false, false, false, true),
         new ArchiveItemSet<ItemType>(false, false, false, true),
         new RestoreMenuItem<ItemType>(true, false, false, true),
         new ReportMenuItem<ItemType>(true, true, true, false),
         new FolderTreeView<ItemType>(true, false, false, false),
         new EncryptedItem<ItemType>(true, true, false, true),
         new ImportMenuItem<ItemType>(false, false, true, false),
         new ExplorerLayout<ItemType>(false, false, true, false),
         new LockMenuItem<ItemType>(false, false, false, false),
         new RemoteItem<ItemType>(true, true, true, false),
         new ExtendedLayout<ItemType>(true, true, true, false),
         new ReportColumnSet<ItemType>(true, true, false, false),
         new AuditColumnSet<ItemType>(true, true, false, false),
         new CommentMenuItem<ItemType>(true, true, false, false)
      });
   }

   if (FileSystemSyncView.IsInitialized)
      rules.AddRange(new AppendResult[] { new DebugMenuItem<ItemType>(false, false, false) });

   if (!DisableDefaultSort)
   {
      foreach (AppendResult rule in rules)
         rule.DisableDefaultSort = false;

      if (ColumnSource != null)
      {
         foreach (AppendResult column in ColumnSource.Columns)
         {
            if (column is GroupMarker)
            {
               rules.Add(column);
               break;
            }
         }
      }
   }

   Items = rules.ToArray();
}
}

public class DebugMenuItem<ItemType> : FileListView10.ArchiveSort<ItemType>
{
public DebugMenuItem()
{}

/// <summary>
/// The only constructor here with three flags, matching how every builder above creates it as
/// DebugMenuItem(false, false, false).
/// </summary>
public DebugMenuItem(bool enabled, bool disableDefaultSort, bool strict) : base(enabled, disableDefaultSort, strict)
{}

public override AppendResult CreateNew()
{return new DebugMenuItem<ItemType>(); }

public override AppendResult CloneWithSet()
{
   AppendResult copy = base.CloneWithSet();
   (copy as DebugMenuItem<ItemType>).@set = @set;
   return copy;
}
}

/// <summary>
/// Group marker that does no sorting or filtering itself and forwards all Append work to the node
/// stored in Next.
/// </summary>
public class CurrentTableFilter<ItemType> : GroupMarker
{
   
public override string Identifier
{get {return "__663701091";}}

/// <summary>
/// Backing field for Next; it stays null until assigned, and every Append call checks it before
/// delegating.
/// </summary>
private AppendResult nextNode=null;
public override AppendResult Next
{    get { return nextNode; }	    set { nextNode=value; }	}

/// <summary>
/// IsGroupOnly is set here, so every instance, including those created by CreateNew, is flagged
/// group-only from construction.
/// </summary>
public CurrentTableFilter()
{
   IsGroupOnly=true;
}

/// <summary>
/// Human-readable name; Identifier and Property return fixed strings as written.
/// </summary>
public override string Name
{ get { return "CurrentTable"; } }
    
public override string Property
{
get { return "__1879299157"; }
}

public override AppendResult CreateNew()
    {return new CurrentTableFilter<ItemType>(); }

/// <summary>
/// Appends first, then, only if a result with a non-null Continuation came back and proceed is
/// true, lets that continuation advance the same sequence, which may be replaced through ref at
/// each step.
/// </summary>
public override void Advance<TElement>(ref IEnumerable<TElement> Enum, out bool proceed)
{
	AppendResult result;

	// Goes through the two-argument Append, so ascending is passed on as null.
	Append(ref Enum,out result,out proceed);

if(result!=null && result.Continuation!=null && proceed) 
		result.Continuation.Advance(ref Enum, out proceed);
}

public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool proceed)
{Append(ref Enum, null, out result, out proceed);}

/// <summary>
/// With Next null this returns result null and proceed true and leaves Enum unchanged, so Advance
/// stops after one step.
/// </summary>
public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed)
{
   proceed=true;
   result=null;
   if(Next!=null) 
   {
   // Next receives this marker's own ParameterExpr before its Append runs, so the chained node
   // builds against the same parameter.
   Next.SortContext.ParameterExpr=SortContext.ParameterExpr; 
   // Clears Next's WhereResult so a value from an earlier pass is not seen by this Append.
   Next.SortContext.WhereResult=null;

		Next.Append(ref Enum, ascending, out result, out proceed);
	}
}

/// <summary>
/// Like the overload above, but Next gets the parameter passed in instead of this marker's own
/// ParameterExpr.
/// </summary>
public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed)
{
   proceed=true;
   result=null;

   if(Next!=null) 
   {
   Next.SortContext.ParameterExpr=parameter; 
   Next.SortContext.WhereResult=null;

		// Forwards through Next's four-argument Append, so ascending is passed on unchanged while
		// this overload's parameter travels only through SortContext.
		Next.Append(ref Enum, ascending, out result, out proceed);
	}
}

/// <summary>
/// Left empty, so a CurrentTableFilter never fills Items with rules of its own.
/// </summary>
protected override void BuildColumns()
{
}

}

/// <summary>
/// Private delegate signatures on ShellDatabaseView: one returns a SortableItemList4, one returns
/// an int, one takes a start and a count, and one takes a SortableItemList4.
/// </summary>
private delegate SortableItemList4 CreatePageDelegate();
private delegate int CountProvider();
private delegate void AppendDelegate(int start, int count);
private delegate void GroupAction(SortableItemList4 group);

}
}
