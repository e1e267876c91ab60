/*
 * Holds a document's settings as a tree of setting groups for the article and its parts, edited in
 * a property grid and stored through DataContract serialization. Each group property creates an
 * empty instance the first time it is read, so callers and the grid can read it without a null
 * check, even when deserialized data left it unset. Clone builds a separate copy part by part for
 * editing without touching the source. GetDescriptionsByType reads the resource table to give one
 * node type's key-to-description map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.UIControls;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using GarreLix.Documents.Settings;
using GarreLix.Documents.Models;

namespace GarreLix.Documents
{
    [PropertyGridExpand]
    [DataContract(Name = "DocumentSettings")]
    public class DocumentSettings:PropertyContainer
    {
        /// <summary>
        /// Static, so one value is shared by every instance; DataContract serialization writes only
        /// members marked DataMember, so this is never saved with a document.
        /// </summary>
        private static string defaultName;
        public static string DefaultName { get => defaultName; set => defaultName = value; }
        public override string Title => Properties.Resources._forDocument;


        /// <summary>
        /// Serialized under the name "Category"; reading it stores a new CategorySettings in
        /// CategoryValue when that field is null, so the getter never returns null.
        /// </summary>
        [DataMember(Name = "Category")]
        [PropertyGridMember(DisplayName = "[res:]Category",Category = "[res:]Category")]
        public CategorySettings Category {
            get { 
                if(CategoryValue == null)CategoryValue = new CategorySettings();
                return CategoryValue; }
            set {
                CategoryValue = value;
            }
        }

        /// <summary>
        /// Public backing field for Category; it has no DataMember, so it is reached in serialized
        /// data only through the Category property, and it may still be null until Category is
        /// first read.
        /// </summary>
        public CategorySettings CategoryValue = null;

        [DataMember(Name = "Article")]
        [PropertyGridMember(DisplayName = "[res:]Article", Category = "[res:]Article")]
        public ArticleSettings Article
        {
            get {
                if (article == null) article = new ArticleSettings();
                return article; }
            set
            {
                article = value;
            }
        }
        private ArticleSettings article = null;

        [DataMember(Name = "Abstract")]
        [PropertyGridMember(DisplayName = "[res:]Abstract", Category = "[res:]ArticleParts/[res:]Abstract")]
        public AbstractSettings Abstract
        {
            get {
                if (abstractSettings == null) abstractSettings = new AbstractSettings();
                return abstractSettings; }
            set
            {
                abstractSettings = value;
            }
        }
        private AbstractSettings abstractSettings = null;


        /// <summary>
        /// Each SectionSettings sits in an ItemWrapper inside an EditableList; Clone copies this
        /// list wrapper by wrapper.
        /// </summary>
        [DataMember(Name = "Sections")]
        [PropertyGridMember(DisplayName = "[res:]List", Category = "[res:]ArticleParts/[res:]LayeredSectionSetting", IsList = true, IsExpanded = true)]
        [PropertyGridList( PageSize = 5)]
        public EditableList<ItemWrapper<SectionSettings>> Sections
        {
            get {
                if (sections == null) sections = new EditableList<ItemWrapper<SectionSettings>>();
                return sections; }
            set
            {
                sections = value;
            }
        }
        private EditableList<ItemWrapper<SectionSettings>> sections = null;



        [DataMember(Name = "LogicSession")]
        [PropertyGridMember(DisplayName = "[res:]LogicalSection", Category = "[res:]ArticleParts/[res:]LogicalSection")]
        public ContentPartSettings LogicalSection
        {
            get {
                if (logicalSection == null) logicalSection = new ContentPartSettings();
                return logicalSection; }
            set
            {
                logicalSection = value;
            }
        }
        private ContentPartSettings logicalSection = null;






        [DataMember(Name = "Table")]
        [PropertyGridMember(DisplayName = "[res:]TableLayout", Category = "[res:]ArticleParts/[res:]Table")]
        public TableSettings Table
        {
            get {
                if (table == null) table = new TableSettings();
                return table; }
            set
            {
                table = value;
            }
        }
        private TableSettings table = null;





        [DataMember(Name = "TableCell")]
        [PropertyGridMember(DisplayName = "[res:]TableCellLayout", Category = "[res:]ArticleParts/[res:]TableCell")]
        public TableCellSettings TableCell
        {
            get {
                if (tableCell == null) tableCell = new TableCellSettings();
                return tableCell; }
            set
            {
                tableCell = value;
            }
        }
        private TableCellSettings tableCell = null;

        [DataMember(Name = "List")]
        [PropertyGridMember(DisplayName = "[res:]List", Category = "[res:]ArticleParts/[res:]List")]
        public ListSettings List
        {
            get {
                if (list == null) list = new ListSettings();
                return list; }
            set
            {
                list = value;
            }
        }
        private ListSettings list = null;

        [DataMember(Name = "Paragraph")]
        [PropertyGridMember(DisplayName = "[res:]Paragraph", Category = "[res:]ArticleParts/[res:]Paragraph")]
        public CellParagraphSettings Paragraph
        {
            get {
                if (paragraph == null) paragraph = new CellParagraphSettings();
                return paragraph; }
            set
            {
                paragraph = value;
            }
        }
        private CellParagraphSettings paragraph = null;
     

        [DataMember(Name = "ContentTypes")]
        [PropertyGridMember(DisplayName = "[res:]ContentTypes", Category = "[res:]ContentTypes")]
        public ContentTypeSettings ContentTypes
        {
            get {
                if (contentTypes == null) contentTypes = new ContentTypeSettings();
                return contentTypes; }
            set {
                contentTypes = value;
            }
        }
        private ContentTypeSettings contentTypes = null;

        /// <summary>
        /// Keyed sheets that carry a node type and a description; GetDescriptionsByType filters
        /// them. It has no property-grid attribute.
        /// </summary>
        [DataMember(Name = "ResourceTable")]
        public Dictionary<string, DescriptivePropertySheet> ResourceTable
        {
            get {
                if (resourceTable == null) resourceTable = new Dictionary<string, DescriptivePropertySheet>();
                return resourceTable; }
            set
            {
                resourceTable = value;
            }
        }
        private Dictionary<string, DescriptivePropertySheet> resourceTable = null;
        /// <summary>
        /// Starts at -1; as a field without DataMember it is not serialized, so Clone is the path
        /// shown that carries it to another instance.
        /// </summary>
        public int Version = -1;

        /// <summary>
        /// Keyed by int, created on first read like the groups above; with no DataMember it is not
        /// written by DataContract serialization.
        /// </summary>
        public Dictionary<int, StyleConfig> Styles
        {
            get {
                if (styles == null) styles = new Dictionary<int, StyleConfig>();
                return styles; }
            set
            {
                styles = value;
            }
        }
        private Dictionary<int, StyleConfig> styles = null;
        /// <summary>
        /// Assigns a copy of each part through the setters, so the new instance shares no group
        /// objects with this one, apart from what the copy methods of each part share.
        /// </summary>
        public override PropertyContainer Clone()
        {
            DocumentSettings d = new DocumentSettings();
            d.Category = (Category == null) ? null : Category.CreateCopy() as CategorySettings;
            d.Article = (Article == null) ? null : Article.CreateCopy() as ArticleSettings;
            d.Abstract = (Abstract == null) ? null : Abstract.CreateCopy() as AbstractSettings;
            // A new list receives a clone of each wrapper in the same order, so editing a section
            // in the copy does not change this list; the casts to List let the loop use List
            // enumeration and Add.
            if (Sections != null)
            {
                d.Sections = new EditableList<ItemWrapper<SectionSettings>>();
                foreach (ItemWrapper<SectionSettings> s in (List<ItemWrapper<SectionSettings>>)Sections)
                {
                    ((List<ItemWrapper<SectionSettings>>)d.Sections).Add(s.Clone());
                }
            }
            if (LogicalSection != null) d.LogicalSection = LogicalSection.CreateCopy() as ContentPartSettings;
            if (Table != null) d.Table = Table.CreateCopy() as TableSettings;
            if (TableCell != null) d.TableCell = TableCell.CreateCopy() as TableCellSettings;
            if (List != null) d.List = List.CreateCopy() as ListSettings;
            if (Paragraph != null) d.Paragraph = Paragraph.CreateCopy() as CellParagraphSettings;
            if (ContentTypes != null) d.ContentTypes = ContentTypes.Clone() as ContentTypeSettings;
            d.Version = Version;
            // Keys are copied as they are and each StyleConfig is cloned; an entry with a null
            // value would fail at kv.Value.Clone().
            if (this.Styles != null)
            {
                d.Styles = new Dictionary<int, StyleConfig>();
                foreach (KeyValuePair<int, StyleConfig> kv in Styles) d.Styles.Add(kv.Key, kv.Value.Clone());
            }
            return d;
        }
        /// <summary>
        /// Returns a new dictionary each call, empty when no sheet matches or the table is empty.
        /// </summary>
        public Dictionary<string,string> GetDescriptionsByType(GarreLix.Documents.Models.DocumentNodeType type)
        {
            Dictionary<string, string> d;
            d = new Dictionary<string, string>();
            // Keys come from a dictionary, so Add cannot hit a duplicate; for example a table with
            // "a" (type T, "first") and "b" (another type) gives {"a": "first"} for T.
            foreach (KeyValuePair<string, DescriptivePropertySheet> s in this.ResourceTable.Where(t => t.Value.NodeType == type))
            {
                d.Add(s.Key, s.Value.Description);
            }
            return d;
        }
    }


}
