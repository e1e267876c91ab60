/*
 * Serializable pen settings that the property grid edits and that turn into a WPF Pen. The brush
 * comes either from a System.Drawing solid color or from one of four alternative brush settings
 * objects (linear gradient, radial gradient, image, drawing). Pen attributes such as thickness,
 * caps, join and miter limit are nullable. Create builds a new Pen with the solid color when one
 * is set, then calls Update. Update applies the fallback brush and every attribute that has a
 * value, so it can also restyle an existing Pen. Clone copies the settings into a new instance.
 */
using System.Windows;
using System.Runtime.Serialization;
using GarreLix.UIControls;
using GarreLix.Documents.Properties;
using DrawingColor = System.Drawing.Color;
using WpfMedia = System.Windows.Media;

namespace GarreLix.Documents.Settings
{
    using Resources = GarreLix.Documents.Properties.Resources;
    [DataContract(Name = "PenProperties")]
    [PropertyGridExpand]
    public class PenProperties : SettingsBase
    {
        #region Fields

        /// <summary>
        /// A default-constructed Color reports IsEmpty, which Create and Update read as "no solid
        /// color chosen".
        /// </summary>
        DrawingColor brushColor = new DrawingColor();
        private LinearGradientBrushSettings linearGradientBrush = null;
        private RadialGradientBrushSettings radialGradientBrush = null;
        private ImageBrushProperties imageBrush = null;
        private DrawingBrushSettings drawingBrush = null;
        /// <summary>
        /// Every nullable attribute below means "leave the WPF pen's own value" while it is null.
        /// </summary>
        double? thickness = null;
        WpfMedia.DashStyle dashStyle = null;
        WpfMedia.PenLineCap? startLineCap = null;
        WpfMedia.PenLineCap? endLineCap = null;
        WpfMedia.PenLineCap? dashCap = null;
        WpfMedia.PenLineJoin? lineJoin = null;
        double? miterLimit = null;

        #endregion

        #region Properties

        public override string DisplayName
        {
            get { return Resources.penStyle; }
        }

        [PropertyGridMember(
            Category = "[res:]PenStyle_",
            DisplayName = "[res:]Brush",
            Editor = PropertyEditorKind.ColorPicker)]
        [DataMember(Name = "Brush")]
        public System.Drawing.Color Brush
        {
            get { return brushColor; }
            set { brushColor = value; }
        }

        [PropertyGridMember(Category = "[res:]PenStyle_/[res:]Brushes_",
            ExpandMember = true,
            DisplayNameExpandable = true,
            DisplayName = "[res:]LinearGradient_")]
        [DataMember(Name = "LGBrush")]
        public LinearGradientBrushSettings LinearGradientBrush
        {
            get { return linearGradientBrush; }
            set { linearGradientBrush = value; }
        }

        [PropertyGridMember(Category = "[res:]PenStyle_/[res:]Brushes_",
            ExpandMember = true,
            DisplayNameExpandable = true,
            DisplayName = "[res:]RadialGradient_")]
        [DataMember(Name = "RGBrush")]
        public RadialGradientBrushSettings RadialGradientBrush
        {
            get { return radialGradientBrush; }
            set { radialGradientBrush = value; }
        }

        [PropertyGridMember(Category = "[res:]PenStyle_/[res:]Brushes_",
            ExpandMember = true,
            DisplayNameExpandable = true,
            DisplayName = "[res:]Image_")]
        [DataMember(Name = "ImgBrush")]
        public ImageBrushProperties ImageBrush
        {
            get { return imageBrush; }
            set { imageBrush = value; }
        }

        [PropertyGridMember(Category = "[res:]PenStyle_/[res:]Brushes_",
            ExpandMember = true,
            DisplayNameExpandable = true,
            DisplayName = "[res:]DrawingBrush_")]
        [DataMember(Name = "DrawingBrush")]
        public DrawingBrushSettings DrawingBrush
        {
            get { return drawingBrush; }
            set { drawingBrush = value; }
        }

        [PropertyGridMember(Category = "[res:]PenStyle_", DisplayName = "[res:]Thickness")]
        [DataMember(Name = "Thickness")]
        public double? Thickness
        {
            get { return thickness; }
            set { thickness = value; }
        }

        [PropertyGridMember(Category = "[res:]PenStyle_", DisplayName = "[res:]DashStyle", Enumerates = "Solid,Dash,DashDot,DashDotDot,Dot", ReadOnly = true)]
        [DataMember(Name = "DashStyle")]
        public WpfMedia.DashStyle DashPattern
        {
            get { return dashStyle; }
            set { dashStyle = value; }
        }

        [PropertyGridMember(Category = "[res:]PenStyle_", DisplayName = "[res:]StartLineCap", Enumerates = "Flat,Square,Round,Triangle")]
        [DataMember(Name = "StartLineCap")]
        public WpfMedia.PenLineCap? StartLineCap
        {
            get { return startLineCap; }
            set { startLineCap = value; }
        }

        [PropertyGridMember(Category = "[res:]PenStyle_", DisplayName = "[res:]EndLineCap", Enumerates = "Flat,Square,Round,Triangle")]
        [DataMember(Name = "EndLineCap")]
        public WpfMedia.PenLineCap? EndLineCap
        {
            get { return endLineCap; }
            set { endLineCap = value; }
        }

        [PropertyGridMember(Category = "[res:]PenStyle_", DisplayName = "[res:]DashCap", Enumerates = "Flat,Square,Round,Triangle")]
        [DataMember(Name = "DashCap")]
        public WpfMedia.PenLineCap? DashCap
        {
            get { return dashCap; }
            set { dashCap = value; }
        }

        [PropertyGridMember(Category = "[res:]PenStyle_", DisplayName = "[res:]LineJoin", Enumerates = "Miter,Bevel,Round")]
        [DataMember(Name = "LineJoin")]
        public WpfMedia.PenLineJoin? LineJoin
        {
            get { return lineJoin; }
            set { lineJoin = value; }
        }

        [PropertyGridMember(Category = "[res:]PenStyle_", DisplayName = "[res:]MiterLimit")]
        [DataMember(Name = "MiterLimit")]
        public double? MiterLimit
        {
            get { return miterLimit; }
            set { miterLimit = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the color and every nullable attribute by value.
        /// </summary>
        public override SettingsBase Clone()
        {
            var prop = new PenProperties();
            prop.Brush = this.Brush;

            // Only the first non-null brush settings object, in the order linear, radial, image,
            // drawing, is cloned. Any others stay null on the copy.
            if (LinearGradientBrush != null)
                prop.LinearGradientBrush = LinearGradientBrush.Clone() as LinearGradientBrushSettings;
            else if (RadialGradientBrush != null)
                prop.RadialGradientBrush = RadialGradientBrush.Clone() as RadialGradientBrushSettings;
            else if (ImageBrush != null)
                prop.ImageBrush = ImageBrush.Clone() as ImageBrushProperties;
            else if (DrawingBrush != null)
                prop.DrawingBrush = DrawingBrush.Clone() as DrawingBrushSettings;

            prop.Thickness = this.Thickness;
            prop.StartLineCap = this.StartLineCap;
            prop.EndLineCap = this.EndLineCap;
            prop.DashCap = this.DashCap;
            prop.LineJoin = this.LineJoin;
            prop.MiterLimit = this.MiterLimit;

            // DashStyle is a reference type, so the copy and the original refer to the same
            // DashStyle object.
            prop.DashPattern = this.DashPattern;

            return prop;
        }

        /// <summary>
        /// Returns a new Pen. Create handles the solid color itself; Update does the rest.
        /// </summary>
        public WpfMedia.Pen Create()
        {
            WpfMedia.Pen pen = new WpfMedia.Pen();
            // The color channels are copied one to one. For example, Color.FromArgb(128, 255, 0,
            // 0) becomes a WPF SolidColorBrush with A=128, R=255, G=0, B=0. Only the default empty
            // color is skipped; a fully transparent named color still produces a brush.
            if (!this.Brush.IsEmpty)
                pen.Brush = new WpfMedia.SolidColorBrush(
                    WpfMedia.Color.FromArgb(this.Brush.A, this.Brush.R, this.Brush.G, this.Brush.B));

            Update(pen);

            return pen;
        }

        /// <summary>
        /// Changes only what the settings specify. Any attribute left null keeps whatever value the
        /// given pen already has.
        /// </summary>
        public void Update(WpfMedia.Pen pen)
        {
            // The brush settings objects are used only when no solid color is set, so a solid
            // color always wins. The first non-null one in the order linear, radial, image,
            // drawing is used. If all are null, the pen's existing Brush is left unchanged.
            if (this.Brush.IsEmpty)
            {
                if (LinearGradientBrush != null)
                    pen.Brush = LinearGradientBrush.Create();
                else if (RadialGradientBrush != null)
                    pen.Brush = RadialGradientBrush.Create();
                else if (ImageBrush != null)
                    pen.Brush = ImageBrush.Create();
                else if (DrawingBrush != null)
                    pen.Brush = DrawingBrush.Create();
            }

            if (Thickness.HasValue)
                pen.Thickness = Thickness.Value;
            // A null DashPattern keeps the pen's current dash style rather than resetting it.
            if (DashPattern != null)
                pen.DashStyle = DashPattern;
            if (DashCap.HasValue)
                pen.DashCap = DashCap.Value;
            if (EndLineCap.HasValue)
                pen.EndLineCap = EndLineCap.Value;
            if (LineJoin.HasValue)
                pen.LineJoin = LineJoin.Value;
            if (MiterLimit.HasValue)
                pen.MiterLimit = MiterLimit.Value;
            if (StartLineCap.HasValue)
                pen.StartLineCap = StartLineCap.Value;
        }

        #endregion
    }
}
