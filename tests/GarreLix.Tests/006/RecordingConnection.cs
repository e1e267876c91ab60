using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace GarreLix.Tests
{
   // Test stand-in for the SQL Server connection that can't be had here: it reports a SQL Server 2008 version,
   // opens without a server, and records the text of every command the LINQ to SQL provider executes; a query
   // reads no rows.
   class RecordingConnection : DbConnection
   {
      public readonly List<string> Executed = new List<string>();
      ConnectionState state = ConnectionState.Closed;

      public override string ConnectionString { get; set; } = "Data Source=localhost;Initial Catalog=FileSystemVShell";
      public override string Database { get { return "FileSystemVShell"; } }
      public override string DataSource { get { return "localhost"; } }
      public override string ServerVersion { get { return "10.00.1600"; } }
      public override ConnectionState State { get { return state; } }
      public override void Open() { state = ConnectionState.Open; }
      public override void Close() { state = ConnectionState.Closed; }
      public override void ChangeDatabase(string databaseName) { }
      protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new System.NotSupportedException(); }
      protected override DbCommand CreateDbCommand() { return new RecordingCommand(this); }

      class RecordingCommand : DbCommand
      {
	 readonly RecordingConnection owner;
	 readonly SqlCommand parameters = new SqlCommand();
	 public RecordingCommand(RecordingConnection owner) { this.owner = owner; }

	 public override string CommandText { get; set; }
	 public override int CommandTimeout { get; set; }
	 public override CommandType CommandType { get; set; }
	 public override bool DesignTimeVisible { get; set; }
	 public override UpdateRowSource UpdatedRowSource { get; set; }
	 protected override DbConnection DbConnection { get { return owner; } set { } }
	 protected override DbTransaction DbTransaction { get; set; }
	 protected override DbParameterCollection DbParameterCollection { get { return parameters.Parameters; } }
	 protected override DbParameter CreateDbParameter() { return parameters.CreateParameter(); }
	 public override int ExecuteNonQuery() { owner.Executed.Add(CommandText); return 0; }
	 public override object ExecuteScalar() { owner.Executed.Add(CommandText); return null; }
	 protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { owner.Executed.Add(CommandText); return new DataTable().CreateDataReader(); }
	 public override void Cancel() { }
	 public override void Prepare() { }
      }
   }

   // The transaction the context's SubmitChanges takes from the recording connection.
   class RecordingTransaction : DbTransaction
   {
	 readonly DbConnection connection;
	 public RecordingTransaction(DbConnection connection) { this.connection = connection; }
	 public override IsolationLevel IsolationLevel { get { return IsolationLevel.ReadCommitted; } }
	 protected override DbConnection DbConnection { get { return connection; } }
	 public override void Commit() { }
	 public override void Rollback() { }
   }

   static class Reflected
   {
      // Calls the public, non-generic method of that name and arity (the tests reach the context's members by name).
      public static object Call(object o, string name, params object[] args) { return o.GetType().GetMethods().First(m => m.Name == name && m.GetParameters().Length == args.Length && !m.IsGenericMethod).Invoke(o, args); }
   }
}
