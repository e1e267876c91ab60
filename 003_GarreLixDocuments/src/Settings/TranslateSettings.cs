/*
 * Keeps the X and Y offsets of a translation as optional values edited in a property grid and
 * serialized as "X" and "Y", and turns them into a WPF TranslateTransform. An unset offset becomes
 * 0 in the transform, while Clone keeps it unset.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using GarreLix.UIControls;
using System.Windows.Media;

namespace GarreLix.Documents.Settings
{
    [PropertyGridExpand]
    [DataContract(Name = "TranslateTransformParams")]
    public class TranslateSettings : TransformParams
    {
        public override string DisplayName
        {
            get { return Properties.Resources._translateTransformParams; }
        }


        [DataMember(Name = "X")]
        [PropertyGridMember(DisplayName = "X", Category = "[res:]Parameters_")]
        public double? TranslateX
        {
            get;
            set;
        }

        [DataMember(Name = "Y")]
        [PropertyGridMember(DisplayName = "Y", Category = "[res:]Parameters_")]
        public double? TranslateY
        {
            get;
            set;
        }

        public override SettingsBase Clone()
        {
            return new TranslateSettings() { TranslateX = this.TranslateX, TranslateY = this.TranslateY };
        }

        /// <summary>
        /// For TranslateX 12.5 and TranslateY null this gives X = 12.5 and Y = 0; each call builds
        /// a new transform, so changing it does not change these settings.
        /// </summary>
        public override Transform Create()
        {
            return new TranslateTransform() { X = this.TranslateX.HasValue ? this.TranslateX.Value : 0, Y = this.TranslateY.HasValue ? this.TranslateY.Value : 0 };
        }
    }
}
