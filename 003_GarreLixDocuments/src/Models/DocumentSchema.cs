using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GarreLix.Documents.Models
{
    using GarreLix.Serialization;

    /// <summary>
    /// The document schema data
    /// </summary>
    [DataContract(Name = "DocumentSchema")]
    public class DocumentSchema
    {
        /// <summary>
        /// The document header
        /// </summary>
        private DocumentScheme header;

        /// <summary>
        /// The document header
        /// </summary>
        public DocumentScheme Header
        {
            // Header carries no DataMember, so it is not saved with the schema and is null after
            // deserializing.
            get { return this.header; }
            set { this.header = value; }
        }

        /// <summary>
        /// The default resource storage kind.
        /// </summary>
        [DataMember(Name = "ResStorageKind")]
        public string ResourceStorageKind
        {
            get { return this.resStorageKind; }
            set { resStorageKind = value; }
        } string resStorageKind = null;

        /// <summary>
        /// The category roots.
        /// </summary>
        [DataMember(Name = "CategRoots")]
        public List<DocumentNode> CategoryRoots
        {
            // Can be null: nothing here creates the list, so callers check before enumerating or
            // adding.
            get { return _categRoots; }
            set { _categRoots = value; }
        }
        List<DocumentNode> _categRoots;

        /// <summary>
        /// The root page.
        /// </summary>
        [DataMember(Name = "RootPage")]
        public string RootPage
        {
            get { return this.rootPgContentID; }
            set { rootPgContentID = value; }
        }
        string rootPgContentID = null;

        /// <summary>
        /// The total settings.
        /// </summary>
        [DataMember(Name = "Settings")]
        public DocumentSettings Settings
        {
            // Null until assigned; no default settings object is created.
            get { return this.settings; }
            set { settings = value; }
        } DocumentSettings settings = null;

        /// <summary>
        /// The removed resources.
        /// </summary>
        [DataMember(Name = "RemovedResources")]
        public List<string> RemovedResources
        {
            // Null until assigned, both for new instances and for saved data without a
            // RemovedResources entry.
            get { return this.removedResources; }
            set { removedResources = value; }
        } List<string> removedResources = null;
    }
}
