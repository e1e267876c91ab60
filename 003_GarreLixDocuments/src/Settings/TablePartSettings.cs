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

        /// <summary>
        /// A table column is no TextElement: of the text settings it takes the background, first
        /// setting wins as in TextSettings.ApplyTo.
        /// </summary>
        public void ApplyTo(System.Windows.Documents.TableColumn column, System.Collections.Generic.Dictionary<string, bool> written)
        {
            if (!Background.IsEmpty && (!written.ContainsKey("Background") || !written["Background"]))
            {
                column.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(Background.A, Background.R, Background.G, Background.B));
                written["Background"] = true;
            }
        }
    }
}
