/*
 * Abstract serializable settings for a WPF geometry. They hold up to five optional transform
 * parameter objects (rotate, scale, translate, skew and matrix), which the property grid shows
 * under one transform group category. CombinedTransform turns whichever of these are set into a
 * single WPF TransformGroup, ordered by each one's Order value. Subclasses supply Create to build
 * the geometry itself.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using GarreLix.UIControls;
using GarreLix.Documents.Properties;
using WPM = System.Windows.Media;

namespace GarreLix.Documents.Settings
{
    using Resources = GarreLix.Documents.Properties.Resources;
    [DataContract(Name = "GeometryProperties")]
    [PropertyGridExpand]
    public abstract class GeometryProperties : SettingsBase
    {
        #region Fields

        /// <summary>
        /// Each transform field starts null, and null means "not applied": CombinedTransform skips
        /// it, so a new instance carries no transform at all.
        /// </summary>
        RotationTransformParams rotate = null;
        ScaleTransformParams scale = null;
        TranslateTransformParams translate = null;
        SkewTransformSettings skew = null;
        MatrixSettings matrix = null;

        #endregion
       
        #region Properties

        public override string DisplayName
        {
            get { return Resources.TGname; }
        }

        [PropertyGridMember(
            Category = "[res:]Transform_/[res:]Group_",
            DisplayName = "[res:]Rotate",
            DisplayNameExpandable = true,
            ExpandMember = true)]
        [DataMember(Name = "Rotate")]
        public RotationTransformParams Rotate
        {
            get { return rotate; }
            set { rotate = value; }
        }

        [PropertyGridMember(
            Category = "[res:]Transform_/[res:]Group_",
            DisplayName = "[res:]Scale",
            DisplayNameExpandable = true,
            ExpandMember = true)]
        [DataMember(Name = "Scale")]
        public ScaleTransformParams Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        [PropertyGridMember(
            Category = "[res:]Transform_/[res:]Group_",
            DisplayName = "[res:]Translate",
            DisplayNameExpandable = true, 
            ExpandMember = true)]
        [DataMember(Name = "Translate")]
        public TranslateTransformParams Translate
        {
            get { return translate; }
            set { translate = value; }
        }

        [PropertyGridMember(
            Category = "[res:]Transform_/[res:]Group_",
            DisplayName = "[res:]Skew",
            DisplayNameExpandable = true,
            ExpandMember = true)]
        [DataMember(Name = "Skew")]
        public SkewTransformSettings Skew
        {
            get { return skew; }
            set { skew = value; }
        }

        [PropertyGridMember(
            Category = "[res:]Transform_/[res:]Group_",
            DisplayName = "[res:]Matrix",
            DisplayNameExpandable = true,
            ExpandMember = true)]
        [DataMember(Name = "Matrix")]
        public MatrixSettings Matrix
        {
            get { return matrix; }
            set { matrix = value; }
        }

        /// <summary>
        /// Builds a new TransformGroup on every read, so changes to the five properties show up in
        /// the next read. Callers must handle a null result.
        /// </summary>
        public WPM.TransformGroup CombinedTransform
        {
            get
            {
                // The non-null transforms are gathered as TransformParams in a fixed list order:
                // rotate, scale, translate, skew, matrix.
                List<TransformParams> transforms = new List<TransformParams>();
                if(this.Rotate != null)
                    transforms.Add(this.Rotate);
                if(this.Scale != null)
                    transforms.Add(this.Scale);
                if(this.Translate != null)
                    transforms.Add(this.Translate);
                if(this.Skew != null)
                    transforms.Add(this.Skew);
                if(this.Matrix != null)
                    transforms.Add(this.Matrix);
                // An empty list yields null rather than an empty TransformGroup.
                if (transforms.Count > 0)
                {
                    WPM.TransformGroup tg = new WPM.TransformGroup();
                    // OrderBy is a stable sort, so transforms with equal Order keep the list order
                    // above. For example, Rotate with Order 2 and Scale with Order 1 add the scale
                    // child first. TransformGroup composes its children in the order they are
                    // added, so Order changes the visual result.
                    foreach (TransformParams tp in transforms.OrderBy(d => d.Order))
                        tg.Children.Add(tp.Create());

                    return tg;
                }
                
                return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Implemented by each concrete geometry settings class to produce its WPF Geometry.
        /// </summary>
        public abstract WPM.Geometry Create();

        #endregion
    }
}
