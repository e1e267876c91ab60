namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ShellDataQuery
	{
		// The columns ApplIdSortCriterion chains after DataAppNameSortCriterion are those FileListPanel's
		// ApplIdSort chains after DataAppNameSort, in the same order and with the same flags: the file
		// extension column, the edition column (the member _611387507 that FileNameSortFilter orders by),
		// the version column (__1507389540, ProfileNameSortFilter's) and, once the sync view is
		// initialized, the executable reference group. They are those columns under this query's names.

		public class __550865498<ItemType> : FileListPanel.FileExtensionSortStep<ItemType>
		{
			public __550865498() { }
			public __550865498(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public __550865498(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }

			public override AppendResult CreateEmpty() { return new __550865498<ItemType>(); }
		}

		public class __1964225221<ItemType> : FileListPanel.AppEditionSortStep<ItemType>
		{
			public __1964225221() { }
			public __1964225221(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public __1964225221(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }

			public override AppendResult CreateEmpty() { return new __1964225221<ItemType>(); }
		}

		public class __874436483<ItemType> : FileListPanel.AppVersionSortStep<ItemType>
		{
			public __874436483() { }
			public __874436483(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public __874436483(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }

			public override AppendResult CreateEmpty() { return new __874436483<ItemType>(); }
		}

		public class __290274475<ItemType> : FileListPanel.ExecutableRefFilter<ItemType>
		{
			public __290274475() { }
			public __290274475(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }

			public override AppendResult CreateEmpty() { return new __290274475<ItemType>(); }
		}
	}
}
