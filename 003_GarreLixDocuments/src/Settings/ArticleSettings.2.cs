/*
 * Article-level document settings with a title block, optional header, body and section parts, an
 * XML namespace list, content types, and separate front and body backgrounds. Each background is
 * either a color or one of four brush settings. FrontBrush and BodyBrush turn these into a WPF
 * brush by a fixed priority. CreateCopy builds a fresh instance and hands it to Clone, which lets
 * the base class copy its part first. Beyond the base comparison, IsEqualTo checks only the title
 * and the namespace list. The attributes feed both the property grid and DataContract
 * serialization.
 */
using System.Collections.Generic;
using System.Linq;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
    [PropertyGridExpand]
    [System.Runtime.Serialization.DataContract(Name="ArticleSettings")]
    public class ArticleSettings : BlockSettings
    {
        public override string Description { get { return Properties.Resources.Article; } }        

        /// <summary>
        /// Created on first read, so the Title getter never returns null. Clone and IsEqualTo call
        /// Title methods without a null check because of this. Setting it to null only means the
        /// next read builds a new empty BlockSettings.
        /// </summary>
        private BlockSettings title = null;
        [System.Runtime.Serialization.DataMember(Name="Title")]
        [PropertyGridMember(Category="[res:]Title", DisplayName = "[res:]TitleBlock")]
        public BlockSettings Title 
        {
            get
            {
                if (title == null)
                    title = new BlockSettings();
                return title; 
            }
            set { title = value; }
        }


        /// <summary>
        /// Header, Body and Section may stay null; AllowNull lets the grid leave them unset, and
        /// Clone copies them only when the source has one.
        /// </summary>
        private ContentPartSettings header = null;
        [PropertyGridMember(Category="[res:]ArticleParts/[res:]Header", DisplayName = "[res:]Header", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name="Header")]
        public ContentPartSettings Header { get { return header; } set { header = value; } }
        
        private ContentPartSettings body = null;
        [System.Runtime.Serialization.DataMember(Name="Body")]
        [PropertyGridMember(Category="[res:]ArticleParts/[res:]__636428559", DisplayName = "[res:]__636428559", ShowChildren=true, AllowNull=true)]
        public ContentPartSettings Body { get { return body; } set { body = value; } }

        private SectionSettings section = null;
        [PropertyGridMember(Category="[res:]ArticleParts/[res:]SectionDefault", DisplayName = "[res:]Section", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name="SectionProps")]
        public SectionSettings Section { get { return section; } set { section = value; } }

        /// <summary>
        /// Created lazily like Title, so the XNameSpaces getter never returns null even though the
        /// field can be null. Clone tests the field directly so that reading a source does not
        /// create an empty list in it.
        /// </summary>
        private GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<XNameSpaceSettings>> xNameSpaces = null;
        [System.Runtime.Serialization.DataMember(Name="XNameSpaces")]
        [PropertyGridList(PageSize=5)]
        [PropertyGridMember(Category="[res:]XNameSpace", DisplayName = "[res:]List", ShowChildren=true, AllowNull=true)]
        public GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<XNameSpaceSettings>> XNameSpaces 
        { 
            get 
            {
                if (xNameSpaces == null)
                    xNameSpaces = new GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<XNameSpaceSettings>>();
                return xNameSpaces; 
            } 
            set
            {
                xNameSpaces = value;
            } 
        }

        private ContentTypeSettings contentTypes = null;
        [PropertyGridMember(Category="[res:]_1454441093", DisplayName = "[res:]__226493593", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name="ContentTypes")]
        public ContentTypeSettings ContentTypes { get { return contentTypes; } set { contentTypes = value; } }

        /// <summary>
        /// When set, this color takes priority over every front brush setting in FrontBrush.
        /// </summary>
        [PropertyGridMember(Category="[res:]_1394116035/[res:]Front_", DisplayName = "[res:]_1089865962", ValueType = PickerMode.Color)]
        [System.Runtime.Serialization.DataMember(Name="FrontBackground")]
        public System.Windows.Media.Color? FrontBackgroundColor { get { return frontBackgroundColor; } set { frontBackgroundColor = value; } }

        /// <summary>
        /// The field is declared after its property, which has no effect on the default of null.
        /// </summary>
        private System.Windows.Media.Color? frontBackgroundColor = default(System.Windows.Media.Color?);
        
        /// <summary>
        /// FrontBrush uses only the first non-null member of this group, in the order linear
        /// gradient, radial gradient, image, drawing; any others that are set are ignored.
        /// </summary>
        private LinearGradientBrushSettings frontLinearGradientBrush;
        [PropertyGridMember(Category="[res:]_1394116035/[res:]Front_/[res:]Brushes_", DisplayName = "[res:]LinearGradient_", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name="FrontBGLGBrush")]
        public LinearGradientBrushSettings FrontLinearGradientBrush { get { return frontLinearGradientBrush; } set { frontLinearGradientBrush = value; } }
        
        private RadialGradientBrushSettings frontRadialGradientBrush;
        [PropertyGridMember(Category="[res:]_1394116035/[res:]Front_/[res:]Brushes_", DisplayName = "[res:]RadialGradient_", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name="FrontBGRGBrush")]
        public RadialGradientBrushSettings FrontRadialGradientBrush { get { return frontRadialGradientBrush; } set { frontRadialGradientBrush = value; } }

        private ImageBrushSettings frontImageBrush;
        [PropertyGridMember(Category="[res:]_1394116035/[res:]Front_/[res:]Brushes_", DisplayName = "[res:]Image_", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name="FrontBGImgBrush")]
        public ImageBrushSettings FrontImageBrush { get { return frontImageBrush; } set { frontImageBrush = value; } }
        
        private DrawingBrushSettings frontDrawingBrush;
        [System.Runtime.Serialization.DataMember(Name="FrontBGDrawingBrush")]
        [PropertyGridMember(Category="[res:]_1394116035/[res:]Front_/[res:]Brushes_", DisplayName = "[res:]_831244228", ShowChildren=true, AllowNull=true)]
        public DrawingBrushSettings FrontDrawingBrush { get { return frontDrawingBrush; } set { frontDrawingBrush = value; } }


        /// <summary>
        /// The body background follows the same scheme as the front one: a color that, when set,
        /// wins over the four body brush settings.
        /// </summary>
        [PropertyGridMember(Category="[res:]_1394116035/[res:]__636428559", DisplayName = "[res:]_1089865962", ValueType = PickerMode.Color)]
        [System.Runtime.Serialization.DataMember(Name="BodyBackground")]
        public System.Windows.Media.Color? BodyBackgroundColor { get { return bodyBackgroundColor; } set { bodyBackgroundColor = value; } }
        
        private System.Windows.Media.Color? bodyBackgroundColor = default(System.Windows.Media.Color?);

        private LinearGradientBrushSettings bodyLinearGradientBrush;
        [System.Runtime.Serialization.DataMember(Name="BodyBGLGBrush")]
        [PropertyGridMember(Category="[res:]_1394116035/[res:]__636428559/[res:]Brushes_", DisplayName = "[res:]LinearGradient_", ShowChildren=true, AllowNull=true)]
        public LinearGradientBrushSettings BodyLinearGradientBrush { get { return bodyLinearGradientBrush; } set { bodyLinearGradientBrush = value; } }
        
        private RadialGradientBrushSettings bodyRadialGradientBrush;
        [System.Runtime.Serialization.DataMember(Name="BodyBGRGBrush")]
        [PropertyGridMember(Category="[res:]_1394116035/[res:]__636428559/[res:]Brushes_", DisplayName = "[res:]RadialGradient_", ShowChildren=true, AllowNull=true)]
        public RadialGradientBrushSettings BodyRadialGradientBrush { get { return bodyRadialGradientBrush; } set { bodyRadialGradientBrush = value; } }

        private ImageBrushSettings bodyImageBrush;
        [PropertyGridMember(Category="[res:]_1394116035/[res:]__636428559/[res:]Brushes_", DisplayName = "[res:]Image_", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name="BodyBGImgBrush")]
        public ImageBrushSettings BodyImageBrush { get { return bodyImageBrush; } set { bodyImageBrush = value; } }
        
        private DrawingBrushSettings bodyDrawingBrush;
        [System.Runtime.Serialization.DataMember(Name="BodyBGDrawingBrush")]
        [PropertyGridMember(Category="[res:]_1394116035/[res:]__636428559/[res:]Brushes_", DisplayName = "[res:]_831244228", ShowChildren=true, AllowNull=true)]
        public DrawingBrushSettings BodyDrawingBrush { get { return bodyDrawingBrush; } set { bodyDrawingBrush = value; } }

        /// <summary>
        /// Resolves the front background on each read, so every call returns a new brush. For
        /// example, with both FrontBackgroundColor and FrontLinearGradientBrush set, the result is
        /// a SolidColorBrush of the color. If neither the color nor any brush setting is present,
        /// the result is null.
        /// </summary>
        public System.Windows.Media.Brush FrontBrush
        {
            get 
            {
                if (FrontBackgroundColor != null)
                    return new System.Windows.Media.SolidColorBrush(FrontBackgroundColor.Value);
                else if (FrontLinearGradientBrush != null)
                    return FrontLinearGradientBrush.Create();
                else if (FrontRadialGradientBrush != null)
                    return FrontRadialGradientBrush.Create();
                else if (FrontImageBrush != null)
                    return FrontImageBrush.Create();
                else if (FrontDrawingBrush != null)
                    return FrontDrawingBrush.Create();
                else
                    return null;
            }
        }

        /// <summary>
        /// Same priority chain as FrontBrush, applied to the body members: color, then linear,
        /// radial, image and drawing brush settings, else null.
        /// </summary>
        public System.Windows.Media.Brush BodyBrush
        {
            get
            {
                if (BodyBackgroundColor != null)
                    return new System.Windows.Media.SolidColorBrush(BodyBackgroundColor.Value);
                else if (BodyLinearGradientBrush != null)
                    return BodyLinearGradientBrush.Create();
                else if (BodyRadialGradientBrush != null)
                    return BodyRadialGradientBrush.Create();
                else if (BodyImageBrush != null)
                    return BodyImageBrush.Create();
                else if (BodyDrawingBrush != null)
                    return BodyDrawingBrush.Create();
                else
                    return null;
            }
        }

        /// <summary>
        /// Starts from a new ArticleSettings so that Clone's copy-into-existing rules run against
        /// empty members, and the copy does not inherit stale parts or namespaces.
        /// </summary>
        public override DocumentSettings CreateCopy()
        {
            ArticleSettings a = new ArticleSettings();
            a.Clone(this);
            return a;
        }

        /// <summary>
        /// Title is cloned into the existing lazily created instance. Header, body and section get
        /// new instances only when present in the source. Background colors are copied by value;
        /// brush and content type settings get their own copies.
        /// </summary>
        public override void Clone(DocumentSettings source)
        {
            // The base part is copied first. For a source that is not ArticleSettings, only that
            // base part is copied.
            base.Clone(source);

            if (source is ArticleSettings)
            {
                ArticleSettings at = source as ArticleSettings;
                // Title is copied into this object's existing instance. Both getters create an
                // instance if needed, so neither side can be null here.
                Title.Clone(at.Title);

                // A null Header in the source leaves this object's Header as it was rather than
                // clearing it. The same holds for Body and Section.
                if (at.Header != null)
                {
                    Header = (ContentPartSettings)at.Header.CreateCopy();
                }
                if (at.Body != null)
                {
                    Body = (ContentPartSettings)at.Body.CreateCopy();
                }
                if (at.Section != null)
                {
                    // Section is copied by building a new SectionSettings and cloning into it,
                    // rather than through CreateCopy.
                    Section = new SectionSettings();
                    Section.Clone(at.Section);
                }

                // Because of the null-conditional, a null source member yields null here. So
                // unlike Header, Body and Section, the content types and background members are
                // always overwritten. The `as` cast also gives null if Clone returns another type.
                ContentTypes = at.ContentTypes?.Clone() as ContentTypeSettings;
                FrontBackgroundColor = at.FrontBackgroundColor;
                FrontLinearGradientBrush = at.FrontLinearGradientBrush?.Clone() as LinearGradientBrushSettings;
                FrontRadialGradientBrush = at.FrontRadialGradientBrush?.Clone() as RadialGradientBrushSettings;
                FrontImageBrush = at.FrontImageBrush?.Clone() as ImageBrushSettings;
                FrontDrawingBrush = at.FrontDrawingBrush?.Clone() as DrawingBrushSettings;
                BodyBackgroundColor = at.BodyBackgroundColor;
                BodyLinearGradientBrush = at.BodyLinearGradientBrush?.Clone() as LinearGradientBrushSettings;
                BodyRadialGradientBrush = at.BodyRadialGradientBrush?.Clone() as RadialGradientBrushSettings;
                BodyImageBrush = at.BodyImageBrush?.Clone() as ImageBrushSettings;
                BodyDrawingBrush = at.BodyDrawingBrush?.Clone() as DrawingBrushSettings;

                // Entries are appended, not replaced, so namespaces already in this object stay;
                // after CreateCopy the list starts empty. Each namespace is rebuilt field by
                // field, and the source wrapper's IsSelected flag is kept.
                if (at.xNameSpaces != null)
                    foreach (ItemWrapper<XNameSpaceSettings> xn in at.XNameSpaces)
                    {
                        XNameSpaceSettings xen = new XNameSpaceSettings();
                        xen.Prefix = xn.Item.Prefix;
                        xen.NameSpace = xn.Item.NameSpace;
                        xen.SchemaLocation = xn.Item.SchemaLocation;

                        XNameSpaces.Add(new ItemWrapper<XNameSpaceSettings>(xen, xn.IsSelected));
                    }
            }
        }

        /// <summary>
        /// Returns false when the base comparison fails or the other object is not an
        /// ArticleSettings. Beyond that, it compares only Title and the namespaces. Header, body,
        /// section, content types and backgrounds do not take part.
        /// </summary>
        public override bool IsEqualTo(DocumentSettings other)
        {
            if (!base.IsEqualTo(other) || !(other is ArticleSettings))
                return false;

            ArticleSettings d = other as ArticleSettings;

            if (!Title.IsEqualTo(d.Title))
                return false;
            // The counts must match before the pairwise loop, which keeps indexing into d's list
            // in range.
            if (!((System.Collections.Generic.List<ItemWrapper<XNameSpaceSettings>>)XNameSpaces).Count().Equals(((System.Collections.Generic.List<ItemWrapper<XNameSpaceSettings>>)d.XNameSpaces).Count()))
                return false;

            // Namespaces are compared position by position with XNameSpaceSettings.IsEqualTo, so
            // [a, b] and [b, a] differ. The wrappers' IsSelected flags are not compared.
            for (int i = 0; i < ((System.Collections.Generic.List<ItemWrapper<XNameSpaceSettings>>)XNameSpaces).Count; i++)
            {
                XNameSpaceSettings xne = ((System.Collections.Generic.List<ItemWrapper<XNameSpaceSettings>>)XNameSpaces)[i].Item;
                XNameSpaceSettings bnx = ((System.Collections.Generic.List<ItemWrapper<XNameSpaceSettings>>)d.XNameSpaces)[i].Item;

                if (!xne.IsEqualTo(bnx))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The article adds no attributes of its own; writing is left entirely to the base class.
        /// </summary>
        public override void WriteAttributes(System.IO.TextWriter writer, Dictionary<string, bool> written)
        {
            base.WriteAttributes(writer, written);
        }
    }
}
