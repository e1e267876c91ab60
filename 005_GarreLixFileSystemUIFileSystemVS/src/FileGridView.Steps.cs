using System;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The column steps of FileGridView that its step lists name and no file held (ColumnSortStep05 to 08,
	/// BasicRuleSet, ArchiveRuleSet, ColumnSortStep11, ArchiveToolbar), built as their siblings
	/// (ColumnSortStep13, FileGridView.ColumnSortSteps.cs) are: on the FileListView10 column at the same place of
	/// FileListView10's own list, and listing the grid's steps but themselves.
	/// </summary>
	public partial class FileGridView
	{
		/// <summary>
		/// A step's follow-up columns, as FileGridView.MediaSortSteps.cs lists them: the three base columns, then (once
		/// the sync view is initialized) the fifteen steps and ColumnSortStep16, leaving out the step's own
		/// type; when the step keeps default sorting, every column's is cleared and the first group marker of
		/// its column source follows.
		/// </summary>
		private static AppendResult[] StepsWithout<ItemType>(Type own, bool disableDefaultSort, AppendResult columnSource)
		{
			var columns = new List<AppendResult>
			{
				new FileGridView.FileIdFlags<ItemType>(true, false, false, false),
				new FileGridView.MediaDescriptionSortStep<ItemType>(true, false, false, false),
				new FileGridView.MediaRatingSortRule<ItemType>(true, true, false, false),
			};
			if (FileSystemSyncView.IsInitialized)
			{
				var steps = new AppendResult[]
				{
					new FileGridView.ColumnSortStep01<ItemType>(false, false, false, true),
					new FileGridView.ColumnSortStep02<ItemType>(false, false, false, true),
					new FileGridView.ColumnSortStep03<ItemType>(true, false, false, true),
					new FileGridView.ColumnSortStep04<ItemType>(true, true, true, false),
					new FileGridView.ColumnSortStep05<ItemType>(true, false, false, false),
					new FileGridView.ColumnSortStep06<ItemType>(true, true, false, true),
					new FileGridView.ColumnSortStep07<ItemType>(false, false, true, false),
					new FileGridView.ColumnSortStep08<ItemType>(false, false, true, false),
					new FileGridView.BasicRuleSet<ItemType>(false, false, false, false),
					new FileGridView.ArchiveRuleSet<ItemType>(true, true, true, false),
					new FileGridView.ColumnSortStep11<ItemType>(true, true, true, false),
					new FileGridView.ArchiveToolbar<ItemType>(true, true, false, false),
					new FileGridView.ColumnSortStep13<ItemType>(true, true, false, false),
					new FileGridView.ArchiveColumns<ItemType>(true, true, false, false),
					new FileGridView.ColumnSortStep15<ItemType>(true, true, false, true),
					new FileGridView.ColumnSortStep16<ItemType>(false, false, false),
				};
				foreach (var step in steps)
					if (step.GetType() != own)
						columns.Add(step);
			}
			if (!disableDefaultSort)
			{
				foreach (var column in columns)
					column.DisableDefaultSort = false;
				if (columnSource != null)
					foreach (AppendResult column in columnSource.Columns)
						if (column is GroupMarker)
						{
							columns.Add(column);
							break;
						}
			}
			return columns.ToArray();
		}


		/// <summary>
		/// A column step over ArchiveFilter2.
		/// </summary>
		public class ColumnSortStep05<ItemType> : FileListView10.ArchiveFilter2<ItemType>
		{
			public ColumnSortStep05() { }
			public ColumnSortStep05(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public ColumnSortStep05(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult CreateNew() { return new FileGridView.ColumnSortStep05<ItemType>(); }
			protected override void BuildColumns() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A column step over CreateTimeSort.
		/// </summary>
		public class ColumnSortStep06<ItemType> : FileListView10.CreateTimeSort<ItemType>
		{
			public ColumnSortStep06() { }
			public ColumnSortStep06(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public ColumnSortStep06(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult CreateNew() { return new FileGridView.ColumnSortStep06<ItemType>(); }
			protected override void BuildColumns() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A column step over FileExistsFilter.
		/// </summary>
		public class ColumnSortStep07<ItemType> : FileListView10.FileExistsFilter<ItemType>
		{
			public ColumnSortStep07() { }
			public ColumnSortStep07(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public ColumnSortStep07(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult CreateNew() { return new FileGridView.ColumnSortStep07<ItemType>(); }
			protected override void BuildColumns() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A column step over CreatedSort.
		/// </summary>
		public class ColumnSortStep08<ItemType> : FileListView10.CreatedSort<ItemType>
		{
			public ColumnSortStep08() { }
			public ColumnSortStep08(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public ColumnSortStep08(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult CreateNew() { return new FileGridView.ColumnSortStep08<ItemType>(); }
			protected override void BuildColumns() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A column step over AccessedSort.
		/// </summary>
		public class BasicRuleSet<ItemType> : FileListView10.AccessedSort<ItemType>
		{
			public BasicRuleSet() { }
			public BasicRuleSet(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public BasicRuleSet(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult CreateNew() { return new FileGridView.BasicRuleSet<ItemType>(); }
			protected override void BuildColumns() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A column step over AttributeSort.
		/// </summary>
		public class ArchiveRuleSet<ItemType> : FileListView10.AttributeSort<ItemType>
		{
			public ArchiveRuleSet() { }
			public ArchiveRuleSet(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public ArchiveRuleSet(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult CreateNew() { return new FileGridView.ArchiveRuleSet<ItemType>(); }
			protected override void BuildColumns() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A column step over EncryptedSort.
		/// </summary>
		public class ColumnSortStep11<ItemType> : FileListView10.EncryptedSort<ItemType>
		{
			public ColumnSortStep11() { }
			public ColumnSortStep11(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public ColumnSortStep11(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult CreateNew() { return new FileGridView.ColumnSortStep11<ItemType>(); }
			protected override void BuildColumns() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A column step over DateSortRule.
		/// </summary>
		public class ArchiveToolbar<ItemType> : FileListView10.DateSortRule<ItemType>
		{
			public ArchiveToolbar() { }
			public ArchiveToolbar(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
			public ArchiveToolbar(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
			public override AppendResult CreateNew() { return new FileGridView.ArchiveToolbar<ItemType>(); }
			protected override void BuildColumns() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// The parameterless form ColumnSortStep13's copy and the grid's step lists make it with, as its siblings
		/// hold theirs.
		/// </summary>
		public partial class ColumnSortStep13<ItemType>
		{
			public ColumnSortStep13() { }
		}
	}
}
