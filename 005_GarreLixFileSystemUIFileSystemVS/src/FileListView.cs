/*
 * Pages file records from a record mapper into SortableFileList pages held in loadedPages, and
 * exposes the list through dependency properties and routed commands. TryLoadPages builds fully
 * populated pages in one pass. TryScanPages only stores each page's record sequence and resume
 * point, and leaves AddPage to turn those records into items later. Both resume from the Storage
 * entry of the last loaded page and share a static itemCache, keyed by record label, which keeps
 * one item object per pinned record across all instances; FindItem4 and AttachRecord look up
 * single records through the same mapper. The nested query classes turn audio column names into
 * column references of the form t0.<Path><column>.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB 
{ 
    public partial class FileListView : DependencyObject, IPagedDocument
    {
        public static readonly DependencyProperty FilterProperty = DependencyProperty.Register("Filter", typeof (string ), typeof (FileListView), new UIPropertyMetadata(null));
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof (string ), typeof (FileListView), new UIPropertyMetadata(null));
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof (string ), typeof (FileListView), new UIPropertyMetadata(null));
        /// <summary>
        /// The change callback pushes each new value into the PageCount member, which both loaders
        /// compare with loadedPages.Count to decide when enough pages exist.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof (int ), typeof (FileListView), new UIPropertyMetadata(0
            , (o, e) => 
            {
                (o as FileListView).PageCount = (int)e.NewValue;
            }));
        /// <summary>
        /// Defaults to true, so new pages sort ascending on PageNumber unless this is set to false.
        /// </summary>
        public static readonly DependencyProperty IsAscendingProperty = DependencyProperty.Register("IsAscending", typeof (bool ), typeof (FileListView), new UIPropertyMetadata(true));

        /// <summary>
        /// RoutedCommand objects carry no logic of their own; what each command does is decided by
        /// the command bindings that handle it.
        /// </summary>
        public static readonly RoutedCommand LoadPagesCommand = new RoutedCommand("LoadPagesCommand", typeof(FileListView));
        public static readonly RoutedCommand ReloadPagesCommand = new RoutedCommand("ReloadPagesCommand", typeof(FileListView));
        public static readonly RoutedCommand ClearPagesCommand = new RoutedCommand("ClearPagesCommand", typeof(FileListView));
        public static readonly RoutedCommand SelectPageCommand = new RoutedCommand("SelectPageCommand", typeof(FileListView));
        public static readonly RoutedCommand ExportPagesCommand = new RoutedCommand("ExportPagesCommand", typeof(FileListView));

        /// <summary>
        /// Loads up to pageLimit fully built pages after the last loaded one. True tells the caller
        /// to call again: either the mapper could not finish (completed is false) or a whole batch
        /// was loaded and fewer than maxPages exist. False means there is nothing more to do: no
        /// mapper, PageCount reached, no records left, or a short page marked the end of the data.
        /// </summary>
        private bool TryLoadPages(out bool completed)
        {
            // Set first so every early return reports a finished enumeration; only the mapper call
            // below can turn it false.
            completed = true;
            // Loading needs a record mapper, also when the sync view is initialized, because the
            // loop below calls RecordMapper.
            if (RecordMapper == null)
                return false;
            // Stops when the number of loaded pages already equals PageCount.
            if (loadedPages.Count == PageCount)
                return false;
            Data.FileSystemVShellDB.IFileEntry last = null;
            // Continuation starts after the final entry of the last page, kept in Storage, since a
            // scanned page has no focused item. With no pages loaded yet, last stays null and
            // enumeration starts from the beginning.
            if (loadedPages != null && loadedPages.Count > 0)
                last = loadedPages[loadedPages.Count - 1].Storage;
            int count = 0;
            // Each pass builds one page, and count limits a single call to pageLimit pages; with
            // pageLimit 3, a call adds at most three pages before returning.
            while (count < pageLimit)
            {
                List<Data.FileSystemVShellDB.IFileEntry> entries = new List<Data.FileSystemVShellDB.IFileEntry>();
                // Each pass restarts enumeration after last, and last then moves to the final
                // entry of the page just built, so consecutive pages do not overlap.
                IEnumerable<Data.FileSystemVShellDB.AudioRecord> records = RecordMapper.Enumerate(last, out completed);
                // The mapper could not finish, so this returns true with completed false so that
                // the caller retries; pages built so far stay in loadedPages.
                if (!completed)
                    return true;
                // Caps the page at CurrentPageIndex records; with CurrentPageIndex 0 the page is
                // empty and loading ends at the next check.
                records = records.Take(CurrentPageIndex);
                foreach (Data.FileSystemVShellDB.AudioRecord record in records)
                    entries.Add(record);
                // No records after last means the data is exhausted, and nothing is added.
                if (entries.Count == 0)
                    return false;
                SortableFileList page = new SortableFileList();
                page.IsLoaded = true;
                // A page's PageCount holds its zero-based position, the number of pages before it,
                // so the first page gets 0.
                page.PageCount = loadedPages.Count;
                last = entries[entries.Count - 1];
                page.SortColumn = PageNumber;
                // Each page starts sorted on PageNumber in the direction that IsAscending gives.
                page.PendingSortDirections[PageNumber] = IsAscending ? SortableFileList.SortDirection.Ascending : SortableFileList.SortDirection.Descending;
                page.ItemAdded = CurrentFolder;
                page.Owner = this;
                // Focused and anchor items are fresh wrappers of the last and first entries, not
                // the cached or listed objects, and are taken before shortcut entries are filtered
                // out.
                page.FocusedItem = CreateItem(last);
                page.AnchorItem = CreateItem(entries[0]);
                page.Items = new ObservableCollection<FileEntry4>();
                FileEntry4 vd;
                foreach (Data.FileSystemVShellDB.IFileEntry entry in entries)
                {
                    // Pinned entries reuse one wrapper per label from the static cache, with its
                    // Entry updated, so the same object keeps standing for that label across pages
                    // and reloads; other entries get a new wrapper on every load.
                    if (((Data.FileSystemVShellDB.RecordBase)entry).IsPinned)
                    {
                        if (itemCache.TryGetValue(entry.Label.ToString(), out vd))
                            vd.Entry = entry;
                        else
                        {
                            vd = CreateItem(entry);
                            itemCache.Add(entry.Label.ToString(), vd);
                        }
                    }
                    else
                        vd = CreateItem(entry);
                    // Every wrapper, cached ones included, is repointed to this page and the
                    // current mapper, so a pinned item belongs to the page that loaded it most
                    // recently.
                    vd.page = page;
                    vd.Source = RecordMapper;
                    // Shortcut entries still move last forward and count toward the page size, but
                    // they are not listed.
                    if (!vd.IsShortcutData)
                        page.Items.Add(vd);
                }
                // Only the first page also lists the shared items, skipping shortcuts and items
                // already present, and it keeps the full shared list as its secondary sort source.
                if (page.PageCount == 0 && sharedItems != null)
                {
                    page.SortedItemsSecondary = sharedItems;
                    foreach (FileEntry4 shared in sharedItems)
                    {
                        if (!shared.IsShortcutData && !page.Items.Contains(shared))
                            page.Items.Add(shared);
                    }
                }
                loadedPages.Add(page);
                // Storage keeps the final entry as the resume point for the next call.
                page.Storage = last;
                count++;
                // A page shorter than minItemsPerPage is taken as the end of the data; with
                // minItemsPerPage 50, a page of 12 entries is kept but loading stops.
                if (entries.Count < minItemsPerPage)
                    return false;
            }
            // True only when a whole batch was built and room for more pages remains; with
            // pageLimit 3 and maxPages 10, ending the batch at 9 pages returns true, and at 10
            // pages returns false.
            return count == pageLimit && loadedPages.Count < maxPages;
        }

        /// <summary>
        /// Pages the same way as TryLoadPages, but each page only keeps its record sequence and
        /// resume point; AddPage creates the items later, and IsLoaded stays false here so that it
        /// will.
        /// </summary>
        private bool TryScanPages(out bool completed)
        {
            completed = true;
            if (RecordMapper == null)
                return false;
            if (loadedPages.Count == PageCount)
                return false;
            Data.FileSystemVShellDB.IFileEntry last = null;
            if (loadedPages != null && loadedPages.Count > 0)
                last = loadedPages[loadedPages.Count - 1].Storage;
            int count = 0;
            while (count < pageLimit)
            {
                int found = 0;
                SortableFileList page = CreatePage();
                IEnumerable<Data.FileSystemVShellDB.AudioRecord> records = RecordMapper.Enumerate(last, out completed);
                if (!completed)
                    return true;
                // Same CurrentPageIndex cap as in TryLoadPages.
                records = records.Take(CurrentPageIndex);
                // FirstOrDefault starts its own enumeration of records, so the sequence is read
                // here, again by the loop below, and once more in AddPage.
                if (records.FirstOrDefault() == null)
                    return false;
                // The page keeps the capped sequence itself rather than a list of its records, and
                // AddPage enumerates it when the page is filled.
                page.Records = records;
                // The records are walked here only to find the resume point and the page size.
                foreach (Data.FileSystemVShellDB.AudioRecord record in records)
                {
                    last = record;
                    found++;
                }
                // Blocks until the page is set up and appended on the dispatcher thread, so
                // loadedPages.Count is already updated when the next pass takes its position.
                InitializePage(page);
                // Set on the calling thread after the page is already in loadedPages.
                page.Storage = last;
                count++;
                // A short page ends scanning, as in TryLoadPages.
                if (found < minItemsPerPage)
                    return false;
            }
            return count == pageLimit && loadedPages.Count < maxPages;
        }

        /// <summary>
        /// Builds the page on the thread that owns this object's Dispatcher; from any other thread
        /// it re-invokes itself there synchronously and returns that result.
        /// </summary>
        private SortableFileList CreatePage()
        {
            if (!this.Dispatcher.CheckAccess())
                return (SortableFileList)this.Dispatcher.Invoke(new CreatePageHandler(CreatePage));
            return new SortableFileList();
        }

        /// <summary>
        /// Sets the page's position, sort state, folder and owner, gives it an empty item list and
        /// appends it, always on the dispatcher thread; from another thread it re-invokes itself
        /// there and waits.
        /// </summary>
        private void InitializePage(SortableFileList page)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ItemAction(InitializePage), page);
                return;
            }
            // The position is read just before the append, so it equals the page's index in
            // loadedPages.
            page.PageCount = loadedPages.Count;
            page.SortColumn = PageNumber;
            page.PendingSortDirections[PageNumber] = IsAscending ? SortableFileList.SortDirection.Ascending : SortableFileList.SortDirection.Descending;
            page.ItemAdded = CurrentFolder;
            page.Owner = this;
            page.Items = new ObservableCollection<FileEntry4>();
            loadedPages.Add(page);
        }
    
        /// <summary>
        /// FileEntry12 records become DirectoryItem wrappers; every other record becomes a plain
        /// FileEntry4.
        /// </summary>
        public static FileEntry4 CreateItem(Data.FileSystemVShellDB.IFileEntry entry)
        {
            if (entry is Data.FileSystemVShellDB.FileEntry12)
                return new DirectoryItem(entry);
            else
                return new FileEntry4(entry);
        }

        /// <summary>
        /// Fills a page left by TryScanPages from its stored records, only once: IsLoaded is set
        /// before any other check, so a page with no Records is marked loaded and stays empty.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if (page.IsLoaded) return;
            SortableFileList p = page as SortableFileList;
            p.IsLoaded = true;
            List<Data.FileSystemVShellDB.IFileEntry> entries = new List<Data.FileSystemVShellDB.IFileEntry>();
            if (p.Records == null) return;
            foreach (Data.FileSystemVShellDB.AudioRecord fd in p.Records)
                entries.Add(fd);
            FileEntry4 vd;
            foreach (Data.FileSystemVShellDB.IFileEntry d in entries)
            {
                // Same pinned-item caching and page assignment as TryLoadPages.
                if (((Data.FileSystemVShellDB.RecordBase)d).IsPinned)
                {
                    if (itemCache.TryGetValue(d.Label.ToString(), out vd))
                        vd.Entry = d;
                    else
                    {
                        vd = CreateItem(d);
                        itemCache.Add(d.Label.ToString(), vd);
                    }
                }
                else
                    vd = CreateItem(d);
                vd.page = p;
                vd.Source = RecordMapper;
                if (!vd.IsShortcutData)
                    p.Items.Add(vd);
            }
            // Anchor and focus come from the listed wrappers, so unlike TryLoadPages they skip
            // shortcuts and can be cached objects; the shared items added below never become
            // anchor or focus.
            if (p.Items.Count > 0)
            {
                p.AnchorItem = p.Items[0];
                p.FocusedItem = p.Items[p.Items.Count - 1];
            }
            // On the first page only, the shared items are merged as in TryLoadPages.
            if (p.PageCount == 0 && sharedItems != null)
            {
                p.SortedItemsSecondary = sharedItems;
                foreach (FileEntry4 vf in sharedItems)
                {
                    vd = vf;
                    if (!vd.IsShortcutData && !p.Items.Contains(vd))
                        p.Items.Add(vd);
                }
            }
        }

        /// <summary>
        /// Binds an existing item to the mapper's record for label. Source is set whenever a mapper
        /// exists, but Entry changes only when the record is found; with no mapper, nothing
        /// happens.
        /// </summary>
        public void AttachRecord(FileEntry4 item, string label)
        {
            // Read once into a local so that every use sees the same mapper.
            FileListView10.ColumnFilter t = RecordMapper;
            if (t != null)
            {
                Data.FileSystemVShellDB.IFileEntry pf = t.FindRecord(label);
                if (pf != null)
                    item.Entry = pf;
                item.Source = t;
            }
        }

        /// <summary>
        /// Returns the single wrapper for the record with this label, or null when there is no
        /// mapper or no such record. Unlike the page loaders, it caches the wrapper whether or not
        /// the record is pinned, keyed by the record's own label.
        /// </summary>
        public FileEntry4 FindItem4(string label)
        {
            FileListView10.ColumnFilter t = RecordMapper;
            if (t == null) return null;
            Data.FileSystemVShellDB.IFileEntry of = t.FindRecord(label);
            if (of != null)
            {
                FileEntry4 s;
                if (itemCache.TryGetValue(of.Label.ToString(), out s))
                    s.Entry = of;
                else
                {
                    s = CreateItem(of);
                    itemCache.Add(of.Label.ToString(), s);
                }
                s.Source = t;
                return s;
            }
            return null;
        }

        /// <summary>
        /// Ignores autoSave and drops every cached wrapper. Because the cache is static, this
        /// affects all FileListView instances, and later loads create new wrappers for pinned
        /// records.
        /// </summary>
        public void SetAutoSave(bool autoSave)
        {
            itemCache.Clear();
        }

        static FilterExpression sharedExpression = null;
        /// <summary>
        /// Static, so every FileListView shares it; keys are Label.ToString() of the record.
        /// </summary>
        private static Dictionary<string, FileEntry4> itemCache = new Dictionary<string, FileEntry4>();

        /// <summary>
        /// A query node that adds nothing of its own: matching by name yields an empty string, and
        /// matching or building by node defers to the parent node's query, adding one to counter on
        /// the way.
        /// </summary>
        public class EmptyFilterClause : IQueryCopy
        {
            public override string FilterKey { get { return "_602201007"; } }
            public override string FilterLabel { get { return "_602201007"; } }
            /// <summary>
            /// Returns no child node.
            /// </summary>
            public override FilterExpression CreateNode()
            {
                return null;
            }

            private FileNode[] expressionParts = null;

            public EmptyFilterClause(FileNode[] parts)
            {
                expressionParts = parts;
            }

            /// <summary>
            /// The clone gets the same parts array and a copy of ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileListView.EmptyFilterClause(expressionParts) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Always reports a value and a finished match, with an empty result.
            /// </summary>
            public override string Match(Data.FileSystemVShellDB.RecordBase item, string Name, ref int counter, ref bool usesColumn, out bool hasValue, out bool completed)
            {
                completed = true;
                hasValue = true;
                counter++;
                return "";
            }

            public override string Match(Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int counter, ref bool usesColumn, out bool hasValue, out bool completed)
            {
                counter++;
                // Requires node.Parent and its Query to be set; the parent's query then handles
                // the parent node in place of this one.
                return node.Parent.Query.Match(item, node.Parent, ref counter, ref usesColumn, out hasValue, out completed);
            }

            public override string BuildClause(Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int counter, ref bool usesColumn, out bool hasValue, out bool completed)
            {
                counter++;
                return node.Parent.Query.BuildClause(item, node.Parent, Prefix, ref counter, ref usesColumn, out hasValue, out completed);
            }
        }

        /// <summary>
        /// Maps audio column names to column references under alias t0 with this query's Path, and
        /// reports through hasValue when the resolved record lacks the value; unknown names go to
        /// the base class.
        /// </summary>
        public abstract class FileQueryBase<TypeName> : FileListView9.FileQueryBase<TypeName> where TypeName : Data.FileSystemVShellDB.IFileEntry
        {
            public override string FilterKey { get { return "_602201007"; } }
            public override string FilterLabel { get { return "_602201007"; } }
            public FileQueryBase()
            {
            }

            /// <summary>
            /// Child nodes of this query are AudioCriteria.
            /// </summary>
            public override FilterExpression CreateNode()
            {
                return new AudioCriteria();
            }

            /// <summary>
            /// Resolves the record without an indirect relation. For a known column, usesColumn
            /// becomes true even when the value is missing, in which case the result is the text
            /// null and hasValue is false; with Path empty and a title present, AudioTitle gives
            /// t0.AudioTitle. Counter is left to the base class.
            /// </summary>
            public override string Match(Data.FileSystemVShellDB.RecordBase item, string Name, ref int counter, ref bool usesColumn, out bool hasValue, out bool completed)
            {
                hasValue = true;
                completed = true;
                TypeName t = ResolveItem(item, false);
                switch (Name)
                {
                    // FileID has no missing-value check and always names the column.
                    case "FileID":
                        usesColumn = true;
                        return "t0." + this.Path + "FileID";
                    case "AudioTitle":
                        usesColumn = true;
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioTitle == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "t0." + this.Path + "AudioTitle";
                    case "AudioAlbum":
                        usesColumn = true;
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioAlbum == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "t0." + this.Path + "AudioAlbum";
                    case "AudioGenre":
                        usesColumn = true;
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioGenre == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "t0." + this.Path + "AudioGenre";
                    case "AudioAuthor":
                        usesColumn = true;
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioAuthor == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "t0." + this.Path + "AudioAuthor";
                    case "AudioLength":
                        usesColumn = true;
                        if (!(t as Data.FileSystemVShellDB.AudioRecord).AudioLength.HasValue)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "t0." + this.Path + "AudioLength";
                    // Names are compared exactly, so this case matches only this spelling, which
                    // is also the record property used.
                    case "AduioTrackNumber":
                        usesColumn = true;
                        if (!(t as Data.FileSystemVShellDB.AudioRecord).AduioTrackNumber.HasValue)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "t0." + this.Path + "AduioTrackNumber";
                    case "AudioAlbumAuthor":
                        usesColumn = true;
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioAlbumAuthor == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "t0." + this.Path + "AudioAlbumAuthor";
                    case "AudioBitRate":
                        usesColumn = true;
                        if (!(t as Data.FileSystemVShellDB.AudioRecord).AudioBitRate.HasValue)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "t0." + this.Path + "AudioBitRate";
                    case "AudioPicture":
                        usesColumn = true;
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioPicture == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "t0." + this.Path + "AudioPicture";
                    case "AudioYear":
                        usesColumn = true;
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioYear == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        return "t0." + this.Path + "AudioYear";
                    default:
                        return base.Match(item, Name, ref counter, ref usesColumn, out hasValue, out completed);
                }
            }

            /// <summary>
            /// Matching by node means building the clause with the t0 prefix.
            /// </summary>
            public override string Match(Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int counter, ref bool usesColumn, out bool hasValue, out bool completed)
            {
                return BuildClause(item, node, true, ref counter, ref usesColumn, out hasValue, out completed);
            }

            /// <summary>
            /// Works like Match by name, but the column comes from node.Name, the record resolves
            /// through an indirect relation when node.Relation is indirect, and Prefix false drops
            /// the t0 part; with Path empty, Prefix false and an album present, AudioAlbum gives
            /// AudioAlbum.
            /// </summary>
            public override string BuildClause(Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int counter, ref bool usesColumn, out bool hasValue, out bool completed)
            {
                hasValue = true;
                completed = true;
                TypeName t = ResolveItem(item, node.Relation != null && node.Relation.IsIndirect);
                switch (node.Name)
                {
                    case "FileID":
                        usesColumn = true;
                        if (Prefix)
                            return "t0." + this.Path + "FileID";
                        else
                            return this.Path + "FileID";
                    case "AudioTitle":
                        usesColumn = true;
                        // The missing-value check comes first, so null is returned whatever Prefix
                        // is.
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioTitle == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        if (Prefix)
                            return "t0." + this.Path + "AudioTitle";
                        else
                            return this.Path + "AudioTitle";
                    case "AudioAlbum":
                        usesColumn = true;
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioAlbum == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        if (Prefix)
                            return "t0." + this.Path + "AudioAlbum";
                        else
                            return this.Path + "AudioAlbum";
                    case "AudioGenre":
                        usesColumn = true;
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioGenre == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        if (Prefix)
                            return "t0." + this.Path + "AudioGenre";
                        else
                            return this.Path + "AudioGenre";
                    case "AudioAuthor":
                        usesColumn = true;
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioAuthor == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        if (Prefix)
                            return "t0." + this.Path + "AudioAuthor";
                        else
                            return this.Path + "AudioAuthor";
                    case "AudioLength":
                        usesColumn = true;
                        if (!(t as Data.FileSystemVShellDB.AudioRecord).AudioLength.HasValue)
                        {
                            hasValue = false;
                            return "null";
                        }
                        if (Prefix)
                            return "t0." + this.Path + "AudioLength";
                        else
                            return this.Path + "AudioLength";
                    case "AduioTrackNumber":
                        usesColumn = true;
                        if (!(t as Data.FileSystemVShellDB.AudioRecord).AduioTrackNumber.HasValue)
                        {
                            hasValue = false;
                            return "null";
                        }
                        if (Prefix)
                            return "t0." + this.Path + "AduioTrackNumber";
                        else
                            return this.Path + "AduioTrackNumber";
                    case "AudioAlbumAuthor":
                        usesColumn = true;
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioAlbumAuthor == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        if (Prefix)
                            return "t0." + this.Path + "AudioAlbumAuthor";
                        else
                            return this.Path + "AudioAlbumAuthor";
                    case "AudioBitRate":
                        usesColumn = true;
                        if (!(t as Data.FileSystemVShellDB.AudioRecord).AudioBitRate.HasValue)
                        {
                            hasValue = false;
                            return "null";
                        }
                        if (Prefix)
                            return "t0." + this.Path + "AudioBitRate";
                        else
                            return this.Path + "AudioBitRate";
                    case "AudioPicture":
                        usesColumn = true;
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioPicture == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        if (Prefix)
                            return "t0." + this.Path + "AudioPicture";
                        else
                            return this.Path + "AudioPicture";
                    case "AudioYear":
                        usesColumn = true;
                        if ((t as Data.FileSystemVShellDB.AudioRecord).AudioYear == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        if (Prefix)
                            return "t0." + this.Path + "AudioYear";
                        else
                            return this.Path + "AudioYear";
                    // Any other name is handled by the base class.
                    default:
                        return base.BuildClause(item, node, Prefix, ref counter, ref usesColumn, out hasValue, out completed);
                }
            }
        }

        public partial class NameSortedFilter<ItemType> : FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Static, so each closed generic type has one pair shared by all of its instances.
            /// </summary>
            private static Func<ItemType, string> keySelector = null;
            private static Func<ItemType, string> nameSelector = null;
            /// <summary>
            /// The name list given at construction.
            /// </summary>
            protected string[] NameFilters = null;

            public NameSortedFilter(string[] names)
            {
                NameFilters = names;
            }

            /// <summary>
            /// The clone gets the same names array and a copy of ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileListView.NameSortedFilter<ItemType>(NameFilters) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
