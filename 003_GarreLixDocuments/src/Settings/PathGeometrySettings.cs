/*
 * Describes a WPF PathGeometry as an optional fill rule plus an ordered list of path figure items,
 * and turns it into a geometry with Create. Clone rebuilds the figure list item by item. Create
 * builds one PathFigure per item in list order, then attaches the inherited _467094122 member as
 * the transform when it is set.
 */
using System;
using GarreLix.UIControls;
using System.Windows;
using System.Windows.Media;
using GarreLix.Documents.Properties;

namespace GarreLix.Documents.Settings
{
    using Resources = GarreLix.Documents.Properties.Resources;
	[PropertyGridExpand]
	[System.Runtime.Serialization.DataContractAttribute(Name = "PathGeometryProperties")]
	public class PathGeometrySettings : GeometryProperties
	{
		public override string DisplayName => Resources.__2066862375;

		[GarreLix.UIControls.PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]FillRule", _394807251 = "EvenOdd,Nonzero")]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "FillRule")]
		public System.Nullable<System.Windows.Media.FillRule> FillRule
		{
			get
			{
				return _fillRule;
			}

			set
			{
				_fillRule = value;
			}
		}

		private System.Nullable<System.Windows.Media.FillRule> _fillRule = null;

		[GarreLix.UIControls.PropertyGridMember(Category = "[res:]Parameters_", DisplayName = "[res:]PathFigures_", _1678851412 = true, _1460910993 = true)]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "Figures")]
		public GarreLix.UIControls.DecorationList<GarreLix.UIControls.DecorationItem<PathFigureSettings>> Figures
		{
			// The list is created on first read, so reading Figures never gives null. Assigning
			// null just makes the next read create a fresh empty list.
			get
			{
				if (_figures == null)
					_figures = new GarreLix.UIControls.DecorationList<GarreLix.UIControls.DecorationItem<PathFigureSettings>>();

				return _figures;
			}

			set
			{
				_figures = value;
			}
		}

		private GarreLix.UIControls.DecorationList<GarreLix.UIControls.DecorationItem<PathFigureSettings>> _figures = null;

		#region Copying

		public override GarreLix.UIControls.SettingsBase Clone()
		{
			PathGeometrySettings copy = new PathGeometrySettings();
			copy.FillRule = this.FillRule;

			// The copy gets a new list filled with the result of _1492078262 on each item, not the
			// original list object.
			foreach (GarreLix.UIControls.DecorationItem<PathFigureSettings> item in this.Figures)
				copy.Figures.Add(item._1492078262());

			return copy;
		}

		#endregion

		#region Creation

		public override System.Windows.Media.Geometry Create()
		{
			PathGeometry geometry = new PathGeometry();

			// Without a value, the geometry keeps the WPF default of EvenOdd.
			if (FillRule != null)
				geometry.FillRule = FillRule.Value;

			foreach (GarreLix.UIControls.DecorationItem<PathFigureSettings> item in this.Figures)
			{
				PathFigure figure = item._1488565349.Create();

				geometry.Figures.Add(figure);
			}

			if (_467094122 != null)
				geometry.Transform = (Transform)_467094122;

			return geometry;
		}

		#endregion
	}
}
