/*
 * Filter group adding FileID and MetaInfo on FileRecord23 to the grammar inherited from
 * ApplicationCriteria2. The constructor calls the base with true, sets dataEntityType, adds the
 * two fields and copies every base entry whose Name is not already present. When attached, it then
 * appends "(" and "!". Grammar returns Entries while a token is pending and the merged list
 * otherwise, and operator checks go to the base class.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class MetaFilterNode : ApplicationCriteria2
    {
        private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> grammarItems;
        public MetaFilterNode() : this(false) { }
        /// <summary>
        /// base(true) runs first whatever detached is; IsDetached takes detached only at the end.
        /// </summary>
        public MetaFilterNode(bool detached) : base(true)
        {
            grammarItems = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            // Sets the base field so it matches the type the two descriptors below use.
            dataEntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23);
            FieldDescriptor d;
            FieldDescriptor2 descriptor;
            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23), typeof(string), "__390303800", "FileID", false, false)
            {
                ContainingNode = this
            };
            d = new FieldDescriptor("__390303800", "FileID", descriptor);
            grammarItems.Add(d);
            {
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord23), typeof(string), "__423359324", "MetaInfo", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__423359324", "MetaInfo", descriptor);
                grammarItems.Add(d);
            }
            // The node's own FileID and MetaInfo win any name clash. Example: a base entry called
            // MetaInfo would be skipped, while entries with new names follow after MetaInfo in
            // base order.
            foreach (FieldDescriptor d1 in base.Grammar)
            {
                if (grammarItems.Where(d2 => d2.Name == d1.Name).Count() == 0)
                {
                    grammarItems.Add(d1);
                }
            }
            // Added after the merge, so they come last when attached.
            if (detached == false)
            {
                d = new FieldDescriptor(("("), "(", null);
                d.Description = "Sub-expression";
                grammarItems.Add(d);
            }
            if (detached == false)
            {
                d = new FieldDescriptor("!", "!", null);
                d.Description = "Not";
                grammarItems.Add(d);
            }
            // Replaces whatever Entries the base built; it holds "(" when attached and nothing
            // when detached.
            Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            if (detached == false)
            {
                d = new FieldDescriptor("(", "(", null);
                d.Description = "Sub-expression";
                Entries.Add(d);
            }
            IsDetached = detached;
        }
        /// <summary>
        /// New attached node with shared Context.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new MetaFilterNode(){Context = Context};
        }
        public override SearchNode CreateChild(bool isRoot)
        {
            return new MetaFilterNode(){IsRoot = isRoot, Context = Context};
        }
        public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // Same switch as the other nodes: Entries while a token is pending, otherwise the
                // merged list.
                if ((PendingOpenToken != null) || (PendingToken != null && IsOpenGroup == false))
                {
                    return Entries;
                }
                return grammarItems;
            }
        }
        /// <summary>
        /// The recognised operators are exactly the base class's.
        /// </summary>
        public override bool IsKnownOperator(string op)
        {
            return base.IsKnownOperator(op);
        }
        public override FilterExpression FindOperator(string op)
        {
            return base.FindOperator(op);
        }
    }

}
