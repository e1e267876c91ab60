/*
 * Describes a WPF Rect through two overlapping sets of optional values, and builds the Rect with
 * Create. The position is given as X and Y or as Location, and the size as Width and Height or as
 * Size. Clone copies all six values.
 */
using System;
using GarreLix.UIControls;
using System.Windows;
using GarreLix.Documents.Properties;

namespace GarreLix.Documents.Settings
{
    using Resources = GarreLix.Documents.Properties.Resources;
    [PropertyGridExpand]
	[System.Runtime.Serialization.DataContractAttribute(Name = "RectProperties")]
	public class RectSettings : GarreLix.UIControls.SettingsBase
	{
		public override string DisplayName => Resources._361155496;

		[System.Runtime.Serialization.DataMemberAttribute(Name = "Location")]
		[GarreLix.UIControls.PropertyGridMember(Category = "Rect", DisplayName = "[res:]Location")]
		public System.Nullable<Point> Location
		{
			get
			{
				return _location;
			}

			set
			{
				_location = value;
			}
		}

		private System.Nullable<Point> _location = null;

		[System.Runtime.Serialization.DataMemberAttribute(Name = "Size")]
		[GarreLix.UIControls.PropertyGridMember(Category = "Rect", DisplayName = "[res:]Size")]
		public System.Nullable<System.Windows.Size> Size
		{
			get
			{
				return _size;
			}

			set
			{
				_size = value;
			}
		}

		private System.Nullable<System.Windows.Size> _size = null;

		[System.Runtime.Serialization.DataMemberAttribute(Name = "X")]
		[GarreLix.UIControls.PropertyGridMember(Category = "Rect", DisplayName = "X")]
		public System.Nullable<double> X
		{
			get
			{
				return _x;
			}

			set
			{
				_x = value;
			}
		}

		private System.Nullable<double> _x = null;

		[GarreLix.UIControls.PropertyGridMember(Category = "Rect", DisplayName = "Y")]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "Y")]
		public System.Nullable<double> Y
		{
			get
			{
				return _y;
			}

			set
			{
				_y = value;
			}
		}

		private System.Nullable<double> _y = null;

		[GarreLix.UIControls.PropertyGridMember(Category = "Rect", DisplayName = "[res:]Width")]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "Width")]
		public System.Nullable<double> Width
		{
			get
			{
				return _width;
			}

			set
			{
				_width = value;
			}
		}

		private System.Nullable<double> _width = null;

		[System.Runtime.Serialization.DataMemberAttribute(Name = "Height")]
		[GarreLix.UIControls.PropertyGridMember(Category = "Rect", DisplayName = "[res:]Height")]
		public System.Nullable<double> Height
		{
			get
			{
				return _height;
			}

			set
			{
				_height = value;
			}
		}

		private System.Nullable<double> _height = null;

		#region Copying

		public override GarreLix.UIControls.SettingsBase Clone()
		{
			return new RectSettings()
			{
				X = this.X,
				Y = this.Y,
				Location = this.Location,
				Width = this.Width,
				Height = this.Height,
				Size = this.Size
			};
		}

		#endregion

		/// <summary>
		/// Starts from an all-zero Rect, so any value left null stays 0.
		/// </summary>
		public System.Windows.Rect Create()
		{
			Rect rect = new Rect();

			if (X != null)
				rect.X = X.Value;
			if (Y != null)
				rect.Y = Y.Value;
			// Location is used only when X or Y is missing, and then it replaces both coordinates.
			// With X = 10, Y null and Location (3,4), the result is at (3,4), so the lone X is
			// lost. With both X and Y set, Location is ignored.
			if ((Location != null) && ((X == null) || (Y == null)))
				rect.Location = Location.Value;
			// Rect rejects a negative width or height with an ArgumentException.
			if (Width != null)
				rect.Width = Width.Value;
			if (Height != null)
				rect.Height = Height.Value;
			// Size follows the same rule against Width and Height. With Width = 5, Height null and
			// Size 2 by 3, the rect ends up 2 by 3.
			if ((Size != null) && ((Width == null) || (Height == null)))
				rect.Size = Size.Value;

			return rect;
		}
	}
}
