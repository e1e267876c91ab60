using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Xunit;

namespace GarreLix.Tests
{
   // The context's record events, heard the way 005 and 009 subscribe to them. The test project does not
   // reference System.Data.Linq, so the context is driven by reflection; the recording connection answers.
   // Every context sets the shared FileSystemVShellDataContext.Current: the classes that make one run one at a time.
   [Collection("data context")]
   public class ContextEventTests
   {

      [Fact]
      public void SubmittedInsertRaisesTheInsertEventWithTheNewRecord()
      {
	 var con = new RecordingConnection();
	 object context = Activator.CreateInstance(typeof(FileSystemVShellDataContext), (IDbConnection)con);
	 context.GetType().GetProperty("Transaction").SetValue(context, new RecordingTransaction(con), null);
	 var folder = new Folder2 { Name = "6f9619ff-8b86-d011-b42d-00c04fc964ff", Path = "0d3c5a9e-1b2f-4a6c-9e8d-7f6a5b4c3d2e", Description = "0d3c5a9e-1b2f-4a6c-9e8d-7f6a5b4c3d2e", Checksum = "Docs" };
	 var heard = new List<Folder2>();
	 string heardSet = null;
	 FolderInsertedHandler handler = (sender, items, setName) => { heard.AddRange(items); heardSet = setName; };
	 var inserted = typeof(FileSystemVShellDataContext).GetEvent("FolderInserted");
	 inserted.AddEventHandler(null, handler);
	 try
	 {
	    Reflected.Call(typeof(FileSystemVShellDataContext).GetMethod("GetTable", Type.EmptyTypes).MakeGenericMethod(typeof(Folder2)).Invoke(context, null), "InsertOnSubmit", folder);
	    Assert.Empty(heard);

	    Reflected.Call(context, "SubmitChanges");

	    Assert.Contains(con.Executed, c => c.StartsWith("INSERT INTO [FileSys].[Folder]"));
	    Assert.Equal(new[] { folder }, heard);
	    Assert.Equal("FileSys.[Folder]", heardSet);
	 }
	 finally { inserted.RemoveEventHandler(null, handler); }
      }
   }
}
