/*
 * Builds autocomplete grammars and compiles filter expressions for four kinds of records:
 * application entries, applications, application data and categories. Each node's constructor
 * fills a list of suggestable items: plain field descriptors, one reference token ending in a dot,
 * and the "(" and "!" entries unless the node is detached. Grammar picks either that full list or
 * a reduced Entries list, depending on the parser's pending-token state. FindOperator lazily
 * creates and caches a detached child node for the reference token. CompileNode then either steps
 * through that child's member or hands the work to First.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Linq.Expressions;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Collections.ObjectModel;
    
    
    /// <summary>
    /// Search node for application entry records. Its fields are AppEntryID, EntryDisplayName and
    /// EntryName, with EntryName limited to fixed choices. It can also step into a context filter
    /// through "ApplContextRef.".
    /// </summary>
    public class ApplicationEntryNode : SearchNode {
        
        /// <summary>
        /// Full suggestion list built once by the constructor. Grammar returns it whenever no token
        /// is pending.
        /// </summary>
        private ObservableCollection<FieldDescriptor> grammarItems;
        
        public ApplicationEntryNode() : 
                this(false) {
        }
        
        /// <summary>
        /// Child filter for the "ApplContextRef." token. It stays null until FindOperator first
        /// sees that token. Once it is set, CompileNode takes the member-access branch.
        /// </summary>
        private ContextFilter contextFilter = null;

        /// <summary>
        /// Record type picked at construction from FileSystemSyncView.IsInitialized. It is
        /// protected, so derived nodes can read it.
        /// </summary>
        protected System.Type entityType = null;
        
        /// <summary>
        /// A detached node, such as one created by FindOperator, gets no "(" or "!" items and an
        /// empty Entries list. A normal node gets both items in its grammar, and "(" in Entries.
        /// Items are added in a fixed order, and that order is the order the suggestion list shows.
        /// </summary>
        public ApplicationEntryNode(bool detached) {
            this.grammarItems = new ObservableCollection<FieldDescriptor>();
            // FileSystemSyncView.IsInitialized is read again before each descriptor below. This
            // keeps every descriptor on the same record type as entityType, as long as the flag
            // does not change while the constructor runs.
            if( FileSystemSyncView.IsInitialized)
                this.entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryRecord);
            else
                this.entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord);
            FieldDescriptor item;
            FieldDescriptor2 descriptor;

            // Each plain field is described twice. A FieldDescriptor2 ties the record type, value
            // type, key and display name together, and is owned by this node through
            // ContainingNode. A FieldDescriptor wraps it as a grammar item under the same key and
            // name.
            if( FileSystemSyncView.IsInitialized)
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryRecord), typeof(string), @"_1302352103", @"AppEntryID", false, false);
            else
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord), typeof(string), @"_1302352103", @"AppEntryID", false, false);

            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"_1302352103", @"AppEntryID", descriptor);
            this.grammarItems.Add(item);

            if( FileSystemSyncView.IsInitialized)
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryRecord), typeof(string), @"_854037631", @"EntryDisplayName", false, false);
            else
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord), typeof(string), @"_854037631", @"EntryDisplayName", false, false);

            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"_854037631", @"EntryDisplayName", descriptor);
            this.grammarItems.Add(item);
            
            // EntryName is built as a ValueCriterion rather than a plain descriptor, so that it
            // carries a fixed list of allowed string values.
            GarreLix.FileSystem.UI.FileSystemVShellDB.ValueCriterion<string> criterion;

            // Both branches pass identical arguments except the record type. Changing the choices
            // or flags means editing both branches.
            if( FileSystemSyncView.IsInitialized) {
                System.Type recordType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryRecord);
                System.Type valueType = typeof(string);
                string fieldKey = @"__1930203297";
                string fieldName = @"EntryName";
                bool firstFlag = false;
                bool secondFlag = false;
                // Exactly two allowed values are passed. Adding a value means growing the array
                // size in both branches.
                string[] choices = new string[2];
                choices[0] = @"AppData";
                choices[1] = @"LocalAppData";
                criterion = new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueCriterion<string>(recordType, valueType, fieldKey, fieldName, firstFlag, secondFlag, choices, true);
            }
            else {
                System.Type recordType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord);
                System.Type valueType = typeof(string);
                string fieldKey = @"__1930203297";
                string fieldName = @"EntryName";
                bool firstFlag = false;
                bool secondFlag = false;
                string[] choices = new string[2];
                choices[0] = @"AppData";
                choices[1] = @"LocalAppData";
                criterion = new GarreLix.FileSystem.UI.FileSystemVShellDB.ValueCriterion<string>(recordType, valueType, fieldKey, fieldName, firstFlag, secondFlag, choices, true);
            }
            // The criterion also wraps an ordinary descriptor for the same key and name, built for
            // the same record type chosen above.
            if( FileSystemSyncView.IsInitialized)
                criterion.Wrapped = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryRecord), typeof(string), @"__1930203297", @"EntryName", false, false);
            else
                criterion.Wrapped = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntryLegacyRecord), typeof(string), @"__1930203297", @"EntryName", false, false);

            (criterion).ContainingNode = this;
            item = new FieldDescriptor(@"__1930203297", @"EntryName", criterion);
            this.grammarItems.Add(item);

            // The reference token is listed with a null descriptor. It is not a field, so the
            // parser resolves it through IsKnownOperator and FindOperator instead.
            item = new FieldDescriptor(@"_832691853", @"ApplContextRef.", null);
            this.grammarItems.Add(item);
            // "(" and "!" use an empty key. They are offered only on non-detached nodes, so a
            // detached reference child cannot open groups or negate.
            if ((detached != true)) {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                this.grammarItems.Add(item);
            }
            if ((detached != true)) {
                item = new FieldDescriptor("", "!", null);
                item.Description = "Not";
                this.grammarItems.Add(item);
            }
            // Trace of the condition below. When detached is false, (detached != true) is true,
            // true == false is false, and false == false is true, so "(" is added. When detached
            // is true, the result is false and Entries stays empty.
            this.Entries = new ObservableCollection<FieldDescriptor>();
            if ((Convert.ToBoolean(((detached != true)) == false) == false)) {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                this.Entries.Add(item);
            }
            // IsDetached is set last, after both lists are built from the constructor argument.
            this.IsDetached = detached;
        }
        
        protected ContextFilter ApplContextReference {
            get {
                return this.contextFilter;
            }
            set {
                this.contextFilter = value;
            }
        }
        
        /// <summary>
        /// Returns a fresh, non-detached node that shares only Context. The cached reference child
        /// and any parser state are not carried over.
        /// </summary>
        public override FilterExpression CreateNode() {
            return new ApplicationEntryNode() { Context = this.Context };
        }
        
        /// <summary>
        /// Same as CreateNode, but also sets IsRoot from the caller.
        /// </summary>
        public override SearchNode CreateChild(bool isRoot) {
            return new ApplicationEntryNode() { IsRoot = isRoot, Context = this.Context };
        }
        
        /// <summary>
        /// Offers the reduced Entries list while an open token is pending, or while any token is
        /// pending outside an open group. Otherwise it offers every field. For a detached node the
        /// reduced list is empty, so nothing is suggested in those states.
        /// </summary>
        public override ObservableCollection<FieldDescriptor> Grammar {
            get {
                if (((this.PendingOpenToken != null) 
                            || ((this.PendingToken != null) 
                            && (this.IsOpenGroup != true)))) {
                    return this.Entries;
                }
                else {
                    return this.grammarItems;
                }
            }
        }
        
        /// <summary>
        /// Matches by exact string comparison, including the trailing dot. "ApplContextRef" without
        /// the dot is not an operator here.
        /// </summary>
        public override bool IsKnownOperator(string token) {
            return (token == "ApplContextRef.");
        }
        
        /// <summary>
        /// Returns the cached child filter for "ApplContextRef.". Any other token, including null,
        /// gives null. The comparison is ordinal and case-sensitive.
        /// </summary>
        public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FindOperator(string token) {
            string name = token;
            if ((name != null)) {
                if (string.Equals(name, @"ApplContextRef.")) {
                    // The first call creates a detached ContextFilter and points its RootNode back
                    // to this node. Later calls return the same instance, so repeated use of the
                    // token edits one shared child.
                    if ((this.ApplContextReference == null)) {
                        this.ApplContextReference = new ContextFilter(true);
                        this.ApplContextReference.RootNode = this;
                    }
                    return this.ApplContextReference;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Builds the LINQ expression for this node. When a context child exists, both target and
        /// parameter are moved onto one member and compiled by that child. Otherwise First compiles
        /// against the unchanged target.
        /// </summary>
        public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression target, System.Linq.Expressions.Expression parameter, bool describe, out string description) {
            // Only FindOperator sets this field in this class. So once the token has been
            // resolved, every later compile takes this branch, and First is not consulted.
            if ((this.contextFilter != null)) {
                // A null parameter is passed on as null rather than given a member access. Only a
                // non-null parameter is moved onto the member.
                if ((parameter != null)) {
                    parameter = System.Linq.Expressions.Expression.PropertyOrField(parameter, "_963606457");
                }
                string subDescription;
                // The member is looked up by name on target's runtime-known type through
                // PropertyOrField. That call throws if the type has no such property or field.
                System.Linq.Expressions.Expression result = this.contextFilter.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(target, "_963606457"), parameter, describe, out subDescription);
                // The description is produced only when describe is true. It fills MemberAccessFmt
                // with the localized reference name and the child's text. Otherwise it is an empty
                // string.
                description = (Convert.ToBoolean(describe) ? String.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("ApplContextRef", null), subDescription) : "");
                return result;
            }
            else {
                // Without a resolved reference, the whole result and description come from First.
                return First.ToExpression(target, parameter, describe, out description);
            }
        }
    }
    
    /// <summary>
    /// Search node for application records. It has six string fields and can step into executable
    /// criteria through "FileExecutableRef.". Unlike the entry and category nodes, it always uses
    /// ApplicationRecord, whatever FileSystemSyncView reports.
    /// </summary>
    public class ApplicationNode : SearchNode {
        
        private ObservableCollection<FieldDescriptor> grammarItems;
        
        public ApplicationNode() : 
                this(false) {
        }
        
        /// <summary>
        /// Cached child for "FileExecutableRef.", created only by FindOperator. While it is
        /// non-null, CompileNode compiles through it instead of First.
        /// </summary>
        private ExecutableCriteria executableReference = null;

        protected System.Type entityType = null;
        
        /// <summary>
        /// Builds six plain field items in a fixed order, then the reference token. It adds "(" and
        /// "!" only when not detached. AppEdition and AppVersion are the only fields here whose
        /// fifth FieldDescriptor2 argument is true.
        /// </summary>
        public ApplicationNode(bool detached) {
            this.grammarItems = new ObservableCollection<FieldDescriptor>();
            this.entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord);
            FieldDescriptor item;
            FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord), typeof(string), @"__2074010347", @"ApplID", false, false);
            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"__2074010347", @"ApplID", descriptor);
            this.grammarItems.Add(item);

            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord), typeof(string), @"_795657202", @"ApplPath", false, false);
            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"_795657202", @"ApplPath", descriptor);
            this.grammarItems.Add(item);

            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord), typeof(string), @"_247287060", @"DataAppName", false, false);
            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"_247287060", @"DataAppName", descriptor);
            this.grammarItems.Add(item);

            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord), typeof(string), @"_421478588", @"FileExtSet", false, false);
            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"_421478588", @"FileExtSet", descriptor);
            this.grammarItems.Add(item);

            // The fifth argument is true here and for AppVersion, but false for the four fields
            // above.
            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord), typeof(string), @"_611387507", @"AppEdition", true, false);
            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"_611387507", @"AppEdition", descriptor);
            this.grammarItems.Add(item);

            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord), typeof(string), @"__1507389540", @"AppVersion", true, false);
            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"__1507389540", @"AppVersion", descriptor);
            this.grammarItems.Add(item);

            // The reference token has a null descriptor, so it is resolved through FindOperator
            // rather than as a field.
            item = new FieldDescriptor(@"__264575630", @"FileExecutableRef.", null);
            this.grammarItems.Add(item);
            if ((detached != true)) {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                this.grammarItems.Add(item);
            }
            if ((detached != true)) {
                item = new FieldDescriptor("", "!", null);
                item.Description = "Not";
                this.grammarItems.Add(item);
            }
            this.Entries = new ObservableCollection<FieldDescriptor>();
            // The condition reduces to "not detached". With detached false the expression
            // evaluates true and "(" is added. With detached true, Entries stays empty.
            if ((Convert.ToBoolean(((detached != true)) == false) == false)) {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                this.Entries.Add(item);
            }
            this.IsDetached = detached;
        }
        
        protected ExecutableCriteria FileExecutableReference {
            get {
                return this.executableReference;
            }
            set {
                this.executableReference = value;
            }
        }
        
        /// <summary>
        /// Creates a non-detached node that copies only Context. Any cached executable child is
        /// left behind.
        /// </summary>
        public override FilterExpression CreateNode() {
            return new ApplicationNode() { Context = this.Context };
        }
        
        public override SearchNode CreateChild(bool isRoot) {
            return new ApplicationNode() { IsRoot = isRoot, Context = this.Context };
        }
        
        /// <summary>
        /// Offers Entries instead of the full list while an open token is pending, or while a token
        /// is pending outside an open group.
        /// </summary>
        public override ObservableCollection<FieldDescriptor> Grammar {
            get {
                if (((this.PendingOpenToken != null) 
                            || ((this.PendingToken != null) 
                            && (this.IsOpenGroup != true)))) {
                    return this.Entries;
                }
                else {
                    return this.grammarItems;
                }
            }
        }
        
        /// <summary>
        /// Exact, case-sensitive match of the dotted token only.
        /// </summary>
        public override bool IsKnownOperator(string token) {
            return (token == "FileExecutableRef.");
        }
        
        /// <summary>
        /// The first matching call creates a detached ExecutableCriteria whose RootNode is this
        /// node, and caches it. Later calls return that same instance. Null or unmatched tokens
        /// give null.
        /// </summary>
        public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FindOperator(string token) {
            string name = token;
            if ((name != null)) {
                if (string.Equals(name, @"FileExecutableRef.")) {
                    if ((this.FileExecutableReference == null)) {
                        this.FileExecutableReference = new ExecutableCriteria(true);
                        this.FileExecutableReference.RootNode = this;
                    }
                    return this.FileExecutableReference;
                }
            }
            return null;
        }
        
        /// <summary>
        /// When the executable child exists, the target is moved onto that member and the child
        /// compiles it. The parameter is moved too, but only when it is non-null. Otherwise First
        /// compiles the unchanged target.
        /// </summary>
        public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression target, System.Linq.Expressions.Expression parameter, bool describe, out string description) {
            if ((this.executableReference != null)) {
                if ((parameter != null)) {
                    parameter = System.Linq.Expressions.Expression.PropertyOrField(parameter, "_1379721780");
                }
                string subDescription;
                System.Linq.Expressions.Expression result = this.executableReference.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(target, "_1379721780"), parameter, describe, out subDescription);
                // The description is filled only when describe is true. It formats the localized
                // reference name with the child's description, and is an empty string otherwise.
                description = (Convert.ToBoolean(describe) ? String.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("FileExecutableRef", null), subDescription) : "");
                return result;
            }
            else {
                return First.ToExpression(target, parameter, describe, out description);
            }
        }
    }
    
    /// <summary>
    /// Search node with the same six field keys, display names and "FileExecutableRef." token as
    /// ApplicationNode, but bound to FileRecord8. Expressions built here therefore read members
    /// from that record type.
    /// </summary>
    public class ApplicationDataNode : SearchNode {
        
        private ObservableCollection<FieldDescriptor> grammarItems;
        
        public ApplicationDataNode() : 
                this(false) {
        }
        
        /// <summary>
        /// Lazily created executable child. Once FindOperator creates it, CompileNode always
        /// compiles through it.
        /// </summary>
        private ExecutableCriteria executableReference = null;

        protected System.Type entityType = null;
        
        /// <summary>
        /// The field and token list matches ApplicationNode item for item. Keeping the two nodes
        /// consistent means editing both constructors.
        /// </summary>
        public ApplicationDataNode(bool detached) {
            this.grammarItems = new ObservableCollection<FieldDescriptor>();
            this.entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8);
            FieldDescriptor item;
            FieldDescriptor2 descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8), typeof(string), @"__2074010347", @"ApplID", false, false);
            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"__2074010347", @"ApplID", descriptor);
            this.grammarItems.Add(item);

            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8), typeof(string), @"_795657202", @"ApplPath", false, false);
            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"_795657202", @"ApplPath", descriptor);
            this.grammarItems.Add(item);

            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8), typeof(string), @"_247287060", @"DataAppName", false, false);
            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"_247287060", @"DataAppName", descriptor);
            this.grammarItems.Add(item);

            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8), typeof(string), @"_421478588", @"FileExtSet", false, false);
            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"_421478588", @"FileExtSet", descriptor);
            this.grammarItems.Add(item);

            // As in ApplicationNode, AppEdition and AppVersion pass true as the fifth argument.
            // The other fields pass false.
            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8), typeof(string), @"_611387507", @"AppEdition", true, false);
            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"_611387507", @"AppEdition", descriptor);
            this.grammarItems.Add(item);

            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord8), typeof(string), @"__1507389540", @"AppVersion", true, false);
            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"__1507389540", @"AppVersion", descriptor);
            this.grammarItems.Add(item);

            item = new FieldDescriptor(@"__264575630", @"FileExecutableRef.", null);
            this.grammarItems.Add(item);
            if ((detached != true)) {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                this.grammarItems.Add(item);
            }
            if ((detached != true)) {
                item = new FieldDescriptor("", "!", null);
                item.Description = "Not";
                this.grammarItems.Add(item);
            }
            this.Entries = new ObservableCollection<FieldDescriptor>();
            // Evaluates true only when detached is false. A detached node therefore has an empty
            // Entries list.
            if ((Convert.ToBoolean(((detached != true)) == false) == false)) {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                this.Entries.Add(item);
            }
            this.IsDetached = detached;
        }
        
        protected ExecutableCriteria FileExecutableReference {
            get {
                return this.executableReference;
            }
            set {
                this.executableReference = value;
            }
        }
        
        /// <summary>
        /// Returns a fresh, non-detached ApplicationDataNode that shares Context only.
        /// </summary>
        public override FilterExpression CreateNode() {
            return new ApplicationDataNode() { Context = this.Context };
        }
        
        public override SearchNode CreateChild(bool isRoot) {
            return new ApplicationDataNode() { IsRoot = isRoot, Context = this.Context };
        }
        
        /// <summary>
        /// A pending open token, or a pending token outside an open group, switches suggestions to
        /// the reduced Entries list.
        /// </summary>
        public override ObservableCollection<FieldDescriptor> Grammar {
            get {
                if (((this.PendingOpenToken != null) 
                            || ((this.PendingToken != null) 
                            && (this.IsOpenGroup != true)))) {
                    return this.Entries;
                }
                else {
                    return this.grammarItems;
                }
            }
        }
        
        public override bool IsKnownOperator(string token) {
            return (token == "FileExecutableRef.");
        }
        
        /// <summary>
        /// Returns one cached detached ExecutableCriteria for the exact token "FileExecutableRef.",
        /// creating it on first use. Any other input gives null.
        /// </summary>
        public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FindOperator(string token) {
            string name = token;
            if ((name != null)) {
                if (string.Equals(name, @"FileExecutableRef.")) {
                    if ((this.FileExecutableReference == null)) {
                        this.FileExecutableReference = new ExecutableCriteria(true);
                        this.FileExecutableReference.RootNode = this;
                    }
                    return this.FileExecutableReference;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Compiles through the executable child's member when that child exists, and through First
        /// otherwise. With describe false, description is an empty string on the child branch.
        /// </summary>
        public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression target, System.Linq.Expressions.Expression parameter, bool describe, out string description) {
            if ((this.executableReference != null)) {
                if ((parameter != null)) {
                    parameter = System.Linq.Expressions.Expression.PropertyOrField(parameter, "_1379721780");
                }
                string subDescription;
                System.Linq.Expressions.Expression result = this.executableReference.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(target, "_1379721780"), parameter, describe, out subDescription);
                description = (Convert.ToBoolean(describe) ? String.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("FileExecutableRef", null), subDescription) : "");
                return result;
            }
            else {
                return First.ToExpression(target, parameter, describe, out description);
            }
        }
    }
    
    /// <summary>
    /// Search node for category records that can reference another category. Resolving "UpperRef."
    /// creates a nested CategoryNode, so the reference can be chained level by level.
    /// </summary>
    public class CategoryNode : SearchNode {
        
        private ObservableCollection<FieldDescriptor> grammarItems;
        
        public CategoryNode() : 
                this(false) {
        }
        
        /// <summary>
        /// Parent-category child node, created on demand by FindOperator. Each level of "UpperRef."
        /// chaining owns its own cached instance.
        /// </summary>
        private CategoryNode upperReference = null;

        protected System.Type entityType = null;
        
        /// <summary>
        /// Builds three plain category fields, the "UpperRef." token, and a property item whose
        /// value type is the category record type itself. It adds "(" and "!" unless detached. The
        /// record type again follows FileSystemSyncView.IsInitialized.
        /// </summary>
        public CategoryNode(bool detached) {
            this.grammarItems = new ObservableCollection<FieldDescriptor>();
            if( FileSystemSyncView.IsInitialized)
                this.entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryRecord);
            else
                this.entityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord);
            FieldDescriptor item;
            FieldDescriptor2 descriptor;

            if( FileSystemSyncView.IsInitialized)
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryRecord), typeof(string), @"__190550969", @"CategoryID", false, false);
            else
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord), typeof(string), @"__190550969", @"CategoryID", false, false);

            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"__190550969", @"CategoryID", descriptor);
            this.grammarItems.Add(item);

            if( FileSystemSyncView.IsInitialized)
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryRecord), typeof(string), @"__1953985417", @"CategName", false, false);
            else
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord), typeof(string), @"__1953985417", @"CategName", false, false);

            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"__1953985417", @"CategName", descriptor);
            this.grammarItems.Add(item);

            // CategDisplay is the only category field whose fifth FieldDescriptor2 argument is
            // true.
            if( FileSystemSyncView.IsInitialized)
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryRecord), typeof(string), @"__343819060", @"CategDisplay", true, false);
            else
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord), typeof(string), @"__343819060", @"CategDisplay", true, false);

            (descriptor).ContainingNode = this;
            item = new FieldDescriptor(@"__343819060", @"CategDisplay", descriptor);
            this.grammarItems.Add(item);

            // The dotted token item has a null descriptor and is resolved through FindOperator.
            // The undotted "UpperRef" item added next is a separate grammar entry with its own
            // key.
            item = new FieldDescriptor(@"__1728964060", @"UpperRef.", null);
            this.grammarItems.Add(item);
            GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression upperExpression;

            // Both the owning type and the value type are the same record type, because the
            // property points from one category to another.
            if( FileSystemSyncView.IsInitialized)
                upperExpression = new PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryRecord), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryRecord), @"_1243042837", @"UpperRef", true, false);
            else
                upperExpression = new PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.CategoryLegacyRecord), @"_1243042837", @"UpperRef", true, false);

            (upperExpression).ContainingNode = this;
            item = new FieldDescriptor(@"_1243042837", @"UpperRef", upperExpression);
            this.grammarItems.Add(item);
            if ((detached != true)) {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                this.grammarItems.Add(item);
            }
            if ((detached != true)) {
                item = new FieldDescriptor("", "!", null);
                item.Description = "Not";
                this.grammarItems.Add(item);
            }
            this.Entries = new ObservableCollection<FieldDescriptor>();
            // Trace: detached false gives (true == false) == false, which is true, so "(" is
            // added. Detached true leaves Entries empty.
            if ((Convert.ToBoolean(((detached != true)) == false) == false)) {
                item = new FieldDescriptor("", "(", null);
                item.Description = "Sub-expression";
                this.Entries.Add(item);
            }
            this.IsDetached = detached;
        }
        
        protected CategoryNode UpperReference {
            get {
                return this.upperReference;
            }
            set {
                this.upperReference = value;
            }
        }
        
        /// <summary>
        /// Returns a non-detached CategoryNode that shares Context but has no upper reference.
        /// </summary>
        public override FilterExpression CreateNode() {
            return new CategoryNode() { Context = this.Context };
        }
        
        public override SearchNode CreateChild(bool isRoot) {
            return new CategoryNode() { IsRoot = isRoot, Context = this.Context };
        }
        
        /// <summary>
        /// The reduced Entries list is used while a token is pending, except for a non-open token
        /// inside an open group. In every other state the full field list is used.
        /// </summary>
        public override ObservableCollection<FieldDescriptor> Grammar {
            get {
                if (((this.PendingOpenToken != null) 
                            || ((this.PendingToken != null) 
                            && (this.IsOpenGroup != true)))) {
                    return this.Entries;
                }
                else {
                    return this.grammarItems;
                }
            }
        }
        
        /// <summary>
        /// Only the dotted form "UpperRef." counts as an operator. The undotted "UpperRef" grammar
        /// item does not match.
        /// </summary>
        public override bool IsKnownOperator(string token) {
            return (token == "UpperRef.");
        }
        
        /// <summary>
        /// The first call creates a detached CategoryNode for the parent and sets its RootNode to
        /// this node. Later calls reuse it. Because the child is itself a CategoryNode, its own
        /// FindOperator can create a further level.
        /// </summary>
        public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FindOperator(string token) {
            string name = token;
            if ((name != null)) {
                if (string.Equals(name, @"UpperRef.")) {
                    if ((this.UpperReference == null)) {
                        // Passing true gives the parent node no "(" or "!" items and an empty
                        // Entries list.
                        this.UpperReference = new CategoryNode(true);
                        this.UpperReference.RootNode = this;
                    }
                    return this.UpperReference;
                }
            }
            return null;
        }
        
        /// <summary>
        /// When a parent node exists, the target is moved onto that member, and so is the parameter
        /// if it is non-null. The parent then compiles the result, which may recurse through
        /// further levels. Otherwise First compiles the unchanged target.
        /// </summary>
        public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression target, System.Linq.Expressions.Expression parameter, bool describe, out string description) {
            if ((this.upperReference != null)) {
                if ((parameter != null)) {
                    parameter = System.Linq.Expressions.Expression.PropertyOrField(parameter, "_1243042837");
                }
                string subDescription;
                System.Linq.Expressions.Expression result = this.upperReference.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(target, "_1243042837"), parameter, describe, out subDescription);
                // With describe true, each level wraps its parent's text in MemberAccessFmt. Two
                // chained levels therefore yield the format applied twice around the innermost
                // description.
                description = (Convert.ToBoolean(describe) ? String.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("UpperRef", null), subDescription) : "");
                return result;
            }
            else {
                // Without a resolved parent reference, this node's own result comes entirely from
                // First.
                return First.ToExpression(target, parameter, describe, out description);
            }
        }
    }
}
