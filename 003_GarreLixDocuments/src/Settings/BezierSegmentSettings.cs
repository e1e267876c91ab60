using System;
using System.Collections.Generic;
using System.Windows;
using GarreLix.UIControls;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Effects;
using GarreLix.Documents;
using System.Runtime.Serialization;
using GarreLix.Documents.Models;
namespace GarreLix.Documents.Settings
{
    /// <summary>
    /// Properties for BezierSegment class
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "BezierSegmentProperties")]
    public class BezierSegmentSettings : PathSegmentProperties
    {
        private Point? point1 = null;
        private Point? point2 = null;
        private Point? point3 = null;
        
        public override string DisplayName
        {
            get { return Properties.Resources.__644818100; }
        }

        [DataMember(Name = "Point1")]
        [PropertyGridMember(Category = "[res:]BezierSegmentParameters_", DisplayName = "Point1")]
        public Point? Point1
        {
            get { return point1; }
            set { point1 = value; }
        }

        [DataMember(Name = "Point2")]
        [PropertyGridMember(Category = "[res:]BezierSegmentParameters_", DisplayName = "Point2")]
        public Point? Point2
        {
            get { return point2; }
            set { point2 = value; }
        }

        [DataMember(Name = "Point3")]
        [PropertyGridMember(Category = "[res:]BezierSegmentParameters_", DisplayName = "Point3")]
        public Point? Point3
        {
            get { return point3; }
            set { point3 = value; }
        }

        public override SettingsBase Clone()
        {
			return new BezierSegmentSettings()
			{
				Point1 = Point1,
				Point2 = Point2,
				Point3 = Point3,
				IsStroked = IsStroked,
				IsSmoothJoin = IsSmoothJoin
			};
		}

        public override PathSegment Create()
        {
        	System.Windows.Media.BezierSegment segment = new System.Windows.Media.BezierSegment();
        	
        	// Each control point is set only when present, and an unset one keeps the WPF default
        	// of (0,0).
        	if(Point1.HasValue)
	            segment.Point1 = Point1.Value;
	            
        	if(Point2.HasValue)
	            segment.Point2 = Point2.Value;
	            
        	if(Point3.HasValue)
	            segment.Point3 = Point3.Value;
	            
        	return segment;
        }
    }
}
