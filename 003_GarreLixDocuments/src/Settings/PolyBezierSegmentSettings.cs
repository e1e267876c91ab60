/*
 * Holds the points of a WPF PolyBezierSegment along with the inherited stroke and smooth-join
 * flags, and copies the settings or builds the segment from them.
 */
using GarreLix.UIControls;
using GarreLix.Documents.Properties;

namespace GarreLix.Documents.Settings
{
    using Resources = GarreLix.Documents.Properties.Resources;
	[PropertyGridExpand]
	[System.Runtime.Serialization.DataContractAttribute(Name = "PolyBezierSegmentProperties")]
	public class PolyBezierSegmentSettings : PathSegmentProperties
	{
		public override string DisplayName => Resources.__230049954;

		[GarreLix.UIControls.PropertyGridMember(Category = "[res:]PolyBezierSegmentParameters_", DisplayName = "[res:]Points", _678532433 = true)]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "Points")]
		public System.Windows.Media.PointCollection Points
		{
			get
			{
				return this._points;
			}

			set
			{
				this._points = value;
			}
		}

		private System.Windows.Media.PointCollection _points = null;

		public override GarreLix.UIControls.SettingsBase Clone()
		{
			PolyBezierSegmentSettings copy = new PolyBezierSegmentSettings();
			copy.IsStroked = this.IsStroked;
			copy.IsSmoothJoin = this.IsSmoothJoin;

			// Points are copied one by one into a new collection, so editing the copy's points
			// does not change this object's points. A null collection stays null in the copy.
			if (this.Points != null)
			{
				copy.Points = new System.Windows.Media.PointCollection();

				foreach (System.Windows.Point point in this.Points)
				{
					copy.Points.Add(point);
				}
			}

			return copy;
		}

		/// <summary>
		/// The segment is given this object's Points collection as it stands, null included.
		/// </summary>
		public override System.Windows.Media.PathSegment Create()
		{
			return new System.Windows.Media.PolyBezierSegment()
			{
				Points = this.Points
			};
		}

	}
}
