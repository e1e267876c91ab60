/*
 * Builds a filter expression from the per-column filter inputs, applies it to SourceTemplate, and
 * keeps the loaded items split into pages with a visible window over them. Column changes arrive
 * in _2131482015, which validates numeric and date input and calls BuildFilter. A successfully
 * parsed expression is assigned to Mode, whose setter stores it in ScrollState and calls Reload;
 * Reload clears the pages and recomputes PageCountProperty. Edits are tracked in pendingRows
 * (items kept while no page is current), each page's DescendingItems (items passed to QueueInsert
 * on commit) and pendingGroups (items marked for deletion), and CommitChanges and RevertChanges
 * settle them. Pages live in rows and the visible window in groups; MovePages, LoadRange and
 * AddPages shift that window, running on the Dispatcher thread where needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemVShellView : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Joins the FilterExpression text of every column that is active and not empty with "
        /// &amp;&amp; ", parses the result, and assigns it to Mode only if parsing succeeds. An
        /// invalid string leaves the previous Mode in place. When no column contributes, Mode is
        /// cleared. Changed is raised in every case, whether or not Mode moved.
        /// </summary>
        private void BuildFilter()
        {
            string cs = "";

            if(AudioTitleColumn.IsActive && !audioTitleColumn.IsEmpty)
                cs += audioTitleColumn.FilterExpression + " && ";

            if(AudioAlbumColumn.IsActive && !audioAlbumColumn.IsEmpty)
                cs += audioAlbumColumn.FilterExpression + " && ";

            if(AudioGenreColumn.IsActive && !audioGenreColumn.IsEmpty)
                cs += audioGenreColumn.FilterExpression + " && ";

            if(AudioAuthorColumn.IsActive && !audioAuthorColumn.IsEmpty)
                cs += audioAuthorColumn.FilterExpression + " && ";

            if(AudioLengthColumn.IsActive && !audioLengthColumn.IsEmpty)
                cs += audioLengthColumn.FilterExpression + " && ";

            if(AudioYearColumn.IsActive && !audioYearColumn.IsEmpty)
                cs += audioYearColumn.FilterExpression + " && ";

            if(NameOfFileColumn.IsActive && !nameOfFileColumn.IsEmpty)
                cs += nameOfFileColumn.FilterExpression + " && ";

            if(FileSizeColumn.IsActive && !fileSizeColumn.IsEmpty)
                cs += fileSizeColumn.FilterExpression + " && ";

            if(FileExtColumn.IsActive && !fileExtColumn.IsEmpty)
                cs += fileExtColumn.FilterExpression + " && ";

            if(CreateTimeColumn.IsActive && !createTimeColumn.IsEmpty)
                cs += createTimeColumn.FilterExpression + " && ";

            if(LastWriteColumn.IsActive && !lastWriteColumn.IsEmpty)
                cs += lastWriteColumn.FilterExpression + " && ";

            // cs is non-empty exactly when at least one column contributed an expression.
            if(!string.IsNullOrWhiteSpace(cs))
            {
                // Every contribution ends in " && ", so trimming trailing spaces and ampersands
                // removes the last separator: with two expressions A and B, "A && B && " becomes
                // "A && B". The trim works on characters, so any space or '&' at the very end of
                // the last expression is removed as well.
                cs = cs.TrimEnd(" &".ToCharArray());

                VShellDbFileFilter expression = new VShellDbFileFilter();

                // current walks a successor chain that starts at the root expression. Each
                // ParseToken call returns the tokens it read, and the first token's Successor
                // names the expression that parses next.
                FilterExpression current = expression;
                List<QueryToken> expressions = new List<QueryToken>();
                List<QueryToken> opExpressions = null;

                QueryToken query = new RootToken();

                int i = 0;

                int length = 0;

                // Leading whitespace is skipped so that i starts at the first real character.
                QueryParser.SkipWhitespace(0, cs, null, true, ref length);

                i += length;

                // QueryToken.Mode is set on the type, so strict parsing applies to every parse
                // that follows, not only to this one.
                QueryToken.Mode = QueryToken.ParseMode.Strict;

                int prioritized;

                bool stop = false;

                // The loop ends when the text is consumed, when a token fails to parse, or when
                // the successor chain reaches null.
                while(i < cs.Length && !stop && current != null)
                {
                    if(current.ParseToken(i, cs, query, out length, out opExpressions, out prioritized))
                    {
                        expressions.AddRange(opExpressions);
                        // The next read starts right after the last token returned: its Offset
                        // plus the length reported by ParseToken.
                        i = opExpressions[opExpressions.Count - 1].Offset + length;

                        // stop is still false at this point, so current always becomes the first
                        // token's Successor.
                        current = stop ? null : opExpressions[0].Successor;
                    }
                    else
                    {
                        // One failed token abandons the whole expression; setting expression to
                        // null keeps the check below from applying a half-parsed filter.
                        stop = true;
                        expression = null;
                    }
                }

                // The new filter is accepted only when the chain is back on the root expression
                // and that expression reports itself active; otherwise Mode is left unchanged.
                // current can equal expression after the loop only when i has reached the end of
                // the text, so a chain that stops early on null is rejected.
                if(expression != null && current == expression && expression.IsActive)
                {
                    // The old filter is removed from SourceTemplate before the Mode setter stores
                    // the new one and reloads; after the assignment the old expression is no
                    // longer reachable through Mode.
                    if(Mode != null)
                        SourceTemplate.RemoveFilter(Mode);
                    Mode = expression;
                }
            }
            else
                Mode = null;

            if(Changed != null)
                Changed();
        }

        /// <summary>
        /// Resets every column to an active, empty filter with no rule. It then clears Mode, which
        /// reloads with no filter and sets Title to an empty string, and raises Changed.
        /// </summary>
        public void Flush()
        {
            // Notifications are suppressed while the columns are reset, so the individual
            // assignments do not each trigger a filter rebuild through _2131482015. They
            // must be re-enabled before Mode is cleared.
            FilterCriterion.SuppressNotifications = true;
            AudioTitleColumn.FilterValue = "";
            audioTitleColumn.SelectedRule = null;
            audioTitleColumn.IsActive = true;
            audioTitleColumn.IsEmpty = true;
            AudioAlbumColumn.FilterValue = "";
            audioAlbumColumn.SelectedRule = null;
            audioAlbumColumn.IsActive = true;
            audioAlbumColumn.IsEmpty = true;
            AudioGenreColumn.FilterValue = "";
            audioGenreColumn.SelectedRule = null;
            audioGenreColumn.IsActive = true;
            audioGenreColumn.IsEmpty = true;
            AudioAuthorColumn.FilterValue = "";
            audioAuthorColumn.SelectedRule = null;
            audioAuthorColumn.IsActive = true;
            audioAuthorColumn.IsEmpty = true;
            AudioLengthColumn.FilterValue = "";
            audioLengthColumn.SelectedRule = null;
            audioLengthColumn.IsActive = true;
            audioLengthColumn.IsEmpty = true;
            AudioYearColumn.FilterValue = "";
            audioYearColumn.SelectedRule = null;
            audioYearColumn.IsActive = true;
            audioYearColumn.IsEmpty = true;
            NameOfFileColumn.FilterValue = "";
            nameOfFileColumn.SelectedRule = null;
            nameOfFileColumn.IsActive = true;
            nameOfFileColumn.IsEmpty = true;
            FileSizeColumn.FilterValue = "";
            fileSizeColumn.SelectedRule = null;
            fileSizeColumn.IsActive = true;
            fileSizeColumn.IsEmpty = true;
            FileExtColumn.FilterValue = "";
            fileExtColumn.SelectedRule = null;
            fileExtColumn.IsActive = true;
            fileExtColumn.IsEmpty = true;
            CreateTimeColumn.FilterValue = "";
            createTimeColumn.SelectedRule = null;
            createTimeColumn.IsActive = true;
            createTimeColumn.IsEmpty = true;
            LastWriteColumn.FilterValue = "";
            lastWriteColumn.SelectedRule = null;
            lastWriteColumn.IsActive = true;
            lastWriteColumn.IsEmpty = true;
            FilterCriterion.SuppressNotifications = false;
            Mode = null;

            if(Changed != null)
                Changed();
        }

        /// <summary>
        /// Handles a change on one of the filter columns. Text columns rebuild the filter at once.
        /// The length, size, creation-time and last-write columns first validate FilterValue
        /// against their value type, set IsActive and Display from the result, and rebuild only
        /// when the value is valid or the column is empty. A sender that matches no column is
        /// ignored.
        /// </summary>
        private void _2131482015(FilterCriterion sender)
        {
            if(sender == audioTitleColumn)
            {
                BuildFilter();
                return;
            }
            if(sender == audioAlbumColumn)
            {
                BuildFilter();
                return;
            }
            if(sender == audioGenreColumn)
            {
                BuildFilter();
                return;
            }
            if(sender == audioAuthorColumn)
            {
                BuildFilter();
                return;
            }
            if(sender == audioLengthColumn)
            {
                // With no rule, or with a rule whose name does not contain "range" (an ordinal,
                // case-sensitive match), the value must be blank or a single TimeSpan. With a
                // range rule, a blank value also counts as active.
                if(sender.SelectedRule == null || !sender.SelectedRule.RuleName.Contains("range"))
                {
                    TimeSpan outValue;
                    // A blank value counts as valid, so clearing the box re-enables the column;
                    // TryParse reads the value in the current culture.
                    audioLengthColumn.IsActive = string.IsNullOrWhiteSpace(audioLengthColumn.FilterValue) || TimeSpan.TryParse(audioLengthColumn.FilterValue, out outValue);
                }
                else
                    if(!string.IsNullOrWhiteSpace(audioLengthColumn.FilterValue))
                {
                    // A range is two values split on commas. "0:01:00,0:05:00" gives two parts
                    // that both parse, so the column stays active. "0:01:00" alone gives one part
                    // and "1,2,3" gives three, and both turn the column inactive.
                    string[] numbers = audioLengthColumn.FilterValue.Split(',');
                    if(numbers.Length != 2)
                        audioLengthColumn.IsActive = false;
                    else
                    {
                        TimeSpan outValue;
                        bool conversionError = false;
                        // The loop stops at the first part that fails, so conversionError is true
                        // if either part fails and false only if both parse.
                        foreach(string item in numbers)
                        {
                            conversionError = !TimeSpan.TryParse(item, out outValue);
                            if(conversionError)
                                break;
                        }
                        audioLengthColumn.IsActive = !conversionError;
                    }
                }
                else
                    audioLengthColumn.IsActive = true;

                // Display holds the QueryValueErrorMsgWord text only while the value is invalid;
                // null clears it once the value is fixed.
                audioLengthColumn.Display = audioLengthColumn.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;

                // An active or empty column rebuilds the filter. An inactive, non-empty one does
                // not, so the previous Mode stays applied while the input is wrong.
                if(sender.IsActive || sender.IsEmpty)
                {
                    BuildFilter();
                }

                return;
            }
            if(sender == audioYearColumn)
            {
                BuildFilter();
                return;
            }
            if(sender == nameOfFileColumn)
            {
                BuildFilter();
                return;
            }
            if(sender == fileSizeColumn)
            {
                // Same rules as the length column, using long parsing: "100,2000" is a valid
                // range, while "abc", or "100" under a range rule, is not. long.TryParse accepts
                // surrounding spaces and a leading sign in each part.
                if(sender.SelectedRule == null || !sender.SelectedRule.RuleName.Contains("range"))
                {
                    long outValueLong;
                    fileSizeColumn.IsActive = string.IsNullOrWhiteSpace(fileSizeColumn.FilterValue) || long.TryParse(fileSizeColumn.FilterValue, out outValueLong);
                }
                else
                    if(!string.IsNullOrWhiteSpace(fileSizeColumn.FilterValue))
                {
                    string[] numbers = fileSizeColumn.FilterValue.Split(',');
                    if(numbers.Length != 2)
                        fileSizeColumn.IsActive = false;
                    else
                    {
                        long outValueLong;
                        bool conversionError = false;
                        foreach(string item in numbers)
                        {
                            conversionError = !long.TryParse(item, out outValueLong);
                            if(conversionError)
                                break;
                        }
                        fileSizeColumn.IsActive = !conversionError;
                    }
                }
                else
                    fileSizeColumn.IsActive = true;

                fileSizeColumn.Display = fileSizeColumn.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;

                if(sender.IsActive || sender.IsEmpty)
                {
                    BuildFilter();
                }

                return;
            }
            if(sender == fileExtColumn)
            {
                BuildFilter();
                return;
            }
            if(sender == createTimeColumn)
            {
                // Same checks using DateTime.TryParse, which reads dates in the current culture.
                // Under a range rule the value must be exactly two comma-separated dates.
                if(sender.SelectedRule == null || !sender.SelectedRule.RuleName.Contains("range"))
                {
                    DateTime outValueDatetime;
                    createTimeColumn.IsActive = string.IsNullOrWhiteSpace(createTimeColumn.FilterValue) || DateTime.TryParse(createTimeColumn.FilterValue, out outValueDatetime);
                }
                else
                    if(!string.IsNullOrWhiteSpace(createTimeColumn.FilterValue))
                {
                    string[] numbers = createTimeColumn.FilterValue.Split(',');
                    if(numbers.Length != 2)
                        createTimeColumn.IsActive = false;
                    else
                    {
                        DateTime outValueDatetime;
                        bool conversionError = false;
                        foreach(string item in numbers)
                        {
                            conversionError = !DateTime.TryParse(item, out outValueDatetime);
                            if(conversionError)
                                break;
                        }
                        createTimeColumn.IsActive = !conversionError;
                    }
                }
                else
                    createTimeColumn.IsActive = true;

                createTimeColumn.Display = createTimeColumn.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;

                if(sender.IsActive || sender.IsEmpty)
                {
                    BuildFilter();
                }

                return;
            }
            if(sender == lastWriteColumn)
            {
                // Identical to the creation-time check, applied to lastWriteColumn.
                if(sender.SelectedRule == null || !sender.SelectedRule.RuleName.Contains("range"))
                {
                    DateTime outValueDatetime;
                    lastWriteColumn.IsActive = string.IsNullOrWhiteSpace(lastWriteColumn.FilterValue) || DateTime.TryParse(lastWriteColumn.FilterValue, out outValueDatetime);
                }
                else
                    if(!string.IsNullOrWhiteSpace(lastWriteColumn.FilterValue))
                {
                    string[] numbers = lastWriteColumn.FilterValue.Split(',');
                    if(numbers.Length != 2)
                        lastWriteColumn.IsActive = false;
                    else
                    {
                        DateTime outValueDatetime;
                        bool conversionError = false;
                        foreach(string item in numbers)
                        {
                            conversionError = !DateTime.TryParse(item, out outValueDatetime);
                            if(conversionError)
                                break;
                        }
                        lastWriteColumn.IsActive = !conversionError;
                    }
                }
                else
                    lastWriteColumn.IsActive = true;

                lastWriteColumn.Display = lastWriteColumn.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;

                if(sender.IsActive || sender.IsEmpty)
                {
                    BuildFilter();
                }

                return;
            }
            return;
        }

        /// <summary>
        /// Attaches the handlers held in fileRepository, auditLog and cacheIndex to the insert,
        /// update and delete events of FileSystemVShellDataContext. Unsubscribe removes the same
        /// fields, so they must hold equal delegates at both calls, and each Subscribe needs a
        /// matching Unsubscribe. Subscribing twice adds each handler twice.
        /// </summary>
        public void Subscribe()
        {
            FileSystemVShellDataContext.EntitiesInserted += fileRepository;
            FileSystemVShellDataContext.EntitiesUpdated += auditLog;
            FileSystemVShellDataContext.EntitiesDeleted += cacheIndex;
        }

        public void Unsubscribe()
        {
            FileSystemVShellDataContext.EntitiesInserted -= fileRepository;
            FileSystemVShellDataContext.EntitiesUpdated -= auditLog;
            FileSystemVShellDataContext.EntitiesDeleted -= cacheIndex;
        }

        /// <summary>
        /// extraItems and filteredItems (set through ItemSource below) are the fields that
        /// GetDocuments, GetAllPages and GetVisiblePages check. When both are null, those methods
        /// return empty arrays without loading anything.
        /// </summary>
        public IEnumerable<AudioEntity> EntrySource
        {
            get
            {
                return extraItems;
            }
            set
            {
                extraItems = value;
            }
        }

        public IEnumerable<FileEntry12> ItemSource
        {
            get
            {
                return filteredItems;
            }
            set
            {
                filteredItems = value;
            }
        }

        /// <summary>
        /// Prepares an item for commit and, only if it is not yet persisted, passes its entry to
        /// SourceTemplate.InsertOnSubmit, then marks the item persisted and compact. Because of the
        /// IsPersisted check, an item reached twice, for example through a page and through
        /// pendingRows, is inserted once. A DataContext that is not a FileEntry12 is passed as
        /// null.
        /// </summary>
        private void QueueInsert(DirectoryItem item)
        {
            item.PrepareCommit();
            if(!item.IsPersisted)
            {
                SourceTemplate.InsertOnSubmit(item.DataContext as FileEntry12);
                item.IsPersisted = true;
                item.ViewMode = ContentMode.Compact;
            }
        }

        /// <summary>
        /// Returns early only when the sync view is not initialized and SourceTemplate is not
        /// editable; either condition alone allows the commit. Otherwise it queues inserts for each
        /// page's DescendingItems and for pendingRows, queues deletes for the persisted items in
        /// pendingGroups, and drops both lists. Items in pendingGroups that were never persisted
        /// are simply discarded.
        /// </summary>
        public void CommitChanges(bool refresh)
        {
            if(!FileSystemSyncView.IsInitialized && !SourceTemplate.IsEditable)
                return;

            foreach(SortableListControl page in rows)
            {
                if(page.DescendingItems == null || page.DescendingItems.Count == 0)
                    continue;

                foreach(DirectoryItem item in page.DescendingItems)
                    QueueInsert(item);
            }
            if (pendingRows != null)
                foreach(DirectoryItem item in pendingRows)
                    QueueInsert(item);

            // Pending rows, committed the same way above, are dropped here.
            pendingRows = null;

            if(pendingGroups != null)
            {
                foreach(DirectoryItem item in pendingGroups)
                {
                    if(item.IsPersisted)
                        SourceTemplate.DeleteOnSubmit3(item.DataContext as FileEntry12);
                }
                pendingGroups = null;
            }

            // Setting ChangesSaved and re-enabling FileItemView notifications ends the suppression
            // that LoadRecords switched on.
            FileSystemSyncView.ChangesSaved = true;
            FileItemView.suppressNotifications = false;
        }

        public void ClearPendingRows()
        {
            if(pendingRows != null)
                pendingRows.Clear();
        }

        /// <summary>
        /// Empties pendingRows and removes from every page each item that is persisted but not yet
        /// committed, marking it committed on the way.
        /// </summary>
        public void RemovePersistedItems()
        {
            if(pendingRows != null)
                pendingRows.Clear();

            foreach(SortableListControl page in rows)
            {
                // ToArray takes a snapshot first; removing from page.Items while enumerating it
                // directly would throw.
                DirectoryItem[] items = page.Items.Where(item => !item.IsCommitted && item.IsPersisted).ToArray();
                foreach(DirectoryItem item in items)
                {
                    item.IsCommitted = true;
                    page.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Undoes the edits tracked since the last commit. Deletion marks are cleared and
        /// pendingGroups is dropped, and items that were never persisted are taken out of
        /// pendingRows and out of every page's DescendingItems. Persisted items stay where they
        /// are. The same early return as in CommitChanges applies.
        /// </summary>
        public void RevertChanges(bool refresh)
        {
            if(!FileSystemSyncView.IsInitialized && !SourceTemplate.IsEditable)
                return;

            if(pendingGroups != null)
            {
                foreach(DirectoryItem item in pendingGroups)
                    item.IsDirty = false;
                pendingGroups = null;
            }

            if(pendingRows != null)
            {
                // A snapshot is taken first because items are then removed from the same
                // collection.
                DirectoryItem[] added = pendingRows.Where(item => !item.IsPersisted).ToArray();
                foreach(DirectoryItem item in added)
                    pendingRows.Remove(item);
            }

            foreach(SortableListControl page in rows)
            {
                if(page.DescendingItems == null || page.DescendingItems.Count == 0)
                    continue;

                DirectoryItem[] added = page.DescendingItems.Where(item => !item.IsPersisted).ToArray();
                foreach(DirectoryItem item in added)
                    page.DescendingItems.Remove(item);
            }

            FileItemView.suppressNotifications = false;
        }

        /// <summary>
        /// True when pendingRows or any page's DescendingItems holds an item. Items queued for
        /// deletion are reported by HasPendingChanges instead.
        /// </summary>
        public bool HasItems
        {
            get
            {
                if(pendingRows != null && pendingRows.Count > 0)
                    return true;

                foreach(SortableListControl page in rows)
                {
                    if(page.DescendingItems != null && page.DescendingItems.Count > 0)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Collects the pages' DescendingItems first and then pendingRows. An item that is in both
        /// is skipped in the page pass, so it appears once, in the pendingRows part.
        /// </summary>
        public DirectoryItem[] GetChangedItems()
        {
            List<DirectoryItem> items = new List<DirectoryItem>();

            foreach(SortableListControl page in rows)
            {
                if(page.DescendingItems == null)
                    continue;

                foreach(DirectoryItem item in page.DescendingItems)
                {
                    if(pendingRows == null || !pendingRows.Contains(item))
                        items.Add(item);
                }
            }

            if(pendingRows != null)
            {
                foreach(DirectoryItem item in pendingRows)
                    items.Add(item);
            }

            return items.ToArray();
        }

        /// <summary>
        /// With no current page, uncommitted items go to pendingRows, which the CurrentPage setter
        /// later merges into a page; with a current page they go straight into its Items. An
        /// uncommitted item is added only if no item already there matches its target id. Committed
        /// items are indexed by caption in itemsByKey: a new caption adds the item, and also places
        /// it on the page when one is current, while a known caption only copies the new
        /// DataContext onto the existing item.
        /// </summary>
        public void AddItems(DirectoryItem[] items)
        {
            DirectoryItem existing;

            if(CurrentPage == null)
            {
                TargetIdFilter filter = new TargetIdFilter();
                foreach(DirectoryItem item in items)
                {
                    // One filter object is reused; Target is set before each Any call so the
                    // predicate compares against the current item.
                    filter.Target = item;
                    // pendingRows is created on first use, even when every item turns out to be
                    // committed.
                    if(pendingRows == null)
                        pendingRows = new ObservableCollection<DirectoryItem>();

                    if(!item.IsCommitted)
                    {
                        if(!pendingRows.Any(filter.MatchesTargetId))
                        {
                            item.Source = SourceTemplate;
                            pendingRows.Add(item);
                        }
                    }
                    else
                    {
                        if(!itemsByKey.TryGetValue(item.Caption.ToString(), out existing))
                            itemsByKey.Add(item.Caption.ToString(), item);
                        else
                            existing.DataContext = item.DataContext;
                    }
                }
            }
            else
            {
                TargetIdFilterAlt filter = new TargetIdFilterAlt();
                foreach(DirectoryItem item in items)
                {
                    filter.Target = item;
                    if(CurrentPage.Items == null)
                        CurrentPage.Items = new ObservableCollection<DirectoryItem>();

                    if(!item.IsCommitted)
                    {
                        if(!CurrentPage.Items.Any(filter.MatchesTargetIdAlt))
                        {
                            item.Source = SourceTemplate;
                            CurrentPage.Items.Add(item);
                        }
                    }
                    else
                    {
                        if(!itemsByKey.TryGetValue(item.Caption.ToString(), out existing))
                        {
                            itemsByKey.Add(item.Caption.ToString(), item);
                            CurrentPage.Items.Add(item);
                        }
                        else
                            existing.DataContext = item.DataContext;
                    }
                }
            }
        }

        /// <summary>
        /// Indexes each item under its entry's caption, replacing any earlier item with that key,
        /// and binds it to SourceTemplate. Items whose record is Added, Modified or Deleted are
        /// then pushed to every live, loaded PageHost in Observers. Added and modified items update
        /// the host's current page when that page is loaded; deleted items are removed from the
        /// host.
        /// </summary>
        public void UpdateItems(DirectoryItem[] items)
        {
            foreach(DirectoryItem item in items)
            {
                IFileEntry entry = item.DataContext;
                string key = entry.Caption.ToString();
                if(itemsByKey.ContainsKey(key))
                    itemsByKey[key] = item;
                else
                    itemsByKey.Add(key, item);

                item.Source = SourceTemplate;

                // DataContext must be a RecordBase here; the cast throws for any other type.
                ChangeKind change = ((RecordBase)item.DataContext).Change;
                bool added = change == ChangeKind.Added;
                bool modified = change == ChangeKind.Modified;
                bool deleted = change == ChangeKind.Deleted;

                if(!(added || modified || deleted))
                    continue;

                foreach(WeakReference reference in Observers)
                {
                    // Observers are held weakly, so hosts that have been collected are skipped
                    // instead of being kept alive by this list.
                    if(!reference.IsAlive || reference.Target == null)
                        continue;

                    PageHost host = reference.Target as PageHost;
                    if(host != null && host.IsLoaded)
                    {
                        if(added || modified)
                        {
                            if(host.CurrentPage != null && host.CurrentPage.IsLoaded)
                                host.CurrentPage.UpdateItem(item, added, modified);
                        }
                        else
                            host.RemoveItem(item);
                    }
                }
            }
        }

        /// <summary>
        /// Reports only the deletions queued by DeleteItem; inserts waiting in pages or in
        /// pendingRows are reported by HasItems.
        /// </summary>
        public bool HasPendingChanges
        {
            get
            {
                return pendingGroups != null && pendingGroups.Count > 0;
            }
        }

        /// <summary>
        /// Queues an item for deletion. Only persisted items are marked dirty, but every item is
        /// queued. CommitChanges later deletes only the persisted ones, and RevertChanges clears
        /// the dirty mark.
        /// </summary>
        public void DeleteItem(DirectoryItem item)
        {
            if(item.IsPersisted)
                item.IsDirty = true;
            if(pendingGroups == null)
                pendingGroups = new ObservableCollection<DirectoryItem>();
            pendingGroups.Add(item);
        }

        /// <summary>
        /// Turns incoming records into items and passes them to UpdateItems. When called off the
        /// Dispatcher thread, it re-invokes itself there synchronously, so the caller waits until
        /// the items are applied. Each record must be a FileEntry12; the cast throws otherwise.
        /// </summary>
        public void LoadRecords(RecordBase[] records)
        {
            if(!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action<RecordBase[]>(LoadRecords), new object[] { records });
                return;
            }

            List<DirectoryItem> items = new List<DirectoryItem>();
            foreach(RecordBase record in records)
            {
                FileEntry12 entry = (FileEntry12)(object)record;
                DirectoryItem item;
                // Added records get new items. Other records must already be indexed by caption.
                // A record with an unknown caption is skipped; the others still reach UpdateItems.
                if(record.Change == ChangeKind.Added)
                    item = new DirectoryItem(entry);
                else if(!itemsByKey.TryGetValue(((IFileEntry)entry).Caption.ToString(), out item))
                    continue;

                item.IsChanged = true;
                // Notification suppression is switched on with the first accepted record and stays
                // on until CommitChanges or RevertChanges turns it off.
                FileItemView.suppressNotifications = true;
                items.Add(item);
            }
            UpdateItems(items.ToArray());
        }

        /// <summary>
        /// Reads and writes SourceTemplate.FilterPath; clearing Mode sets it to an empty string.
        /// </summary>
        public string Title
        {
            get
            {
                return SourceTemplate.FilterPath;
            }
            set
            {
                SourceTemplate.FilterPath = value;
            }
        }

        public FilterExpression Mode
        {
            get
            {
                return ScrollState;
            }
            set
            {
                // The value is stored before reloading because Reload reads pages through the new
                // state. Reload clears the pages first and keeps any placeholder page it creates.
                ScrollState = value;
                if(value != null)
                {
                    Reload(ScrollState);
                }
                else
                {
                    Reload(null);
                    Title = "";
                }
            }
        }

        /// <summary>
        /// Setting ActiveFilter also extends FilterSummary. Both are static, so the summary is
        /// shared by every view and grows with each assignment. The first assignment sets it to the
        /// filter's summary S1; the next one gives string.Format(andOperator.Format, S1, S2).
        /// </summary>
        public static FilterExpression ActiveFilter
        {
            get
            {
                return activeFilter;
            }
            set
            {
                activeFilter = value;
                string summary = FileListView10.FileQueryBase<FileEntry12>.BuildCombinedFilter(value);
                // A null or empty summary counts as none yet, so the new summary is taken as it
                // is.
                if(string.IsNullOrEmpty(FilterSummary))
                    FilterSummary = summary;
                else
                {
                    AndOperator andOperator = new AndOperator();
                    FilterSummary = string.Format(andOperator.Format, FilterSummary, summary);
                }
            }
        }

        public static string FilterSummary
        {
            get
            {
                return defaultTitle;
            }
            set
            {
                defaultTitle = value;
            }
        }

        /// <summary>
        /// Because it goes through ActiveFilter, the summary is extended before it is returned, so
        /// the result of each call depends on every earlier call.
        /// </summary>
        public string GetKeyFor(FilterExpression filter)
        {
            ActiveFilter = filter;
            return FilterSummary;
        }

        public FileNode FindItem(string key)
        {
            return null;
        }

        public void Reload()
        {
            Reload(ScrollState);
        }

        /// <summary>
        /// Clears all pages, applies the filter to SourceTemplate and recounts. currentPage
        /// receives the item count from CountItems, and CurrentPageIndex is the divisor, so
        /// PageCountProperty is the rounded-up quotient: 25 items with a divisor of 10 give 2 + 1 =
        /// 3. A zero divisor throws DivideByZeroException.
        /// </summary>
        public void Reload(FilterExpression filter)
        {
            ClearPages();
            SourceTemplate.ApplyFilter(filter);
            currentPage = SourceTemplate.CountItems();
            int count = currentPage;
            // With no filter and nothing to show, one empty placeholder page is added and counted,
            // so the view still has a page. With a filter and no matches, the page count is 0.
            if(filter == null && currentPage == 0)
            {
                SortableListControl page = new SortableListControl();
                page.PageCount = 0;
                rows.Add(page);
                page.Items = new ObservableCollection<DirectoryItem>();
                page.AscendingItems = new ObservableCollection<DirectoryItem>();
                count = 1;
            }
            // True when the count fits within the divisor, for example 10 items with a divisor of
            // 10.
            useParentPath = CurrentPageIndex >= count;
            SetValue(PageCountProperty, count / CurrentPageIndex + (count % CurrentPageIndex > 0 ? 1 : 0));
        }

        /// <summary>
        /// Reapplies the stored ScrollState to SourceTemplate without clearing pages or updating
        /// the page count, unlike Reload.
        /// </summary>
        public void ApplyFilter()
        {
            SourceTemplate.ApplyFilter(ScrollState);
        }

        /// <summary>
        /// Resets SortableListControl, empties rows and groups, clears the current page and sets
        /// isPaged to false, so the next loading call starts reading pages again. Before that,
        /// while the sync view is not initialized, uncommitted items from every page are gathered
        /// into pendingRows. pendingRows survives the reset and is merged into the next page
        /// assigned to CurrentPage, and every other item on the pages has its DataContext cleared.
        /// </summary>
        public void ClearPages()
        {
            SortableListControl.Reset();
            if(!FileSystemSyncView.IsInitialized)
            {
                if(pendingRows == null)
                    pendingRows = new ObservableCollection<DirectoryItem>();
                else
                    pendingRows.Clear();

                foreach(SortableListControl page in rows)
                {
                    // Snapshot of uncommitted items; the Contains check keeps an item that appears
                    // on two pages from being added twice.
                    DirectoryItem[] uncommitted = page.Items.Where(item => !item.IsCommitted).ToArray();
                    foreach(DirectoryItem item in uncommitted)
                    {
                        if(!pendingRows.Contains(item))
                            pendingRows.Add(item);
                    }
                    // Runs after the gathering above, so the items kept in pendingRows keep their
                    // DataContext.
                    foreach(DirectoryItem item in page.Items)
                    {
                        if(!pendingRows.Contains(item))
                            item.DataContext = null;
                    }
                }
            }
            rows.Clear();
            isPaged = false;
            if(groups != null)
                groups.Clear();
            selectedRow = null;
        }

        public IPageSource GetPage(int index)
        {
            return Rows[index];
        }

        /// <summary>
        /// Setting a page moves any pendingRows items into its Items, skipping items already there,
        /// and then drops pendingRows, so from then on those items belong to the page. The page's
        /// Items must be non-null whenever pendingRows exists. SortIndex is set to RootCount on
        /// every non-null assignment, and LastPage returns the same field.
        /// </summary>
        public SortableListControl CurrentPage
        {
            get
            {
                return selectedRow;
            }
            set
            {
                selectedRow = value;
                if(value != null)
                {
                    if(pendingRows != null)
                    {
                        foreach(DirectoryItem item in pendingRows)
                        {
                            if(!value.Items.Contains(item))
                                value.Items.Add(item);
                        }
                        pendingRows = null;
                    }
                    value.SortIndex = RootCount;
                }
            }
        }

        public IPageSource LastPage
        {
            get
            {
                return selectedRow;
            }
        }

        public void AttachItem(DirectoryItem item)
        {
            SourceTemplate.AddIfLoaded(item.DataContext as FileEntry12);
        }

        public void DetachItem(DirectoryItem item)
        {
            SourceTemplate.RemoveIfLoaded(item.DataContext as FileEntry12);
        }

        /// <summary>
        /// Loads pages with LoadNextPage until it reports the end or fails, then flattens every
        /// page's Items. A failed load returns null, which differs from the empty array returned
        /// when there is no source. Once isPaged is true, later calls skip loading until ClearPages
        /// resets it.
        /// </summary>
        public IDocumentEntity[] GetDocuments()
        {
            if(extraItems == null && filteredItems == null)
                return new IDocumentEntity[0];

            List<DirectoryItem> items = new List<DirectoryItem>();
            bool succeeded = true;
            while(!isPaged && succeeded)
                isPaged = !LoadNextPage(out succeeded);

            if(!succeeded)
                return null;

            foreach(SortableListControl page in rows)
                items.AddRange(page.Items);
            return items.ToArray();
        }

        public IEnumerable<DirectoryItem> AllItems
        {
            get
            {
                // Each access creates a new enumerator bound to this view through owner.
                ItemsEnumerator enumerator = new ItemsEnumerator(-2);
                enumerator.owner = this;
                return enumerator;
            }
        }

        /// <summary>
        /// Same loading loop as GetDocuments but using LoadNextBatch, and it returns the pages
        /// themselves instead of their items.
        /// </summary>
        public IPageSource[] GetAllPages()
        {
            if(extraItems == null && filteredItems == null)
                return new IPageSource[0];

            List<SortableListControl> pages = new List<SortableListControl>();
            bool succeeded = true;
            while(!isPaged && succeeded)
                isPaged = !LoadNextBatch(out succeeded);

            if(!succeeded)
                return null;

            foreach(SortableListControl page in rows)
                pages.Add(page);
            return pages.ToArray();
        }

        /// <summary>
        /// Asks LoadRange for MinimumRows pages forward from the current window, then returns what
        /// Groups holds afterwards. A failed load returns null.
        /// </summary>
        public IPageSource[] GetVisiblePages()
        {
            if(extraItems == null && filteredItems == null)
                return new IPageSource[0];

            bool succeeded;
            LoadRange(MinimumRows, out succeeded);
            if(!succeeded)
                return null;

            List<SortableListControl> pages = new List<SortableListControl>();
            foreach(SortableListControl page in Groups)
                pages.Add(page);
            return pages.ToArray();
        }

        /// <summary>
        /// Shifts the visible window in groups by count pages and returns how many pages actually
        /// moved: a positive result for forward, a negative one for backward, and 0 for no move.
        /// Each page's PageCount must equal its index in rows, because the window position is read
        /// from it.
        /// </summary>
        public int MovePages(int count, out bool succeeded)
        {
            succeeded = true;
            if(count == 0)
                return 0;

            int start;
            if(count > 0)
            {
                // Forward: the window starts at the page after the last visible one. Pages are
                // loaded until rows can supply count more or the source is exhausted, and then
                // count is clamped. For example, with pages 0 to 2 visible and count 3, start is
                // 3; if only 5 pages exist, count becomes 2, rows 3 and 4 are appended, the front
                // is trimmed so only they remain, and 2 is returned.
                start = GetNextPageIndex();
                while(start + count > rows.Count && !isPaged && succeeded)
                    isPaged = !LoadNextPage(out succeeded);

                if(!succeeded)
                    return 0;

                if(start + count > rows.Count)
                    count = rows.Count - start;

                for(int i = start; i < start + count; i++)
                    groups.Add(rows[i]);

                // Trimming keeps at most count pages; when count was clamped to 0, the window is
                // left as it was.
                while(count > 0 && groups.Count > count)
                    groups.RemoveAt(0);

                // With no pages at all, an empty placeholder page becomes both the only row and
                // the window.
                if(rows.Count == 0)
                {
                    SortableListControl page = new SortableListControl();
                    page.PageCount = 0;
                    rows.Add(page);
                    page.Items = new ObservableCollection<DirectoryItem>();
                    page.AscendingItems = new ObservableCollection<DirectoryItem>();
                    groups.Add(page);
                }
                return count;
            }

            // Backward: the move is clamped to the pages before the first visible one. For
            // example, with page 4 first and count -2, rows 3 and then 2 are inserted at the
            // front, giving 2, 3, 4 and so on. The window is then trimmed from the end to
            // minimumRows, and -2 is returned. groups must hold at least one page here.
            int back = -count;
            start = groups[0].PageCount;
            if(back > start)
                back = start;

            for(int i = start - 1; i >= start - back; i--)
                groups.Insert(0, rows[i]);

            while(groups.Count > minimumRows)
                groups.RemoveAt(minimumRows);

            return -back;
        }

        /// <summary>
        /// Same window movement as MovePages, but it uses LoadNextBatch for loading and AddPages
        /// for the forward append, and it runs on the Dispatcher thread under a lock on this view.
        /// </summary>
        public int LoadRange(int count, out bool succeeded)
        {
            succeeded = true;
            if(count == 0)
                return 0;
            // Off the dispatcher thread the whole call runs on it, so the lock is only taken there.
            if (!Dispatcher.CheckAccess())
            {
                bool done = true;
                // Invoke is synchronous, so the inner call has written done before it is copied to
                // succeeded.
                int moved = (int)Dispatcher.Invoke(new Func<int>(() => LoadRange(count, out done)));
                succeeded = done;
                return moved;
            }

            lock(this)
            {
                int start;
                if(count > 0)
                {
                    start = GetNextPageIndex();
                    while(start + count > rows.Count && !isPaged && succeeded)
                        isPaged = !LoadNextBatch(out succeeded);

                    if(!succeeded)
                        return 0;

                    if(start + count > rows.Count)
                        count = rows.Count - start;

                    AddPages(start, count);
                    return count;
                }

                int back = -count;
                start = groups[0].PageCount;
                if(back > start)
                    back = start;

                for(int i = start - 1; i >= start - back; i--)
                    groups.Insert(0, rows[i]);

                while(groups.Count > minimumRows)
                    groups.RemoveAt(minimumRows);

                return -back;
            }
        }

        /// <summary>
        /// Returns the index of the page after the last visible one, or 0 when the window is empty.
        /// It creates groups on first use, and the window methods rely on that before they add to
        /// it. Off the Dispatcher thread it re-runs there and returns that result.
        /// </summary>
        private int GetNextPageIndex()
        {
            if(!Dispatcher.CheckAccess())
                return (int)Dispatcher.Invoke(new CountProvider(GetNextPageIndex), null);

            int index = 0;
            if(groups == null)
                groups = new ObservableCollection<SortableListControl>();
            else if(groups.Count > 0)
                index = groups[groups.Count - 1].PageCount + 1;
            return index;
        }

        /// <summary>
        /// On the Dispatcher thread, appends rows start to start + count - 1 to the window, trims
        /// the window to its last count pages and, when rows is empty, adds a placeholder page, the
        /// same steps as the forward branch of MovePages.
        /// </summary>
        private void AddPages(int start, int count)
        {
            if(!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new RangeAction(AddPages), new object[] { start, count });
                return;
            }

            for(int i = start; i < start + count; i++)
                groups.Add(rows[i]);

            while(count > 0 && groups.Count > count)
                groups.RemoveAt(0);

            if(rows.Count == 0)
            {
                SortableListControl page = new SortableListControl();
                page.PageCount = 0;
                rows.Add(page);
                page.Items = new ObservableCollection<DirectoryItem>();
                page.AscendingItems = new ObservableCollection<DirectoryItem>();
                groups.Add(page);
            }
        }
    }
}
