using System.Collections;
using System.Globalization;
using System.IO;
using GarreLix.Code.Globalization;
using GarreLix.Resources.Shared;
using GarreLix.Resources.Storage;
using Xunit;

namespace GarreLix.Tests
{
   public class ResourceProviderTests
   {
      static TextItem Text(string id, string culture, string text, bool special)
      {
	 var item = new TextItem { Special = special, Text = text };
	 ((ResourceItem)item).ID = id;
	 ((ResourceItem)item).Page = "main";
	 ((ResourceItem)item).Lang = new CultureInfo(culture).LCID;
	 return item;
      }

      static ResourceProvider Open(string dir, StorageTypes type)
      {
	 var provider = new ResourceProvider(dir, "en-US");
	 provider.SetCultures(new[] { new TargetDesc { Code = "en-US" }, new TargetDesc { Code = "de-DE" } });
	 provider.StorageType = type;
	 return provider;
      }

      [Fact]
      public void StoresTranslationsInFilesAndMovesThemBetweenStorageKinds()
      {
	 string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	 Directory.CreateDirectory(dir);
	 try {
	    string xml = Path.Combine(dir, "project.xml");
	    ResourceProvider provider = Open(dir, StorageTypes.XmlUnifiedStorage);
	    provider.CreateStorage(xml);
	    provider.SaveText(Text("greeting", "en-US", "Hello", true));
	    provider.SaveText(Text("greeting", "de-DE", "Hallo", false));
	    provider.SaveText(Text("farewell", "en-US", "Bye", true));
	    provider.ClearPageCache();
	    provider.Shutdown();
	    Assert.Empty(provider.Messages);

	    provider = Open(dir, StorageTypes.XmlUnifiedStorage);
	    provider.ScheduleCompleteStorage(xml);
	    Assert.Equal("Hallo", provider.GetText("de-DE", "main", "greeting").Text);
	    Assert.Equal(new[] { "main" }, provider.GetPages("de-DE", null, out ResultCode code));
	    Hashtable page = null;
	    var rows = new ArrayList();
	    provider.GetTranslations("de-DE", "main", ref page, rows, out Hashtable missing);
	    Assert.Single(rows);
	    Assert.Equal("Bye", missing["farewell"]);

	    string resx = Path.Combine(dir, "strings");
	    provider.ExportTo(resx, StorageTypes.ResX, true, null, null, true);
	    Assert.True(File.Exists(resx + ".de-DE.resx"));
	    provider.Shutdown();

	    provider = Open(dir, StorageTypes.UnifiedStorage);
	    provider.CreateStorage(Path.Combine(dir, "lite"));
	    provider.ImportFrom(resx + ".resx", StorageTypes.ResX, new[] { new CultureInfo("de-DE").LCID }, true);
	    Assert.Empty(provider.Messages);
	    Assert.Equal("Hallo", provider.GetText("de-DE", "main", "greeting").Text);
	    Assert.Equal("Bye", provider.GetText("en-US", "main", "farewell").Text);
	    Assert.Equal(2, provider.GetAllIds().Length);
	    provider.ClearPageCache();
	    provider.Shutdown();
	    Assert.True(File.Exists(Path.Combine(dir, "lite.urs")));
	 }
	 finally {
	    Directory.Delete(dir, true);
	 }
      }
   }
}
