/*
 * A WCF client for an application-info service that fetches sites and their settings, caches them
 * in memory, and falls back to sites parsed from a local XML document when a call fails. GetSites
 * keeps a 30-minute cache of sites. GetSiteSettings merges every setting into those cached sites
 * once per cache, so it expects GetSites to have filled the cache first. Any failure sets
 * isOffline, and from then on every method serves only the offline cache or null; nothing in this
 * class clears the flag. Failures are reported through handleException, which shows a report
 * dialog on the UI thread for at most the first two errors.
 */
using System;
using System.Windows;
using System.Net.Mail;
using System.ServiceModel;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.Threading;
using System.Diagnostics;
using System.Windows.Controls;
using GarreLix.Services.AppInfo;
using GarreLix.Services.AppInfo.Models;

namespace Galrilix.Network.Emails.Services
{
    /// <summary>
    /// Holds one fetched site list, when the cache object was created, and whether all settings
    /// have been merged into its sites.
    /// </summary>
    class SiteCache
    {
        public List<ServiceSite> Sites = null;
        /// <summary>
        /// Set when the object is built, before the remote call runs, so the cache's age counts
        /// from just before the fetch.
        /// </summary>
        public DateTime FetchedAt = DateTime.Now;
        public bool AllSettingsLoaded = false;
    }

    public class AppDataClient : ClientBase<IAppDataService>
	{
		#region Application Info Service
		/// <summary>
		/// Age limit, in minutes, after which GetSites fetches the sites again.
		/// </summary>
		internal const int CacheMinutes = 30;

        public const string ApplicationId = "YOUR_APPLICATION_ID";
        public const string ApplicationEdition = "English";

        /// <summary>
        /// Expected to hold "site" elements under its document element; used only after a failure.
        /// </summary>
        public XmlDocument LocalSitesXml = null;
        public bool isOffline = false;
        private SiteCache mOfflineSiteInfo = null;
        private SiteCache mServiceSiteInfo = null;
        private int mErrorCount = 0;

        /// <summary>
        /// "HTTP" is the name of the endpoint configuration the base client loads.
        /// </summary>
        public AppDataClient() : base("HTTP") { }

        public AppDataClient(string config)
            : base(config)
        {
        }

        /// <summary>
        /// Builds a new context on each call, so culture and time-zone changes made since the last
        /// call are picked up.
        /// </summary>
        private CallContext GetCallContext()
        {
            CallContext context = new CallContext();
            System.Globalization.CultureInfo uiCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

            // Chinese cultures collapse to zh-CHS or zh-CHT, and any other zh- name falls back to
            // simplified. For example, zh-SG gives zh-CHS and zh-HK gives zh-CHT; non-Chinese
            // cultures pass through unchanged.
            string uiLang = uiCulture.Name.ToLower();
            if (uiLang == "zh" || uiLang == "zh-chs" || uiLang == "zh-hans" || uiLang == "zh-cn")
                uiCulture = new System.Globalization.CultureInfo("zh-CHS");
            else if (uiLang == "zh-cht" || uiLang == "zh-hant" || uiLang == "zh-tw" || uiLang == "zh-hk" || uiLang == "zh-mo")
                uiCulture = new System.Globalization.CultureInfo("zh-CHT");
            else if (uiLang.StartsWith("zh-"))
                uiCulture = new System.Globalization.CultureInfo("zh-CHS");

            context.LCID = uiCulture.LCID; // adapt from current thread UI culture
            // BaseUtcOffset leaves out daylight saving; for UTC+1 this is 36,000,000,000 ticks.
            context.TimeZoneOffset = TimeZoneInfo.Local.BaseUtcOffset.Ticks;
            // Trim('@') strips only leading and trailing '@' characters.
            context.ApplicationID = ApplicationId.Trim('@');
            context.ServiceType = AppServiceType.AppUsageService;
            context.ServiceSubType = AppServiceSubType.UsagePrintAppPage;
            context.ApplicationEdition = ApplicationEdition.Trim('@');
            return context;
        }

        // get sites info
        public List<ServiceSite> GetSites()
        {
            // While offline the service is never retried; the result is the offline site list, or
            // null if none was built.
            if (isOffline)
                return mOfflineSiteInfo == null ? null : mOfflineSiteInfo.Sites;

            try
            {
                // Refetches when there is no cache or it is older than CacheMinutes; a cache made
                // 31 minutes ago is replaced. The new SiteCache starts with AllSettingsLoaded
                // false, so settings are merged again after a refetch.
                if (mServiceSiteInfo == null || DateTime.Now - mServiceSiteInfo.FetchedAt > TimeSpan.FromMinutes(CacheMinutes))
                {
                    // --- remote service ---
                    mServiceSiteInfo = new SiteCache();
                    mServiceSiteInfo.Sites = Channel.GetSites(GetCallContext());
                }

                return mServiceSiteInfo.Sites;
            }
            catch (Exception webEx)
            {
                // Set before reporting, so every later call takes the offline path.
                isOffline = true;               
                handleException(webEx);
                // Each "site" element is turned into a ServiceSite by its own Deserialize,
                // replacing any earlier offline cache.
                if (LocalSitesXml != null)
                {
                    // ---> load sites.xml
                    System.Xml.XmlNodeList sites = LocalSitesXml.DocumentElement.SelectNodes("site");

                    mOfflineSiteInfo = new SiteCache();
                    mOfflineSiteInfo.Sites = new List<ServiceSite>();
                    foreach (XmlNode node in sites)
                    {
                        ServiceSite site = new ServiceSite();
                        site.Deserialize(node);
                        mOfflineSiteInfo.Sites.Add(site);
                    }
                    return mOfflineSiteInfo.Sites;
                }
                else
                {
                    // The raw exception chain is shown only when there is no local XML to fall
                    // back on; null is returned either way.
                    System.Windows.MessageBox.Show(GetExceptionMessages(webEx));
                }
                return null;
            }
        }

        // Sites service API to get all site settings
        public List<ServiceSiteSettings> GetSiteSettings()
        {
            // Offline results are every setting of every offline site, flattened into one list.
            if (isOffline)
            {
                if (mOfflineSiteInfo != null)
                    return mOfflineSiteInfo.Sites.SelectMany((d) => d.SiteSettings, (d, x) => x).ToList();
                else
                    return null;
            }

            try
            {
                if (mServiceSiteInfo.AllSettingsLoaded == false)
                {
                    // get email application info and settings
                    List<ServiceSiteSettings> appsettings_list = Channel.GetSiteSettings(GetCallContext(), null, ServiceSettingsStatus.AllServiceSettings);
                    foreach (ServiceSiteSettings ss in appsettings_list)
                    {
                        // SingleOrDefault throws on duplicate site IDs, which ends in the catch. A
                        // setting whose site is not listed is skipped.
                        ServiceSite host = this.mServiceSiteInfo.Sites.Where((d) => d.ID == ss.SiteID).SingleOrDefault();
                        if (host == null)
                            continue;
                        List<ServiceSiteSettings> host_settings = host.SiteSettings;
                        // Settings already on the site with the same ID are not added again, so
                        // repeated entries from the service do not duplicate; new ones get a
                        // back-link to their site.
                        if (host_settings.Where((d) => d.ID == ss.ID).Any() == false)
                        {
                            ss.SiteRef = host;
                            host.SiteSettings.Add(ss);
                        }
                    }
                    mServiceSiteInfo.AllSettingsLoaded = true;
                }
                // Flattened site by site, each site's settings kept in list order.
                return this.mServiceSiteInfo.Sites.SelectMany((d) => d.SiteSettings, (d, x) => x).ToList();
            }
            catch (Exception webEx)
            {
                isOffline = true;
                handleException(webEx);
                // An existing offline cache is reused before the XML is parsed again.
                if (mOfflineSiteInfo != null)
                {
                    return mOfflineSiteInfo.Sites.SelectMany((d) => d.SiteSettings, (d, x) => x).ToList();
                }
                else if (LocalSitesXml != null)
                {
                    // ---> load sites.xml
                    XmlNodeList sites = LocalSitesXml.DocumentElement.SelectNodes("site");

                    mOfflineSiteInfo = new SiteCache();
                    mOfflineSiteInfo.Sites = new List<ServiceSite>();
                    foreach (XmlNode node in sites)
                    {
                        ServiceSite site = new ServiceSite();
                        site.Deserialize(node);
                        mOfflineSiteInfo.Sites.Add(site);
                    }
                    return mOfflineSiteInfo.Sites.SelectMany((d) => d.SiteSettings, (d, x) => x).ToList();
                }
                else
                {
                    System.Windows.MessageBox.Show(GetExceptionMessages(webEx));
                }
                return null;
            }
        }

        /// <summary>
        /// Null means offline or failed, which callers can tell apart from a false returned by the
        /// service. No call context is sent with this request.
        /// </summary>
        public bool? AllowRemoteSync(string app_id)
        {
            if (isOffline)
                return null;

            try
            {
                return Channel.AllowRemoteSync(app_id);
            }
            catch (Exception webEx)
            {
                isOffline = true;
                handleException(webEx);
                return null;
            }
        }

        /// <summary>
        /// The setting is fetched on every call and is never cached or merged into the sites.
        /// </summary>
        public ServiceSiteSettings GetSiteSetting(string settingId)
        {
            if (isOffline) return null;

            try
            {
                var context = GetCallContext();
                return Channel.GetSiteSetting(context, settingId);
            }
            catch (Exception webEx)
            {
                isOffline = true;
                handleException(webEx);
                return null;
            }
        }

        /// <summary>
        /// From a worker thread this calls itself through the UI dispatcher; Dispatcher.Invoke is
        /// synchronous, so the worker waits until the dialog closes.
        /// </summary>
        private void handleException(Exception ex)
        {
            // avoid too many error messages, give user only two error messages
            if (mErrorCount > 1)
                return;

            if (System.Windows.Application.Current.Dispatcher.CheckAccess() == false) // Dispatcher != Dispatcher.CurrentDispatcher
            {
                System.Windows.Application.Current.Dispatcher.Invoke(
                    (Action<Exception>)this.handleException,
                    new object[] { ex });
            }
            else
            {
                Website.ReportDialogWindow error_report_form = new Website.ReportDialogWindow()
                {
                    AppendXamlBlock = Properties.Resources.ApplicationError,
                    ReportUrl = "http://" + Properties.Settings.Default.WebDomainAndAppRoot
                        + "/Products/ProductUserInput.aspx?type=error",
                    LastException = ex,
                    ForceSubmitOnClose = true
                };
                // Modal, so the error count goes up only after the user closes the dialog.
                error_report_form.ShowDialog();

                // avoid too many error messages, give user only two error messages
                mErrorCount++;
            }
        }

        /// <summary>
        /// Walks the InnerException chain from the outermost exception inward, adding type name,
        /// message, stack trace and source on separate lines for each.
        /// </summary>
        private string GetExceptionMessages(Exception ex)
        {
            string txtError = "";

            while (ex != null)
            {
                txtError += ex.GetType().Name + "\r\n";
                txtError += ex.Message + "\r\n";
                txtError += ex.StackTrace + "\r\n";
                txtError += ex.Source + "\r\n";

                ex = ex.InnerException;
            }
            return txtError;
        }
	
		#endregion
	}
}
