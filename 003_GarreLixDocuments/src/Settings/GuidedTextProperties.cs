/*
 * Lays text out along a guide path: each glyph from LayoutText is centred on a point found as a
 * fraction of the path length and rotated to the path's tangent. The whole run can also be scaled
 * so it fits the path. DrawText draws the result, GetGeometry merges it into one geometry, and the
 * two glyph methods return it per glyph. All four share the same placement walk, and
 * MeasureFigureLength supplies the length that turns widths into fractions. GuidePath, BaseScale,
 * Skip and PathPen drive that walk. TextOnPathProperties derives GuidePath from whichever of its
 * four shape settings is set, in a fixed priority order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GarreLix.UIControls;
using System.Windows.Media.Effects;

namespace GarreLix.Documents.Settings
{
    /// <summary>
    /// Text style whose glyphs follow GuidePath; without a usable guide path, DrawText and
    /// GetGeometry fall back to the plain TextStyle behaviour.
    /// </summary>
    [PropertyGridExpand]
    [System.Runtime.Serialization.DataContract(Name = "GuidedTextProperties")]
    public class GuidedTextProperties : TextStyle
    {
        /// <summary>
        /// Virtual; TextOnPathProperties overrides it to build the path from its guide shapes and
        /// to ignore writes. It carries no DataMember attribute, so it is not part of the
        /// serialized contract.
        /// </summary>
        public virtual PathGeometry GuidePath { get { return guidePath; } set { guidePath = value; } }

        private PathGeometry guidePath;

        /// <summary>
        /// Null means the text is stretched or shrunk to fill the path exactly; a positive value
        /// multiplies that fit scale; zero or a negative value turns scaling off (scale 1).
        /// </summary>
        private Nullable<double> baseScale = null;

        [System.Runtime.Serialization.DataMember(Name = "BaseScale")]
        [PropertyGridMember(Category = "[res:]Geometry_/[res:]PathOption_", DisplayName = "[res:]__1212811903")]
        public Nullable<double> BaseScale
        {
            get { return baseScale; }
            set { baseScale = value; }
        }

        /// <summary>
        /// Number of blank slots, each as wide as the first glyph, left at the start of the path
        /// before the first glyph; null means none.
        /// </summary>
        private Nullable<int> skip = null;

        [PropertyGridMember(Category = "[res:]Geometry_/[res:]PathOption_", DisplayName = "[res:]Indent_")]
        [System.Runtime.Serialization.DataMember(Name = "Skip")]
        public Nullable<int> Skip
        {
            get { return skip; }
            set { skip = value; }
        }

        /// <summary>
        /// When set, the guide path itself is stroked with this pen in DrawText and is moved to the
        /// origin in GetGeometry.
        /// </summary>
        private PenProperties pathPen;
        [PropertyGridMember(Category = "[res:]Geometry_/[res:]Display_", DisplayName = "[res:]__1739544574",
            _1678851412 = true, _1460910993 = true)]
        [System.Runtime.Serialization.DataMember(Name = "PathPen")]
        public PenProperties PathPen { get { return pathPen; } set { pathPen = value; } }

        /// <summary>
        /// Always null, so DrawGeometry strokes the guide path but never fills it.
        /// </summary>
        private System.Windows.Media.Brush PathFill
        {
            get { return null; }
        }

        /// <summary>
        /// Creates a fresh instance and lets the CopyTo chain fill in the base and derived fields.
        /// </summary>
        public override SettingsBase Clone()
        {
            GuidedTextProperties copy = new GuidedTextProperties();
            CopyTo(copy);
            return copy;
        }

        /// <summary>
        /// Base fields are copied first. The type test lets a plain TextStyle target through, and
        /// then only the base part is copied. Values are assigned directly, so the clone refers to
        /// the same PathGeometry object as the original.
        /// </summary>
        protected override void CopyTo(TextStyle target)
        {
            base.CopyTo(target);
            if (target is GuidedTextProperties)
            {
                GuidedTextProperties p = target as GuidedTextProperties;
                p.GuidePath = GuidePath;
                p.BaseScale = BaseScale;
                p.Skip = Skip;
                p.PathPen = PathPen;
            }
        }

        /// <summary>
        /// Sums the straight-line distances between a figure's points, including the closing edge
        /// of a closed figure. A figure with any curve or arc segment is flattened first, and the
        /// flattened figure is written back through ref. Example: a closed figure starting at (0,0)
        /// with lines to (10,0), (10,10) and (0,10) gives 10+10+10, plus 10 for the closing edge,
        /// 40.
        /// </summary>
        public static double MeasureFigureLength(ref PathFigure figure)
        {
            // A null figure yields zero; a figure with no segments also ends at zero, since the
            // loop adds nothing.
            if (figure == null)
                return 0;
            // Only LineSegment and PolyLineSegment are measured directly; one segment of any other
            // type forces flattening.
            bool allLinear = true;
            foreach (PathSegment segment in figure.Segments)
            {
                if (!(segment is PolyLineSegment) && !(segment is LineSegment))
                {
                    allLinear = false;
                    break;
                }
            }
            PathFigure flattened = allLinear ? figure : figure.GetFlattenedPathFigure();
            if (!allLinear)
                figure = flattened;
            double length = 0;
            Point previous = flattened.StartPoint;
            // After flattening, curves are approximated by straight segments, which these two
            // branches measure; previous carries the last point from one segment to the next.
            foreach (var segment in flattened.Segments)
            {
                if (segment is LineSegment)
                {
                    Point point = (segment as LineSegment).Point;
                    length += (point - previous).Length;
                    previous = point;
                }
                else if (segment is PolyLineSegment)
                {
                    PointCollection points = (segment as PolyLineSegment).Points;
                    foreach (Point item in points)
                    {
                        Point point = item;
                        length += (point - previous).Length;
                        previous = point;
                    }
                }
            }
            if (flattened.IsClosed)
                length += (flattened.StartPoint - previous).Length;
            return length;
        }

        /// <summary>
        /// Draws the text along the guide path glyph by glyph. Each glyph gets pushed transforms
        /// (translate to its spot, rotate to the tangent, optional scale) and is drawn as plain
        /// text or as filled and stroked geometry. The same transforms are then popped, so the
        /// context is left as it was found.
        /// </summary>
        public override void DrawText(DrawingContext drawingContext, string text, Point origin, double[] alignment,
            double fontSize)
        {
            // Nothing is drawn for null or empty text.
            if (string.IsNullOrEmpty(text))
                return;
            if (GuidePath == null)
            {
                base.DrawText(drawingContext, text, origin, alignment, fontSize);
            }
            else
            {
                PathGeometry path = GuidePath;
                // Only the first figure drives placement, so no figures or an empty first figure
                // means plain, unguided text.
                if (path.Figures == null || path.Figures.Count == 0 || path.Figures[0].Segments.Count == 0)
                {
                    base.DrawText(drawingContext, text, origin, alignment, fontSize);
                    return;
                }
                double textWidth;
                // textWidth is the natural width of the whole run, and Skip adds its blank slots
                // so fitting covers indent plus text. Example: Skip 2, first glyph 10 wide, text
                // 100 wide gives 120.
                List<FormattedText> glyphs = LayoutText(text, fontSize, out textWidth);
                if (Skip != null)
                    textWidth += glyphs[0].WidthIncludingTrailingWhitespace * Skip.Value;

                // A two-element alignment shifts the origin by fractions of the first glyph's
                // size; (-0.5, -1) with a 20 by 30 glyph moves it by (-10, -30). Any other length
                // is ignored.
                if ((alignment != null) && (alignment.Length == 2))
                {
                    origin.X = origin.X + alignment[0] * glyphs[0].Width;
                    origin.Y = origin.Y + alignment[1] * glyphs[0].Height;
                }

                // The guide is drawn only when PathPen is set, offset to the origin, and the
                // translate is popped at once so it does not affect the glyphs.
                if ((PathPen != null))
                {
                    var guidePen = PathPen.Create();
                    drawingContext.PushTransform(new TranslateTransform(origin.X, origin.Y));
                    drawingContext.DrawGeometry(this.PathFill, guidePen, path);
                    drawingContext.Pop();
                }

                PathFigure figure = path.Figures[0];
                // Length of the first figure, used to turn glyph widths into fractions of the
                // path.
                double pathLength = MeasureFigureLength(ref figure);
                double scale;
                // The fit scale maps the widened text width onto the path. Example: path 300,
                // textWidth 200 and several glyphs give scale 1.5, or 0.75 with BaseScale 0.5. A
                // single glyph, or a BaseScale of zero or less, gives 1.
                if (BaseScale == null || BaseScale.Value > 0)
                    scale = BaseScale != null
                        ? (glyphs.Count > 1 ? BaseScale.Value * (pathLength / textWidth) : 1)
                        : (glyphs.Count > 1 ? pathLength / textWidth : 1);
                else
                    scale = 1;

                // fraction tracks how far along the path the walk has reached; tangent and
                // lastPoint remember the last on-path placement for glyphs placed after the end.
                double fraction = 0;
                Point tangent = default(Point);
                Point lastPoint = default(Point);
                int skipCount = Skip != null ? Skip.Value : 0;
                // The loop runs skipCount extra times; those early turns only advance fraction by
                // one scaled first-glyph width each.
                for (int jj = 0; jj < (skipCount + glyphs.Count); ++jj)
                {
                    if (jj < skipCount)
                    {
                        fraction += scale * glyphs[0].WidthIncludingTrailingWhitespace / pathLength;
                        continue;
                    }
                    FormattedText glyph = glyphs[jj - skipCount];
                    double glyphWidth = scale * glyph.WidthIncludingTrailingWhitespace;
                    double baseline = scale * glyph.Baseline;
                    // Half the glyph width is added before placing and half after, so each glyph
                    // is centred on its point. Example: path 300, scaled width 30: the centre
                    // falls at fraction 0.05 and the next glyph starts from 0.1.
                    fraction += (glyphWidth / 2.0) / pathLength;
                    Point position;
                    Point direction;
                    // Within the path, WPF supplies the point and tangent. Past the end, glyphs
                    // continue in a straight line along the last tangent, each one glyph width
                    // beyond the previous. If the first glyph already lies past the end, lastPoint
                    // and tangent are still their zero defaults, so it lands at (0,0) with angle
                    // 0.
                    if (fraction <= 1)
                    {
                        path.GetPointAtFractionLength(fraction, out position, out direction);
                        lastPoint = position;
                        tangent = direction;
                    }
                    else
                    {
                        position = new Point(lastPoint.X + glyphWidth * tangent.X,
                            lastPoint.Y + glyphWidth * tangent.Y);
                        direction = tangent;
                        lastPoint = position;
                    }
                    // Pushed last means applied first: the glyph is scaled, rotated about the
                    // centre of its baseline by the tangent angle in degrees, then moved so that
                    // point sits on the path.
                    drawingContext.PushTransform(new TranslateTransform(position.X - glyphWidth / 2, position.Y - baseline));
                    drawingContext.PushTransform(new RotateTransform(
                        Math.Atan2(direction.Y, direction.X) * 180.0 / Math.PI, glyphWidth / 2.0,
                        baseline));
                    // Scale is pushed only when it differs from 1 by more than 1e-6; the same test
                    // later decides whether a third Pop is needed, so pushes and pops stay
                    // balanced.
                    if (Math.Abs(scale - 1) > 1e-6)
                    {
                        drawingContext.PushTransform(new ScaleTransform(scale, scale));
                    }
                    // Without an outline pen the glyph is drawn as text; otherwise its geometry is
                    // filled and stroked.
                    if (OutlinePen == null)
                        drawingContext.DrawText(glyph, origin);
                    else
                    {
                        var glyphGeometry = glyph.BuildGeometry(origin);
                        System.Windows.Media.Color color = System.Windows.Media.Color.FromArgb(OutlineFillColor.A, OutlineFillColor.R, OutlineFillColor.G, OutlineFillColor.B);
                        // A non-empty OutlineFillColor wins, and its SolidColorBrush is rebuilt
                        // only when its colour text differs from the current brush. Otherwise the
                        // first set linear, radial, image or drawing brush is created anew for
                        // each glyph.
                        if (!OutlineFillColor.IsEmpty)
                        {
                            if (!(OutlineFillBrush is System.Windows.Media.SolidColorBrush) || color.ToString() != ((System.Windows.Media.SolidColorBrush)OutlineFillBrush).Color.ToString())
                            {
                                OutlineFillBrush = new System.Windows.Media.SolidColorBrush(color);
                                CachedOutlineFillColor = color;
                            }
                        }
                        else if (OutlineLinearBrush != null)
                            OutlineFillBrush = OutlineLinearBrush.Create();
                        else if (OutlineRadialBrush != null)
                            OutlineFillBrush = OutlineRadialBrush.Create();
                        else if (OutlineImageBrush != null)
                            OutlineFillBrush = OutlineImageBrush.Create();
                        else if (OutlineDrawingBrush != null)
                            OutlineFillBrush = OutlineDrawingBrush.Create();
                        // The stroke brush is cached in the same way and rebuilt only on a colour
                        // change; an empty pen colour leaves OutlineBrush as it was.
                        color = System.Windows.Media.Color.FromArgb(OutlinePen.Brush.A, OutlinePen.Brush.R, OutlinePen.Brush.G, OutlinePen.Brush.B);
                        if (!OutlinePen.Brush.IsEmpty)
                        {
                            if (OutlineBrush == null || CachedOutlineColor.ToString() != color.ToString())
                            {
                                OutlineBrush = new System.Windows.Media.SolidColorBrush(color);
                                CachedOutlineColor = color;
                            }
                        }
                        // Thickness defaults to 1 when unset, and the new pen is then passed to
                        // OutlinePen.Update.
                        var glyphPen = new Pen(OutlineBrush,
                            OutlinePen.Thickness != null ? OutlinePen.Thickness.Value : 1);
                        OutlinePen.Update(glyphPen);
                        drawingContext.DrawGeometry(OutlineFillBrush, glyphPen, glyphGeometry);
                    }
                    // Pops the rotate and the translate, plus the scale when it was pushed.
                    drawingContext.Pop();
                    drawingContext.Pop();
                    if (Math.Abs(scale - 1) > 1e-6)
                        drawingContext.Pop();
                    // The second half-width advance ends the walk at the glyph's trailing edge.
                    fraction += (glyphWidth / 2.0) / pathLength;
                }
            }
        }

        /// <summary>
        /// Builds the same layout as DrawText, but as geometry: a GeometryGroup whose first child
        /// is the guide path and whose other children are the placed glyph outlines. normalOffset,
        /// when given, moves every glyph sideways from the path. It falls back to the base geometry
        /// when there is no guide.
        /// </summary>
        public override Geometry GetGeometry(string text, Point origin, Nullable<double> normalOffset = null,
            double[] alignment = null, double fontSize = 25)
        {
            // Empty text gives null rather than an empty group.
            if (string.IsNullOrEmpty(text))
                return null;
            else if (GuidePath == null)
                return base.GetGeometry(text, origin, normalOffset, alignment, fontSize);
            GeometryGroup group = new GeometryGroup();
            PathGeometry path = GuidePath;
            PathGeometry guideShape = path;
            if (path.Figures == null || path.Figures.Count == 0 || path.Figures[0].Segments.Count == 0)
                return base.GetGeometry(text, origin, normalOffset, alignment, fontSize);
            double textWidth;
            List<FormattedText> glyphs = LayoutText(text, fontSize, out textWidth);
            if (Skip != null)
                textWidth += glyphs[0].WidthIncludingTrailingWhitespace * Skip.Value;

            if ((alignment != null) && (alignment.Length == 2))
            {
                origin.X = origin.X + alignment[0] * glyphs[0].Width;
                origin.Y = origin.Y + alignment[1] * glyphs[0].Height;
            }

            // With PathPen set, the group gets a clone of the path moved to the origin, leaving
            // GuidePath itself unchanged; otherwise the unmoved path is added.
            if ((PathPen != null))
            {
                var guidePen = PathPen.Create();
                guideShape = path.Clone();
                guideShape.Transform = new TranslateTransform(origin.X, origin.Y);
            }
            group.Children.Add(guideShape);

            PathFigure figure = path.Figures[0];
            double pathLength = MeasureFigureLength(ref figure);
            double scale;
            if (BaseScale == null || BaseScale.Value > 0)
                scale = BaseScale != null
                    ? (glyphs.Count > 1 ? BaseScale.Value * (pathLength / textWidth) : 1)
                    : (glyphs.Count > 1 ? pathLength / textWidth : 1);
            else
                scale = 1;

            double fraction = 0;
            Point tangent = default(Point);
            Point lastPoint = default(Point);
            int skipCount = Skip != null ? Skip.Value : 0;
            for (int jj = 0; jj < (skipCount + glyphs.Count); ++jj)
            {
                if (jj < skipCount)
                {
                    fraction += scale * glyphs[0].WidthIncludingTrailingWhitespace / pathLength;
                    continue;
                }
                FormattedText glyph = glyphs[jj - skipCount];
                double glyphWidth = scale * glyph.WidthIncludingTrailingWhitespace;
                double baseline = scale * glyph.Baseline;
                fraction += (glyphWidth / 2.0) / pathLength;
                Point position;
                Point direction;
                if (fraction <= 1)
                {
                    path.GetPointAtFractionLength(fraction, out position, out direction);
                    lastPoint = position;
                    tangent = direction;
                }
                else
                {
                    position = new Point(lastPoint.X + glyphWidth * tangent.X,
                        lastPoint.Y + glyphWidth * tangent.Y);
                    direction = tangent;
                    lastPoint = position;
                }

                // TransformGroup children apply in order: scale, rotate about the baseline centre,
                // then translate. This matches the order in which DrawText's pushed transforms
                // take effect.
                TransformGroup transforms = new TransformGroup();
                if (Math.Abs(scale - 1) > 1e-6)
                    transforms.Children.Add(new ScaleTransform(scale, scale));
                transforms.Children.Add(new RotateTransform(Math.Atan2(direction.Y, direction.X) * 180.0 / Math.PI,
                    glyphWidth / 2.0, baseline));

                // Without normalOffset the glyph sits directly on the path, as in DrawText.
                if (normalOffset == null)
                    transforms.Children.Add(new TranslateTransform(position.X - glyphWidth / 2,
                        position.Y - baseline));
                else
                {
                    // The offset runs along the normal (direction.Y, -direction.X) and is scaled
                    // like the glyph. Example: tangent (1,0), normalOffset 10 and scale 1 give (0,
                    // -10), 10 units up in screen coordinates.
                    double offsetX = scale * normalOffset.Value * direction.Y;
                    double offsetY = -scale * normalOffset.Value * direction.X;
                    transforms.Children.Add(new TranslateTransform(
                        position.X - glyphWidth / 2 + offsetX, position.Y - baseline + offsetY));
                }
                var glyphGeometry = glyph.BuildGeometry(origin);
                // Combining with Geometry.Empty under Union bakes the transform into a new
                // geometry, so the child holds final coordinates rather than a Transform property.
                glyphGeometry = Geometry.Combine(Geometry.Empty, glyphGeometry, GeometryCombineMode.Union, transforms);
                fraction += (glyphWidth / 2.0) / pathLength;
                group.Children.Add(glyphGeometry);
            }
            return group;
        }

        /// <summary>
        /// Returns one geometry per glyph, with its transform set on the Transform property rather
        /// than baked in. Unlike GetGeometry, it returns null instead of falling back, applies no
        /// alignment and adds no guide path.
        /// </summary>
        public List<Geometry> GetGlyphGeometries(string text, Point origin, Nullable<double> normalOffset,
            double fontSize)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            else if (GuidePath == null)
                return null;
            PathGeometry path = GuidePath;
            if (path.Figures == null || path.Figures.Count == 0 || path.Figures[0].Segments.Count == 0)
                return null;
            List<Geometry> geometries = new List<Geometry>();
            double textWidth;
            List<FormattedText> glyphs = LayoutText(text, fontSize, out textWidth);
            if (Skip != null)
                textWidth += glyphs[0].WidthIncludingTrailingWhitespace * Skip.Value;

            // Length, scale and the fraction walk follow the same rules as in DrawText, including
            // the skip slots and placement past the end.
            PathFigure figure = path.Figures[0];
            double pathLength = MeasureFigureLength(ref figure);
            double scale;
            if (BaseScale == null || BaseScale.Value > 0)
                scale = BaseScale != null
                    ? (glyphs.Count > 1 ? BaseScale.Value * (pathLength / textWidth) : 1)
                    : (glyphs.Count > 1 ? pathLength / textWidth : 1);
            else
                scale = 1;

            double fraction = 0;
            Point tangent = default(Point);
            Point lastPoint = default(Point);
            int skipCount = Skip != null ? Skip.Value : 0;
            for (int jj = 0; jj < (skipCount + glyphs.Count); ++jj)
            {
                if (jj < skipCount)
                {
                    fraction += scale * glyphs[0].WidthIncludingTrailingWhitespace / pathLength;
                    continue;
                }
                FormattedText glyph = glyphs[jj - skipCount];
                double glyphWidth = scale * glyph.WidthIncludingTrailingWhitespace;
                double baseline = scale * glyph.Baseline;
                fraction += (glyphWidth / 2.0) / pathLength;
                Point position;
                Point direction;
                if (fraction <= 1)
                {
                    path.GetPointAtFractionLength(fraction, out position, out direction);
                    lastPoint = position;
                    tangent = direction;
                }
                else
                {
                    position = new Point(lastPoint.X + glyphWidth * tangent.X,
                        lastPoint.Y + glyphWidth * tangent.Y);
                    direction = tangent;
                    lastPoint = position;
                }
                TransformGroup transforms = new TransformGroup();
                // Scale is added only when it differs from 1 by more than 1e-7, a tighter test
                // than the 1e-6 used in DrawText and GetGeometry.
                if (Math.Abs(scale - 1) > 1e-7)
                {
                    transforms.Children.Add(new ScaleTransform(scale, scale));
                }
                transforms.Children.Add(new RotateTransform(Math.Atan2(direction.Y, direction.X) * 180.0 / Math.PI,
                    glyphWidth / 2.0, baseline));
                if (normalOffset == null)
                {
                    transforms.Children.Add(new TranslateTransform(position.X - glyphWidth / 2,
                        position.Y - baseline));
                }
                else
                {
                    double offsetX = scale * normalOffset.Value * direction.Y;
                    double offsetY = -scale * normalOffset.Value * direction.X;
                    transforms.Children.Add(new TranslateTransform(
                        position.X - glyphWidth / 2 + offsetX, position.Y - baseline + offsetY));
                }
                var glyphGeometry = glyph.BuildGeometry(origin);
                glyphGeometry.Transform = transforms;
                geometries.Add(glyphGeometry);
                fraction += (glyphWidth / 2.0) / pathLength;
            }
            return geometries;
        }

        /// <summary>
        /// Same walk as GetGlyphGeometries, but it pairs each FormattedText with its transform
        /// instead of building geometry. It returns null for empty text or a missing or empty
        /// guide.
        /// </summary>
        public Dictionary<FormattedText, Transform> GetGlyphTransforms(string text, Point origin,
            Nullable<double> normalOffset, double fontSize)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            else if (GuidePath == null)
                return null;
            PathGeometry path = GuidePath;
            if (path.Figures == null || path.Figures.Count == 0 || path.Figures[0].Segments.Count == 0)
                return null;
            Dictionary<FormattedText, Transform> result = new Dictionary<FormattedText, Transform>();
            double textWidth;
            List<FormattedText> glyphs = LayoutText(text, fontSize, out textWidth);
            if (Skip != null)
                textWidth += glyphs[0].WidthIncludingTrailingWhitespace * Skip.Value;

            PathFigure figure = path.Figures[0];
            double pathLength = MeasureFigureLength(ref figure);
            double scale;
            if (BaseScale == null || BaseScale.Value > 0)
                scale = BaseScale != null
                    ? (glyphs.Count > 1 ? BaseScale.Value * (pathLength / textWidth) : 1)
                    : (glyphs.Count > 1 ? pathLength / textWidth : 1);
            else
                scale = 1;

            double fraction = 0;
            Point tangent = default(Point);
            Point lastPoint = default(Point);
            int skipCount = Skip != null ? Skip.Value : 0;
            for (int jj = 0; jj < (skipCount + glyphs.Count); ++jj)
            {
                if (jj < skipCount)
                {
                    fraction += scale * glyphs[0].WidthIncludingTrailingWhitespace / pathLength;
                    continue;
                }
                FormattedText glyph = glyphs[jj - skipCount];
                double glyphWidth = scale * glyph.WidthIncludingTrailingWhitespace;
                double baseline = scale * glyph.Baseline;
                fraction += (glyphWidth / 2.0) / pathLength;
                Point position;
                Point direction;
                if (fraction <= 1)
                {
                    path.GetPointAtFractionLength(fraction, out position, out direction);
                    lastPoint = position;
                    tangent = direction;
                }
                else
                {
                    position = new Point(lastPoint.X + glyphWidth * tangent.X,
                        lastPoint.Y + glyphWidth * tangent.Y);
                    direction = tangent;
                    lastPoint = position;
                }
                TransformGroup transforms = new TransformGroup();
                if (Math.Abs(scale - 1) > 1e-7)
                {
                    transforms.Children.Add(new ScaleTransform(scale, scale));
                }
                transforms.Children.Add(new RotateTransform(Math.Atan2(direction.Y, direction.X) * 180.0 / Math.PI,
                    glyphWidth / 2.0, baseline));
                if (normalOffset == null)
                {
                    transforms.Children.Add(new TranslateTransform(position.X - glyphWidth / 2,
                        position.Y - baseline));
                }
                else
                {
                    double offsetX = scale * normalOffset.Value * direction.Y;
                    double offsetY = -scale * normalOffset.Value * direction.X;
                    transforms.Children.Add(new TranslateTransform(
                        position.X - glyphWidth / 2 + offsetX, position.Y - baseline + offsetY));
                }
                // Dictionary.Add throws if the same FormattedText object occurs twice in the list.
                result.Add(glyph, transforms);
                fraction += (glyphWidth / 2.0) / pathLength;
            }
            return result;
        }

    }

    /// <summary>
    /// Guided text whose guide path is built from one of four shape settings instead of being
    /// stored directly.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Name = "TextOnPathProperties")]
    [PropertyGridExpand]
    public class TextOnPathProperties : GuidedTextProperties
    {
        public override string DisplayName
        {
            get { return global::GarreLix.Documents.Properties.Resources.__1370690071; }
        }

        /// <summary>
        /// Highest-priority guide; when it is set, GuidePath ignores the other three.
        /// </summary>
        private PathGeometryProperties pathGuide = null;

        [PropertyGridMember(Category = "[res:]Geometry_/[res:]PathOption_", DisplayName = "[res:]GuidingPath_",
            _1678851412 = true, _1460910993 = true)]
        [System.Runtime.Serialization.DataMember(Name = "Path")]
        public PathGeometryProperties PathGuide
        {
            get { return pathGuide; }
            set { pathGuide = value; }
        }

        /// <summary>
        /// Used only when PathGuide is null.
        /// </summary>
        private GuidingLine lineGuide = null;

        [PropertyGridMember(Category = "[res:]Geometry_/[res:]PathOption_", DisplayName = "[res:]GuidingLine_",
            _1678851412 = true, _1460910993 = true)]
        [System.Runtime.Serialization.DataMember(Name = "Line")]
        public GuidingLine LineGuide
        {
            get { return lineGuide; }
            set { lineGuide = value; }
        }

        /// <summary>
        /// Used only when PathGuide and LineGuide are both null.
        /// </summary>
        private EllipseGeometryProperties ellipseGuide = null;

        [PropertyGridMember(Category = "[res:]Geometry_/[res:]PathOption_", DisplayName = "[res:]GuidingEllipse_",
            _1678851412 = true, _1460910993 = true)]
        [System.Runtime.Serialization.DataMember(Name = "Ellipse")]
        public EllipseGeometryProperties EllipseGuide
        {
            get { return ellipseGuide; }
            set { ellipseGuide = value; }
        }

        /// <summary>
        /// Lowest priority, used only when the other three guides are null.
        /// </summary>
        private RectangleGeometryProperties rectangleGuide = null;

        [PropertyGridMember(Category = "[res:]Geometry_/[res:]PathOption_", DisplayName = "[res:]GuidingRectangle_",
            _1678851412 = true, _1460910993 = true)]
        [System.Runtime.Serialization.DataMember(Name = "Rectangle")]
        public RectangleGeometryProperties RectangleGuide
        {
            get { return rectangleGuide; }
            set { rectangleGuide = value; }
        }

        /// <summary>
        /// Creates a new geometry on every read from the first non-null guide, in the order path,
        /// line, ellipse, rectangle. Non-path shapes are converted with
        /// PathGeometry.CreateFromGeometry. 'as' yields null when PathGuide.Create returns
        /// something other than a PathGeometry. The setter discards the value, so the GuidePath
        /// write in the base CopyTo has no effect on this type.
        /// </summary>
        public override PathGeometry GuidePath
        {
            get
            {
                if (PathGuide != null)
                    return PathGuide.Create() as PathGeometry;
                if (LineGuide != null)
                    return PathGeometry.CreateFromGeometry(LineGuide.Create());
                if (EllipseGuide != null)
                    return PathGeometry.CreateFromGeometry(EllipseGuide.Create());
                if (RectangleGuide != null)
                    return PathGeometry.CreateFromGeometry(RectangleGuide.Create());
                return null;
            }
            set { }
        }

        public override SettingsBase Clone()
        {
            TextOnPathProperties p = new TextOnPathProperties();
            CopyTo(p);
            return p;
        }

        /// <summary>
        /// Copies the four guide settings after the base copy; because GuidePath ignores writes,
        /// these assignments are what make the copy follow the same guide.
        /// </summary>
        protected override void CopyTo(TextStyle target)
        {
            base.CopyTo(target);
            if (target is TextOnPathProperties)
            {
                TextOnPathProperties p = target as TextOnPathProperties;
                p.PathGuide = PathGuide;
                p.LineGuide = LineGuide;
                p.EllipseGuide = EllipseGuide;
                p.RectangleGuide = RectangleGuide;
            }
        }
    }
}
