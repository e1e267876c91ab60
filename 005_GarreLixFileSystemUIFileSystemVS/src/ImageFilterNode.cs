/*
 * Image filter group that joins FileEntry9 image fields with whatever grammar FileFilterGroup
 * supplies, then offers the merged list while a search is composed. The constructor calls the base
 * with true and records FileEntry9 as dataEntityType. It then adds FileID plus eight string and
 * three numeric fields, copies inherited entries whose Name is new, and appends "(" and "!" when
 * attached. Grammar switches to Entries while a token is pending, and operator checks pass
 * straight to FileFilterGroup. CameraFilterNode builds on this class through its constructor and
 * through base.Grammar.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ImageFilterNode : FileFilterGroup
    {
        /// <summary>
        /// Private to this class, so a derived node keeps its own separate list. This one is read
        /// through this class's Grammar getter, including from a subclass via base.Grammar.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> grammarItems;
        public ImageFilterNode() : this(false) { }
        /// <summary>
        /// base(true) is fixed regardless of detached. IsDetached is set from detached at the end,
        /// after the base has run.
        /// </summary>
        public ImageFilterNode(bool detached) : base(true)
        {
            grammarItems = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            // dataEntityType is a base member, so a derived constructor that runs after this one
            // can replace it, as CameraFilterNode does.
            dataEntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9);
            FieldDescriptor d;
            FieldDescriptor2 descriptor;
            // All descriptors here target FileEntry9, and FileID alone passes false as the fifth
            // argument. ContainingNode is the object being built, which may be a subclass
            // instance.
            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9), typeof(string), "__390303800", "FileID", false, false)
            {
                ContainingNode = this
            };
            d = new FieldDescriptor("__390303800", "FileID", descriptor);
            grammarItems.Add(d);
            {
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9), typeof(string), "__1473732534", "ImageTitle", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__1473732534", "ImageTitle", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9), typeof(string), "__2032496829", "ImageSubject", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__2032496829", "ImageSubject", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9), typeof(string), "_1588596689", "ImageTakenOn", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1588596689", "ImageTakenOn", descriptor);
                grammarItems.Add(d);
                // Shared variable for the three numeric ComparisonNode fields.
                ComparisonNode numericDescriptor;
                // The parser runs double.TryParse in the current culture. "3" becomes 3.0, while
                // "", null or "three" become null instead of raising an exception.
                numericDescriptor = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9), typeof(double?), "_424662796", "ImageRating", true, true, (v) =>
                {
                    double value;
                    if (double.TryParse(v, out value))
                    {
                        return value;
                    }
                    else
                    {
                        return null;
                    }
                })
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_424662796", "ImageRating", numericDescriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9), typeof(string), "__1287650592", "ImageUri", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__1287650592", "ImageUri", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9), typeof(string), "_1935100339", "ImageAuthor", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1935100339", "ImageAuthor", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9), typeof(string), "_1999647381", "ImageComments", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1999647381", "ImageComments", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9), typeof(string), "__766415880", "ImageCopyright", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__766415880", "ImageCopyright", descriptor);
                grammarItems.Add(d);
                // Height uses the same parser, so "720" gives 720.0.
                numericDescriptor = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9), typeof(double?), "__1567855178", "ImageHeight", true, true, (v) =>
                {
                    double value;
                    if (double.TryParse(v, out value))
                    {
                        return value;
                    }
                    else
                    {
                        return null;
                    }
                })
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__1567855178", "ImageHeight", numericDescriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9), typeof(string), "_1176270169", "ImageKeywords", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1176270169", "ImageKeywords", descriptor);
                grammarItems.Add(d);
                // Width follows the same rule and is the last field added before the merge.
                numericDescriptor = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9), typeof(double?), "_629840058", "ImageWidth", true, true, (v) =>
                {
                    double value;
                    if (double.TryParse(v, out value))
                    {
                        return value;
                    }
                    else
                    {
                        return null;
                    }
                })
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_629840058", "ImageWidth", numericDescriptor);
                grammarItems.Add(d);
            }
            // Only base entries whose Name is absent are added, so this class's descriptors win
            // any clash. Example: a base entry named FileID would be skipped, keeping the
            // FileEntry9 one. base.Grammar is whatever FileFilterGroup's getter returns at this
            // point in construction.
            foreach (FieldDescriptor d1 in base.Grammar)
            {
                if (grammarItems.Where(d2 => d2.Name == d1.Name).Count() == 0)
                {
                    grammarItems.Add(d1);
                }
            }
            // Appended after the merged entries, so attached nodes end with "(" and "!".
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
            // Replaces any Entries left by the base constructor; a subclass constructor may later
            // replace it again.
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
        /// Returns an attached ImageFilterNode sharing Context, even when called on a subclass that
        /// does not override it.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new ImageFilterNode(){Context = Context};
        }
        /// <summary>
        /// Like CreateNode, with IsRoot from the caller.
        /// </summary>
        public override SearchNode CreateChild(bool isRoot)
        {
            return new ImageFilterNode(){IsRoot = isRoot, Context = Context};
        }
        public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // Returns Entries when PendingOpenToken is set, or when PendingToken is set
                // outside an open group; otherwise the merged list.
                if ((PendingOpenToken != null) || (PendingToken != null && IsOpenGroup == false))
                {
                    return Entries;
                }
                return grammarItems;
            }
        }
        /// <summary>
        /// Defers to FileFilterGroup's operator set.
        /// </summary>
        public override bool IsKnownOperator(string op)
        {
            return base.IsKnownOperator(op);
        }
        /// <summary>
        /// Defers the operator lookup to FileFilterGroup.
        /// </summary>
        public override FilterExpression FindOperator(string op)
        {
            return base.FindOperator(op);
        }
    }

}
