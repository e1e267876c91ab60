/*
 * Settings for a WPF PathGeometry, made of an optional fill rule and an editable list of figure
 * settings. Create turns each figure into a PathFigure and applies the inherited combined
 * transform. Clone produces a copy with the same fill rule and cloned figure wrappers.
 */
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
    [PropertyGridExpand]
    [System.Runtime.Serialization.DataContract(Name="PathGeometryProperties")]
    public class PathGeometryProperties : GeometryProperties
    {
        public override string DisplayName { get { return Properties.Resources.PathGeometryProperties; } }

        private System.Windows.Media.FillRule? fillRule = default(System.Windows.Media.FillRule?);
        /// <summary>
        /// ValueConvertor lists the two FillRule names for the grid. Null leaves the PathGeometry
        /// at its own default fill rule, EvenOdd.
        /// </summary>
        [PropertyGridMember(Category="[res:]Parameters_", DisplayName = "[res:]FillRule", ValueConvertor = "EvenOdd,Nonzero")]
        [System.Runtime.Serialization.DataMember(Name="FillRule")]
        public System.Windows.Media.FillRule? FillRule { get { return fillRule; } set { fillRule = value; } }

        private GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<PathFigureSettings>> figures = null;
        [PropertyGridMember(Category="[res:]Parameters_", DisplayName = "[res:]PathFigures_", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name="Figures")]
        public GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<PathFigureSettings>> Figures
        {
            // Created on first read, so Figures never returns null and the loops in Clone and
            // Create need no null check.
            get
            {
                if (figures == null)
                    figures = new GarreLix.UIControls.EditableList<GarreLix.UIControls.ItemWrapper<PathFigureSettings>>();
                return figures;
            } 
            set { figures = value; }
        }

        /// <summary>
        /// Only the fill rule and figures are copied. The inherited transform settings stay unset
        /// on the copy.
        /// </summary>
        public override GarreLix.UIControls.SettingsBase Clone()
        {
            PathGeometryProperties a = new PathGeometryProperties();
            a.FillRule = FillRule;
            foreach (ItemWrapper<PathFigureSettings> figure in Figures)
                a.Figures.Add(figure.Clone());
            return a;
        }

        public override System.Windows.Media.Geometry Create()
        {
            System.Windows.Media.PathGeometry p = new System.Windows.Media.PathGeometry();
            if (FillRule != null)
                p.FillRule = FillRule.Value;
            // Figures are added in list order, and each wrapper's settings build their own
            // PathFigure.
            foreach (ItemWrapper<PathFigureSettings> fig in Figures)
            {
                System.Windows.Media.PathFigure f = fig.Value.Create();
                p.Figures.Add(f);
            }
            // Each read of CombinedTransform builds a new group. The first read only tests for
            // null, and the second supplies the group that is assigned.
            if (CombinedTransform != null)
                p.Transform = CombinedTransform;
            return p;
        }
    }
}
