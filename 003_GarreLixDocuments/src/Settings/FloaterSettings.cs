/*
 * Holds an optional horizontal alignment and width for a WPF Floater, on top of the anchored-block
 * settings, and moves them between attribute text, an XmlNode, a live Floater and other settings
 * objects. Each write, read, apply and load override calls the base version first and then handles
 * its own two values. WriteAttributes and ApplyTo share an attributesDone dictionary with other
 * settings objects in the same pass. A true entry means an earlier object already wrote or applied
 * that value, so this one skips it. A false entry only records that no earlier object had a value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Windows.Documents;
using GarreLix.UIControls;
using System.Windows;
using GarreLix.Documents;
using GarreLix.Documents.Properties;

namespace GarreLix.Documents.Settings
{
    using Resources = GarreLix.Documents.Properties.Resources;
	[PropertyGridExpand]
	[System.Runtime.Serialization.DataContractAttribute(Name = "FloaterSettings")]
	public class FloaterSettings : AnchoredBlockSettings
	{
		public override string DisplayName => Resources._1006862938;

		[GarreLix.UIControls.PropertyGridMember(Category = "[res:]FloaterLayout", DisplayName = "[res:]HorizontalAlignment", _394807251 = "Left,Center,Right,Stretch")]
		[System.Runtime.Serialization.DataMemberAttribute(Name = "HorizontalAlignment")]
		public System.Nullable<System.Windows.HorizontalAlignment> HorizontalAlignment
		{
			get
			{
				return _horizontalAlignment;
			}

			set
			{
				_horizontalAlignment = value;
			}
		}

		private System.Nullable<System.Windows.HorizontalAlignment> _horizontalAlignment = null;

		[System.Runtime.Serialization.DataMemberAttribute(Name = "Width")]
		[GarreLix.UIControls.PropertyGridMember(Category = "[res:]FloaterLayout", DisplayName = "[res:]Width")]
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

		#region Comparison and cloning

		/// <summary>
		/// Each value matches only if both sides are null, or both are set and equal. For example,
		/// a null width against 100 gives false, as does Left against Center. An other that is not
		/// a FloaterSettings always fails once the base comparison has passed.
		/// </summary>
		public override bool IsSameAs(TextSettings other)
		{
			if (!base.IsSameAs(other))
				return false;

			if (!(other is FloaterSettings))
				return false;

			FloaterSettings floaterSettings = other as FloaterSettings;

			return
				(((!_horizontalAlignment.HasValue) && (!floaterSettings.HorizontalAlignment.HasValue)) ||
				((_horizontalAlignment.HasValue) && (floaterSettings.HorizontalAlignment.HasValue) && (_horizontalAlignment.Value == floaterSettings.HorizontalAlignment.Value))) &&
				(((!_width.HasValue) && (!floaterSettings.Width.HasValue)) ||
				((_width.HasValue) && (floaterSettings.Width.HasValue) && (_width.Value == floaterSettings.Width.Value)));
		}
		public override TextSettings CloneTextSettings()
		{
			FloaterSettings copy = new FloaterSettings();
			copy.Clone(this);
			return copy;
		}
		/// <summary>
		/// When source is some other TextSettings type, only the base part is copied, and this
		/// object keeps its current alignment and width.
		/// </summary>
		public override void Clone(TextSettings source)
		{
			base.Clone(source);

			if (source is FloaterSettings)
			{
				FloaterSettings floaterSettings = source as FloaterSettings;

				this.HorizontalAlignment = floaterSettings.HorizontalAlignment;
				this.Width = floaterSettings.Width;
			}
		}

		#endregion

		#region Writing

		public override void WriteAttributes(System.IO.TextWriter writer, Dictionary<string, bool> attributesDone)
		{
			base.WriteAttributes(writer, attributesDone);

			// A value is written unless an earlier object already marked the key true. With no
			// value, the key is set to false only if it is missing, so a false never overwrites an
			// earlier true. The enum name, such as Center, is written so that ReadAttributes can
			// parse it back.
			if (HorizontalAlignment != null && (!attributesDone.ContainsKey("HorizontalAlignment") || !attributesDone["HorizontalAlignment"]))
			{
				writer.Write("HorizontalAlignment=\"" + _horizontalAlignment.Value.ToString() + "\" ");
				attributesDone["HorizontalAlignment"] = true;
			}
			else
				if (!attributesDone.ContainsKey("HorizontalAlignment"))
					attributesDone["HorizontalAlignment"] = false;
			if (Width != null && (!attributesDone.ContainsKey("Width") || !attributesDone["Width"]))
			{
				// The double is written with the invariant culture, so the decimal separator
				// is always a period.
				writer.Write("Width=\"" + _width.Value.ToString(CultureInfo.InvariantCulture) + "\" ");
				attributesDone["Width"] = true;
			}
			else
				if (!attributesDone.ContainsKey("Width"))
					attributesDone["Width"] = false;
		}

		#endregion

		#region Reading

		public override void ReadAttributes(XmlNode node)
		{
			base.ReadAttributes(node);
			// Enum.Parse is case-sensitive here, so "center" is not accepted, and the exception it
			// throws for an unknown name is not caught.
			if (node.Attributes["HorizontalAlignment"] != null)
				_horizontalAlignment = (System.Windows.HorizontalAlignment)System.Enum.Parse(typeof(System.Windows.HorizontalAlignment), node.Attributes["HorizontalAlignment"].Value);
			if (node.Attributes["Width"] != null)
			{
				try
				{
					double parsedWidth;
					// The invariant culture is tried first, matching what WriteAttributes writes
					// (for example "12.5"). Only if that fails is the current culture used, and if
					// that parse also throws, the catch leaves the previous width in place.
					_width = double.TryParse(node.Attributes["Width"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedWidth) ? parsedWidth : double.Parse(node.Attributes["Width"].Value);
				}
				catch
				{
				}
			}
		}

		#endregion

		#region Applying

		public override void ApplyTo(TextElement element, Dictionary<string, bool> attributesDone)
		{
			base.ApplyTo(element, attributesDone);

			if (element is Floater)
			{
				Floater floater = element as Floater;

				if (_horizontalAlignment != null && (!attributesDone.ContainsKey("HorizontalAlignment") || !attributesDone["HorizontalAlignment"]))
				{
					floater.HorizontalAlignment = _horizontalAlignment.Value;
					attributesDone["HorizontalAlignment"] = true;
				}
				else
					if (!attributesDone.ContainsKey("HorizontalAlignment"))
					{
						// This runs only for the first object that sees the key with no value, and
						// it removes the Floater's local value so its default returns. A later
						// object that has a value can still set it, because false does not block
						// it.
						floater.ClearValue(Floater.HorizontalAlignmentProperty);
						attributesDone["HorizontalAlignment"] = false;
					}
				if (_width != null && (!attributesDone.ContainsKey("Width") || !attributesDone["Width"]))
				{
					floater.Width = _width.Value;
					attributesDone["Width"] = true;
				}
				else
					if (!attributesDone.ContainsKey("Width"))
					{
						floater.ClearValue(Floater.WidthProperty);
						attributesDone["Width"] = false;
					}
			}
		}

		#endregion

		#region Loading

		/// <summary>
		/// Stretch, a width of 0 and an automatic NaN width are read back as null, so a Floater
		/// with explicit Stretch or width 0 reloads as not set.
		/// </summary>
		public override void LoadFrom(TextElement element)
		{
			base.LoadFrom(element);

			if (element is Floater)
			{
				Floater floater = element as Floater;

				if (floater.HorizontalAlignment != System.Windows.HorizontalAlignment.Stretch)
					_horizontalAlignment = floater.HorizontalAlignment;
				else
					_horizontalAlignment = null;
				if (!double.IsNaN(floater.Width) && floater.Width != 0)
					_width = floater.Width;
				else
					_width = null;
			}
		}

		#endregion
	}
}
