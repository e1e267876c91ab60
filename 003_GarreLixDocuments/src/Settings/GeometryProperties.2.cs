/*
 * Abstract base for geometry settings edited in the property grid. Subclasses build a WPF Geometry
 * in Create and share five optional transform settings: rotate, scale, translate, skew and matrix.
 * CombinedTransform merges whichever of these are set into one TransformGroup, ordered by each
 * setting's Order value, and returns null when none is set.
 */
using System.Linq;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{    
    [PropertyGridExpand]
    [System.Runtime.Serialization.DataContract(Name="GeometryProperties")]
    public abstract class GeometryProperties : GarreLix.UIControls.PropertyContainer
    {
        /// <summary>
        /// Each subclass builds its own geometry here. PathGeometryProperties, for example,
        /// attaches CombinedTransform to the geometry it creates.
        /// </summary>
        public abstract System.Windows.Media.Geometry Create();

        public override string DisplayName2 { get { return Properties.Resources.GeometryProperties; } }

        private RotateSettings rotate;
        [PropertyGridMember(Category="[res:]Transform_/[res:]Group_", DisplayName = "[res:]Rotate", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name="Rotate")]
        public RotateSettings Rotate { get { return rotate; } set { rotate = value; } }
        
        private ScaleSettings scale;
        [System.Runtime.Serialization.DataMember(Name="Scale")]
        [PropertyGridMember(Category="[res:]Transform_/[res:]Group_", DisplayName = "[res:]Scale", ShowChildren=true, AllowNull=true)]
        public ScaleSettings Scale { get { return scale; } set { scale = value; } }

        private TranslateSettings translate;
        [System.Runtime.Serialization.DataMember(Name="Translate")]
        [PropertyGridMember(Category="[res:]Transform_/[res:]Group_", DisplayName = "[res:]_1963255944", ShowChildren=true, AllowNull=true)]
        public TranslateSettings Translate { get { return translate; } set { translate = value; } }

        private SkewSettings skew;
        [System.Runtime.Serialization.DataMember(Name="Skew")]
        [PropertyGridMember(Category="[res:]Transform_/[res:]Group_", DisplayName = "[res:]Skew", ShowChildren=true, AllowNull=true)]
        public SkewSettings Skew { get { return skew; } set { skew = value; } }
        
        private MatrixSettings matrix;
        [PropertyGridMember(Category="[res:]Transform_/[res:]Group_", DisplayName = "[res:]Matrix", ShowChildren=true, AllowNull=true)]
        [System.Runtime.Serialization.DataMember(Name="Matrix")]
        public MatrixSettings Matrix { get { return matrix; } set { matrix = value; } }

        /// <summary>
        /// Builds a new group on every read. For example, Rotate with Order 2 and Scale with Order
        /// 1 yield children [scale, rotate], and WPF applies a TransformGroup's children in that
        /// sequence. LINQ orderby is stable, so settings with equal Order keep the sequence Rotate,
        /// Scale, Translate, Skew, Matrix.
        /// </summary>
        public System.Windows.Media.TransformGroup CombinedTransform
        {
            get
            {
                System.Collections.Generic.List<TransformSettings> tf = new System.Collections.Generic.List<TransformSettings>();
                if (Rotate != null)
                    tf.Add(Rotate);
                if (Scale != null)
                    tf.Add(Scale);
                if (Translate != null)
                    tf.Add(Translate);
                if (Skew != null)
                    tf.Add(Skew);
                if (Matrix != null)
                    tf.Add(Matrix);
                
                // Null rather than an empty group lets callers skip assigning a transform at all.
                if (tf.Count > 0)
                {
                    System.Windows.Media.TransformGroup tg = new System.Windows.Media.TransformGroup();
                    foreach (TransformSettings t in from tfo in tf orderby tfo.Order select tfo)
                        tg.Children.Add(t.Create());
                    return tg;
                }
                else
                    return null;
            }
        }

        protected GeometryProperties()
            : base()
        {

        }
    }
}
