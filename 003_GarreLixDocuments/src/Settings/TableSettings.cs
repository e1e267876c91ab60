/*
 * Table-level text settings: a nullable cell spacing plus optional column, alternate column, cell,
 * cell paragraph, row and alternate row settings. IsSameAs compares them, while CloneTextSettings
 * and Clone copy them. WriteAttributes and ReadAttributes move the cell spacing to and from XML
 * attributes, and ApplyTo and LoadFrom move it to and from a WPF Table. The shared `written`
 * dictionary marks a key true once a value has been emitted, which stops later writes of that key;
 * false only records that the key was seen without a value.
 */
using System.Collections.Generic;
using System.Globalization;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
    [PropertyGridExpand]
    [System.Runtime.Serialization.DataContract(Name = "TableSettings")]
    public class TableSettings : BlockSettings
    {
        /// <summary>
        /// Null means no cell spacing is set. No attribute is then written, and ApplyTo clears the
        /// table's value.
        /// </summary>
        private double? cellSpacing = default(double?);
        
        public override string DisplayName { get { return Properties.Resources.Table; } }

        [PropertyGridMember(Category="[res:]TableLayout", DisplayName="[res:]__1635170612")]
        [System.Runtime.Serialization.DataMember(Name = "CellSpacing")]
        public double? CellSpacing { get { return cellSpacing; } set { cellSpacing = value; } }

        /// <summary>
        /// Each of these part settings is null until assigned. Clone creates a copy only for the
        /// parts the source has.
        /// </summary>
        private ColumnSettings columnSettings;
        private ColumnSettings alterColumnSettings;
        private TableCellSettings cellSettings;
        private ParagraphSettings cellParagraphSettings;
        private RowSettings rowSettings;
        private RowSettings alterRowSettings;

        [System.Runtime.Serialization.DataMember(Name = "ColSettings")]
        [PropertyGridMember(Category="[res:]ColumnProperties", DisplayName = "[res:]ColumnLayout", ShowChildren=true, AllowNull=true)]
        public ColumnSettings ColumnSettings { get { return columnSettings; } set { columnSettings = value; } }
        
        [System.Runtime.Serialization.DataMember(Name = "AlterColSettings")]
        [PropertyGridMember(Category="[res:]ColumnProperties", DisplayName = "[res:]AlterColumnLayout", ShowChildren=true, AllowNull=true)]
        public ColumnSettings AlterColumnSettings { get { return alterColumnSettings; } set { alterColumnSettings = value; } }

        [PropertyGridMember(Category="[res:]CellProperties", DisplayName = "[res:]TableCellLayout", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name = "CellSettings")]
        public TableCellSettings CellSettings { get { return cellSettings; } set { cellSettings = value; } }
        
        [PropertyGridMember(Category="[res:]CellProperties", DisplayName = "[res:]ParagraphLayout", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name = "CellParagraphSettings")]
        public ParagraphSettings CellParagraphSettings { get { return cellParagraphSettings; } set { cellParagraphSettings = value; } }
        
        [PropertyGridMember(Category="[res:]RowProperties", DisplayName = "[res:]RowLayout", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name = "RowSettings")]
        public RowSettings RowSettings { get { return rowSettings; } set { rowSettings = value; } }
        
        [PropertyGridMember(Category="[res:]RowProperties", DisplayName = "[res:]AlterRowLayout", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name = "AlterRowSettings")]
        public RowSettings AlterRowSettings { get { return alterRowSettings; } set { alterRowSettings = value; } }

        /// <summary>
        /// Each optional part counts as equal when both sides are null, or both are set and their
        /// IsSameAs holds. For example, CellSettings null here and set on the other object gives
        /// false. ColumnSettings and AlterColumnSettings are not compared.
        /// </summary>
        public override bool IsSameAs(TextSettings other)
        {
            if (!base.IsSameAs(other) || !(other is TableSettings))
                return false;

            TableSettings d = other as TableSettings;
            if ((CellSettings != null || d.CellSettings != null) && ((CellSettings == null || d.CellSettings == null) || !CellSettings.IsSameAs(d.CellSettings)))
                return false;
            if ((CellParagraphSettings != null || d.CellParagraphSettings != null) && ((CellParagraphSettings == null || d.CellParagraphSettings == null) || !CellParagraphSettings.IsSameAs(d.CellParagraphSettings)))
                return false;
            if ((RowSettings != null || d.RowSettings != null) && ((RowSettings == null || d.RowSettings == null) || !RowSettings.IsSameAs(d.RowSettings)))
                return false;
            if ((AlterRowSettings != null || d.AlterRowSettings != null) && ((AlterRowSettings == null || d.AlterRowSettings == null) || !AlterRowSettings.IsSameAs(d.AlterRowSettings)))
                return false;
            // Cell spacing uses exact double equality, and null differs from any value, including
            // 0.
            if ((cellSpacing != null || d.CellSpacing != null) && !(cellSpacing != null && d.CellSpacing != null && cellSpacing.Value == d.CellSpacing.Value))
                return false;
            return true;
        }

        /// <summary>
        /// Copies through Clone into a new TableSettings, so every set part of this object gets its
        /// own instance.
        /// </summary>
        public override TextSettings CloneTextSettings()
        {
            TableSettings d = new TableSettings();
            d.Clone(this);
            return d;
        }

        /// <summary>
        /// Parts that are null in the source leave this object's parts unchanged. CellSpacing, by
        /// contrast, is always overwritten, even with null.
        /// </summary>
        public override void Clone(TextSettings source)
        {
            base.Clone(source);

            if (source is TableSettings)
            {
                TableSettings d = source as TableSettings;
                if (d.ColumnSettings != null)
                {
                    ColumnSettings = new ColumnSettings();
                    ColumnSettings.Clone(d.ColumnSettings);
                }
                if (d.AlterColumnSettings != null)
                {
                    AlterColumnSettings = new ColumnSettings();
                    AlterColumnSettings.Clone(d.AlterColumnSettings);
                }
                if (d.CellSettings != null)
                {
                    CellSettings = new TableCellSettings();
                    CellSettings.Clone(d.CellSettings);
                }
                if (d.CellParagraphSettings != null)
                {
                    CellParagraphSettings = new ParagraphSettings();
                    CellParagraphSettings.Clone(d.CellParagraphSettings);
                }
                if (d.RowSettings != null)
                {
                    RowSettings = new RowSettings();
                    RowSettings.Clone(d.RowSettings);
                }
                if (d.AlterRowSettings != null)
                {
                    AlterRowSettings = new RowSettings();
                    AlterRowSettings.Clone(d.AlterRowSettings);
                }
                CellSpacing = d.CellSpacing;
            }
        }

        /// <summary>
        /// Example: with `written` empty and CellSpacing 2.5, the output is `CellSpacing="2.5" `
        /// and the key becomes true. With CellSpacing null and the key absent, the key is recorded
        /// as false. A key already false does not block a later object that has a value; only true
        /// does.
        /// </summary>
        public override void WriteAttributes(System.IO.TextWriter writer, Dictionary<string, bool> written)
        {
            base.WriteAttributes(writer, written);

            if (CellSpacing != null && (!written.ContainsKey("CellSpacing") || !written["CellSpacing"]))
            {
                // Formatted with the invariant culture; ReadAttributes also accepts values written
                // with the current culture.
                writer.Write("CellSpacing=\"" + cellSpacing.Value.ToString(CultureInfo.InvariantCulture) + "\" ");
                written["CellSpacing"] = true;
            } 
            else if (!written.ContainsKey("CellSpacing"))
                written["CellSpacing"] = false;
        }

        /// <summary>
        /// A missing attribute leaves cellSpacing unchanged. The invariant culture is tried first;
        /// for example, "1,5" fails there because NumberStyles.Float allows no group separator,
        /// then parses as 1.5 under a current culture that uses a comma as its decimal separator.
        /// If both parses fail, the exception is swallowed and the old value stays.
        /// </summary>
        public override void ReadAttributes(System.Xml.XmlNode node)
        {
            base.ReadAttributes(node);
            if (node.Attributes["CellSpacing"] != null)
                try
                {
                    double parsed;
                    if (double.TryParse(node.Attributes["CellSpacing"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
                        cellSpacing = parsed;
                    else
                        cellSpacing = double.Parse(node.Attributes["CellSpacing"].Value);
                }
                catch
                {
                }
        }

        /// <summary>
        /// Uses the same `written` protocol as WriteAttributes, and only for Table elements. When
        /// this object has no value and no earlier setting has claimed the key, ClearValue resets
        /// the table's spacing to its default.
        /// </summary>
        public override void ApplyTo(System.Windows.Documents.TextElement element, Dictionary<string, bool> written)
        {
            base.ApplyTo(element, written);
            if (element is System.Windows.Documents.Table)
            {
                System.Windows.Documents.Table t = element as System.Windows.Documents.Table;
                if (CellSpacing != null && (!written.ContainsKey("CellSpacing") || !written["CellSpacing"]))
                {
                    t.CellSpacing = cellSpacing.Value;
                    written["CellSpacing"] = true;
                }
                else if (!written.ContainsKey("CellSpacing"))
                {
                    t.ClearValue(System.Windows.Documents.Table.CellSpacingProperty);
                    written["CellSpacing"] = false;
                }
            }
        }

        /// <summary>
        /// A spacing of 0 or NaN loads as null, so it reads back as unset. A non-Table element
        /// leaves cellSpacing unchanged.
        /// </summary>
        public override void LoadFrom(System.Windows.Documents.TextElement element)
        {
            base.LoadFrom(element);

            if (element is System.Windows.Documents.Table)
            {
                System.Windows.Documents.Table table = element as System.Windows.Documents.Table;
                if (table.CellSpacing != 0 && !double.IsNaN(table.CellSpacing))
                    cellSpacing = table.CellSpacing;
                else
                    cellSpacing = null;
            }
        }
    }
}
