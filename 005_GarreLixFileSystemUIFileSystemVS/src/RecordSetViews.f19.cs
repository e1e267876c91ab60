using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The hub's view of agent and access role items (TagEntryDto on SortableFileList2 pages), to which its
	/// handlers hand the items of new and changed records (TagEntryWriter).
	/// </summary>
	public class TagEntryView : RecordSetView<SortableFileList2, TagEntryDto>
	{
		protected override SortableFileList2 CreatePage(int index)
		{
			return new SortableFileList2 { PageCount = index };
		}

		protected override TagEntryDto CreateItem(object record, SortableFileList2 page)
		{
			return new TagEntryDto(record as ScriptibleEntity);
		}

		protected override void AddItem(SortableFileList2 page, TagEntryDto item)
		{
			page.Items.Add(item);
		}

		protected override IList<TagEntryDto> ItemsOf(SortableFileList2 page)
		{
			return page.Items;
		}
	}
}
