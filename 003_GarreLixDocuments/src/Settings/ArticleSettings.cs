/*
 * Holds the settings of an article: a title block, optional header, body and section settings, a
 * list of namespace entries, content types, and two parallel background groups, one for the front
 * and one for the body. Each background group offers a colour and four kinds of brush settings,
 * and FrontBrush and BackgroundBrush turn a group into one WPF Brush by taking the first member
 * that is set. Clone deep-copies the parts from another ArticleSettings, and IsSameAs compares
 * only the title and the namespace entries beyond the base check. Title and NamespaceList are
 * created on first read, while the other parts stay null until set.
 */
using System;
using System.Windows.Media;
using System.Runtime.Serialization;
using System.IO;
using GarreLix;
using GarreLix.Serialization;
using System.Collections.Generic;
using GarreLix.Xml;
using GarreLix.UIControls;
using System.Reflection;

namespace GarreLix.Documents.Settings
{
	[PropertyGridExpand]
	[DataContract(Name="ArticleSettings")]
	public class ArticleSettings : BlockSettings
	{
		#region Constants
		public override string DisplayName
		{
			get
			{
				return GarreLix.Documents.Properties.Resources.Article;
			}
		}
		private BlockSettings title = null;
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]Title",
			DisplayName="[res:]TitleBlock")]
		[DataMemberAttribute(Name="Title")]
		public BlockSettings Title
		{
			// Creates an empty BlockSettings on first read, so Title never returns null; Clone and
			// IsSameAs call its members directly and rely on that.
			get
			{
				if(this.title == null)
					this.title = new GarreLix.Documents.Settings.BlockSettings();
				return title;
			}
			set
			{
				title = value;
			}
		}
		private LogicSectionSettings header = null;
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]ArticleParts/[res:]Header",
			DisplayName="[res:]Header",
			IsNullable=true,
			IsExpandable=true)]
		[DataMemberAttribute(Name="Header")]
		public LogicSectionSettings Header
		{
			get
			{
				return header;
			}
			set
			{
				header = value;
			}
		}
		
		private LogicSectionSettings body = null;
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]ArticleParts/[res:]__1880497796",
			DisplayName="[res:]__1880497796",
			IsNullable=true,
			IsExpandable=true)]
		[DataMemberAttribute(Name="Body")]
		public LogicSectionSettings Body
		{
			get
			{
				return body;
			}
			set
			{
				body = value;
			}
		}
		
		private SectionSettings section = null;
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]ArticleParts/[res:]SectionDefault",
			DisplayName="[res:]Section",
			IsNullable=true,
			IsExpandable=true)]
		[DataMemberAttribute(Name="SectionProps")]
		public SectionSettings Section
		{
			get
			{
				return section;
			}
			set
			{
				section = value;
			}
		}
		
		/// <summary>
		/// Null until NamespaceList is first read. Clone checks this field rather than the
		/// property, so copying from an article without a list does not create one on the source.
		/// </summary>
		private DecorationList<DecorationItem<AssemblyNamespaceSettings>> namespaceList = null;
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]XNameSpace",
			DisplayName="[res:]List",
			IsNullable=true,
			IsExpandable=true)]
		[GarreLix.UIControls.PropertyGridListAttribute(PageSize=5)]
		[DataMemberAttribute(Name="XNameSpaces")]
		public DecorationList<DecorationItem<AssemblyNamespaceSettings>> NamespaceList
		{
			get
			{
				if(this.namespaceList == null)
					this.namespaceList = new DecorationList<DecorationItem<AssemblyNamespaceSettings>>();
				return namespaceList;
			}
			set
			{
				namespaceList = value;
			}
		}
		
		private ContentTypeSettings contentTypes = null;
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]_538247152",
			DisplayName="[res:]__1145921482",
			IsNullable=true,
			IsExpandable=true)]
		[DataMemberAttribute(Name="ContentTypes")]
		public ContentTypeSettings ContentTypes
		{
			get
			{
				return contentTypes;
			}
			set
			{
				contentTypes =value;
			}
		}
		
		/// <summary>
		/// A colour set here wins over all four front brush settings below, as FrontBrush shows.
		/// </summary>
		System.Nullable<System.Windows.Media.Color> frontBackground = null;
		[DataMemberAttribute(Name="FrontBackground")]
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]__184263195/[res:]Front_",
			DisplayName="[res:]__861167050",
			EditorKind = PropertyEditorKind.Color)]
		public System.Nullable<System.Windows.Media.Color> FrontBackground
		{
			get
			{
				return frontBackground;
			}
			set
			{
				frontBackground = value;
			}
		}
		private LinearGradientBrushSettings frontLinearBrush = null;
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]__184263195/[res:]Front_/[res:]Brushes_",
			DisplayName="[res:]LinearGradient_",
			IsNullable=true,
			IsExpandable=true)]
		[DataMemberAttribute(Name="FrontBGLGBrush")]
		public LinearGradientBrushSettings FrontLinearBrush
		{
			get
			{
				
				return frontLinearBrush;
			}
			set
			{
				frontLinearBrush = value;
			}
		}
		private RadialGradientBrushSettings frontRadialBrush = null;
		[DataMemberAttribute(Name="FrontBGRGBrush")]
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]__184263195/[res:]Front_/[res:]Brushes_",
			DisplayName="[res:]RadialGradient_",
			IsNullable=true,
			IsExpandable=true)]
		public RadialGradientBrushSettings FrontRadialBrush
		{
			get
			{
				return frontRadialBrush;
			}
			set
			{
				frontRadialBrush = value;
			}
		}
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]__184263195/[res:]Front_/[res:]Brushes_",
			DisplayName="[res:]Image_",
			IsNullable=true,
			IsExpandable=true)]
		[DataMemberAttribute(Name="FrontBGImgBrush")]
		public ImageBrushProperties FrontImageBrush {get;set;}
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]__184263195/[res:]Front_/[res:]Brushes_",
			DisplayName="[res:]_838267625",
			IsNullable=true,
			IsExpandable=true)]
		[DataMemberAttribute(Name="FrontBGDrawingBrush")]
		public DrawingBrushSettings FrontDrawingBrush{get;set;}
		
		/// <summary>
		/// Same priority rule as frontBackground, applied by BackgroundBrush to the body brush
		/// settings.
		/// </summary>
		System.Nullable<System.Windows.Media.Color> bodyBackground = null;
		[DataMemberAttribute(Name="BodyBackground")]
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]__184263195/[res:]__1880497796",
			DisplayName="[res:]__861167050",
			EditorKind = PropertyEditorKind.Color)]
		public System.Nullable<System.Windows.Media.Color> BodyBackground
		{
			get
			{
				return bodyBackground;
			}
			set
			{
				bodyBackground = value;
			}
		}
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]__184263195/[res:]__1880497796/[res:]Brushes_",
			DisplayName="[res:]LinearGradient_",
			IsNullable=true,
			IsExpandable=true)]
		[DataMemberAttribute(Name="BodyBGLGBrush")]
		public LinearGradientBrushSettings LinearGradientBrush {get;set;}
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]__184263195/[res:]__1880497796/[res:]Brushes_",
			DisplayName="[res:]RadialGradient_",
			IsNullable=true,
			IsExpandable=true)]
		[DataMemberAttribute(Name="BodyBGRGBrush")]
		public RadialGradientBrushSettings RadialGradientBrush {get;set;}
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]__184263195/[res:]__1880497796/[res:]Brushes_",
			DisplayName="[res:]Image_",
			IsNullable=true,
			IsExpandable=true)]
		[DataMemberAttribute(Name="BodyBGImgBrush")]
		public ImageBrushProperties ImageBrush {get;set;}
		[GarreLix.UIControls.PropertyGridMember(
			Category="[res:]__184263195/[res:]__1880497796/[res:]Brushes_",
			DisplayName="[res:]_838267625",
			IsNullable=true,
			IsExpandable=true)]
		[DataMemberAttribute(Name="BodyBGDrawingBrush")]
		public DrawingBrushSettings DrawingBrush {get;set;}
		#endregion Constants
		
		#region DynamicCode
		/// <summary>
		/// Returns a brush for the first front member that is set, in the order colour, linear,
		/// radial, image, drawing, or null when none is set. For example, with both FrontBackground
		/// and FrontLinearBrush set, the result is a SolidColorBrush of that colour and the
		/// gradient is ignored. The solid brush is built anew on each read.
		/// </summary>
		public Brush FrontBrush
		{
			get
			{
				if(this.FrontBackground != null)
					return new SolidColorBrush(this.FrontBackground.Value);
				else if(this.FrontLinearBrush != null)
					return this.FrontLinearBrush.Create();
				else if(this.FrontRadialBrush != null)
					return this.FrontRadialBrush.Create();
				else if(this.FrontImageBrush != null)
					return this.FrontImageBrush.Create();
				else if(this.FrontDrawingBrush != null)
					return this.FrontDrawingBrush.Create();
				return null;
			}
		}
		/// <summary>
		/// Same selection as FrontBrush, over BodyBackground, LinearGradientBrush,
		/// RadialGradientBrush, ImageBrush and DrawingBrush in that order.
		/// </summary>
		public Brush BackgroundBrush
		{
			get
			{
				if(this.BodyBackground != null)
					return new SolidColorBrush(this.BodyBackground.Value);
				else if(this.LinearGradientBrush != null)
					return this.LinearGradientBrush.Create();
				else if(this.RadialGradientBrush != null)
					return this.RadialGradientBrush.Create();
				else if(this.ImageBrush != null)
					return this.ImageBrush.Create();
				else if(this.DrawingBrush != null)
					return this.DrawingBrush.Create();
				return null;
			}
		}
		/// <summary>
		/// Creating an ArticleSettings before calling Clone(this) keeps the copy's type, which the
		/// type check in IsSameAs needs.
		/// </summary>
		public override TextSettings CloneTextSettings()
		{
			ArticleSettings r = new ArticleSettings();
			r.Clone(this);
			return r;
		}
		/// <summary>
		/// Copies the base part first, then the article parts only when other is an
		/// ArticleSettings; for any other type, only the base part is copied.
		/// </summary>
		public override void Clone(TextSettings other)
		{
			base.Clone(other);
			if(other is ArticleSettings)
			{
				var a = other as ArticleSettings;
				// The lazy getter makes Title non-null on both sides, so it is filled in place
				// rather than replaced.
				this.Title.Clone(a.Title);
				// Header and Body are replaced only when the source has them; a null source leaves
				// this object's own value untouched. The cast relies on CloneTextSettings
				// returning a LogicSectionSettings.
				if(a.Header != null)
				{
					this.Header = (GarreLix.Documents.Settings.LogicSectionSettings)a.Header.CloneTextSettings();
				}
				if(a.Body != null)
				{
					this.Body = (GarreLix.Documents.Settings.LogicSectionSettings)a.Body.CloneTextSettings();
				}
				if(a.Section != null)
				{
					this.Section = new GarreLix.Documents.Settings.SectionSettings();
					this.Section.Clone(a.Section);
				}
				// A null source member sets the target member to null, and a non-null one is
				// replaced by its Clone() result cast back to its type. The two colours are
				// Nullable<Color> values and are assigned directly.
				this.ContentTypes = a.ContentTypes?.Clone() as ContentTypeSettings;
				this.FrontBackground = a.FrontBackground;
				this.FrontLinearBrush = a.FrontLinearBrush?.Clone() as LinearGradientBrushSettings;
				this.FrontRadialBrush = a.FrontRadialBrush?.Clone() as RadialGradientBrushSettings;
				this.FrontImageBrush = a.FrontImageBrush?.Clone() as ImageBrushProperties;
				this.FrontDrawingBrush = a.FrontDrawingBrush?.Clone() as DrawingBrushSettings;
				this.BodyBackground = a.BodyBackground;
				this.LinearGradientBrush = a.LinearGradientBrush?.Clone() as LinearGradientBrushSettings;
				this.RadialGradientBrush = a.RadialGradientBrush?.Clone() as RadialGradientBrushSettings;
				this.ImageBrush = a.ImageBrush?.Clone() as ImageBrushProperties;
				this.DrawingBrush = a.DrawingBrush?.Clone() as DrawingBrushSettings;
				// For each source entry, builds a new AssemblyNamespaceSettings from its four
				// strings, keeps the entry's tooltip, and appends it to this object's list in
				// source order.
				if(a.namespaceList != null)
				{
					foreach(DecorationItem<AssemblyNamespaceSettings> o in a.NamespaceList)
					{
						AssemblyNamespaceSettings ns = new GarreLix.Documents.Settings.AssemblyNamespaceSettings();
						ns.Alias = o.Value.Alias;
						ns.AssemblyName = o.Value.AssemblyName;
						ns.NameSpace = o.Value.NameSpace;
						ns.TypeName = o.Value.TypeName;
						this.NamespaceList.Add(new DecorationItem<AssemblyNamespaceSettings>(ns, o.ToolTip));
					}
				}
			}
		}
		/// <summary>
		/// Apart from the base comparison and the type check, header, body, section, content types
		/// and backgrounds do not affect the result.
		/// </summary>
		public override Boolean IsSameAs( TextSettings other)
		{
			if(base.IsSameAs(other) == false)
				return false;
			if(!(other is ArticleSettings))
				return false;
			var s = other as ArticleSettings;
			if(this.Title.IsSameAs(s.Title) == false)
				return false;
			
			// Reading NamespaceList on both sides creates empty lists where none exist, so a
			// missing list and an empty one compare as equal.
			if(this.NamespaceList.Count != s.NamespaceList.Count)
				return false;
			
			// Entries are compared by index, so order matters: [A, B] against [B, A] has equal
			// counts but fails at index 0. Only each item's Value is compared, through
			// ValueEquals; tooltips are not.
			for(int i = 0; i < this.NamespaceList.Count; i++)
			{
				AssemblyNamespaceSettings v2 = this.NamespaceList[i].Value;
				AssemblyNamespaceSettings v1 = s.NamespaceList[i].Value;
				if(v2.ValueEquals(v1) == false)
				   return false;
			}
			return true;
		}
		public override void WriteAttributes(System.IO.TextWriter writer,Dictionary<string,bool> processed)
		{
			base.WriteAttributes(writer,processed);
		}
		#endregion DynamicCode
	}
}
