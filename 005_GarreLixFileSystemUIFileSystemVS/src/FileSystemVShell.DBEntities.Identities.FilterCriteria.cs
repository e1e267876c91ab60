/*
 * Defines three search nodes for a query grammar. Each one fills its own list of selectable
 * criteria when it is constructed, and binds every criterion to one of two record types. That
 * record type is picked by reading FileSystemSyncView.IsInitialized. Criteria come in three forms:
 * plain string columns, boolean columns, and string columns limited to fixed option lists. Names
 * that end in "." are navigation entries: FindOperator creates and caches a nested child filter
 * for them, with the parent as RootNode. CompileNode then compiles the first cached child against
 * a member access on the current parameter. When no child exists, it falls back to the base
 * expression, so FindOperator must run before CompileNode for a reference to take effect.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Controls;

using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
    {
    #region AccessFilter

    /// <summary>
    /// Represents an access identity filter criteria.
    /// </summary>    
    public class AccessFilter : SearchNode
        {
        

        #region Implementation

        /// <summary>
        /// The full list of choices offered when no token is pending. The constructor fills it
        /// once, and its order is the order of the Add calls below, so moving a block reorders what
        /// the user is offered.
        /// </summary>
        ObservableCollection<FieldDescriptor> _filterCriteriaCollection;

        /// <summary>
        /// Cached child for "AccessIdentityRef.". It stays null until FindOperator is asked for
        /// that name. Once it is set, CompileNode compiles through it instead of this node's own
        /// criteria.
        /// </summary>
        IdentityExpression _identityRefNode = null;

        /// <summary>
        /// Cached child for "FolderEntryRef.", created lazily by FindOperator. CompileNode checks
        /// it only when the identity child is null.
        /// </summary>
        EntryFilter _folderEntryRefNode = null;

        /// <summary>
        /// Cached child for "GlobalIdentityRef.". CompileNode checks it third in its order.
        /// </summary>
        GlobalEntityFilter _globalIdentityRefNode = null;

        /// <summary>
        /// Cached child for "SecuritySystemRef.". CompileNode checks it last, so it is compiled
        /// only when the other three children are all null.
        /// </summary>
        SecuritySystemFilter _securitySystemRefNode = null;

        /// <summary>
        /// Record type chosen once in the constructor from FileSystemSyncView.IsInitialized. It is
        /// not re-read, so a later change of that flag does not affect an existing instance.
        /// </summary>
        protected Type DataType = null;

        #region Constructors

        /// <summary>
        /// Builds a top-level filter, which is the form that also offers the "(" and "!" entries.
        /// </summary>
        public AccessFilter() : this(false) { }


        
        /// <summary>
        /// isSubfilter is true when FindOperator of a parent node creates this filter for a
        /// reference chain. In that case the grouping and negation entries are left out, and
        /// IsDetached is set at the end.
        /// </summary>
        public AccessFilter(bool isSubfilter)
            {
            _filterCriteriaCollection = new ObservableCollection<FieldDescriptor>();

            // The same flag is tested again in every block below. All descriptors therefore name
            // the same record type as DataType, provided the flag does not change while this
            // constructor runs.
            if (FileSystemSyncView.IsInitialized)
                this.DataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2);
            else
                this.DataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2);


            {
            // Each braced block builds one criterion in its own scope, so the local names can be
            // declared again in the next block.
            FieldDescriptor criteriaDescriptor;
            FieldDescriptor2 propertyCriteriaDescr;

            // A plain string column criterion. Only the first constructor argument differs between
            // the two branches: it is the record type.
            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2),
                    typeof(System.String),
                    "_1903819935",
                    "AccessID",
                    false,
                    false);
            else
                propertyCriteriaDescr = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2),
                    typeof(System.String),
                    "_1903819935",
                    "AccessID",
                    false,
                    false);

            // Links the criterion back to this filter before it is wrapped and added to the list.
            propertyCriteriaDescr.ContainingNode = this;

            // Pairs the member key, used as it stands, with the display name "AccessID" and the
            // criterion built above.
            criteriaDescriptor = new FieldDescriptor(
                "_1903819935",
                "AccessID",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;
            ValueCriterion<string> propertyCriteriaDescr; String[] optionsForControl;


            // Both branches give the same two options, so the choice offered does not depend on
            // the record type.
            if (FileSystemSyncView.IsInitialized)
                optionsForControl = new String[] { "Allowed", "Disallowed" };
            else
                optionsForControl = new String[] { "Allowed", "Disallowed" };

            // An option-limited string criterion. It takes the options array built above, plus a
            // trailing true that the plain descriptors do not have.
            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new ValueCriterion<string>(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2),
                    typeof(System.String),
                    "_1400332094",
                    "ControlType",
                    false,
                    false,
                    optionsForControl, true);
            else
                propertyCriteriaDescr = new ValueCriterion<string>(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2),
                    typeof(System.String),
                    "_1400332094",
                    "ControlType",
                    false,
                    false,
                    optionsForControl, true);

            // The option criterion also carries a plain string descriptor for the same member in
            // Wrapped. One FieldDescriptor thus exposes both the option list and the underlying
            // column.
            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr.Wrapped = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2),
                    typeof(System.String),
                    "_1400332094",
                    "ControlType",
                    false,
                    false);
            else
                propertyCriteriaDescr.Wrapped = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2),
                    typeof(System.String),
                    "_1400332094",
                    "ControlType",
                    false,
                    false);

            // The back-link goes on the option criterion, not on its Wrapped descriptor.
            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "_1400332094",
                "ControlType",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;
            // Boolean column: the value type passed is System.Boolean rather than System.String.
            BoolColumnCriterion propertyCriteriaDescr;

            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new BoolColumnCriterion(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2),
                    typeof(System.Boolean),
                    "__538537694",
                    "IsDataRecovered",
                    false,
                    false);
            else
                propertyCriteriaDescr = new BoolColumnCriterion(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2),
                    typeof(System.Boolean),
                    "__538537694",
                    "IsDataRecovered",
                    false,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "__538537694",
                "IsDataRecovered",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;
            // Another plain string column, built the same way as AccessID but with its own member
            // key.
            FieldDescriptor2 propertyCriteriaDescr;

            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2),
                    typeof(System.String),
                    "__1804580148",
                    "TokenName",
                    false,
                    false);
            else
                propertyCriteriaDescr = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2),
                    typeof(System.String),
                    "__1804580148",
                    "TokenName",
                    false,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "__1804580148",
                "TokenName",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;
            ValueCriterion<string> propertyCriteriaDescr;  String[] optionsForControl;


            // Six fixed options, identical in both branches.
            if (FileSystemSyncView.IsInitialized)
                optionsForControl = new String[] { "LoggedOut", "LoggedIn", "Authenticated", "LogginFailed", "AuthFailed", "KickedOut" };
            else
                optionsForControl = new String[] { "LoggedOut", "LoggedIn", "Authenticated", "LogginFailed", "AuthFailed", "KickedOut" };

            // Unlike ControlType, this criterion passes true as its first flag, and it repeats
            // that value in its Wrapped descriptor below.
            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new ValueCriterion<string>(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2),
                    typeof(System.String),
                    "_1578177539",
                    "SessionState",
                    true,
                    false,
                    optionsForControl, true);
            else
                propertyCriteriaDescr = new ValueCriterion<string>(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2),
                    typeof(System.String),
                    "_1578177539",
                    "SessionState",
                    true,
                    false,
                    optionsForControl, true);

            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr.Wrapped = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2),
                    typeof(System.String),
                    "_1578177539",
                    "SessionState",
                    true,
                    false);
            else
                propertyCriteriaDescr.Wrapped = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2),
                    typeof(System.String),
                    "_1578177539",
                    "SessionState",
                    true,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "_1578177539",
                "SessionState",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;
            // A plain string column that also passes true as its first flag.
            FieldDescriptor2 propertyCriteriaDescr;

            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2),
                    typeof(System.String),
                    "__429632376",
                    "UserNote",
                    true,
                    false);
            else
                propertyCriteriaDescr = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2),
                    typeof(System.String),
                    "__429632376",
                    "UserNote",
                    true,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "__429632376",
                "UserNote",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;

            // A navigation entry. It has no criterion, and its name ends in "." exactly as the
            // case labels in IsKnownOperator and FindOperator do. Picking it leads into a nested
            // filter rather than to a value.
            criteriaDescriptor = new FieldDescriptor("_1261745214", "AccessIdentityRef.", null);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;
            // A reference criterion. Its target type depends on the flag:
            // AccessIdentityRecordPrimary for FolderItem2 and AccessIdentityRecordSecondary for
            // FileItem2.
            PropertyExpression propertyCriteriaDescr;

            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new PropertyExpression(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2),
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessIdentityRecordPrimary),
                    "_679058750",
                    "AccessIdentityRef",
                    true,
                    false);
            else
                propertyCriteriaDescr = new PropertyExpression(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2),
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessIdentityRecordSecondary),
                    "_679058750",
                    "AccessIdentityRef",
                    true,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "_679058750",
                "AccessIdentityRef",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;

            // A navigation entry for the folder entry reference, paired with the
            // PropertyExpression block that follows.
            criteriaDescriptor = new FieldDescriptor("_996660621", "FolderEntryRef.", null);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;
            PropertyExpression propertyCriteriaDescr;

            // Target types for this reference are CacheItem or FileRecord25, chosen by the same
            // flag as the owning record type.
            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new PropertyExpression(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2),
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CacheItem),
                    "_1300151266",
                    "FolderEntryRef",
                    true,
                    false);
            else
                propertyCriteriaDescr = new PropertyExpression(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2),
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25),
                    "_1300151266",
                    "FolderEntryRef",
                    true,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "_1300151266",
                "FolderEntryRef",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;

            // A navigation entry for the global identity reference. The target is ColumnInfo or
            // GroupInfo, per the block below.
            criteriaDescriptor = new FieldDescriptor("_1597415842", "GlobalIdentityRef.", null);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;
            PropertyExpression propertyCriteriaDescr;

            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new PropertyExpression(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItem2),
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnInfo),
                    "_1919860472",
                    "GlobalIdentityRef",
                    true,
                    false);
            else
                propertyCriteriaDescr = new PropertyExpression(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem2),
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.GroupInfo),
                    "_1919860472",
                    "GlobalIdentityRef",
                    true,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "_1919860472",
                "GlobalIdentityRef",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;

            // This navigation entry is the last reference in the list. Unlike the other three, no
            // PropertyExpression entry follows it.
            criteriaDescriptor = new FieldDescriptor("__1035593057", "SecuritySystemRef.", null);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            // Only top-level filters get the grouping entry "(" and the negation entry "!". A
            // nested filter therefore offers only columns and references.
            if (!isSubfilter)
                {
                FieldDescriptor criteriaDescriptor;

                criteriaDescriptor = new FieldDescriptor("(", "(", null);
                criteriaDescriptor.Description = "Sub-expression";
                _filterCriteriaCollection.Add(criteriaDescriptor);
                }

            if (!isSubfilter)
                {
                FieldDescriptor criteriaDescriptor;

                criteriaDescriptor = new FieldDescriptor("!", "!", null);
                criteriaDescriptor.Description = "Not";
                _filterCriteriaCollection.Add(criteriaDescriptor);
                }

            // Entries is the short grammar that Grammar returns while a token is pending. For a
            // top-level filter it holds just "("; for a subfilter it stays empty.
            Entries = new ObservableCollection<FieldDescriptor>();

            if (!isSubfilter)
                {
                FieldDescriptor criteriaDescriptor;

                criteriaDescriptor = new FieldDescriptor("(", "(", null);
                criteriaDescriptor.Description = "Sub-expression";
                Entries.Add(criteriaDescriptor);
                }

            // Marks nested filters as detached. The two-argument path through CreateChild never
            // reaches this with true, because it calls the parameterless constructor.
            this.IsDetached = isSubfilter;
            }

        

        /// <summary>
        /// Protected accessors over the cached children, so derived classes can read or replace
        /// them. FindOperator and CompileNode go through these rather than through the fields.
        /// </summary>
        protected IdentityExpression IdentityRefNode { get { return _identityRefNode; } set { _identityRefNode = value; } }

        protected EntryFilter FolderEntryRefNode { get { return _folderEntryRefNode; } set { _folderEntryRefNode = value; } }

        protected GlobalEntityFilter GlobalIdentityRefNode { get { return _globalIdentityRefNode; } set { _globalIdentityRefNode = value; } }

        protected SecuritySystemFilter SecuritySystemRefNode { get { return _securitySystemRefNode; } set { _securitySystemRefNode = value; } }

        #endregion





        #region SearchNode Members


        /// <summary>
        /// Returns a fresh top-level filter that shares only Context. Cached children, pending
        /// tokens and any state other than Context are not carried over.
        /// </summary>
        public override FilterExpression CreateNode()
            {
            return new AccessFilter()
            {
                Context = this.Context
            };
            }

        /// <summary>
        /// Uses the parameterless constructor, so the child always gets the top-level grammar with
        /// "(" and "!". The isSubfilter argument only ends up in IsRoot.
        /// </summary>
        public override SearchNode CreateChild(bool isSubfilter)
            {
            return new AccessFilter() { IsRoot = isSubfilter, Context = this.Context };
            }


        #endregion



        /// <summary>
        /// Chooses which list the user picks from next. Entries is returned when an opening token
        /// is pending, or when any token is pending and no group is open; otherwise the full
        /// criteria list is returned. Example: with PendingToken set and IsOpenGroup false, a
        /// top-level filter offers only "(".
        /// </summary>
        public override ObservableCollection<FieldDescriptor> Grammar
            {
            get
                {
                if (PendingOpenToken != null || (PendingToken != null && !IsOpenGroup))
                    return Entries;
                else
                    return _filterCriteriaCollection;
                }
            }


        /// <summary>
        /// Matching is exact and case-sensitive, and the trailing dot is part of the key.
        /// "AccessIdentityRef." gives true, while "AccessIdentityRef" or "accessidentityref." give
        /// false.
        /// </summary>
        public override bool IsKnownOperator(string propertyName)
            {
            switch (propertyName)
                {
                case "AccessIdentityRef.":
                    return true;

                case "FolderEntryRef.":
                    return true;

                case "GlobalIdentityRef.":
                    return true;

                case "SecuritySystemRef.":
                    return true;

                default:
                    return false;
                }
            }

        /// <summary>
        /// Returns the nested filter for a navigation name, creating it on first request and
        /// returning the same instance afterwards. So choices made inside a reference are kept
        /// across calls. The child is constructed as a subfilter with this node as RootNode; any
        /// other name returns null.
        /// </summary>
        public override FilterExpression FindOperator(string propertyName)
            {
            switch (propertyName)
                {
                case "AccessIdentityRef.":
                    if (IdentityRefNode == null)
                        {
                        // true builds the child in subfilter form, so it has no "(" or "!" entries
                        // and is marked detached.
                        IdentityRefNode = new IdentityExpression(true);
                        // RootNode lets the child refer back to the node that owns the reference.
                        IdentityRefNode.RootNode = this;
                        }
                    return IdentityRefNode;

                case "FolderEntryRef.":
                    if (FolderEntryRefNode == null)
                        {
                        FolderEntryRefNode = new EntryFilter(true);
                        FolderEntryRefNode.RootNode = this;
                        }
                    return FolderEntryRefNode;

                case "GlobalIdentityRef.":
                    if (GlobalIdentityRefNode == null)
                        {
                        GlobalIdentityRefNode = new GlobalEntityFilter(true);
                        GlobalIdentityRefNode.RootNode = this;
                        }
                    return GlobalIdentityRefNode;

                case "SecuritySystemRef.":
                    if (SecuritySystemRefNode == null)
                        {
                        SecuritySystemRefNode = new SecuritySystemFilter(true);
                        SecuritySystemRefNode.RootNode = this;
                        }
                    return SecuritySystemRefNode;

                default:
                    return null;
                }
            }


        /// <summary>
        /// Compiles through at most one child, checked in the fixed order identity, folder entry,
        /// global identity, security system. The first non-null one wins, and any others that were
        /// created are ignored. Example: if both "AccessIdentityRef." and "FolderEntryRef." were
        /// visited, only the identity child is compiled. With no child, the result comes from
        /// base.ToExpression.
        /// </summary>
        public override Expression CompileNode(Expression param, Expression ParameterExpr, bool getDescription, out string StringFilterExpression_override)
            {
            string PartialStringFilterExpression;
            Expression PartialFilterExpression;

            if (IdentityRefNode != null)
                {
                // ParameterExpr may be null; it is extended only when given. It advances by the
                // same member as param, so both stay on the referenced object while the child
                // compiles.
                if (ParameterExpr != null)
                    ParameterExpr = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "_679058750");

                // The child compiles against the member access on param, so its own criteria apply
                // to the referenced record rather than to this one.
                PartialFilterExpression = IdentityRefNode.ToExpression(
                    System.Linq.Expressions.Expression.PropertyOrField(param, "_679058750"),
                    ParameterExpr,
                    getDescription,
                    out PartialStringFilterExpression);

                // Wraps the child's description in StringResources.MemberAccessFmt, using the
                // localized name from QueryParser.GetResourceString. When getDescription is false,
                // the text is empty instead of null.
                StringFilterExpression_override = getDescription ? String.Format(StringResources.MemberAccessFmt, QueryParser.GetResourceString("AccessIdentityRef", null), PartialStringFilterExpression) : "";
                return PartialFilterExpression;
                }
            else if (FolderEntryRefNode != null)
                {
                if (ParameterExpr != null)
                    ParameterExpr = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "_1300151266");

                PartialFilterExpression = FolderEntryRefNode.ToExpression(
                    System.Linq.Expressions.Expression.PropertyOrField(param, "_1300151266"),
                    ParameterExpr,
                    getDescription,
                    out PartialStringFilterExpression);

                StringFilterExpression_override = getDescription ? String.Format(StringResources.MemberAccessFmt, QueryParser.GetResourceString("FolderEntryRef", null), PartialStringFilterExpression) : "";
                return PartialFilterExpression;
                }
            else if (GlobalIdentityRefNode != null)
                {
                if (ParameterExpr != null)
                    ParameterExpr = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "_1919860472");

                PartialFilterExpression = GlobalIdentityRefNode.ToExpression(
                    System.Linq.Expressions.Expression.PropertyOrField(param, "_1919860472"),
                    ParameterExpr,
                    getDescription,
                    out PartialStringFilterExpression);

                StringFilterExpression_override = getDescription ? String.Format(StringResources.MemberAccessFmt, QueryParser.GetResourceString("GlobalIdentityRef", null), PartialStringFilterExpression) : "";
                return PartialFilterExpression;
                }
            else if (SecuritySystemRefNode != null)
                {
                // This branch steps both expressions through member "_520696112" before handing
                // them to the security system child.
                if (ParameterExpr != null)
                    ParameterExpr = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "_520696112");

                PartialFilterExpression = SecuritySystemRefNode.ToExpression(
                    System.Linq.Expressions.Expression.PropertyOrField(param, "_520696112"),
                    ParameterExpr,
                    getDescription,
                    out PartialStringFilterExpression);

                StringFilterExpression_override = getDescription ? String.Format(StringResources.MemberAccessFmt, QueryParser.GetResourceString("SecuritySystemRef", null), PartialStringFilterExpression) : "";
                return PartialFilterExpression;
                }
            else
                return base.ToExpression(param, ParameterExpr, getDescription, out StringFilterExpression_override);
            }
        #endregion
        }
    #endregion

    #region SecurityAssocFilter

    /// <summary>
    /// Represents an access security filter criteria.
    /// </summary>    
    public class SecurityAssocFilter : SearchNode
        {
        

        #region Implementation

        /// <summary>
        /// Full list of choices for this node, filled once in the constructor in Add order.
        /// </summary>
        ObservableCollection<FieldDescriptor> _filterCriteriaCollection;

        /// <summary>
        /// Cached nested AccessFilter for "AccessSecurityRef.". Because that filter has references
        /// of its own, chains can go several levels deep.
        /// </summary>
        AccessFilter _accessNode = null;

        /// <summary>
        /// Cached child for "SecurityDomainRef.". CompileNode checks it only when AccessNode is
        /// null.
        /// </summary>
        KeyGroupFilter _securityDomainRefNode = null;

        /// <summary>
        /// Record type chosen in the constructor: EntryRecord when FileSystemSyncView.IsInitialized
        /// is true, DocumentItem otherwise.
        /// </summary>
        protected Type DataType = null;

        #region Constructors

        public SecurityAssocFilter() : this(false) { }


        
        /// <summary>
        /// Same construction pattern as AccessFilter. It adds three column criteria and two
        /// navigation entries, plus "(" and "!" when top-level.
        /// </summary>
        public SecurityAssocFilter(bool isSubfilter)
            {
            _filterCriteriaCollection = new ObservableCollection<FieldDescriptor>();

            if (FileSystemSyncView.IsInitialized)
                this.DataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.EntryRecord);
            else
                this.DataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentItem);


            {
            FieldDescriptor criteriaDescriptor;
            FieldDescriptor2 propertyCriteriaDescr;

            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.EntryRecord),
                    typeof(System.String),
                    "__661386167",
                    "AssocID",
                    false,
                    false);
            else
                propertyCriteriaDescr = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentItem),
                    typeof(System.String),
                    "__661386167",
                    "AssocID",
                    false,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "__661386167",
                "AssocID",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;
            // Boolean column criterion for the same record type as DataType.
            BoolColumnCriterion propertyCriteriaDescr;

            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new BoolColumnCriterion(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.EntryRecord),
                    typeof(System.Boolean),
                    "__1970626025",
                    "Available",
                    false,
                    false);
            else
                propertyCriteriaDescr = new BoolColumnCriterion(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentItem),
                    typeof(System.Boolean),
                    "__1970626025",
                    "Available",
                    false,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "__1970626025",
                "Available",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;
            ValueCriterion<string> propertyCriteriaDescr;  String[] optionsForControl;


            // Three fixed options, identical in both branches.
            if (FileSystemSyncView.IsInitialized)
                optionsForControl = new String[] { "None", "Compressed", "Encrypted" };
            else
                optionsForControl = new String[] { "None", "Compressed", "Encrypted" };

            // Like SessionState, this option criterion passes true as its first flag, and its
            // Wrapped descriptor below does the same.
            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new ValueCriterion<string>(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.EntryRecord),
                    typeof(System.String),
                    "_1499394777",
                    "EncodingType",
                    true,
                    false,
                    optionsForControl, true);
            else
                propertyCriteriaDescr = new ValueCriterion<string>(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentItem),
                    typeof(System.String),
                    "_1499394777",
                    "EncodingType",
                    true,
                    false,
                    optionsForControl, true);

            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr.Wrapped = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.EntryRecord),
                    typeof(System.String),
                    "_1499394777",
                    "EncodingType",
                    true,
                    false);
            else
                propertyCriteriaDescr.Wrapped = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DocumentItem),
                    typeof(System.String),
                    "_1499394777",
                    "EncodingType",
                    true,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "_1499394777",
                "EncodingType",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;

            // Navigation entry that leads into a nested AccessFilter; no PropertyExpression entry
            // accompanies it.
            criteriaDescriptor = new FieldDescriptor("__585807202", "AccessSecurityRef.", null);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;

            // Navigation entry for the security domain reference, answered by FindOperator with a
            // KeyGroupFilter.
            criteriaDescriptor = new FieldDescriptor("__665001049", "SecurityDomainRef.", null);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            // Grouping and negation entries are offered only on a top-level filter.
            if (!isSubfilter)
                {
                FieldDescriptor criteriaDescriptor;

                criteriaDescriptor = new FieldDescriptor("(", "(", null);
                criteriaDescriptor.Description = "Sub-expression";
                _filterCriteriaCollection.Add(criteriaDescriptor);
                }

            if (!isSubfilter)
                {
                FieldDescriptor criteriaDescriptor;

                criteriaDescriptor = new FieldDescriptor("!", "!", null);
                criteriaDescriptor.Description = "Not";
                _filterCriteriaCollection.Add(criteriaDescriptor);
                }

            // Short grammar used while a token is pending: "(" for top-level, empty for a
            // subfilter.
            Entries = new ObservableCollection<FieldDescriptor>();

            if (!isSubfilter)
                {
                FieldDescriptor criteriaDescriptor;

                criteriaDescriptor = new FieldDescriptor("(", "(", null);
                criteriaDescriptor.Description = "Sub-expression";
                Entries.Add(criteriaDescriptor);
                }

            this.IsDetached = isSubfilter;
            }

        

        protected AccessFilter AccessNode { get { return _accessNode; } set { _accessNode = value; } }

        protected KeyGroupFilter SecurityDomainRefNode { get { return _securityDomainRefNode; } set { _securityDomainRefNode = value; } }

        #endregion





        #region SearchNode Members


        public override FilterExpression CreateNode()
            {
            return new SecurityAssocFilter()
            {
                Context = this.Context
            };
            }

        public override SearchNode CreateChild(bool isSubfilter)
            {
            // Built with the parameterless constructor, so the child gets the top-level grammar;
            // isSubfilter only sets IsRoot.
            return new SecurityAssocFilter() { IsRoot = isSubfilter, Context = this.Context };
            }


        #endregion



        /// <summary>
        /// Same selection rule as AccessFilter.Grammar: Entries while an opening token, or a token
        /// outside an open group, is pending.
        /// </summary>
        public override ObservableCollection<FieldDescriptor> Grammar
            {
            get
                {
                if (PendingOpenToken != null || (PendingToken != null && !IsOpenGroup))
                    return Entries;
                else
                    return _filterCriteriaCollection;
                }
            }


        /// <summary>
        /// Exact, case-sensitive match including the trailing dot; only these two names are
        /// references here.
        /// </summary>
        public override bool IsKnownOperator(string propertyName)
            {
            switch (propertyName)
                {
                case "AccessSecurityRef.":
                    return true;

                case "SecurityDomainRef.":
                    return true;

                default:
                    return false;
                }
            }

        /// <summary>
        /// Lazily creates the child on first request and reuses it afterwards. AccessSecurityRef
        /// yields an AccessFilter in subfilter form, whose own FindOperator can then nest one level
        /// deeper.
        /// </summary>
        public override FilterExpression FindOperator(string propertyName)
            {
            switch (propertyName)
                {
                case "AccessSecurityRef.":
                    if (AccessNode == null)
                        {
                        // Constructed with true, so the nested AccessFilter omits "(" and "!" and
                        // is marked detached.
                        AccessNode = new AccessFilter(true);
                        AccessNode.RootNode = this;
                        }
                    return AccessNode;

                case "SecurityDomainRef.":
                    if (SecurityDomainRefNode == null)
                        {
                        SecurityDomainRefNode = new KeyGroupFilter(true);
                        SecurityDomainRefNode.RootNode = this;
                        }
                    return SecurityDomainRefNode;

                default:
                    return null;
                }
            }


        /// <summary>
        /// AccessNode takes priority; SecurityDomainRefNode is compiled only when AccessNode is
        /// null, and with neither the base expression is used. For the chain "AccessSecurityRef."
        /// then "AccessIdentityRef.", param is advanced by "__491320665" here and by "_679058750"
        /// inside AccessFilter, one member per level.
        /// </summary>
        public override Expression CompileNode(Expression param, Expression ParameterExpr, bool getDescription, out string StringFilterExpression_override)
            {
            string PartialStringFilterExpression;
            Expression PartialFilterExpression;

            if (AccessNode != null)
                {
                // Advances ParameterExpr in step with param, but only when a value was supplied.
                if (ParameterExpr != null)
                    ParameterExpr = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "__491320665");

                PartialFilterExpression = AccessNode.ToExpression(
                    System.Linq.Expressions.Expression.PropertyOrField(param, "__491320665"),
                    ParameterExpr,
                    getDescription,
                    out PartialStringFilterExpression);

                // The description is empty when getDescription is false; otherwise the child's
                // text is wrapped with the localized reference name.
                StringFilterExpression_override = getDescription ? String.Format(StringResources.MemberAccessFmt, QueryParser.GetResourceString("AccessSecurityRef", null), PartialStringFilterExpression) : "";
                return PartialFilterExpression;
                }
            else if (SecurityDomainRefNode != null)
                {
                if (ParameterExpr != null)
                    ParameterExpr = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "_508104391");

                PartialFilterExpression = SecurityDomainRefNode.ToExpression(
                    System.Linq.Expressions.Expression.PropertyOrField(param, "_508104391"),
                    ParameterExpr,
                    getDescription,
                    out PartialStringFilterExpression);

                StringFilterExpression_override = getDescription ? String.Format(StringResources.MemberAccessFmt, QueryParser.GetResourceString("SecurityDomainRef", null), PartialStringFilterExpression) : "";
                return PartialFilterExpression;
                }
            else
                return base.ToExpression(param, ParameterExpr, getDescription, out StringFilterExpression_override);
            }
        #endregion
        }
    #endregion

    #region AccountSystemFilter

    /// <summary>
    /// Represents an account system filter criteria.
    /// </summary>    
    public class AccountSystemFilter : SearchNode
        {
        

        #region Implementation

        /// <summary>
        /// Filled once in the constructor: two column criteria, then grouping and negation when
        /// top-level.
        /// </summary>
        ObservableCollection<FieldDescriptor> _filterCriteriaCollection;

        /// <summary>
        /// LinkItem when FileSystemSyncView.IsInitialized is true, ShareItem otherwise; set once in
        /// the constructor.
        /// </summary>
        protected Type DataType = null;

        #region Constructors

        public AccountSystemFilter() : this(false) { }


        
        /// <summary>
        /// This filter has no navigation entries, so its grammar offers only its own columns plus
        /// "(" and "!" at top level.
        /// </summary>
        public AccountSystemFilter(bool isSubfilter)
            {
            _filterCriteriaCollection = new ObservableCollection<FieldDescriptor>();

            if (FileSystemSyncView.IsInitialized)
                this.DataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem);
            else
                this.DataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem);


            {
            FieldDescriptor criteriaDescriptor;
            FieldDescriptor2 propertyCriteriaDescr;

            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem),
                    typeof(System.String),
                    "_1892118731",
                    "AccountSysID",
                    false,
                    false);
            else
                propertyCriteriaDescr = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem),
                    typeof(System.String),
                    "_1892118731",
                    "AccountSysID",
                    false,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "_1892118731",
                "AccountSysID",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;
            ValueCriterion<string> propertyCriteriaDescr;  String[] optionsForControl;


            // A single option, "Default", in both branches.
            if (FileSystemSyncView.IsInitialized)
                optionsForControl = new String[] { "Default" };
            else
                optionsForControl = new String[] { "Default" };

            // The option criterion wraps the same member as a plain string descriptor just below.
            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new ValueCriterion<string>(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem),
                    typeof(System.String),
                    "__413039810",
                    "SystemName",
                    false,
                    false,
                    optionsForControl, true);
            else
                propertyCriteriaDescr = new ValueCriterion<string>(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem),
                    typeof(System.String),
                    "__413039810",
                    "SystemName",
                    false,
                    false,
                    optionsForControl, true);

            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr.Wrapped = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem),
                    typeof(System.String),
                    "__413039810",
                    "SystemName",
                    false,
                    false);
            else
                propertyCriteriaDescr.Wrapped = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareItem),
                    typeof(System.String),
                    "__413039810",
                    "SystemName",
                    false,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "__413039810",
                "SystemName",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            if (!isSubfilter)
                {
                FieldDescriptor criteriaDescriptor;

                criteriaDescriptor = new FieldDescriptor("(", "(", null);
                criteriaDescriptor.Description = "Sub-expression";
                _filterCriteriaCollection.Add(criteriaDescriptor);
                }

            if (!isSubfilter)
                {
                FieldDescriptor criteriaDescriptor;

                criteriaDescriptor = new FieldDescriptor("!", "!", null);
                criteriaDescriptor.Description = "Not";
                _filterCriteriaCollection.Add(criteriaDescriptor);
                }

            // While a token is pending, Grammar offers only "(" on a top-level filter and nothing
            // on a subfilter.
            Entries = new ObservableCollection<FieldDescriptor>();

            if (!isSubfilter)
                {
                FieldDescriptor criteriaDescriptor;

                criteriaDescriptor = new FieldDescriptor("(", "(", null);
                criteriaDescriptor.Description = "Sub-expression";
                Entries.Add(criteriaDescriptor);
                }

            this.IsDetached = isSubfilter;
            }

        #endregion





        #region SearchNode Members


        public override FilterExpression CreateNode()
            {
            return new AccountSystemFilter()
            {
                Context = this.Context
            };
            }

        public override SearchNode CreateChild(bool isSubfilter)
            {
            // Always built with the top-level grammar; isSubfilter only sets IsRoot.
            return new AccountSystemFilter() { IsRoot = isSubfilter, Context = this.Context };
            }


        #endregion



        /// <summary>
        /// Same selection rule as the other nodes: Entries while an opening token, or a token
        /// outside an open group, is pending.
        /// </summary>
        public override ObservableCollection<FieldDescriptor> Grammar
            {
            get
                {
                if (PendingOpenToken != null || (PendingToken != null && !IsOpenGroup))
                    return Entries;
                else
                    return _filterCriteriaCollection;
                }
            }


        /// <summary>
        /// Every input falls to default, so this returns false for any name, including names ending
        /// in ".".
        /// </summary>
        public override bool IsKnownOperator(string propertyName)
            {
            switch (propertyName)
                {
                default:
                    return false;
                }
            }

        /// <summary>
        /// Every input falls to default, so this returns null; this node never creates or caches a
        /// child.
        /// </summary>
        public override FilterExpression FindOperator(string propertyName)
            {
            switch (propertyName)
                {
                default:
                    return null;
                }
            }
        #endregion
        }
    #endregion
    }
