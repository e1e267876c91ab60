/*
 * Search leaf whose only fields are FileID and MetaInfo on FolderEntry2, both string-typed. When
 * attached, it also offers "(" and "!" in its main list and "(" alone in Entries. Grammar chooses
 * between those two lists from the pending-token state. The leaf recognises no operators.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class MetaFilterLeaf : SearchNode
    {
        private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> grammarItems;
        public MetaFilterLeaf() : this(false) { }
        protected System.Type DataType = null;
        /// <summary>
        /// With detached false, the main list has four entries: FileID, MetaInfo, "(", "!". With
        /// true, it holds only the two fields.
        /// </summary>
        public MetaFilterLeaf(bool detached)
        {
            grammarItems = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            FieldDescriptor d;
            FieldDescriptor2 descriptor;
            // FileID passes false as the fifth argument; MetaInfo passes true.
            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2), typeof(string), "__390303800", "FileID", false, false)
            {
                ContainingNode = this
            };
            d = new FieldDescriptor("__390303800", "FileID", descriptor);
            grammarItems.Add(d);
            {
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2), typeof(string), "__423359324", "MetaInfo", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__423359324", "MetaInfo", descriptor);
                grammarItems.Add(d);
            }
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
            // Entries holds just "(" when attached and is empty when detached.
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
        /// Always attached, sharing Context.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new MetaFilterLeaf(){Context = Context};
        }
        /// <summary>
        /// Same as CreateNode, plus IsRoot.
        /// </summary>
        public override SearchNode CreateChild(bool isRoot)
        {
            return new MetaFilterLeaf(){IsRoot = isRoot, Context = Context};
        }
        public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // A pending open token, or a pending token outside an open group, narrows the
                // choices to Entries.
                if ((PendingOpenToken != null) || (PendingToken != null && IsOpenGroup == false))
                {
                    return Entries;
                }
                return grammarItems;
            }
        }
        /// <summary>
        /// Leaves know no operators; FindOperator returns null to match.
        /// </summary>
        public override bool IsKnownOperator(string op)
        {
            return false;
        }
        public override FilterExpression FindOperator(string op)
        {
            return null;
        }
    }

}
