/*
 * Builds the query grammar for backup records and turns a parsed query over them into a LINQ
 * expression. The constructor fills criteriaList with field conditions for BackupID, BackupDate,
 * VersionInfo and FileNode_SavedFileID. It also adds relation rows that FindOperator resolves to
 * lazily created sub-nodes. Grammar picks either that list or the smaller Entries list, depending
 * on the parser's pending tokens. CompileNode hands compilation to the first relation sub-node
 * that exists, stepping into the matching member. If no relation sub-node has been created, it
 * compiles First directly against the parameter.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class BackupConditionGroup : SearchNode
    {
        /// <summary>
        /// Rows offered as the next token when no token is pending: the field conditions, the
        /// relation rows and, unless suppressed, the group and negation rows.
        /// </summary>
        private ObservableCollection<FieldDescriptor> criteriaList;
        
        /// <summary>
        /// Builds the full grammar, including the "(" and "!" rows, because suppressDefault is
        /// false.
        /// </summary>
        public BackupConditionGroup() : this(false)
        {
        }

        /// <summary>
        /// Relation sub-nodes, null until FindOperator first asks for them. CompileNode checks them
        /// in declaration order and uses only the first non-null one.
        /// </summary>
        private StoreQueryNode _filenodesearchview_29_0 = null;
        private FileFilterGroup _filenodesearchview_38_127 = null;
        private FileFilterGroup _filenodesearchview_38_623 = null;

        /// <summary>
        /// Record type chosen in the constructor by the same IsInitialized test used for every
        /// field descriptor.
        /// </summary>
        protected Type targetType = null;

        /// <summary>
        /// With suppressDefault true, the "(" and "!" rows in both lists are left out and the node
        /// is marked detached. FindOperator builds sub-nodes of other classes with a true argument
        /// in the same way.
        /// </summary>
        public BackupConditionGroup(bool suppressDefault)
        {            
            criteriaList = new ObservableCollection<FieldDescriptor>();
            // FileSystemSyncView.IsInitialized decides whether every descriptor below targets
            // ItemEntry or EntryChangeArgs. The flag is read once per descriptor at construction,
            // so a node built before the flag changes keeps its old target type.
            if (FileSystemSyncView.IsInitialized)
                targetType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemEntry);
            else
                targetType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.EntryChangeArgs);

            FieldDescriptor row;

            // Each field follows the same pattern: a condition bound to the chosen record type,
            // with ContainingNode set to this, wrapped in a FieldDescriptor that carries the same
            // name and label.
            FieldDescriptor2 BackupID;
            if (FileSystemSyncView.IsInitialized)
                BackupID = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemEntry),
                    typeof(string), "_266192267", "BackupID", false, false) { ContainingNode = this };
            else
                BackupID = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.EntryChangeArgs),
                    typeof(string), "_266192267", "BackupID", false, false) { ContainingNode = this };
            row = new FieldDescriptor("_266192267", "BackupID", BackupID);
            criteriaList.Add(row);

            FieldCondition BackupDate;
            if (FileSystemSyncView.IsInitialized)
                BackupDate = new FieldCondition(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemEntry),
                    typeof(System.DateTime), "__197663716", "BackupDate", false, false, System.DateTimeKind.Utc) { ContainingNode = this };
            else
                BackupDate = new FieldCondition(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.EntryChangeArgs),
                    typeof(System.DateTime), "__197663716", "BackupDate", false, false, System.DateTimeKind.Utc) { ContainingNode = this };
            row = new FieldDescriptor("__197663716", "BackupDate", BackupDate);
            criteriaList.Add(row);

            FieldDescriptor2 VersionInfo;
            if (FileSystemSyncView.IsInitialized)
                VersionInfo = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemEntry),
                    typeof(string), "_932990359", "VersionInfo", false, false) { ContainingNode = this };
            else
                VersionInfo = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.EntryChangeArgs),
                    typeof(string), "_932990359", "VersionInfo", false, false) { ContainingNode = this };
            row = new FieldDescriptor("_932990359", "VersionInfo", VersionInfo);
            criteriaList.Add(row);

            // These three rows carry no condition. Their labels end in a dot and match exactly the
            // names IsKnownOperator accepts, so choosing one leads to FindOperator rather than to
            // a value condition.
            row = new FieldDescriptor("_2049337503", "FileBackupStoreRef.", null);
            criteriaList.Add(row);

            row = new FieldDescriptor("__1018151265", "FileNode_FileID.", null);
            criteriaList.Add(row);

            row = new FieldDescriptor("_591625850", "FileNode_SavedFileID.", null);
            criteriaList.Add(row);

            // Unlike the other fields, the property type also switches: FileSystemItem for
            // ItemEntry and AccessKeyEntry for EntryChangeArgs.
            PropertyExpression FileNode_SavedFileID;
            if (FileSystemSyncView.IsInitialized)
                FileNode_SavedFileID = new PropertyExpression(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemEntry),
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem),
                    "__926991476", "FileNode_SavedFileID", true, false) { ContainingNode = this };
            else
                FileNode_SavedFileID = new PropertyExpression(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.EntryChangeArgs),
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry),
                    "__926991476", "FileNode_SavedFileID", true, false) { ContainingNode = this };
            row = new FieldDescriptor("__926991476", "FileNode_SavedFileID", FileNode_SavedFileID);
            criteriaList.Add(row);

            // The group "(" and negation "!" rows are only offered when the node is not detached.
            if (!suppressDefault)
            {
                row = new FieldDescriptor("", "(", null);
                row.Description = "Sub-expression";
                criteriaList.Add(row);
            }
            if (!suppressDefault)
            {
                row = new FieldDescriptor("", "!", null);
                row.Description = "Not";
                criteriaList.Add(row);
            }
            // Alternative grammar returned while a token is pending. Apart from the optional "("
            // row it starts empty.
            Entries = new ObservableCollection<FieldDescriptor>();
            if (!suppressDefault)
            {
                row = new FieldDescriptor("", "(", null);
                row.Description = "Sub-expression";
                Entries.Add(row);
            }
            // Ties detachment to suppressDefault. A default-constructed node is never detached.
            IsDetached = suppressDefault;
            
        }

        protected StoreQueryNode BackupStoreRef
        {
            get { return _filenodesearchview_29_0; }
            set { _filenodesearchview_29_0 = value; }
        }

        protected FileFilterGroup FileIdRef
        {
            get { return _filenodesearchview_38_127; }
            set { _filenodesearchview_38_127 = value; }
        }

        protected FileFilterGroup SavedFileIdRef
        {
            get { return _filenodesearchview_38_623; }
            set { _filenodesearchview_38_623 = value; }
        }

        /// <summary>
        /// The copy is built with the default constructor, so it gets the full grammar and shares
        /// Context but not IsRoot.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new BackupConditionGroup { Context = this.Context };
        }

        /// <summary>
        /// Same as CreateNode, but it also sets IsRoot for the new child.
        /// </summary>
        public override SearchNode CreateChild(bool isRoot)
        {
            return new BackupConditionGroup { IsRoot = isRoot, Context = this.Context };
        }

        public override ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // && binds tighter than ||, so Entries is returned when an open token is pending.
                // It is also returned when any other token is pending while no group is open.
                // Otherwise the full criteriaList is returned.
                if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup)
                    return Entries;
                else
                    return criteriaList;
            }
        }
        
        /// <summary>
        /// Exact, case-sensitive match that includes the trailing dot, so "FileNode_FileID" without
        /// the dot is not an operator.
        /// </summary>
        public override bool IsKnownOperator(string name)
        {
            return name == "FileBackupStoreRef." || name == "FileNode_FileID." || name == "FileNode_SavedFileID.";
        }

        /// <summary>
        /// Returns the cached sub-node for a relation name, creating it on first use with RootNode
        /// pointing back here. Repeated calls return the same instance. Unknown names give null.
        /// </summary>
        public override FilterExpression FindOperator(string name)
        {
            switch (name)
            {
                case "FileBackupStoreRef.":
                    {                        
                        if (BackupStoreRef == null)
                        {
                            BackupStoreRef = new StoreQueryNode(true);
                            BackupStoreRef.RootNode = this;
                        }
                        return BackupStoreRef;
                    }
                case "FileNode_FileID.":
                    {                        
                        if (FileIdRef == null)
                        {
                            FileIdRef = new FileFilterGroup(true);
                            FileIdRef.RootNode = this;
                        }
                        return FileIdRef;
                    }
                case "FileNode_SavedFileID.":
                    {
                        if (SavedFileIdRef == null)
                        {
                            SavedFileIdRef = new FileFilterGroup(true);
                            SavedFileIdRef.RootNode = this;
                        }
                        return SavedFileIdRef;
                    }
            }
            return null;
        }

        /// <summary>
        /// Compiles the first existing relation sub-node against p's member for that relation. If
        /// asso is given, it is stepped into the same member. The sub-node's text is wrapped in
        /// MemberAccessFmt together with the relation's resource string. If no sub-node exists,
        /// First is compiled against p itself.
        /// </summary>
        public override Expression CompileNode(Expression p, Expression asso, bool includeText, out string expText)
        {
            if (_filenodesearchview_29_0 != null)
            {
                // asso follows p into the same member so the sub-node sees both at the same depth.
                // A null asso stays null.
                if (asso != null)
                    asso = Expression.PropertyOrField(asso, "_939314360");
                Expression expression = _filenodesearchview_29_0.ToExpression(Expression.PropertyOrField(p, "_939314360"), asso, includeText, out expText);
                // When includeText is false, expText is forced to "" regardless of what the
                // sub-node produced.
                expText = includeText ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt,
                    QueryParser.GetResourceString("FileBackupStoreRef", null),
                    expText) : "";
                return expression;
            }
            else if (_filenodesearchview_38_127 != null)
            {
                if (asso != null)
                    asso = Expression.PropertyOrField(asso, "_1672665524");
                Expression expression = _filenodesearchview_38_127.ToExpression(Expression.PropertyOrField(p, "_1672665524"), asso, includeText, out expText);
                expText = includeText ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt,
                    QueryParser.GetResourceString("FileNode_FileID", null),
                    expText) : "";
                return expression;
            }
            else if (_filenodesearchview_38_623 != null)
            {
                if (asso != null)
                    asso = Expression.PropertyOrField(asso, "__926991476");
                Expression expression = _filenodesearchview_38_623.ToExpression(Expression.PropertyOrField(p, "__926991476"), asso, includeText, out expText);
                expText = includeText ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt,
                    QueryParser.GetResourceString("FileNode_SavedFileID", null),
                    expText) : "";
                return expression;
            }
            else
                return First.ToExpression(p, asso, includeText, out expText);
        }
    }
}
