using System;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Xunit;

namespace GarreLix.Tests
{
   // The numbered records of the UI layer are the [Table] classes of their tables: a query for one of them is
   // built against that table and its columns (the SQL text goes to a RecordingConnection; no server here).
   // Every context sets the shared FileSystemVShellDataContext.Current: the classes that make one run one at a time.
   [Collection("data context")]
   public class FileRecordMappingTests
   {
      [Fact]
      public void WebUrlHandlerRecordQueryReadsItsTableAndColumns()
      {
	 var con = new RecordingConnection();
	 object context = Activator.CreateInstance(typeof(FileSystemVShellDataContext), (System.Data.IDbConnection)con);
	 var rows = (IQueryable<FileRecord10>)typeof(FileSystemVShellDataContext).GetMethod("GetTable", Type.EmptyTypes).MakeGenericMethod(typeof(FileRecord10)).Invoke(context, null);
	 string file = "6f9619ff-8b86-d011-b42d-00c04fc964ff";

	 var command = (System.Data.Common.DbCommand)context.GetType().GetMethod("GetCommand").Invoke(context, new object[] { rows.Where(r => r.FileId == file).OrderBy(r => r.AssocWeight) });

	 Assert.Contains("FROM [FileSys].[FileCustomWebUrlHandler]", command.CommandText);
	 foreach (string column in new[] { "[ApplicationID]", "[FileID]", "[AssocWeight]", "[CmdLineParameters]", "[RunAsAdmin]" })
	    Assert.Contains(column, command.CommandText);
	 Assert.Contains("[FileID] = @p0", command.CommandText);
	 Assert.Equal(new Guid(file), command.Parameters[0].Value);
	 Assert.Empty(con.Executed);
      }
   }
}
