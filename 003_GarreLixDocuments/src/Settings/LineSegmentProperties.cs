/*
 * Stores the nullable end point of a straight path segment for property-grid editing and
 * serialization, and builds a WPF LineSegment from it. Clone copies the point together with the
 * inherited IsStroked and IsSmoothJoin flags.
 */
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Windows;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
	/// <summary>
	/// 线段
	/// </summary>
	[DataContract(Name = "LineSegmentProperties")]
	[PropertyGridExpand]
	public class LineSegmentProperties : PathSegmentProperties
	{

		public LineSegmentProperties()
		{
		}
		/// <summary>
		/// 类型名
		/// </summary>
		public override string DisplayName
		{
			get { return global::GarreLix.Documents.Properties.Resources._377156944; }
		}

		private Point? point = null;
		/// <summary>
		/// Get or set the end point of the line segment.
		/// </summary>
		[PropertyGridMember(Category = "[res:]Layout",DisplayName="[res:]Point")]
		[DataMember(Name = "Point")]
		public Point? Point
		{
			get
			{
				return this.point;
			}
			set
			{
				this.point = value;
			}
		}

		public override SettingsBase Clone()
		{
			return new LineSegmentProperties()
			{
				Point = this.Point,
				IsStroked = this.IsStroked,
				IsSmoothJoin = this.IsSmoothJoin,
			};
		}

		public override PathSegment Create()
		{
			var d = new LineSegment();
			// When Point is unset, the segment keeps LineSegment's default point instead of being
			// given one here.
			if (this.Point.HasValue)
				d.Point = this.Point.Value;
			return d;
		}
	}
}
