namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView10
	{
		/// <summary>
		/// The hidden-attribute column under the name that the column lists (BuildColumns/BuildItems) and PagedFileView use: HiddenSort.
		/// </summary>
		public class HiddenFilter<ItemType> : HiddenSort<ItemType>
		{
			public HiddenFilter() { }
			public HiddenFilter(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public HiddenFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new HiddenFilter<ItemType>(); }
		}

		/// <summary>
		/// The directory-attribute column under the name that the column lists and PagedFileView use: IsDirectorySort.
		/// </summary>
		public class FolderFilter<ItemType> : IsDirectorySort<ItemType>
		{
			public FolderFilter() { }
			public FolderFilter(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public FolderFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FolderFilter<ItemType>(); }
		}
	}
}
