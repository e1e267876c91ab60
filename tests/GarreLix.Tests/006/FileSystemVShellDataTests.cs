using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Xunit;

namespace GarreLix.Tests
{
   // No SQL Server can be had here: the mapping is read from the attributes, and the SQL that the provider
   // builds goes to a RecordingConnection. The test project does not reference System.Data.Linq, so the
   // DataContext members are reached by reflection.
   // Every context sets the shared FileSystemVShellDataContext.Current: the classes that make one run one at a time.
   [Collection("data context")]
   public class FileSystemVShellDataTests
   {
      static object Get(object o, string name) { return o.GetType().GetProperty(name).GetValue(o, null); }
      static IEnumerable<object> Items(object o) { return ((IEnumerable)o).Cast<object>(); }

      static object NewContext(RecordingConnection con) { return Activator.CreateInstance(typeof(FileSystemVShellDataContext), (System.Data.IDbConnection)con); }

      static List<object> MappedTables()
      {
	 object context = Activator.CreateInstance(typeof(FileSystemVShellDataContext), "Data Source=localhost;Initial Catalog=FileSystemVShell;Integrated Security=True");
	 return Items(Reflected.Call(Get(context, "Mapping"), "GetTables")).ToList();
      }

      static string Bare(string name) { return name.Trim('[', ']'); }

      [Fact]
      public void MappingHoldsTheSixtyOneTablesOfBothSchemasWithKeysAndAssociations()
      {
	 var tables = MappedTables();

	 var names = tables.Select(t => (string)Get(t, "TableName")).ToList();
	 Assert.Equal(61, names.Distinct().Count());
	 Assert.Equal(new[] { "Access", "FileSys" }, names.Select(n => n.Split('.')[0]).Distinct().OrderBy(s => s));
	 Assert.Contains("FileSys.[FolderLink]", names);
	 Assert.Contains("FileSys.[FolderEntryNote]", names);
	 foreach (var t in tables)
	 {
	    var row = Get(t, "RowType");
	    Assert.NotEmpty(Items(Get(row, "IdentityMembers")));
	    foreach (var a in Items(Get(row, "Associations")))
	       Assert.Equal(Items(Get(a, "ThisKey")).Count(), Items(Get(a, "OtherKey")).Count());
	 }
      }

      [Fact]
      public void SchemaScriptCreatesEveryMappedTableAndColumn()
      {
	 string script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FileSystemVShell.sql"));
	 var blocks = Regex.Matches(script, @"CREATE TABLE \[(\w+)\]\.\[(\w+)\] \((.*?)\n\);", RegexOptions.Singleline).Cast<Match>()
	    .ToDictionary(m => m.Groups[1].Value + "." + m.Groups[2].Value, m => m.Groups[3].Value);
	 Assert.Contains("CREATE SCHEMA [Access];", script);
	 Assert.Contains("CREATE SCHEMA [FileSys];", script);

	 foreach (var t in MappedTables())
	 {
	    string[] name = ((string)Get(t, "TableName")).Split('.');
	    string block;
	    Assert.True(blocks.TryGetValue(name[0] + "." + Bare(name[1]), out block), "no CREATE TABLE for " + string.Join(".", name));
	    foreach (var m in Items(Get(Get(t, "RowType"), "PersistentDataMembers")).Where(m => !(bool)Get(m, "IsAssociation")))
	    {
	       string column = Bare((string)Get(m, "MappedName"));
	       Assert.Contains("[" + column + "] " + Get(m, "DbType"), block);
	       if ((bool)Get(m, "IsPrimaryKey"))
		  Assert.Matches(@"PRIMARY KEY \([^)]*\[" + column + @"\]", block);
	    }
	 }
      }

      [Fact]
      public void FolderQueryIsTranslatedToSqlWithItsParameter()
      {
	 var con = new RecordingConnection();
	 object context = NewContext(con);
	 var folders = (IQueryable<Folder2>)typeof(FileSystemVShellDataContext).GetMethod("GetTable", Type.EmptyTypes).MakeGenericMethod(typeof(Folder2)).Invoke(context, null);
	 string parent = "6f9619ff-8b86-d011-b42d-00c04fc964ff";

	 var command = (System.Data.Common.DbCommand)Reflected.Call(context, "GetCommand", folders.Where(f => f.Path == parent && f.IsFolder));

	 Assert.Contains("FROM [FileSys].[Folder]", command.CommandText);
	 Assert.Contains("[ParentID] = @p0", command.CommandText);
	 Assert.Equal(new Guid(parent), command.Parameters[0].Value);
	 Assert.Empty(con.Executed);
      }

      [Fact]
      public void ChangedFolderQueuesItsUpdateScriptAndFlushSendsItInOneCommand()
      {
	 ChangeSender.PendingStatements.Clear();
	 var con = new RecordingConnection();
	 object context = NewContext(con);
	 var log = new StringWriter();
	 context.GetType().GetProperty("Log").SetValue(context, log, null);
	 var folder = new Folder2 { Name = "F1", Path = "P0", Description = "R0" };
	 Assert.Empty(ChangeSender.PendingStatements);

	 folder.Path = "P'1";
	 folder.Description = "R1";

	 Assert.Equal(new ChangeSender[] { folder }, ChangeSender.PendingStatements);
	 Assert.True((bool)Reflected.Call(context, "FlushPendingStatements"));

	 Assert.Equal(new[] { "\r\nUpdate [FileSys].[Folder] Set ParentID=N'P''1'\r\nWhere FolderID=N'F1'\r\n\r\n"
	    + "\r\nUpdate [FileSys].[Folder] Set RootID=N'R1'\r\nWhere FolderID=N'F1'\r\n\r\n\r\n" }, con.Executed);
	 Assert.Empty(ChangeSender.PendingStatements);
	 Assert.Null(folder.Statement);
	 Assert.Contains("Set RootID=N'R1'", log.ToString());
      }

      [Fact]
      public void FlushWithNothingQueuedSendsNothing()
      {
	 ChangeSender.PendingStatements.Clear();
	 var con = new RecordingConnection();

	 Assert.True((bool)Reflected.Call(NewContext(con), "FlushPendingStatements"));
	 Assert.Empty(con.Executed);
      }

      [Fact]
      public void InvalidateClearsTheVisitMarksDownTheChildFolders()
      {
	 var parent = new Folder2();
	 var child = new Folder2();
	 ((IList)Get(parent, "ChildFolders")).Add(child);
	 parent.IsVisited = child.IsVisited = true;

	 parent.Invalidate();

	 Assert.False(parent.IsVisited);
	 Assert.False(child.IsVisited);
      }

      [Fact]
      public void CopyWithoutKeepingLinksDetachesEveryChildFromItsParent()
      {
	 var parent = new Folder2();
	 var first = new Folder2();
	 var second = new Folder2();
	 var children = (IList)Get(parent, "ChildFolders");
	 children.Add(first);
	 children.Add(second);

	 var copy = parent.CreateCopy(false);

	 Assert.Equal(2, Items(Get(copy, "ChildFolders")).Count());
	 Assert.Empty(Items(Get(parent, "ChildFolders")));
      }

      [Fact]
      public void EntryAddedAfterTheFirstReadOfARoleGetsTheRoleAsItsParent()
      {
	 var role = new AccessRole();
	 var entry = new FolderEntryAccess();

	 ((IList)Get(role, "FolderEntries")).Add(entry);

	 Assert.Same(role, Get(entry, "RoleRef"));
      }

      static int loads;

      // Two threads read a lazily loaded bag for the first time together: both pass the loaded check while the
      // test holds the bag's lock, then the lock is let go. The bag is to be loaded once.
      static int LoadsOfTwoFirstReaders(string property, string lockField)
      {
	 object context = NewContext(new RecordingConnection());
	 object gate = typeof(FileSystemVShellDataContext).GetField(lockField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(context);
	 loads = 0;
	 var readers = new[] { new Thread(() => Get(context, property)), new Thread(() => Get(context, property)) };
	 lock (gate)
	 {
	    foreach (var reader in readers) reader.Start();
	    Assert.True(SpinWait.SpinUntil(() => readers.All(r => (r.ThreadState & ThreadState.WaitSleepJoin) != 0), 10000));
	 }
	 foreach (var reader in readers) Assert.True(reader.Join(10000));
	 return loads;
      }

      [Fact]
      public void FoldersReadByTwoThreadsAtOnceAreLoadedOnce()
      {
	 EntityRecord294 count = (ConcurrentBag<RemoteSite> bag, List<RemoteSite> changes, ref HandlingResult state) => Interlocked.Increment(ref loads);
	 FileSystemVShellDataContext.StreamChanged2 += count;
	 try { Assert.Equal(1, LoadsOfTwoFirstReaders("Folders", "FolderLock")); }
	 finally { FileSystemVShellDataContext.StreamChanged2 -= count; }
      }

      [Fact]
      public void VolumesReadByTwoThreadsAtOnceAreLoadedOnce()
      {
	 AlertRaisedHandler count = (ConcurrentBag<SecuritySystem2> bag, List<SecuritySystem2> changes, ref HandlingResult state) => Interlocked.Increment(ref loads);
	 FileSystemVShellDataContext.AlertRaised += count;
	 try { Assert.Equal(1, LoadsOfTwoFirstReaders("Volumes", "VolumeLock")); }
	 finally { FileSystemVShellDataContext.AlertRaised -= count; }
      }

      [Fact]
      public void UserCacheReadByTwoThreadsAtOnceIsLoadedOnce()
      {
	 EntityRecord213 count = (ConcurrentBag<FileSystemFolder> bag, List<FileSystemFolder> changes, ref HandlingResult state) => Interlocked.Increment(ref loads);
	 FileSystemVShellDataContext.SessionEnded3 += count;
	 try { Assert.Equal(1, LoadsOfTwoFirstReaders("UserCache", "QueryRow41Lock")); }
	 finally { FileSystemVShellDataContext.SessionEnded3 -= count; }
      }

      [Fact]
      public void ChangeCacheReadByTwoThreadsAtOnceIsLoadedOnce()
      {
	 EntityRecord276 count = (ConcurrentBag<FolderRoot2> bag, List<FolderRoot2> changes, ref HandlingResult state) => Interlocked.Increment(ref loads);
	 FileSystemVShellDataContext.FolderChanged2 += count;
	 try { Assert.Equal(1, LoadsOfTwoFirstReaders("ChangeCache", "ChangeRecordLock")); }
	 finally { FileSystemVShellDataContext.FolderChanged2 -= count; }
      }

      [Fact]
      public void KeyOfANoteWithoutItsParentLoadedCanBeChangedAgain()
      {
	 var note = new FileNote();
	 note.FileId = "first";

	 note.FileId = "second";

	 Assert.Equal("second", note.FileId);
      }
   }
}
