/*
 * Represents one node of a document schema tree as a data-contract record that links itself to its
 * children and contents when they are assigned. Setting Children or Contents pushes this node's ID
 * into each wrapper's data. Ordinary children get ParentId and a weak Parent link, and ordinary
 * contents get ContainerId. Wrappers whose _266743700 flag is set instead gain the ID in an ID
 * list. Parent, Wrap and Owner are weak, non-serialized links that must be restored after loading.
 * With DataContractSerializer's default alphabetical member order, Children and Contents are read
 * before ID, so on load the ID-based updates in those setters are skipped.
 */
using GarreLix.Documents.Properties;
using GarreLix.Documents.Settings;
using GarreLix.UIControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Xml.Serialization;

namespace GarreLix.Documents.Models
{
    /// <summary>
    /// Polymorphic members such as Properties, typed as SettingsBase, can only be written or read
    /// as one of the concrete types listed here; an unlisted derived type makes
    /// DataContractSerializer throw.
    /// </summary>
    [DataContract(Name = "DocSchemaData")]
    [KnownType(typeof(ContentProperties))]
    [KnownType(typeof(FigureSettings))]
    [KnownType(typeof(FloaterSettings))]
    [KnownType(typeof(SettingsItem03))]
    [KnownType(typeof(InlineSettings))]
    [KnownType(typeof(SettingsItem05))]
    [KnownType(typeof(ListSettings))]
    [KnownType(typeof(SettingsItem07))]
    [KnownType(typeof(LogicSectionSettings))]
    [KnownType(typeof(CategorySettings))]
    [KnownType(typeof(SectionSettings))]
    [KnownType(typeof(TableSettings))]
    [KnownType(typeof(SettingsItem12))]
    [KnownType(typeof(SettingsItem13))]
    [KnownType(typeof(SettingsItem14))]
    [KnownType(typeof(TableCellSettings))]
    [KnownType(typeof(TextSettings))]
    [KnownType(typeof(SettingsItem17))]
    [KnownType(typeof(IdentifiedParagraphSettings))]
    [KnownType(typeof(SettingsItem19))]
    [KnownType(typeof(ParagraphSettings))]
    [KnownType(typeof(ArticleSettings))]
    [KnownType(typeof(AbstractSettings))]
    [KnownType(typeof(IdentifiedLogicSectionSettings))]
    [KnownType(typeof(AnchoredBlockSettings))]
    [KnownType(typeof(AssemblyNamespaceSettings))]
    [KnownType(typeof(AuthorSettings))]
    [KnownType(typeof(BlockSettings))]
    public class DocSchemaNode
    {
        [DataMember(Name = "ID")]
        public string ID { get; set; } = null;

        [DataMember(Name = "NodeType")]
        public DocSchemaNodeTypes NodeType { get; set; } = DocSchemaNodeTypes.Unknown;

        [DataMember(Name = "ResID")]
        public string ResourceId { get; set; } = null;

        [DataMember(Name = "ParentID")]
        public string ParentId { get; set; } = null;

        [DataMember(Name = "HostIDList")]
        public string[] HostIdList { get; set; } = null;
        /// <summary>
        /// Not a data member; it is set only by a parent's Children setter, and it reads null
        /// before that or once the parent is collected.
        /// </summary>
        public DocSchemaNode Parent
        {
            get { return parentRef == null ? null : parentRef.Target as DocSchemaNode; }
            private set { parentRef = new WeakReference(value); }
        }

        public NodeWrapper Wrap
        {
            get
            {
                return wrapRef == null ? null : wrapRef.Target as NodeWrapper;
            }
            set
            {
                wrapRef = new WeakReference(value);
            }
        }

        [DataMember(Name = "Children")]
        public NodeWrapper[] Children
        {
            get { return children; }
            set
            {
                // The array reference is stored as is, so changing its elements later does not
                // rerun the linking below; assign a new array to relink.
                children = value;
                if (value != null)
                {
                    foreach (NodeWrapper d in value)
                    {
                        // Wrappers with _266743700 set are not reparented. Instead, this node's ID
                        // is appended to the child's HostIdList without duplicates. For example,
                        // {"A"} with ID "B" becomes {"A","B"} and stays so if the same array is
                        // assigned again.
                        if (d._266743700) //IsVirtualContainer
                        {
                            List<string> s;
                            if (d.Data.HostIdList == null)
                                s = new List<string>();
                            else
                                s = new List<string>(d.Data.HostIdList);
                            if (ID != null && !s.Contains(ID))
                                s.Add(ID);
                            d.Data.HostIdList = s.ToArray();
                        }
                        else
                        {
                            // Other children get ParentId overwritten only when ID is non-null,
                            // but the weak Parent link is always set; Parent's private setter is
                            // reachable because d.Data is itself a DocSchemaNode.
                            if (ID != null)
                                d.Data.ParentId = ID;
                            d.Data.Parent = this;
                        }
                    }
                }
            }
        }

        [DataMember(Name = "Contents")]
        public ContentWrapper[] Contents
        {
            get { return contents; }
            set
            {
                contents = value;
                if (value != null)
                {
                    foreach (ContentWrapper d in value)
                    {
                        // Flagged contents collect this ID in VirtualContainerIds next to any
                        // earlier containers, without duplicates. Other contents get ContainerId
                        // overwritten only when ID is non-null. Contents receive no Parent or
                        // Owner link here.
                        if (d._266743700) //IsVirtualContent
                        {
                            List<string> s;
                            if (d.Data.VirtualContainerIds == null)
                                s = new List<string>();
                            else
                                s = new List<string>(d.Data.VirtualContainerIds);
                            if (ID != null && !s.Contains(ID))
                                s.Add(ID);
                            d.Data.VirtualContainerIds = s.ToArray();
                        }
                        else if (ID != null)
                            d.Data.ContainerId = ID;
                    }
                }
            }
        }
        /// <summary>
        /// Weak reference, so the node does not keep its Document alive.
        /// </summary>
        public Document Owner
        {
            get { return ownerRef == null ? null : ownerRef.Target as Document; }
            set { ownerRef = new WeakReference(value); }
        }

        public GarreLix.UIControls.SettingsBase FindControl(Type type, GarreLix.UIControls.SettingsBase settings, DocSchemaNodeTypes schemaNodeType = DocSchemaNodeTypes.Unknown)
        {
            return null;
        }

        [DataMember(Name = "Properties")]
        public GarreLix.UIControls.SettingsBase Properties = null;
        [DataMember(Name = "PropertiesWrap")]
        public GarreLix.Documents.Settings.PropertySettingsHost PropertiesWrap = null;
        private WeakReference parentRef = null;
        private WeakReference wrapRef = null;
        private NodeWrapper[] children = null;
        private ContentWrapper[] contents = null;
        private WeakReference ownerRef = null;
    }
}
