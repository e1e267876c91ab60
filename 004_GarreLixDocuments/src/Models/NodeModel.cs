using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Windows.Controls;
using System.Windows.Input;
using GarreLix.Documents.Settings;
using GarreLix.Resources.Encoders;
using GarreLix.UIControls;
using SharedContentItem = GarreLix.Documents.Models.DocumentContent;

namespace GarreLix.Documents.Models
{
    /// <summary>
    /// Kinds of the document tree nodes. The order matters: DocumentNode.Definitions offers every
    /// kind from Document (or Group, or Content) on, and IndexPath stops at SubFolder or above.
    /// </summary>
    public enum NodeKind2
    {
        Undefined, None, Root, Folder, SubFolder, Document, Page, Group, Content, Header, Footer,
        Table, TabularPart, TabularRow, Cell, Field, FieldRun, FieldCounter, FieldReference, Formula,
        // Kinds the reader view shows on their own page instead of their parent's (DocSchemaView);
        // no container offers them as children.
        MethodOverload, PropertySetter,
        // Rich document kinds that BlockGenerator renders into FlowDocument blocks. Section up to,
        // but not including, Authors are the structural kinds (IsStructural).
        Title, Section, Article, ArticleBody, Heading, Block, Paragraph, ParagraphBody, List,
        TableColumn, TableRowGroup, Media, Caption, Label, Text, Authors
    }

    /// <summary>
    /// Kinds of the content node that a link holds: text or binary data.
    /// </summary>
    public enum NodeKind { Unknown, TextNode, BinaryNode, Wrapper }

    /// <summary>
    /// Media family of a content node, taken from the prefix of its MIME type.
    /// </summary>
    public enum MediaKind { Unknown, Text, Image, Audio, Video, Message, Application }

    /// <summary>
    /// The language of a document (DocumentScheme.Language and Document.CultureName); each value is
    /// the culture's LCID.
    /// </summary>
    public enum CultureCode
    {
        Invariant = 127, en = 9, en_US = 1033, en_GB = 2057, de = 7, de_DE = 1031, fr = 12, fr_FR = 1036,
        es = 10, es_ES = 3082, it = 16, it_IT = 1040, ru = 25, ru_RU = 1049, zh_CHS = 4, zh_CN = 2052, ja = 17, ja_JP = 1041
    }

    /// <summary>
    /// The kind of a tree node with its display name. The kind lists are what a container may
    /// hold: the header list for ordinary containers (the tree kinds and the rich kinds that
    /// BlockGenerator renders), plus the footer under a Document, and the tabular-part list under
    /// a TabularPart.
    /// </summary>
    [DataContract]
    public class NodeTypeInfo
    {
        [DataMember]
        public NodeKind2 Kind { get; set; }
        [DataMember]
        public string Name { get; set; }
        public NodeContainer Owner { get; set; }

        public NodeTypeInfo() { }
        public NodeTypeInfo(NodeKind2 kind) { Kind = kind; Name = kind.ToString(); }

        /// <summary>
        /// A copy of this kind for the given container; owned copies are bound to it.
        /// </summary>
        public NodeTypeInfo Clone(NodeContainer owner, bool owned)
        {
            NodeTypeInfo copy = new NodeTypeInfo(Kind);
            copy.Name = Name;
            if (owned)
                copy.Owner = owner;
            return copy;
        }

        public static IEnumerable<NodeTypeInfo> Default_Header_Fields()
        {
            return Enum.GetValues(typeof(NodeKind2)).Cast<NodeKind2>()
                .Where(k => k != NodeKind2.Footer && k != NodeKind2.TabularRow && k != NodeKind2.Cell && k != NodeKind2.MethodOverload && k != NodeKind2.PropertySetter)
                .Select(k => new NodeTypeInfo(k));
        }

        public static IEnumerable<NodeTypeInfo> Default_Footer_Fields()
        {
            yield return new NodeTypeInfo(NodeKind2.Footer);
        }

        public static IEnumerable<NodeTypeInfo> Default_TP_Fields()
        {
            yield return new NodeTypeInfo(NodeKind2.TabularRow);
            yield return new NodeTypeInfo(NodeKind2.Cell);
            yield return new NodeTypeInfo(NodeKind2.Field);
            yield return new NodeTypeInfo(NodeKind2.FieldRun);
        }

        /// <summary>
        /// Address wrappers are the nodes that only carry a place in the text: the field runs,
        /// counters and references.
        /// </summary>
        public static bool IsAddrWrapType(DocumentNode node)
        {
            NodeTypeInfo t = node.NodeType;
            return t != null && (t.Kind == NodeKind2.FieldRun || t.Kind == NodeKind2.FieldCounter || t.Kind == NodeKind2.FieldReference);
        }

        /// <summary>
        /// Structural kinds run from Section up to, but not including, Authors: BlockGenerator
        /// renders them under a Root outside edit mode, and the others in edit mode.
        /// </summary>
        public static bool IsStructural(DocumentNode node)
        {
            return node.NodeType.Kind >= NodeKind2.Section && node.NodeType.Kind < NodeKind2.Authors;
        }

        /// <summary>
        /// Tables, rows and cells have no name of their own and show their kind and index.
        /// </summary>
        public static bool ShowsIndex(NodeContainer node)
        {
            NodeTypeInfo t = node.NodeType;
            return t != null && (t.Kind == NodeKind2.Table || t.Kind == NodeKind2.TabularRow || t.Kind == NodeKind2.Cell);
        }
    }

    /// <summary>
    /// Where a node's texts and data live: the page (resource set) key, the text and data pages,
    /// and the file of the data source that binds it.
    /// </summary>
    public class PageDescriptor
    {
        public string DocumentId { get; set; }
        public string Caption { get; set; }
        public string FileName { get; set; }
        public bool IsNew { get; set; }
        public string PageKey { get; set; }
        public string TextPage { get; set; }
        public string DataPage { get; set; }
        public string Title { get { return Caption; } set { Caption = value; } }
        /// <summary>
        /// Resource set names: ResID for both, StringResID and ImageResID when strings and images
        /// are kept apart. Each falls back to the page key, then the document id.
        /// </summary>
        public string ResID { get { return resID ?? PageKey ?? DocumentId; } set { resID = value; } }
        public string StringResID { get { return stringResID ?? TextPage ?? ResID; } set { stringResID = value; } }
        public string ImageResID { get { return imageResID ?? DataPage ?? ResID; } set { imageResID = value; } }
        private string resID, stringResID, imageResID;
    }

    /// <summary>
    /// One stored child of a page: the node's record, its order among the siblings, and whether it
    /// is only a reference to a node stored elsewhere. bNew marks a page added since the save.
    /// </summary>
    [DataContract]
    public class PageEntry
    {
        [DataMember]
        public string ID { get; set; }
        [DataMember]
        public int Order { get; set; }
        [DataMember]
        public bool IsReference { get; set; }
        [DataMember]
        public bool bNew { get; set; }
        [DataMember]
        public NodeData Data { get; set; }
    }

    /// <summary>
    /// One stored content link of a node.
    /// </summary>
    [DataContract]
    public class LinkData
    {
        [DataMember]
        public string ID { get; set; }
        [DataMember]
        public int Order { get; set; }
        [DataMember]
        public bool IsReference { get; set; }
        [DataMember]
        public ContentData Data { get; set; }
    }

    /// <summary>
    /// The stored record of a tree node. ReferencedItem and Node are the live container built from
    /// it (set through Host), which reference entries point at.
    /// </summary>
    [DataContract]
    public class NodeData
    {
        [DataMember]
        public string ID { get; set; }
        [DataMember]
        public string ContentId { get; set; }
        [DataMember]
        public NodeKind2 NodeType { get; set; }
        [DataMember]
        public SettingsBase Properties { get; set; }
        [DataMember]
        public NodeSettingsData Settings { get; set; }
        [DataMember]
        public PageEntry[] Children { get; set; }
        [DataMember]
        public LinkData[] Links { get; set; }
        public object ReferencedItem { get; set; }
        public NodeContainer Host { get { return ReferencedItem as NodeContainer; } set { ReferencedItem = value; } }
        public object Node { get { return ReferencedItem; } }
    }

    /// <summary>
    /// The stored record of a content node (ContentItem.Item).
    /// </summary>
    [DataContract]
    public class ContentData
    {
        [DataMember]
        public string ID { get; set; }
        [DataMember]
        public string ContentId { get; set; }
        [DataMember]
        public NodeKind NodeType { get; set; }
        [DataMember]
        public string MimeType { get; set; }
        [DataMember]
        public SettingsBase Properties { get; set; }
        [DataMember]
        public NodeSettingsData Settings { get; set; }
        public object ReferencedItem { get; set; }
    }

    /// <summary>
    /// Per-node settings: the data source that binds it (SourceId, caption, file), the scheme
    /// entry that gives its properties, and for content nodes the resource id and pages.
    /// </summary>
    [DataContract]
    public class NodeSettingsData
    {
        [DataMember]
        public string SourceId { get; set; }
        [DataMember]
        public string SourceCaption { get; set; }
        [DataMember]
        public string SourceFile { get; set; }
        [DataMember]
        public string SchemeId { get; set; }
        [DataMember]
        public string FileId { get; set; }
        [DataMember]
        public string ResourceId { get; set; }
        [DataMember]
        public string TextSource { get; set; }
        [DataMember]
        public string DataSource { get; set; }
        [DataMember]
        public string SettingsKey { get; set; }
        public string DocumentId { get { return SourceId; } set { SourceId = value; } }
        public NodeContainer Host { get; set; }
        public ContentNode Document { get; set; }
    }

    /// <summary>
    /// Node settings (SettingsBase, the settings sheets of the document) that know the container
    /// they belong to.
    /// </summary>
    [DataContract]
    public abstract class ElementProperties : SettingsBase
    {
        public NodeContainer Host { get; set; }
    }

    /// <summary>
    /// A numbered field: Context names the counter, Counter is its value here.
    /// </summary>
    [DataContract]
    public class FieldProperties : ElementProperties
    {
        public override string DisplayName { get { return GetType().Name; } }

        [DataMember]
        public string Context { get; set; }
        [DataMember]
        public int Counter { get; set; }
    }

    [DataContract]
    public class FieldRunProperties : FieldProperties
    {
    }

    [DataContract]
    public class FieldReferenceProperties : FieldProperties
    {
        /// <summary>
        /// Id of the node whose number the reference shows.
        /// </summary>
        [DataMember]
        public string Id { get; set; }
    }

    [DataContract]
    public class DefaultSettings : SettingsBase
    {
        public override string DisplayName { get { return GetType().Name; } }
    }

    [DataContract]
    public class ContainerSettings : SettingsBase
    {
        public override string DisplayName { get { return GetType().Name; } }
    }

    /// <summary>
    /// One named properties entry of the document settings (DataSources, Entries).
    /// </summary>
    [DataContract]
    public class SettingsEntry
    {
        [DataMember]
        public SettingsBase Properties { get; set; }
    }

    /// <summary>
    /// A table configuration of the document settings, picked by the table's depth.
    /// </summary>
    [DataContract]
    public class TableConfiguration
    {
        [DataMember]
        public SettingsBase Configuration { get; set; }
    }

    /// <summary>
    /// Something that holds node properties.
    /// </summary>
    public interface IContentNode
    {
        SettingsBase Properties { get; set; }
    }

    /// <summary>
    /// A menu entry of a node: a caption with a command (or children), an icon and the flags the
    /// command is run with.
    /// </summary>
    public class NodeLink
    {
        public NodeLink(string caption, RoutedCommand command)
        {
            Caption = caption;
            Command = command;
            Children = new ObservableCollection<NodeLink>();
        }

        public string Caption { get; set; }
        public RoutedCommand Command { get; set; }
        public Image Icon { get; set; }
        public DocumentFlags Flags { get; set; }
        public ObservableCollection<NodeLink> Children { get; private set; }
    }

    /// <summary>
    /// A culture as the reader offers it; IsLocalized tells whether the shown node has a
    /// translation in it.
    /// </summary>
    public class CultureItem
    {
        public CultureItem(CultureInfo culture) { CulInfo = culture; }
        public CultureInfo CulInfo { get; set; }
        public string DisplayName { get { return CulInfo.DisplayName; } }
        public bool IsLocalized { get; set; }
        /// <summary>Whether the document folder holds content in this culture (DocSchemaView lists those first).</summary>
        public bool HasSdkInfo { get; set; }
        /// <summary>When the reader last switched to this culture; kept as ticks in the saved culture list.</summary>
        public DateTime LastOperTime { get; set; }
    }

    /// <summary>
    /// A shared content item as the document tree keeps it: the resource item (id, encoder and
    /// decoder) with its culture, page (resource set), lookup key, title, MIME type and times.
    /// </summary>
    public class DocumentContent : GarreLix.Resources.Shared.ContentItem
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string Category { get; set; }
        public string Comment { get; set; }
        public string Tags { get; set; }
        public string Culture { get; set; }
        public int Lcid { get; set; }
        public string PageKey { get; set; }
        public CipherKey LookupKey { get; set; }
        public string MimeType { get; set; }
        public bool IsLoaded { get; set; }
        public bool IdRemoved { get; set; }
        public DateTime CreationTime { get; set; }
        public DateTime Modified { get; set; }
        public DateTime Timestamp { get; set; }
    }

    /// <summary>
    /// Text of a node in one culture; the text itself is TextHolder.Text.
    /// </summary>
    public class TextHolder : SharedContentItem
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// Binary data of a node in one culture.
    /// </summary>
    public class DataHolder : SharedContentItem
    {
    }

    public class TextContent : TextHolder
    {
        public string Description { get; set; }
        public string Context { get; set; }
        public string DocumentId { get; set; }
        public bool IsChanged { get; set; }
    }

    public class BinaryContent : DataHolder
    {
    }

    /// <summary>
    /// The content document a content node is the root of.
    /// </summary>
    public class ContentDocument
    {
        public ContentNode RootNode { get; set; }
        public string MimeType { get; set; }
    }

    /// <summary>
    /// Ids of the document model: hashes and Guid strings in the file's Base64 form.
    /// </summary>
    public static class HashHelper
    {
        /// <summary>
        /// The MD5 hash of the bytes as hex.
        /// </summary>
        public static string ComputeHash(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "");
        }

        public static string GuidToStr(byte[] data)
        {
            return new Guid(data).ToString("N");
        }

        /// <summary>
        /// A resource id is Base64 with '-' and '_' in place of '+' and '/' and no padding.
        /// </summary>
        public static byte[] ConvertBase64StringToResIDBytes(string resid)
        {
            string s = resid.Replace('-', '+').Replace('_', '/');
            while (s.Length % 4 != 0)
                s += "=";
            try { return Convert.FromBase64String(s); }
            catch (FormatException) { return new byte[0]; }
        }
    }
}
