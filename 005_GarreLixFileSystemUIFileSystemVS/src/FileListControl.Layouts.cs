using System;
using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The layouts of FileListControl that its step lists name and no file held (ShellLayoutA, B, D, E, F, H,
	/// CompactColumnSet, ExtendedColumnSet, SearchBox), built as their siblings (FileListControl.ColumnSets.cs,
	/// FileListControl.LayoutSets.cs) are: on the FileListView10 column at the same place of
	/// FileListView10's own list, and listing the control's steps but themselves.
	/// </summary>
	public partial class FileListControl
	{
		/// <summary>
		/// A layout's steps, as FileListControl.UrlSortSteps.cs lists them: the five link steps, then (once the sync
		/// view is initialized) the fifteen layouts and the search box, leaving out the layout's own type;
		/// when the layout keeps default sorting, every step's is cleared and the first group marker of its
		/// column source follows.
		/// </summary>
		private static AppendResult[] StepsWithout<ItemType>(Type own, bool disableDefaultSort, AppendResult columnSource)
		{
			var steps = new List<AppendResult>
			{
				new FileListControl.FileIdSort<ItemType>(false, false, false, false),
				new FileListControl.BaseUrlSortStep<ItemType>(true, false, false, false),
				new FileListControl.ContentUrlSortStep<ItemType>(true, false, false, true),
				new FileListControl.IconUrlSortStep<ItemType>(true, false, false, false),
				new FileListControl.LinkTitleColumn<ItemType>(true, false, false, true),
			};
			if (FileSystemSyncView.IsInitialized)
			{
				var layouts = new AppendResult[]
				{
					new FileListControl.CompactColumnSet2<ItemType>(false, false, false, true),
					new FileListControl.SummaryColumnSet<ItemType>(false, false, false, true),
					new FileListControl.ContextMenuItem<ItemType>(true, false, false, true),
					new FileListControl.AuditColumnSet<ItemType>(true, true, true, false),
					new FileListControl.ShellLayoutA<ItemType>(true, false, false, false),
					new FileListControl.ShellLayoutB<ItemType>(true, true, false, true),
					new FileListControl.ShellLayoutD<ItemType>(false, false, true, false),
					new FileListControl.ShellLayoutE<ItemType>(false, false, true, false),
					new FileListControl.ShellLayoutF<ItemType>(false, false, false, false),
					new FileListControl.ShellLayoutH<ItemType>(true, true, true, false),
					new FileListControl.ExtendedLayoutSet<ItemType>(true, true, true, false),
					new FileListControl.ModernLayoutSet<ItemType>(true, true, false, false),
					new FileListControl.FavoritesList<ItemType>(true, true, false, false),
					new FileListControl.CompactColumnSet<ItemType>(true, true, false, false),
					new FileListControl.ExtendedColumnSet<ItemType>(true, true, false, true),
					new FileListControl.SearchBox<ItemType>(false, false, false),
				};
				foreach (var layout in layouts)
					if (layout.GetType() != own)
						steps.Add(layout);
			}
			if (!disableDefaultSort)
			{
				foreach (var step in steps)
					step.DisableDefaultSort = false;
				if (columnSource != null)
					foreach (var column in columnSource.Columns)
						if (column is GroupMarker)
						{
							steps.Add(column);
							break;
						}
			}
			return steps.ToArray();
		}

		/// <summary>
		/// A layout over ArchiveFilter2.
		/// </summary>
		public class ShellLayoutA<ItemType> : FileListView10.ArchiveFilter2<ItemType>
		{
			public ShellLayoutA() { }
			public ShellLayoutA(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ShellLayoutA(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListControl.ShellLayoutA<ItemType>(); }
			protected override void BuildSteps() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A layout over CreateTimeSort.
		/// </summary>
		public class ShellLayoutB<ItemType> : FileListView10.CreateTimeSort<ItemType>
		{
			public ShellLayoutB() { }
			public ShellLayoutB(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ShellLayoutB(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListControl.ShellLayoutB<ItemType>(); }
			protected override void BuildSteps() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A layout over FileExistsFilter.
		/// </summary>
		public class ShellLayoutD<ItemType> : FileListView10.FileExistsFilter<ItemType>
		{
			public ShellLayoutD() { }
			public ShellLayoutD(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ShellLayoutD(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListControl.ShellLayoutD<ItemType>(); }
			protected override void BuildSteps() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A layout over CreatedSort.
		/// </summary>
		public class ShellLayoutE<ItemType> : FileListView10.CreatedSort<ItemType>
		{
			public ShellLayoutE() { }
			public ShellLayoutE(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ShellLayoutE(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListControl.ShellLayoutE<ItemType>(); }
			protected override void BuildSteps() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A layout over AccessedSort.
		/// </summary>
		public class ShellLayoutF<ItemType> : FileListView10.AccessedSort<ItemType>
		{
			public ShellLayoutF() { }
			public ShellLayoutF(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ShellLayoutF(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListControl.ShellLayoutF<ItemType>(); }
			protected override void BuildSteps() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A layout over AttributeSort.
		/// </summary>
		public class ShellLayoutH<ItemType> : FileListView10.AttributeSort<ItemType>
		{
			public ShellLayoutH() { }
			public ShellLayoutH(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ShellLayoutH(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListControl.ShellLayoutH<ItemType>(); }
			protected override void BuildSteps() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A column set over ChecksumSort.
		/// </summary>
		public class CompactColumnSet<ItemType> : FileListView10.ChecksumSort<ItemType>
		{
			public CompactColumnSet() { }
			public CompactColumnSet(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public CompactColumnSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListControl.CompactColumnSet<ItemType>(); }
			protected override void BuildSteps() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// A column set over LastWriteRule.
		/// </summary>
		public class ExtendedColumnSet<ItemType> : FileListView10.LastWriteRule<ItemType>
		{
			public ExtendedColumnSet() { }
			public ExtendedColumnSet(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ExtendedColumnSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FileListControl.ExtendedColumnSet<ItemType>(); }
			protected override void BuildSteps() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// The search box, over ArchiveSort; the lists add it after the fifteen layouts.
		/// </summary>
		public class SearchBox<ItemType> : FileListView10.ArchiveSort<ItemType>
		{
			public SearchBox() { }
			public SearchBox(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override AppendResult Clone() { return new FileListControl.SearchBox<ItemType>(); }
			protected override void BuildSteps() { Items = StepsWithout<ItemType>(GetType(), DisableDefaultSort, ColumnSource); }
		}

		/// <summary>
		/// The constructors and copy of ExtendedLayoutSet, whose column list FileListControl.LayoutSets.cs
		/// holds, as its sibling layouts there hold theirs.
		/// </summary>
		public partial class ExtendedLayoutSet<ItemType>
		{
			public ExtendedLayoutSet() : base() { }
			public ExtendedLayoutSet(bool flagA, bool flagB, bool flagD) : base(flagA, flagB, flagD) { }
			public ExtendedLayoutSet(bool flagA, bool flagB, bool flagC, bool flagD) : base(flagA, flagB, flagC, flagD) { }
			public override AppendResult CreateInstance() { return new ExtendedLayoutSet<ItemType>(); }
		}
	}
}
