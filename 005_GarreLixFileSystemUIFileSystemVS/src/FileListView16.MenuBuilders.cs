/*
 * Builds the ordered entry lists for a family of nested generic builder classes of FileListView16,
 * each deriving from a different FileListView10 base. Every build override runs the same sequence:
 * seed nine fixed entries, append a larger block and then one more entry while
 * FileSystemSyncView.IsInitialized is true, set DisableDefaultSort to false on each entry,
 * optionally take the first GroupMarker from SortSource.Criteria, and publish the list into Items
 * as an array. The factory overrides return parameterless instances, so constructor flags are not
 * carried into them. DisableDefaultSort and SortSource are read during the build, so their values
 * at that moment decide the result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
public partial class FileListView16  :  global::System.Windows.DependencyObject , IPagedDocument
{
	public partial class BaseListLayout<ItemType>  :  FileListView10.NormalSort<ItemType>
	{
		/// <summary>
		/// Worked count: with IsInitialized true, 9 seed entries plus 15 block entries plus
		/// CloneableFieldSpec give 25, and one appended GroupMarker makes 26; with IsInitialized
		/// false the result is 9, or 10 with a marker.
		/// </summary>
		protected  override  void  BuildColumns ()
		{
			// Local accumulator; it becomes Items only at the end, so Items keeps its old value
			// until the build finishes.
			List<AppendResult>  items;
			// Single working variable reused by both loops below; it holds whichever entry is
			// being processed.
			AppendResult  item;
			// Seed entries present in every outcome; array order here is the order they keep in
			// Items, and each gets four flags, e.g. (true, true, false, true) for FileIdOptions3.
			items = new  List<AppendResult> (new AppendResult []
			{
				new  FileListView16.CoreShellItem<ItemType>(false, false, false, false)
			,	new  FileListView16.FileIdAscOptions<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions1<ItemType>(true, false, false, true)
			,	new  FileListView16.CloseFileItem<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions3<ItemType>(true, true, false, true)
			,	new  FileListView16.CopyItem<ItemType>(true, false, false, false)
			,	new  FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false)
			,	new  FileListView16.FileIdOptions6<ItemType>(true, false, false, false)
			,	new  FileListView16.BooleanColumn<ItemType>(true, false, false, false)});
			// Static gate: when false, the fifteen-entry block is skipped entirely and the list
			// stays at its nine seed entries at this point.
			if  (FileSystemSyncView.IsInitialized)
			{
				// AddRange appends in array order after the seed entries, so ExportItem lands at
				// index 9 and DesktopShellItem at index 23.
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.ExportItem<ItemType>(false, false, false, true)
				,	new  FileListView16.FileIdOptions10<ItemType>(false, false, false, true)
				,	new  FileListView16.ComputedColumn<ItemType>(true, false, false, true)
				,	new  FileListView16.DecryptItem<ItemType>(true, true, true, false)
				,	new  FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false)
				,	new  FileListView16.FileIdOptions14<ItemType>(true, true, false, true)
				,	new  FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false)
				,	new  FileListView16.FileIdOptions16<ItemType>(false, false, true, false)
				,	new  FileListView16.ArchiveShellItem<ItemType>(false, false, false, false)
				,	new  FileListView16.FileIdOptions18<ItemType>(true, true, true, false)
				,	new  FileListView16.AboutItem<ItemType>(true, true, true, false)
				,	new  FileListView16.FileIdOptions20<ItemType>(true, true, false, false)
				,	new  FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.CompactTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.DesktopShellItem<ItemType>(true, true, false, true)}));
			}
			// Same static gate checked again; CloneableFieldSpec is built with the three-flag
			// constructor shape and goes after the block, at index 24 when both gates pass.
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.CloneableFieldSpec<ItemType>(false, false, false)}));
			}
			// When DisableDefaultSort is true on this builder, neither the per-entry flag setting
			// nor the GroupMarker lookup runs, so the list is published exactly as assembled.
			if  (! DisableDefaultSort)
			{
				// Walks only the locally built entries; a marker added later from SortSource is
				// not in this pass and keeps whatever flag it already has.
				foreach  (AppendResult entry  in  items)
				{
					item = entry;
					// Each entry is a class instance, so setting the flag through item changes the
					// object the list holds.
					item.DisableDefaultSort = false;
				}
				// A null SortSource simply means no marker is appended; no exception path is
				// taken.
				if  (SortSource != null)
				{
					// Linear scan stopping at the first GroupMarker; if Criteria holds none,
					// nothing is added and the loop ends normally.
					foreach  (AppendResult criterion  in  SortSource.Criteria)
					{
						item = criterion;
						if  (item is GroupMarker)
						{
							// The marker is appended after every built entry, so it is always
							// last; it is the same instance found in Criteria, not a new one.
							items.Add(item);
							// Stops after one match, so at most a single marker is ever added even
							// if Criteria holds several.
							break ;
						}
					}
				}
			}
			// ToArray copies the list, so Items becomes a fixed-length array whose length is the
			// final count, e.g. 26 in the full case.
			Items = items.ToArray();
		}

	}

	/// <summary>
	/// Builder over NotContentIndexedFilter; it provides its fresh instance through Clone rather
	/// than CreateInstance and builds through BuildItems rather than BuildColumns.
	/// </summary>
	public class SecureMenuBuilder<ItemType>  :  FileListView10.NotContentIndexedFilter<ItemType>
	{
		/// <summary>
		/// Parameterless form used by Clone; nothing is assigned here, so all state comes from the
		/// base.
		/// </summary>
		public SecureMenuBuilder ()
		{
		}

		/// <summary>
		/// Passes the three flags through in order to the base's three-parameter constructor; the
		/// parameter list has no option3.
		/// </summary>
		public SecureMenuBuilder (bool option1, bool option2, bool option4) : base(option1, option2, option4)
		{
		}

		/// <summary>
		/// Four-flag form, the same shape every nested list entry is built with, forwarded
		/// unchanged to the base.
		/// </summary>
		public SecureMenuBuilder (bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4)
		{
		}

		/// <summary>
		/// Returns a new default instance, not a copy: this method transfers no flags,
		/// DisableDefaultSort, SortSource or Items from the current instance.
		/// </summary>
		public  override AppendResult Clone ()
		{
			return new FileListView16.SecureMenuBuilder<ItemType> ();
		}

		/// <summary>
		/// Worked example with IsInitialized false and DisableDefaultSort true: only the nine seed
		/// entries are collected, none is touched, and Items.Length is 9.
		/// </summary>
		protected  override  void  BuildItems ()
		{
			List<AppendResult>  items;
			AppendResult  item;
			items = new  List<AppendResult> (new AppendResult []
			{
				new  FileListView16.CoreShellItem<ItemType>(false, false, false, false)
			,	new  FileListView16.FileIdAscOptions<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions1<ItemType>(true, false, false, true)
			,	new  FileListView16.CloseFileItem<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions3<ItemType>(true, true, false, true)
			,	new  FileListView16.CopyItem<ItemType>(true, false, false, false)
			,	new  FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false)
			,	new  FileListView16.FileIdOptions6<ItemType>(true, false, false, false)
			,	new  FileListView16.BooleanColumn<ItemType>(true, false, false, false)});
			// The two IsInitialized checks are independent branches, each appending its own group.
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.ExportItem<ItemType>(false, false, false, true)
				,	new  FileListView16.FileIdOptions10<ItemType>(false, false, false, true)
				,	new  FileListView16.ComputedColumn<ItemType>(true, false, false, true)
				,	new  FileListView16.DecryptItem<ItemType>(true, true, true, false)
				,	new  FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false)
				,	new  FileListView16.FileIdOptions14<ItemType>(true, true, false, true)
				,	new  FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false)
				,	new  FileListView16.FileIdOptions16<ItemType>(false, false, true, false)
				,	new  FileListView16.ArchiveShellItem<ItemType>(false, false, false, false)
				,	new  FileListView16.FileIdOptions18<ItemType>(true, true, true, false)
				,	new  FileListView16.AboutItem<ItemType>(true, true, true, false)
				,	new  FileListView16.FileIdOptions20<ItemType>(true, true, false, false)
				,	new  FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.CompactTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.DesktopShellItem<ItemType>(true, true, false, true)}));
			}
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.CloneableFieldSpec<ItemType>(false, false, false)}));
			}
			// With DisableDefaultSort false and SortSource null, the flags are still set on every
			// entry but the final length stays at 25 or 9.
			if  (! DisableDefaultSort)
			{
				foreach  (AppendResult entry  in  items)
				{
					item = entry;
					item.DisableDefaultSort = false;
				}
				if  (SortSource != null)
				{
					foreach  (AppendResult criterion  in  SortSource.Criteria)
					{
						item = criterion;
						if  (item is GroupMarker)
						{
							// Appended while iterating SortSource.Criteria, not the list itself,
							// so the list can be modified inside this loop.
							items.Add(item);
							break ;
						}
					}
				}
			}
			// Overwrites any previous Items wholesale; repeated builds do not accumulate entries
			// from earlier runs.
			Items = items.ToArray();
		}

	}

	/// <summary>
	/// Builder over OfflineFilter whose fresh instance comes from CreateInstance; its BuildItems
	/// output matches the other builders entry for entry.
	/// </summary>
	public class ReadOnlyMenuBuilder<ItemType>  :  FileListView10.OfflineFilter<ItemType>
	{
		/// <summary>
		/// Target of CreateInstance; takes no flags.
		/// </summary>
		public ReadOnlyMenuBuilder ()
		{
		}

		/// <summary>
		/// Three-flag overload forwarding option1, option2 and option4 straight to the base.
		/// </summary>
		public ReadOnlyMenuBuilder (bool option1, bool option2, bool option4) : base(option1, option2, option4)
		{
		}

		/// <summary>
		/// Four-flag overload forwarding its arguments in order to the base constructor.
		/// </summary>
		public ReadOnlyMenuBuilder (bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4)
		{
		}

		/// <summary>
		/// The returned builder has empty build state until its own build method runs, since only
		/// the parameterless constructor is called.
		/// </summary>
		public  override AppendResult CreateInstance ()
		{
			return new FileListView16.ReadOnlyMenuBuilder<ItemType> ();
		}

		/// <summary>
		/// Example with IsInitialized true, DisableDefaultSort false and a Criteria whose second
		/// element is a GroupMarker: 25 entries get the flag, that marker is appended, and Items
		/// has 26 elements.
		/// </summary>
		protected  override  void  BuildItems ()
		{
			List<AppendResult>  items;
			AppendResult  item;
			items = new  List<AppendResult> (new AppendResult []
			{
				new  FileListView16.CoreShellItem<ItemType>(false, false, false, false)
			,	new  FileListView16.FileIdAscOptions<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions1<ItemType>(true, false, false, true)
			,	new  FileListView16.CloseFileItem<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions3<ItemType>(true, true, false, true)
			,	new  FileListView16.CopyItem<ItemType>(true, false, false, false)
			,	new  FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false)
			,	new  FileListView16.FileIdOptions6<ItemType>(true, false, false, false)
			,	new  FileListView16.BooleanColumn<ItemType>(true, false, false, false)});
			// Entries in this block carry varied flag patterns such as (false, false, true, false)
			// for EmptyShellItemGroup; they are passed through unchanged.
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.ExportItem<ItemType>(false, false, false, true)
				,	new  FileListView16.FileIdOptions10<ItemType>(false, false, false, true)
				,	new  FileListView16.ComputedColumn<ItemType>(true, false, false, true)
				,	new  FileListView16.DecryptItem<ItemType>(true, true, true, false)
				,	new  FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false)
				,	new  FileListView16.FileIdOptions14<ItemType>(true, true, false, true)
				,	new  FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false)
				,	new  FileListView16.FileIdOptions16<ItemType>(false, false, true, false)
				,	new  FileListView16.ArchiveShellItem<ItemType>(false, false, false, false)
				,	new  FileListView16.FileIdOptions18<ItemType>(true, true, true, false)
				,	new  FileListView16.AboutItem<ItemType>(true, true, true, false)
				,	new  FileListView16.FileIdOptions20<ItemType>(true, true, false, false)
				,	new  FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.CompactTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.DesktopShellItem<ItemType>(true, true, false, true)}));
			}
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.CloneableFieldSpec<ItemType>(false, false, false)}));
			}
			// Negated test: the flag-setting and marker steps run only when DisableDefaultSort is
			// false.
			if  (! DisableDefaultSort)
			{
				foreach  (AppendResult entry  in  items)
				{
					item = entry;
					item.DisableDefaultSort = false;
				}
				if  (SortSource != null)
				{
					foreach  (AppendResult criterion  in  SortSource.Criteria)
					{
						item = criterion;
						if  (item is GroupMarker)
						{
							// Only an element whose runtime type is GroupMarker or derives from it
							// passes the is check; other criteria are skipped.
							items.Add(item);
							break ;
						}
					}
				}
			}
			// The array is rebuilt from the current list each time this runs.
			Items = items.ToArray();
		}

	}

	/// <summary>
	/// Builder over ReparsePointFilter with the same CreateInstance and BuildItems pattern and the
	/// same resulting entry list.
	/// </summary>
	public class AdminMenuBuilder<ItemType>  :  FileListView10.ReparsePointFilter<ItemType>
	{
		/// <summary>
		/// Default constructor; CreateInstance relies on it.
		/// </summary>
		public AdminMenuBuilder ()
		{
		}

		/// <summary>
		/// Three-flag overload that forwards to the matching base constructor.
		/// </summary>
		public AdminMenuBuilder (bool option1, bool option2, bool option4) : base(option1, option2, option4)
		{
		}

		/// <summary>
		/// Four-flag overload that forwards to the matching base constructor.
		/// </summary>
		public AdminMenuBuilder (bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4)
		{
		}

		/// <summary>
		/// Produces a fresh builder of the same generic argument ItemType, with none of this
		/// instance's state.
		/// </summary>
		public  override AppendResult CreateInstance ()
		{
			return new FileListView16.AdminMenuBuilder<ItemType> ();
		}

		/// <summary>
		/// Ordering rule: seed entries, then the gated block, then CloneableFieldSpec, then at most
		/// one GroupMarker; code that reads Items by position depends on this order.
		/// </summary>
		protected  override  void  BuildItems ()
		{
			List<AppendResult>  items;
			AppendResult  item;
			items = new  List<AppendResult> (new AppendResult []
			{
				new  FileListView16.CoreShellItem<ItemType>(false, false, false, false)
			,	new  FileListView16.FileIdAscOptions<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions1<ItemType>(true, false, false, true)
			,	new  FileListView16.CloseFileItem<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions3<ItemType>(true, true, false, true)
			,	new  FileListView16.CopyItem<ItemType>(true, false, false, false)
			,	new  FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false)
			,	new  FileListView16.FileIdOptions6<ItemType>(true, false, false, false)
			,	new  FileListView16.BooleanColumn<ItemType>(true, false, false, false)});
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.ExportItem<ItemType>(false, false, false, true)
				,	new  FileListView16.FileIdOptions10<ItemType>(false, false, false, true)
				,	new  FileListView16.ComputedColumn<ItemType>(true, false, false, true)
				,	new  FileListView16.DecryptItem<ItemType>(true, true, true, false)
				,	new  FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false)
				,	new  FileListView16.FileIdOptions14<ItemType>(true, true, false, true)
				,	new  FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false)
				,	new  FileListView16.FileIdOptions16<ItemType>(false, false, true, false)
				,	new  FileListView16.ArchiveShellItem<ItemType>(false, false, false, false)
				,	new  FileListView16.FileIdOptions18<ItemType>(true, true, true, false)
				,	new  FileListView16.AboutItem<ItemType>(true, true, true, false)
				,	new  FileListView16.FileIdOptions20<ItemType>(true, true, false, false)
				,	new  FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.CompactTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.DesktopShellItem<ItemType>(true, true, false, true)}));
			}
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.CloneableFieldSpec<ItemType>(false, false, false)}));
			}
			// If this builder's DisableDefaultSort is true, the entries keep whatever flag value
			// their constructors left.
			if  (! DisableDefaultSort)
			{
				foreach  (AppendResult entry  in  items)
				{
					item = entry;
					item.DisableDefaultSort = false;
				}
				if  (SortSource != null)
				{
					foreach  (AppendResult criterion  in  SortSource.Criteria)
					{
						item = criterion;
						if  (item is GroupMarker)
						{
							items.Add(item);
							break ;
						}
					}
				}
			}
			// Final assignment; the local list is not kept after this.
			Items = items.ToArray();
		}

	}

	/// <summary>
	/// Builder over ColumnSortChain that fills Items from BuildColumns and creates fresh instances
	/// through CreateInstance.
	/// </summary>
	public class ExportMenuBuilder<ItemType>  :  FileListView10.ColumnSortChain<ItemType>
	{
		/// <summary>
		/// Parameterless constructor used by CreateInstance.
		/// </summary>
		public ExportMenuBuilder ()
		{
		}

		/// <summary>
		/// Three-flag overload forwarding to the base.
		/// </summary>
		public ExportMenuBuilder (bool option1, bool option2, bool option4) : base(option1, option2, option4)
		{
		}

		/// <summary>
		/// Four-flag overload forwarding to the base.
		/// </summary>
		public ExportMenuBuilder (bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4)
		{
		}

		/// <summary>
		/// Fresh instance with default state; nothing from this builder is copied.
		/// </summary>
		public  override AppendResult CreateInstance ()
		{
			return new FileListView16.ExportMenuBuilder<ItemType> ();
		}

		/// <summary>
		/// Same assembly as the other builders: a 9-entry base, 15 gated entries, one gated
		/// trailing entry and an optional marker.
		/// </summary>
		protected  override  void  BuildColumns ()
		{
			List<AppendResult>  items;
			AppendResult  item;
			items = new  List<AppendResult> (new AppendResult []
			{
				new  FileListView16.CoreShellItem<ItemType>(false, false, false, false)
			,	new  FileListView16.FileIdAscOptions<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions1<ItemType>(true, false, false, true)
			,	new  FileListView16.CloseFileItem<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions3<ItemType>(true, true, false, true)
			,	new  FileListView16.CopyItem<ItemType>(true, false, false, false)
			,	new  FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false)
			,	new  FileListView16.FileIdOptions6<ItemType>(true, false, false, false)
			,	new  FileListView16.BooleanColumn<ItemType>(true, false, false, false)});
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.ExportItem<ItemType>(false, false, false, true)
				,	new  FileListView16.FileIdOptions10<ItemType>(false, false, false, true)
				,	new  FileListView16.ComputedColumn<ItemType>(true, false, false, true)
				,	new  FileListView16.DecryptItem<ItemType>(true, true, true, false)
				,	new  FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false)
				,	new  FileListView16.FileIdOptions14<ItemType>(true, true, false, true)
				,	new  FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false)
				,	new  FileListView16.FileIdOptions16<ItemType>(false, false, true, false)
				,	new  FileListView16.ArchiveShellItem<ItemType>(false, false, false, false)
				,	new  FileListView16.FileIdOptions18<ItemType>(true, true, true, false)
				,	new  FileListView16.AboutItem<ItemType>(true, true, true, false)
				,	new  FileListView16.FileIdOptions20<ItemType>(true, true, false, false)
				,	new  FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.CompactTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.DesktopShellItem<ItemType>(true, true, false, true)}));
			}
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.CloneableFieldSpec<ItemType>(false, false, false)}));
			}
			// The branch depends on this builder's own DisableDefaultSort, not on any flag held by
			// the entries.
			if  (! DisableDefaultSort)
			{
				foreach  (AppendResult entry  in  items)
				{
					item = entry;
					item.DisableDefaultSort = false;
				}
				if  (SortSource != null)
				{
					foreach  (AppendResult criterion  in  SortSource.Criteria)
					{
						item = criterion;
						if  (item is GroupMarker)
						{
							items.Add(item);
							break ;
						}
					}
				}
			}
			// Items ends up with 9, 10, 25 or 26 elements depending on the gate and on whether a
			// marker was found.
			Items = items.ToArray();
		}

	}

	/// <summary>
	/// Builder over SystemFlagColumn using the shared BuildColumns sequence and CreateInstance
	/// factory.
	/// </summary>
	public class ArchiveMenuBuilder<ItemType>  :  FileListView10.SystemFlagColumn<ItemType>
	{
		/// <summary>
		/// Default constructor used by CreateInstance.
		/// </summary>
		public ArchiveMenuBuilder ()
		{
		}

		/// <summary>
		/// Three-flag overload passing its arguments through to the base.
		/// </summary>
		public ArchiveMenuBuilder (bool option1, bool option2, bool option4) : base(option1, option2, option4)
		{
		}

		/// <summary>
		/// Four-flag overload passing its arguments through to the base.
		/// </summary>
		public ArchiveMenuBuilder (bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4)
		{
		}

		/// <summary>
		/// New instance of the same generic type, built without arguments.
		/// </summary>
		public  override AppendResult CreateInstance ()
		{
			return new FileListView16.ArchiveMenuBuilder<ItemType> ();
		}

		/// <summary>
		/// Example with IsInitialized false, DisableDefaultSort false and a SortSource with no
		/// GroupMarker: the nine entries get the flag and Items has 9 elements.
		/// </summary>
		protected  override  void  BuildColumns ()
		{
			List<AppendResult>  items;
			AppendResult  item;
			items = new  List<AppendResult> (new AppendResult []
			{
				new  FileListView16.CoreShellItem<ItemType>(false, false, false, false)
			,	new  FileListView16.FileIdAscOptions<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions1<ItemType>(true, false, false, true)
			,	new  FileListView16.CloseFileItem<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions3<ItemType>(true, true, false, true)
			,	new  FileListView16.CopyItem<ItemType>(true, false, false, false)
			,	new  FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false)
			,	new  FileListView16.FileIdOptions6<ItemType>(true, false, false, false)
			,	new  FileListView16.BooleanColumn<ItemType>(true, false, false, false)});
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.ExportItem<ItemType>(false, false, false, true)
				,	new  FileListView16.FileIdOptions10<ItemType>(false, false, false, true)
				,	new  FileListView16.ComputedColumn<ItemType>(true, false, false, true)
				,	new  FileListView16.DecryptItem<ItemType>(true, true, true, false)
				,	new  FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false)
				,	new  FileListView16.FileIdOptions14<ItemType>(true, true, false, true)
				,	new  FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false)
				,	new  FileListView16.FileIdOptions16<ItemType>(false, false, true, false)
				,	new  FileListView16.ArchiveShellItem<ItemType>(false, false, false, false)
				,	new  FileListView16.FileIdOptions18<ItemType>(true, true, true, false)
				,	new  FileListView16.AboutItem<ItemType>(true, true, true, false)
				,	new  FileListView16.FileIdOptions20<ItemType>(true, true, false, false)
				,	new  FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.CompactTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.DesktopShellItem<ItemType>(true, true, false, true)}));
			}
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.CloneableFieldSpec<ItemType>(false, false, false)}));
			}
			if  (! DisableDefaultSort)
			{
				foreach  (AppendResult entry  in  items)
				{
					item = entry;
					item.DisableDefaultSort = false;
				}
				// The marker lookup runs after the flag loop, so the appended marker is never
				// touched by it.
				if  (SortSource != null)
				{
					foreach  (AppendResult criterion  in  SortSource.Criteria)
					{
						item = criterion;
						if  (item is GroupMarker)
						{
							items.Add(item);
							break ;
						}
					}
				}
			}
			// Publishes the assembled entries as an array.
			Items = items.ToArray();
		}

	}

	/// <summary>
	/// Builder over TemporaryFlagColumn with the same build sequence and factory as its siblings.
	/// </summary>
	public class SearchMenuBuilder<ItemType>  :  FileListView10.TemporaryFlagColumn<ItemType>
	{
		/// <summary>
		/// Default constructor used by CreateInstance.
		/// </summary>
		public SearchMenuBuilder ()
		{
		}

		/// <summary>
		/// Three-flag overload forwarding to the base.
		/// </summary>
		public SearchMenuBuilder (bool option1, bool option2, bool option4) : base(option1, option2, option4)
		{
		}

		/// <summary>
		/// Four-flag overload forwarding to the base.
		/// </summary>
		public SearchMenuBuilder (bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4)
		{
		}

		/// <summary>
		/// Fresh default instance; no state of this builder is copied.
		/// </summary>
		public  override AppendResult CreateInstance ()
		{
			return new FileListView16.SearchMenuBuilder<ItemType> ();
		}

		/// <summary>
		/// Produces the same entries in the same order as the other builders, so Items is identical
		/// across them for equal inputs.
		/// </summary>
		protected  override  void  BuildColumns ()
		{
			List<AppendResult>  items;
			AppendResult  item;
			items = new  List<AppendResult> (new AppendResult []
			{
				new  FileListView16.CoreShellItem<ItemType>(false, false, false, false)
			,	new  FileListView16.FileIdAscOptions<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions1<ItemType>(true, false, false, true)
			,	new  FileListView16.CloseFileItem<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions3<ItemType>(true, true, false, true)
			,	new  FileListView16.CopyItem<ItemType>(true, false, false, false)
			,	new  FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false)
			,	new  FileListView16.FileIdOptions6<ItemType>(true, false, false, false)
			,	new  FileListView16.BooleanColumn<ItemType>(true, false, false, false)});
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.ExportItem<ItemType>(false, false, false, true)
				,	new  FileListView16.FileIdOptions10<ItemType>(false, false, false, true)
				,	new  FileListView16.ComputedColumn<ItemType>(true, false, false, true)
				,	new  FileListView16.DecryptItem<ItemType>(true, true, true, false)
				,	new  FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false)
				,	new  FileListView16.FileIdOptions14<ItemType>(true, true, false, true)
				,	new  FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false)
				,	new  FileListView16.FileIdOptions16<ItemType>(false, false, true, false)
				,	new  FileListView16.ArchiveShellItem<ItemType>(false, false, false, false)
				,	new  FileListView16.FileIdOptions18<ItemType>(true, true, true, false)
				,	new  FileListView16.AboutItem<ItemType>(true, true, true, false)
				,	new  FileListView16.FileIdOptions20<ItemType>(true, true, false, false)
				,	new  FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.CompactTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.DesktopShellItem<ItemType>(true, true, false, true)}));
			}
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.CloneableFieldSpec<ItemType>(false, false, false)}));
			}
			if  (! DisableDefaultSort)
			{
				foreach  (AppendResult entry  in  items)
				{
					item = entry;
					item.DisableDefaultSort = false;
				}
				if  (SortSource != null)
				{
					// Criteria is only read here, never modified; the marker stays in SortSource
					// as well.
					foreach  (AppendResult criterion  in  SortSource.Criteria)
					{
						item = criterion;
						if  (item is GroupMarker)
						{
							items.Add(item);
							break ;
						}
					}
				}
			}
			// Replaces Items with the final array.
			Items = items.ToArray();
		}

	}

	/// <summary>
	/// Builder over DateSortRule; its BuildColumns list differs from the other builders by leaving
	/// FileIdOptions20 out of the gated block.
	/// </summary>
	public class FileIdOptions20<ItemType>  :  FileListView10.DateSortRule<ItemType>
	{
		/// <summary>
		/// Default constructor used by CreateInstance.
		/// </summary>
		public FileIdOptions20 ()
		{
		}

		/// <summary>
		/// Three-flag overload forwarding to the base.
		/// </summary>
		public FileIdOptions20 (bool option1, bool option2, bool option4) : base(option1, option2, option4)
		{
		}

		/// <summary>
		/// Four-flag overload, the form used when other builders place this type in their lists,
		/// e.g. (true, true, false, false).
		/// </summary>
		public FileIdOptions20 (bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4)
		{
		}

		/// <summary>
		/// Fresh default instance of this type.
		/// </summary>
		public  override AppendResult CreateInstance ()
		{
			return new FileListView16.FileIdOptions20<ItemType> ();
		}

		/// <summary>
		/// Worked count: with IsInitialized true the gated block has 14 entries, so the result is 9
		/// + 14 + 1 = 24, or 25 with a GroupMarker.
		/// </summary>
		protected  override  void  BuildColumns ()
		{
			List<AppendResult>  items;
			AppendResult  item;
			items = new  List<AppendResult> (new AppendResult []
			{
				new  FileListView16.CoreShellItem<ItemType>(false, false, false, false)
			,	new  FileListView16.FileIdAscOptions<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions1<ItemType>(true, false, false, true)
			,	new  FileListView16.CloseFileItem<ItemType>(true, false, false, true)
			,	new  FileListView16.FileIdOptions3<ItemType>(true, true, false, true)
			,	new  FileListView16.CopyItem<ItemType>(true, false, false, false)
			,	new  FileListView16.ColumnSetBuilder<ItemType>(true, false, false, false)
			,	new  FileListView16.FileIdOptions6<ItemType>(true, false, false, false)
			,	new  FileListView16.BooleanColumn<ItemType>(true, false, false, false)});
			// In this block AboutItem is followed directly by ExtendedTableLayout, so every later
			// index is one lower than in the other builders.
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.ExportItem<ItemType>(false, false, false, true)
				,	new  FileListView16.FileIdOptions10<ItemType>(false, false, false, true)
				,	new  FileListView16.ComputedColumn<ItemType>(true, false, false, true)
				,	new  FileListView16.DecryptItem<ItemType>(true, true, true, false)
				,	new  FileListView16.CompactShellItemGroup<ItemType>(true, false, false, false)
				,	new  FileListView16.FileIdOptions14<ItemType>(true, true, false, true)
				,	new  FileListView16.EmptyShellItemGroup<ItemType>(false, false, true, false)
				,	new  FileListView16.FileIdOptions16<ItemType>(false, false, true, false)
				,	new  FileListView16.ArchiveShellItem<ItemType>(false, false, false, false)
				,	new  FileListView16.FileIdOptions18<ItemType>(true, true, true, false)
				,	new  FileListView16.AboutItem<ItemType>(true, true, true, false)
				,	new  FileListView16.ExtendedTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.CompactTableLayout<ItemType>(true, true, false, false)
				,	new  FileListView16.DesktopShellItem<ItemType>(true, true, false, true)}));
			}
			if  (FileSystemSyncView.IsInitialized)
			{
				items.AddRange(new  List<AppendResult> (new AppendResult []
				{
					new  FileListView16.CloneableFieldSpec<ItemType>(false, false, false)}));
			}
			if  (! DisableDefaultSort)
			{
				foreach  (AppendResult entry  in  items)
				{
					item = entry;
					item.DisableDefaultSort = false;
				}
				if  (SortSource != null)
				{
					foreach  (AppendResult criterion  in  SortSource.Criteria)
					{
						item = criterion;
						if  (item is GroupMarker)
						{
							items.Add(item);
							break ;
						}
					}
				}
			}
			// Items length here is 9, 10, 24 or 25.
			Items = items.ToArray();
		}

	}

	public partial class ExtendedTableLayout<ItemType>  :  FileListView10.CompressedFilter<ItemType>
	{
		/// <summary>
		/// Default constructor used by CreateNew.
		/// </summary>
		public ExtendedTableLayout ()
		{
		}

		/// <summary>
		/// Three-flag overload forwarding to the base.
		/// </summary>
		public ExtendedTableLayout (bool option1, bool option2, bool option4) : base(option1, option2, option4)
		{
		}

		/// <summary>
		/// Four-flag overload, the form the builders above use when they list this type with (true,
		/// true, false, false).
		/// </summary>
		public ExtendedTableLayout (bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4)
		{
		}

		/// <summary>
		/// Factory named CreateNew, unlike the CreateInstance and Clone overrides above; it returns
		/// a new parameterless instance, and no build method is overridden in this part of the
		/// class.
		/// </summary>
		public  override AppendResult CreateNew ()
		{
			return new FileListView16.ExtendedTableLayout<ItemType> ();
		}
	}
}
}
