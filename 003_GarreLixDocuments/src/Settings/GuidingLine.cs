using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
	/// <summary>
	/// A straight line that TextOnPathProperties can lay its text along (LineGuide).
	/// </summary>
	[DataContract(Name = "GuidingLine")]
	[PropertyGridExpand]
	public class GuidingLine : GeometryProperties
	{
		public override string DisplayName
		{
			get { return global::GarreLix.Documents.Properties.Resources.GuidingLine_; }
		}

		[DataMember(Name = "StartPoint")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]StartPoint")]
		public Point? StartPoint { get; set; }

		[DataMember(Name = "EndPoint")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]EndPoint")]
		public Point? EndPoint { get; set; }

		public override SettingsBase Clone()
		{
			return new GuidingLine() { StartPoint = this.StartPoint, EndPoint = this.EndPoint };
		}

		public override Geometry Create()
		{
			// An unset point stays at the LineGeometry default of (0,0).
			var g = new LineGeometry();
			if (this.StartPoint.HasValue)
				g.StartPoint = this.StartPoint.Value;
			if (this.EndPoint.HasValue)
				g.EndPoint = this.EndPoint.Value;
			if (this.CombinedTransform != null)
				g.Transform = this.CombinedTransform;
			return g;
		}
	}
}
