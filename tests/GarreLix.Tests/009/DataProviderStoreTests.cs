using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.DataProviders;
using GarreLix.Resources.Encoders;
using Xunit;

namespace GarreLix.Tests
{
   // The data providers' start (DataProviderStore.InitializeProviders) and save (SaveConfig): the
   // configuration, encrypted or plain, and the XML documents of the accounts, virtual folders,
   // annotations and histories. The providers' state is static, so these tests run one at a time.
   [Collection("data context")]
   public class DataProviderStoreTests : IDisposable
   {
      // InitializeProviders and SaveConfig join the program's folder and the file name with "\", so under
      // Mono the files are named "<folder>\<name>" beside the folder. XmlDocument.Load reads such a path as
      // a URI, "<folder>/<name>": a document to be loaded is written under both names.
      static string AppFile(string name) { return FileSystemContextBase.AppDomainPath + "\\" + name; }
      static void WriteDocument(string path, string xml)
      {
         File.WriteAllText(path, xml);
         File.WriteAllText(path.Replace('\\', '/'), xml);
      }

      readonly string temp = Path.Combine(Path.GetTempPath(), "p21-" + Guid.NewGuid().ToString("N"));

      public DataProviderStoreTests()
      {
         Directory.CreateDirectory(temp);
         File.Delete(AppFile("ApplcationSettings.sconfig"));
         File.Delete(AppFile("ApplcationSettings.config"));
         File.Delete(AppFile("ApplcationSettings.config").Replace('\\', '/'));
         FileSystemContextBase.AppDataPath = temp;
         FileSystemContextBase.MobileAppDataPath = temp;
         DataContext.DatabasePath = temp;
      }

      public void Dispose()
      {
         File.Delete(AppFile("ApplcationSettings.sconfig"));
         File.Delete(AppFile("ApplcationSettings.config"));
         File.Delete(AppFile("ApplcationSettings.config").Replace('\\', '/'));
         foreach (string f in Directory.GetFiles(Path.GetDirectoryName(temp), Path.GetFileName(temp) + "*"))
            File.Delete(f);
         Directory.Delete(temp, true);
      }

      const string Config = "<config_root><data_proc_applications><application id=\"a1\" name=\"Player\"><app_path>C:\\player.exe</app_path></application></data_proc_applications></config_root>";

      // The encryption is deterministic (its vector comes from the pass phrase), so a configuration that
      // loads back equal saves to the same text.
      [Fact]
      public void ConfigurationRoundTripsPlainAndEncrypted()
      {
         WriteDocument(AppFile("ApplcationSettings.config"), Config);
         DataProviderStore.InitializeProviders(new RootSetGroupHost());
         // No encrypted file yet: the save writes the plain one's content encrypted.
         DataProviderStore.SaveConfig(false);
         string saved = File.ReadAllText(AppFile("ApplcationSettings.sconfig"));
         Assert.DoesNotContain("Player", saved);

         // The encrypted file wins over the plain one.
         WriteDocument(AppFile("ApplcationSettings.config"), "<config_root />");
         DataProviderStore.InitializeProviders(new RootSetGroupHost());
         File.Delete(AppFile("ApplcationSettings.sconfig"));
         DataProviderStore.SaveConfig(false);
         Assert.Equal(saved, File.ReadAllText(AppFile("ApplcationSettings.sconfig")));
      }

      // A configuration encrypted with a key of the test's own does not decrypt with the program's: the
      // start fails in the decoder.
      [Fact]
      public void ConfigurationEncryptedWithAnotherKeyIsRefused()
      {
         string encoded;
         new Base64AesGzipUtf8Encoder().Encode(new SecretKey("test pass phrase", "test encoder key"), Config, out encoded);
         File.WriteAllText(AppFile("ApplcationSettings.sconfig"), encoded);
         try
         {
            Assert.Throws<CryptographicException>(() => DataProviderStore.InitializeProviders(new RootSetGroupHost()));
         }
         finally
         {
            DataProviderStore.SaveConfig(false);
         }
      }

      const string Accounts = "<config_root><security_storages id=\"s\" /><remote_sites id=\"r\" /><access_security id=\"a\" /></config_root>";
      const string VirtualFolders = "<virtual_folder_system><category name=\"Virtual_Folders\" id=\"c\"><folder name=\"Docs\" id=\"f1\"><folder name=\"Work\" id=\"f2\" /></folder></category></virtual_folder_system>";
      const string Annotations = "<filesystem_annotations><item id=\"n1\" notetitle=\"todo\" /></filesystem_annotations>";
      const string Histories = "<filesystem_histories><record entry_id=\"e1\" /></filesystem_histories>";

      [Fact]
      public void DocumentsLoadAndSave()
      {
         WriteDocument(temp + "\\AccountSystemSettings.xdb", Accounts);
         WriteDocument(temp + "\\VirtualFolderSystem.vfs", VirtualFolders);
         WriteDocument(temp + "\\FileSystemAnnotations.xml", Annotations);
         WriteDocument(temp + "\\FileSystemHistories.xdb", Histories);
         WriteDocument(AppFile("ApplcationSettings.config"), Config);
         int reloads = 0;
         FileSystemContextBase.LoadVirtualFoldersDel = callback => reloads++;

         DataProviderStore.InitializeProviders(new RootSetGroupHost());
         Assert.True(DataContext.HasSettingsDocument);
         Assert.Equal("Docs/Work", DataProviderStore.GetVirtualFolderPath("f2"));
         Assert.Equal(new[] { "f1", "f2" }, DataProviderStore.GetVirtualFolderIdChain("f2"));

         DataProviderStore.AddVirtualFolderCategory("Projects");
         Assert.Equal(1, reloads);
         DataProviderStore.ResetFileSystemHistories();
         DataProviderStore.SettingsDirty = true;
         DataProviderStore.AnnotationsDirty = true;
         DataProviderStore.SaveConfig(false);

         XmlDocument saved = new XmlDocument();
         saved.Load(new StringReader(File.ReadAllText(temp + "\\VirtualFolderSystem.vfs")));
         Assert.Equal("f2", saved.SelectSingleNode("//category[@name='Virtual_Folders']/folder/folder/@id").Value);
         Assert.NotNull(saved.SelectSingleNode("//category[@name='Projects']/folder/@id"));
         Assert.Equal("<filesystem_histories />", Flat(File.ReadAllText(temp + "\\FileSystemHistories.xdb")));
         Assert.Equal(Accounts, Flat(File.ReadAllText(temp + "\\AccountSystemSettings.xdb")));
         Assert.Equal(Annotations, Flat(File.ReadAllText(temp + "\\FileSystemAnnotations.xml")));
      }

      [Fact]
      public void StoreWhoseMainWriteFailedIsWrittenOnTheNextSave()
      {
         DataItem storage = new DataItem { StoreId = Guid.NewGuid().ToString(), Name = "store", RootEntry = "Roaming" };
         ConfigDocuments document = new ConfigDocuments { MainDocument = new XmlDocument(), BackupDocument = new XmlDocument() };
         document.MainDocument.LoadXml("<security_store/>");
         document.BackupDocument.LoadXml("<log_root/>");
         document.IsLoaded = true;   // the main document has changes to write
         document.IsSaved = true;    // and so has the log
         FileSystemVShellHelpers.SetDocument(storage, document);

         // The main file's path is taken by a folder, so its write fails; the log is written.
         string mainPath = temp + "\\store.xdb";
         Directory.CreateDirectory(mainPath);
         DataContext.SaveDocument(storage);
         Assert.False(document.IsSaved);

         Directory.Delete(mainPath);
         DataContext.SaveDocument(storage);
         Assert.True(File.Exists(mainPath));
      }

      static string Flat(string xml)
      {
         XmlDocument doc = new XmlDocument();
         doc.LoadXml(xml);
         return doc.OuterXml;
      }
   }
}
