/*
 * Defines nine generic entry types nested in ImageSortColumns, each deriving from a different
 * FileListView10 base and passing its boolean flags straight through to that base. Eight of them
 * override a build method (BuildColumns or BuildItems) that assembles the same ordered list of
 * entry objects. That list holds nine fixed entries first, then fifteen more and an
 * AdvancedMenuItem when FileSystemSyncView.IsInitialized is true; ExtendedSortColumnL leaves
 * itself out of its fifteen. When the instance's DisableDefaultSort is false, every listed entry
 * gets DisableDefaultSort set to false and the first GroupMarker found in ColumnSource.Columns is
 * appended. The finished list is stored into Items as an array, and each type's factory override
 * (Clone, CreateInstance or CreateNew) returns a fresh instance of the same type from its
 * parameterless constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
  public partial class ImageSortColumns
    : DependencyObject,
      IPagedDocument
  {
    /// <summary>
    /// Panel entry built on FileListView10.NormalSort. Its own code is three constructors, a Clone
    /// override and a BuildColumns override that fills Items.
    /// </summary>
    public class ExplorerShellPanel<ItemType>
      : FileListView10.NormalSort<ItemType>
    {
      /// <summary>
      /// Parameterless form, used by Clone below; it passes no flags, so the NormalSort base
      /// applies its own defaults.
      /// </summary>
      public ExplorerShellPanel() { }

      /// <summary>
      /// Three-flag form: the values go to the base constructor unchanged and in the same order,
      /// with no filterable argument.
      /// </summary>
      public ExplorerShellPanel(
        bool visible,
        bool sortable,
        bool optional
      )
        : base(
            visible,
            sortable,
            optional
          )
      { }

      /// <summary>
      /// Same pass-through as the three-flag form, with filterable added as the third argument,
      /// between sortable and optional.
      /// </summary>
      public ExplorerShellPanel(
        bool visible,
        bool sortable,
        bool filterable,
        bool optional
      )
        : base(
            visible,
            sortable,
            filterable,
            optional
          )
      { }

      /// <summary>
      /// Returns a new ExplorerShellPanel made with the parameterless constructor. The copy
      /// therefore starts from the base defaults, not from the flag values given to this instance's
      /// constructor.
      /// </summary>
      public override AppendResult Clone()
      {
        return
          new ImageSortColumns.ExplorerShellPanel<ItemType>();
      }

      /// <summary>
      /// Assembles the panel's entry list in a fixed order and publishes it through Items. Example:
      /// IsInitialized true, DisableDefaultSort false and a GroupMarker in ColumnSource.Columns
      /// give 9 + 15 + 1 + 1 = 26 entries. With IsInitialized false and ColumnSource null, Items
      /// has 9.
      /// </summary>
      protected override void BuildColumns()
      {
        // Working list that grows in three stages and becomes an array only at the end, so the
        // order of the AddRange and Add calls is the order of Items.
        List<AppendResult> items;
        // Holds one entry at a time in the two loops below. It is typed as AppendResult, so
        // elements of ColumnSource.Columns can be stored in it and tested against GroupMarker.
        AppendResult item;
        // These nine entries are present whatever the state of FileSystemSyncView, and each is
        // created fresh with four flag arguments. DefaultSortColumn is the only one with all four
        // false. DeleteMenuItem, FavoritesEntry and HistoryEntry are the ones with the second flag
        // true.
        items =
          new List<AppendResult>(
            new AppendResult[]
            {
              new ImageSortColumns.DefaultSortColumn<ItemType>(
                 false,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.TitleSortColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CodeColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.AlternateImageSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.DeleteMenuItem<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.ImageAuthorSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CopyrightColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.FavoritesEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.HistoryEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              )
            }
          );

        // The next fifteen entries are added only when FileSystemSyncView.IsInitialized is true.
        // Otherwise Items holds just the nine fixed entries plus whatever the DisableDefaultSort
        // step adds.
        if(FileSystemSyncView.IsInitialized)
        {
          // Appended after the fixed nine, so positions 0 to 8 are the same in both cases. This
          // batch includes a DefaultColumnSet and an ExtendedSortColumnL, both defined further
          // down in this file.
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.ArchiveEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ClipboardEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.CompressMenuItem<ItemType>(
                   true,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ArchivedRecordColumns<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnE<ItemType>(
                   true,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.AuditRecordColumns<ItemType>(
                   true,
                   true,
                   false,
                   true
                ),
                new ImageSortColumns.CompactItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnI<ItemType>(
                   false,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.DetailItemLayout<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.BackupMenuItem<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnL<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DefaultColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.AuditColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DesktopEntry<ItemType>(
                   true,
                   true,
                   false,
                   true
                )
              }
            );
        }

        // IsInitialized is read a second time here. AdvancedMenuItem is added only when this read
        // is true, and it comes after the fifteen-entry batch, at index 24 when both reads are
        // true.
        if(FileSystemSyncView.IsInitialized)
        {
          // AdvancedMenuItem is the only entry created through a three-argument constructor; every
          // other entry in this method gets four arguments.
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.AdvancedMenuItem<ItemType>(
                   false,
                   false,
                   false
                )
              }
            );
        }

        // Reads this panel's own DisableDefaultSort. When it is true, the entries keep whatever
        // DisableDefaultSort value their constructors gave them, and no GroupMarker is appended.
        if(DisableDefaultSort == false)
        {
          // Clears DisableDefaultSort on every entry collected so far, whether fixed, conditional
          // or AdvancedMenuItem. It runs before the GroupMarker lookup, so a marker appended below
          // is not changed by this loop.
          foreach(var current in items)
          {
            item = current;
            item.DisableDefaultSort = false;
          }
          // ColumnSource may be null; in that case the list is published without a marker.
          if(ColumnSource != null)
          {
            // Scans ColumnSource.Columns in order. An empty collection, or one with no
            // GroupMarker, adds nothing.
            foreach(var source in ColumnSource.Columns)
            {
              item = source;

              // Runtime type test only; elements of any other type are skipped.
              if(
                  item
                  is
                  GroupMarker
                )
              {
                // The marker object taken from ColumnSource is added itself, so the same object is
                // reachable from ColumnSource.Columns and from this panel's Items.
                items
                  .Add(item);
                // Leaving the loop here caps the addition at one marker. Example: Columns holding
                // [column, marker A, marker B] appends only marker A.
                break;
              }
            }
          }
        }

        // Items receives a new array each time the method runs, replacing the previous one rather
        // than adding to it.
        Items =
          items
            .ToArray();
      }
    }

    /// <summary>
    /// Builds the same entry list as ExplorerShellPanel, but on the
    /// FileListView10.NotContentIndexedFilter base and through a BuildItems override instead of
    /// BuildColumns.
    /// </summary>
    public class DesktopShellPanel<ItemType>
      : FileListView10.NotContentIndexedFilter<ItemType>
    {
      /// <summary>
      /// Used by Clone. No flags are passed, so the NotContentIndexedFilter base applies its own.
      /// </summary>
      public DesktopShellPanel() { }

      /// <summary>
      /// Forwards visible, sortable and optional unchanged to NotContentIndexedFilter.
      /// </summary>
      public DesktopShellPanel(
        bool visible,
        bool sortable,
        bool optional
      )
        : base(
            visible,
            sortable,
            optional
          )
      { }

      /// <summary>
      /// Forwards all four flags unchanged; filterable sits third, between sortable and optional.
      /// </summary>
      public DesktopShellPanel(
        bool visible,
        bool sortable,
        bool filterable,
        bool optional
      )
        : base(
            visible,
            sortable,
            filterable,
            optional
          )
      { }

      /// <summary>
      /// Clone returns a DesktopShellPanel with the same ItemType, made with no arguments.
      /// </summary>
      public override AppendResult Clone()
      {
        return
          new ImageSortColumns.DesktopShellPanel<ItemType>();
      }

      /// <summary>
      /// Uses the same order and conditions as the other panels in this file; only the base class
      /// and the method name differ. Example: IsInitialized false and DisableDefaultSort true give
      /// exactly the nine fixed entries, each with its constructor-set DisableDefaultSort value.
      /// </summary>
      protected override void BuildItems()
      {
        List<AppendResult> items;
        AppendResult item;
        // Fixed part: positions 0 to 8, from DefaultSortColumn to HistoryEntry.
        items =
          new List<AppendResult>(
            new AppendResult[]
            {
              new ImageSortColumns.DefaultSortColumn<ItemType>(
                 false,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.TitleSortColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CodeColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.AlternateImageSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.DeleteMenuItem<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.ImageAuthorSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CopyrightColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.FavoritesEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.HistoryEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              )
            }
          );

        // Gate for the fifteen extra entries, ArchiveEntry through DesktopEntry.
        if(FileSystemSyncView.IsInitialized)
        {
          // Five of these fifteen get true as the fourth argument: ArchiveEntry, ClipboardEntry,
          // CompressMenuItem, AuditRecordColumns and DesktopEntry.
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.ArchiveEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ClipboardEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.CompressMenuItem<ItemType>(
                   true,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ArchivedRecordColumns<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnE<ItemType>(
                   true,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.AuditRecordColumns<ItemType>(
                   true,
                   true,
                   false,
                   true
                ),
                new ImageSortColumns.CompactItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnI<ItemType>(
                   false,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.DetailItemLayout<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.BackupMenuItem<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnL<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DefaultColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.AuditColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DesktopEntry<ItemType>(
                   true,
                   true,
                   false,
                   true
                )
              }
            );
        }

        // Separate check of the same flag, for AdvancedMenuItem alone.
        if(FileSystemSyncView.IsInitialized)
        {
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.AdvancedMenuItem<ItemType>(
                   false,
                   false,
                   false
                )
              }
            );
        }

        // The reset loop and the marker lookup both depend on this one test of DisableDefaultSort.
        if(DisableDefaultSort == false)
        {
          foreach(var current in items)
          {
            item = current;
            // Sets the flag on the entry; the list itself is not reordered or resized here.
            item.DisableDefaultSort = false;
          }
          // A null ColumnSource skips the marker search.
          if(ColumnSource != null)
          {
            // ColumnSource.Columns is only read here; nothing is removed from it.
            foreach(var source in ColumnSource.Columns)
            {
              item = source;

              if(
                  item
                  is
                  GroupMarker
                )
              {
                // The appended marker becomes the last element of Items.
                items
                  .Add(item);
                break;
              }
            }
          }
        }

        // Publishes the list. When both IsInitialized reads agree, its count is 9 or 10 with
        // IsInitialized false and 25 or 26 with it true. The extra one is a marker, found only
        // when DisableDefaultSort is false.
        Items =
          items
            .ToArray();
      }
    }

    /// <summary>
    /// Panel entry on FileListView10.OfflineFilter. Its list-building override is named BuildItems
    /// and its factory override is CreateInstance; the list it builds matches ExplorerShellPanel's
    /// entry for entry.
    /// </summary>
    public class TreeShellPanel<ItemType>
      : FileListView10.OfflineFilter<ItemType>
    {
      /// <summary>
      /// Target of CreateInstance; the OfflineFilter base receives no flag values from this
      /// constructor.
      /// </summary>
      public TreeShellPanel() { }

      /// <summary>
      /// Three-flag pass-through to OfflineFilter; nothing is stored or checked in this class.
      /// </summary>
      public TreeShellPanel(
        bool visible,
        bool sortable,
        bool optional
      )
        : base(
            visible,
            sortable,
            optional
          )
      { }

      /// <summary>
      /// Four-flag pass-through in the order visible, sortable, filterable, optional. Swapping two
      /// booleans still compiles, so callers must keep this order.
      /// </summary>
      public TreeShellPanel(
        bool visible,
        bool sortable,
        bool filterable,
        bool optional
      )
        : base(
            visible,
            sortable,
            filterable,
            optional
          )
      { }

      /// <summary>
      /// Produces a TreeShellPanel through the parameterless constructor. Callers wanting
      /// particular flags must use one of the flag constructors instead.
      /// </summary>
      public override AppendResult CreateInstance()
      {
        return
          new ImageSortColumns.TreeShellPanel<ItemType>();
      }

      /// <summary>
      /// Fills Items for this panel. Example: IsInitialized true and DisableDefaultSort true yield
      /// 25 entries, because the reset loop and the GroupMarker search are both skipped.
      /// </summary>
      protected override void BuildItems()
      {
        List<AppendResult> items;
        AppendResult item;
        // Every fixed entry gets the first flag true except DefaultSortColumn, whose four
        // arguments are all false.
        items =
          new List<AppendResult>(
            new AppendResult[]
            {
              new ImageSortColumns.DefaultSortColumn<ItemType>(
                 false,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.TitleSortColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CodeColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.AlternateImageSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.DeleteMenuItem<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.ImageAuthorSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CopyrightColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.FavoritesEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.HistoryEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              )
            }
          );

        // When this is false, none of ArchiveEntry through DesktopEntry is created, so their
        // constructors do not run during this build.
        if(FileSystemSyncView.IsInitialized)
        {
          // In this batch, ArchivedRecordColumns, DetailItemLayout and BackupMenuItem get the
          // first three flags true, while CompactItemLayout and ExtendedItemLayout get only the
          // third.
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.ArchiveEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ClipboardEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.CompressMenuItem<ItemType>(
                   true,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ArchivedRecordColumns<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnE<ItemType>(
                   true,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.AuditRecordColumns<ItemType>(
                   true,
                   true,
                   false,
                   true
                ),
                new ImageSortColumns.CompactItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnI<ItemType>(
                   false,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.DetailItemLayout<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.BackupMenuItem<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnL<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DefaultColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.AuditColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DesktopEntry<ItemType>(
                   true,
                   true,
                   false,
                   true
                )
              }
            );
        }

        // Kept apart from the batch above, so AdvancedMenuItem follows DesktopEntry whenever both
        // are present.
        if(FileSystemSyncView.IsInitialized)
        {
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.AdvancedMenuItem<ItemType>(
                   false,
                   false,
                   false
                )
              }
            );
        }

        // Only when this panel's DisableDefaultSort is false are the entries reset and a marker
        // looked up.
        if(DisableDefaultSort == false)
        {
          foreach(var current in items)
          {
            item = current;
            // Writing false here replaces any true value an entry's constructor may have set.
            item.DisableDefaultSort = false;
          }
          if(ColumnSource != null)
          {
            // Each element is assigned to an AppendResult variable, so ColumnSource.Columns must
            // yield elements assignable to AppendResult.
            foreach(var source in ColumnSource.Columns)
            {
              item = source;

              if(
                  item
                  is
                  GroupMarker
                )
              {
                // The marker is the only entry in Items that is taken from ColumnSource instead of
                // being created in this method.
                items
                  .Add(item);
                break;
              }
            }
          }
        }

        // Replaces Items as a whole; nothing from an earlier build is kept.
        Items =
          items
            .ToArray();
      }
    }

    /// <summary>
    /// Panel entry on FileListView10.ReparsePointFilter, overriding CreateInstance and BuildItems
    /// with the same list as the other shell panels.
    /// </summary>
    public class ToolbarShellPanel<ItemType>
      : FileListView10.ReparsePointFilter<ItemType>
    {
      /// <summary>
      /// No-argument form, called by CreateInstance.
      /// </summary>
      public ToolbarShellPanel() { }

      /// <summary>
      /// Forwards three flags to ReparsePointFilter in order.
      /// </summary>
      public ToolbarShellPanel(
        bool visible,
        bool sortable,
        bool optional
      )
        : base(
            visible,
            sortable,
            optional
          )
      { }

      /// <summary>
      /// Forwards four flags to ReparsePointFilter, with filterable third.
      /// </summary>
      public ToolbarShellPanel(
        bool visible,
        bool sortable,
        bool filterable,
        bool optional
      )
        : base(
            visible,
            sortable,
            filterable,
            optional
          )
      { }

      /// <summary>
      /// Creates a new ToolbarShellPanel through the no-argument constructor; nothing is copied
      /// from this instance in this method.
      /// </summary>
      public override AppendResult CreateInstance()
      {
        return
          new ImageSortColumns.ToolbarShellPanel<ItemType>();
      }

      /// <summary>
      /// Fills Items. Example: IsInitialized false and DisableDefaultSort false give the fixed
      /// nine, all reset to DisableDefaultSort false, plus at most one GroupMarker from
      /// ColumnSource, for 9 or 10 entries.
      /// </summary>
      protected override void BuildItems()
      {
        List<AppendResult> items;
        AppendResult item;
        // The List constructor copies this nine-element array, so the list can grow with the later
        // AddRange and Add calls.
        items =
          new List<AppendResult>(
            new AppendResult[]
            {
              new ImageSortColumns.DefaultSortColumn<ItemType>(
                 false,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.TitleSortColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CodeColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.AlternateImageSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.DeleteMenuItem<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.ImageAuthorSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CopyrightColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.FavoritesEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.HistoryEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              )
            }
          );

        // The extra entries depend on IsInitialized as read during this build. A later change to
        // it has no effect until this method runs again.
        if(FileSystemSyncView.IsInitialized)
        {
          // AddRange appends the fifteen in array order, so ArchiveEntry lands at index 9 and
          // DesktopEntry at index 23.
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.ArchiveEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ClipboardEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.CompressMenuItem<ItemType>(
                   true,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ArchivedRecordColumns<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnE<ItemType>(
                   true,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.AuditRecordColumns<ItemType>(
                   true,
                   true,
                   false,
                   true
                ),
                new ImageSortColumns.CompactItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnI<ItemType>(
                   false,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.DetailItemLayout<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.BackupMenuItem<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnL<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DefaultColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.AuditColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DesktopEntry<ItemType>(
                   true,
                   true,
                   false,
                   true
                )
              }
            );
        }

        // Checked again, for AdvancedMenuItem alone.
        if(FileSystemSyncView.IsInitialized)
        {
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.AdvancedMenuItem<ItemType>(
                   false,
                   false,
                   false
                )
              }
            );
        }

        // Both the reset below and the marker append are skipped when DisableDefaultSort is true.
        if(DisableDefaultSort == false)
        {
          // Covers every entry added so far, including AdvancedMenuItem when present.
          foreach(var current in items)
          {
            item = current;
            item.DisableDefaultSort = false;
          }
          // The marker search needs a ColumnSource; without one, Items ends with the last entry
          // created above.
          if(ColumnSource != null)
          {
            foreach(var source in ColumnSource.Columns)
            {
              item = source;

              if(
                  item
                  is
                  GroupMarker
                )
              {
                items
                  .Add(item);
                // Stops at the first match, so at most one element of ColumnSource.Columns is
                // added.
                break;
              }
            }
          }
        }

        // Items is set on every run, even when only the fixed nine were collected.
        Items =
          items
            .ToArray();
      }
    }

    /// <summary>
    /// Panel entry on FileListView10.ColumnSortChain. Like the Explorer panel it overrides
    /// BuildColumns, but its factory override is CreateInstance.
    /// </summary>
    public class ContextShellPanel<ItemType>
      : FileListView10.ColumnSortChain<ItemType>
    {
      /// <summary>
      /// Parameterless constructor; CreateInstance relies on it.
      /// </summary>
      public ContextShellPanel() { }

      /// <summary>
      /// Passes three flags to ColumnSortChain, unchanged.
      /// </summary>
      public ContextShellPanel(
        bool visible,
        bool sortable,
        bool optional
      )
        : base(
            visible,
            sortable,
            optional
          )
      { }

      /// <summary>
      /// Passes four flags to ColumnSortChain, unchanged.
      /// </summary>
      public ContextShellPanel(
        bool visible,
        bool sortable,
        bool filterable,
        bool optional
      )
        : base(
            visible,
            sortable,
            filterable,
            optional
          )
      { }

      /// <summary>
      /// Returns a new ContextShellPanel&lt;ItemType&gt;, so the copy keeps the same item type
      /// argument.
      /// </summary>
      public override AppendResult CreateInstance()
      {
        return
          new ImageSortColumns.ContextShellPanel<ItemType>();
      }

      /// <summary>
      /// Produces the same 9, 10, 25 or 26 entries as the other panels, by the same steps, and
      /// stores them into Items.
      /// </summary>
      protected override void BuildColumns()
      {
        List<AppendResult> items;
        AppendResult item;
        // The order here decides the order in Items. Inserting an entry shifts every later index,
        // including AdvancedMenuItem's position 24.
        items =
          new List<AppendResult>(
            new AppendResult[]
            {
              new ImageSortColumns.DefaultSortColumn<ItemType>(
                 false,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.TitleSortColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CodeColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.AlternateImageSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.DeleteMenuItem<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.ImageAuthorSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CopyrightColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.FavoritesEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.HistoryEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              )
            }
          );

        // Condition for the fifteen-entry batch.
        if(FileSystemSyncView.IsInitialized)
        {
          // ExtendedSortColumnE gets only its first flag true, ExtendedSortColumnI gets none, and
          // ExtendedSortColumnL gets the first two.
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.ArchiveEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ClipboardEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.CompressMenuItem<ItemType>(
                   true,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ArchivedRecordColumns<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnE<ItemType>(
                   true,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.AuditRecordColumns<ItemType>(
                   true,
                   true,
                   false,
                   true
                ),
                new ImageSortColumns.CompactItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnI<ItemType>(
                   false,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.DetailItemLayout<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.BackupMenuItem<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnL<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DefaultColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.AuditColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DesktopEntry<ItemType>(
                   true,
                   true,
                   false,
                   true
                )
              }
            );
        }

        // Second read of IsInitialized. This block and the one above agree only while the value
        // stays the same between the two reads.
        if(FileSystemSyncView.IsInitialized)
        {
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.AdvancedMenuItem<ItemType>(
                   false,
                   false,
                   false
                )
              }
            );
        }

        // Example: with DisableDefaultSort true on this panel, DefaultSortColumn keeps whatever
        // DisableDefaultSort its constructor set, and no marker is looked for.
        if(DisableDefaultSort == false)
        {
          foreach(var current in items)
          {
            item = current;
            item.DisableDefaultSort = false;
          }
          // ColumnSource is read only when the reset branch runs.
          if(ColumnSource != null)
          {
            foreach(var source in ColumnSource.Columns)
            {
              item = source;

              // Matches by runtime type, so a type derived from GroupMarker also matches.
              if(
                  item
                  is
                  GroupMarker
                )
              {
                items
                  .Add(item);
                break;
              }
            }
          }
        }

        // Hands the finished array to Items.
        Items =
          items
            .ToArray();
      }
    }

    /// <summary>
    /// Panel entry on FileListView10.SystemFlagColumn, overriding CreateInstance and BuildColumns.
    /// </summary>
    public class StatusShellPanel<ItemType>
      : FileListView10.SystemFlagColumn<ItemType>
    {
      /// <summary>
      /// Used by CreateInstance; no flags reach SystemFlagColumn.
      /// </summary>
      public StatusShellPanel() { }

      /// <summary>
      /// Three-flag pass-through to SystemFlagColumn.
      /// </summary>
      public StatusShellPanel(
        bool visible,
        bool sortable,
        bool optional
      )
        : base(
            visible,
            sortable,
            optional
          )
      { }

      /// <summary>
      /// Four-flag pass-through to SystemFlagColumn.
      /// </summary>
      public StatusShellPanel(
        bool visible,
        bool sortable,
        bool filterable,
        bool optional
      )
        : base(
            visible,
            sortable,
            filterable,
            optional
          )
      { }

      /// <summary>
      /// Returns a new StatusShellPanel with the base defaults.
      /// </summary>
      public override AppendResult CreateInstance()
      {
        return
          new ImageSortColumns.StatusShellPanel<ItemType>();
      }

      /// <summary>
      /// Builds Items in three append stages, followed by the optional reset and marker step.
      /// Example: IsInitialized true, DisableDefaultSort false and ColumnSource null give 25
      /// entries, all with DisableDefaultSort false.
      /// </summary>
      protected override void BuildColumns()
      {
        List<AppendResult> items;
        AppendResult item;
        // Positions 0 to 8; of these, DeleteMenuItem, FavoritesEntry and HistoryEntry have the
        // second flag true.
        items =
          new List<AppendResult>(
            new AppendResult[]
            {
              new ImageSortColumns.DefaultSortColumn<ItemType>(
                 false,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.TitleSortColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CodeColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.AlternateImageSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.DeleteMenuItem<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.ImageAuthorSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CopyrightColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.FavoritesEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.HistoryEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              )
            }
          );

        // Gate for the batch that starts at index 9.
        if(FileSystemSyncView.IsInitialized)
        {
          // DesktopEntry is the last of the batch, at index 23, and one of five entries here with
          // the fourth flag true.
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.ArchiveEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ClipboardEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.CompressMenuItem<ItemType>(
                   true,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ArchivedRecordColumns<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnE<ItemType>(
                   true,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.AuditRecordColumns<ItemType>(
                   true,
                   true,
                   false,
                   true
                ),
                new ImageSortColumns.CompactItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnI<ItemType>(
                   false,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.DetailItemLayout<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.BackupMenuItem<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnL<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DefaultColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.AuditColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DesktopEntry<ItemType>(
                   true,
                   true,
                   false,
                   true
                )
              }
            );
        }

        // AdvancedMenuItem goes in only when this second read is true.
        if(FileSystemSyncView.IsInitialized)
        {
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.AdvancedMenuItem<ItemType>(
                   false,
                   false,
                   false
                )
              }
            );
        }

        // Branch for a panel whose DisableDefaultSort is false.
        if(DisableDefaultSort == false)
        {
          foreach(var current in items)
          {
            item = current;
            // Applied to every collected entry before the marker search starts.
            item.DisableDefaultSort = false;
          }
          if(ColumnSource != null)
          {
            // Each element is visited until a GroupMarker turns up; a collection with no marker is
            // walked to its end.
            foreach(var source in ColumnSource.Columns)
            {
              item = source;

              if(
                  item
                  is
                  GroupMarker
                )
              {
                // Appended after AdvancedMenuItem, or after HistoryEntry when the conditional
                // blocks were skipped.
                items
                  .Add(item);
                break;
              }
            }
          }
        }

        // Final step; the array handed to Items has no spare slots.
        Items =
          items
            .ToArray();
      }
    }

    /// <summary>
    /// Panel entry on FileListView10.TemporaryFlagColumn, overriding CreateInstance and
    /// BuildColumns with the list shared by the shell panels.
    /// </summary>
    public class FolderShellPanel<ItemType>
      : FileListView10.TemporaryFlagColumn<ItemType>
    {
      /// <summary>
      /// Parameterless constructor, used by CreateInstance.
      /// </summary>
      public FolderShellPanel() { }

      /// <summary>
      /// Forwards three flags to TemporaryFlagColumn.
      /// </summary>
      public FolderShellPanel(
        bool visible,
        bool sortable,
        bool optional
      )
        : base(
            visible,
            sortable,
            optional
          )
      { }

      /// <summary>
      /// Forwards four flags to TemporaryFlagColumn; the third is filterable.
      /// </summary>
      public FolderShellPanel(
        bool visible,
        bool sortable,
        bool filterable,
        bool optional
      )
        : base(
            visible,
            sortable,
            filterable,
            optional
          )
      { }

      /// <summary>
      /// Returns a fresh FolderShellPanel; flag values passed to this instance's constructor are
      /// not handed on.
      /// </summary>
      public override AppendResult CreateInstance()
      {
        return
          new ImageSortColumns.FolderShellPanel<ItemType>();
      }

      /// <summary>
      /// Same build as the other panels. Example: IsInitialized true with a GroupMarker present and
      /// DisableDefaultSort false gives 26 entries, the marker last at index 25.
      /// </summary>
      protected override void BuildColumns()
      {
        List<AppendResult> items;
        AppendResult item;
        // Nine fixed entries, created anew on every call, so a rebuild never reuses entries from
        // an earlier Items.
        items =
          new List<AppendResult>(
            new AppendResult[]
            {
              new ImageSortColumns.DefaultSortColumn<ItemType>(
                 false,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.TitleSortColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CodeColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.AlternateImageSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.DeleteMenuItem<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.ImageAuthorSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CopyrightColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.FavoritesEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.HistoryEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              )
            }
          );

        // Skipped entirely when IsInitialized is false.
        if(FileSystemSyncView.IsInitialized)
        {
          // The batch adds fifteen entries; the ExtendedSortColumnL among them builds its own list
          // through its own override.
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.ArchiveEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ClipboardEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.CompressMenuItem<ItemType>(
                   true,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ArchivedRecordColumns<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnE<ItemType>(
                   true,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.AuditRecordColumns<ItemType>(
                   true,
                   true,
                   false,
                   true
                ),
                new ImageSortColumns.CompactItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnI<ItemType>(
                   false,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.DetailItemLayout<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.BackupMenuItem<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnL<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DefaultColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.AuditColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DesktopEntry<ItemType>(
                   true,
                   true,
                   false,
                   true
                )
              }
            );
        }

        // AdvancedMenuItem follows the batch when this read is true.
        if(FileSystemSyncView.IsInitialized)
        {
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.AdvancedMenuItem<ItemType>(
                   false,
                   false,
                   false
                )
              }
            );
        }

        // The reset and marker steps run only while DisableDefaultSort is false.
        if(DisableDefaultSort == false)
        {
          foreach(var current in items)
          {
            item = current;
            // Reset applies to the created entries only; the marker added below keeps its own
            // value.
            item.DisableDefaultSort = false;
          }
          if(ColumnSource != null)
          {
            // Scans for the first GroupMarker in ColumnSource.Columns.
            foreach(var source in ColumnSource.Columns)
            {
              item = source;

              if(
                  item
                  is
                  GroupMarker
                )
              {
                // Adds the marker found in ColumnSource.
                items
                  .Add(item);
                // One marker at most.
                break;
              }
            }
          }
        }

        // Stores the list into Items as an array.
        Items =
          items
            .ToArray();
      }
    }

    /// <summary>
    /// Entry on FileListView10.DateSortRule that builds nearly the same list as the shell panels,
    /// but its conditional batch has fourteen entries because it leaves out ExtendedSortColumnL
    /// itself.
    /// </summary>
    public class ExtendedSortColumnL<ItemType>
      : FileListView10.DateSortRule<ItemType>
    {
      /// <summary>
      /// Parameterless constructor, used by CreateInstance.
      /// </summary>
      public ExtendedSortColumnL() { }

      /// <summary>
      /// Three-flag pass-through to DateSortRule. The panels above create this type with (true,
      /// true, false, false) through the four-flag form.
      /// </summary>
      public ExtendedSortColumnL(
        bool visible,
        bool sortable,
        bool optional
      )
        : base(
            visible,
            sortable,
            optional
          )
      { }

      /// <summary>
      /// Four-flag pass-through to DateSortRule, in the order visible, sortable, filterable,
      /// optional.
      /// </summary>
      public ExtendedSortColumnL(
        bool visible,
        bool sortable,
        bool filterable,
        bool optional
      )
        : base(
            visible,
            sortable,
            filterable,
            optional
          )
      { }

      /// <summary>
      /// Returns a new ExtendedSortColumnL built with no arguments.
      /// </summary>
      public override AppendResult CreateInstance()
      {
        return
          new ImageSortColumns.ExtendedSortColumnL<ItemType>();
      }

      /// <summary>
      /// Builds Items like the panels, but with one entry fewer when IsInitialized is true.
      /// Example: IsInitialized true and a GroupMarker found give 9 + 14 + 1 + 1 = 25 entries
      /// instead of 26.
      /// </summary>
      protected override void BuildColumns()
      {
        List<AppendResult> items;
        AppendResult item;
        // The same nine fixed entries as the panels, at positions 0 to 8.
        items =
          new List<AppendResult>(
            new AppendResult[]
            {
              new ImageSortColumns.DefaultSortColumn<ItemType>(
                 false,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.TitleSortColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CodeColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.AlternateImageSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.DeleteMenuItem<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.ImageAuthorSort<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.CopyrightColumn<ItemType>(
                 true,
                 false,
                 false,
                 false
              ),
              new ImageSortColumns.FavoritesEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              ),
              new ImageSortColumns.HistoryEntry<ItemType>(
                 true,
                 true,
                 false,
                 false
              )
            }
          );

        // Gate for the fourteen-entry batch.
        if(FileSystemSyncView.IsInitialized)
        {
          // ExtendedSortColumnL is absent here, so BackupMenuItem at index 19 is followed directly
          // by DefaultColumnSet at 20, AuditColumnSet at 21 and DesktopEntry at 22.
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.ArchiveEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ClipboardEntry<ItemType>(
                   false,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.CompressMenuItem<ItemType>(
                   true,
                   false,
                   false,
                   true
                ),
                new ImageSortColumns.ArchivedRecordColumns<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnE<ItemType>(
                   true,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.AuditRecordColumns<ItemType>(
                   true,
                   true,
                   false,
                   true
                ),
                new ImageSortColumns.CompactItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedItemLayout<ItemType>(
                   false,
                   false,
                   true,
                   false
                ),
                new ImageSortColumns.ExtendedSortColumnI<ItemType>(
                   false,
                   false,
                   false,
                   false
                ),
                new ImageSortColumns.DetailItemLayout<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.BackupMenuItem<ItemType>(
                   true,
                   true,
                   true,
                   false
                ),
                new ImageSortColumns.DefaultColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.AuditColumnSet<ItemType>(
                   true,
                   true,
                   false,
                   false
                ),
                new ImageSortColumns.DesktopEntry<ItemType>(
                   true,
                   true,
                   false,
                   true
                )
              }
            );
        }

        // Second read; AdvancedMenuItem lands at index 23 when both reads are true.
        if(FileSystemSyncView.IsInitialized)
        {
          items
            .AddRange(
              new AppendResult[]
              {
                new ImageSortColumns.AdvancedMenuItem<ItemType>(
                   false,
                   false,
                   false
                )
              }
            );
        }

        // Reset and marker steps run only when this entry's DisableDefaultSort is false.
        if(DisableDefaultSort == false)
        {
          // Clears DisableDefaultSort on each collected entry.
          foreach(var current in items)
          {
            item = current;
            item.DisableDefaultSort = false;
          }
          // No marker search without a ColumnSource.
          if(ColumnSource != null)
          {
            // First GroupMarker in ColumnSource.Columns wins.
            foreach(var source in ColumnSource.Columns)
            {
              item = source;

              if(
                  item
                  is
                  GroupMarker
                )
              {
                // The marker ends up last in Items.
                items
                  .Add(item);
                break;
              }
            }
          }
        }

        // Publishes the 9, 10, 24 or 25 collected entries.
        Items =
          items
            .ToArray();
      }
    }

    public partial class DefaultColumnSet<ItemType>
      : FileListView10.CompressedFilter<ItemType>
    {
      /// <summary>
      /// Parameterless constructor for this entry on FileListView10.CompressedFilter, used by
      /// CreateNew.
      /// </summary>
      public DefaultColumnSet() { }

      /// <summary>
      /// Three-flag pass-through to CompressedFilter.
      /// </summary>
      public DefaultColumnSet(
        bool visible,
        bool sortable,
        bool optional
      )
        : base(
            visible,
            sortable,
            optional
          )
      { }

      /// <summary>
      /// Four-flag pass-through to CompressedFilter. The panels create this type with (true, true,
      /// false, false), at index 21 of their lists and index 20 of ExtendedSortColumnL's.
      /// </summary>
      public DefaultColumnSet(
        bool visible,
        bool sortable,
        bool filterable,
        bool optional
      )
        : base(
            visible,
            sortable,
            filterable,
            optional
          )
      { }

      /// <summary>
      /// The factory override here is named CreateNew, unlike the Clone and CreateInstance
      /// overrides above.
      /// </summary>
      public override AppendResult CreateNew()
      {
        // The new instance comes from the parameterless constructor, so it starts from
        // CompressedFilter's defaults.
        return
          new ImageSortColumns.DefaultColumnSet<ItemType>();
      }
    }
  }
}
