using System;
using System.Xml;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.DataProviders;
using GarreLix.Resources.Encoders;
using Xunit;

namespace GarreLix.Tests
{
   // An account's password and note are kept encoded in its areas (the data node of each account element of a
   // security store, as SaveEntries writes it); Synchronize reads them back from the area the account is
   // authorized through. The area's domain is a subdomain of a store's top domain, as GetOrCreateDomainChain reads
   // them (the store on the top domain only). The test project does not reference System.Data.Linq: the account's
   // areas are added by name.
   [Collection("data context")]
   public class AccountSyncTests
   {
      const string Stored = "<dataroot><usersec password=\"stored secret\"></usersec><note><![CDATA[stored note]]></note></dataroot>";
      readonly DataItem store = new DataItem { StoreId = Guid.NewGuid().ToString(), Name = "store", IsActive = true, IsEnabled = true };
      readonly Domain top, sub;

      public AccountSyncTests()
      {
         top = new Domain { Id = Guid.NewGuid().ToString(), Name = "top", UserName = "user", _store = store };
         sub = new Domain { Id = Guid.NewGuid().ToString(), Name = "sub", UserName = "user", _parentDomain = top };
      }

      AccountEntity Account(string encoding, string data, out XmlNode dataNode)
      {
         XmlDocument document = new XmlDocument();
         document.LoadXml("<account id='a1' refId='acc' available='true'><data>" + data + "</data></account>");
         AccountRecord area = new AccountRecord { Id = "a1", Owner = encoding, Visible = true, Domain = sub };
         area.SetXmlNode(document.DocumentElement);
         AccountEntity account = new AccountEntity { Id = "acc" };
         object areas = typeof(AccountEntity).GetProperty("AccountRecords").GetValue(account, null);
         areas.GetType().GetMethod("Add").Invoke(areas, new object[] { area });
         dataNode = document.DocumentElement.SelectSingleNode("data");
         return account;
      }

      [Fact]
      public void ADomainsStoreIsItsTopDomainsStore()
      {
         Assert.Same(store, sub.Store());
         Assert.Equal("top/sub", sub.Path("/"));
      }

      [Fact]
      public void SynchronizeReadsTheStoredPasswordAndNote()
      {
         string encoded;
         new Base64GzipUtf8Encoder().Encode(null, Stored, out encoded);
         XmlNode data;
         AccountEntity account = Account(AccessLevel.EncodingType.AccountDefault.ToString(), encoded, out data);

         Assert.True(account.Synchronize());
         Assert.True(account.IsAuthorized);
         Assert.Equal("stored secret", account.Password);
         Assert.Equal("stored note", account.Note);
         Assert.Equal(encoded, data.InnerText);
      }

      // What SaveEntries writes into an area, Synchronize reads back.
      [Fact]
      public void SavedPasswordAndNoteAreReadBack()
      {
         XmlNode data;
         AccountEntity account = Account(AccessLevel.EncodingType.AccountDefault.ToString(), "", out data);
         ConfigDocuments document = new ConfigDocuments { MainDocument = new XmlDocument() };
         FileSystemVShellHelpers.SetDocument(store, document);
         try
         {
            account.Password = "saved secret";
            account.Note = "saved note";
            account.SaveEntries();
            Assert.True(document.IsLoaded);
            account.Password = null;
            account.Note = null;

            Assert.True(account.Synchronize());
            Assert.Equal("saved secret", account.Password);
            Assert.Equal("saved note", account.Note);
         }
         finally
         {
            ConfigDocuments removed;
            DataContext.DocumentCache.TryRemove(store.StoreId, out removed);
         }
      }

      // A Windows-encoded area is decoded with its domain's session (the password the user gives for the domain).
      [Fact]
      public void SynchronizeDecodesAWindowsAreaWithItsDomainsSession()
      {
         string encoded;
         new Base64AesGzipUtf8Encoder().Encode(new AuthResult("user", "domain password"), Stored, out encoded);
         XmlNode data;
         AccountEntity account = Account(AccessLevel.EncodingType.Windows.ToString(), encoded, out data);
         AuthenticationRequestHandler oldRequest = FileSystemContextBase.AuthRequest;
         FileSystemContextBase.AuthRequest = request => { request.Password = "domain password"; request.Status = AuthStatus.AuthSuccess; };
         try
         {
            Assert.True(account.Synchronize());
            Assert.Equal("stored secret", account.Password);
            Assert.Equal("stored note", account.Note);
            Assert.Equal(encoded, data.InnerText);
         }
         finally
         {
            FileSystemContextBase.AuthRequest = oldRequest;
            DataContext.CachedDocuments.Remove(sub.Id);
         }
      }
   }
}
