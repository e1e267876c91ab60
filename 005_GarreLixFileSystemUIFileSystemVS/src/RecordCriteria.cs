/*
 * Defines the search-grammar nodes of a query builder, one class per record type. Each constructor
 * registers typed criteria (strings, nullable doubles with a text parser, nullable booleans,
 * nullable UTC dates) and ties each one back to its node through ContainingNode. It also adds
 * reference entries ending in "." and, unless the node is detached, the "(" and "!" entries.
 * Grammar hands the parser either this full list or the short Entries list, depending on the
 * parser's pending-token state. Where a node has reference entries, FindOperator creates the
 * nested node lazily, and CompileNode later compiles through whichever nested node exists by
 * accessing the matching member on the source and parameter expressions.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
    /// <summary>
    /// Grammar node for ColumnDescriptor records: five field criteria plus two reference entries,
    /// each of which leads to a nested node that is compiled against a member of the record.
    /// </summary>
    public class ApplicationCriteria : SearchNode
    {
        /// <summary>
        /// Full list offered when no token is pending. It is filled once in the constructor and is
        /// not changed by any code in this class afterwards.
        /// </summary>
        private ObservableCollection<FieldDescriptor> allItems;
        /// <summary>
        /// Defaults to attached mode, so the "(" and "!" entries are present. CreateNode and
        /// CreateChild build their copies through this constructor.
        /// </summary>
        public ApplicationCriteria()
            : this(false)
        {
        }
        /// <summary>
        /// Created on the first FindOperator call for "DataProcApplicationRef." and reused after
        /// that. While non-null, CompileNode compiles only through it and ignores fileLibraryRef
        /// and First.
        /// </summary>
        private ApplicationNode applicationRef = null;
        /// <summary>
        /// Filled the same way for "FileLibraryRef.", but CompileNode looks at it only when
        /// applicationRef is null.
        /// </summary>
        private MetaFilterNode fileLibraryRef = null;
        /// <summary>
        /// Record type that the criteria below are built against; the constructor sets it before
        /// any descriptor is created.
        /// </summary>
        protected Type EntityType = null;
        /// <summary>
        /// With isDetached true, allItems holds only fields and references, and Entries stays
        /// empty. With false, "(" and "!" are appended to allItems and "(" is the one entry in
        /// Entries.
        /// </summary>
        public ApplicationCriteria(bool isDetached)
        {
            allItems = new ObservableCollection<FieldDescriptor>();
            EntityType = typeof(ColumnDescriptor);
            FieldDescriptor item;
            // Each criterion receives the record type, the CLR value type, the member name used in
            // expressions and the display name. The two flags are passed through as given; here
            // both are false, while CmdLineParameters passes true for the first.
            FieldDescriptor2 stringField = new FieldDescriptor2(typeof(ColumnDescriptor), typeof(String), "__189434894", "ApplicationID", false, false);
            // ContainingNode is set before the descriptor is wrapped and added, so every criterion
            // in the list already points at this node.
            stringField.ContainingNode = this;
            // The wrapper pairs the same member name and display name with the criterion; this
            // wrapper is what Grammar exposes to the parser.
            item = new FieldDescriptor("__189434894", "ApplicationID", stringField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(ColumnDescriptor), typeof(String), "__390303800", "FileID", false, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__390303800", "FileID", stringField);
            allItems.Add(item);
            // Numeric criterion whose resolver turns typed text into a value. TryParse uses the
            // current culture, so "3.5" becomes 3.5 under an invariant-style culture, and text
            // such as "abc" yields null instead of throwing.
            ComparisonNode numberField = new ComparisonNode(typeof(ColumnDescriptor), typeof(Nullable<Double>), "__1486825202", "AssocWeight", true, true, new ValueResolver((String s) =>
            {
                Double val;
                // Both branches are cast to object so the conditional has one type: either a boxed
                // double or null.
                return Double.TryParse(s, out val) ? (object)val : (Object)null;
            }
            ));
            numberField.ContainingNode = this;
            item = new FieldDescriptor("__1486825202", "AssocWeight", numberField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(ColumnDescriptor), typeof(String), "__433524127", "CmdLineParameters", true, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__433524127", "CmdLineParameters", stringField);
            allItems.Add(item);
            // Nullable boolean criterion; unlike the string fields, both trailing flags are true.
            BoolColumnCriterion boolField = new BoolColumnCriterion(typeof(ColumnDescriptor), typeof(Nullable<Boolean>), "_889596124", "RunAsAdmin", true, true);
            boolField.ContainingNode = this;
            item = new FieldDescriptor("_889596124", "RunAsAdmin", boolField);
            allItems.Add(item);
            // Reference entries carry no criterion. Their display text ends in "." and is exactly
            // the string that IsKnownOperator and FindOperator recognise. Their first argument
            // differs from the member name that CompileNode later accesses.
            item = new FieldDescriptor("_1020289040", "DataProcApplicationRef.", null);
            allItems.Add(item);
            item = new FieldDescriptor("_386616698", "FileLibraryRef.", null);
            allItems.Add(item);
            // "(" is added before "!", so the list order is fields, references, sub-expression,
            // negation.
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                allItems.Add(item);
            }
            if (!isDetached)
            {
                item = new FieldDescriptor("", "!", null);
                item.Description = "Not";
                allItems.Add(item);
            }
            // Short list returned by Grammar while a token is pending. It holds only "(" when
            // attached and nothing when detached.
            Entries = new ObservableCollection<FieldDescriptor>();
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                Entries.Add(item);
            }
            // Set last, after both lists are built to match the same flag.
            IsDetached = isDetached;
        }
        protected ApplicationNode ApplicationRef
        {
            get
            {
                return applicationRef;
            }
            set
            {
                applicationRef = value;
            }
        }
        protected MetaFilterNode FileLibraryRef
        {
            get
            {
                return fileLibraryRef;
            }
            set
            {
                fileLibraryRef = value;
            }
        }
        /// <summary>
        /// The copy shares Context but starts attached and with no nested reference nodes, because
        /// those are only created later by FindOperator.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new ApplicationCriteria() { Context = Context };
        }
        /// <summary>
        /// Same as CreateNode, but the caller also chooses whether the new node is a root.
        /// </summary>
        public override SearchNode CreateChild(bool isRoot)
        {
            return new ApplicationCriteria() { IsRoot = isRoot, Context = Context };
        }
        public override ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // && binds tighter than ||, so this reads PendingOpenToken != null ||
                // (PendingToken != null && !IsOpenGroup). A pending open token always gives
                // Entries; a pending token inside an open group gives allItems.
                if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup) return Entries; else return allItems;
            }
        }
        /// <summary>
        /// Exact, case-sensitive match that includes the trailing dot, so "FileLibraryRef" without
        /// the dot returns false.
        /// </summary>
        public override Boolean IsKnownOperator(String op)
        {
            return (op == "DataProcApplicationRef.") || (op == "FileLibraryRef.");
        }
        /// <summary>
        /// Returns the same nested node on every call for a given operator and null for anything
        /// unrecognised. Both nested nodes can exist at once, but CompileNode uses only one of
        /// them.
        /// </summary>
        public override FilterExpression FindOperator(String op)
        {
            switch (op)
            {
                case "DataProcApplicationRef.":
                    if (this.ApplicationRef == null)
                    {
                        // Created detached and pointed back at this node through RootNode before
                        // it is returned to the parser.
                        ApplicationRef = new ApplicationNode(true);
                        ApplicationRef.RootNode = this;
                    }
                    return this.ApplicationRef;
                case "FileLibraryRef.":
                    if (this.FileLibraryRef == null)
                    {
                        FileLibraryRef = new MetaFilterNode(true);
                        FileLibraryRef.RootNode = this;
                    }
                    return this.FileLibraryRef;
            }
            return null;
        }
        /// <summary>
        /// source is the expression for the current record; ParameterExpr, when given, is navigated
        /// in step with it; describe decides whether flt gets readable text. With no nested node,
        /// the call goes to First with the arguments unchanged.
        /// </summary>
        public override Expression CompileNode(Expression source, Expression ParameterExpr, Boolean describe, out String flt)
        {
            String itemFlt;
            Expression resultExpr;
            if (applicationRef != null)
            {
                // ParameterExpr is narrowed only when present, so a null value reaches the nested
                // call as null.
                if (ParameterExpr != null) ParameterExpr = Expression.PropertyOrField(ParameterExpr, "__1933373991");
                // Expression.PropertyOrField throws ArgumentException when the static type of
                // source has no property or field with this name.
                resultExpr = applicationRef.ToExpression(Expression.PropertyOrField(source, "__1933373991"), ParameterExpr, describe, out itemFlt);
                // With describe set, the text is MemberAccessFmt filled with the localized
                // reference name and the nested node's own description; otherwise it is an empty
                // string.
                flt = describe ? String.Format(Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("DataProcApplicationRef", null), itemFlt) : "";
                return resultExpr;
            }
            else if (fileLibraryRef != null)
            {
                // Same narrowing as above, but on the member used for the file-library reference.
                if (ParameterExpr != null) ParameterExpr = Expression.PropertyOrField(ParameterExpr, "__161971179");
                resultExpr = fileLibraryRef.ToExpression(Expression.PropertyOrField(source, "__161971179"), ParameterExpr, describe, out itemFlt);
                // The localized name is looked up without the trailing dot that the operator
                // string carries.
                flt = describe ? String.Format(Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("FileLibraryRef", null), itemFlt) : "";
                return resultExpr;
            }
            else return First.ToExpression(source, ParameterExpr, describe, out flt);
        }
    }
    /// <summary>
    /// Same fields, references and compile logic as ApplicationCriteria, but every criterion is
    /// built against AuditRecord, the alias for FileRecord11 declared at the top of the namespace.
    /// </summary>
    public class ApplicationCriteriaSecondary : SearchNode
    {
        /// <summary>
        /// Full grammar list, built once in the constructor.
        /// </summary>
        private ObservableCollection<FieldDescriptor> allItems;
        public ApplicationCriteriaSecondary()
            : this(false)
        {
        }
        /// <summary>
        /// Takes precedence over fileLibraryRef in CompileNode once FindOperator has created it.
        /// </summary>
        private ApplicationNode applicationRef = null;
        private MetaFilterNode fileLibraryRef = null;
        protected Type EntityType = null;
        public ApplicationCriteriaSecondary(bool isDetached)
        {
            allItems = new ObservableCollection<FieldDescriptor>();
            // Uses the alias type, so EntityType differs from ApplicationCriteria even though the
            // member names passed below are identical.
            EntityType = typeof(AuditRecord);
            FieldDescriptor item;
            FieldDescriptor2 stringField = new FieldDescriptor2(typeof(AuditRecord), typeof(String), "__189434894", "ApplicationID", false, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__189434894", "ApplicationID", stringField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(AuditRecord), typeof(String), "__390303800", "FileID", false, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__390303800", "FileID", stringField);
            allItems.Add(item);
            // Numeric input that fails TryParse in the current culture resolves to null rather
            // than raising an error.
            ComparisonNode numberField = new ComparisonNode(typeof(AuditRecord), typeof(Nullable<Double>), "__1486825202", "AssocWeight", true, true, new ValueResolver((String s) =>
            {
                Double val;
                return Double.TryParse(s, out val) ? (object)val : (Object)null;
            }
            ));
            numberField.ContainingNode = this;
            item = new FieldDescriptor("__1486825202", "AssocWeight", numberField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(AuditRecord), typeof(String), "__433524127", "CmdLineParameters", true, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__433524127", "CmdLineParameters", stringField);
            allItems.Add(item);
            BoolColumnCriterion boolField = new BoolColumnCriterion(typeof(AuditRecord), typeof(Nullable<Boolean>), "_889596124", "RunAsAdmin", true, true);
            boolField.ContainingNode = this;
            item = new FieldDescriptor("_889596124", "RunAsAdmin", boolField);
            allItems.Add(item);
            // The reference entries match the operator strings handled in FindOperator.
            item = new FieldDescriptor("_1020289040", "DataProcApplicationRef.", null);
            allItems.Add(item);
            item = new FieldDescriptor("_386616698", "FileLibraryRef.", null);
            allItems.Add(item);
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                allItems.Add(item);
            }
            if (!isDetached)
            {
                item = new FieldDescriptor("", "!", null);
                item.Description = "Not";
                allItems.Add(item);
            }
            // Entries contains only "(" when attached and stays empty when detached.
            Entries = new ObservableCollection<FieldDescriptor>();
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                Entries.Add(item);
            }
            IsDetached = isDetached;
        }
        protected ApplicationNode ApplicationRef
        {
            get
            {
                return applicationRef;
            }
            set
            {
                applicationRef = value;
            }
        }
        protected MetaFilterNode FileLibraryRef
        {
            get
            {
                return fileLibraryRef;
            }
            set
            {
                fileLibraryRef = value;
            }
        }
        public override FilterExpression CreateNode()
        {
            // Creates this same class, so copies keep building their criteria against AuditRecord.
            return new ApplicationCriteriaSecondary() { Context = Context };
        }
        public override SearchNode CreateChild(bool isRoot)
        {
            return new ApplicationCriteriaSecondary() { IsRoot = isRoot, Context = Context };
        }
        public override ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // Returns Entries while an open token is pending, or while a token is pending
                // outside an open group; otherwise allItems.
                if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup) return Entries; else return allItems;
            }
        }
        public override Boolean IsKnownOperator(String op)
        {
            return (op == "DataProcApplicationRef.") || (op == "FileLibraryRef.");
        }
        /// <summary>
        /// Lazily creates and caches one nested node per reference operator; any other string
        /// returns null.
        /// </summary>
        public override FilterExpression FindOperator(String op)
        {
            switch (op)
            {
                case "DataProcApplicationRef.":
                    if (this.ApplicationRef == null)
                    {
                        ApplicationRef = new ApplicationNode(true);
                        ApplicationRef.RootNode = this;
                    }
                    return this.ApplicationRef;
                case "FileLibraryRef.":
                    if (this.FileLibraryRef == null)
                    {
                        FileLibraryRef = new MetaFilterNode(true);
                        FileLibraryRef.RootNode = this;
                    }
                    return this.FileLibraryRef;
            }
            return null;
        }
        /// <summary>
        /// Compiles through applicationRef first, then fileLibraryRef, and falls back to First when
        /// neither has been created.
        /// </summary>
        public override Expression CompileNode(Expression source, Expression ParameterExpr, Boolean describe, out String flt)
        {
            String itemFlt;
            Expression resultExpr;
            if (applicationRef != null)
            {
                if (ParameterExpr != null) ParameterExpr = Expression.PropertyOrField(ParameterExpr, "__1933373991");
                resultExpr = applicationRef.ToExpression(Expression.PropertyOrField(source, "__1933373991"), ParameterExpr, describe, out itemFlt);
                // flt is left empty when describe is false, so callers that only need the
                // expression pay no formatting cost.
                flt = describe ? String.Format(Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("DataProcApplicationRef", null), itemFlt) : "";
                return resultExpr;
            }
            else if (fileLibraryRef != null)
            {
                if (ParameterExpr != null) ParameterExpr = Expression.PropertyOrField(ParameterExpr, "__161971179");
                // The parameter expression was already narrowed to the same member, so both
                // expressions stay aligned for the nested node.
                resultExpr = fileLibraryRef.ToExpression(Expression.PropertyOrField(source, "__161971179"), ParameterExpr, describe, out itemFlt);
                flt = describe ? String.Format(Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("FileLibraryRef", null), itemFlt) : "";
                return resultExpr;
            }
            else return First.ToExpression(source, ParameterExpr, describe, out flt);
        }
    }
    /// <summary>
    /// Grammar node whose record type is chosen when the node is constructed: FolderChangeArgs
    /// while FileSystemSyncView.IsInitialized is true, FolderItemChangeArgs otherwise. It has one
    /// string field and two references.
    /// </summary>
    public class LinkCriteria : SearchNode
    {
        private ObservableCollection<FieldDescriptor> allItems;
        public LinkCriteria()
            : this(false)
        {
        }
        /// <summary>
        /// Checked first in CompileNode; while non-null, folderEntryRef and First are not used.
        /// </summary>
        private FileFilterGroup fileNodeRef = null;
        /// <summary>
        /// Consulted by CompileNode only when fileNodeRef is null.
        /// </summary>
        private EntryFilter folderEntryRef = null;
        protected Type EntityType = null;
        public LinkCriteria(bool isDetached)
        {
            allItems = new ObservableCollection<FieldDescriptor>();
            // The flag is read once per instance. A node keeps its type even if the flag changes
            // later, while nodes made afterwards by CreateNode or CreateChild read the flag again.
            if (FileSystemSyncView.IsInitialized) EntityType = typeof(FolderChangeArgs);
            else EntityType = typeof(FolderItemChangeArgs);
            FieldDescriptor item;
            FieldDescriptor2 stringField;
            // The same check picks the record type for LinkID, so the criterion matches
            // EntityType.
            if (FileSystemSyncView.IsInitialized) stringField = new FieldDescriptor2(typeof(FolderChangeArgs), typeof(String), "_1154551507", "LinkID", false, false);
            else stringField = new FieldDescriptor2(typeof(FolderItemChangeArgs), typeof(String), "_1154551507", "LinkID", false, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("_1154551507", "LinkID", stringField);
            allItems.Add(item);
            // Reference entries whose display text matches the strings in IsKnownOperator; the
            // member that CompileNode accesses has a different name from this first argument.
            item = new FieldDescriptor("__1096893022", "FileNodeRef.", null);
            allItems.Add(item);
            item = new FieldDescriptor("_996660621", "FolderEntryRef.", null);
            allItems.Add(item);
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                allItems.Add(item);
            }
            if (!isDetached)
            {
                item = new FieldDescriptor("", "!", null);
                item.Description = "Not";
                allItems.Add(item);
            }
            // Entries holds "(" only when attached.
            Entries = new ObservableCollection<FieldDescriptor>();
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                Entries.Add(item);
            }
            IsDetached = isDetached;
        }
        protected FileFilterGroup FileNodeRef
        {
            get
            {
                return fileNodeRef;
            }
            set
            {
                fileNodeRef = value;
            }
        }
        protected EntryFilter FolderEntryRef
        {
            get
            {
                return folderEntryRef;
            }
            set
            {
                folderEntryRef = value;
            }
        }
        public override FilterExpression CreateNode()
        {
            // The copy re-evaluates the static flag in its constructor rather than inheriting this
            // node's EntityType.
            return new LinkCriteria() { Context = Context };
        }
        public override SearchNode CreateChild(bool isRoot)
        {
            return new LinkCriteria() { IsRoot = isRoot, Context = Context };
        }
        public override ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // Chooses Entries or allItems the same way as the other nodes: an open token, or a
                // pending token outside an open group, selects Entries.
                if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup) return Entries; else return allItems;
            }
        }
        public override Boolean IsKnownOperator(String op)
        {
            // The trailing dot is part of the match.
            return (op == "FileNodeRef.") || (op == "FolderEntryRef.");
        }
        /// <summary>
        /// Goes through the properties rather than the fields; the result is the same, one cached
        /// nested node per operator.
        /// </summary>
        public override FilterExpression FindOperator(String op)
        {
            switch (op)
            {
                case "FileNodeRef.":
                    if (FileNodeRef == null)
                    {
                        // Built detached and pointed back at this node through RootNode.
                        FileNodeRef = new FileFilterGroup(true);
                        FileNodeRef.RootNode = this;
                    }
                    return FileNodeRef;
                case "FolderEntryRef.":
                    if (FolderEntryRef == null)
                    {
                        FolderEntryRef = new EntryFilter(true);
                        FolderEntryRef.RootNode = this;
                    }
                    return FolderEntryRef;
            }
            return null;
        }
        /// <summary>
        /// Compiles through the file-node reference, then the folder-entry reference, and otherwise
        /// delegates to First.
        /// </summary>
        public override Expression CompileNode(Expression source, Expression ParameterExpr, Boolean describe, out String flt)
        {
            String itemFlt;
            Expression resultExpr;
            if (fileNodeRef != null)
            {
                // Both the parameter and the source are narrowed to the same member, so the nested
                // node sees matching expressions.
                if (ParameterExpr != null) ParameterExpr = Expression.PropertyOrField(ParameterExpr, "__1952456510");
                resultExpr = fileNodeRef.ToExpression(Expression.PropertyOrField(source, "__1952456510"), ParameterExpr, describe, out itemFlt);
                flt = describe ? String.Format(Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("FileNodeRef", null), itemFlt) : "";
                return resultExpr;
            }
            else if (folderEntryRef != null)
            {
                if (ParameterExpr != null) ParameterExpr = Expression.PropertyOrField(ParameterExpr, "_1300151266");
                // PropertyOrField throws when the source type lacks this member, which depends on
                // the record type chosen in the constructor.
                resultExpr = folderEntryRef.ToExpression(Expression.PropertyOrField(source, "_1300151266"), ParameterExpr, describe, out itemFlt);
                flt = describe ? String.Format(Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("FolderEntryRef", null), itemFlt) : "";
                return resultExpr;
            }
            else return First.ToExpression(source, ParameterExpr, describe, out flt);
        }
    }
    /// <summary>
    /// Grammar node for DataRecord4 records with four string fields and a numeric rating, and no
    /// references. There is no CompileNode override here, so compilation uses the inherited one.
    /// </summary>
    public class MediaCriteria : SearchNode
    {
        /// <summary>
        /// Full grammar list: five fields, then "(" and "!" when attached.
        /// </summary>
        private ObservableCollection<FieldDescriptor> allItems;
        public MediaCriteria()
            : this(false)
        {
        }
        protected Type EntityType = null;
        /// <summary>
        /// Builds the same "(" and "!" entries and Entries list as the other nodes; only the field
        /// set differs.
        /// </summary>
        public MediaCriteria(bool isDetached)
        {
            allItems = new ObservableCollection<FieldDescriptor>();
            FieldDescriptor item;
            FieldDescriptor2 stringField;
            stringField = new FieldDescriptor2(typeof(DataRecord4), typeof(String), "__390303800", "FileID", false, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__390303800", "FileID", stringField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(DataRecord4), typeof(String), "__1393520307", "MediaUri", false, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__1393520307", "MediaUri", stringField);
            allItems.Add(item);
            // The descriptive text fields pass true as the first flag, while FileID and MediaUri
            // pass false.
            stringField = new FieldDescriptor2(typeof(DataRecord4), typeof(String), "__147452562", "MediaCopyright", true, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__147452562", "MediaCopyright", stringField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(DataRecord4), typeof(String), "_1679200658", "MediaDescription", true, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("_1679200658", "MediaDescription", stringField);
            allItems.Add(item);
            // The rating text is parsed with the current culture; unparsable input yields null
            // instead of an exception.
            ComparisonNode numberField = new ComparisonNode(typeof(DataRecord4), typeof(Nullable<Double>), "__592675569", "MediaRating", true, true, new ValueResolver((String s) =>
            {
                Double val;
                return Double.TryParse(s, out val) ? (object)val : (Object)null;
            }
            ));
            numberField.ContainingNode = this;
            item = new FieldDescriptor("__592675569", "MediaRating", numberField);
            allItems.Add(item);
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                allItems.Add(item);
            }
            if (!isDetached)
            {
                item = new FieldDescriptor("", "!", null);
                item.Description = "Not";
                allItems.Add(item);
            }
            // Entries holds only "(" when attached and is empty when detached.
            Entries = new ObservableCollection<FieldDescriptor>();
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                Entries.Add(item);
            }
            IsDetached = isDetached;
        }
        public override FilterExpression CreateNode()
        {
            // The copy shares Context and starts attached.
            return new MediaCriteria() { Context = Context };
        }
        public override SearchNode CreateChild(bool isRoot)
        {
            return new MediaCriteria() { IsRoot = isRoot, Context = Context };
        }
        public override ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // An open token, or a pending token outside an open group, selects the short list.
                if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup) return Entries; else return allItems;
            }
        }
        /// <summary>
        /// No member here counts as a reference operator, so the parser never descends into a
        /// nested node from this grammar.
        /// </summary>
        public override Boolean IsKnownOperator(String op)
        {
            return false;
        }
        /// <summary>
        /// Matches IsKnownOperator by always returning null.
        /// </summary>
        public override FilterExpression FindOperator(String op)
        {
            return null;
        }
    }
    /// <summary>
    /// Grammar node for FileEntry6 records: nine string fields and two nullable date fields, with
    /// no references.
    /// </summary>
    public class MessageCriteria : SearchNode
    {
        /// <summary>
        /// Full grammar list, filled once in the constructor.
        /// </summary>
        private ObservableCollection<FieldDescriptor> allItems;
        public MessageCriteria()
            : this(false)
        {
        }
        protected Type EntityType = null;
        /// <summary>
        /// Fields are added in display order, ending with SendDateTime before the optional "(" and
        /// "!" entries.
        /// </summary>
        public MessageCriteria(bool isDetached)
        {
            allItems = new ObservableCollection<FieldDescriptor>();
            FieldDescriptor item;
            FieldDescriptor2 stringField;
            // FileID and MessageUri pass false for the first flag; the other string fields pass
            // true.
            stringField = new FieldDescriptor2(typeof(FileEntry6), typeof(String), "__390303800", "FileID", false, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__390303800", "FileID", stringField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(FileEntry6), typeof(String), "__1123658831", "MessageUri", false, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__1123658831", "MessageUri", stringField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(FileEntry6), typeof(String), "__187430618", "MsgFromAlias", true, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__187430618", "MsgFromAlias", stringField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(FileEntry6), typeof(String), "__1212549068", "MsgFrom", true, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__1212549068", "MsgFrom", stringField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(FileEntry6), typeof(String), "__301142522", "MsgSubject", true, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__301142522", "MsgSubject", stringField);
            allItems.Add(item);
            // Both date criteria pass DateTimeKind.Utc together with the nullable DateTime value
            // type.
            FieldCondition dateField = new FieldCondition(typeof(FileEntry6), typeof(Nullable<DateTime>), "__130370852", "ReceivedDateTime", true, true, DateTimeKind.Utc);
            dateField.ContainingNode = this;
            item = new FieldDescriptor("__130370852", "ReceivedDateTime", dateField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(FileEntry6), typeof(String), "_865653210", "GroupID", true, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("_865653210", "GroupID", stringField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(FileEntry6), typeof(String), "_332149393", "OriginalMsgID", true, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("_332149393", "OriginalMsgID", stringField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(FileEntry6), typeof(String), "_2141031626", "ReplyToMsgID", true, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("_2141031626", "ReplyToMsgID", stringField);
            allItems.Add(item);
            stringField = new FieldDescriptor2(typeof(FileEntry6), typeof(String), "_1924989523", "MsgSender", true, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("_1924989523", "MsgSender", stringField);
            allItems.Add(item);
            // The dateField variable is reused, but each field gets its own FieldCondition, so the
            // two descriptors are independent.
            dateField = new FieldCondition(typeof(FileEntry6), typeof(Nullable<DateTime>), "__702496624", "SendDateTime", true, true, DateTimeKind.Utc);
            dateField.ContainingNode = this;
            item = new FieldDescriptor("__702496624", "SendDateTime", dateField);
            allItems.Add(item);
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                allItems.Add(item);
            }
            if (!isDetached)
            {
                item = new FieldDescriptor("", "!", null);
                item.Description = "Not";
                allItems.Add(item);
            }
            // Entries holds "(" only when attached.
            Entries = new ObservableCollection<FieldDescriptor>();
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                Entries.Add(item);
            }
            IsDetached = isDetached;
        }
        public override FilterExpression CreateNode()
        {
            // Copies start attached and share Context.
            return new MessageCriteria() { Context = Context };
        }
        public override SearchNode CreateChild(bool isRoot)
        {
            return new MessageCriteria() { IsRoot = isRoot, Context = Context };
        }
        public override ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // Returns Entries or allItems using the same pending-token rule as the other
                // nodes.
                if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup) return Entries; else return allItems;
            }
        }
        /// <summary>
        /// No reference operators exist for this record type.
        /// </summary>
        public override Boolean IsKnownOperator(String op)
        {
            return false;
        }
        /// <summary>
        /// Always null, consistent with IsKnownOperator.
        /// </summary>
        public override FilterExpression FindOperator(String op)
        {
            return null;
        }
    }
    /// <summary>
    /// Extends FileQueryNode with FileEntry4 fields and merges the base grammar into its own list.
    /// Operators and compilation come from the base class.
    /// </summary>
    public class ExtendedFileCriteria : FileQueryNode
    {
        /// <summary>
        /// Own list that combines the two local fields, the base grammar and the optional "(" and
        /// "!" entries.
        /// </summary>
        private ObservableCollection<FieldDescriptor> allItems;
        public ExtendedFileCriteria()
            : this(false)
        {
        }
        /// <summary>
        /// The base constructor always receives true, whatever value isDetached has.
        /// </summary>
        public ExtendedFileCriteria(bool isDetached)
            : base(true)
        {
            allItems = new ObservableCollection<FieldDescriptor>();
            // Sets the inherited record type before the local criteria are created.
            dataEntityType = typeof(FileEntry4);
            FieldDescriptor item;
            FieldDescriptor2 stringField = new FieldDescriptor2(typeof(FileEntry4), typeof(String), "__390303800", "FileID", false, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__390303800", "FileID", stringField);
            allItems.Add(item);
            BoolColumnCriterion boolField = new BoolColumnCriterion(typeof(FileEntry4), typeof(Nullable<Boolean>), "__528715903", "IsXmlBased", true, true);
            boolField.ContainingNode = this;
            item = new FieldDescriptor("__528715903", "IsXmlBased", boolField);
            allItems.Add(item);
            // base.Grammar calls the base getter directly, not the override below, so it returns
            // the base class's own list.
            foreach (FieldDescriptor baseItem in base.Grammar)
            {
                // Base entries are appended in order, skipping any whose FieldName matches an
                // entry already in allItems. A base entry with the same FieldName as FileID is
                // dropped, and the local criterion is kept.
                if (allItems.Where(x => x.FieldName == baseItem.FieldName).Count() == 0) allItems.Add(baseItem);
            }
            // "(" and "!" are appended after the merge, so they always come last in the list.
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                allItems.Add(item);
            }
            if (!isDetached)
            {
                item = new FieldDescriptor("", "!", null);
                item.Description = "Not";
                allItems.Add(item);
            }
            // Entries is built only here, with "(" when attached.
            Entries = new ObservableCollection<FieldDescriptor>();
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                Entries.Add(item);
            }
            IsDetached = isDetached;
        }
        public override FilterExpression CreateNode()
        {
            // The copy has the same type, so it rebuilds the merged grammar with fresh criteria.
            return new ExtendedFileCriteria() { Context = Context };
        }
        public override SearchNode CreateChild(bool isRoot)
        {
            return new ExtendedFileCriteria() { IsRoot = isRoot, Context = Context };
        }
        public override ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // Overrides the base getter so the parser sees the merged list when no token is
                // pending.
                if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup) return Entries; else return allItems;
            }
        }
        /// <summary>
        /// Reference operators are exactly those the base class recognises.
        /// </summary>
        public override Boolean IsKnownOperator(String op)
        {
            return base.IsKnownOperator(op);
        }
        /// <summary>
        /// Nested nodes are created and cached by the base class.
        /// </summary>
        public override FilterExpression FindOperator(String op)
        {
            return base.FindOperator(op);
        }
    }
    /// <summary>
    /// Grammar node for FolderEntry5 records with the same two fields as ExtendedFileCriteria, but
    /// as a plain SearchNode with no inherited fields and no references.
    /// </summary>
    public class XmlFileCriteria : SearchNode
    {
        /// <summary>
        /// Full grammar list, built once in the constructor.
        /// </summary>
        private ObservableCollection<FieldDescriptor> allItems;
        public XmlFileCriteria()
            : this(false)
        {
        }
        protected Type EntityType = null;
        /// <summary>
        /// Only FileID and IsXmlBased are registered, followed by "(" and "!" when attached.
        /// </summary>
        public XmlFileCriteria(bool isDetached)
        {
            allItems = new ObservableCollection<FieldDescriptor>();
            FieldDescriptor item;
            FieldDescriptor2 stringField = new FieldDescriptor2(typeof(FolderEntry5), typeof(String), "__390303800", "FileID", false, false);
            stringField.ContainingNode = this;
            item = new FieldDescriptor("__390303800", "FileID", stringField);
            allItems.Add(item);
            // Nullable boolean criterion with both trailing flags set to true, the same as
            // RunAsAdmin in the application nodes.
            BoolColumnCriterion boolField = new BoolColumnCriterion(typeof(FolderEntry5), typeof(Nullable<Boolean>), "__528715903", "IsXmlBased", true, true);
            boolField.ContainingNode = this;
            item = new FieldDescriptor("__528715903", "IsXmlBased", boolField);
            allItems.Add(item);
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                allItems.Add(item);
            }
            if (!isDetached)
            {
                item = new FieldDescriptor("", "!", null);
                item.Description = "Not";
                allItems.Add(item);
            }
            // Entries holds "(" only when attached.
            Entries = new ObservableCollection<FieldDescriptor>();
            if (!isDetached)
            {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                Entries.Add(item);
            }
            IsDetached = isDetached;
        }
        public override FilterExpression CreateNode()
        {
            // The copy shares Context and starts attached.
            return new XmlFileCriteria() { Context = Context };
        }
        public override SearchNode CreateChild(bool isRoot)
        {
            return new XmlFileCriteria() { IsRoot = isRoot, Context = Context };
        }
        public override ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // The same rule as the other nodes decides between Entries and allItems.
                if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup) return Entries; else return allItems;
            }
        }
        /// <summary>
        /// No reference operators, so nothing in this grammar leads to a nested node.
        /// </summary>
        public override Boolean IsKnownOperator(String op)
        {
            return false;
        }
        /// <summary>
        /// Always null, consistent with IsKnownOperator.
        /// </summary>
        public override FilterExpression FindOperator(String op)
        {
            return null;
        }
    }
}
