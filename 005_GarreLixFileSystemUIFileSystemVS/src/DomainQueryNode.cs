/*
 * Builds the searchable field list for a domain record and turns a filter on this node into a LINQ
 * expression. The constructor picks one of two record types from FileSystemSyncView.IsInitialized
 * and adds descriptors for the plain columns, two relational entries whose names end in a dot,
 * and, unless excluded, the "(" and "!" entries. Grammar offers either that list or the short
 * Entries list, depending on the parser's pending-token state. FindOperator creates a child node
 * for a relational name the first time it is asked and keeps it. CompileNode then builds the
 * member access through whichever child exists, or hands off to First when neither does.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public class DomainQueryNode : SearchNode {
		/// <summary>
		/// Filled once in the constructor, in a fixed order: plain columns first, then the
		/// relational entries, then the "(" and "!" command entries if they are included.
		/// </summary>
		private ObservableCollection<FieldDescriptor> fields;
		/// <summary>
		/// An ordered view of fields.
		/// </summary>
		public override ObservableCollection<FieldDescriptor> Grammar{
			get {
				// While an open token is pending, or a token is pending outside an open group,
				// only Entries is offered, which is just "(" or nothing. Otherwise the full field
				// list is offered. For a node built with excludeEntityCommandFields true, Entries
				// is empty in that state.
				return (PendingOpenToken!=null || (this.PendingToken!=null && !IsOpenGroup)) ? Entries : fields;
			}
		}

		/// <summary>
		/// Create an instance.
		/// </summary>
		public DomainQueryNode():this(false) {
		}

		#region Constructor and fields
		/// <summary>
		/// Both stay null until FindOperator creates them. CompileNode's null tests on these fields
		/// decide which member-access path is compiled.
		/// </summary>
		private FileSysFilter fileSysTypeRef=null;
		private EntryFilter folderEntryRef=null;
		/// <summary>
		/// The entity type reflected by the fields.
		/// </summary>
		protected Type DataType=null;

		/// <summary>
		/// Creates the fields of the entity. The sub-expression and negation entries are
		/// left out when excludeEntityCommandFields is true.
		/// </summary>
		/// <param name="excludeEntityCommandFields"></param>
		public DomainQueryNode(bool excludeEntityCommandFields){
			fields=new ObservableCollection<FieldDescriptor>();
			#region Additional initialization
			// Every descriptor below repeats this same test, so DataType and all criteria name the
			// same record type as long as IsInitialized does not change while the constructor
			// runs.
			if(FileSystemSyncView.IsInitialized) {
				this.DataType = typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecord);
			} else {
				this.DataType = typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecordAlt);
			}
			#endregion Additional initialization
			#region Field 'DomainID' generated code
			FieldDescriptor d;
			FieldDescriptor2 textCriterion;
			if(FileSystemSyncView.IsInitialized)
				textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecord), typeof(global::System.String), "__1649851302", "DomainID", false, false);
			else
				textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecordAlt), typeof(global::System.String), "__1649851302", "DomainID", false, false);
			// Links the criterion back to this node. The same step follows every criterion created
			// below.
			textCriterion.ContainingNode = this;
			d = new FieldDescriptor("__1649851302", "DomainID", textCriterion);
			 fields.Add(d);	
			#endregion Field 'DomainID' generated code
			#region Field 'DomainName' generated code
			if(FileSystemSyncView.IsInitialized)
				textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecord), typeof(global::System.String), "_2121520402", "DomainName", false, false);
			else
				textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecordAlt), typeof(global::System.String), "_2121520402", "DomainName", false, false);
			textCriterion.ContainingNode = this;
			d = new FieldDescriptor("_2121520402", "DomainName", textCriterion);
			 fields.Add(d);	
			#endregion Field 'DomainName' generated code
			#region Field 'DomainType' generated code
			// Restricts DomainType to the three listed strings. Wrapped below holds a plain text
			// descriptor for the same member id.
			ValueCriterion<global::System.String> valueCriterion;
			if(FileSystemSyncView.IsInitialized)
				valueCriterion = new ValueCriterion<global::System.String>(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecord), typeof(global::System.String), "__450944012", "DomainType", true, false, new string[]{"Local", "Intranet", "Internet"}, true);
			else
				valueCriterion = new ValueCriterion<global::System.String>(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecordAlt), typeof(global::System.String), "__450944012", "DomainType", true, false, new string[]{"Local", "Intranet", "Internet"}, true);
			if(FileSystemSyncView.IsInitialized)
				valueCriterion.Wrapped = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecord), typeof(global::System.String), "__450944012", "DomainType", true, false);
			else
				valueCriterion.Wrapped = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecordAlt), typeof(global::System.String), "__450944012", "DomainType", true, false);
			valueCriterion.ContainingNode = this;
			d = new FieldDescriptor("__450944012", "DomainType", valueCriterion);
			 fields.Add(d);	
			#endregion Field 'DomainType' generated code
			#region Field 'EncodingType' generated code
			if(FileSystemSyncView.IsInitialized)
				valueCriterion = new ValueCriterion<global::System.String>(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecord), typeof(global::System.String), "_1499394777", "EncodingType", true, false, new string[]{"None", "Compressed", "Encrypted"}, true);
			else
				valueCriterion = new ValueCriterion<global::System.String>(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecordAlt), typeof(global::System.String), "_1499394777", "EncodingType", true, false, new string[]{"None", "Compressed", "Encrypted"}, true);
			if(FileSystemSyncView.IsInitialized)
				valueCriterion.Wrapped = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecord), typeof(global::System.String), "_1499394777", "EncodingType", true, false);
			else
				valueCriterion.Wrapped = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecordAlt), typeof(global::System.String), "_1499394777", "EncodingType", true, false);
			valueCriterion.ContainingNode = this;
			d = new FieldDescriptor("_1499394777", "EncodingType", valueCriterion);
			 fields.Add(d);	
			#endregion Field 'EncodingType' generated code
			#region Field 'FileSysTypeRef' generated code
			// Navigation entry with no criterion. Its display name, with the trailing dot, is the
			// exact string that IsKnownOperator and FindOperator match.
			d = new FieldDescriptor("__489503626"
			
			, "FileSysTypeRef."
			, null)
			;
			 fields.Add(d);
			// Besides the navigation entry, FileSysTypeRef also gets a property criterion under
			// its own id. Its target type depends on the same flag: FileSysTypeRecord or
			// ApiTokenEntry. FolderEntryRef gets only the navigation entry.
			PropertyExpression propertyCriterion;
			if (FileSystemSyncView.IsInitialized) {
				propertyCriterion = new PropertyExpression(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecord), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord), "_2053307170", "FileSysTypeRef", true, false);
			}
			else {
				propertyCriterion = new PropertyExpression(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecordAlt), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry), "_2053307170", "FileSysTypeRef", true, false);
			}
			propertyCriterion.ContainingNode = this;
			d = new FieldDescriptor("_2053307170", "FileSysTypeRef", propertyCriterion);
			 fields.Add(d);	
			#endregion Field 'FileSysTypeRef' generated code
			#region Field 'FolderEntryRef' generated code
			d = new FieldDescriptor("_996660621"
			
			, "FolderEntryRef."
			, null)
			;
			 fields.Add(d);
			#endregion Field 'FolderEntryRef' generated code

			// The command entries are skipped when the flag is true. FindOperator below always
			// builds its children with true, so nested nodes offer neither "(" nor "!".
			if(!excludeEntityCommandFields) {
				#region Field '(' generated code
				d = new FieldDescriptor(""
				
					, "("
					, null)
				; d.Description="Sub-expression";
				 fields.Add(d); 
				#endregion Field '(' generated code
			}
			if(!excludeEntityCommandFields) {
				#region Field '!' generated code
				d = new FieldDescriptor(""
				
					, "!"
					, null)
					; d.Description="Not";
				 fields.Add(d); 
				#endregion Field '!' generated code
			}
			// Entries is a separate collection holding a new "(" descriptor, not the one in
			// fields. It stays empty when command fields are excluded.
			this.Entries = new ObservableCollection<FieldDescriptor>();
			if(!excludeEntityCommandFields) {
				#region Field '(' generated code
				d= new FieldDescriptor(""
					, "("
					, null)
				; d.Description="Sub-expression";
				this.Entries.Add(d); 
				#endregion Field '(' generated code
			}
			// Marks nodes built without command entries, such as those created through
			// FindOperator.
			IsDetached=excludeEntityCommandFields;
		}

		/// <summary>
		/// Node for the file system type reference.
		/// </summary>
		protected FileSysFilter FileSysTypeRef {
			get {
				return fileSysTypeRef;
			}
			set {
				fileSysTypeRef = value;
			}
		}

		/// <summary>
		/// Node for the folder entry reference.
		/// </summary>
		protected EntryFilter FolderEntryRef {
			get {
				return folderEntryRef;
			}
			set {
				folderEntryRef = value;
			}
		}

		/// <summary>
		/// Create a new instance sharing the context.
		/// </summary>
		/// <returns></returns>
		
		public override FilterExpression CreateNode() {
			// Uses the parameterless constructor, so the copy has the command entries. Only
			// Context is carried over; relational children are not copied.
			return new DomainQueryNode(){Context = Context};
		}

		/// <summary>
		/// Create a new instance sharing the context, specifying whether it is a root.
		/// </summary>
		public override SearchNode CreateChild(bool isRoot) {
			// Same as CreateNode, but also sets IsRoot from the argument.
			return new DomainQueryNode(){IsRoot = isRoot, Context = Context};
		}
		#endregion Constructor and fields
		/// <summary>
		/// Test whether the name is one of the relational property names of this type.
		/// </summary>
		/// <param name="name"></param>
		/// <returns>true if the name refers to a relational property, false if not.</returns>
		public override bool IsKnownOperator(string name) {
			// The names must include the trailing dot, matching the navigation entries added in
			// the constructor.
			return name=="FileSysTypeRef."
			|| name=="FolderEntryRef."
			;
		}
		
		/// <summary>
		/// Return the node of the relational property with the given name, creating it if needed,
		/// or null if there is none.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public override FilterExpression FindOperator(string name) {
			// Each relational child is created once and cached. Later calls return the same
			// instance, so criteria added to it persist. RootNode points the child back at this
			// node. Unknown names fall through to null.
			switch(name) {
				case "FileSysTypeRef.":
					if (FileSysTypeRef==null) {
						FileSysTypeRef=new FileSysFilter(true);
						FileSysTypeRef.RootNode=this;
					}
					return FileSysTypeRef;
				  
				case "FolderEntryRef.":
					if (FolderEntryRef==null) {
						FolderEntryRef=new EntryFilter(true);
						FolderEntryRef.RootNode=this;
					}
					return FolderEntryRef;
				  default: break;
			}
			return null;
		}
		/// <summary>
		/// Create the member access expression and the composite field name through the relational property in use.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="ParameterExpr"></param>
		/// <param name="includeName"></param>
		/// <param name="displayName"></param>
		/// <returns></returns>
		public override Expression CompileNode(Expression e, Expression ParameterExpr, bool includeName, out string displayName) {
			// Assigned first because it is an out parameter and the final branch overwrites it.
			displayName = null;
			// FileSysTypeRef is tested before folderEntryRef. If both children exist, only the
			// FileSysTypeRef path is compiled.
			if (FileSysTypeRef != null) {
				// ParameterExpr is stepped into the same member as e, so the child receives both
				// expressions positioned on the related record.
				if (ParameterExpr != null)
					ParameterExpr = Expression.PropertyOrField(ParameterExpr, "_2053307170");
				Expression x = FileSysTypeRef.ToExpression(Expression.PropertyOrField(e, "_2053307170"), ParameterExpr, includeName, out displayName);
				// The child's display name is wrapped with the localized property name through
				// MemberAccessFmt. When includeName is false, it becomes an empty string rather
				// than null.
				displayName = includeName ? string.Format(StringResources.MemberAccessFmt, QueryParser.GetResourceString("FileSysTypeRef", null), displayName) : "";
				return x;
			}
			else if (folderEntryRef != null) {
				if (ParameterExpr != null)
					ParameterExpr = Expression.PropertyOrField(ParameterExpr, "_1300151266");
				// The member id accessed here, "_1300151266", is not the id given to the
				// FolderEntryRef navigation entry in the constructor.
				Expression x = folderEntryRef.ToExpression(Expression.PropertyOrField(e, "_1300151266"), ParameterExpr, includeName, out displayName);
				displayName = includeName ? string.Format(StringResources.MemberAccessFmt, QueryParser.GetResourceString("FolderEntryRef", null), displayName) : "";
				return x;
			}
			else
				return First.ToExpression(e, ParameterExpr, includeName, out displayName);
		}
    }
}
