/*
 * Holds the block-layout values of a WPF AnchoredBlock (margin, padding, border thickness and
 * color, text alignment, line height and line stacking) on top of the inline values it inherits,
 * and moves them between four forms: editable properties, attribute text written to a TextWriter,
 * attributes read from an XmlNode, and live elements. Every override calls its base first, so
 * inherited values are handled before the block ones. WriteAttributes and ApplyTo share a
 * caller-supplied dictionary keyed by attribute name. A key set to true means some settings object
 * already wrote or applied that value, so later calls with the same dictionary leave it alone. A
 * key set to false means only that nothing has claimed it yet. LoadFrom turns element values equal
 * to WPF defaults into null, so they are neither written nor applied later.
 */
namespace GarreLix.Documents.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Windows;
    using System.Windows.Documents;
    using System.Xml;
    using GarreLix.Documents.Properties;
    using GarreLix.UIControls;
    using GarreLix.UIControls.Data;

    /// <summary>
    /// A null field means this object does not set that value, and ApplyTo clears it on the element
    /// unless another settings object has already recorded the key. For the border color, an empty
    /// Color plays the part of null.
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "AnchoredBlockSettings")]
    public class AnchoredBlockSettings : InlineSettings
    {
        private Thickness? margin = null;
        private Thickness? padding = null;
        private Thickness? borderThickness = null;
        /// <summary>
        /// A System.Drawing.Color struct rather than a nullable, so "unset" is the empty default
        /// Color, tested with IsEmpty in WriteAttributes and ApplyTo.
        /// </summary>
        private Color borderBrush = new Color() ;
        private TextAlignment? textAlignment = null;
        private double? lineHeight = null;
        private LineStackingStrategy? lineStackingStrategy = null;

        /// <summary>
        /// Only WriteAttributes uses this shared converter, for margin, padding and border
        /// thickness text. ReadAttributes creates its own converter for each attribute instead.
        /// </summary>
        private ThicknessConverter thicknessConverter = new ThicknessConverter() ;

        public override string DisplayName
        {
            get
            {
                return Resources.__125948102;
            }
        }

        [PropertyGridMember(Category = "[res:]AnchoredBlockLayout", DisplayName = "[res:]_1937140873")]
        [DataMember(Name = "Margin")]
        public Thickness? Margin
        {
            get
            {
                return margin;
            }
            set
            {
                margin = value;
            }
        }
        [PropertyGridMember(Category = "[res:]AnchoredBlockLayout", DisplayName = "[res:]__2019735064")]
        [DataMember(Name = "Padding")]
        public Thickness? Padding
        {
            get
            {
                return padding;
            }
            set
            {
                padding = value;
            }
        }
        [DataMember(Name = "BorderThickness")]
        [PropertyGridMember(Category = "[res:]AnchoredBlockLayout", DisplayName = "[res:]__1549942148")]
        public Thickness? BorderThickness
        {
            get
            {
                return borderThickness;
            }
            set
            {
                borderThickness = value;
            }
        }
        [PropertyGridMember(Category = "[res:]AnchoredBlockLayout", DisplayName = "[res:]__1918795929", EditorMode = PickerMode.Color)]
        [DataMember(Name = "BorderBrush")]
        public Color BorderBrush
        {
            get
            {
                return borderBrush;
            }
            set
            {
                borderBrush = value;
            }
        }
        [DataMember(Name = "TextAlignment")]
        [PropertyGridMember(Category = "[res:]AnchoredBlockLayout", DisplayName = "[res:]__1438333464", Choices = @"Left,Right,Center,Justify")]
        public TextAlignment? TextAlignment
        {
            get
            {
                return textAlignment;
            }
            set
            {
                textAlignment = value;
            }
        }
        [PropertyGridMember(Category = "[res:]AnchoredBlockLayout", DisplayName = "[res:]__2125447492")]
        [DataMember(Name = "LineHeight")]
        public double? LineHeight
        {
            get
            {
                return lineHeight;
            }
            set
            {
                lineHeight = value;
            }
        }
        [PropertyGridMember(Category = "[res:]AnchoredBlockLayout", DisplayName = "[res:]__1294043520", Choices = @"BlockLineHeight,MaxHeight")]
        [DataMember(Name = "LineStackingStrategy")]
        public LineStackingStrategy? LineStackingStrategy
        {
            get
            {
                return lineStackingStrategy;
            }
            set
            {
                lineStackingStrategy = value;
            }
        }
        /// <summary>
        /// Inherited inline values must match first, and other must be an AnchoredBlockSettings.
        /// Each nullable pair counts as equal when both are null or both hold the same value, so
        /// null and a zero Thickness differ. The border colors are compared with Color's equality
        /// operator.
        /// </summary>
        public override bool IsSameAs(TextSettings other)
        {
            if (!base.IsSameAs(other))
                return false;
            if (!(other is AnchoredBlockSettings))
                return false;

            var param = other as AnchoredBlockSettings;

            if (
              (margin == null && param.Margin == null ||
              (margin != null && param.Margin != null && margin == param.Margin)) &&
              (padding == null && param.Padding == null ||
              (padding != null && param.Padding != null && padding == param.Padding)) &&
              (borderThickness == null && param.BorderThickness == null ||
              (borderThickness != null && param.BorderThickness != null && borderThickness == param.BorderThickness)) &&
              borderBrush == param.BorderBrush &&
              (textAlignment == null && param.TextAlignment == null ||
              (textAlignment != null && param.TextAlignment != null && textAlignment == param.TextAlignment)) &&
              (lineHeight == null && param.LineHeight == null ||
              (lineHeight != null && param.LineHeight != null && lineHeight == param.LineHeight)) &&
              (
                 (lineStackingStrategy == null && param.LineStackingStrategy == null) ||
                 (lineStackingStrategy != null && param.LineStackingStrategy != null && lineStackingStrategy == param.LineStackingStrategy)
              )
             )
                return true;

            return false;
        }

        /// <summary>
        /// Creates an empty AnchoredBlockSettings and lets the Clone chain fill it, so each class
        /// level copies its own fields onto the new object.
        /// </summary>
        public override TextSettings CloneTextSettings()
        {
            var htmlSettings = new AnchoredBlockSettings();

            htmlSettings.Clone(this);

            return htmlSettings;
        }

        /// <summary>
        /// The base copies the inline values first. The block fields are copied only when source is
        /// an AnchoredBlockSettings, so a plain InlineSettings source leaves them as they were.
        /// </summary>
        public override void Clone(TextSettings source)
        {
            base.Clone(source);

            if (source is AnchoredBlockSettings)
            {
                AnchoredBlockSettings settings = source as AnchoredBlockSettings;

                // All seven fields are nullable structs or a Color struct, so plain assignment
                // gives the copy its own values.
                margin = settings.Margin;
                padding = settings.Padding;
                borderThickness = settings.BorderThickness;
                borderBrush = settings.BorderBrush;
                textAlignment = settings.TextAlignment;
                lineHeight = settings.LineHeight;
                lineStackingStrategy = settings.LineStackingStrategy;
            }
        }

        /// <summary>
        /// Writes each set value as Name="value" followed by a space, using the same claim protocol
        /// for every key. With Margin set and an empty dictionary, the call writes Margin and
        /// stores true. A second settings object given the same dictionary then skips Margin, even
        /// if it has its own margin. When a value is unset and its key is absent, false is stored,
        /// which still lets a later object write the value.
        /// </summary>
        public override void WriteAttributes(TextWriter writer, Dictionary<string, bool> processed)
        {
            base.WriteAttributes(writer, processed);

            // DataContractSerializer builds objects without running constructors or field
            // initializers, so a deserialized instance arrives here with a null converter.
            if (thicknessConverter == null)
                thicknessConverter = new ThicknessConverter();

            if (Margin != null)
            {
                if (!processed.ContainsKey("Margin") || processed["Margin"] == false)
                {
                    // The text comes from ThicknessConverter, and ReadAttributes parses it back
                    // with the same converter type, so the two directions agree on the format.
                    writer.Write(@"Margin=""" + thicknessConverter.ConvertToString(margin.Value) + @""" ");
                    processed["Margin"] = true;
                }
            }
            else
                if (!processed.ContainsKey("Margin"))
                    processed["Margin"] = false;
            
            if (Padding != null)
            {
                if (!processed.ContainsKey("Padding") || processed["Padding"] == false)
                {
                    writer.Write(@"Padding=""" + thicknessConverter.ConvertToString(padding.Value) + @""" ");
                    processed["Padding"] = true;
                }
            }
            else
                if (!processed.ContainsKey("Padding"))
                    processed["Padding"] = false;

            if (BorderThickness != null)
            {
                if (!processed.ContainsKey("BorderThickness") || processed["BorderThickness"] == false )
                {
                    writer.Write(@"BorderThickness=""" + thicknessConverter.ConvertToString(borderThickness.Value) + @""" ");
                    processed["BorderThickness"] = true;
                }
            }
            else
                if (!processed.ContainsKey("BorderThickness"))
                    processed["BorderThickness"] = false;

            // An empty Color marks the border color as unset. A color built from ARGB values, even
            // fully transparent black, is not empty and is written.
            if(BorderBrush.IsEmpty == false)
            {
                if (!processed.ContainsKey("BorderBrush") || processed["BorderBrush"] == false)
                {
                    writer.Write(@"BorderBrush=""" + GarreLix.UIControls.Data.ResourceValueConverter.ToHtmlColor(borderBrush) + @""" ");
                    processed["BorderBrush"] = true;
                }
            }
            else
                if (!processed.ContainsKey("BorderBrush"))
                    processed["BorderBrush"] = false;

            if(TextAlignment != null)
            {
                if (!processed.ContainsKey("TextAlignment") || processed["TextAlignment"] == false)
                {
                    // Concatenating the nullable enum writes its member name, such as Center,
                    // which ReadAttributes turns back into the enum with Enum.Parse.
                    writer.Write(@"TextAlignment=""" + textAlignment + @""" ");
                    processed["TextAlignment"] = true;
                }
            }
            else
                if (!processed.ContainsKey("TextAlignment"))
                    processed["TextAlignment"] = false;

            if (LineHeight != null)
            {
                if (!processed.ContainsKey("LineHeight") || processed["LineHeight"] == false)
                {
                    // The double is written with the invariant culture, so the decimal separator
                    // is always a period.
                    writer.Write(@"LineHeight=""" + lineHeight.Value.ToString(CultureInfo.InvariantCulture) + @""" ");
                    processed["LineHeight"] = true;
                }
            }
            else
                if (!processed.ContainsKey("LineHeight"))
                    processed["LineHeight"] = false;

            if (LineStackingStrategy != null)
            {
                if (!processed.ContainsKey("LineStackingStrategy") || processed["LineStackingStrategy"] == false)
                {
                    writer.Write(@"LineStackingStrategy=""" + lineStackingStrategy + @""" ");
                    processed["LineStackingStrategy"] = true;
                }
            }
            else
                if (!processed.ContainsKey("LineStackingStrategy"))
                    processed["LineStackingStrategy"] = false;

        }

        /// <summary>
        /// Reads only the attributes that are present. A missing attribute leaves the current field
        /// as it is, so reading onto a populated object merges values rather than resetting them.
        /// An unknown enum name for TextAlignment or LineStackingStrategy makes Enum.Parse throw
        /// out of this method.
        /// </summary>
        public override void ReadAttributes(XmlNode node)
        {
            base.ReadAttributes(node);
            ThicknessConverter converter;
            // Each thickness attribute gets its own converter, and the converted object is unboxed
            // to Thickness before it is stored in the nullable field.
            if (node.Attributes["Margin"] != null)
            {
                converter = new ThicknessConverter();
                margin = (Thickness)converter.ConvertFromString(node.Attributes["Margin"].Value);
            }
            if (node.Attributes["Padding"] != null)
            {
                converter = new ThicknessConverter();
                padding =  ( Thickness ) converter.ConvertFromString(node.Attributes["Padding"].Value);
            }

            if (node.Attributes["BorderThickness"] != null)
            {
                converter = new ThicknessConverter();
                borderThickness = (Thickness)converter.ConvertFromString(node.Attributes["BorderThickness"].Value);
            }

            // ColorTranslator.FromHtml accepts forms such as "#RRGGBB" and known color names, and
            // stores the result as a System.Drawing.Color.
            if (node.Attributes["BorderBrush"] != null)
                borderBrush = ColorTranslator.FromHtml(node.Attributes["BorderBrush"].Value);

            if (node.Attributes["TextAlignment"] != null)
                textAlignment = (TextAlignment)Enum.Parse(typeof(TextAlignment), node.Attributes["TextAlignment"].Value);

            // The value is parsed first with the invariant culture and, if that fails, with the
            // current culture. For example, "1.5" succeeds at once. "1,5" fails the invariant
            // parse, because NumberStyles.Float allows no group separators, and then gives 1.5 in
            // a culture that uses a comma as its decimal separator. If both parses fail, the
            // exception is swallowed and lineHeight keeps its earlier value.
            if(node.Attributes["LineHeight"] != null )
            {
                try
                {
                    double parsedLineHeight;
                    lineHeight = double.TryParse(node.Attributes["LineHeight"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedLineHeight) ? parsedLineHeight : double.Parse(node.Attributes["LineHeight"].Value);
                }
                catch
                {
                }
            }

            if (node.Attributes["LineStackingStrategy"] != null)
                lineStackingStrategy = (LineStackingStrategy)Enum.Parse(typeof(LineStackingStrategy), node.Attributes["LineStackingStrategy"].Value);
        }

        /// <summary>
        /// Acts only on AnchoredBlock elements, and other elements get just the inherited inline
        /// values. For each value the same rules hold. A set value is assigned when its key is
        /// absent or false, and the key becomes true. An unset value whose key is absent is cleared
        /// with ClearValue, so the element falls back to its default or inherited value, and the
        /// key becomes false. A key that is already present stops the clear, so an earlier object's
        /// choice stays in place.
        /// </summary>
        public override void ApplyTo(TextElement element, Dictionary<string, bool> processed)
        {
            base.ApplyTo(element, processed);

            if ( element is AnchoredBlock)
            {
                var contentelement = element as AnchoredBlock;

                // The check reads the field here, while the branches below read the property,
                // which returns the same field.
                if (margin != null)
                {
                    if (!processed.ContainsKey("Margin") || processed["Margin"] == false)
                    {
                        contentelement.Margin = margin.Value;
                        processed["Margin"] = true;
                    }
                }
                else
                    if (!processed.ContainsKey("Margin"))
                    {
                        contentelement.ClearValue(AnchoredBlock.MarginProperty);
                        processed["Margin"] = false;
                    }

                if (Padding != null)
                {
                    if (!processed.ContainsKey("Padding") || processed["Padding"] == false)
                    {
                        contentelement.Padding = padding.Value;
                        processed["Padding"] = true;
                    }
                }
                else
                    if (!processed.ContainsKey("Padding"))
                    {
                        contentelement.ClearValue(AnchoredBlock.PaddingProperty);
                        processed["Padding"] = false;
                    }

                if (BorderThickness != null)
                {
                    if (!processed.ContainsKey("BorderThickness") || processed["BorderThickness"] == false)
                    {
                        contentelement.BorderThickness = borderThickness.Value;
                        processed["BorderThickness"] = true;
                    }
                }
                else
                    if (!processed.ContainsKey("BorderThickness"))
                    {
                        contentelement.ClearValue(AnchoredBlock.BorderThicknessProperty);
                        processed["BorderThickness"] = false;
                    }
                
                if (BorderBrush.IsEmpty == false)
                {
                    if (!processed.ContainsKey("BorderBrush") || processed["BorderBrush"] == false)
                    {
                        // Copies the four ARGB channels from the System.Drawing.Color into a WPF
                        // Color and wraps it in a new SolidColorBrush.
                        contentelement.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(borderBrush.A, borderBrush.R, borderBrush.G, borderBrush.B));
                        processed["BorderBrush"] = true;
                    }
                }
                else
                    if (!processed.ContainsKey("BorderBrush"))
                    {
                        contentelement.ClearValue(AnchoredBlock.BorderBrushProperty);
                        processed["BorderBrush"] = false;
                    }
                
                if (TextAlignment != null)
                {
                    if (!processed.ContainsKey("TextAlignment") || processed["TextAlignment"] == false)
                    {
                        contentelement.TextAlignment = textAlignment.Value;
                        processed["TextAlignment"] = true;
                    }
                }
                else
                    if (!processed.ContainsKey("TextAlignment"))
                    {
                        contentelement.ClearValue(AnchoredBlock.TextAlignmentProperty);
                        processed["TextAlignment"] = false;
                    }

                if (LineHeight != null)
                {
                    if (!processed.ContainsKey("LineHeight") || processed["LineHeight"] == false)
                    {
                        contentelement.LineHeight = lineHeight.Value;
                        processed["LineHeight"] = true;
                    }
                }
                else
                    if (!processed.ContainsKey("LineHeight"))
                    {
                        contentelement.ClearValue(AnchoredBlock.LineHeightProperty);
                        processed["LineHeight"] = false;
                    }

                if (LineStackingStrategy != null)
                {
                    if (!processed.ContainsKey("LineStackingStrategy") || processed["LineStackingStrategy"] == false)
                    {
                        contentelement.LineStackingStrategy = lineStackingStrategy.Value;
                        processed["LineStackingStrategy"] = true;
                    }
                }
                else
                    if (!processed.ContainsKey("LineStackingStrategy"))
                    {
                        contentelement.ClearValue(AnchoredBlock.LineStackingStrategyProperty);
                        processed["LineStackingStrategy"] = false;
                    }
                 
            }
        }

        /// <summary>
        /// Values equal to the WPF defaults become null: a zero Thickness, Left alignment,
        /// MaxHeight stacking, and a line height of 0 or NaN, where NaN means automatic.
        /// </summary>
        public override void LoadFrom(TextElement element)
        {
            // Every field is overwritten whenever the element is an AnchoredBlock, so after this
            // call the object describes the element alone rather than a merge with earlier values.
            base.LoadFrom(element);

            if (element is AnchoredBlock)
            {
                var contentelement = element as AnchoredBlock;

                if (contentelement.Margin != new Thickness())
                    margin = contentelement.Margin;
                else
                    margin = null;

                if (contentelement.Padding != new Thickness())
                    padding = contentelement.Padding;
                else
                    padding = null;

                if (contentelement.BorderThickness != new Thickness())
                    borderThickness = contentelement.BorderThickness;
                else
                    borderThickness = null;

                // Only a SolidColorBrush can be turned back into a Color. A gradient or other
                // brush, or no brush at all, gives the empty Color, which WriteAttributes and
                // ApplyTo then treat as unset.
                if (contentelement.BorderBrush is System.Windows.Media.SolidColorBrush)
                {
                    System.Windows.Media.Color color = (contentelement.BorderBrush as System.Windows.Media.SolidColorBrush).Color;
                    borderBrush = Color.FromArgb(color.A, color.R, color.G, color.B);
                }
                else
                    borderBrush = new Color();

                if (contentelement.TextAlignment != System.Windows.TextAlignment.Left)
                    textAlignment = contentelement.TextAlignment;
                else
                    textAlignment = null;

                if (contentelement.LineHeight != 0.0 && !double.IsNaN(contentelement.LineHeight))
                    lineHeight = contentelement.LineHeight;
                else
                    lineHeight = null;

                if (contentelement.LineStackingStrategy != System.Windows.LineStackingStrategy.MaxHeight)
                    lineStackingStrategy = contentelement.LineStackingStrategy;
                else
                    lineStackingStrategy = null;

            }
        }
    }
}
