using System.Globalization;
using System.Resources;
using GarreLix.Documents.Converters;
using SharedContentItem = GarreLix.Documents.Models.DocumentContent;

namespace GarreLix.Documents.Models
{
    /// <summary>
    /// The localizer a document tree may be built with (DocumentStore.BuildPageTree): it reads a
    /// content's text or data in the content's culture from the page resources that
    /// DocumentStore.GetPageConverter opens, under the resource name the content ids give.
    /// Without one, the nodes read the same resources in the current UI culture.
    /// </summary>
    public class CultureContext
    {
        private static string ResourceName(string id)
        {
            return DocumentStore.UseFileResources ? DocumentStore.ResourceIdToGuid(id) : "RS_" + id;
        }

        private static LocalizedResources Page(string pageKey)
        {
            PageDescriptor page = new PageDescriptor();
            page.PageKey = pageKey;
            return DocumentStore.GetPageConverter(page);
        }

        /// <summary>
        /// True when the page holds the resource in that very culture, not through a fallback.
        /// </summary>
        public bool HasTranslation(int lcid, string pageKey, string id)
        {
            ResourceSet set = Page(pageKey).ResourceStore.GetResourceSet(new CultureInfo(lcid), true, false);
            return set != null && set.GetObject(ResourceName(id)) != null;
        }

        public void LoadContent(SharedContentItem content)
        {
            LocalizedResources page = Page(content.PageKey);
            if (content.LookupKey != null || content.Decoder != null)
            {
                page.Decoder = content.Decoder;
                page.Key = content.LookupKey;
            }
            CultureInfo culture = new CultureInfo(content.Lcid);
            if (content is TextHolder)
                ((TextHolder)content).Text = page.GetString(ResourceName(content.ID), culture);
            else
                content.Data = page.GetBuffer(ResourceName(content.ID), culture);
        }

        public void LocalizeText(TextContent content)
        {
            LoadContent(content);
        }

        public void LocalizeData(SharedContentItem content)
        {
            LoadContent(content);
        }
    }
}
