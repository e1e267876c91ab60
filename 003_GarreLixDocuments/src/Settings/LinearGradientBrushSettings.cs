/*
 * Builds or updates a WPF LinearGradientBrush from nullable start and end points, on top of the
 * gradient values the base class handles. Create makes a new brush and hands it to Update, so a
 * new brush and a later edit of an existing one go through the same steps. Update runs the base
 * update first, then sets only the points that are not null.
 */
using System;
using GarreLix.UIControls;
using System.Windows;
using GarreLix.Documents.Properties;

namespace GarreLix.Documents.Settings
{
    using Resources = GarreLix.Documents.Properties.Resources;
	[PropertyGridExpand]
	[System.Runtime.Serialization.DataContractAttribute(Name = "LinearGradientBrushProperties")]
	public class LinearGradientBrushSettings : GradientBrushProperties
	{
		public override string DisplayName => Resources._1789033430;

		[GarreLix.UIControls.PropertyGridMember(Category = "[res:]LinearGradientBrush_", DisplayName = "[res:]_194560740")]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "StartPoint")]
		public System.Nullable<System.Windows.Point> StartPoint
		{
			get
			{
				return _startPoint;
			}

			set
			{
				_startPoint = value;
			}
		}

		private System.Nullable<System.Windows.Point> _startPoint = null;

		[System.Runtime.Serialization.DataMemberAttribute(Name = "EndPoint")]
		[GarreLix.UIControls.PropertyGridMember(Category = "[res:]LinearGradientBrush_", DisplayName = "[res:]_1042020661")]
		public System.Nullable<System.Windows.Point> EndPoint
		{
			get
			{
				return _endPoint;
			}

			set
			{
				_endPoint = value;
			}
		}

		private System.Nullable<System.Windows.Point> _endPoint = null;
		#region Copying

		public override GarreLix.UIControls.SettingsBase Clone()
		{
			return new LinearGradientBrushSettings()
			{
				Opacity = this.Opacity,
				ColorInterpolationMode = this.ColorInterpolationMode,
				MappingMode = this.MappingMode,
				SpreadMethod = this.SpreadMethod,
				GradientStops = this.GradientStops,
				StartPoint = this.StartPoint,
				EndPoint = this.EndPoint
			};
		}

		#endregion

		#region Creation

		public override System.Windows.Media.Brush Create()
		{
			System.Windows.Media.Brush brush = new System.Windows.Media.LinearGradientBrush();
			Update(brush);
			return brush;
		}

		#endregion

		/// <summary>
		/// Accepts any Brush; for one that is not a LinearGradientBrush, only the base part is
		/// applied. An unset point leaves the brush's own value, which on a fresh brush is the WPF
		/// default of (0,0) for StartPoint and (1,1) for EndPoint.
		/// </summary>
		public override void Update(System.Windows.Media.Brush brush)
		{
			base.Update(brush);

			if (brush is System.Windows.Media.LinearGradientBrush)
			{
				System.Windows.Media.LinearGradientBrush linearBrush = brush as System.Windows.Media.LinearGradientBrush;

				if (StartPoint != null)
					linearBrush.StartPoint = StartPoint.Value;
				if (EndPoint != null)
					linearBrush.EndPoint = EndPoint.Value;
			}
		}
	}
}
