/*
 * Declares, inside AudioColumns, a set of generic nested column and toolbar types whose build
 * overrides each assemble an ordered list of AppendResult children and store it as an array in
 * Items. Every build starts with four fixed children. It adds fourteen or fifteen more, then a
 * CloneableColumnSet, only while FileSystemSyncView.IsInitialized is true. Unless
 * DisableDefaultSort is set, it then clears that flag on the new children and appends the first
 * GroupMarker found in ColumnSource.Columns. The static flag is read at build time, so two builds
 * of one object can differ if it changes in between. Clone and CreateInstance return instances
 * made through the parameterless constructors.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using global::System;
	using global::System.Data.Linq;
	using global::System.Diagnostics;
	using global::System.ComponentModel;
	using global::System.Reflection;
	using global::GarreLix.FileSystem.UI.FileSystemVShellDB;
	using global::System.Collections.Generic;
	using global::System.Windows;
	using global::System.Windows.Media;

	public partial class AudioColumns : DependencyObject,
		IPagedDocument
	{
		public partial class DefaultRuleSet<ItemType> : FileListView10.ArchiveFilter<ItemType>
		{
			/// <summary>
			/// Rebuilds Items from scratch on each call, and every child except a GroupMarker taken
			/// from ColumnSource is newly constructed here. Example: with IsInitialized true,
			/// DisableDefaultSort false and a GroupMarker in ColumnSource, the result has 4 + 15 +
			/// 1 + 1 = 21 entries. With IsInitialized false and ColumnSource null it has only the 4
			/// fixed ones.
			/// </summary>
			protected override void BuildFilters()
			{
				// Working list; its insertion order becomes the order of the final Items array.
				List<AppendResult> items;
				// Scratch variable shared by both loops below; it only ever holds the element
				// currently being visited.
				AppendResult item;
				// These four children are added unconditionally, so Items never has fewer than
				// four entries. Each receives four boolean options through its four-argument
				// constructor, and the meaning of those options lives in the child types.
				items = new List<AppendResult>(new AppendResult[] {
					new AudioColumns.ColumnKindA<ItemType>(
						#region Implementation Specific
						false, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindB<ItemType>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindC<ItemType>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindD<ItemType>(
						#region Implementation Specific
						true, true, false, false
						#endregion
					)
				});
				// Static flag read at build time. When it is false the list stays at the four
				// fixed children, and the CloneableColumnSet block below is skipped as well
				// because it tests the same flag.
				if (FileSystemSyncView.IsInitialized)
				{
					// Fifteen further children in a fixed order, including both ColumnKindN and
					// CodecSortColumn. Each of those two types leaves itself out of its own
					// optional block.
					items.AddRange(new AppendResult[] {
						new AudioColumns.ColumnKindE<ItemType>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindF<ItemType>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ArchiveRuleSet<ItemType>(
							#region Implementation Specific
							true, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindH<ItemType>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnKindI<ItemType>(
							#region Implementation Specific
							true, false, false, false
							#endregion
						),
						new AudioColumns.CacheRuleSet<ItemType>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						),
						new AudioColumns.ColumnKindK<ItemType>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindL<ItemType>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindM<ItemType>(
							#region Implementation Specific
							false, false, false, false
							#endregion
						),
						new AudioColumns.ColumnKindN<ItemType>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.CodecSortColumn<ItemType>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantC<ItemType>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantD<ItemType>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantE<ItemType>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantF<ItemType>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						)
					});
				}
				// Tests the same flag again, so CloneableColumnSet lands after all fifteen
				// optional children and before any GroupMarker. It is the only child here built
				// with three options instead of four.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[] {
						new AudioColumns.CloneableColumnSet<ItemType>(
							#region Implementation Specific
							false, false, false
							#endregion
						)
					});
				}
				// When this set's own DisableDefaultSort is true, the children keep whatever their
				// constructors gave them and no GroupMarker is pulled from ColumnSource.
				if (!this.DisableDefaultSort)
				{
					// Sets DisableDefaultSort to false on every child built above. This runs
					// before the GroupMarker is appended, so that entry's own setting is left as
					// it was.
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// Without a ColumnSource the list ends with CloneableColumnSet, or with the
					// fixed four when the flag was false.
					if (this.ColumnSource != null)
					{
						// Walks ColumnSource.Columns in order and stops at the first GroupMarker,
						// so at most one is appended even if several exist. If none exists,
						// nothing is added.
						foreach (AppendResult column in this.ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				// Publishes the finished list as a new array; later changes to the local list
				// cannot reach Items.
				this.Items = items.ToArray();
			}
		}
		/// <summary>
		/// Attribute-sort column whose filter build follows the same sequence as DefaultRuleSet. It
		/// omits ColumnKindN from its optional block, which leaves fourteen optional children
		/// instead of fifteen.
		/// </summary>
		public class ColumnKindN<TItem> : FileListView10.AttributeSort<TItem>
		{
			/// <summary>
			/// Returns an instance made with the parameterless constructor, so none of this
			/// object's constructor options are passed to the result.
			/// </summary>
			public override AppendResult Clone()
			{
				return new AudioColumns.ColumnKindN<TItem>();
			}

			/// <summary>
			/// Parameterless form used by Clone; all option handling is left to the base's
			/// parameterless constructor.
			/// </summary>
			public ColumnKindN()
			{
			}

			/// <summary>
			/// Three-option form that forwards optionA, optionB and optionD to the base; this
			/// overload takes no optionC.
			/// </summary>
			public ColumnKindN(
				bool optionA,
				bool optionB,
				bool optionD) :
				base(optionA, optionB, optionD)
			{
			}

			/// <summary>
			/// Four-option form, the one the list builders in this file call; all four values go to
			/// the base unchanged.
			/// </summary>
			public ColumnKindN(
				bool optionA,
				bool optionB,
				bool optionC,
				bool optionD) :
				base(optionA, optionB, optionC, optionD)
			{
			}

			/// <summary>
			/// Example: with IsInitialized true, DisableDefaultSort false and a GroupMarker found,
			/// Items holds 4 + 14 + 1 + 1 = 20 entries. With IsInitialized false it holds 4, or 5
			/// when a GroupMarker is appended.
			/// </summary>
			protected override void BuildFilters()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[] {
					new AudioColumns.ColumnKindA<TItem>(
						#region Implementation Specific
						false, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindB<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindC<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindD<TItem>(
						#region Implementation Specific
						true, true, false, false
						#endregion
					)
				});
				// When false, this skips both the fourteen children and the CloneableColumnSet
				// block, since both blocks test this flag.
				if (FileSystemSyncView.IsInitialized)
				{
					// Fourteen children. ColumnKindN is absent, so a ColumnKindN never lists
					// another ColumnKindN among its own children, while CodecSortColumn is still
					// included.
					items.AddRange(new AppendResult[] {
						new AudioColumns.ColumnKindE<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindF<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ArchiveRuleSet<TItem>(
							#region Implementation Specific
							true, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindH<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnKindI<TItem>(
							#region Implementation Specific
							true, false, false, false
							#endregion
						),
						new AudioColumns.CacheRuleSet<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						),
						new AudioColumns.ColumnKindK<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindL<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindM<TItem>(
							#region Implementation Specific
							false, false, false, false
							#endregion
						),
						new AudioColumns.CodecSortColumn<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantC<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantD<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantE<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantF<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						)
					});
				}
				// Appends CloneableColumnSet as the last constructed child, after the optional
				// block.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[] {
						new AudioColumns.CloneableColumnSet<TItem>(
							#region Implementation Specific
							false, false, false
							#endregion
						)
					});
				}
				// Guarded by this instance's DisableDefaultSort, not by any child's value.
				if (!this.DisableDefaultSort)
				{
					// Overrides whatever DisableDefaultSort value each child's constructor
					// produced, setting it to false on every constructed child.
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// A null ColumnSource simply ends the build with the constructed children.
					if (this.ColumnSource != null)
					{
						// Only the first GroupMarker is taken; the break below means any later
						// markers are ignored.
						foreach (AppendResult column in this.ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				// Replaces any earlier Items array entirely rather than merging with it.
				this.Items = items.ToArray();
			}
		}
		/// <summary>
		/// Toolbar built on DefaultColumnSet. It overrides BuildColumns rather than BuildFilters,
		/// and its optional block contains all fifteen children, including ColumnKindN and
		/// CodecSortColumn.
		/// </summary>
		public class ExtendedToolbar<TItem> : FileListView10.DefaultColumnSet<TItem>
		{
			/// <summary>
			/// Produces a fresh ExtendedToolbar through the parameterless constructor; options
			/// given to this instance are not carried over.
			/// </summary>
			public override AppendResult Clone()
			{
				return new AudioColumns.ExtendedToolbar<TItem>();
			}

			/// <summary>
			/// Parameterless form called by Clone; it leaves all setup to DefaultColumnSet.
			/// </summary>
			public ExtendedToolbar()
			{
			}

			/// <summary>
			/// Passes three of the four options to DefaultColumnSet, leaving optionC to the base's
			/// own handling.
			/// </summary>
			public ExtendedToolbar(
				bool optionA,
				bool optionB,
				bool optionD) :
				base(optionA, optionB, optionD)
			{
			}

			/// <summary>
			/// Passes all four options straight to DefaultColumnSet.
			/// </summary>
			public ExtendedToolbar(
				bool optionA,
				bool optionB,
				bool optionC,
				bool optionD) :
				base(optionA, optionB, optionC, optionD)
			{
			}

			/// <summary>
			/// Returns 4 children when IsInitialized is false and 20 when it is true. One more
			/// child is added when DisableDefaultSort is false and ColumnSource holds a
			/// GroupMarker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[] {
					new AudioColumns.ColumnKindA<TItem>(
						#region Implementation Specific
						false, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindB<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindC<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindD<TItem>(
						#region Implementation Specific
						true, true, false, false
						#endregion
					)
				});
				// Gate for the fifteen optional children; the CloneableColumnSet block below
				// depends on the same flag.
				if (FileSystemSyncView.IsInitialized)
				{
					// Fifteen children appended after the fixed four, in the order written.
					items.AddRange(new AppendResult[] {
						new AudioColumns.ColumnKindE<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindF<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ArchiveRuleSet<TItem>(
							#region Implementation Specific
							true, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindH<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnKindI<TItem>(
							#region Implementation Specific
							true, false, false, false
							#endregion
						),
						new AudioColumns.CacheRuleSet<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						),
						new AudioColumns.ColumnKindK<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindL<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindM<TItem>(
							#region Implementation Specific
							false, false, false, false
							#endregion
						),
						new AudioColumns.ColumnKindN<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.CodecSortColumn<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantC<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantD<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantE<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantF<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						)
					});
				}
				// Runs only when the optional block ran, so CloneableColumnSet always follows the
				// fifteen children.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[] {
						new AudioColumns.CloneableColumnSet<TItem>(
							#region Implementation Specific
							false, false, false
							#endregion
						)
					});
				}
				// With the flag set, the child flags and the GroupMarker step are both skipped.
				if (!this.DisableDefaultSort)
				{
					// Clears DisableDefaultSort on each newly built child before any GroupMarker
					// is added.
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// Skipped entirely when no ColumnSource is assigned.
					if (this.ColumnSource != null)
					{
						// Appends only the first GroupMarker from ColumnSource.Columns, as the
						// last entry of the list.
						foreach (AppendResult column in this.ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				// Items receives a new array built from the list.
				this.Items = items.ToArray();
			}
		}
		/// <summary>
		/// Sort column on EncryptedSort. Its optional block leaves out CodecSortColumn but includes
		/// ColumnKindN, the reverse of ColumnKindN's own list.
		/// </summary>
		public class CodecSortColumn<TItem> : FileListView10.EncryptedSort<TItem>
		{
			/// <summary>
			/// Returns a new CodecSortColumn built with the parameterless constructor; none of this
			/// instance's options are passed along.
			/// </summary>
			public override AppendResult Clone()
			{
				return new AudioColumns.CodecSortColumn<TItem>();
			}

			/// <summary>
			/// Parameterless form used by Clone.
			/// </summary>
			public CodecSortColumn()
			{
			}

			/// <summary>
			/// Three-option overload forwarding optionA, optionB and optionD to EncryptedSort.
			/// </summary>
			public CodecSortColumn(
				bool optionA,
				bool optionB,
				bool optionD) :
				base(optionA, optionB, optionD)
			{
			}

			/// <summary>
			/// Four-option overload forwarding every value to EncryptedSort unchanged.
			/// </summary>
			public CodecSortColumn(
				bool optionA,
				bool optionB,
				bool optionC,
				bool optionD) :
				base(optionA, optionB, optionC, optionD)
			{
			}

			/// <summary>
			/// Example: with IsInitialized true and DisableDefaultSort true, Items holds 4 + 14 + 1
			/// = 19 entries and ColumnSource is never read.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[] {
					new AudioColumns.ColumnKindA<TItem>(
						#region Implementation Specific
						false, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindB<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindC<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindD<TItem>(
						#region Implementation Specific
						true, true, false, false
						#endregion
					)
				});
				// Gates both the fourteen children and the CloneableColumnSet block below.
				if (FileSystemSyncView.IsInitialized)
				{
					// Fourteen children: ColumnKindN is present, CodecSortColumn is not, and the
					// remaining order matches the other builders.
					items.AddRange(new AppendResult[] {
						new AudioColumns.ColumnKindE<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindF<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ArchiveRuleSet<TItem>(
							#region Implementation Specific
							true, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindH<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnKindI<TItem>(
							#region Implementation Specific
							true, false, false, false
							#endregion
						),
						new AudioColumns.CacheRuleSet<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						),
						new AudioColumns.ColumnKindK<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindL<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindM<TItem>(
							#region Implementation Specific
							false, false, false, false
							#endregion
						),
						new AudioColumns.ColumnKindN<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantC<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantD<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantE<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantF<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						)
					});
				}
				// Adds CloneableColumnSet with three options after the optional children.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[] {
						new AudioColumns.CloneableColumnSet<TItem>(
							#region Implementation Specific
							false, false, false
							#endregion
						)
					});
				}
				// Only when DisableDefaultSort is false are the child flags cleared and a
				// GroupMarker considered.
				if (!this.DisableDefaultSort)
				{
					// Every constructed child gets DisableDefaultSort false; the GroupMarker
					// appended below is not visited by this loop.
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// A null ColumnSource leaves the list as built.
					if (this.ColumnSource != null)
					{
						// Stops at the first GroupMarker; if there is none, the list is unchanged.
						foreach (AppendResult column in this.ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				// Stores the result as a fresh array in Items.
				this.Items = items.ToArray();
			}
		}
		/// <summary>
		/// Toolbar on HiddenSort that builds all fifteen optional children, the same list as
		/// ExtendedToolbar.
		/// </summary>
		public class FullToolbar<TItem> : FileListView10.HiddenSort<TItem>
		{
			/// <summary>
			/// New FullToolbar through the parameterless constructor; this instance's options are
			/// not copied.
			/// </summary>
			public override AppendResult Clone()
			{
				return new AudioColumns.FullToolbar<TItem>();
			}

			/// <summary>
			/// Parameterless form used by Clone; setup is left to HiddenSort.
			/// </summary>
			public FullToolbar()
			{
			}

			/// <summary>
			/// Passes optionA, optionB and optionD to HiddenSort.
			/// </summary>
			public FullToolbar(
				bool optionA,
				bool optionB,
				bool optionD) :
				base(optionA, optionB, optionD)
			{
			}

			/// <summary>
			/// Passes all four options to HiddenSort.
			/// </summary>
			public FullToolbar(
				bool optionA,
				bool optionB,
				bool optionC,
				bool optionD) :
				base(optionA, optionB, optionC, optionD)
			{
			}

			/// <summary>
			/// Example: with IsInitialized false, DisableDefaultSort false and a GroupMarker
			/// present, Items holds 4 + 1 = 5 entries, the marker last.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[] {
					new AudioColumns.ColumnKindA<TItem>(
						#region Implementation Specific
						false, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindB<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindC<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindD<TItem>(
						#region Implementation Specific
						true, true, false, false
						#endregion
					)
				});
				// When true, twenty children are built in total before the GroupMarker step.
				if (FileSystemSyncView.IsInitialized)
				{
					// Fifteen optional children, appended after the fixed four.
					items.AddRange(new AppendResult[] {
						new AudioColumns.ColumnKindE<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindF<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ArchiveRuleSet<TItem>(
							#region Implementation Specific
							true, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindH<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnKindI<TItem>(
							#region Implementation Specific
							true, false, false, false
							#endregion
						),
						new AudioColumns.CacheRuleSet<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						),
						new AudioColumns.ColumnKindK<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindL<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindM<TItem>(
							#region Implementation Specific
							false, false, false, false
							#endregion
						),
						new AudioColumns.ColumnKindN<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.CodecSortColumn<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantC<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantD<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantE<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantF<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						)
					});
				}
				// CloneableColumnSet follows the optional block whenever the flag is true.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[] {
						new AudioColumns.CloneableColumnSet<TItem>(
							#region Implementation Specific
							false, false, false
							#endregion
						)
					});
				}
				// DisableDefaultSort set on this toolbar suppresses both steps inside.
				if (!this.DisableDefaultSort)
				{
					// Resets DisableDefaultSort to false on each child constructed in this call.
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// Nothing more is added without a ColumnSource.
					if (this.ColumnSource != null)
					{
						// First-match scan; at most one GroupMarker joins the list.
						foreach (AppendResult column in this.ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				// Items gets a new array; the previous one is discarded.
				this.Items = items.ToArray();
			}
		}
		/// <summary>
		/// Toolbar on NormalSort with the full fifteen-child optional block.
		/// </summary>
		public class WideToolbar<TItem> : FileListView10.NormalSort<TItem>
		{
			/// <summary>
			/// New WideToolbar via the parameterless constructor, without this instance's options.
			/// </summary>
			public override AppendResult Clone()
			{
				return new AudioColumns.WideToolbar<TItem>();
			}

			/// <summary>
			/// Parameterless form that Clone relies on.
			/// </summary>
			public WideToolbar()
			{
			}

			/// <summary>
			/// Forwards three options to NormalSort.
			/// </summary>
			public WideToolbar(
				bool optionA,
				bool optionB,
				bool optionD) :
				base(optionA, optionB, optionD)
			{
			}

			/// <summary>
			/// Forwards four options to NormalSort.
			/// </summary>
			public WideToolbar(
				bool optionA,
				bool optionB,
				bool optionC,
				bool optionD) :
				base(optionA, optionB, optionC, optionD)
			{
			}

			/// <summary>
			/// Rebuilt fresh on each call: 4, 20 or 21 entries depending on IsInitialized,
			/// DisableDefaultSort and whether a GroupMarker is found.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[] {
					new AudioColumns.ColumnKindA<TItem>(
						#region Implementation Specific
						false, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindB<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindC<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindD<TItem>(
						#region Implementation Specific
						true, true, false, false
						#endregion
					)
				});
				// Static readiness check shared by both optional blocks.
				if (FileSystemSyncView.IsInitialized)
				{
					// Fifteen optional children in fixed order.
					items.AddRange(new AppendResult[] {
						new AudioColumns.ColumnKindE<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindF<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ArchiveRuleSet<TItem>(
							#region Implementation Specific
							true, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindH<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnKindI<TItem>(
							#region Implementation Specific
							true, false, false, false
							#endregion
						),
						new AudioColumns.CacheRuleSet<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						),
						new AudioColumns.ColumnKindK<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindL<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindM<TItem>(
							#region Implementation Specific
							false, false, false, false
							#endregion
						),
						new AudioColumns.ColumnKindN<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.CodecSortColumn<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantC<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantD<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantE<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantF<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						)
					});
				}
				// Appends CloneableColumnSet as the final constructed child.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[] {
						new AudioColumns.CloneableColumnSet<TItem>(
							#region Implementation Specific
							false, false, false
							#endregion
						)
					});
				}
				// Both the flag reset and the GroupMarker step depend on this instance's
				// DisableDefaultSort being false.
				if (!this.DisableDefaultSort)
				{
					// Clears DisableDefaultSort on each constructed child.
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// Requires a ColumnSource before scanning for a marker.
					if (this.ColumnSource != null)
					{
						// Takes the first GroupMarker and stops.
						foreach (AppendResult column in this.ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				// Publishes the list as a new array.
				this.Items = items.ToArray();
			}
		}
		/// <summary>
		/// Toolbar on NotContentIndexedFilter. Its override is BuildItems, but the list it produces
		/// matches FullToolbar's.
		/// </summary>
		public class ClassicToolbar<TItem> : FileListView10.NotContentIndexedFilter<TItem>
		{
			/// <summary>
			/// New ClassicToolbar from the parameterless constructor; no options are carried over.
			/// </summary>
			public override AppendResult Clone()
			{
				return new AudioColumns.ClassicToolbar<TItem>();
			}

			/// <summary>
			/// Parameterless form used by Clone.
			/// </summary>
			public ClassicToolbar()
			{
			}

			/// <summary>
			/// Three options go to NotContentIndexedFilter.
			/// </summary>
			public ClassicToolbar(
				bool optionA,
				bool optionB,
				bool optionD) :
				base(optionA, optionB, optionD)
			{
			}

			/// <summary>
			/// Four options go to NotContentIndexedFilter.
			/// </summary>
			public ClassicToolbar(
				bool optionA,
				bool optionB,
				bool optionC,
				bool optionD) :
				base(optionA, optionB, optionC, optionD)
			{
			}

			/// <summary>
			/// Builds the same sequence under the BuildItems name: four fixed children, then
			/// fifteen plus CloneableColumnSet when IsInitialized is true, then an optional
			/// GroupMarker.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[] {
					new AudioColumns.ColumnKindA<TItem>(
						#region Implementation Specific
						false, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindB<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindC<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindD<TItem>(
						#region Implementation Specific
						true, true, false, false
						#endregion
					)
				});
				// False here keeps Items at four children plus any GroupMarker.
				if (FileSystemSyncView.IsInitialized)
				{
					// Fifteen children appended in the order written.
					items.AddRange(new AppendResult[] {
						new AudioColumns.ColumnKindE<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindF<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ArchiveRuleSet<TItem>(
							#region Implementation Specific
							true, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindH<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnKindI<TItem>(
							#region Implementation Specific
							true, false, false, false
							#endregion
						),
						new AudioColumns.CacheRuleSet<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						),
						new AudioColumns.ColumnKindK<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindL<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindM<TItem>(
							#region Implementation Specific
							false, false, false, false
							#endregion
						),
						new AudioColumns.ColumnKindN<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.CodecSortColumn<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantC<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantD<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantE<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantF<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						)
					});
				}
				// CloneableColumnSet, built with three options, goes after the fifteen.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[] {
						new AudioColumns.CloneableColumnSet<TItem>(
							#region Implementation Specific
							false, false, false
							#endregion
						)
					});
				}
				// Skipped as a whole when this toolbar's DisableDefaultSort is true.
				if (!this.DisableDefaultSort)
				{
					// Sets every constructed child's DisableDefaultSort to false.
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// No ColumnSource means no GroupMarker.
					if (this.ColumnSource != null)
					{
						// Appends the first GroupMarker found and stops scanning.
						foreach (AppendResult column in this.ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				// Items becomes a new array of the collected children.
				this.Items = items.ToArray();
			}
		}
		/// <summary>
		/// Toolbar on OfflineFilter. It overrides CreateInstance instead of Clone and builds the
		/// full fifteen-child list in BuildItems.
		/// </summary>
		public class RibbonToolbar<TItem> : FileListView10.OfflineFilter<TItem>
		{
			/// <summary>
			/// Returns a new RibbonToolbar from the parameterless constructor, without this
			/// instance's options.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new AudioColumns.RibbonToolbar<TItem>();
			}

			/// <summary>
			/// Parameterless form used by CreateInstance.
			/// </summary>
			public RibbonToolbar()
			{
			}

			/// <summary>
			/// Forwards optionA, optionB and optionD to OfflineFilter.
			/// </summary>
			public RibbonToolbar(
				bool optionA,
				bool optionB,
				bool optionD) :
				base(optionA, optionB, optionD)
			{
			}

			/// <summary>
			/// Forwards all four options to OfflineFilter.
			/// </summary>
			public RibbonToolbar(
				bool optionA,
				bool optionB,
				bool optionC,
				bool optionD) :
				base(optionA, optionB, optionC, optionD)
			{
			}

			/// <summary>
			/// Example: with IsInitialized true, DisableDefaultSort false and a null ColumnSource,
			/// Items holds 4 + 15 + 1 = 20 entries.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[] {
					new AudioColumns.ColumnKindA<TItem>(
						#region Implementation Specific
						false, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindB<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindC<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindD<TItem>(
						#region Implementation Specific
						true, true, false, false
						#endregion
					)
				});
				// Gate for the optional children and, below, for CloneableColumnSet.
				if (FileSystemSyncView.IsInitialized)
				{
					// Fifteen children, ColumnKindN and CodecSortColumn among them.
					items.AddRange(new AppendResult[] {
						new AudioColumns.ColumnKindE<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindF<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ArchiveRuleSet<TItem>(
							#region Implementation Specific
							true, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindH<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnKindI<TItem>(
							#region Implementation Specific
							true, false, false, false
							#endregion
						),
						new AudioColumns.CacheRuleSet<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						),
						new AudioColumns.ColumnKindK<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindL<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindM<TItem>(
							#region Implementation Specific
							false, false, false, false
							#endregion
						),
						new AudioColumns.ColumnKindN<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.CodecSortColumn<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantC<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantD<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantE<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantF<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						)
					});
				}
				// Adds CloneableColumnSet after the optional block.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[] {
						new AudioColumns.CloneableColumnSet<TItem>(
							#region Implementation Specific
							false, false, false
							#endregion
						)
					});
				}
				// This toolbar's own flag decides whether the children are reset and a marker is
				// added.
				if (!this.DisableDefaultSort)
				{
					// Each constructed child ends up with DisableDefaultSort false.
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// A marker is sought only when ColumnSource is set.
					if (this.ColumnSource != null)
					{
						// Only the first GroupMarker is appended.
						foreach (AppendResult column in this.ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				// Stores the finished list in Items as a new array.
				this.Items = items.ToArray();
			}
		}
		/// <summary>
		/// Toolbar on ReparsePointFilter, using CreateInstance and BuildItems like RibbonToolbar.
		/// </summary>
		public class TabbedToolbar<TItem> : FileListView10.ReparsePointFilter<TItem>
		{
			/// <summary>
			/// New TabbedToolbar via the parameterless constructor; options are not passed on.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new AudioColumns.TabbedToolbar<TItem>();
			}

			/// <summary>
			/// Parameterless form used by CreateInstance.
			/// </summary>
			public TabbedToolbar()
			{
			}

			/// <summary>
			/// Three options forwarded to ReparsePointFilter.
			/// </summary>
			public TabbedToolbar(
				bool optionA,
				bool optionB,
				bool optionD) :
				base(optionA, optionB, optionD)
			{
			}

			/// <summary>
			/// Four options forwarded to ReparsePointFilter.
			/// </summary>
			public TabbedToolbar(
				bool optionA,
				bool optionB,
				bool optionC,
				bool optionD) :
				base(optionA, optionB, optionC, optionD)
			{
			}

			/// <summary>
			/// Produces 4 entries when IsInitialized is false. When it is true, there are 20, or 21
			/// with a GroupMarker taken from ColumnSource.
			/// </summary>
			protected override void BuildItems()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[] {
					new AudioColumns.ColumnKindA<TItem>(
						#region Implementation Specific
						false, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindB<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindC<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindD<TItem>(
						#region Implementation Specific
						true, true, false, false
						#endregion
					)
				});
				// Readiness check controlling the larger part of the list.
				if (FileSystemSyncView.IsInitialized)
				{
					// Fifteen optional children in fixed order.
					items.AddRange(new AppendResult[] {
						new AudioColumns.ColumnKindE<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindF<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ArchiveRuleSet<TItem>(
							#region Implementation Specific
							true, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindH<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnKindI<TItem>(
							#region Implementation Specific
							true, false, false, false
							#endregion
						),
						new AudioColumns.CacheRuleSet<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						),
						new AudioColumns.ColumnKindK<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindL<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindM<TItem>(
							#region Implementation Specific
							false, false, false, false
							#endregion
						),
						new AudioColumns.ColumnKindN<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.CodecSortColumn<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantC<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantD<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantE<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantF<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						)
					});
				}
				// CloneableColumnSet follows whenever the optional block was added.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[] {
						new AudioColumns.CloneableColumnSet<TItem>(
							#region Implementation Specific
							false, false, false
							#endregion
						)
					});
				}
				// DisableDefaultSort true on this toolbar leaves the children untouched and adds
				// no marker.
				if (!this.DisableDefaultSort)
				{
					// Clears the flag on each constructed child.
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// Without ColumnSource, the GroupMarker step does nothing.
					if (this.ColumnSource != null)
					{
						// First GroupMarker wins; the loop ends after adding it.
						foreach (AppendResult column in this.ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				// Publishes the list to Items.
				this.Items = items.ToArray();
			}
		}
		/// <summary>
		/// Toolbar on ColumnSortChain. It overrides CreateInstance and BuildColumns and builds the
		/// full fifteen-child optional block.
		/// </summary>
		public class StandardToolbar<TItem> : FileListView10.ColumnSortChain<TItem>
		{
			/// <summary>
			/// New StandardToolbar from the parameterless constructor, without this instance's
			/// options.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new AudioColumns.StandardToolbar<TItem>();
			}

			/// <summary>
			/// Parameterless form used by CreateInstance.
			/// </summary>
			public StandardToolbar()
			{
			}

			/// <summary>
			/// Passes optionA, optionB and optionD to ColumnSortChain.
			/// </summary>
			public StandardToolbar(
				bool optionA,
				bool optionB,
				bool optionD) :
				base(optionA, optionB, optionD)
			{
			}

			/// <summary>
			/// Passes all four options to ColumnSortChain.
			/// </summary>
			public StandardToolbar(
				bool optionA,
				bool optionB,
				bool optionC,
				bool optionD) :
				base(optionA, optionB, optionC, optionD)
			{
			}

			/// <summary>
			/// Example: with IsInitialized false and DisableDefaultSort true, Items holds exactly
			/// the four fixed children.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[] {
					new AudioColumns.ColumnKindA<TItem>(
						#region Implementation Specific
						false, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindB<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindC<TItem>(
						#region Implementation Specific
						true, false, false, false
						#endregion
					),
					new AudioColumns.ColumnKindD<TItem>(
						#region Implementation Specific
						true, true, false, false
						#endregion
					)
				});
				// Controls both the fifteen optional children and the CloneableColumnSet block.
				if (FileSystemSyncView.IsInitialized)
				{
					// Fifteen children added after the fixed four.
					items.AddRange(new AppendResult[] {
						new AudioColumns.ColumnKindE<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindF<TItem>(
							#region Implementation Specific
							false, false, false, true
							#endregion
						),
						new AudioColumns.ArchiveRuleSet<TItem>(
							#region Implementation Specific
							true, false, false, true
							#endregion
						),
						new AudioColumns.ColumnKindH<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnKindI<TItem>(
							#region Implementation Specific
							true, false, false, false
							#endregion
						),
						new AudioColumns.CacheRuleSet<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						),
						new AudioColumns.ColumnKindK<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindL<TItem>(
							#region Implementation Specific
							false, false, true, false
							#endregion
						),
						new AudioColumns.ColumnKindM<TItem>(
							#region Implementation Specific
							false, false, false, false
							#endregion
						),
						new AudioColumns.ColumnKindN<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.CodecSortColumn<TItem>(
							#region Implementation Specific
							true, true, true, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantC<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantD<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantE<TItem>(
							#region Implementation Specific
							true, true, false, false
							#endregion
						),
						new AudioColumns.ColumnSetVariantF<TItem>(
							#region Implementation Specific
							true, true, false, true
							#endregion
						)
					});
				}
				// Appends CloneableColumnSet last among the constructed children.
				if (FileSystemSyncView.IsInitialized)
				{
					items.AddRange(new AppendResult[] {
						new AudioColumns.CloneableColumnSet<TItem>(
							#region Implementation Specific
							false, false, false
							#endregion
						)
					});
				}
				// Runs the flag reset and the marker lookup only when this toolbar's
				// DisableDefaultSort is false.
				if (!this.DisableDefaultSort)
				{
					// Sets DisableDefaultSort false on every constructed child before the marker
					// is added.
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}
					// Skipped when ColumnSource is null.
					if (this.ColumnSource != null)
					{
						// Appends the first GroupMarker and stops, so at most one is added.
						foreach (AppendResult column in this.ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				// Items receives a new array; earlier contents are replaced.
				this.Items = items.ToArray();
			}
		}
		public partial class ColumnSetVariantA<ItemType> : FileListView10.SystemFlagColumn<ItemType>
		{
			/// <summary>
			/// Empty parameterless constructor; any construction work happens in the
			/// SystemFlagColumn base.
			/// </summary>
			public ColumnSetVariantA()
			{
			}
		}
	}
#pragma warning restore 1591
}
