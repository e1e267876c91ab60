#region D:\src\GarreLix\Documents\Data\Backup 1
using System.Windows;
using System.Windows.Media;
using System.Runtime.Serialization;
using GarreLix.UIControls;
 
namespace GarreLix.Documents.Settings
{
    /// <summary>
    /// Adds a bright outer glow around a 2-D object.
    /// </summary>
    [DataContract(Name = "OuterGlowBitmapEffectProperties")]
    [PropertyGridExpand()]
    public class OuterGlowEffectSettings : BitmapEffectProperties
    {
        public override string DisplayName { get { return Properties.Resources.OuterGlow; } }

        /// <summary>
        /// Order is copied along with the glow values, so a copy keeps the same position among the
        /// effects. A new property must also be added here or the copy loses it.
        /// </summary>
        public override GarreLix.UIControls.SettingsBase Clone()
        {
            OuterGlowEffectSettings clone = new OuterGlowEffectSettings();
            clone.Order = Order;
            clone.GlowColor = GlowColor;
            clone.GlowSize = GlowSize;
            clone.Noise = Noise;
            clone.Opacity = Opacity;
            return clone;
        }

        public override System.Windows.Media.Effects.BitmapEffect Create()
        {
            // Each value is assigned only when set, so an unset one keeps the default of the
            // effect object rather than being forced to zero or black, unlike the skew transform,
            // which writes 0 for unset values.
            System.Windows.Media.Effects.OuterGlowBitmapEffect effect = new System.Windows.Media.Effects.OuterGlowBitmapEffect();
            if (GlowColor.HasValue)
                effect.GlowColor = GlowColor.Value;
            if (GlowSize.HasValue)
                effect.GlowSize = GlowSize.Value;
            if (Noise.HasValue)
                effect.Noise = Noise.Value;
            if (Opacity.HasValue)
                effect.Opacity = Opacity.Value;
            return effect;
        }
        #region auto properties

        /// <summary>
        /// Gets or sets the color of the outer glow.
        /// </summary>
        [DataMember(Name = "GlowColor")]
        [PropertyGridMember(DisplayName = "[res:]GlowColor", Category = "[res:]Parameters_", TypeConverterType = PropertyEditorKind.ColorConverter)]
        public Color? GlowColor
        {
            get { return _glowColor; }
            set { _glowColor = value; }
        }
        /// <summary>
        /// Null means the effect keeps its own default glow color; a saved file without this member
        /// loads as null.
        /// </summary>
        private Color? _glowColor = new Color?();
        
        /// <summary>
        /// Gets or sets the amount of glow around the 2-D object.
        /// </summary>
        [DataMember(Name = "GlowSize")]
        [PropertyGridMember(DisplayName = "[res:]GlowSize", Category = "[res:]Parameters_")]
        public double? GlowSize
        {
            get { return _glowSize; }
            set { _glowSize = value; }
        }
        private double? _glowSize = new double?();
        
        /// <summary>
        /// Gets or sets the amount of noise, that is, "graininess" of the glow.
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
        
        #endregion auto properties
    }
}
#endregion D:\src\GarreLix\Documents\Data\Backup 1
