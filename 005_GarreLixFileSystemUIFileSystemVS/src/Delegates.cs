/*
 * Declares the callback types that the shell's UI code uses to pass entities, records and items
 * between its parts. Most take an object sender and one typed item and return nothing, in the
 * familiar event-handler shape, and each names its own item type. Several break that shape:
 * generic entity and pair callbacks, a document callback, a formatter and an option selector that
 * return values, a batch callback that passes its list by reference, and an asynchronous invoker.
 * No state is held here. Each delegate type only fixes the signature that a subscriber's method
 * must match.
 */
using System;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	/// <summary>
	/// The class constraint allows only reference types for T, so a struct entity can't be passed.
	/// Unlike most delegates below, there is no sender parameter.
	/// </summary>
	public delegate void EntityHandler<T>(T entity) where T : class;
	public delegate void PageLoadedHandler(object sender, FileEntry3 item);
	public delegate void ItemSavedHandler(object sender, ItemSavedArgs item);
	public delegate void ItemDeletedHandler(object sender, ItemDeletedArgs item);
	public delegate void TreeChangedHandler(object sender, FileItem4 item);
	public delegate void ResultFoundHandler(object sender, ExportedItemArgs item);
	public delegate void DocumentHandler(IDocumentEntity entity);
	public delegate void SearchCompletedHandler(object sender, FilterItem item);
	/// <summary>
	/// ErrorNotifyHandler below has this exact signature. As distinct delegate types, an instance
	/// of one can't be assigned to a variable of the other, though a method group converts to
	/// either. The same holds for other pairs here with matching item types, such as CopyHandler
	/// and RenameHandler, or SelectionChangedHandler and LoadFailedHandler.
	/// </summary>
	public delegate void ErrorRaisedHandler(object sender, FileEntryViewModel3 item);
	public delegate void FileOpenedHandler(object sender, DbItem item);
	public delegate void FileClosedHandler(object sender, FileClosedArgs item);
	public delegate void StatusChangedHandler(object sender, EncryptedItem item);
	public delegate void NodeAddedHandler(object sender, MailNode item);
	public delegate void NodeRemovedHandler(object sender, FileItem6 item);
	public delegate void LinkResolvedHandler(object sender, StoreItem item);
	public delegate void SelectionChangedHandler(object sender, FileEntry8 item);
	public delegate void ViewChangedHandler(object sender, ItemRecord item);
	public delegate void ErrorNotifyHandler(object sender, FileEntryViewModel3 item);
	/// <summary>
	/// Returns a string, so when several methods are combined into one TextFormatter instance, only
	/// the last one's result reaches the caller and the earlier results are discarded.
	/// </summary>
	public delegate string TextFormatter(object obj, string format);
	public delegate void ContentLoadedHandler(object sender, AttachmentLink item);
	public delegate void CacheFlushedHandler(object sender, FileEntry4 item);
	public delegate void TokenReadHandler(object sender, PrinterNode item);
	public delegate void AttributeChangedHandler(object sender, FileItem13 item);
	public delegate void MarkupParsedHandler(object sender, FileEntryViewModel2 item);
	public delegate void RenderCompletedHandler(object sender, FileItem15 item);
	public delegate void DataBoundHandler(object sender, BindingArgs item);
	public delegate void ValidationHandler(object sender, LinkNode item);
	public delegate void SessionStartedHandler(object sender, FileRecord3 item);
	public delegate void SessionEndedHandler(object sender, DirectoryItem item);
	public delegate void TransferHandler(object sender, ChangeItem item);
	public delegate void SaveRequestedHandler(object sender, RemoteItem item);
	public delegate void CommitHandler(object sender, FileEntry10 item);
	public delegate void RollbackHandler(object sender, Item2 item);
	/// <summary>
	/// Takes FileClosedArgs, the same item type as FileClosedHandler, so one method can be bound to
	/// both delegate types.
	/// </summary>
	public delegate void NodeChangedHandler(object sender, FileClosedArgs item);
	public delegate void FilterAppliedHandler(object sender, TreeItem item);
	public delegate void ExportHandler(object sender, FileItem2 item);
	public delegate void ImportHandler(object sender, FileItem17 item);
	public delegate void ConfigChangedHandler(object sender, ConfigArgs item);
	public delegate void LoadFailedHandler(object sender, FileEntry8 item);
	public delegate void PrintHandler(object sender, FolderUpdate item);
	/// <summary>
	/// Returns an int chosen for the given list. As with TextFormatter, a multicast instance yields
	/// only the last handler's value. The signature does not restrict that value to an index within
	/// options.
	/// </summary>
	public delegate int OptionSelector(List<TreeNode2> options);
	public delegate void SortChangedHandler(object sender, FileEntry6 item);
	public delegate void ThumbnailHandler(object sender, ChangeItem item);
	public delegate void DraftSavedHandler(object sender, ListingItem item);
	public delegate void LockHandler(object sender, FileChangeRecord item);
	public delegate void UnlockHandler(object sender, NodeUpdate item);
	public delegate void ScrollHandler(object sender, PrinterNode item);
	public delegate void ZoomHandler(object sender, FileEntryModel item);
	public delegate void WindowResizedHandler(object sender, FileEntry4 item);
	public delegate void ShareHandler(object sender, ColumnEntry2 item);
	public delegate void CopyHandler(object sender, Candidate item);
	public delegate void MoveHandler(object sender, Row item);
	public delegate void RenameHandler(object sender, Candidate item);
	public delegate void ConnectHandler(object sender, FileEntry3 item);
	public delegate void DisconnectHandler(object sender, FileEntry10 item);
	public delegate void RefreshHandler(object sender, ListItem2 item);
	public delegate void StepHandler(object sender, FileItem11 item);
	public delegate void PreviewHandler(object sender, StoreItem item);
	public delegate void PasteHandler(object sender, NodeUpdate item);
	public delegate void CutHandler(object sender, BookmarkArgs item);
	public delegate void UndoHandler(object sender, ItemEntry item);
	public delegate void RedoHandler(object sender, FileChangeWrapper item);
	public delegate void SelectHandler(object sender, FileItem4 item);
	public delegate void FindHandler(object sender, AudioItem item);
	public delegate void ReplaceHandler(object sender, FolderNode item);
	/// <summary>
	/// items is passed by reference, so a handler may replace the caller's list itself, not just
	/// change its contents, and the caller sees the new reference after the call. In a multicast
	/// instance each handler receives the list left by the one before it, so handler order matters.
	/// T is unconstrained, unlike EntityHandler.
	/// </summary>
	public delegate void BatchHandler<T>(RecordBase record, ref List<T> items, string key);
	public delegate void ZipHandler(object sender, FileItem5 item);
	public delegate void UnzipHandler(object sender, FolderNode item);
	public delegate void EncryptHandler(object sender, TempItem item);
	public delegate void DecryptHandler(object sender, DirectoryItem item);
	public delegate void SignHandler(object sender, ArchiveItem item);
	public delegate void VerifyHandler(object sender, FileItem2 item);
	public delegate void LogHandler(object sender, FileItem6 item);
	public delegate void PropertyHandler(object sender, EntryWrapper item);
	public delegate void MergeHandler(object sender, ItemSavedArgs item);
	public delegate void SplitHandler(object sender, FileRecord3 item);
	public delegate void QueueHandler(object sender, FileItem5 item);
	public delegate void FormatHandler(object sender, ListItem item);
	public delegate void ListHandler(object sender, ActionArg item);
	public delegate void GridHandler(object sender, FileItemDto item);
	/// <summary>
	/// SortableItemList9.ListItem is a nested type, distinct from the ListItem taken by
	/// FormatHandler and RowHandler, so a method written for one won't bind to this delegate.
	/// </summary>
	public delegate void FieldHandler(object sender, SortableItemList9.ListItem item);
	public delegate void BookmarkHandler(object sender, LinkNode item);
	public delegate void AnnotationHandler(object sender, FileSystemViewModel item);
	public delegate void TagHandler(object sender, PageItem item);
	public delegate void MarkHandler(object sender, FilterItem item);
	/// <summary>
	/// Only TFirst must be a reference type, so TSecond may be a value type. As with EntityHandler,
	/// there is no sender parameter.
	/// </summary>
	public delegate void PairHandler<TFirst, TSecond>(TFirst first, TSecond second) where TFirst : class;
	public delegate void HighlightHandler(object sender, ListEntry item);
	public delegate void IndentHandler(object sender, ItemRecord item);
	public delegate void OutdentHandler(object sender, FileSystemViewModel item);
	public delegate void LinkHandler(object sender, FileItem11 item);
	public delegate void BreakHandler(object sender, FileItem3 item);
	public delegate void SpellHandler(object sender, FolderUpdate item);
	public delegate void GrammarHandler(object sender, TagEntryDto item);
	public delegate void CaretHandler(object sender, PageChange item);
	public delegate void ClipboardHandler(object sender, ListingItem item);
	/// <summary>
	/// Receives an IAsyncResult rather than returning one as the interfaces' Begin methods do. The
	/// signature alone doesn't fix whether or when the callback is invoked.
	/// </summary>
	public delegate void AsyncInvoker(IAsyncResult ar, AsyncCallback cb);
	public delegate void StyleHandler(object sender, TreeItem item);
	public delegate void FontHandler(object sender, FolderListingItem item);
	public delegate void ColorHandler(object sender, FileItem item);
	public delegate void BorderHandler(object sender, FileItemView item);
	public delegate void ShadingHandler(object sender, Item2 item);
	public delegate void MarginHandler(object sender, FileItem9 item);
	public delegate void PaddingHandler(object sender, FileItem10 item);
	public delegate void AlignHandler(object sender, DocumentItem item);
	public delegate void SpacingHandler(object sender, FileItem8 item);
	public delegate void IndentLevelHandler(object sender, FileItem3 item);
	public delegate void OutlineHandler(object sender, ListEntry item);
	public delegate void ShapeHandler(object sender, FileItemView item);
	public delegate void TableHandler(object sender, EntryWrapper item);
	public delegate void ColumnHandler(object sender, ListItem2 item);
	public delegate void RowHandler(object sender, ListItem item);
	public delegate void CellHandler(object sender, EncryptedItem item);
	public delegate void MergeCellHandler(object sender, FileItem2 item);
	public delegate void ImageHandler(object sender, FolderLink item);
	public delegate void FigureHandler(object sender, BookmarkArgs item);
	public delegate void CaptionHandler(object sender, LinkChangeRecord item);
	public delegate void FootnoteHandler(object sender, DbItem item);
	public delegate void EndnoteHandler(object sender, FolderListingItem item);
	public delegate void BookmarkLinkHandler(object sender, LinkChangeRecord item);
	public delegate void HyperlinkHandler(object sender, ColumnEntry item);
	public delegate void FieldCodeHandler(object sender, FileItem12 item);
	public delegate void SectionHandler(object sender, FileItem14 item);
	/// <summary>
	/// Shares ConfigArgs with ConfigChangedHandler, so one method can serve both.
	/// </summary>
	public delegate void PageBreakHandler(object sender, ConfigArgs item);
}
