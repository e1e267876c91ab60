using System.Runtime.Serialization;
using System.Windows.Media;
using System.Windows;
using GarreLix.UIControls;
namespace GarreLix.Documents.Settings
{
	/// <summary>
	/// 矩形
	/// </summary>
	[DataContract(Name = "RectangleGeometryProperties")]
	[PropertyGridExpand]
	public class RectangleGeometryProperties : GeometryProperties
	{
		public RectangleGeometryProperties()
		{
		}
		/// <summary>
		/// 类型名
		/// </summary>
		public override string DisplayName20
		{
			get { return global::GarreLix.Documents.Properties.Resources._1919234265; }
		}
		private double? radiusX = null;
		/// <summary>
		/// Get or set X-axis radius for the ellipse to use to round off corners.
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
		/// Get or set Y-axis radius for the ellipse to use to round off corners.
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
		private Settings.RectSettings rect = null;
		/// <summary>
		/// Get or set the bounding rectangle for the geometric shape.
		/// </summary>
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]Rect", _1678851412 = false, _1460910993 = false)]
		[DataMember(Name = "Rect")]
		public RectSettings Rect
		{
			// Created on first read, so this getter never returns null; Clone and Create
			// dereference it without a null check.
			get
			{
				if (this.rect == null)
					this.rect = new RectSettings();
				return this.rect;
			}
			set
			{
				this.rect = value;
			}
		}

		public override SettingsBase Clone()
		{
			// If Copy returns anything other than a RectSettings, the as-cast yields null, and the
			// next read of Rect substitutes a fresh empty RectSettings.
			return new RectangleGeometryProperties()
			{
				Rect = this.Rect.Copy() as RectSettings,
				RadiusX = this.RadiusX,
				RadiusY = this.RadiusY,
			};
		}

		public override Geometry Create()
		{
			var g = new RectangleGeometry();
			g.Rect = Rect.Create();
			// Unset radii keep the RectangleGeometry default of zero, which gives square corners.
			// The ellipse, by contrast, substitutes 1 for a missing radius.
			if (this.RadiusX.HasValue)
				g.RadiusX = this.RadiusX.Value;
			if (this.RadiusY.HasValue)
				g.RadiusY = this.RadiusY.Value;
			// The transform is assigned only when one exists; otherwise the geometry keeps its own
			// default transform.
			if (this.CombinedTransform != null)
				g.Transform = (Transform)this.CombinedTransform;
			return g;
		}
	}
}
