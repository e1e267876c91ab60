/*
 * Holds the optional layout settings of a WPF Figure, where a null field means the setting is not
 * given, and moves them between a live Figure, an attribute string, an XML node and another
 * settings object. LoadFrom reads a Figure into the fields and ApplyTo pushes them back onto one,
 * while WriteAttributes and ReadAttributes turn them into and out of name="value" attributes.
 * IsSameAs, Clone and CloneTextSettings compare and copy them. Width and Height are kept twice, as
 * a cached FigureLength and as converter text, and only the text is a data member, so the getters
 * rebuild the cached length on demand after data-contract deserialization. WriteAttributes and
 * ApplyTo share a dictionary of attribute names with their caller, so that across a run of calls
 * each attribute is written or applied once.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Windows;
using System.Windows.Documents;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
    /// <summary>
    /// Figure settings built on AnchoredBlockSettings; every override calls its base first and then
    /// handles the figure-only fields, so base attributes come out ahead of the figure ones.
    /// </summary>
    [DataContract(Name = "FigureSettings")]
    [PropertyGridExpand]
    public class FigureSettings: AnchoredBlockSettings
    {
        /// <summary>
        /// Text form of the width as produced by FigureLengthConverter; this is what gets
        /// serialized, and null or empty means no width is given.
        /// </summary>
        private string widthExpr;

        /// <summary>
        /// Text form of the height, kept in step with p_height the same way widthExpr is kept with
        /// p_width.
        /// </summary>
        private string heightExpr;

        public override string DisplayName { get { return Documents.Properties.Resources.msgFigure; } }

        /// <summary>
        /// The property grid offers the listed names, which are the FigureHorizontalAnchor member
        /// names; null leaves the anchor unset.
        /// </summary>
        [DataMember(Name = "HorizontalAnchor")]
        [PropertyGridMember(Category = "[res:]FigureLayout", DisplayName = "[res:]HorizontalAnchor", PossibleValues = "PageLeft,PageCenter,PageRight,ContentLeft,ContentCenter,ContentRight,ColumnLeft,ColumnCenter,ColumnRight")]
        public FigureHorizontalAnchor? HorizontalAnchor
        {
            get { return p_horizontalAnchor; }
            set { p_horizontalAnchor = value; }
        }

        [DataMember(Name = "VerticalAnchor")]
        [PropertyGridMember(Category = "[res:]FigureLayout", DisplayName = "[res:]VerticalAnchor", PossibleValues = "PageTop,PageCenter,PageBottom,ContentTop,ContentCenter,ContentBottom,ParagraphTop")]
        public FigureVerticalAnchor? VerticalAnchor
        {
            get { return p_verticalAnchor; }
            set { p_verticalAnchor = value; }
        }
 
        [DataMember(Name = "HorizontalOffset")]
        [PropertyGridMember(Category = "[res:]FigureLayout", DisplayName = "[res:]HorizontalOffset")]
        public double? HorizontalOffset
        {
            get { return p_horizontalOffset; }
            set { p_horizontalOffset = value; }
        }

        [DataMember(Name = "VerticalOffset")]
        [PropertyGridMember(Category = "[res:]FigureLayout", DisplayName = "[res:]VerticalOffset")]
        public double? VerticalOffset
        {
            get { return p_verticalOffset; }
            set { p_verticalOffset = value; }
        }

        [DataMember(Name = "CanDelayPlacement")]
        [PropertyGridMember(Category = "[res:]FigureLayout", DisplayName = "[res:]CanDelayPlacement", PossibleValues = "true,false")]
        public bool? CanDelayPlacement
        {
            get { return p_canDelayPlacement; }
            set { p_canDelayPlacement = value; }
        }

        [DataMember(Name = "WrapDirection")]
        [PropertyGridMember(Category = "[res:]FigureLayout", DisplayName = "[res:]WrapDirection", PossibleValues = "None,Left,Right,Both")]
        public WrapDirection? WrapDirection
        {
            get { return p_wrapDirection; }
            set { p_wrapDirection = value; }
        }

        /// <summary>
        /// Not a data member: the width travels as WidthExpr, and this getter turns that text back
        /// into a FigureLength the first time it is read.
        /// </summary>
        [PropertyGridMember(Category = "[res:]FigureLayout", DisplayName = "[res:]Width")]
        public FigureLength? Width
        { 
            get 
            {
                // Parses only while the cache is null; once p_width holds a value it is returned
                // as is without reading widthExpr again.
                if (p_width == null && !String.IsNullOrEmpty(widthExpr))
                {
                    // The converter is created once and kept in p_fliConv for every later
                    // conversion in this object.
                    if (p_fliConv == null)
                        p_fliConv = new FigureLengthConverter();
                    p_width = (FigureLength)p_fliConv.ConvertFromString(widthExpr);
                }
                return p_width;
            }
            set 
            {
                // Keeps both forms in step: null clears the expression, and any other value is
                // turned back into text so serialization sees it.
                p_width = value;
                if (value == null)
                    widthExpr = null;
                else 
                {
                    if (p_fliConv == null)
                        p_fliConv = new FigureLengthConverter();
                    widthExpr = p_fliConv.ConvertToString(value.Value);
                }
            }
        }

        /// <summary>
        /// Serialized form of Width; setting it stores the text only and does not touch p_width.
        /// </summary>
        [DataMember(Name = "WidthExpr")]
        public string WidthExpr { get { return widthExpr; } set { widthExpr = value; } }

        /// <summary>
        /// Same scheme as Width, using heightExpr and the p_height cache.
        /// </summary>
        [PropertyGridMember(Category = "[res:]FigureLayout", DisplayName = "[res:]Height")]
        public FigureLength? Height
        {
            get
            {
                if (p_height == null && !String.IsNullOrEmpty(heightExpr))
                {
                    if (p_fliConv == null)
                        p_fliConv = new FigureLengthConverter();
                    p_height = (FigureLength)p_fliConv.ConvertFromString(heightExpr);
                }
                return p_height;
            }
            set
            {
                p_height = value;
                if (value == null)
                    heightExpr = null;
                else
                {
                    if (p_fliConv == null)
                        p_fliConv = new FigureLengthConverter();
                    heightExpr = p_fliConv.ConvertToString(value.Value);
                }
            }
        }

        [DataMember(Name="HeightExpr")]
        public string HeightExpr { get { return heightExpr; } set { heightExpr = value; } }

        /// <summary>
        /// Equal only when the base settings match and, for every figure field, both sides are
        /// unset or both hold the same value. A set value against an unset one counts as different:
        /// this PageLeft against other null gives false, while null against null passes.
        /// </summary>
        public override bool IsSameAs(TextSettings obj)
        {
            if (!base.IsSameAs(obj) || !(obj is FigureSettings))
                return false;
            FigureSettings other = obj as FigureSettings;
            // Each block below follows one pattern: it is entered only if either side has a value,
            // and then both must have one and the values must match.
            if (p_horizontalAnchor != null || other.p_horizontalAnchor != null)
                if (p_horizontalAnchor != null && other.p_horizontalAnchor != null)
                {
                    if (p_horizontalAnchor.Value != other.p_horizontalAnchor.Value)
                        return false;
                }
                else
                    return false;
            if (p_verticalAnchor != null || other.p_verticalAnchor != null)
                if (p_verticalAnchor != null && other.p_verticalAnchor != null)
                {
                    if (p_verticalAnchor.Value != other.p_verticalAnchor.Value)
                        return false;
                }
                else
                    return false;
            if (p_horizontalOffset != null || other.p_horizontalOffset != null)
                if (p_horizontalOffset != null && other.p_horizontalOffset != null)
                {
                    if (p_horizontalOffset.Value != other.p_horizontalOffset.Value)
                        return false;
                }
                else
                    return false;
            if (p_verticalOffset != null || other.p_verticalOffset != null)
                if (p_verticalOffset != null && other.p_verticalOffset != null)
                {
                    if (p_verticalOffset.Value != other.p_verticalOffset.Value)
                        return false;
                }
                else
                    return false;
            if (p_canDelayPlacement != null || other.p_canDelayPlacement != null)
                if (p_canDelayPlacement != null && other.p_canDelayPlacement != null)
                {
                    if (p_canDelayPlacement.Value != other.p_canDelayPlacement.Value)
                        return false;
                }
                else
                    return false;
            if (p_wrapDirection != null || other.p_wrapDirection != null)
                if (p_wrapDirection != null && other.p_wrapDirection != null)
                {
                    if (p_wrapDirection.Value != other.p_wrapDirection.Value)
                        return false;
                }
                else
                    return false;
            // Width and Height are compared through their getters, so a length that so far exists
            // only as expression text is parsed before the comparison.
            if (Width != null || other.Width != null)
                if (Width != null && other.Width != null)
                {
                    if (Width.Value != other.Width.Value)
                        return false;
                }
                else
                    return false;
            if (Height != null || other.Height != null)
                if (Height != null && other.Height != null)
                {
                    if (Height.Value != other.Height.Value)
                        return false;
                }
                else
                    return false;
            // Reached only when every field passed the checks above.
            return true;
        }

        /// <summary>
        /// Makes a fresh FigureSettings and fills it through Clone, so the copy also runs the base
        /// class copying.
        /// </summary>
        public override TextSettings CloneTextSettings()
        {
            FigureSettings obj = new FigureSettings();
            obj.Clone(this);
            return obj;  
        }

        /// <summary>
        /// Copies the base fields, then the figure fields only when the source is a FigureSettings;
        /// any other TextSettings type leaves the figure fields as they were.
        /// </summary>
        public override void Clone(TextSettings obj)
        {
            base.Clone(obj);
            if (obj is FigureSettings)
            {
                FigureSettings param = obj as FigureSettings;
                p_horizontalAnchor = param.p_horizontalAnchor;
                p_verticalAnchor = param.p_verticalAnchor;
                p_horizontalOffset = param.p_horizontalOffset;
                p_verticalOffset = param.p_verticalOffset;
                p_canDelayPlacement = param.p_canDelayPlacement;
                p_wrapDirection = param.p_wrapDirection;
                // Width and Height go through the setters, which take the parsed length and
                // rebuild the expression text from it.
                Width = param.Width;
                Height = param.Height;
            }
        }

        /// <summary>
        /// Appends each set figure field as name="value" followed by a space. The written
        /// dictionary is shared with the caller: true means an earlier call already wrote that
        /// name, so this one skips it, and a name this object has no value for is marked false only
        /// if nobody marked it yet. Example: a first call without a horizontal anchor stores false,
        /// a second with PageLeft writes it and stores true, and a third with PageRight writes
        /// nothing.
        /// </summary>
        public override void WriteAttributes(TextWriter writer, Dictionary<string, bool> written)
        {
            base.WriteAttributes(writer, written);
            // Width and Height below need the converter for their text form.
            if (p_fliConv == null)
                p_fliConv = new FigureLengthConverter();
            if (p_horizontalAnchor != null && (!written.ContainsKey("HorizontalAnchor") || !written["HorizontalAnchor"]))
            {
                // String concatenation writes the enum by its member name, which Enum.Parse in
                // ReadAttributes turns back into the value.
                writer.Write("HorizontalAnchor=\"" + p_horizontalAnchor.Value + "\" ");
                written["HorizontalAnchor"] = true;
            }
            else if (!written.ContainsKey("HorizontalAnchor"))
                written["HorizontalAnchor"] = false;
            if (p_verticalAnchor != null && (!written.ContainsKey("VerticalAnchor") || !written["VerticalAnchor"]))
            {
                writer.Write("VerticalAnchor=\"" + p_verticalAnchor.Value + "\" ");
                written["VerticalAnchor"] = true;
            }
            else if (!written.ContainsKey("VerticalAnchor"))
                written["VerticalAnchor"] = false;
            if (p_horizontalOffset != null && (!written.ContainsKey("HorizontalOffset") || !written["HorizontalOffset"]))
            {
                // The double is written with the invariant culture, so the decimal separator is
                // always a period.
                writer.Write("HorizontalOffset=\"" + p_horizontalOffset.Value.ToString(CultureInfo.InvariantCulture) + "\" ");
                written["HorizontalOffset"] = true;
            }
            else if (!written.ContainsKey("HorizontalOffset"))
                written["HorizontalOffset"] = false;
            if (p_verticalOffset != null && (!written.ContainsKey("VerticalOffset") || !written["VerticalOffset"]))
            {
                writer.Write("VerticalOffset=\"" + p_verticalOffset.Value.ToString(CultureInfo.InvariantCulture) + "\" ");
                written["VerticalOffset"] = true;
            }
            else if (!written.ContainsKey("VerticalOffset"))
                written["VerticalOffset"] = false;
            if (p_canDelayPlacement != null && (!written.ContainsKey("CanDelayPlacement") || !written["CanDelayPlacement"]))
            {
                writer.Write("CanDelayPlacement=\"" + p_canDelayPlacement.Value + "\" ");
                written["CanDelayPlacement"] = true;
            }
            else if (!written.ContainsKey("CanDelayPlacement"))
                written["CanDelayPlacement"] = false;
            if (p_wrapDirection != null && (!written.ContainsKey("WrapDirection") || !written["WrapDirection"]))
            {
                writer.Write("WrapDirection=\"" + p_wrapDirection.Value + "\" ");
                written["WrapDirection"] = true;
            }
            else if (!written.ContainsKey("WrapDirection"))
                written["WrapDirection"] = false;
            // Width is read through its getter, so a width held only as expression text is still
            // written, in the converter's text form.
            if (Width != null && (!written.ContainsKey("Width") || !written["Width"]))
            {
                writer.Write("Width=\"" + p_fliConv.ConvertToString(Width.Value) + "\" ");
                written["Width"] = true;
            }
            else if (!written.ContainsKey("Width"))
                written["Width"] = false;
            if (Height != null && (!written.ContainsKey("Height") || !written["Height"]))
            {
                writer.Write("Height=\"" + p_fliConv.ConvertToString(Height.Value) + "\" ");
                written["Height"] = true;
            }
            else if (!written.ContainsKey("Height"))
                written["Height"] = false;
        }

        /// <summary>
        /// Sets each field whose attribute is on the node and leaves the others as they are, so
        /// absent attributes do not clear values already held.
        /// </summary>
        public override void ReadAttributes(XmlNode node)
        {
            base.ReadAttributes(node);
            // The enum and bool parses are not guarded, so an unknown name or other unparsable
            // text throws out of this method, unlike the offsets below.
            if (node.Attributes["HorizontalAnchor"] != null)
                p_horizontalAnchor = (FigureHorizontalAnchor)Enum.Parse(typeof(FigureHorizontalAnchor), node.Attributes["HorizontalAnchor"].Value);
            if (node.Attributes["VerticalAnchor"] != null)
                p_verticalAnchor = (FigureVerticalAnchor)Enum.Parse(typeof(FigureVerticalAnchor), node.Attributes["VerticalAnchor"].Value);
            if (node.Attributes["HorizontalOffset"] != null)
            {
                try
                {
                    double parsedOffset;
                    // Tries the invariant culture first, which is the form WriteAttributes
                    // produces; text it rejects is parsed with the current culture, and if that
                    // throws too, the empty catch keeps the old offset. Example: "1.5" succeeds in
                    // the first parse, while "1,5" falls to the current culture, whose rules
                    // decide the result.
                    p_horizontalOffset = double.TryParse(node.Attributes["HorizontalOffset"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedOffset) ? parsedOffset : double.Parse(node.Attributes["HorizontalOffset"].Value);
                }
                catch { }
            }
            if (node.Attributes["VerticalOffset"] != null)
            {
                try
                {
                    double parsedOffset;
                    p_verticalOffset = double.TryParse(node.Attributes["VerticalOffset"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedOffset) ? parsedOffset : double.Parse(node.Attributes["VerticalOffset"].Value);
                }
                catch { }
            }
            // bool.Parse accepts True or False in any letter case, matching the True or False that
            // WriteAttributes writes.
            if (node.Attributes["CanDelayPlacement"] != null)
                p_canDelayPlacement = bool.Parse(node.Attributes["CanDelayPlacement"].Value);
            if (node.Attributes["WrapDirection"] != null)
                p_wrapDirection = (System.Windows.WrapDirection)Enum.Parse(typeof(System.Windows.WrapDirection), node.Attributes["WrapDirection"].Value);
            // A local converter parses the text here; the Width setter then rebuilds widthExpr
            // from the result with p_fliConv.
            if (node.Attributes["Width"] != null)
            {
                FigureLengthConverter conv = new FigureLengthConverter();
                Width = (FigureLength)conv.ConvertFromString(node.Attributes["Width"].Value);
            }
            if (node.Attributes["Height"] != null)
            {
                FigureLengthConverter conv = new FigureLengthConverter();
                Height = (FigureLength)conv.ConvertFromString(node.Attributes["Height"].Value);
            }
        }

        /// <summary>
        /// Pushes set fields onto a Figure under the same shared-dictionary rule as
        /// WriteAttributes. The first call with a value for a name sets it on the figure. The first
        /// call that reaches a name with nothing set clears the figure's local value, so the figure
        /// shows its default. After a name is marked, later calls with no value leave the figure
        /// alone. Elements that are not a Figure get only the base settings.
        /// </summary>
        public override void ApplyTo(TextElement obj, Dictionary<string, bool> writen)
        {
            base.ApplyTo(obj, writen);
            if (obj is Figure)
            {
                Figure fig = obj as Figure;
                if (p_horizontalAnchor != null && (!writen.ContainsKey("HorizontalAnchor") || !writen["HorizontalAnchor"]))
                {
                    fig.HorizontalAnchor = p_horizontalAnchor.Value;
                    writen["HorizontalAnchor"] = true;
                }
                else
                    if (!writen.ContainsKey("HorizontalAnchor"))
                    {
                        // ClearValue removes the local value, so the dependency property falls
                        // back to whatever value it would have without one.
                        fig.ClearValue(Figure.HorizontalAnchorProperty);
                        writen["HorizontalAnchor"] = false;
                    }
                if (p_verticalAnchor != null && (!writen.ContainsKey("VerticalAnchor") || !writen["VerticalAnchor"]))
                {
                    fig.VerticalAnchor = p_verticalAnchor.Value;
                    writen["VerticalAnchor"] = true;
                }
                else
                    if (!writen.ContainsKey("VerticalAnchor"))
                    {
                        fig.ClearValue(Figure.VerticalAnchorProperty);
                        writen["VerticalAnchor"] = false;
                    }
                if (p_horizontalOffset != null && (!writen.ContainsKey("HorizontalOffset") || !writen["HorizontalOffset"]))
                {
                    fig.HorizontalOffset = p_horizontalOffset.Value;
                    writen["HorizontalOffset"] = true;
                }
                else
                    if (!writen.ContainsKey("HorizontalOffset"))
                    {
                        fig.ClearValue(Figure.HorizontalOffsetProperty);
                        writen["HorizontalOffset"] = false;
                    }
                if (p_verticalOffset != null && (!writen.ContainsKey("VerticalOffset") || !writen["VerticalOffset"]))
                {
                    fig.VerticalOffset = p_verticalOffset.Value;
                    writen["VerticalOffset"] = true;
                }
                else
                    if (!writen.ContainsKey("VerticalOffset"))
                    {
                        fig.ClearValue(Figure.VerticalOffsetProperty);
                        writen["VerticalOffset"] = false;
                    }
                if (p_canDelayPlacement != null && (!writen.ContainsKey("CanDelayPlacement") || !writen["CanDelayPlacement"]))
                {
                    fig.CanDelayPlacement = p_canDelayPlacement.Value;
                    writen["CanDelayPlacement"] = true;
                }
                else
                    if (!writen.ContainsKey("CanDelayPlacement"))
                    {
                        fig.ClearValue(Figure.CanDelayPlacementProperty);
                        writen["CanDelayPlacement"] = false;
                    }
                if (p_wrapDirection != null && (!writen.ContainsKey("WrapDirection") || !writen["WrapDirection"]))
                {
                    fig.WrapDirection = p_wrapDirection.Value;
                    writen["WrapDirection"] = true;
                }
                else
                    if (!writen.ContainsKey("WrapDirection"))
                    {
                        fig.ClearValue(Figure.WrapDirectionProperty);
                        writen["WrapDirection"] = false;
                    }
                // Calling the getter fills p_width from the expression text, which is why
                // p_width.Value can be read directly on the next line.
                if (Width != null && (!writen.ContainsKey("Width") || !writen["Width"]))
                {
                    fig.Width = p_width.Value;
                    writen["Width"] = true;
                }
                else
                    if (!writen.ContainsKey("Width"))
                    {
                        fig.ClearValue(Figure.WidthProperty);
                        writen["Width"] = false;
                    }
                if (Height != null && (!writen.ContainsKey("Height") || !writen["Height"]))
                {
                    fig.Height = p_height.Value;
                    writen["Height"] = true;
                }
                else
                    if (!writen.ContainsKey("Height"))
                    {
                        fig.ClearValue(Figure.HeightProperty);
                        writen["Height"] = false;
                    }
            }
        }

        /// <summary>
        /// Values equal to the figure defaults (ColumnRight, ParagraphTop, 0, true, Both, default length)
        /// are stored as null, so only non-default settings get written out later. An explicitly
        /// set default cannot be told apart from an unset one.
        /// </summary>
        public override void LoadFrom(TextElement obj)
        {
            base.LoadFrom(obj);
            if (obj is Figure)
            {
                Figure fig = obj as Figure;
                if (fig.HorizontalAnchor != FigureHorizontalAnchor.ColumnRight)
                    p_horizontalAnchor = fig.HorizontalAnchor;
                else
                    p_horizontalAnchor = null;
                if (fig.VerticalAnchor != FigureVerticalAnchor.ParagraphTop)
                    p_verticalAnchor = fig.VerticalAnchor;
                else
                    p_verticalAnchor = null;
                if (fig.HorizontalOffset != 0.0)
                    p_horizontalOffset = fig.HorizontalOffset;
                else
                    p_horizontalOffset = null;
                if (fig.VerticalOffset != 0.0)
                    p_verticalOffset = fig.VerticalOffset;
                else
                    p_verticalOffset = null;
                // Only false is kept, so a figure with CanDelayPlacement true reads back as unset.
                if (!fig.CanDelayPlacement)
                    p_canDelayPlacement = fig.CanDelayPlacement;
                else
                    p_canDelayPlacement = null;
                if (fig.WrapDirection != System.Windows.WrapDirection.Both)
                    p_wrapDirection = fig.WrapDirection;
                else
                    p_wrapDirection = null;
                // A width that differs from the default FigureLength goes through the setter,
                // which also refreshes widthExpr.
                if (fig.Width != default(FigureLength))
                    Width = fig.Width;
                else
                    Width = null;
                if (fig.Height != default(FigureLength))
                    Height = fig.Height;
                else
                    Height = null;
            }
        }

        /// <summary>
        /// Each nullable field below stays null until set, and IsSameAs, WriteAttributes and
        /// ApplyTo all treat null as absent.
        /// </summary>
        private FigureHorizontalAnchor? p_horizontalAnchor = null;

        private FigureVerticalAnchor? p_verticalAnchor = null;

        private double? p_horizontalOffset = null;

        private double? p_verticalOffset = null;

        private bool? p_canDelayPlacement = null;

        private WrapDirection? p_wrapDirection = null;

        /// <summary>
        /// Cache of the parsed width; widthExpr is the serialized form, and the Width getter fills
        /// this from it.
        /// </summary>
        private FigureLength? p_width = null;

        private FigureLength? p_height = null;

        /// <summary>
        /// Shared converter, created on first need by the Width and Height accessors and by
        /// WriteAttributes.
        /// </summary>
        private FigureLengthConverter p_fliConv = null;
    }
}
