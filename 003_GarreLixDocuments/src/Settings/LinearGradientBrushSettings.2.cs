/*
 * Describes a linear gradient brush for a property grid, adding optional start and end points to
 * the base brush settings. Create makes a new LinearGradientBrush and fills it through Update.
 * Update applies the base settings first and then only the points that have values.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Runtime.Serialization;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
	/// <summary>
	/// Параметры <see cref="LinearGradientBrush"/>
	/// </summary>
	[PropertyGridExpand()]
	[DataContract(Name = "LinearGradientBrushProperties")]
	public class LinearGradientBrushSettings : BrushSettings
	{

		public override string DisplayName6
		{
			get { return Documents.Properties.Resources._98980328; }
		}

		[PropertyGridMember(Category = "[res:]LinearGradientBrush_", DisplayName = "[res:]_2114341651")]
		[DataMember(Name = "StartPoint")]
		public Point? StartPoint
		{
			get { return startPoint; }
			set { startPoint = value; }
		}
		private Point? startPoint = null;


		[PropertyGridMember(Category = "[res:]LinearGradientBrush_", DisplayName = "[res:]_1732190408")]
		[DataMember(Name = "EndPoint")]
		public Point? EndPoint
		{
			get { return endPoint; }
			set { endPoint = value; }
		}
		private Point? endPoint = null;

		/// <summary>
		/// Carries over the base brush properties and both points into a new instance.
		/// </summary>
		public override PropertyContainer Clone()
		{
			return new LinearGradientBrushSettings()
			{
				Opacity = this.Opacity,
				GradientStops = this.GradientStops,
				MappingMode = this.MappingMode,
				SpreadMethod = this.SpreadMethod,
				ColorInterpolationMode = this.ColorInterpolationMode,
				StartPoint = this.StartPoint,
				EndPoint = this.EndPoint
			};
		}

		public override System.Windows.Media.Brush Create()
		{
			var brush = new LinearGradientBrush();
			Update(brush);
			return brush;
		}

		/// <summary>
		/// A null point leaves the target's current value in place, so a new brush keeps its own
		/// defaults. A target of another brush type gets only the base settings.
		/// </summary>
		public override void Update(Brush target)
		{
			base.Update(target);
			if (target is LinearGradientBrush)
			{
				var lgb = target as LinearGradientBrush;
				if (this.StartPoint.HasValue)
					lgb.StartPoint = this.StartPoint.Value;
				if (this.EndPoint.HasValue)
					lgb.EndPoint = this.EndPoint.Value;
			}
		}
	}
}
