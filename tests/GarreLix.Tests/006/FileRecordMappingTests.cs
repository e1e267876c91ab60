using System;
using System.Linq;
using System.Linq.Expressions;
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

      // The rows that 005 casts to RecordBase stand on TableRecord; LINQ to SQL keys a row's members by name, so a
      // query on one of them fails when a column shares its name with a RecordBase member of another type.
      [Fact]
      public void RecordBaseRowsQueryTheirTablesByKey()
      {
	 var con = new RecordingConnection();
	 object context = Activator.CreateInstance(typeof(FileSystemVShellDataContext), (System.Data.IDbConnection)con);
	 string key = "6f9619ff-8b86-d011-b42d-00c04fc964ff";
	 foreach (object[] row in new[] {
	    new object[] { typeof(ApplicationRecord2), "FileId", "[FileSys].[FileCustomWebUrlHandler]", "[FileID]" },
	    new object[] { typeof(FileBrowseable), "Key", "[FileSys].[FileBrowseable]", "[FileID]" },
	    new object[] { typeof(Accessor), "RecordKey", "[Access].[AccessIdentity]", "[IdentityID]" },
	    new object[] { typeof(RecordEntry), "_1422317499", "[Access].[SecurityStorage]", "[StoreID]" },
	    new object[] { typeof(SecurityDomain), "Id", "[Access].[SecurityDomain]", "[GroupID]" } })
	 {
	    var type = (Type)row[0];
	    var table = (IQueryable)context.GetType().GetMethod("GetTable", new[] { typeof(Type) }).Invoke(context, new object[] { type });
	    var d = Expression.Parameter(type, "d");
	    var filter = Expression.Lambda(Expression.Equal(Expression.Property(d, type.GetProperty((string)row[1], typeof(string))), Expression.Constant(key)), d);
	    var query = table.Provider.CreateQuery(Expression.Call(typeof(Queryable), "Where", new[] { type }, table.Expression, Expression.Quote(filter)));

	    var command = (System.Data.Common.DbCommand)context.GetType().GetMethod("GetCommand").Invoke(context, new object[] { query });

	    Assert.Contains("FROM " + row[2], command.CommandText);
	    Assert.Contains(row[3] + " = @p0", command.CommandText);
	 }
	 Assert.Empty(con.Executed);
      }
   }
}
