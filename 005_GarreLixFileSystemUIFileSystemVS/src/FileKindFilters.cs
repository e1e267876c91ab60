/*
 * Defines six search-node classes. Each constructor builds the list of fields and tokens a query
 * editor may offer at that node, and each class answers grammar, operator and child-creation calls
 * from the shared base. Every member a constructor declares is wrapped in a descriptor that
 * carries an entity type, a value type, a member name and a display name. That descriptor gets the
 * node as its ContainingNode and is appended to a private grammar list. Nodes that are not
 * detached also get "(" and "!" entries. In the two classes that have navigation tokens,
 * FindOperator turns a token such as "FileNodeRef." into a child node that is created once, and
 * CompileNode steps into the matching member before handing off to that child or to First.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	/// <summary>
	/// Search node over file-stream records: ID, size, type name, type number and stream name. It
	/// also has a "FileNodeRef." navigation into a FileFilterGroup child.
	/// </summary>
	public class FileStreamFilter : GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode {
		/// <summary>
		/// Full grammar for this node, filled once by the constructor. Grammar returns it unless a
		/// pending token switches the answer to Entries.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> grammarItems;
		
		/// <summary>
		/// Chains with isDetached = false, so every instance made by CreateNode or CreateChild gets
		/// the "(" and "!" entries.
		/// </summary>
		public FileStreamFilter() : 
				this(false) {
		}
		
		/// <summary>
		/// Stays null until FindOperator first sees "FileNodeRef.". While it is non-null,
		/// CompileNode compiles through this child and ignores First.
		/// </summary>
		private GarreLix.FileSystem.UI.FileSystemVShellDB.FileFilterGroup fileNodeLink = null;
		
		/// <summary>
		/// Holds the entity type chosen at construction by the same IsInitialized test that picks
		/// the entity type of every descriptor below.
		/// </summary>
		protected System.Type dataType = null;
		
		/// <summary>
		/// isDetached only decides whether "(" and "!" are offered. When it is true, Entries ends
		/// up empty and grammarItems holds only the field and navigation entries.
		/// </summary>
		public FileStreamFilter(bool isDetached) : 
				base() {
			this.grammarItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			// IsInitialized selects FileInfoItem or FileNode2 as the entity type. It is read again
			// before each descriptor below, and each pair of branches differs only in that type
			// argument.
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				this.dataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem);
			}
			else {
				this.dataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2);
			}
			GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor item;
			GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2 descriptor;
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				// Plain string field. The two trailing flags are both false here, unlike
				// FileStreamName further down, whose first flag is true.
				descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem), typeof(string), "_297584970", "StreamID", false, false);
			}
			else {
				descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2), typeof(string), "_297584970", "StreamID", false, false);
			}
			// The descriptor is tied back to this node before it is wrapped and listed, so the
			// grammar entry and the node refer to each other.
			descriptor.ContainingNode = this;
			// A grammar entry pairs a member name and a display name with the object that handles
			// that member. Token-only entries below pass null as the handler.
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_297584970", "StreamID", descriptor);
			this.grammarItems.Add(item);
			GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode comparison;
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				// The resolver turns the typed text into a long with long.Parse, so "4096" becomes
				// 4096L. Text like "12kb" throws FormatException, and anything past Int64's range
				// throws OverflowException, rather than yielding a null value.
				comparison = new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem), typeof(long), "__1818024172", "FileStreamSize", false, false, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver(delegate(
						string v) {
						return long.Parse(v);
					}));
			}
			else {
				comparison = new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2), typeof(long), "__1818024172", "FileStreamSize", false, false, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver(delegate(
						string v) {
						return long.Parse(v);
					}));
			}
			comparison.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1818024172", "FileStreamSize", comparison);
			this.grammarItems.Add(item);
			// A string criterion limited to a fixed list of allowed values. Its display name and
			// member name match those of the Wrapped descriptor set further down.
			GarreLix.FileSystem.UI.FileSystemVShellDB.ValueCriterion<string> criterion;
			string[] values;
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				System.Type entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem);
				System.Type valueType = typeof(string);
				string fieldName = "__799481467";
				string displayName = "FileStreamType";
				bool allowNull = false;
				bool isNullable = false;
				// Nine allowed stream type names. The second branch repeats the same list in the
				// same order, so both entity types offer identical choices.
				values = new string[9];
				values[0] = "Data";
				values[1] = "ExternalData";
				values[2] = "SecurityData";
				values[3] = "AlternateData";
				values[4] = "Link";
				values[5] = "PropertyData";
				values[6] = "ObjectID";
				values[7] = "ReparseData";
				values[8] = "SparseDock";
				// The final argument is false here. FileSysFilter passes true for its single-value
				// list.
				criterion = new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueCriterion<string>(entityType, valueType, fieldName, displayName, allowNull, isNullable, values, false);
			}
			else {
				System.Type entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2);
				System.Type valueType = typeof(string);
				string fieldName = "__799481467";
				string displayName = "FileStreamType";
				bool allowNull = false;
				bool isNullable = false;
				values = new string[9];
				values[0] = "Data";
				values[1] = "ExternalData";
				values[2] = "SecurityData";
				values[3] = "AlternateData";
				values[4] = "Link";
				values[5] = "PropertyData";
				values[6] = "ObjectID";
				values[7] = "ReparseData";
				values[8] = "SparseDock";
				criterion = new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueCriterion<string>(entityType, valueType, fieldName, displayName, allowNull, isNullable, values, false);
			}
			// Wrapped gets a plain descriptor on the same member "__799481467". Only the criterion
			// goes into the grammar; the wrapped descriptor is reached through it.
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				criterion.Wrapped = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem), typeof(string), "__799481467", "FileStreamType", false, false);
			}
			else {
				criterion.Wrapped = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2), typeof(string), "__799481467", "FileStreamType", false, false);
			}
			criterion.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__799481467", "FileStreamType", criterion);
			this.grammarItems.Add(item);
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				// Same pattern as the size field but with int.Parse. "70000" parses, while
				// "3000000000" exceeds Int32's 2147483647 and throws OverflowException.
				comparison = new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem), typeof(int), "_85229932", "FileStreamTypeID", false, false, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver(delegate(
						string v) {
						return int.Parse(v);
					}));
			}
			else {
				comparison = new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2), typeof(int), "_85229932", "FileStreamTypeID", false, false, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver(delegate(
						string v) {
						return int.Parse(v);
					}));
			}
			comparison.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_85229932", "FileStreamTypeID", comparison);
			this.grammarItems.Add(item);
			// Stream name is the only field here whose first flag is true.
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileInfoItem), typeof(string), "_764908781", "FileStreamName", true, false);
			}
			else {
				descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileNode2), typeof(string), "_764908781", "FileStreamName", true, false);
			}
			descriptor.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_764908781", "FileStreamName", descriptor);
			this.grammarItems.Add(item);
			// Token-only entry with no handler. Its display text keeps the trailing dot that
			// IsKnownOperator matches, and FindOperator supplies the node that handles what
			// follows.
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1096893022", "FileNodeRef.", null);
			this.grammarItems.Add(item);
			// "(" and "!" have an empty member name and are told apart by display text and
			// Description. They are appended after all fields, so they come last in the list.
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				this.grammarItems.Add(item);
			}
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "!", null);
				item.Description = "Not";
				this.grammarItems.Add(item);
			}
			// Entries gets a fresh collection. When the node is attached it holds only "(", and
			// when detached it stays empty; this is the list Grammar returns while a token is
			// pending.
			this.Entries = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				this.Entries.Add(item);
			}
			// Set only after both lists are complete.
			this.IsDetached = isDetached;
		}
		
		/// <summary>
		/// The getter and setter use the same field that CompileNode reads directly. Assigning null
		/// here makes CompileNode fall back to First.
		/// </summary>
		protected GarreLix.FileSystem.UI.FileSystemVShellDB.FileFilterGroup FileNodeLink {
			get {
				return this.fileNodeLink;
			}
			set {
				this.fileNodeLink = value;
			}
		}
		
		/// <summary>
		/// Makes a fresh attached node that shares only Context. Grammar lists are rebuilt by the
		/// constructor, and links are not carried over.
		/// </summary>
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateNode() {
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileStreamFilter() {
						Context=Context
				};
		}
		
		/// <summary>
		/// Same as CreateNode, but also marks whether the new node is a root.
		/// </summary>
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode CreateChild(bool isRoot) {
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileStreamFilter() {
						IsRoot=isRoot,
						Context=Context
				};
		}
		
		/// <summary>
		/// Returns Entries when PendingOpenToken is set, or when PendingToken is set and
		/// IsOpenGroup is false. For example, PendingToken set with IsOpenGroup true yields
		/// grammarItems, and both tokens null also yields grammarItems.
		/// </summary>
		public override System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> Grammar {
			get {
				if (((this.PendingOpenToken != null) 
							|| ((this.PendingToken != null) 
							&& (this.IsOpenGroup == false)))) {
					return this.Entries;
				}
				else {
					return this.grammarItems;
				}
			}
		}
		
		/// <summary>
		/// Exact, case-sensitive string match. "filenoderef." and "FileNodeRef" without the dot
		/// both return false.
		/// </summary>
		public override bool IsKnownOperator(string token) {
			return (token == "FileNodeRef.");
		}
		
		/// <summary>
		/// The first "FileNodeRef." creates the child, sets this node as its RootNode, and stores
		/// it. Later calls return that same instance, so conditions typed after repeated
		/// navigations build up on one child. Any other token returns null.
		/// </summary>
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FindOperator(string token) {
			string key = token;
			switch (key) {
					case "FileNodeRef.":
					if ((this.FileNodeLink == null)) {
						this.FileNodeLink = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileFilterGroup(true);
						this.FileNodeLink.RootNode = this;
					}
					return this.FileNodeLink;
			}
			return null;
		}
		
		/// <summary>
		/// When a file-node link exists, both the record expression and the optional parameter
		/// expression step into member "__1952456510", and the link compiles against that member.
		/// Otherwise the whole job goes to First.
		/// </summary>
		public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression expr, System.Linq.Expressions.Expression paramExpr, bool buildDisplay, out string displayString) {
			if ((this.fileNodeLink != null)) {
				if ((paramExpr != null)) {
					// The parameter expression moves down to the same member so the child sees it
					// at the same depth as expr. A null parameter expression stays null.
					paramExpr = System.Linq.Expressions.Expression.PropertyOrField(paramExpr, "__1952456510");
				}
				string memberDisplay;
				System.Linq.Expressions.Expression result = this.fileNodeLink.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(expr, "__1952456510"), paramExpr, buildDisplay, out memberDisplay);
				// The display text is built only when buildDisplay is true, by formatting
				// MemberAccessFmt with the "FileNodeRef" resource string and the child's own text.
				// Otherwise it is the empty string.
				displayString = (buildDisplay ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("FileNodeRef", null), memberDisplay) : "");
				return result;
			}
			else {
				// With no navigation link, this node's expression is whatever First produces from
				// the original arguments.
				return First.ToExpression(expr, paramExpr, buildDisplay, out displayString);
			}
		}
	}
	/// <summary>
	/// Search node over note records with an ID, two timestamps and a title. It can navigate
	/// through either "AccessIdentityRef." to an IdentityExpression or "FileNodeRef." to a
	/// FileFilterGroup.
	/// </summary>
	public class NoteFilter : GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode {
		private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> grammarItems;
		
		public NoteFilter() : 
				this(false) {
		}
		
		/// <summary>
		/// Null until FindOperator sees "AccessIdentityRef.". When set, it takes precedence over
		/// fileNodeLink in CompileNode.
		/// </summary>
		private GarreLix.FileSystem.UI.FileSystemVShellDB.IdentityExpression accessIdentityLink = null;
		
		private GarreLix.FileSystem.UI.FileSystemVShellDB.FileFilterGroup fileNodeLink = null;
		
		protected System.Type dataType = null;
		
		public NoteFilter(bool isDetached) : 
				base() {
			this.grammarItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				// IsInitialized selects DataRecord6 or CredentialEntry as the entity type for this
				// node and for every descriptor below.
				this.dataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord6);
			}
			else {
				this.dataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CredentialEntry);
			}
			GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor item;
			GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2 descriptor;
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord6), typeof(string), "_73495553", "NoteID", false, false);
			}
			else {
				descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CredentialEntry), typeof(string), "_73495553", "NoteID", false, false);
			}
			descriptor.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_73495553", "NoteID", descriptor);
			this.grammarItems.Add(item);
			GarreLix.FileSystem.UI.FileSystemVShellDB.FieldCondition condition;
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				// Date field built as a FieldCondition with DateTimeKind.Utc. CreateTime is a
				// non-nullable DateTime with both flags false.
				condition = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldCondition(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord6), typeof(System.DateTime), "__1124629653", "CreateTime", false, false, System.DateTimeKind.Utc);
			}
			else {
				condition = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldCondition(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CredentialEntry), typeof(System.DateTime), "__1124629653", "CreateTime", false, false, System.DateTimeKind.Utc);
			}
			condition.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1124629653", "CreateTime", condition);
			this.grammarItems.Add(item);
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				// LastModified is typed Nullable<DateTime> and sets both flags to true, unlike
				// CreateTime.
				condition = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldCondition(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord6), typeof(System.Nullable<System.DateTime>), "__284759458", "LastModified", true, true, System.DateTimeKind.Utc);
			}
			else {
				condition = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldCondition(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CredentialEntry), typeof(System.Nullable<System.DateTime>), "__284759458", "LastModified", true, true, System.DateTimeKind.Utc);
			}
			condition.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__284759458", "LastModified", condition);
			this.grammarItems.Add(item);
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				// Here the member name and display name are the same string, "Title".
				descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord6), typeof(string), "Title", "Title", true, false);
			}
			else {
				descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CredentialEntry), typeof(string), "Title", "Title", true, false);
			}
			descriptor.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("Title", "Title", descriptor);
			this.grammarItems.Add(item);
			// Navigation token with no handler. IsKnownOperator and FindOperator recognise this
			// exact text with its trailing dot.
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_1261745214", "AccessIdentityRef.", null);
			this.grammarItems.Add(item);
			GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression property;
			// PropertyExpression on member "_679058750", the member CompileNode steps into for the
			// identity link. The value type differs by branch: AccessIdentityRecordPrimary or
			// AccessIdentityRecordSecondary.
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				property = new GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord6), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessIdentityRecordPrimary), "_679058750", "AccessIdentityRef", true, false);
			}
			else {
				property = new GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CredentialEntry), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessIdentityRecordSecondary), "_679058750", "AccessIdentityRef", true, false);
			}
			property.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_679058750", "AccessIdentityRef", property);
			this.grammarItems.Add(item);
			// Same file-node navigation token that FileStreamFilter offers.
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1096893022", "FileNodeRef.", null);
			this.grammarItems.Add(item);
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				this.grammarItems.Add(item);
			}
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "!", null);
				item.Description = "Not";
				this.grammarItems.Add(item);
			}
			this.Entries = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				this.Entries.Add(item);
			}
			this.IsDetached = isDetached;
		}
		
		/// <summary>
		/// Backs the same field that CompileNode tests first.
		/// </summary>
		protected GarreLix.FileSystem.UI.FileSystemVShellDB.IdentityExpression AccessIdentityLink {
			get {
				return this.accessIdentityLink;
			}
			set {
				this.accessIdentityLink = value;
			}
		}
		
		protected GarreLix.FileSystem.UI.FileSystemVShellDB.FileFilterGroup FileNodeLink {
			get {
				return this.fileNodeLink;
			}
			set {
				this.fileNodeLink = value;
			}
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateNode() {
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.NoteFilter() {
						Context=Context
				};
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode CreateChild(bool isRoot) {
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.NoteFilter() {
						IsRoot=isRoot,
						Context=Context
				};
		}
		
		public override System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> Grammar {
			get {
				if (((this.PendingOpenToken != null) 
							|| ((this.PendingToken != null) 
							&& (this.IsOpenGroup == false)))) {
					return this.Entries;
				}
				else {
					return this.grammarItems;
				}
			}
		}
		
		/// <summary>
		/// True only for the two exact dotted tokens; the comparison is case-sensitive.
		/// </summary>
		public override bool IsKnownOperator(string token) {
			return ((token == "AccessIdentityRef.") 
						|| (token == "FileNodeRef."));
		}
		
		/// <summary>
		/// Each token has its own link, created on its first request with this node as RootNode and
		/// reused afterwards. Both links can exist at once.
		/// </summary>
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FindOperator(string token) {
			string key = token;
			switch (key) {
					case "AccessIdentityRef.":
					if ((this.AccessIdentityLink == null)) {
						this.AccessIdentityLink = new GarreLix.FileSystem.UI.FileSystemVShellDB.IdentityExpression(true);
						this.AccessIdentityLink.RootNode = this;
					}
					return this.AccessIdentityLink;
					case "FileNodeRef.":
					if ((this.FileNodeLink == null)) {
						this.FileNodeLink = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileFilterGroup(true);
						this.FileNodeLink.RootNode = this;
					}
					return this.FileNodeLink;
			}
			return null;
		}
		
		/// <summary>
		/// Checks the identity link first. If both links have been created, only the identity path
		/// is compiled and the file-node link has no effect on the result.
		/// </summary>
		public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression expr, System.Linq.Expressions.Expression paramExpr, bool buildDisplay, out string displayString) {
			if ((this.accessIdentityLink != null)) {
				if ((paramExpr != null)) {
					// The parameter expression follows the same member as expr, so the identity
					// child sees both at matching depth.
					paramExpr = System.Linq.Expressions.Expression.PropertyOrField(paramExpr, "_679058750");
				}
				string identityDisplay;
				System.Linq.Expressions.Expression identityResult = this.accessIdentityLink.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(expr, "_679058750"), paramExpr, buildDisplay, out identityDisplay);
				// Built like the file-node display, but with the "AccessIdentityRef" resource
				// string.
				displayString = (buildDisplay ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("AccessIdentityRef", null), identityDisplay) : "");
				return identityResult;
			}
			else if ((this.fileNodeLink != null)) {
				if ((paramExpr != null)) {
					paramExpr = System.Linq.Expressions.Expression.PropertyOrField(paramExpr, "__1952456510");
				}
				string nodeDisplay;
				System.Linq.Expressions.Expression nodeResult = this.fileNodeLink.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(expr, "__1952456510"), paramExpr, buildDisplay, out nodeDisplay);
				displayString = (buildDisplay ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("FileNodeRef", null), nodeDisplay) : "");
				return nodeResult;
			}
			else {
				// Used when neither link exists.
				return First.ToExpression(expr, paramExpr, buildDisplay, out displayString);
			}
		}
	}
	/// <summary>
	/// Search node over file-system type records with an ID and a type limited to one allowed
	/// value. It has no navigation tokens and does not override CompileNode.
	/// </summary>
	public class FileSysFilter : GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode {
		private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> grammarItems;
		
		public FileSysFilter() : 
				this(false) {
		}
		
		protected System.Type dataType = null;
		
		public FileSysFilter(bool isDetached) : 
				base() {
			this.grammarItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			// IsInitialized selects FileSysTypeRecord or ApiTokenEntry as the entity type for this
			// node and for its descriptors.
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				this.dataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord);
			}
			else {
				this.dataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry);
			}
			GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor item;
			GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2 descriptor;
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord), typeof(string), "_41793214", "FileSysID", false, false);
			}
			else {
				descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry), typeof(string), "_41793214", "FileSysID", false, false);
			}
			descriptor.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_41793214", "FileSysID", descriptor);
			this.grammarItems.Add(item);
			GarreLix.FileSystem.UI.FileSystemVShellDB.ValueCriterion<string> criterion;
			string[] values;
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				System.Type entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord);
				System.Type valueType = typeof(string);
				string fieldName = "__2031318514";
				string displayName = "FileSysType";
				bool allowNull = false;
				bool isNullable = false;
				// A single allowed value, so the type criterion offers exactly one choice.
				values = new string[1];
				values[0] = "Windows";
				// Final argument true, where FileStreamFilter passes false.
				criterion = new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueCriterion<string>(entityType, valueType, fieldName, displayName, allowNull, isNullable, values, true);
			}
			else {
				System.Type entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry);
				System.Type valueType = typeof(string);
				string fieldName = "__2031318514";
				string displayName = "FileSysType";
				bool allowNull = false;
				bool isNullable = false;
				values = new string[1];
				values[0] = "Windows";
				criterion = new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueCriterion<string>(entityType, valueType, fieldName, displayName, allowNull, isNullable, values, true);
			}
			if (GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized) {
				criterion.Wrapped = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileSysTypeRecord), typeof(string), "__2031318514", "FileSysType", false, false);
			}
			else {
				criterion.Wrapped = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApiTokenEntry), typeof(string), "__2031318514", "FileSysType", false, false);
			}
			criterion.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__2031318514", "FileSysType", criterion);
			this.grammarItems.Add(item);
			// Same attached-only "(" and "!" entries as the other nodes.
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				this.grammarItems.Add(item);
			}
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "!", null);
				item.Description = "Not";
				this.grammarItems.Add(item);
			}
			this.Entries = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				this.Entries.Add(item);
			}
			this.IsDetached = isDetached;
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateNode() {
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSysFilter() {
						Context=Context
				};
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode CreateChild(bool isRoot) {
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileSysFilter() {
						IsRoot=isRoot,
						Context=Context
				};
		}
		
		public override System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> Grammar {
			get {
				if (((this.PendingOpenToken != null) 
							|| ((this.PendingToken != null) 
							&& (this.IsOpenGroup == false)))) {
					return this.Entries;
				}
				else {
					return this.grammarItems;
				}
			}
		}
		
		/// <summary>
		/// No token counts as an operator here, and FindOperator returns null for every token, so
		/// there is never a child link.
		/// </summary>
		public override bool IsKnownOperator(string token) {
			return false;
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FindOperator(string token) {
			return null;
		}
	}
	/// <summary>
	/// File-info node that extends ImageFilterNode, calling its constructor with true. It puts its
	/// own two fields ahead of the inherited grammar and passes operator handling to the base.
	/// </summary>
	public class FileInfoFilter : GarreLix.FileSystem.UI.FileSystemVShellDB.ImageFilterNode {
		private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> grammarItems;
		
		public FileInfoFilter() : 
				this(false) {
		}
		
		public FileInfoFilter(bool isDetached) : 
				base(true) {
			this.grammarItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			// This sets the dataEntityType member inherited from the base, since this class declares
			// no field of its own.
			this.dataEntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3);
			GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor item;
			// FileID and InfoPlaceHolder go in before the merge, so a base grammar entry with
			// either member name is skipped and these versions win.
			GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2 descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3), typeof(string), "__390303800", "FileID", false, false);
			descriptor.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__390303800", "FileID", descriptor);
			this.grammarItems.Add(item);
			descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3), typeof(string), "__1673830117", "InfoPlaceHolder", true, false);
			descriptor.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1673830117", "InfoPlaceHolder", descriptor);
			this.grammarItems.Add(item);
			// Appends each inherited grammar entry whose FieldName is not yet in grammarItems. For
			// example, if the base offers FileID and Width, FileID is skipped and Width is
			// appended after InfoPlaceHolder. The try/finally disposes the enumerator even if an
			// add throws.
			System.Collections.Generic.IEnumerator<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> enumerator = base.Grammar.GetEnumerator();
			try {
				System.Func<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor, bool> matcher = default(System.Func<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor, bool>);
				GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor current = null;
				while (enumerator.MoveNext()) {
					current = enumerator.Current;
					System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> items = this.grammarItems;
					if ((matcher == null)) {
						// The predicate is created once but reads the captured variable current
						// when it runs, so each test compares against the base entry of the
						// current pass.
						matcher = ((d) => (d.FieldName == current.FieldName));
					}
					// Scans the whole growing list for every base entry. Entries appended earlier
					// in the loop count too, so a base entry is skipped if an earlier base entry
					// had the same FieldName, including two entries with an empty FieldName.
					if ((System.Linq.Enumerable.Count(System.Linq.Enumerable.Where(items, matcher)) == 0)) {
						this.grammarItems.Add(current);
					}
				}
			}
			finally {
				if ((enumerator != null)) {
					enumerator.Dispose();
				}
			}
			// These are appended after the merged base entries, so "(" and "!" still come last in
			// the list.
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				this.grammarItems.Add(item);
			}
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "!", null);
				item.Description = "Not";
				this.grammarItems.Add(item);
			}
			this.Entries = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				this.Entries.Add(item);
			}
			this.IsDetached = isDetached;
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateNode() {
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileInfoFilter() {
						Context=Context
				};
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode CreateChild(bool isRoot) {
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileInfoFilter() {
						IsRoot=isRoot,
						Context=Context
				};
		}
		
		public override System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> Grammar {
			get {
				if (((this.PendingOpenToken != null) 
							|| ((this.PendingToken != null) 
							&& (this.IsOpenGroup == false)))) {
					return this.Entries;
				}
				else {
					return this.grammarItems;
				}
			}
		}
		
		/// <summary>
		/// Both operator calls defer entirely to ImageFilterNode, so navigation here is whatever
		/// the base supports.
		/// </summary>
		public override bool IsKnownOperator(string token) {
			return base.IsKnownOperator(token);
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FindOperator(string token) {
			return base.FindOperator(token);
		}
	}
	/// <summary>
	/// Offers the same two fields as FileInfoFilter but on DataRecord5. It has no inherited grammar
	/// to merge and no navigation tokens.
	/// </summary>
	public class FileInfoPlainFilter : GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode {
		private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> grammarItems;
		
		public FileInfoPlainFilter() : 
				this(false) {
		}
		
		protected System.Type dataType = null;
		
		public FileInfoPlainFilter(bool isDetached) : 
				base() {
			this.grammarItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor item;
			GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2 descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5), typeof(string), "__390303800", "FileID", false, false);
			descriptor.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__390303800", "FileID", descriptor);
			this.grammarItems.Add(item);
			descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5), typeof(string), "__1673830117", "InfoPlaceHolder", true, false);
			descriptor.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1673830117", "InfoPlaceHolder", descriptor);
			this.grammarItems.Add(item);
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				this.grammarItems.Add(item);
			}
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "!", null);
				item.Description = "Not";
				this.grammarItems.Add(item);
			}
			this.Entries = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				this.Entries.Add(item);
			}
			this.IsDetached = isDetached;
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateNode() {
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileInfoPlainFilter() {
						Context=Context
				};
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode CreateChild(bool isRoot) {
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileInfoPlainFilter() {
						IsRoot=isRoot,
						Context=Context
				};
		}
		
		public override System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> Grammar {
			get {
				if (((this.PendingOpenToken != null) 
							|| ((this.PendingToken != null) 
							&& (this.IsOpenGroup == false)))) {
					return this.Entries;
				}
				else {
					return this.grammarItems;
				}
			}
		}
		
		public override bool IsKnownOperator(string token) {
			return false;
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FindOperator(string token) {
			return null;
		}
	}
	/// <summary>
	/// Search node over video properties of CertificateEntry records. Every numeric or time field
	/// is nullable, and its resolver returns null on bad text instead of throwing.
	/// </summary>
	public class VideoFilter : GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode {
		private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> grammarItems;
		
		public VideoFilter() : 
				this(false) {
		}
		
		protected System.Type dataType = null;
		
		public VideoFilter(bool isDetached) : 
				base() {
			this.grammarItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor item;
			GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2 descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateEntry), typeof(string), "__390303800", "FileID", false, false);
			descriptor.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__390303800", "FileID", descriptor);
			this.grammarItems.Add(item);
			descriptor = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateEntry), typeof(string), "_773793236", "VideoTitle", true, false);
			descriptor.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_773793236", "VideoTitle", descriptor);
			this.grammarItems.Add(item);
			// The resolver uses TimeSpan.TryParse, so "1:30:00" becomes one hour thirty minutes.
			// Text such as "long" becomes a null TimeSpan? rather than an exception, which differs
			// from the Parse calls in FileStreamFilter.
			GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode comparison = new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateEntry), typeof(System.Nullable<System.TimeSpan>), "_1675596880", "VideoLength", true, true, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver(delegate(
							string v) {
							System.TimeSpan span;
							if (System.TimeSpan.TryParse(v, out span)) {
								return span;
							}
							else {
								return default(System.Nullable<System.TimeSpan>);
							}
						}));
			comparison.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_1675596880", "VideoLength", comparison);
			this.grammarItems.Add(item);
			// Each int resolver below follows the same rule: "25" becomes 25, while "25fps" or a
			// value past Int32's range becomes null.
			comparison = new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateEntry), typeof(System.Nullable<int>), "__1467036747", "VideoDataRate", true, true, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver(delegate(
							string v) {
							int dataRate;
						if (int.TryParse(v, out dataRate)) {
							return dataRate;
						}
						else {
							return default(System.Nullable<int>);
						}
					}));
			comparison.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1467036747", "VideoDataRate", comparison);
			this.grammarItems.Add(item);
			// Frame height is nullable with both flags true, like the other video numbers.
			comparison = new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateEntry), typeof(System.Nullable<int>), "_310031648", "VideoFrameHeight", true, true, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver(delegate(
							string v) {
							int frameHeight;
						if (int.TryParse(v, out frameHeight)) {
							return frameHeight;
						}
						else {
							return default(System.Nullable<int>);
						}
					}));
			comparison.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_310031648", "VideoFrameHeight", comparison);
			this.grammarItems.Add(item);
			// Frame rate is parsed as an int, so "29.97" fails TryParse and resolves to null.
			comparison = new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateEntry), typeof(System.Nullable<int>), "__1495611533", "VideoFrameRate", true, true, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver(delegate(
							string v) {
							int frameRate;
						if (int.TryParse(v, out frameRate)) {
							return frameRate;
						}
						else {
							return default(System.Nullable<int>);
						}
					}));
			comparison.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1495611533", "VideoFrameRate", comparison);
			this.grammarItems.Add(item);
			// Frame width is the last field added, just before the "(" and "!" entries.
			comparison = new GarreLix.FileSystem.UI.FileSystemVShellDB.ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CertificateEntry), typeof(System.Nullable<int>), "__1437866590", "VideoFrameWidth", true, true, new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueResolver(delegate(
							string v) {
							int frameWidth;
						if (int.TryParse(v, out frameWidth)) {
							return frameWidth;
						}
						else {
							return default(System.Nullable<int>);
						}
					}));
			comparison.ContainingNode = this;
			item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1437866590", "VideoFrameWidth", comparison);
			this.grammarItems.Add(item);
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				this.grammarItems.Add(item);
			}
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "!", null);
				item.Description = "Not";
				this.grammarItems.Add(item);
			}
			this.Entries = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
			if ((!isDetached)) {
				item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				this.Entries.Add(item);
			}
			this.IsDetached = isDetached;
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateNode() {
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.VideoFilter() {
						Context=Context
				};
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode CreateChild(bool isRoot) {
			return new GarreLix.FileSystem.UI.FileSystemVShellDB.VideoFilter() {
						IsRoot=isRoot,
						Context=Context
				};
		}
		
		public override System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> Grammar {
			get {
				if (((this.PendingOpenToken != null) 
							|| ((this.PendingToken != null) 
							&& (this.IsOpenGroup == false)))) {
					return this.Entries;
				}
				else {
					return this.grammarItems;
				}
			}
		}
		
		/// <summary>
		/// No navigation tokens, so FindOperator never returns a child node.
		/// </summary>
		public override bool IsKnownOperator(string token) {
			return false;
		}
		
		public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FindOperator(string token) {
			return null;
		}
	}
}
