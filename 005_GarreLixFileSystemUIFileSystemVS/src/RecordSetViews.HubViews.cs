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

	/// <summary>
	/// The hub's view of folder link changes (FolderUpdate items on LinkItem pages), to which its folder
	/// change handlers hand the items of new and changed records (SessionSink).
	/// </summary>
	public class FolderUpdateList : RecordSetView<LinkItem, FolderUpdate>
	{
		protected override LinkItem CreatePage(int index)
		{
			return new LinkItem { PageCount = index, Document = this };
		}

		protected override FolderUpdate CreateItem(object record, LinkItem page)
		{
			return new FolderUpdate(record as FolderLinkChange);
		}

		protected override void AddItem(LinkItem page, FolderUpdate item)
		{
			page.Items.Add(item);
		}

		protected override IList<FolderUpdate> ItemsOf(LinkItem page)
		{
			return page.Items;
		}
	}

	/// <summary>
	/// The hub's view of link item candidates (Candidate items over LinkItem2 records, on CandidatePage
	/// pages), to which its link item handler hands the items of new and changed records
	/// (LinkRecordWriter).
	/// </summary>
	public class CandidateList : RecordSetView<CandidatePage, Candidate>
	{
		protected override CandidatePage CreatePage(int index)
		{
			return new CandidatePage { PageCount = index };
		}

		protected override Candidate CreateItem(object record, CandidatePage page)
		{
			return new Candidate(record as LinkItem2);
		}

		protected override void AddItem(CandidatePage page, Candidate item)
		{
			page.Items.Add(item);
		}

		protected override IList<Candidate> ItemsOf(CandidatePage page)
		{
			return page.Items;
		}
	}

	/// <summary>
	/// A page of CandidateList.
	/// </summary>
	public class CandidatePage : RecordPage<Candidate>
	{
	}
}
