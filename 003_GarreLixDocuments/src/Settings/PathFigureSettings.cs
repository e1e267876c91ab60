/*
 * Describes a PathFigure for a property grid: an optional start point, fill and close flags, and
 * five separately edited lists of segment settings, one per segment kind. Each list is created
 * empty on first read, so callers can enumerate or add without null checks. Create merges the five
 * lists into one sequence, orders it by each segment's Order, and builds the WPF segments in that
 * order. Clone copies the flags and clones each wrapped segment into the copy's own lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.IO;
using System.Runtime.Serialization;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
	/// <summary>
	/// Параметры <see cref="PathFigure"/>
	/// </summary>
	[DataContract(Name = "PathFigureProperties")]
	[PropertyGridExpand()]
	public class PathFigureSettings : PropertyContainer
	{

		public override string DisplayName
		{
			get { return Documents.Properties.Resources._1775728934; }
		}

		/// <summary>
		/// Начальная точка
		/// </summary>
		[DataMember(Name = "StartPoint")]
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]_2114341651")]
		public Point? StartPoint
		{
			get { return startPoint; }
			set { startPoint = value; }
		}
		private Point? startPoint = null;

		/// <summary>
		/// Следует ли заполнять цветом
		/// </summary>
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]IsFilled", PropertyEditorEditableAttribute="true,false")]
		[DataMember(Name = "IsFilled")]
		public bool? IsFilled
		{
			get { return isFilled; }
			set { isFilled = value; }
		}
		private bool? isFilled = null;

		/// <summary>
		/// Следует ли замкнуть
		/// </summary>
		[PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]IsClosed", PropertyEditorEditableAttribute="true,false")]
		[DataMember(Name = "IsClosed")]
		public bool? IsClosed
		{
			get { return isClosed; }
			set { isClosed = value; }
		}
		private bool? isClosed = null;

		/// <summary>
		/// Дуги
		/// </summary>
		[DataMember(Name = "Arcs")]
		[PropertyGridMember(Category = "[res:]Segments_", DisplayName = "[res:]Arcs", IsExpandable = true, ExpandByDefault = true)]
		public GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<ArcSegmentProperties>> Arcs
		{
			get
			{
				// Lazy creation: if null is assigned, the next read creates a new empty list. The
				// other four segment lists follow the same pattern.
				if (arcs == null)
					arcs = new GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<ArcSegmentProperties>>();
				return arcs;
			}
			set { arcs = value; }
		}
		private GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<ArcSegmentProperties>> arcs = null;

		/// <summary>
		/// Кривые
		/// </summary>
		[DataMember(Name = "Beziers")]
		[PropertyGridMember(Category = "[res:]Segments_", DisplayName = "[res:]Beziers", IsExpandable = true, ExpandByDefault = true)]
		public GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<BezierSegmentSettings>> Beziers
		{
			get
			{
				if (beziers == null)
					beziers = new GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<BezierSegmentSettings>>();
				return beziers;
			}
			set { beziers = value; }
		}
		private GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<BezierSegmentSettings>> beziers = null;

		/// <summary>
		/// Линии
		/// </summary>
		[DataMember(Name = "Lines")]
		[PropertyGridMember(Category = "[res:]Segments_", DisplayName = "[res:]Lines", IsExpandable = true, ExpandByDefault = true)]
		public GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<LineSegmentProperties>> Lines
		{
			get
			{
				if (lines == null)
					lines = new GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<LineSegmentProperties>>();
				return lines;
			}
			set { lines = value; }
		}
		private GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<LineSegmentProperties>> lines = null;

		/// <summary>
		/// Наборы кривых
		/// </summary>
		[PropertyGridMember(Category = "[res:]Segments_", DisplayName = "[res:]PolyBeziers", IsExpandable = true, ExpandByDefault = true)]
		[DataMember(Name = "PolyBeziers")]
		public GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<PolyBezierSegmentSettings>> PolyBeziers
		{
			get
			{
				if (polyBeziers == null)
					polyBeziers = new GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<PolyBezierSegmentSettings>>();
				return polyBeziers;
			}
			set { polyBeziers = value; }
		}
		private GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<PolyBezierSegmentSettings>> polyBeziers = null;

		/// <summary>
		/// Наборы линий
		/// </summary>
		[DataMember(Name = "PolyLines")]
		[PropertyGridMember(Category = "[res:]Segments_", DisplayName = "[res:]PolyLines", IsExpandable = true, ExpandByDefault = true)]
		public GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<PolyLineSegmentProperties>> PolyLines
		{
			get
			{
				if (polyLines == null)
					polyLines = new GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<PolyLineSegmentProperties>>();
				return polyLines;
			}
			set { polyLines = value; }
		}
		private GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<PolyLineSegmentProperties>> polyLines = null;

		/// <summary>
		/// The copy's list getters create fresh empty lists, so cloned wrappers are added to lists
		/// the copy owns rather than to the source's lists.
		/// </summary>
		public override PropertyContainer Clone()
		{
			var copy = new PathFigureSettings();
			copy.StartPoint = this.StartPoint;
			copy.IsFilled = this.IsFilled;
			foreach (var seg in this.Arcs)
				copy.Arcs.Add(seg.Clone());
			foreach (var seg in this.Beziers)
				copy.Beziers.Add(seg.Clone());
			foreach (var seg in this.Lines)
				copy.Lines.Add(seg.Clone());
			foreach (var seg in this.PolyBeziers)
				copy.PolyBeziers.Add(seg.Clone());
			foreach (var seg in this.PolyLines)
				copy.PolyLines.Add(seg.Clone());
			copy.IsClosed = this.IsClosed;
			return copy;
		}

		/// <summary>
		/// Создать объект
		/// </summary>
		public PathFigure Create()
		{
			var pathF = new PathFigure();
			// With no start point set, the figure starts at the origin (0, 0).
			pathF.StartPoint = this.StartPoint.HasValue ? this.StartPoint.Value : new Point(0, 0);
			// Flags left null are not assigned, so PathFigure keeps its own defaults for IsClosed
			// and IsFilled.
			if (this.IsClosed.HasValue)
				pathF.IsClosed = this.IsClosed.Value;
			if (this.IsFilled.HasValue)
				pathF.IsFilled = this.IsFilled.Value;
			// All five lists are merged into one sequence so segments of different kinds can be
			// interleaved by their Order values.
			var segments = new List<PathSegmentProperties>();
			foreach (var seg in this.Arcs)
				segments.Add(seg.Value);
			foreach (var seg in this.Beziers)
				segments.Add(seg.Value);
			foreach (var seg in this.Lines)
				segments.Add(seg.Value);
			foreach (var seg in this.PolyBeziers)
				segments.Add(seg.Value);
			foreach (var seg in this.PolyLines)
				segments.Add(seg.Value);
			// OrderBy is a stable sort, so segments with equal Order keep their merge order: arcs,
			// then Beziers, lines, poly-Beziers and polylines. For example, an arc with Order 2
			// and a line with Order 1 are added line first, then arc.
			foreach (var seg in segments.OrderBy(d => d.Order))
				pathF.Segments.Add(seg.Create());
			return pathF;
		}
	}
}
