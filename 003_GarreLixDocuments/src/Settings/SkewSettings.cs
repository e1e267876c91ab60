/*
 * Describes a SkewTransform for a property grid through two optional angles and an optional
 * center. Clone copies the four values into a new instance. Create builds the transform, filling
 * each unset value with 0, so an empty instance yields an identity skew.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Runtime.Serialization;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
	/// <summary>
	/// Параметры <see cref="SkewTransform"/>
	/// </summary>
	[DataContract(Name = "SkewTransformParams")]
	[PropertyGridExpand()]
	public class SkewSettings : TransformParams
	{

		public override string DisplayName
		{
			get { return Documents.Properties.Resources.__1799642064; }
		}

		[DataMember(Name = "AngleX")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]AngleX")]
		public double? AngleX
		{
			get { return angleX; }
			set { angleX = value; }
		}
		private double? angleX = null;

		[DataMember(Name = "AngleY")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]AngleY")]
		public double? AngleY
		{
			get { return angleY; }
			set { angleY = value; }
		}
		private double? angleY = null;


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
			return new SkewSettings()
			{
				AngleX = this.AngleX,
				AngleY = this.AngleY,
				CenterX = this.CenterX,
				CenterY = this.CenterY
			};
		}

		/// <summary>
		/// Example: with only AngleX = 30 set, the result skews along X by 30 degrees about the
		/// origin (0, 0), with no skew along Y.
		/// </summary>
		public override System.Windows.Media.Transform Create()
		{
			return new SkewTransform()
			{
				AngleX = this.AngleX.HasValue ? this.AngleX.Value : 0,
				AngleY = this.AngleY.HasValue ? this.AngleY.Value : 0,
				CenterX = this.CenterX.HasValue ? this.CenterX.Value : 0,
				CenterY = this.CenterY.HasValue ? this.CenterY.Value : 0
			};
		}
	}
}
