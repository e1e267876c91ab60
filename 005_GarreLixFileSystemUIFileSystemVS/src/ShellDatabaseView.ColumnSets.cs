/*
 * Builds the ordered array of entries that each generic column-set and menu-item class nested in
 * ShellDatabaseView stores in Items. Each builder override starts a list with the same five fixed
 * entries. When FileSystemSyncView.IsInitialized is true it appends three more groups: its sibling
 * builders, a shared fifteen-entry block, and one DebugMenuItem. Unless DisableDefaultSort is set,
 * it then clears DisableDefaultSort on the collected entries and appends the first GroupMarker
 * found in ColumnSource.Columns. Every class except BaseColumnSet also has three constructors that
 * forward their flags to the base class, and a factory override that returns a new instance of its
 * own type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ShellDatabaseView
	{
	   public partial class BaseColumnSet<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.MessageUriSorter<ItemType>
       {
          /// <summary>
          /// Rebuilds Items from scratch on every call: the fixed head, then the gated groups, then
          /// the optional default-sort step, and finally the copy into Items. Worked count: with
          /// IsInitialized true and DisableDefaultSort false, the result holds 5 + 8 + 15 + 1 = 29
          /// entries, or 30 when ColumnSource has a GroupMarker. With IsInitialized false it holds
          /// 5 entries, or 6 with the marker.
          /// </summary>
          protected override void BuildSteps()
          {
             // Working list; the order in which entries are added here is exactly the order they
             // take in Items.
             System.Collections.Generic.List<AppendResult> allCommands;
             // Local alias for the current entry in both loops near the end.
             AppendResult tempCommand;
            // Fixed head of five entries, added whatever IsInitialized says. The boolean arguments
            // go straight to each entry type's four-argument constructor, and what they mean is
            // decided by those types.
            AppendResult[] fourArrayTemp141068 = new AppendResult[5];
            fourArrayTemp141068[0] = new ShellDatabaseView.BasicItem<ItemType>(false, false, false, false);
            fourArrayTemp141068[1] = new ShellDatabaseView.MsgToSort<ItemType>(true, false, false, true);
            fourArrayTemp141068[2] = new ShellDatabaseView.HiddenItem<ItemType>(true, false, false, false);
            fourArrayTemp141068[3] = new ShellDatabaseView.ActiveFieldRule<ItemType>(true, false, false, false);
            fourArrayTemp141068[4] = new ShellDatabaseView.ElevatedItem<ItemType>(true, true, false, false);
            // The List constructor copies the five array slots, so the temporary array plays no
            // further part.
            allCommands = new System.Collections.Generic.List<AppendResult>(fourArrayTemp141068);
             // First gated group: the eight sibling builders ExtendedColumnSet through
             // ReducedItemSet. BaseColumnSet does not list itself.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp141069 = new AppendResult[8];
                fourArrayTemp141069[0] = new ShellDatabaseView.ExtendedColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp141069[1] = new ShellDatabaseView.CompactColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp141069[2] = new ShellDatabaseView.ArchiveColumnSet<ItemType>(true, false, false, true);
                // HelpMenuItem is the only sibling here given true as its second flag, and every
                // builder that lists it uses this same (true, true, false, true) pattern.
                fourArrayTemp141069[3] = new ShellDatabaseView.HelpMenuItem<ItemType>(true, true, false, true);
                fourArrayTemp141069[4] = new ShellDatabaseView.ArchivedItem<ItemType>(true, false, false, false);
                fourArrayTemp141069[5] = new ShellDatabaseView.AboutMenuItem<ItemType>(true, false, false, false);
                fourArrayTemp141069[6] = new ShellDatabaseView.FullItemSet<ItemType>(true, false, false, false);
                fourArrayTemp141069[7] = new ShellDatabaseView.ReducedItemSet<ItemType>(true, false, false, false);
                // AddRange keeps the array order, so these entries land right after the five fixed
                // ones, at indexes 5 to 12.
                allCommands.AddRange(fourArrayTemp141069);
             }
             
             // Second group, gated on IsInitialized again. The same fifteen entries, in the same
             // order and with the same flags, appear in every builder in this file, so a change to
             // this block has to be repeated in each of them.
             if (FileSystemSyncView.IsInitialized)
             {
                // ProfileItemSet and ArchiveItemSet open the block with flagA false.
                // ImportMenuItem, ExplorerLayout and LockMenuItem are also built with flagA false.
                AppendResult[] fourArrayTemp141070 = new AppendResult[15];
                fourArrayTemp141070[0] = new ShellDatabaseView.ProfileItemSet<ItemType>(false, false, false, true);
                fourArrayTemp141070[1] = new ShellDatabaseView.ArchiveItemSet<ItemType>(false, false, false, true);
                fourArrayTemp141070[2] = new ShellDatabaseView.RestoreMenuItem<ItemType>(true, false, false, true);
                fourArrayTemp141070[3] = new ShellDatabaseView.ReportMenuItem<ItemType>(true, true, true, false);
                fourArrayTemp141070[4] = new ShellDatabaseView.FolderTreeView<ItemType>(true, false, false, false);
                fourArrayTemp141070[5] = new ShellDatabaseView.EncryptedItem<ItemType>(true, true, false, true);
                fourArrayTemp141070[6] = new ShellDatabaseView.ImportMenuItem<ItemType>(false, false, true, false);
                fourArrayTemp141070[7] = new ShellDatabaseView.ExplorerLayout<ItemType>(false, false, true, false);
                fourArrayTemp141070[8] = new ShellDatabaseView.LockMenuItem<ItemType>(false, false, false, false);
                fourArrayTemp141070[9] = new ShellDatabaseView.RemoteItem<ItemType>(true, true, true, false);
                fourArrayTemp141070[10] = new ShellDatabaseView.ExtendedLayout<ItemType>(true, true, true, false);
                fourArrayTemp141070[11] = new ShellDatabaseView.ReportColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp141070[12] = new ShellDatabaseView.AuditColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp141070[13] = new ShellDatabaseView.CommentMenuItem<ItemType>(true, true, false, false);
                fourArrayTemp141070[14] = new ShellDatabaseView.HistoryMenuItem<ItemType>(true, true, false, true);
                // After this AddRange the list holds 28 entries: 5 fixed, 8 siblings and 15
                // shared.
                allCommands.AddRange(fourArrayTemp141070);
             }
             
             // Last gated entry. DebugMenuItem is built with three flags instead of four, so it
             // goes through a different constructor overload than every other entry.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp141071 = new AppendResult[1];
                fourArrayTemp141071[0] = new ShellDatabaseView.DebugMenuItem<ItemType>(false, false, false);
                allCommands.AddRange(fourArrayTemp141071);
             }
             

             // Default-sort handling runs only when this builder's own DisableDefaultSort is
             // false. Otherwise the entries keep whatever value their constructors gave them, and
             // no GroupMarker is looked up.
             if (!DisableDefaultSort)
             {
                  // Clears DisableDefaultSort on every entry collected so far. This loop runs
                  // before the GroupMarker is appended, so the marker taken from ColumnSource is
                  // not changed by it.
                  foreach (AppendResult command in allCommands)
                  {
                      tempCommand = command;
                      tempCommand.DisableDefaultSort = false;
                  }
                  // ColumnSource is optional. When it is null the lookup is skipped, and Items
                  // ends with DebugMenuItem, or with ElevatedItem when IsInitialized is false.
                  if (ColumnSource != null)                  
                  {
                      // Scans the columns in order and breaks at the first GroupMarker, so at most
                      // one marker is appended even if several exist. If none is found, nothing is
                      // added.
                      foreach (AppendResult additionalCommad in ColumnSource.Columns)
                      {
                          tempCommand = additionalCommad;
                          if (tempCommand is GroupMarker)
                          {
                              // The marker is added to the local list, not to
                              // ColumnSource.Columns, so the collection being enumerated is not
                              // changed.
                              allCommands.Add(tempCommand);
                              break;
                          }
                      }
                  }
              }
              // ToArray makes a new array, so Items holds a snapshot of the list; the array Items
              // held before is replaced rather than updated.
              Items = allCommands.ToArray();
          }
       }
	
	   
	   /// <summary>
	   /// Builder derived from FileListView16.FileIdAscOptions. It adds only constructors, a
	   /// factory override, and its own BuildSteps, whose sibling group leaves ExtendedColumnSet
	   /// out.
	   /// </summary>
	   public class ExtendedColumnSet<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdAscOptions<ItemType>
       {
          
          /// <summary>
          /// Parameterless form, which CreateInstance uses; every flag value comes from the base
          /// class's parameterless constructor.
          /// </summary>
          public ExtendedColumnSet() : 
                  base()
          {
             
          }
          
          /// <summary>
          /// Three-flag form: passes flagA, flagB and flagD to the matching base constructor and
          /// sets nothing of its own.
          /// </summary>
          public ExtendedColumnSet(bool flagA, bool flagB, bool flagD) : 
                  base(flagA, flagB, flagD)
          {
             
          }
          
          /// <summary>
          /// Four-flag form, the one the other builders call when they list an ExtendedColumnSet,
          /// always with (true, false, false, true).
          /// </summary>
          public ExtendedColumnSet(bool flagA, bool flagB, bool flagC, bool flagD) : 
                  base(flagA, flagB, flagC, flagD)
          {
             
          }
          
          /// <summary>
          /// Returns a new ExtendedColumnSet from the parameterless constructor. The flags this
          /// object was built with and its current Items are not carried over.
          /// </summary>
          public override AppendResult CreateInstance()
          {
              return new ShellDatabaseView.ExtendedColumnSet<ItemType>();
          }

          /// <summary>
          /// Same four steps as BaseColumnSet.BuildSteps, but the sibling group has seven entries
          /// because ExtendedColumnSet does not list itself. With IsInitialized true that gives 5 +
          /// 7 + 15 + 1 = 28 entries, plus one if a GroupMarker is found.
          /// </summary>
          protected override void BuildSteps()
          {
             System.Collections.Generic.List<AppendResult> allCommands;
             AppendResult tempCommand;
            // The same five-entry head as every other builder, in the same order and with the same
            // flags.
            AppendResult[] fourArrayTemp155072 = new AppendResult[5];
            fourArrayTemp155072[0] = new ShellDatabaseView.BasicItem<ItemType>(false, false, false, false);
            fourArrayTemp155072[1] = new ShellDatabaseView.MsgToSort<ItemType>(true, false, false, true);
            fourArrayTemp155072[2] = new ShellDatabaseView.HiddenItem<ItemType>(true, false, false, false);
            fourArrayTemp155072[3] = new ShellDatabaseView.ActiveFieldRule<ItemType>(true, false, false, false);
            fourArrayTemp155072[4] = new ShellDatabaseView.ElevatedItem<ItemType>(true, true, false, false);
            allCommands = new System.Collections.Generic.List<AppendResult>(fourArrayTemp155072);
             // Sibling group starting at CompactColumnSet. The remaining siblings keep the
             // relative order used in BaseColumnSet's group.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp155073 = new AppendResult[7];
                fourArrayTemp155073[0] = new ShellDatabaseView.CompactColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp155073[1] = new ShellDatabaseView.ArchiveColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp155073[2] = new ShellDatabaseView.HelpMenuItem<ItemType>(true, true, false, true);
                fourArrayTemp155073[3] = new ShellDatabaseView.ArchivedItem<ItemType>(true, false, false, false);
                fourArrayTemp155073[4] = new ShellDatabaseView.AboutMenuItem<ItemType>(true, false, false, false);
                fourArrayTemp155073[5] = new ShellDatabaseView.FullItemSet<ItemType>(true, false, false, false);
                fourArrayTemp155073[6] = new ShellDatabaseView.ReducedItemSet<ItemType>(true, false, false, false);
                allCommands.AddRange(fourArrayTemp155073);
             }
             
             // Shared fifteen-entry block; keep it in step with the copies in the other builders.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp155074 = new AppendResult[15];
                fourArrayTemp155074[0] = new ShellDatabaseView.ProfileItemSet<ItemType>(false, false, false, true);
                fourArrayTemp155074[1] = new ShellDatabaseView.ArchiveItemSet<ItemType>(false, false, false, true);
                fourArrayTemp155074[2] = new ShellDatabaseView.RestoreMenuItem<ItemType>(true, false, false, true);
                fourArrayTemp155074[3] = new ShellDatabaseView.ReportMenuItem<ItemType>(true, true, true, false);
                fourArrayTemp155074[4] = new ShellDatabaseView.FolderTreeView<ItemType>(true, false, false, false);
                fourArrayTemp155074[5] = new ShellDatabaseView.EncryptedItem<ItemType>(true, true, false, true);
                fourArrayTemp155074[6] = new ShellDatabaseView.ImportMenuItem<ItemType>(false, false, true, false);
                fourArrayTemp155074[7] = new ShellDatabaseView.ExplorerLayout<ItemType>(false, false, true, false);
                fourArrayTemp155074[8] = new ShellDatabaseView.LockMenuItem<ItemType>(false, false, false, false);
                fourArrayTemp155074[9] = new ShellDatabaseView.RemoteItem<ItemType>(true, true, true, false);
                fourArrayTemp155074[10] = new ShellDatabaseView.ExtendedLayout<ItemType>(true, true, true, false);
                fourArrayTemp155074[11] = new ShellDatabaseView.ReportColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp155074[12] = new ShellDatabaseView.AuditColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp155074[13] = new ShellDatabaseView.CommentMenuItem<ItemType>(true, true, false, false);
                fourArrayTemp155074[14] = new ShellDatabaseView.HistoryMenuItem<ItemType>(true, true, false, true);
                allCommands.AddRange(fourArrayTemp155074);
             }
             
             // DebugMenuItem stays the final built entry, so an appended GroupMarker, if any,
             // always follows it.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp155075 = new AppendResult[1];
                fourArrayTemp155075[0] = new ShellDatabaseView.DebugMenuItem<ItemType>(false, false, false);
                allCommands.AddRange(fourArrayTemp155075);
             }
             

             // Skipped entirely when DisableDefaultSort is true, leaving exactly 28 entries with
             // IsInitialized set, or 5 without it.
             if (!DisableDefaultSort)
             {
                  // Resets DisableDefaultSort on the 28 or 5 built entries only; the marker is
                  // appended afterwards.
                  foreach (AppendResult command in allCommands)
                  {
                      tempCommand = command;
                      tempCommand.DisableDefaultSort = false;
                  }
                  // A null ColumnSource means no marker lookup; nothing else changes.
                  if (ColumnSource != null)                  
                  {
                      // Only the first GroupMarker in ColumnSource.Columns is taken, because of
                      // the break after the Add.
                      foreach (AppendResult additionalCommad in ColumnSource.Columns)
                      {
                          tempCommand = additionalCommad;
                          if (tempCommand is GroupMarker)
                          {
                              allCommands.Add(tempCommand);
                              break;
                          }
                      }
                  }
              }
              // The finished list is copied into a new array; later changes to allCommands would
              // not reach Items.
              Items = allCommands.ToArray();
          }
       }
	   
	   /// <summary>
	   /// Builder derived from FileListView16.FileIdOptions1. Its BuildSteps lists every sibling
	   /// except CompactColumnSet.
	   /// </summary>
	   public class CompactColumnSet<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions1<ItemType>
       {
          
          /// <summary>
          /// Parameterless form used by CreateInstance; all flags keep the base class defaults.
          /// </summary>
          public CompactColumnSet() : 
                  base()
          {
             
          }
          
          /// <summary>
          /// Three-flag form; flagC is not taken, and the other three flags go to the base
          /// constructor unchanged.
          /// </summary>
          public CompactColumnSet(bool flagA, bool flagB, bool flagD) : 
                  base(flagA, flagB, flagD)
          {
             
          }
          
          /// <summary>
          /// Four-flag form; the sibling lists in this file always call it as (true, false, false,
          /// true).
          /// </summary>
          public CompactColumnSet(bool flagA, bool flagB, bool flagC, bool flagD) : 
                  base(flagA, flagB, flagC, flagD)
          {
             
          }
          
          /// <summary>
          /// Factory override that returns a new CompactColumnSet built without flags, so none of
          /// this instance's state is copied.
          /// </summary>
          public override AppendResult CreateInstance()
          {
              return new ShellDatabaseView.CompactColumnSet<ItemType>();
          }

          /// <summary>
          /// Builds the same layout as the other builders, minus CompactColumnSet in the sibling
          /// group. Example count: IsInitialized true, DisableDefaultSort false and a GroupMarker
          /// present give 5 + 7 + 15 + 1 + 1 = 29 entries.
          /// </summary>
          protected override void BuildSteps()
          {
             System.Collections.Generic.List<AppendResult> allCommands;
             AppendResult tempCommand;
            AppendResult[] fourArrayTemp169079 = new AppendResult[5];
            fourArrayTemp169079[0] = new ShellDatabaseView.BasicItem<ItemType>(false, false, false, false);
            fourArrayTemp169079[1] = new ShellDatabaseView.MsgToSort<ItemType>(true, false, false, true);
            fourArrayTemp169079[2] = new ShellDatabaseView.HiddenItem<ItemType>(true, false, false, false);
            fourArrayTemp169079[3] = new ShellDatabaseView.ActiveFieldRule<ItemType>(true, false, false, false);
            fourArrayTemp169079[4] = new ShellDatabaseView.ElevatedItem<ItemType>(true, true, false, false);
            allCommands = new System.Collections.Generic.List<AppendResult>(fourArrayTemp169079);
             // Sibling group: ExtendedColumnSet comes first and CompactColumnSet is skipped, so
             // ArchiveColumnSet follows directly.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp169080 = new AppendResult[7];
                fourArrayTemp169080[0] = new ShellDatabaseView.ExtendedColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp169080[1] = new ShellDatabaseView.ArchiveColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp169080[2] = new ShellDatabaseView.HelpMenuItem<ItemType>(true, true, false, true);
                fourArrayTemp169080[3] = new ShellDatabaseView.ArchivedItem<ItemType>(true, false, false, false);
                fourArrayTemp169080[4] = new ShellDatabaseView.AboutMenuItem<ItemType>(true, false, false, false);
                fourArrayTemp169080[5] = new ShellDatabaseView.FullItemSet<ItemType>(true, false, false, false);
                fourArrayTemp169080[6] = new ShellDatabaseView.ReducedItemSet<ItemType>(true, false, false, false);
                allCommands.AddRange(fourArrayTemp169080);
             }
             
             // The fifteen-entry block again; its order decides where these entries sit in Items,
             // at indexes 12 to 26 here.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp169081 = new AppendResult[15];
                fourArrayTemp169081[0] = new ShellDatabaseView.ProfileItemSet<ItemType>(false, false, false, true);
                fourArrayTemp169081[1] = new ShellDatabaseView.ArchiveItemSet<ItemType>(false, false, false, true);
                fourArrayTemp169081[2] = new ShellDatabaseView.RestoreMenuItem<ItemType>(true, false, false, true);
                fourArrayTemp169081[3] = new ShellDatabaseView.ReportMenuItem<ItemType>(true, true, true, false);
                fourArrayTemp169081[4] = new ShellDatabaseView.FolderTreeView<ItemType>(true, false, false, false);
                fourArrayTemp169081[5] = new ShellDatabaseView.EncryptedItem<ItemType>(true, true, false, true);
                fourArrayTemp169081[6] = new ShellDatabaseView.ImportMenuItem<ItemType>(false, false, true, false);
                fourArrayTemp169081[7] = new ShellDatabaseView.ExplorerLayout<ItemType>(false, false, true, false);
                fourArrayTemp169081[8] = new ShellDatabaseView.LockMenuItem<ItemType>(false, false, false, false);
                fourArrayTemp169081[9] = new ShellDatabaseView.RemoteItem<ItemType>(true, true, true, false);
                fourArrayTemp169081[10] = new ShellDatabaseView.ExtendedLayout<ItemType>(true, true, true, false);
                fourArrayTemp169081[11] = new ShellDatabaseView.ReportColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp169081[12] = new ShellDatabaseView.AuditColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp169081[13] = new ShellDatabaseView.CommentMenuItem<ItemType>(true, true, false, false);
                fourArrayTemp169081[14] = new ShellDatabaseView.HistoryMenuItem<ItemType>(true, true, false, true);
                allCommands.AddRange(fourArrayTemp169081);
             }
             
             // Adds DebugMenuItem at index 27 when IsInitialized is true.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp169082 = new AppendResult[1];
                fourArrayTemp169082[0] = new ShellDatabaseView.DebugMenuItem<ItemType>(false, false, false);
                allCommands.AddRange(fourArrayTemp169082);
             }
             

             // The reset loop and marker lookup depend on this instance's DisableDefaultSort, not
             // on any entry's value.
             if (!DisableDefaultSort)
             {
                  // Sets DisableDefaultSort to false on each built entry before any marker is
                  // appended.
                  foreach (AppendResult command in allCommands)
                  {
                      tempCommand = command;
                      tempCommand.DisableDefaultSort = false;
                  }
                  // Null check guards the Columns access; without a ColumnSource the list is used
                  // as built.
                  if (ColumnSource != null)                  
                  {
                      // Walks Columns in order; the break stops the scan after one marker.
                      foreach (AppendResult additionalCommad in ColumnSource.Columns)
                      {
                          tempCommand = additionalCommad;
                          if (tempCommand is GroupMarker)
                          {
                              allCommands.Add(tempCommand);
                              break;
                          }
                      }
                  }
              }
              // Copies the list into Items as a new array.
              Items = allCommands.ToArray();
          }
       }
       
       /// <summary>
       /// Builder derived from FileListView16.CloseFileItem. Unlike the two above, it overrides
       /// BuildColumns and CreateInstance, and its sibling group leaves ArchiveColumnSet out.
       /// </summary>
       public class ArchiveColumnSet<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.CloseFileItem<ItemType>
       {
          
          /// <summary>
          /// Parameterless form; CreateInstance relies on it.
          /// </summary>
          public ArchiveColumnSet() : 
                  base()
          {
             
          }
          
          /// <summary>
          /// Forwards flagA, flagB and flagD to the base three-flag constructor; no body.
          /// </summary>
          public ArchiveColumnSet(bool flagA, bool flagB, bool flagD) : 
                  base(flagA, flagB, flagD)
          {
             
          }
          
          /// <summary>
          /// Four-flag form; the sibling lists always call it as (true, false, false, true).
          /// </summary>
          public ArchiveColumnSet(bool flagA, bool flagB, bool flagC, bool flagD) : 
                  base(flagA, flagB, flagC, flagD)
          {
             
          }
          
          /// <summary>
          /// Returns a new ArchiveColumnSet with default flags rather than a copy of this one.
          /// </summary>
          public override AppendResult CreateInstance()
          {
              return new ShellDatabaseView.ArchiveColumnSet<ItemType>();
          }

          /// <summary>
          /// Fills Items in the same four steps as the BuildSteps overrides, under the BuildColumns
          /// name this base class uses. Its sibling group has seven entries because
          /// ArchiveColumnSet does not list itself.
          /// </summary>
          protected override void BuildColumns()
          {
             System.Collections.Generic.List<AppendResult> allCommands;
             AppendResult tempCommand;
            AppendResult[] fourArrayTemp184086 = new AppendResult[5];
            fourArrayTemp184086[0] = new ShellDatabaseView.BasicItem<ItemType>(false, false, false, false);
            fourArrayTemp184086[1] = new ShellDatabaseView.MsgToSort<ItemType>(true, false, false, true);
            fourArrayTemp184086[2] = new ShellDatabaseView.HiddenItem<ItemType>(true, false, false, false);
            fourArrayTemp184086[3] = new ShellDatabaseView.ActiveFieldRule<ItemType>(true, false, false, false);
            fourArrayTemp184086[4] = new ShellDatabaseView.ElevatedItem<ItemType>(true, true, false, false);
            allCommands = new System.Collections.Generic.List<AppendResult>(fourArrayTemp184086);
             // Sibling group: ExtendedColumnSet and CompactColumnSet come first, then
             // HelpMenuItem, since ArchiveColumnSet is skipped.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp184087 = new AppendResult[7];
                fourArrayTemp184087[0] = new ShellDatabaseView.ExtendedColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp184087[1] = new ShellDatabaseView.CompactColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp184087[2] = new ShellDatabaseView.HelpMenuItem<ItemType>(true, true, false, true);
                fourArrayTemp184087[3] = new ShellDatabaseView.ArchivedItem<ItemType>(true, false, false, false);
                fourArrayTemp184087[4] = new ShellDatabaseView.AboutMenuItem<ItemType>(true, false, false, false);
                fourArrayTemp184087[5] = new ShellDatabaseView.FullItemSet<ItemType>(true, false, false, false);
                fourArrayTemp184087[6] = new ShellDatabaseView.ReducedItemSet<ItemType>(true, false, false, false);
                allCommands.AddRange(fourArrayTemp184087);
             }
             
             // Shared fifteen-entry block, identical to the other builders'.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp184088 = new AppendResult[15];
                fourArrayTemp184088[0] = new ShellDatabaseView.ProfileItemSet<ItemType>(false, false, false, true);
                fourArrayTemp184088[1] = new ShellDatabaseView.ArchiveItemSet<ItemType>(false, false, false, true);
                fourArrayTemp184088[2] = new ShellDatabaseView.RestoreMenuItem<ItemType>(true, false, false, true);
                fourArrayTemp184088[3] = new ShellDatabaseView.ReportMenuItem<ItemType>(true, true, true, false);
                fourArrayTemp184088[4] = new ShellDatabaseView.FolderTreeView<ItemType>(true, false, false, false);
                fourArrayTemp184088[5] = new ShellDatabaseView.EncryptedItem<ItemType>(true, true, false, true);
                fourArrayTemp184088[6] = new ShellDatabaseView.ImportMenuItem<ItemType>(false, false, true, false);
                fourArrayTemp184088[7] = new ShellDatabaseView.ExplorerLayout<ItemType>(false, false, true, false);
                fourArrayTemp184088[8] = new ShellDatabaseView.LockMenuItem<ItemType>(false, false, false, false);
                fourArrayTemp184088[9] = new ShellDatabaseView.RemoteItem<ItemType>(true, true, true, false);
                fourArrayTemp184088[10] = new ShellDatabaseView.ExtendedLayout<ItemType>(true, true, true, false);
                fourArrayTemp184088[11] = new ShellDatabaseView.ReportColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp184088[12] = new ShellDatabaseView.AuditColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp184088[13] = new ShellDatabaseView.CommentMenuItem<ItemType>(true, true, false, false);
                fourArrayTemp184088[14] = new ShellDatabaseView.HistoryMenuItem<ItemType>(true, true, false, true);
                allCommands.AddRange(fourArrayTemp184088);
             }
             
             // DebugMenuItem, added only when IsInitialized is true.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp184089 = new AppendResult[1];
                fourArrayTemp184089[0] = new ShellDatabaseView.DebugMenuItem<ItemType>(false, false, false);
                allCommands.AddRange(fourArrayTemp184089);
             }
             

             // With DisableDefaultSort true, Items gets just the built entries and their
             // constructor-set DisableDefaultSort values.
             if (!DisableDefaultSort)
             {
                  // Clears the flag on every built entry; this has to come before the marker is
                  // appended so the marker is left as it was.
                  foreach (AppendResult command in allCommands)
                  {
                      tempCommand = command;
                      tempCommand.DisableDefaultSort = false;
                  }
                  // No ColumnSource means no marker; Items then ends with DebugMenuItem.
                  if (ColumnSource != null)                  
                  {
                      // First GroupMarker wins; any later markers in Columns are ignored.
                      foreach (AppendResult additionalCommad in ColumnSource.Columns)
                      {
                          tempCommand = additionalCommad;
                          if (tempCommand is GroupMarker)
                          {
                              allCommands.Add(tempCommand);
                              break;
                          }
                      }
                  }
              }
              // Items receives a new array built from the list.
              Items = allCommands.ToArray();
          }
       }
       
       /// <summary>
       /// Builder derived from FileListView16.FileIdOptions3. It overrides CreateCopy and
       /// BuildColumns, and its sibling group leaves HelpMenuItem out.
       /// </summary>
       public class HelpMenuItem<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions3<ItemType>
       {
          
          /// <summary>
          /// Parameterless form, used by CreateCopy.
          /// </summary>
          public HelpMenuItem() : 
                  base()
          {
             
          }
          
          /// <summary>
          /// Three-flag form; forwards to the base class without storing anything itself.
          /// </summary>
          public HelpMenuItem(bool flagA, bool flagB, bool flagD) : 
                  base(flagA, flagB, flagD)
          {
             
          }
          
          /// <summary>
          /// Four-flag form; every builder here creates HelpMenuItem with (true, true, false,
          /// true), the only sibling given true as its second flag.
          /// </summary>
          public HelpMenuItem(bool flagA, bool flagB, bool flagC, bool flagD) : 
                  base(flagA, flagB, flagC, flagD)
          {
             
          }
          
          /// <summary>
          /// Returns a new HelpMenuItem with base-default flags; despite the method name, nothing
          /// is copied from this instance.
          /// </summary>
          public override AppendResult CreateCopy()
          {
              return new ShellDatabaseView.HelpMenuItem<ItemType>();
          }

          /// <summary>
          /// Same sequence as the other builders, with HelpMenuItem absent from its own sibling
          /// group. Count with IsInitialized true and no GroupMarker: 5 + 7 + 15 + 1 = 28.
          /// </summary>
          protected override void BuildColumns()
          {
             System.Collections.Generic.List<AppendResult> allCommands;
             AppendResult tempCommand;
            AppendResult[] fourArrayTemp00229 = new AppendResult[5];
            fourArrayTemp00229[0] = new ShellDatabaseView.BasicItem<ItemType>(false, false, false, false);
            fourArrayTemp00229[1] = new ShellDatabaseView.MsgToSort<ItemType>(true, false, false, true);
            fourArrayTemp00229[2] = new ShellDatabaseView.HiddenItem<ItemType>(true, false, false, false);
            fourArrayTemp00229[3] = new ShellDatabaseView.ActiveFieldRule<ItemType>(true, false, false, false);
            fourArrayTemp00229[4] = new ShellDatabaseView.ElevatedItem<ItemType>(true, true, false, false);
            allCommands = new System.Collections.Generic.List<AppendResult>(fourArrayTemp00229);
             // Sibling group: the three column sets, then ArchivedItem, AboutMenuItem, FullItemSet
             // and ReducedItemSet.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp00230 = new AppendResult[7];
                fourArrayTemp00230[0] = new ShellDatabaseView.ExtendedColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp00230[1] = new ShellDatabaseView.CompactColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp00230[2] = new ShellDatabaseView.ArchiveColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp00230[3] = new ShellDatabaseView.ArchivedItem<ItemType>(true, false, false, false);
                fourArrayTemp00230[4] = new ShellDatabaseView.AboutMenuItem<ItemType>(true, false, false, false);
                fourArrayTemp00230[5] = new ShellDatabaseView.FullItemSet<ItemType>(true, false, false, false);
                fourArrayTemp00230[6] = new ShellDatabaseView.ReducedItemSet<ItemType>(true, false, false, false);
                allCommands.AddRange(fourArrayTemp00230);
             }
             
             // Shared fifteen-entry block; its position after the siblings puts ProfileItemSet at
             // index 12.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp00231 = new AppendResult[15];
                fourArrayTemp00231[0] = new ShellDatabaseView.ProfileItemSet<ItemType>(false, false, false, true);
                fourArrayTemp00231[1] = new ShellDatabaseView.ArchiveItemSet<ItemType>(false, false, false, true);
                fourArrayTemp00231[2] = new ShellDatabaseView.RestoreMenuItem<ItemType>(true, false, false, true);
                fourArrayTemp00231[3] = new ShellDatabaseView.ReportMenuItem<ItemType>(true, true, true, false);
                fourArrayTemp00231[4] = new ShellDatabaseView.FolderTreeView<ItemType>(true, false, false, false);
                fourArrayTemp00231[5] = new ShellDatabaseView.EncryptedItem<ItemType>(true, true, false, true);
                fourArrayTemp00231[6] = new ShellDatabaseView.ImportMenuItem<ItemType>(false, false, true, false);
                fourArrayTemp00231[7] = new ShellDatabaseView.ExplorerLayout<ItemType>(false, false, true, false);
                fourArrayTemp00231[8] = new ShellDatabaseView.LockMenuItem<ItemType>(false, false, false, false);
                fourArrayTemp00231[9] = new ShellDatabaseView.RemoteItem<ItemType>(true, true, true, false);
                fourArrayTemp00231[10] = new ShellDatabaseView.ExtendedLayout<ItemType>(true, true, true, false);
                fourArrayTemp00231[11] = new ShellDatabaseView.ReportColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp00231[12] = new ShellDatabaseView.AuditColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp00231[13] = new ShellDatabaseView.CommentMenuItem<ItemType>(true, true, false, false);
                fourArrayTemp00231[14] = new ShellDatabaseView.HistoryMenuItem<ItemType>(true, true, false, true);
                allCommands.AddRange(fourArrayTemp00231);
             }
             
             // DebugMenuItem closes the gated entries.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp00232 = new AppendResult[1];
                fourArrayTemp00232[0] = new ShellDatabaseView.DebugMenuItem<ItemType>(false, false, false);
                allCommands.AddRange(fourArrayTemp00232);
             }
             

             // Skipped when this builder's DisableDefaultSort is true.
             if (!DisableDefaultSort)
             {
                  // Resets DisableDefaultSort on the built entries only.
                  foreach (AppendResult command in allCommands)
                  {
                      tempCommand = command;
                      tempCommand.DisableDefaultSort = false;
                  }
                  // Without a ColumnSource no marker is added.
                  if (ColumnSource != null)                  
                  {
                      // Appends at most one GroupMarker, the first found.
                      foreach (AppendResult additionalCommad in ColumnSource.Columns)
                      {
                          tempCommand = additionalCommad;
                          if (tempCommand is GroupMarker)
                          {
                              allCommands.Add(tempCommand);
                              break;
                          }
                      }
                  }
              }
              // Stores the result in Items as a new array.
              Items = allCommands.ToArray();
          }
       }
       
       /// <summary>
       /// Builder derived from FileListView16.CopyItem. It overrides CreateCopy and BuildColumns,
       /// and its sibling group leaves ArchivedItem out.
       /// </summary>
       public class ArchivedItem<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.CopyItem<ItemType>
       {
          
          /// <summary>
          /// Parameterless form that CreateCopy uses.
          /// </summary>
          public ArchivedItem() : 
                  base()
          {
             
          }
          
          /// <summary>
          /// Three-flag form, passed straight to the base class.
          /// </summary>
          public ArchivedItem(bool flagA, bool flagB, bool flagD) : 
                  base(flagA, flagB, flagD)
          {
             
          }
          
          /// <summary>
          /// Four-flag form; the sibling lists always call it as (true, false, false, false).
          /// </summary>
          public ArchivedItem(bool flagA, bool flagB, bool flagC, bool flagD) : 
                  base(flagA, flagB, flagC, flagD)
          {
             
          }
          
          /// <summary>
          /// Returns a fresh ArchivedItem with default flags; Items and flags are not carried over.
          /// </summary>
          public override AppendResult CreateCopy()
          {
              return new ShellDatabaseView.ArchivedItem<ItemType>();
          }

          /// <summary>
          /// Builds the usual four-part list, with ArchivedItem left out of its sibling group,
          /// giving 28 entries with IsInitialized set before any marker.
          /// </summary>
          protected override void BuildColumns()
          {
             System.Collections.Generic.List<AppendResult> allCommands;
             AppendResult tempCommand;
            AppendResult[] fourArrayTemp00233 = new AppendResult[5];
            fourArrayTemp00233[0] = new ShellDatabaseView.BasicItem<ItemType>(false, false, false, false);
            fourArrayTemp00233[1] = new ShellDatabaseView.MsgToSort<ItemType>(true, false, false, true);
            fourArrayTemp00233[2] = new ShellDatabaseView.HiddenItem<ItemType>(true, false, false, false);
            fourArrayTemp00233[3] = new ShellDatabaseView.ActiveFieldRule<ItemType>(true, false, false, false);
            fourArrayTemp00233[4] = new ShellDatabaseView.ElevatedItem<ItemType>(true, true, false, false);
            allCommands = new System.Collections.Generic.List<AppendResult>(fourArrayTemp00233);
             // Sibling group: the three column sets and HelpMenuItem, then AboutMenuItem,
             // FullItemSet and ReducedItemSet.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp00234 = new AppendResult[7];
                fourArrayTemp00234[0] = new ShellDatabaseView.ExtendedColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp00234[1] = new ShellDatabaseView.CompactColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp00234[2] = new ShellDatabaseView.ArchiveColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp00234[3] = new ShellDatabaseView.HelpMenuItem<ItemType>(true, true, false, true);
                fourArrayTemp00234[4] = new ShellDatabaseView.AboutMenuItem<ItemType>(true, false, false, false);
                fourArrayTemp00234[5] = new ShellDatabaseView.FullItemSet<ItemType>(true, false, false, false);
                fourArrayTemp00234[6] = new ShellDatabaseView.ReducedItemSet<ItemType>(true, false, false, false);
                allCommands.AddRange(fourArrayTemp00234);
             }
             
             // Shared fifteen-entry block, unchanged from the other builders.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp00235 = new AppendResult[15];
                fourArrayTemp00235[0] = new ShellDatabaseView.ProfileItemSet<ItemType>(false, false, false, true);
                fourArrayTemp00235[1] = new ShellDatabaseView.ArchiveItemSet<ItemType>(false, false, false, true);
                fourArrayTemp00235[2] = new ShellDatabaseView.RestoreMenuItem<ItemType>(true, false, false, true);
                fourArrayTemp00235[3] = new ShellDatabaseView.ReportMenuItem<ItemType>(true, true, true, false);
                fourArrayTemp00235[4] = new ShellDatabaseView.FolderTreeView<ItemType>(true, false, false, false);
                fourArrayTemp00235[5] = new ShellDatabaseView.EncryptedItem<ItemType>(true, true, false, true);
                fourArrayTemp00235[6] = new ShellDatabaseView.ImportMenuItem<ItemType>(false, false, true, false);
                fourArrayTemp00235[7] = new ShellDatabaseView.ExplorerLayout<ItemType>(false, false, true, false);
                fourArrayTemp00235[8] = new ShellDatabaseView.LockMenuItem<ItemType>(false, false, false, false);
                fourArrayTemp00235[9] = new ShellDatabaseView.RemoteItem<ItemType>(true, true, true, false);
                fourArrayTemp00235[10] = new ShellDatabaseView.ExtendedLayout<ItemType>(true, true, true, false);
                fourArrayTemp00235[11] = new ShellDatabaseView.ReportColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp00235[12] = new ShellDatabaseView.AuditColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp00235[13] = new ShellDatabaseView.CommentMenuItem<ItemType>(true, true, false, false);
                fourArrayTemp00235[14] = new ShellDatabaseView.HistoryMenuItem<ItemType>(true, true, false, true);
                allCommands.AddRange(fourArrayTemp00235);
             }
             
             // Adds DebugMenuItem last among the built entries.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp00236 = new AppendResult[1];
                fourArrayTemp00236[0] = new ShellDatabaseView.DebugMenuItem<ItemType>(false, false, false);
                allCommands.AddRange(fourArrayTemp00236);
             }
             

             // Only when DisableDefaultSort is false are entries reset and a marker sought.
             if (!DisableDefaultSort)
             {
                  // Reset loop; it must run before the marker is added.
                  foreach (AppendResult command in allCommands)
                  {
                      tempCommand = command;
                      tempCommand.DisableDefaultSort = false;
                  }
                  // Guards the Columns access against a null ColumnSource.
                  if (ColumnSource != null)                  
                  {
                      // Takes only the first GroupMarker in Columns.
                      foreach (AppendResult additionalCommad in ColumnSource.Columns)
                      {
                          tempCommand = additionalCommad;
                          if (tempCommand is GroupMarker)
                          {
                              allCommands.Add(tempCommand);
                              break;
                          }
                      }
                  }
              }
              // Copies the list into a new Items array.
              Items = allCommands.ToArray();
          }
       }
       
       /// <summary>
       /// Builder derived from FileListView16.ColumnSetBuilder. It overrides CreateCopy and
       /// BuildColumns, and its sibling group leaves AboutMenuItem out.
       /// </summary>
       public class AboutMenuItem<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.ColumnSetBuilder<ItemType>
       {
          
          /// <summary>
          /// Parameterless form used by CreateCopy.
          /// </summary>
          public AboutMenuItem() : 
                  base()
          {
             
          }
          
          /// <summary>
          /// Three-flag form; flagC is left to the base class.
          /// </summary>
          public AboutMenuItem(bool flagA, bool flagB, bool flagD) : 
                  base(flagA, flagB, flagD)
          {
             
          }
          
          /// <summary>
          /// Four-flag form; the sibling lists always call it as (true, false, false, false).
          /// </summary>
          public AboutMenuItem(bool flagA, bool flagB, bool flagC, bool flagD) : 
                  base(flagA, flagB, flagC, flagD)
          {
             
          }
          
          /// <summary>
          /// Returns a new AboutMenuItem with default flags instead of copying this one.
          /// </summary>
          public override AppendResult CreateCopy()
          {
              return new ShellDatabaseView.AboutMenuItem<ItemType>();
          }

          /// <summary>
          /// Same build as the others, with seven siblings because AboutMenuItem does not list
          /// itself. Example: IsInitialized false and a GroupMarker present give 5 + 1 = 6 entries.
          /// </summary>
          protected override void BuildColumns()
          {
             System.Collections.Generic.List<AppendResult> allCommands;
             AppendResult tempCommand;
            AppendResult[] fourArrayTemp00237 = new AppendResult[5];
            fourArrayTemp00237[0] = new ShellDatabaseView.BasicItem<ItemType>(false, false, false, false);
            fourArrayTemp00237[1] = new ShellDatabaseView.MsgToSort<ItemType>(true, false, false, true);
            fourArrayTemp00237[2] = new ShellDatabaseView.HiddenItem<ItemType>(true, false, false, false);
            fourArrayTemp00237[3] = new ShellDatabaseView.ActiveFieldRule<ItemType>(true, false, false, false);
            fourArrayTemp00237[4] = new ShellDatabaseView.ElevatedItem<ItemType>(true, true, false, false);
            allCommands = new System.Collections.Generic.List<AppendResult>(fourArrayTemp00237);
             // Sibling group: the three column sets, HelpMenuItem and ArchivedItem, then
             // FullItemSet and ReducedItemSet.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp00238 = new AppendResult[7];
                fourArrayTemp00238[0] = new ShellDatabaseView.ExtendedColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp00238[1] = new ShellDatabaseView.CompactColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp00238[2] = new ShellDatabaseView.ArchiveColumnSet<ItemType>(true, false, false, true);
                fourArrayTemp00238[3] = new ShellDatabaseView.HelpMenuItem<ItemType>(true, true, false, true);
                fourArrayTemp00238[4] = new ShellDatabaseView.ArchivedItem<ItemType>(true, false, false, false);
                fourArrayTemp00238[5] = new ShellDatabaseView.FullItemSet<ItemType>(true, false, false, false);
                fourArrayTemp00238[6] = new ShellDatabaseView.ReducedItemSet<ItemType>(true, false, false, false);
                allCommands.AddRange(fourArrayTemp00238);
             }
             
             // The shared fifteen-entry block, identical in every builder.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp00239 = new AppendResult[15];
                fourArrayTemp00239[0] = new ShellDatabaseView.ProfileItemSet<ItemType>(false, false, false, true);
                fourArrayTemp00239[1] = new ShellDatabaseView.ArchiveItemSet<ItemType>(false, false, false, true);
                fourArrayTemp00239[2] = new ShellDatabaseView.RestoreMenuItem<ItemType>(true, false, false, true);
                fourArrayTemp00239[3] = new ShellDatabaseView.ReportMenuItem<ItemType>(true, true, true, false);
                fourArrayTemp00239[4] = new ShellDatabaseView.FolderTreeView<ItemType>(true, false, false, false);
                fourArrayTemp00239[5] = new ShellDatabaseView.EncryptedItem<ItemType>(true, true, false, true);
                fourArrayTemp00239[6] = new ShellDatabaseView.ImportMenuItem<ItemType>(false, false, true, false);
                fourArrayTemp00239[7] = new ShellDatabaseView.ExplorerLayout<ItemType>(false, false, true, false);
                fourArrayTemp00239[8] = new ShellDatabaseView.LockMenuItem<ItemType>(false, false, false, false);
                fourArrayTemp00239[9] = new ShellDatabaseView.RemoteItem<ItemType>(true, true, true, false);
                fourArrayTemp00239[10] = new ShellDatabaseView.ExtendedLayout<ItemType>(true, true, true, false);
                fourArrayTemp00239[11] = new ShellDatabaseView.ReportColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp00239[12] = new ShellDatabaseView.AuditColumnSet<ItemType>(true, true, false, false);
                fourArrayTemp00239[13] = new ShellDatabaseView.CommentMenuItem<ItemType>(true, true, false, false);
                fourArrayTemp00239[14] = new ShellDatabaseView.HistoryMenuItem<ItemType>(true, true, false, true);
                allCommands.AddRange(fourArrayTemp00239);
             }
             
             // DebugMenuItem, gated like the groups above.
             if (FileSystemSyncView.IsInitialized)
             {
                AppendResult[] fourArrayTemp00240 = new AppendResult[1];
                fourArrayTemp00240[0] = new ShellDatabaseView.DebugMenuItem<ItemType>(false, false, false);
                allCommands.AddRange(fourArrayTemp00240);
             }
             

             // Controls both the reset loop and the marker lookup.
             if (!DisableDefaultSort)
             {
                  // Clears the flag on each built entry before the marker step.
                  foreach (AppendResult command in allCommands)
                  {
                      tempCommand = command;
                      tempCommand.DisableDefaultSort = false;
                  }
                  // Null ColumnSource leaves the list as built.
                  if (ColumnSource != null)                  
                  {
                      // Appends the first GroupMarker from Columns, if any, and stops.
                      foreach (AppendResult additionalCommad in ColumnSource.Columns)
                      {
                          tempCommand = additionalCommad;
                          if (tempCommand is GroupMarker)
                          {
                              allCommands.Add(tempCommand);
                              break;
                          }
                      }
                  }
              }
              // Items becomes a new array holding the final list.
              Items = allCommands.ToArray();
          }
       }
       
       public partial class FullItemSet<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions6<ItemType>
       {
          
          /// <summary>
          /// Parameterless form that CreateNew uses. FullItemSet declares no build override of its
          /// own here; it derives from FileListView16.FileIdOptions6.
          /// </summary>
          public FullItemSet() : 
                  base()
          {
             
          }
          
          /// <summary>
          /// Three-flag form, forwarded to the base constructor.
          /// </summary>
          public FullItemSet(bool flagA, bool flagB, bool flagD) : 
                  base(flagA, flagB, flagD)
          {
             
          }
          
          /// <summary>
          /// Four-flag form; the builders above always call it as (true, false, false, false).
          /// </summary>
          public FullItemSet(bool flagA, bool flagB, bool flagC, bool flagD) : 
                  base(flagA, flagB, flagC, flagD)
          {
             
          }
          
          /// <summary>
          /// Factory override named CreateNew; like the other factories, it returns a new instance
          /// with default flags and copies nothing from this one.
          /// </summary>
          public override AppendResult CreateNew()
          {
              return new ShellDatabaseView.FullItemSet<ItemType>();
          }
       }
       
	}
	
	
}
