using System;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests
{
   // Item views that load their record on demand: a note row (Row) and a mail list item (RemoteItem over 006's
   // FileEntry2). Both are WPF dependency objects registered with PresentationCore metadata, so these run on
   // Windows only.
   public class LazyRecordTests
   {
      // A row without a record (none could be loaded) reads its note text from its property, as its title does.
      [WpfFact]
      public void UnboundRowReadsItsNoteText()
      {
	 Row row = Row.Create(true);
	 row.NoteText = "n";
	 Assert.Equal("n", row.NoteText);
      }

      // An item that let its record go finds it again through its query by the record's label.
      [WpfFact]
      public void RemoteItemFindsItsRecordAgainByLabel()
      {
	 var entry = new FileEntry2 { Label = "m1" };
	 var query = new FileListView12.SizeSortQuery<FileEntry2>(new[] { "FileID" }) { Source = new List<FileEntry2> { new FileEntry2 { Label = "m0" }, entry } };
	 var item = new RemoteItem(entry);
	 item._Tag = query;

	 item.Item = null;
	 Assert.Same(entry, item.Item);
	 GC.KeepAlive(query);
      }
   }
}
