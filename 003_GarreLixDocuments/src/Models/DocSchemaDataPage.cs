/*
 * A serializable record of one schema page name, whose text and binary variants read back as the
 * shared Page value until they are set separately, plus a modification flag that is not
 * serialized.
 */
namespace GarreLix.Documents.Models
{
    [System.Runtime.Serialization.DataContract(Name="DocSchemaDataPage")]
    public class DocSchemaDataPage
    {
        private string page;
        [System.Runtime.Serialization.DataMember(Name="Page")]
        public string Page { get { return page; } set { page = value; } }

        /// <summary>
        /// Null means the page falls back to Page; assigning null again restores that fallback for
        /// TextPage and BinPage alike.
        /// </summary>
        private string textPage = null;
        [System.Runtime.Serialization.DataMember(Name="TextPage")]
        public string TextPage { get { return textPage != null ? textPage : Page; } set { textPage = value; } }
        private string binPage = null;
        [System.Runtime.Serialization.DataMember(Name="BinPage")]
        public string BinPage { get { return binPage != null ? binPage : Page; } set { binPage = value; } }

        public bool IsModified = false;
    }
}
