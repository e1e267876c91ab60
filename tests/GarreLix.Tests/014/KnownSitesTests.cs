using System;
using System.Collections;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using Xunit;

namespace GarreLix.Tests
{
   /// <summary>
   /// 014's known-sites list (AppDataClient): when the provider service does not answer, the sites and their settings
   /// come from the offline copy (KnownSites.conf). The client here has no channel at all (made without its
   /// constructor, which needs the program's WCF configuration), so every service call fails. Reflection: the test
   /// project has no System.ServiceModel reference.
   /// </summary>
   public class KnownSitesTests
   {
      const string Local = "<accountconfig>"
	 + "<site id='s1' domain='small.example' weight='1'><settings id='a' name='Small' edition='Free'><config>&lt;mailbox host='pop.small.example' /&gt;</config></settings></site>"
	 + "<site id='s2' domain='big.example' weight='9'><settings id='b' name='Big' edition='Home'><config /></settings><settings id='c' name='Big' edition='Pro'><config /></settings></site>"
	 + "</accountconfig>";

      static string Names(object list, string property) =>
	 string.Join(",", ((IList)list).Cast<object>().Select(o => (string)o.GetType().GetProperty(property).GetValue(o)));

      [Fact]
      public void WithoutTheServiceSitesAndSettingsComeFromTheOfflineCopy()
      {
	 var type = typeof(Pop3Downloader.ViewModels.MailboxCrypto).Assembly.GetType("Pop3Downloader.Services.AppDataClient");
	 object client = FormatterServices.GetUninitializedObject(type);
	 var local = new XmlDocument();
	 local.LoadXml(Local);
	 type.GetField("LocalSitesXml").SetValue(client, local);

	 object sites = type.GetMethod("GetSites").Invoke(client, null);
	 object settings = type.GetMethod("GetSiteSettings").Invoke(client, null);

	 Assert.Equal(true, type.GetField("UseOfflineData").GetValue(client));
	 Assert.Equal("small.example,big.example", Names(sites, "DomainName"));
	 Assert.Equal("a,b,c", Names(settings, "ID"));
	 Assert.Equal("<mailbox host='pop.small.example' />", ((IList)settings)[0].GetType().GetProperty("XmlConfiguration").GetValue(((IList)settings)[0]));
      }
   }
}
