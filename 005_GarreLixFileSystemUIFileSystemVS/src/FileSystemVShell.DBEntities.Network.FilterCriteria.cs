/*
 * Defines one search node, ContextFilter, which offers an ID column and a name column restricted
 * to a single option. Both are bound to FileRecord19 or FolderRecord, depending on
 * FileSystemSyncView.IsInitialized when the node is constructed. Top-level instances also offer
 * grouping and negation, and Grammar switches to the short Entries list while a token is pending.
 * It has no navigation entries, so IsKnownOperator and FindOperator reject every name.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Controls;

using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
    {
    #region ContextFilter

    /// <summary>
    /// Represents a security domain filter criteria.
    /// </summary>    
    public class ContextFilter : SearchNode
        {
        

        #region Implementation

        /// <summary>
        /// Filled once in the constructor: ContextID, ContextName, then "(" and "!" when top-level.
        /// </summary>
        ObservableCollection<FieldDescriptor> _filterCriteriaCollection;

        protected Type DataType = null;

        #region Constructors

        public ContextFilter() : this(false) { }


        
        public ContextFilter(bool isSubfilter)
            {
            _filterCriteriaCollection = new ObservableCollection<FieldDescriptor>();

            // The record type is read once here and again in each block below, so all criteria
            // match DataType as long as the flag is stable during construction.
            if (FileSystemSyncView.IsInitialized)
                this.DataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord19);
            else
                this.DataType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord);


            {
            FieldDescriptor criteriaDescriptor;
            FieldDescriptor2 propertyCriteriaDescr;

            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord19),
                    typeof(System.String),
                    "_1529132875",
                    "ContextID",
                    false,
                    false);
            else
                propertyCriteriaDescr = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord),
                    typeof(System.String),
                    "_1529132875",
                    "ContextID",
                    false,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "_1529132875",
                "ContextID",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            {
            FieldDescriptor criteriaDescriptor;
            ValueCriterion<string> propertyCriteriaDescr;  String[] optionsForControl;


            // A single option, "Default", in both branches.
            if (FileSystemSyncView.IsInitialized)
                optionsForControl = new String[] { "Default" };
            else
                optionsForControl = new String[] { "Default" };

            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr = new ValueCriterion<string>(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord19),
                    typeof(System.String),
                    "__347377997",
                    "ContextName",
                    false,
                    false,
                    optionsForControl, true);
            else
                propertyCriteriaDescr = new ValueCriterion<string>(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord),
                    typeof(System.String),
                    "__347377997",
                    "ContextName",
                    false,
                    false,
                    optionsForControl, true);

            // Wrapped holds a plain string descriptor for the same member, so one entry exposes
            // both the option list and the column.
            if (FileSystemSyncView.IsInitialized)
                propertyCriteriaDescr.Wrapped = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord19),
                    typeof(System.String),
                    "__347377997",
                    "ContextName",
                    false,
                    false);
            else
                propertyCriteriaDescr.Wrapped = new FieldDescriptor2(
                    typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderRecord),
                    typeof(System.String),
                    "__347377997",
                    "ContextName",
                    false,
                    false);

            propertyCriteriaDescr.ContainingNode = this;

            criteriaDescriptor = new FieldDescriptor(
                "__347377997",
                "ContextName",
                propertyCriteriaDescr);
            _filterCriteriaCollection.Add(criteriaDescriptor);
            }

            // Grouping and negation are added only for top-level filters.
            if (!isSubfilter)
                {
                FieldDescriptor criteriaDescriptor;

                criteriaDescriptor = new FieldDescriptor("(", "(", null);
                criteriaDescriptor.Description = "Sub-expression";
                _filterCriteriaCollection.Add(criteriaDescriptor);
                }

            if (!isSubfilter)
                {
                FieldDescriptor criteriaDescriptor;

                criteriaDescriptor = new FieldDescriptor("!", "!", null);
                criteriaDescriptor.Description = "Not";
                _filterCriteriaCollection.Add(criteriaDescriptor);
                }

            // Short grammar used while a token is pending: "(" for a top-level filter, empty for a
            // subfilter.
            Entries = new ObservableCollection<FieldDescriptor>();

            if (!isSubfilter)
                {
                FieldDescriptor criteriaDescriptor;

                criteriaDescriptor = new FieldDescriptor("(", "(", null);
                criteriaDescriptor.Description = "Sub-expression";
                Entries.Add(criteriaDescriptor);
                }

            // Subfilters are marked detached. The parameterless path used by CreateNode and
            // CreateChild always passes false here.
            this.IsDetached = isSubfilter;
            }

        #endregion





        #region SearchNode Members


        public override FilterExpression CreateNode()
            {
            return new ContextFilter()
            {
                Context = this.Context
            };
            }

        /// <summary>
        /// The parameterless constructor gives the child the top-level grammar; the argument only
        /// sets IsRoot.
        /// </summary>
        public override SearchNode CreateChild(bool isSubfilter)
            {
            return new ContextFilter() { IsRoot = isSubfilter, Context = this.Context };
            }


        #endregion



        /// <summary>
        /// Returns Entries when an opening token is pending, or when a token is pending outside an
        /// open group; otherwise it returns the full list.
        /// </summary>
        public override ObservableCollection<FieldDescriptor> Grammar
            {
            get
                {
                if (PendingOpenToken != null || (PendingToken != null && !IsOpenGroup))
                    return Entries;
                else
                    return _filterCriteriaCollection;
                }
            }


        /// <summary>
        /// Every name falls to default and returns false, so no reference chain can start from this
        /// node.
        /// </summary>
        public override bool IsKnownOperator(string propertyName)
            {
            switch (propertyName)
                {
                default:
                    return false;
                }
            }

        /// <summary>
        /// Every name returns null, so this node never creates a nested filter.
        /// </summary>
        public override FilterExpression FindOperator(string propertyName)
            {
            switch (propertyName)
                {
                default:
                    return null;
                }
            }
        #endregion
        }
    #endregion
    }
