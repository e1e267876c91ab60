using System.IO;
using System.Windows.Documents;
using GarreLix.UIControls;
using System.Windows;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Xml.Serialization;
using double_nullable = System.Nullable<double>;
using int_nullable = System.Nullable<int>;
using object_array = System.Object[];
namespace GarreLix.Documents.Settings {
		/// <summary>
		/// Adds no members, so equality, attribute output and cloning come from TextSettings; a
		/// copy keeps only what the base class holds.
		/// </summary>
		[PropertyGridExpand]
		[DataContract(
			
		Name="ListItemSettings" 
		
)]
	public class ListItemSettings : TextSettings {
		public override string DisplayName {
			get {
				return global::GarreLix.Documents.Properties.Resources.ListItem;
			}
		}

	
		/// <summary>
		/// Writes nothing beyond the base attributes, and keeps the shared written map that the
		/// base updates.
		/// </summary>
		public override void WriteAttributes(TextWriter writer, Dictionary<string, bool> written) {
			base.WriteAttributes (writer, written);
		}
		
		public override TextSettings CloneTextSettings () {
			ListItemSettings copy = new ListItemSettings ();
			copy.Clone (this);
			
			return copy;
		}
		
	}
}
