/*
 * Builds the root filter node for file records and the completion grammar it offers. The
 * constructor fills fullGrammar with descriptors for three record columns: a string key, a
 * boolean, and a string column with the fixed choices None, Compressed and Encrypted that still
 * accepts other values. It also adds two reference operators and, unless the node is detached, the
 * "(" and "!" group entries. The record type for every column is FileRecordV2 when
 * FileSystemSyncView.IsInitialized is set and FileRecord27 otherwise. FindOperator creates one
 * child per reference operator on first use and keeps it, and CompileNode compiles through
 * whichever child exists, falling back to First.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.ObjectModel;
    using System.Data.Linq.Mapping;
    using System.Windows;
    using System.Windows.Controls;


    public class FileSystemFilterRoot : SearchNode
    {

        /// <summary>
        /// The parameterless form builds a non-detached node, so nodes from CreateNode and
        /// CreateChild always carry the "(" and "!" entries.
        /// </summary>
        public FileSystemFilterRoot()
            : this(false)
        {
        }


        /// <summary>
        /// Each child stays null until FindOperator is first asked for its operator name, and is
        /// reused on later lookups; CompileNode uses a non-null child as the sign that the
        /// reference was entered.
        /// </summary>
        private AccountQueryNode accessAccountChild = null;
        private KeyGroupFilter securityDomainChild = null;
        protected Type ClrType = null;


        public FileSystemFilterRoot(bool detached)
        {
            // The list must exist before the column descriptors below are added to it.
            this.fullGrammar = new ObservableCollection<FieldDescriptor>();

            // IsInitialized is read again for each descriptor, so all columns use the same record
            // type as ClrType only while the flag stays unchanged during construction.
            if (FileSystemSyncView.IsInitialized)
                ClrType = typeof(Data.FileSystemVShellDB.FileRecordV2);
            else
                ClrType = typeof(Data.FileSystemVShellDB.FileRecord27);


            FieldDescriptor item;
            FieldDescriptor2 idField;

            if (FileSystemSyncView.IsInitialized)
                idField = new FieldDescriptor2(typeof(Data.FileSystemVShellDB.FileRecordV2), typeof(string), "__661386167", "AssocID", false, false);
            else
                idField = new FieldDescriptor2(typeof(Data.FileSystemVShellDB.FileRecord27), typeof(string), "__661386167", "AssocID", false, false);

            idField.ContainingNode = this;
            item = new FieldDescriptor("__661386167", "AssocID", idField);

            this.fullGrammar.Add(item);
            BoolColumnCriterion availableField;

            if (FileSystemSyncView.IsInitialized)
                availableField = new BoolColumnCriterion(typeof(Data.FileSystemVShellDB.FileRecordV2), typeof(bool), "__1970626025", "Available", false, false);
            else

                availableField = new BoolColumnCriterion(typeof(Data.FileSystemVShellDB.FileRecord27), typeof(bool), "__1970626025", "Available", false, false);

            availableField.ContainingNode = this;
            item = new FieldDescriptor("__1970626025", "Available", availableField);

            this.fullGrammar.Add(item);
            ValueCriterion<string> encodingField;

            // isKey is true and allowFreeValue is true, so the criterion is not strict: text
            // matching none of the three choices goes on to Wrapped instead of failing.
            if (FileSystemSyncView.IsInitialized)
                encodingField =
                    new ValueCriterion<string>(

                        typeof(Data.FileSystemVShellDB.FileRecordV2),

                        typeof(string),

                        "_1499394777",
                        "EncodingType",

                        true, false,

                        new string[] {
						"None", "Compressed", "Encrypted"
						},

                        true
                    );
            else

                encodingField =
                    new ValueCriterion<string>(

                        typeof(Data.FileSystemVShellDB.FileRecord27),

                        typeof(string),

                        "_1499394777",
                        "EncodingType",

                        true, false,

                        new string[] {
						"None", "Compressed", "Encrypted"
						},

                        true
                    );
            // Wrapped is required because ValueCriterion forwards its modes, brushes, Context and
            // Items to it; setting ContainingNode afterwards also pushes this root down to
            // Wrapped.
            if (FileSystemSyncView.IsInitialized)
                encodingField.Wrapped = new FieldDescriptor2(typeof(Data.FileSystemVShellDB.FileRecordV2), typeof(string), "_1499394777", "EncodingType", true, false);
            else
                encodingField.Wrapped = new FieldDescriptor2(typeof(Data.FileSystemVShellDB.FileRecord27), typeof(string), "_1499394777", "EncodingType", true, false);

            encodingField.ContainingNode = this;
            item = new FieldDescriptor("_1499394777", "EncodingType", encodingField);

            this.fullGrammar.Add(item);
            // Operator entries carry no field meta; their names must match the strings in
            // IsKnownOperator and FindOperator exactly, trailing dot included.
            item = new FieldDescriptor("__1300807312", "AccessAccountRef.", null);

            this.fullGrammar.Add(item);
            item = new FieldDescriptor("__665001049", "SecurityDomainRef.", null);

            this.fullGrammar.Add(item);
            // Detached nodes omit the sub-expression and negation entries.
            if (!detached)
            {
                item = new FieldDescriptor("", "(", null);

                item.Description = "Sub-expression";
                this.fullGrammar.Add(item);
            }

            if (!detached)
            {
                item = new FieldDescriptor("", "!", null);

                item.Description = "Not";
                this.fullGrammar.Add(item);
            }

            // Entries is the short list Grammar returns while a token is pending: just "(" on a
            // normal node, empty on a detached one.
            this.Entries = new ObservableCollection<FieldDescriptor>();

            if (!detached)
            {
                item = new FieldDescriptor("", "(", null);

                item.Description = "Sub-expression";
                this.Entries.Add(item);
            }
            // ValueCriterion.ParseToken reads IsDetached to decide whether tokens attach to
            // RootNode instead of this node.
            this.IsDetached = detached;
        }


        protected AccountQueryNode AccessAccountChild
        {
            get { return this.accessAccountChild; }
            set { this.accessAccountChild = value; }
        }


        protected KeyGroupFilter SecurityDomainChild
        {
            get { return this.securityDomainChild; }
            set { this.securityDomainChild = value; }
        }


        /// <summary>
        /// Only Context is copied; children, parsed state and the detached flag are not carried
        /// over.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new FileSystemFilterRoot() { Context = this.Context };
        }


        public override SearchNode CreateChild(bool isRoot)
        {
            return new FileSystemFilterRoot() { IsRoot = isRoot, Context = this.Context };
        }


        ObservableCollection<FieldDescriptor> fullGrammar;

        public override ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // && binds tighter than ||, so Entries is returned whenever an open token is
                // pending, or when a plain token is pending and no group is open.
                if (this.PendingOpenToken != null || this.PendingToken != null && !this.IsOpenGroup)
                    return this.Entries;
                return this.fullGrammar;
            }
        }


        public override bool IsKnownOperator(string name)
        {
            // Comparison is exact and case-sensitive, so "AccessAccountRef" without the dot is not
            // an operator here.
            return name == "AccessAccountRef." || name == "SecurityDomainRef.";
        }


        /// <summary>
        /// Any name other than the two reference operators yields null.
        /// </summary>
        public override FilterExpression FindOperator(string name)
        {
            switch (name)
            {
                case "AccessAccountRef.":
                    {
                        if (this.AccessAccountChild == null)
                        {
                            this.AccessAccountChild = new AccountQueryNode(true);
                            // The child is pointed back at this root before it is returned.
                            this.AccessAccountChild.RootNode = this;
                        }
                        return this.AccessAccountChild;
                    }
                case "SecurityDomainRef.":
                    {
                        if (this.SecurityDomainChild == null)
                        {
                            this.SecurityDomainChild = new KeyGroupFilter(true);
                            this.SecurityDomainChild.RootNode = this;
                        }
                        return this.SecurityDomainChild;
                    }
            }
            return null;
        }


        /// <summary>
        /// The account child is checked first, so if both children exist only the account reference
        /// is compiled. For a source expression s the child compiles against s._586863989, and the
        /// description wraps the child's text in MemberAccessFmt with the localized operator name.
        /// </summary>
        public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression source, System.Linq.Expressions.Expression parameterExpr, bool withText,
            out string description)
        {
            string childDescription;
            System.Linq.Expressions.Expression result;
            if (this.accessAccountChild != null)
            {
                // parameterExpr takes the same member step as source so both stay on the
                // referenced object; a null parameterExpr stays null.
                if (parameterExpr != null)
                    parameterExpr = System.Linq.Expressions.Expression.PropertyOrField(parameterExpr, "_586863989");
                result = this.accessAccountChild.ToExpression(
                        System.Linq.Expressions.Expression.PropertyOrField(source, "_586863989"),
                        parameterExpr, withText,
                        out childDescription);

                // With withText false the description is empty and no resources are looked up.
                description = withText ? string.Format(Resources.StringResources.MemberAccessFmt,
                    QueryParser.GetResourceString("AccessAccountRef", null),
                    childDescription) : "";
                return result;
            }
            else if (this.securityDomainChild != null)
            {
                if (parameterExpr != null)
                    parameterExpr = System.Linq.Expressions.Expression.PropertyOrField(parameterExpr, "_508104391");
                result = this.securityDomainChild.ToExpression(
                        System.Linq.Expressions.Expression.PropertyOrField(source, "_508104391"),
                        parameterExpr, withText,
                        out childDescription);

                description = withText ? string.Format(Resources.StringResources.MemberAccessFmt,
                    QueryParser.GetResourceString("SecurityDomainRef", null),
                    childDescription) : "";
                return result;
            }
            // With no reference entered, the node compiles its first expression against the
            // unchanged source.
            return this.First.ToExpression(source, parameterExpr, withText, out description);
        }

    }
}
