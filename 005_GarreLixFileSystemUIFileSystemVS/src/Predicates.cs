/*
 * Builds the query-builder grammar for record searches over ArchiveRecord, DataRecord3,
 * FileEntry12 and AudioEntity. Each node's constructor assembles an ordered list of
 * FieldDescriptor entries, and Grammar returns either that list or a shorter Entries list,
 * depending on the base class's pending-token state. The two root filters also offer two
 * navigation entries ending in a dot, which FindOperator turns into lazily created, detached child
 * nodes linked back through RootNode. CompileNode on those roots compiles whichever child exists
 * against a member reached from the filter and collection expressions, or otherwise compiles
 * First.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    
    
    /// <summary>
    /// Search node for ArchiveRecord whose grammar lists five column fields and two navigation
    /// entries, plus grouping and negation tokens unless the node is detached.
    /// </summary>
    public class VShellDbRootFilter : SearchNode {
        
        /// <summary>
        /// Full grammar built once in the constructor; the order in which entries are added is the
        /// order in which they are offered.
        /// </summary>
        private ObservableCollection<FieldDescriptor> operands;
        
        /// <summary>
        /// Child node for the application navigation. It stays null until FindOperator first asks
        /// for it, and while it is non-null CompileNode compiles it instead of First.
        /// </summary>
        private ApplicationNode dataProcApplicationRef = null;
        
        /// <summary>
        /// Child node for the file navigation, which FindOperator likewise creates on demand.
        /// </summary>
        private VShellDbFileFilter fileCustomAudioStreamRef = null;
        
        protected Type entityType = null;
        
        /// <summary>
        /// The parameterless form builds a non-detached node, so nodes made by CreateNode and
        /// CreateChild always get the "(" and "!" tokens.
        /// </summary>
        public VShellDbRootFilter() : 
                this(false) {
        }
        
        /// <summary>
        /// Detached nodes, which is the kind FindOperator creates, get only fields and navigation
        /// entries: the sub-expression and negation tokens are left out of both lists.
        /// </summary>
        public VShellDbRootFilter(bool detached) {
            this.operands = new ObservableCollection<FieldDescriptor>();
            this.entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ArchiveRecord);
            FieldDescriptor operand;
            // Each column gets a descriptor tied to ArchiveRecord and its value type, registered
            // under a key and a display name. ContainingNode is pointed back at this node before
            // the descriptor is wrapped and added.
            FieldDescriptor2 applicationId = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ArchiveRecord), typeof(string), "__189434894", "ApplicationID", false, false);
            applicationId.ContainingNode = this;
            operand = new FieldDescriptor("__189434894", "ApplicationID", applicationId);
            this.operands.Add(operand);
            FieldDescriptor2 fileId = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ArchiveRecord), typeof(string), "__390303800", "FileID", false, false);
            fileId.ContainingNode = this;
            operand = new FieldDescriptor("__390303800", "FileID", fileId);
            this.operands.Add(operand);
            // AssocWeight is a nullable double compared as a number, so it carries a resolver that
            // turns typed text into a value.
            ComparisonNode assocWeight = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ArchiveRecord), typeof(Nullable<double>), "__1486825202", "AssocWeight", true, true, 
                    new ValueResolver(delegate (string _value_) {
                        double v;
                        if (double.TryParse(_value_, out v))
                            return v;
                        return null;
                    }));
            assocWeight.ContainingNode = this;
            operand = new FieldDescriptor("__1486825202", "AssocWeight", assocWeight);
            this.operands.Add(operand);
            FieldDescriptor2 cmdLineParameters = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ArchiveRecord), typeof(string), "__433524127", "CmdLineParameters", true, false);
            cmdLineParameters.ContainingNode = this;
            operand = new FieldDescriptor("__433524127", "CmdLineParameters", cmdLineParameters);
            this.operands.Add(operand);
            // RunAsAdmin is a nullable bool handled by a boolean criterion, so it needs no text
            // resolver.
            BoolColumnCriterion runAsAdmin = new BoolColumnCriterion(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ArchiveRecord), typeof(Nullable<bool>), "_889596124", "RunAsAdmin", true, true);
            runAsAdmin.ContainingNode = this;
            operand = new FieldDescriptor("_889596124", "RunAsAdmin", runAsAdmin);
            this.operands.Add(operand);
            // Navigation entries carry no descriptor. The name with its trailing dot is what
            // IsKnownOperator and FindOperator match on, so the spellings must stay identical in
            // all three places.
            operand = new FieldDescriptor("_1020289040", "DataProcApplicationRef.", null);
            this.operands.Add(operand);
            operand = new FieldDescriptor("__993593943", "FileCustomAudioStreamRef.", null);
            this.operands.Add(operand);
            // Grouping and negation tokens share an empty key and are told apart only by name and
            // description.
            if ((detached != true)) {
                operand = new FieldDescriptor("", "(", null);
                operand.Description = "Sub-expression";
                this.operands.Add(operand);
            }
            if ((detached != true)) {
                operand = new FieldDescriptor("", "!", null);
                operand.Description = "Not";
                this.operands.Add(operand);
            }
            // Entries is the reduced list that Grammar returns while a token is pending; on a
            // detached node it stays empty.
            this.Entries = new ObservableCollection<FieldDescriptor>();
            if ((detached != true)) {
                operand = new FieldDescriptor("", "(", null);
                operand.Description = "Sub-expression";
                this.Entries.Add(operand);
            }
            this.IsDetached = detached;
        }
        
        protected ApplicationNode DataProcApplicationRefNode {
            get {
                return this.dataProcApplicationRef;
            }
            set {
                this.dataProcApplicationRef = value;
            }
        }
        
        protected VShellDbFileFilter FileCustomAudioStreamRefNode {
            get {
                return this.fileCustomAudioStreamRef;
            }
            set {
                this.fileCustomAudioStreamRef = value;
            }
        }
        
        /// <summary>
        /// Returns a fresh non-detached node that shares this node's Context; navigation children
        /// are not carried over.
        /// </summary>
        public override FilterExpression CreateNode() {
            return new VShellDbRootFilter() { Context = this.Context };
        }
        
        /// <summary>
        /// Same as CreateNode but also sets IsRoot, so both top-level and nested nodes use this one
        /// type.
        /// </summary>
        public override SearchNode CreateChild(bool isRoot) {
            return new VShellDbRootFilter() { IsRoot = isRoot, Context = this.Context };
        }
        
        /// <summary>
        /// Returns Entries when an open token is pending, or when any token is pending outside an
        /// open group; in every other state it returns the full operands list.
        /// </summary>
        public override ObservableCollection<FieldDescriptor> Grammar {
            get {
                if (((this.PendingOpenToken != null) 
                            || ((this.PendingToken != null) 
                            && (this.IsOpenGroup != true)))) {
                    return this.Entries;
                }
                return this.operands;
            }
        }
        
        /// <summary>
        /// Only the two navigation names return true; column names, "(" and "!" all return false.
        /// </summary>
        public override bool IsKnownOperator(string feature) {
            return ((feature == "DataProcApplicationRef.") 
                        || (feature == "FileCustomAudioStreamRef."));
        }
        
        /// <summary>
        /// Creates each navigation child detached on its first request and sets its RootNode to
        /// this node. Later calls with the same name return that same instance along with its
        /// state, and any other name gives null.
        /// </summary>
        public override FilterExpression FindOperator(string feature) {
            switch (feature) {
                case "DataProcApplicationRef.":
                    if ((this.DataProcApplicationRefNode == null)) {
                        this.DataProcApplicationRefNode = new ApplicationNode(true);
                        this.DataProcApplicationRefNode.RootNode = this;
                    }
                    return this.DataProcApplicationRefNode;
                case "FileCustomAudioStreamRef.":
                    if ((this.FileCustomAudioStreamRefNode == null)) {
                        this.FileCustomAudioStreamRefNode = new VShellDbFileFilter(true);
                        this.FileCustomAudioStreamRefNode.RootNode = this;
                    }
                    return this.FileCustomAudioStreamRefNode;
            }
            return null;
        }
        
        /// <summary>
        /// Compiles a navigation child when one exists, checking the application child first, so if
        /// both have been created the file child is not compiled.
        /// </summary>
        public override Expression CompileNode(Expression filter, Expression collection, bool fillText, out String StrRepresentation) {
            String dataProcApplicationRefText;
            String fileCustomAudioStreamRefText;
            if ((this.dataProcApplicationRef != null)) {
                // When a collection expression is given, it is moved to the same member as the
                // filter so the child works on the related object rather than on the record.
                if ((collection != null)) {
                    collection = System.Linq.Expressions.Expression.PropertyOrField(collection, "__1933373991");
                }
                // For a filter expression p, the child receives p.__1933373991 and returns its
                // expression, together with its own text through dataProcApplicationRefText.
                Expression dataProcApplicationRefExpr = this.dataProcApplicationRef.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(filter, "__1933373991"), collection, fillText, out dataProcApplicationRefText);
                // With fillText set, the child's text is wrapped by MemberAccessFmt together with
                // the localized navigation name; otherwise the text is empty.
                StrRepresentation = (fillText ? String.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("DataProcApplicationRef", null), dataProcApplicationRefText) : "");
                return dataProcApplicationRefExpr;
            }
            // Same steps as the application branch, but through member __1485211145 for both
            // filter and collection.
            if ((this.fileCustomAudioStreamRef != null)) {
                if ((collection != null)) {
                    collection = System.Linq.Expressions.Expression.PropertyOrField(collection, "__1485211145");
                }
                Expression fileCustomAudioStreamRefExpr = this.fileCustomAudioStreamRef.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(filter, "__1485211145"), collection, fillText, out fileCustomAudioStreamRefText);
                StrRepresentation = (fillText ? String.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("FileCustomAudioStreamRef", null), fileCustomAudioStreamRefText) : "");
                return fileCustomAudioStreamRefExpr;
            }
            // With no navigation child, the node compiles its First entry against the unchanged
            // filter and collection.
            return this.First.ToExpression(filter, collection, fillText, out StrRepresentation);
        }
    }
    
    /// <summary>
    /// Mirrors VShellDbRootFilter with the same keys, names, navigation entries and compile logic,
    /// but every column descriptor is bound to DataRecord3.
    /// </summary>
    public class VShellDbAltRootFilter : SearchNode {
        
        private ObservableCollection<FieldDescriptor> operands;
        
        private ApplicationNode dataProcApplicationRef = null;
        
        private VShellDbFileFilter fileCustomAudioStreamRef = null;
        
        protected Type entityType = null;
        
        public VShellDbAltRootFilter() : 
                this(false) {
        }
        
        /// <summary>
        /// Built in the same order as VShellDbRootFilter's constructor; detached again drops "("
        /// and "!" from both lists.
        /// </summary>
        public VShellDbAltRootFilter(bool detached) {
            this.operands = new ObservableCollection<FieldDescriptor>();
            this.entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord3);
            FieldDescriptor operand;
            FieldDescriptor2 applicationId = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord3), typeof(string), "__189434894", "ApplicationID", false, false);
            applicationId.ContainingNode = this;
            operand = new FieldDescriptor("__189434894", "ApplicationID", applicationId);
            this.operands.Add(operand);
            FieldDescriptor2 fileId = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord3), typeof(string), "__390303800", "FileID", false, false);
            fileId.ContainingNode = this;
            operand = new FieldDescriptor("__390303800", "FileID", fileId);
            this.operands.Add(operand);
            ComparisonNode assocWeight = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord3), typeof(Nullable<double>), "__1486825202", "AssocWeight", true, true, 
                    new ValueResolver(delegate (string _value_) {
                        double v;
                        if (double.TryParse(_value_, out v))
                            return v;
                        return null;
                    }));
            assocWeight.ContainingNode = this;
            operand = new FieldDescriptor("__1486825202", "AssocWeight", assocWeight);
            this.operands.Add(operand);
            FieldDescriptor2 cmdLineParameters = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord3), typeof(string), "__433524127", "CmdLineParameters", true, false);
            cmdLineParameters.ContainingNode = this;
            operand = new FieldDescriptor("__433524127", "CmdLineParameters", cmdLineParameters);
            this.operands.Add(operand);
            BoolColumnCriterion runAsAdmin = new BoolColumnCriterion(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord3), typeof(Nullable<bool>), "_889596124", "RunAsAdmin", true, true);
            runAsAdmin.ContainingNode = this;
            operand = new FieldDescriptor("_889596124", "RunAsAdmin", runAsAdmin);
            this.operands.Add(operand);
            // These navigation names must match the strings tested in IsKnownOperator,
            // FindOperator and CompileNode below.
            operand = new FieldDescriptor("_1020289040", "DataProcApplicationRef.", null);
            this.operands.Add(operand);
            operand = new FieldDescriptor("__993593943", "FileCustomAudioStreamRef.", null);
            this.operands.Add(operand);
            if ((detached != true)) {
                operand = new FieldDescriptor("", "(", null);
                operand.Description = "Sub-expression";
                this.operands.Add(operand);
            }
            if ((detached != true)) {
                operand = new FieldDescriptor("", "!", null);
                operand.Description = "Not";
                this.operands.Add(operand);
            }
            this.Entries = new ObservableCollection<FieldDescriptor>();
            if ((detached != true)) {
                operand = new FieldDescriptor("", "(", null);
                operand.Description = "Sub-expression";
                this.Entries.Add(operand);
            }
            this.IsDetached = detached;
        }
        
        protected ApplicationNode DataProcApplicationRefNode {
            get {
                return this.dataProcApplicationRef;
            }
            set {
                this.dataProcApplicationRef = value;
            }
        }
        
        protected VShellDbFileFilter FileCustomAudioStreamRefNode {
            get {
                return this.fileCustomAudioStreamRef;
            }
            set {
                this.fileCustomAudioStreamRef = value;
            }
        }
        
        public override FilterExpression CreateNode() {
            return new VShellDbAltRootFilter() { Context = this.Context };
        }
        
        public override SearchNode CreateChild(bool isRoot) {
            return new VShellDbAltRootFilter() { IsRoot = isRoot, Context = this.Context };
        }
        
        /// <summary>
        /// Uses the same pending-token rule as VShellDbRootFilter.Grammar to choose between Entries
        /// and operands.
        /// </summary>
        public override ObservableCollection<FieldDescriptor> Grammar {
            get {
                if (((this.PendingOpenToken != null) 
                            || ((this.PendingToken != null) 
                            && (this.IsOpenGroup != true)))) {
                    return this.Entries;
                }
                return this.operands;
            }
        }
        
        public override bool IsKnownOperator(string feature) {
            return ((feature == "DataProcApplicationRef.") 
                        || (feature == "FileCustomAudioStreamRef."));
        }
        
        /// <summary>
        /// Lazily creates detached children with RootNode set to this node and reuses them on
        /// repeat calls; unknown names return null.
        /// </summary>
        public override FilterExpression FindOperator(string feature) {
            switch (feature) {
                case "DataProcApplicationRef.":
                    if ((this.DataProcApplicationRefNode == null)) {
                        this.DataProcApplicationRefNode = new ApplicationNode(true);
                        this.DataProcApplicationRefNode.RootNode = this;
                    }
                    return this.DataProcApplicationRefNode;
                case "FileCustomAudioStreamRef.":
                    if ((this.FileCustomAudioStreamRefNode == null)) {
                        this.FileCustomAudioStreamRefNode = new VShellDbFileFilter(true);
                        this.FileCustomAudioStreamRefNode.RootNode = this;
                    }
                    return this.FileCustomAudioStreamRefNode;
            }
            return null;
        }
        
        /// <summary>
        /// The application child takes priority over the file child, and with neither present First
        /// is compiled.
        /// </summary>
        public override Expression CompileNode(Expression filter, Expression collection, bool fillText, out String StrRepresentation) {
            String dataProcApplicationRefText;
            String fileCustomAudioStreamRefText;
            if ((this.dataProcApplicationRef != null)) {
                if ((collection != null)) {
                    collection = System.Linq.Expressions.Expression.PropertyOrField(collection, "__1933373991");
                }
                Expression dataProcApplicationRefExpr = this.dataProcApplicationRef.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(filter, "__1933373991"), collection, fillText, out dataProcApplicationRefText);
                StrRepresentation = (fillText ? String.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("DataProcApplicationRef", null), dataProcApplicationRefText) : "");
                return dataProcApplicationRefExpr;
            }
            if ((this.fileCustomAudioStreamRef != null)) {
                if ((collection != null)) {
                    collection = System.Linq.Expressions.Expression.PropertyOrField(collection, "__1485211145");
                }
                Expression fileCustomAudioStreamRefExpr = this.fileCustomAudioStreamRef.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(filter, "__1485211145"), collection, fillText, out fileCustomAudioStreamRefText);
                StrRepresentation = (fillText ? String.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, QueryParser.GetResourceString("FileCustomAudioStreamRef", null), fileCustomAudioStreamRefText) : "");
                return fileCustomAudioStreamRefExpr;
            }
            return this.First.ToExpression(filter, collection, fillText, out StrRepresentation);
        }
    }
    
    /// <summary>
    /// File-level filter over FileEntry12 that reuses AudioCriteria's grammar and operator
    /// handling, placing its own FileID field ahead of the inherited entries.
    /// </summary>
    public class VShellDbFileFilter : AudioCriteria {
        
        private ObservableCollection<FieldDescriptor> operands;
        
        public VShellDbFileFilter() : 
                this(false) {
        }
        
        /// <summary>
        /// Always passes true to the base constructor whatever detached is; the detached argument
        /// controls only this class's own grouping tokens.
        /// </summary>
        public VShellDbFileFilter(bool detached) : 
                base(true) {
            this.operands = new ObservableCollection<FieldDescriptor>();
            // The base's record type is assigned after base construction and overrides whatever the base set.
            this.dataEntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12);
            FieldDescriptor operand;
            // FileID is added first so that any base entry with the same key is skipped by the
            // merge below.
            FieldDescriptor2 fileId = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12), typeof(string), "__390303800", "FileID", false, false);
            fileId.ContainingNode = this;
            operand = new FieldDescriptor("__390303800", "FileID", fileId);
            this.operands.Add(operand);
            // base.Grammar reads AudioCriteria's implementation, not the override below. Entries
            // are copied in order, skipping any whose Key is already present, so if the base holds
            // several entries sharing a key, such as an empty one, only the first is kept. The
            // tokens added afterwards are not checked against the copied entries.
            foreach (FieldDescriptor pp in base.Grammar) {
                if ((this.operands.Where(p => (p.Key == pp.Key)).Count() == 0)) {
                    this.operands.Add(pp);
                }
            }
            if ((detached != true)) {
                operand = new FieldDescriptor("", "(", null);
                operand.Description = "Sub-expression";
                this.operands.Add(operand);
            }
            if ((detached != true)) {
                operand = new FieldDescriptor("", "!", null);
                operand.Description = "Not";
                this.operands.Add(operand);
            }
            // Entries gets only the sub-expression token, and only when the node is not detached.
            this.Entries = new ObservableCollection<FieldDescriptor>();
            if ((detached != true)) {
                operand = new FieldDescriptor("", "(", null);
                operand.Description = "Sub-expression";
                this.Entries.Add(operand);
            }
            this.IsDetached = detached;
        }
        
        public override FilterExpression CreateNode() {
            return new VShellDbFileFilter() { Context = this.Context };
        }
        
        public override SearchNode CreateChild(bool isRoot) {
            return new VShellDbFileFilter() { IsRoot = isRoot, Context = this.Context };
        }
        
        /// <summary>
        /// Uses the same selection rule as the root filters, but operands here already includes the
        /// merged base entries.
        /// </summary>
        public override ObservableCollection<FieldDescriptor> Grammar {
            get {
                if (((this.PendingOpenToken != null) 
                            || ((this.PendingToken != null) 
                            && (this.IsOpenGroup != true)))) {
                    return this.Entries;
                }
                return this.operands;
            }
        }
        
        /// <summary>
        /// Accepts exactly the names AudioCriteria accepts; this class adds no navigation of its
        /// own.
        /// </summary>
        public override bool IsKnownOperator(string feature) {
            return base.IsKnownOperator(feature);
        }
        
        /// <summary>
        /// Lookup, and any child creation, is left entirely to AudioCriteria.
        /// </summary>
        public override FilterExpression FindOperator(string feature) {
            return base.FindOperator(feature);
        }
    }
    
    /// <summary>
    /// Minimal search node offering only the FileID field of AudioEntity, plus grouping and
    /// negation tokens unless detached.
    /// </summary>
    public class VShellDbFileIdRoot : SearchNode {
        
        private ObservableCollection<FieldDescriptor> operands;
        
        protected Type entityType = null;
        
        public VShellDbFileIdRoot() : 
                this(false) {
        }
        
        /// <summary>
        /// Only one field is registered, so the grammar of a detached node holds FileID alone.
        /// </summary>
        public VShellDbFileIdRoot(bool detached) {
            this.operands = new ObservableCollection<FieldDescriptor>();
            FieldDescriptor operand;
            FieldDescriptor2 fileId = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity), typeof(string), "__390303800", "FileID", false, false);
            fileId.ContainingNode = this;
            operand = new FieldDescriptor("__390303800", "FileID", fileId);
            this.operands.Add(operand);
            if ((detached != true)) {
                operand = new FieldDescriptor("", "(", null);
                operand.Description = "Sub-expression";
                this.operands.Add(operand);
            }
            if ((detached != true)) {
                operand = new FieldDescriptor("", "!", null);
                operand.Description = "Not";
                this.operands.Add(operand);
            }
            this.Entries = new ObservableCollection<FieldDescriptor>();
            if ((detached != true)) {
                operand = new FieldDescriptor("", "(", null);
                operand.Description = "Sub-expression";
                this.Entries.Add(operand);
            }
            this.IsDetached = detached;
        }
        
        /// <summary>
        /// Returns a non-detached copy that shares this node's Context.
        /// </summary>
        public override FilterExpression CreateNode() {
            return new VShellDbFileIdRoot() { Context = this.Context };
        }
        
        public override SearchNode CreateChild(bool isRoot) {
            return new VShellDbFileIdRoot() { IsRoot = isRoot, Context = this.Context };
        }
        
        /// <summary>
        /// Same pending-token rule as the other nodes; on a detached node Entries is empty.
        /// </summary>
        public override ObservableCollection<FieldDescriptor> Grammar {
            get {
                if (((this.PendingOpenToken != null) 
                            || ((this.PendingToken != null) 
                            && (this.IsOpenGroup != true)))) {
                    return this.Entries;
                }
                return this.operands;
            }
        }
        
        /// <summary>
        /// No navigation entries exist, so every name is rejected.
        /// </summary>
        public override bool IsKnownOperator(string feature) {
            return false;
        }
        
        /// <summary>
        /// Always null, which matches IsKnownOperator never accepting a name.
        /// </summary>
        public override FilterExpression FindOperator(string feature) {
            return null;
        }
    }
}
