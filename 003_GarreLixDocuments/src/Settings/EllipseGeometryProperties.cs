/*
 * Holds the nullable ellipse parameters that a property grid edits and that are serialized, and
 * turns them into a WPF EllipseGeometry when asked. Create fills each unset value with a default
 * and applies the inherited CombinedTransform if there is one. Clone builds a new instance
 * carrying the same center and radii.
 */
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Windows;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
	/// <summary>
	/// 椭圆
	/// </summary>
	[DataContract(Name = "EllipseGeometryProperties")]
	[PropertyGridExpand]
	public class EllipseGeometryProperties : GeometryProperties
	{
		public EllipseGeometryProperties()
		{
		}
		/// <summary>
		/// 类型名
		/// </summary>
		public override string DisplayName
		{
			// The display name is read from the assembly's resources rather than fixed here.
			get { return global::GarreLix.Documents.Properties.Resources._1647838760; }
		}
		/// <summary>
		/// Null means "not set": serialization keeps it apart from an explicit zero, and Create
		/// replaces it with 1.
		/// </summary>
		private double? radiusX = null;
		/// <summary>
		/// Get or set the X-axis radius of the ellipse.
		/// </summary>
		[DataMember(Name = "RadiusX")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]_553113740")]
		public double? RadiusX
		{
			get
			{
				return this.radiusX;
			}
			set
			{
				this.radiusX = value;
			}
		}
		private double? radiusY = null;
		/// <summary>
		/// Get or set the Y-axis radius of the ellipse.
		/// </summary>
		[DataMember(Name = "RadiusY")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]__847336312")]
		public double? RadiusY
		{
			get
			{
				return this.radiusY;
			}
			set
			{
				this.radiusY = value;
			}
		}
		private Point? center = null;
		/// <summary>
		/// Get or set the center point of the ellipse.
		/// </summary>
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]__1884905868")]
		[DataMember(Name = "Center")]
		public Point? Center
		{
			get
			{
				return this.center;
			}
			set
			{
				this.center = value;
			}
		}

		/// <summary>
		/// Only the three ellipse parameters are copied; nothing inherited from GeometryProperties
		/// is set on the new instance.
		/// </summary>
		public override SettingsBase Clone()
		{
			return new EllipseGeometryProperties()
			{
				Center = this.Center,
				RadiusX = this.RadiusX,
				RadiusY = this.RadiusY,
			};
		}

		public override Geometry Create()
		{
			var g = new EllipseGeometry();
			// Unset values fall back to center (0,0) and radii 1, so an empty object yields a unit
			// circle at the origin, while RadiusX 5 with RadiusY null gives a 5 by 1 ellipse.
			g.Center = this.Center == null ? new System.Windows.Point(0, 0) : this.Center.Value;
			g.RadiusX = this.RadiusX == null ? 1 : this.RadiusX.Value;
			g.RadiusY = this.RadiusY == null ? 1 : this.RadiusY.Value;
			// The transform is assigned only when one exists, so otherwise the geometry keeps
			// WPF's default.
			if (this.CombinedTransform != null)
				g.Transform = this.CombinedTransform;
			return g;
		}
	}
}
