/*
 * Holds the table-cell formatting that a TextSettings can carry on top of its base text settings:
 * spans, padding, border, alignment, direction and line layout. Each value is optional, with null
 * (or an empty colour for the border) meaning unset. The same nine values move four ways:
 * ReadAttributes fills them from XML attributes, WriteAttributes writes them back, ApplyTo pushes
 * them onto a WPF TableCell and LoadFrom reads them off one. Every override calls the base class
 * first. WriteAttributes and ApplyTo share a dictionary keyed by attribute name that records
 * whether a value was already written or applied, so a name marked true is skipped.
 */
using GarreLix.Documents.Properties;
using GarreLix.UIControls;
using GarreLix.UIControls.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;

namespace GarreLix.Documents.Settings
{
    using Resources = GarreLix.Documents.Properties.Resources;
    /// <summary>
    /// Serialized as a data contract under the name TableCellSettings, with each property below
    /// carrying its own DataMember name, so renaming a DataMember stops data stored under the old
    /// name from being read back into that property.
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "TableCellSettings")]
    public class TableCellSettings : TextSettings
    {
        public override string DisplayName
        {
            get
            {
                return Resources.__1394954041;
            }
        }

        /// <summary>
        /// Null means no span is set: WriteAttributes emits nothing, ApplyTo clears the cell's
        /// ColumnSpan, and LoadFrom produces null again when the cell's span is 1. The setter
        /// stores any value as given, with no range check.
        /// </summary>
        [PropertyGridMember(Category = "[res:]TableCellLayout", DisplayName = "[res:]ColumnSpan")]
        [DataMember(Name = "ColumnSpan")]
        public int? ColumnSpan
        {
            get
            {
                return this.columnSpan;
            }
            set
            {
                this.columnSpan = value;
            }
        }

        /// <summary>
        /// Handled exactly like ColumnSpan, with 1 being the span that LoadFrom treats as unset.
        /// </summary>
        [PropertyGridMember(Category = "[res:]TableCellLayout", DisplayName = "[res:]RowSpan")]
        [DataMember(Name = "RowSpan")]
        public int? RowSpan
        {
            get
            {
                return this.rowSpan;
            }
            set
            {
                this.rowSpan = value;
            }
        }

        /// <summary>
        /// Null means unset; LoadFrom also maps an all-zero Thickness to null, so an explicit
        /// padding of 0 on every side does not survive a LoadFrom.
        /// </summary>
        [DataMember(Name = "Padding")]
        [PropertyGridMember(Category = "[res:]TableCellLayout", DisplayName = "[res:]Padding")]
        public Thickness? Padding
        {
            get
            {
                return this.padding;
            }
            set
            {
                this.padding = value;
            }
        }

        /// <summary>
        /// Same rules as Padding: null is unset and a zero Thickness read by LoadFrom becomes null.
        /// </summary>
        [PropertyGridMember(Category = "[res:]TableCellLayout", DisplayName = "[res:]BorderThickness")]
        [DataMember(Name = "BorderThickness")]
        public Thickness? BorderThickness
        {
            get
            {
                return this.borderThickness;
            }
            set
            {
                this.borderThickness = value;
            }
        }

        /// <summary>
        /// Stored as a System.Drawing.Color rather than a WPF brush and, unlike the other members,
        /// not nullable: Color.Empty stands for unset and is tested with IsEmpty. ApplyTo turns it
        /// into a SolidColorBrush channel by channel, and LoadFrom can read it back only from a
        /// SolidColorBrush.
        /// </summary>
        [DataMember(Name = "BorderBrush")]
        [PropertyGridMember(Category = "[res:]TableCellLayout", DisplayName = "[res:]BorderBrush", _1992394535 = PickerMode.Color)]
        public global::System.Drawing.Color BorderBrush
        {
            get
            {
                return this.borderBrush;
            }
            set
            {
                this.borderBrush = value;
            }
        }

        /// <summary>
        /// Null means unset, and ApplyTo then removes the cell's local value so it falls back to
        /// its default or inherited value; LoadFrom reads an explicit Left as null.
        /// </summary>
        [DataMember(Name = "TextAlignment")]
        [PropertyGridMember(Category = "[res:]TableCellLayout", DisplayName = "[res:]TextAlignment", _271131129 = "Left,Right,Center,Justify")]
        public global::System.Windows.TextAlignment? TextAlignment
        {
            get
            {
                return this.textAlignment;
            }
            set
            {
                this.textAlignment = value;
            }
        }

        [PropertyGridMember(Category = "[res:]TableCellLayout", DisplayName = "[res:]FlowDirection", _271131129 = "LeftToRight,RightToLeft")]
        [DataMember(Name = "FlowDirection")]
        public global::System.Windows.FlowDirection? FlowDirection
        {
            get
            {
                return this.flowDirection;
            }
            set
            {
                this.flowDirection = value;
            }
        }

        /// <summary>
        /// Null means unset; LoadFrom maps both 0 and NaN to null.
        /// </summary>
        [DataMember(Name = "LineHeight")]
        [PropertyGridMember(Category = "[res:]TableCellLayout", DisplayName = "[res:]LineHeight")]
        public double? LineHeight
        {
            get
            {
                return this.lineHeight;
            }
            set
            {
                this.lineHeight = value;
            }
        }

        [DataMember(Name = "LineStackingStrategy")]
        [PropertyGridMember(Category = "[res:]TableCellLayout", DisplayName = "[res:]LineStackingStrategy", _271131129 = "BlockLineHeight,MaxHeight")]
        public global::System.Windows.LineStackingStrategy? LineStackingStrategy
        {
            get
            {
                return this.lineStackingStrategy;
            }
            set
            {
                this.lineStackingStrategy = value;
            }
        }

        /// <summary>
        /// True only when the base settings match, other is a TableCellSettings (a subclass also
        /// passes), and each of the nine cell values matches. For each nullable value two nulls
        /// count as equal and a null never equals a set value. Example: ColumnSpan null here and 1
        /// in other gives false, even though both lay out as a single column.
        /// </summary>
        public override bool IsSameAs(TextSettings other)
        {
            bool result;
            if (!base.IsSameAs(other) || !(other is TableCellSettings))
            {
                result = false;
            }
            else
            {
                TableCellSettings @object = other as TableCellSettings;
                // BorderBrush uses Color equality, which also compares whether a colour is named,
                // so Color.Red and Color.FromArgb(255, 0, 0) count as different here even with
                // identical channels.
                result = (((this.columnSpan == null && @object.ColumnSpan == null) || (this.columnSpan != null && @object.ColumnSpan != null && this.columnSpan.Value == @object.ColumnSpan.Value)) && ((this.rowSpan == null && @object.RowSpan == null) || (this.rowSpan != null && @object.RowSpan != null && this.rowSpan.Value == @object.RowSpan.Value)) && ((this.padding == null && @object.Padding == null) || (this.padding != null && @object.Padding != null && this.padding.Value == @object.Padding.Value)) && ((this.borderThickness == null && @object.BorderThickness == null) || (this.borderThickness != null && @object.BorderThickness != null && this.borderThickness.Value == @object.BorderThickness.Value)) && this.borderBrush == @object.BorderBrush && ((this.textAlignment == null && @object.TextAlignment == null) || (this.textAlignment != null && @object.TextAlignment != null && this.textAlignment.Value == @object.TextAlignment.Value)) && ((this.flowDirection == null && @object.FlowDirection == null) || (this.flowDirection != null && @object.FlowDirection != null && this.flowDirection.Value == @object.FlowDirection.Value)) && ((this.lineHeight == null && @object.LineHeight == null) || (this.lineHeight != null && @object.LineHeight != null && this.lineHeight.Value == @object.LineHeight.Value)) && ((this.lineStackingStrategy == null && @object.LineStackingStrategy == null) || (this.lineStackingStrategy != null && @object.LineStackingStrategy != null && this.lineStackingStrategy.Value == @object.LineStackingStrategy.Value)));
            }
            return result;
        }

        public override TextSettings CloneTextSettings()
        {
            // The copy is always exactly a TableCellSettings, even when this method is called on a
            // subclass that does not override it.
            TableCellSettings @object = new TableCellSettings();
            // The copy is filled through Clone, so a field added to this class must also be copied
            // there to survive CloneTextSettings.
            @object.Clone(this);
            return @object;
        }

        /// <summary>
        /// Base values are copied first. When source is not a TableCellSettings only those are
        /// copied, and the nine cell values here keep what they had rather than being reset. All
        /// nine are value types, so the copy shares no state with source.
        /// </summary>
        public override void Clone(TextSettings source)
        {
            base.Clone(source);
            if (source is TableCellSettings)
            {
                TableCellSettings @object = source as TableCellSettings;
                this.ColumnSpan = @object.ColumnSpan;
                this.RowSpan = @object.RowSpan;
                this.Padding = @object.Padding;
                this.BorderThickness = @object.BorderThickness;
                this.BorderBrush = @object.BorderBrush;
                this.TextAlignment = @object.TextAlignment;
                this.FlowDirection = @object.FlowDirection;
                this.LineHeight = @object.LineHeight;
                this.LineStackingStrategy = @object.LineStackingStrategy;
            }
        }

        /// <summary>
        /// Emits each set value as Name="value" followed by a space. The written dictionary decides
        /// precedence: true means that name was already emitted and it is skipped here. When this
        /// value is unset and the name has no entry yet, false is stored, and an existing entry is
        /// never downgraded. Example: written["ColumnSpan"] is false and columnSpan is 3, so
        /// ColumnSpan="3" is written and the entry becomes true; a later call seeing true writes
        /// nothing.
        /// </summary>
        public override void WriteAttributes(TextWriter writer, Dictionary<string, bool> written)
        {
            base.WriteAttributes(writer, written);
            ThicknessConverter thicknessConverter = new ThicknessConverter();
            if (this.ColumnSpan != null && (!written.ContainsKey("ColumnSpan") || !written["ColumnSpan"]))
            {
                // The int is concatenated with its default formatting and read back by int.Parse
                // in ReadAttributes.
                writer.Write("ColumnSpan=\"" + this.columnSpan.Value + "\" ");
                written["ColumnSpan"] = true;
            }
            else if (!written.ContainsKey("ColumnSpan"))
            {
                written["ColumnSpan"] = false;
            }
            if (this.RowSpan != null && (!written.ContainsKey("RowSpan") || !written["RowSpan"]))
            {
                writer.Write("RowSpan=\"" + this.rowSpan.Value + "\" ");
                written["RowSpan"] = true;
            }
            else if (!written.ContainsKey("RowSpan"))
            {
                written["RowSpan"] = false;
            }
            if (this.Padding != null && (!written.ContainsKey("Padding") || !written["Padding"]))
            {
                writer.Write("Padding=\"" + thicknessConverter.ConvertToString(this.padding.Value) + "\" ");
                written["Padding"] = true;
            }
            else if (!written.ContainsKey("Padding"))
            {
                written["Padding"] = false;
            }
            if (this.BorderThickness != null && (!written.ContainsKey("BorderThickness") || !written["BorderThickness"]))
            {
                writer.Write("BorderThickness=\"" + thicknessConverter.ConvertToString(this.borderThickness.Value) + "\" ");
                written["BorderThickness"] = true;
            }
            else if (!written.ContainsKey("BorderThickness"))
            {
                written["BorderThickness"] = false;
            }
            // An empty colour counts as unset, as in ApplyTo. The text comes from
            // ResourceValueConverter.ToHtmlColor and is read back with ColorTranslator.FromHtml.
            if (!this.BorderBrush.IsEmpty && (!written.ContainsKey("BorderBrush") || !written["BorderBrush"]))
            {
                writer.Write("BorderBrush=\"" + GarreLix.UIControls.Data.ResourceValueConverter.ToHtmlColor(this.borderBrush) + "\" ");
                written["BorderBrush"] = true;
            }
            else if (!written.ContainsKey("BorderBrush"))
            {
                written["BorderBrush"] = false;
            }
            if (this.TextAlignment != null && (!written.ContainsKey("TextAlignment") || !written["TextAlignment"]))
            {
                // Enum values concatenate as their member names, such as Center, which the
                // Enum.Parse calls in ReadAttributes accept.
                writer.Write("TextAlignment=\"" + this.textAlignment.Value + "\" ");
                written["TextAlignment"] = true;
            }
            else if (!written.ContainsKey("TextAlignment"))
            {
                written["TextAlignment"] = false;
            }
            if (this.FlowDirection != null && (!written.ContainsKey("FlowDirection") || !written["FlowDirection"]))
            {
                writer.Write("FlowDirection=\"" + this.flowDirection.Value + "\" ");
                written["FlowDirection"] = true;
            }
            else if (!written.ContainsKey("FlowDirection"))
            {
                written["FlowDirection"] = false;
            }
            if (this.LineHeight != null && (!written.ContainsKey("LineHeight") || !written["LineHeight"]))
            {
                // The double is formatted with the invariant culture; ReadAttributes also accepts
                // values written with the current culture.
                writer.Write("LineHeight=\"" + this.lineHeight.Value.ToString(CultureInfo.InvariantCulture) + "\" ");
                written["LineHeight"] = true;
            }
            else if (!written.ContainsKey("LineHeight"))
            {
                written["LineHeight"] = false;
            }
            if (this.LineStackingStrategy != null && (!written.ContainsKey("LineStackingStrategy") || !written["LineStackingStrategy"]))
            {
                writer.Write("LineStackingStrategy=\"" + this.lineStackingStrategy.Value + "\" ");
                written["LineStackingStrategy"] = true;
            }
            else if (!written.ContainsKey("LineStackingStrategy"))
            {
                written["LineStackingStrategy"] = false;
            }
        }

        /// <summary>
        /// Only attributes that are present change a field; a missing attribute leaves the current
        /// value, so reading into a reused object keeps earlier values instead of resetting them to
        /// null. int.Parse, ThicknessConverter, FromHtml and Enum.Parse throw on malformed text,
        /// leaving any fields assigned before that point already changed; only LineHeight is
        /// guarded.
        /// </summary>
        public override void ReadAttributes(XmlNode node)
        {
            base.ReadAttributes(node);
            if (node.Attributes["ColumnSpan"] != null)
            {
                this.columnSpan = new int?(int.Parse(node.Attributes["ColumnSpan"].Value));
            }
            if (node.Attributes["RowSpan"] != null)
            {
                this.rowSpan = new int?(int.Parse(node.Attributes["RowSpan"].Value));
            }
            if (node.Attributes["Padding"] != null)
            {
                ThicknessConverter thicknessConverter = new ThicknessConverter();
                this.padding = new Thickness?((Thickness)thicknessConverter.ConvertFromString(node.Attributes["Padding"].Value));
            }
            if (node.Attributes["BorderThickness"] != null)
            {
                ThicknessConverter thicknessConverter = new ThicknessConverter();
                this.borderThickness = new Thickness?((Thickness)thicknessConverter.ConvertFromString(node.Attributes["BorderThickness"].Value));
            }
            if (node.Attributes["BorderBrush"] != null)
            {
                this.borderBrush = global::System.Drawing.ColorTranslator.FromHtml(node.Attributes["BorderBrush"].Value);
            }
            if (node.Attributes["TextAlignment"] != null)
            {
                // Enum.Parse here is case-sensitive, so "center" throws where "Center" succeeds;
                // numeric text such as "2" is also accepted and cast to the enum.
                this.textAlignment = new global::System.Windows.TextAlignment?((global::System.Windows.TextAlignment)Enum.Parse(typeof(global::System.Windows.TextAlignment), node.Attributes["TextAlignment"].Value));
            }
            if (node.Attributes["FlowDirection"] != null)
            {
                this.flowDirection = new global::System.Windows.FlowDirection?((global::System.Windows.FlowDirection)Enum.Parse(typeof(global::System.Windows.FlowDirection), node.Attributes["FlowDirection"].Value));
            }
            // If both parses below fail, the exception is swallowed and lineHeight keeps its
            // previous value, so a bad LineHeight never stops the remaining attributes from being
            // read.
            if (node.Attributes["LineHeight"] != null)
            {
                try
                {
                    double parsed;
                    // The invariant culture is tried first, then the current culture. Example:
                    // "1.5" parses invariantly to 1.5. "1,5" fails the invariant attempt because
                    // NumberStyles.Float allows no thousands separator. double.Parse then gives
                    // 1.5 under a culture whose decimal separator is a comma, but 15 under one
                    // that uses the comma for grouping.
                    this.lineHeight = new double?(double.TryParse(node.Attributes["LineHeight"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : double.Parse(node.Attributes["LineHeight"].Value));
                }
                catch
                {
                }
            }
            if (node.Attributes["LineStackingStrategy"] != null)
            {
                this.lineStackingStrategy = new global::System.Windows.LineStackingStrategy?((global::System.Windows.LineStackingStrategy)Enum.Parse(typeof(global::System.Windows.LineStackingStrategy), node.Attributes["LineStackingStrategy"].Value));
            }
        }

        /// <summary>
        /// Nothing beyond the base call happens unless element is a TableCell. For each value, a
        /// name already marked true is left alone. A set value is assigned and marked true, while
        /// an unset value with no entry yet has its local value cleared and false recorded. A name
        /// already false is neither cleared again nor blocked. Example: a first object without
        /// padding clears it and records false, a second with padding assigns it and records true,
        /// and a third is skipped.
        /// </summary>
        public override void ApplyTo(TextElement element, Dictionary<string, bool> applied)
        {
            base.ApplyTo(element, applied);
            if (element is TableCell)
            {
                TableCell tableCell = element as TableCell;
                if (this.ColumnSpan != null && (!applied.ContainsKey("ColumnSpan") || !applied["ColumnSpan"]))
                {
                    tableCell.ColumnSpan = this.columnSpan.Value;
                    applied["ColumnSpan"] = true;
                }
                else if (!applied.ContainsKey("ColumnSpan"))
                {
                    // ClearValue removes only the local value, so the cell shows its property
                    // default or any inherited or styled value instead.
                    tableCell.ClearValue(TableCell.ColumnSpanProperty);
                    applied["ColumnSpan"] = false;
                }
                if (this.RowSpan != null && (!applied.ContainsKey("RowSpan") || !applied["RowSpan"]))
                {
                    tableCell.RowSpan = this.rowSpan.Value;
                    applied["RowSpan"] = true;
                }
                else if (!applied.ContainsKey("RowSpan"))
                {
                    tableCell.ClearValue(TableCell.RowSpanProperty);
                    applied["RowSpan"] = false;
                }
                if (this.Padding != null && (!applied.ContainsKey("Padding") || !applied["Padding"]))
                {
                    tableCell.Padding = this.padding.Value;
                    applied["Padding"] = true;
                }
                else if (!applied.ContainsKey("Padding"))
                {
                    tableCell.ClearValue(TableCell.PaddingProperty);
                    applied["Padding"] = false;
                }
                if (this.BorderThickness != null && (!applied.ContainsKey("BorderThickness") || !applied["BorderThickness"]))
                {
                    tableCell.BorderThickness = this.borderThickness.Value;
                    applied["BorderThickness"] = true;
                }
                else if (!applied.ContainsKey("BorderThickness"))
                {
                    tableCell.ClearValue(TableCell.BorderThicknessProperty);
                    applied["BorderThickness"] = false;
                }
                if (!this.BorderBrush.IsEmpty && (!applied.ContainsKey("BorderBrush") || !applied["BorderBrush"]))
                {
                    // A new SolidColorBrush is built from the four channels on every call; whether
                    // the System.Drawing colour was named is dropped.
                    tableCell.BorderBrush = new SolidColorBrush(Color.FromArgb(this.borderBrush.A, this.borderBrush.R, this.borderBrush.G, this.borderBrush.B));
                    applied["BorderBrush"] = true;
                }
                else if (!applied.ContainsKey("BorderBrush"))
                {
                    tableCell.ClearValue(TableCell.BorderBrushProperty);
                    applied["BorderBrush"] = false;
                }
                if (this.TextAlignment != null && (!applied.ContainsKey("TextAlignment") || !applied["TextAlignment"]))
                {
                    tableCell.TextAlignment = this.textAlignment.Value;
                    applied["TextAlignment"] = true;
                }
                else if (!applied.ContainsKey("TextAlignment"))
                {
                    tableCell.ClearValue(TableCell.TextAlignmentProperty);
                    applied["TextAlignment"] = false;
                }
                if (this.FlowDirection != null && (!applied.ContainsKey("FlowDirection") || !applied["FlowDirection"]))
                {
                    tableCell.FlowDirection = this.flowDirection.Value;
                    applied["FlowDirection"] = true;
                }
                else if (!applied.ContainsKey("FlowDirection"))
                {
                    tableCell.ClearValue(TableCell.FlowDirectionProperty);
                    applied["FlowDirection"] = false;
                }
                if (this.LineHeight != null && (!applied.ContainsKey("LineHeight") || !applied["LineHeight"]))
                {
                    tableCell.LineHeight = this.lineHeight.Value;
                    applied["LineHeight"] = true;
                }
                else if (!applied.ContainsKey("LineHeight"))
                {
                    tableCell.ClearValue(TableCell.LineHeightProperty);
                    applied["LineHeight"] = false;
                }
                if (this.LineStackingStrategy != null && (!applied.ContainsKey("LineStackingStrategy") || !applied["LineStackingStrategy"]))
                {
                    tableCell.LineStackingStrategy = this.lineStackingStrategy.Value;
                    applied["LineStackingStrategy"] = true;
                }
                else if (!applied.ContainsKey("LineStackingStrategy"))
                {
                    tableCell.ClearValue(TableCell.LineStackingStrategyProperty);
                    applied["LineStackingStrategy"] = false;
                }
            }
        }

        /// <summary>
        /// Overwrites every cell field from the cell, mapping values equal to the checked defaults
        /// to null. ApplyTo followed by LoadFrom therefore does not always reproduce the same
        /// settings: an explicit ColumnSpan of 1 loads as null, and IsSameAs then reports a
        /// difference. If element is not a TableCell, the nine values are left untouched.
        /// </summary>
        public override void LoadFrom(TextElement element)
        {
            base.LoadFrom(element);
            if (element is TableCell)
            {
                TableCell tableCell = element as TableCell;
                if (tableCell.ColumnSpan != 1)
                {
                    this.columnSpan = new int?(tableCell.ColumnSpan);
                }
                else
                {
                    this.columnSpan = null;
                }
                if (tableCell.RowSpan != 1)
                {
                    this.rowSpan = new int?(tableCell.RowSpan);
                }
                else
                {
                    this.rowSpan = null;
                }
                // default(Thickness) is zero on all four sides, so only a non-zero padding on at
                // least one side is kept.
                if (tableCell.Padding != default(Thickness))
                {
                    this.padding = new Thickness?(tableCell.Padding);
                }
                else
                {
                    this.padding = null;
                }
                if (tableCell.BorderThickness != default(Thickness))
                {
                    this.borderThickness = new Thickness?(tableCell.BorderThickness);
                }
                else
                {
                    this.borderThickness = null;
                }
                // A null brush or any brush other than SolidColorBrush leaves borderBrush empty,
                // so only solid border colours are captured.
                if (tableCell.BorderBrush is SolidColorBrush)
                {
                    Color color = (tableCell.BorderBrush as SolidColorBrush).Color;
                    // Stored through FromArgb, so the result is never a named colour even if it
                    // was read from a name originally.
                    this.borderBrush = global::System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
                }
                else
                {
                    this.borderBrush = default(global::System.Drawing.Color);
                }
                // Left, LeftToRight and MaxHeight are the defaults treated as unset here and
                // in the two checks that follow.
                if (tableCell.TextAlignment != global::System.Windows.TextAlignment.Left)
                {
                    this.textAlignment = new global::System.Windows.TextAlignment?(tableCell.TextAlignment);
                }
                else
                {
                    this.textAlignment = null;
                }
                if (tableCell.FlowDirection != global::System.Windows.FlowDirection.LeftToRight)
                {
                    this.flowDirection = new global::System.Windows.FlowDirection?(tableCell.FlowDirection);
                }
                else
                {
                    this.flowDirection = null;
                }
                // NaN is checked separately because NaN != 0.0 is true, so without this check NaN
                // would be stored as a set line height.
                if (tableCell.LineHeight != 0.0 && !double.IsNaN(tableCell.LineHeight))
                {
                    this.lineHeight = new double?(tableCell.LineHeight);
                }
                else
                {
                    this.lineHeight = null;
                }
                if (tableCell.LineStackingStrategy != global::System.Windows.LineStackingStrategy.MaxHeight)
                {
                    this.lineStackingStrategy = new global::System.Windows.LineStackingStrategy?(tableCell.LineStackingStrategy);
                    return;
                }
                this.lineStackingStrategy = null;
            }
        }

        /// <summary>
        /// Backing fields that the serialization and WPF methods above read and assign directly,
        /// bypassing the properties; null in each nullable field means unset.
        /// </summary>
        private int? columnSpan = null;

        private int? rowSpan = null;

        private Thickness? padding = null;

        private Thickness? borderThickness = null;

        /// <summary>
        /// No initializer: default(Color) is the empty colour, which every method here treats as
        /// unset.
        /// </summary>
        private global::System.Drawing.Color borderBrush;

        private global::System.Windows.TextAlignment? textAlignment = null;

        private global::System.Windows.FlowDirection? flowDirection = null;

        private double? lineHeight = null;

        private global::System.Windows.LineStackingStrategy? lineStackingStrategy = null;
    }
}
