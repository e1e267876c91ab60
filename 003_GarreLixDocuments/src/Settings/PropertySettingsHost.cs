/*
 * Holds settings that are serialized by data contract and edited in a property grid: an optional
 * export mode, a schema export name, three storage names and a style id. The host reaches its
 * Document only through a weak reference, so it does not keep that document alive. Both the
 * Properties pass-through and the type Filter work only while Model still resolves. Clone copies
 * the plain values, shares the same document and clones its Properties.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using GarreLix.UIControls;
using GarreLix.Serialization;
using GarreLix.Documents.Models;

namespace GarreLix.Documents.Settings
{
	[DataContract (Name = "PropertySettingsHost")]
	[PropertyGridExpand]
	public class PropertySettingsHost : SettingsBase
	{
		public override string DisplayName
		{
			get { return global::GarreLix.Documents.Properties.Resources.__1843778984; }
		}
		#region src(property-settingshost-1.cs)
		/// <summary>
		/// Nullable, so null stands for an export mode that was never set, as distinct from any
		/// listed mode.
		/// </summary>
		[DataMember(Name = "ExportKind")]
		[PropertyGridMember(
		Category = "[res:]_696502213/[res:]SerializationControl",
		DisplayName = "[res:]__436298219",
		Description = "[res:]ExportKindTip",
		_394807251 = "None,Skip,BranchOut,Duplicate",
		_1333487300 = false)]
		public GarreLix.Serialization.DataExportMode? ExportKind
		{
			get;
			set;
		}

		[DataMember(Name = "SchemaExportName")]
		[PropertyGridMember(
		Category = "[res:]_696502213/[res:]SerializationControl",
		DisplayName = "[res:]BranchoutTo",
		Description = "[res:]SchemaExportNameTip")]
		public string SchemaExportName
		{
			get
			{
				return schemaExportName;
			}
			set
			{
				schemaExportName = value;
			}
		}
		string schemaExportName = null;

		[DataMember(Name = "DataStorageName")]
		[PropertyGridMember(
		Category = "[res:]_696502213/[res:]_1816514090",
		DisplayName = "[res:]Name",
		Description = "[res:]_2032535691")]
		public string DataStorageName
		{
			get
			{
				return dataStorageName;
			}
			set
			{
				dataStorageName = value;
			}
		}
		string dataStorageName = null;

		[DataMember(Name = "TextStorageName")]
		[PropertyGridMember(
		Category = "[res:]_696502213/[res:]_1816514090",
		DisplayName = "[res:]Text",
		Description = "[res:]StorageTextDescr")]
		public string TextStorageName
		{
			get
			{
				return textStorageName;
			}
			set
			{
				textStorageName = value;
			}
		}
		string textStorageName = null;

		[PropertyGridMember(
		Category = "[res:]_696502213/[res:]_1816514090",
		DisplayName = "[res:]Binary",
		Description = "[res:]StorageBinDescr")]
		[DataMember(Name = "BinaryStorageName")]
		public string BinaryStorageName
		{
			get
			{
				return binaryStorageName;
			}
			set
			{
				binaryStorageName = value;
			}
		}
		string binaryStorageName = null;

		[DataMember(Name = "StyleID")]
		[PropertyGridMember(
		Category = "[res:]Layout/[res:]__1350101758",
		DisplayName = "[res:]__1577583573",
		_394807251 = "-",
		__2079295512 = true,
		__146531987 = "style_resource_ids",
		_1333487300 = true)]
		public string StyleId { get => cc; set => cc = value; }
		string cc;

		/// <summary>
		/// Has no DataMember, so it is not serialized with the host; get and set go straight to
		/// Model.Properties and need a live Model.
		/// </summary>
		[PropertyGridMember(
		Category = "[res:]_298666181",
		DisplayName = "",
		_1678851412 = true,
		_1460910993 = true)]
		public SettingsBase Properties
		{
			get
			{
				return Model.Properties;
			}
			set
			{
				Model.Properties = value;
			}
		}

		public override SettingsBase Clone()
		{
			var data = new PropertySettingsHost();
			data.DataStorageName = this.DataStorageName;
			data.TextStorageName = this.TextStorageName;
			data.BinaryStorageName = this.BinaryStorageName;
			data.StyleId = this.StyleId;
			data.ExportKind = this.ExportKind;
			data.SchemaExportName = this.SchemaExportName;
			// Model must be set before Properties, because the Properties setter writes through
			// it; since both hosts share one document, this replaces that document's Properties
			// with the clone.
			data.Model = this.Model;
			if (Properties != null)
				data.Properties = Properties.Clone();
			return data;
		}
		#endregion
		#region src(property-settingshost-2.cs)
		public TypeFilter Filter
		{
			get
			{
				if (Model == null)
					return null;
				// The delegate reads Model at each call, not when the filter is made, so the
				// filter itself does not hold the document.
				return new TypeFilter(t =>
				{
					return Model._35246069(t);
				});
			}

		}
		public Document Model
		{
			get
			{
				return modelReference == null
						? null
						: modelReference.Target as Document;
			}
			set
			{
				modelReference = value == null
					?	null
					:	new WeakReference(value);
			}
		}
		#endregion
		#region src(property-settingshost-3.cs)
		/// <summary>
		/// Weak, so this host alone does not keep the document alive; Model yields null once the
		/// document is collected.
		/// </summary>
		WeakReference modelReference = null;
		#endregion

	}
}
