/*
 * Helpers for the current UI language and a fixed product string. GetNormalizedCulture folds
 * Chinese culture names into zh-CHS or zh-CHT, GetIetfLanguageTag turns the UI culture into an
 * IETF tag, and DownloadText sends that tag as Accept-Language when fetching text.
 * ParseProductInfo splits a built-in product string into name, phase and version.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Markup;
using System.Threading;
using System.Globalization;

namespace Galrilix.Network.Emails.Services
{
    public class MailUtilities
    {
        public static CultureInfo GetNormalizedCulture()
        {
            CultureInfo cp = Thread.CurrentThread.CurrentUICulture;
            string tzStr = cp.Name.ToLower();
            // Names are compared in lower case: "zh-TW" gives zh-CHT, and "zh-SG", being in
            // neither list but starting with "zh-", gives zh-CHS; any non-Chinese culture is
            // returned unchanged.
            if (tzStr == "zh" || tzStr == "zh-chs" || tzStr == "zh-hans" || tzStr == "zh-cn")
                cp = new System.Globalization.CultureInfo("zh-CHS");
            else if (tzStr == "zh-cht" || tzStr == "zh-hant" || tzStr == "zh-tw" || tzStr == "zh-hk" || tzStr == "zh-mo")
                cp = new System.Globalization.CultureInfo("zh-CHT");
            else if (tzStr.StartsWith("zh-"))
                cp = new System.Globalization.CultureInfo("zh-CHS");

            return cp;
        }
        public static string GetIetfLanguageTag()
        {
            CultureInfo cp = Thread.CurrentThread.CurrentUICulture;

            try
            {
                // XmlLanguage maps the culture name to its IETF tag.
                XmlLanguage language = XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentUICulture.Name);
                return language.IetfLanguageTag;
            }
            catch
            {
                string tzStr = cp.Name.ToLower();
                string lt = "";
                if (tzStr == "zh" || tzStr == "zh-chs" || tzStr == "zh-hans" || tzStr == "zh-cn")
                    lt = "zh-cn";
                else if (tzStr == "zh-cht" || tzStr == "zh-hant" || tzStr == "zh-tw" || tzStr == "zh-hk" || tzStr == "zh-sg" || tzStr == "zh-mo")
                    lt = "zh-tw";
                else if (tzStr.StartsWith("zh-"))
                    lt = "zh";
                else lt = tzStr;

                return tzStr;
            }
        }
        /// <summary>
        /// Splits "Name-Phase(V1.2)" at the first "-" into Name and "Phase(V1.2)", then at "(V"
        /// into phase "Phase" and version "1.2"; without "-", "Name (V1.2)" gives name "Name" and
        /// version "1.2". Missing parts stay empty.
        /// </summary>
        public static void ParseProductInfo(out string customerName, out string version, out string phase)
        {
            string _sMessage = "POP3EMailManagementSystem-English(V2.0.0.0)";
            // Leading and trailing "@" characters are removed first.
            customerName = _sMessage.Trim('@');
            phase = "";
            version = "";
            int pos = customerName.IndexOf('-');
            if (pos != -1)
            {
                phase = customerName.Substring(pos + 1);
                customerName = customerName.Substring(0, pos);
                pos = phase.IndexOf("(V");
                if (pos != -1)
                {
                    version = phase.Substring(pos + 2).TrimEnd(')');
                    phase = phase.Substring(0, pos).TrimEnd();
                }
            }
            else
            {
                pos = customerName.IndexOf("(V");
                if (pos != -1)
                {
                    version = customerName.Substring(pos + 2).TrimEnd(')');
                    customerName = customerName.Substring(0, pos).TrimEnd();
                }

            }
        }
        /// <summary>
        /// Downloads the text at the given URL, asking for the current UI language.
        /// </summary>
        public string DownloadText(string url)
        {
            string _strResult = "";

            WebClient k = new WebClient();
            string currentLangauge = GetIetfLanguageTag();
            // Asks the server for content in the current UI language.
            k.Headers.Add("Accept-Language", currentLangauge);
            // Reads the whole response as text with StreamReader's default encoding detection.
            Stream data = k.OpenRead(url);
            StreamReader reader = new StreamReader(data);
            _strResult = reader.ReadToEnd();

            return _strResult;
        }
    }
}
