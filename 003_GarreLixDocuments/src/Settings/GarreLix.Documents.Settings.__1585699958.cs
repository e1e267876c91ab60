/*
 * Holds settings that describe how document elements look, and moves them between three forms: XML
 * attribute text, live WPF objects and other settings instances. AnchoredBlockSettings keeps
 * optional layout values for an AnchoredBlock, where null (or an empty Color for the border brush)
 * means "not specified". Its write and apply methods share a flags dictionary with the base class,
 * so when several settings objects are handled in turn with the same dictionary, the first one
 * that specifies a property decides it. ReadAttributes and LoadFrom fill the fields back from an
 * XML node or from a block. PathFigureSettings holds a start point, two flags and five segment
 * lists, and Create builds a PathFigure from them with the segments ordered by their Stack value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using GarreLix.UIControls;
using GarreLix.UIControls.Data;
using System.Windows.Documents;
using GarreLix.Documents.Properties;

namespace GarreLix.Documents.Settings
{
	#region Вспомогательные

	#region AnchoredBlockSettings

	/// <summary>
	/// Размещаемый текстовый блок
	/// </summary>
	[DataContract( Name = "AnchoredBlockSettings" )]
	[PropertyGridExpand]
	public class AnchoredBlockSettings : ElementSettings
	{
		public override string DisplayName
		{
			get
			{
				return Resources.AnchoredBlockSettings;
			}
		}

		/// <summary>
		/// Margin
		/// </summary>
		[PropertyGridMember(
			Category = "[res:]AnchoredBlockLayout",
			DisplayName = "[res:]Margin" )]
		[DataMember( Name = "Margin" )]
		public System.Windows.Thickness? Margin
		{
			get
			{
				return m_Margin;
			}
			set
			{
				m_Margin = value;
			}
		}

		/// <summary>
		/// Padding
		/// </summary>
		[PropertyGridMember(
			Category = "[res:]AnchoredBlockLayout",
			DisplayName = "[res:]Padding" )]
		[DataMember( Name = "Padding" )]
		public System.Windows.Thickness? Padding
		{
			get
			{
				return m_Padding;
			}
			set
			{
				m_Padding = value;
			}
		}


		/// <summary>
		/// BorderThickness
		/// </summary>
		[PropertyGridMember(
			Category = "[res:]AnchoredBlockLayout",
			DisplayName = "[res:]BorderThickness" )]
		[DataMember( Name = "BorderThickness" )]
		public System.Windows.Thickness? BorderThickness
		{
			get
			{
				return m_BorderThickness;
			}
			set
			{
				m_BorderThickness = value;
			}
		}

		/// <summary>
		/// Цвет границы
		/// </summary>
		[PropertyGridMember(
			Category = "[res:]AnchoredBlockLayout",
			DisplayName = "[res:]BorderBrush",
			EditorType = PropertyEditorKind.ColorEditor )]
		[DataMember( Name = "BorderBrush" )]
		public System.Drawing.Color BorderBrush
		{
			get
			{
				return m_BorderBrush;
			}
			set
			{
				m_BorderBrush = value;
			}
		}

		/// <summary>
		/// TextAlignment
		/// </summary>
		[DataMember( Name = "TextAlignment" )]
		[PropertyGridMember(
			Category = "[res:]AnchoredBlockLayout",
			DisplayName = "[res:]TextAlignment",
			DropDownItemsSource = "Left,Right,Center,Justify" )]
		public System.Windows.TextAlignment? TextAlignment
		{
			get
			{
				return m_TextAlignment;
			}
			set
			{
				m_TextAlignment = value;
			}
		}

		/// <summary>
		/// LineHeight
		/// </summary>
		[PropertyGridMember(
			Category = "[res:]AnchoredBlockLayout",
			DisplayName = "[res:]LineHeight" )]
		[DataMember( Name = "LineHeight" )]
		public System.Nullable<double> LineHeight
		{
			get
			{
				return m_LineHeight;
			}
			set
			{
				m_LineHeight = value;
			}
		}

		/// <summary>
		/// LineStackingStrategy
		/// </summary>
		[DataMember( Name = "LineStackingStrategy" )]
		[PropertyGridMember(
			Category = "[res:]AnchoredBlockLayout",
			DisplayName = "[res:]LineStackingStrategy",
			DropDownItemsSource = "BlockLineHeight,MaxHeight" )]
		public System.Windows.LineStackingStrategy? LineStackingStrategy
		{
			get
			{
				return m_LineStackingStrategy;
			}
			set
			{
				m_LineStackingStrategy = value;
			}
		}

		/// <summary>
		/// Checks the base part first, then every layout field; o must itself be an
		/// AnchoredBlockSettings, otherwise the result is false even when the base parts match.
		/// </summary>
		public override bool IsEquivalentTo( TextSettings o )
		{
			if( !base.IsEquivalentTo( o ) )
				return false;

			if( !( o is AnchoredBlockSettings ) )
				return false;

			AnchoredBlockSettings s = o as AnchoredBlockSettings;

			// Each nullable pair is equivalent when both are unset or both are set to equal
			// values, so a null Margin and an explicit zero Thickness are not equivalent.
			// BorderBrush uses System.Drawing.Color equality, which also compares name and state,
			// so a named color and an ARGB color with the same channels differ.
			return
				( !m_Margin.HasValue && !s.m_Margin.HasValue || m_Margin.HasValue && s.m_Margin.HasValue && m_Margin.Value == s.m_Margin.Value ) &&
				( !m_Padding.HasValue && !s.m_Padding.HasValue || m_Padding.HasValue && s.m_Padding.HasValue && m_Padding.Value == s.m_Padding.Value ) &&
				( !m_BorderThickness.HasValue && !s.m_BorderThickness.HasValue || m_BorderThickness.HasValue && s.m_BorderThickness.HasValue && m_BorderThickness.Value == s.m_BorderThickness.Value ) &&
				( m_BorderBrush == s.m_BorderBrush ) &&
				( !m_TextAlignment.HasValue && !s.m_TextAlignment.HasValue || m_TextAlignment.HasValue && s.m_TextAlignment.HasValue && m_TextAlignment.Value == s.m_TextAlignment.Value ) &&
				( !m_LineHeight.HasValue && !s.m_LineHeight.HasValue || m_LineHeight.HasValue && s.m_LineHeight.HasValue && m_LineHeight.Value == s.m_LineHeight.Value ) &&
				( !m_LineStackingStrategy.HasValue && !s.m_LineStackingStrategy.HasValue || m_LineStackingStrategy.HasValue && s.m_LineStackingStrategy.HasValue && m_LineStackingStrategy.Value == s.m_LineStackingStrategy.Value );
		}

		/// <summary>
		/// The copy is filled through Clone, so the base part and the layout fields are copied by
		/// the same code that copies into an existing object.
		/// </summary>
		public override TextSettings CreateCopy()
		{
			AnchoredBlockSettings s = new AnchoredBlockSettings();
			s.Clone( this );
			return s;
		}

		/// <summary>
		/// When o is some other kind of TextSettings, only the base part is copied and this
		/// object's layout fields keep their current values. All copied fields are value types or
		/// nullable value types, so the copy shares no state with o.
		/// </summary>
		public override void Clone( TextSettings o )
		{
			base.Clone( o );
			if( o is AnchoredBlockSettings )
			{
				AnchoredBlockSettings s = o as AnchoredBlockSettings;
				m_Margin = s.m_Margin;
				m_Padding = s.m_Padding;
				m_BorderThickness = s.m_BorderThickness;
				m_BorderBrush = s.m_BorderBrush;
				m_TextAlignment = s.m_TextAlignment;
				m_LineHeight = s.m_LineHeight;
				m_LineStackingStrategy = s.m_LineStackingStrategy;
			}
		}

		/// <summary>
		/// Every property follows one rule with the shared flags: true means an earlier call
		/// already wrote it, and false means an earlier call saw it unset. A value is written only
		/// when its flag is missing or false, and the flag then becomes true; with no value, the
		/// flag is set to false only if it is missing. Example: a first object with no Margin
		/// records false, a second with Margin 5 writes it and records true, and a third with
		/// Margin 10 writes nothing.
		/// </summary>
		public override void WriteAttributes( TextWriter writer, Dictionary<string, bool> flags )
		{
			base.WriteAttributes( writer, flags );

			// Recreates the converter if the field is null, which can happen on instances whose
			// field initializers did not run.
			if( m_Converter == null )
				m_Converter = new System.Windows.ThicknessConverter();

			// Each attribute is written as Name="value" followed by a space, so consecutive calls
			// append to the same element's attribute list.
			if( m_Margin.HasValue && ( !flags.ContainsKey( "Margin" ) || !flags["Margin"] ) )
			{
				writer.Write( "Margin=\"" + m_Converter.ConvertToString( m_Margin.Value ) + "\" " );
				flags["Margin"] = true;
			}
			else if( !flags.ContainsKey( "Margin" ) )
				flags["Margin"] = false;

			if( m_Padding.HasValue && ( !flags.ContainsKey( "Padding" ) || !flags["Padding"] ) )
			{
				writer.Write( "Padding=\"" + m_Converter.ConvertToString( m_Padding.Value ) + "\" " );
				flags["Padding"] = true;
			}
			else if( !flags.ContainsKey( "Padding" ) )
				flags["Padding"] = false;

			if( m_BorderThickness.HasValue && ( !flags.ContainsKey( "BorderThickness" ) || !flags["BorderThickness"] ) )
			{
				writer.Write( "BorderThickness=\"" + m_Converter.ConvertToString( m_BorderThickness.Value ) + "\" " );
				flags["BorderThickness"] = true;
			}
			else if( !flags.ContainsKey( "BorderThickness" ) )
				flags["BorderThickness"] = false;

			// An empty Color stands for "no border brush", so nothing is written for it.
			if( !m_BorderBrush.IsEmpty && ( !flags.ContainsKey( "BorderBrush" ) || !flags["BorderBrush"] ) )
			{
				writer.Write( "BorderBrush=\"" + ColorConverterHelper.ToHex( m_BorderBrush ) + "\" " );
				flags["BorderBrush"] = true;
			}
			else if( !flags.ContainsKey( "BorderBrush" ) )
				flags["BorderBrush"] = false;

			if( m_TextAlignment.HasValue && ( !flags.ContainsKey( "TextAlignment" ) || !flags["TextAlignment"] ) )
			{
				// Enum values are written by name through ToString, and ReadAttributes turns that
				// name back with Enum.Parse.
				writer.Write( "TextAlignment=\"" + m_TextAlignment.Value + "\" " );
				flags["TextAlignment"] = true;
			}
			else if( !flags.ContainsKey( "TextAlignment" ) )
				flags["TextAlignment"] = false;

			if( m_LineHeight.HasValue && ( !flags.ContainsKey( "LineHeight" ) || !flags["LineHeight"] ) )
			{
				// The value is formatted with the invariant culture; ReadAttributes also accepts
				// values written with the current culture.
				writer.Write( "LineHeight=\"" + m_LineHeight.Value.ToString( CultureInfo.InvariantCulture ) + "\" " );
				flags["LineHeight"] = true;
			}
			else if( !flags.ContainsKey( "LineHeight" ) )
				flags["LineHeight"] = false;

			if( m_LineStackingStrategy.HasValue && ( !flags.ContainsKey( "LineStackingStrategy" ) || !flags["LineStackingStrategy"] ) )
			{
				writer.Write( "LineStackingStrategy=\"" + m_LineStackingStrategy.Value + "\" " );
				flags["LineStackingStrategy"] = true;
			}
			else if( !flags.ContainsKey( "LineStackingStrategy" ) )
				flags["LineStackingStrategy"] = false;

		}

		/// <summary>
		/// Only attributes present on the node change a property; absent attributes leave the
		/// current values untouched rather than clearing them. Parse failures for Thickness, color
		/// and enum attributes are not caught and leave the properties read so far already set.
		/// </summary>
		public override void ReadAttributes( System.Xml.XmlNode node )
		{
			base.ReadAttributes( node );

			if( node.Attributes["Margin"] != null )
			{
				// Each Thickness attribute gets its own converter instance; the shared m_Converter
				// field is used only for writing.
				System.Windows.ThicknessConverter c = new ThicknessConverter();
				Margin = (Thickness)c.ConvertFromString( node.Attributes["Margin"].Value );
			}

			if( node.Attributes["Padding"] != null )
			{
				System.Windows.ThicknessConverter c = new ThicknessConverter();
				Padding = (Thickness)c.ConvertFromString( node.Attributes["Padding"].Value );
			}

			if( node.Attributes["BorderThickness"] != null )
			{
				System.Windows.ThicknessConverter c = new ThicknessConverter();
				BorderThickness = (Thickness)c.ConvertFromString( node.Attributes["BorderThickness"].Value );
			}

			// ColorTranslator.FromHtml parses the hex text produced on writing.
			if( node.Attributes["BorderBrush"] != null )
				BorderBrush = System.Drawing.ColorTranslator.FromHtml( node.Attributes["BorderBrush"].Value );


			// Enum.Parse is called without ignoreCase, so the name must match the member's casing,
			// for example "Center" but not "center".
			if( node.Attributes["TextAlignment"] != null )
				TextAlignment = (TextAlignment)Enum.Parse( typeof( TextAlignment ), node.Attributes["TextAlignment"].Value );

			if( node.Attributes["LineHeight"] != null )
			{
				try
				{
					double parsed;
					// Invariant parsing comes first, and the current culture is the fallback.
					// Example: "1.5" parses as 1.5 invariantly, while "1,5" fails the invariant
					// Float parse and, under a culture whose decimal separator is a comma, is
					// parsed by double.Parse as 1.5. If both fail, the exception is swallowed and
					// LineHeight keeps its previous value.
					LineHeight = double.TryParse( node.Attributes["LineHeight"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed ) ? parsed : double.Parse( node.Attributes["LineHeight"].Value );
				}
				catch
				{
				}
			}

			if( node.Attributes["LineStackingStrategy"] != null )
				LineStackingStrategy = (LineStackingStrategy)Enum.Parse( typeof( LineStackingStrategy ), node.Attributes["LineStackingStrategy"].Value );
		}

		#region ApplyTo

		/// <summary>
		/// Uses the same flags rule as WriteAttributes. When this object leaves a property
		/// unspecified and no earlier call has touched its flag, ClearValue removes the block's
		/// local value, so a value set by an earlier apply does not remain. For elements that are
		/// not AnchoredBlock, only the base settings are applied.
		/// </summary>
		public override void ApplyTo( TextElement elem, Dictionary<string, bool> flags )
		{
			base.ApplyTo( elem, flags );

			if( elem is AnchoredBlock )
			{
				AnchoredBlock Block = elem as AnchoredBlock;

				if( m_Margin.HasValue && ( !flags.ContainsKey( "Margin" ) || !flags["Margin"] ) )
				{
					Block.Margin = m_Margin.Value;
					flags["Margin"] = true;
				}
				else if( !flags.ContainsKey( "Margin" ) )
				{
					Block.ClearValue( AnchoredBlock.MarginProperty );
					flags["Margin"] = false;
				}

				if( m_Padding.HasValue && ( !flags.ContainsKey( "Padding" ) || !flags["Padding"] ) )
				{
					Block.Padding = m_Padding.Value;
					flags["Padding"] = true;
				}
				else if( !flags.ContainsKey( "Padding" ) )
				{
					Block.ClearValue( AnchoredBlock.PaddingProperty );
					flags["Padding"] = false;
				}

				if( m_BorderThickness.HasValue && ( !flags.ContainsKey( "BorderThickness" ) || !flags["BorderThickness"] ) )
				{
					Block.BorderThickness = m_BorderThickness.Value;
					flags["BorderThickness"] = true;
				}
				else if( !flags.ContainsKey( "BorderThickness" ) )
				{
					Block.ClearValue( AnchoredBlock.BorderThicknessProperty );
					flags["BorderThickness"] = false;
				}

				if( m_BorderBrush != System.Drawing.Color.Empty && ( !flags.ContainsKey( "BorderBrush" ) || !flags["BorderBrush"] ) )
				{
					// Copies the four channels into a WPF color and creates a new SolidColorBrush
					// on each apply.
					Block.BorderBrush = new System.Windows.Media.SolidColorBrush( System.Windows.Media.Color.FromArgb(
						m_BorderBrush.A,
						m_BorderBrush.R,
						m_BorderBrush.G,
						m_BorderBrush.B ) );
					flags["BorderBrush"] = true;
				}
				else if( !flags.ContainsKey( "BorderBrush" ) )
				{
					Block.ClearValue( AnchoredBlock.BorderBrushProperty );
					flags["BorderBrush"] = false;
				}

				if( m_TextAlignment.HasValue && ( !flags.ContainsKey( "TextAlignment" ) || !flags["TextAlignment"] ) )
				{
					Block.TextAlignment = m_TextAlignment.Value;
					flags["TextAlignment"] = true;
				}
				else if( !flags.ContainsKey( "TextAlignment" ) )
				{
					Block.ClearValue( AnchoredBlock.TextAlignmentProperty );
					flags["TextAlignment"] = false;
				}

				if( m_LineHeight.HasValue && ( !flags.ContainsKey( "LineHeight" ) || !flags["LineHeight"] ) )
				{
					Block.LineHeight = m_LineHeight.Value;
					flags["LineHeight"] = true;
				}
				else if( !flags.ContainsKey( "LineHeight" ) )
				{
					Block.ClearValue( AnchoredBlock.LineHeightProperty );
					flags["LineHeight"] = false;
				}

				if( m_LineStackingStrategy.HasValue && ( !flags.ContainsKey( "LineStackingStrategy" ) || !flags["LineStackingStrategy"] ) )
				{
					Block.LineStackingStrategy = m_LineStackingStrategy.Value;
					flags["LineStackingStrategy"] = true;
				}
				else if( !flags.ContainsKey( "LineStackingStrategy" ) )
				{
					Block.ClearValue( AnchoredBlock.LineStackingStrategyProperty );
					flags["LineStackingStrategy"] = false;
				}
			}
		}
		#endregion

		#region LoadFrom

		/// <summary>
		/// Unlike ReadAttributes, this overwrites every layout field, so properties the block does
		/// not carry become null or empty. For elements that are not AnchoredBlock, only the base
		/// part is loaded.
		/// </summary>
		public override void LoadFrom( TextElement elem )
		{
			base.LoadFrom( elem );

			if( elem is AnchoredBlock )
			{
				AnchoredBlock Block = elem as AnchoredBlock;

				// A default value read back from the block is stored as null, so an unset property
				// round-trips as "not specified" rather than as an explicit value. A side effect
				// is that an explicit zero Thickness, Left alignment or MaxHeight strategy
				// set on the block also loads as null.
				if( Block.Margin != new System.Windows.Thickness() )
					m_Margin = Block.Margin;
				else
					m_Margin = null;

				if( Block.Padding != new System.Windows.Thickness() )
					m_Padding = Block.Padding;
				else
					m_Padding = null;

				if( Block.BorderThickness != new System.Windows.Thickness() )
					m_BorderThickness = Block.BorderThickness;
				else
					m_BorderThickness = null;

				// Only a SolidColorBrush can be represented; a null brush or any other brush type
				// loads as an empty Color, meaning "not specified".
				if( Block.BorderBrush is System.Windows.Media.SolidColorBrush )
				{
					System.Windows.Media.Color c = ( Block.BorderBrush as System.Windows.Media.SolidColorBrush ).Color;
					m_BorderBrush = System.Drawing.Color.FromArgb( c.A, c.R, c.G, c.B );
				}
				else
					m_BorderBrush = default( System.Drawing.Color );

				if( Block.TextAlignment != System.Windows.TextAlignment.Left )
					m_TextAlignment = Block.TextAlignment;
				else
					m_TextAlignment = null;

				// WPF uses NaN as the automatic line height, and zero is treated the same way;
				// both load as "not specified".
				if( Block.LineHeight != 0 && !double.IsNaN( Block.LineHeight ) )
					m_LineHeight = Block.LineHeight;
				else
					m_LineHeight = null;

				if( Block.LineStackingStrategy != System.Windows.LineStackingStrategy.MaxHeight )
					m_LineStackingStrategy = Block.LineStackingStrategy;
				else
					m_LineStackingStrategy = null;

			}
		}
		#endregion

		/// <summary>
		/// Each nullable field uses null to mean "not specified"; the write, apply and equivalence
		/// methods all depend on this.
		/// </summary>
		private System.Windows.Thickness? m_Margin = null;
		private System.Windows.Thickness? m_Padding = null;
		private System.Windows.Thickness? m_BorderThickness = null;
		/// <summary>
		/// Color.Empty stands for "not specified" here, in place of null.
		/// </summary>
		private System.Drawing.Color m_BorderBrush = default( System.Drawing.Color );
		private System.Windows.TextAlignment? m_TextAlignment = null;
		private System.Nullable<double> m_LineHeight = null;
		private System.Windows.LineStackingStrategy? m_LineStackingStrategy = null;

		/// <summary>
		/// Reused by WriteAttributes for every Thickness value it formats.
		/// </summary>
		private System.Windows.ThicknessConverter m_Converter = new System.Windows.ThicknessConverter();
	}
	#endregion

	#region PathFigureSettings

	/// <summary>
	/// Свойства фигуры
	/// </summary>
	[DataContract( Name = "PathFigureProperties" )]
	[PropertyGridExpand]
	public class PathFigureSettings : SettingsBase
	{
		public override string DisplayName
		{
			get
			{
				return Resources.PathFigureProperties_;
			}
		}
		/// <summary>
		/// StartPoint
		/// </summary>
		[DataMember( Name = "StartPoint" )]
		[PropertyGridMember(
			Category = "[res:]Parameters_",
			DisplayName = "[res:]StartPoint" )]
		public System.Nullable<System.Windows.Point> StartPoint
		{
			get
			{
				return m_StartPoint;
			}
			set
			{
				m_StartPoint = value;
			}
		}

		/// <summary>
		/// IsFilled
		/// </summary>
		[DataMember( Name = "IsFilled" )]
		[PropertyGridMember(
			Category = "[res:]Parameters_",
			DisplayName = "[res:]IsFilled",
			DropDownItemsSource = "true,false" )]
		public System.Nullable<bool> IsFilled
		{
			get
			{
				return m_IsFilled;
			}
			set
			{
				m_IsFilled = value;
			}
		}

		/// <summary>
		/// IsClosed
		/// </summary>
		[DataMember( Name = "IsClosed" )]
		[PropertyGridMember(
			Category = "[res:]Parameters_",
			DisplayName = "[res:]IsClosed",
			DropDownItemsSource = "true,false" )]
		public System.Nullable<bool> IsClosed
		{
			get
			{
				return m_IsClosed;
			}
			set
			{
				m_IsClosed = value;
			}
		}

		/// <summary>
		/// Arcs
		/// </summary>
		[DataMember( Name = "Arcs" )]
		[PropertyGridMember(
			Category = "[res:]Segments_",
			DisplayName = "[res:]Arcs",
			Expandable = true,
			ExpandableIsExpanded = true )]
		public DecorationList<DecorationItem<ArcSegmentProperties>> Arcs
		{
			// The getter never returns null: it creates an empty list on first read, so callers
			// can add items directly. The other segment list properties behave the same way.
			get
			{
				if( m_Arcs == null )
					m_Arcs = new DecorationList<DecorationItem<ArcSegmentProperties>>();
				return m_Arcs;
			}
			set
			{
				m_Arcs = value;
			}
		}
		/// <summary>
		/// Beziers
		/// </summary>
		[DataMember( Name = "Beziers" )]
		[PropertyGridMember(
			Category = "[res:]Segments_",
			DisplayName = "[res:]Beziers",
			Expandable = true,
			ExpandableIsExpanded = true )]
		public DecorationList<DecorationItem<BezierSegmentSettings>> Beziers
		{
			get
			{
				if( m_Beziers == null )
					m_Beziers = new DecorationList<DecorationItem<BezierSegmentSettings>>();
				return m_Beziers;
			}
			set
			{
				m_Beziers = value;
			}
		}
		/// <summary>
		/// Lines
		/// </summary>
		[DataMember( Name = "Lines" )]
		[PropertyGridMember(
			Category = "[res:]Segments_",
			DisplayName = "[res:]Lines",
			Expandable = true,
			ExpandableIsExpanded = true )]
		public DecorationList<DecorationItem<LineSegmentSettings>> Lines
		{
			get
			{
				if( m_Lines == null )
					m_Lines = new DecorationList<DecorationItem<LineSegmentSettings>>();
				return m_Lines;
			}
			set
			{
				m_Lines = value;
			}
		}
		/// <summary>
		/// PolyBeziers
		/// </summary>
		[DataMember( Name = "PolyBeziers" )]
		[PropertyGridMember(
			Category = "[res:]Segments_",
			DisplayName = "[res:]PolyBeziers",
			Expandable = true,
			ExpandableIsExpanded = true )]
		public DecorationList<DecorationItem<PolyBezierSegmentSettings>> PolyBeziers
		{
			get
			{
				if( m_PolyBeziers == null )
					m_PolyBeziers = new DecorationList<DecorationItem<PolyBezierSegmentSettings>>();
				return m_PolyBeziers;
			}
			set
			{
				m_PolyBeziers = value;
			}
		}
		/// <summary>
		/// PolyLines
		/// </summary>
		[DataMember( Name = "PolyLines" )]
		[PropertyGridMember(
			Category = "[res:]Segments_",
			DisplayName = "[res:]PolyLines",
			Expandable = true,
			ExpandableIsExpanded = true )]
		public DecorationList<DecorationItem<PolyLineSegmentProperties>> PolyLines
		{
			get
			{
				if( m_PolyLines == null )
					m_PolyLines = new DecorationList<DecorationItem<PolyLineSegmentProperties>>();
				return m_PolyLines;
			}
			set
			{
				m_PolyLines = value;
			}
		}

		/// <summary>
		/// Segment items are added through Duplicate rather than shared with this instance. The
		/// lists are read through their getters, so cloning also creates empty lists on this source
		/// object where they were null.
		/// </summary>
		public override SettingsBase Clone()
		{
			PathFigureSettings s = new PathFigureSettings();
			s.m_StartPoint = m_StartPoint;
			s.m_IsFilled = m_IsFilled;
			foreach( DecorationItem<ArcSegmentProperties> arc in Arcs )
				s.Arcs.Add( arc.Duplicate() );
			foreach( DecorationItem<BezierSegmentSettings> bezier in Beziers )
				s.Beziers.Add( bezier.Duplicate() );
			foreach( DecorationItem<LineSegmentSettings> line in Lines )
				s.Lines.Add( line.Duplicate() );
			foreach( DecorationItem<PolyBezierSegmentSettings> polybezier in PolyBeziers )
				s.PolyBeziers.Add( polybezier.Duplicate() );
			foreach( DecorationItem<PolyLineSegmentProperties> polyline in PolyLines )
				s.PolyLines.Add( polyline.Duplicate() );
			s.m_IsClosed = m_IsClosed;
			return s;
		}

		/// <summary>
		/// Returns a new PathFigure on each call; segments from all five lists are merged into one
		/// sequence.
		/// </summary>
		public System.Windows.Media.PathFigure Create()
		{
			System.Windows.Media.PathFigure figure = new System.Windows.Media.PathFigure();
			// An unspecified start point becomes the origin (0,0).
			figure.StartPoint = m_StartPoint.HasValue ? m_StartPoint.Value : new System.Windows.Point( 0, 0 );
			// IsClosed and IsFilled are assigned only when specified; otherwise the new PathFigure
			// keeps its own default values.
			if( m_IsClosed.HasValue )
				figure.IsClosed = m_IsClosed.Value;
			if( m_IsFilled.HasValue )
				figure.IsFilled = m_IsFilled.Value;

			// Collects the segment settings from every list in a fixed order (arcs, beziers,
			// lines, poly-beziers, poly-lines) so they can be sorted together.
			List<PathSegmentSettings> Segments = new List<PathSegmentSettings>();

			foreach( DecorationItem<ArcSegmentProperties> arc in Arcs )
				Segments.Add( arc.Data as PathSegmentSettings );
			foreach( DecorationItem<BezierSegmentSettings> bezier in Beziers )
				Segments.Add( bezier.Data as PathSegmentSettings );
			foreach( DecorationItem<LineSegmentSettings> line in Lines )
				Segments.Add( line.Data as PathSegmentSettings );
			foreach( DecorationItem<PolyBezierSegmentSettings> polybezier in PolyBeziers )
				Segments.Add( polybezier.Data as PathSegmentSettings );
			foreach( DecorationItem<PolyLineSegmentProperties> polyline in PolyLines )
				Segments.Add( polyline.Data as PathSegmentSettings );

			// OrderBy is a stable sort, so segments with equal Stack values keep the collection
			// order. Example: a line with Stack 1 comes before an arc with Stack 2 even though
			// arcs are collected first; with equal Stack values the arc comes first.
			foreach( PathSegmentSettings segment in Segments.OrderBy( d => d.Stack ) )
				figure.Segments.Add( segment.Create() );

			return figure;
		}

		private System.Nullable<System.Windows.Point> m_StartPoint = null;
		private System.Nullable<bool> m_IsFilled = null;
		private System.Nullable<bool> m_IsClosed = null;
		/// <summary>
		/// The list fields start as null and are filled lazily by their property getters.
		/// </summary>
		private DecorationList<DecorationItem<ArcSegmentProperties>> m_Arcs = null;
		private DecorationList<DecorationItem<BezierSegmentSettings>> m_Beziers = null;
		private DecorationList<DecorationItem<LineSegmentSettings>> m_Lines = null;
		private DecorationList<DecorationItem<PolyBezierSegmentSettings>> m_PolyBeziers = null;
		private DecorationList<DecorationItem<PolyLineSegmentProperties>> m_PolyLines = null;
	}
	#endregion
	#endregion
}
