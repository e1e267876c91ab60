/*
 * Describes a rectangle geometry by its Rect and optional corner radii, and turns it into a WPF
 * RectangleGeometry through Create. Clone builds a new instance with a cloned Rect and the same
 * radii.
 */
using System.Windows.Media;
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
			
		Name="RectangleGeometryProperties" 
		
)]
	public class RectangleGeometryProperties : GeometryProperties {
		
		private double_nullable radiusX = null;
		
		private double_nullable radiusY = null;
		
		private RectSettings rect = null;
		public override string DisplayName {
			get {
				return global::GarreLix.Documents.Properties.Resources.RectangleGeometry;
			}
		}
		
		[PropertyGridMember(
			
		Category="[res:]Parameters_" 
		
, 
			
		DisplayName="[res:]RadiusX" 
		
)]
		[DataMember(
			
		Name="RadiusX" 
		
)]
		public double_nullable RadiusX {
			get {
				return radiusX;
			}
			set {
				radiusX = value;
			}
		}
		
		[PropertyGridMember(
			
		Category="[res:]Parameters_" 
		
, 
			
		DisplayName="[res:]RadiusY" 
		
)]
		[DataMember(
			
		Name="RadiusY" 
		
)]
		public double_nullable RadiusY {
			get {
				return radiusY;
			}
			set {
				radiusY = value;
			}
		}
		
		[DataMember(
			
		Name="Rect" 
		
)]
		[PropertyGridMember(
			
		Category="[res:]Parameters_" 
		
			, ShowExpander = false
, 
			
		DisplayName="[res:]Rect" 
		
, 
			
		IsReadOnly=false 
		
)]
		public RectSettings Rect {
			// Creates an empty RectSettings on first read, so Rect never returns null, even after
			// being set to null. Clone and Create both read Rect without a null check.
			get {
				if (rect == null) {
					rect = new RectSettings();
				}
				
				return rect;
			}
			set {
				rect = value;
			}
		}

	
		public override SettingsBase Clone () {
			
			return new RectangleGeometryProperties() {
					Rect = Rect.Clone() as RectSettings, 
					RadiusX = RadiusX, 
					RadiusY = RadiusY
				};
		}
		
		/// <summary>
		/// Radii left null are not assigned, so the geometry keeps the RectangleGeometry default of
		/// 0 and has square corners. CombinedTransform, inherited from the base class, is cast to
		/// Transform and applied only when it is non-null.
		/// </summary>
		public override Geometry Create()
		{
			RectangleGeometry geometry = new RectangleGeometry();
			geometry.Rect = Rect.Create();
			if (RadiusX != null) {
				geometry.RadiusX = RadiusX.Value;
			}
			if (RadiusY != null) {
				geometry.RadiusY = RadiusY.Value;
			}
			if (CombinedTransform != null) {
				geometry.Transform = (Transform) CombinedTransform;
			}
			
			return geometry;
		}
	}
}
