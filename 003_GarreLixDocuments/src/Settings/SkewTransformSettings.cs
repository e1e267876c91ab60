#region D:\src\GarreLix\Documents\Data\Backup 1
using System.Windows;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using GarreLix.UIControls;
 
namespace GarreLix.Documents.Settings
{
    /// <summary>
    /// The data contract name differs from the class name, so renaming the class is safe for saved
    /// documents, but changing this Name or any DataMember name would stop existing files from
    /// loading those values.
    /// </summary>
    [DataContract(Name = "SkewTransformParams")]
    [PropertyGridExpand()]
    /// <summary>
    /// Skews a 2-D object according to the specified parameters. 
    /// </summary>
    public class SkewTransformSettings : TransformParams
    {
        public override string DisplayName { get { return Properties.Resources.Skew; } }
        
        /// <summary>
        /// Returns a copy
        /// of this object.
        /// </summary>
        /// <returns>
        /// A copy of this object.
        /// </returns>
        public override GarreLix.UIControls.SettingsBase Clone()
        {
            // Every settable value must be copied here; a property added later but not copied
            // comes back unset on the copy. Nullable doubles are value types, so the copy shares
            // no state with this object.
            SkewTransformSettings clone = new SkewTransformSettings();
            clone.AngleX = AngleX;
            clone.AngleY = AngleY;
            clone.CenterX = CenterX;
            clone.CenterY = CenterY;
            return clone;
        }
        public override System.Windows.Media.Transform Create()
        {
            // An unset value becomes 0 rather than being left off, so a skew with nothing set is
            // the identity transform centered at the origin.
            return new System.Windows.Media.SkewTransform()
            {
                AngleX = AngleX.HasValue ? AngleX.Value : 0,
                AngleY = AngleY.HasValue ? AngleY.Value : 0,
                CenterX = CenterX.HasValue ? CenterX.Value : 0,
                CenterY = CenterY.HasValue ? CenterY.Value : 0
            };
        }
        #region auto properties

        /// <summary>
        /// Gets or sets the angle
        /// by which to skew the object about the x-axis.
        /// </summary>
        [DataMember(Name = "AngleX")]
        [PropertyGridMember(DisplayName = "[res:]AngleX", Category = "[res:]Parameters_")]
        public double? AngleX
        {
            get { return _angleX; }
            set { _angleX = value; }
        }
        /// <summary>
        /// Starts unset (null), so a fresh object or a saved file without this member means "not
        /// chosen" rather than an explicit zero.
        /// </summary>
        private double? _angleX = new double?();
        
        /// <summary>
        /// Gets or sets the angle
        /// by which to skew the object around the y-axis.
        /// </summary>
        [DataMember(Name = "AngleY")]
        [PropertyGridMember(DisplayName = "[res:]AngleY", Category = "[res:]Parameters_")]
        public double? AngleY
        {
            get { return _angleY; }
            set { _angleY = value; }
        }
        private double? _angleY = new double?();
        
        /// <summary>
        /// Gets or sets the x-coordinate of the center of the skew.
        /// </summary>
        [DataMember(Name = "CenterX")]
        [PropertyGridMember(DisplayName = "[res:]CenterX", Category = "[res:]Parameters_")]
        public double? CenterX
        {
            get { return _centerX; }
            set { _centerX = value; }
        }
        private double? _centerX = new double?();
        
        /// <summary>
        /// Gets or sets the y-coordinate of the center of the skew.
        /// </summary>
        [DataMember(Name = "CenterY")]
        [PropertyGridMember(DisplayName = "[res:]CenterY", Category = "[res:]Parameters_")]
        public double? CenterY
        {
            get { return _centerY; }
            set { _centerY = value; }
        }
        private double? _centerY = new double?();

        #endregion auto properties
    }
}
#endregion D:\src\GarreLix\Documents\Data\Backup 1
