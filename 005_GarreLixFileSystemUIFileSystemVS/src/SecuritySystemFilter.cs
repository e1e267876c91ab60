/*
 * Builds the search grammar for security-system records. It offers an ID string field and a name
 * field limited to the single value "Default", plus "(" and "!" when the node is not detached.
 * FileSystemSyncView.IsInitialized decides at construction whether the descriptors target
 * SecuritySystemRecord or ShellLayer. The node has no member operators: IsKnownOperator always
 * answers false and FindOperator always returns null. It does not override CompileNode, so
 * compilation is left to the inherited SearchNode behaviour.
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
    public class SecuritySystemFilter : SearchNode
    {
        /// <summary>
        /// Choices returned by Grammar while no token is pending. They are filled only in the
        /// constructor.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fieldEntries;
        public SecuritySystemFilter()
            : this(false) {
        }
           protected System.Type tableType = null;
        /// <summary>
        /// The IsInitialized flag is read separately for each descriptor, choosing
        /// SecuritySystemRecord when it is set and ShellLayer otherwise. A detached node omits "("
        /// and "!" and leaves Entries empty.
        /// </summary>
        public SecuritySystemFilter(bool isDetached)
        {
            fieldEntries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            if (FileSystemSyncView.IsInitialized)
                tableType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.SecuritySystemRecord);
            else
                tableType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ShellLayer);
            FieldDescriptor e;
            FieldDescriptor2 field;
            if (FileSystemSyncView.IsInitialized)
                field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.SecuritySystemRecord), typeof(System.String), "__2122194233", "SecSysID", false, false);
            else
                field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ShellLayer), typeof(System.String), "__2122194233", "SecSysID", false, false);
            field.ContainingNode = this;
            e = new FieldDescriptor("__2122194233", "SecSysID", field);
            fieldEntries.Add(e);
            ValueCriterion<System.String> nameField;
            System.String[] values;
            // The name criterion allows only "Default". Its Wrapped descriptor points at the same
            // member and record type.
            if (FileSystemSyncView.IsInitialized)
                nameField = new ValueCriterion<System.String>(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.SecuritySystemRecord), typeof(System.String), "__1540675700", "SecSysName", false, false, (values = new System.String[] { "Default" }), false);
            else
                nameField = new ValueCriterion<System.String>(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ShellLayer), typeof(System.String), "__1540675700", "SecSysName", false, false, (values = new System.String[] { "Default" }), false);
            if (FileSystemSyncView.IsInitialized)
                nameField.Wrapped = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.SecuritySystemRecord), typeof(System.String), "__1540675700", "SecSysName", false, false);
            else
                nameField.Wrapped = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ShellLayer), typeof(System.String), "__1540675700", "SecSysName", false, false);
            nameField.ContainingNode = this;
            e = new FieldDescriptor("__1540675700", "SecSysName", nameField);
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
            // Grammar uses this list while a token is pending. When attached it holds only the
            // sub-expression opener.
            Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            if (!isDetached)
            {
                e = new FieldDescriptor("", "(", null);
                e.Description = "Sub-expression";
                Entries.Add(e);
            }
            IsDetached = isDetached;
        }
        
        /// <summary>
        /// Always creates an attached node sharing this node's Context. CreateChild also passes
        /// IsRoot through.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new SecuritySystemFilter  { Context = Context };
        }
        public override SearchNode CreateChild(bool isRoot)
        {
            return new SecuritySystemFilter  { IsRoot = isRoot, Context = Context };
        }
        public override ObservableCollection<FieldDescriptor> Grammar 
        {
			get
			{
				// Reads as PendingOpenToken != null || (PendingToken != null && !IsOpenGroup),
				// because && binds tighter than ||.
				if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup)
					return Entries;
				return fieldEntries;
			}
		}
        /// <summary>
        /// No operator names are recognised here, so the parser never reaches a nested node through
        /// this class.
        /// </summary>
        public override bool IsKnownOperator(String name)
        {
            return false;
        }
        public override FilterExpression FindOperator(String name)
        {
            return null;
        }
    }
}
