/*
 * Serializable settings for one WPF TextDecoration, edited in the property grid. They hold a
 * nested PenProperties plus a nullable pen offset, offset and thickness units, and location.
 * Create builds the decoration: it turns the nested pen settings into a WPF Pen and copies each
 * value that is set. Location defaults to underline when unset.
 */
using System.Windows;
using System.Runtime.Serialization;
using GarreLix.UIControls;
using GarreLix.Documents.Properties;
using DrawingColor = System.Drawing.Color;
using WpfMedia = System.Windows.Media;

namespace GarreLix.Documents.Settings
{
    using Resources = GarreLix.Documents.Properties.Resources;
    [PropertyGridExpand]
    [DataContract(Name = "TextDecorationProperties")]
    public class TextDecorationProperties : SettingsBase
    {
        #region Fields

        /// <summary>
        /// Stays null until the Pen getter is first read. The getter then creates a default
        /// PenProperties.
        /// </summary>
        PenProperties pen = null;
        double? penOffset = null;
        TextDecorationUnit? penOffsetUnit = null;
        TextDecorationUnit? penThicknessUnit = null;
        TextDecorationLocation? location = null;

        #endregion

        #region Properties

        public override string DisplayName
        {
            get { return Resources.TInames; }
        }

        [PropertyGridMember(
            Category = "[res:]Parameters_",
            DisplayName = "[res:]Pen",
            ExpandMember = false,
            DisplayNameExpandable = false)]
        [DataMember(Name = "Pen")]
        public PenProperties Pen
        {
            // Created on first read, so Pen never returns null, even after it is set to null.
            get 
            {
                if (pen == null)
                    pen = new PenProperties();
                return pen;
            }
            set 
            {
                pen = value;
            }
        }

        [PropertyGridMember(
            Category = "[res:]Parameters_",
            DisplayName = "[res:]PenOffset")]
        [DataMember(Name = "PenOffset")]
        public double? PenOffset
        {
            get { return penOffset; }
            set { penOffset = value; }
        }

        [PropertyGridMember(
           Category = "[res:]Parameters_",
           DisplayName = "[res:]PenOffsetUnit",
           Enumerates = "FontRecommended,FontRenderingEmSize,Pixel")]
        [DataMember(Name = "PenOffsetUnit")]
        public TextDecorationUnit? PenOffsetUnit
        {
            get { return penOffsetUnit; }
            set { penOffsetUnit = value; }
        }

        [PropertyGridMember(
           Category = "[res:]Parameters_",
           DisplayName = "[res:]PenThicknessUnit",
           Enumerates = "FontRecommended,FontRenderingEmSize,Pixel")]
        [DataMember(Name = "PenThicknessUnit")]
        public TextDecorationUnit? PenThicknessUnit
        {
            get { return penThicknessUnit; }
            set { penThicknessUnit = value; }
        }

        [PropertyGridMember(
           Category = "[res:]Parameters_",
           DisplayName = "[res:]Location",
           Enumerates = "Underline,OverLine,Strikethrough,Baseline")]
        [DataMember(Name = "Location")]
        public TextDecorationLocation? Location
        {
            get { return location; }
            set { location = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Pen is copied as a reference, so the clone and this instance share one PenProperties
        /// object. Reading this.Pen here also creates a default pen on this instance if it had
        /// none.
        /// </summary>
        public override SettingsBase Clone()
        {
            TextDecorationProperties clone = new TextDecorationProperties()
            {
                Pen = this.Pen,
                PenOffset = this.PenOffset,
                PenOffsetUnit = this.PenOffsetUnit,
                PenThicknessUnit = this.PenThicknessUnit,
                Location = this.Location
            };
            return clone;
        }

        public TextDecoration Create()
        {
            TextDecoration td = new TextDecoration();
            // A default PenProperties has an empty color and no brush settings, so the resulting
            // Pen has no brush assigned by these settings.
            td.Pen = this.Pen.Create();

            // The offset and units are set only when they have values; otherwise TextDecoration
            // keeps its own defaults.
            if(PenOffset.HasValue)
                td.PenOffset = PenOffset.Value;
            if(PenOffsetUnit.HasValue)
                td.PenOffsetUnit = PenOffsetUnit.Value;

            if (PenThicknessUnit.HasValue)
                td.PenThicknessUnit = PenThicknessUnit.Value;

            // Location is always assigned: an unset value becomes Underline.
            if (Location.HasValue)
                td.Location = Location.Value;
            else
                td.Location = TextDecorationLocation.Underline;

            return td;
        }

        #endregion
    }
}
