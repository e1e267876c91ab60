#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System;

	public delegate void ItemCreatedHandler(object sender, PageChange item);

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
	/// The values run from 0 to 7 with no gaps. Unknown is 0, so it is the value that an enum field
	/// or array element holds before anything assigns it.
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
	/// The class constraint limits T to reference types. EntityMatcher&lt;T&gt; further down has
	/// the same signature but is a separate type. A lambda or method group converts to either, but
	/// an instance of one cannot be assigned to the other without wrapping it.
	/// </summary>
	public delegate bool EntityFilter<T>(T entity) where T : class;

	public delegate void ItemPublishedHandler(object sender, FileChangeNotice item);

	/// <summary>
	/// IntCallback further down has the same shape as ValueCallback&lt;int&gt;, but the two are
	/// still separate delegate types.
	/// </summary>
	public delegate void ValueCallback<T>(T value);

	public delegate void ItemSubmittedHandler(object sender, ActionArg item);


	public delegate void ItemQueuedHandler(object sender, FileItem7 item);

	public delegate void ItemStoredHandler(object sender, FileEntryModel item);

	public delegate void ItemAuditHandler(object sender, ItemPairEventArgs e);


	public delegate void ItemRejectedHandler(object sender, FileEntry9 item);

	public delegate void ItemApprovedHandler(object sender, ChangeItem2 item);

	public delegate void ItemCommentedHandler(object sender, FileItem16 item);

	public delegate void ItemFlaggedHandler(object sender, ColumnEntry2 item);

	public delegate void ItemUnflaggedHandler(object sender, FileItem16 item);

	public delegate void ItemReferencedHandler(object sender, ReferencedItemArgs item);

	public delegate void ItemDispatchedHandler(object sender, AttachmentLink item);

	public delegate void ItemReceivedHandler(object sender, FileItem2 item);

	/// <summary>
	/// Apart from None, each value is a distinct power of two, so values can be combined bitwise.
	/// For example, Commit | Continue gives 5, and (option &amp; Rollback) != 0 tests a single bit.
	/// None is 0 and is the default. The enum has no Flags attribute, so ToString on a combined
	/// value such as 5 prints the number rather than member names.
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


	public delegate void ItemSentHandler(object sender, FileChangeWrapper item);

	/// <summary>
	/// This takes the same item type as ItemValidatedHandler. A single method with that signature
	/// can therefore be attached to both events, and the item alone does not tell it which event
	/// fired.
	/// </summary>
	public delegate void ItemResetHandler(object sender, ShareEntryChangeRecord item);

	public delegate void ItemClonedHandler(object sender, ExecutableItem item);

	public delegate void ItemStartedHandler(object sender, FileEntryViewModel item);

	public delegate void ItemStoppedHandler(object sender, FileEntry6 item);

	/// <summary>
	/// Unlike the other handlers, the sender here is typed as the RecordBase from the data
	/// namespace rather than object. Handlers receive the whole loaded List&lt;T&gt; together with
	/// the filter string used for the load.
	/// </summary>
	public delegate void ListLoadedHandler<T>(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<T> items, string filter);

	public delegate void ItemPausedHandler(object sender, FileItem item);

	public delegate void ItemResumedHandler(object sender, ChangeItem2 item);

	public delegate void ItemScheduledHandler(object sender, RemoteItem item);

	/// <summary>
	/// Title has only a getter, while IsVisible can be read and written. Open, Commit and Refresh
	/// take no arguments and return nothing, so implementers report outcomes through their own
	/// state or exceptions.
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


	public delegate void ItemAssignedHandler(object sender, FileItem10 item);

	public delegate void ItemDelegatedHandler(object sender, FileEntry9 item);

	public delegate void ItemWatchedHandler(object sender, FileItem8 item);

	public delegate void ItemUnwatchedHandler(object sender, ExecutableItem item);

	/// <summary>
	/// This has the same bool-returning shape as EntityFilter&lt;T&gt;, with the same
	/// reference-type constraint on T.
	/// </summary>
	public delegate bool EntityMatcher<T>(T entity) where T : class;

	public delegate void ItemHiddenHandler(object sender, ListEntry2 item);

	public delegate void ItemShownHandler(object sender, ItemDeletedArgs item);

	public delegate void ItemPinnedHandler(object sender, FileItem13 item);

	public delegate void ItemUnpinnedHandler(object sender, FileItem17 item);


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
