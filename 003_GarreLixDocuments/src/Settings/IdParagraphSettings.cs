/*
 * Paragraph settings that add a reference category and an integer Number; the category is picked
 * in the property grid from the "reference_categories" drop-down. CloneTextSettings makes a new
 * instance and copies into it through Clone.
 */
using GarreLix.UIControls;
using System.ComponentModel;
using System.Windows;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using double_nullable = System.Nullable<double>;
using int_nullable = System.Nullable<int>;
using object_array = System.Object[];
namespace GarreLix.Documents.Settings {
		[PropertyGridExpand]
		[DataContract(
			
		Name="IDParagraphSettings" 
		
)]
	public class IdParagraphSettings : ParagraphSettings {
		private string category = null;
		private int number = 0;
		public override string DisplayName {
			get {
				return global::GarreLix.Documents.Properties.Resources.IdParagraph;
			}
		}
			
		[DataMember(
			
		Name="Category" 
		
)]
		[PropertyGridMember(
			
		Category="[res:]Identity_" 
		
, 
			
		DisplayName="[res:]Category" 
		
			, NonlocalizedEditable = true
			, ShowDropDown = true
			, FormatterType = "-"
			, DropDownItemsSource = "reference_categories"
)]
		public string Category {
			get {
				return category;
			}
			set {
				category = value;
			}
		}
		
		/// <summary>
		/// Number has no DataMember or PropertyGridMember, so it is not serialized or shown for
		/// editing; it only survives CloneTextSettings and Clone.
		/// </summary>
		public int Number {
			get {
				return number;
			}
			set {
				number = value;
			}
		}
	
		public override TextSettings CloneTextSettings () {
			IdParagraphSettings copy = new IdParagraphSettings ();
			copy.Clone (this);
			
			return copy;
		}
		
		/// <summary>
		/// The base copies its own values first. Category and Number are copied only when the
		/// source is also an IdParagraphSettings, so cloning from another TextSettings leaves both
		/// as they were, which is null and 0 on a fresh instance.
		/// </summary>
		public override void Clone (TextSettings source)
		{
			base.Clone(source);
			if (source is IdParagraphSettings) {
				IdParagraphSettings other = source as IdParagraphSettings;
				Category = other.Category;
				Number = other.Number;
			}
		}
				
	}
}
