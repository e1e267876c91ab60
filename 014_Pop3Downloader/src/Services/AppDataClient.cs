/*
 * Fetches service sites and their settings from a WCF service, caches the online result for thirty
 * minutes, and falls back to sites read from a local XML document when a call fails. Every request
 * carries a call context built from the current UI culture, the local time zone and fixed
 * application constants. GetSites fills the online cache, and GetSiteSettings then attaches
 * settings to those sites, so GetSites has to succeed first. Any exception switches the client to
 * offline mode until UseOfflineData is reset. From then on both methods answer only from the
 * offline entry, or return null after showing the error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using GarreLix.Services.AppInfo;
using System.Xml;
using GarreLix.Services.AppInfo.Models;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace Pop3Downloader.Services
{   
    /// <summary>
    /// Holds one fetched site list; LoadedAt is stamped when the entry is constructed, just before
    /// the service call that fills it.
    /// </summary>
    internal class SiteCacheEntry 
    {
        public List<ServiceSite> Sites = null;
        public DateTime LoadedAt = DateTime.Now;
        /// <summary>
        /// Set once the settings of all sites have been merged into Sites, so they are fetched at
        /// most once per entry.
        /// </summary>
        public bool SettingsLoaded = false;
    }

    public class AppDataClient: ClientBase<IAppDataService> 
    {
        internal const int CacheLifetimeMinutes = 30;
        public const string ApplicationName = "POP3EMailManagementSystem-English(V1.1.0.0)";
        public const string ApplicationEdition = "English";

        /// <summary>
        /// Offline source: the "site" children of its root element are deserialized into sites when
        /// an online call fails.
        /// </summary>
        public XmlDocument LocalSitesXml = null;
        public bool UseOfflineData = false; 

        /// <summary>
        /// Entry built from LocalSitesXml and used while UseOfflineData is set.
        /// </summary>
        SiteCacheEntry responseAtBegin_Full = null;
        /// <summary>
        /// Online entry, replaced once it is older than CacheLifetimeMinutes.
        /// </summary>
        SiteCacheEntry response_Full = null;

        /// <summary>
        /// "HTTP" names an endpoint configuration that ClientBase looks up in the application
        /// configuration.
        /// </summary>
        public AppDataClient():base("HTTP") {}

        public AppDataClient(string config):base(config) {}

        CallContext CallContext
        {
            get {

                // A fresh context is built on each read, so a change of UI culture takes effect on
                // the next call.
                CallContext cc = new CallContext();

                CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
                string lcidName = culture.Name.ToLower();
                // Chinese culture names are folded into the two legacy neutral cultures:
                // simplified names and any other zh- name map to zh-CHS, and traditional ones map
                // to zh-CHT. For example, "zh-SG" reaches the StartsWith branch and becomes
                // zh-CHS, while "zh-HK" becomes zh-CHT; all other cultures pass through unchanged.
                if (lcidName == "zh" || lcidName == "zh-chs" || lcidName == "zh-hans" || lcidName == "zh-cn")
                    culture = new CultureInfo("zh-CHS");
                else if (lcidName == "zh-cht" || lcidName == "zh-hant" || lcidName == "zh-tw" || lcidName == "zh-hk" || lcidName == "zh-mo")
                    culture = new CultureInfo("zh-CHT");
                else if (lcidName.StartsWith("zh-"))
                    culture = new CultureInfo("zh-CHS");
                cc.LCID = culture.LCID;

                // BaseUtcOffset is the standard offset, without any daylight-saving adjustment,
                // sent as ticks (one hour is 36,000,000,000).
                cc.TimeZoneOffset = TimeZoneInfo.Local.BaseUtcOffset.Ticks;

                cc.ApplicationID = AppDataClient.ApplicationName.Trim('@');
                cc.ServiceType = AppServiceType.Shell;
                cc.ServiceSubType = AppServiceSubType.File;
                cc.ApplicationEdition = AppDataClient.ApplicationEdition.Trim('@');

                return cc;
            }
        }

        public List<ServiceSite> GetSites()
        {
            // Once offline, no online call is tried; null means no local data has been loaded.
            if (UseOfflineData)
            {
                if (responseAtBegin_Full == null) 
                    return null;
                else
                    return responseAtBegin_Full.Sites;
            }

            try
            {
                // An entry loaded 29 minutes ago is reused; one loaded 31 minutes ago is fetched
                // again.
                if (this.response_Full == null || DateTime.Now - this.response_Full.LoadedAt > TimeSpan.FromMinutes(CacheLifetimeMinutes))
                {
                    this.response_Full = new SiteCacheEntry();
                    this.response_Full.Sites = Channel.GetSites(this.CallContext);
                }
                return this.response_Full.Sites;
            }
            catch (Exception err)
            {
                // Set before the fallback, so later calls go straight to offline data even when no
                // local XML exists.
                UseOfflineData = true;
                if (LocalSitesXml != null)
                {
                    // read from local site data
                    XmlNodeList nodes = LocalSitesXml.DocumentElement.SelectNodes("site");
                    // Each failure that reaches this point replaces any earlier offline entry.
                    responseAtBegin_Full = new SiteCacheEntry();
                    responseAtBegin_Full.Sites = new List<ServiceSite>();

                    foreach (XmlNode node in nodes)
                    {
                        ServiceSite site = new ServiceSite();
                        site.Deserialize(node);
                        responseAtBegin_Full.Sites.Add(site);
                    }
                    return responseAtBegin_Full.Sites;
                }

                // show error and return
                ShowError(err);
                // Callers get null when neither the service nor local data could supply sites.
                return null;
            }
        }

        public List<ServiceSiteSettings> GetSiteSettings()
        {
            if (UseOfflineData)
            {
                // Offline settings come only from the deserialized sites, since each ServiceSite
                // carries its own SiteSettings list.
                if (this.responseAtBegin_Full != null ) 
                    return responseAtBegin_Full.Sites.SelectMany(d => d.SiteSettings, (d, x) => x).ToList();
                else
                    return null;
            }
        
            try
            {
                // Relies on response_Full having been filled by an earlier GetSites call.
                if (response_Full.SettingsLoaded == false)
                {
                    // One call fetches the settings; each is then attached to the cached site
                    // whose ID matches its SiteID.
                    List<ServiceSiteSettings> list = Channel.GetSiteSettings(CallContext, null,ServiceSettingsStatus.All);
                    foreach (ServiceSiteSettings ss in list)
                    {
                        // SingleOrDefault throws if two cached sites share an ID, which lands in
                        // the catch below and switches to offline mode.
                        ServiceSite site= response_Full.Sites.Where(d => d.ID == ss.SiteID ).SingleOrDefault();

                        // Settings for unknown sites are dropped, and a setting whose ID the site
                        // already holds is not added twice; SiteRef links each added setting back
                        // to its site.
                        if (site != null && !site.SiteSettings.Where(d => d.ID == ss.ID).Any())
                        {
                            ss.SiteRef = site;
                            site.SiteSettings.Add(ss);
                        }
                    }
                    response_Full.SettingsLoaded = true;
                }

                // Flattens the settings of all sites into one list, in site order.
                return response_Full.Sites.SelectMany(d => d.SiteSettings, (d, x) => x).ToList();                
            }
            catch (Exception err)
            {
                UseOfflineData = true;
                // Prefers an offline entry already loaded by GetSites before reading the XML
                // again.
                if (responseAtBegin_Full != null)
                {
                    return responseAtBegin_Full.Sites.SelectMany(d => d.SiteSettings, (d, x) => x).ToList();
                }
                
                if (LocalSitesXml != null)
                {
                    // read from local site data
                    XmlNodeList nodes = LocalSitesXml.DocumentElement.SelectNodes("site");
                    responseAtBegin_Full = new SiteCacheEntry();
                    responseAtBegin_Full.Sites = new List<ServiceSite>();

                    foreach (XmlNode node in nodes)
                    {
                        ServiceSite site = new ServiceSite();
                        site.Deserialize(node);
                        responseAtBegin_Full.Sites.Add(site);
                    }
                    return responseAtBegin_Full.Sites.SelectMany(d => d.SiteSettings, (d, x) => x).ToList();                    
                }

                // show error and return
                ShowError(err);
                return null;
            }
        }
        
        /// <summary>
        /// The WPF message box stands in a method of its own, so that the offline path also runs where WPF is missing.
        /// </summary>
        void ShowError(Exception err)
        {
            MessageBox.Show(GetExceptionString(err));
        }

        string GetExceptionString(Exception e)
        {
            string str = "";
            // Walks the InnerException chain, and each exception adds four lines: type name,
            // message, stack trace and source. An outer exception with one inner exception gives
            // eight lines, outer first.
            while (e != null)
            {
                str += e.GetType().Name + "\r\n";
                str += e.Message + "\r\n";
                str += e.StackTrace + "\r\n";
                str += e.Source + "\r\n";
                e = e.InnerException;
            }
            return str;
        }
    }
}
