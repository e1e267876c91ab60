// The contract and models of the vendor's application-data service (WCF, endpoint "HTTP" in app.config), which
// AppDataClient calls for the list of known mail providers. The service itself is the vendor's and is not part of
// the program; the models also read and write the offline copy (KnownSites.conf: <site> nodes).
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml;
using GarreLix.Services.AppInfo.Models;

namespace GarreLix.Services.AppInfo
{
    [ServiceContract]
    public interface IAppDataService
    {
        [OperationContract]
        List<ServiceSite> GetSites(CallContext context);

        [OperationContract]
        List<ServiceSiteSettings> GetSiteSettings(CallContext context, string siteId, ServiceSettingsStatus status);

        [OperationContract]
        ServiceSiteSettings GetSiteSetting(CallContext context, string settingId);

        [OperationContract]
        bool AllowRemoteSync(string applicationId);
    }
}

namespace GarreLix.Services.AppInfo.Models
{
    public enum AppServiceType { AppUsageService, MonkAppGateway, Shell }

    public enum AppServiceSubType { UsagePrintAppPage, FGMailAggregatorWin, File }

    public enum ServiceSettingsStatus { All, AllServiceSettings }

    /// <summary>Who calls: the application, its edition, and the caller's language and time zone.</summary>
    [DataContract]
    public class CallContext
    {
        [DataMember] public int LCID { get; set; }
        [DataMember] public long TimeZoneOffset { get; set; }
        [DataMember] public string ApplicationID { get; set; }
        [DataMember] public string ApplicationEdition { get; set; }
        [DataMember] public AppServiceType ServiceType { get; set; }
        [DataMember] public AppServiceSubType ServiceSubType { get; set; }
    }

    /// <summary>A mail provider's domain with its account settings.</summary>
    [DataContract]
    public class ServiceSite
    {
        [DataMember] public string ID { get; set; }
        [DataMember] public string DomainName { get; set; }
        [DataMember] public int DomainWeight { get; set; }
        [DataMember] public List<ServiceSiteSettings> SiteSettings { get; set; } = new List<ServiceSiteSettings>();

        /// <summary>Appends this site as a &lt;site&gt; node, with a &lt;settings&gt; node for each of its settings.</summary>
        public void Serialize(XmlNode parent)
        {
            XmlDocument doc = parent.OwnerDocument ?? (XmlDocument)parent;
            XmlElement site = doc.CreateElement("site");
            site.SetAttribute("id", ID);
            site.SetAttribute("domain", DomainName);
            site.SetAttribute("weight", DomainWeight.ToString());
            foreach (ServiceSiteSettings settings in SiteSettings)
            {
                XmlElement node = doc.CreateElement("settings");
                node.SetAttribute("id", settings.ID);
                node.SetAttribute("name", settings.SuggestedName);
                node.SetAttribute("edition", settings.EditionName);
                node.SetAttribute("description", settings.ServiceDescription);
                if (settings.LogoData != null)
                    node.AppendChild(doc.CreateElement("logo")).InnerText = Convert.ToBase64String(settings.LogoData);
                node.AppendChild(doc.CreateElement("config")).InnerText = settings.XmlConfiguration ?? "";
                site.AppendChild(node);
            }
            parent.AppendChild(site);
        }

        /// <summary>Reads a &lt;site&gt; node that Serialize wrote.</summary>
        public void Deserialize(XmlNode node)
        {
            ID = node.Attributes["id"]?.Value;
            DomainName = node.Attributes["domain"]?.Value;
            int weight;
            DomainWeight = int.TryParse(node.Attributes["weight"]?.Value, out weight) ? weight : 0;
            SiteSettings = new List<ServiceSiteSettings>();
            foreach (XmlNode child in node.SelectNodes("settings"))
            {
                XmlNode logo = child.SelectSingleNode("logo");
                SiteSettings.Add(new ServiceSiteSettings
                {
                    ID = child.Attributes["id"]?.Value,
                    SiteID = ID,
                    SiteRef = this,
                    SuggestedName = child.Attributes["name"]?.Value,
                    EditionName = child.Attributes["edition"]?.Value,
                    ServiceDescription = child.Attributes["description"]?.Value,
                    LogoData = logo == null ? null : Convert.FromBase64String(logo.InnerText),
                    XmlConfiguration = child.SelectSingleNode("config")?.InnerText
                });
            }
        }
    }

    /// <summary>One account setting of a provider: its name, edition and server configuration (XML text).</summary>
    [DataContract]
    public class ServiceSiteSettings
    {
        [DataMember] public string ID { get; set; }
        [DataMember] public string SiteID { get; set; }
        public ServiceSite SiteRef { get; set; }
        [DataMember] public string SuggestedName { get; set; }
        [DataMember] public string EditionName { get; set; }
        [DataMember] public string ServiceDescription { get; set; }
        [DataMember] public string XmlConfiguration { get; set; }
        [DataMember] public byte[] LogoData { get; set; }
        /// <summary>The provider's logo: LogoData under the dialog's name.</summary>
        public byte[] SiteLogo { get { return LogoData; } }
    }
}
