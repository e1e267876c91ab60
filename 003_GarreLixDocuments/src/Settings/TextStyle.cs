/*
 * Holds a serializable text style (font, fills, outline, highlight, effects, transforms, position,
 * view box) and turns it into WPF drawing output. Some WPF values, such as the font family, font
 * style, weight, stretch and view box, are persisted as strings or names. Their property getters
 * parse those strings on first read and cache the result in a private field. DrawText, GetGeometry
 * and LayoutText each rebuild the Typeface and choose brushes into shared protected fields,
 * reusing a solid brush only when its color is unchanged, so those fields reflect the most recent
 * call. RenderVisual wraps DrawText in a DrawingVisual, and Clone copies every setting through
 * CopyTo.
 */
namespace GarreLix.Documents.Settings
{
	using System.Windows.Media;
	using System.Windows.Media.Effects;
	using System.Windows;
	using System.Globalization;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using System.Linq;
	using UIControls;

	/// <summary>
	/// The contract name and each DataMember Name below are the keys written to stored data.
	/// Renaming a C# member leaves stored data readable, but changing a Name string stops older
	/// data from filling that member.
	/// </summary>
	[DataContract(Name = "TextProperties")]
	[PropertyGridExpand]
	public class TextStyle : SettingsBase
	{

		#region Layout

		/// <summary>
		/// Cache for the FontFamily property. Only the name in _fontFamilyName is serialized; this
		/// object is rebuilt from it on demand.
		/// </summary>
		private FontFamily _fontFamily = null;
		private string _fontFamilyName = "";

		[PropertyGridMember(Category = "[res:]Layout/[res:]Font_", DisplayName = "[res:]__1068113709", EditorKind = PropertyEditorKind.Font)]
		public FontFamily FontFamily
		{
			// Builds the family from FontFamilyName on the first read, for example after
			// deserialization. Once cached, a later direct change to FontFamilyName alone does not
			// replace this object, which is why CopyTo assigns both.
			get
			{
				if (_fontFamily == null && !string.IsNullOrEmpty(FontFamilyName)) _fontFamily = new FontFamily(FontFamilyName);
				return _fontFamily;
			}
			set
			{
				// A family whose Source is null or empty is treated as no family, so the cache and
				// the name are both cleared.
				_fontFamily = value != null && !string.IsNullOrEmpty(value.Source) ? value : null;
				if (_fontFamily != null) FontFamilyName = _fontFamily.Source; else FontFamilyName = null;
			}
		}

		/// <summary>
		/// Persisted form of the font family. Null and "" both mean no family, and the drawing
		/// methods then fall back to a Times New Roman typeface.
		/// </summary>
		[DataMember(Name = "FontFamilyName")]
		public string FontFamilyName
		{
			get { return _fontFamilyName; }
			set { _fontFamilyName = value; }
		}

		/// <summary>
		/// Parsed cache for FontStyle. The public FontStyleText field is what gets serialized.
		/// </summary>
		private FontStyle? _fontStyle = null;
		[DataMember(Name = "FontStyleStr")]
		public string FontStyleText = "";

		[PropertyGridMember(Category = "[res:]Layout/[res:]Font_", DisplayName = "[res:]_189538862", ValueList = "Normal,Italic,Oblique", AllowNull = true)]
		public System.Windows.FontStyle? FontStyle
		{
			get
			{
				// An empty or null string means no style. A string the FontStyleConverter does not
				// recognize makes ConvertFromString throw here.
				if (_fontStyle == null && !string.IsNullOrEmpty(FontStyleText))
				{
					FontStyleConverter converter = new FontStyleConverter();
					_fontStyle = (System.Windows.FontStyle)converter.ConvertFromString(FontStyleText);
				}
				return _fontStyle;
			}
			set
			{
				// Null is stored as "" so the getter's IsNullOrEmpty check maps it back to null.
				if (value == null) FontStyleText = "";
				else
				{
					FontStyleConverter converter = new FontStyleConverter();
					// Stores the converter's own spelling, for example FontStyles.Italic becomes
					// "Italic", so the getter can parse it back.
					FontStyleText = converter.ConvertToString(value.Value);
				}
				_fontStyle = value;
			}
		}

		/// <summary>
		/// Parsed cache for FontWeight, backed by the serialized FontWeightText string.
		/// </summary>
		private FontWeight? _fontWeight = null;
		[DataMember(Name = "FontWeightStr")]
		public string FontWeightText = "";

		[PropertyGridMember(Category = "[res:]Layout/[res:]Font_", DisplayName = "[res:]_2036981380", ValueList = "Thin,ExtraLight,UltraLight,Light,Normal,Regular,Medium,DemiBold,SemiBold,Bold,ExtraBold,UltraBold,Black,Heavy,ExtraBlack,UltraBlack", AllowNull = true)]
		public System.Windows.FontWeight? FontWeight
		{
			get
			{
				if (_fontWeight == null && !string.IsNullOrEmpty(FontWeightText))
				{
					FontWeightConverter converter = new FontWeightConverter();
					// Synonyms in the ValueList share one weight value, so picking Regular
					// round-trips as the converter's text for Normal.
					_fontWeight = (System.Windows.FontWeight)converter.ConvertFromString(FontWeightText);
				}
				return _fontWeight;
			}
			set
			{
				// Null becomes "" so that reading the property again returns null.
				if (value == null) FontWeightText = "";
				else
				{
					FontWeightConverter converter = new FontWeightConverter();
					FontWeightText = converter.ConvertToString(value.Value);
				}
				_fontWeight = value;
			}
		}

		/// <summary>
		/// Parsed cache for FontStretch, backed by the serialized FontStretchText string.
		/// </summary>
		private FontStretch? _fontStretch = null;
		[DataMember(Name = "FontStretchStr")]
		public string FontStretchText = "";

		[PropertyGridMember(Category = "[res:]Layout/[res:]Font_", DisplayName = "[res:]__615743360", ValueList = "UltraCondensed,ExtraCondensed,Condensed,SemiCondensed,Normal,Medium,SemiExpanded,Expanded,ExtraExpanded,UltraExpanded", AllowNull = true)]
		public FontStretch? FontStretch
		{
			get
			{
				if (_fontStretch == null && !string.IsNullOrEmpty(FontStretchText))
				{
					FontStretchConverter converter = new FontStretchConverter();
					// Medium and Normal are the same stretch value, so either choice reads back as
					// the same FontStretch.
					_fontStretch = (System.Windows.FontStretch)converter.ConvertFromString(FontStretchText);
				}
				return _fontStretch;
			}
			set
			{
				if (value == null) FontStretchText = "";
				else
				{
					FontStretchConverter converter = new FontStretchConverter();
					FontStretchText = converter.ConvertToString(value.Value);
				}
				_fontStretch = value;
			}
		}

		/// <summary>
		/// Null means the caller chooses the size; RenderVisual then uses 25.
		/// </summary>
		private double? _fontSize = null;

		[PropertyGridMember(Category = "[res:]Layout/[res:]Font_", DisplayName = "[res:]__1855961329")]
		[DataMember(Name = "FontSize")]
		public double? FontSize
		{
			get { return _fontSize; }
			set { _fontSize = value; }
		}

		#region Collection

		/// <summary>
		/// Left null until first read, including after deserialization, which does not run field
		/// initializers.
		/// </summary>
		private DecorationList<DecorationItem<TextDecorationProperties>> _textDecorations = null;

		[PropertyGridMember(Category = "[res:]Layout/[res:]__1047471455", DisplayName = "Collection", Expandable = true, Creatable = true)]
		[DataMember(Name = "TextDecorations")]
		[PropertyGridList(PageSize = 10)]
		public DecorationList<DecorationItem<TextDecorationProperties>> TextDecorations
		{
			get
			{
				// The getter never returns null, so callers such as DrawText can read Count
				// without checking.
				if (_textDecorations == null) _textDecorations = new DecorationList<DecorationItem<TextDecorationProperties>>();
				return _textDecorations;
			}
			set { _textDecorations = value; }
		}

		public TextDecorationCollection DecorationCollection
		{
			get
			{
				// Builds a fresh collection on every read, one decoration per item, created from
				// the item's Value.
				TextDecorationCollection collection = new TextDecorationCollection();
				foreach (DecorationItem<TextDecorationProperties> item in TextDecorations)
				{
					var decoration = item.Value.Create();
					collection.Add(decoration);
				}
				// An empty list yields null rather than an empty collection.
				return collection.Count > 0 ? collection : null;
			}
		}

		#endregion //Collection

		/// <summary>
		/// A default System.Drawing.Color is Empty. IsEmpty is what separates "not set" from any
		/// explicit color, including Transparent.
		/// </summary>
		private System.Drawing.Color _foregroundColor = new System.Drawing.Color();

		[PropertyGridMember(Category = "[res:]Layout/[res:]_426167468", DisplayName = "[res:]__861167050", EditorKind = PropertyEditorKind.Color)]
		[DataMember(Name = "Foreground")]
		public System.Drawing.Color ForegroundColor
		{
			get { return _foregroundColor; }
			set { _foregroundColor = value; }
		}


		/// <summary>
		/// The foreground brush settings below are consulted only while ForegroundColor is empty,
		/// in the order linear, radial, image, drawing.
		/// </summary>
		[DataMember(Name = "FGLGBrush")]
		[PropertyGridMember(Category = "[res:]Layout/[res:]_426167468/[res:]Brushes_", DisplayName = "[res:]LinearGradient_", Expandable = true, Creatable = true)]
		public LinearGradientBrushSettings ForegroundLinearBrush { get; set; }

		[DataMember(Name = "FGRGBrush")]
		[PropertyGridMember(Category = "[res:]Layout/[res:]_426167468/[res:]Brushes_", DisplayName = "[res:]RadialGradient_", Expandable = true, Creatable = true)]
		public RadialGradientBrushSettings ForegroundRadialBrush { get; set; }

		[PropertyGridMember(Category = "[res:]Layout/[res:]_426167468/[res:]Brushes_", DisplayName = "[res:]Image_", Expandable = true, Creatable = true)]
		[DataMember(Name = "FGImgBrush")]
		public ImageBrushProperties ForegroundImageBrush { get; set; }

		[PropertyGridMember(Category = "[res:]Layout/[res:]_426167468/[res:]Brushes_", DisplayName = "[res:]_838267625", Expandable = true, Creatable = true)]
		[DataMember(Name = "FGDrawingBrush")]
		public DrawingBrushSettings ForegroundDrawingBrush { get; set; }

		private System.Drawing.Color _backgroundColor = new System.Drawing.Color();

		[PropertyGridMember(Category = "[res:]Layout/[res:]__184263195", DisplayName = "[res:]__861167050", EditorKind = PropertyEditorKind.Color)]
		[DataMember(Name = "Background")]
		public System.Drawing.Color BackgroundColor
		{
			get { return _backgroundColor; }
			set { _backgroundColor = value; }
		}

		/// <summary>
		/// Creates a new brush on every read. A non-empty ForegroundColor wins, then the first
		/// non-null brush setting in declaration order, and null when nothing is set.
		/// </summary>
		public System.Windows.Media.Brush FillBrush
		{
			get
			{
				if (!ForegroundColor.IsEmpty) return new SolidColorBrush(System.Windows.Media.Color.FromArgb(ForegroundColor.A, ForegroundColor.R, ForegroundColor.G, ForegroundColor.B));
				else if (ForegroundLinearBrush != null) return ForegroundLinearBrush.Create();
				else if (ForegroundRadialBrush != null) return ForegroundRadialBrush.Create();
				else if (ForegroundImageBrush != null) return ForegroundImageBrush.Create();
				else if (ForegroundDrawingBrush != null) return ForegroundDrawingBrush.Create();
				else return null;
			}
		}

		[PropertyGridMember(Category = "[res:]Layout/[res:]__184263195/[res:]Brushes_", DisplayName = "[res:]LinearGradient_", Expandable = true, Creatable = true)]
		[DataMember(Name = "BGLGBrush")]
		public LinearGradientBrushSettings BackgroundLinearBrush { get; set; }

		[PropertyGridMember(Category = "[res:]Layout/[res:]__184263195/[res:]Brushes_", DisplayName = "[res:]RadialGradient_", Expandable = true, Creatable = true)]
		[DataMember(Name = "BGRGBrush")]
		public RadialGradientBrushSettings BackgroundRadialBrush { get; set; }

		[PropertyGridMember(Category = "[res:]Layout/[res:]__184263195/[res:]Brushes_", DisplayName = "[res:]Image_", Expandable = true, Creatable = true)]
		[DataMember(Name = "BGImgBrush")]
		public ImageBrushProperties BackgroundImageBrush { get; set; }

		[PropertyGridMember(Category = "[res:]Layout/[res:]__184263195/[res:]Brushes_", DisplayName = "[res:]_838267625", Expandable = true, Creatable = true)]
		[DataMember(Name = "BGDrawingBrush")]
		public DrawingBrushSettings BackgroundDrawingBrush { get; set; }

		#endregion //Layout

		#region Stil

		#region Outline

		/// <summary>
		/// A non-null OutlinePen switches DrawText from plain text drawing to filling and stroking
		/// the glyph geometry.
		/// </summary>
		[PropertyGridMember(Category = "[res:]Style/[res:]Outline", DisplayName = "[res:]__1739544574", Expandable = true, Creatable = true)]
		[DataMember(Name = "OutlinePen")]
		public PenProperties OutlinePen { get; set; }

		/// <summary>
		/// When not empty, this solid color takes precedence over all the outline brush settings
		/// below.
		/// </summary>
		private System.Drawing.Color _outlineFillColor = new System.Drawing.Color();
		[PropertyGridMember(Category = "[res:]Style/[res:]Outline/[res:]Fill_", DisplayName = "[res:]__861167050", EditorKind = PropertyEditorKind.Color)]
		[DataMember(Name = "OutlineFill")]
		public System.Drawing.Color OutlineFillColor
		{
			get { return _outlineFillColor; }
			set { _outlineFillColor = value; }
		}

		[PropertyGridMember(Category = "[res:]Style/[res:]Outline/[res:]Fill_/[res:]Brushes_", DisplayName = "[res:]LinearGradient_", Expandable = true, Creatable = true)]
		[DataMember(Name = "OLLGBrush")]
		public LinearGradientBrushSettings OutlineLinearBrush { get; set; }

		[PropertyGridMember(Category = "[res:]Style/[res:]Outline/[res:]Fill_/[res:]Brushes_", DisplayName = "[res:]RadialGradient_", Expandable = true, Creatable = true)]
		[DataMember(Name = "OLRGBrush")]
		public RadialGradientBrushSettings OutlineRadialBrush { get; set; }

		[PropertyGridMember(Category = "[res:]Style/[res:]Outline/[res:]Fill_/[res:]Brushes_", DisplayName = "[res:]Image_", Expandable = true, Creatable = true)]
		[DataMember(Name = "OLImgBrush")]
		public ImageBrushProperties OutlineImageBrush { get; set; }

		[PropertyGridMember(Category = "[res:]Style/[res:]Outline/[res:]Fill_/[res:]Brushes_", DisplayName = "[res:]_838267625", Expandable = true, Creatable = true)]
		[DataMember(Name = "OLDrawingBrush")]
		public DrawingBrushSettings OutlineDrawingBrush { get; set; }

		#endregion //Outline

		#region Highlight

		/// <summary>
		/// A non-null HighlightPen makes DrawText and GetGeometry build the text's highlight box
		/// and its pen and fill.
		/// </summary>
		[PropertyGridMember(Category = "[res:]Style/[res:]Highlight", DisplayName = "[res:]__1739544574", Expandable = true, Creatable = true)]
		[DataMember(Name = "HighlightPen")]
		public PenProperties HighlightPen { get; set; }

		private System.Drawing.Color _highlightFillColor = new System.Drawing.Color();

		/// <summary>
		/// The stored key keeps the spelling "HightlightFill"; matching it is what lets existing
		/// data load into this property.
		/// </summary>
		[PropertyGridMember(Category = "[res:]Style/[res:]Highlight/[res:]Fill_", DisplayName = "[res:]__861167050", EditorKind = PropertyEditorKind.Color)]
		[DataMember(Name = "HightlightFill")]
		public System.Drawing.Color HighlightFillColor
		{
			get { return _highlightFillColor; }
			set { _highlightFillColor = value; }
		}

		[PropertyGridMember(Category = "[res:]Style/[res:]Highlight/[res:]Fill_/[res:]Brushes_", DisplayName = "[res:]LinearGradient_", Expandable = true, Creatable = true)]
		[DataMember(Name = "HLLGBrush")]
		public LinearGradientBrushSettings HighlightLinearBrush { get; set; }

		[PropertyGridMember(Category = "[res:]Style/[res:]Highlight/[res:]Fill_/[res:]Brushes_", DisplayName = "[res:]RadialGradient_", Expandable = true, Creatable = true)]
		[DataMember(Name = "HLRGBrush")]
		public RadialGradientBrushSettings HighlightRadialBrush { get; set; }

		[PropertyGridMember(Category = "[res:]Style/[res:]Highlight/[res:]Fill_/[res:]Brushes_", DisplayName = "[res:]Image_", Expandable = true, Creatable = true)]
		[DataMember(Name = "HLImgBrush")]
		public ImageBrushProperties HighlightImageBrush { get; set; }

		[PropertyGridMember(Category = "[res:]Style/[res:]Highlight/[res:]Fill_/[res:]Brushes_", DisplayName = "[res:]_838267625", Expandable = true, Creatable = true)]
		[DataMember(Name = "HLDrawingBrush")]
		public DrawingBrushSettings HighlightDrawingBrush { get; set; }

		#endregion //Highlight

		#region Effects

		[PropertyGridMember(Category = "[res:]Style/[res:]Effects", DisplayName = "[res:]DropShadow", Expandable = true, Creatable = true)]
		[DataMember(Name = "DropShadow")]
		public DropShadowEffectSettings DropShadow { get; set; }

		[PropertyGridMember(Category = "[res:]Style/[res:]Effects", DisplayName = "[res:]Bevel", Expandable = true, Creatable = true)]
		[DataMember(Name = "Bevel")]
		public BevelBitmapEffectProperties Bevel { get; set; }

		[PropertyGridMember(Category = "[res:]Style/[res:]Effects", DisplayName = "[res:]OutterGlow", Expandable = true, Creatable = true)]
		[DataMember(Name = "OutterGlow")]
		public OuterGlowEffectSettings OuterGlow { get; set; }

		/// <summary>
		/// Only the presence of DropShadow matters here: the effect returned is a new
		/// DropShadowEffect with its default settings.
		/// </summary>
		public Effect ShadowEffect
		{
			get
			{
				if (DropShadow != null) return new DropShadowEffect();
				else return null;
			}
		}
		
		public BitmapEffectGroup EffectGroup
		{
			get
			{
				// Collects each effect setting that is present, in the fixed order drop shadow,
				// bevel, outer glow.
				List<BitmapEffectProperties> effects = new List<BitmapEffectProperties>();
				if (DropShadow != null) effects.Add(DropShadow);
				if (Bevel != null) effects.Add(Bevel);
				if (OuterGlow != null) effects.Add(OuterGlow);
				if (effects.Count > 0)
				{
					BitmapEffectGroup group = new BitmapEffectGroup();
					// Children are added by ascending Order. OrderBy is a stable sort, so equal
					// Order values keep the collection order above. For example, Bevel Order 0 and
					// DropShadow Order 1 put the bevel first.
					foreach (BitmapEffectProperties eff in effects.OrderBy(d => d.Order)) group.Children.Add(eff.Create());
					return group;
				}
				else return null;
			}
		}

		#endregion //Effects

		#region Transform

		#region Group

		/// <summary>
		/// Builds a new group on each read, or null when no transform is set.
		/// </summary>
		public TransformGroup CombinedTransform
		{
			get
			{
				List<TransformParams> transforms = new List<TransformParams>();
				if (Rotate != null) transforms.Add(Rotate);
				if (Scale != null) transforms.Add(Scale);
				if (Translate != null) transforms.Add(Translate);
				if (Skew != null) transforms.Add(Skew);
				if (Matrix != null) transforms.Add(Matrix);
				if (transforms.Count > 0)
				{
					var group = new TransformGroup();
					// A TransformGroup applies its children in sequence, so Order decides the
					// result. For example, Scale Order 0 and Translate Order 1 scale first and
					// then move by the plain offset. Swapping them scales the offset too. Equal
					// Order values keep the order Rotate, Scale, Translate, Skew, Matrix.
					foreach (var tf in transforms.OrderBy(d => d.Order)) group.Children.Add(tf.Create());
					return group;
				}
				else return null;
			}
		}

		[PropertyGridMember(Category = "[res:]Transform_/[res:]Group_", DisplayName = "[res:]Rotate", Expandable = true, Creatable = true)]
		[DataMember(Name = "Rotate")]
		public RotationTransformParams Rotate { get; set; }

		[PropertyGridMember(Category = "[res:]Transform_/[res:]Group_", DisplayName = "[res:]Scale", Expandable = true, Creatable = true)]
		[DataMember(Name = "Scale")]
		public ScaleTransformParams Scale { get; set; }

		[PropertyGridMember(Category = "[res:]Transform_/[res:]Group_", DisplayName = "[res:]__108649467", Expandable = true, Creatable = true)]
		[DataMember(Name = "Translate")]
		public TranslateTransformParams Translate { get; set; }

		[PropertyGridMember(Category = "[res:]Transform_/[res:]Group_", DisplayName = "[res:]Skew", Expandable = true, Creatable = true)]
		[DataMember(Name = "Skew")]
		public SkewTransformSettings Skew { get; set; }

		[PropertyGridMember(Category = "[res:]Transform_/[res:]Group_", DisplayName = "[res:]Matrix", Expandable = true, Creatable = true)]
		[DataMember(Name = "Matrix")]
		public MatrixSettings Matrix { get; set; }

		#endregion //Group

		#endregion //Transform

		#region actual position

		/// <summary>
		/// Null means no stored coordinate.
		/// </summary>
		[PropertyGridMember(Category = "[res:]Layer/[res:]Position", DisplayName = "[res:]Coordinate")]
		[DataMember(Name = "Position")]
		public Point? Position { get; set; }

		#endregion // actual position

		#region Картинка

		/// <summary>
		/// Parsed cache for ViewBox; only ViewBoxText is serialized.
		/// </summary>
		private Int32Rect? _viewBox = null;
		public Int32Rect? ViewBox
		{
			get
			{
				// Parses ViewBoxText with Int32RectConverter on first read, for example
				// "0,0,10,20" gives X 0, Y 0, width 10, height 20.
				if (!string.IsNullOrEmpty(ViewBoxText) && _viewBox == null)
				{
					Int32RectConverter converter = new Int32RectConverter();
					_viewBox = (Int32Rect)converter.ConvertFromString(ViewBoxText);
				}
				return _viewBox;
			}
			set
			{
				// The cache and the text are set together, and null clears the text.
				_viewBox = value;
				if (value != null)
				{
					Int32RectConverter converter = new System.Windows.Int32RectConverter();
					ViewBoxText = converter.ConvertToString(value.Value);
				}
				else ViewBoxText = null;
			}
		}
		[DataMember(Name = "ViewBoxExpr")]
		public string ViewBoxText { get; set; }

		#endregion

		#endregion

		[DataMember(Name = "Text")]
		public string Text { get; set; }

		/// <summary>
		/// Has no DataMember, so it is not persisted, but Clone still copies the reference.
		/// </summary>
		public ImageSource Source { get; set; }

		/// <summary>
		/// Working state shared by the drawing methods. Each call overwrites these fields, so they
		/// describe only the latest DrawText, GetGeometry or LayoutText call.
		/// </summary>
		protected Typeface Typeface = null;

		/// <summary>
		/// Brush used to paint plain text. It is kept between calls so that an unchanged solid
		/// foreground color reuses the same brush.
		/// </summary>
		protected Brush ActiveFillBrush = null;
		protected Brush OutlineBrush = null;

		protected System.Windows.Media.Brush OutlineFillBrush = null;
		protected System.Windows.Media.Brush HighlightPenBrush = null;
		protected System.Windows.Media.Brush HighlightBrush = null;
		/// <summary>
		/// Colors of the solid brushes last created. The pen brush checks compare against
		/// CachedOutlineColor and CachedHighlightPenColor to decide whether to rebuild.
		/// </summary>
		protected System.Windows.Media.Color CachedForegroundColor, CachedOutlineColor, CachedOutlineFillColor, CachedHighlightPenColor, CachedHighlightFillColor;





		public override string DisplayName
		{
			get { return Documents.Properties.Resources.__1018659493; }
		}

		/// <summary>
		/// Always creates a TextStyle. A subclass must override Clone to get its own type back, and
		/// can extend CopyTo for its extra members.
		/// </summary>
		public override SettingsBase Clone()
		{
			TextStyle copy = new TextStyle();
			CopyTo(copy);
			return copy;
		}

		/// <summary>
		/// Copies settings only, not the protected drawing caches, which the next draw call
		/// rebuilds. Reference-typed settings (brush settings, pens, effects, transforms,
		/// TextDecorations) end up shared between the two instances. Setting FontFamily before
		/// FontFamilyName, and ViewBox before ViewBoxText, leaves each cache and its text in step.
		/// </summary>
		protected virtual void CopyTo(TextStyle s)
		{

			s.FontFamily = FontFamily;
			s.FontFamilyName = FontFamilyName;
			s.FontStyle = FontStyle;
			s.FontWeight = FontWeight;
			s.FontStretch = FontStretch;
			s.FontSize = FontSize;
			s.TextDecorations = TextDecorations;
			s.ForegroundColor = ForegroundColor;
			s.ForegroundLinearBrush = ForegroundLinearBrush;
			s.ForegroundRadialBrush = ForegroundRadialBrush;
			s.ForegroundImageBrush = ForegroundImageBrush;
			s.ForegroundDrawingBrush = ForegroundDrawingBrush;
			s.BackgroundColor = BackgroundColor;
			s.BackgroundLinearBrush = BackgroundLinearBrush;
			s.BackgroundRadialBrush = BackgroundRadialBrush;
			s.BackgroundImageBrush = BackgroundImageBrush;
			s.BackgroundDrawingBrush = BackgroundDrawingBrush;
			s.OutlinePen = OutlinePen;
			s.OutlineFillColor = OutlineFillColor;
			s.OutlineLinearBrush = OutlineLinearBrush;
			s.OutlineRadialBrush = OutlineRadialBrush;
			s.OutlineImageBrush = OutlineImageBrush;
			s.OutlineDrawingBrush = OutlineDrawingBrush;
			s.HighlightPen = HighlightPen;
			s.HighlightFillColor = HighlightFillColor;
			s.HighlightLinearBrush = HighlightLinearBrush;
			s.HighlightRadialBrush = HighlightRadialBrush;
			s.HighlightImageBrush = HighlightImageBrush;
			s.HighlightDrawingBrush = HighlightDrawingBrush;
			s.DropShadow = DropShadow;
			s.Bevel = Bevel;
			s.OuterGlow = OuterGlow;
			s.Rotate = Rotate;
			s.Scale = Scale;
			s.Translate = Translate;
			s.Skew = Skew;
			s.Matrix = Matrix;
			s.Position = Position;
			s.ViewBox = ViewBox;
			s.ViewBoxText = ViewBoxText;
			s.Text = Text;
			s.Source = Source;
		}

		#region simple methods

		/// <summary>
		/// Draws the text at (0,0) with no offset, at FontSize or 25 when none is set.
		/// </summary>
		public DrawingVisual RenderVisual(string text)
		{
			DrawingVisual visual = new DrawingVisual();
			DrawingContext context = visual.RenderOpen();
			DrawText(context, text, new Point(), null, FontSize ?? 25.0d);
			context.Close();
			// The context is closed first, so the visual's content is complete. Empty text gives
			// null, and only non-empty text gets the transform and the shadow effect.
			if (!string.IsNullOrEmpty(text))
			{
				visual.Transform = CombinedTransform;
				visual.Effect = ShadowEffect;
				return visual;
			}
			else return null;
		}

		/// <summary>
		/// Measures text one character at a time and returns one FormattedText per character. The
		/// out width is the sum of their widths, trailing whitespace included.
		/// </summary>
		protected List<FormattedText> LayoutText(string text, double fontSize, out double width)
		{

			// With no family set, the typeface falls back to Times New Roman and ignores
			// FontStyle, FontWeight and FontStretch. Otherwise each missing one defaults to
			// Normal.
			if (FontFamily == null) Typeface = new Typeface("Times New Roman");
			else
			{
				Typeface = new Typeface(FontFamily, 
					FontStyle ?? FontStyles.Normal, 
					FontWeight ?? FontWeights.Normal, FontStretch ?? FontStretches.Normal);
			}
			System.Windows.Media.Color color;
			// With no foreground color, the first brush setting present is used, and plain black
			// when none is.
			if (ForegroundColor.IsEmpty)
			{
				if (ForegroundLinearBrush != null) ActiveFillBrush = ForegroundLinearBrush.Create();
				else if (ForegroundRadialBrush != null) ActiveFillBrush = ForegroundRadialBrush.Create();
				else if (ForegroundImageBrush != null) ActiveFillBrush = ForegroundImageBrush.Create();
				else if (ForegroundDrawingBrush != null) ActiveFillBrush = ForegroundDrawingBrush.Create();
				else ActiveFillBrush = new SolidColorBrush(System.Windows.Media.Colors.Black);
			}
			else
			{
				color = System.Windows.Media.Color.FromArgb(ForegroundColor.A, ForegroundColor.R, ForegroundColor.G, ForegroundColor.B);
				// Keeps the existing brush when it is already solid with the same color. Colors
				// are compared through their "#AARRGGBB" strings, so only a real color change
				// creates a new brush.
				if (!(ActiveFillBrush is SolidColorBrush) || color.ToString() != ((SolidColorBrush)ActiveFillBrush).Color.ToString())
				{
					CachedForegroundColor = color;
					ActiveFillBrush = new SolidColorBrush(color);
				}
			}
			List<FormattedText> result = new List<FormattedText>();
			width = 0.0d;
			// Each character is formatted on its own, so spacing between adjacent glyphs is not
			// measured as a pair. For "ab" the width is the width of "a" plus the width of "b",
			// and the list holds two entries.
			foreach (char ch in text)
			{
				var formatted = new FormattedText(ch.ToString(), CultureInfo.InvariantCulture, FlowDirection.LeftToRight, Typeface, fontSize, ActiveFillBrush);
				result.Add(formatted);
				width += formatted.WidthIncludingTrailingWhitespace;
			}
			return result;
		}

		#endregion //simple methods

		#region managed режим

		/// <summary>
		/// Draws in layers: the optional highlight box first, then the text, either plain or as an
		/// outlined geometry. It builds the typeface and brushes the same way LayoutText does.
		/// </summary>
		public virtual void DrawText(System.Windows.Media.DrawingContext context, string text, System.Windows.Point origin, double[] offset, double fontSize)
		{
			if (FontFamily == null) Typeface = new Typeface("Times New Roman");
			else
			{
				Typeface = new Typeface(FontFamily, 
					FontStyle ?? FontStyles.Normal, 
					FontWeight ?? FontWeights.Normal, FontStretch ?? FontStretches.Normal);
			}
			System.Windows.Media.Color color;
			if (ForegroundColor.IsEmpty)
			{
				if (ForegroundLinearBrush != null) ActiveFillBrush = ForegroundLinearBrush.Create();
				else if (ForegroundRadialBrush != null) ActiveFillBrush = ForegroundRadialBrush.Create();
				else if (ForegroundImageBrush != null) ActiveFillBrush = ForegroundImageBrush.Create();
				else if (ForegroundDrawingBrush != null) ActiveFillBrush = ForegroundDrawingBrush.Create();
				else ActiveFillBrush = new SolidColorBrush(System.Windows.Media.Colors.Black);
			}
			else
			{
				color = System.Windows.Media.Color.FromArgb(ForegroundColor.A, ForegroundColor.R, ForegroundColor.G, ForegroundColor.B);
				if (!(ActiveFillBrush is SolidColorBrush) || color.ToString() != ((SolidColorBrush)ActiveFillBrush).Color.ToString())
				{
					CachedForegroundColor = color;
					ActiveFillBrush = new SolidColorBrush(color);
				}
			}
			FormattedText formatted = new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, Typeface, fontSize, ActiveFillBrush);
			// Offset is a fraction of the text's measured size. With a width of 100, a height of
			// 30 and an offset of {-0.5, -1}, the origin moves 50 left and 30 up. Arrays of any
			// other length are ignored. Origin is a struct parameter, so the caller's point does
			// not change.
			if(offset != null && offset.Length == 2)
			{
				origin.X += offset[0] * formatted.Width;
				origin.Y += offset[1] * formatted.Height;
			}
			// Decorations are applied before any drawing or geometry call so that they take part
			// in both.
			if (TextDecorations.Count > 0) formatted.SetTextDecorations(DecorationCollection);
			Geometry geometry;
			Pen pen;
			// The highlight is drawn before the text so the glyphs paint over it.
			if (HighlightPen != null)
			{
				geometry = formatted.BuildHighlightGeometry(origin);

				color = System.Windows.Media.Color.FromArgb(HighlightFillColor.A, HighlightFillColor.R, HighlightFillColor.G, HighlightFillColor.B);
				// A non-empty fill color wins over the brush settings. When no fill is set at all,
				// HighlightBrush keeps whatever value it held from an earlier call.
				if (!HighlightFillColor.IsEmpty)
				{
					if (!(HighlightBrush is SolidColorBrush) || color.ToString() != ((SolidColorBrush)HighlightBrush).Color.ToString())
					{
						HighlightBrush = new SolidColorBrush(color);
						CachedHighlightFillColor = color;
					}
				}
				else if (HighlightLinearBrush != null) HighlightBrush = HighlightLinearBrush.Create();
				else if (HighlightRadialBrush != null) HighlightBrush = HighlightRadialBrush.Create();
				else if (HighlightImageBrush != null) HighlightBrush = HighlightImageBrush.Create();
				else if (HighlightDrawingBrush != null) HighlightBrush = HighlightDrawingBrush.Create();
				// HighlightPen.Brush is read as a System.Drawing.Color. When it is empty,
				// HighlightPenBrush keeps its earlier value, which may be null.
				color = System.Windows.Media.Color.FromArgb(HighlightPen.Brush.A, HighlightPen.Brush.R, HighlightPen.Brush.G, HighlightPen.Brush.B);
				if (!HighlightPen.Brush.IsEmpty)
				{
					if (HighlightPenBrush == null || CachedHighlightPenColor.ToString() != color.ToString())
					{
						HighlightPenBrush = new SolidColorBrush(color);
						CachedHighlightPenColor = color;
					}
				}
				// Thickness defaults to 1 when the pen settings leave it unset.
				pen = new Pen(HighlightPenBrush, HighlightPen.Thickness.HasValue ? HighlightPen.Thickness.Value : 1.0d);
				// Update runs after the brush and thickness are set, so anything it changes on the
				// pen overrides those constructor values.
				HighlightPen.Update(pen);
				context.DrawGeometry(HighlightBrush, pen, geometry);
			}
			// Without an outline pen the text is drawn directly with ActiveFillBrush.
			if (OutlinePen == null) context.DrawText(formatted, origin);
			else
			{
				// In outline mode the glyphs become geometry and are filled with OutlineFillBrush,
				// not with the foreground brush.
				geometry = formatted.BuildGeometry(origin);

				color = System.Windows.Media.Color.FromArgb(OutlineFillColor.A, OutlineFillColor.R, OutlineFillColor.G, OutlineFillColor.B);
				// Same precedence as the highlight: a solid color first, then the first brush
				// setting present, otherwise the previous OutlineFillBrush stays.
				if (!OutlineFillColor.IsEmpty)
				{
					if (!(OutlineFillBrush is SolidColorBrush) || color.ToString() != ((SolidColorBrush)OutlineFillBrush).Color.ToString())
					{
						OutlineFillBrush = new SolidColorBrush(color);
						CachedOutlineFillColor = color;
					}
				}
				else if (OutlineLinearBrush != null) OutlineFillBrush = OutlineLinearBrush.Create();
				else if (OutlineRadialBrush != null) OutlineFillBrush = OutlineRadialBrush.Create();
				else if (OutlineImageBrush != null) OutlineFillBrush = OutlineImageBrush.Create();
				else if (OutlineDrawingBrush != null) OutlineFillBrush = OutlineDrawingBrush.Create();

				color = System.Windows.Media.Color.FromArgb(OutlinePen.Brush.A, OutlinePen.Brush.R, OutlinePen.Brush.G, OutlinePen.Brush.B);
				if (!OutlinePen.Brush.IsEmpty)
				{
					// Rebuilds the outline pen brush only when there is none yet or the cached
					// color string differs.
					if (OutlineBrush == null || CachedOutlineColor.ToString() != color.ToString())
					{
						OutlineBrush = new SolidColorBrush(color);
						CachedOutlineColor = color;
					}
				}
				pen = new Pen(OutlineBrush, OutlinePen.Thickness.HasValue ? OutlinePen.Thickness.Value : 1.0d);
				OutlinePen.Update(pen);
				context.DrawGeometry(OutlineFillBrush, pen, geometry);
			}
		}

		/// <summary>
		/// Computes the same typeface, brushes and pens as DrawText and leaves them in the
		/// protected fields. Instead of drawing, it returns geometry. Its default fontSize of 25
		/// matches the fallback in RenderVisual.
		/// </summary>
		public virtual Geometry GetGeometry(
			string text, 
			Point origin, 
			double? width = null,
			double[] offset = null, 
			double fontSize = 25.0d)
		{
			if (FontFamily == null) Typeface = new Typeface("Times New Roman");
			else
			{
				Typeface = new Typeface(FontFamily, 
					FontStyle ?? FontStyles.Normal, 
					FontWeight ?? FontWeights.Normal, FontStretch ?? FontStretches.Normal);
			}
			Geometry geometry;
			System.Windows.Media.Color color;
			if (ForegroundColor.IsEmpty)
			{
				if (ForegroundLinearBrush != null) ActiveFillBrush = ForegroundLinearBrush.Create();
				else if (ForegroundRadialBrush != null) ActiveFillBrush = ForegroundRadialBrush.Create();
				else if (ForegroundImageBrush != null) ActiveFillBrush = ForegroundImageBrush.Create();
				else if (ForegroundDrawingBrush != null) ActiveFillBrush = ForegroundDrawingBrush.Create();
				else ActiveFillBrush = new SolidColorBrush(System.Windows.Media.Colors.Black);
			}
			else
			{
				color = System.Windows.Media.Color.FromArgb(ForegroundColor.A, ForegroundColor.R, ForegroundColor.G, ForegroundColor.B);
				if (!(ActiveFillBrush is SolidColorBrush) || color.ToString() != ((SolidColorBrush)ActiveFillBrush).Color.ToString())
				{
					CachedForegroundColor = color;
					ActiveFillBrush = new SolidColorBrush(color);
				}
			}

			FormattedText formatted = new FormattedText(text, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, Typeface, fontSize, ActiveFillBrush);
			// Offsets are applied exactly as in DrawText: a two-element array scaled by the
			// formatted width and height.
			if (offset != null && offset.Length == 2)
			{
				origin.X += offset[0] * formatted.Width;
				origin.Y += offset[1] * formatted.Height;
			}
			if (TextDecorations.Count > 0) formatted.SetTextDecorations(DecorationCollection);
			Pen pen;
			if (HighlightPen != null)
			{
				geometry = formatted.BuildHighlightGeometry(origin);

				color = System.Windows.Media.Color.FromArgb(HighlightFillColor.A, HighlightFillColor.R, HighlightFillColor.G, HighlightFillColor.B);
				if (!HighlightFillColor.IsEmpty)
				{
					if (!(HighlightBrush is SolidColorBrush) || color.ToString() != ((SolidColorBrush)HighlightBrush).Color.ToString())
					{
						HighlightBrush = new SolidColorBrush(color);
						CachedHighlightFillColor = color;
					}
				}
				else if (HighlightLinearBrush != null) HighlightBrush = HighlightLinearBrush.Create();
				else if (HighlightRadialBrush != null) HighlightBrush = HighlightRadialBrush.Create();
				else if (HighlightImageBrush != null) HighlightBrush = HighlightImageBrush.Create();
				else if (HighlightDrawingBrush != null) HighlightBrush = HighlightDrawingBrush.Create();
				color = System.Windows.Media.Color.FromArgb(HighlightPen.Brush.A, HighlightPen.Brush.R, HighlightPen.Brush.G, HighlightPen.Brush.B);
				if (!HighlightPen.Brush.IsEmpty)
				{
					if (HighlightPenBrush == null || CachedHighlightPenColor.ToString() != color.ToString())
					{
						HighlightPenBrush = new SolidColorBrush(color);
						CachedHighlightPenColor = color;
					}
				}
				pen = new Pen(HighlightPenBrush, HighlightPen.Thickness.HasValue ? HighlightPen.Thickness.Value : 1.0d);
				HighlightPen.Update(pen);
			}
			// Both branches end with BuildGeometry, so the returned geometry is the glyph outline
			// at the shifted origin, decorations included.
			if (OutlinePen == null) geometry = formatted.BuildGeometry(origin);
			else
			{
				geometry = formatted.BuildGeometry(origin);

				color = System.Windows.Media.Color.FromArgb(OutlineFillColor.A, OutlineFillColor.R, OutlineFillColor.G, OutlineFillColor.B);
				if (!OutlineFillColor.IsEmpty)
				{
					if (!(OutlineFillBrush is SolidColorBrush) || color.ToString() != ((SolidColorBrush)OutlineFillBrush).Color.ToString())
					{
						OutlineFillBrush = new SolidColorBrush(color);
						CachedOutlineFillColor = color;
					}
				}
				else if (OutlineLinearBrush != null) OutlineFillBrush = OutlineLinearBrush.Create();
				else if (OutlineRadialBrush != null) OutlineFillBrush = OutlineRadialBrush.Create();
				else if (OutlineImageBrush != null) OutlineFillBrush = OutlineImageBrush.Create();
				else if (OutlineDrawingBrush != null) OutlineFillBrush = OutlineDrawingBrush.Create();

				color = System.Windows.Media.Color.FromArgb(OutlinePen.Brush.A, OutlinePen.Brush.R, OutlinePen.Brush.G, OutlinePen.Brush.B);
				if (!OutlinePen.Brush.IsEmpty)
				{
					if (OutlineBrush == null || CachedOutlineColor.ToString() != color.ToString())
					{
						OutlineBrush = new SolidColorBrush(color);
						CachedOutlineColor = color;
					}
				}
				pen = new Pen(OutlineBrush, OutlinePen.Thickness.HasValue ? OutlinePen.Thickness.Value : 1.0d);
				// The pen is configured here only as a side effect. The returned geometry carries
				// no pen or brush.
				OutlinePen.Update(pen);
			}
			return geometry;
		}

		#endregion //managed режим
	}
}
