/*
 * Holds a gradient stop's color and optional offset as property-grid values and copies them with
 * Clone.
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
	[System.Runtime.Serialization.DataContractAttribute(Name = "GradientStopProperties")]
	public class GradientStopSettings : GarreLix.UIControls.SettingsBase
	{
		public override string DisplayName => Resources._1970692020;

		[System.Runtime.Serialization.DataMemberAttribute(Name = "Color")]
		[GarreLix.UIControls.PropertyGridMember(Category = "[res:]GradientStop_", DisplayName = "[res:]__861167050", __2115672374 = GarreLix.UIControls.PropertyEditorKind.__1553983573)]
		public System.Drawing.Color Color
		{
			get
			{
				return _color;
			}

			set
			{
				_color = value;
			}
		}

		/// <summary>
		/// A default-constructed System.Drawing.Color is Color.Empty, so a new stop starts with an
		/// empty color rather than a chosen one.
		/// </summary>
		private System.Drawing.Color _color = new System.Drawing.Color();
		[System.Runtime.Serialization.DataMemberAttribute(Name = "Offset")]
		[GarreLix.UIControls.PropertyGridMember(Category = "[res:]GradientStop_", DisplayName = "[res:]__1941664710")]
		public System.Nullable<double> Offset
		{
			get
			{
				return _offset;
			}

			set
			{
				_offset = value;
			}
		}

		/// <summary>
		/// Null means no offset has been chosen.
		/// </summary>
		private System.Nullable<double> _offset = null;
		#region Copying

		/// <summary>
		/// Both values are structs or nullable structs, so the copy shares no state with the
		/// original.
		/// </summary>
		public override GarreLix.UIControls.SettingsBase Clone()
		{
			return new GradientStopSettings()
			{
				Color = this.Color,
				Offset = this.Offset
			};
		}

		#endregion
	}
}
