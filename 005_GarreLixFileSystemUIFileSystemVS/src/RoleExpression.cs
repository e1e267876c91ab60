using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
    {
    /// <summary>
    /// Predicate for access role records
    /// </summary>
	public class RoleExpression : SearchNode
		{
        public RoleExpression()
            : this(false)
            {
            }

        /// <summary>
        /// Constructor for the predicate. Use the 'silent' bit to prevent the opening parenthesis expression member from getting loaded into the Grammar list.
        /// </summary>
        /// <param name="silent">Indicates whether this predicate will be the only predicate in its expression.</param>
        public RoleExpression(bool silent)
            {
            grammar = new ObservableCollection<FieldDescriptor>();

            // Same rule as in IdentityExpression: the record type is chosen once, and every
            // descriptor below must use the type picked here.
            if (FileSystemSyncView.IsInitialized)
                TargetType = typeof(AccessRoleRecord);
            else
                TargetType = typeof(LegacyAccessRoleRecord);

            FieldDescriptor m;
			FieldDescriptor2 textField;

            if (FileSystemSyncView.IsInitialized)
                textField = new FieldDescriptor2(typeof(AccessRoleRecord),
                    typeof(System.String),
                      "_1755032781", // it's important to use the CLR name of the property here (not the database name).
                     "RoleID" // name
                     , false // build sub-expression
                     , false // nullable
                     );
            else
                textField = new FieldDescriptor2(typeof(LegacyAccessRoleRecord),
                    typeof(System.String),
                      "_1755032781", // it's important to use the CLR name of the property here (not the database name).
                     "RoleID" // name
                     , false // build sub-expression
                     , false // nullable
                     );

            textField.ContainingNode = this;

            m = new FieldDescriptor("_1755032781", "RoleID", // name
                textField);
            grammar.Add(m);

			// Restricted to the values "Read", "Write" and "All", with a plain string field
			// wrapped below it on the same property.
			ValueCriterion<string> roleNameField;
            if (FileSystemSyncView.IsInitialized)
                roleNameField = new ValueCriterion<string>(typeof(AccessRoleRecord),
                    typeof(System.String),
                      "_2061209350", // it's important to use the CLR name of the property here (not the database name).
                     "RoleName" // name
                     , false // build sub-expression
                     , false // nullable
					 , new string[]{ 
"Read",
                        "Write",
                        "All" }
                     , false
					);
            else
                roleNameField = new ValueCriterion<string>(typeof(LegacyAccessRoleRecord),
                    typeof(System.String),
                      "_2061209350", // it's important to use the CLR name of the property here (not the database name).
                     "RoleName" // name
                     , false // build sub-expression
                     , false // nullable
					 , new string[]{ 
"Read",
                        "Write",
                        "All" }
                     , false
					);


            if (FileSystemSyncView.IsInitialized)
                roleNameField.Wrapped = new FieldDescriptor2(typeof(AccessRoleRecord),
                    typeof(System.String),
                      "_2061209350", // it's important to use the CLR name of the property here (not the database name).
                     "RoleName" // name
                     , false // build sub-expression
                     , false // nullable
                     );
            else
                roleNameField.Wrapped = new FieldDescriptor2(typeof(LegacyAccessRoleRecord),
                    typeof(System.String),
                      "_2061209350", // it's important to use the CLR name of the property here (not the database name).
                     "RoleName" // name
                     , false // build sub-expression
                     , false // nullable
                     );


            roleNameField.ContainingNode = this;

            m = new FieldDescriptor("_2061209350", "RoleName", // name
					roleNameField);
            grammar.Add(m);


            // The dotted entry carries no predicate; FindOperator supplies the nested
            // AccountSystemFilter when it is typed.
            m = new FieldDescriptor("__1120369905", "AccountSystemRef.", // name
				null);

            grammar.Add(m);

			// Silent nodes skip "(" and "!", so a nested filter cannot open a sub-expression or
			// negation.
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





            Entries = new ObservableCollection<FieldDescriptor>();

			if(!silent)
				{
                m = new FieldDescriptor("", "(", null);
                m.Description = "Sub-expression";

				Entries.Add(m);
				}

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
            return new RoleExpression() { Context = Context };
            }

        public override SearchNode CreateChild(bool isRoot)
            {
            return new RoleExpression() { IsRoot = isRoot, Context = Context };
            }


        ObservableCollection<FieldDescriptor> grammar;
        public override ObservableCollection<FieldDescriptor> Grammar
            {
            get
                {
                // While a token is pending and no group is open, only the "(" entry is offered.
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

                    // Created lazily and cached, with this node as its root.
                    if (SubExpression == null)
                        {
                        SubExpression = new AccountSystemFilter(true);
                        SubExpression.RootNode = this;
                        }
					return SubExpression;
                }
			
			return null;
            }

        public override Expression CompileNode(Expression d, Expression p,
             bool describe, 
             out string description)
            {
            // Navigates "__1933935310" on the role entity; that member must exist on both record
            // types or PropertyOrField throws.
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
