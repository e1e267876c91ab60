/*
 * Describes a ScaleTransform for a property grid through four optional values. Clone copies them
 * into a new instance. Create builds the transform, filling any unset value with the identity
 * default: scale 1 and center 0.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Runtime.Serialization;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
	/// <summary>
	/// Параметры <see cref="ScaleTransform"/>
	/// </summary>
	[DataContract(Name = "ScaleTransformParams")]
	[PropertyGridExpand()]
	public class ScaleSettings : TransformParams
	{
		public override string DisplayName
		{
			get
			{
				return Documents.Properties.Resources._1607855736;
			}
		}

		[DataMember(Name = "ScaleX")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]ScaleX")]
		public double? ScaleX
		{
			get { return scaleX; }
			set { scaleX = value; }
		}
		private double? scaleX = null;

		[DataMember(Name = "ScaleY")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]ScaleY")]
		public double? ScaleY
		{
			get { return scaleY; }
			set { scaleY = value; }
		}
		private double? scaleY = null;


		[DataMember(Name = "CenterX")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]CenterX")]
		public double? CenterX
		{
			get { return centerX; }
			set { centerX = value; }
		}
		private double? centerX = null;


		[DataMember(Name = "CenterY")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]CenterY")]
		public double? CenterY
		{
			get { return centerY; }
			set { centerY = value; }
		}
		private double? centerY = null;

		public override SettingsBase Clone()
		{
			return new ScaleSettings()
			{
				ScaleX = this.ScaleX,
				ScaleY = this.ScaleY,
				CenterX = this.CenterX,
				CenterY = this.CenterY,
			};
		}

		/// <summary>
		/// Example: with only ScaleX = 2 set, the result is ScaleTransform(2, 1) centered at (0,
		/// 0). This doubles widths, leaves heights unchanged, and scales away from the origin.
		/// </summary>
		public override System.Windows.Media.Transform Create()
		{
			return new ScaleTransform()
			{
				ScaleX = this.ScaleX.HasValue ? this.ScaleX.Value : 1,
				ScaleY = this.ScaleY.HasValue ? this.ScaleY.Value : 1,
				CenterX = this.CenterX.HasValue ? this.CenterX.Value : 0,
				CenterY = this.CenterY.HasValue ? this.CenterY.Value : 0,
			};
		}
	}
}
