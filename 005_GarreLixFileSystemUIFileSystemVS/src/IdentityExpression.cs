using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;

using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
    {
    /// <summary>
    /// Predicate for access identity records
    /// </summary>
	public class IdentityExpression : SearchNode
		{
        /// <summary>
        /// The default instance is not silent: it offers "(" and "!" and is not detached.
        /// </summary>
        public IdentityExpression()
            : this(false)
            {
            }

        /// <summary>
        /// Constructor for the predicate. Use the 'silent' bit to prevent the opening parenthesis expression member from getting loaded into the Grammar list.
        /// </summary>
        /// <param name="silent">Indicates whether this predicate will be the only predicate in its expression.</param>
        public IdentityExpression(bool silent)
            {
            grammar = new ObservableCollection<FieldDescriptor>();

            // IsInitialized picks the record type once in the constructor; it must give the same
            // answer as in the checks below, or TargetType and the field descriptors would name
            // different entity types.
            if (FileSystemSyncView.IsInitialized)
                TargetType = typeof(AccessIdentityRecordPrimary);
            else
                TargetType = typeof(AccessIdentityRecordSecondary);

            // Grammar entries must use CLR property names, because the expressions are built by
            // reflection and LINQ to SQL maps them to columns.
            FieldDescriptor m;
			FieldDescriptor2 textField;

            if (FileSystemSyncView.IsInitialized)
                textField = new FieldDescriptor2(typeof(AccessIdentityRecordPrimary),
                    typeof(System.String),
                      "_518406885", // it's important to use the CLR name of the property here (not the database name).
                     "IdentityID" // name
                     , false // build sub-expression
                     , false // nullable
                     );
            else
                textField = new FieldDescriptor2(typeof(AccessIdentityRecordSecondary),
                    typeof(System.String),
                      "_518406885", // it's important to use the CLR name of the property here (not the database name).
                     "IdentityID" // name
                     , false // build sub-expression
                     , false // nullable
                     );

            textField.ContainingNode = this;

            m = new FieldDescriptor("_518406885", "IdentityID", // name
                textField);
            grammar.Add(m);

            if (FileSystemSyncView.IsInitialized)
                textField = new FieldDescriptor2(typeof(AccessIdentityRecordPrimary),
                typeof(System.String),
                  "__1314460821", // it's important to use the CLR name of the property here (not the database name).
                 "AccessorName" // name
                 , false // build sub-expression
                 , false // nullable
                 );
            else
                textField = new FieldDescriptor2(typeof(AccessIdentityRecordSecondary),
                typeof(System.String),
                  "__1314460821", // it's important to use the CLR name of the property here (not the database name).
                 "AccessorName" // name
                 , false // build sub-expression
                 , false // nullable
                 );

            textField.ContainingNode = this;

            m = new FieldDescriptor("__1314460821", "AccessorName", // name
                textField);
            grammar.Add(m);

            BoolColumnCriterion boolField;
            if (FileSystemSyncView.IsInitialized)
                boolField = new BoolColumnCriterion
                    (typeof(AccessIdentityRecordPrimary),
                     typeof(System.Boolean),
                     "_1156154523", // must be the CLR field name
                     "IsInAdminGroup"
                     , false // build sub-expression
                     , false // nullable
                    );
            else
                boolField = new BoolColumnCriterion
                    (typeof(AccessIdentityRecordSecondary),
                     typeof(System.Boolean),
                     "_1156154523", // must be the CLR field name
                     "IsInAdminGroup"
                     , false // build sub-expression
                     , false // nullable
                    );

            boolField.ContainingNode = this;

            m = new FieldDescriptor
                  ("_1156154523",
                // following parameter specifies the descriptive name
                   "IsInAdminGroup", boolField);

            grammar.Add(m);


            if (FileSystemSyncView.IsInitialized)
                boolField = new BoolColumnCriterion
                    (typeof(AccessIdentityRecordPrimary),
                     typeof(System.Boolean),
                     "_2097570124", // must be the CLR field name
                     "IsInAdminRole"
                     , false // build sub-expression
                     , false // nullable
                    );
            else
                boolField = new BoolColumnCriterion
                    (typeof(AccessIdentityRecordSecondary),
                     typeof(System.Boolean),
                     "_2097570124", // must be the CLR field name
                     "IsInAdminRole"
                     , false // build sub-expression
                     , false // nullable
                    );

            boolField.ContainingNode = this;

            m = new FieldDescriptor
                  ("_2097570124",
                // following parameter specifies the descriptive name
                  "IsInAdminRole", boolField);

            grammar.Add(m);


            // The only nullable boolean here, so it is built with sub-expression and nullable set.
            if (FileSystemSyncView.IsInitialized)
                boolField = new BoolColumnCriterion
                    (typeof(AccessIdentityRecordPrimary),
                     typeof(Nullable<System.Boolean>),
                     "_1407646699", // must be the CLR field name
                     "IsAuthSuccess"
                     , true // build sub-expression
                     , true // nullable
                    );
            else
                boolField = new BoolColumnCriterion
                    (typeof(AccessIdentityRecordSecondary),
                     typeof(Nullable<System.Boolean>),
                     "_1407646699", // must be the CLR field name
                     "IsAuthSuccess"
                     , true // build sub-expression
                     , true // nullable
                    );

            boolField.ContainingNode = this;

            m = new FieldDescriptor
                  ("_1407646699",
                // following parameter specifies the descriptive name
                  "IsAuthSuccess", boolField);

            grammar.Add(m);


            // The dotted entry has no predicate; typing "AccountSystemRef." is handled by
            // IsKnownOperator and FindOperator, which return the nested AccountSystemFilter.
            m = new FieldDescriptor("__1120369905", "AccountSystemRef.", // name
				null);

            grammar.Add(m);

            ////////////////////////
			// AccountSystemRef

            PropertyExpression refField;
            // The reference type differs between the two record types, and the constant in the
            // null test is typed with it, so it must match the property type of "__1933935310" on
            // the chosen entity.
            if (FileSystemSyncView.IsInitialized)
                refField = new PropertyExpression
                    (typeof(AccessIdentityRecordPrimary), // type that the field belongs to (i.e., entity type)
                     typeof(Data.FileSystemVShellDB.LinkItem), // GetType().GetProperty("__1933935310").PropertyType
                     "__1933935310", // must be the CLR field name
                     "AccountSystemRef"
                     , true // build sub-expression
					 , false
					);
            else
                refField = new PropertyExpression
                    (typeof(AccessIdentityRecordSecondary), // type that the field belongs to (i.e., entity type)
                     typeof(ShareItem), // GetType().GetProperty("__1933935310").PropertyType
                     "__1933935310", // must be the CLR field name
                     "AccountSystemRef"
                     , true // build sub-expression
					 , false
					);

            // Set so the null-test operator can attach its token to this node or, when this node
            // is detached, to its root.
            refField.ContainingNode = this;

            m = new FieldDescriptor("__1933935310",
                // following parameter specifies the descriptive name
				"AccountSystemRef", refField);
            grammar.Add(m);
			////////////////

			if (!silent)
				{
                m = new FieldDescriptor("", "(", null);
                m.Description = "Sub-expression";

				grammar.Add(m);
				}

			if (!silent)
				{
                m = new FieldDescriptor("", "!", null);
                m.Description = "Not";

				grammar.Add(m);
				}





            // Entries is the reduced list shown while a token is pending; see Grammar.
            Entries = new ObservableCollection<FieldDescriptor>();

			if(!silent)
				{
                m = new FieldDescriptor("", "(", null);
                m.Description = "Sub-expression";

				Entries.Add(m);
				}

			// A silent node is detached, so its predicates attach their tokens to RootNode instead
			// of this node.
			IsDetached = silent;
            }

        AccountSystemFilter subExpression = null;

		protected AccountSystemFilter SubExpression
            {
            get { return subExpression; }
            set { subExpression = value; }
            }

        protected Type TargetType = null;

        public override FilterExpression CreateNode()
            {
            return new IdentityExpression() { Context = Context };
            }

        public override SearchNode CreateChild(bool isRoot)
            {
            return new IdentityExpression() { IsRoot = isRoot, Context = Context };
            }


        ObservableCollection<FieldDescriptor> grammar;
        public override ObservableCollection<FieldDescriptor> Grammar
            {
            get
                {
                // While a token is pending and no group is open, only the "(" entry is offered;
                // otherwise the full field list is.
                if (PendingOpenToken != null || (PendingToken != null && !IsOpenGroup))
                    return Entries;
                else
                    return grammar;
                }
            }

        public override bool IsKnownOperator(string op)
            {
            return op == @"AccountSystemRef.";
            }
        public override FilterExpression FindOperator(string op)
            {
            switch (op)
                {
                case @"AccountSystemRef.":

                    // Created on first use and reused, so repeated "AccountSystemRef." references
                    // share one nested filter whose root is this node.
                    if (SubExpression == null)
                        {
                        SubExpression = new AccountSystemFilter(true);
                        SubExpression.RootNode = this;
                        }
					return SubExpression;
                }
			
			return null;
            }

        /// <summary>
        /// Once the nested filter exists, the nested filter alone forms the result and First is not
        /// compiled. d and p are both moved to "__1933935310" so the nested filter tests the linked
        /// record.
        /// </summary>
        public override Expression CompileNode(Expression d, Expression p,
             bool describe, 
             out string description)
            {
            if (subExpression != null)
                {
                if (p != null)
                    p = Expression.PropertyOrField(p, "__1933935310");

                string pfx;
                Expression result = subExpression.ToExpression(
                    Expression.PropertyOrField(d, "__1933935310"), p, 
                    describe, 
                    out pfx);

                description = describe ? string.Format(FileSystemVShellDB.Resources.StringResources.MemberAccessFmt,
                       QueryParser.GetResourceString("AccountSystemRef", null), pfx) : "";

                return result;
                }
            else
                return First.ToExpression(d, p, describe, out description);
            }
		}
    }
