/*
 * Settings objects that a property grid can edit and that are saved through data contracts, each
 * describing part of a WPF document's presentation. Most of them keep nullable properties in which
 * null means "not set". A Create method turns the set values into a WPF object, either leaving the
 * WPF defaults in place or filling in fixed defaults. The text-settings classes copy themselves by
 * building a new instance and calling Clone(this), and IsSameAs compares them field by field. The
 * drawing brush class keeps XAML as text and runs an allow-list pass over it before parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Windows.Documents;
using System.Windows.Media.Effects;
using System.Windows.Markup;
using GarreLix.UIControls;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace GarreLix.Documents.Settings
{
    using Properties;

    #region For BlockUIContainerProperties

    /// <summary>
    /// The block container settings.
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "BlockUIContainerSettings")]
    public class BlockContainerSettings : BlockSettings
    {
        /// <summary>
        /// The Title.
        /// </summary>
        public override string DisplayName
        {
            // The property grid title comes from the localized resources.
            get { return Resources.BlockUIContainer; }
        }

        /// <summary>
        /// Gets or sets the horizontal scrolling.
        /// </summary>
        [PropertyGridMember(Category = "[res:]Layout/[res:]Scrolling", DisplayName = "[res:]Horizontal", Type = "true,false")]
        [DataMember(Name = "HorizontalScroll")]
        public Nullable<bool> HorizontalScroll
        {
            get { return horizScroll; }
            set { horizScroll = value; }
        }
        /// <summary>
        /// Null means "not specified", and it is distinct from false: IsSameAs treats null and
        /// false as different values.
        /// </summary>
        Nullable<bool> horizScroll = null;

        /// <summary>
        /// Gets or sets the vertical scrolling.
        /// </summary>
        [PropertyGridMember(Category = "[res:]Layout/[res:]Scrolling", DisplayName = "[res:]Vertical", Type = "true,false")]
        [DataMember(Name = "VerticalScroll")]
        public Nullable<bool> VerticalScroll
        {
            get { return vertScroll; }
            set { vertScroll = value; }
        }
        Nullable<bool> vertScroll = null;

        /// <summary>
        /// Gets or sets the width of this instance.
        /// </summary>
        [PropertyGridMember(Category = "[res:]Layout/[res:]Size", DisplayName = "[res:]Width")]
        [DataMember(Name = "Width")]
        public Nullable<double> Width
        {
            get { return width; }
            set { width = value; }
        }
        Nullable<double> width = null;

        /// <summary>
        /// Gets or sets the height of this instance.
        /// </summary>
        [PropertyGridMember(Category = "[res:]Layout/[res:]Size", DisplayName = "[res:]Height")]
        [DataMember(Name = "Height")]
        public Nullable<double> Height
        {
            get { return height; }
            set { height = value; }
        }
        Nullable<double> height = null;

        /// <summary>
        /// The add namespaces.
        /// </summary>
        [PropertyGridMember(Category = "[res:]XNameSpace", DisplayName = "[res:]List", Displayable = true, IsEnumerable = true)]
        [PropertyGridList(PageSize = 5)]
        [DataMember(Name = "XNameSpaces")]
        public EditableList<ItemWrapper<GarreLix.Xml.XNameSpace>> XNameSpaces
        {
            get
            {
                // Creating the list on first read means the getter never returns null. IsSameAs
                // relies on this when it reads Count on both instances. The setter can still store
                // null, and the next read replaces it with an empty list.
                if (_XNameSpaces == null)
                    _XNameSpaces = new EditableList<ItemWrapper<GarreLix.Xml.XNameSpace>>();
                return _XNameSpaces;
            }
            set
            {
                _XNameSpaces = value;
            }
        } EditableList<ItemWrapper<GarreLix.Xml.XNameSpace>> _XNameSpaces = null;

        /// <summary>
        /// The CloneTextSettings.
        /// </summary>
        /// <returns>The return value.</returns>
        public override TextSettings CloneTextSettings()
        {
            // A new instance plus Clone(this) sends the base settings and this class's fields
            // through one copy path.
            BlockContainerSettings another = new BlockContainerSettings();
            another.Clone(this);
            return another;
        }

        /// <summary>
        /// The clone.
        /// </summary>
        /// <param name="toBeCloned">The toBeCloned.</param>
        public override void Clone(TextSettings toBeCloned)
        {
            // The base settings are copied first. If the argument is some other TextSettings
            // subclass, only that inherited part is copied.
            base.Clone(toBeCloned);
            if (toBeCloned is BlockContainerSettings)
            {
                BlockContainerSettings orig = toBeCloned as BlockContainerSettings;
                // Reading the field rather than the property keeps the getter from creating an
                // empty list on the source object.
                if (orig._XNameSpaces != null)
                {
                    GarreLix.Xml.XNameSpace nsPres;
                    // Each namespace is rebuilt as a new XNameSpace, so editing the copy leaves
                    // the source's entries untouched; the tooltip is reused. Entries are appended
                    // to this list, so a fresh instance from CloneTextSettings ends up with
                    // exactly the source's entries.
                    foreach (ItemWrapper<GarreLix.Xml.XNameSpace> d in orig.XNameSpaces)
                    {
                        nsPres = new GarreLix.Xml.XNameSpace();
                        nsPres.URI = d.Value.URI;
                        nsPres.Prefix = d.Value.Prefix;
                        nsPres.ElementName = d.Value.ElementName;
                        nsPres.TypeName = d.Value.TypeName;
                        XNameSpaces.Add(new ItemWrapper<GarreLix.Xml.XNameSpace>(nsPres, d.ToolTip));
                    }
                }
                // The nullable values are copied as they are, null included.
                HorizontalScroll = (toBeCloned as BlockContainerSettings).HorizontalScroll;
                VerticalScroll = (toBeCloned as BlockContainerSettings).VerticalScroll;
                Width = (toBeCloned as BlockContainerSettings).Width;
                Height = (toBeCloned as BlockContainerSettings).Height;
            }
        }

        /// <summary>
        /// The IsSameAs.
        /// </summary>
        /// <param name="toBeCommpared">The toBeCommpared.</param>
        /// <returns>The return value.</returns>
        public override bool IsSameAs(TextSettings toBeCommpared)
        {
            // The base comparison runs first and decides alone when it fails. A value of another
            // subclass never matches.
            if (!base.IsSameAs(toBeCommpared))
                return false;
            if (!(toBeCommpared is BlockContainerSettings))
                return false;
            BlockContainerSettings orig = toBeCommpared as BlockContainerSettings;
            // The lists must match in length and then pairwise in order. Example: [a, b] against
            // [b, a] fails at c = 0 even though both lists hold the same namespaces.
            if (XNameSpaces.Count != orig.XNameSpaces.Count)
                return false;
            GarreLix.Xml.XNameSpace nsCur, nsOrig;
            for (int c = 0; c < XNameSpaces.Count; c++ )
            {
                nsCur = XNameSpaces[c].Value;
                nsOrig = orig.XNameSpaces[c].Value;
                if (!(nsCur.IsSameAs(nsOrig)))
                    return false;
            }
            // Lifted nullable equality: null equals null, and null differs from any value. Widths
            // and heights are compared as exact doubles.
            return (HorizontalScroll == orig.HorizontalScroll &&
                VerticalScroll == orig.VerticalScroll &&
                Width == orig.Width && Height == orig.Height);
        }
    }

    #endregion //BlockUIContainerSettings

    #region MatrixTransform

    /// <summary>
    /// The MatrixTransform.
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "MatrixTransformParams")]
    public class MatrixSettings : TransformParams
    {
        /// <summary>
        /// The Title.
        /// </summary>
        public override string DisplayName
        {
            // The title comes from the localized resources.
            get { return Resources.TransformGroups_MatrixTransform; }
        }

        #region Brush properties

        /// <summary>
        /// Gets or sets the matrix.
        /// </summary>
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]Matrix", TypeConverterStandardValues = true)]
        [DataMember(Name = "Matrix")]
        public Nullable<Matrix> Matrix
        {
            get
            {
                return _Matrix;
            }
            set
            {
                _Matrix = value;
            }
        }
        /// <summary>
        /// Null means "not set"; Create then uses the identity matrix.
        /// </summary>
        Nullable<Matrix> _Matrix = null;

        #endregion

        /// <summary>
        /// The Copy.
        /// </summary>
        /// <returns>The return value.</returns>
        public override SettingsBase Clone()
        {
            // Matrix is a struct, so the clone holds its own copy of the values.
            return new MatrixSettings() { _Matrix = Matrix };
        }

        /// <summary>
        /// Creates an instance and set value to its properties.
        /// </summary>
        /// <returns>Returns the created instance.</returns>
        public override Transform Create()
        {
            // When no matrix is set, the value of Transform.Identity is used, so the created
            // transform leaves its target unchanged.
            return new MatrixTransform()
            {
                Matrix = (Matrix.HasValue) ? Matrix.Value : Transform.Identity.Value,
            };
        }
    }
    #endregion //MatrixTransform

    #region DrawingBrushProperties

    /// <summary>
    /// The drawing brush settings.
    /// </summary>
    [DataContract(Name = "DrawingBrushProperties")]
    [PropertyGridExpand]
    public class DrawingBrushSettings : PropertyContainer
    {
        /// <summary>
        /// The Title.
        /// </summary>
        public override string DisplayName
        {
            get { return Resources.BrushesCategoryDrawingBrushes_DrawingBrush; }
        }

        #region Brush properties
        /// <summary>
        /// An empty default makes Create return null until XAML text is assigned.
        /// </summary>
        string _DrawingXML = "";
        /// <summary>
        /// Gets or sets the drawing XAML text.
        /// </summary>
        [DataMember(Name = "Drawing")]
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]Drawing", TypeConverterStandardValues = true)]
        public string Drawing
        {
            get
            {
                return _DrawingXML;
            }
            set
            {
                _DrawingXML = value;
            }
        }

        #endregion

        /// <summary>
        /// The Copy.
        /// </summary>
        /// <returns>The return value.</returns>
        public override PropertyContainer Clone()
        {
            // The string is shared with the copy. Strings are immutable, so a later assignment on
            // either object does not affect the other.
            return new DrawingBrushSettings() { Drawing = Drawing };
        }

        /// <summary>
        /// Creates an instance and set value to its properties.
        /// </summary>
        /// <returns>Returns the created instance.</returns>
        public DrawingBrush Create()
        {
            // Null or empty text returns null instead of a brush.
            if (String.IsNullOrEmpty(Drawing))
                return null;
            // A parser context lets XmlTextReader read the string as an element fragment. The same
            // context serves both the checking reader and the loading reader.
            XmlParserContext ctx = new XmlParserContext(null, null, null, XmlSpace.Default);
            try
            {
                // The whole text is validated in a separate pass before anything is loaded. If any
                // node fails, null is returned and XamlReader never runs.
                if (!IsAllowedDrawingXaml(Drawing, ctx))
                    return null;
                DrawingBrush brush = new DrawingBrush();
                // A second reader is needed because the checking pass has already consumed the
                // first one. A DOCTYPE causes an exception, which the catch turns into null.
                XmlTextReader reader = new XmlTextReader(Drawing, XmlNodeType.Element, ctx);
                reader.DtdProcessing = DtdProcessing.Prohibit;
                // If the root element is not a Drawing (for example a brush element), the cast
                // yields null and a brush with no Drawing is returned.
                brush.Drawing = XamlReader.Load(reader) as Drawing;
                return brush;
            }
            catch (Exception ex)
            {
                // Any parse, check or load exception is written to debug output and becomes a null
                // result, so callers must handle null.
                System.Diagnostics.Debug.Write(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Checks that the drawing XAML only uses media types, plain attribute values, {x:Null}
        /// and the x:Key, x:Name and x:Uid directives.
        /// </summary>
        private static bool IsAllowedDrawingXaml(string xaml, XmlParserContext ctx)
        {
            const string presentationNs = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            const string xamlNs = "http://schemas.microsoft.com/winfx/2006/xaml";
            XmlTextReader check = new XmlTextReader(xaml, XmlNodeType.Element, ctx);
            check.DtdProcessing = DtdProcessing.Prohibit;
            // Every node is visited. Text, comments and end tags are skipped, and only elements
            // and their attributes are checked.
            while (check.Read())
            {
                if (check.NodeType != XmlNodeType.Element)
                    continue;
                // An element outside the presentation namespace rejects the whole text, whether it
                // is an x: element or a mapped clr namespace.
                if (check.NamespaceURI != presentationNs)
                    return false;
                // Property-element syntax is checked through its owner type. Example:
                // "GeometryDrawing.Geometry" becomes "GeometryDrawing".
                string typeName = check.LocalName.Split('.')[0];
                // The name must resolve to a type in System.Windows.Media or its Imaging, Effects
                // or Media3D sub-namespaces, in the assembly that defines Drawing, or in
                // System.Windows, in the assembly that defines Point. Example: "GeometryDrawing"
                // resolves and passes; "Button" resolves in neither and is rejected.
                if (!new[] { "", ".Imaging", ".Effects", ".Media3D" }.Any(ns => typeof(Drawing).Assembly.GetType("System.Windows.Media" + ns + "." + typeName) != null) &&
                    typeof(Point).Assembly.GetType("System.Windows." + typeName) == null)
                    return false;
                // Namespace declarations are skipped; they only bind prefixes and carry no value
                // to check.
                while (check.MoveToNextAttribute())
                {
                    if (check.Prefix == "xmlns" || check.Name == "xmlns")
                        continue;
                    // Unprefixed attributes have an empty namespace and go on to the value check,
                    // and xml: attributes pass as well. Any other namespaced attribute is rejected
                    // unless it is Key, Name or Uid in the XAML namespace.
                    if (check.NamespaceURI.Length != 0 && check.Prefix != "xml" &&
                        !(check.NamespaceURI == xamlNs && (check.LocalName == "Key" || check.LocalName == "Name" || check.LocalName == "Uid")))
                        return false;
                    // A value beginning with "{" is a markup extension and is rejected. The
                    // exceptions are the "{}" literal escape and exactly {x:Null} with x bound to
                    // the XAML namespace. Example: "{StaticResource A}" fails, while "{}{A}"
                    // passes.
                    string value = check.Value.Trim();
                    if (value.StartsWith("{") && !value.StartsWith("{}") && !(value == "{x:Null}" && check.LookupNamespace("x") == xamlNs))
                        return false;
                }
                // This returns the reader from its last attribute to the element, so the next Read
                // moves on from the element itself.
                check.MoveToElement();
            }
            // Reached only when every element and attribute has passed.
            return true;
        }
    }

    #endregion //DrawingBrushProperties

    #region BevelBitmapEffect

    /// <summary>
    /// The BevelBitmapEffect.
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "BevelBitmapEffectProperties")]
    public class BevelEffectSettings : BitmapEffectProperties
    {
        /// <summary>
        /// The Title.
        /// </summary>
        public override string DisplayName
        {
            get { return Resources.BevelBitmapEffect; }
        }

        #region Brush properties

        /// <summary>
        /// Gets or sets the BevelWidth.
        /// </summary>
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "BevelWidth")]
        [DataMember(Name = "BevelWidth")]
        public Nullable<double> BevelWidth
        {
            get
            {
                return _BevelWidth;
            }
            set
            {
                _BevelWidth = value;
            }
        }
        /// <summary>
        /// Null means "not set": Create then leaves the BevelBitmapEffect default in place.
        /// </summary>
        Nullable<double> _BevelWidth = null;

        /// <summary>
        /// Gets or sets the Relief.
        /// </summary>
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "Relief")]
        [DataMember(Name = "Relief")]
        public Nullable<double> Relief
        {
            get
            {
                return _Relief;
            }
            set
            {
                _Relief = value;
            }
        }
        Nullable<double> _Relief = null;

        /// <summary>
        /// Gets or sets the LightAngle.
        /// </summary>
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "LightAngle")]
        [DataMember(Name = "LightAngle")]
        public Nullable<double> LightAngle
        {
            get
            {
                return _LightAngle;
            }
            set
            {
                _LightAngle = value;
            }
        }
        Nullable<double> _LightAngle = null;

        /// <summary>
        /// Gets or sets the Smoothness.
        /// </summary>
        [DataMember(Name = "Smoothness")]
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "Smoothness")]
        public Nullable<double> Smoothness
        {
            get
            {
                return _Smoothness;
            }
            set
            {
                _Smoothness = value;
            }
        }
        Nullable<double> _Smoothness = null;

        /// <summary>
        /// Gets or sets the EdgeProfile.
        /// </summary>
        [DataMember(Name = "EdgeProfile")]
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "EdgeProfile", Type = "Linear,CurvedIn,CurvedOut,BulgedUp")]
        public Nullable<EdgeProfile> EdgeProfile
        {
            get
            {
                return _EdgeProfile;
            }
            set
            {
                _EdgeProfile = value;
            }
        }
        Nullable<EdgeProfile> _EdgeProfile = null;
        #endregion

        /// <summary>
        /// The Copy.
        /// </summary>
        /// <returns>The return value.</returns>
        public override SettingsBase Clone()
        {
            // The inherited Order is copied together with the bevel values, so the copy keeps its
            // position among effects.
            return new BevelEffectSettings()
            {
                Order = Order,
                BevelWidth = BevelWidth,
                Relief = Relief,
                LightAngle = LightAngle,
                Smoothness = Smoothness,
                EdgeProfile = EdgeProfile
            };
        }

        public override BitmapEffect Create()
        {
            BevelBitmapEffect bitmapEffect = new BevelBitmapEffect();
            // Only values that are set get assigned. Every null property keeps the default of the
            // new BevelBitmapEffect.
            if (BevelWidth.HasValue)
                bitmapEffect.BevelWidth = BevelWidth.Value;
            if (EdgeProfile.HasValue)
                bitmapEffect.EdgeProfile = EdgeProfile.Value;
            if (LightAngle.HasValue)
                bitmapEffect.LightAngle = LightAngle.Value;
            if (Relief.HasValue)
                bitmapEffect.Relief = Relief.Value;
            if (Smoothness.HasValue)
                bitmapEffect.Smoothness = Smoothness.Value;
            return bitmapEffect;
        }
    }

    #endregion //BevelBitmapEffect

    #region EllipseGeometryProperties

    /// <summary>
    /// The ellipse geometry settings.
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "EllipseGeometryProperties")]
    public class EllipseGeometrySettings : GeometryProperties
    {
        /// <summary>
        /// The DisplayName2.
        /// </summary>
        public override string DisplayName
        {
            get { return Resources.Geometries_EllipseGeometry; }
        }

        #region Brush properties

        /// <summary>
        /// Gets or sets the horizontal radius.
        /// </summary>
        [DataMember(Name = "RadiusX")]
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]RadiusX")]
        public Nullable<double> RadiusX
        {
            get
            {
                return _RadiusX;
            }
            set
            {
                _RadiusX = value;
            }
        }
        Nullable<double> _RadiusX = null;

        /// <summary>
        /// Gets or sets the vertical radius.
        /// </summary>
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]RadiusY")]
        [DataMember(Name = "RadiusY")]
        public Nullable<double> RadiusY
        {
            get
            {
                return _RadiusY;
            }
            set
            {
                _RadiusY = value;
            }
        }
        Nullable<double> _RadiusY = null;

        /// <summary>
        /// Gets or sets the center.
        /// </summary>
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]Center")]
        [DataMember(Name = "Center")]
        public Nullable<Point> Center
        {
            get
            {
                return _Center;
            }
            set
            {
                _Center = value;
            }
        }
        Nullable<Point> _Center = null;

        #endregion

        /// <summary>
        /// The Copy.
        /// </summary>
        /// <returns>The return value.</returns>
        public override SettingsBase Clone()
        {
            // Point is a struct, so the center is copied by value along with the two radii.
            return new EllipseGeometrySettings()
            {
                Center = Center,
                RadiusX = RadiusX,
                RadiusY = RadiusY,
            };
        }

        /// <summary>
        /// Creates an instance and set value to its properties.
        /// </summary>
        /// <returns>Returns the created instance.</returns>
        public override Geometry Create()
        {
            // Unlike the bevel effect, unset values are replaced with fixed values. Example: with
            // only RadiusX = 5 set, the result has center (0, 0), RadiusX 5 and RadiusY 1.
            EllipseGeometry geometry = new EllipseGeometry();
            if (Center.HasValue)
                geometry.Center = Center.Value;
            else
                geometry.Center = new Point(0.0, 0.0);
            geometry.RadiusX = (RadiusX.HasValue) ? RadiusX.Value : 1.0;
            geometry.RadiusY = (RadiusY.HasValue) ? RadiusY.Value : 1.0;
            // The inherited combined transform is applied only when there is one; otherwise the
            // geometry keeps no transform.
            if (CombinedTransform != null)
                geometry.Transform = CombinedTransform;
            return geometry;
        }
    }

    #endregion

    #region Misc Pres settings

    /// <summary>
    /// The AuthorSettings.
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "AuthorSettings")]
    public class AuthorSettings : LogicSectionSettings
    {
        /// <summary>
        /// The Title.
        /// </summary>
        public override string DisplayName
        {
            // The title comes from the localized resources.
            get { return Resources.Authors; }
        }

        /// <summary>
        /// The CloneTextSettings.
        /// </summary>
        /// <returns>The return value.</returns>
        public override TextSettings CloneTextSettings()
        {
            // Builds a new instance and copies through Clone(this), as the other text-settings
            // classes do, so the copy keeps the derived type.
            AuthorSettings another = new AuthorSettings();
            another.Clone(this);
            return another;
        }
    }

    /// <summary>
    /// The AbstractSettings.
    /// </summary>
    [DataContract(Name = "AbstractSettings")]
    [PropertyGridExpand]
    public class AbstractSettings : LogicSectionSettings
    {
        /// <summary>
        /// The Title.
        /// </summary>
        public override string DisplayName
        {
            get { return Resources.Abstract; }
        }
        /// <summary>
        /// The Write.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="toSave">The toSave.</param>
        public override void WriteAttributes(TextWriter writer, Dictionary<string, bool> toSave)
        {
            // Writes exactly what the base class writes; this class adds no attributes of its own.
            base.WriteAttributes(writer, toSave);
        }

        /// <summary>
        /// The CloneTextSettings.
        /// </summary>
        /// <returns>The return value.</returns>
        public override TextSettings CloneTextSettings()
        {
            // Builds a new AbstractSettings so the copy keeps the derived type, while Clone copies
            // the inherited settings.
            AbstractSettings another = new AbstractSettings();
            another.Clone(this);
            return another;
        }
    }

    #endregion //Pres settings
}
