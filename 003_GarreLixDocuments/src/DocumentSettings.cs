/*
 * Holds one document's configuration as a single data-contract object that a property grid can
 * also show. Each settings group is backed by a field that its getter fills with a default
 * instance on first read, so readers never receive null. A deserialized object that lacks a member
 * still gives usable defaults. Clone builds a new instance and copies each group through that
 * group's own copy method, along with Position, ResourceTable and Styles. DescriptionsOfType
 * filters ResourceTable by node type and maps the matching keys to their descriptions.
 */
using GarreLix.UIControls;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace GarreLix.Documents {
    [DataContract(Name = "DocumentSettings")]
    [PropertyGridExpand]
    public partial class DocumentSettings : SettingsBase {
        /// <summary>
        /// Static, so every DocumentSettings instance shares one value. It is not a data member and
        /// Clone does not copy it.
        /// </summary>
        private static string label;

        // Класс, описывающий настройки документа.

        #region Public properties

        [DataMember(Name = "Category")]
        [PropertyGridMember(Category = "[res:]Category", DisplayName = "[res:]Category")]
        public Settings.CategorySettings Category {
            // Lazy creation means that a null field is replaced by a new default on the next read,
            // even one set to null through the setter or the public CategoryValue field. This
            // getter therefore never returns null.
            get {
                if (this.CategoryValue == null) this.CategoryValue = new Settings.CategorySettings();
                return this.CategoryValue;
            }
            set {
                this.CategoryValue = value;
            }
        }

        [DataMember(Name = "Article")]
        [PropertyGridMember(Category = "[res:]Article", DisplayName = "[res:]Article")]
        public Settings.ArticleSettings Article {
            get {
                if (this._article == null) this._article = new Settings.ArticleSettings();
                return this._article;
            }
            set {
                this._article = value;
            }
        }

        [DataMember(Name = "Abstract")]
        [PropertyGridMember(Category = "[res:]ArticleParts/[res:]Abstract", DisplayName = "[res:]Abstract")]
        public Settings.AbstractSettings Abstract {
            get {
                if (this._abstract == null) this._abstract = new Settings.AbstractSettings();
                return this._abstract;
            }
            set {
                this._abstract = value;
            }
        }

		/// <summary>
		/// Like the single-object groups, the list starts empty on first read. The grid attributes
		/// mark it with a page size of five and an expandable button.
		/// </summary>
		[DataMember(Name = "Sections")]
		[PropertyGridMember(Category = "[res:]ArticleParts/[res:]LayeredSectionSetting", DisplayName = "[res:]List", HideCategoryToSelectedObject = true, ShowExpandableButton = true)]
		[PropertyGridList(PageSize = 5)]
		public DecorationList<DecorationItem<Settings.SectionSettings>> Sections {
            get {
                if (this._sections == null) this._sections = new DecorationList<DecorationItem<Settings.SectionSettings>>();
                return this._sections;
            }
            set {
                this._sections = value;
            }
        }

        /// <summary>
        /// The serialized name LogicSession differs from the property name. Renaming the property
        /// leaves stored data readable, but changing the DataMember name would stop existing data
        /// from mapping onto this member.
        /// </summary>
        [DataMember(Name = "LogicSession")]
        [PropertyGridMember(Category = "[res:]ArticleParts/[res:]LogicalSection", DisplayName = "[res:]LogicalSection")]
        public Settings.LogicSectionSettings LogicalSection {
            get {
                if (this._logicalSection == null) this._logicalSection = new Settings.LogicSectionSettings();
                return this._logicalSection;
            }
            set {
                this._logicalSection = value;
            }
        }

        [DataMember(Name = "Table")]
        [PropertyGridMember(Category = "[res:]ArticleParts/[res:]Table", DisplayName = "[res:]TableLayout")]
        public Settings.TableSettings Table {
            get {
                if (this._table == null) this._table = new Settings.TableSettings();
                return this._table;
            }
            set {
                this._table = value;
            }
        }

        [DataMember(Name = "TableCell")]
        [PropertyGridMember(Category = "[res:]ArticleParts/[res:]TableCell", DisplayName = "[res:]TableCellLayout")]
        public Settings.TableCellSettings TableCell {
            get {
                if (this._tableCell == null) this._tableCell = new Settings.TableCellSettings();
                return this._tableCell;
            }
            set {
                this._tableCell = value;
            }
        }

        [DataMember(Name = "List")]
        [PropertyGridMember(Category = "[res:]ArticleParts/[res:]List", DisplayName = "[res:]List")]
        public Settings.ListSettings List {
            get {
                if (this._list == null) this._list = new Settings.ListSettings();
                return this._list;
            }
            set {
                this._list = value;
            }
        }

        [DataMember(Name = "Paragraph")]
        [PropertyGridMember(Category = "[res:]ArticleParts/[res:]Paragraph", DisplayName = "[res:]Paragraph")]
        public Settings.ParagraphSettings Paragraph {
            get {
                if (this._paragraph == null) this._paragraph = new Settings.ParagraphSettings();
                return this._paragraph;
            }
            set {
                this._paragraph = value;
            }
        }

        [DataMember(Name = "ContentTypes")]
        [PropertyGridMember(Category = "[res:]_538247152", DisplayName = "[res:]__1145921482")]
        public Settings.ContentTypeSettings ContentTypes {
            // Unlike the text-setting groups, this group is copied in Clone through Clone rather
            // than CloneTextSettings.
            get {
                if (this._contentTypes == null) this._contentTypes = new Settings.ContentTypeSettings();
                return this._contentTypes;
            }
            set {
                this._contentTypes = value;
            }
        }

        /// <summary>
        /// This dictionary is serialized but has no property-grid attribute. DescriptionsOfType
        /// relies on this getter never returning null.
        /// </summary>
        [DataMember(Name = "ResourceTable")]
        public Dictionary<string, Settings.ResourceEntry> ResourceTable {
            get {
                if (this._resourceTable == null) this._resourceTable = new Dictionary<string, Settings.ResourceEntry>();
                return this._resourceTable;
            }
            set {
                this._resourceTable = value;
            }
        }

		public static string Label { get => label; set => label = value; }

		/// <summary>
		/// Every instance returns the same resource string, and no field affects it.
		/// </summary>
		public override string DisplayName {
            get {
                return Properties.Resources._1683069806;
            }
        }

		/// <summary>
		/// It has no DataMember attribute, so data-contract serialization leaves this dictionary
		/// out. Clone still copies it.
		/// </summary>
		public Dictionary<int, StyleResources> Styles {
            get {
                if (this.styles == null) this.styles = new Dictionary<int, StyleResources>();
                return this.styles;
            }
            set {
                this.styles = value;
            }
        }
		#endregion

		#region Fields
		/// <summary>
		/// This field is public, unlike the other backing fields, so callers may write it directly.
		/// The Category getter still replaces a null value with a default.
		/// </summary>
		public Settings.CategorySettings CategoryValue = null;
        private Settings.ArticleSettings _article = null;
        private Settings.AbstractSettings _abstract = null;
        private DecorationList<DecorationItem<Settings.SectionSettings>> _sections = null;
        private Settings.LogicSectionSettings _logicalSection = null;
        private Settings.TableSettings _table = null;
        private Settings.TableCellSettings _tableCell = null;
        private Settings.ListSettings _list = null;
        private Settings.ParagraphSettings _paragraph = null;
        private Settings.ContentTypeSettings _contentTypes = null;
        private Dictionary<string, Settings.ResourceEntry> _resourceTable = null;
        /// <summary>
        /// A new instance starts at -1. It is not a data member, so serialization skips it, and
        /// only Clone carries it over.
        /// </summary>
        public int Position = -1;
        private Dictionary<int, StyleResources> styles = null;
		#endregion

		#region Public methods

		// Функция, возвращающая копию текущих настроек DocumentSettings.
		public override SettingsBase Clone() {
            // Each group is read through its getter, so any null field in the source becomes a
            // default instance before it is copied.
            DocumentSettings documentSettings = new DocumentSettings();
            // The as cast yields null when CloneTextSettings returns some other type. The clone's
            // getter then substitutes a fresh default on its next read.
            documentSettings.Category =
                this.Category == null ?
                    null : this.Category.CloneTextSettings() as Settings.CategorySettings;
            documentSettings.Article =
                this.Article == null ?
                    null : this.Article.CloneTextSettings() as Settings.ArticleSettings;
            documentSettings.Abstract =
                this.Abstract == null ?
                    null : this.Abstract.CloneTextSettings() as Settings.AbstractSettings;
            // The clone gets its own list object. Each entry is whatever Duplicate returns for the
            // source item, added in the source's order.
            if (this.Sections != null) {
                documentSettings.Sections =
                    new DecorationList<DecorationItem<Settings.SectionSettings>>();
                foreach (DecorationItem<Settings.SectionSettings> item in this.Sections) {
                    documentSettings.Sections.Add(item.Duplicate());
                }
            }
            if (this.LogicalSection != null)
                documentSettings.LogicalSection =
                    this.LogicalSection.CloneTextSettings() as Settings.LogicSectionSettings;
            if (this.Table != null)
                documentSettings.Table =
                    this.Table.CloneTextSettings() as Settings.TableSettings;
            if (this.TableCell != null)
                documentSettings.TableCell =
                    this.TableCell.CloneTextSettings() as Settings.TableCellSettings;
            if (this.List != null)
                documentSettings.List =
                    this.List.CloneTextSettings() as Settings.ListSettings;
            if (this.Paragraph != null)
                documentSettings.Paragraph =
                    this.Paragraph.CloneTextSettings() as Settings.ParagraphSettings;
            if (this.ContentTypes != null)
                documentSettings.ContentTypes =
                    this.ContentTypes.Clone() as Settings.ContentTypeSettings;
            documentSettings.Position = this.Position;
            // ToDictionary keeps each key and stores item.Value.Clone(). The new dictionary uses
            // the default string comparer, whatever comparer the source dictionary had.
            if (this.ResourceTable != null)
                documentSettings.ResourceTable =
                    this.ResourceTable.ToDictionary(item => item.Key, item => item.Value.Clone());
            // A new dictionary is built and each key is paired with the Duplicate of its
            // StyleResources. The source's keys are unique, so Add cannot meet a duplicate.
            if (this.Styles != null) {
                documentSettings.Styles = new Dictionary<int, StyleResources>();
                foreach (KeyValuePair<int, StyleResources> item in this.Styles)
                    documentSettings.Styles.Add(item.Key, item.Value.Duplicate());
            }
            return documentSettings;
        }

        // Функция, возвращающая описания ресурсов, относящихся к узлам
        // определенного типа, в соответствии с настройками DocumentSettings.
        public Dictionary<string, string> DescriptionsOfType(
                Models.DocSchemaNodeTypes type) {
            // Keys come straight from ResourceTable, so Add never sees a repeated key. For
            // example, entries k1 (type A, description d1) and k2 (type B, description d2) give
            // {k1: d1} for type A. A type with no entries gives an empty dictionary, because the
            // ResourceTable getter always supplies a dictionary.
            Dictionary<string, string> result =
                new Dictionary<string, string>();
            foreach (KeyValuePair<string, Settings.ResourceEntry> variable in
                    this.ResourceTable.Where(d => d.Value.NodeType == type))
                result.Add(variable.Key, variable.Value.Description);
            return result;
        }

		#endregion
	}
}
