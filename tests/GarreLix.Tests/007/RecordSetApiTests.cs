using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.View.FileSystemVShellDB;
using GarreLix.Tests.UIControls;
using Xunit;
using Kind = GarreLix.FileSystem.UI.FileSystemVShellDB.__259562463;

namespace GarreLix.Tests.ViewLayer
{
   // 007's API over the UI layer's stores (_1979174488). No SQL Server here: the account-system store (set kind 1)
   // is handed its records in memory. The stores are static, so these tests share one class and run one by one.
   // Every context sets the shared FileSystemVShellDataContext.Current: the classes that make one run one at a time.
   [Collection("data context")]
   public class RecordSetApiTests
   {
      static readonly __1916223759 AccountSystems = (__1916223759)1;

      static AccountSystem Account(string id, string name) { return new AccountSystem { Key = id, Label = name }; }

      // The account-system store over records, with only its own sort entry (index 0, by SystemName).
      static RootSetStore<AccountSystem, __2063261224, _1763218623> Store(params AccountSystem[] records)
      {
	 var store = _1979174488._1511113532;
	 store.__1082002618.RemoveRange(1, store.__1082002618.Count - 1);
	 store.Source = records.ToList();
	 return store;
      }

      static string[] Names(_2130225802 set)
      {
	 return set._2132967262.Select(e => ((AccountSystem)((_1763218623)e.__1583061360)._960416491).Label).ToArray();
      }

      static _2130225802 Load(int window = 100, int sortIndex = -1, string filter = null)
      {
	 return API.LoadSet(AccountSystems, window, sortIndex, filter);
      }

      [Fact]
      public void LoadSetPagesAKindsRecordsIntoAGroupedSet()
      {
	 var store = Store(Account("5", "e"), Account("1", "a"), Account("3", "c"), Account("2", "b"), Account("4", "c"));
	 _2130225802 set = Load(window: 2);
	 Assert.Equal((Kind)7, set._342056737);
	 Assert.True(set.__1753194499);
	 Assert.Same(store, set.__1583061360);
	 Assert.Equal(new[] { "a", "b", "c", "c", "e" }, Names(set));
	 Assert.Equal(set._693026815.SelectMany(g => g._2132967262), set._2132967262);
	 // The two "c" records of one page share a group; a page break ends a group.
	 Assert.Equal(new[] { 1, 1, 2, 1 }, set._693026815.Select(g => g._2132967262.Count).ToArray());
	 Assert.False(store._1775006557);
      }

      [Fact]
      public void AStoreOverItsTableReadsOneWindowAtATimeInTheDatabase()
      {
	 var con = new RecordingConnection();
	 object context = Activator.CreateInstance(typeof(FileSystemVShellDataContext), (System.Data.IDbConnection)con);
	 Store().Source = (IEnumerable<AccountSystem>)typeof(FileSystemVShellDataContext).GetMethod("GetTable", Type.EmptyTypes).MakeGenericMethod(typeof(AccountSystem)).Invoke(context, null);
	 Assert.Empty(Load(window: 10)._2132967262);
	 string query = Assert.Single(con.Executed);
	 Assert.Contains("FROM [Access].[AccountSystem]", query);
	 Assert.Contains("ORDER BY [t0].[SystemName]", query);
	 Assert.Contains("BETWEEN @p0 + 1 AND @p0 + @p1", query);
      }

      [Fact]
      public void LoadSetChoosesTheSortEntryByIndexAndFallsBackToTheFirst()
      {
	 var store = Store(Account("1", "a"), Account("2", "b"));
	 var byIdDescending = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(store, new RootSetStore<AccountSystem, __2063261224, _1763218623>.KeyOrder("Key", false), 1);
	 store.__1082002618.Add(byIdDescending);
	 Assert.Equal(new[] { "b", "a" }, Names(Load(sortIndex: 1)));
	 Assert.Same(byIdDescending, store._1372249341);
	 Assert.Equal(new[] { "a", "b" }, Names(Load(sortIndex: -1)));
	 Assert.Same(store.__1082002618[0], store._1372249341);
      }

      [Fact]
      public void LoadSetOfAnUnknownKindIsNull()
      {
	 Assert.Null(API.LoadSet((__1916223759)8));
	 Assert.Null(API.LoadSet((__1916223759)0));
      }

      [Fact]
      public void AFailedPageDiscardsTheSet()
      {
	 var store = Store();
	 store.Source = FailingAfter(Account("1", "a"));
	 Assert.Null(Load());
      }

      static IEnumerable<AccountSystem> FailingAfter(AccountSystem record)
      {
	 yield return record;
	 throw new InvalidOperationException("the connection broke");
      }

      [Fact]
      public void UpdateSetKeepsTheEntriesOfRecordsThatCameBackAndReportsTheOthers()
      {
	 Store(Account("1", "a"), Account("2", "b"), Account("3", "c"));
	 _2130225802 set = Load();
	 __874940474 kept = set._2132967262[0], dropped = set._2132967262[1];
	 AccountSystem fresh = Account("1", "a2");
	 Store(fresh, Account("3", "c"), Account("4", "d"));

	 API.UpdateSet(AccountSystems, set);

	 Assert.Equal(new[] { "a2", "c", "d" }, Names(set));
	 Assert.Same(kept, set._2132967262[0]);
	 Assert.Same(fresh, ((_1763218623)kept.__1583061360)._960416491);
	 Assert.DoesNotContain(dropped, set._2132967262);
	 Assert.Equal(new object[] { set._2132967262[2] }, set.Items.ToArray());
      }

      [Fact]
      public void ReloadSetClearsOnlyItsKindsFlags()
      {
	 Store(Account("1", "a"));
	 Load();
	 _1979174488._825940725.IsSourceTaken = true;
	 API.ReloadSet(AccountSystems);
	 Assert.False(_1979174488.__530789121._610322505 || _1979174488.__530789121.__2032756236 || _1979174488.__530789121._1152378893);
	 Assert.True(_1979174488.__530789121._901432229);
      }

      [Fact]
      public void NamesKindsAndTheirHierarchies()
      {
	 Assert.Equal("accountsystem", API.GetEntityKindStr((Kind)7));
	 Assert.Equal("folder_ext_filenode", API.GetEntityKindStr((Kind)76));
	 Assert.Equal("???", API.GetEntityKindStr((Kind)62));
	 Assert.Equal(new[] { 44, 17, 38 }, API.GetHierarchyKinds((Kind)45).Select(k => (int)k));
	 foreach (Kind kind in API.GetSpecializations((Kind)35))
	    Assert.Contains((Kind)35, API.GetHierarchyKinds(kind));
      }

      // The filter roots are WPF dependency objects (PresentationCore), so the filter paths run on Windows only.
      [WpfFact]
      public void LoadSetFiltersByTheKindsRootAndTreatsAMalformedFilterAsNone()
      {
	 Store(Account("1", "a"), Account("2", "b"));
	 Assert.Equal(new[] { "b" }, Names(Load(filter: "SystemName == b")));
	 Assert.Equal(new[] { "a", "b" }, Names(Load(filter: "(SystemName == b")));
	 Assert.IsType<__1996979252>(API.GetFilterRoot((Kind)7));
	 Assert.NotSame(API.GetFilterRoot((Kind)7), API.GetFilterRoot((Kind)7));
	 Assert.Null(API.GetFilterRoot((Kind)62));
      }
   }
}
