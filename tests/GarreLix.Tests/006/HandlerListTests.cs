using System;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Xunit;

namespace GarreLix.Tests
{
   // An application's handler lists, as its change list pages them, are the rows of the handler tables whose
   // ApplicationID is the application's ApplID (the SQL text goes to a RecordingConnection; no server here).
   [Collection("data context")]
   public class HandlerListTests
   {
      [Fact]
      public void ApplicationsVideoHandlerListReadsTheHandlerTableByItsKey()
      {
	 var con = new RecordingConnection();
	 object context = Activator.CreateInstance(typeof(FileSystemVShellDataContext), (System.Data.IDbConnection)con);
	 var rows = (IQueryable<FileRecord8>)typeof(FileSystemVShellDataContext).GetMethod("GetTable", Type.EmptyTypes).MakeGenericMethod(typeof(FileRecord8)).Invoke(context, null);
	 // r => r.FileCustomVideoHandlers.Any(), built by name: the tests do not reference System.Data.Linq.
	 var r = Expression.Parameter(typeof(FileRecord8), "r");
	 var any = Expression.Call(typeof(Enumerable), "Any", new[] { typeof(FileRecord28) }, Expression.Property(r, "FileCustomVideoHandlers"));
	 var query = rows.Where(Expression.Lambda<Func<FileRecord8, bool>>(any, r));

	 var command = (System.Data.Common.DbCommand)context.GetType().GetMethod("GetCommand").Invoke(context, new object[] { query });

	 Assert.Contains("FROM [FileSys].[FileCustomVideoHandler]", command.CommandText);
	 Assert.Contains("[ApplicationID] = [t0].[ApplID]", command.CommandText);
	 Assert.Empty(con.Executed);
      }
   }
}
