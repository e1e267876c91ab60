/*
 * Holds one piece of document content as a data-contract record: its identity, node type, resource
 * reference, MIME type, link flag, the IDs of its real and virtual containers, and serialized
 * property data. DocSchemaNode's Contents setter fills ContainerId or VirtualContainerIds when
 * this content is attached to a node. Owner is not a data member, so it is lost on serialization
 * and must be set again after loading.
 */
using GarreLix.Documents.Properties;
using GarreLix.Documents.Settings;
using GarreLix.UIControls;
using System;
using System.Runtime.Serialization;
using System.Windows;

namespace GarreLix.Documents.Models
{
    [DataContract(Name = "DocContentData")]
    [KnownType(typeof(ContentProperties))]
    public class DocContent
    {
        [DataMember(Name = "ID")]
        public string ID { get; set; } = null;

        [DataMember(Name = "NodeType")]
        public ContentNodeType NodeType { get; set; } = ContentNodeType.Unknown;

        [DataMember(Name = "ResID")]
        public string ResourceId { get; set; } = null;

        [DataMember(Name = "MimeType")]
        public string MimeType { get; set; } = null;

        [DataMember(Name = "IsLink")]
        public bool IsLink { get; set; } = false;

        [DataMember(Name = "ContainerID")]
        public string ContainerId { get; set; } = null;

        [DataMember(Name = "VirtualContainerIDs")]
        public string[] VirtualContainerIds { get; set; } = null;

        [DataMember(Name = "Properties")]
        public GarreLix.Documents.Settings.ContentProperties Properties = null;
        [DataMember(Name = "PropertiesWrap")]
        public GarreLix.Documents.Settings.PropertySettingsHost PropertiesWrap = null;
        /// <summary>
        /// Weak, so content never keeps its Document alive. Reads null before an owner is set
        /// or once the owner is collected.
        /// </summary>
        public Document Owner
        {
            get { return ownerRef == null ? null : ownerRef.Target as Document; }
            // Setting null still stores a WeakReference whose Target is null, so the getter then
            // returns null.
            set { ownerRef = new WeakReference(value); }
        }
        private WeakReference ownerRef = null;
    }
}
