using System.Runtime.Serialization;

namespace GarreLix.Documents.Models
{
    /// <summary>
    /// The body of a .uds/.udsz document as DocumentStore.LoadDocument reads it after the header.
    /// </summary>
    [DataContract(Name = "Document")]
    public class Document
    {
        [DataMember(Name = "Id")]
        public string Id { get; set; }

        /// <summary>
        /// Name of a CultureCode member: the language the document is written in.
        /// </summary>
        [DataMember(Name = "CultureName")]
        public string CultureName { get; set; }

        /// <summary>
        /// The stored pages under the document root, in order.
        /// </summary>
        [DataMember(Name = "RootPage")]
        public PageEntry[] RootPage { get; set; }

        [DataMember(Name = "Settings")]
        public DocumentSettings Settings { get; set; }

        /// <summary>
        /// The header read in front of the body; it is not part of the serialized body.
        /// </summary>
        public DocumentScheme Header { get; set; }
    }
}
