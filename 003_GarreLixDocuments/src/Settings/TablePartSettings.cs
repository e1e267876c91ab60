using System.Runtime.Serialization;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
    /// <summary>
    /// Text settings of the rows of a table (TableSettings.RowSettings/AlterRowSettings).
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "RowSettings")]
    public class RowSettings : TextSettings
    {
        public override string DisplayName
        {
            get { return Properties.Resources.Table; }
        }

        public override TextSettings CloneTextSettings()
        {
            RowSettings copy = new RowSettings();
            copy.Clone(this);
            return copy;
        }
    }

    /// <summary>
    /// Text settings of the columns of a table (TableSettings.ColumnSettings/AlterColumnSettings).
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "ColumnSettings")]
    public class ColumnSettings : TextSettings
    {
        public override string DisplayName
        {
            get { return Properties.Resources.Table; }
        }

        public override TextSettings CloneTextSettings()
        {
            ColumnSettings copy = new ColumnSettings();
            copy.Clone(this);
            return copy;
        }
    }
}
