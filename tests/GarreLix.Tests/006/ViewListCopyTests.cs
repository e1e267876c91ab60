using System;
using System.Collections;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Xunit;

namespace GarreLix.Tests
{
   // A record's child list that 005 pages as a record of the current views while the record holds the first
   // commit's rows (FileEntry18's web URLs and custom app data, a folder link's entry accounts, a context's
   // entries, an audio stream's handlers) is filled with the columns of the record's own rows.
   // The association sets are reached by name: the tests do not reference System.Data.Linq.
   [Collection("data context")]
   public class ViewListCopyTests
   {
      const string file = "6f9619ff-8b86-d011-b42d-00c04fc964ff", app = "1b4e28ba-2fa1-11d2-883f-0016d3cca427";

      static void AddRow(object record, string set, object row)
      {
	 object rows = record.GetType().GetProperty(set).GetValue(record, null);
	 rows.GetType().GetMethod("Add").Invoke(rows, new[] { row });
      }

      static object[] Read(object record, string list)
      {
	 return ((IEnumerable)record.GetType().GetProperty(list).GetValue(record, null)).Cast<object>().ToArray();
      }

      [Fact]
      public void BrowseableFilesWebUrlsArePolicyEntriesOfItsWebUrlRows()
      {
	 var browseable = new FileEntry18 { FileID = file };
	 AddRow(browseable, "FileHistories", new FileWebUrl2 { FileId = file, BaseUrl = "http://example.org/", LinkTitle = "Example" });

	 var entry = (PolicyEntry)Read(browseable, "WebUrlItems").Single();

	 Assert.Equal(file, entry.FileName);
	 Assert.Equal("http://example.org/", entry.BaseUrl);
	 Assert.Equal("Example", entry.LinkTitle);
      }

      [Fact]
      public void BrowseableFilesAppDataItemsAreFilesOfItsAppDataRowsById()
      {
	 var browseable = new FileEntry18 { FileID = file };
	 AddRow(browseable, "CustomAppDataItems", new FileCustomAppData2 { FileId = file });

	 Assert.Equal(file, ((FileIdOnlyRecord)Read(browseable, "FileItems").Single()).FileId);
      }

      [Fact]
      public void FolderLinksEntryAccountsAreFileEntry11RowsUnderTheLink()
      {
	 var link = new FileFilterOption();
	 AddRow(link, "FolderEntryAccounts", new FolderEntryAccount { AssocId = app, AccountId = file, EntryId = file, BasePath = "C:\\Shares" });

	 var account = (FileEntry11)Read(link, "__671906469").Single();

	 Assert.Equal(app, account.AssocId);
	 Assert.Equal("C:\\Shares", account.BasePath);
	 Assert.Same(link, account.PageRoot);
      }

      [Fact]
      public void ContextsEntriesAreMailRecordsLinkedToTheContext()
      {
	 var context = new FileRecord19();
	 AddRow(context, "Entries", new ApplEntry2 { EntryId = file, ContextId = app, DisplayName = "Inbox", EntryName = "inbox" });

	 var entry = (AppEntryRecord)Read(context, "__974136528").Single();

	 Assert.Equal(file, entry._1302352103);
	 Assert.Equal("Inbox", entry.Title);
	 Assert.Equal("inbox", entry.Subtitle);
	 Assert.Same(context, entry.Link);
      }

      [Fact]
      public void AudioStreamsHandlersAreArchiveRecordsOfItsHandlerRows()
      {
	 var stream = new FileEntry12();
	 AddRow(stream, "AudioHandlers", new FileCustomAudioHandler { ApplicationId = app, FileId = file, CmdLineParameters = "/play" });

	 var handler = (ArchiveRecord)Read(stream, "FileCustomAudioHandlers").Single();

	 Assert.Equal(app, handler.__189434894);
	 Assert.Equal(file, handler.__390303800);
	 Assert.Equal("/play", handler.__433524127);
      }
   }
}
