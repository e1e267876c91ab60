/*
 * Holds the format string for an inline ID holder and adds it to the InlineSettings equality and
 * copy operations. CreateCopy builds a fresh instance and fills it through Clone, so Clone alone
 * decides which values a copy carries.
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
		[DataContract(
			
		Name="IDHolderSettings" 
		
)]
		[PropertyGridExpand]
	public class IdHolderSettings : InlineSettings {
		private string formatString = null;	
		public override string Title {
			get {
				return global::GarreLix.Documents.Properties.Resources.IdHolder;
			}
		}
		
		[PropertyGridMember(
			
		Category="[res:]OutputStyle" 
		
, 
			
		DisplayName="[res:]Format" 
		
)]
		[DataMember(
			
		Name="FormatStr" 
		
)]
		public string FormatString {
			get {
				return formatString;
			}
			set {
				formatString = value;
			}
		}
	
		/// <summary>
		/// Returns true only when the base comparison passes, the argument is an IdHolderSettings
		/// and both format strings match by value. Two null format strings count as equal.
		/// </summary>
		public override bool IsSameSettings (DocumentSettings settings) {
			if (!base.IsSameSettings(settings)) {
				return false;
			}
			if (!(settings is IdHolderSettings)) {
				return false;
			}
			
			IdHolderSettings other = settings as IdHolderSettings;
			
			if (other.FormatString != FormatString) {
				return false;
			}
			
			return true;
		}
		
		public override DocumentSettings CreateCopy () {
			IdHolderSettings copy = new IdHolderSettings ();
			copy.Clone (this);
			
			return copy;
		}
		
		public override void Clone (DocumentSettings source)
		{
			base.Clone(source);
			if (source is IdHolderSettings) {
				IdHolderSettings other = source as IdHolderSettings;
				FormatString = other.FormatString;
			}
		}
				
	}
}
