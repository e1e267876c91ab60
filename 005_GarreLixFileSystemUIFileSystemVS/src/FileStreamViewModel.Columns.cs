using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileStreamViewModel
	{
		/// <summary>
		/// The AttributeSort column of the file a stream belongs to, as this view lists it after BasicShellMenu (the
		/// file-attribute columns of FileListView10 in their order): a fresh copy with default flags, and the file
		/// columns that may follow it, without itself.
		/// </summary>
		public class ColumnSortStep13<ItemType> : FileListView10.AttributeSort<ItemType>
		{
			public ColumnSortStep13() { }
			public ColumnSortStep13(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ColumnSortStep13(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ColumnSortStep13<ItemType>(); }
			protected override void BuildColumns() { Items = FileAttributeColumns<ItemType>(this, DisableDefaultSort); }
		}

		/// <summary>
		/// The EncryptedSort column of the file a stream belongs to, as this view lists it after BasicShellMenu (the
		/// file-attribute columns of FileListView10 in their order): a fresh copy with default flags, and the file
		/// columns that may follow it, without itself.
		/// </summary>
		public class ColumnSortStep14<ItemType> : FileListView10.EncryptedSort<ItemType>
		{
			public ColumnSortStep14() { }
			public ColumnSortStep14(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ColumnSortStep14(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ColumnSortStep14<ItemType>(); }
			protected override void BuildColumns() { Items = FileAttributeColumns<ItemType>(this, DisableDefaultSort); }
		}

		/// <summary>
		/// The DateSortRule column of the file a stream belongs to, as this view lists it after BasicShellMenu (the
		/// file-attribute columns of FileListView10 in their order): a fresh copy with default flags, and the file
		/// columns that may follow it, without itself.
		/// </summary>
		public class ColumnSortStep15<ItemType> : FileListView10.DateSortRule<ItemType>
		{
			public ColumnSortStep15() { }
			public ColumnSortStep15(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ColumnSortStep15(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ColumnSortStep15<ItemType>(); }
			protected override void BuildColumns() { Items = FileAttributeColumns<ItemType>(this, DisableDefaultSort); }
		}

		/// <summary>
		/// The CompressedFilter column of the file a stream belongs to, as this view lists it after BasicShellMenu (the
		/// file-attribute columns of FileListView10 in their order): a fresh copy with default flags, and the file
		/// columns that may follow it, without itself.
		/// </summary>
		public class ColumnSortStep16<ItemType> : FileListView10.CompressedFilter<ItemType>
		{
			public ColumnSortStep16() { }
			public ColumnSortStep16(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ColumnSortStep16(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ColumnSortStep16<ItemType>(); }
			protected override void BuildColumns() { Items = FileAttributeColumns<ItemType>(this, DisableDefaultSort); }
		}

		/// <summary>
		/// The ChecksumSort column of the file a stream belongs to, as this view lists it after BasicShellMenu (the
		/// file-attribute columns of FileListView10 in their order): a fresh copy with default flags, and the file
		/// columns that may follow it, without itself.
		/// </summary>
		public class ColumnSortStep17<ItemType> : FileListView10.ChecksumSort<ItemType>
		{
			public ColumnSortStep17() { }
			public ColumnSortStep17(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ColumnSortStep17(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ColumnSortStep17<ItemType>(); }
			protected override void BuildColumns() { Items = FileAttributeColumns<ItemType>(this, DisableDefaultSort); }
		}

		/// <summary>
		/// The LastWriteRule column of the file a stream belongs to, as this view lists it after BasicShellMenu (the
		/// file-attribute columns of FileListView10 in their order): a fresh copy with default flags, and the file
		/// columns that may follow it, without itself.
		/// </summary>
		public class ArchiveLayout<ItemType> : FileListView10.LastWriteRule<ItemType>
		{
			public ArchiveLayout() { }
			public ArchiveLayout(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public ArchiveLayout(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new ArchiveLayout<ItemType>(); }
			protected override void BuildColumns() { Items = FileAttributeColumns<ItemType>(this, DisableDefaultSort); }
		}

		/// <summary>
		/// The ArchiveSort column of the file a stream belongs to, as this view lists it after BasicShellMenu (the
		/// file-attribute columns of FileListView10 in their order): a fresh copy with default flags, and the file
		/// columns that may follow it, without itself.
		/// </summary>
		public class ColumnSortStep19<ItemType> : FileListView10.ArchiveSort<ItemType>
		{
			public ColumnSortStep19() { }
			public ColumnSortStep19(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override AppendResult Clone() { return new ColumnSortStep19<ItemType>(); }
			protected override void BuildColumns() { Items = FileAttributeColumns<ItemType>(this, DisableDefaultSort); }
		}

		/// <summary>
		/// The file columns the stream view's file-attribute columns offer (the list ColumnSortStep10 and its
		/// siblings build): the base set, the synchronised columns, ColumnSortStep19, then the first group
		/// marker of the owner's column set; the owner's own type is left out.
		/// </summary>
		private static AppendResult[] FileAttributeColumns<ItemType>(AppendResult owner, bool disableDefaultSort)
		{
			List<AppendResult> columns = new List<AppendResult>(new AppendResult[] {
				new DefaultColumnSet<ItemType>(false, false, false, false),
				new ColumnSortStep01<ItemType>(true, false, false, false),
				new ColumnSortStep02<ItemType>(true, false, false, false),
				new ColumnSortStep03<ItemType>(true, true, false, false)
			});
			if (FileSystemSyncView.IsInitialized)
				columns.AddRange(new AppendResult[] {
					new ColumnSortStep04<ItemType>(false, false, false, true),
					new ColumnSortStep05<ItemType>(false, false, false, true),
					new ColumnSortStep06<ItemType>(true, false, false, true),
					new AlternateShellMenu<ItemType>(true, true, true, false),
					new ColumnSortStep08<ItemType>(true, false, false, false),
					new AccessColumn<ItemType>(true, true, false, true),
					new ColumnSortStep10<ItemType>(false, false, true, false),
					new ColumnSortStep11<ItemType>(false, false, true, false),
					new BasicShellMenu<ItemType>(false, false, false, false),
					new ColumnSortStep13<ItemType>(true, true, true, false),
					new ColumnSortStep14<ItemType>(true, true, true, false),
					new ColumnSortStep15<ItemType>(true, true, false, false),
					new ColumnSortStep16<ItemType>(true, true, false, false),
					new ColumnSortStep17<ItemType>(true, true, false, false),
					new ArchiveLayout<ItemType>(true, true, false, true)
				});
			if (FileSystemSyncView.IsInitialized)
				columns.Add(new ColumnSortStep19<ItemType>(false, false, false));
			columns.RemoveAll(column => column.GetType() == owner.GetType());
			if (!disableDefaultSort)
			{
				foreach (AppendResult column in columns)
					column.DisableDefaultSort = false;
				if (owner.ColumnSource != null)
					foreach (AppendResult column in owner.ColumnSource.Columns)
						if (column is GroupMarker)
						{
							columns.Add(column);
							break;
						}
			}
			return columns.ToArray();
		}
	}
}
