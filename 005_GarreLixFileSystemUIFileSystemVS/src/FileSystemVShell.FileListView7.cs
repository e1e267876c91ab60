/*
 * Builds the column and sorter lists for a family of column types nested in FileListView7. Each
 * type derives from a base in FileListView17 or FileListView10, and most supply three
 * flag-forwarding constructors and an override that returns a blank instance. Every build override
 * follows one pattern. It always adds two sorters, then adds three batches of sibling columns only
 * while FileSystemSyncView.IsInitialized is true. Unless DisableDefaultSort is set, it clears
 * DisableDefaultSort on what it built and appends the first GroupMarker found in ColumnSource. The
 * result is stored in Items as an array, so each column ends up holding new instances of its
 * siblings.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView7 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class DateColumn<ItemType> : FileListView17.DateSortColumn<ItemType>
        {
            /// <summary>
            /// Rebuilds Items for the date column from scratch on every call. Whatever Items held
            /// before is replaced by the new array, not merged with it.
            /// </summary>
            protected override void BuildPropertyCriteria()
            {
                // Working list that collects entries in display order. The local item declared on
                // the next line is only a reused variable for the two loops at the end.
                System.Collections.Generic.List<AppendResult> items;
                // Entries are added in order. FileIdSorter and InfoPlaceholderSorter always go
                // first. Then come seven siblings (every first-group column except DateColumn
                // itself), fifteen more entries, and ExtraColumn. All three batches test the same
                // IsInitialized flag, so they are added together or not at all: 2 + 7 + 15 + 1 =
                // 25 entries, or just 2. If DisableDefaultSort is false, every built entry gets
                // DisableDefaultSort = false. Then, if ColumnSource is not null, only the first
                // GroupMarker in ColumnSource.Columns is appended, giving 26 or 3.
                AppendResult item; items = new System.Collections.Generic.List<AppendResult>(new AppendResult[]{ new FileListView7.FileIdSorter<ItemType>(false, false, false, false) ,  new FileListView7.InfoPlaceholderSorter<ItemType>(true, false, false, false) } ); if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.FileColumnSet<ItemType>(true, false, false, false) ,  new FileListView7.ShellSizeField<ItemType>(true, false, false, false) ,  new FileListView7.OwnerColumn<ItemType>(true, true, false, false) ,  new FileListView7.AttributesColumn<ItemType>(true, false, false, false) ,  new FileListView7.PathColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellPathField<ItemType>(true, true, false, false) ,  new FileListView7.ShellTagField<ItemType>(true, true, false, false) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true) ,  new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true) ,  new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true) ,  new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false) ,  new FileListView7.CodeCommandSet<ItemType>(true, false, false, false) ,  new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true) ,  new FileListView7.ChecksumColumn<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantA<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantB<ItemType>(false, false, false, false) ,  new FileListView7.CatalogVariantD<ItemType>(true, true, true, false) ,  new FileListView7.CatalogVariantF<ItemType>(true, true, true, false) ,  new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false) ,  new FileListView7.ArchiveColumn<ItemType>(true, true, false, true) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.ExtraColumn<ItemType>(false, false, false)}); } if (!DisableDefaultSort) { foreach (var existing in items) { item = existing; item.DisableDefaultSort = false; } if (ColumnSource != null) { foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { items.Add(item); break; } } } }; Items = items.ToArray();
            }
        } public class ShellSizeField<ItemType> : FileListView17.TakenOnSortCriterion<ItemType>
        {
            /// <summary>
            /// The parameterless constructor leaves every flag to the base defaults. The other two
            /// forward their flags to the base unchanged.
            /// </summary>
            public ShellSizeField() : base() { }
            /// <summary>
            /// The three-flag form has no groupable argument, so grouping stays at whatever the
            /// base chooses for that overload.
            /// </summary>
            public ShellSizeField(bool enabled, bool sortable, bool hidden) : base(enabled, sortable, hidden) { }
            /// <summary>
            /// Full form, used by every sibling list in this file. The four positions are enabled,
            /// sortable, groupable and hidden, in that order.
            /// </summary>
            public ShellSizeField(bool enabled, bool sortable, bool groupable, bool hidden) : base(enabled, sortable, groupable, hidden) { }
            /// <summary>
            /// Returns a new instance from the parameterless constructor. The flags given to this
            /// instance are not passed to the result.
            /// </summary>
            public override AppendResult CloneTakenOn() { return new FileListView7.ShellSizeField<ItemType>(); }
            /// <summary>
            /// Fills Items for the size field the same way as the date column. The difference is
            /// that DateColumn appears in the first batch and ShellSizeField is the one left out.
            /// </summary>
            protected override void BuildTakenOnCriteria()
            {
                System.Collections.Generic.List<AppendResult> items;
                // The entry count works out as for the date column: 2 sorters, then 7 + 15 + 1
                // guarded entries, so 25 when IsInitialized is true and 2 when it is false. The
                // GroupMarker adds one more only when DisableDefaultSort is false and ColumnSource
                // holds one. The marker is appended after the clearing loop, so its
                // DisableDefaultSort keeps the value it had in ColumnSource.
                AppendResult item; items = new System.Collections.Generic.List<AppendResult>(new AppendResult[]{ new FileListView7.FileIdSorter<ItemType>(false, false, false, false) ,  new FileListView7.InfoPlaceholderSorter<ItemType>(true, false, false, false) } ); if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.FileColumnSet<ItemType>(true, false, false, false) ,  new FileListView7.DateColumn<ItemType>(true, false, false, false) ,  new FileListView7.OwnerColumn<ItemType>(true, true, false, false) ,  new FileListView7.AttributesColumn<ItemType>(true, false, false, false) ,  new FileListView7.PathColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellPathField<ItemType>(true, true, false, false) ,  new FileListView7.ShellTagField<ItemType>(true, true, false, false) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true) ,  new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true) ,  new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true) ,  new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false) ,  new FileListView7.CodeCommandSet<ItemType>(true, false, false, false) ,  new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true) ,  new FileListView7.ChecksumColumn<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantA<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantB<ItemType>(false, false, false, false) ,  new FileListView7.CatalogVariantD<ItemType>(true, true, true, false) ,  new FileListView7.CatalogVariantF<ItemType>(true, true, true, false) ,  new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false) ,  new FileListView7.ArchiveColumn<ItemType>(true, true, false, true) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.ExtraColumn<ItemType>(false, false, false)}); } if (!DisableDefaultSort) { foreach (var existing in items) { item = existing; item.DisableDefaultSort = false; } if (ColumnSource != null) { foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { items.Add(item); break; } } } }; Items = items.ToArray();
            }
        } public class OwnerColumn<ItemType> : FileListView17.RatingSortColumn<ItemType>
        {
            /// <summary>
            /// Constructors pass their flags through to the rating-sort base. The parameterless one
            /// is what CloneRating relies on.
            /// </summary>
            public OwnerColumn() : base() { }
            public OwnerColumn(bool enabled, bool sortable, bool hidden) : base(enabled, sortable, hidden) { }
            public OwnerColumn(bool enabled, bool sortable, bool groupable, bool hidden) : base(enabled, sortable, groupable, hidden) { }
            /// <summary>
            /// Produces a blank OwnerColumn, not a copy. Enabled, sortable, groupable and hidden
            /// settings from this instance are lost.
            /// </summary>
            public override AppendResult CloneRating() { return new FileListView7.OwnerColumn<ItemType>(); }
            /// <summary>
            /// Builds the rating criteria list. The first batch has every first-group column except
            /// OwnerColumn, with DateColumn and ShellSizeField both present.
            /// </summary>
            protected override void BuildRatingCriteria()
            {
                System.Collections.Generic.List<AppendResult> items;
                // ColumnSource is checked for null before it is read; a null source just skips the
                // marker step. The inner loop stops at the first GroupMarker, so a source holding
                // two markers still contributes one. With IsInitialized true and a marker found,
                // Items ends with 26 entries; with IsInitialized false and no marker, only the two
                // sorters remain.
                AppendResult item; items = new System.Collections.Generic.List<AppendResult>(new AppendResult[]{ new FileListView7.FileIdSorter<ItemType>(false, false, false, false) ,  new FileListView7.InfoPlaceholderSorter<ItemType>(true, false, false, false) } ); if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.FileColumnSet<ItemType>(true, false, false, false) ,  new FileListView7.DateColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellSizeField<ItemType>(true, false, false, false) ,  new FileListView7.AttributesColumn<ItemType>(true, false, false, false) ,  new FileListView7.PathColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellPathField<ItemType>(true, true, false, false) ,  new FileListView7.ShellTagField<ItemType>(true, true, false, false) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true) ,  new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true) ,  new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true) ,  new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false) ,  new FileListView7.CodeCommandSet<ItemType>(true, false, false, false) ,  new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true) ,  new FileListView7.ChecksumColumn<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantA<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantB<ItemType>(false, false, false, false) ,  new FileListView7.CatalogVariantD<ItemType>(true, true, true, false) ,  new FileListView7.CatalogVariantF<ItemType>(true, true, true, false) ,  new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false) ,  new FileListView7.ArchiveColumn<ItemType>(true, true, false, true) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.ExtraColumn<ItemType>(false, false, false)}); } if (!DisableDefaultSort) { foreach (var existing in items) { item = existing; item.DisableDefaultSort = false; } if (ColumnSource != null) { foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { items.Add(item); break; } } } }; Items = items.ToArray();
            }
        } public class ShellTypeField<ItemType> : FileListView17.ImageColumnSet<ItemType>
        {
            /// <summary>
            /// Constructors forward to the image column-set base unchanged. The class overrides
            /// CloneUri rather than Clone.
            /// </summary>
            public ShellTypeField() : base() { }
            public ShellTypeField(bool enabled, bool sortable, bool hidden) : base(enabled, sortable, hidden) { }
            public ShellTypeField(bool enabled, bool sortable, bool groupable, bool hidden) : base(enabled, sortable, groupable, hidden) { }
            /// <summary>
            /// Returns a fresh ShellTypeField from the parameterless constructor, so per-instance
            /// flags are not copied.
            /// </summary>
            public override AppendResult CloneUri() { return new FileListView7.ShellTypeField<ItemType>(); }
            /// <summary>
            /// Builds the column list for the type field. Unlike the other lists, the first batch
            /// here has all eight first-group columns, because ShellTypeField is not one of them.
            /// ShellTypeField also never appears in any sibling's list.
            /// </summary>
            protected override void BuildColumns()
            {
                System.Collections.Generic.List<AppendResult> items;
                // Counting from the first batch of eight: 2 + 8 + 15 + 1 = 26 entries when
                // IsInitialized is true, or 27 with a GroupMarker from ColumnSource. When
                // IsInitialized is false it is 2, or 3 with a marker. DisableDefaultSort on the
                // type field itself decides whether the clearing loop and the marker lookup run at
                // all.
                AppendResult item; items = new System.Collections.Generic.List<AppendResult>(new AppendResult[]{ new FileListView7.FileIdSorter<ItemType>(false, false, false, false) ,  new FileListView7.InfoPlaceholderSorter<ItemType>(true, false, false, false) } ); if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.FileColumnSet<ItemType>(true, false, false, false) ,  new FileListView7.DateColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellSizeField<ItemType>(true, false, false, false) ,  new FileListView7.OwnerColumn<ItemType>(true, true, false, false) ,  new FileListView7.AttributesColumn<ItemType>(true, false, false, false) ,  new FileListView7.PathColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellPathField<ItemType>(true, true, false, false) ,  new FileListView7.ShellTagField<ItemType>(true, true, false, false) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true) ,  new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true) ,  new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true) ,  new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false) ,  new FileListView7.CodeCommandSet<ItemType>(true, false, false, false) ,  new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true) ,  new FileListView7.ChecksumColumn<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantA<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantB<ItemType>(false, false, false, false) ,  new FileListView7.CatalogVariantD<ItemType>(true, true, true, false) ,  new FileListView7.CatalogVariantF<ItemType>(true, true, true, false) ,  new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false) ,  new FileListView7.ArchiveColumn<ItemType>(true, true, false, true) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.ExtraColumn<ItemType>(false, false, false)}); } if (!DisableDefaultSort) { foreach (var existing in items) { item = existing; item.DisableDefaultSort = false; } if (ColumnSource != null) { foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { items.Add(item); break; } } } }; Items = items.ToArray();
            }
        } public class AttributesColumn<ItemType> : FileListView17.AuthorColumn<ItemType>
        {
            /// <summary>
            /// Constructors hand their flags to the author column base as given.
            /// </summary>
            public AttributesColumn() : base() { }
            public AttributesColumn(bool enabled, bool sortable, bool hidden) : base(enabled, sortable, hidden) { }
            public AttributesColumn(bool enabled, bool sortable, bool groupable, bool hidden) : base(enabled, sortable, groupable, hidden) { }
            /// <summary>
            /// Returns a new, default AttributesColumn. Callers needing the same flags must set
            /// them again.
            /// </summary>
            public override AppendResult Clone() { return new FileListView7.AttributesColumn<ItemType>(); }
            /// <summary>
            /// Builds the attributes column list. AttributesColumn itself is absent from the first
            /// batch, and the other seven first-group columns appear in their usual order.
            /// </summary>
            protected override void BuildColumns()
            {
                System.Collections.Generic.List<AppendResult> items;
                // Same layout as the other lists: 25 entries when initialized (2 sorters, 7
                // siblings, 15 command sets and views, 1 ExtraColumn), plus an optional
                // GroupMarker. The marker is only looked for when DisableDefaultSort is false.
                // Setting DisableDefaultSort to true skips both the clearing loop and the marker,
                // so the built entries keep whatever their constructors set.
                AppendResult item; items = new System.Collections.Generic.List<AppendResult>(new AppendResult[]{ new FileListView7.FileIdSorter<ItemType>(false, false, false, false) ,  new FileListView7.InfoPlaceholderSorter<ItemType>(true, false, false, false) } ); if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.FileColumnSet<ItemType>(true, false, false, false) ,  new FileListView7.DateColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellSizeField<ItemType>(true, false, false, false) ,  new FileListView7.OwnerColumn<ItemType>(true, true, false, false) ,  new FileListView7.PathColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellPathField<ItemType>(true, true, false, false) ,  new FileListView7.ShellTagField<ItemType>(true, true, false, false) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true) ,  new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true) ,  new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true) ,  new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false) ,  new FileListView7.CodeCommandSet<ItemType>(true, false, false, false) ,  new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true) ,  new FileListView7.ChecksumColumn<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantA<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantB<ItemType>(false, false, false, false) ,  new FileListView7.CatalogVariantD<ItemType>(true, true, true, false) ,  new FileListView7.CatalogVariantF<ItemType>(true, true, true, false) ,  new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false) ,  new FileListView7.ArchiveColumn<ItemType>(true, true, false, true) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.ExtraColumn<ItemType>(false, false, false)}); } if (!DisableDefaultSort) { foreach (var existing in items) { item = existing; item.DisableDefaultSort = false; } if (ColumnSource != null) { foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { items.Add(item); break; } } } }; Items = items.ToArray();
            }
        } public class PathColumn<ItemType> : FileListView17.AuthorSortColumn<ItemType>
        {
            /// <summary>
            /// Flags pass straight to the author-sort base. The three-flag overload omits
            /// groupable.
            /// </summary>
            public PathColumn() : base() { }
            public PathColumn(bool enabled, bool sortable, bool hidden) : base(enabled, sortable, hidden) { }
            public PathColumn(bool enabled, bool sortable, bool groupable, bool hidden) : base(enabled, sortable, groupable, hidden) { }
            /// <summary>
            /// Returns a blank PathColumn from the parameterless constructor rather than a copy of
            /// this one.
            /// </summary>
            public override AppendResult Clone() { return new FileListView7.PathColumn<ItemType>(); }
            /// <summary>
            /// Builds the path column list. The first batch drops PathColumn and keeps
            /// ShellPathField and ShellTagField at its end.
            /// </summary>
            protected override void BuildColumns()
            {
                System.Collections.Generic.List<AppendResult> items;
                // The two sorters are always present, so Items never ends up empty, even when
                // FileSystemSyncView is not initialized. With initialization the count is 25, and
                // the first GroupMarker from a non-null ColumnSource may make it 26.
                AppendResult item; items = new System.Collections.Generic.List<AppendResult>(new AppendResult[]{ new FileListView7.FileIdSorter<ItemType>(false, false, false, false) ,  new FileListView7.InfoPlaceholderSorter<ItemType>(true, false, false, false) } ); if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.FileColumnSet<ItemType>(true, false, false, false) ,  new FileListView7.DateColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellSizeField<ItemType>(true, false, false, false) ,  new FileListView7.OwnerColumn<ItemType>(true, true, false, false) ,  new FileListView7.AttributesColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellPathField<ItemType>(true, true, false, false) ,  new FileListView7.ShellTagField<ItemType>(true, true, false, false) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true) ,  new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true) ,  new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true) ,  new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false) ,  new FileListView7.CodeCommandSet<ItemType>(true, false, false, false) ,  new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true) ,  new FileListView7.ChecksumColumn<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantA<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantB<ItemType>(false, false, false, false) ,  new FileListView7.CatalogVariantD<ItemType>(true, true, true, false) ,  new FileListView7.CatalogVariantF<ItemType>(true, true, true, false) ,  new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false) ,  new FileListView7.ArchiveColumn<ItemType>(true, true, false, true) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.ExtraColumn<ItemType>(false, false, false)}); } if (!DisableDefaultSort) { foreach (var existing in items) { item = existing; item.DisableDefaultSort = false; } if (ColumnSource != null) { foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { items.Add(item); break; } } } }; Items = items.ToArray();
            }
        } public class ShellPathField<ItemType> : FileListView17.DoubleSortColumn<ItemType>
        {
            /// <summary>
            /// Constructors forward flags to the double-sort base.
            /// </summary>
            public ShellPathField() : base() { }
            public ShellPathField(bool enabled, bool sortable, bool hidden) : base(enabled, sortable, hidden) { }
            public ShellPathField(bool enabled, bool sortable, bool groupable, bool hidden) : base(enabled, sortable, groupable, hidden) { }
            /// <summary>
            /// Gives back a new ShellPathField with base defaults; this instance's settings are not
            /// reused.
            /// </summary>
            public override AppendResult Clone() { return new FileListView7.ShellPathField<ItemType>(); }
            /// <summary>
            /// Builds the shell path list. ShellPathField is left out of the first batch, so
            /// ShellTagField follows PathColumn directly.
            /// </summary>
            protected override void BuildColumns()
            {
                System.Collections.Generic.List<AppendResult> items;
                // The loop that clears DisableDefaultSort runs over every entry built so far,
                // including the two sorters, before any marker is added. The appended GroupMarker
                // comes from ColumnSource.Columns rather than being newly built. Totals are 25 or
                // 26 when initialized, and 2 or 3 when not.
                AppendResult item; items = new System.Collections.Generic.List<AppendResult>(new AppendResult[]{ new FileListView7.FileIdSorter<ItemType>(false, false, false, false) ,  new FileListView7.InfoPlaceholderSorter<ItemType>(true, false, false, false) } ); if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.FileColumnSet<ItemType>(true, false, false, false) ,  new FileListView7.DateColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellSizeField<ItemType>(true, false, false, false) ,  new FileListView7.OwnerColumn<ItemType>(true, true, false, false) ,  new FileListView7.AttributesColumn<ItemType>(true, false, false, false) ,  new FileListView7.PathColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellTagField<ItemType>(true, true, false, false) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true) ,  new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true) ,  new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true) ,  new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false) ,  new FileListView7.CodeCommandSet<ItemType>(true, false, false, false) ,  new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true) ,  new FileListView7.ChecksumColumn<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantA<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantB<ItemType>(false, false, false, false) ,  new FileListView7.CatalogVariantD<ItemType>(true, true, true, false) ,  new FileListView7.CatalogVariantF<ItemType>(true, true, true, false) ,  new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false) ,  new FileListView7.ArchiveColumn<ItemType>(true, true, false, true) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.ExtraColumn<ItemType>(false, false, false)}); } if (!DisableDefaultSort) { foreach (var existing in items) { item = existing; item.DisableDefaultSort = false; } if (ColumnSource != null) { foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { items.Add(item); break; } } } }; Items = items.ToArray();
            }
        } public class ShellTagField<ItemType> : FileListView17.ImageWidthColumn<ItemType>
        {
            /// <summary>
            /// Constructors forward to the image-width base unchanged.
            /// </summary>
            public ShellTagField() : base() { }
            public ShellTagField(bool enabled, bool sortable, bool hidden) : base(enabled, sortable, hidden) { }
            public ShellTagField(bool enabled, bool sortable, bool groupable, bool hidden) : base(enabled, sortable, groupable, hidden) { }
            /// <summary>
            /// Returns a default ShellTagField; flags from this instance are not copied.
            /// </summary>
            public override AppendResult Clone() { return new FileListView7.ShellTagField<ItemType>(); }
            /// <summary>
            /// Builds the shell tag list. ShellTagField is the one column dropped, so the first
            /// batch ends at ShellPathField.
            /// </summary>
            protected override void BuildColumns()
            {
                System.Collections.Generic.List<AppendResult> items;
                // Same order and guards as the sibling lists: 2 + 7 + 15 + 1 = 25 entries when
                // IsInitialized is true, plus at most one GroupMarker. A ColumnSource with no
                // GroupMarker in Columns leaves the count unchanged. The list is copied into a new
                // array for Items, so later changes to the local list would not reach Items.
                AppendResult item; items = new System.Collections.Generic.List<AppendResult>(new AppendResult[]{ new FileListView7.FileIdSorter<ItemType>(false, false, false, false) ,  new FileListView7.InfoPlaceholderSorter<ItemType>(true, false, false, false) } ); if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.FileColumnSet<ItemType>(true, false, false, false) ,  new FileListView7.DateColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellSizeField<ItemType>(true, false, false, false) ,  new FileListView7.OwnerColumn<ItemType>(true, true, false, false) ,  new FileListView7.AttributesColumn<ItemType>(true, false, false, false) ,  new FileListView7.PathColumn<ItemType>(true, false, false, false) ,  new FileListView7.ShellPathField<ItemType>(true, true, false, false) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.DocumentCommandSet<ItemType>(false, false, false, true) ,  new FileListView7.HiddenSizeColumn<ItemType>(false, false, false, true) ,  new FileListView7.HiddenDateColumn<ItemType>(true, false, false, true) ,  new FileListView7.SolutionCommandSet<ItemType>(true, true, true, false) ,  new FileListView7.CodeCommandSet<ItemType>(true, false, false, false) ,  new FileListView7.DesignerCommandSet<ItemType>(true, true, false, true) ,  new FileListView7.ChecksumColumn<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantA<ItemType>(false, false, true, false) ,  new FileListView7.CatalogVariantB<ItemType>(false, false, false, false) ,  new FileListView7.CatalogVariantD<ItemType>(true, true, true, false) ,  new FileListView7.CatalogVariantF<ItemType>(true, true, true, false) ,  new FileListView7.DetailViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.PreviewViewBuilder<ItemType>(true, true, false, false) ,  new FileListView7.DefaultColumnSet<ItemType>(true, true, false, false) ,  new FileListView7.ArchiveColumn<ItemType>(true, true, false, true) } ); } if (FileSystemSyncView.IsInitialized) { items.AddRange(new AppendResult[]{ new FileListView7.ExtraColumn<ItemType>(false, false, false)}); } if (!DisableDefaultSort) { foreach (var existing in items) { item = existing; item.DisableDefaultSort = false; } if (ColumnSource != null) { foreach (var candidate in ColumnSource.Columns) { item = candidate; if (item is GroupMarker) { items.Add(item); break; } } } }; Items = items.ToArray();
            }
        } public partial class DocumentCommandSet<ItemType> : FileListView10.DateSort<ItemType>
        {
            /// <summary>
            /// Flags go unchanged to the date-sort base from FileListView10. This type has no build
            /// override, so it keeps whatever list behaviour the base provides.
            /// </summary>
            public DocumentCommandSet() : base() { }
            public DocumentCommandSet(bool enabled, bool sortable, bool hidden) : base(enabled, sortable, hidden) { }
            public DocumentCommandSet(bool enabled, bool sortable, bool groupable, bool hidden) : base(enabled, sortable, groupable, hidden) { }
            /// <summary>
            /// Returns a new, default DocumentCommandSet through CreateEmpty. The flags of this
            /// instance do not carry over.
            /// </summary>
            public override AppendResult CreateEmpty() { return new FileListView7.DocumentCommandSet<ItemType>(); }
        }
    }
}
