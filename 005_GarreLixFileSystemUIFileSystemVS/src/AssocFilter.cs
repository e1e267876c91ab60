/*
 * Describes one level of a filter query over AssocRecord entities, or over FileRecord4 entities
 * when FileSystemSyncView.IsInitialized is false. The constructor fills a token list with fields,
 * a reference property and three dotted prefixes. Grammar returns that list or a shorter one,
 * depending on the pending-token state the base class holds. IsKnownOperator recognises a dotted
 * prefix, and FindOperator then creates the matching nested filter once and keeps it. CompileNode
 * builds a LINQ expression through the first nested filter that exists, or through First when
 * there is none.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class AssocFilter : GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode
    {
        /// <summary>
        /// Builds a node that is not detached, so its token lists also offer the "(" sub-expression
        /// and "!" negation entries.
        /// </summary>
        public AssocFilter()
            : this(false)
        {
        }

        /// <summary>
        /// Full token list, built once in the constructor. Grammar hands out this same instance
        /// whenever no token is pending.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> grammarItems;

        /// <summary>
        /// Entity type this node filters, fixed at construction: AssocRecord when the sync view is
        /// initialised, FileRecord4 otherwise.
        /// </summary>
        protected System.Type EntityType = null;

        /// <summary>
        /// Fills both token lists. Each field descriptor gets ContainingNode set to this node
        /// before it is wrapped in a FieldDescriptor, and its entity type is chosen by the same
        /// IsInitialized test as EntityType. FindOperator passes isDetached as true for nested
        /// filters, and that drops the "(" and "!" entries, so a nested level offers only fields
        /// and prefixes.
        /// </summary>
        public AssocFilter(bool isDetached)
        {
            this.grammarItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                EntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AssocRecord);
            else
                EntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4);
            GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor vld = default(GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor);
            GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2 item;
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AssocRecord), typeof(string), "__661386167", "AssocID", false, false));
            else
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4), typeof(string), "__661386167", "AssocID", false, false));
            item.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__661386167", "AssocID", item));
            this.grammarItems.Add(vld);
            GarreLix.FileSystem.UI.FileSystemVShellDB.BoolColumnCriterion item0;
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item0 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.BoolColumnCriterion(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AssocRecord), typeof(bool), "__1502042647", "IsNotDisabled", false, false));
            else
                item0 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.BoolColumnCriterion(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4), typeof(bool), "__1502042647", "IsNotDisabled", false, false));
            item0.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1502042647", "IsNotDisabled", item0));
            this.grammarItems.Add(vld);
            // Dotted prefixes carry no descriptor and only name a token. Choosing one goes through
            // IsKnownOperator and FindOperator, which build the nested filter that CompileNode
            // later uses.
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_1177624018", "AccessRoleRef.", null));
            this.grammarItems.Add(vld);
            // The role reference also appears undotted, as a PropertyExpression. Its target type
            // follows the entity type: AccessRoleRecord for AssocRecord, LegacyAccessRoleRecord
            // for FileRecord4.
            GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression item1;
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item1 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AssocRecord), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRoleRecord), "__2045809573", "AccessRoleRef", true, false));
            else
                item1 = (new GarreLix.FileSystem.UI.FileSystemVShellDB.PropertyExpression(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord4), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyAccessRoleRecord), "__2045809573", "AccessRoleRef", true, false));
            item1.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__2045809573", "AccessRoleRef", item1));
            this.grammarItems.Add(vld);
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__585807202", "AccessSecurityRef.", null));
            this.grammarItems.Add(vld);
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_996660621", "FolderEntryRef.", null));
            this.grammarItems.Add(vld);
            if(!isDetached)
            {
                vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null));
                vld.Description = "Sub-expression";
                this.grammarItems.Add(vld);
            }
            if(!isDetached)
            {
                vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "!", null));
                vld.Description = "Not";
                this.grammarItems.Add(vld);
            }
            // Short list that Grammar returns while a token is pending. It holds only "(" on a
            // normal node and stays empty on a detached one.
            this.Entries = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
            if(!isDetached)
            {
                vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("", "(", null));
                vld.Description = "Sub-expression";
                this.Entries.Add(vld);
            }
            this.IsDetached = isDetached;
        }

        /// <summary>
        /// Stays null until FindOperator sees "AccessRoleRef.". Once set, it takes precedence over
        /// every other branch in CompileNode.
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.RoleExpression accessRoleRefFilter = null;

        protected GarreLix.FileSystem.UI.FileSystemVShellDB.RoleExpression AccessRoleRefFilter
        {
            get
            {
                return this.accessRoleRefFilter;
            }
            set
            {
                this.accessRoleRefFilter = value;
            }
        }

        /// <summary>
        /// Created lazily for "AccessSecurityRef.". CompileNode consults it only when the role
        /// filter is null.
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.AccessFilter accessSecurityRefFilter = null;

        protected GarreLix.FileSystem.UI.FileSystemVShellDB.AccessFilter AccessSecurityRefFilter
        {
            get
            {
                return this.accessSecurityRefFilter;
            }
            set
            {
                this.accessSecurityRefFilter = value;
            }
        }

        /// <summary>
        /// Nested EntryFilter created lazily for "FolderEntryRef.". CompileNode consults it only
        /// when both other nested filters are null.
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.EntryFilter folderEntryRefFilter = null;

        protected GarreLix.FileSystem.UI.FileSystemVShellDB.EntryFilter FolderEntryRefFilter
        {
            get
            {
                return this.folderEntryRefFilter;
            }
            set
            {
                this.folderEntryRefFilter = value;
            }
        }

        /// <summary>
        /// Returns a fresh, non-detached node that shares this node's Context but none of its
        /// nested filters. Unlike CreateChild, it does not set IsRoot.
        /// </summary>
        public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateNode()
        {
            GarreLix.FileSystem.UI.FileSystemVShellDB.AssocFilter node = new GarreLix.FileSystem.UI.FileSystemVShellDB.AssocFilter();
            node.Context = this.Context;
            return node;
        }

        /// <summary>
        /// Same as CreateNode, but also sets IsRoot from the argument.
        /// </summary>
        public override GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode CreateChild(bool isRoot)
        {
            GarreLix.FileSystem.UI.FileSystemVShellDB.AssocFilter node = new GarreLix.FileSystem.UI.FileSystemVShellDB.AssocFilter();
            node.IsRoot = isRoot;
            node.Context = this.Context;
            return node;
        }

        public override System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> Grammar
        {
            get
            {
                // Returns Entries when an opening token is pending, or when another token is
                // pending while no group is open; otherwise it returns the full list. For example,
                // PendingToken set with IsOpenGroup true gives grammarItems. The same state with
                // IsOpenGroup false gives Entries, which on a normal node is just "(".
                if (((this.PendingOpenToken != null) 
                            || ((this.PendingToken != null) 
                            && !this.IsOpenGroup)))
                {
                    return this.Entries;
                }
                else
                {
                    return this.grammarItems;
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive match that includes the trailing dot. "AccessRoleRef." gives true,
        /// while "AccessRoleRef" and null give false.
        /// </summary>
        public override bool IsKnownOperator(string token)
        {
            return (((token == "AccessRoleRef.") 
                        || (token == "AccessSecurityRef.")) 
                        || (token == "FolderEntryRef."));
        }

        /// <summary>
        /// Creates the nested filter for a dotted prefix on first request, detached and with
        /// RootNode pointing back here, and returns that same instance on every later request. Any
        /// other token gives null. Several prefixes can each get a filter, but CompileNode uses
        /// only one of them.
        /// </summary>
        public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FindOperator(string token)
        {
            switch (token)
            {
                case "AccessRoleRef.":
                {
                    if ((this.AccessRoleRefFilter == null))
                    {
                        this.AccessRoleRefFilter = new GarreLix.FileSystem.UI.FileSystemVShellDB.RoleExpression(true);
                        this.AccessRoleRefFilter.RootNode = this;
                    }
                    return this.AccessRoleRefFilter;
                }
                case "AccessSecurityRef.":
                {
                    if ((this.AccessSecurityRefFilter == null))
                    {
                        this.AccessSecurityRefFilter = new GarreLix.FileSystem.UI.FileSystemVShellDB.AccessFilter(true);
                        this.AccessSecurityRefFilter.RootNode = this;
                    }
                    return this.AccessSecurityRefFilter;
                }
                case "FolderEntryRef.":
                {
                    if ((this.FolderEntryRefFilter == null))
                    {
                        this.FolderEntryRefFilter = new GarreLix.FileSystem.UI.FileSystemVShellDB.EntryFilter(true);
                        this.FolderEntryRefFilter.RootNode = this;
                    }
                    return this.FolderEntryRefFilter;
                }
                default:
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Compiles through exactly one branch, in fixed order: role, then security, then folder
        /// entry, then First. For a nested filter, source is wrapped in a member access on the name
        /// used in that branch, and a non-null reference is wrapped the same way. The nested filter
        /// therefore compiles against the related object, and its expression is returned unchanged.
        /// </summary>
        public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression source, System.Linq.Expressions.Expression reference, bool describe, out string description)
        {
            string tempMbrName;
            System.Linq.Expressions.Expression expr;
            if ((this.AccessRoleRefFilter != null))
            {
                if ((reference != null))
                {
                    reference = System.Linq.Expressions.Expression.PropertyOrField(reference, "__2045809573");
                }
                expr = this.AccessRoleRefFilter.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(source, "__2045809573"), reference, describe, out tempMbrName);
                // With describe true, MemberAccessFmt is filled with the resource string for the
                // undotted prefix name and the nested filter's own description. With describe
                // false, the result is the empty string, not null.
                description = (describe ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("AccessRoleRef", null), tempMbrName) : "");
                return expr;
            }
            else
            {
                if ((this.AccessSecurityRefFilter != null))
                {
                    if ((reference != null))
                    {
                        reference = System.Linq.Expressions.Expression.PropertyOrField(reference, "__491320665");
                    }
                    expr = this.AccessSecurityRefFilter.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(source, "__491320665"), reference, describe, out tempMbrName);
                    description = (describe ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("AccessSecurityRef", null), tempMbrName) : "");
                    return expr;
                }
                else
                {
                    if ((this.FolderEntryRefFilter != null))
                    {
                        if ((reference != null))
                        {
                            reference = System.Linq.Expressions.Expression.PropertyOrField(reference, "_1300151266");
                        }
                        expr = this.FolderEntryRefFilter.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(source, "_1300151266"), reference, describe, out tempMbrName);
                        description = (describe ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("FolderEntryRef", null), tempMbrName) : "");
                        return expr;
                    }
                    else
                    {
                        // No prefix was used on this level, so First compiles the plain source and
                        // reference and supplies the description itself.
                        return First.ToExpression(source, reference, describe, out description);
                    }
                }
            }
        }
    }
}
