#region D:\src\GarreLix\Documents\Data\Backup 1
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Runtime.Serialization;
using GarreLix.UIControls;
 
namespace GarreLix.Documents.Settings
{
    /// <summary>
    /// Adds a shadow to a 2-D object.
    /// </summary>
    [DataContract(Name = "DropShadowBitmapEffectProperties")]
    [PropertyGridExpand()]
    public class DropShadowEffectSettings : BitmapEffectProperties
    {
        public override string DisplayName { get { return Properties.Resources.DropShadow; } }

        /// <summary>
        /// Order, which comes from the base class, is copied first together with all six shadow
        /// values; any member left out here would come back unset on the copy and fall back to the
        /// effect default when the copy is rendered.
        /// </summary>
        public override GarreLix.UIControls.SettingsBase Clone()
        {
            DropShadowEffectSettings clone = new DropShadowEffectSettings();
            clone.Order = Order;
            clone.ShadowDepth = ShadowDepth;
            clone.Color = Color;
            clone.Direction = Direction;
            clone.Noise = Noise;
            clone.Opacity = Opacity;
            clone.Softness = Softness;
            return clone;
        }

        /// <summary>
        /// Only values that are set are written, so each unset one keeps the DropShadowBitmapEffect
        /// default. The order of the assignments does not matter because each targets a separate
        /// property. The result is a fresh effect on every call and is not shared with earlier
        /// callers.
        /// </summary>
        public override System.Windows.Media.Effects.BitmapEffect Create()
        {
            System.Windows.Media.Effects.DropShadowBitmapEffect effect = new System.Windows.Media.Effects.DropShadowBitmapEffect();
            if (Color.HasValue)
                effect.Color = Color.Value;
            if (Direction.HasValue)
                effect.Direction = Direction.Value;
            if (Noise.HasValue)
                effect.Noise = Noise.Value;
            if (Opacity.HasValue)
                effect.Opacity = Opacity.Value;
            if (ShadowDepth.HasValue)
                effect.ShadowDepth = ShadowDepth.Value;
            if (Softness.HasValue)
                effect.Softness = Softness.Value;
            return effect;
        }

        #region auto properties

        /// <summary>
        /// Gets or sets the perceived depth of the fall from the 2-D object to the drop shadow.
        /// </summary>
        [DataMember(Name = "ShadowDepth")]
        [PropertyGridMember(DisplayName = "[res:]ShadowDepth", Category = "[res:]Parameters_")]
        public double? ShadowDepth
        {
            get { return _shadowDepth; }
            set { _shadowDepth = value; }
        }
        private double? _shadowDepth = new double?();
        
        /// <summary>
        /// Gets or sets the color the shadow will be drawn with.
        /// </summary>
        [DataMember(Name = "Color")]
        [PropertyGridMember(DisplayName = "[res:]Color", Category = "[res:]Parameters_", TypeConverterType = PropertyEditorKind.ColorConverter)]
        public Color? Color
        {
            get { return _color; }
            set { _color = value; }
        }
        private Color? _color = new Color?();
        
        /// <summary>
        /// Gets or sets the direction in which the drop shadow is oriented on the drawing surface.
        /// </summary>
        [DataMember(Name = "Direction")]
        [PropertyGridMember(DisplayName = "[res:]Direction", Category = "[res:]Parameters_")]
        public double? Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }
        /// <summary>
        /// Passed through unchanged to the effect's Direction; no range check or wrapping is done
        /// here, so any value the effect object refuses would fail only in Create.
        /// </summary>
        private double? _direction = new double?();
        
        /// <summary>
        /// Gets or sets the amount of noise, that is, "graininess" of the shadow.
        /// </summary>
        [DataMember(Name = "Noise")]
        [PropertyGridMember(DisplayName = "[res:]Noise", Category = "[res:]Parameters_")]
        public double? Noise
        {
            get { return _noise; }
            set { _noise = value; }
        }
        private double? _noise = new double?();
        
        /// <summary>
        /// Gets or sets the opacity of the 2-D object to which the effect
        /// is being applied.
        /// </summary>
        [DataMember(Name = "Opacity")]
        [PropertyGridMember(DisplayName = "[res:]Opacity", Category = "[res:]Parameters_")]
        public double? Opacity
        {
            get { return _opacity; }
            set { _opacity = value; }
        }
        private double? _opacity = new double?();
        
        /// <summary>
        /// Gets or sets a value indicating the softness of the drop shadow.
        /// </summary>
        [DataMember(Name = "Softness")]
        [PropertyGridMember(DisplayName = "[res:]Softness", Category = "[res:]Parameters_")]
        public double? Softness
        {
            get { return _softness; }
            set { _softness = value; }
        }
        /// <summary>
        /// Null keeps the effect's own softness; only an explicitly stored value overrides it when
        /// the effect is built.
        /// </summary>
        private double? _softness = new double?();
        
        #endregion auto properties
    }
}
#endregion D:\src\GarreLix\Documents\Data\Backup 1
