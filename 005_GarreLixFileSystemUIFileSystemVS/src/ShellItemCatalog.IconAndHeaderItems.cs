/*
 * Declares nested generic entry types of ShellItemCatalog, each of which builds a flat list of
 * sibling entries into Items. Every builder follows one sequence: a BaseItem first, then more
 * entries that depend on FileSystemSyncView.IsInitialized, then a FallbackItem last. After that,
 * unless DisableDefaultSort is set, each new entry's DisableDefaultSort is reset and the first
 * GroupMarker found in ColumnSource.Columns is appended. Each list shown names 24 of the same 25
 * types and leaves out the builder's own type, so an initialized list holds 24 entries, or 25 with
 * a marker. Clone, CreateEmpty and CreateInstance each return a fresh instance from the
 * parameterless constructor.
 */
using System.Collections.Generic;
using System.Windows;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public partial class ShellItemCatalog : DependencyObject, IPagedDocument {
		public partial class ButtonItem<ItemType> : FileQueryView.DescriptionNode<ItemType> {
			/// <summary>연관 항목 목록을 구성하여 Items 에 채웁니다.</summary>
			protected override void BuildChildren() {
				// Starts the list with a BaseItem built with all four flags false. It is the only
				// entry added whatever the sync view's state, so an uninitialized
				// FileSystemSyncView gives Items a length of 1, or 2 when a GroupMarker is
				// appended below.
				var rules = new List<AppendResult> { new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false) };
				// IsInitialized is read again before each of the three groups, so every addition
				// after BaseItem depends on it.
				if (FileSystemSyncView.IsInitialized) {
					// Seven entries in a fixed order, with ButtonItem itself left out. DateColumn
					// passes its last flag false while the other six pass true. For the types
					// whose constructors appear in this file, the four flags map in order to
					// __excluded, __indicator_check, __NotHasChildren and _NotApplyExecutingMode.
					rules.AddRange(new AppendResult[] { new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true), new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true), new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false), new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true), new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true), new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true), new ShellItemCatalog.IconItem<ItemType>(true, false, false, true) });
				}
				if (FileSystemSyncView.IsInitialized) {
					// Fifteen more entries; with BaseItem, the seven above and FallbackItem this
					// makes 24. Flag sets vary per type: HiddenColumn and HeaderItem pass false,
					// false, false, true, while AccessColumn passes true, true, true, false.
					rules.AddRange(new AppendResult[] { new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true), new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true), new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true), new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false), new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true), new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false), new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false), new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false), new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false), new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false), new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false), new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false), new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized) {
					// FallbackItem is the only entry built with the three-argument overload. It is
					// the last entry constructed here, so only a GroupMarker can follow it.
					rules.Add(new ShellItemCatalog.FallbackItem<ItemType>(false, false, false));
				}
				// When DisableDefaultSort is true, the new entries keep whatever their
				// constructors set and no GroupMarker is appended.
				if (!DisableDefaultSort) {
					// Forces DisableDefaultSort to false on every entry built above. This runs
					// before the marker is appended, so a GroupMarker taken from ColumnSource
					// keeps its own setting.
					foreach (var ___rule in rules) { ___rule.DisableDefaultSort = false; }
					// With no ColumnSource the list ends at FallbackItem, or at BaseItem when the
					// sync view is not initialized.
					if (ColumnSource != null) {
						foreach (AppendResult ___rule in ColumnSource.Columns) {
							// Only the first GroupMarker in Columns is taken, and the break stops
							// the scan. If Columns has none, nothing is added. For Columns holding
							// a, m1 and m2, where m1 and m2 are markers, only m1 is appended, as
							// entry 25. The list holds the same object found in Columns, not a
							// copy.
							if (___rule is GroupMarker) {
								rules.Add(___rule);
								break;
							}
						}
					}
				}
				// Items receives an array copy of the list, holding 1 to 25 entries. Later changes
				// to the local list would not reach it.
				Items = rules.ToArray();
			}
		}

		/// <summary>
		/// Entry type derived from FileQueryView.FavoriteShellEntry. Its builder fills Items with
		/// the same sibling set as ButtonItem's, with ButtonItem included and
		/// ExplorerContextCatalog left out.
		/// </summary>
		public class ExplorerContextCatalog<ItemType> : FileQueryView.FavoriteShellEntry<ItemType> {
			public ExplorerContextCatalog() : base() { }
			/// <summary>
			/// Three-flag overload that forwards the flags unchanged to the base; no
			/// __NotHasChildren value is passed on this path.
			/// </summary>
			public ExplorerContextCatalog(bool __excluded, bool __indicator_check, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, _NotApplyExecutingMode) { }
			/// <summary>
			/// Four-flag overload used by the sibling builders, which create this type with true,
			/// false, false, true.
			/// </summary>
			public ExplorerContextCatalog(bool __excluded, bool __indicator_check, bool __NotHasChildren, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, __NotHasChildren, _NotApplyExecutingMode) { }

			/// <summary>ExplorerContextCatalog 의 새 인스턴스를 생성합니다.</summary>
			public override AppendResult Clone() {
				// The new instance comes from the parameterless constructor, so none of the flags
				// this instance was created with are passed to it.
				return new ShellItemCatalog.ExplorerContextCatalog<ItemType>();
			}

			/// <summary>연관 항목 목록을 구성하여 Items 에 채웁니다.</summary>
			protected override void BuildChildren() {
				// Same build sequence as ButtonItem.BuildChildren. Only the first group differs,
				// listing ButtonItem with true, false, false, false in the slot where ButtonItem's
				// list has this type.
				var rules = new List<AppendResult> { new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false) };
				if (FileSystemSyncView.IsInitialized) {
					rules.AddRange(new AppendResult[] { new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true), new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true), new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false), new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false), new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true), new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true), new ShellItemCatalog.IconItem<ItemType>(true, false, false, true) });
				}
				if (FileSystemSyncView.IsInitialized) {
					rules.AddRange(new AppendResult[] { new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true), new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true), new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true), new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false), new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true), new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false), new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false), new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false), new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false), new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false), new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false), new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false), new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized) {
					rules.Add(new ShellItemCatalog.FallbackItem<ItemType>(false, false, false));
				}
				// Same DisableDefaultSort handling as ButtonItem: reset the 24 entries (or the
				// single BaseItem) that were built, then append at most one GroupMarker from
				// ColumnSource.
				if (!DisableDefaultSort) {
					foreach (var ___rule in rules) { ___rule.DisableDefaultSort = false; }
					if (ColumnSource != null) {
						foreach (AppendResult ___rule in ColumnSource.Columns) {
							if (___rule is GroupMarker) {
								rules.Add(___rule);
								break;
							}
						}
					}
				}
				// The array is 24 entries long when initialized with no marker, 1 when not
				// initialized.
				Items = rules.ToArray();
			}
		}

		/// <summary>
		/// Entry type derived from FileQueryView.DefaultRuleSet. Its builder overrides BuildRules
		/// rather than BuildChildren but yields the same shape of list, with OwnerColumn left out.
		/// </summary>
		public class OwnerColumn<ItemType> : FileQueryView.DefaultRuleSet<ItemType> {
			public OwnerColumn() : base() { }
			public OwnerColumn(bool __excluded, bool __indicator_check, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, _NotApplyExecutingMode) { }
			public OwnerColumn(bool __excluded, bool __indicator_check, bool __NotHasChildren, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, __NotHasChildren, _NotApplyExecutingMode) { }

			/// <summary>OwnerColumn 의 새 인스턴스를 생성합니다.</summary>
			public override AppendResult Clone() {
				// Returns a default-constructed OwnerColumn; the flags given to this instance are
				// not passed to it.
				return new ShellItemCatalog.OwnerColumn<ItemType>();
			}

			/// <summary>연관 항목 목록을 구성하여 Items 에 채웁니다.</summary>
			protected override void BuildRules() {
				// BaseItem comes first here too, so it is the only entry when
				// FileSystemSyncView.IsInitialized is false.
				var rules = new List<AppendResult> { new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false) };
				if (FileSystemSyncView.IsInitialized) {
					// First group: both ButtonItem and ExplorerContextCatalog appear, but
					// OwnerColumn does not.
					rules.AddRange(new AppendResult[] { new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true), new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true), new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false), new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false), new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true), new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true), new ShellItemCatalog.IconItem<ItemType>(true, false, false, true) });
				}
				if (FileSystemSyncView.IsInitialized) {
					rules.AddRange(new AppendResult[] { new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true), new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true), new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true), new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false), new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true), new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false), new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false), new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false), new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false), new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false), new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false), new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false), new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized) {
					rules.Add(new ShellItemCatalog.FallbackItem<ItemType>(false, false, false));
				}
				// Resetting DisableDefaultSort happens only inside this branch, so with
				// DisableDefaultSort true the sibling entries keep their constructed values.
				if (!DisableDefaultSort) {
					foreach (var ___rule in rules) { ___rule.DisableDefaultSort = false; }
					if (ColumnSource != null) {
						foreach (AppendResult ___rule in ColumnSource.Columns) {
							if (___rule is GroupMarker) {
								rules.Add(___rule);
								break;
							}
						}
					}
				}
				// Items is replaced on each call rather than appended to, so repeated builds do
				// not accumulate entries.
				Items = rules.ToArray();
			}
		}

		/// <summary>
		/// Entry type derived from FileQueryView.InListRule. Its BuildRules builds the standard
		/// sibling list, leaving FlagColumn out.
		/// </summary>
		public class FlagColumn<ItemType> : FileQueryView.InListRule<ItemType> {
			public FlagColumn() : base() { }
			public FlagColumn(bool __excluded, bool __indicator_check, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, _NotApplyExecutingMode) { }
			public FlagColumn(bool __excluded, bool __indicator_check, bool __NotHasChildren, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, __NotHasChildren, _NotApplyExecutingMode) { }

			/// <summary>FlagColumn 의 새 인스턴스를 생성합니다.</summary>
			public override AppendResult Clone() {
				// Default-constructed FlagColumn; constructor flags of this instance are not
				// passed on.
				return new ShellItemCatalog.FlagColumn<ItemType>();
			}

			/// <summary>연관 항목 목록을 구성하여 Items 에 채웁니다.</summary>
			protected override void BuildRules() {
				// Uses the same three checks of IsInitialized as the other builders, giving 1
				// entry when not initialized and 24 when initialized.
				var rules = new List<AppendResult> { new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false) };
				if (FileSystemSyncView.IsInitialized) {
					// OwnerColumn and IconItem both appear here with true, false, false, true;
					// FlagColumn is absent.
					rules.AddRange(new AppendResult[] { new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true), new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true), new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false), new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false), new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true), new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true), new ShellItemCatalog.IconItem<ItemType>(true, false, false, true) });
				}
				if (FileSystemSyncView.IsInitialized) {
					rules.AddRange(new AppendResult[] { new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true), new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true), new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true), new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false), new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true), new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false), new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false), new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false), new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false), new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false), new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false), new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false), new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized) {
					rules.Add(new ShellItemCatalog.FallbackItem<ItemType>(false, false, false));
				}
				// When DisableDefaultSort is false, the reset loop covers only the entries
				// constructed above and leaves the appended marker untouched.
				if (!DisableDefaultSort) {
					foreach (var ___rule in rules) { ___rule.DisableDefaultSort = false; }
					if (ColumnSource != null) {
						foreach (AppendResult ___rule in ColumnSource.Columns) {
							if (___rule is GroupMarker) {
								rules.Add(___rule);
								break;
							}
						}
					}
				}
				// Publishes the finished list as a new array.
				Items = rules.ToArray();
			}
		}

		/// <summary>
		/// Entry type derived from FileQueryView.LikeRule. Its BuildRules lists every sibling but
		/// IconItem.
		/// </summary>
		public class IconItem<ItemType> : FileQueryView.LikeRule<ItemType> {
			public IconItem() : base() { }
			public IconItem(bool __excluded, bool __indicator_check, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, _NotApplyExecutingMode) { }
			public IconItem(bool __excluded, bool __indicator_check, bool __NotHasChildren, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, __NotHasChildren, _NotApplyExecutingMode) { }

			/// <summary>IconItem 의 새 인스턴스를 생성합니다.</summary>
			public override AppendResult Clone() {
				// Default-constructed IconItem; the flags this instance received are not passed to
				// it.
				return new ShellItemCatalog.IconItem<ItemType>();
			}

			/// <summary>연관 항목 목록을 구성하여 Items 에 채웁니다.</summary>
			protected override void BuildRules() {
				var rules = new List<AppendResult> { new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false) };
				if (FileSystemSyncView.IsInitialized) {
					// First group ends with FlagColumn here, since IconItem, normally last, is
					// this builder's own type.
					rules.AddRange(new AppendResult[] { new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true), new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true), new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false), new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false), new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true), new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true), new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true) });
				}
				if (FileSystemSyncView.IsInitialized) {
					rules.AddRange(new AppendResult[] { new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true), new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true), new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true), new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false), new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true), new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false), new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false), new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false), new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false), new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false), new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false), new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false), new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized) {
					rules.Add(new ShellItemCatalog.FallbackItem<ItemType>(false, false, false));
				}
				// Same gate as the other builders: a marker from ColumnSource is considered only
				// when DisableDefaultSort is false.
				if (!DisableDefaultSort) {
					foreach (var ___rule in rules) { ___rule.DisableDefaultSort = false; }
					if (ColumnSource != null) {
						foreach (AppendResult ___rule in ColumnSource.Columns) {
							if (___rule is GroupMarker) {
								rules.Add(___rule);
								break;
							}
						}
					}
				}
				// Holds 24 entries when initialized, plus one when a GroupMarker was found.
				Items = rules.ToArray();
			}
		}

		/// <summary>
		/// Entry type derived from FileListView10.DateSort. Unlike the FileQueryView-based types
		/// above, its builder places BaseItem and the eight first-group entries in the list
		/// unconditionally.
		/// </summary>
		public class HiddenColumn<ItemType> : FileListView10.DateSort<ItemType> {
			public HiddenColumn() : base() { }
			public HiddenColumn(bool __excluded, bool __indicator_check, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, _NotApplyExecutingMode) { }
			public HiddenColumn(bool __excluded, bool __indicator_check, bool __NotHasChildren, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, __NotHasChildren, _NotApplyExecutingMode) { }

			/// <summary>HiddenColumn 의 새 인스턴스를 생성합니다.</summary>
			public override AppendResult CreateEmpty() {
				// CreateEmpty is this base's hook for a new instance. It uses the parameterless
				// constructor, so the flags given to this instance are not passed on.
				return new ShellItemCatalog.HiddenColumn<ItemType>();
			}

			/// <summary>연관 항목 목록을 구성하여 Items 에 채웁니다.</summary>
			protected override void BuildItems() {
				// Nine entries are present even when FileSystemSyncView.IsInitialized is false, so
				// Items then has 9 entries, or 10 with a GroupMarker.
				var rules = new List<AppendResult> { new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false), new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true), new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true), new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false), new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false), new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true), new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true), new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true), new ShellItemCatalog.IconItem<ItemType>(true, false, false, true) };
				if (FileSystemSyncView.IsInitialized) {
					// Fourteen entries: the usual second group without HiddenColumn. With
					// FallbackItem the total is 24 when initialized, the same as the other
					// builders.
					rules.AddRange(new AppendResult[] { new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true), new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true), new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false), new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true), new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false), new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false), new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false), new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false), new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false), new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false), new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false), new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized) {
					rules.Add(new ShellItemCatalog.FallbackItem<ItemType>(false, false, false));
				}
				// With DisableDefaultSort false, the reset loop here touches up to 24 entries,
				// including the nine added unconditionally.
				if (!DisableDefaultSort) {
					foreach (var ___rule in rules) { ___rule.DisableDefaultSort = false; }
					if (ColumnSource != null) {
						foreach (AppendResult ___rule in ColumnSource.Columns) {
							if (___rule is GroupMarker) {
								rules.Add(___rule);
								break;
							}
						}
					}
				}
				// Items has 9, 10, 24 or 25 entries depending on the sync view and on whether a
				// marker was appended.
				Items = rules.ToArray();
			}
		}

		/// <summary>
		/// Entry type derived from FileListView10.HiddenFilter. It builds the same nine
		/// unconditional entries as HiddenColumn, and its second group lists HiddenColumn but not
		/// HeaderItem.
		/// </summary>
		public class HeaderItem<ItemType> : FileListView10.HiddenFilter<ItemType> {
			public HeaderItem() : base() { }
			public HeaderItem(bool __excluded, bool __indicator_check, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, _NotApplyExecutingMode) { }
			public HeaderItem(bool __excluded, bool __indicator_check, bool __NotHasChildren, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, __NotHasChildren, _NotApplyExecutingMode) { }

			/// <summary>HeaderItem 의 새 인스턴스를 생성합니다.</summary>
			public override AppendResult CreateInstance() {
				// Returns a default-constructed HeaderItem through CreateInstance, the hook this
				// base declares.
				return new ShellItemCatalog.HeaderItem<ItemType>();
			}

			/// <summary>연관 항목 목록을 구성하여 Items 에 채웁니다.</summary>
			protected override void BuildItems() {
				// As in HiddenColumn, these nine entries do not depend on
				// FileSystemSyncView.IsInitialized.
				var rules = new List<AppendResult> { new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false), new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true), new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true), new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false), new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false), new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true), new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true), new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true), new ShellItemCatalog.IconItem<ItemType>(true, false, false, true) };
				if (FileSystemSyncView.IsInitialized) {
					// HiddenColumn is created with false, false, false, true, so by its
					// constructor only _NotApplyExecutingMode is set.
					rules.AddRange(new AppendResult[] { new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true), new ShellItemCatalog.FooterItem<ItemType>(true, false, false, true), new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false), new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true), new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false), new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false), new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false), new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false), new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false), new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false), new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false), new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized) {
					rules.Add(new ShellItemCatalog.FallbackItem<ItemType>(false, false, false));
				}
				// Only this branch touches ColumnSource, so a null ColumnSource matters only when
				// DisableDefaultSort is false.
				if (!DisableDefaultSort) {
					foreach (var ___rule in rules) { ___rule.DisableDefaultSort = false; }
					if (ColumnSource != null) {
						foreach (AppendResult ___rule in ColumnSource.Columns) {
							if (___rule is GroupMarker) {
								rules.Add(___rule);
								break;
							}
						}
					}
				}
				// Replaces any previous Items with the newly built array.
				Items = rules.ToArray();
			}
		}

		/// <summary>
		/// Entry type derived from FileListView10.FolderFilter. It follows HeaderItem's pattern and
		/// leaves FooterItem out of its second group.
		/// </summary>
		public class FooterItem<ItemType> : FileListView10.FolderFilter<ItemType> {
			public FooterItem() : base() { }
			public FooterItem(bool __excluded, bool __indicator_check, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, _NotApplyExecutingMode) { }
			public FooterItem(bool __excluded, bool __indicator_check, bool __NotHasChildren, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, __NotHasChildren, _NotApplyExecutingMode) { }

			/// <summary>FooterItem 의 새 인스턴스를 생성합니다.</summary>
			public override AppendResult CreateInstance() {
				// Default-constructed FooterItem; this instance's flags are not passed to it.
				return new ShellItemCatalog.FooterItem<ItemType>();
			}

			/// <summary>연관 항목 목록을 구성하여 Items 에 채웁니다.</summary>
			protected override void BuildItems() {
				// Nine unconditional entries, the same as in HiddenColumn and HeaderItem.
				var rules = new List<AppendResult> { new ShellItemCatalog.BaseItem<ItemType>(false, false, false, false), new ShellItemCatalog.NameColumn<ItemType>(true, false, false, true), new ShellItemCatalog.CheckItem<ItemType>(true, false, false, true), new ShellItemCatalog.DateColumn<ItemType>(true, false, false, false), new ShellItemCatalog.ButtonItem<ItemType>(true, false, false, false), new ShellItemCatalog.ExplorerContextCatalog<ItemType>(true, false, false, true), new ShellItemCatalog.OwnerColumn<ItemType>(true, false, false, true), new ShellItemCatalog.FlagColumn<ItemType>(true, false, false, true), new ShellItemCatalog.IconItem<ItemType>(true, false, false, true) };
				if (FileSystemSyncView.IsInitialized) {
					// AccessColumn follows HeaderItem here. By its constructor, the flags true,
					// true, true, false set __excluded, __indicator_check and __NotHasChildren but
					// leave _NotApplyExecutingMode false.
					rules.AddRange(new AppendResult[] { new ShellItemCatalog.HiddenColumn<ItemType>(false, false, false, true), new ShellItemCatalog.HeaderItem<ItemType>(false, false, false, true), new ShellItemCatalog.AccessColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ChecksumColumn<ItemType>(true, false, false, false), new ShellItemCatalog.LayoutVariantD<ItemType>(true, true, false, true), new ShellItemCatalog.ContextItem<ItemType>(false, false, true, false), new ShellItemCatalog.ChildColumn<ItemType>(false, false, true, false), new ShellItemCatalog.LayoutVariantH<ItemType>(false, false, false, false), new ShellItemCatalog.ExtendedItemGroup<ItemType>(true, true, true, false), new ShellItemCatalog.EncodingColumn<ItemType>(true, true, true, false), new ShellItemCatalog.ProgressItem<ItemType>(true, true, false, false), new ShellItemCatalog.ShortcutItem<ItemType>(true, true, false, false), new ShellItemCatalog.DropdownItem<ItemType>(true, true, false, false), new ShellItemCatalog.CheckableMenuItem<ItemType>(true, true, false, true) });
				}
				if (FileSystemSyncView.IsInitialized) {
					rules.Add(new ShellItemCatalog.FallbackItem<ItemType>(false, false, false));
				}
				// At most one GroupMarker is appended, after the reset loop, as in every builder
				// here.
				if (!DisableDefaultSort) {
					foreach (var ___rule in rules) { ___rule.DisableDefaultSort = false; }
					if (ColumnSource != null) {
						foreach (AppendResult ___rule in ColumnSource.Columns) {
							if (___rule is GroupMarker) {
								rules.Add(___rule);
								break;
							}
						}
					}
				}
				// Items ends with FallbackItem, or with the appended GroupMarker when one was
				// found.
				Items = rules.ToArray();
			}
		}

		public partial class AccessColumn<ItemType> : FileListView10.ExtensionSort<ItemType> {
			/// <summary>
			/// AccessColumn derives from FileListView10.ExtensionSort. Its constructors only
			/// forward the flags to the base.
			/// </summary>
			public AccessColumn() : base() { }
			public AccessColumn(bool __excluded, bool __indicator_check, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, _NotApplyExecutingMode) { }
			public AccessColumn(bool __excluded, bool __indicator_check, bool __NotHasChildren, bool _NotApplyExecutingMode) : base(__excluded, __indicator_check, __NotHasChildren, _NotApplyExecutingMode) { }

			/// <summary>AccessColumn 의 새 인스턴스를 생성합니다.</summary>
			public override AppendResult CreateInstance() {
				// Returns a new AccessColumn from the parameterless constructor; the flags of this
				// instance are not passed to it.
				return new ShellItemCatalog.AccessColumn<ItemType>();
			}
		}
	}
}
