/*
 * Holds data-contract settings objects that a property grid edits and that are then applied to WPF
 * brushes, path segments and transforms, along with document block settings that can be copied and
 * compared. Most values are nullable, and null means "not set". The builders and updaters (Update,
 * Create) assign only the values that are set, so the WPF object keeps its own default or current
 * value for the rest; RotationTransformParams.Create is the exception and writes every value.
 * Clone and CreateCopy give each copy its own collections and nested settings objects instead of
 * sharing the source's references. DescriptivePropertySheet bundles a style id, a description, a
 * node type and one property container so they can be serialized and copied as a unit.
 */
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
    /// Each listed type is registered with the data contract serializer, so an instance of it can
    /// be read back where a member is declared with a base type, as the Properties member may hold.
    /// </summary>
    [KnownType(typeof(ArticleSettings))]
    [KnownType(typeof(ParagraphSettings))]
    [KnownType(typeof(ColumnSettings))]
    [KnownType(typeof(AbstractSettings))]
    [KnownType(typeof(XNameSpaceSettings))]
    [KnownType(typeof(AnchoredBlockSettings))]
    [KnownType(typeof(TableCellSettings))]
    [KnownType(typeof(TableSettings))]
    [KnownType(typeof(CellParagraphSettings))]
    [KnownType(typeof(SectionSettings))]
    [KnownType(typeof(IdParagraphSettings))]
    [KnownType(typeof(ContentPartSettings))]
    [KnownType(typeof(BlockSettings))]
    [KnownType(typeof(AuthorSettings))]
    [KnownType(typeof(FigureSettings))]
    [KnownType(typeof(RowSettings))]
    [KnownType(typeof(BlockContainerSettings))]
    [KnownType(typeof(FloaterSettings))]
    [KnownType(typeof(DocumentSettings))]
    [KnownType(typeof(CategorySettings))]
    [KnownType(typeof(ContentSettings))]
    [KnownType(typeof(ListItemSettings))]
    [KnownType(typeof(SpanSettings))]
    [KnownType(typeof(ListSettings))]
    [KnownType(typeof(RunSettings))]
    [KnownType(typeof(HyperlinkSettings))]
    [KnownType(typeof(InlineSettings))]
    [KnownType(typeof(InlineUIContainerSettings))]
    [DataContract(Name = "DescriptivePropertySheet")]
    public class DescriptivePropertySheet
    {
        /// <summary>
        /// The initializer only applies to sheets built with new. The data contract serializer runs
        /// no constructors or field initializers, so a deserialized sheet that has no NodeType
        /// element holds the enum's zero value instead.
        /// </summary>
        private GarreLix.Documents.Models.DocumentNodeType nodeType = GarreLix.Documents.Models.DocumentNodeType.Unknown;
        

		
        private string styleId;
		/// <summary>
		/// Stylesheet/template identifier
		/// </summary>
        [DataMember(Name = "StyleID")]
        public string StyleId
        {
            get { return styleId; }
            set { styleId = value; }
        }

        private string description;
		/// <summary>
		/// UIControl descriptive label
		/// </summary>
        [DataMember(Name = "Description")]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

		/// <summary>
		/// Object identification enumeration value
		/// </summary>
        [DataMember(Name = "NodeType")]
        public GarreLix.Documents.Models.DocumentNodeType NodeType
        {
            get { return nodeType; }
            set { nodeType = value; }
        }
        
        /// <summary>
        /// May be null; Clone checks for that before copying.
        /// </summary>
        private GarreLix.UIControls.PropertyContainer properties;
		/// <summary>
		/// Properties shared by all elements
		/// </summary>
        [DataMember(Name = "Properties")]
        public GarreLix.UIControls.PropertyContainer Properties
        {
            get { return properties; }
            set { properties = value; }
        }

		/// <summary>
		/// Create and return a copy
		/// </summary>
        public DescriptivePropertySheet Clone()
		{
			// Strings and the enum value are assigned directly, because strings are immutable and
			// the enum is a value type, so sharing them is harmless.
			DescriptivePropertySheet d = new DescriptivePropertySheet();
            
			d.StyleId = StyleId;
            d.NodeType = NodeType;
            d.Description = Description;

			// A null container stays null in the copy. Otherwise the copy gets the result of
			// Properties.Clone rather than the same reference.
			if(Properties!=null)
        		d.Properties = Properties.Clone();
        
        	return d;
		}
	}

    /// <summary>
    /// Properties for all types of tile brushes
    /// </summary>
    [DataContract(Name = "TileBrushProperties")]
    [PropertyGridExpand]
    public abstract class TileBrushSettings : BrushSettings2
    {
        /// <summary>
        /// Every field starts unset (null). Update only pushes the set ones onto a brush, so unset
        /// ones leave the brush's current values alone.
        /// </summary>
        private BrushMappingMode? viewportUnits = null;
        private BrushMappingMode? viewboxUnits = null;
        private RectValue viewport = null;
        private RectValue viewbox = null;
        private Stretch? stretch = null;
        private TileMode? tileMode = null;
        private AlignmentX? alignmentX = null;
        private AlignmentY? alignmentY = null;
        
        public override string DisplayName
        {
            get { return Properties.Resources.__210549631; }
        }

        [DataMember(Name = "ViewportUnits")]
        [PropertyGridMember(Category = "[res:]TileBrush_", DisplayName = "[res:]_1010729248", SelectionList = "Absolute,RelativeToBoundingBox")]
        public BrushMappingMode? ViewportUnits
        {
            get { return viewportUnits; }
            set { viewportUnits = value; }
        }
        
        [DataMember(Name = "ViewboxUnits")]
        [PropertyGridMember(Category = "[res:]TileBrush_", DisplayName = "[res:]_1417227190", SelectionList = "Absolute,RelativeToBoundingBox")]
        public BrushMappingMode? ViewboxUnits
        {
            get { return viewboxUnits; }
            set { viewboxUnits = value; }
        }

        [DataMember(Name = "Viewport")]
        [PropertyGridMember(Category = "[res:]TileBrush_", DisplayName = "[res:]_377034410", Expandable = true, AllowNull = true)]
        public RectValue Viewport
        {
            get { return viewport; }
            set { viewport = value; }
        }
        
        [DataMember(Name = "Viewbox")]
        [PropertyGridMember(Category = "[res:]TileBrush_", DisplayName = "[res:]_988515386", Expandable = true, AllowNull = true)]
        public RectValue Viewbox
        {
            get { return viewbox; }
            set { viewbox = value; }
        }
 
        [DataMember(Name = "Stretch")]
        [PropertyGridMember(Category = "[res:]TileBrush_", DisplayName = "[res:]_1988025436", SelectionList = "None,Fill,Uniform,UniformToFill")]
        public Stretch? Stretch
        {
            get { return stretch; }
            set { stretch = value; }
        }

        [DataMember(Name = "TileMode")]
        [PropertyGridMember(Category = "[res:]TileBrush_", DisplayName = "[res:]__510469090", SelectionList = "None,FlipX,FlipY,FlipXY,Tile")]
        public TileMode? TileMode
        {
            get { return tileMode; }
            set { tileMode = value; }
        }

        [DataMember(Name = "AlignmentX")]
        [PropertyGridMember(Category = "[res:]TileBrush_", DisplayName = "[res:]_683041042", SelectionList = "Left,Center,Right")]
        public AlignmentX? AlignmentX
        {
            get { return alignmentX; }
            set { alignmentX = value; }
        }

        [DataMember(Name = "AlignmentY")]
        [PropertyGridMember(Category = "[res:]TileBrush_", DisplayName = "[res:]__204186842", SelectionList = "Top,Center,Bottom")]
        public AlignmentY? AlignmentY
        {
            get { return alignmentY; }
            set { alignmentY = value; }
        }

		/// <summary>
		/// Overrides and populates brush properties
		/// </summary>
		/// <param name="targetBrush">Brush to be edited</param>
        public override void Update(Brush targetBrush)
        {
            // The base class's updates run first, then the tile-specific values are layered on
            // top.
            base.Update(targetBrush);

            // A brush that is not a TileBrush gets only the base class's updates; every property
            // below is ignored for it.
            if (targetBrush is TileBrush)
            {
            	TileBrush brush = targetBrush as TileBrush;

                // Each check skips unset values. For example, with only Stretch = Uniform set,
                // Update changes brush.Stretch and leaves viewport, viewbox, tiling and alignment
                // as they were.
                if (ViewportUnits.HasValue)
            		brush.ViewportUnits = ViewportUnits.Value;
            		
                if (ViewboxUnits.HasValue)
            		brush.ViewboxUnits = ViewboxUnits.Value;
            		
            	// A set Viewport or Viewbox is turned into a Rect through RectValue.Create on
            	// every Update call.
            	if(Viewport!=null)
            		brush.Viewport = Viewport.Create();	
            	
            	if(Viewbox!=null)
            		brush.Viewbox = Viewbox.Create();
            		
            	if (Stretch.HasValue)
            		brush.Stretch = Stretch.Value;
            		
            	if (TileMode.HasValue)
            		brush.TileMode = TileMode.Value;
            		
            	if (AlignmentX.HasValue)
            		brush.AlignmentX = AlignmentX.Value;
            		
            	if (AlignmentY.HasValue)
            		brush.AlignmentY = AlignmentY.Value;
            }
        }
    }

    /// <summary>
    /// Property object for the BitmapEffect class
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "BitmapEffectProperties")]
    public abstract class EffectSettings : PropertyContainer
    {
        /// <summary>
        /// Each concrete effect setting builds its own BitmapEffect from its values.
        /// </summary>
        public abstract BitmapEffect Create();

        /// <summary>
        /// Null means no order was given. In this class the value is only stored, serialized and
        /// shown in the grid; nothing here sorts by it.
        /// </summary>
        private int? order = null;
		/// <summary>
		/// Order in which effects will be applied
		/// </summary>
        [DataMember(Name = "Order")]
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]_302858859")]
        public int? Order
		{
			get { return order; }
			set { order = value; }
		}
	}

    /// <summary>
    /// Properties for LineSegment class
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "LineSegmentProperties")]
    public class LineSegmentSettings : PathSegmentSettings
    {
        private Point? point = null;

        public override string DisplayName
        {
            get { return Properties.Resources._647764974; }
        }

        [DataMember(Name = "Point")]
        [PropertyGridMember(Category = "[res:]Layout", DisplayName = "[res:]Point")]
        public Point? Point
        {
            get { return point; }
            set { point = value; }
        }

        /// <summary>
        /// Point is a nullable struct, so plain assignment copies it. IsStroked and IsSmoothJoin
        /// are inherited values, copied so the clone matches the source fully.
        /// </summary>
        public override PropertyContainer Clone()
        {
			return new LineSegmentSettings()
			{
				Point = Point,
				IsStroked = IsStroked,
				IsSmoothJoin = IsSmoothJoin
			};
		}
		
        /// <summary>
        /// An unset Point leaves the new LineSegment at its default point. Only the end point is
        /// applied here.
        /// </summary>
        public override PathSegment Create()
        {
        	System.Windows.Media.LineSegment segment = new System.Windows.Media.LineSegment();
        
        	if(Point.HasValue)
        		segment.Point = Point.Value;
        
        	return segment;
        }
    }

	/// <summary>
	/// Document category object
	/// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "CategorySettings")]
    public class CategorySettings : BlockSettings
    {
        /// <summary>
        /// Created lazily by the Title getter.
        /// </summary>
        private BlockSettings title = null;

        public override string DisplayName
        {
            get { return Properties.Resources.Category; }
        }

		/// <summary>
		/// Text formatting properties for the heading section
		/// </summary>
        [PropertyGridMember(Category = "[res:]Title/[res:]Style", DisplayName = "[res:]Style")]
        [DataMember(Name = "Title")]
        public BlockSettings Title
        {
            // The getter never returns null: the first read of an unset title stores and returns
            // an empty BlockSettings. So merely comparing or copying a category creates a title
            // object.
            get
            {
            	if(title==null)
            		title = new BlockSettings();
            		
            	return title;
            }
			set { title = value; }
        }

		/// <summary>
		/// Equality comparer
		/// </summary>
		/// <param name="other">Object to compare with this instance</param>
		/// <returns>True if other equals this instance</returns>
        public override bool IsEqualTo(DocumentSettings other)
		{
			// The base comparison runs first, and the type test rejects any other DocumentSettings
			// subclass.
			if(!base.IsEqualTo(other) || !(other is CategorySettings))
				return false;
				
			// Both Title reads may create empty titles, so two categories without titles compare
			// as two empty BlockSettings.
			return Title.IsEqualTo((other as CategorySettings).Title);
		}
		
		/// <summary>
		/// Create and return a copy
		/// </summary>
		/// <returns>Duplicated object</returns>
		public override DocumentSettings CreateCopy()
		{
			// Copying goes through Clone(this), so CreateCopy and Clone share one copy path.
			CategorySettings clone = new CategorySettings();
			clone.Clone(this);
			return clone;
		}
	
		/// <summary>
		/// Populates this instance with properties of another
		/// </summary>
		/// <param name="source">Values to copy from</param>
		public override void Clone(DocumentSettings source)
		{
			// The base part is copied first. If the source is not a CategorySettings, only that
			// base part is taken and this instance's title stays as it was.
			base.Clone(source);
			
			if(source is CategorySettings)
			{
				CategorySettings clone = source as CategorySettings;
				// A new BlockSettings is filled from the source title, so the copy does not share
				// the title object with the source. Reading clone.Title may first create an empty
				// title on the source.
				BlockSettings title = new BlockSettings();
				title.Clone(clone.Title);
				Title = title;
			}
		}

		/// <summary>
		/// Writes the object's properties in CSS format to the specified StreamWriter
		/// </summary>
		/// <param name="writer">Stream to write CSS data to</param>
		/// <param name="appliedKeys">Keys of applied CSS properties</param>
        public override void WriteTo(TextWriter writer, Dictionary<string, bool> appliedKeys)
		{
        	// Only the base output is written; the Title settings are not emitted by this
        	// override.
        	base.WriteTo(writer, appliedKeys);
        }
	}

    /// <summary>
    /// Abstract base class for TransformParams property sheets
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "TransformParams")]
    public abstract class TransformParams : GarreLix.UIControls.PropertyContainer
    {
        /// <summary>
        /// Each concrete transform setting builds its own Transform from its values.
        /// </summary>
        public abstract System.Windows.Media.Transform Create();

        /// <summary>
        /// Null means no order was given. This class only stores and serializes the value and does
        /// not sort by it.
        /// </summary>
        private int? order = null;
		/// <summary>
		/// Order in which transforms will be applied
		/// </summary>
        [DataMember(Name = "Order")]
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]_302858859")]
        public int? Order
		{
			get { return order; }
			set { order = value; }
		}
	}  
	
    /// <summary>
    /// Properties for PolyLineSegment class
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "PolyLineSegmentProperties")]
    public class PolyLineSegmentSettings : PathSegmentSettings
    {
        private PointCollection points = null;
        
        public override string DisplayName
        {
            get { return Properties.Resources.__228475294; }
        }

        [DataMember(Name = "Points")]
        [PropertyGridMember(Category = "[res:]Layout", DisplayName = "[res:]Points", TextEditable = true)]
        public PointCollection Points
        {
            get { return points; }
            set { points = value; }
        }

        public override PropertyContainer Clone()
        {
			// A null Points stays null in the copy. Otherwise a new PointCollection is filled
			// point by point; Point is a struct, so each point is copied by value and later edits
			// to either list do not affect the other.
			var newprops = new PolyLineSegmentSettings();
			
			if(Points!=null)
			{
				newprops.Points = new PointCollection();
				
				foreach(Point p in Points)
					newprops.Points.Add(p);
			}
			
			newprops.IsStroked = IsStroked;
			newprops.IsSmoothJoin = IsSmoothJoin;
			
			return newprops;
		}

        /// <summary>
        /// The segment receives this instance's PointCollection object itself, not a copy, so both
        /// refer to the same collection.
        /// </summary>
        public override PathSegment Create()
        {
        	return new System.Windows.Media.PolyLineSegment()
        	{
        		Points = Points
        	};
        }
    }



    /// <summary>
    /// Properties for ArcSegment class
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "ArcSegmentProperties")]
    public class ArcSegmentSettings : PathSegmentSettings
    {
        /// <summary>
        /// Every field starts unset (null); Create applies only the set ones to the ArcSegment.
        /// </summary>
        private Point? point = null;
        private Size? size = null;
        private double? rotationAngle = null;
        private bool? isLargeArc = null;
        private SweepDirection? sweepDirection = null;
        
        public override string DisplayName
        {
            get { return Properties.Resources.__1481124096; }
        }

        [DataMember(Name = "Point")]
        [PropertyGridMember(Category = "[res:]ArcSegmentParameters_", DisplayName = "Point")]
        public Point? Point
        {
            get { return point; }
            set { point = value; }
        }

        [DataMember(Name = "Size")]
        [PropertyGridMember(Category = "[res:]ArcSegmentParameters_", DisplayName = "Size")]
        public Size? Size
        {
            get { return size; }
            set { size = value; }
        }

        [DataMember(Name = "RotationAngle")]
        [PropertyGridMember(Category = "[res:]ArcSegmentParameters_", DisplayName = "RotationAngle")]
        public double? RotationAngle
        {
            get { return rotationAngle; }
            set { rotationAngle = value; }
        }

        [DataMember(Name = "IsLargeArc")]
        [PropertyGridMember(Category = "[res:]ArcSegmentParameters_", DisplayName = "IsLargeArc", SelectionList = "true,false")]
        public bool? IsLargeArc
        {
            get { return isLargeArc; }
            set { isLargeArc = value; }
        }

        [DataMember(Name = "SweepDirection")]
        [PropertyGridMember(Category = "[res:]ArcSegmentParameters_", DisplayName = "SweepDirection", SelectionList = "Counterclockwise,Clockwise")]
        public SweepDirection? SweepDirection
        {
            get { return sweepDirection; }
            set { sweepDirection = value; }
        }

        /// <summary>
        /// All values are nullable structs or inherited flags, so plain assignment yields an
        /// independent copy.
        /// </summary>
        public override PropertyContainer Clone()
        {
			return new ArcSegmentSettings()
			{
				Point = Point,
				Size = Size,
				RotationAngle = RotationAngle,
				IsLargeArc = IsLargeArc,
				SweepDirection = SweepDirection,
				IsStroked = IsStroked,
				IsSmoothJoin = IsSmoothJoin
			};
		}

        /// <summary>
        /// Unset values keep the ArcSegment's own defaults. For example, with only Point = (100,0)
        /// and Size = (50,50) set, RotationAngle, IsLargeArc and SweepDirection stay at the
        /// segment's defaults.
        /// </summary>
        public override PathSegment Create()
        {
        	System.Windows.Media.ArcSegment segment = new System.Windows.Media.ArcSegment();
        	
        	if(Point.HasValue)
	            segment.Point = Point.Value;
	            
        	if(Size.HasValue)
	            segment.Size = Size.Value;
	            
        	if(RotationAngle.HasValue)
	            segment.RotationAngle = RotationAngle.Value;
	            
        	if(IsLargeArc.HasValue)
	            segment.IsLargeArc = IsLargeArc.Value;
	            
        	if(SweepDirection.HasValue)
	            segment.SweepDirection = SweepDirection.Value;
	            
        	return segment;
        }
    }

    /// <summary>
    /// Properties for InlineUIContainer class
    /// </summary>
    [DataContract(Name="InlineUIContainerSettings")]
    [PropertyGridExpand]
    public class InlineUIContainerSettings : InlineSettings
    {
        private bool? horizontalScroll = null;
        private bool? verticalScroll = null;
        private double? width = null;
        private double? height = null;
        
        public override string DisplayName
        {
            get { return Properties.Resources.__1920063088; }
        }

        [PropertyGridMember(Category = "[res:]Layout/[res:]Scrolling", DisplayName = "[res:]Horizontal", SelectionList = "true,false")]
        [DataMember(Name = "HorizontalScroll")]
        public bool? HorizontalScroll
        {
            get { return horizontalScroll; }
            set { horizontalScroll = value; }
        }

        [DataMember(Name = "VerticalScroll")]
        [PropertyGridMember(Category = "[res:]Layout/[res:]Scrolling", DisplayName = "[res:]Vertical", SelectionList = "true,false")]
        public bool? VerticalScroll
        {
            get { return verticalScroll; }
            set { verticalScroll = value; }
        }

        [DataMember(Name = "Width")]
        [PropertyGridMember(Category = "[res:]Layout/[res:]Size", DisplayName = "[res:]Width")]
        public double? Width
        {
            get { return width; }
            set { width = value; }
        }
        [DataMember(Name = "Height")]
        [PropertyGridMember(Category = "[res:]Layout/[res:]Size", DisplayName = "[res:]Height")]
        public double? Height
        {
            get { return height; }
            set { height = value; }
        }

		/// <summary>
		/// Created lazily by the XNameSpaces getter, so callers always get a list.
		/// </summary>
		private EditableList<ItemWrapper<XNameSpaceSettings>> xNameSpaces = null;

        [PropertyGridList(PageSize=5)]
        [DataMember(Name = "XNameSpaces")]
        [PropertyGridMember(Category = "[res:]XNameSpace", DisplayName = "[res:]List", Expandable = true, AllowNull = true)]
        public EditableList<ItemWrapper<XNameSpaceSettings>> XNameSpaces
        {
            // Reading the property on an instance with no list stores and returns a new empty one.
            get
            {
            	if(xNameSpaces==null)
            		xNameSpaces = new EditableList<ItemWrapper<XNameSpaceSettings>>();
            		
            	return xNameSpaces;
            }
            set { xNameSpaces = value; }
        }

		/// <summary>
		/// Creates a copy of this instance
		/// </summary>
		/// <returns>Duplicated object</returns>
        public override DocumentSettings CreateCopy()
        {
			// Starting from a new instance means the namespace list Clone appends to begins empty.
			var clone = new InlineUIContainerSettings();
			clone.Clone(this);

			return clone;
		}

		/// <summary>
		/// Populates this instance with the properties of another
		/// </summary>
		/// <param name="source">Values to copy from</param>
        public override void Clone(DocumentSettings source)
        {
        	// The base part is copied first. If the source is not an InlineUIContainerSettings,
        	// nothing else is taken from it.
        	base.Clone(source);

			if(source is InlineUIContainerSettings)
        	{
        		var clone = source as InlineUIContainerSettings;
        		
        		// Testing the field rather than the property avoids creating an empty list on the
        		// source just by reading it.
        		if(clone.xNameSpaces!=null)
        		{
        			XNameSpaceSettings prop;        			

        			// Entries are appended to this instance's list and are not replacing it, so
        			// entries already present stay in place.
        			foreach(var t in clone.XNameSpaces)
        			{
        				// Each namespace entry is rebuilt from its prefix, namespace and assembly,
        				// and its wrapper tag is carried over, so the copy shares no
        				// XNameSpaceSettings object with the source.
        				prop = new XNameSpaceSettings();
       					prop.Prefix = t.Item.Prefix;
       					prop.NameSpace = t.Item.NameSpace;
       					prop.Assembly = t.Item.Assembly;
       					
        				XNameSpaces.Add(new ItemWrapper<XNameSpaceSettings>(prop, t.Tag));
        			}
        		}
        	
	        	// These are copied even when null, so an unset value in the source clears the
	        	// matching value here.
	        	HorizontalScroll = clone.HorizontalScroll;
	        	VerticalScroll = clone.VerticalScroll;
	        	Width = clone.Width;
	        	Height = clone.Height;
        	}
        }

		/// <summary>
		/// Equality comparer
		/// </summary>
		/// <param name="other">Object to compare with this instance</param>
		/// <returns>True if other equals this instance</returns>
        public override bool IsEqualTo(DocumentSettings other)
		{
			// The base comparison runs first, and the type test rejects any other DocumentSettings
			// subclass.
			if(!base.IsEqualTo(other) || !(other is InlineUIContainerSettings))
				return false;
				
			var clone = other as InlineUIContainerSettings;
			
			// Reading XNameSpaces on both sides creates empty lists where none existed, so a null
			// list and an empty list compare as equal (count 0 on both sides).
			if(XNameSpaces.Count!=clone.XNameSpaces.Count)
				return false;
			
			// Entries are compared by position, so the same namespaces in a different order count
			// as unequal.
			for(int i=0; i<XNameSpaces.Count; i++)
			{
				var p1 = XNameSpaces[i].Item;
				var p2 = clone.XNameSpaces[i].Item;
				
				if(!p1.IsEqualTo(p2))
					return false;
			}
			
			return true;
		}
	}	
	
	/// <summary>
	/// Document content grouping object
	/// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "ContentSettings")]
    public class ContentSettings : BlockSettings
    {		
        public override string DisplayName
        {
            get { return Properties.Resources.Content; }
        }

		/// <summary>
		/// Create and return a copy
		/// </summary>
		/// <returns>Duplicated object</returns>
		public override DocumentSettings CreateCopy()
		{
			// Copying goes through Clone(this); this class adds no fields of its own to copy.
			ContentSettings clone = new ContentSettings();
			clone.Clone(this);
			return clone;
		}

        /// <summary>
        /// Writes the object's properties in CSS format to the specified StreamWriter
        /// </summary>
        /// <param name="writer">Stream to write CSS data to</param>
        /// <param name="appliedKeys">Keys of applied CSS properties</param>
        public override void WriteTo(TextWriter writer, Dictionary<string, bool> appliedKeys)
        {
        	// Only the base output is written; this override adds nothing.
        	base.WriteTo(writer, appliedKeys);
        }
	}	

    /// <summary>
    /// Properties for RotateTransform class
    /// </summary>
    [PropertyGridExpand]
    [DataContract(Name = "RotationTransformParams")]
    public class RotationTransformParams : TransformParams
    {
        /// <summary>
        /// Every field starts unset (null). Unlike the segment builders, Create turns unset values
        /// into 0.
        /// </summary>
        private double? angle = null;
        private double? centerX = null;
        private double? centerY = null;
        
        public override string DisplayName
        {
            get { return Properties.Resources._1625023823; }
        }

        [DataMember(Name = "Angle")]
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]_2128328929")]
        public double? Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        [DataMember(Name = "CenterX")]
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]_1857030139")]
        public double? CenterX
        {
            get { return centerX; }
            set { centerX = value; }
        }

        [DataMember(Name = "CenterY")]
        [PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]__182374861")]
        public double? CenterY
        {
            get { return centerY; }
            set { centerY = value; }
        }

        /// <summary>
        /// All three values are nullable doubles, so plain assignment copies them.
        /// </summary>
        public override PropertyContainer Clone()
        {
			return new RotationTransformParams()
			{
				Angle = Angle,
				CenterX = CenterX,
				CenterY = CenterY
			};
		}

        /// <summary>
        /// Every property is always assigned, and an unset value becomes 0. For example, Angle = 45
        /// with both centers unset gives a 45-degree rotation about (0,0).
        /// </summary>
        public override System.Windows.Media.Transform Create()
        {
        	return new System.Windows.Media.RotateTransform()
        	{
	            Angle = Angle.HasValue ? Angle.Value : 0,
	            CenterX = CenterX.HasValue ? CenterX.Value : 0,
	            CenterY = CenterY.HasValue ? CenterY.Value : 0
        	};
        }
    }
}
