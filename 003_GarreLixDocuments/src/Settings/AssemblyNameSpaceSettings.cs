/*
 * Describes one namespace entry by four strings (alias, assembly name, namespace and type name)
 * that the property grid edits and that serialize under fixed data member names. Clone makes a new
 * instance with the same four strings, and ValueEquals compares all four. ArticleSettings uses
 * these two to copy and compare its namespace list.
 */
using System;
using System.Runtime.Serialization;
using GarreLix;
using GarreLix.Serialization;
using GarreLix.UIControls;
using GarreLix.Xml;

namespace GarreLix.Documents.Settings
{
	/// <summary>
	/// The contract name differs in case from the class name, and serialized data is matched on the
	/// contract name.
	/// </summary>
	[PropertyGridExpand]
	[DataContract(Name="AssemblyNameSpaceSettings")]
	public class AssemblyNamespaceSettings : GarreLix.UIControls.SettingsBase
	{
		private string alias;
		private string assemblyName;
		private string typeName;

		#region Constants
		public override string DisplayName
		{
			get
			{
				return GarreLix.Documents.Properties.Resources._908989694;
			}
		}
		[DataMemberAttribute(Name="Alias")]
		[PropertyGridMember(Category="[res:]_1013100173", DisplayName="[res:]__1287004978", Hint="conv,linkconv,media", AllowEdit=true)]
		public string Alias
		{
			get
			{
				return alias;
			}
			set
			{
				alias = value;
			}
		}

		/// <summary>
		/// The grid ties NameSpace to this property through DependsOn, so the namespace choice
		/// follows the selected assembly.
		/// </summary>
		[DataMemberAttribute(Name="AssemblyName")]
		[PropertyGridMember(Category="[res:]_1013100173", DisplayName="[res:]Assembly", EditorKind=PropertyEditorKind.AssemblySelector)]
		public string AssemblyName
		{
			get
			{
				return assemblyName;
			}
			set
			{
				assemblyName = value;
			}
		}
		
		[DataMemberAttribute(Name="NameSpace")]
		[PropertyGridMember(Category="[res:]_1013100173", DisplayName="[res:]_77376029", Hint="[res:]SelectAssmblyFirst", AllowEdit=true, DependsOn="AssemblyName")]
		public string NameSpace { get; set;}
		
		[DataMemberAttribute(Name="TypeName")]
		[PropertyGridMember(Category="[res:]_1013100173", DisplayName="[res:]TypeName")]
		public string TypeName
		{
			get
			{
				return typeName;
			}
			set
			{
				typeName = value;
			}
		}

		#endregion Constants
		
		#region StaticActions
		/// <summary>
		/// Strings are immutable, so copying the references gives an independent copy.
		/// </summary>
		public override SettingsBase Clone()
		{
			var r = new AssemblyNamespaceSettings();
			r.Alias = this.Alias;
			r.AssemblyName = this.AssemblyName;
			r.NameSpace = this.NameSpace;
			r.TypeName = this.TypeName;
			return r;
		}
		/// <summary>
		/// Uses string ==, so the comparison is ordinal and case-sensitive, and two nulls count as
		/// equal. A null argument throws NullReferenceException.
		/// </summary>
		public Boolean ValueEquals( AssemblyNamespaceSettings s)
		{
			return (this.Alias == s.Alias
			        && this.NameSpace == s.NameSpace
			        && this.AssemblyName == s.AssemblyName
			        && this.TypeName == s.TypeName);
		}
		#endregion StaticActions
	}
}
