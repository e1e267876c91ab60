/*
 * Holds the text formatting of a document element (font family, style, weight, stretch, size,
 * foreground and background) and moves it between serialized data, XML attributes, WPF TextElement
 * properties and a property grid. Style, weight, stretch and family are each kept twice: a string
 * that is serialized and a typed value that the getter parses from it on first use, which every
 * setter keeps in step. WriteAttributes and ApplyTo share a dictionary across calls on several
 * settings objects, so the first object that holds a value for a property supplies it. Clone,
 * ReadAttributes and LoadFrom fill an object, going through the setters for the font values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;
using GarreLix.UIControls;
using System.IO;
using System.IO.Compression;
using System.Xml.Serialization;
using GarreLix.Documents.Models;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Windows.Controls;
using GarreLix.UIControls.Data;

namespace GarreLix.Documents.Settings
{
    /// <summary>
    /// The fixed contract name keeps the serialized name independent of the CLR namespace.
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "TextSettings")]
    public class TextSettings : SettingsBase
    {
        public override string DisplayName
        {
            get { return Documents.Properties.Resources.Text; }
        }

        /// <summary>
        /// The owner is held weakly, so this object does not keep the document from being
        /// collected.
        /// </summary>
        WeakReference reference = null;

        public Document OwnerDocument
        {
            // The getter returns null when no document was set, when the document was collected,
            // or when the object held is not a Document.
            get { return reference == null ? null : reference.Target as Document; }
            // A new WeakReference is made even for null, and the getter then returns null.
            set { reference = new WeakReference(value); }
        }

        /// <summary>
        /// Only FontFamilyName is serialized; this field is a cache built from it on demand.
        /// </summary>
        FontFamily _FontFamily = null;
        [PropertyGridMember(Category = "[res:]TextLayout/[res:]Font_", DisplayName = "[res:]FontFamily",
            EditorType = PropertyEditorKind.Font)]
        public FontFamily FontFamily
        {
            get
            {
                // After deserialization only the name exists, so the first read builds the family
                // from it and keeps it.
                if (_FontFamily == null && !string.IsNullOrEmpty(FontFamilyName))
                    _FontFamily = new FontFamily(FontFamilyName);
                return _FontFamily;
            }
            set
            {
                // A family whose Source is null or empty counts as no family. Setting new
                // FontFamily("Arial") stores the name "Arial"; setting null stores a null name,
                // and the getter then returns null.
                _FontFamily = value == null ? null : string.IsNullOrEmpty(value.Source) ? null : value;
                if (_FontFamily != null)
                    FontFamilyName = _FontFamily.Source;
                else
                    FontFamilyName = null;
            }
        }

        /// <summary>
        /// An empty or null name means no family is set.
        /// </summary>
        string _FontFamilyName = "";
        [DataMember(Name = "FontFamilyName")]
        public string FontFamilyName
        {
            get { return _FontFamilyName; }
            set { _FontFamilyName = value; }
        }

        /// <summary>
        /// The nullable field caches the parsed style, and FontStyleStr is what gets serialized; an
        /// empty string means unset. Setting Italic stores "Italic", and after deserialization the
        /// getter parses "Italic" back on first read.
        /// </summary>
        FontStyle? _FontStyle = null;
        [DataMember(Name = "FontStyleStr")]
        public string FontStyleStr = "";
        [PropertyGridMember(Category = "[res:]TextLayout/[res:]Font_", DisplayName = "[res:]FontStyle", Editor = "Normal,Italic,Oblique", UpdateIntercepter = true)]
        public FontStyle? FontStyle
        {
            get
            {
                if (_FontStyle == null && !string.IsNullOrEmpty(FontStyleStr))
                {
                    FontStyleConverter fs = new FontStyleConverter();
                    // Text the converter does not recognize makes ConvertFromString throw here, on
                    // the first read.
                    _FontStyle = (FontStyle)fs.ConvertFromString(FontStyleStr);
                }
                return _FontStyle;
            }
            set
            {
                if (value == null)
                    FontStyleStr = "";
                else
                {
                    FontStyleConverter fs = new FontStyleConverter();
                    FontStyleStr = fs.ConvertToString(value.Value);
                }
                // The cache is set after the string, so both describe the same value when the
                // setter returns.
                _FontStyle = value;
            }
        }

        /// <summary>
        /// Weight uses the same string-and-cache pair as style, converted with FontWeightConverter,
        /// so Bold is stored as "Bold".
        /// </summary>
        FontWeight? _FontWeight = null;
        [DataMember(Name = "FontWeightStr")]
        public string FontWeightStr = "";
        [PropertyGridMember(Category = "[res:]TextLayout/[res:]Font_", DisplayName = "[res:]FontWeight", Editor = "Thin,ExtraLight,UltraLight,Light,Normal,Regular,Medium,DemiBold,SemiBold,Bold,ExtraBold,UltraBold,Black,Heavy,ExtraBlack,UltraBlack", UpdateIntercepter = true)]
        public FontWeight? FontWeight
        {
            get
            {
                if (_FontWeight == null && !string.IsNullOrEmpty(FontWeightStr))
                {
                    FontWeightConverter fs = new FontWeightConverter();
                    _FontWeight = (FontWeight)fs.ConvertFromString(FontWeightStr);
                }
                return _FontWeight;
            }
            set
            {
                if (value == null)
                    FontWeightStr = "";
                else
                {
                    FontWeightConverter fs = new FontWeightConverter();
                    FontWeightStr = fs.ConvertToString(value.Value);
                }
                _FontWeight = value;
            }
        }

        /// <summary>
        /// Stretch uses the same string-and-cache pair, converted with FontStretchConverter.
        /// </summary>
        FontStretch? _FontStretch = null;
        [DataMember(Name = "FontStretchStr")]
        public string FontStretchStr = "";
        [PropertyGridMember(Category = "[res:]TextLayout/[res:]Font_", DisplayName = "[res:]FontStretch", Editor = "UltraCondensed,ExtraCondensed,Condensed,SemiCondensed,Normal,Medium,SemiExpanded,Expanded,ExtraExpanded,UltraExpanded", UpdateIntercepter = true)]
        public FontStretch? FontStretch
        {
            get
            {
                if (_FontStretch == null && !string.IsNullOrEmpty(FontStretchStr))
                {
                    FontStretchConverter fs = new FontStretchConverter();
                    _FontStretch = (FontStretch)fs.ConvertFromString(FontStretchStr);
                }
                return _FontStretch;
            }
            set
            {
                if (value == null)
                    FontStretchStr = "";
                else
                {
                    FontStretchConverter fs = new FontStretchConverter();
                    FontStretchStr = fs.ConvertToString(value.Value);
                }
                _FontStretch = value;
            }
        }



        /// <summary>
        /// The size has no string twin and is serialized directly; null means unset.
        /// </summary>
        double? _FontSize = null;
        [PropertyGridMember(Category = "[res:]TextLayout/[res:]Font_", DisplayName = "[res:]FontSize")]
        [DataMember(Name = "FontSize")]
        public double? FontSize
        {
            get { return _FontSize; }
            set { _FontSize = value; }
        }

        /// <summary>
        /// The default Color is empty, and an empty color counts as unset in WriteAttributes and
        /// ApplyTo. A transparent color made with FromArgb(0, 0, 0, 0) is not empty and is
        /// therefore still written and applied.
        /// </summary>
        System.Drawing.Color _Foreground = new System.Drawing.Color();
        [PropertyGridMember(Category = "[res:]TextLayout", DisplayName = "[res:]Foreground", EditorType = PropertyEditorKind.Color)]
        [DataMember(Name = "Foreground")]
        public System.Drawing.Color Foreground
        {
            get { return _Foreground; }
            set { _Foreground = value; }
        }
        

        /// <summary>
        /// Same rule as Foreground: the empty default color means no background.
        /// </summary>
        System.Drawing.Color _Background= new System.Drawing.Color();
        [PropertyGridMember(Category = "[res:]TextLayout", DisplayName = "[res:]Background", EditorType = PropertyEditorKind.Color)]
        [DataMember(Name = "Background")]
        public System.Drawing.Color Background
        {
            get { return _Background; }
            set { _Background = value; }
        }
        

        /// <summary>
        /// This compares this object's properties with Template's properties. The
        /// getters may parse their stored strings first. A null Template always gives false.
        /// </summary>
        public virtual bool IsSameAs(TextSettings Template)
        {
            // Each nullable pair matches only when both are null or both hold equal values. Colors
            // use the System.Drawing.Color operator, which also compares names, so Color.Red and
            // Color.FromArgb(255, 255, 0, 0) are not the same here.
            if (Template != null)
            {
                TextSettings Item = Template;
                // The family is compared with Equals, not by reference.
                return (object.Equals(FontFamily, Item.FontFamily) &&
                    ((!FontStyle.HasValue && !Item.FontStyle.HasValue) || FontStyle.HasValue && Item.FontStyle.HasValue && FontStyle.Value == Item.FontStyle.Value) &&
                    ((!FontWeight.HasValue && !Item.FontWeight.HasValue) || FontWeight.HasValue && Item.FontWeight.HasValue && FontWeight.Value == Item.FontWeight.Value) &&
                    ((!FontStretch.HasValue && !Item.FontStretch.HasValue) || FontStretch.HasValue && Item.FontStretch.HasValue && FontStretch.Value == Item.FontStretch.Value) &&
                    ((!FontSize.HasValue && !Item.FontSize.HasValue) || FontSize.HasValue && Item.FontSize.HasValue && FontSize.Value == Item.FontSize.Value) &&
                    Foreground == Item.Foreground &&
                    Background == Item.Background);
            }
            else
                return false;
        }

        /// <summary>
        /// The copy gets no OwnerDocument, because only the formatting values are copied.
        /// </summary>
        public override SettingsBase Clone()
        {
            return CloneTextSettings();
        }

        public virtual TextSettings CloneTextSettings()
        {
            TextSettings settings = new TextSettings();
            settings.Clone(this);
            return settings;
        }

        /// <summary>
        /// Values are copied through the setters, so the string twins are rebuilt from the typed
        /// values; the FontFamily instance itself is shared. A null argument throws on its first
        /// property read.
        /// </summary>
        public virtual void Clone(TextSettings settings)
        {
            FontFamily = settings.FontFamily;
            FontStyle = settings.FontStyle;
            FontWeight = settings.FontWeight;
            FontStretch = settings.FontStretch;
            FontSize = settings.FontSize;
            Foreground = settings.Foreground;
            Background = settings.Background;
        }

        /// <summary>
        /// setListInfos records each property across calls: true means an earlier call wrote it,
        /// false means it was seen without a value, and a missing key means it was not seen yet.
        /// Only a property not already true is written. With sizes null, 12 and 14 in three calls,
        /// the first leaves false, the second writes FontSize="12" and sets true, and the third
        /// writes nothing.
        /// </summary>
        public virtual void WriteAttributes(TextWriter writer, Dictionary<string, bool> setListInfos)
        {
            if (FontFamily != null && !string.IsNullOrEmpty(FontFamily.Source) &&
                (!setListInfos.ContainsKey("FontFamily") || !setListInfos["FontFamily"]))
            {
                // Each attribute is written as name="value" with a trailing space, so the next
                // attribute can follow directly.
                writer.Write("FontFamily=\"" + FontFamily.Source + "\" ");
                setListInfos["FontFamily"] = true;
            }
            else if (!setListInfos.ContainsKey("FontFamily"))
                setListInfos["FontFamily"] = false;

            if (FontStyle.HasValue &&
                (!setListInfos.ContainsKey("FontStyle") || !setListInfos["FontStyle"]))
            {
                // The value's ToString gives its name, such as Italic, which ReadAttributes parses
                // back with FontStyleConverter.
                writer.Write("FontStyle=\"" + FontStyle.Value + "\" ");
                setListInfos["FontStyle"] = true;
            }
            else if (!setListInfos.ContainsKey("FontStyle"))
                setListInfos["FontStyle"] = false;

            if (FontWeight.HasValue &&
                (!setListInfos.ContainsKey("FontWeight") || !setListInfos["FontWeight"]))
            {
                // As with style, the weight is written by name, such as Bold, for
                // FontWeightConverter to read back.
                writer.Write("FontWeight=\"" + FontWeight.Value + "\" ");
                setListInfos["FontWeight"] = true;
            }
            else if (!setListInfos.ContainsKey("FontWeight"))
                setListInfos["FontWeight"] = false;

            if (FontStretch.HasValue &&
                (!setListInfos.ContainsKey("FontStretch") || !setListInfos["FontStretch"]))
            {
                writer.Write("FontStretch=\"" + FontStretch.Value + "\" ");
                setListInfos["FontStretch"] = true;
            }
            else if (!setListInfos.ContainsKey("FontStretch"))
                setListInfos["FontStretch"] = false;

            if (FontSize.HasValue &&
                (!setListInfos.ContainsKey("FontSize") || !setListInfos["FontSize"]))
            {
                // The size is written with the invariant culture's number format.
                writer.Write("FontSize=\"" + FontSize.Value.ToString(CultureInfo.InvariantCulture) + "\" ");
                setListInfos["FontSize"] = true;
            }
            else if (!setListInfos.ContainsKey("FontSize"))
                setListInfos["FontSize"] = false;

            // An empty color is skipped, and the first non-empty color in a chain of calls is the
            // one written.
            if (!Foreground.IsEmpty &&
                (!setListInfos.ContainsKey("Foreground") || !setListInfos["Foreground"]))
            {
                writer.Write("Foreground=\"" + GarreLix.UIControls.Data.ResourceValueConverter.ToHtmlColor(Foreground) + "\" ");
                setListInfos["Foreground"] = true;
            }
            else if (!setListInfos.ContainsKey("Foreground"))
                setListInfos["Foreground"] = false;


            if (!Background.IsEmpty &&
                (!setListInfos.ContainsKey("Background") || !setListInfos["Background"]))
            {
                writer.Write("Background=\"" + GarreLix.UIControls.Data.ResourceValueConverter.ToHtmlColor(Background) + "\" ");
                setListInfos["Background"] = true;
            }
            else if (!setListInfos.ContainsKey("Background"))
                setListInfos["Background"] = false;
        }

        /// <summary>
        /// Only attributes that are present are applied; missing ones leave the current values
        /// alone. Font values go through the property setters, so FontFamilyName and the *Str
        /// strings are kept in step. A malformed value throws from the converter or from
        /// ColorTranslator.
        /// </summary>
        public virtual void ReadAttributes(XmlNode node)
        {
            if (node.Attributes["FontFamily"] != null)
            {
                // An empty family name passes through the setter, which stores it as no family.
                FontFamily = new FontFamily(node.Attributes["FontFamily"].Value);
            }
            if (node.Attributes["FontStyle"] != null)
            {
                FontStyleConverter pp = new FontStyleConverter();
                FontStyle = (FontStyle)pp.ConvertFromString(node.Attributes["FontStyle"].Value);
            }
            if (node.Attributes["FontWeight"] != null)
            {
                FontWeightConverter pp = new FontWeightConverter();
                FontWeight = (FontWeight)pp.ConvertFromString(node.Attributes["FontWeight"].Value);
            }
            if (node.Attributes["FontStretch"] != null)
            {
                FontStretchConverter pp = new FontStretchConverter();
                FontStretch = (FontStretch)pp.ConvertFromString(node.Attributes["FontStretch"].Value);
            }
            if (node.Attributes["FontSize"] != null)
            {
                FontSizeConverter pp = new FontSizeConverter();
                // A plain number is read with the invariant culture. Anything else goes to
                // FontSizeConverter, which also accepts unit suffixes, so the result is in
                // device-independent pixels.
                double parsed;
                _FontSize = double.TryParse(node.Attributes["FontSize"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : (double)pp.ConvertFromString( node.Attributes["FontSize"].Value);
            }
            if (node.Attributes["Foreground"] != null)
            {
                // ColorTranslator.FromHtml accepts both "#RRGGBB" text and color names. These
                // fields are set directly, with no setter logic in between.
                _Foreground = System.Drawing.ColorTranslator.FromHtml(node.Attributes["Foreground"].Value);
            }
            if (node.Attributes["Background"] != null)
            {
                _Background = System.Drawing.ColorTranslator.FromHtml(node.Attributes["Background"].Value);
            }
        }

        /// <summary>
        /// Uses the same setListInfos rules as WriteAttributes, but on a WPF element. The first
        /// call that sees a property without a value clears the element's local value, so the
        /// element inherits it. Later calls with no value leave it alone, and a later value still
        /// fills it if no earlier call set it. With weights null then Bold, the first call clears
        /// FontWeight and records false, and the second sets Bold and records true.
        /// </summary>
        public virtual void ApplyTo(TextElement element, Dictionary<string, bool> setListInfos)
        {
            if (FontFamily != null && !string.IsNullOrEmpty(FontFamily.Source) && (!setListInfos.ContainsKey("FontFamily") || !setListInfos["FontFamily"]))
            {
                element.FontFamily = FontFamily;
                setListInfos["FontFamily"] = true;
            }
            //没有出现过
            else if (!setListInfos.ContainsKey("FontFamily"))
            {
                // ClearValue removes only the local value, so the element falls back to an
                // inherited or styled family.
                element.ClearValue(TextElement.FontFamilyProperty);
                setListInfos["FontFamily"] = false;
            }

            if (FontStyle.HasValue && (!setListInfos.ContainsKey("FontStyle") || !setListInfos["FontStyle"]))
            {
                element.FontStyle = FontStyle.Value;
                setListInfos["FontStyle"] = true;
            }
            else if (!setListInfos.ContainsKey("FontStyle"))
            {
                element.ClearValue(TextElement.FontStyleProperty);
                setListInfos["FontStyle"] = false;
            }

            if (FontWeight.HasValue && (!setListInfos.ContainsKey("FontWeight") || !setListInfos["FontWeight"]))
            {
                element.FontWeight = FontWeight.Value;
                setListInfos["FontWeight"] = true;
            }
            else if (!setListInfos.ContainsKey("FontWeight"))
            {
                element.ClearValue(TextElement.FontWeightProperty);
                setListInfos["FontWeight"] = false;
            }

            if (FontStretch.HasValue && (!setListInfos.ContainsKey("FontStretch") || !setListInfos["FontStretch"]))
            {
                element.FontStretch = FontStretch.Value;
                setListInfos["FontStretch"] = true;
            }
            else if (!setListInfos.ContainsKey("FontStretch"))
            {
                element.ClearValue(TextElement.FontStretchProperty);
                setListInfos["FontStretch"] = false;
            }

            if (FontSize.HasValue && (!setListInfos.ContainsKey("FontSize") || !setListInfos["FontSize"]))
            {
                element.FontSize = FontSize.Value;
                setListInfos["FontSize"] = true;
            }
            else if (!setListInfos.ContainsKey("FontSize"))
            {
                element.ClearValue(TextElement.FontSizeProperty);
                setListInfos["FontSize"] = false;
            }

            if (!Foreground.IsEmpty &&
                (!setListInfos.ContainsKey("Foreground") || !setListInfos["Foreground"]))
            {
                // The color is copied channel by channel into a new WPF SolidColorBrush on each
                // call.
                element.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Foreground.A, Foreground.R, Foreground.G, Foreground.B));
                setListInfos["Foreground"] = true;
            }
            else if (!setListInfos.ContainsKey("Foreground"))
            {
                element.ClearValue(TextElement.ForegroundProperty);
                setListInfos["Foreground"] = false;
            }


            if (!Background.IsEmpty &&
                (!setListInfos.ContainsKey("Background") || !setListInfos["Background"]))
            {
                element.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Background.A, Background.R, Background.G, Background.B));
                setListInfos["Background"] = true;
            }
            else if (!setListInfos.ContainsKey("Background"))
            {
                element.ClearValue(TextElement.BackgroundProperty);
                setListInfos["Background"] = false;
            }
        }

        /// <summary>
        /// Reads the element's current property values back into this object, turning default or
        /// unusable values into null or empty so they count as unset.
        /// </summary>
        public virtual void LoadFrom(TextElement element)
        {
            if (element.FontFamily != null)
                FontFamily = element.FontFamily;
            else FontFamily = null;

            // A style equal to the struct's default is stored as null; weight and stretch follow
            // the same rule.
            if (element.FontStyle != new System.Windows.FontStyle())
                FontStyle = element.FontStyle;
            else FontStyle = null;

            if (element.FontWeight != new System.Windows.FontWeight())
                FontWeight = element.FontWeight;
            else FontWeight = null;

            if (element.FontStretch != new System.Windows.FontStretch())
                FontStretch = element.FontStretch;
            else FontStretch = null;

            // A size of 0 or NaN counts as no size.
            if (element.FontSize != 0 && !double.IsNaN(element.FontSize))
                FontSize = element.FontSize;
            else FontSize = null;

            // Only solid brushes can be stored. A gradient or null brush becomes the empty color,
            // which WriteAttributes and ApplyTo then skip.
            if (element.Foreground is System.Windows.Media.SolidColorBrush)
            {
                System.Windows.Media.Color color = (element.Foreground as System.Windows.Media.SolidColorBrush).Color;
                Foreground = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
            }
            else Foreground = new System.Drawing.Color();

            if (element.Background is System.Windows.Media.SolidColorBrush)
            {
                System.Windows.Media.Color color = (element.Background as System.Windows.Media.SolidColorBrush).Color;
                Background = System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
            }
            else Background = new System.Drawing.Color();
        }
    }
}
