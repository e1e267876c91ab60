using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	/// <summary>
	/// Search node with a single FileID field over FileIdOnlyRecord, plus the grouping and negation
	/// entries. It has no links.
	/// </summary>
	public class FileIdOnlyQueryNode : SearchNode {
		private ObservableCollection<FieldDescriptor> fields;
		/// <summary>
		/// An ordered view of fields.
		/// </summary>
		public override ObservableCollection<FieldDescriptor> Grammar{
			get {
				// Same rule as the other nodes: a pending token outside an open group limits the
				// choices to Entries.
				return (PendingOpenToken!=null || (this.PendingToken!=null && !IsOpenGroup)) ? Entries : fields;
			}
		}

		/// <summary>
		/// Create an instance.
		/// </summary>
		public FileIdOnlyQueryNode():this(false) {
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
		public FileIdOnlyQueryNode(bool excludeEntityCommandFields){
			// DataType is left null for this node.
			fields=new ObservableCollection<FieldDescriptor>();
			#region Field 'FileID' generated code
			FieldDescriptor d; 
			FieldDescriptor2 textCriterion = new FieldDescriptor2(typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileIdOnlyRecord), typeof(global::System.String), "__390303800", "FileID", false, false);
			textCriterion.ContainingNode = this;
			d = new FieldDescriptor("__390303800", "FileID", textCriterion);
			 fields.Add(d);	
			#endregion Field 'FileID' generated code

			// Detached instances only have FileID, and their Entries list is empty.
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
			// New nodes always include the command entries.
			return new FileIdOnlyQueryNode(){Context = Context};
		}

		/// <summary>
		/// Create a new instance sharing the context, specifying whether it is a root.
		/// </summary>
		public override SearchNode CreateChild(bool isRoot) {
			return new FileIdOnlyQueryNode(){IsRoot = isRoot, Context = Context};
		}
		#endregion Constructor and fields
		/// <summary>
		/// This type has no relational properties, so this always returns false.
		/// </summary>
		/// <param name="name"></param>
		/// <returns>false.</returns>
		public override bool IsKnownOperator(string name) {
			// This node has no link entries.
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
