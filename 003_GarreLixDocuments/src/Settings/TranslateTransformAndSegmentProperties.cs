/*
 * Settings objects that store optional parameters for a WPF translate transform, a polyline
 * segment and an arc segment, shown in a property grid and serialized by data contract. Each Clone
 * builds a new object of the same type and copies the values over, and each Create builds the
 * matching WPF object from whatever values are set. Unset values are null; in Create they become
 * zero for the translation and the defaults of a new ArcSegment for the arc.
 */
using System.Runtime.Serialization;
using System.Windows.Media;
using GarreLix.UIControls;
using System.Windows;

namespace GarreLix.Documents.Settings
{
    /// <summary>
    /// A translation whose two offsets may each be left unset.
    /// </summary>
    [DataContract(Name="TranslateTransformParams")]
    [PropertyGridExpand]
    public class TranslateTransformParams : TransformParams
    {
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "X")]
        [DataMember(Name = "X")]
        public double? X
        {
            get { return p_x; }
            set { p_x = value; }
        }

        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "Y")]
        [DataMember(Name = "Y")]
        public double? Y
        {
            get { return p_y; }
            set { p_y = value; }
        }

        public override string DisplayName { get { return Documents.Properties.Resources.msgTranslateTransform; } }

        /// <summary>
        /// The offsets are nullable value types, so the clone shares nothing with this object.
        /// </summary>
        public override GarreLix.UIControls.SettingsBase Clone()
        {
            return new TranslateTransformParams { X = X, Y = Y };
        }

        /// <summary>
        /// An unset offset counts as zero: for example, X = 5 with Y unset gives a translation of
        /// (5, 0).
        /// </summary>
        public override Transform Create()
        {
            TranslateTransform tt = new TranslateTransform();
            tt.X = X != null ? X.Value : 0;
            tt.Y = Y != null ? Y.Value : 0;
            return tt;
        }

        private double? p_x = null;

        private double? p_y = null;
    }

    [DataContract(Name = "PolyLineSegmentProperties")]
    [PropertyGridExpand]
    public class PolyLineSegmentProperties : PathSegmentProperties
    {
        public override string DisplayName { get { return Documents.Properties.Resources.msgPolyLineSegment; } }

        [PropertyGridMember(Category = "[res:]Layout", DisplayName="[res:]Points", IsPointsCollection = true)]
        [DataMember(Name = "Points")]
        public PointCollection Points
        {
            get { return p_points; }
            set { p_points = value; }
        }

        /// <summary>
        /// Copies the smooth-join and stroke flags and builds a new PointCollection holding the
        /// same points, so editing the copy's list leaves this one alone; a null list stays null.
        /// </summary>
        public override GarreLix.UIControls.SettingsBase Clone()
        {
            PolyLineSegmentProperties obj = new PolyLineSegmentProperties { IsSmoothJoin = IsSmoothJoin, IsStroked = IsStroked };
            if (Points != null)
            {
                obj.Points = new PointCollection();
                foreach (Point p in this.Points)
                    obj.Points.Add(p);
            }
            return obj;
        }

        /// <summary>
        /// The segment is given this object's Points collection itself, not a copy as in Clone.
        /// </summary>
        public override PathSegment Create()
        {
            return new PolyLineSegment { Points = Points };
        }

        private PointCollection p_points = null;
    }

    [PropertyGridExpand]
    [DataContract(Name = "ArcSegmentProperties")]
    public class ArcSegmentProperties : PathSegmentProperties
    {
        public override string DisplayName { get { return Documents.Properties.Resources.msgArcSegment; } }

        [PropertyGridMember(Category = "[res:]ArcSegmentParameters_", DisplayName = "Point")]
        [DataMember(Name = "Point")]
        public Point? Point
        {
            get { return p_point; }
            set { p_point = value; }
        }

        [PropertyGridMember(Category = "[res:]ArcSegmentParameters_", DisplayName = "Size")]
        [DataMember(Name = "Size")]
        public System.Windows.Size? Size
        {
            get { return p_size; }
            set { p_size = value; }
        }

        [PropertyGridMember(Category = "[res:]ArcSegmentParameters_", DisplayName = "RotationAngle")]
        [DataMember(Name = "RotationAngle")]
        public double? RotationAngle
        {
            get { return p_rotationAngle; }
            set { p_rotationAngle = value; }
        }

        [PropertyGridMember(Category = "[res:]ArcSegmentParameters_", DisplayName = "IsLargeArc", PossibleValues = "true,false")]
        [DataMember(Name = "IsLargeArc")]
        public bool? IsLargeArc
        {
            get { return p_isLargeArc; }
            set { p_isLargeArc = value; }
        }

        [DataMember(Name = "SweepDirection")]
        [PropertyGridMember(Category = "[res:]ArcSegmentParameters_", DisplayName = "SweepDirection", PossibleValues = "Counterclockwise,Clockwise")]
        public SweepDirection? SweepDirection
        {
            get { return p_sweepDirection; }
            set { p_sweepDirection = value; }
        }

        /// <summary>
        /// Copies the five arc values and the inherited IsSmoothJoin and IsStroked flags; all of
        /// them are values, so nothing is shared with the copy.
        /// </summary>
        public override GarreLix.UIControls.SettingsBase Clone()
        {
            return new ArcSegmentProperties { Point = Point, Size = Size, RotationAngle = RotationAngle, IsLargeArc = IsLargeArc, SweepDirection = SweepDirection, IsSmoothJoin = IsSmoothJoin, IsStroked = IsStroked };
        }

        /// <summary>
        /// Only values that are set are assigned, so each unset one keeps the value a new
        /// ArcSegment starts with.
        /// </summary>
        public override PathSegment Create()
        {
            ArcSegment arcSegment = new ArcSegment();
            if (Point != null) arcSegment.Point = Point.Value;
            if (Size != null) arcSegment.Size = Size.Value;
            if (RotationAngle != null) arcSegment.RotationAngle = RotationAngle.Value;
            if (IsLargeArc != null) arcSegment.IsLargeArc = IsLargeArc.Value;
            if (SweepDirection != null) arcSegment.SweepDirection = SweepDirection.Value;
            return arcSegment;
        }

        private Point? p_point = null;

        private System.Windows.Size? p_size = null;

        private double? p_rotationAngle = null;

        private bool? p_isLargeArc = null;

        private SweepDirection? p_sweepDirection = null;
    }
}
