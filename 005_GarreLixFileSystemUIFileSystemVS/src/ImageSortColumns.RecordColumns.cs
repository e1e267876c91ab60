/*
 * Defines column types nested in ImageSortColumns, each of which fills Items with a fresh list of
 * sibling column objects. HistoryEntry also adds one ordering key to a query or in-memory
 * sequence. Its Append reads a nullable double member through an expression built on a shared
 * parameter. It then picks OrderBy or ThenBy, and the queryable or enumerable form, from what the
 * incoming sequence already is. Every BuildColumns here follows the same steps: a base set of
 * entries, an extended set added only when FileSystemSyncView.IsInitialized, and AdvancedMenuItem
 * last. When DisableDefaultSort is false, it then clears that flag on every entry and may add the
 * first GroupMarker from ColumnSource. Each of these lists leaves out the type that builds it, and
 * each Clone returns a new instance from the parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ImageSortColumns : DependencyObject, IPagedDocument
    {
        public partial class HistoryEntry<ItemType> : AppendResult
        {
            /// <summary>
            /// The Append method is used to accumulate the for ascending
            /// and desending order operations for the datacells, percolumn.
            /// </summary>
            public override void Append<TEntity>(ParameterExpression ParameterExpr, System.Linq.Expressions.Expression source, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult next, out bool appended)
            {
                // Both out values are set first. appended is always true and next is always this
                // instance, so a caller chaining AppendResult objects keeps using this entry after
                // the call.
                appended = true;
                next = this;
                // A null ascending falls back to DefaultAscending. For example, null with
                // DefaultAscending = false sorts descending, while an explicit true sorts
                // ascending whatever the default is.
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // The parameter is stored in the shared SortContext slot before the selector is
                // built, and the lambda below is bound to this same ParameterExpression.
                SortContext.CachedParameter = ParameterExpr;
                // Builds param => source.member for a fixed member name, so source must be an
                // expression over ParameterExpr. The as-cast gives a typed selector only when the
                // lambda is exactly Func<TEntity, double?>, which needs the member to be double?
                // and the parameter to be TEntity.
                var keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "_629840058"), ParameterExpr) as Expression<Func<TEntity, double?>>;
                // The compiled delegate serves the two in-memory branches. The queryable branches
                // pass the expression tree instead, so the query provider can translate the key
                // rather than run it locally.
                var compiledSelector = keySelector.Compile();
                // The queryable checks come first because every IQueryable<TEntity> is also an
                // IEnumerable<TEntity> and would otherwise be sorted in memory. Some providers'
                // root objects implement IOrderedQueryable with no ordering applied. The static
                // type of the query expression is therefore also checked, so ThenBy is used only
                // when the query already ends in an ordering call.
                if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
                {
                    // Adds this value as a secondary key, and earlier keys keep priority. After an
                    // OrderBy on a name, for example, rows with equal names are then ordered by
                    // this value.
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TEntity>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TEntity>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TEntity>)
                {
                    // The query has no ordering yet, so this key becomes the primary one and Enum
                    // is replaced by an ordered query.
                    if (isAscending)
                        Enum = (Enum as IQueryable<TEntity>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TEntity>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TEntity>)
                {
                    // An in-memory sequence that is already ordered only has its ties broken by
                    // this value. A first Append on a List goes to the last branch and returns an
                    // IOrderedEnumerable, so a second Append lands here and yields ThenBy.
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TEntity>).ThenBy(compiledSelector);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEntity>).ThenByDescending(compiledSelector);
                }
                else
                {
                    // A plain sequence starts its ordering here. Under the default nullable
                    // comparer, null values come before any number when ascending and after all
                    // numbers when descending.
                    if (isAscending)
                        Enum = Enum.OrderBy(compiledSelector);
                    else
                        Enum = Enum.OrderByDescending(compiledSelector);
                }

            }


            /// <summary>
            /// Rebuilds Items from scratch. This list has 8 base entries and leaves out
            /// HistoryEntry itself. Items holds 8 entries when the sync view is not initialized and
            /// 8 + 15 + 1 = 24 when it is, before any GroupMarker is added.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                // column holds whichever entry the loops below are visiting.
                AppendResult column;
                // Each call constructs new entry objects, so nothing from an earlier build is
                // reused. The four flags given to each entry are fixed here and are not changed
                // later in this method.
                columns = new List<AppendResult>(new AppendResult[] 
                {
                
                    new DefaultSortColumn<ItemType>(false, false, false, false),
            
                    new TitleSortColumn<ItemType>(true, false, false, false),
                    new CodeColumn<ItemType>(true, false, false, false),
                    new AlternateImageSort<ItemType>(true, false, false, false),
                    new DeleteMenuItem<ItemType>(true, true, false, false),
                    new ImageAuthorSort<ItemType>(true, false, false, false),
                    new CopyrightColumn<ItemType>(true, false, false, false),
                    new FavoritesEntry<ItemType>(true, true, false, false)});
                // The extended entries depend on FileSystemSyncView.IsInitialized at the moment
                // BuildColumns runs. A later change of that flag shows up only after BuildColumns
                // is called again.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {

                   
                    new ArchiveEntry<ItemType>(false, false, false, true),
                    new ClipboardEntry<ItemType>(false, false, false, true),
                   
                    new CompressMenuItem<ItemType>(true, false, false, true),
                    new ArchivedRecordColumns<ItemType>(true, true, true, false),
                    new ExtendedSortColumnE<ItemType>(true, false, false, false),
                    new AuditRecordColumns<ItemType>(true, true, false, true),
                    new CompactItemLayout<ItemType>(false, false, true, false),
                    new ExtendedItemLayout<ItemType>(false, false, true, false),

                    new ExtendedSortColumnI<ItemType>(false, false, false, false),
                    new DetailItemLayout<ItemType>(true, true, true, false),
                    new BackupMenuItem<ItemType>(true, true, true, false),
                    new ExtendedSortColumnL<ItemType>(true, true, false, false),

                    new DefaultColumnSet<ItemType>(true, true, false, false),
                    new AuditColumnSet<ItemType>(true, true, false, false),

                    new DesktopEntry<ItemType>(true, true, false, true)
                });
                // The same flag is tested a second time to append AdvancedMenuItem after
                // DesktopEntry. It is the only entry in this list built with three flags.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {
                    new AdvancedMenuItem<ItemType>(false, false, false)
                });
                // When this instance's DisableDefaultSort is false, the flag is cleared on every
                // collected entry and a group marker may be appended. When it is true, the entries
                // keep what their constructors set and no marker is added.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult entry in columns)
                    {
                        column = entry;
                        // Clears the flag on each new entry so the entries match this instance.
                        column.DisableDefaultSort = false;
                    }
                    // A null ColumnSource skips the marker search, and Items then ends with
                    // AdvancedMenuItem or with the base set.
                    if (null != ColumnSource)
                    {
                        // Only the first GroupMarker found is taken. The break ends the scan, so
                        // later markers in ColumnSource.Columns are ignored.
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // The marker is the object held by ColumnSource, not a new one,
                                // and it goes at the very end of the list.
                                columns.Add(column);
                                break;
                            }

                        }
                    }
                }

                // Items gets an array copy of the list, and each call replaces the array from the
                // previous build.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Column type over FileListView10.DateSort. Every other column list in this code that has
        /// an extended set includes it there with the flags (false, false, false, true).
        /// </summary>
        public class ArchiveEntry<ItemType> : FileListView10.DateSort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, used by Clone. It passes no flags and relies on the base
            /// type's parameterless constructor.
            /// </summary>
            public ArchiveEntry()
            {
            }
            /// <summary>
            /// Three-flag overload. option1, option2 and option4 go to the matching base
            /// constructor in this order.
            /// </summary>
            public ArchiveEntry(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            /// <summary>
            /// Four-flag overload, the one the column lists use.
            /// </summary>
            public ArchiveEntry(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }

            /// <summary>
            /// Returns a new ArchiveEntry from the parameterless constructor, so the flags this
            /// instance was built with are not passed on.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ArchiveEntry<ItemType>();
            }
            /// <summary>
            /// Same steps as HistoryEntry.BuildColumns, but the base set has 9 entries ending with
            /// HistoryEntry. Without the sync view Items holds 9 entries, and with it 9 + 14 + 1 =
            /// 24.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] 
                {
                    new DefaultSortColumn<ItemType>(false, false, false, false),

                    new TitleSortColumn<ItemType>(true, false, false, false),
                    new CodeColumn<ItemType>(true, false, false, false),
                    new AlternateImageSort<ItemType>(true, false, false, false),
                    new DeleteMenuItem<ItemType>(true, true, false, false),
                    new ImageAuthorSort<ItemType>(true, false, false, false),
                    new CopyrightColumn<ItemType>(true, false, false, false),
                    new FavoritesEntry<ItemType>(true, true, false, false),
                    new HistoryEntry<ItemType>(true, true, false, false)});
                // The extended set starts at ClipboardEntry because ArchiveEntry leaves itself out
                // of its own list.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {

                    new ClipboardEntry<ItemType>(false, false, false, true),

                    new CompressMenuItem<ItemType>(true, false, false, true),
                    new ArchivedRecordColumns<ItemType>(true, true, true, false),
                    new ExtendedSortColumnE<ItemType>(true, false, false, false),
                    new AuditRecordColumns<ItemType>(true, true, false, true),
                    new CompactItemLayout<ItemType>(false, false, true, false),
                    new ExtendedItemLayout<ItemType>(false, false, true, false),

                    new ExtendedSortColumnI<ItemType>(false, false, false, false),
                    new DetailItemLayout<ItemType>(true, true, true, false),
                    new BackupMenuItem<ItemType>(true, true, true, false),
                    new ExtendedSortColumnL<ItemType>(true, true, false, false),

                    new DefaultColumnSet<ItemType>(true, true, false, false),
                    new AuditColumnSet<ItemType>(true, true, false, false),

                    new DesktopEntry<ItemType>(true, true, false, true)
                });
                // AdvancedMenuItem stays the last built entry, under a second test of the same
                // flag.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {
                    new AdvancedMenuItem<ItemType>(false, false, false)
                });

                // With DisableDefaultSort true, this branch is skipped, so the entries keep their
                // constructor flags and no marker is added.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult entry in columns)
                    {
                        column = entry;
                        column.DisableDefaultSort = false;
                    }
                    // The marker search runs only when ColumnSource is set.
                    if (null != ColumnSource)
                    {
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // Appends the first GroupMarker as a shared reference and stops,
                                // so at most one marker is added.
                                columns.Add(column);
                                break;
                            }

                        }
                    }
                }

                // Publishes the finished list as a new array.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Column type over FileListView10.HiddenFilter. Its list keeps every base entry and takes
        /// out only ClipboardEntry from the extended set.
        /// </summary>
        public class ClipboardEntry<ItemType> : FileListView10.HiddenFilter<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, the form Clone uses.
            /// </summary>
            public ClipboardEntry()
            {
            }
            /// <summary>
            /// Forwards option1, option2 and option4 unchanged to the base constructor.
            /// </summary>
            public ClipboardEntry(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            /// <summary>
            /// Forwards all four flags. The lists build this type with (false, false, false, true).
            /// </summary>
            public ClipboardEntry(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }
            /// <summary>
            /// A fresh ClipboardEntry with no flags; this instance's settings and Items are not
            /// carried over.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ClipboardEntry<ItemType>();
            }
            /// <summary>
            /// Builds 9 base entries, plus 14 extended entries and AdvancedMenuItem when the sync
            /// view is initialized, for 24 in all before the marker step.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] 
                {
                    new DefaultSortColumn<ItemType>(false, false, false, false),
                    new TitleSortColumn<ItemType>(true, false, false, false),
                    new CodeColumn<ItemType>(true, false, false, false),
                    new AlternateImageSort<ItemType>(true, false, false, false),
                    new DeleteMenuItem<ItemType>(true, true, false, false),
                    new ImageAuthorSort<ItemType>(true, false, false, false),
                    new CopyrightColumn<ItemType>(true, false, false, false),
                    new FavoritesEntry<ItemType>(true, true, false, false),
                    new HistoryEntry<ItemType>(true, true, false, false)});
                // ArchiveEntry is followed directly by CompressMenuItem because ClipboardEntry is
                // left out here.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {

                    new ArchiveEntry<ItemType>(false, false, false, true),

                    new CompressMenuItem<ItemType>(true, false, false, true),
                    new ArchivedRecordColumns<ItemType>(true, true, true, false),
                    new ExtendedSortColumnE<ItemType>(true, false, false, false),
                    new AuditRecordColumns<ItemType>(true, true, false, true),
                    new CompactItemLayout<ItemType>(false, false, true, false),
                    new ExtendedItemLayout<ItemType>(false, false, true, false),

                    new ExtendedSortColumnI<ItemType>(false, false, false, false),
                    new DetailItemLayout<ItemType>(true, true, true, false),
                    new BackupMenuItem<ItemType>(true, true, true, false),
                    new ExtendedSortColumnL<ItemType>(true, true, false, false),

                    new DefaultColumnSet<ItemType>(true, true, false, false),
                    new AuditColumnSet<ItemType>(true, true, false, false),

                    new DesktopEntry<ItemType>(true, true, false, true)
                });
                // The flag is tested again for the final AdvancedMenuItem.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {
                    new AdvancedMenuItem<ItemType>(false, false, false)
                });

                // Only a false DisableDefaultSort on this instance triggers the clearing loop and
                // the marker search.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult entry in columns)
                    {
                        column = entry;
                        column.DisableDefaultSort = false;
                    }
                    // Without a ColumnSource the list stays as built.
                    if (null != ColumnSource)
                    {
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // The marker from ColumnSource is appended once, after every built
                                // entry.
                                columns.Add(column);
                                break;
                            }

                        }
                    }
                }

                // Items is replaced by a new array holding the entries in the order they were
                // added.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Column type over FileListView10.FolderFilter. Its extended set leaves out
        /// CompressMenuItem.
        /// </summary>
        public class CompressMenuItem<ItemType> : FileListView10.FolderFilter<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, called by Clone.
            /// </summary>
            public CompressMenuItem()
            {
            }
            /// <summary>
            /// Three-flag overload passed straight to the base type.
            /// </summary>
            public CompressMenuItem(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            /// <summary>
            /// Four-flag overload. The lists build this type with (true, false, false, true).
            /// </summary>
            public CompressMenuItem(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }
            /// <summary>
            /// Returns a new CompressMenuItem without copying flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new CompressMenuItem<ItemType>();
            }
            /// <summary>
            /// Same procedure, with 9 base entries, and 14 extended entries plus AdvancedMenuItem
            /// when the sync view is initialized.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] 
                {
                    new DefaultSortColumn<ItemType>(false, false, false, false),

                    new TitleSortColumn<ItemType>(true, false, false, false),
                    new CodeColumn<ItemType>(true, false, false, false),
                    new AlternateImageSort<ItemType>(true, false, false, false),
                    new DeleteMenuItem<ItemType>(true, true, false, false),
                    new ImageAuthorSort<ItemType>(true, false, false, false),
                    new CopyrightColumn<ItemType>(true, false, false, false),
                    new FavoritesEntry<ItemType>(true, true, false, false),
                    new HistoryEntry<ItemType>(true, true, false, false)});
                // ClipboardEntry is followed directly by ArchivedRecordColumns, since this type
                // omits itself.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {

                    new ArchiveEntry<ItemType>(false, false, false, true),
                    new ClipboardEntry<ItemType>(false, false, false, true),
                    new ArchivedRecordColumns<ItemType>(true, true, true, false),
                    new ExtendedSortColumnE<ItemType>(true, false, false, false),
                    new AuditRecordColumns<ItemType>(true, true, false, true),
                    new CompactItemLayout<ItemType>(false, false, true, false),
                    new ExtendedItemLayout<ItemType>(false, false, true, false),

                    new ExtendedSortColumnI<ItemType>(false, false, false, false),
                    new DetailItemLayout<ItemType>(true, true, true, false),
                    new BackupMenuItem<ItemType>(true, true, true, false),
                    new ExtendedSortColumnL<ItemType>(true, true, false, false),

                    new DefaultColumnSet<ItemType>(true, true, false, false),
                    new AuditColumnSet<ItemType>(true, true, false, false),

                    new DesktopEntry<ItemType>(true, true, false, true)
                });
                // The qualified name pins AdvancedMenuItem to the type nested in ImageSortColumns.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {
                    new ImageSortColumns.AdvancedMenuItem<ItemType>(false, false, false)
                });

                // When this instance does not disable default sorting, that setting is pushed onto
                // every entry.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult entry in columns)
                    {
                        column = entry;
                        column.DisableDefaultSort = false;
                    }
                    // The marker is looked for only when a ColumnSource exists.
                    if (null != ColumnSource)
                    {
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // Adds the first GroupMarker found and stops searching.
                                columns.Add(column);
                                break;
                            }

                        }
                    }
                }

                // Stores the result as a new array in Items.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Column type over FileListView10.ExtensionSort. Other lists build it with (true, true,
        /// true, false).
        /// </summary>
        public class ArchivedRecordColumns<ItemType> : FileListView10.ExtensionSort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, which Clone relies on.
            /// </summary>
            public ArchivedRecordColumns()
            {
            }
            /// <summary>
            /// Passes three flags through to the base constructor in the same order.
            /// </summary>
            public ArchivedRecordColumns(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            /// <summary>
            /// Passes all four flags through to the base constructor.
            /// </summary>
            public ArchivedRecordColumns(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }
            /// <summary>
            /// A new instance with default construction; flags are not copied.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ArchivedRecordColumns<ItemType>();
            }
            /// <summary>
            /// 9 base entries, and the extended set omits ArchivedRecordColumns. With the sync view
            /// initialized this gives 24 entries before any GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] 
                {
                    new DefaultSortColumn<ItemType>(false, false, false, false),

                    new TitleSortColumn<ItemType>(true, false, false, false),
                    new CodeColumn<ItemType>(true, false, false, false),
                    new AlternateImageSort<ItemType>(true, false, false, false),
                    new DeleteMenuItem<ItemType>(true, true, false, false),
                    new ImageAuthorSort<ItemType>(true, false, false, false),
                    new CopyrightColumn<ItemType>(true, false, false, false),
                    new FavoritesEntry<ItemType>(true, true, false, false),
                    new HistoryEntry<ItemType>(true, true, false, false)});
                // CompressMenuItem is followed directly by ExtendedSortColumnE here.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {
                    new ArchiveEntry<ItemType>(false, false, false, true),
                    new ClipboardEntry<ItemType>(false, false, false, true),

                    new CompressMenuItem<ItemType>(true, false, false, true),

                    new ExtendedSortColumnE<ItemType>(true, false, false, false),
                    new AuditRecordColumns<ItemType>(true, true, false, true),
                    new CompactItemLayout<ItemType>(false, false, true, false),
                    new ExtendedItemLayout<ItemType>(false, false, true, false),
                    new ExtendedSortColumnI<ItemType>(false, false, false, false),
                    new DetailItemLayout<ItemType>(true, true, true, false),
                    new BackupMenuItem<ItemType>(true, true, true, false),
                    new ExtendedSortColumnL<ItemType>(true, true, false, false),

                    new DefaultColumnSet<ItemType>(true, true, false, false),
                    new AuditColumnSet<ItemType>(true, true, false, false),

                    new DesktopEntry<ItemType>(true, true, false, true)
                });
                // AdvancedMenuItem comes last whenever the sync view is initialized.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {
                    new AdvancedMenuItem<ItemType>(false, false, false)
                });

                // Skipped entirely when DisableDefaultSort is true on this instance.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult entry in columns)
                    {
                        column = entry;
                        column.DisableDefaultSort = false;
                    }
                    // A null ColumnSource leaves out the marker step.
                    if (null != ColumnSource)
                    {
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // The marker object is shared with ColumnSource, and only the
                                // first one is added.
                                columns.Add(column);
                                break;
                            }

                        }
                    }
                }

                // Replaces Items with the built list.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Column type over FileListView10.SortChain. No column list in this code includes it.
        /// </summary>
        public class PendingRecordColumns<ItemType> : FileListView10.SortChain<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, used by Clone.
            /// </summary>
            public PendingRecordColumns()
            {
            }
            /// <summary>
            /// Three-flag overload forwarded to SortChain.
            /// </summary>
            public PendingRecordColumns(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            /// <summary>
            /// Four-flag overload forwarded to SortChain.
            /// </summary>
            public PendingRecordColumns(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }
            /// <summary>
            /// Returns a new PendingRecordColumns with default construction.
            /// </summary>
            public override AppendResult Clone()
            {
                return new PendingRecordColumns<ItemType>();
            }
            /// <summary>
            /// Since this type appears in none of the lists, its list keeps every entry. That gives
            /// 9 base entries, all 15 extended entries and AdvancedMenuItem, for 25 in all when the
            /// sync view is initialized.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[]
                {
                    new DefaultSortColumn<ItemType>(false, false, false, false),

                    new TitleSortColumn<ItemType>(true, false, false, false),
                    new CodeColumn<ItemType>(true, false, false, false),
                    new AlternateImageSort<ItemType>(true, false, false, false),
                    new DeleteMenuItem<ItemType>(true, true, false, false),
                    new ImageAuthorSort<ItemType>(true, false, false, false),
                    new CopyrightColumn<ItemType>(true, false, false, false),
                    new FavoritesEntry<ItemType>(true, true, false, false),
                    new HistoryEntry<ItemType>(true, true, false, false)});
                // The full extended set, from ArchiveEntry through DesktopEntry, is added here.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {

                    new ArchiveEntry<ItemType>(false, false, false, true),
                    new ClipboardEntry<ItemType>(false, false, false, true),
                    new CompressMenuItem<ItemType>(true, false, false, true),
                    new ArchivedRecordColumns<ItemType>(true, true, true, false),
                    new ExtendedSortColumnE<ItemType>(true, false, false, false),
                    new AuditRecordColumns<ItemType>(true, true, false, true),
                    new CompactItemLayout<ItemType>(false, false, true, false),
                    new ExtendedItemLayout<ItemType>(false, false, true, false),

                    new ExtendedSortColumnI<ItemType>(false, false, false, false),
                    new DetailItemLayout<ItemType>(true, true, true, false),
                    new BackupMenuItem<ItemType>(true, true, true, false),
                    new ExtendedSortColumnL<ItemType>(true, true, false, false),

                    new DefaultColumnSet<ItemType>(true, true, false, false),
                    new AuditColumnSet<ItemType>(true, true, false, false),

                    new DesktopEntry<ItemType>(true, true, false, true)
                });
                // Appends AdvancedMenuItem under the same flag check.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {
                    new AdvancedMenuItem<ItemType>(false, false, false)
                });

                // When default sorting is allowed, the flag is cleared on all 25 (or 9) entries.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult entry in columns)
                    {
                        column = entry;
                        column.DisableDefaultSort = false;
                    }
                    // The GroupMarker search depends on a non-null ColumnSource.
                    if (null != ColumnSource)
                    {
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // Adds the first GroupMarker and ends the search.
                                columns.Add(column);
                                break;
                            }

                        }
                    }
                }

                // Publishes the entries as a new array.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type over FileListView10.ArchiveFilter2. Other lists build it with (true, false,
        /// false, false).
        /// </summary>
        public class ExtendedSortColumnE<ItemType> : FileListView10.ArchiveFilter2<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, the one Clone uses.
            /// </summary>
            public ExtendedSortColumnE()
            {
            }
            /// <summary>
            /// Forwards three flags to ArchiveFilter2.
            /// </summary>
            public ExtendedSortColumnE(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            /// <summary>
            /// Forwards four flags to ArchiveFilter2.
            /// </summary>
            public ExtendedSortColumnE(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }
            /// <summary>
            /// New instance with default construction; this one's flags are not copied.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ExtendedSortColumnE<ItemType>();
            }
            /// <summary>
            /// 9 base entries, with ExtendedSortColumnE left out of the extended set, for 24
            /// entries when the sync view is initialized.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[] 
                {
                    new DefaultSortColumn<ItemType>(false, false, false, false),

                    new TitleSortColumn<ItemType>(true, false, false, false),
                    new CodeColumn<ItemType>(true, false, false, false),
                    new AlternateImageSort<ItemType>(true, false, false, false),
                    new DeleteMenuItem<ItemType>(true, true, false, false),
                    new ImageAuthorSort<ItemType>(true, false, false, false),
                    new CopyrightColumn<ItemType>(true, false, false, false),
                    new FavoritesEntry<ItemType>(true, true, false, false),
                    new HistoryEntry<ItemType>(true, true, false, false)});
                // ArchivedRecordColumns is followed directly by AuditRecordColumns here.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {

                    new ArchiveEntry<ItemType>(false, false, false, true),
                    new ClipboardEntry<ItemType>(false, false, false, true),
                    new CompressMenuItem<ItemType>(true, false, false, true),
                    new ArchivedRecordColumns<ItemType>(true, true, true, false),

                    new AuditRecordColumns<ItemType>(true, true, false, true),
                    new CompactItemLayout<ItemType>(false, false, true, false),
                    new ExtendedItemLayout<ItemType>(false, false, true, false),
                    new ExtendedSortColumnI<ItemType>(false, false, false, false),
                    new DetailItemLayout<ItemType>(true, true, true, false),
                    new BackupMenuItem<ItemType>(true, true, true, false),
                    new ExtendedSortColumnL<ItemType>(true, true, false, false),

                    new DefaultColumnSet<ItemType>(true, true, false, false),
                    new AuditColumnSet<ItemType>(true, true, false, false),

                    new DesktopEntry<ItemType>(true, true, false, true)
                });
                // The final AdvancedMenuItem depends on the same flag.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {
                    new AdvancedMenuItem<ItemType>(false, false, false)
                });

                // Only runs when this instance's DisableDefaultSort is false.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult entry in columns)
                    {
                        column = entry;
                        column.DisableDefaultSort = false;
                    }
                    // No marker is added without a ColumnSource.
                    if (null != ColumnSource)
                    {
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // Appends the first marker as a shared reference.
                                columns.Add(column);
                                break;
                            }

                        }
                    }
                }

                // Items becomes a new array from the list.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type over FileListView10.CreateTimeSort. Other lists build it with (true, true,
        /// false, true).
        /// </summary>
        public class AuditRecordColumns<ItemType> : FileListView10.CreateTimeSort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor, called by Clone.
            /// </summary>
            public AuditRecordColumns()
            {
            }
            /// <summary>
            /// Three flags passed unchanged to CreateTimeSort.
            /// </summary>
            public AuditRecordColumns(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            /// <summary>
            /// Four flags passed unchanged to CreateTimeSort.
            /// </summary>
            public AuditRecordColumns(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }
            /// <summary>
            /// New AuditRecordColumns with no flags passed on.
            /// </summary>
            public override AppendResult Clone()
            {
                return new AuditRecordColumns<ItemType>();
            }
            /// <summary>
            /// 9 base entries, with AuditRecordColumns left out of the extended set.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                AppendResult column;
                columns = new List<AppendResult>(new AppendResult[]
                {
                    new DefaultSortColumn<ItemType>(false, false, false, false),
                    new TitleSortColumn<ItemType>(true, false, false, false),
                    new CodeColumn<ItemType>(true, false, false, false),
                    new AlternateImageSort<ItemType>(true, false, false, false),
                    new DeleteMenuItem<ItemType>(true, true, false, false),
                    new ImageAuthorSort<ItemType>(true, false, false, false),
                    new CopyrightColumn<ItemType>(true, false, false, false),
                    new FavoritesEntry<ItemType>(true, true, false, false),
                    new HistoryEntry<ItemType>(true, true, false, false)});
                // ExtendedSortColumnE is followed directly by CompactItemLayout, because this type
                // omits itself.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {

                     new ArchiveEntry<ItemType>(false, false, false, true),
                    new ClipboardEntry<ItemType>(false, false, false, true),
                    new CompressMenuItem<ItemType>(true, false, false, true),
                    new ArchivedRecordColumns<ItemType>(true, true, true, false),
                    new ExtendedSortColumnE<ItemType>(true, false, false, false),

                    new CompactItemLayout<ItemType>(false, false, true, false),
                    new ExtendedItemLayout<ItemType>(false, false, true, false),
                    new ExtendedSortColumnI<ItemType>(false, false, false, false),
                    new DetailItemLayout<ItemType>(true, true, true, false),
                    new BackupMenuItem<ItemType>(true, true, true, false),
                    new ExtendedSortColumnL<ItemType>(true, true, false, false),

                    new DefaultColumnSet<ItemType>(true, true, false, false),
                    new AuditColumnSet<ItemType>(true, true, false, false),

                    new DesktopEntry<ItemType>(true, true, false, true)
                });
                // AdvancedMenuItem is appended after DesktopEntry under the same flag.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                {
                    new AdvancedMenuItem<ItemType>(false, false, false)
                });

                // Clears DisableDefaultSort on every entry only when this instance has it false.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult entry in columns)
                    {
                        column = entry;
                        column.DisableDefaultSort = false;
                    }
                    // The marker search needs a ColumnSource.
                    if (null != ColumnSource)
                    {
                        foreach (var candidate in ColumnSource.Columns)
                        {
                            column = candidate;
                            if (column is GroupMarker)
                            {
                                // Adds the first GroupMarker and breaks out.
                                columns.Add(column);
                                break;
                            }

                        }
                    }
                }

                // Stores the list in Items as a new array.
                Items = columns.ToArray();
            }
        }

        public partial class LegacyRecordColumns<ItemType> : FileListView10.IsDirectorySort<ItemType>
        {
            /// <summary>
            /// Parameterless constructor for this type over FileListView10.IsDirectorySort, used by
            /// Clone below.
            /// </summary>
            public LegacyRecordColumns()
            {
            }
            /// <summary>
            /// Forwards option1, option2 and option4 to IsDirectorySort.
            /// </summary>
            public LegacyRecordColumns(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {
            }
            /// <summary>
            /// Forwards all four flags to IsDirectorySort.
            /// </summary>
            public LegacyRecordColumns(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {
            }
            /// <summary>
            /// Returns a new LegacyRecordColumns from the parameterless constructor, so this
            /// instance's flags are not passed on.
            /// </summary>
            public override AppendResult Clone()
            {
                return new LegacyRecordColumns<ItemType>();
            }
        }
    }
}
