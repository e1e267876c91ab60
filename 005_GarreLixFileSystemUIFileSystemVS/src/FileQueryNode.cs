using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	/// <summary>
	/// File search node. It puts its own fields first and then adds the base group's fields whose
	/// names are not already listed.
	/// </summary>
	public class FileQueryNode : FileFilterGroup {
		private ObservableCollection<FieldDescriptor> fields;
		/// <summary>
		/// An ordered view of fields, including those declared in the base types.
		/// </summary>
		public override ObservableCollection<FieldDescriptor> Grammar{
			get {
				// Same rule as the other nodes: with a pending token outside an open group, only
				// Entries is offered.
				return (PendingOpenToken!=null || (this.PendingToken!=null && !IsOpenGroup)) ? Entries : fields;
			}
		}

		/// <summary>
		/// Create an instance.
		/// </summary>
		public FileQueryNode():this(false) {
		}

		#region Constructor and fields
		/// <summary>
		/// Creates the fields of the entity. The sub-expression and negation entries are
		/// left out when excludeEntityCommandFields is true.
		/// </summary>
		/// <param name="excludeEntityCommandFields"></param>
		public FileQueryNode(bool excludeEntityCommandFields) : base(true) {
			fields=new ObservableCollection<FieldDescriptor>();
			#region Additional initialization
			this.dataEntityType = typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31);
			#endregion Additional initialization
			#region Field 'FileID' generated code
			FieldDescriptor d; 
			FieldDescriptor2 textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31), typeof(global::System.String), "__390303800", "FileID", false, false);
			textCriterion.ContainingNode = this;
			d = new FieldDescriptor("__390303800", "FileID", textCriterion);
			 fields.Add(d);	
			#endregion Field 'FileID' generated code
			#region Field 'ContentUri' generated code
			 textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31), typeof(global::System.String), "__411199474", "ContentUri", false, false);
			textCriterion.ContainingNode = this;
			d = new FieldDescriptor("__411199474", "ContentUri", textCriterion);
			 fields.Add(d);	
			#endregion Field 'ContentUri' generated code
			#region Fields declared in base types
			// Fields are deduplicated by FieldName, so a base field with the same name as FileID
			// or ContentUri is skipped, and the local field keeps its place. The check is a linear
			// scan for each base field.
			foreach(FieldDescriptor baseItem in base.Grammar) 
				if (fields.Where(x=>x.FieldName==baseItem.FieldName).Count()==0)
					 fields.Add(baseItem);
			#endregion

			// The command entries come after the base fields, so they stay last in the list.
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
		/// Create a new instance sharing the context.
		/// </summary>
		/// <returns></returns>
		
		public override FilterExpression CreateNode() {
			return new FileQueryNode(){Context = Context};
		}

		/// <summary>
		/// Create a new instance sharing the context, specifying whether it is a root.
		/// </summary>
		public override SearchNode CreateChild(bool isRoot) {
			return new FileQueryNode(){IsRoot = isRoot, Context = Context};
		}
		#endregion Constructor and fields
		/// <summary>
		/// Test whether the name is one of the relational property names, as decided by the base type.
		/// </summary>
		/// <param name="name"></param>
		/// <returns>true if the name refers to a relational property, false if not.</returns>
		public override bool IsKnownOperator(string name) {
			// Links are handled only by the base group.
			return base.IsKnownOperator(name);
		}
		
		/// <summary>
		/// Return the node of the relational property with the given name, as found by the base type.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public override FilterExpression FindOperator(string name) {
			return base.FindOperator(name);
		}
    }
    /// <summary>
    /// Flat search node over FileEntry18, with FileID and ContentUri fields. It has no links and no
    /// base fields.
    /// </summary>
    public class FileContentQueryNode : SearchNode {
		private ObservableCollection<FieldDescriptor> fields;
		/// <summary>
		/// An ordered view of fields.
		/// </summary>
		public override ObservableCollection<FieldDescriptor> Grammar{
			get {
				// Same Grammar switch as the other nodes.
				return (PendingOpenToken!=null || (this.PendingToken!=null && !IsOpenGroup)) ? Entries : fields;
			}
		}

		/// <summary>
		/// Create an instance.
		/// </summary>
		public FileContentQueryNode():this(false) {
		}

		#region Constructor and fields
		/// <summary>
		/// The entity type reflected by the fields.
		/// </summary>
		protected Type DataType=null;

		/// <summary>
		/// Creates the fields of the entity. The sub-expression and negation entries are
		/// left out when excludeEntityCommandFields is true.
		/// </summary>
		/// <param name="excludeEntityCommandFields"></param>
		public FileContentQueryNode(bool excludeEntityCommandFields){
			// DataType is never assigned here, so it stays null.
			fields=new ObservableCollection<FieldDescriptor>();
			#region Field 'FileID' generated code
			FieldDescriptor d; 
			FieldDescriptor2 textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18), typeof(global::System.String), "__390303800", "FileID", false, false);
			textCriterion.ContainingNode = this;
			d = new FieldDescriptor("__390303800", "FileID", textCriterion);
			 fields.Add(d);	
			#endregion Field 'FileID' generated code
			#region Field 'ContentUri' generated code
			 textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18), typeof(global::System.String), "__411199474", "ContentUri", false, false);
			textCriterion.ContainingNode = this;
			d = new FieldDescriptor("__411199474", "ContentUri", textCriterion);
			 fields.Add(d);	
			#endregion Field 'ContentUri' generated code

			// Skipped for detached nodes. Entries below is then left empty.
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
		/// Create a new instance sharing the context.
		/// </summary>
		/// <returns></returns>
		
		public override FilterExpression CreateNode() {
			return new FileContentQueryNode(){Context = Context};
		}

		/// <summary>
		/// Create a new instance sharing the context, specifying whether it is a root.
		/// </summary>
		public override SearchNode CreateChild(bool isRoot) {
			return new FileContentQueryNode(){IsRoot = isRoot, Context = Context};
		}
		#endregion Constructor and fields
		/// <summary>
		/// This type has no relational properties, so this always returns false.
		/// </summary>
		/// <param name="name"></param>
		/// <returns>false.</returns>
		public override bool IsKnownOperator(string name) {
			// Since this node has no link entries, link names are never recognized.
			return false;
		}
		/// <summary>
		/// This type has no relational properties, so this always returns null.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public override FilterExpression FindOperator(string name) {
			return null;
		}
    }
}
