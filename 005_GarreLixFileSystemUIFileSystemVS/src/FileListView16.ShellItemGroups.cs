/*
 * Builds, for a set of generic list nodes nested in FileListView16, the ordered array of child
 * AppendResult nodes that each one stores in Items. Every builder method follows the same
 * sequence. It starts from a fixed core of nine nodes. While FileSystemSyncView.IsInitialized is
 * true, it then appends a larger group of fifteen or fourteen nodes and a CloneableFieldSpec. When
 * the owner's own DisableDefaultSort is false, it clears that flag on all of them and appends the
 * first GroupMarker found in the base ColumnSource. The builders differ only in override name,
 * base type and which entry, if any, they drop from the larger group.
 */
#line hidden
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region NODE CLASSES
	public partial class FileListView16 : global::System.Windows.DependencyObject, global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument
	{
		#region SUB-NODE CLASS
		public partial class SendDateTimeSort<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult
		{
			/// <summary>
			/// Fills Items for SendDateTimeSort. No entry in this list has its own type, so all
			/// fifteen conditional nodes are kept. With IsInitialized false and no marker the
			/// result holds 9 nodes. With it true the result holds 9 + 15 + 1 = 25, and a found
			/// GroupMarker makes it 26.
			/// </summary>
			protected override void BuildItemList()
			{
				// The core nine are created fresh on every call, each through the four-flag
				// constructor with its own flag values. The order written here is the order they
				// keep in Items, indices 0 to 8.
				var Events = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
				{
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CoreShellItem<ItemType>(false, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdAscOptions<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions1<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CloseFileItem<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions3<ItemType>(true, true, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CopyItem<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions6<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.BooleanColumn<ItemType>(true, false, false, false)
				});
				// This reads the static flag on FileSystemSyncView. When it is false, this block
				// and the next are both skipped and the result is just the core nine plus a
				// possible marker.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					// AddRange appends after the core in the written order, so these fifteen land
					// at indices 9 to 23 when the flag is set.
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExportItem<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions10<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ComputedColumn<ItemType>(true, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DecryptItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions14<ItemType>(true, true, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions16<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ArchiveShellItem<ItemType>(false, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions18<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.AboutItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions20<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DesktopShellItem<ItemType>(true, true, false, true)
					});
				}
				// A second read of the same flag appends CloneableFieldSpec after the fifteen
				// above, at index 24 here. It is the only node built through the three-flag
				// constructor.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CloneableFieldSpec<ItemType>(false, false, false)
					});
				}
				// Only when this owner's DisableDefaultSort is false are the children reset and
				// the marker searched for. When it is true, every child keeps whatever value its
				// constructor left.
				if (!this.DisableDefaultSort)
				{
					foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in Events)
					{
						// Forces the flag to false on every node built so far. The marker is
						// appended after this loop, so its own flag is left as ColumnSource had
						// it.
						e.DisableDefaultSort = false;
					}
					// A null ColumnSource skips the marker search, and the result then ends with
					// the last built node.
					if (base.ColumnSource != null)
					{
						foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in base.ColumnSource.Columns)
						{
							// Columns are scanned in order and the break stops at the first
							// GroupMarker. A second marker is never added, and if none is found
							// nothing is appended.
							if (e is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
							{
								// The existing object is added by reference, not a new one, so the
								// same marker then sits in both ColumnSource.Columns and this
								// node's Items.
								Events.Add(e);
								break;
							}
						}
					}
				}
				// Copies the local list into a new array and replaces Items with it. A later call
				// therefore swaps in a fresh set of children instead of extending the old one.
				this.Items = Events.ToArray();
			}
		}
		/// <summary>
		/// List node on top of FileListView10.DateSort. Every larger group in this file starts with
		/// it, always created with false, false, false, true. Its own list is the shared set with
		/// ExportItem left out.
		/// </summary>
		public class ExportItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.DateSort<ItemType>
		{
			/// <summary>
			/// Parameterless form, the one CreateEmpty uses. It passes nothing to DateSort.
			/// </summary>
			public ExportItem() : base()
			{
			}
			/// <summary>
			/// Three-flag form. The values reach the base unchanged and no flag is set here.
			/// </summary>
			public ExportItem(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Four-flag form, the one every list in this file uses to create ExportItem.
			/// </summary>
			public ExportItem(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldDeferSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldDeferSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Returns a new ExportItem from the parameterless constructor. None of the flags given
			/// to this instance's constructor are passed on to it.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateEmpty()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.ExportItem<ItemType>();
			}
			/// <summary>
			/// Same sequence as the other builders, but the larger group has fourteen entries
			/// because ExportItem is dropped. That gives 9 nodes without the flag, 9 + 14 + 1 = 24
			/// with it, and 25 once a GroupMarker is found.
			/// </summary>
			protected override void BuildItemList()
			{
				var Events = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
				{
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CoreShellItem<ItemType>(false, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdAscOptions<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions1<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CloseFileItem<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions3<ItemType>(true, true, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CopyItem<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions6<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.BooleanColumn<ItemType>(true, false, false, false)
				});
				// If the flag is false, Items ends up with the nine core nodes, plus at most one
				// marker.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					// The group starts at FileIdOptions10 because this type's own entry is absent,
					// so the later entries sit one index lower than in SendDateTimeSort.
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions10<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ComputedColumn<ItemType>(true, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DecryptItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions14<ItemType>(true, true, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions16<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ArchiveShellItem<ItemType>(false, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions18<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.AboutItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions20<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DesktopShellItem<ItemType>(true, true, false, true)
					});
				}
				// CloneableFieldSpec is appended only under the same flag, so it never appears
				// without the fourteen before it.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CloneableFieldSpec<ItemType>(false, false, false)
					});
				}
				// With DisableDefaultSort true on this node, the reset and the marker lookup are
				// both skipped.
				if (!this.DisableDefaultSort)
				{
					foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in Events)
					{
						// Every built child gets false, including the core nine and
						// CloneableFieldSpec.
						e.DisableDefaultSort = false;
					}
					if (base.ColumnSource != null)
					{
						foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in base.ColumnSource.Columns)
						{
							// Only the first GroupMarker counts; columns after it are not
							// examined.
							if (e is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
							{
								Events.Add(e);
								break;
							}
						}
					}
				}
				// Items is replaced wholesale by this array, never merged with an earlier one.
				this.Items = Events.ToArray();
			}
		}
		/// <summary>
		/// List node on top of FileListView10.HiddenFilter. The other builders place it second in
		/// their larger group, with false, false, false, true. Its own list drops FileIdOptions10.
		/// </summary>
		public class FileIdOptions10<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.HiddenFilter<ItemType>
		{
			/// <summary>
			/// Parameterless constructor, used by CreateInstance.
			/// </summary>
			public FileIdOptions10() : base()
			{
			}
			/// <summary>
			/// Passes the three flags straight to HiddenFilter.
			/// </summary>
			public FileIdOptions10(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Passes the four flags straight to HiddenFilter. This is the form the lists here
			/// call.
			/// </summary>
			public FileIdOptions10(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldDeferSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldDeferSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Produces a blank FileIdOptions10 through the parameterless constructor. The flags of
			/// this instance are not copied.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateInstance()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions10<ItemType>();
			}
			/// <summary>
			/// Builds 9 nodes, or 24 when IsInitialized is true, plus one GroupMarker when
			/// DisableDefaultSort is false and ColumnSource holds one.
			/// </summary>
			protected override void BuildItemList()
			{
				var Events = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
				{
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CoreShellItem<ItemType>(false, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdAscOptions<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions1<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CloseFileItem<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions3<ItemType>(true, true, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CopyItem<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions6<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.BooleanColumn<ItemType>(true, false, false, false)
				});
				// The static flag decides whether anything past the core is added.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					// ExportItem is followed directly by ComputedColumn here, since this type's
					// own entry is the one left out.
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExportItem<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ComputedColumn<ItemType>(true, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DecryptItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions14<ItemType>(true, true, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions16<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ArchiveShellItem<ItemType>(false, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions18<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.AboutItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions20<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DesktopShellItem<ItemType>(true, true, false, true)
					});
				}
				// Adds CloneableFieldSpec after DesktopShellItem, at index 23 in this list.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CloneableFieldSpec<ItemType>(false, false, false)
					});
				}
				// The loop and the search below run only when this node's DisableDefaultSort is
				// false.
				if (!this.DisableDefaultSort)
				{
					foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in Events)
					{
						e.DisableDefaultSort = false;
					}
					if (base.ColumnSource != null)
					{
						// ColumnSource was checked for null just above, so Columns is read only on
						// a non-null source.
						foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in base.ColumnSource.Columns)
						{
							if (e is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
							{
								Events.Add(e);
								break;
							}
						}
					}
				}
				// The array length equals the number of nodes gathered above, from 9 to 25 in this
				// builder.
				this.Items = Events.ToArray();
			}
		}
		/// <summary>
		/// List node on top of FileListView10.FolderFilter. The other lists create it with true,
		/// false, false, true. Its own list omits ComputedColumn.
		/// </summary>
		public class ComputedColumn<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FolderFilter<ItemType>
		{
			/// <summary>
			/// Parameterless constructor, called by CreateInstance.
			/// </summary>
			public ComputedColumn() : base()
			{
			}
			/// <summary>
			/// Three-flag constructor, delegating entirely to FolderFilter.
			/// </summary>
			public ComputedColumn(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Four-flag constructor, the form used when other builders list this type.
			/// </summary>
			public ComputedColumn(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldDeferSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldDeferSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Returns a new ComputedColumn with default construction. Nothing from the current
			/// instance is carried over.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateInstance()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.ComputedColumn<ItemType>();
			}
			/// <summary>
			/// Same sequence as its siblings. FileIdOptions10 is followed directly by DecryptItem
			/// because this type is left out, giving 9 or 24 built nodes.
			/// </summary>
			protected override void BuildItemList()
			{
				var Events = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
				{
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CoreShellItem<ItemType>(false, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdAscOptions<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions1<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CloseFileItem<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions3<ItemType>(true, true, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CopyItem<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions6<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.BooleanColumn<ItemType>(true, false, false, false)
				});
				// Both the group and CloneableFieldSpec hinge on this flag, read again for the
				// second block below.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExportItem<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions10<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DecryptItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions14<ItemType>(true, true, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions16<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ArchiveShellItem<ItemType>(false, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions18<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.AboutItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions20<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DesktopShellItem<ItemType>(true, true, false, true)
					});
				}
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CloneableFieldSpec<ItemType>(false, false, false)
					});
				}
				// When the owner's flag is false, the children are reset to false before any
				// marker is appended.
				if (!this.DisableDefaultSort)
				{
					foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in Events)
					{
						e.DisableDefaultSort = false;
					}
					if (base.ColumnSource != null)
					{
						foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in base.ColumnSource.Columns)
						{
							if (e is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
							{
								// The marker goes after CloneableFieldSpec, or after the core nine
								// when the flag blocks were skipped.
								Events.Add(e);
								break;
							}
						}
					}
				}
				// This runs on every path, so Items is always assigned, even when only the core
				// nine were gathered.
				this.Items = Events.ToArray();
			}
		}
		/// <summary>
		/// List node on top of FileListView10.ExtensionSort. The other builders list it with true,
		/// true, true, false. Its own list drops DecryptItem.
		/// </summary>
		public class DecryptItem<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ExtensionSort<ItemType>
		{
			/// <summary>
			/// Parameterless constructor, reached through CreateInstance.
			/// </summary>
			public DecryptItem() : base()
			{
			}
			public DecryptItem(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Four-flag constructor forwarding every value to ExtensionSort.
			/// </summary>
			public DecryptItem(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldDeferSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldDeferSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Returns a new DecryptItem from the parameterless constructor, independent of this
			/// instance's flags.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateInstance()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.DecryptItem<ItemType>();
			}
			/// <summary>
			/// Gathers the core nine, then fourteen conditional nodes with DecryptItem skipped, so
			/// ComputedColumn is followed by CompactShellItemGroup, then CloneableFieldSpec and the
			/// optional marker.
			/// </summary>
			protected override void BuildItemList()
			{
				var Events = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
				{
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CoreShellItem<ItemType>(false, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdAscOptions<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions1<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CloseFileItem<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions3<ItemType>(true, true, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CopyItem<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions6<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.BooleanColumn<ItemType>(true, false, false, false)
				});
				// With IsInitialized false, the result stays at nine entries plus a possible
				// marker.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExportItem<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions10<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ComputedColumn<ItemType>(true, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions14<ItemType>(true, true, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions16<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ArchiveShellItem<ItemType>(false, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions18<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.AboutItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions20<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DesktopShellItem<ItemType>(true, true, false, true)
					});
				}
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CloneableFieldSpec<ItemType>(false, false, false)
					});
				}
				// This is the only place this method writes to the children; when the owner's flag
				// is true, they are returned untouched.
				if (!this.DisableDefaultSort)
				{
					foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in Events)
					{
						e.DisableDefaultSort = false;
					}
					if (base.ColumnSource != null)
					{
						// Iterates the columns in their stored order, so which marker is chosen
						// depends on that order.
						foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in base.ColumnSource.Columns)
						{
							if (e is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
							{
								Events.Add(e);
								break;
							}
						}
					}
				}
				// The new array replaces any Items set by an earlier call.
				this.Items = Events.ToArray();
			}
		}
		/// <summary>
		/// List node on top of FileListView10.SortChain whose item list is built by
		/// InitializeSteps. Like SendDateTimeSort, it keeps all fifteen conditional entries, and
		/// none of the lists in this file include it.
		/// </summary>
		public class FullShellItemGroup<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.SortChain<ItemType>
		{
			/// <summary>
			/// Parameterless constructor, used by CreateInstance.
			/// </summary>
			public FullShellItemGroup() : base()
			{
			}
			public FullShellItemGroup(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Four-flag constructor forwarding to SortChain.
			/// </summary>
			public FullShellItemGroup(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldDeferSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldDeferSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Returns a new FullShellItemGroup through the parameterless constructor, without this
			/// instance's flags.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult CreateInstance()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.FullShellItemGroup<ItemType>();
			}
			/// <summary>
			/// Uses the same steps as BuildItemList elsewhere in this file. That gives 9 nodes, or
			/// 9 + 15 + 1 = 25 with the flag, and 26 when a marker is appended.
			/// </summary>
			protected override void InitializeSteps()
			{
				var Events = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
				{
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CoreShellItem<ItemType>(false, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdAscOptions<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions1<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CloseFileItem<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions3<ItemType>(true, true, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CopyItem<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions6<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.BooleanColumn<ItemType>(true, false, false, false)
				});
				// All fifteen nodes are added here, since this type is not one of them.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExportItem<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions10<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ComputedColumn<ItemType>(true, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DecryptItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions14<ItemType>(true, true, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions16<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ArchiveShellItem<ItemType>(false, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions18<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.AboutItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions20<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DesktopShellItem<ItemType>(true, true, false, true)
					});
				}
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CloneableFieldSpec<ItemType>(false, false, false)
					});
				}
				// When this is false, all built children end with DisableDefaultSort false.
				if (!this.DisableDefaultSort)
				{
					foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in Events)
					{
						e.DisableDefaultSort = false;
					}
					if (base.ColumnSource != null)
					{
						foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in base.ColumnSource.Columns)
						{
							if (e is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
							{
								// After this add, the break ends the scan at once.
								Events.Add(e);
								break;
							}
						}
					}
				}
				// Publishes the gathered nodes as a fixed-size array.
				this.Items = Events.ToArray();
			}
		}
		/// <summary>
		/// List node on top of FileListView10.ArchiveFilter2. The other lists create it with true,
		/// false, false, false. Its list is built in InitializeSteps without CompactShellItemGroup.
		/// </summary>
		public class CompactShellItemGroup<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ArchiveFilter2<ItemType>
		{
			/// <summary>
			/// Parameterless constructor, used by Clone.
			/// </summary>
			public CompactShellItemGroup() : base()
			{
			}
			public CompactShellItemGroup(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Four-flag constructor, forwarding to ArchiveFilter2.
			/// </summary>
			public CompactShellItemGroup(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldDeferSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldDeferSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Returns a fresh CompactShellItemGroup from the parameterless constructor rather than
			/// a copy. No flag or item of this instance is set on it.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.CompactShellItemGroup<ItemType>();
			}
			/// <summary>
			/// Fourteen conditional entries are added, so DecryptItem is followed directly by
			/// FileIdOptions14. That gives 9 or 24 built nodes before any marker.
			/// </summary>
			protected override void InitializeSteps()
			{
				var Events = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
				{
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CoreShellItem<ItemType>(false, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdAscOptions<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions1<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CloseFileItem<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions3<ItemType>(true, true, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CopyItem<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions6<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.BooleanColumn<ItemType>(true, false, false, false)
				});
				// The static flag gates everything after the core.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExportItem<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions10<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ComputedColumn<ItemType>(true, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DecryptItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions14<ItemType>(true, true, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions16<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ArchiveShellItem<ItemType>(false, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions18<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.AboutItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions20<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DesktopShellItem<ItemType>(true, true, false, true)
					});
				}
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CloneableFieldSpec<ItemType>(false, false, false)
					});
				}
				// Reset and marker lookup are skipped together when this node's own flag is true.
				if (!this.DisableDefaultSort)
				{
					foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in Events)
					{
						e.DisableDefaultSort = false;
					}
					if (base.ColumnSource != null)
					{
						foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in base.ColumnSource.Columns)
						{
							if (e is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
							{
								// Shares the marker object with ColumnSource rather than copying
								// it.
								Events.Add(e);
								break;
							}
						}
					}
				}
				// Items now holds exactly the nodes gathered above, in insertion order.
				this.Items = Events.ToArray();
			}
		}
		/// <summary>
		/// List node on top of FileListView10.CreateTimeSort. The other builders list it with true,
		/// true, false, true. Its InitializeSteps leaves FileIdOptions14 out.
		/// </summary>
		public class FileIdOptions14<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.CreateTimeSort<ItemType>
		{
			/// <summary>
			/// Parameterless constructor, called by Clone.
			/// </summary>
			public FileIdOptions14() : base()
			{
			}
			public FileIdOptions14(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Four-flag constructor forwarding to CreateTimeSort.
			/// </summary>
			public FileIdOptions14(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldDeferSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldDeferSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Creates a new FileIdOptions14 through the parameterless constructor. Nothing is
			/// copied from this instance.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions14<ItemType>();
			}
			/// <summary>
			/// Builds the core nine, then fourteen conditional nodes with CompactShellItemGroup
			/// followed directly by EmptyShellItemGroup. CloneableFieldSpec and the optional marker
			/// come after them.
			/// </summary>
			protected override void InitializeSteps()
			{
				var Events = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
				{
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CoreShellItem<ItemType>(false, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdAscOptions<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions1<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CloseFileItem<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions3<ItemType>(true, true, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CopyItem<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions6<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.BooleanColumn<ItemType>(true, false, false, false)
				});
				// When false, this block and CloneableFieldSpec are both skipped.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExportItem<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions10<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ComputedColumn<ItemType>(true, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DecryptItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions16<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ArchiveShellItem<ItemType>(false, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions18<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.AboutItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions20<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DesktopShellItem<ItemType>(true, true, false, true)
					});
				}
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CloneableFieldSpec<ItemType>(false, false, false)
					});
				}
				// The owner's DisableDefaultSort controls whether the children's values are
				// overwritten.
				if (!this.DisableDefaultSort)
				{
					foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in Events)
					{
						e.DisableDefaultSort = false;
					}
					if (base.ColumnSource != null)
					{
						foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in base.ColumnSource.Columns)
						{
							// Type test only: any column of type GroupMarker qualifies, whatever
							// its other state.
							if (e is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
							{
								Events.Add(e);
								break;
							}
						}
					}
				}
				// Assignment happens whether or not a marker was found.
				this.Items = Events.ToArray();
			}
		}
		/// <summary>
		/// List node on top of FileListView10.IsDirectorySort whose item list is built by
		/// InitializeChain. It keeps all fifteen conditional entries, and no list in this file
		/// includes it.
		/// </summary>
		public class MinimalShellItemGroup<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.IsDirectorySort<ItemType>
		{
			/// <summary>
			/// Parameterless constructor, used by Clone.
			/// </summary>
			public MinimalShellItemGroup() : base()
			{
			}
			public MinimalShellItemGroup(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Four-flag constructor passing every value to IsDirectorySort.
			/// </summary>
			public MinimalShellItemGroup(bool ShouldDependOnSelf, bool ShouldWaitForSelf, bool ShouldDeferSelf, bool ShouldCreateProjectedEvent)
				: base(ShouldDependOnSelf, ShouldWaitForSelf, ShouldDeferSelf, ShouldCreateProjectedEvent)
			{
			}
			/// <summary>
			/// Returns a new MinimalShellItemGroup with default construction, not a member-wise
			/// copy.
			/// </summary>
			public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult Clone()
			{
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16.MinimalShellItemGroup<ItemType>();
			}
			/// <summary>
			/// Same steps as its siblings under a different override name. The result has 9, 25 or
			/// 26 entries, depending on the flag and the marker.
			/// </summary>
			protected override void InitializeChain()
			{
				var Events = new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
				{
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CoreShellItem<ItemType>(false, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdAscOptions<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions1<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CloseFileItem<ItemType>(true, false, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions3<ItemType>(true, true, false, true),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.CopyItem<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions6<ItemType>(true, false, false, false),
					new FileSystem.UI.FileSystemVShellDB.FileListView16.BooleanColumn<ItemType>(true, false, false, false)
				});
				// Only this flag decides whether the fifteen extra nodes are present.
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExportItem<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions10<ItemType>(false, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ComputedColumn<ItemType>(true, false, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DecryptItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions14<ItemType>(true, true, false, true),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions16<ItemType>(false, false, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ArchiveShellItem<ItemType>(false, false, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions18<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.AboutItem<ItemType>(true, true, true, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.FileIdOptions20<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CompactTableLayout<ItemType>(true, true, false, false),
						new FileSystem.UI.FileSystemVShellDB.FileListView16.DesktopShellItem<ItemType>(true, true, false, true)
					});
				}
				if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					Events.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new FileSystem.UI.FileSystemVShellDB.FileListView16.CloneableFieldSpec<ItemType>(false, false, false)
					});
				}
				// When this is false, every child is reset and a marker may follow.
				if (!this.DisableDefaultSort)
				{
					foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in Events)
					{
						e.DisableDefaultSort = false;
					}
					if (base.ColumnSource != null)
					{
						foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult e in base.ColumnSource.Columns)
						{
							if (e is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)
							{
								Events.Add(e);
								break;
							}
						}
					}
				}
				// Replaces Items with the newly built array.
				this.Items = Events.ToArray();
			}
		}
		public partial class EmptyShellItemGroup<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.FileExistsFilter<ItemType>
		{
			/// <summary>
			/// Parameterless constructor passing straight to FileListView10.FileExistsFilter. The
			/// lists above create this type with false, false, true, false.
			/// </summary>
			public EmptyShellItemGroup() : base()
			{
			}
		}
		#endregion
	}
	#endregion
}
#pragma warning restore 1591
