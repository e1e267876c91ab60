using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	/// <summary>
	/// Derives from FileQueryNode. It adds FileID for FileEntry5 and then adds the fields inherited
	/// from FileQueryNode.
	/// </summary>
	public class FileIdQueryNode : FileQueryNode {
		private ObservableCollection<FieldDescriptor> fields;
		/// <summary>
		/// An ordered view of fields, including those declared in the base types.
		/// </summary>
		public override ObservableCollection<FieldDescriptor> Grammar{
			get {
				// This uses its own fields list, not the one in FileQueryNode.
				return (PendingOpenToken!=null || (this.PendingToken!=null && !IsOpenGroup)) ? Entries : fields;
			}
		}

		/// <summary>
		/// Create an instance.
		/// </summary>
		public FileIdQueryNode():this(false) {
		}

		#region Constructor and fields
		/// <summary>
		/// Creates the fields of the entity. The sub-expression and negation entries are
		/// left out when excludeEntityCommandFields is true.
		/// </summary>
		/// <param name="excludeEntityCommandFields"></param>
		public FileIdQueryNode(bool excludeEntityCommandFields) : base(true) {
			fields=new ObservableCollection<FieldDescriptor>();
			#region Additional initialization
			// This overwrites the entity type set by the FileQueryNode constructor, which runs
			// first.
			this.dataEntityType = typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5);
			#endregion Additional initialization
			#region Field 'FileID' generated code
			FieldDescriptor d; 
			FieldDescriptor2 textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5), typeof(global::System.String), "__390303800", "FileID", false, false);
			textCriterion.ContainingNode = this;
			d = new FieldDescriptor("__390303800", "FileID", textCriterion);
			 fields.Add(d);	
			#endregion Field 'FileID' generated code
			#region Fields declared in base types
			// The FileID of the base is skipped because of the name match. ContentUri and the base
			// group fields are added, in the base's order.
			foreach(FieldDescriptor baseItem in base.Grammar) 
				if (fields.Where(x=>x.FieldName==baseItem.FieldName).Count()==0)
					 fields.Add(baseItem);
			#endregion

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
			return new FileIdQueryNode(){Context = Context};
		}

		/// <summary>
		/// Create a new instance sharing the context, specifying whether it is a root.
		/// </summary>
		public override SearchNode CreateChild(bool isRoot) {
			return new FileIdQueryNode(){IsRoot = isRoot, Context = Context};
		}
		#endregion Constructor and fields
		/// <summary>
		/// Test whether the name is one of the relational property names, as decided by the base type.
		/// </summary>
		/// <param name="name"></param>
		/// <returns>true if the name refers to a relational property, false if not.</returns>
		public override bool IsKnownOperator(string name) {
			// Link lookup goes through FileQueryNode to its base group.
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
}
