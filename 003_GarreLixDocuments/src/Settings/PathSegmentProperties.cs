/*
 * Abstract serializable settings for one WPF path segment. It holds nullable stroke and
 * smooth-join flags and an integer render order, which the property grid edits. Subclasses
 * implement Create to build the actual PathSegment.
 */
using System.Windows.Media;
using System.Windows;
using System.Runtime.Serialization;
using GarreLix.UIControls;
using GarreLix.Documents.Properties;

namespace GarreLix.Documents.Settings
{
    [DataContract(Name = "PathSegmentProperties")]
    [PropertyGridExpand]
    public abstract class PathSegmentProperties : SettingsBase
    {
        #region Fields

        /// <summary>
        /// Both flags are nullable; null means neither true nor false has been chosen.
        /// </summary>
        bool? isStroked = null;
        bool? isSmoothJoin = null;
        /// <summary>
        /// Defaults to 0, so segments that never set an order all share the same value.
        /// </summary>
        int order = 0;

        #endregion

        #region Properties

        [PropertyGridMember(
            Category = "[res:]PathSegmentParameters_",
            DisplayName = "[res:]IsStroked",
            Enumerates = "true,false")]
        [DataMember(Name = "IsStroked")]
        public bool? IsStroked
        {
            get { return isStroked; }
            set { isStroked = value; }
        }

        [PropertyGridMember(
            Category = "[res:]PathSegmentParameters_",
            DisplayName = "[res:]IsSmoothJoin",
            Enumerates = "true,false")]
        [DataMember(Name = "IsSmoothJoin")]
        public bool? IsSmoothJoin
        {
            get { return isSmoothJoin; }
            set { isSmoothJoin = value; }
        }

        [PropertyGridMember(
            Category = "[res:]PathSegmentParameters_",
            DisplayName = "[res:]RenderOrder_")]
        [DataMember(Name = "Order")]
        public int Order
        {
            get { return order; }
            set { order = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each concrete segment settings class returns its own WPF PathSegment type.
        /// </summary>
        public abstract PathSegment Create();

        #endregion
    }
}
