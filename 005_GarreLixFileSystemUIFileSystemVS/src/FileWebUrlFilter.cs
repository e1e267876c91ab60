/*
 * Builds the search grammar for FileChange records: a list of field descriptors for three string
 * members, plus two named operators that step into a nested FileWebUrlRefNode, with "(" and "!"
 * added unless the node is detached. The parser reads Grammar to learn what may come next. When it
 * meets an operator name it calls IsKnownOperator and FindOperator, and FindOperator creates and
 * caches the nested node on first use. CompileNode later turns whichever nested node exists into a
 * member-access expression, or else hands off to First.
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
    public class FileWebUrlFilter : SearchNode
    {
        /// <summary>
        /// Choices offered while no token is pending. It is filled once in the constructor, and
        /// nothing shown changes it afterwards.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> fieldEntries;
        public FileWebUrlFilter()
            : this(false) {
        }
        /// <summary>
        /// Set only through FindOperator. While both nested nodes stay null, CompileNode skips the
        /// operator paths.
        /// </summary>
        private FileWebUrlRefNode fileIdFilter = null;
        private FileWebUrlRefNode referenceFilter = null;
           protected System.Type tableType = null;
        /// <summary>
        /// With isDetached false the grammar is full: fieldEntries gets "(" and "!" after the
        /// fields, and Entries holds "(". With true, all three are left out, so Entries stays
        /// empty. FindOperator builds its nested nodes with true.
        /// </summary>
        public FileWebUrlFilter(bool isDetached)
        {
            fieldEntries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            tableType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileChange);
            FieldDescriptor e;
            FieldDescriptor2 field;
            // Each FieldDescriptor2 has ContainingNode pointed at this node before it is wrapped
            // in the FieldDescriptor that the grammar lists.
            field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileChange), typeof(System.String), "__390303800", "FileID", false, false);
            field.ContainingNode = this;
            e = new FieldDescriptor("__390303800", "FileID", field);
            fieldEntries.Add(e);
            field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileChange), typeof(System.String), "_926144126", "ReferenceID", false, false);
            field.ContainingNode = this;
            e = new FieldDescriptor("_926144126", "ReferenceID", field);
            fieldEntries.Add(e);
            field = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileChange), typeof(System.String), "_2047283598", "Dumy", true, false);
            field.ContainingNode = this;
            e = new FieldDescriptor("_2047283598", "Dumy", field);
            fieldEntries.Add(e);
            // Operator entries carry no field descriptor. The parser resolves them by their text
            // through IsKnownOperator and FindOperator, so the text here must match those two
            // methods exactly, trailing dot included.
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
            // Entries is what Grammar returns while a token is pending. When attached, it offers
            // only a sub-expression opener.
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
        /// Only Context is copied. The new node goes through the parameterless constructor, so it
        /// is never detached.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new FileWebUrlFilter  { Context = Context };
        }
        public override SearchNode CreateChild(bool isRoot)
        {
            return new FileWebUrlFilter  { IsRoot = isRoot, Context = Context };
        }
        public override ObservableCollection<FieldDescriptor> Grammar 
        {
			get
			{
				// && binds tighter than ||, so this reads PendingOpenToken != null ||
				// (PendingToken != null && !IsOpenGroup). Example: a PendingToken inside an open
				// group, with no PendingOpenToken, falls through to fieldEntries.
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
        /// After the first call for a name, every later call returns the same instance, whose
        /// RootNode points back here. Any other name yields null.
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
		/// At most one nested path is compiled. If both nested nodes exist, fileIdFilter wins and
		/// referenceFilter is not used. When parameterExpr is given, it is moved down the same
		/// member as e so the two stay aligned.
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
            	// With describe false the nested description is dropped and an empty string is
            	// returned. Otherwise the description is wrapped with the operator's resource
            	// label through MemberAccessFmt.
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
			// No operator node was created, so the node compiles like a plain search node through
			// First.
			return First.ToExpression(e, parameterExpr, describe, out description);
		}
    }
}
