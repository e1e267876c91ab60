/*
 * Builds the ordered entry arrays that several nested generic list types expose through Items.
 * Each build override starts from a core list that is always added. It appends further groups only
 * while FileSystemSyncView.IsInitialized is true. Then, unless this instance's own
 * DisableDefaultSort is set, it clears that flag on every built entry and appends the first
 * GroupMarker found in ColumnSource.Columns. The lists refer to one another, but no build override
 * lists its own type. The factory overrides return a fresh instance of the same type made with the
 * parameterless constructor.
 */
using System.Windows;
using System.Windows.Media.Animation;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ShellDatabaseView : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class FullItemSet<ItemType> : FileListView16.FileIdOptions6<ItemType>
		{
			/// <summary>
			/// With FileSystemSyncView.IsInitialized true this fills Items with 28 built entries;
			/// with it false, 5. In both cases a trailing GroupMarker may follow when default
			/// sorting stays enabled. Each call creates new entry objects, so Items is replaced
			/// rather than reused. Worked case: flag false, DisableDefaultSort false, and
			/// ColumnSource.Columns holding [A, marker1, marker2] give Items = BasicItem,
			/// MsgToSort, HiddenItem, ActiveFieldRule, ElevatedItem, marker1.
			/// </summary>
			protected override void BuildColumns()
			{
				// These core entries are added whatever the initialization state. Their order here
				// is the order they keep in Items. The four booleans go unchanged into each
				// entry's four-flag constructor.
				var __ObjectEntityDatabases = new List<AppendResult>()
				{
					 new ShellDatabaseView.

BasicItem<ItemType>(false, false, false, false)
					,new ShellDatabaseView.

MsgToSort<ItemType>(true, false, false, true)
					,new ShellDatabaseView.

HiddenItem<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

ActiveFieldRule<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

ElevatedItem<ItemType>(true, true, false, false)				};

				// The three optional blocks each read IsInitialized on their own. When the flag
				// holds steady through the method, either all 23 optional entries are appended in
				// the order written, or none are.
				if(FileSystemSyncView.IsInitialized)
				{
					// This is the first optional group of seven entries. It ends with
					// ReducedItemSet, and FullItemSet itself is absent, so a FullItemSet never
					// lists another FullItemSet directly.
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

ExtendedColumnSet<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

CompactColumnSet<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

ArchiveColumnSet<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

HelpMenuItem<ItemType>(true, true, false,true)
						,new ShellDatabaseView.

ArchivedItem<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

AboutMenuItem<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

ReducedItemSet<ItemType>(true, false, false, false)
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					// The second optional group of 15 entries is appended after the first, so it
					// always follows them in Items.
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

ProfileItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

ArchiveItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

RestoreMenuItem<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

ReportMenuItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

FolderTreeView<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

EncryptedItem<ItemType>(true, true, false,true)
						,new ShellDatabaseView.

ImportMenuItem<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

ExplorerLayout<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

LockMenuItem<ItemType>(false, false, false, false)
						,new ShellDatabaseView.

RemoteItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ExtendedLayout<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ReportColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

AuditColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

CommentMenuItem<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

HistoryMenuItem<ItemType>(true, true, false,true)
					});
				}

				if(FileSystemSyncView.IsInitialized)
				{
					// DebugMenuItem is the only entry built with the three-flag constructor. It is
					// always the last built entry.
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

DebugMenuItem<ItemType>(false, false, false)
					});
				}

				// This block runs only when this instance's DisableDefaultSort is false. When it
				// is true, each entry keeps the DisableDefaultSort value its constructor left, and
				// no GroupMarker is appended.
				if(!DisableDefaultSort)
				{
					foreach(var __ObjectEntityDatabase in __ObjectEntityDatabases)
					{
						// Sets default sorting on for every built entry, whatever its constructor
						// flags implied.
						__ObjectEntityDatabase.DisableDefaultSort = false;
					}

					// When ColumnSource is null, the marker lookup is skipped and Items holds only
					// the built entries.
					if(ColumnSource != null)
					{
						foreach(var __ObjectEntityDatabase in ColumnSource.Columns)
						{
							// An entry matches only if its runtime type is GroupMarker or derives
							// from it. Every other column is passed over.
							if(__ObjectEntityDatabase is GroupMarker)
							{
								// The marker is added after the reset loop has finished. Its
								// DisableDefaultSort is therefore left as it was in ColumnSource.
								__ObjectEntityDatabases.Add(__ObjectEntityDatabase);
								// The search stops at the first match, so a later marker is never
								// added. An empty Columns, or one with no marker, adds nothing.
								break;
							}
						}
					}
				}

				// Copies the list into a new array. Later changes to the local list cannot reach
				// Items.
				Items = __ObjectEntityDatabases.ToArray();
				return;
			}
		}

		/// <summary>
		/// Uses the same entry layout as FullItemSet, except that FullItemSet takes
		/// ReducedItemSet's place at the end of the first optional group. As a result, the two
		/// types each list the other.
		/// </summary>
		public class ReducedItemSet<ItemType> : FileListView16.BooleanColumn<ItemType>
		{
			public ReducedItemSet():base(){}

			/// <summary>
			/// Both flag constructors pass their arguments straight to BooleanColumn and store
			/// nothing here.
			/// </summary>
			public ReducedItemSet(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag){}

			public ReducedItemSet(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag):base(firstFlag, secondFlag, thirdFlag, lastFlag){}

			/// <summary>
			/// Returns a ReducedItemSet made with the parameterless constructor. None of this
			/// instance's flags or entries are passed to it.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new ShellDatabaseView.ReducedItemSet<ItemType>();
			}

			/// <summary>
			/// Follows FullItemSet's steps: 5 core entries, 23 more when IsInitialized is true,
			/// then the optional marker. That gives 28 built entries when initialized.
			/// </summary>
			protected override void BuildColumns()
			{
				var __ObjectEntityDatabases = new List<AppendResult>()
				{
					 new ShellDatabaseView.

BasicItem<ItemType>(false, false, false, false)
					,new ShellDatabaseView.

MsgToSort<ItemType>(true, false, false, true)
					,new ShellDatabaseView.

HiddenItem<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

ActiveFieldRule<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

ElevatedItem<ItemType>(true, true, false, false)				};

				if(FileSystemSyncView.IsInitialized)
				{
					// This group ends with FullItemSet instead of ReducedItemSet.
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

ExtendedColumnSet<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

CompactColumnSet<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

ArchiveColumnSet<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

HelpMenuItem<ItemType>(true, true, false,true)
						,new ShellDatabaseView.

ArchivedItem<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

AboutMenuItem<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

FullItemSet<ItemType>(true, false, false, false)
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

ProfileItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

ArchiveItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

RestoreMenuItem<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

ReportMenuItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

FolderTreeView<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

EncryptedItem<ItemType>(true, true, false,true)
						,new ShellDatabaseView.

ImportMenuItem<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

ExplorerLayout<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

LockMenuItem<ItemType>(false, false, false, false)
						,new ShellDatabaseView.

RemoteItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ExtendedLayout<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ReportColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

AuditColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

CommentMenuItem<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

HistoryMenuItem<ItemType>(true, true, false,true)
					});
				}

				if(FileSystemSyncView.IsInitialized)
				{
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

DebugMenuItem<ItemType>(false, false, false)
					});
				}

				// This instance's DisableDefaultSort decides whether the child flags are reset and
				// whether the marker is added at all.
				if(!DisableDefaultSort)
				{
					foreach(var __ObjectEntityDatabase in __ObjectEntityDatabases)
					{
						__ObjectEntityDatabase.DisableDefaultSort = false;
					}

					if(ColumnSource != null)
					{
						foreach(var __ObjectEntityDatabase in ColumnSource.Columns)
						{
							if(__ObjectEntityDatabase is GroupMarker)
							{
								// Only the first GroupMarker is appended, after the reset loop, so
								// its own flag is left unchanged.
								__ObjectEntityDatabases.Add(__ObjectEntityDatabase);
								break;
							}
						}
					}
				}

				// The array is fixed here. Rebuilding is the only way to change what Items holds.
				Items = __ObjectEntityDatabases.ToArray();
				return;
			}
		}

		/// <summary>
		/// Derives from SendDateTimeSort and does its building in BuildItemList rather than
		/// BuildColumns. Items is filled in the same way.
		/// </summary>
		public class ExtendedItemSet<ItemType> : FileListView16.SendDateTimeSort<ItemType>
		{
			public ExtendedItemSet():base(){}

			public ExtendedItemSet(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag){}

			public ExtendedItemSet(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag):base(firstFlag, secondFlag, thirdFlag, lastFlag){}

			public override AppendResult CreateNew()
			{
				return new ShellDatabaseView.ExtendedItemSet<ItemType>();
			}

			/// <summary>
			/// This builds the longest list in the document: 5 core entries, 8 in the first
			/// optional group, 15 in the second, and DebugMenuItem. That is 29 built entries when
			/// initialized and 5 when not.
			/// </summary>
			protected override void BuildItemList()
			{
				var __ObjectEntityDatabases = new List<AppendResult>()
				{
					 new ShellDatabaseView.

BasicItem<ItemType>(false, false, false, false)
					,new ShellDatabaseView.

MsgToSort<ItemType>(true, false, false, true)
					,new ShellDatabaseView.

HiddenItem<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

ActiveFieldRule<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

ElevatedItem<ItemType>(true, true, false, false)				};

				if(FileSystemSyncView.IsInitialized)
				{
					// This is the only first optional group holding both FullItemSet and
					// ReducedItemSet, because ExtendedItemSet appears in no list itself.
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

ExtendedColumnSet<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

CompactColumnSet<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

ArchiveColumnSet<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

HelpMenuItem<ItemType>(true, true, false,true)
						,new ShellDatabaseView.

ArchivedItem<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

AboutMenuItem<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

FullItemSet<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

ReducedItemSet<ItemType>(true, false, false, false)
					});
				}
				if(FileSystemSyncView.IsInitialized)
				{
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

ProfileItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

ArchiveItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

RestoreMenuItem<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

ReportMenuItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

FolderTreeView<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

EncryptedItem<ItemType>(true, true, false,true)
						,new ShellDatabaseView.

ImportMenuItem<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

ExplorerLayout<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

LockMenuItem<ItemType>(false, false, false, false)
						,new ShellDatabaseView.

RemoteItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ExtendedLayout<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ReportColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

AuditColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

CommentMenuItem<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

HistoryMenuItem<ItemType>(true, true, false,true)
					});
				}

				if(FileSystemSyncView.IsInitialized)
				{
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

DebugMenuItem<ItemType>(false, false, false)
					});
				}

				// The same rule as the other builds: the reset and the marker lookup happen only
				// while this instance's DisableDefaultSort is false.
				if(!DisableDefaultSort)
				{
					foreach(var __ObjectEntityDatabase in __ObjectEntityDatabases)
					{
						__ObjectEntityDatabase.DisableDefaultSort = false;
					}

					if(ColumnSource != null)
					{
						foreach(var __ObjectEntityDatabase in ColumnSource.Columns)
						{
							if(__ObjectEntityDatabase is GroupMarker)
							{
								__ObjectEntityDatabases.Add(__ObjectEntityDatabase);
								break;
							}
						}
					}
				}

				// Items gets the built entries first and at most one marker last.
				Items = __ObjectEntityDatabases.ToArray();
				return;
			}
		}

		/// <summary>
		/// Derives from DateSort. Its factory override is CreateEmpty rather than CreateNew, and
		/// its core list differs from the item sets above.
		/// </summary>
		public class ProfileItemSet<ItemType> : FileListView10.DateSort<ItemType>
		{
			public ProfileItemSet():base(){}

			public ProfileItemSet(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag){}

			public ProfileItemSet(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag):base(firstFlag, secondFlag, thirdFlag, lastFlag){}

			/// <summary>
			/// Returns a ProfileItemSet made with the parameterless constructor. It carries none of
			/// this instance's flags.
			/// </summary>
			public override AppendResult CreateEmpty()
			{
				return new ShellDatabaseView.ProfileItemSet<ItemType>();
			}

			/// <summary>
			/// Nine entries are always present, including FullItemSet and ReducedItemSet.
			/// MsgToSort, HiddenItem, ActiveFieldRule and ElevatedItem are left out. Only 15
			/// entries depend on IsInitialized. When uninitialized, with default sorting on and a
			/// marker present, Items holds 10 entries.
			/// </summary>
			protected override void BuildColumns()
			{
				var __ObjectEntityDatabases = new List<AppendResult>()
				{
					 new ShellDatabaseView.

BasicItem<ItemType>(false, false, false, false)
					,new ShellDatabaseView.

ExtendedColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

CompactColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

ArchiveColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

HelpMenuItem<ItemType>(true, true, false,true)
					,new ShellDatabaseView.

ArchivedItem<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

AboutMenuItem<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

FullItemSet<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

ReducedItemSet<ItemType>(true, false, false, false)
				};

				if(FileSystemSyncView.IsInitialized)
				{
					// This group drops ProfileItemSet, leaving 14 entries. That makes 24 built
					// entries in total when initialized.
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

ArchiveItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

RestoreMenuItem<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

ReportMenuItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

FolderTreeView<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

EncryptedItem<ItemType>(true, true, false,true)
						,new ShellDatabaseView.

ImportMenuItem<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

ExplorerLayout<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

LockMenuItem<ItemType>(false, false, false, false)
						,new ShellDatabaseView.

RemoteItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ExtendedLayout<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ReportColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

AuditColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

CommentMenuItem<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

HistoryMenuItem<ItemType>(true, true, false,true)
					});
				}

				if(FileSystemSyncView.IsInitialized)
				{
					// DebugMenuItem again closes the built entries.
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

DebugMenuItem<ItemType>(false, false, false)
					});
				}

				// Default sorting is enabled on the 24 or 9 built entries before any marker is
				// appended.
				if(!DisableDefaultSort)
				{
					foreach(var __ObjectEntityDatabase in __ObjectEntityDatabases)
					{
						__ObjectEntityDatabase.DisableDefaultSort = false;
					}

					if(ColumnSource != null)
					{
						foreach(var __ObjectEntityDatabase in ColumnSource.Columns)
						{
							if(__ObjectEntityDatabase is GroupMarker)
							{
								__ObjectEntityDatabases.Add(__ObjectEntityDatabase);
								break;
							}
						}
					}
				}

				// Items ends up with 9, 10, 24 or 25 entries, depending on IsInitialized and on
				// whether a marker was found.
				Items = __ObjectEntityDatabases.ToArray();
				return;
			}
		}

		/// <summary>
		/// Derives from HiddenFilter and shares ProfileItemSet's layout. Its optional group leaves
		/// out ArchiveItemSet and keeps ProfileItemSet.
		/// </summary>
		public class ArchiveItemSet<ItemType> : FileListView10.HiddenFilter<ItemType>
		{
			public ArchiveItemSet():base(){}

			public ArchiveItemSet(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag){}

			public ArchiveItemSet(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag):base(firstFlag, secondFlag, thirdFlag, lastFlag){}

			public override AppendResult CreateNew()
			{
				return new ShellDatabaseView.ArchiveItemSet<ItemType>();
			}

			/// <summary>
			/// Builds 9 core entries, then 14 plus DebugMenuItem when IsInitialized is true. That
			/// is 24 built entries in total.
			/// </summary>
			protected override void BuildColumns()
			{
				var __ObjectEntityDatabases = new List<AppendResult>()
				{
					 new ShellDatabaseView.

BasicItem<ItemType>(false, false, false, false)
					,new ShellDatabaseView.

ExtendedColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

CompactColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

ArchiveColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

HelpMenuItem<ItemType>(true, true, false,true)
					,new ShellDatabaseView.

ArchivedItem<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

AboutMenuItem<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

FullItemSet<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

ReducedItemSet<ItemType>(true, false, false, false)
				};

				if(FileSystemSyncView.IsInitialized)
				{
					// ProfileItemSet heads this group where ArchiveItemSet would otherwise be.
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

ProfileItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

RestoreMenuItem<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

ReportMenuItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

FolderTreeView<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

EncryptedItem<ItemType>(true, true, false,true)
						,new ShellDatabaseView.

ImportMenuItem<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

ExplorerLayout<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

LockMenuItem<ItemType>(false, false, false, false)
						,new ShellDatabaseView.

RemoteItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ExtendedLayout<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ReportColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

AuditColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

CommentMenuItem<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

HistoryMenuItem<ItemType>(true, true, false,true)
					});
				}

				if(FileSystemSyncView.IsInitialized)
				{
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

DebugMenuItem<ItemType>(false, false, false)
					});
				}

				// When DisableDefaultSort is set on this instance, the built entries keep their
				// constructor values and no marker is taken from ColumnSource.
				if(!DisableDefaultSort)
				{
					foreach(var __ObjectEntityDatabase in __ObjectEntityDatabases)
					{
						__ObjectEntityDatabase.DisableDefaultSort = false;
					}

					if(ColumnSource != null)
					{
						foreach(var __ObjectEntityDatabase in ColumnSource.Columns)
						{
							if(__ObjectEntityDatabase is GroupMarker)
							{
								__ObjectEntityDatabases.Add(__ObjectEntityDatabase);
								break;
							}
						}
					}
				}

				Items = __ObjectEntityDatabases.ToArray();
				return;
			}
		}

		/// <summary>
		/// Derives from FolderFilter and uses the same layout. The optional group leaves out
		/// RestoreMenuItem.
		/// </summary>
		public class RestoreMenuItem<ItemType> : FileListView10.FolderFilter<ItemType>
		{
			public RestoreMenuItem():base(){}

			public RestoreMenuItem(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag){}

			public RestoreMenuItem(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag):base(firstFlag, secondFlag, thirdFlag, lastFlag){}

			public override AppendResult CreateNew()
			{
				return new ShellDatabaseView.RestoreMenuItem<ItemType>();
			}

			/// <summary>
			/// Builds 9 core entries plus 15 more when initialized, for 24 built entries.
			/// </summary>
			protected override void BuildColumns()
			{
				var __ObjectEntityDatabases = new List<AppendResult>()
				{
					 new ShellDatabaseView.

BasicItem<ItemType>(false, false, false, false)
					,new ShellDatabaseView.

ExtendedColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

CompactColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

ArchiveColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

HelpMenuItem<ItemType>(true, true, false,true)
					,new ShellDatabaseView.

ArchivedItem<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

AboutMenuItem<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

FullItemSet<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

ReducedItemSet<ItemType>(true, false, false, false)
				};

				if(FileSystemSyncView.IsInitialized)
				{
					// ArchiveItemSet is followed directly by ReportMenuItem because
					// RestoreMenuItem is omitted.
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

ProfileItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

ArchiveItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

ReportMenuItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

FolderTreeView<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

EncryptedItem<ItemType>(true, true, false,true)
						,new ShellDatabaseView.

ImportMenuItem<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

ExplorerLayout<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

LockMenuItem<ItemType>(false, false, false, false)
						,new ShellDatabaseView.

RemoteItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ExtendedLayout<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ReportColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

AuditColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

CommentMenuItem<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

HistoryMenuItem<ItemType>(true, true, false,true)
					});
				}

				if(FileSystemSyncView.IsInitialized)
				{
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

DebugMenuItem<ItemType>(false, false, false)
					});
				}

				// The same reset and marker handling as the other sets.
				if(!DisableDefaultSort)
				{
					foreach(var __ObjectEntityDatabase in __ObjectEntityDatabases)
					{
						__ObjectEntityDatabase.DisableDefaultSort = false;
					}

					if(ColumnSource != null)
					{
						foreach(var __ObjectEntityDatabase in ColumnSource.Columns)
						{
							if(__ObjectEntityDatabase is GroupMarker)
							{
								__ObjectEntityDatabases.Add(__ObjectEntityDatabase);
								break;
							}
						}
					}
				}

				Items = __ObjectEntityDatabases.ToArray();
				return;
			}
		}

		/// <summary>
		/// Derives from ExtensionSort. Its optional group leaves out ReportMenuItem.
		/// </summary>
		public class ReportMenuItem<ItemType> : FileListView10.ExtensionSort<ItemType>
		{
			public ReportMenuItem():base(){}

			public ReportMenuItem(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag){}

			public ReportMenuItem(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag):base(firstFlag, secondFlag, thirdFlag, lastFlag){}

			public override AppendResult CreateNew()
			{
				return new ShellDatabaseView.ReportMenuItem<ItemType>();
			}

			/// <summary>
			/// Builds 9 core entries and 14 conditional entries plus DebugMenuItem, for 24 built
			/// entries when initialized.
			/// </summary>
			protected override void BuildColumns()
			{
				var __ObjectEntityDatabases = new List<AppendResult>()
				{
					 new ShellDatabaseView.

BasicItem<ItemType>(false, false, false, false)
					,new ShellDatabaseView.

ExtendedColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

CompactColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

ArchiveColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

HelpMenuItem<ItemType>(true, true, false,true)
					,new ShellDatabaseView.

ArchivedItem<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

AboutMenuItem<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

FullItemSet<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

ReducedItemSet<ItemType>(true, false, false, false)
				};

				if(FileSystemSyncView.IsInitialized)
				{
					// RestoreMenuItem is followed directly by FolderTreeView because
					// ReportMenuItem is omitted.
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

ProfileItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

ArchiveItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

RestoreMenuItem<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

FolderTreeView<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

EncryptedItem<ItemType>(true, true, false,true)
						,new ShellDatabaseView.

ImportMenuItem<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

ExplorerLayout<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

LockMenuItem<ItemType>(false, false, false, false)
						,new ShellDatabaseView.

RemoteItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ExtendedLayout<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ReportColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

AuditColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

CommentMenuItem<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

HistoryMenuItem<ItemType>(true, true, false,true)
					});
				}

				if(FileSystemSyncView.IsInitialized)
				{
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

DebugMenuItem<ItemType>(false, false, false)
					});
				}

				if(!DisableDefaultSort)
				{
					foreach(var __ObjectEntityDatabase in __ObjectEntityDatabases)
					{
						__ObjectEntityDatabase.DisableDefaultSort = false;
					}

					if(ColumnSource != null)
					{
						foreach(var __ObjectEntityDatabase in ColumnSource.Columns)
						{
							if(__ObjectEntityDatabase is GroupMarker)
							{
								__ObjectEntityDatabases.Add(__ObjectEntityDatabase);
								break;
							}
						}
					}
				}

				// As in every build here, Items is assigned once at the end.
				Items = __ObjectEntityDatabases.ToArray();
				return;
			}
		}

		/// <summary>
		/// Derives from SortChain and does its building in InitializeSteps, not BuildColumns.
		/// </summary>
		public class ExportItemSet<ItemType> : FileListView10.SortChain<ItemType>
		{
			public ExportItemSet():base(){}

			public ExportItemSet(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag){}

			public ExportItemSet(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag):base(firstFlag, secondFlag, thirdFlag, lastFlag){}

			public override AppendResult CreateNew()
			{
				return new ShellDatabaseView.ExportItemSet<ItemType>();
			}

			/// <summary>
			/// ExportItemSet appears in no list, so its optional group keeps all 15 entries,
			/// including ProfileItemSet, ArchiveItemSet, RestoreMenuItem and ReportMenuItem. That
			/// gives 25 built entries when initialized and 9 when not.
			/// </summary>
			protected override void InitializeSteps()
			{
				var __ObjectEntityDatabases = new List<AppendResult>()
				{
					 new ShellDatabaseView.

BasicItem<ItemType>(false, false, false, false)
					,new ShellDatabaseView.

ExtendedColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

CompactColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

ArchiveColumnSet<ItemType>(true, false, false,true)
					,new ShellDatabaseView.

HelpMenuItem<ItemType>(true, true, false,true)
					,new ShellDatabaseView.

ArchivedItem<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

AboutMenuItem<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

FullItemSet<ItemType>(true, false, false, false)
					,new ShellDatabaseView.

ReducedItemSet<ItemType>(true, false, false, false)
				};

				if(FileSystemSyncView.IsInitialized)
				{
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

ProfileItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

ArchiveItemSet<ItemType>(false, false, false,true)
						,new ShellDatabaseView.

RestoreMenuItem<ItemType>(true, false, false,true)
						,new ShellDatabaseView.

ReportMenuItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

FolderTreeView<ItemType>(true, false, false, false)
						,new ShellDatabaseView.

EncryptedItem<ItemType>(true, true, false,true)
						,new ShellDatabaseView.

ImportMenuItem<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

ExplorerLayout<ItemType>(false, false, true, false)
						,new ShellDatabaseView.

LockMenuItem<ItemType>(false, false, false, false)
						,new ShellDatabaseView.

RemoteItem<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ExtendedLayout<ItemType>(true, true, true, false)
						,new ShellDatabaseView.

ReportColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

AuditColumnSet<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

CommentMenuItem<ItemType>(true, true, false, false)
						,new ShellDatabaseView.

HistoryMenuItem<ItemType>(true, true, false,true)
					});
				}

				if(FileSystemSyncView.IsInitialized)
				{
					__ObjectEntityDatabases.AddRange(new AppendResult[]
					{
						 new ShellDatabaseView.

DebugMenuItem<ItemType>(false, false, false)
					});
				}

				// Default sorting is reset on the built entries only. The GroupMarker added below
				// keeps its own value.
				if(!DisableDefaultSort)
				{
					foreach(var __ObjectEntityDatabase in __ObjectEntityDatabases)
					{
						__ObjectEntityDatabase.DisableDefaultSort = false;
					}

					if(ColumnSource != null)
					{
						foreach(var __ObjectEntityDatabase in ColumnSource.Columns)
						{
							if(__ObjectEntityDatabase is GroupMarker)
							{
								__ObjectEntityDatabases.Add(__ObjectEntityDatabase);
								break;
							}
						}
					}
				}

				// With DisableDefaultSort true, Items is exactly the 9 or 25 built entries, with
				// no marker.
				Items = __ObjectEntityDatabases.ToArray();
				return;
			}
		}

		public partial class FolderTreeView<ItemType> : FileListView10.ArchiveFilter2<ItemType>
		{
			/// <summary>
			/// The constructors only forward their flags to ArchiveFilter2.
			/// </summary>
			public FolderTreeView():base(){}

			public FolderTreeView(bool firstFlag, bool secondFlag, bool lastFlag):base(firstFlag, secondFlag, lastFlag){}

			public FolderTreeView(bool firstFlag, bool secondFlag, bool thirdFlag, bool lastFlag):base(firstFlag, secondFlag, thirdFlag, lastFlag){}

			/// <summary>
			/// Returns a FolderTreeView made with the parameterless constructor. No flags or other
			/// state are copied from this instance.
			/// </summary>
			public override AppendResult Clone()
			{
				return new ShellDatabaseView.FolderTreeView<ItemType>();
			}
		}
	}
}
