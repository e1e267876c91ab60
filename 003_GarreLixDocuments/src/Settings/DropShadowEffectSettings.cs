/*
 * Holds optional drop-shadow parameters, which are serialized by data contract and edited in a
 * property grid, and turns them into a WPF DropShadowBitmapEffect. Each parameter is nullable, and
 * null means "not set". Create copies only the parameters that are set, so the effect keeps its
 * own defaults for the rest. CreateCopy builds a new settings object with the same Id and
 * parameter values.
 */
using GarreLix.UIControls;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Windows.Media.Effects;


namespace GarreLix.Documents.Settings
{
    [PropertyGridExpand]
    [DataContract(Name = "DropShadowBitmapEffectProperties")]
    public class DropShadowEffectSettings : EffectSettings
    {
    	public override string DisplayName3
    	{
    		get
			{
				return Properties.Resources.__444644963;
			}
    	}

        [DataMember(Name = "ShadowDepth")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]ShadowDepth")]
		public double? ShadowDepth
		{
			get { return shadowDepth; }
			set { shadowDepth = value; }
		}
		/// <summary>
		/// Starts as null, so a new instance leaves every effect default in place until a value is
		/// assigned.
		/// </summary>
		private double? shadowDepth = null;

		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]_1089865962", PickerMode = PickerMode.Color)]
        [DataMember(Name = "Color")]
		public Color? Color
		{
			get { return color; }
			set { color = value; }
		}
		private Color? color = null;

        [DataMember(Name = "Direction")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]Direction")]
		public double? Direction
		{
			get { return direction; }
			set { direction = value; }
		}
		private double? direction = null;

        [DataMember(Name = "Noise")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]Noise")]
		public double? Noise
		{
			get { return noise; }
			set { noise = value; }
		}
		private double? noise = null;

        [DataMember(Name = "Opacity")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]__1171505593")]
		public double? Opacity
		{
			get { return opacity; }
			set { opacity = value; }
		}
		private double? opacity = null;

        [DataMember(Name = "Softness")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]Softness")]
		public double? Softness
		{
			get { return softness; }
			set { softness = value; }
		}
		private double? softness = null;
		
		public override PropertyContainer CreateCopy()
		{
			// Copies Id and all six parameters. A parameter added to this class must also be added
			// here and in Create, or copies and built effects will drop it.
			return new DropShadowEffectSettings
			{
				Id = Id,
				ShadowDepth = ShadowDepth,
				Color = Color,
				Direction = Direction,
				Noise = Noise,
				Opacity = Opacity,
				Softness = Softness
			};
		}
		
		public override BitmapEffect Create()
		{
			var effect = new DropShadowBitmapEffect();
			// Each HasValue check skips unset parameters. For example, with only Opacity = 0.5
			// set, the effect gets Opacity 0.5 and keeps its defaults for the other five.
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
	}
}
