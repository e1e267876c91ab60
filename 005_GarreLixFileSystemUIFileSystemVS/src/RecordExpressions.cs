/*
 * Defines four query-grammar nodes for a search box. Each one lists the field descriptors a user
 * may type against one record type, and turns the parsed query into a LINQ expression tree. Three
 * nodes derive from SearchNode and keep two sub-nodes for tokens ending in a dot. Each sub-node is
 * created on first lookup and, once present, takes over compilation by descending into one member
 * of the source. MessageExpression derives from FileFilterGroup, adds the base grammar's fields it
 * does not already define, and leaves operator lookup to the base. Every node's Grammar getter
 * picks between its full field list and the short Entries list from the parser's pending-token
 * state.
 */
using System;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// Grammar node for ApplicationRecord2. It offers five scalar fields and two reference tokens,
	/// DataProcApplicationRef. and FileWebUrlRef., which lead into nested ApplicationNode and
	/// FileWebUrlRefNode grammars.
	/// </summary>
	public class ApplicationExpression : SearchNode
	{
		/// <summary>
		/// Full completion list, built once in the constructor. Grammar returns it whenever no
		/// token is waiting for its operand.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fieldEntries;
		/// <summary>
		/// Stays null until FindOperator is asked for "DataProcApplicationRef.". Once set,
		/// CompileNode compiles through it instead of First.
		/// </summary>
		private ApplicationNode dataProcApplicationRef = null;
		private FileWebUrlRefNode fileWebUrlRef = null;
		/// <summary>
		/// Record type the scalar descriptors below are built against. It is set once in the
		/// constructor.
		/// </summary>
		protected System.Type entityType = null;

		/// <summary>
		/// A parameterless node is attached, so its lists include the "(" and "!" entries.
		/// </summary>
		public ApplicationExpression() : this(false)
		{}

		/// <summary>
		/// Detached nodes are the ones FindOperator creates for a reference token. They get no "("
		/// or "!" entries, so grouping and negation stay with the parent expression.
		/// </summary>
		public ApplicationExpression(bool isDetached)
		{
			fieldEntries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();

			entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord2);
			FieldDescriptor item;

			{
				// Each scalar field pairs a descriptor, bound to its member name and value type,
				// with a FieldDescriptor for the completion list. ContainingNode points the
				// descriptor back at this node before it is added.
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord2), typeof(string), "__189434894", "ApplicationID", false, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__189434894", "ApplicationID", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord2), typeof(string), "__390303800", "FileID", false, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__390303800", "FileID", descriptor);
				fieldEntries.Add(item);
			}
			{
				// The lambda turns typed text into the nullable value compared against
				// AssocWeight. For example, "2.5" gives 2.5 and "abc" gives null. double.TryParse
				// follows the current culture, so the decimal separator it accepts depends on that
				// culture.
				ComparisonNode descriptor = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord2), typeof(double?), "__1486825202", "AssocWeight", true, true, (string v) => { double value; if (double.TryParse(v, out value)) return value; else return null;});
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__1486825202", "AssocWeight", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord2), typeof(string), "__433524127", "CmdLineParameters", true, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__433524127", "CmdLineParameters", descriptor);
				fieldEntries.Add(item);
			}
			{
				BoolColumnCriterion descriptor = new BoolColumnCriterion(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord2), typeof(bool?), "_889596124", "RunAsAdmin", true, true);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("_889596124", "RunAsAdmin", descriptor);
				fieldEntries.Add(item);
			}
			{
				// Reference tokens carry no descriptor. Their text, dot included, must match
				// IsKnownOperator and the cases in FindOperator exactly, or choosing them leads
				// nowhere.
				item = new FieldDescriptor("_1020289040", "DataProcApplicationRef.");
				fieldEntries.Add(item);
			}
			{
				item = new FieldDescriptor("__547792731", "FileWebUrlRef.");
				fieldEntries.Add(item);
			}

			// Grouping and negation are offered only on attached nodes. They come after all field
			// entries, so fields lead the completion list.
			if(isDetached == false)
			{
				item = new FieldDescriptor("", "(");
				item.Description = "Sub-expression";
				fieldEntries.Add(item);
			}

			if(isDetached == false)
			{
				item = new FieldDescriptor("", "!");
				item.Description = "Not";
				fieldEntries.Add(item);
			}

			// Short list shown while a token is pending. For an attached node it holds only "(",
			// and for a detached node it is empty.
			Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();

			if(isDetached == false)
			{
				item = new FieldDescriptor("", "(");
				item.Description = "Sub-expression";
				Entries.Add(item);
			}

			// Set after both lists are built, so anything reacting to IsDetached sees a complete
			// grammar.
			IsDetached = isDetached;
		}

		/// <summary>
		/// Backing accessor used by FindOperator. CompileNode reads the field directly, so both see
		/// the same instance.
		/// </summary>
		protected ApplicationNode DataProcApplicationRef
		{ get { return dataProcApplicationRef; } set { dataProcApplicationRef = value; } }

		protected FileWebUrlRefNode FileWebUrlRef
		{ get { return fileWebUrlRef; } set { fileWebUrlRef = value; } }

		/// <summary>
		/// The new node shares only Context. It gets a fresh attached grammar and no sub-nodes, so
		/// any reference path chosen on this node is not copied.
		/// </summary>
		public override FilterExpression CreateNode()
		{
			return new ApplicationExpression {Context = Context};
		}

		/// <summary>
		/// Like CreateNode, but also marks whether the child is a root. The child is always built
		/// attached.
		/// </summary>
		public override SearchNode CreateChild(bool isRoot)
		{
			return new ApplicationExpression {IsRoot = isRoot, Context = Context};
		}

		/// <summary>
		/// Chooses the list the UI offers next. If an open token is pending, or a token is pending
		/// outside an open group, only Entries is offered. Otherwise the full field list is
		/// offered. Example: with nothing pending it returns fieldEntries. With PendingToken set
		/// and IsOpenGroup false it returns Entries.
		/// </summary>
		public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar
		{
			get
			{
				if(PendingOpenToken != null || (PendingToken != null && IsOpenGroup == false))
					return Entries;
				else
					return fieldEntries;
			}
		}

		/// <summary>
		/// Exact, case-sensitive match that includes the trailing dot. "DataProcApplicationRef"
		/// without the dot returns false.
		/// </summary>
		public override bool IsKnownOperator(string token)
		{
			return token == "DataProcApplicationRef." || token == "FileWebUrlRef.";
		}
	
		/// <summary>
		/// Creates each sub-node on first request as a detached node rooted at this one, then
		/// returns the same instance on later requests. Any other token gives null.
		/// </summary>
		public override FilterExpression FindOperator(string token)
		{
			switch(token)
			{
				case "DataProcApplicationRef.":
					if(DataProcApplicationRef == null)
					{
						DataProcApplicationRef = new ApplicationNode(true);
						DataProcApplicationRef.RootNode = this;
					}
					return DataProcApplicationRef;
				case "FileWebUrlRef.":
					if(FileWebUrlRef == null)
					{
						FileWebUrlRef = new FileWebUrlRefNode(true);
						FileWebUrlRef.RootNode = this;
					}
					return FileWebUrlRef;
				default:
					return null;
			}
		}
		
		/// <summary>
		/// Picks one branch in a fixed order. If the DataProcApplicationRef sub-node exists it
		/// wins, even when the FileWebUrlRef sub-node exists too. Next comes FileWebUrlRef. With
		/// neither, the node compiles its First child against the unchanged source.
		/// </summary>
		public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression sourceExpr, System.Linq.Expressions.Expression ParameterExpr, bool withDescription, out string description)
		{
			string subDescription;
			System.Linq.Expressions.Expression result;
			// The source is narrowed to the member named in the string before the sub-node
			// compiles. The sub-node's own fields therefore resolve against the referenced record,
			// not against this one.
			if(dataProcApplicationRef != null)
			{
				// When a parameter expression is supplied, it is narrowed along the same member,
				// so it stays aligned with the source expression.
				if(ParameterExpr != null)
					ParameterExpr = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "__1933373991");
				result = dataProcApplicationRef.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(sourceExpr, "__1933373991"), ParameterExpr, withDescription, out subDescription);
				// The description wraps the sub-node's text with the localized member name using
				// MemberAccessFmt. When descriptions are not requested it is an empty string.
				description = (withDescription ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("DataProcApplicationRef", null), subDescription) : "");
				return result;
			}
			else if(fileWebUrlRef != null)
			{
				// Same narrowing as above, through the member named for the FileWebUrlRef path.
				if(ParameterExpr != null)
					ParameterExpr = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "_1513135462");
				result = fileWebUrlRef.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(sourceExpr, "_1513135462"), ParameterExpr, withDescription, out subDescription);
				// Same wrapping as above, with the FileWebUrlRef resource name.
				description = (withDescription ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("FileWebUrlRef", null), subDescription) : "");
				return result;
			}
			else
				return First.ToExpression(sourceExpr, ParameterExpr, withDescription, out description);
		}
	}

	/// <summary>
	/// Same grammar and compile routing as ApplicationExpression, but its scalar descriptors are
	/// built against DirectoryRecord.
	/// </summary>
	public class ProcessExpression : SearchNode
	{
		/// <summary>
		/// Full completion list. It is returned by Grammar when no token is pending.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fieldEntries;
		/// <summary>
		/// Created on the first "DataProcApplicationRef." lookup. When non-null it takes priority
		/// in CompileNode.
		/// </summary>
		private ApplicationNode dataProcApplicationRef = null;
		private FileWebUrlRefNode fileWebUrlRef = null;
		protected System.Type entityType = null;

		public ProcessExpression() : this(false)
		{}

		public ProcessExpression(bool isDetached)
		{
			fieldEntries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();

			// Every scalar descriptor in this node names DirectoryRecord as its declaring type.
			entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord);
			FieldDescriptor item;

			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord), typeof(string), "__189434894", "ApplicationID", false, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__189434894", "ApplicationID", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord), typeof(string), "__390303800", "FileID", false, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__390303800", "FileID", descriptor);
				fieldEntries.Add(item);
			}
			{
				// Parses typed text as a nullable double. Unparsable text yields null rather than
				// throwing.
				ComparisonNode descriptor = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord), typeof(double?), "__1486825202", "AssocWeight", true, true, (string v) => { double value; if (double.TryParse(v, out value)) return value; else return null;});
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__1486825202", "AssocWeight", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord), typeof(string), "__433524127", "CmdLineParameters", true, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__433524127", "CmdLineParameters", descriptor);
				fieldEntries.Add(item);
			}
			{
				BoolColumnCriterion descriptor = new BoolColumnCriterion(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord), typeof(bool?), "_889596124", "RunAsAdmin", true, true);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("_889596124", "RunAsAdmin", descriptor);
				fieldEntries.Add(item);
			}
			{
				// Token entry without a descriptor. Its text must stay identical to the strings
				// tested in IsKnownOperator and FindOperator.
				item = new FieldDescriptor("_1020289040", "DataProcApplicationRef.");
				fieldEntries.Add(item);
			}
			{
				item = new FieldDescriptor("__547792731", "FileWebUrlRef.");
				fieldEntries.Add(item);
			}

			// Only attached nodes offer grouping and negation.
			if(isDetached == false)
			{
				item = new FieldDescriptor("", "(");
				item.Description = "Sub-expression";
				fieldEntries.Add(item);
			}

			if(isDetached == false)
			{
				item = new FieldDescriptor("", "!");
				item.Description = "Not";
				fieldEntries.Add(item);
			}

			// Short list used while a token is pending. It is empty on detached nodes.
			Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();

			if(isDetached == false)
			{
				item = new FieldDescriptor("", "(");
				item.Description = "Sub-expression";
				Entries.Add(item);
			}

			IsDetached = isDetached;
		}

		protected ApplicationNode DataProcApplicationRef
		{ get { return dataProcApplicationRef; } set { dataProcApplicationRef = value; } }

		protected FileWebUrlRefNode FileWebUrlRef
		{ get { return fileWebUrlRef; } set { fileWebUrlRef = value; } }

		/// <summary>
		/// Copies Context only. Sub-nodes and parse state start fresh.
		/// </summary>
		public override FilterExpression CreateNode()
		{
			return new ProcessExpression {Context = Context};
		}

		public override SearchNode CreateChild(bool isRoot)
		{
			return new ProcessExpression {IsRoot = isRoot, Context = Context};
		}

		/// <summary>
		/// Same selection rule as the other nodes: Entries while a token is pending outside an open
		/// group, otherwise the full list.
		/// </summary>
		public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar
		{
			get
			{
				if(PendingOpenToken != null || (PendingToken != null && IsOpenGroup == false))
					return Entries;
				else
					return fieldEntries;
			}
		}

		public override bool IsKnownOperator(string token)
		{
			return token == "DataProcApplicationRef." || token == "FileWebUrlRef.";
		}
	
		/// <summary>
		/// Lazily creates a detached sub-node rooted here. Repeated lookups return that same
		/// instance. Unknown tokens give null.
		/// </summary>
		public override FilterExpression FindOperator(string token)
		{
			switch(token)
			{
				case "DataProcApplicationRef.":
					if(DataProcApplicationRef == null)
					{
						DataProcApplicationRef = new ApplicationNode(true);
						DataProcApplicationRef.RootNode = this;
					}
					return DataProcApplicationRef;
				case "FileWebUrlRef.":
					if(FileWebUrlRef == null)
					{
						FileWebUrlRef = new FileWebUrlRefNode(true);
						FileWebUrlRef.RootNode = this;
					}
					return FileWebUrlRef;
				default:
					return null;
			}
		}
		
		/// <summary>
		/// DataProcApplicationRef is checked before FileWebUrlRef. Only one path is compiled, and
		/// First is used only when neither sub-node exists.
		/// </summary>
		public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression sourceExpr, System.Linq.Expressions.Expression ParameterExpr, bool withDescription, out string description)
		{
			string subDescription;
			System.Linq.Expressions.Expression result;
			if(dataProcApplicationRef != null)
			{
				// Narrows the parameter only when one is supplied. A null parameter stays null and
				// is passed through.
				if(ParameterExpr != null)
					ParameterExpr = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "__1933373991");
				result = dataProcApplicationRef.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(sourceExpr, "__1933373991"), ParameterExpr, withDescription, out subDescription);
				description = (withDescription ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("DataProcApplicationRef", null), subDescription) : "");
				return result;
			}
			else if(fileWebUrlRef != null)
			{
				if(ParameterExpr != null)
					ParameterExpr = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "_1513135462");
				result = fileWebUrlRef.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(sourceExpr, "_1513135462"), ParameterExpr, withDescription, out subDescription);
				description = (withDescription ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("FileWebUrlRef", null), subDescription) : "");
				return result;
			}
			else
				return First.ToExpression(sourceExpr, ParameterExpr, withDescription, out description);
		}
	}

	/// <summary>
	/// Grammar node for agents. It offers three string fields, two reference tokens and two plain
	/// reference fields. Its record types depend on FileSystemSyncView.IsInitialized.
	/// </summary>
	public class AgentExpression : SearchNode
	{
		private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fieldEntries;
		/// <summary>
		/// Created on the first "FolderRef." lookup. CompileNode routes through it before checking
		/// folderEntryRef.
		/// </summary>
		private FolderRefNode folderRef = null;
		/// <summary>
		/// Created on the first "FolderEntryRef." lookup. It is used only when folderRef is still
		/// null.
		/// </summary>
		private EntryFilter folderEntryRef = null;
		protected System.Type entityType = null;

		public AgentExpression() : this(false)
		{}

		public AgentExpression(bool isDetached)
		{
			fieldEntries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();

			// The check is made once, at construction. A node built before FileSystemSyncView is
			// initialized keeps AccessRole as its type afterwards, and an earlier node is not
			// rebuilt.
			if(FileSystemSyncView.IsInitialized)
				entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AgentRecord);
			else
				entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole);
			FieldDescriptor item;

			{
				FieldDescriptor2 descriptor;
				// The same IsInitialized check picks the declaring type for every descriptor, so
				// all descriptors of one node agree with entityType.
				if(FileSystemSyncView.IsInitialized)
					descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AgentRecord), typeof(string), "__294199029", "AgentID", false, false);
				else
					descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole), typeof(string), "__294199029", "AgentID", false, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__294199029", "AgentID", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor;
				if(FileSystemSyncView.IsInitialized)
					descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AgentRecord), typeof(string), "__163144513", "AgentName", false, false);
				else
					descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole), typeof(string), "__163144513", "AgentName", false, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__163144513", "AgentName", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor;
				if(FileSystemSyncView.IsInitialized)
					descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AgentRecord), typeof(string), "_509432520", "AgentPath", false, false);
				else
					descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole), typeof(string), "_509432520", "AgentPath", false, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("_509432520", "AgentPath", descriptor);
				fieldEntries.Add(item);
			}
			{
				// Dotted token that opens the nested FolderRefNode grammar. It is separate from
				// the plain FolderRef field below, which filters on the reference value itself.
				item = new FieldDescriptor("__1966574269", "FolderRef.");
				fieldEntries.Add(item);
			}
			{
				// The plain reference field is typed by the referenced record type, and that type
				// also depends on IsInitialized. When initialized it is ItemContainer, otherwise
				// ActiveRecord.
				PropertyExpression descriptor;
				if(FileSystemSyncView.IsInitialized)
					descriptor = new PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AgentRecord), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer), "_232470418", "FolderRef", true, false);
				else
					descriptor = new PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord), "_232470418", "FolderRef", true, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("_232470418", "FolderRef", descriptor);
				fieldEntries.Add(item);
			}
			{
				// Dotted token that opens the nested EntryFilter grammar.
				item = new FieldDescriptor("_996660621", "FolderEntryRef.");
				fieldEntries.Add(item);
			}
			{
				// Same pairing for FolderEntryRef: CacheItem when initialized, FileRecord25
				// otherwise.
				PropertyExpression descriptor;
				if(FileSystemSyncView.IsInitialized)
					descriptor = new PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AgentRecord), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem), "_1300151266", "FolderEntryRef", true, false);
				else
					descriptor = new PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25), "_1300151266", "FolderEntryRef", true, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("_1300151266", "FolderEntryRef", descriptor);
				fieldEntries.Add(item);
			}

			// Grouping and negation entries exist only on attached nodes.
			if(isDetached == false)
			{
				item = new FieldDescriptor("", "(");
				item.Description = "Sub-expression";
				fieldEntries.Add(item);
			}

			if(isDetached == false)
			{
				item = new FieldDescriptor("", "!");
				item.Description = "Not";
				fieldEntries.Add(item);
			}

			// Short list shown while a token is pending. It holds only "(", or nothing when
			// detached.
			Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();

			if(isDetached == false)
			{
				item = new FieldDescriptor("", "(");
				item.Description = "Sub-expression";
				Entries.Add(item);
			}

			IsDetached = isDetached;
		}

		protected FolderRefNode FolderRef
		{ get { return folderRef; } set { folderRef = value; } }

		protected EntryFilter FolderEntryRef
		{ get { return folderEntryRef; } set { folderEntryRef = value; } }

		/// <summary>
		/// Shares only Context with the new node. Its IsInitialized choice is made again at that
		/// point.
		/// </summary>
		public override FilterExpression CreateNode()
		{
			return new AgentExpression {Context = Context};
		}

		public override SearchNode CreateChild(bool isRoot)
		{
			return new AgentExpression {IsRoot = isRoot, Context = Context};
		}

		/// <summary>
		/// Same selection as the other nodes: Entries while a token is pending outside an open
		/// group, otherwise the full list.
		/// </summary>
		public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar
		{
			get
			{
				if(PendingOpenToken != null || (PendingToken != null && IsOpenGroup == false))
					return Entries;
				else
					return fieldEntries;
			}
		}

		/// <summary>
		/// Matches only the two dotted tokens. The plain "FolderRef" and "FolderEntryRef" field
		/// names return false.
		/// </summary>
		public override bool IsKnownOperator(string token)
		{
			return token == "FolderRef." || token == "FolderEntryRef.";
		}
	
		/// <summary>
		/// Each sub-node is created once, detached and rooted at this node. Unknown tokens give
		/// null.
		/// </summary>
		public override FilterExpression FindOperator(string token)
		{
			switch(token)
			{
				case "FolderRef.":
					if(FolderRef == null)
					{
						FolderRef = new FolderRefNode(true);
						FolderRef.RootNode = this;
					}
					return FolderRef;
				case "FolderEntryRef.":
					if(FolderEntryRef == null)
					{
						FolderEntryRef = new EntryFilter(true);
						FolderEntryRef.RootNode = this;
					}
					return FolderEntryRef;
				default:
					return null;
			}
		}
		
		/// <summary>
		/// folderRef is tried first, then folderEntryRef, then First. The source, and the parameter
		/// if present, are narrowed to the chosen reference member before the sub-node compiles.
		/// </summary>
		public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression sourceExpr, System.Linq.Expressions.Expression ParameterExpr, bool withDescription, out string description)
		{
			string subDescription;
			System.Linq.Expressions.Expression result;
			if(folderRef != null)
			{
				// A null parameter is passed through unchanged. Otherwise it is narrowed along the
				// same member as the source.
				if(ParameterExpr != null)
					ParameterExpr = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "_232470418");
				result = folderRef.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(sourceExpr, "_232470418"), ParameterExpr, withDescription, out subDescription);
				// Builds the description from the localized FolderRef name and the sub-node's
				// text. It is empty when descriptions are off.
				description = (withDescription ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("FolderRef", null), subDescription) : "");
				return result;
			}
			else if(folderEntryRef != null)
			{
				if(ParameterExpr != null)
					ParameterExpr = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "_1300151266");
				result = folderEntryRef.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(sourceExpr, "_1300151266"), ParameterExpr, withDescription, out subDescription);
				description = (withDescription ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("FolderEntryRef", null), subDescription) : "");
				return result;
			}
			else
				return First.ToExpression(sourceExpr, ParameterExpr, withDescription, out description);
		}
	}

	/// <summary>
	/// Grammar node for FileRecord29. It adds message fields on top of FileFilterGroup and relies
	/// on the base for any reference operators.
	/// </summary>
	public class MessageExpression : FileFilterGroup
	{
		/// <summary>
		/// Combined list: this node's fields first, then the base grammar's fields it does not
		/// define, then grouping entries.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fieldEntries;
		public MessageExpression() : this(false)
		{}

		/// <summary>
		/// The base is always built with true, whatever isDetached is. The caller's isDetached
		/// still controls this node's grouping entries and the IsDetached property.
		/// </summary>
		public MessageExpression(bool isDetached) : base(true)
		{
			fieldEntries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();

			// This is the base class's field, not a local one. Filters built by the base target
			// FileRecord29.
			dataEntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29);
			FieldDescriptor item;

			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29), typeof(string), "__390303800", "FileID", false, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__390303800", "FileID", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29), typeof(string), "__1123658831", "MessageUri", false, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__1123658831", "MessageUri", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29), typeof(string), "__187430618", "MsgFromAlias", true, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__187430618", "MsgFromAlias", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29), typeof(string), "__1212549068", "MsgFrom", true, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__1212549068", "MsgFrom", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29), typeof(string), "__301142522", "MsgSubject", true, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__301142522", "MsgSubject", descriptor);
				fieldEntries.Add(item);
			}
			{
				// The date fields are tagged with DateTimeKind.Utc, so typed dates are handled as
				// UTC values.
				FieldCondition descriptor = new FieldCondition(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29), typeof(DateTime?), "__130370852", "ReceivedDateTime", true, true, DateTimeKind.Utc);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__130370852", "ReceivedDateTime", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29), typeof(string), "_865653210", "GroupID", true, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("_865653210", "GroupID", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29), typeof(string), "_332149393", "OriginalMsgID", true, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("_332149393", "OriginalMsgID", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29), typeof(string), "_2141031626", "ReplyToMsgID", true, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("_2141031626", "ReplyToMsgID", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29), typeof(string), "_1924989523", "MsgSender", true, false);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("_1924989523", "MsgSender", descriptor);
				fieldEntries.Add(item);
			}
			{
				FieldCondition descriptor = new FieldCondition(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29), typeof(DateTime?), "__702496624", "SendDateTime", true, true, DateTimeKind.Utc);
				descriptor.ContainingNode = this;
				item = new FieldDescriptor("__702496624", "SendDateTime", descriptor);
				fieldEntries.Add(item);
			}

			// Appends each base grammar entry whose FieldName no local entry already uses, so a
			// local definition wins over the base's. Example: if the base offers FileID and Size,
			// only Size is appended. base.Grammar calls the base getter directly, not this class's
			// override.
			foreach(FieldDescriptor inherited in base.Grammar.Where( (d) => ((fieldEntries.Where( (existing) => d.FieldName == existing.FieldName).Count()) == 0)))
				fieldEntries.Add(inherited);

			// Grouping entries are added after the merge, so they stay at the end of the list.
			if(isDetached == false)
			{
				item = new FieldDescriptor("", "(");
				item.Description = "Sub-expression";
				fieldEntries.Add(item);
			}

			if(isDetached == false)
			{
				item = new FieldDescriptor("", "!");
				item.Description = "Not";
				fieldEntries.Add(item);
			}

			// Short list used while a token is pending. It holds only "(" unless the node is
			// detached.
			Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();

			if(isDetached == false)
			{
				item = new FieldDescriptor("", "(");
				item.Description = "Sub-expression";
				Entries.Add(item);
			}

			IsDetached = isDetached;
		}

		/// <summary>
		/// Creates an attached node that shares Context. Its merged grammar is rebuilt from
		/// scratch.
		/// </summary>
		public override FilterExpression CreateNode()
		{
			return new MessageExpression {Context = Context};
		}

		public override SearchNode CreateChild(bool isRoot)
		{
			return new MessageExpression {IsRoot = isRoot, Context = Context};
		}

		/// <summary>
		/// Overrides the base grammar with the merged list, switching to Entries under the same
		/// pending-token rule as the other nodes.
		/// </summary>
		public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar
		{
			get
			{
				if(PendingOpenToken != null || (PendingToken != null && IsOpenGroup == false))
					return Entries;
				else
					return fieldEntries;
			}
		}

		/// <summary>
		/// Defers to FileFilterGroup, so this node recognizes only the reference tokens the base
		/// defines.
		/// </summary>
		public override bool IsKnownOperator(string token)
		{
			return base.IsKnownOperator(token);
		}
	
		/// <summary>
		/// Lookup and creation of any sub-node are left to the base.
		/// </summary>
		public override FilterExpression FindOperator(string token)
		{
			return base.FindOperator(token);
		}
		
	}
}
