#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System;

	public delegate void ItemCreatedHandler(object sender, PageChange item);

	public delegate void ItemUpdatedHandler(object sender, Answer item);

	public delegate void ItemDeletedHandler2(object sender, ListItem item);

	public delegate void ItemLoadedHandler(object sender, Row item);

	public delegate void ItemValidatedHandler(object sender, ShareEntryChangeRecord item);

	public delegate void ItemSelectedHandler(object sender, BindingArgs item);

	public delegate void ItemRenamedHandler(object sender, FileChangeRecord item);

	public delegate void ItemMovedHandler(object sender, FileItem12 item);

	public delegate void ItemCopiedHandler(object sender, ColumnEntry item);

	public delegate void ItemExportedHandler(object sender, ExportedItemArgs item);

	public delegate void ItemImportedHandler(object sender, FileEntryViewModel item);

	public delegate void ItemLockedHandler(object sender, TempItem item);

	public delegate void ItemUnlockedHandler(object sender, FileItem3 item);

	public delegate void ItemArchivedHandler(object sender, FileItem9 item);

	/// <summary>
	/// Unknown is 0, so a field that was never assigned reads as Unknown rather than as any real
	/// state. The values run from 0 to 7 with no gaps.
	/// </summary>
	public enum EntryState : int
	{
		Unknown = 0,
		Pending = 1,
		Active = 2,
		Suspended = 3,
		Closed = 4,
		Expired = 5,
		Locked = 6,
		Deleted = 7,
	}

	public delegate void ItemRestoredHandler(object sender, PageItem item);

	public delegate void ItemTaggedHandler(object sender, FileSystemDataSource item);

	public delegate void ItemUntaggedHandler(object sender, FileChangeNotice item);

	public delegate void ItemSharedHandler(object sender, FileItem14 item);

	/// <summary>
	/// T must be a reference type, so the entity passed in may be null and the filter has to handle
	/// that. As with any bool delegate, a multicast instance returns only the last subscriber's
	/// result.
	/// </summary>
	public delegate bool EntityFilter<T>(T entity) where T : class;

	public delegate void ItemPublishedHandler(object sender, FileChangeNotice item);

	public delegate void ValueCallback<T>(T value);

	public delegate void ItemSubmittedHandler(object sender, ActionArg item);

	/// <summary>
	/// Every member carries an explicit number, so reordering or renaming members leaves the
	/// integer values unchanged. Unknown is 0 and so is the default of an uninitialised field.
	/// Other is 87, one past Value86; adding a kind before it without renumbering would make two
	/// names share a value.
	/// </summary>
	public enum RecordKind : int
	{
		Unknown = 0,
		Value1 = 1,
		Value2 = 2,
		Value3 = 3,
		Value4 = 4,
		Value5 = 5,
		Value6 = 6,
		Value7 = 7,
		Value8 = 8,
		Value9 = 9,
		Value10 = 10,
		Value11 = 11,
		Value12 = 12,
		Value13 = 13,
		Value14 = 14,
		Value15 = 15,
		Value16 = 16,
		Value17 = 17,
		Value18 = 18,
		Value19 = 19,
		Value20 = 20,
		Value21 = 21,
		Value22 = 22,
		Value23 = 23,
		Value24 = 24,
		Value25 = 25,
		Value26 = 26,
		Value27 = 27,
		Value28 = 28,
		Value29 = 29,
		Value30 = 30,
		Value31 = 31,
		Value32 = 32,
		Value33 = 33,
		Value34 = 34,
		Value35 = 35,
		Value36 = 36,
		Value37 = 37,
		Value38 = 38,
		Value39 = 39,
		Value40 = 40,
		Value41 = 41,
		Value42 = 42,
		Value43 = 43,
		Value44 = 44,
		Value45 = 45,
		Value46 = 46,
		Value47 = 47,
		Value48 = 48,
		Value49 = 49,
		Value50 = 50,
		Value51 = 51,
		Value52 = 52,
		Value53 = 53,
		Value54 = 54,
		Value55 = 55,
		Value56 = 56,
		Value57 = 57,
		Value58 = 58,
		Value59 = 59,
		Value60 = 60,
		Value61 = 61,
		Value62 = 62,
		Value63 = 63,
		Value64 = 64,
		Value65 = 65,
		Value66 = 66,
		Value67 = 67,
		Value68 = 68,
		Value69 = 69,
		Value70 = 70,
		Value71 = 71,
		Value72 = 72,
		Value73 = 73,
		Value74 = 74,
		Value75 = 75,
		Value76 = 76,
		Value77 = 77,
		Value78 = 78,
		Value79 = 79,
		Value80 = 80,
		Value81 = 81,
		Value82 = 82,
		Value83 = 83,
		Value84 = 84,
		Value85 = 85,
		Value86 = 86,
		Other = 87,
	}

	public delegate void ItemQueuedHandler(object sender, FileItem7 item);

	public delegate void ItemStoredHandler(object sender, ListItem3 item);

	public delegate void ItemAuditHandler(object sender, ItemPairEventArgs e);

	public delegate bool StringPredicate(string value);

	public delegate void ItemRejectedHandler(object sender, FileEntry9 item);

	public delegate void ItemApprovedHandler(object sender, ChangeItem2 item);

	public delegate void ItemCommentedHandler(object sender, FileItem16 item);

	public delegate void ItemFlaggedHandler(object sender, ColumnEntry2 item);

	public delegate void ItemUnflaggedHandler(object sender, FileItem16 item);

	public delegate void ItemReferencedHandler(object sender, ReferencedItemArgs item);

	public delegate void ItemDispatchedHandler(object sender, AttachmentLink item);

	public delegate void ItemReceivedHandler(object sender, FileItem2 item);

	/// <summary>
	/// The values 1, 2, 4 and 8 each occupy a separate bit, so options can be OR-ed together:
	/// Commit | Continue gives 5. The enum has no Flags attribute, so ToString on such a
	/// combination prints "5" rather than the names, and tests for one option must mask the bit,
	/// for example (opt &amp; CommitOption.Continue) != 0. None is 0 and therefore also the default
	/// of an unset field.
	/// </summary>
	public enum CommitOption : int
	{
		None = 0,
		Commit = 1,
		Rollback = 2,
		Continue = 4,
		Allow = 8,
	}

	public delegate void ItemPrintedHandler(object sender, MailNode item);

	public delegate void ItemSplitHandler(object sender, ReferencedItemArgs item);

	public delegate void ItemMergedHandler(object sender, ArchiveItem item);

	/// <summary>
	/// The result is a bool. If several handlers are combined into one multicast delegate, invoking
	/// it returns only the last handler's answer and the earlier results are lost.
	/// </summary>
	public delegate bool ErrorFilter(System.Exception exception, string context);

	public delegate void ItemSentHandler(object sender, FileChangeWrapper item);

	public delegate void ItemResetHandler(object sender, ShareEntryChangeRecord item);

	public delegate void ItemClonedHandler(object sender, ExecutableItem item);

	public delegate void ItemStartedHandler(object sender, FileEntryViewModel item);

	public delegate void ItemStoppedHandler(object sender, FileEntry6 item);

	/// <summary>
	/// The sender is typed as RecordBase rather than object, so only that type or its subclasses
	/// can raise this event without a cast. The filter string is passed to the handler alongside
	/// the loaded list.
	/// </summary>
	public delegate void ListLoadedHandler<T>(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<T> items, string filter);

	public delegate void ItemPausedHandler(object sender, FileItem item);

	public delegate void ItemResumedHandler(object sender, ChangeItem2 item);

	public delegate void ItemScheduledHandler(object sender, RemoteItem item);

	/// <summary>
	/// An entry exposes a read-only Title, a settable IsVisible flag, and Open, Commit and Refresh
	/// operations.
	/// </summary>
	public interface IEntryRecord
	{
		string Title
		{
			get;
		}

		bool IsVisible
		{
			get;
			set;
		}

		void Open();

		void Commit();

		void Refresh();
	}

	public delegate void ItemDiscardedHandler(object sender, FileItemDto item);

	public delegate void ItemRetriedHandler(object sender, FolderLink item);

	public delegate void ItemEscalatedHandler(object sender, TagEntryDto item);

	/// <summary>
	/// A source of pages. IsLoaded has a setter, so callers can change it independently of
	/// LoadPages. GetPages returns an array, which the caller can modify in place.
	/// </summary>
	public interface IPageSource
	{
		int PageCount
		{
			get;
		}

		bool IsLoaded
		{
			get;
			set;
		}

		void LoadPages();

		IDocumentEntity[] GetPages();
	}

	public delegate void ItemAssignedHandler(object sender, FileItem10 item);

	public delegate void ItemDelegatedHandler(object sender, FileEntry9 item);

	public delegate void ItemWatchedHandler(object sender, FileItem8 item);

	public delegate void ItemUnwatchedHandler(object sender, ExecutableItem item);

	/// <summary>
	/// This has the same signature and constraint as EntityFilter, but the two are distinct
	/// delegate types: an instance of one cannot be assigned to the other without wrapping it.
	/// </summary>
	public delegate bool EntityMatcher<T>(T entity) where T : class;

	public delegate void ItemHiddenHandler(object sender, ListEntry2 item);

	public delegate void ItemShownHandler(object sender, ItemDeletedArgs item);

	public delegate void ItemPinnedHandler(object sender, FileItem13 item);

	public delegate void ItemUnpinnedHandler(object sender, FileItem17 item);

	public delegate void ResultCallback(FilterExpression filter);

	public delegate void ItemAcceptedHandler(object sender, FileItem15 item);

	public delegate void ItemDeclinedHandler(object sender, FileItem7 item);

	public delegate void ItemFlushedHandler(object sender, DeclinedItemArgs item);

	public delegate void ItemBufferedHandler(object sender, ListEntry2 item);

	public delegate void IntCallback(int value);

	public delegate void ItemSyncedHandler(object sender, FileSystemDataSource item);

	public delegate void ItemMappedHandler(object sender, AudioItem item);

	public delegate void ItemIndexedHandler(object sender, DeclinedItemArgs item);
}
#pragma warning restore 1591
