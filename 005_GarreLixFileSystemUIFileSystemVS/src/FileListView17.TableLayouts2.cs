/*
 * Builds the column sets for a group of generic table layouts nested in FileListView17, and
 * supplies a group-only marker column that forwards sorting to another column. Each layout's build
 * method fills a list with new column instances. It first adds a fixed group of nine. Only while
 * FileSystemSyncView.IsInitialized is true does it add a larger group and a SettableColumn. Unless
 * the layout's own DisableDefaultSort is set, it then turns default sort back on for each entry
 * and appends the first GroupMarker found in ColumnSource. The list is published through Items as
 * an array. CurrentTableColumn takes part in a chain linked through Next and NextResult: Traverse
 * appends through it, then moves on to the next result while the append says to proceed.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView17 : DependencyObject, IPagedDocument
	{
		public partial class BaseTableLayout<ItemType> : FileListView10.SystemFlagColumn<ItemType>
		{
			/// <summary>
			/// Replaces Items with a new array of new column objects on every run, so no earlier
			/// column instance is reused. The boolean arguments go to the column types'
			/// constructors, which pass them to their FileListView10 bases; keep each column's
			/// flags exactly as listed. With FileSystemSyncView initialized the result holds 25
			/// entries (9 fixed + 15 + SettableColumn), or 26 if a GroupMarker is carried over;
			/// without it, 9 or 10.
			/// </summary>
			protected
				override void BuildColumns()
			{
				List<AppendResult>
					coll;
				AppendResult
					m = null;
				// These nine columns are always present, and this order is the order they keep in
				// Items.
				coll = new List<AppendResult>(new AppendResult[] {
					new FileListView17.FileIdSort<ItemType>(false, false, false, false),
					new FileListView17.ImageTitleSort<ItemType>(true, false, false, false),
					new FileListView17.DateSortColumn<ItemType>(true, false, false, false),
					new FileListView17.TakenOnSortCriterion<ItemType>(true, false, false, false),
					new FileListView17.RatingSortColumn<ItemType>(true, true, false, false),
					new FileListView17.AuthorColumn<ItemType>(true, false, false, false),
					new FileListView17.AuthorSortColumn<ItemType>(true, false, false, false),
					new FileListView17.DoubleSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ImageWidthColumn<ItemType>(true, true, false, false)
				});
				// This group of fifteen is only added once FileSystemSyncView is initialized; when
				// it is not, none of these columns reach Items.
				if (FileSystemSyncView.IsInitialized)
					coll.AddRange(new AppendResult[] {
					new FileListView17.KeywordSortColumn<ItemType>(false, false, false, true),
					new FileListView17.ArtistSortColumn<ItemType>(false, false, false, true),
					new FileListView17.AlbumSortColumn<ItemType>(true, false, false, true),
					new FileListView17.YearSortColumn<ItemType>(true, true, true, false),
					new FileListView17.CompactMenu<ItemType>(true, false, false, false),
					new FileListView17.CreatedSortColumn<ItemType>(true, true, false, true),
					new FileListView17.DurationSortColumn<ItemType>(false, false, true, false),
					new FileListView17.BitrateSortColumn<ItemType>(false, false, true, false),
					new FileListView17.HeightSortColumn<ItemType>(false, false, false, false),
					new FileListView17.ChannelSortColumn<ItemType>(true, true, true, false),
					new FileListView17.LengthSortColumn<ItemType>(true, true, true, false),
					new FileListView17.ColorSortColumn<ItemType>(true, true, false, false),
					new FileListView17.TagSortColumn<ItemType>(true, true, false, false),
					new FileListView17.GenreSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ReadOnlyTableLayout<ItemType>(true, true, false, true)
				});
				// Tested separately from the group above but under the same condition, so
				// SettableColumn lands last among the built columns, right after
				// ReadOnlyTableLayout. Its constructor takes three flags, not four.
				if (FileSystemSyncView.IsInitialized)
					coll.AddRange(new AppendResult[] {
					new FileListView17.SettableColumn<ItemType>(false, false, false)
				});
				// When this layout has DisableDefaultSort set, the built columns keep whatever
				// DisableDefaultSort value their constructors gave them, and no GroupMarker is
				// carried over.
				if (!DisableDefaultSort) {
					foreach (var m_ in coll) {
						m = m_;
						// Forces default sorting back on for every column just built, overriding
						// any value set during construction.
						m.DisableDefaultSort = false;
					}
					// Only the first GroupMarker in ColumnSource.Columns is appended, after all
					// built columns. The loop breaks on it, so any later marker is ignored, and
					// nothing is added when the source has none. The appended marker is the same
					// object that ColumnSource holds, not a new instance.
					if (ColumnSource != null) {
						foreach (var m_ in ColumnSource.Columns) {
							m = m_;
							if (m is GroupMarker) {
								coll.Add(m);
								break;
							}
						}
					}
				}
				// ToArray gives Items its own array, so the local list is not what Items exposes.
				Items = coll.ToArray();
			}
		}

		/// <summary>
		/// Builds the same column list as BaseTableLayout, entry for entry, but derives from a
		/// different FileListView10 base and can create new instances of itself.
		/// </summary>
		public class ExtendedTableLayout<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
		{
			public ExtendedTableLayout() { }
			/// <summary>
			/// The three- and four-flag constructors hand their flags straight to the base; this
			/// class stores nothing itself.
			/// </summary>
			public
				ExtendedTableLayout(bool option1, bool option2, bool option3)
				: base(option1, option2, option3)
			{ }
			public
				ExtendedTableLayout(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{ }

			/// <summary>
			/// Returns a new layout made with the parameterless constructor, so the option flags
			/// given to this instance are not passed on.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new ExtendedTableLayout<ItemType>();
			}

			/// <summary>
			/// Same list and same steps as BaseTableLayout.BuildColumns. It adds 9 fixed columns,
			/// then 15 more and SettableColumn when FileSystemSyncView is initialized, then applies
			/// the DisableDefaultSort and GroupMarker handling.
			/// </summary>
			protected
				override void BuildColumns()
			{
				List<AppendResult>
					coll;
				AppendResult
					m = null;
				// Both the order and the per-column flags must match BaseTableLayout if the two
				// layouts are meant to show the same columns.
				coll = new List<AppendResult>(new AppendResult[] {
					new FileListView17.FileIdSort<ItemType>(false, false, false, false),
					new FileListView17.ImageTitleSort<ItemType>(true, false, false, false),
					new FileListView17.DateSortColumn<ItemType>(true, false, false, false),
					new FileListView17.TakenOnSortCriterion<ItemType>(true, false, false, false),
					new FileListView17.RatingSortColumn<ItemType>(true, true, false, false),
					new FileListView17.AuthorColumn<ItemType>(true, false, false, false),
					new FileListView17.AuthorSortColumn<ItemType>(true, false, false, false),
					new FileListView17.DoubleSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ImageWidthColumn<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized)
					coll.AddRange(new AppendResult[] {
					new FileListView17.KeywordSortColumn<ItemType>(false, false, false, true),
					new FileListView17.ArtistSortColumn<ItemType>(false, false, false, true),
					new FileListView17.AlbumSortColumn<ItemType>(true, false, false, true),
					new FileListView17.YearSortColumn<ItemType>(true, true, true, false),
					new FileListView17.CompactMenu<ItemType>(true, false, false, false),
					new FileListView17.CreatedSortColumn<ItemType>(true, true, false, true),
					new FileListView17.DurationSortColumn<ItemType>(false, false, true, false),
					new FileListView17.BitrateSortColumn<ItemType>(false, false, true, false),
					new FileListView17.HeightSortColumn<ItemType>(false, false, false, false),
					new FileListView17.ChannelSortColumn<ItemType>(true, true, true, false),
					new FileListView17.LengthSortColumn<ItemType>(true, true, true, false),
					new FileListView17.ColorSortColumn<ItemType>(true, true, false, false),
					new FileListView17.TagSortColumn<ItemType>(true, true, false, false),
					new FileListView17.GenreSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ReadOnlyTableLayout<ItemType>(true, true, false, true)
				});
				if (FileSystemSyncView.IsInitialized)
					coll.AddRange(new AppendResult[] {
					new FileListView17.SettableColumn<ItemType>(false, false, false)
				});
				if (!DisableDefaultSort) {
					foreach (var m_ in coll) {
						m = m_;
						m.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (var m_ in ColumnSource.Columns) {
							m = m_;
							if (m is GroupMarker) {
								coll.Add(m);
								break;
							}
						}
					}
				}
				Items = coll.ToArray();
			}
		}

		/// <summary>
		/// A column type that also builds a column list. Its list leaves out ColorSortColumn
		/// itself, so it yields 24 built entries instead of 25 when FileSystemSyncView is
		/// initialized.
		/// </summary>
		public class ColorSortColumn<ItemType> : FileListView10.DateSortRule<ItemType>
		{
			public ColorSortColumn() { }
			/// <summary>
			/// The flag constructors only forward to FileListView10.DateSortRule; the parameterless
			/// one is what CreateInstance uses.
			/// </summary>
			public
				ColorSortColumn(bool option1, bool option2, bool option3)
				: base(option1, option2, option3)
			{ }
			public
				ColorSortColumn(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{ }

			/// <summary>
			/// Produces an empty ColorSortColumn through the parameterless constructor; flags from
			/// this instance are not copied.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return new ColorSortColumn<ItemType>();
			}

			protected
				override void BuildColumns()
			{
				List<AppendResult>
					coll;
				AppendResult
					m = null;
				coll = new List<AppendResult>(new AppendResult[] {
					new FileListView17.FileIdSort<ItemType>(false, false, false, false),
					new FileListView17.ImageTitleSort<ItemType>(true, false, false, false),
					new FileListView17.DateSortColumn<ItemType>(true, false, false, false),
					new FileListView17.TakenOnSortCriterion<ItemType>(true, false, false, false),
					new FileListView17.RatingSortColumn<ItemType>(true, true, false, false),
					new FileListView17.AuthorColumn<ItemType>(true, false, false, false),
					new FileListView17.AuthorSortColumn<ItemType>(true, false, false, false),
					new FileListView17.DoubleSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ImageWidthColumn<ItemType>(true, true, false, false)
				});
				// The second group here has fourteen entries: ColorSortColumn is absent, so
				// TagSortColumn follows LengthSortColumn directly.
				if (FileSystemSyncView.IsInitialized)
					coll.AddRange(new AppendResult[] {
					new FileListView17.KeywordSortColumn<ItemType>(false, false, false, true),
					new FileListView17.ArtistSortColumn<ItemType>(false, false, false, true),
					new FileListView17.AlbumSortColumn<ItemType>(true, false, false, true),
					new FileListView17.YearSortColumn<ItemType>(true, true, true, false),
					new FileListView17.CompactMenu<ItemType>(true, false, false, false),
					new FileListView17.CreatedSortColumn<ItemType>(true, true, false, true),
					new FileListView17.DurationSortColumn<ItemType>(false, false, true, false),
					new FileListView17.BitrateSortColumn<ItemType>(false, false, true, false),
					new FileListView17.HeightSortColumn<ItemType>(false, false, false, false),
					new FileListView17.ChannelSortColumn<ItemType>(true, true, true, false),
					new FileListView17.LengthSortColumn<ItemType>(true, true, true, false),
					new FileListView17.TagSortColumn<ItemType>(true, true, false, false),
					new FileListView17.GenreSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ReadOnlyTableLayout<ItemType>(true, true, false, true)
				});
				if (FileSystemSyncView.IsInitialized)
					coll.AddRange(new AppendResult[] {
					new FileListView17.SettableColumn<ItemType>(false, false, false)
				});
				// Same ending as the layouts above: default sort is re-enabled and the first
				// GroupMarker from ColumnSource is carried over, unless this column has
				// DisableDefaultSort set.
				if (!DisableDefaultSort) {
					foreach (var m_ in coll) {
						m = m_;
						m.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (var m_ in ColumnSource.Columns) {
							m = m_;
							if (m is GroupMarker) {
								coll.Add(m);
								break;
							}
						}
					}
				}
				Items = coll.ToArray();
			}
		}

		/// <summary>
		/// Like ColorSortColumn, but its column list drops TagSortColumn instead. Its factory
		/// method is CreateNew rather than CreateInstance.
		/// </summary>
		public class TagSortColumn<ItemType> : FileListView10.CompressedFilter<ItemType>
		{
			public TagSortColumn() { }
			public
				TagSortColumn(bool option1, bool option2, bool option3)
				: base(option1, option2, option3)
			{ }
			public
				TagSortColumn(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{ }

			/// <summary>
			/// Returns a new TagSortColumn from the parameterless constructor, without this
			/// instance's flags.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new TagSortColumn<ItemType>();
			}

			protected
				override void BuildColumns()
			{
				List<AppendResult>
					coll;
				AppendResult
					m = null;
				coll = new List<AppendResult>(new AppendResult[] {
					new FileListView17.FileIdSort<ItemType>(false, false, false, false),
					new FileListView17.ImageTitleSort<ItemType>(true, false, false, false),
					new FileListView17.DateSortColumn<ItemType>(true, false, false, false),
					new FileListView17.TakenOnSortCriterion<ItemType>(true, false, false, false),
					new FileListView17.RatingSortColumn<ItemType>(true, true, false, false),
					new FileListView17.AuthorColumn<ItemType>(true, false, false, false),
					new FileListView17.AuthorSortColumn<ItemType>(true, false, false, false),
					new FileListView17.DoubleSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ImageWidthColumn<ItemType>(true, true, false, false)
				});
				// Fourteen entries: ColorSortColumn is kept and TagSortColumn is left out, so
				// GenreSortColumn follows ColorSortColumn.
				if (FileSystemSyncView.IsInitialized)
					coll.AddRange(new AppendResult[] {
					new FileListView17.KeywordSortColumn<ItemType>(false, false, false, true),
					new FileListView17.ArtistSortColumn<ItemType>(false, false, false, true),
					new FileListView17.AlbumSortColumn<ItemType>(true, false, false, true),
					new FileListView17.YearSortColumn<ItemType>(true, true, true, false),
					new FileListView17.CompactMenu<ItemType>(true, false, false, false),
					new FileListView17.CreatedSortColumn<ItemType>(true, true, false, true),
					new FileListView17.DurationSortColumn<ItemType>(false, false, true, false),
					new FileListView17.BitrateSortColumn<ItemType>(false, false, true, false),
					new FileListView17.HeightSortColumn<ItemType>(false, false, false, false),
					new FileListView17.ChannelSortColumn<ItemType>(true, true, true, false),
					new FileListView17.LengthSortColumn<ItemType>(true, true, true, false),
					new FileListView17.ColorSortColumn<ItemType>(true, true, false, false),
					new FileListView17.GenreSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ReadOnlyTableLayout<ItemType>(true, true, false, true)
				});
				if (FileSystemSyncView.IsInitialized)
					coll.AddRange(new AppendResult[] {
					new FileListView17.SettableColumn<ItemType>(false, false, false)
				});
				if (!DisableDefaultSort) {
					foreach (var m_ in coll) {
						m = m_;
						m.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (var m_ in ColumnSource.Columns) {
							m = m_;
							if (m is GroupMarker) {
								coll.Add(m);
								break;
							}
						}
					}
				}
				Items = coll.ToArray();
			}
		}

		/// <summary>
		/// Builds its list without GenreSortColumn; the other steps match the layouts above.
		/// </summary>
		public class GenreSortColumn<ItemType> : FileListView10.ChecksumSort<ItemType>
		{
			public GenreSortColumn() { }
			public
				GenreSortColumn(bool option1, bool option2, bool option3)
				: base(option1, option2, option3)
			{ }
			public
				GenreSortColumn(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{ }

			public override AppendResult CreateNew()
			{
				return new GenreSortColumn<ItemType>();
			}

			protected
				override void BuildColumns()
			{
				List<AppendResult>
					coll;
				AppendResult
					m = null;
				coll = new List<AppendResult>(new AppendResult[] {
					new FileListView17.FileIdSort<ItemType>(false, false, false, false),
					new FileListView17.ImageTitleSort<ItemType>(true, false, false, false),
					new FileListView17.DateSortColumn<ItemType>(true, false, false, false),
					new FileListView17.TakenOnSortCriterion<ItemType>(true, false, false, false),
					new FileListView17.RatingSortColumn<ItemType>(true, true, false, false),
					new FileListView17.AuthorColumn<ItemType>(true, false, false, false),
					new FileListView17.AuthorSortColumn<ItemType>(true, false, false, false),
					new FileListView17.DoubleSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ImageWidthColumn<ItemType>(true, true, false, false)
				});
				// TagSortColumn is followed directly by ReadOnlyTableLayout because
				// GenreSortColumn is left out.
				if (FileSystemSyncView.IsInitialized)
					coll.AddRange(new AppendResult[] {
					new FileListView17.KeywordSortColumn<ItemType>(false, false, false, true),
					new FileListView17.ArtistSortColumn<ItemType>(false, false, false, true),
					new FileListView17.AlbumSortColumn<ItemType>(true, false, false, true),
					new FileListView17.YearSortColumn<ItemType>(true, true, true, false),
					new FileListView17.CompactMenu<ItemType>(true, false, false, false),
					new FileListView17.CreatedSortColumn<ItemType>(true, true, false, true),
					new FileListView17.DurationSortColumn<ItemType>(false, false, true, false),
					new FileListView17.BitrateSortColumn<ItemType>(false, false, true, false),
					new FileListView17.HeightSortColumn<ItemType>(false, false, false, false),
					new FileListView17.ChannelSortColumn<ItemType>(true, true, true, false),
					new FileListView17.LengthSortColumn<ItemType>(true, true, true, false),
					new FileListView17.ColorSortColumn<ItemType>(true, true, false, false),
					new FileListView17.TagSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ReadOnlyTableLayout<ItemType>(true, true, false, true)
				});
				if (FileSystemSyncView.IsInitialized)
					coll.AddRange(new AppendResult[] {
					new FileListView17.SettableColumn<ItemType>(false, false, false)
				});
				if (!DisableDefaultSort) {
					foreach (var m_ in coll) {
						m = m_;
						m.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (var m_ in ColumnSource.Columns) {
							m = m_;
							if (m is GroupMarker) {
								coll.Add(m);
								break;
							}
						}
					}
				}
				Items = coll.ToArray();
			}
		}

		/// <summary>
		/// Builds its list in an override named BuildSteps rather than BuildColumns. The steps are
		/// otherwise the same, and ReadOnlyTableLayout itself is left out of the list.
		/// </summary>
		public class ReadOnlyTableLayout<ItemType> : FileListView10.LastWriteRule<ItemType>
		{
			public ReadOnlyTableLayout() { }
			public
				ReadOnlyTableLayout(bool option1, bool option2, bool option3)
				: base(option1, option2, option3)
			{ }
			public
				ReadOnlyTableLayout(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{ }

			public override AppendResult CreateNew()
			{
				return new ReadOnlyTableLayout<ItemType>();
			}

			protected
				override void BuildSteps()
			{
				List<AppendResult>
					coll;
				AppendResult
					m = null;
				// The fixed nine are the same as in every other layout here, in the same order and
				// with the same flags.
				coll = new List<AppendResult>(new AppendResult[] {
					new FileListView17.FileIdSort<ItemType>(false, false, false, false),
					new FileListView17.ImageTitleSort<ItemType>(true, false, false, false),
					new FileListView17.DateSortColumn<ItemType>(true, false, false, false),
					new FileListView17.TakenOnSortCriterion<ItemType>(true, false, false, false),
					new FileListView17.RatingSortColumn<ItemType>(true, true, false, false),
					new FileListView17.AuthorColumn<ItemType>(true, false, false, false),
					new FileListView17.AuthorSortColumn<ItemType>(true, false, false, false),
					new FileListView17.DoubleSortColumn<ItemType>(true, true, false, false),
					new FileListView17.ImageWidthColumn<ItemType>(true, true, false, false)
				});
				// This group ends with GenreSortColumn. SettableColumn is still appended after it
				// by the next check, so the built list has 24 entries when FileSystemSyncView is
				// initialized.
				if (FileSystemSyncView.IsInitialized)
					coll.AddRange(new AppendResult[] {
					new FileListView17.KeywordSortColumn<ItemType>(false, false, false, true),
					new FileListView17.ArtistSortColumn<ItemType>(false, false, false, true),
					new FileListView17.AlbumSortColumn<ItemType>(true, false, false, true),
					new FileListView17.YearSortColumn<ItemType>(true, true, true, false),
					new FileListView17.CompactMenu<ItemType>(true, false, false, false),
					new FileListView17.CreatedSortColumn<ItemType>(true, true, false, true),
					new FileListView17.DurationSortColumn<ItemType>(false, false, true, false),
					new FileListView17.BitrateSortColumn<ItemType>(false, false, true, false),
					new FileListView17.HeightSortColumn<ItemType>(false, false, false, false),
					new FileListView17.ChannelSortColumn<ItemType>(true, true, true, false),
					new FileListView17.LengthSortColumn<ItemType>(true, true, true, false),
					new FileListView17.ColorSortColumn<ItemType>(true, true, false, false),
					new FileListView17.TagSortColumn<ItemType>(true, true, false, false),
					new FileListView17.GenreSortColumn<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized)
					coll.AddRange(new AppendResult[] {
					new FileListView17.SettableColumn<ItemType>(false, false, false)
				});
				if (!DisableDefaultSort) {
					foreach (var m_ in coll) {
						m = m_;
						m.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (var m_ in ColumnSource.Columns) {
							m = m_;
							if (m is GroupMarker) {
								coll.Add(m);
								break;
							}
						}
					}
				}
				Items = coll.ToArray();
			}
		}

		public class SettableColumn<ItemType> : FileListView10.ArchiveSort<ItemType>
		{
			public SettableColumn() { }
			public
				SettableColumn(bool option1, bool option2, bool option3)
				: base(option1, option2, option3)
			{ }

			public override AppendResult CreateNew()
			{
				return new SettableColumn<ItemType>();
			}

			public override AppendResult CloneWithSet()
			{
				var
					clone = base.CloneWithSet() as SettableColumn<ItemType>
				;
				clone.@set = @set;
				return clone;
			}
		}

		/// <summary>
		/// A group-only marker column: it builds no columns of its own and hands every append to
		/// the column stored in Next.
		/// </summary>
		public class CurrentTableColumn<ItemType> : GroupMarker
		{
			/// <summary>
			/// Key and Property return fixed identifier strings; anything that matches this column
			/// by key or property must use exactly these strings.
			/// </summary>
			public
				override string Key
			{
				get { return "__1505500569"; }
			}
			/// <summary>
			/// Backing field for Next. It is null until a column is assigned, and while it stays
			/// null every append leaves Enum unchanged and returns no result.
			/// </summary>
			AppendResult nextColumn = null;


			/// <summary>
			/// IsGroupOnly is set in the constructor, so every instance is group-only, including
			/// those made by CreateNew.
			/// </summary>
			public CurrentTableColumn()
			{ IsGroupOnly = true; }
			public override string Name
			{
				get
				{
					return "CurrentTable";
				}
			}
			public override string Property
			{
				get
				{
					return "__1879299157";
				}
			}
			public override AppendResult Next
			{
				get
				{
					return nextColumn;
				}
				set
				{
					nextColumn = value;
				}
			}


			/// <summary>
			/// Returns a new marker without copying nextColumn, so the copy must have Next assigned
			/// again before it forwards anything.
			/// </summary>
			public
				override AppendResult CreateNew()
			{
				return
					new CurrentTableColumn<ItemType>()
					;
			}


			/// <summary>
			/// Appends through this column first. If that produced a result with a NextResult and
			/// asked to proceed, the traversal continues there with the same Enum reference, so
			/// each step sees the sequence left by the one before. With Next null the result is
			/// null, and traversal stops after this step.
			/// </summary>
			public override void Traverse<TElement>( ref IEnumerable<TElement> Enum, out bool proceed )
			{
				AppendResult
					m;
				this.Append<TElement>(ref Enum, out m, out proceed);
				if ((m != null && m.NextResult != null) && proceed)
					m.NextResult.Traverse<TElement>(ref Enum, out proceed);
			}
			/// <summary>
			/// Forwards to the direction-taking overload with a null direction.
			/// </summary>
			public
				override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool proceed)
			{
				Append<TElement>(ref Enum, null, out result, out proceed);
			}
			/// <summary>
			/// Sets proceed to true and result to null first, so callers get defined outputs even
			/// when Next is null. Before delegating, Next receives this column's ParameterExpr and
			/// its Predicate is cleared, so no earlier predicate carries into this append.
			/// </summary>
			public
				override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool proceed)
			{
				proceed = true;
				result = null;
				if (Next != null) {
					Next.SortContext
					.ParameterExpr = SortContext
					.ParameterExpr;
					Next.SortContext
					.Predicate = null;
					Next.Append<TElement>(ref Enum, direction, out result, out proceed);
				}
			}
			/// <summary>
			/// Same as the overload above, except that Next's ParameterExpr comes from the
			/// parameter argument instead of this column's SortContext.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameter, System.Linq.Expressions.Expression body, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult result, out bool proceed)
			{
				proceed = true;
				result = null;
				if (Next != null) {
					Next.SortContext
					.ParameterExpr = parameter;
					Next.SortContext
					.Predicate = null;
					Next.Append<TElement>(ref Enum, direction, out result, out proceed);
				}
			}
			/// <summary>
			/// Does not set Items: this marker builds no columns of its own.
			/// </summary>
			protected
				override void BuildColumns()
			{
				
			}
		}


		/// <summary>
		/// Private delegate signatures for page operations: counting pages, creating an ImageItem
		/// page, appending a run given by start and count, and adding a single page.
		/// </summary>
		private delegate int CountPagesDelegate();
		private delegate ImageItem CreatePageDelegate();
		private delegate void AppendPagesDelegate(int start, int count);
		private delegate void AddPageDelegate(ImageItem page);
	}
}
