#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	
	public partial class FileQueryView : global::System.Windows.DependencyObject, IPagedDocument {
		
		public partial class BaseEntryBuilder<ItemType> : FileListView10.OfflineFilter<ItemType> {

			/// <summary>
			/// Rebuilds Items from nothing on every call, so each call creates new entry objects
			/// rather than reusing earlier ones. Traced through: with
			/// FileSystemSyncView.IsInitialized false the array holds 9 entries, and with it true 9
			/// + 15 + 1 = 25. Either count grows by one when the sort block below picks up a
			/// GroupMarker from ColumnSource.
			/// </summary>
			protected override void BuildItems()
			{
				// These nine entries are always present. Each entry's four booleans go straight to
				// its constructor, and ColumnGroup is the only one of the nine built with all four
				// false.
				List<AppendResult> items = new List<AppendResult>
				{
					new ColumnGroup<ItemType>(false, false, false, false),
					new AppTitleColumn<ItemType>(true, false, false, true),
					new AppVersionColumn<ItemType>(true, false, false, true),
					new AppCopyrightColumn<ItemType>(true, false, false, false),
					new DescriptionNode<ItemType>(true, false, false, false),
					new FavoriteShellEntry<ItemType>(true, false, false, true),
					new DefaultRuleSet<ItemType>(true, false, false, true),
					new InListRule<ItemType>(true, false, false, true),
					new LikeRule<ItemType>(true, false, false, true),
				};
				// When the flag is set, the 15-entry batch is appended after the first nine, so it
				// lands at indices 9 through 23 and keeps the order written here.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]{
					new AssemblyNameRule<ItemType>(false, false, false, true),
					new CompanyNameRule<ItemType>(false, false, false, true),
					new BetweenRule<ItemType>(true, false, false, true),
					new AndGroupRule<ItemType>(true, true, true, false),
					new BookmarkShellEntry<ItemType>(true, false, false, false),
					new FormNode<ItemType>(true, true, false, true),
					new ArchiveCatalogPage<ItemType>(false, false, true, false),
					new MethodNode<ItemType>(false, false, true, false),
					new DefaultLayout<ItemType>(false, false, false, false),
					new ButtonNode<ItemType>(true, true, true, false),
					new ListNode<ItemType>(true, true, true, false),
					new ArchiveEntryBuilder<ItemType>(true, true, false, false),
					new BooleanRule<ItemType>(true, true, false, false),
					new IdentityRule<ItemType>(true, true, false, false),
					new FilterRuleSet<ItemType>(true, true, false, true)
				});
				}
				// The flag is read a second time here, and ExtraNode, built with the
				// three-argument constructor form, becomes index 24 right after the batch. When
				// the flag is false, neither the batch nor ExtraNode is added.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[1] { new ExtraNode<ItemType>(false, false, false) });
				}
				// When this builder's DisableDefaultSort is true, the whole block is skipped.
				// Entries then keep whatever DisableDefaultSort their constructors gave them, and
				// no GroupMarker is appended.
				if (!DisableDefaultSort)
				{
					// Forces DisableDefaultSort to false on every entry built so far. Because this
					// loop runs before the append below, the column taken from ColumnSource keeps
					// its own setting.
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
					// A null ColumnSource means no marker is looked for, and Items ends with the
					// fixed entries.
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							// Only the first GroupMarker in ColumnSource.Columns is taken, and the
							// break ends the scan so later markers are ignored. If there is none,
							// nothing is added. The added item is the same column object
							// ColumnSource holds, not a copy.
							if (column is GroupMarker)
							{
								items.Add(column);
								break;
							}
						}
					}
				}
				// ToArray copies the list into Items, so the local list is not shared with
				// anything after this assignment.
				Items = items.ToArray();
			}
		}

		/// <summary>
		/// Builds the same roster as BaseEntryBuilder but derives from ReparsePointFilter, and like
		/// it overrides BuildItems rather than BuildColumns.
		/// </summary>
		public class ViewEntryBuilder<ItemType> : FileListView10.ReparsePointFilter<ItemType> {
			
			/// <summary>
			/// The constructors only forward to the matching base constructor; the class keeps no
			/// fields of its own, so all state lives in the base type.
			/// </summary>
			public ViewEntryBuilder() : 
					base() {
			}
			
			public ViewEntryBuilder(bool first, bool second, bool last) : 
					base(first, second, last) {
			}

			/// <summary>
			/// The four-flag form matches the one used for every entry in the rosters below except
			/// ExtraNode, which takes three.
			/// </summary>
			public ViewEntryBuilder(bool first, bool second, bool third,
					bool last) : 
					base(first, second, third, last) {
			}
			
			/// <summary>
			/// Returns a builder made with the parameterless constructor, so flags passed to this
			/// instance's constructor are not carried over to the new one.
			/// </summary>
			public override AppendResult CreateInstance() {
				return new ViewEntryBuilder<ItemType>();
			}
			
			/// <summary>
			/// Matches BaseEntryBuilder.BuildItems in content and order: 9 entries, 25 with
			/// FileSystemSyncView.IsInitialized set, plus at most one GroupMarker from
			/// ColumnSource.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> items = new List<AppendResult>
				{
					new ColumnGroup<ItemType>(false, false, false, false),
					new AppTitleColumn<ItemType>(true, false, false, true),
					new AppVersionColumn<ItemType>(true, false, false, true),
					new AppCopyrightColumn<ItemType>(true, false, false, false),
					new DescriptionNode<ItemType>(true, false, false, false),
					new FavoriteShellEntry<ItemType>(true, false, false, true),
					new DefaultRuleSet<ItemType>(true, false, false, true),
					new InListRule<ItemType>(true, false, false, true),
					new LikeRule<ItemType>(true, false, false, true),
				};
				// This batch includes ArchiveEntryBuilder, BooleanRule, IdentityRule and
				// FilterRuleSet, all builder types defined in this file, each created with its own
				// flag values.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]{
					new AssemblyNameRule<ItemType>(false, false, false, true),
					new CompanyNameRule<ItemType>(false, false, false, true),
					new BetweenRule<ItemType>(true, false, false, true),
					new AndGroupRule<ItemType>(true, true, true, false),
					new BookmarkShellEntry<ItemType>(true, false, false, false),
					new FormNode<ItemType>(true, true, false, true),
					new ArchiveCatalogPage<ItemType>(false, false, true, false),
					new MethodNode<ItemType>(false, false, true, false),
					new DefaultLayout<ItemType>(false, false, false, false),
					new ButtonNode<ItemType>(true, true, true, false),
					new ListNode<ItemType>(true, true, true, false),
					new ArchiveEntryBuilder<ItemType>(true, true, false, false),
					new BooleanRule<ItemType>(true, true, false, false),
					new IdentityRule<ItemType>(true, true, false, false),
					new FilterRuleSet<ItemType>(true, true, false, true)
				});
				}
				// ExtraNode is only ever added after the batch, under the same flag, so it is
				// always the last fixed entry when present.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[1] { new ExtraNode<ItemType>(false, false, false) });
				}
				// The reset and the marker lookup are tied together: a builder with
				// DisableDefaultSort set gets neither.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						// The scan follows ColumnSource.Columns order and stops at the first
						// GroupMarker match.
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								items.Add(column);
								break;
							}
						}
					}
				}
				// Replaces any earlier Items array with the freshly built one.
				Items = items.ToArray();
			}
		}
        
		/// <summary>
		/// Derives from ColumnSortChain and overrides BuildColumns instead of BuildItems, but still
		/// fills the same Items property with the same roster.
		/// </summary>
		public class EditEntryBuilder<ItemType> : FileListView10.ColumnSortChain<ItemType> {
			
			public EditEntryBuilder() : 
					base() {
			}
			
			/// <summary>
			/// The three-flag constructor passes first, second and last through to the base
			/// unchanged.
			/// </summary>
			public EditEntryBuilder(bool first, bool second, bool last) : 
					base(first, second, last) {
			}
			
			public EditEntryBuilder(bool first, bool second, bool third,
					bool last) : 
					base(first, second, third, last) {
			}

			/// <summary>
			/// Like the other builders, the copy is default-constructed and shares no entries with
			/// this instance until its own build runs.
			/// </summary>
			public override AppendResult CreateInstance() {
				return new EditEntryBuilder<ItemType>();
			}
            
			/// <summary>
			/// Builds the same 25-entry roster when FileSystemSyncView.IsInitialized is set and 9
			/// otherwise, then applies the same sort reset and GroupMarker append.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items = new List<AppendResult>
				{
					new ColumnGroup<ItemType>(false, false, false, false),
					new AppTitleColumn<ItemType>(true, false, false, true),
					new AppVersionColumn<ItemType>(true, false, false, true),
					new AppCopyrightColumn<ItemType>(true, false, false, false),
					new DescriptionNode<ItemType>(true, false, false, false),
					new FavoriteShellEntry<ItemType>(true, false, false, true),
					new DefaultRuleSet<ItemType>(true, false, false, true),
					new InListRule<ItemType>(true, false, false, true),
					new LikeRule<ItemType>(true, false, false, true),
				};
				// The gated batch is 15 entries here, the same as in BaseEntryBuilder and
				// ViewEntryBuilder.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]{
					new AssemblyNameRule<ItemType>(false, false, false, true),
					new CompanyNameRule<ItemType>(false, false, false, true),
					new BetweenRule<ItemType>(true, false, false, true),
					new AndGroupRule<ItemType>(true, true, true, false),
					new BookmarkShellEntry<ItemType>(true, false, false, false),
					new FormNode<ItemType>(true, true, false, true),
					new ArchiveCatalogPage<ItemType>(false, false, true, false),
					new MethodNode<ItemType>(false, false, true, false),
					new DefaultLayout<ItemType>(false, false, false, false),
					new ButtonNode<ItemType>(true, true, true, false),
					new ListNode<ItemType>(true, true, true, false),
					new ArchiveEntryBuilder<ItemType>(true, true, false, false),
					new BooleanRule<ItemType>(true, true, false, false),
					new IdentityRule<ItemType>(true, true, false, false),
					new FilterRuleSet<ItemType>(true, true, false, true)
				});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[1] { new ExtraNode<ItemType>(false, false, false) });
				}
				// With DisableDefaultSort false and a ColumnSource whose Columns hold two
				// GroupMarkers, only the first is appended, giving 26 entries when the flag is
				// set.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								items.Add(column);
								break;
							}
						}
					}
				}
				// Items is reassigned on each call, so callers holding the previous array keep the
				// old entries.
				Items = items.ToArray();
			}
		}

		/// <summary>
		/// Derives from SystemFlagColumn and builds the same roster through BuildColumns.
		/// </summary>
		public class PreviewEntryBuilder<ItemType> : FileListView10.SystemFlagColumn<ItemType> {
			
			public PreviewEntryBuilder() : 
					base() {
			}
			
			public PreviewEntryBuilder(bool first, bool second, bool last) : 
					base(first, second, last) {
			}
			
			public PreviewEntryBuilder(bool first, bool second, bool third,
					bool last) : 
					base(first, second, third, last) {
			}

			/// <summary>
			/// Returns a new default-constructed PreviewEntryBuilder.
			/// </summary>
			public override AppendResult CreateInstance() {
				return new PreviewEntryBuilder<ItemType>();
			}
            
			/// <summary>
			/// Same sequence as the other builders: base nine, gated batch of 15, gated ExtraNode,
			/// then the sort reset and the marker append.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items = new List<AppendResult>
				{
					new ColumnGroup<ItemType>(false, false, false, false),
					new AppTitleColumn<ItemType>(true, false, false, true),
					new AppVersionColumn<ItemType>(true, false, false, true),
					new AppCopyrightColumn<ItemType>(true, false, false, false),
					new DescriptionNode<ItemType>(true, false, false, false),
					new FavoriteShellEntry<ItemType>(true, false, false, true),
					new DefaultRuleSet<ItemType>(true, false, false, true),
					new InListRule<ItemType>(true, false, false, true),
					new LikeRule<ItemType>(true, false, false, true),
				};
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]{
					new AssemblyNameRule<ItemType>(false, false, false, true),
					new CompanyNameRule<ItemType>(false, false, false, true),
					new BetweenRule<ItemType>(true, false, false, true),
					new AndGroupRule<ItemType>(true, true, true, false),
					new BookmarkShellEntry<ItemType>(true, false, false, false),
					new FormNode<ItemType>(true, true, false, true),
					new ArchiveCatalogPage<ItemType>(false, false, true, false),
					new MethodNode<ItemType>(false, false, true, false),
					new DefaultLayout<ItemType>(false, false, false, false),
					new ButtonNode<ItemType>(true, true, true, false),
					new ListNode<ItemType>(true, true, true, false),
					new ArchiveEntryBuilder<ItemType>(true, true, false, false),
					new BooleanRule<ItemType>(true, true, false, false),
					new IdentityRule<ItemType>(true, true, false, false),
					new FilterRuleSet<ItemType>(true, true, false, true)
				});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[1] { new ExtraNode<ItemType>(false, false, false) });
				}
				// Skipped entirely when DisableDefaultSort is true on this builder.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								items.Add(column);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}

		/// <summary>
		/// Derives from TemporaryFlagColumn and builds the same roster through BuildColumns.
		/// </summary>
		public class ReportEntryBuilder<ItemType> : FileListView10.TemporaryFlagColumn<ItemType> {
			
			public ReportEntryBuilder() : 
					base() {
			}
			
			public ReportEntryBuilder(bool first, bool second, bool last) : 
					base(first, second, last) {
			}
			
			public ReportEntryBuilder(bool first, bool second, bool third,
					bool last) : 
					base(first, second, third, last) {
			}

			/// <summary>
			/// Returns a new default-constructed ReportEntryBuilder.
			/// </summary>
			public override AppendResult CreateInstance() {
				return new ReportEntryBuilder<ItemType>();
			}
            
			/// <summary>
			/// Same 9, 25 or one-more counts as the builders above, depending on
			/// FileSystemSyncView.IsInitialized and whether a GroupMarker is found.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items = new List<AppendResult>
				{
					new ColumnGroup<ItemType>(false, false, false, false),
					new AppTitleColumn<ItemType>(true, false, false, true),
					new AppVersionColumn<ItemType>(true, false, false, true),
					new AppCopyrightColumn<ItemType>(true, false, false, false),
					new DescriptionNode<ItemType>(true, false, false, false),
					new FavoriteShellEntry<ItemType>(true, false, false, true),
					new DefaultRuleSet<ItemType>(true, false, false, true),
					new InListRule<ItemType>(true, false, false, true),
					new LikeRule<ItemType>(true, false, false, true),
				};
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[]{
					new AssemblyNameRule<ItemType>(false, false, false, true),
					new CompanyNameRule<ItemType>(false, false, false, true),
					new BetweenRule<ItemType>(true, false, false, true),
					new AndGroupRule<ItemType>(true, true, true, false),
					new BookmarkShellEntry<ItemType>(true, false, false, false),
					new FormNode<ItemType>(true, true, false, true),
					new ArchiveCatalogPage<ItemType>(false, false, true, false),
					new MethodNode<ItemType>(false, false, true, false),
					new DefaultLayout<ItemType>(false, false, false, false),
					new ButtonNode<ItemType>(true, true, true, false),
					new ListNode<ItemType>(true, true, true, false),
					new ArchiveEntryBuilder<ItemType>(true, true, false, false),
					new BooleanRule<ItemType>(true, true, false, false),
					new IdentityRule<ItemType>(true, true, false, false),
					new FilterRuleSet<ItemType>(true, true, false, true)
				});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[1] { new ExtraNode<ItemType>(false, false, false) });
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								items.Add(column);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}

		/// <summary>
		/// Derives from DateSortRule; its roster differs from the builders above in that it does
		/// not list ArchiveEntryBuilder itself.
		/// </summary>
		public class ArchiveEntryBuilder<ItemType> : FileListView10.DateSortRule<ItemType> {
			
			public ArchiveEntryBuilder() : 
					base() {
			}
			
			public ArchiveEntryBuilder(bool first, bool second, bool last) : 
					base(first, second, last) {
			}
			
			public ArchiveEntryBuilder(bool first, bool second, bool third,
					bool last) : 
					base(first, second, third, last) {
			}

			/// <summary>
			/// Returns a new default-constructed ArchiveEntryBuilder.
			/// </summary>
			public override AppendResult CreateInstance() {
				return new ArchiveEntryBuilder<ItemType>();
			}
            
			/// <summary>
			/// Because its own type is left out, the gated batch has 14 entries, so a full build
			/// gives 9 + 14 + 1 = 24 entries, or 25 with a GroupMarker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items = new List<AppendResult>
				{
					new ColumnGroup<ItemType>(false, false, false, false),
					new AppTitleColumn<ItemType>(true, false, false, true),
					new AppVersionColumn<ItemType>(true, false, false, true),
					new AppCopyrightColumn<ItemType>(true, false, false, false),
					new DescriptionNode<ItemType>(true, false, false, false),
					new FavoriteShellEntry<ItemType>(true, false, false, true),
					new DefaultRuleSet<ItemType>(true, false, false, true),
					new InListRule<ItemType>(true, false, false, true),
					new LikeRule<ItemType>(true, false, false, true),
				};
				if (FileSystemSyncView.IsInitialized)
				{
					// This batch matches the 15-entry one elsewhere with ArchiveEntryBuilder
					// removed, leaving BooleanRule, IdentityRule and FilterRuleSet in their usual
					// order.
					items.AddRange(new AppendResult[]{
					new AssemblyNameRule<ItemType>(false, false, false, true),
					new CompanyNameRule<ItemType>(false, false, false, true),
					new BetweenRule<ItemType>(true, false, false, true),
					new AndGroupRule<ItemType>(true, true, true, false),
					new BookmarkShellEntry<ItemType>(true, false, false, false),
					new FormNode<ItemType>(true, true, false, true),
					new ArchiveCatalogPage<ItemType>(false, false, true, false),
					new MethodNode<ItemType>(false, false, true, false),
					new DefaultLayout<ItemType>(false, false, false, false),
					new ButtonNode<ItemType>(true, true, true, false),
					new ListNode<ItemType>(true, true, true, false),
					new BooleanRule<ItemType>(true, true, false, false),
					new IdentityRule<ItemType>(true, true, false, false),
					new FilterRuleSet<ItemType>(true, true, false, true)
				});
				}
				// ExtraNode therefore sits at index 23 here rather than 24.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[1] { new ExtraNode<ItemType>(false, false, false) });
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								items.Add(column);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}

		/// <summary>
		/// Derives from CompressedFilter and uses CreateNew, not CreateInstance, as its copy
		/// method; its roster leaves out BooleanRule.
		/// </summary>
		public class BooleanRule<ItemType> : FileListView10.CompressedFilter<ItemType> {
			
			public BooleanRule() : 
					base() {
			}
			
			public BooleanRule(bool first, bool second, bool last) : 
					base(first, second, last) {
			}
			
			public BooleanRule(bool first, bool second, bool third,
					bool last) : 
					base(first, second, third, last) {
			}

			/// <summary>
			/// Returns a new default-constructed BooleanRule through the CreateNew override.
			/// </summary>
			public override AppendResult CreateNew() {
				return new BooleanRule<ItemType>();
			}
            
			/// <summary>
			/// Builds 9 entries, or 24 with FileSystemSyncView.IsInitialized set, because the gated
			/// batch omits BooleanRule. At most one GroupMarker is then appended.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items = new List<AppendResult>
				{
					new ColumnGroup<ItemType>(false, false, false, false),
					new AppTitleColumn<ItemType>(true, false, false, true),
					new AppVersionColumn<ItemType>(true, false, false, true),
					new AppCopyrightColumn<ItemType>(true, false, false, false),
					new DescriptionNode<ItemType>(true, false, false, false),
					new FavoriteShellEntry<ItemType>(true, false, false, true),
					new DefaultRuleSet<ItemType>(true, false, false, true),
					new InListRule<ItemType>(true, false, false, true),
					new LikeRule<ItemType>(true, false, false, true),
				};
				if (FileSystemSyncView.IsInitialized)
				{
					// Same batch as elsewhere without BooleanRule, so IdentityRule directly
					// follows ArchiveEntryBuilder.
					items.AddRange(new AppendResult[]{
					new AssemblyNameRule<ItemType>(false, false, false, true),
					new CompanyNameRule<ItemType>(false, false, false, true),
					new BetweenRule<ItemType>(true, false, false, true),
					new AndGroupRule<ItemType>(true, true, true, false),
					new BookmarkShellEntry<ItemType>(true, false, false, false),
					new FormNode<ItemType>(true, true, false, true),
					new ArchiveCatalogPage<ItemType>(false, false, true, false),
					new MethodNode<ItemType>(false, false, true, false),
					new DefaultLayout<ItemType>(false, false, false, false),
					new ButtonNode<ItemType>(true, true, true, false),
					new ListNode<ItemType>(true, true, true, false),
					new ArchiveEntryBuilder<ItemType>(true, true, false, false),
					new IdentityRule<ItemType>(true, true, false, false),
					new FilterRuleSet<ItemType>(true, true, false, true)
				});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[1] { new ExtraNode<ItemType>(false, false, false) });
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								items.Add(column);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}

		/// <summary>
		/// Derives from ChecksumSort, copies through CreateNew, and leaves IdentityRule out of its
		/// own roster.
		/// </summary>
		public class IdentityRule<ItemType> : FileListView10.ChecksumSort<ItemType> {
			
			public IdentityRule() : 
					base() {
			}
			
			public IdentityRule(bool first, bool second, bool last) : 
					base(first, second, last) {
			}
			
			public IdentityRule(bool first, bool second, bool third,
					bool last) : 
					base(first, second, third, last) {
			}

			/// <summary>
			/// Returns a new default-constructed IdentityRule through the CreateNew override.
			/// </summary>
			public override AppendResult CreateNew() {
				return new IdentityRule<ItemType>();
			}
            
			/// <summary>
			/// Builds 9 entries, or 24 when FileSystemSyncView.IsInitialized is set, because the
			/// gated batch omits IdentityRule, then adds at most one GroupMarker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items = new List<AppendResult>
				{
					new ColumnGroup<ItemType>(false, false, false, false),
					new AppTitleColumn<ItemType>(true, false, false, true),
					new AppVersionColumn<ItemType>(true, false, false, true),
					new AppCopyrightColumn<ItemType>(true, false, false, false),
					new DescriptionNode<ItemType>(true, false, false, false),
					new FavoriteShellEntry<ItemType>(true, false, false, true),
					new DefaultRuleSet<ItemType>(true, false, false, true),
					new InListRule<ItemType>(true, false, false, true),
					new LikeRule<ItemType>(true, false, false, true),
				};
				if (FileSystemSyncView.IsInitialized)
				{
					// Same batch as elsewhere without IdentityRule, so FilterRuleSet directly
					// follows BooleanRule.
					items.AddRange(new AppendResult[]{
					new AssemblyNameRule<ItemType>(false, false, false, true),
					new CompanyNameRule<ItemType>(false, false, false, true),
					new BetweenRule<ItemType>(true, false, false, true),
					new AndGroupRule<ItemType>(true, true, true, false),
					new BookmarkShellEntry<ItemType>(true, false, false, false),
					new FormNode<ItemType>(true, true, false, true),
					new ArchiveCatalogPage<ItemType>(false, false, true, false),
					new MethodNode<ItemType>(false, false, true, false),
					new DefaultLayout<ItemType>(false, false, false, false),
					new ButtonNode<ItemType>(true, true, true, false),
					new ListNode<ItemType>(true, true, true, false),
					new ArchiveEntryBuilder<ItemType>(true, true, false, false),
					new BooleanRule<ItemType>(true, true, false, false),
					new FilterRuleSet<ItemType>(true, true, false, true)
				});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[1] { new ExtraNode<ItemType>(false, false, false) });
				}
				// As in every builder here, the reset runs before the marker append, so only the
				// nine-to-twenty-five fixed entries are forced to false.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult item in items)
					{
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								items.Add(column);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}
        
		public partial class FilterRuleSet<ItemType> : FileListView10.LastWriteRule<ItemType> {
			
			/// <summary>
			/// FilterRuleSet defines no build override in this part of the class; its constructors
			/// only forward their flags to LastWriteRule.
			/// </summary>
			public FilterRuleSet() : 
					base() {
			}
			
			public FilterRuleSet(bool first, bool second, bool last) : 
					base(first, second, last) {
			}
			
			public FilterRuleSet(bool first, bool second, bool third,
					bool last) : 
					base(first, second, third, last) {
			}

			/// <summary>
			/// Returns a new default-constructed FilterRuleSet through CreateNew, the same copy
			/// pattern BooleanRule and IdentityRule use.
			/// </summary>
			public override AppendResult CreateNew() {
				return new FilterRuleSet<ItemType>();
			}
		}
	}
}
#pragma warning restore 1591
