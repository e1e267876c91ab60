/*
 * Builds the column lists for a file list view and defines a group node that adds no sort of its
 * own. Four nested column-set classes fill Items the same way: nine base columns, then fourteen
 * extra columns and one ExifSortCriterion31 only while FileSystemSyncView.IsInitialized, then the
 * first GroupMarker from ColumnSource when DisableDefaultSort is false. Each set includes the
 * other three set types among its extras but never itself. CurrentTableNode is a group-only
 * marker: it hands its parameter expression to its Next node, delegates Append to it, and Walk
 * then follows the Continuation of the node that Append reports last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;



namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView12 : DependencyObject, IPagedDocument
	{
		public partial class DefaultColumnSet<ItemType> : FileListView10.DateSortRule<ItemType>
		{
			#region override

			/// <summary>
			/// Rebuilds Items from scratch on each call. With sync initialised, DisableDefaultSort
			/// false and a GroupMarker in ColumnSource, Items gets 9 + 14 + 1 + 1 = 25 entries.
			/// With sync not initialised and ColumnSource null it gets 9.
			/// </summary>
			protected override void BuildColumns()
			{
				// Base columns, added whatever the sync state is; their order here is their order
				// in Items.
				List<AppendResult> columns =
					new List<AppendResult>(
						new AppendResult[]
						{
							new NameColumn<ItemType>(false, false, false, false),
							new SizeColumn<ItemType>(true, false, false, false),
							new DateColumn<ItemType>(true, false, false, false),
							new TypeColumn<ItemType>(true, false, false, false),
							new ArchiveNode<ItemType>(true, true, false, false),
							new OwnerColumn<ItemType>(true, false, false, false),
							new PathColumn<ItemType>(true, false, false, false),
							new CopyrightSort<ItemType>(true, true, false, false),
							new ModifiedColumn<ItemType>(true, true, false, false)
						}
					);

				// Extras only while the sync view is initialised. This list leaves out
				// DefaultColumnSet and ends with the sibling sets ActionColumn, ChecksumColumn and
				// CameraOwnerSort.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[]
						{
							new CheckColumn2<ItemType>(false, false, false, true),
							new CheckColumn<ItemType>(false, false, false, true),
							new ApertureColumn<ItemType>(true, false, false, true),
							new ActionColumn2<ItemType>(true, true, true, false),
							new ExifSortCriterion20<ItemType>(true, false, false, false),
							new TagColumn<ItemType>(true, true, false, true),
							new AccessColumn<ItemType>(false, false, true, false),
							new CommentColumn<ItemType>(false, false, true, false),
							new CommentColumn2<ItemType>(false, false, false, false),
							new ChecksumColumn2<ItemType>(true, true, true, false),
							new CardView<ItemType>(true, true, true, false),
							new ActionColumn<ItemType>(true, true, false, false),
							new ChecksumColumn<ItemType>(true, true, false, false),
							new CameraOwnerSort<ItemType>(true, true, false, true)
						}
					);

				// Tested apart from the block above with the same condition, so
				// ExifSortCriterion31 always follows the fourteen extras. It is built with the
				// three-flag constructor because it has no four-flag one.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[]
						{
							new ExifSortCriterion31<ItemType>(false, false, false)
						}
					);

				if (!DisableDefaultSort)
				{
					// The reset runs only when this set's own DisableDefaultSort is false. When
					// that flag is true, the columns keep what their constructors set, and no
					// GroupMarker is appended.
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							// Only the first GroupMarker found is appended, as the same instance
							// held by ColumnSource. It is added after the reset loop, so its
							// DisableDefaultSort is not changed.
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}

				// ToArray copies the list, so Items is a new array that later list changes do not
				// reach.
				Items = columns.ToArray();
			}

			#endregion
		}

		#region _formal

		/// <summary>
		/// Column set whose BuildColumns follows the same steps as DefaultColumnSet's, with
		/// DefaultColumnSet taking ActionColumn's place among the extras.
		/// </summary>
		public class ActionColumn<ItemType> : FileListView10.CompressedFilter<ItemType>
		{
			
			#region Ctor

			public ActionColumn()
				: base()
			{

			}

			public ActionColumn(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}

			public ActionColumn(bool option1, bool option2, bool option3 , bool option4)
				: base(option1, option2, option3, option4)
			{
			}

			#endregion

			#region override

			/// <summary>
			/// Uses the parameterless constructor, so the flags given to this instance are not
			/// carried over to the new one.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new ActionColumn<ItemType>();
			}
	
			
			protected override void BuildColumns()
			{
				List<AppendResult> columns =
					new List<AppendResult>(
						new AppendResult[]
						{
							new NameColumn<ItemType>(false, false, false, false),
							new SizeColumn<ItemType>(true, false, false, false),
							new DateColumn<ItemType>(true, false, false, false),
							new TypeColumn<ItemType>(true, false, false, false),
							new ArchiveNode<ItemType>(true, true, false, false),
							new OwnerColumn<ItemType>(true, false, false, false),
							new PathColumn<ItemType>(true, false, false, false),
							new CopyrightSort<ItemType>(true, true, false, false),
							new ModifiedColumn<ItemType>(true, true, false, false)
						}
					);

				// Same fourteen extras as in DefaultColumnSet, except that DefaultColumnSet sits
				// where ActionColumn was, right after CardView.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[]
						{
							new CheckColumn2<ItemType>(false, false, false, true),
							new CheckColumn<ItemType>(false, false, false, true),
							new ApertureColumn<ItemType>(true, false, false, true),
							new ActionColumn2<ItemType>(true, true, true, false),
							new ExifSortCriterion20<ItemType>(true, false, false, false),
							new TagColumn<ItemType>(true, true, false, true),
							new AccessColumn<ItemType>(false, false, true, false),
							new CommentColumn<ItemType>(false, false, true, false),
							new CommentColumn2<ItemType>(false, false, false, false),
							new ChecksumColumn2<ItemType>(true, true, true, false),
							new CardView<ItemType>(true, true, true, false),
							new DefaultColumnSet<ItemType>(true, true, false, false),
							new ChecksumColumn<ItemType>(true, true, false, false),
							new CameraOwnerSort<ItemType>(true, true, false, true)
						}
					);

				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[]
						{
							new ExifSortCriterion31<ItemType>(false, false, false)
						}
					);

				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}

				Items = columns.ToArray();
			}
			#endregion
		}


		/// <summary>
		/// Column set with the same build steps, leaving itself out of its own extras.
		/// </summary>
		public class ChecksumColumn<ItemType> : FileListView10.ChecksumSort<ItemType>
		{			
			#region Ctor

			public ChecksumColumn()
				: base()
			{

			}

			public ChecksumColumn(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
			}

			public ChecksumColumn(bool option1, bool option2, bool option3, bool option4)
				: base(option1, option2, option3, option4)
			{
			}

			#endregion

			#region override

			public override AppendResult CreateNew()
			{
				return new ChecksumColumn<ItemType>();
			}
	
			
			protected override void BuildColumns()
			{
				List<AppendResult> columns =
					new List<AppendResult>(
						new AppendResult[]
						{
							new NameColumn<ItemType>(false, false, false, false),
							new SizeColumn<ItemType>(true, false, false, false),
							new DateColumn<ItemType>(true, false, false, false),
							new TypeColumn<ItemType>(true, false, false, false),
							new ArchiveNode<ItemType>(true, true, false, false),
							new OwnerColumn<ItemType>(true, false, false, false),
							new PathColumn<ItemType>(true, false, false, false),
							new CopyrightSort<ItemType>(true, true, false, false),
							new ModifiedColumn<ItemType>(true, true, false, false)
						}
					);

				// Here ChecksumColumn is the type left out, and DefaultColumnSet and ActionColumn
				// come before CameraOwnerSort.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[]
						{
							new CheckColumn2<ItemType>(false, false, false, true),
							new CheckColumn<ItemType>(false, false, false, true),
							new ApertureColumn<ItemType>(true, false, false, true),
							new ActionColumn2<ItemType>(true, true, true, false),
							new ExifSortCriterion20<ItemType>(true, false, false, false),
							new TagColumn<ItemType>(true, true, false, true),
							new AccessColumn<ItemType>(false, false, true, false),
							new CommentColumn<ItemType>(false, false, true, false),
							new CommentColumn2<ItemType>(false, false, false, false),
							new ChecksumColumn2<ItemType>(true, true, true, false),
							new CardView<ItemType>(true, true, true, false),
							new DefaultColumnSet<ItemType>(true, true, false, false),
							new ActionColumn<ItemType>(true, true, false, false),
							new CameraOwnerSort<ItemType>(true, true, false, true)
						}
					);

				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[]
						{
							new ExifSortCriterion31<ItemType>(false, false, false)
						}
					);

				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}

				Items = columns.ToArray();
			}
			#endregion
		}


		/// <summary>
		/// Derives from a different base and overrides BuildSteps instead of BuildColumns, but
		/// fills Items with the same steps as the other sets.
		/// </summary>
		public class CameraOwnerSort<ItemType> : FileListView10.LastWriteRule<ItemType>
		{
			
			#region Ctor

			public CameraOwnerSort()
				: base()
			{

			}

			public CameraOwnerSort(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{

			}

			public CameraOwnerSort(bool option1, bool option2, bool option3 , bool option4)
				: base(option1, option2, option3, option4)
			{

			}

			#endregion

			#region override

			public override AppendResult CreateNew()
			{
				return new CameraOwnerSort<ItemType>();
			}
	
			
			protected override void BuildSteps()
			{
				List<AppendResult> columns =
					new List<AppendResult>(
						new AppendResult[]
						{
							new NameColumn<ItemType>(false, false, false, false),
							new SizeColumn<ItemType>(true, false, false, false),
							new DateColumn<ItemType>(true, false, false, false),
							new TypeColumn<ItemType>(true, false, false, false),
							new ArchiveNode<ItemType>(true, true, false, false),
							new OwnerColumn<ItemType>(true, false, false, false),
							new PathColumn<ItemType>(true, false, false, false),
							new CopyrightSort<ItemType>(true, true, false, false),
							new ModifiedColumn<ItemType>(true, true, false, false)
						}
					);

				// The extras end with DefaultColumnSet, ActionColumn and ChecksumColumn, and
				// CameraOwnerSort is left out. The count is still fourteen.
				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[]
						{
							new CheckColumn2<ItemType>(false, false, false, true),
							new CheckColumn<ItemType>(false, false, false, true),
							new ApertureColumn<ItemType>(true, false, false, true),
							new ActionColumn2<ItemType>(true, true, true, false),
							new ExifSortCriterion20<ItemType>(true, false, false, false),
							new TagColumn<ItemType>(true, true, false, true),
							new AccessColumn<ItemType>(false, false, true, false),
							new CommentColumn<ItemType>(false, false, true, false),
							new CommentColumn2<ItemType>(false, false, false, false),
							new ChecksumColumn2<ItemType>(true, true, true, false),
							new CardView<ItemType>(true, true, true, false),
							new DefaultColumnSet<ItemType>(true, true, false, false),
							new ActionColumn<ItemType>(true, true, false, false),
							new ChecksumColumn<ItemType>(true, true, false, false)
						}
					);

				if (FileSystemSyncView.IsInitialized)
					columns.AddRange(
						new AppendResult[]
						{
							new ExifSortCriterion31<ItemType>(false, false, false)
						}
					);

				if (!DisableDefaultSort)
				{
					foreach (AppendResult column in columns)
						column.DisableDefaultSort = false;

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
					}
				}

				Items = columns.ToArray();
			}

			#endregion
		}



		/// <summary>
		/// Column created by every set as the last fixed entry. It offers only the parameterless
		/// and three-flag constructors.
		/// </summary>
		public class ExifSortCriterion31<ItemType> : FileListView10.ArchiveSort<ItemType>
		{
			#region Ctor

			public ExifSortCriterion31()
				: base()
			{

			}

			public ExifSortCriterion31(bool option1, bool option2, bool option4)
				: base(option1, option2, option4)
			{
				
			}

			#endregion

			#region override

			public override AppendResult CreateNew()
			{
				return new ExifSortCriterion31<ItemType>();
			}
			
			public override AppendResult CloneWithSet()
			{
				var clone = base.CloneWithSet();

				(clone as ExifSortCriterion31<ItemType>).@set = @set;

				return clone;
			}

			#endregion

		}


#endregion







		/// <summary>
		/// Grouping-only node that changes no order itself and passes Append calls through to the
		/// node in Next.
		/// </summary>
		public class CurrentTableNode<ItemType> : GroupMarker
		{
			public override string Identifier
			{
				get { return "_1438249024"; }
			}
			
			/// <summary>
			/// Node that receives every Append call. While it is null, Append leaves Enum unchanged
			/// and reports no last node.
			/// </summary>
			AppendResult nextNode = null;

			/// <summary>
			/// Marks the node as group-only for the code that reads IsGroupOnly.
			/// </summary>
			public CurrentTableNode()
			{
				this.IsGroupOnly = true;
			}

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
					return nextNode;
				}
				set
				{
					nextNode = value;
				}
			}
						

			#region methods

			public override AppendResult CreateNew()
			{
				return new CurrentTableNode<ItemType>();
			}


			/// <summary>
			/// First lets Next append its sort. Then it continues with the Continuation of the node
			/// Append reports last, but only when that node exists and proceed stayed true. With
			/// Next null, last is null and the walk stops here.
			/// </summary>
			public override void Walk<TElement>(ref IEnumerable<TElement> Enum, out bool proceed)
			{
				AppendResult last;
				this.Append(ref Enum, out last, out proceed);

                if ( (last != null) && (last.Continuation != null) && (proceed) )
					last.Continuation.Walk(ref Enum, out proceed);
			}

			/// <summary>
			/// Forwards with a null direction.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool proceed)
			{
				Append(ref Enum, null, out last, out proceed);
			}

			/// <summary>
			/// proceed starts true and last starts null, so a missing Next counts as success with
			/// nothing appended. Next may then overwrite both.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out AppendResult last, out bool proceed)
			{
				proceed = true;
				last = null;

				if (Next != null)
				{
					// Next gets this node's parameter expression and a cleared body expression, so
					// it builds its key from the same parameter without reusing an earlier body.
					Next.SortContext.ParameterExpr = SortContext.ParameterExpr;
					Next.SortContext.BodyExpr = null;

					Next.Append<TElement>(ref Enum, direction, out last, out proceed);
				}
			}

			/// <summary>
			/// Overload that takes the parameter from the caller instead of from SortContext. The
			/// expression argument is not used, and Next's body is still cleared before delegating.
			/// </summary>
			public override void Append<TElement>
			(ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref IEnumerable<TElement> Enum, bool? direction, out AppendResult last, out bool proceed)
			{      
				proceed = true;
				last = null;

				if (Next != null)
				{
					Next.SortContext.ParameterExpr = parameter;
					Next.SortContext.BodyExpr = null;

					Next.Append<TElement>(ref Enum, direction, out last, out proceed);
				}
			}

			#endregion

			/// <summary>
			/// Left empty, so this node builds no columns of its own.
			/// </summary>
			protected override void BuildColumns()
			{
			}
	
		}

		/// <summary>
		/// Private delegate types for calls that return an ImageExifItem or a count, or act on two
		/// indexes or on one item.
		/// </summary>
		private delegate ImageExifItem TableProvider();
		private delegate int CountProvider();
		private delegate void IndexAction(int first, int second);
		private delegate void TableAction(ImageExifItem item);
	}
}
