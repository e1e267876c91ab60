/*
 * Stores the point list of a poly-Bézier path segment, serialized by data contract and editable in
 * a property grid, and builds a WPF PolyBezierSegment from it. CreateCopy duplicates the points
 * into a new collection, while Create passes the stored collection on.
 */
using GarreLix.UIControls;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;


namespace GarreLix.Documents.Settings
{
    [PropertyGridExpand]
    [DataContract(Name = "PolyBezierSegmentProperties")]
    public class PolyBezierSegmentSettings : PathSegmentSettings
    {
    	public override string DisplayName4
    	{
    		get
			{
				return Properties.Resources.__1038105886;
			}
    	}

		[PropertyGridMember(Category = "[res:]PolyBezierSegmentParameters_", DisplayName = "[res:]Points", IsExpandable = true)]
        [DataMember(Name = "Points")]
		public PointCollection Points
		{
			get { return points; }
			set { points = value; }
		}
		private PointCollection points = null;
		
		public override PropertyContainer CreateCopy()
		{
			var tmp = new PolyBezierSegmentSettings();
            tmp.IsStroked = this.IsStroked;
			tmp.IsSmoothJoin = IsSmoothJoin;
			// A null Points stays null in the copy. Otherwise the points are added one by one into
			// a fresh collection.
			if (Points != null)
            {
				tmp.Points = new PointCollection();
                foreach(Point p in Points)
					tmp.Points.Add(p);
            }
            return tmp;
		}
		
		public override System.Windows.Media.PathSegment Create()
		{
			// Assigns the stored Points collection itself, unlike CreateCopy, which builds a new
			// one.
			return new System.Windows.Media.PolyBezierSegment
			{
				Points = Points
			};
		}
	}
}
