/*
 * Holds serialization and storage options, a style id and an export kind for a document model, and
 * exposes that model's own property container in a property grid. The model is held through a weak
 * reference, so these settings do not keep it alive. ModelResolver and Properties both reach the
 * model on each use. Clone copies the scalar settings, points the copy at the same model, and then
 * clones the model's properties.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Runtime.Serialization;
using GarreLix.UIControls;

namespace GarreLix.Documents.Settings
{
	/// <summary>
	/// Параметры <see cref="Documents.Models.DocumentModel"/>
	/// </summary>
	[PropertyGridExpand()]
	[DataContract(Name = "PropertySettingsHost")]
	public class PropertySettingsHost : PropertyContainer
	{
		public override string DisplayName11
		{
			get { return Documents.Properties.Resources.__1350543223; }
		}

		[DataMember(Name = "ExportKind")]
		[PropertyGridMember(Category = "[res:]_1076872594/[res:]SerializationControl", DisplayName = "[res:]__512685163",
			Description = "[res:]ExportKindTip", PropertyEditorEditableAttribute = "None,Skip,BranchOut,Duplicate", AllowNull = false)]
		public Serialization.ExportFormat? ExportKind
		{
			get { return exportKind; }
			set { exportKind = value; }
		}
		private Serialization.ExportFormat? exportKind = null;

		[PropertyGridMember(Category = "[res:]_1076872594/[res:]SerializationControl", DisplayName = "[res:]BranchoutTo",
			Description = "[res:]SchemaExportNameTip")]
		[DataMember(Name = "SchemaExportName")]
		public string SchemaExportName
		{
			get { return schemaExportName; }
			set { schemaExportName = value; }
		}
		private string schemaExportName = null;


		[DataMember(Name = "DataStorageName")]
		[PropertyGridMember(Category = "[res:]_1076872594/[res:]_100139323", DisplayName = "[res:]Name", Description = "[res:]__2122469263")]
		public string DataStorageName
		{
			get { return dataStorageName; }
			set { dataStorageName = value; }
		}
		private string dataStorageName = null;

		[DataMember(Name = "TextStorageName")]
		[PropertyGridMember(Category = "[res:]_1076872594/[res:]_100139323", DisplayName = "[res:]Text", Description = "[res:]StorageTextDescr")]
		public string TextStorageName
		{
			get { return textStorageName; }
			set { textStorageName = value; }
		}
		private string textStorageName = null;


		[DataMember(Name = "BinaryStorageName")]
		[PropertyGridMember(Category = "[res:]_1076872594/[res:]_100139323", DisplayName = "[res:]Binary", Description = "[res:]StorageBinDescr")]
		public string BinaryStorageName
		{
			get { return binaryStorageName; }
			set { binaryStorageName = value; }
		}
		private string binaryStorageName = null;

		#region MarkupExtension

		/// <summary>
		/// Получить сохраняемый объект
		/// </summary>
		public Models.DocumentModel Model
		{
			get
			{
				// The getter returns null when no model was set or when the garbage collector has
				// already reclaimed the model.
				return modelReference == null ? null : (modelReference.Target as Models.DocumentModel);
			}
			set
			{
				// A weak reference leaves the model free to be collected while this object still
				// exists.
				modelReference = value == null ? null : new WeakReference(value);
			}
		}
		private WeakReference modelReference = null;

		/// <summary>
		/// Получить свойства для работы с XAML
		/// </summary>
		public TypeResolver ModelResolver
		{
			get
			{
				// With no live model, no resolver is returned.
				if (Model == null)
					return null;
				// The delegate reads Model on every call instead of capturing it, so it always
				// asks whichever model is current at resolve time.
				return new TypeResolver(delegate(Type t)
				    {
				        return Model.ResolveTypeInfo(t);
				    });
			}
		}


		#endregion

		[DataMember(Name = "StyleID")]
		[PropertyGridMember(Category = "[res:]Layout/[res:]__772164651", DisplayName = "[res:]_574272183",
			PropertyEditorEditableAttribute = "-", IsLookup = true, LookupSource = "style_resource_ids", AllowNull = true)]
		public string StyleId
		{
			get { return styleId; }
			set { styleId = value; }
		}
		private string styleId;

		/// <summary>
		/// Объект настройки
		/// </summary>
		[PropertyGridMember(Category = "[res:]_2016225446", DisplayName = "", IsExpandable = true, ExpandByDefault = true)]
		public GarreLix.UIControls.PropertyContainer Properties
		{
			// Both accessors forward straight to the model, so they need Model to be non-null.
			get { return Model.Properties; }
			set { Model.Properties = value; }
		}

		public override PropertyContainer Clone()
		{
			var copy = new PropertySettingsHost();
			copy.ExportKind = this.ExportKind;
			copy.SchemaExportName = this.SchemaExportName;
			// Model has to be assigned before Properties, because the copy's Properties setter
			// writes into copy.Model.Properties.
			copy.Model = this.Model;
			copy.DataStorageName = this.DataStorageName;
			copy.TextStorageName = this.TextStorageName;
			copy.BinaryStorageName = this.BinaryStorageName;
			copy.StyleId = this.StyleId;

			if (this.Properties != null)
				copy.Properties = this.Properties.Clone();

			return copy;
		}
	}
}
