using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.DataProviders;
using Xunit;

namespace GarreLix.Tests
{
   // An account's areas, read through its provider (AccountEntity.AccountRecords runs
   // SiteZoneSyncProvider.SyncAccountRefs), lie in the domains of the enabled security stores (a store_ref's store,
   // read by GetStorage, is enabled while it is active): each store_ref's store is found in the entry store by its
   // id, and an area's domain not read yet is built at the top of that store.
   [Collection("data context")]
   public class SecurityDomainTests : ProviderFolderTests
   {
      public SecurityDomainTests() : base("r1sec-") { }

      [Fact]
      public void AnAccountsAreaBuildsItsTopDomainInItsStore()
      {
         string storeId = DataProviderStore.CreateSecurityStore("user");
         XmlElement top = (XmlElement)DataContext.DocumentCache[storeId].MainDocument.SelectSingleNode("//domain");
         top.InnerXml = "<account id='" + Guid.NewGuid() + "' refId='acc' available='true'><data>x</data></account>";
         // InitializeProviders joins the folder and the file name with "\": under Mono that names a file beside the
         // folder, which XmlDocument.Load reads as the URI "<folder>/<name>", so the document is written under both
         // names (one file on Windows), as DataProviderStoreTests does.
         string settings = root + "\\AccountSystemSettings.xdb";
         string xml = "<config_root><security_storages><store_ref id='" + storeId + "' root_kind='ApplicationData' root_entry='AppData' name='s' active='true' update_pending='false' alloc_failed='false' /></security_storages></config_root>";
         File.WriteAllText(settings, xml);
         File.WriteAllText(settings.Replace('\\', '/'), xml);
         DataProviderStore.InitializeProviders(new RootSetGroupHost());
         XmlDocument accounts = new XmlDocument();
         accounts.LoadXml("<account id='acc' />");
         AccountEntity account = new AccountEntity { DataProvider = new SiteZoneSyncProvider() };
         account.SetXmlNode(accounts.DocumentElement);
         try
         {
            var areas = (IEnumerable<AccountRecord>)typeof(AccountEntity).GetProperty("AccountRecords").GetValue(account, null);
            Domain domain = areas.Single().Domain;
            DataItem store = FileSystemVShellDataContext.EntryStore.Storages[storeId];
            Assert.Equal(top.GetAttribute("id"), domain.Id);
            Assert.Same(store, domain._store);
            Assert.Null(domain._parentDomain);
            FileSystemVShellDataContext.EntryStore.Domains.Remove(domain);
         }
         finally
         {
            GC.KeepAlive(accounts);
            File.Delete(settings);
            FileSystemVShellDataContext.EntryStore.Storages.Remove(FileSystemVShellDataContext.EntryStore.Storages.FirstOrDefault(d => d.StoreId == storeId));
         }
      }
   }
}
