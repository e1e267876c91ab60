using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	/// <summary>
	/// Search node over store records. It has text and flag fields and links to a backup domain and
	/// a folder.
	/// </summary>
	public class StoreQueryNode : SearchNode {
		private ObservableCollection<FieldDescriptor> fields;
		/// <summary>
		/// An ordered view of fields.
		/// </summary>
		public override ObservableCollection<FieldDescriptor> Grammar{
			get {
				// While a token is pending and no group is open, only Entries is shown.
				return (PendingOpenToken!=null || (this.PendingToken!=null && !IsOpenGroup)) ? Entries : fields;
			}
		}

		/// <summary>
		/// Create an instance.
		/// </summary>
		public StoreQueryNode():this(false) {
		}

		#region Constructor and fields
		private DomainQueryNode fileBackupDomainRef=null;
		private FolderRefNode folderRef=null;
		/// <summary>
		/// The entity type reflected by the fields.
		/// </summary>
		protected Type DataType=null;

		/// <summary>
		/// Creates the fields of the entity. The sub-expression and negation entries are
		/// left out when excludeEntityCommandFields is true.
		/// </summary>
		/// <param name="excludeEntityCommandFields"></param>
		public StoreQueryNode(bool excludeEntityCommandFields){
			fields=new ObservableCollection<FieldDescriptor>();
			#region Additional initialization
			// IsInitialized chooses between ItemTag and ItemDetail as the record type, both here
			// and in every field below.
			if(FileSystemSyncView.IsInitialized) {
				this.DataType = typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemTag);
			} else {
				this.DataType = typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemDetail);
			}
			#endregion Additional initialization
			#region Field 'StoreID' generated code
			FieldDescriptor d;
			FieldDescriptor2 textCriterion;
			if(FileSystemSyncView.IsInitialized)
				textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemTag), typeof(global::System.String), "_1422317499", "StoreID", false, false);
			else
				textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemDetail), typeof(global::System.String), "_1422317499", "StoreID", false, false);
			textCriterion.ContainingNode = this;
			d = new FieldDescriptor("_1422317499", "StoreID", textCriterion);
			 fields.Add(d);	
			#endregion Field 'StoreID' generated code
			#region Field 'IsStoreActive' generated code
			// Flag fields use BoolColumnCriterion over a Boolean member.
			BoolColumnCriterion boolCriterion;
			if(FileSystemSyncView.IsInitialized)
				boolCriterion = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemTag), typeof(global::System.Boolean), "_975546977", "IsStoreActive", false, false);
			else
				boolCriterion = new BoolColumnCriterion(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemDetail), typeof(global::System.Boolean), "_975546977", "IsStoreActive", false, false);
			boolCriterion.ContainingNode = this;
			d = new FieldDescriptor("_975546977", "IsStoreActive", boolCriterion);
			 fields.Add(d);	
			#endregion Field 'IsStoreActive' generated code
			#region Field 'RootName' generated code
			if(FileSystemSyncView.IsInitialized)
				textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemTag), typeof(global::System.String), "__1554702445", "RootName", true, false);
			else
				textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.ItemDetail), typeof(global::System.String), "__1554702445", "RootName", true, false);
			textCriterion.ContainingNode = this;
			d = new FieldDescriptor("__1554702445", "RootName", textCriterion);
			 fields.Add(d);	
			#endregion Field 'RootName' generated code
			#region Field 'FileBackupDomainRef' generated code
			// These are link markers with null criteria. Their names must match the cases in
			// FindOperator and IsKnownOperator.
			d = new FieldDescriptor("__2126255877"
			
			, "FileBackupDomainRef."
			, null)
			;
			 fields.Add(d);
			#endregion Field 'FileBackupDomainRef' generated code
			#region Field 'FolderRef' generated code
			d = new FieldDescriptor("__1966574269"
			
			, "FolderRef."
			, null)
			;
			 fields.Add(d);
			#endregion Field 'FolderRef' generated code

			// These entries are left out for detached nodes created as link targets.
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
			// Entries holds only "(" and is empty when the node is detached.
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
			IsDetached=excludeEntityCommandFields;
		}

		/// <summary>
		/// Node for the file backup domain reference.
		/// </summary>
		protected DomainQueryNode FileBackupDomainRef {
			get {
				return fileBackupDomainRef;
			}
			set {
				fileBackupDomainRef = value;
			}
		}

		/// <summary>
		/// Node for the folder reference.
		/// </summary>
		protected FolderRefNode FolderRef {
			get {
				return folderRef;
			}
			set {
				folderRef = value;
			}
		}

		/// <summary>
		/// Create a new instance sharing the context.
		/// </summary>
		/// <returns></returns>
		
		public override FilterExpression CreateNode() {
			return new StoreQueryNode(){Context = Context};
		}

		/// <summary>
		/// Create a new instance sharing the context, specifying whether it is a root.
		/// </summary>
		public override SearchNode CreateChild(bool isRoot) {
			return new StoreQueryNode(){IsRoot = isRoot, Context = Context};
		}
		#endregion Constructor and fields
		/// <summary>
		/// Test whether the name is one of the relational property names of this type.
		/// </summary>
		/// <param name="name"></param>
		/// <returns>true if the name refers to a relational property, false if not.</returns>
		public override bool IsKnownOperator(string name) {
			return name=="FileBackupDomainRef."
			|| name=="FolderRef."
			;
		}
		
		/// <summary>
		/// Return the node of the relational property with the given name, creating it if needed,
		/// or null if there is none.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public override FilterExpression FindOperator(string name) {
			// The linked nodes are created detached (true) on first request, then cached. RootNode
			// is set to this node.
			switch(name) {
				case "FileBackupDomainRef.":
					if (FileBackupDomainRef==null) {
						// The domain link reuses DomainQueryNode, so its fields depend on the same
						// IsInitialized flag.
						FileBackupDomainRef=new DomainQueryNode(true);
						FileBackupDomainRef.RootNode=this;
					}
					return FileBackupDomainRef;
				  
				case "FolderRef.":
					if (FolderRef==null) {
						FolderRef=new FolderRefNode(true);
						FolderRef.RootNode=this;
					}
					return FolderRef;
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
			displayName = null;
			// The backup domain link takes precedence over the folder link. The expression member
			// names differ from the names in the link entries.
			if (fileBackupDomainRef != null) {
				if (ParameterExpr != null)
					ParameterExpr = Expression.PropertyOrField(ParameterExpr, "_944622277");
				Expression x = fileBackupDomainRef.ToExpression(Expression.PropertyOrField(e, "_944622277"), ParameterExpr, includeName, out displayName);
				// If includeName is false, the display name is empty rather than null.
				displayName = includeName ? string.Format(StringResources.MemberAccessFmt, QueryParser.GetResourceString("FileBackupDomainRef", null), displayName) : "";
				return x;
			}
			else if (folderRef != null) {
				if (ParameterExpr != null)
					ParameterExpr = Expression.PropertyOrField(ParameterExpr, "_232470418");
				Expression x = folderRef.ToExpression(Expression.PropertyOrField(e, "_232470418"), ParameterExpr, includeName, out displayName);
				displayName = includeName ? string.Format(StringResources.MemberAccessFmt, QueryParser.GetResourceString("FolderRef", null), displayName) : "";
				return x;
			}
			else
				return First.ToExpression(e, ParameterExpr, includeName, out displayName);
		}
    }
}
