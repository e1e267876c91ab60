/*
 * Describes a WPF List through three nullable values (marker style, marker offset and start index)
 * and three child settings objects for items, alternate items and item paragraphs. A null value
 * means "not set". WriteAttributes emits each set value as an attribute and ReadAttributes parses
 * it back. ApplyTo pushes the values onto a List element or clears them there, and LoadFrom reads
 * them from a List, mapping defaults to null. WriteAttributes and ApplyTo share a written
 * dictionary with the base class and with other calls, so the first settings object that supplies
 * a value for a key wins.
 */
using System;
using System.IO;
using System.Windows.Documents;
using GarreLix.UIControls;
using System.ComponentModel;
using System.Windows;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using System.Xml;
using double_nullable = System.Nullable<double>;
using int_nullable = System.Nullable<int>;
using object_array = System.Object[];
using TextMarkerStyle_nullable = System.Nullable<System.Windows.TextMarkerStyle>;
namespace GarreLix.Documents.Settings {
		[PropertyGridExpand]
		[DataContract(
			
		Name="ListSettings" 
		
)]
	public class ListSettings : BlockSettings {
		
		/// <summary>
		/// The three child settings stay null until assigned or cloned. The grid shows them
		/// read-only with an expander.
		/// </summary>
		private ListItemSettings itemSettings = null;
		
		private ListItemSettings alterItemSettings = null;
		
		private ParagraphSettings itemParagraphSettings = null;
		
		public override string DisplayName {
			get {
				return global::GarreLix.Documents.Properties.Resources.List;
			}
		}

		[PropertyGridMember(
			
		Category="[res:]ListLayout" 
		
, 
			
		DisplayName="[res:]MarkerStyle" 
		
, 
			
		FormatterType="None,Disc,Circle,Square,Box,LowerRoman,UpperRoman,LowerLatin,UpperLatin,Decimal" 
		
)]
		[DataMember(
			
		Name="MarkerStyle" 
		
)]
		public TextMarkerStyle_nullable MarkerStyle {
			get {
				return markerStyle;
			}
			set {
				markerStyle = value;
			}
		}
		
		[DataMember(
			
		Name="MarkerOffset" 
		
)]
		[PropertyGridMember(
			
		Category="[res:]ListLayout" 
		
, 
			
		DisplayName="[res:]MarkerOffset" 
		
)]
		public double_nullable MarkerOffset {
			get {
				return markerOffset;
			}
			set {
				markerOffset = value;
			}
		}
		
		[DataMember(
			
		Name="StartIndex" 
		
)]
		[PropertyGridMember(
			
		Category="[res:]ListLayout" 
		
, 
			
		DisplayName="[res:]StartIndex" 
		
)]
		public int_nullable StartIndex {
			get {
				return startIndex;
			}
			set {
				startIndex = value;
			}
		}
					
		[PropertyGridMember(
			
		Category="[res:]ListItemProperties" 
		
			, ShowExpander = true
, 
			
		DisplayName="[res:]ListItemLayout" 
		
, 
			
		IsReadOnly=true 
		
)]
		[DataMember(
			
		Name="ItemSettings" 
		
)]
		public ListItemSettings ItemSettings {
			get {
				return itemSettings;
			}
			set {
				itemSettings = value;
			}
		}
			
		[DataMember(
			
		Name="AlterItemSettings" 
		
)]
		[PropertyGridMember(
			
		Category="[res:]ListItemProperties" 
		
			, ShowExpander = true
, 
			
		DisplayName="[res:]AlterListItemLayout" 
		
, 
			
		IsReadOnly=true 
		
)]
		public ListItemSettings AlterItemSettings {
			get {
				return alterItemSettings;
			}
			set {
				alterItemSettings = value;
			}
		}
		
		[DataMember(
			
		Name="ItemParagraphSettings" 
		
)]
		[PropertyGridMember(
			
		Category="[res:]ListItemProperties" 
		
			, ShowExpander = true
, 
			
		DisplayName="[res:]ParagraphLayout" 
		
, 
			
		IsReadOnly=true 
		
)]
		public ParagraphSettings ItemParagraphSettings {
			get {
				return itemParagraphSettings;
			}
			set {
				itemParagraphSettings = value;
			}
		}
	
		/// <summary>
		/// The base comparison and a type check run first, so an argument that is not a
		/// ListSettings is never equal.
		/// </summary>
		public override bool IsSameAs (TextSettings settings) {
			if (!base.IsSameAs(settings)) {
				return false;
			}
			if (!(settings is ListSettings)) {
				return false;
			}
			
			// Each child settings object must be null on both sides, or non-null on both sides and
			// equal by IsSameAs; one null and one set counts as a difference.
			ListSettings other = settings as ListSettings;
			if ((ItemSettings != null) && (other.ItemSettings == null) || (ItemSettings == null) && (other.ItemSettings != null) || (ItemSettings != null) && (!ItemSettings.IsSameAs(other.ItemSettings))) {
				return false;
			}
			if ((AlterItemSettings != null) && (other.AlterItemSettings == null) || (AlterItemSettings == null) && (other.AlterItemSettings != null) || (AlterItemSettings != null) && (!AlterItemSettings.IsSameAs(other.AlterItemSettings))) {
				return false;
			}
			if ((ItemParagraphSettings != null) && (other.ItemParagraphSettings == null) || (ItemParagraphSettings == null) && (other.ItemParagraphSettings != null) || (ItemParagraphSettings != null) && (!ItemParagraphSettings.IsSameAs(other.ItemParagraphSettings))) {
				return false;
			}
			// The three nullable values follow the same null-on-both-sides rule and are then
			// compared by Value. For example, a MarkerOffset of 2.0 against 2.0 is equal, while
			// 2.0 against null is not.
			if ((markerStyle == null) && (other.MarkerStyle != null) || (markerStyle != null) && (other.MarkerStyle == null) || (markerStyle != null) && (other.MarkerStyle != null) && (markerStyle.Value != other.MarkerStyle.Value)) {
				return false;
			}
			if ((markerOffset == null) && (other.MarkerOffset != null) || (markerOffset != null) && (other.MarkerOffset == null) || (markerOffset != null) && (other.MarkerOffset != null) && (markerOffset.Value != other.MarkerOffset.Value)) {
				return false;
			}
			if (((startIndex != null) && (other.StartIndex == null) || (startIndex == null) && (other.StartIndex != null) || (startIndex != null) && (other.StartIndex != null) && (startIndex.Value != other.StartIndex.Value))) {
				return false;
			}
			
			return true;
		}
		
		public override TextSettings CloneTextSettings () {
			ListSettings copy = new ListSettings ();
			copy.Clone (this);
			
			return copy;
		}
		
		/// <summary>
		/// Each non-null child of the source is copied into a newly created object, so the copy and
		/// the source do not share child objects. The item paragraph copy is always of type
		/// ParagraphSettings, whatever the source child's type. The nullable values are assigned
		/// directly.
		/// </summary>
		public override void Clone (TextSettings source)
		{
			base.Clone(source);
			if (source is ListSettings) {
				ListSettings other = source as ListSettings;
				if (other.ItemSettings != null) {
					ItemSettings = new ListItemSettings();
					ItemSettings.Clone(other.ItemSettings);
				}
				if (other.AlterItemSettings != null) {
					AlterItemSettings = new ListItemSettings();
					AlterItemSettings.Clone(other.AlterItemSettings);
				}
				if (other.ItemParagraphSettings != null) {
					ItemParagraphSettings = new ParagraphSettings();
					ItemParagraphSettings.Clone(other.ItemParagraphSettings);
				}
				MarkerStyle = other.MarkerStyle;
				MarkerOffset = other.MarkerOffset;
				StartIndex = other.StartIndex;
			}
		}
		
		public override void WriteAttributes(	
			TextWriter writer
			, Dictionary<string, bool> written) {
			
			base.WriteAttributes(writer, written);
			
			// Base attributes are written first. A key mapped to true means an earlier call
			// already wrote it, so the key is skipped. A null value writes nothing and records
			// false only if the key is absent, which leaves room for a later call. Trace: the
			// first call has MarkerStyle null and records false; the second has Square, writes
			// MarkerStyle="Square" and records true; a third with Box writes nothing.
			if ((MarkerStyle != null) && ((! written.ContainsKey("MarkerStyle")) || (! written["MarkerStyle"]))) {
				// MarkerOffset is written with the invariant culture, so 1.5 is always "1.5".
				writer.Write("MarkerStyle=\"" + markerStyle.Value.ToString() + "\" ");
				written["MarkerStyle"] = true;
			}
			else if (! written.ContainsKey("MarkerStyle")) {
				written["MarkerStyle"] = false;
			}
			if ((MarkerOffset != null) && ((! written.ContainsKey("MarkerOffset")) || (! written["MarkerOffset"]))) {
				writer.Write("MarkerOffset=\"" + markerOffset.Value.ToString(CultureInfo.InvariantCulture) + "\" ");
				written["MarkerOffset"] = true;
			}
			else if (! written.ContainsKey("MarkerOffset")) {
				written["MarkerOffset"] = false;
			}
			if ((StartIndex != null) && ((! written.ContainsKey("StartIndex")) || (! written["StartIndex"]))) {
				writer.Write("StartIndex=\"" + startIndex.Value.ToString() + "\" ");
				written["StartIndex"] = true;
			}
			else if (! written.ContainsKey("StartIndex")) {
				written["StartIndex"] = false;
			}
		}
		
		public override void ReadAttributes(XmlNode node)
		{
			base.ReadAttributes(node);
			
			// Enum.Parse expects the member name as WriteAttributes wrote it, such as "Square",
			// and throws on a name it does not know. An attribute missing from the node leaves its
			// field unchanged.
			if (node.Attributes["MarkerStyle"] != null) {
				markerStyle = (TextMarkerStyle_nullable) Enum.Parse(typeof(TextMarkerStyle), node.Attributes["MarkerStyle"].Value);
			}
			if (node.Attributes["MarkerOffset"] != null) {
				try {
					double parsed;
					// Tries the invariant culture first, which matches WriteAttributes, and then
					// falls back to the current culture. If that also throws, the exception is
					// swallowed and markerOffset keeps its previous value.
					markerOffset = Double.TryParse(node.Attributes["MarkerOffset"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : Double.Parse(node.Attributes["MarkerOffset"].Value);
				}
				catch (Exception) { }
			}
			if (node.Attributes["StartIndex"] != null) {
				startIndex = Int32.Parse(node.Attributes["StartIndex"].Value);
			}
		}

		public override void ApplyTo(	
			TextElement element
			, Dictionary<string, bool> written) {
			
			base.ApplyTo(element, written);
			// An element that is not a List receives only the base values.
			if (element is List) {
				List list = element as List;
				
				// Uses the same first-wins rule as WriteAttributes. When the value is null and no
				// earlier call has recorded the key, ClearValue removes any local value so the
				// List falls back to its default instead of keeping an old one. If the key is
				// already recorded, the property is left alone.
				if ((MarkerStyle != null) && ((! written.ContainsKey("MarkerStyle")) || (! written["MarkerStyle"]))) {
					list.MarkerStyle = markerStyle.Value;
					written["MarkerStyle"] = true;
				}
				else if (! written.ContainsKey("MarkerStyle")) {
					list.ClearValue(List.MarkerStyleProperty);
					written["MarkerStyle"] = false;
				}
				if ((MarkerOffset != null) && ((! written.ContainsKey("MarkerOffset")) || (! written["MarkerOffset"]))) {
					list.MarkerOffset = markerOffset.Value;
					written["MarkerOffset"] = true;
				}
				else if (! written.ContainsKey("MarkerOffset")) {
					list.ClearValue(List.MarkerOffsetProperty);
					written["MarkerOffset"] = false;
				}
				if ((StartIndex != null) && ((! written.ContainsKey("StartIndex")) || (! written["StartIndex"]))) {
					list.StartIndex = startIndex.Value;
					written["StartIndex"] = true;
				}
				else if (! written.ContainsKey("StartIndex")) {
					list.ClearValue(List.StartIndexProperty);
					written["StartIndex"] = false;
				}
			}
		}

		/// <summary>
		/// Values that match the defaults this method checks for are read back as null, so a later
		/// ApplyTo clears them instead of setting them.
		/// </summary>
		public override void LoadFrom(TextElement element)
		{
			base.LoadFrom(element);
			if (element is List) {
				List list = element as List;
				
				// TextMarkerStyle.Disc, the WPF default, is treated as unset.
				if (list.MarkerStyle != TextMarkerStyle.Disc) {
					markerStyle = list.MarkerStyle;
				}
				else {
					markerStyle = null;
				}
				
				// A zero or NaN offset is stored as null, so a later ApplyTo clears the property.
				// Any other offset, such as 4, is kept.
				if ((list.MarkerOffset != 0) && (!double.IsNaN(list.MarkerOffset))) {
					markerOffset = list.MarkerOffset;
				}
				else {
					markerOffset = null;
				}
				
				// Only 0 maps to null; any other index, such as 1, is stored.
				if (list.StartIndex != 0) {
					startIndex = list.StartIndex;
				}
				else {
					startIndex = null;
				}
			}
		}

				/// <summary>
				/// Null in these fields means unset, and IsSameAs, WriteAttributes and ApplyTo all
				/// test for it.
				/// </summary>
				private TextMarkerStyle_nullable markerStyle = null;
				
				private double_nullable markerOffset = null;
				
				private int_nullable startIndex = null;
			}
}
