/*
 * Holds optional layout settings for a WPF flow-document Block, on top of the text settings of its
 * base class, and moves them between four forms: the property grid and data-contract serialization
 * through the annotated properties, XML attribute text through WriteAttributes and ReadAttributes,
 * and a live Block through ApplyTo and LoadFrom. A null field means the setting is not given.
 * WriteAttributes and ApplyTo share a dictionary with the caller, keyed by property name, so when
 * several settings objects are passed the same dictionary in turn, the first one holding a value
 * for a property decides it and later ones leave it alone. IsSameAs, Clone and the four transfer
 * methods call the base version first.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Windows.Documents;
using GarreLix.UIControls;
using GarreLix.UIControls.Data;
using System.Drawing.Design;
using System.Runtime.Serialization;
using GarreLix.Documents.Properties;

namespace GarreLix.Documents.Settings
{
    /// <summary>
    /// Every layout value is either nullable or, for the border color, uses the empty Color, so an
    /// unset value can be told apart from a value set on purpose, such as a zero margin or Left
    /// alignment chosen in the grid.
    /// </summary>
    [DataContract(Name = "BlockSettings")]
    [PropertyGridExpand]
    public class BlockSettings : TextSettings
    {
        /// <summary>
        /// Name shown for this kind of settings, read from the resource table on each access.
        /// </summary>
        public override string DisplayName { get { return GarreLix.Documents.Properties.Resources.Block; } }
#region Fields
        /// <summary>
        /// Backing fields for the layout properties, where null means not set. WriteAttributes and
        /// ApplyTo read several of them directly through .Value, which works only because each such
        /// read sits behind a HasValue check on the matching property.
        /// </summary>
        private Thickness? separatedFieldMargin = null;
        private Thickness? separatedFieldPadding = null;
        private Thickness? separatedFieldBorderThickness = null;
        /// <summary>
        /// Uses default(Color), whose IsEmpty is true, as the unset marker instead of null; a color
        /// built with FromArgb, even a fully transparent one, is not empty and counts as set.
        /// </summary>
        private System.Drawing.Color separatedFieldBorderBrush = default(System.Drawing.Color);
        private TextAlignment? separatedFieldTextAlignment = null;
        private FlowDirection? separatedFieldFlowDirection = null;
        private double? separatedFieldLineHeight = null;
        private LineStackingStrategy? separatedFieldLineStackingStrategy = null;
        private bool? separatedFieldBreakPageBefore = null;
        private bool? separatedFieldBreakColumnBefore = null;
        private WrapDirection? separatedFieldClearFloaters = null;
        private bool? separatedFieldIsHyphenationEnabled = null;
        /// <summary>
        /// Not a data member, and the data-contract serializer does not run field initializers, so
        /// a deserialized object has this field null; WriteAttributes recreates it before use.
        /// </summary>
        ThicknessConverter tc = new ThicknessConverter();
#endregion

        #region Properties
        /// <summary>
        /// The plain properties below only pass values through to their fields, with no range check
        /// or change notification on set, so negative thicknesses or any LineHeight are stored as
        /// given.
        /// </summary>
        [PropertyGridMember(Category = "[res:]BlockLayout", DisplayName = "[res:]_2040977480")]
        [DataMember(Name = "Margin")]
        public Thickness? Margin
        { get { return separatedFieldMargin; } set { separatedFieldMargin = value; } }
        [PropertyGridMember(Category = "[res:]BlockLayout", DisplayName = "[res:]_30065456")]
        [DataMember(Name = "Padding")]
        public Thickness? Padding
        { get { return separatedFieldPadding; } set { separatedFieldPadding = value; } }
        [PropertyGridMember(Category = "[res:]BlockLayout", DisplayName = "[res:]__1881795088")]
        [DataMember(Name = "BorderThickness")]
        public Thickness? BorderThickness
        { get { return separatedFieldBorderThickness; } set { separatedFieldBorderThickness = value; } }
        [PropertyGridMember(Category = "[res:]BlockLayout", DisplayName = "[res:]_1780781887", EditorKind = PropertyEditorKind.ColorPicker)]
        [DataMember(Name = "BorderBrush")]
        public System.Drawing.Color BorderBrush
        { get { return separatedFieldBorderBrush; } set { separatedFieldBorderBrush = value; } }
        [PropertyGridMember(Category = "[res:]BlockLayout", DisplayName = "[res:]__1127775040", AvailableValues = "Left,Right,Center,Justify")]
        [DataMember(Name = "TextAlignment")]
        public TextAlignment? TextAlignment
        { get { return separatedFieldTextAlignment; } set { separatedFieldTextAlignment = value; } }
        [PropertyGridMember(Category = "[res:]BlockLayout", DisplayName = "[res:]_712319495", AvailableValues = "LeftToRight,RightToLeft")]
        [DataMember(Name = "FlowDirection")]
        public FlowDirection? FlowDirection
        { get { return separatedFieldFlowDirection; } set { separatedFieldFlowDirection = value; } }
        /// <summary>
        /// LoadFrom maps a block's LineHeight of 0 or NaN back to null, so such values do not
        /// survive a read from a Block.
        /// </summary>
        [PropertyGridMember(Category = "[res:]BlockLayout", DisplayName = "[res:]_1552955131")]
        [DataMember(Name = "LineHeight")]
        public double? LineHeight
        { get { return separatedFieldLineHeight; } set { separatedFieldLineHeight = value; } }
        [PropertyGridMember(Category = "[res:]BlockLayout", DisplayName = "[res:]__1256001583", AvailableValues = "BlockLineHeight,MaxHeight")]
        [DataMember(Name = "LineStackingStrategy")]
        public LineStackingStrategy? LineStackingStrategy
        { get { return separatedFieldLineStackingStrategy; } set { separatedFieldLineStackingStrategy = value; } }
        [PropertyGridMember(Category = "[res:]BlockLayout", DisplayName = "[res:]_1329689791", AvailableValues = "true,false")]
        [DataMember(Name = "BreakPageBefore")]
        public bool? BreakPageBefore
        { get { return separatedFieldBreakPageBefore; } set { separatedFieldBreakPageBefore = value; } }
        [PropertyGridMember(Category = "[res:]BlockLayout", DisplayName = "[res:]__1468541513", AvailableValues = "true,false")]
        [DataMember(Name = "BreakColumnBefore")]
        public bool? BreakColumnBefore
        { get { return separatedFieldBreakColumnBefore; } set { separatedFieldBreakColumnBefore = value; } }
        [PropertyGridMember(Category = "[res:]BlockLayout", DisplayName = "[res:]__1368101293", AvailableValues = "None,Left,Right,Both")]
        [DataMember(Name = "ClearFloaters")]
        public WrapDirection? ClearFloaters
        { get { return separatedFieldClearFloaters; } set { separatedFieldClearFloaters = value; } }
        [PropertyGridMember(Category = "[res:]BlockLayout", DisplayName = "[res:]__769415567", AvailableValues = "true,false")]
        [DataMember(Name = "IsHyphenationEnabled")]
        public bool? IsHyphenationEnabled
        { get { return separatedFieldIsHyphenationEnabled; } set { separatedFieldIsHyphenationEnabled = value; } }
        #region Brushes
        /// <summary>
        /// Four alternative background brush settings, serialized under names that differ from the
        /// property names, so changing a DataMember Name would stop earlier serialized data from
        /// filling the property. This class's WriteAttributes and ReadAttributes do not handle
        /// them, so they travel only through data-contract serialization and Clone.
        /// </summary>
        [PropertyGridMember(Category = "[res:]__184263195/[res:]Brushes_", DisplayName = "[res:]LinearGradient_", ShowExpandableButton = true, IsExpandable = true)]
        [DataMember(Name = "BodyBGLGBrush")]
        public LinearGradientBrushSettings LinearGradientBrush
        { get; set; }
        [PropertyGridMember(Category = "[res:]__184263195/[res:]Brushes_", DisplayName = "[res:]RadialGradient_", ShowExpandableButton = true, IsExpandable = true)]
        [DataMember(Name = "BodyBGRGBrush")]
        public RadialGradientBrushSettings RadialGradientBrush
        { get; set; }
        [PropertyGridMember(Category = "[res:]__184263195/[res:]Brushes_", DisplayName = "[res:]Image_", ShowExpandableButton = true, IsExpandable = true)]
        [DataMember(Name = "BodyBGImgBrush")]
        public ImageBrushProperties ImageBrush
        { get; set; }
        [PropertyGridMember(Category = "[res:]__184263195/[res:]Brushes_", DisplayName = "[res:]_838267625", ShowExpandableButton = true, IsExpandable = true)]
        [DataMember(Name = "BodyBGDrawingBrush")]
        public DrawingBrushSettings DrawingBrush
        { get; set; }
        /// <summary>
        /// Picks one brush by fixed priority: linear gradient, then radial, then image, then
        /// drawing, so when several are set only the first non-null one is used; for example, with
        /// both RadialGradientBrush and ImageBrush set, the radial one wins. Returns null when none
        /// is set. Each read calls Create again, and the property has no DataMember, so it is not
        /// serialized.
        /// </summary>
        public System.Windows.Media.Brush BackgroundBrush
        {
            get
            {
                if (LinearGradientBrush != null) return LinearGradientBrush.Create();
                else if (RadialGradientBrush != null) return RadialGradientBrush.Create();
                else if (ImageBrush != null) return ImageBrush.Create();
                else if (DrawingBrush != null) return DrawingBrush.Create();
                return null;
            }
        }
        #endregion
        #endregion

        #region Functions
        /// <summary>
        /// Compares the twelve layout values after the base comparison and a type check. Each
        /// nullable pair matches only when both are null or both hold equal values, so null and an
        /// explicit value differ, for example null against Left alignment. The four brush settings
        /// take no part, and since NaN never equals itself, two LineHeight values of NaN compare
        /// unequal.
        /// </summary>
        public override bool IsSameAs(TextSettings obj)
        {
            if (!base.IsSameAs(obj)) return false;
            // This check comes after base.IsSameAs, so an obj that is only a TextSettings returns
            // false here even when the base found it equal.
            if (!(obj is BlockSettings)) return false;
            
            BlockSettings p = obj as BlockSettings;

            return
                    ((!Margin.HasValue && !p.Margin.HasValue) || (Margin.HasValue && p.Margin.HasValue && Margin.Value == p.Margin.Value)) &&
                    ((!Padding.HasValue && !p.Padding.HasValue) || (Padding.HasValue && p.Padding.HasValue && Padding.Value == p.Padding.Value)) &&
                    ((!BorderThickness.HasValue && !p.BorderThickness.HasValue) || (BorderThickness.HasValue && p.BorderThickness.HasValue && BorderThickness.Value == p.BorderThickness.Value)) &&
                    ((BorderBrush == p.BorderBrush)) &&
                    ((!TextAlignment.HasValue && !p.TextAlignment.HasValue) || (TextAlignment.HasValue && p.TextAlignment.HasValue && TextAlignment.Value == p.TextAlignment.Value)) &&
                    ((!FlowDirection.HasValue && !p.FlowDirection.HasValue) || (FlowDirection.HasValue && p.FlowDirection.HasValue && FlowDirection.Value == p.FlowDirection.Value)) &&
                    ((!LineHeight.HasValue && !p.LineHeight.HasValue) || (LineHeight.HasValue && p.LineHeight.HasValue && LineHeight.Value == p.LineHeight.Value)) &&
                    ((!LineStackingStrategy.HasValue && !p.LineStackingStrategy.HasValue) || (LineStackingStrategy.HasValue && p.LineStackingStrategy.HasValue && LineStackingStrategy.Value == p.LineStackingStrategy.Value)) &&
                    ((!BreakPageBefore.HasValue && !p.BreakPageBefore.HasValue) || (BreakPageBefore.HasValue && p.BreakPageBefore.HasValue && BreakPageBefore.Value == p.BreakPageBefore.Value)) &&
                    ((!BreakColumnBefore.HasValue && !p.BreakColumnBefore.HasValue) || (BreakColumnBefore.HasValue && p.BreakColumnBefore.HasValue && BreakColumnBefore.Value == p.BreakColumnBefore.Value)) &&
                    ((!ClearFloaters.HasValue && !p.ClearFloaters.HasValue) || (ClearFloaters.HasValue && p.ClearFloaters.HasValue && ClearFloaters.Value == p.ClearFloaters.Value)) &&
                    ((!IsHyphenationEnabled.HasValue && !p.IsHyphenationEnabled.HasValue) || (IsHyphenationEnabled.HasValue && p.IsHyphenationEnabled.HasValue && IsHyphenationEnabled.Value == p.IsHyphenationEnabled.Value))
                    ;
        }

        /// <summary>
        /// Creates an instance whose runtime type is BlockSettings and fills it through Clone;
        /// CategorySettings overrides this to create its own type, otherwise the copy would drop
        /// its title.
        /// </summary>
        public override TextSettings CloneTextSettings()
        {
            BlockSettings ret = new BlockSettings();
            ret.Clone(this);
            return ret;
        }

        /// <summary>
        /// Copies obj into this object. Value fields are assigned directly, and the brush settings
        /// are copied through their own Clone rather than by reference, with null staying null.
        /// When obj is not a BlockSettings, only the base part is copied and this object's layout
        /// fields keep their old values.
        /// </summary>
        public override void Clone(TextSettings obj)
        {
            base.Clone(obj);

            if (obj is BlockSettings)
            {
                BlockSettings p = obj as BlockSettings;
                Margin = p.Margin;
                Padding = p.Padding;
                BorderThickness = p.BorderThickness;
                BorderBrush = p.BorderBrush;
                TextAlignment = p.TextAlignment;
                FlowDirection = p.FlowDirection;
                LineHeight = p.LineHeight;
                LineStackingStrategy = p.LineStackingStrategy;
                BreakPageBefore = p.BreakPageBefore;
                BreakColumnBefore = p.BreakColumnBefore;
                ClearFloaters = p.ClearFloaters;
                IsHyphenationEnabled = p.IsHyphenationEnabled;
                LinearGradientBrush = p.LinearGradientBrush?.Clone() as LinearGradientBrushSettings;
                RadialGradientBrush = p.RadialGradientBrush?.Clone() as RadialGradientBrushSettings;
                ImageBrush = p.ImageBrush?.Clone() as ImageBrushProperties;
                DrawingBrush = p.DrawingBrush?.Clone() as DrawingBrushSettings;
            }
        }

        /// <summary>
        /// Appends each set layout value to xmlDoc as a Name="value" attribute followed by a space,
        /// for the caller to place inside an element tag. A value is written only if the dictionary
        /// has no entry for it or the entry is false, and the entry then becomes true; with no
        /// value and no entry, the entry is set to false. Example: two settings written in turn
        /// with one dictionary, the first with Margin 5 and the second with Margin 10, produce only
        /// the first Margin attribute.
        /// </summary>
        public override void WriteAttributes(System.IO.TextWriter xmlDoc, Dictionary<string, bool> _allowedProperty)
        {
            base.WriteAttributes(xmlDoc, _allowedProperty);

            if (tc == null) tc = new ThicknessConverter();
            if (IsHyphenationEnabled.HasValue && (!_allowedProperty.ContainsKey("IsHyphenationEnabled") || !_allowedProperty["IsHyphenationEnabled"]))
            {
                // Concatenating a bool gives "True" or "False", which bool.Parse in ReadAttributes
                // reads back regardless of case.
                xmlDoc.Write("IsHyphenationEnabled=\"" + separatedFieldIsHyphenationEnabled.Value + "\" ");
                _allowedProperty["IsHyphenationEnabled"] = true;
            }
            else if (!_allowedProperty.ContainsKey("IsHyphenationEnabled")) _allowedProperty["IsHyphenationEnabled"] = false;

            if (Margin.HasValue && (!_allowedProperty.ContainsKey("Margin") || !_allowedProperty["Margin"]))
            {
                // ConvertToString without a culture argument formats with the current culture, as
                // ConvertFromString does in ReadAttributes, so the thickness text round-trips when
                // both run under cultures with the same list separator.
                xmlDoc.Write("Margin=\"" + tc.ConvertToString(Margin.Value) + "\" ");
                _allowedProperty["Margin"] = true;
            }
            else if (!_allowedProperty.ContainsKey("Margin")) _allowedProperty["Margin"] = false;

            if (Padding.HasValue && (!_allowedProperty.ContainsKey("Padding") || !_allowedProperty["Padding"]))
            {
                xmlDoc.Write("Padding=\"" + tc.ConvertToString(Padding.Value) + "\" ");
                _allowedProperty["Padding"] = true;
            }
            else if (!_allowedProperty.ContainsKey("Padding")) _allowedProperty["Padding"] = false;

            if (BorderThickness.HasValue && (!_allowedProperty.ContainsKey("BorderThickness") || !_allowedProperty["BorderThickness"]))
            {
                xmlDoc.Write("BorderThickness=\"" + tc.ConvertToString(BorderThickness.Value) + "\" ");
                _allowedProperty["BorderThickness"] = true;
            }
            else if (!_allowedProperty.ContainsKey("BorderThickness")) _allowedProperty["BorderThickness"] = false;

            // The color uses IsEmpty instead of HasValue as its unset test; its text comes from
            // ToHtmlColor and is read back with ColorTranslator.FromHtml.
            if (!(BorderBrush.IsEmpty) && (!_allowedProperty.ContainsKey("BorderBrush") || !_allowedProperty["BorderBrush"]))
            {
                xmlDoc.Write("BorderBrush=\"" + GarreLix.UIControls.Data.ResourceValueConverter.ToHtmlColor(separatedFieldBorderBrush) + "\" ");
                _allowedProperty["BorderBrush"] = true;
            }
            else if (!_allowedProperty.ContainsKey("BorderBrush")) _allowedProperty["BorderBrush"] = false;

            if (TextAlignment.HasValue && (!_allowedProperty.ContainsKey("TextAlignment") || !_allowedProperty["TextAlignment"]))
            {
                // Enum values are written by name, for example Justify, which is the form
                // Enum.Parse turns back into the value in ReadAttributes.
                xmlDoc.Write("TextAlignment=\"" + separatedFieldTextAlignment.Value + "\" ");
                _allowedProperty["TextAlignment"] = true;
            }
            else if (!_allowedProperty.ContainsKey("TextAlignment")) _allowedProperty["TextAlignment"] = false;

            if (FlowDirection.HasValue && (!_allowedProperty.ContainsKey("FlowDirection") || !_allowedProperty["FlowDirection"]))
            {
                xmlDoc.Write("FlowDirection=\"" + separatedFieldFlowDirection.Value + "\" ");
                _allowedProperty["FlowDirection"] = true;
            }
            else if (!_allowedProperty.ContainsKey("FlowDirection")) _allowedProperty["FlowDirection"] = false;

            if (LineHeight.HasValue && (!_allowedProperty.ContainsKey("LineHeight") || !_allowedProperty["LineHeight"]))
            {
                // The double is written with the invariant culture, so the decimal separator is
                // always a period.
                xmlDoc.Write("LineHeight=\"" + separatedFieldLineHeight.Value.ToString(CultureInfo.InvariantCulture) + "\" ");
                _allowedProperty["LineHeight"] = true;
            }
            else if (!_allowedProperty.ContainsKey("LineHeight")) _allowedProperty["LineHeight"] = false;

            if (LineStackingStrategy.HasValue && (!_allowedProperty.ContainsKey("LineStackingStrategy") || !_allowedProperty["LineStackingStrategy"]))
            {
                xmlDoc.Write("LineStackingStrategy=\"" + separatedFieldLineStackingStrategy.Value + "\" ");
                _allowedProperty["LineStackingStrategy"] = true;
            }
            else if (!_allowedProperty.ContainsKey("LineStackingStrategy")) _allowedProperty["LineStackingStrategy"] = false;

            if (BreakPageBefore.HasValue && (!_allowedProperty.ContainsKey("BreakPageBefore") || !_allowedProperty["BreakPageBefore"]))
            {
                xmlDoc.Write("BreakPageBefore=\"" + separatedFieldBreakPageBefore.Value + "\" ");
                _allowedProperty["BreakPageBefore"] = true;
            }
            else if (!_allowedProperty.ContainsKey("BreakPageBefore")) _allowedProperty["BreakPageBefore"] = false;

            if (BreakColumnBefore.HasValue && (!_allowedProperty.ContainsKey("BreakColumnBefore") || !_allowedProperty["BreakColumnBefore"]))
            {
                xmlDoc.Write("BreakColumnBefore=\"" + separatedFieldBreakColumnBefore.Value + "\" ");
                _allowedProperty["BreakColumnBefore"] = true;
            }
            else if (!_allowedProperty.ContainsKey("BreakColumnBefore")) _allowedProperty["BreakColumnBefore"] = false;

            if (ClearFloaters.HasValue && (!_allowedProperty.ContainsKey("ClearFloaters") || !_allowedProperty["ClearFloaters"]))
            {
                xmlDoc.Write("ClearFloaters=\"" + separatedFieldClearFloaters.Value + "\" ");
                _allowedProperty["ClearFloaters"] = true;
            }
            else if (!_allowedProperty.ContainsKey("ClearFloaters")) _allowedProperty["ClearFloaters"] = false;
        }

        /// <summary>
        /// Sets only the properties whose attributes are present on node. Absent attributes leave
        /// the current values untouched and nothing is reset to null, so reading onto an object
        /// that already holds values merges rather than replaces.
        /// </summary>
        public override void ReadAttributes(XmlNode node)
        {
            base.ReadAttributes(node);

            if (node.Attributes["Margin"] != null)
            {
                ThicknessConverter tc = new ThicknessConverter();
                Margin = (Thickness)tc.ConvertFromString(node.Attributes["Margin"].Value);
            }
            if (node.Attributes["Padding"] != null)
            {
                ThicknessConverter tc = new ThicknessConverter();
                Padding = (Thickness)tc.ConvertFromString(node.Attributes["Padding"].Value);
            }
            if (node.Attributes["BorderThickness"] != null)
            {
                ThicknessConverter tc = new ThicknessConverter();
                BorderThickness = (Thickness)tc.ConvertFromString(node.Attributes["BorderThickness"].Value);
            }
            if (node.Attributes["BorderBrush"] != null)
                BorderBrush = System.Drawing.ColorTranslator.FromHtml(node.Attributes["BorderBrush"].Value);
            // Apart from LineHeight, these parses are not guarded: an unknown enum name, a bad
            // boolean, or a malformed color or thickness throws out of ReadAttributes, leaving the
            // properties read before it already changed. Enum.Parse in this overload is
            // case-sensitive and also accepts a numeric string, even one that names no member.
            if (node.Attributes["TextAlignment"] != null)
                TextAlignment = (System.Windows.TextAlignment)Enum.Parse(typeof(System.Windows.TextAlignment), node.Attributes["TextAlignment"].Value);
            if (node.Attributes["FlowDirection"] != null)
                FlowDirection = (System.Windows.FlowDirection)Enum.Parse(typeof(System.Windows.FlowDirection), node.Attributes["FlowDirection"].Value);
            if (node.Attributes["LineHeight"] != null)
            {
                double parsedLineHeight;
                // Tries the invariant form written by WriteAttributes first; if that fails,
                // double.Parse uses the current culture. For example, "1,5" fails the invariant
                // parse, reads as 1.5 under a culture with a comma decimal separator, and as 15
                // under one that treats the comma as a thousands separator. If both parses fail,
                // the exception is swallowed and LineHeight keeps its previous value.
                try { LineHeight = double.TryParse(node.Attributes["LineHeight"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedLineHeight) ? parsedLineHeight : double.Parse(node.Attributes["LineHeight"].Value); }
                catch { }
            }
            if (node.Attributes["LineStackingStrategy"] != null)
                LineStackingStrategy = (System.Windows.LineStackingStrategy)Enum.Parse(typeof(System.Windows.LineStackingStrategy), node.Attributes["LineStackingStrategy"].Value);
            // bool.Parse accepts "True" or "False" in any case with surrounding whitespace;
            // anything else, such as "1", throws.
            if (node.Attributes["BreakPageBefore"] != null)
                BreakPageBefore = bool.Parse(node.Attributes["BreakPageBefore"].Value);
            if (node.Attributes["BreakColumnBefore"] != null)
                BreakColumnBefore = bool.Parse(node.Attributes["BreakColumnBefore"].Value);
            if (node.Attributes["ClearFloaters"] != null)
                ClearFloaters = (WrapDirection)Enum.Parse(typeof(WrapDirection), node.Attributes["ClearFloaters"].Value);
            if (node.Attributes["IsHyphenationEnabled"] != null)
                IsHyphenationEnabled = bool.Parse(node.Attributes["IsHyphenationEnabled"].Value);
        }

        /// <summary>
        /// Pushes the set values onto obj when it is a WPF Block; other elements get only the base
        /// call. Each property follows the same rule against the shared dictionary. A value with no
        /// entry or a false entry is set on the block, and the entry becomes true. No value and no
        /// entry clears the block's local value, so it falls back to inherited or default values,
        /// and the entry becomes false. In all other cases the block is left as it is.
        /// </summary>
        public override void ApplyTo(TextElement obj, Dictionary<string, bool> _allowedProperty)
        {
            base.ApplyTo(obj, _allowedProperty);

            if (obj is Block)
            {
                Block block = obj as Block;
                // The background sits outside the dictionary: it is set whenever a brush is
                // configured and never cleared, so when several settings are applied in turn, the
                // last one with a brush wins. The getter runs twice here, so Create is called
                // twice.
                if (BackgroundBrush != null) block.Background = BackgroundBrush;

                if (IsHyphenationEnabled.HasValue && (!_allowedProperty.ContainsKey("IsHyphenationEnabled") || !_allowedProperty["IsHyphenationEnabled"]))
                {
                    block.IsHyphenationEnabled = separatedFieldIsHyphenationEnabled.Value;
                    _allowedProperty["IsHyphenationEnabled"] = true;
                }
                else if (!_allowedProperty.ContainsKey("IsHyphenationEnabled"))
                {
                    // Example with one dictionary: applying settings A without
                    // IsHyphenationEnabled clears the local value and stores false, then settings
                    // B with a value sets it because the entry is false, so the one holding a
                    // value still wins whatever the order.
                    block.ClearValue(Block.IsHyphenationEnabledProperty);
                    _allowedProperty["IsHyphenationEnabled"] = false;
                }

                if (Margin.HasValue && (!_allowedProperty.ContainsKey("Margin") || !_allowedProperty["Margin"]))
                {
                    block.Margin = Margin.Value;
                    _allowedProperty["Margin"] = true;
                }
                else if (!_allowedProperty.ContainsKey("Margin"))
                {
                    block.ClearValue(Block.MarginProperty);
                    _allowedProperty["Margin"] = false;
                }

                if (Padding.HasValue && (!_allowedProperty.ContainsKey("Padding") || !_allowedProperty["Padding"]))
                {
                    block.Padding = Padding.Value;
                    _allowedProperty["Padding"] = true;
                }
                else if (!_allowedProperty.ContainsKey("Padding"))
                {
                    block.ClearValue(Block.PaddingProperty);
                    _allowedProperty["Padding"] = false;
                }

                if (BorderThickness.HasValue && (!_allowedProperty.ContainsKey("BorderThickness") || !_allowedProperty["BorderThickness"]))
                {
                    block.BorderThickness = BorderThickness.Value;
                    _allowedProperty["BorderThickness"] = true;
                }
                else if (!_allowedProperty.ContainsKey("BorderThickness"))
                {
                    block.ClearValue(Block.BorderThicknessProperty);
                    _allowedProperty["BorderThickness"] = false;
                }

                if (!(BorderBrush.IsEmpty) && (!_allowedProperty.ContainsKey("BorderBrush") || !_allowedProperty["BorderBrush"]))
                {
                    // Converts the System.Drawing color channel by channel, alpha included, into a
                    // new WPF SolidColorBrush, so a transparent color gives an invisible border.
                    block.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(BorderBrush.A, BorderBrush.R, BorderBrush.G, BorderBrush.B));
                    _allowedProperty["BorderBrush"] = true;
                }
                else if (!_allowedProperty.ContainsKey("BorderBrush"))
                {
                    block.ClearValue(Block.BorderBrushProperty);
                    _allowedProperty["BorderBrush"] = false;
                }

                if (TextAlignment.HasValue && (!_allowedProperty.ContainsKey("TextAlignment") || !_allowedProperty["TextAlignment"]))
                {
                    block.TextAlignment = separatedFieldTextAlignment.Value;
                    _allowedProperty["TextAlignment"] = true;
                }
                else if (!_allowedProperty.ContainsKey("TextAlignment"))
                {
                    block.ClearValue(Block.TextAlignmentProperty);
                    _allowedProperty["TextAlignment"] = false;
                }

                if (FlowDirection.HasValue && (!_allowedProperty.ContainsKey("FlowDirection") || !_allowedProperty["FlowDirection"]))
                {
                    block.FlowDirection = separatedFieldFlowDirection.Value;
                    _allowedProperty["FlowDirection"] = true;
                }
                else if (!_allowedProperty.ContainsKey("FlowDirection"))
                {
                    block.ClearValue(Block.FlowDirectionProperty);
                    _allowedProperty["FlowDirection"] = false;
                }

                if (LineHeight.HasValue && (!_allowedProperty.ContainsKey("LineHeight") || !_allowedProperty["LineHeight"]))
                {
                    block.LineHeight = separatedFieldLineHeight.Value;
                    _allowedProperty["LineHeight"] = true;
                }
                else if (!_allowedProperty.ContainsKey("LineHeight"))
                {
                    block.ClearValue(Block.LineHeightProperty);
                    _allowedProperty["LineHeight"] = false;
                }

                if (LineStackingStrategy.HasValue && (!_allowedProperty.ContainsKey("LineStackingStrategy") || !_allowedProperty["LineStackingStrategy"]))
                {
                    block.LineStackingStrategy = separatedFieldLineStackingStrategy.Value;
                    _allowedProperty["LineStackingStrategy"] = true;
                }
                else if (!_allowedProperty.ContainsKey("LineStackingStrategy"))
                {
                    block.ClearValue(Block.LineStackingStrategyProperty);
                    _allowedProperty["LineStackingStrategy"] = false;
                }

                if (BreakPageBefore.HasValue && (!_allowedProperty.ContainsKey("BreakPageBefore") || !_allowedProperty["BreakPageBefore"]))
                {
                    block.BreakPageBefore = separatedFieldBreakPageBefore.Value;
                    _allowedProperty["BreakPageBefore"] = true;
                }
                else if (!_allowedProperty.ContainsKey("BreakPageBefore"))
                {
                    block.ClearValue(Block.BreakPageBeforeProperty);
                    _allowedProperty["BreakPageBefore"] = false;
                }

                if (BreakColumnBefore.HasValue && (!_allowedProperty.ContainsKey("BreakColumnBefore") || !_allowedProperty["BreakColumnBefore"]))
                {
                    block.BreakColumnBefore = separatedFieldBreakColumnBefore.Value;
                    _allowedProperty["BreakColumnBefore"] = true;
                }
                else if (!_allowedProperty.ContainsKey("BreakColumnBefore"))
                {
                    block.ClearValue(Block.BreakColumnBeforeProperty);
                    _allowedProperty["BreakColumnBefore"] = false;
                }

                if (ClearFloaters.HasValue && (!_allowedProperty.ContainsKey("ClearFloaters") || !_allowedProperty["ClearFloaters"]))
                {
                    block.ClearFloaters = separatedFieldClearFloaters.Value;
                    _allowedProperty["ClearFloaters"] = true;
                }
                else if (!_allowedProperty.ContainsKey("ClearFloaters"))
                {
                    block.ClearValue(Block.ClearFloatersProperty);
                    _allowedProperty["ClearFloaters"] = false;
                }
            }
        }

        /// <summary>
        /// Reads a Block back into the settings, replacing every layout value, and maps values
        /// treated as defaults to null so that later writing emits no attribute for them: a
        /// Thickness of all zeros, and a LineHeight of 0 or NaN. The brush settings are left
        /// untouched.
        /// </summary>
        public override void LoadFrom(TextElement obj)
        {
            base.LoadFrom(obj);

            if (obj is Block)
            {
                Block block = obj as Block;
                if (block.Margin != default(Thickness)) Margin = block.Margin; else Margin = null;
                if (block.Padding != default(Thickness)) Padding = block.Padding; else Padding = null;
                if (block.BorderThickness != default(Thickness)) BorderThickness = block.BorderThickness; else BorderThickness = null;

                // Only a SolidColorBrush maps to a single color; any other brush, or none, leaves
                // BorderBrush empty, so such borders are lost on the round trip.
                if (block.BorderBrush is System.Windows.Media.SolidColorBrush)
                {
                    System.Windows.Media.Color c = (block.BorderBrush as System.Windows.Media.SolidColorBrush).Color;
                    BorderBrush = System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B);
                }
                else BorderBrush = default(System.Drawing.Color);
                // Left, LeftToRight, MaxHeight and None are treated as defaults and turned
                // into null.
                if (block.TextAlignment != System.Windows.TextAlignment.Left) TextAlignment = block.TextAlignment; else TextAlignment = null;
                if (block.FlowDirection != System.Windows.FlowDirection.LeftToRight) FlowDirection = block.FlowDirection; else FlowDirection = null;
                // NaN is the value WPF uses for an automatic line height, so both it and 0 become
                // null.
                if (block.LineHeight != 0 && !double.IsNaN(block.LineHeight)) LineHeight = block.LineHeight; else LineHeight = null;
                if (block.LineStackingStrategy != System.Windows.LineStackingStrategy.MaxHeight) LineStackingStrategy = block.LineStackingStrategy; else LineStackingStrategy = null;
                // BreakPageBefore, BreakColumnBefore and IsHyphenationEnabled are copied without a
                // default check, so after LoadFrom they always hold a value, even false, and
                // WriteAttributes and ApplyTo will always emit or set them.
                BreakPageBefore = block.BreakPageBefore;
                BreakColumnBefore = block.BreakColumnBefore;
                if (block.ClearFloaters != WrapDirection.None) ClearFloaters = block.ClearFloaters; else ClearFloaters = null;
                IsHyphenationEnabled = block.IsHyphenationEnabled;
            }
        }
        #endregion
    }
}
