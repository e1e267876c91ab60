/*
 * Gives FileItemChange records the same search grammar that FileWebUrlFilter gives FileChange:
 * three string fields, two operators leading into a nested FileWebUrlRefNode, and "(" and "!" when
 * not detached. Grammar switches between the full field list and the small pending-token list.
 * FindOperator creates one nested node per operator on demand and keeps it. CompileNode then
 * compiles through the first nested node that exists, or through First when neither does.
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
    public class FileWebUrlSecondaryFilter : SearchNode
    {
        /// <summary>
        /// Filled only in the constructor. It holds the field entries, then the two operator
        /// entries, then "(" and "!" when attached.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fieldEntries;
        public FileWebUrlSecondaryFilter()
            : this(false) {
        }
        /// <summary>
        /// Both start null and are filled only by FindOperator. Their presence is what sends
        /// CompileNode down an operator path.
        /// </summary>
        private FileWebUrlRefNode fileIdFilter = null;
        private FileWebUrlRefNode referenceFilter = null;
           protected System.Type tableType = null;
        /// <summary>
        /// Nested operator nodes are built with isDetached true, which leaves out "(" and "!" and
        /// leaves Entries empty. A node built through the parameterless constructor keeps them.
        /// </summary>
        public FileWebUrlSecondaryFilter(bool isDetached)
        {
            fieldEntries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            tableType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItemChange);
            FieldDescriptor e;
            FieldDescriptor2 field;
            // Every descriptor targets FileItemChange and is linked back to this node through
            // ContainingNode before being listed.
            field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItemChange), typeof(System.String), "__390303800", "FileID", false, false);
            field.ContainingNode = this;
            e = new FieldDescriptor("__390303800", "FileID", field);
            fieldEntries.Add(e);
            field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItemChange), typeof(System.String), "_926144126", "ReferenceID", false, false);
            field.ContainingNode = this;
            e = new FieldDescriptor("_926144126", "ReferenceID", field);
            fieldEntries.Add(e);
            field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItemChange), typeof(System.String), "_2047283598", "Dumy", true, false);
            field.ContainingNode = this;
            e = new FieldDescriptor("_2047283598", "Dumy", field);
            fieldEntries.Add(e);
            // These two entries have no descriptor. Their text must match IsKnownOperator and
            // FindOperator, trailing dot included, or the parser cannot resolve them.
            e = new FieldDescriptor("__1706172246", "FileWebUrl_FileID.", null);
            fieldEntries.Add(e);
            e = new FieldDescriptor("__941812481", "FileWebUrl_ReferenceID.", null);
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
            // While a token is pending, this short list replaces fieldEntries. It holds one "("
            // when attached and nothing when detached.
            Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            if (!isDetached)
            {
                e = new FieldDescriptor("", "(", null);
                e.Description = "Sub-expression";
                Entries.Add(e);
            }
            IsDetached = isDetached;
        }
        protected FileWebUrlRefNode FileIdFilter
        {
            get
            {
                return fileIdFilter;
            }
            set
            {
                fileIdFilter = value;
            }
        }
        protected FileWebUrlRefNode ReferenceFilter
        {
            get
            {
                return referenceFilter;
            }
            set
            {
                referenceFilter = value;
            }
        }
        
        /// <summary>
        /// Shares Context with this node but is always attached, because it goes through the
        /// parameterless constructor. CreateChild does the same and also sets IsRoot.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new FileWebUrlSecondaryFilter  { Context = Context };
        }
        public override SearchNode CreateChild(bool isRoot)
        {
            return new FileWebUrlSecondaryFilter  { IsRoot = isRoot, Context = Context };
        }
        public override ObservableCollection<FieldDescriptor> Grammar 
        {
			get
			{
				// Parsed as PendingOpenToken != null || (PendingToken != null && !IsOpenGroup).
				// With nothing pending, the full fieldEntries list is offered.
				if (PendingOpenToken != null || PendingToken != null && !IsOpenGroup)
					return Entries;
				return fieldEntries;
			}
		}
        public override bool IsKnownOperator(String name)
        {
            return name == "FileWebUrl_FileID."
                || name == "FileWebUrl_ReferenceID.";
        }
        /// <summary>
        /// Lazily builds a detached FileWebUrlRefNode rooted at this node, so repeated lookups of
        /// one name return the same object. An unrecognised name gives null.
        /// </summary>
        public override FilterExpression FindOperator(String name)
        {
            switch(name)
            {
                case "FileWebUrl_FileID.":
                    if (FileIdFilter == null)
                    {
                        FileIdFilter = new FileWebUrlRefNode(true);
                        FileIdFilter.RootNode = this;
                    }
                    return FileIdFilter;

                case "FileWebUrl_ReferenceID.":
                    if (ReferenceFilter == null)
                    {
                        ReferenceFilter = new FileWebUrlRefNode(true);
                        ReferenceFilter.RootNode = this;
                    }
                    return ReferenceFilter;

            }
            return null;
        }
		/// <summary>
		/// The checks run in order, so when both nested nodes are set only fileIdFilter is
		/// compiled. e, and parameterExpr when it is non-null, are both stepped into the same
		/// member before the nested node builds its expression.
		/// </summary>
		public override System.Linq.Expressions.Expression CompileNode(
								System.Linq.Expressions.Expression e, 
								System.Linq.Expressions.Expression parameterExpr, 
								bool describe, 
								out String description)
		{
			System.Linq.Expressions.Expression result;
			if(fileIdFilter != null)
			{
            	if (parameterExpr != null)
					parameterExpr 	= System.Linq.Expressions.Expression.PropertyOrField(
										parameterExpr, "__1286888516");
            	result 		= fileIdFilter.ToExpression(
					System.Linq.Expressions.Expression.PropertyOrField(e, "__1286888516"), parameterExpr,
					describe, out description);
            	// Formats the nested text under the operator's localized name only when describe
            	// is true. Otherwise the caller gets an empty string.
            	description 	= describe ? String.Format(StringResources.MemberAccessFmt, 
									QueryParser.GetResourceString("FileWebUrl_FileID", null),description) 
            					: "";
				return result;
			}
			if(referenceFilter != null)
			{
            	if (parameterExpr != null)
					parameterExpr 	= System.Linq.Expressions.Expression.PropertyOrField(
										parameterExpr, "__1341472843");
            	result 		= referenceFilter.ToExpression(
					System.Linq.Expressions.Expression.PropertyOrField(e, "__1341472843"), parameterExpr,
					describe, out description);
            	description 	= describe ? String.Format(StringResources.MemberAccessFmt, 
									QueryParser.GetResourceString("FileWebUrl_ReferenceID", null),description) 
            					: "";
				return result;
			}
			// The fallback when FindOperator was never used: the node's own first expression
			// compiles against the unchanged e and parameterExpr.
			return First.ToExpression(e, parameterExpr, describe, out description);
		}
    }
}
