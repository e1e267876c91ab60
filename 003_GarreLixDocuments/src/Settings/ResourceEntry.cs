/*
 * A serializable style entry that pairs a style id and node type with a description and a
 * polymorphic SettingsBase payload. The KnownType list names the concrete settings classes that
 * DataContractSerializer accepts in Properties. Clone produces an independent entry whose payload
 * is copied through its own virtual Clone.
 */
using System.Runtime.Serialization;
using GarreLix.UIControls;
using System.ComponentModel;
using GarreLix.Documents.Models;
namespace GarreLix.Documents.Settings
{
	/// <summary>
	/// 文档描述
	/// </summary>
	[DataContract(Name = "DescriptivePropertySheet")]
	[KnownType(typeof(ArticleSettings))]
	[KnownType(typeof(AbstractSettings))]
	[KnownType(typeof(AnchoredBlockSettings))]
	[KnownType(typeof(AssemblyNamespaceSettings))]
	[KnownType(typeof(AuthorSettings))]
	[KnownType(typeof(BlockSettings))]
	[KnownType(typeof(CategorySettings))]
	[KnownType(typeof(FigureSettings))]
	[KnownType(typeof(FloaterSettings))]
	[KnownType(typeof(InlineSettings))]
	[KnownType(typeof(LogicSectionSettings))]
	[KnownType(typeof(ParagraphSettings))]
	[KnownType(typeof(SectionSettings))]
	[KnownType(typeof(TableSettings))]
	[KnownType(typeof(TableCellSettings))]
	[KnownType(typeof(ListSettings))]
	[KnownType(typeof(TextSettings))]
	[KnownType(typeof(IdentifiedLogicSectionSettings))]
	[KnownType(typeof(IdentifiedParagraphSettings))]
	public class ResourceEntry
	{

		/// <summary>
		/// 样式ID
		/// </summary>
		[DataMember(Name = "StyleID")]
		public string StyleId { get; set; }

		/// <summary>
		/// 图元类型
		/// </summary>
		[DataMember(Name = "NodeType")]
		public DocSchemaNodeTypes NodeType
		{
			get { return this.nodeType; }
			set { this.nodeType = value; }
		}
		/// <summary>
		/// DataContractSerializer does not run field initializers, so this Unknown default applies
		/// to entries created in code.
		/// </summary>
		private DocSchemaNodeTypes nodeType = DocSchemaNodeTypes.Unknown;

		/// <summary>
		/// 描述
		/// </summary>
		[DataMember(Name = "Description")]
		public string Description { get; set; }

		/// <summary>
		/// 属性
		/// </summary>
		[DataMember(Name = "Properties")]
		public SettingsBase Properties { get; set; }

		/// <summary>
		/// The strings are immutable, so sharing them is enough. Properties is copied through its
		/// virtual Clone, which yields the matching subclass, and a null payload stays null in the
		/// copy.
		/// </summary>
		public ResourceEntry Clone()
		{
			ResourceEntry CloneNew = new ResourceEntry();
			CloneNew.StyleId = this.StyleId;
			CloneNew.NodeType = this.NodeType;
			CloneNew.Description = this.Description;
			if (this.Properties != null)
				CloneNew.Properties = this.Properties.Clone();
			return CloneNew;
		}
	}
}
