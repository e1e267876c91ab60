/*
 * Builds query-editor nodes that tell a search editor which field tokens may be typed at each
 * point, and turn a parsed node into a LINQ expression tree over a record type. Each constructor
 * fills a private fields list of FieldDescriptor items, one per offered token, and adds the
 * grouping tokens "(" and "!" unless the node is detached. The Grammar getter returns either that
 * list or the narrower Entries list, depending on the pending-token state. The two criteria
 * classes derived from other node types merge their inherited grammar into their own list,
 * dropping entries whose key is already there. The application nodes add two reference tokens
 * ending in "."; FindOperator resolves these to detached nested nodes, created when first asked
 * for, which CompileNode then follows through a member access.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {

	/// <summary>
	/// Criteria node over FileEntry2 that offers four text fields and one nullable integer
	/// comparison of its own, plus each inherited grammar entry whose key it does not already
	/// define.
	/// </summary>
	public class MessageCriteria2 : MessageExpression {

		/// <summary>
		/// Token list that Grammar returns while no token is pending; it is built and extended only
		/// in the constructor.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fields;

		/// <summary>
		/// The parameterless form builds a non-detached node, so the "(" and "!" tokens are
		/// offered.
		/// </summary>
		public MessageCriteria2() : 
				this(false) {
		}

		/// <summary>
		/// Passes true to the base constructor whatever detached is; here detached only decides
		/// whether the grouping tokens are added, and it is stored in IsDetached at the end.
		/// </summary>
		public MessageCriteria2(bool detached) : 
				base(true) {
			fields = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
			// Points the inherited dataEntityType at FileEntry2, the same type every descriptor in
			// this constructor is built against.
			dataEntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2);
			FieldDescriptor item;
			// The FieldDescriptor2 and the FieldDescriptor that wraps it get the same two strings;
			// setting ContainingNode ties the field back to this node before it is listed.
			FieldDescriptor2 field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2), typeof(string), "Label", "FileID", false, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("Label", "FileID", field);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2), typeof(string), "_1894252926", "MsgTo", true, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("_1894252926", "MsgTo", field);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2), typeof(string), "_1198777124", "MsgCc", true, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("_1198777124", "MsgCc", field);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2), typeof(string), "_1593787413", "MsgBcc", true, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("_1593787413", "MsgBcc", field);
			fields.Add(item);
			// The resolver turns typed text into the nullable int compared against MsgPriority:
			// "3" yields 3, while "high" or "" fails int.TryParse and yields null.
			ComparisonNode comparison = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2), typeof(System.Nullable<int>), "__1340673056", "MsgPriority", true, true, ((ValueResolver)((string v) => {
				int value;
				if (int.TryParse(v, out value)) return value; else return default(System.Nullable<int>);
			})));
			comparison.ContainingNode = this;
			item = new FieldDescriptor("__1340673056", "MsgPriority", comparison);
			fields.Add(item);
			// Merges the inherited grammar. A base entry is appended only if no entry with an
			// equal Key is already in fields, so the five entries above win over base entries with
			// the same key. Because fields grows during the loop, a later base entry repeating a
			// key that was already merged is dropped too.
			System.Func<FieldDescriptor, bool> predicate;
			MessageCriteria2.MessageMatcher matcher;
			// base.Grammar calls the base getter, not the override below, so this node's own list
			// is never enumerated into itself.
			System.Collections.Generic.IEnumerator<FieldDescriptor> enumerator = base.Grammar.GetEnumerator();
			try {
				predicate = null;
				// One matcher is reused for every iteration, and its Candidate is overwritten
				// before each test.
				matcher = new MessageCriteria2.MessageMatcher();
				while (enumerator.MoveNext()) {
					matcher.Candidate = enumerator.Current;
					System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> existing = fields;
					// The predicate is created on the first pass and bound to the matcher, so each
					// later test compares against the current Candidate. Example: if the base
					// yields keys "Label" then "X", "Label" finds one match and is skipped, while
					// "X" finds none and is added.
					if ((object)predicate==null) predicate = new System.Func<FieldDescriptor, bool>(matcher.MatchesKey);
					if (System.Linq.Enumerable.Count<FieldDescriptor>(System.Linq.Enumerable.Where(existing, predicate)) == 0) fields.Add(matcher.Candidate);
				}
			}
			finally {
				// Disposes the enumerator even when the merge throws partway through.
				if (enumerator != null) enumerator.Dispose();
			}
			// The grouping tokens are added after the merge, so their empty keys take no part in
			// the duplicate check.
			if (!detached) {
				// An empty key and no handler node: "(" opens a sub-expression instead of naming a
				// field.
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				fields.Add(item);
			}
			if (!detached) {
				item = new FieldDescriptor("", "!", null);
				item.Description = "Not";
				fields.Add(item);
			}
			// Entries starts empty. For a non-detached node it holds only "(", which is the single
			// choice Grammar offers while a token is pending.
			Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
			if (!detached) {
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				Entries.Add(item);
			}
			IsDetached = detached;
		}

		/// <summary>
		/// Copies only Context. The copy comes from the parameterless constructor, so it is not
		/// detached, whatever this node's IsDetached is.
		/// </summary>
		public override FilterExpression CreateNode() {
			return new MessageCriteria2() { Context = Context };
		}

		/// <summary>
		/// Same as CreateNode, but also sets IsRoot from the caller.
		/// </summary>
		public override SearchNode CreateChild(bool isRoot) {
			return new MessageCriteria2() { IsRoot = isRoot, Context = Context };
		}

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so Entries is returned when an open token is pending,
		/// or when a token is pending outside an open group. Otherwise the full fields list is
		/// returned. Example: with PendingToken set and IsOpenGroup true, the result is fields.
		/// </summary>
		public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar {
			get {
				if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup) return Entries;
				else return fields;
			}
		}

		/// <summary>
		/// Both operator overrides only forward, so this node recognises whatever tokens its base
		/// recognises.
		/// </summary>
		public override bool IsKnownOperator(string token) {
			return base.IsKnownOperator(token);
		}

		public override FilterExpression FindOperator(string token) {
			return base.FindOperator(token);
		}

		/// <summary>
		/// Holds the current candidate so that MatchesKey can serve as a Func predicate over
		/// fields.
		/// </summary>
		private sealed class MessageMatcher {
			
			public FieldDescriptor Candidate;
			
			public MessageMatcher() {
			}
			
			public bool MatchesKey(FieldDescriptor other) {
				// Only Key decides a duplicate; the token and the node are ignored.
				return (other.Key == Candidate.Key);
			}
		}
	}
	
	/// <summary>
	/// Offers the same five fields as MessageCriteria2, built against FileRecord3. It derives
	/// directly from SearchNode, so there is no inherited grammar to merge and no reference tokens.
	/// </summary>
	public class MessageCriteriaView : SearchNode {

		private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fields;

		public MessageCriteriaView() : 
				this(false) {
		}

		/// <summary>
		/// Nothing in this class assigns RecordType, so it stays null.
		/// </summary>
		protected System.Type RecordType = null;

		public MessageCriteriaView(bool detached) {
			fields = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
			FieldDescriptor item;
			FieldDescriptor2 field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3), typeof(string), "Label", "FileID", false, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("Label", "FileID", field);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3), typeof(string), "_1894252926", "MsgTo", true, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("_1894252926", "MsgTo", field);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3), typeof(string), "_1198777124", "MsgCc", true, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("_1198777124", "MsgCc", field);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3), typeof(string), "_1593787413", "MsgBcc", true, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("_1593787413", "MsgBcc", field);
			fields.Add(item);
			ComparisonNode comparison = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3), typeof(System.Nullable<int>), "__1340673056", "MsgPriority", true, true, ((ValueResolver)((string v) => {
				int value;
				if (int.TryParse(v, out value)) return value; else return default(System.Nullable<int>);
			})));
			comparison.ContainingNode = this;
			item = new FieldDescriptor("__1340673056", "MsgPriority", comparison);
			fields.Add(item);
			if (!detached) {
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				fields.Add(item);
			}
			if (!detached) {
				item = new FieldDescriptor("", "!", null);
				item.Description = "Not";
				fields.Add(item);
			}
			Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
			if (!detached) {
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				Entries.Add(item);
			}
			IsDetached = detached;
		}

		public override FilterExpression CreateNode() {
			return new MessageCriteriaView() { Context = Context };
		}

		public override SearchNode CreateChild(bool isRoot) {
			return new MessageCriteriaView() { IsRoot = isRoot, Context = Context };
		}

		public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar {
			get {
				if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup) return Entries;
				else return fields;
			}
		}

		/// <summary>
		/// Returns false for every token, which matches FindOperator returning null for every
		/// token.
		/// </summary>
		public override bool IsKnownOperator(string token) {
			return false;
		}

		public override FilterExpression FindOperator(string token) {
			return null;
		}
	}
	
	/// <summary>
	/// Criteria over FileEntry13 with FileID and two text fields, merged with the grammar inherited
	/// from ApplicationCriteria2. The application nodes below create this class for the
	/// FileExecutableRef. token.
	/// </summary>
	public class ExecutableCriteria : ApplicationCriteria2 {

		private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fields;

		public ExecutableCriteria() : 
				this(false) {
		}

		/// <summary>
		/// When FindOperator in the application nodes builds this class, it passes true, which
		/// leaves out "(" and "!" and gives an empty Entries list.
		/// </summary>
		public ExecutableCriteria(bool detached) : 
				base(true) {
			fields = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
			dataEntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13);
			FieldDescriptor item;
			FieldDescriptor2 field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13), typeof(string), "Label", "FileID", false, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("Label", "FileID", field);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13), typeof(string), "_1420770185", "ExeParameters", true, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("_1420770185", "ExeParameters", field);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13), typeof(string), "__423359324", "MetaInfo", true, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("__423359324", "MetaInfo", field);
			fields.Add(item);
			System.Func<FieldDescriptor, bool> predicate;
			ExecutableCriteria.ExecutableMatcher matcher;
			// Same key-based merge as in MessageCriteria2: an inherited entry is kept only when
			// its key is new to fields.
			System.Collections.Generic.IEnumerator<FieldDescriptor> enumerator = base.Grammar.GetEnumerator();
			try {
				predicate = null;
				matcher = new ExecutableCriteria.ExecutableMatcher();
				while (enumerator.MoveNext()) {
					matcher.Candidate = enumerator.Current;
					System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> existing = fields;
					if ((object)predicate==null) predicate = new System.Func<FieldDescriptor, bool>(matcher.MatchesKey);
					if (System.Linq.Enumerable.Count<FieldDescriptor>(System.Linq.Enumerable.Where(existing, predicate)) == 0) fields.Add(matcher.Candidate);
				}
			}
			finally {
				if (enumerator != null) enumerator.Dispose();
			}
			if (!detached) {
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				fields.Add(item);
			}
			if (!detached) {
				item = new FieldDescriptor("", "!", null);
				item.Description = "Not";
				fields.Add(item);
			}
			Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
			if (!detached) {
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				Entries.Add(item);
			}
			IsDetached = detached;
		}

		public override FilterExpression CreateNode() {
			return new ExecutableCriteria() { Context = Context };
		}

		public override SearchNode CreateChild(bool isRoot) {
			return new ExecutableCriteria() { IsRoot = isRoot, Context = Context };
		}

		public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar {
			get {
				if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup) return Entries;
				else return fields;
			}
		}

		/// <summary>
		/// Both operator overrides forward to ApplicationCriteria2 unchanged.
		/// </summary>
		public override bool IsKnownOperator(string token) {
			return base.IsKnownOperator(token);
		}

		public override FilterExpression FindOperator(string token) {
			return base.FindOperator(token);
		}

		private sealed class ExecutableMatcher {
			
			public FieldDescriptor Candidate;
			
			public ExecutableMatcher() {
			}
			
			/// <summary>
			/// Only Key decides a duplicate.
			/// </summary>
			public bool MatchesKey(FieldDescriptor other) {
				return (other.Key == Candidate.Key);
			}
		}
	}
	
	/// <summary>
	/// Lists the same three fields as ExecutableCriteria, with descriptors built against
	/// DirectoryRecord2, and merges no inherited grammar.
	/// </summary>
	public class ExecutableCriteriaView : SearchNode {

		private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fields;

		public ExecutableCriteriaView() : 
				this(false) {
		}

		/// <summary>
		/// Nothing in this class assigns RecordType, so it stays null.
		/// </summary>
		protected System.Type RecordType = null;

		public ExecutableCriteriaView(bool detached) {
			fields = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
			FieldDescriptor item;
			FieldDescriptor2 field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2), typeof(string), "Label", "FileID", false, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("Label", "FileID", field);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2), typeof(string), "_1420770185", "ExeParameters", true, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("_1420770185", "ExeParameters", field);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2), typeof(string), "__423359324", "MetaInfo", true, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("__423359324", "MetaInfo", field);
			fields.Add(item);
			if (!detached) {
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				fields.Add(item);
			}
			if (!detached) {
				item = new FieldDescriptor("", "!", null);
				item.Description = "Not";
				fields.Add(item);
			}
			Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
			if (!detached) {
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				Entries.Add(item);
			}
			IsDetached = detached;
		}

		public override FilterExpression CreateNode() {
			return new ExecutableCriteriaView() { Context = Context };
		}

		public override SearchNode CreateChild(bool isRoot) {
			return new ExecutableCriteriaView() { IsRoot = isRoot, Context = Context };
		}

		public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar {
			get {
				if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup) return Entries;
				else return fields;
			}
		}

		/// <summary>
		/// No token is an operator here, and FindOperator answers null for all of them.
		/// </summary>
		public override bool IsKnownOperator(string token) {
			return false;
		}

		public override FilterExpression FindOperator(string token) {
			return null;
		}
	}
	
	/// <summary>
	/// Criteria node over FileRecord16 offering text, numeric and boolean fields, plus two
	/// reference tokens that step into a nested ApplicationNode or ExecutableCriteria.
	/// </summary>
	public class ApplicationCriteria3 : SearchNode {

		private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fields;

		public ApplicationCriteria3() : 
				this(false) {
		}

		/// <summary>
		/// Nested node for the DataProcApplicationRef. token. It stays null until FindOperator
		/// first asks for it, and once set it decides which branch CompileNode takes.
		/// </summary>
		private ApplicationNode applicationReference = null;

		/// <summary>
		/// Nested node for the FileExecutableRef. token. CompileNode uses it only when the
		/// application reference is still null.
		/// </summary>
		private ExecutableCriteria fileReference = null;

		protected System.Type RecordType = null;

		public ApplicationCriteria3(bool detached) {
			fields = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
			// Unlike the view classes above, this class sets RecordType to the type its
			// descriptors use.
			RecordType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16);
			FieldDescriptor item;
			FieldDescriptor2 field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16), typeof(string), "Name2", "ApplicationID", false, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("Name2", "ApplicationID", field);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16), typeof(string), "Label", "FileID", false, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("Label", "FileID", field);
			fields.Add(item);
			// double.TryParse uses the current culture, so where the decimal separator is a period
			// "2.5" gives 2.5, and unparsable text gives null.
			ComparisonNode comparison = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16), typeof(System.Nullable<double>), "Size", "AssocWeight", true, true, ((ValueResolver)((string v) => {
				double value;
				if (double.TryParse(v, out value)) return value; else return default(System.Nullable<double>);
			})));
			comparison.ContainingNode = this;
			item = new FieldDescriptor("Size", "AssocWeight", comparison);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16), typeof(string), "Path2", "CmdLineParameters", true, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("Path2", "CmdLineParameters", field);
			fields.Add(item);
			// The boolean criterion takes no resolver, unlike the ComparisonNode above.
			BoolColumnCriterion flag = new BoolColumnCriterion(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16), typeof(System.Nullable<bool>), "IsSelected", "RunAsAdmin", true, true);
			flag.ContainingNode = this;
			item = new FieldDescriptor("IsSelected", "RunAsAdmin", flag);
			fields.Add(item);
			// Reference entries carry no handler node. The trailing period marks a member step,
			// and FindOperator supplies the node when one of these tokens is used.
			item = new FieldDescriptor("_1020289040", "DataProcApplicationRef.", null);
			fields.Add(item);
			item = new FieldDescriptor("__264575630", "FileExecutableRef.", null);
			fields.Add(item);
			if (!detached) {
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				fields.Add(item);
			}
			if (!detached) {
				item = new FieldDescriptor("", "!", null);
				item.Description = "Not";
				fields.Add(item);
			}
			Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
			if (!detached) {
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				Entries.Add(item);
			}
			IsDetached = detached;
		}

		/// <summary>
		/// Plain wrapper over the field. FindOperator goes through the property while CompileNode
		/// reads the field, so both see the same instance.
		/// </summary>
		protected ApplicationNode ApplicationReference {
			get {
				return applicationReference;
			}
			set {
				applicationReference = value;
			}
		}

		protected ExecutableCriteria FileReference {
			get {
				return fileReference;
			}
			set {
				fileReference = value;
			}
		}

		public override FilterExpression CreateNode() {
			return new ApplicationCriteria3() { Context = Context };
		}

		public override SearchNode CreateChild(bool isRoot) {
			return new ApplicationCriteria3() { IsRoot = isRoot, Context = Context };
		}

		public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar {
			get {
				if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup) return Entries;
				else return fields;
			}
		}

		/// <summary>
		/// Matches exactly the two reference tokens, trailing period included, so
		/// "FileExecutableRef" without it is not an operator.
		/// </summary>
		public override bool IsKnownOperator(string token) {
			return token == "DataProcApplicationRef." || token == "FileExecutableRef.";
		}

		/// <summary>
		/// Builds each nested node on the first request and returns the cached one afterwards, so
		/// repeated lookups of a token share one node and its state. Nested nodes are detached and
		/// get this node as RootNode. A null or unknown token returns null.
		/// </summary>
		public override FilterExpression FindOperator(string token) {
			string name = token;
			if ((object)name!=null) {
				switch (name) {
				case "DataProcApplicationRef.":
					if ((object)ApplicationReference==null) {
						ApplicationReference = new ApplicationNode(true);
						ApplicationReference.RootNode = this;
					}
					return ApplicationReference;
				case "FileExecutableRef.":
					if ((object)FileReference==null) {
						FileReference = new ExecutableCriteria(true);
						FileReference.RootNode = this;
					}
					return FileReference;
				}
			}
			return null;
		}

		/// <summary>
		/// Takes exactly one branch. A created application reference wins over a created file
		/// reference, and with neither the node compiles First against the unchanged instance and
		/// parameter.
		/// </summary>
		public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression instance, System.Linq.Expressions.Expression parameterExpr, bool describe, out string description) {
			string innerDescription;
			System.Linq.Expressions.Expression result;
			if ((object)applicationReference!=null) {
				if ((object)parameterExpr!=null) {
					// The parameter, when given, is moved to the same member as instance, so the
					// nested node receives both at the referenced record; a null parameterExpr is
					// passed on as null.
					parameterExpr = System.Linq.Expressions.Expression.PropertyOrField(parameterExpr, "__1933373991");
				}
				result = applicationReference.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(instance, "__1933373991"), parameterExpr, describe, out innerDescription);
				// With describe false the description is empty. Otherwise MemberAccessFmt combines
				// the resource text for the reference name with the nested node's description.
				description = (describe ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("DataProcApplicationRef", null), innerDescription) : "");
				return result;
			}
			else if ((object)fileReference!=null) {
				if ((object)parameterExpr!=null) {
					parameterExpr = System.Linq.Expressions.Expression.PropertyOrField(parameterExpr, "_1379721780");
				}
				// Same pattern as the application branch, using the member for the file reference.
				result = fileReference.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(instance, "_1379721780"), parameterExpr, describe, out innerDescription);
				description = (describe ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("FileExecutableRef", null), innerDescription) : "");
				return result;
			}
			else return First.ToExpression(instance, parameterExpr, describe, out description);
		}
	}
	
	/// <summary>
	/// Same fields, reference tokens and compilation as ApplicationCriteria3, but built against
	/// ApplicationEntry.
	/// </summary>
	public class ApplicationCriteriaView : SearchNode {

		private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fields;

		public ApplicationCriteriaView() : 
				this(false) {
		}

		private ApplicationNode applicationReference = null;

		private ExecutableCriteria fileReference = null;

		protected System.Type RecordType = null;

		public ApplicationCriteriaView(bool detached) {
			fields = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
			// Sets RecordType to ApplicationEntry, the type every descriptor here is built
			// against.
			RecordType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry);
			FieldDescriptor item;
			FieldDescriptor2 field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry), typeof(string), "Name2", "ApplicationID", false, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("Name2", "ApplicationID", field);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry), typeof(string), "Label", "FileID", false, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("Label", "FileID", field);
			fields.Add(item);
			ComparisonNode comparison = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry), typeof(System.Nullable<double>), "Size", "AssocWeight", true, true, ((ValueResolver)((string v) => {
				double value;
				if (double.TryParse(v, out value)) return value; else return default(System.Nullable<double>);
			})));
			comparison.ContainingNode = this;
			item = new FieldDescriptor("Size", "AssocWeight", comparison);
			fields.Add(item);
			field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry), typeof(string), "Path2", "CmdLineParameters", true, false);
			field.ContainingNode = this;
			item = new FieldDescriptor("Path2", "CmdLineParameters", field);
			fields.Add(item);
			BoolColumnCriterion flag = new BoolColumnCriterion(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry), typeof(System.Nullable<bool>), "IsSelected", "RunAsAdmin", true, true);
			flag.ContainingNode = this;
			item = new FieldDescriptor("IsSelected", "RunAsAdmin", flag);
			fields.Add(item);
			item = new FieldDescriptor("_1020289040", "DataProcApplicationRef.", null);
			fields.Add(item);
			item = new FieldDescriptor("__264575630", "FileExecutableRef.", null);
			fields.Add(item);
			if (!detached) {
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				fields.Add(item);
			}
			if (!detached) {
				item = new FieldDescriptor("", "!", null);
				item.Description = "Not";
				fields.Add(item);
			}
			Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
			if (!detached) {
				item = new FieldDescriptor("", "(", null);
				item.Description = "Sub-expression";
				Entries.Add(item);
			}
			IsDetached = detached;
		}

		/// <summary>
		/// Plain wrapper; CompileNode reads the backing field directly.
		/// </summary>
		protected ApplicationNode ApplicationReference {
			get {
				return applicationReference;
			}
			set {
				applicationReference = value;
			}
		}

		protected ExecutableCriteria FileReference {
			get {
				return fileReference;
			}
			set {
				fileReference = value;
			}
		}

		public override FilterExpression CreateNode() {
			return new ApplicationCriteriaView() { Context = Context };
		}

		public override SearchNode CreateChild(bool isRoot) {
			return new ApplicationCriteriaView() { IsRoot = isRoot, Context = Context };
		}

		public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar {
			get {
				if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup) return Entries;
				else return fields;
			}
		}

		/// <summary>
		/// Matches exactly the two reference tokens, trailing period included.
		/// </summary>
		public override bool IsKnownOperator(string token) {
			return token == "DataProcApplicationRef." || token == "FileExecutableRef.";
		}

		/// <summary>
		/// Builds and caches the nested nodes exactly as ApplicationCriteria3 does: detached,
		/// rooted at this node, and reused on later lookups.
		/// </summary>
		public override FilterExpression FindOperator(string token) {
			string name = token;
			if ((object)name!=null) {
				switch (name) {
				case "DataProcApplicationRef.":
					if ((object)ApplicationReference==null) {
						ApplicationReference = new ApplicationNode(true);
						ApplicationReference.RootNode = this;
					}
					return ApplicationReference;
				case "FileExecutableRef.":
					if ((object)FileReference==null) {
						FileReference = new ExecutableCriteria(true);
						FileReference.RootNode = this;
					}
					return FileReference;
				}
			}
			return null;
		}

		/// <summary>
		/// Prefers the application reference, then the file reference, then First, each with the
		/// same member steps and description format as ApplicationCriteria3.
		/// </summary>
		public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression instance, System.Linq.Expressions.Expression parameterExpr, bool describe, out string description) {
			string innerDescription;
			System.Linq.Expressions.Expression result;
			if ((object)applicationReference!=null) {
				if ((object)parameterExpr!=null) {
					parameterExpr = System.Linq.Expressions.Expression.PropertyOrField(parameterExpr, "__1933373991");
				}
				result = applicationReference.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(instance, "__1933373991"), parameterExpr, describe, out innerDescription);
				description = (describe ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("DataProcApplicationRef", null), innerDescription) : "");
				return result;
			}
			else if ((object)fileReference!=null) {
				if ((object)parameterExpr!=null) {
					parameterExpr = System.Linq.Expressions.Expression.PropertyOrField(parameterExpr, "_1379721780");
				}
				result = fileReference.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(instance, "_1379721780"), parameterExpr, describe, out innerDescription);
				description = (describe ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("FileExecutableRef", null), innerDescription) : "");
				return result;
			}
			else return First.ToExpression(instance, parameterExpr, describe, out description);
		}
	}
}
#pragma warning restore 1591
