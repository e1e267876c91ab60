/*
 * Describes one level of a filter query over FileEntry11 entities, or over LegacyFolderRecord
 * entities when FileSystemSyncView.IsInitialized is false. The constructor lists two string fields
 * and two dotted reference prefixes. Grammar picks that list or a shorter one from the base
 * class's pending-token state. FindOperator lazily creates a nested AccountQueryNode or LinkFilter
 * when a prefix is chosen. CompileNode builds a LINQ expression through whichever nested filter
 * exists, account first, or otherwise through First.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class FolderFilter : GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode
    {
        /// <summary>
        /// Builds a non-detached node, so "(" and "!" are offered.
        /// </summary>
        public FolderFilter()
            : this(false)
        {
        }

        /// <summary>
        /// Full token list, built once. Grammar returns this same instance whenever no token is
        /// pending.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> grammarItems;

        /// <summary>
        /// Fixed at construction: FileEntry11 when the sync view is initialised, LegacyFolderRecord
        /// otherwise.
        /// </summary>
        protected System.Type EntityType = null;

        /// <summary>
        /// Adds AssocID and BasePath, each with ContainingNode set to this node and its entity type
        /// picked by the same IsInitialized test as EntityType, then the two dotted prefixes.
        /// Neither reference gets an undotted PropertyExpression entry here. Detached nodes, which
        /// FindOperator produces, omit "(" and "!".
        /// </summary>
        public FolderFilter(bool isDetached)
        {
            this.grammarItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor>();
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                EntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry11);
            else
                EntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyFolderRecord);
            GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor vld = default(GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor);
            GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2 item;
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry11), typeof(string), "__661386167", "AssocID", false, false));
            else
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyFolderRecord), typeof(string), "__661386167", "AssocID", false, false));
            item.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__661386167", "AssocID", item));
            this.grammarItems.Add(vld);
            if(GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry11), typeof(string), "_462153490", "BasePath", true, false));
            else
                item = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyFolderRecord), typeof(string), "_462153490", "BasePath", true, false));
            item.ContainingNode = this;
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("_462153490", "BasePath", item));
            this.grammarItems.Add(vld);
            // Prefix tokens carry no descriptor; IsKnownOperator and FindOperator turn them into
            // nested filters.
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__1300807312", "AccessAccountRef.", null));
            this.grammarItems.Add(vld);
            vld = (new GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor("__765414875", "FolderLinkRef.", null));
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
            // Short list for Grammar while a token is pending: only "(" on a normal node, empty
            // when detached.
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
        /// Stays null until FindOperator sees "AccessAccountRef.". Once set, CompileNode uses it
        /// ahead of the link filter.
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.AccountQueryNode accessAccountRefFilter = null;

        protected GarreLix.FileSystem.UI.FileSystemVShellDB.AccountQueryNode AccessAccountRefFilter
        {
            get
            {
                return this.accessAccountRefFilter;
            }
            set
            {
                this.accessAccountRefFilter = value;
            }
        }

        /// <summary>
        /// Created for "FolderLinkRef.". CompileNode uses it only when the account filter is null.
        /// </summary>
        private GarreLix.FileSystem.UI.FileSystemVShellDB.LinkFilter folderLinkRefFilter = null;

        protected GarreLix.FileSystem.UI.FileSystemVShellDB.LinkFilter FolderLinkRefFilter
        {
            get
            {
                return this.folderLinkRefFilter;
            }
            set
            {
                this.folderLinkRefFilter = value;
            }
        }

        /// <summary>
        /// Fresh non-detached node that shares only Context. IsRoot is not set, and no nested
        /// filter is copied.
        /// </summary>
        public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CreateNode()
        {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FolderFilter node = new GarreLix.FileSystem.UI.FileSystemVShellDB.FolderFilter();
            node.Context = this.Context;
            return node;
        }

        /// <summary>
        /// Same as CreateNode, plus IsRoot taken from the argument.
        /// </summary>
        public override GarreLix.FileSystem.UI.FileSystemVShellDB.SearchNode CreateChild(bool isRoot)
        {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FolderFilter node = new GarreLix.FileSystem.UI.FileSystemVShellDB.FolderFilter();
            node.IsRoot = isRoot;
            node.Context = this.Context;
            return node;
        }

        public override System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FieldDescriptor> Grammar
        {
            get
            {
                // Returns Entries while an opening token is pending, or while another token is
                // pending outside an open group. Otherwise it returns the full list, including
                // when nothing is pending.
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

        public override bool IsKnownOperator(string token)
        {
            // Exact, case-sensitive match on the two dotted prefixes. Anything else, including
            // null, gives false.
            return ((token == "AccessAccountRef.") 
                        || (token == "FolderLinkRef."));
        }

        /// <summary>
        /// Creates the nested filter for a prefix on first request, detached and rooted at this
        /// node, and returns that instance on later requests. Other tokens give null.
        /// </summary>
        public override GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FindOperator(string token)
        {
            switch (token)
            {
                case "AccessAccountRef.":
                {
                    if ((this.AccessAccountRefFilter == null))
                    {
                        this.AccessAccountRefFilter = new GarreLix.FileSystem.UI.FileSystemVShellDB.AccountQueryNode(true);
                        this.AccessAccountRefFilter.RootNode = this;
                    }
                    return this.AccessAccountRefFilter;
                }
                case "FolderLinkRef.":
                {
                    if ((this.FolderLinkRefFilter == null))
                    {
                        this.FolderLinkRefFilter = new GarreLix.FileSystem.UI.FileSystemVShellDB.LinkFilter(true);
                        this.FolderLinkRefFilter.RootNode = this;
                    }
                    return this.FolderLinkRefFilter;
                }
                default:
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads the backing fields directly, which hold the same values the properties return.
        /// Tries the account filter, then the link filter, then First. For a nested filter, source
        /// and a non-null reference are both wrapped in a member access on the name used in that
        /// branch. The description wraps the nested text with MemberAccessFmt and the prefix's
        /// resource string, or is empty when describe is false.
        /// </summary>
        public override System.Linq.Expressions.Expression CompileNode(System.Linq.Expressions.Expression source, System.Linq.Expressions.Expression reference, bool describe, out string description)
        {
            string tempMbrName;
            System.Linq.Expressions.Expression expr;
            if ((this.accessAccountRefFilter != null))
            {
                if ((reference != null))
                {
                    reference = System.Linq.Expressions.Expression.PropertyOrField(reference, "_586863989");
                }
                expr = this.accessAccountRefFilter.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(source, "_586863989"), reference, describe, out tempMbrName);
                description = (describe ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("AccessAccountRef", null), tempMbrName) : "");
                return expr;
            }
            else
            {
                if ((this.folderLinkRefFilter != null))
                {
                    if ((reference != null))
                    {
                        reference = System.Linq.Expressions.Expression.PropertyOrField(reference, "__925321253");
                    }
                    expr = this.folderLinkRefFilter.ToExpression(System.Linq.Expressions.Expression.PropertyOrField(source, "__925321253"), reference, describe, out tempMbrName);
                    description = (describe ? string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("FolderLinkRef", null), tempMbrName) : "");
                    return expr;
                }
                else
                {
                    // No prefix was used on this level, so First compiles the unchanged source and
                    // reference.
                    return First.ToExpression(source, reference, describe, out description);
                }
            }
        }
    }
}
