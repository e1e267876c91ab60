/*
 * Builds the search grammar for log records. It uses string fields for the ID and message, a UTC
 * date field, and a level field limited to three values, plus two operators that lead into nested
 * IdentityExpression and StoreFilter nodes. The record type each descriptor targets is chosen at
 * construction from FileSystemSyncView.IsInitialized: FileRecord5 when set, FolderRecord3
 * otherwise. The parser reads Grammar, resolves operator names through IsKnownOperator and
 * FindOperator, and FindOperator creates each nested node once. CompileNode compiles through
 * whichever nested node exists first, or falls back to First.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class LogEntryFilter : SearchNode
    {
        /// <summary>
        /// Holds the field and operator choices offered when no token is pending. It is built once,
        /// in the constructor.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fieldEntries;
        public LogEntryFilter()
            : this(false) {
        }
        /// <summary>
        /// Each of these stays null until its operator is looked up through FindOperator.
        /// CompileNode checks identityFilter before securityFilter.
        /// </summary>
        private IdentityExpression identityFilter = null;
        private StoreFilter securityFilter = null;
           protected System.Type tableType = null;
        /// <summary>
        /// FileSystemSyncView.IsInitialized is read again before each descriptor, so each field
        /// targets FileRecord5 or FolderRecord3 according to the flag's value at that moment. When
        /// isDetached is true, "(" and "!" are left out and Entries stays empty.
        /// </summary>
        public LogEntryFilter(bool isDetached)
        {
            fieldEntries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            if (FileSystemSyncView.IsInitialized)
                tableType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord5);
            else
                tableType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord3);
            FieldDescriptor e;
            FieldDescriptor2 field;
            if (FileSystemSyncView.IsInitialized)
                field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord5), typeof(System.String), "_2081337549", "LogID", false, false);
            else
                field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord3), typeof(System.String), "_2081337549", "LogID", false, false);
            field.ContainingNode = this;
            e = new FieldDescriptor("_2081337549", "LogID", field);
            fieldEntries.Add(e);
            FieldCondition dateField;
            // The date field is a FieldCondition rather than a FieldDescriptor2, built with
            // DateTimeKind.Utc for its DateTime member.
            if (FileSystemSyncView.IsInitialized)
                dateField = new FieldCondition(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord5), typeof(System.DateTime), "_773579376", "LogDateTime", false, false, System.DateTimeKind.Utc);
            else
                dateField = new FieldCondition(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord3), typeof(System.DateTime), "_773579376", "LogDateTime", false, false, System.DateTimeKind.Utc);
            dateField.ContainingNode = this;
            e = new FieldDescriptor("_773579376", "LogDateTime", dateField);
            fieldEntries.Add(e);
            ValueCriterion<System.String> levelField;
            System.String[] values;
            // The level field is a ValueCriterion that lists exactly three allowed strings:
            // "InfoLog", "WarnLog" and "ErrorLog".
            if (FileSystemSyncView.IsInitialized)
                levelField = new ValueCriterion<System.String>(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord5), typeof(System.String), "_1967059228", "LogLevel", false, false, (values = new System.String[] { "InfoLog", "WarnLog", "ErrorLog" }), false);
            else
                levelField = new ValueCriterion<System.String>(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord3), typeof(System.String), "_1967059228", "LogLevel", false, false, (values = new System.String[] { "InfoLog", "WarnLog", "ErrorLog" }), false);
            // The level criterion also wraps a plain FieldDescriptor2 for the same member and
            // record type. Only then is its ContainingNode linked and the criterion listed.
            if (FileSystemSyncView.IsInitialized)
                levelField.Wrapped = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord5), typeof(System.String), "_1967059228", "LogLevel", false, false);
            else
                levelField.Wrapped = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord3), typeof(System.String), "_1967059228", "LogLevel", false, false);
            levelField.ContainingNode = this;
            e = new FieldDescriptor("_1967059228", "LogLevel", levelField);
            fieldEntries.Add(e);
            if (FileSystemSyncView.IsInitialized)
                field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord5), typeof(System.String), "__1971752838", "LogMsg", false, false);
            else
                field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord3), typeof(System.String), "__1971752838", "LogMsg", false, false);
            field.ContainingNode = this;
            e = new FieldDescriptor("__1971752838", "LogMsg", field);
            fieldEntries.Add(e);
            // The operator texts must match the strings tested in IsKnownOperator and
            // FindOperator, including the trailing dot, because these entries carry no descriptor.
            e = new FieldDescriptor("_1261745214", "AccessIdentityRef.", null);
            fieldEntries.Add(e);
            e = new FieldDescriptor("__1997215486", "SecurityStorageRef.", null);
            fieldEntries.Add(e);
            if (!isDetached)
            {
                e = new FieldDescriptor("", "(", null);
                e.Description = "Sub-expression";
                fieldEntries.Add(e);
            }
            if (!isDetached)
            {
                e = new FieldDescriptor("", "!", null);
                e.Description = "Not";
                fieldEntries.Add(e);
            }
            // While a token is pending, Grammar returns this list instead. When attached it holds
            // only the "(" opener.
            Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            if (!isDetached)
            {
                e = new FieldDescriptor("", "(", null);
                e.Description = "Sub-expression";
                Entries.Add(e);
            }
            IsDetached = isDetached;
        }
        protected IdentityExpression IdentityFilter
        {
            get
            {
                return identityFilter;
            }
            set
            {
                identityFilter = value;
            }
        }
        protected StoreFilter SecurityFilter
        {
            get
            {
                return securityFilter;
            }
            set
            {
                securityFilter = value;
            }
        }
        
        /// <summary>
        /// The copy shares Context but is always attached, since it goes through the parameterless
        /// constructor. CreateChild additionally sets IsRoot.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new LogEntryFilter  { Context = Context };
        }
        public override SearchNode CreateChild(bool isRoot)
        {
            return new LogEntryFilter  { IsRoot = isRoot, Context = Context };
        }
        public override ObservableCollection<FieldDescriptor> Grammar 
        {
			get
			{
				// Parsed as PendingOpenToken != null || (PendingToken != null && !IsOpenGroup).
				// For example, a pending token inside an open group with no PendingOpenToken gets
				// the full fieldEntries.
				if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup)
					return Entries;
				return fieldEntries;
			}
		}
        public override bool IsKnownOperator(String name)
        {
            return name == "AccessIdentityRef."
                || name == "SecurityStorageRef.";
        }
        /// <summary>
        /// The two operators lead to different node types: IdentityExpression for the identity
        /// reference and StoreFilter for the storage reference. Each is built detached with
        /// RootNode set to this node, then cached, so later lookups return the same object. Other
        /// names return null.
        /// </summary>
        public override FilterExpression FindOperator(String name)
        {
            switch(name)
            {
                case "AccessIdentityRef.":
                    if (IdentityFilter == null)
                    {
                        IdentityFilter = new IdentityExpression(true);
                        IdentityFilter.RootNode = this;
                    }
                    return IdentityFilter;

                case "SecurityStorageRef.":
                    if (SecurityFilter == null)
                    {
                        SecurityFilter = new StoreFilter(true);
                        SecurityFilter.RootNode = this;
                    }
                    return SecurityFilter;

            }
            return null;
        }
		/// <summary>
		/// Only one operator path compiles per call: if identityFilter exists, securityFilter is
		/// ignored. When parameterExpr is non-null, it is stepped into the same member as e so both
		/// expressions refer to the same nested record.
		/// </summary>
		public override System.Linq.Expressions.Expression CompileNode(
								System.Linq.Expressions.Expression e, 
								System.Linq.Expressions.Expression parameterExpr, 
								bool describe, 
								out String description)
		{
			System.Linq.Expressions.Expression result;
			if(identityFilter != null)
			{
            	if (parameterExpr != null)
					parameterExpr 	= System.Linq.Expressions.Expression.PropertyOrField(
										parameterExpr, "_679058750");
            	result 		= identityFilter.ToExpression(
					System.Linq.Expressions.Expression.PropertyOrField(e, "_679058750"), parameterExpr,
					describe, out description);
            	// With describe true, the nested description is wrapped with the localized
            	// operator label through MemberAccessFmt. With describe false, the description
            	// becomes an empty string.
            	description 	= describe ? String.Format(StringResources.MemberAccessFmt, 
									QueryParser.GetResourceString("AccessIdentityRef", null),description) 
            					: "";
				return result;
			}
			if(securityFilter != null)
			{
            	if (parameterExpr != null)
					parameterExpr 	= System.Linq.Expressions.Expression.PropertyOrField(
										parameterExpr, "_219928317");
            	result 		= securityFilter.ToExpression(
					System.Linq.Expressions.Expression.PropertyOrField(e, "_219928317"), parameterExpr,
					describe, out description);
            	description 	= describe ? String.Format(StringResources.MemberAccessFmt, 
									QueryParser.GetResourceString("SecurityStorageRef", null),description) 
            					: "";
				return result;
			}
			// Neither operator node exists, so the node compiles through First with the original e
			// and parameterExpr.
			return First.ToExpression(e, parameterExpr, describe, out description);
		}
    }
}
