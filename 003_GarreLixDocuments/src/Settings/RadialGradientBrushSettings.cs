/*
 * Builds or updates a WPF RadialGradientBrush from an optional center, two radii and a gradient
 * origin, on top of the gradient values the base class handles. Create makes a new brush and
 * passes it to Update, so new and existing brushes go through the same steps. Clone copies the
 * four values here together with the five inherited gradient values.
 */
using System;
using GarreLix.UIControls;
using System.Windows;
using GarreLix.Documents.Properties;

namespace GarreLix.Documents.Settings
{
    using Resources = GarreLix.Documents.Properties.Resources;
	[PropertyGridExpand]
	[System.Runtime.Serialization.DataContractAttribute(Name = "RadialGradientBrushProperties")]
	public class RadialGradientBrushSettings : GradientBrushProperties
	{
		public override string DisplayName => Resources.__1891836052;

		[System.Runtime.Serialization.DataMemberAttribute(Name = "Center")]
		[GarreLix.UIControls.PropertyGridMember(Category = "[res:]RadialGradientBrush_", DisplayName = "[res:]__1884905868")]
		public System.Nullable<Point> Center
		{
			get
			{
				return _center;
			}

			set
			{
				_center = value;
			}
		}

		/// <summary>
		/// Null here and in the other three fields means not set.
		/// </summary>
		private System.Nullable<Point> _center = null;

		[GarreLix.UIControls.PropertyGridMember(Category = "[res:]RadialGradientBrush_", DisplayName = "[res:]_553113740")]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "RadiusX")]
		public System.Nullable<double> RadiusX
		{
			get
			{
				return _radiusX;
			}

			set
			{
				_radiusX = value;
			}
		}

		private System.Nullable<double> _radiusX = null;

		[GarreLix.UIControls.PropertyGridMember(Category = "[res:]RadialGradientBrush_", DisplayName = "[res:]__847336312")]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "RadiusY")]
		public System.Nullable<double> RadiusY
		{
			get
			{
				return _radiusY;
			}

			set
			{
				_radiusY = value;
			}
		}

		private System.Nullable<double> _radiusY = null;

		[GarreLix.UIControls.PropertyGridMember(Category = "[res:]RadialGradientBrush_", DisplayName = "[res:]_1931795214")]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "GradientOrigin")]
		public System.Nullable<Point> GradientOrigin
		{
			get
			{
				return _gradientOrigin;
			}

			set
			{
				_gradientOrigin = value;
			}
		}

		private System.Nullable<Point> _gradientOrigin = null;
		#region Copying

		public override GarreLix.UIControls.SettingsBase Clone()
		{
			return new RadialGradientBrushSettings()
			{
				Opacity = this.Opacity,
				ColorInterpolationMode = this.ColorInterpolationMode,
				MappingMode = this.MappingMode,
				SpreadMethod = this.SpreadMethod,
				GradientStops = this.GradientStops,
				Center = this.Center,
				RadiusX = this.RadiusX,
				RadiusY = this.RadiusY,
				GradientOrigin = this.GradientOrigin
			};
		}

		#endregion

		#region Creation

		public override System.Windows.Media.Brush Create()
		{
			System.Windows.Media.Brush brush = new System.Windows.Media.RadialGradientBrush();
			Update(brush);
			return brush;
		}

		#endregion

		/// <summary>
		/// For a brush of another type, only the base part is applied. Each value is set only when
		/// it is not null, so unset ones keep the brush's current values. On a fresh brush these
		/// are the WPF defaults: Center and GradientOrigin at (0.5,0.5) and both radii 0.5. For
		/// example, with only RadiusX = 0.25 set, the brush gets radii of 0.25 and 0.5 around
		/// (0.5,0.5).
		/// </summary>
		public override void Update(System.Windows.Media.Brush brush)
		{
			base.Update(brush);

			if (brush is System.Windows.Media.RadialGradientBrush)
			{
				System.Windows.Media.RadialGradientBrush radialBrush = brush as System.Windows.Media.RadialGradientBrush;

				if (Center != null)
					radialBrush.Center = Center.Value;
				if (RadiusX != null)
					radialBrush.RadiusX = RadiusX.Value;
				if (RadiusY != null)
					radialBrush.RadiusY = RadiusY.Value;
				if (GradientOrigin != null)
					radialBrush.GradientOrigin = GradientOrigin.Value;
			}
		}
	}
}
