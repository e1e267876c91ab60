/*
 * Search leaf offering FileEntry8 image properties as filter fields: FileID, eight string fields
 * and three numeric ones. Rating, height and width use ComparisonNode with a parser that turns
 * typed text into a nullable double. The remaining fields use FieldDescriptor2 over string.
 * Construction fills grammarItems, then adds "(", "!" and a one-entry Entries list unless
 * detached. Grammar picks Entries or grammarItems from SearchNode's pending-token state, and the
 * leaf recognises no operators.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class ImageFilterLeaf : SearchNode
    {
        /// <summary>
        /// Built in the constructor and returned by reference from Grammar, so a caller's changes
        /// persist for this instance.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> grammarItems;
        /// <summary>
        /// The default is attached, which is what CreateNode and CreateChild produce.
        /// </summary>
        public ImageFilterLeaf() : this(false) { }
        protected System.Type DataType = null;
        /// <summary>
        /// detached decides only whether the "(", "!" and Entries "(" entries exist. With false the
        /// list holds 14 entries; with true it holds just the 12 field entries.
        /// </summary>
        public ImageFilterLeaf(bool detached)
        {
            grammarItems = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            FieldDescriptor d;
            FieldDescriptor2 descriptor;
            // FileID is the only field passing false as the fifth argument. The wrapping
            // FieldDescriptor repeats its key string and display name.
            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8), typeof(string), "__390303800", "FileID", false, false)
            {
                ContainingNode = this
            };
            d = new FieldDescriptor("__390303800", "FileID", descriptor);
            grammarItems.Add(d);
            {
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8), typeof(string), "__1473732534", "ImageTitle", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__1473732534", "ImageTitle", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8), typeof(string), "__2032496829", "ImageSubject", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__2032496829", "ImageSubject", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8), typeof(string), "_1588596689", "ImageTakenOn", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1588596689", "ImageTakenOn", descriptor);
                grammarItems.Add(d);
                // One variable is reused for all three numeric fields; each still gets its own
                // parser lambda and ContainingNode.
                ComparisonNode numericDescriptor;
                // typeof(double?) and true, true set this apart from the string fields. The lambda
                // uses double.TryParse with the current culture. "4" gives 4.0, while "abc", an
                // empty string or null give null rather than throwing. Under en-US, "1,000" gives
                // 1000 because thousands separators are allowed.
                numericDescriptor = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8), typeof(double?), "_424662796", "ImageRating", true, true, (v) =>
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
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8), typeof(string), "__1287650592", "ImageUri", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__1287650592", "ImageUri", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8), typeof(string), "_1935100339", "ImageAuthor", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1935100339", "ImageAuthor", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8), typeof(string), "_1999647381", "ImageComments", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1999647381", "ImageComments", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8), typeof(string), "__766415880", "ImageCopyright", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__766415880", "ImageCopyright", descriptor);
                grammarItems.Add(d);
                // Same parse rule as the rating field, so a height typed as "1080" compares as
                // 1080.0 and unparsable text becomes null.
                numericDescriptor = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8), typeof(double?), "__1567855178", "ImageHeight", true, true, (v) =>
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
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8), typeof(string), "_1176270169", "ImageKeywords", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1176270169", "ImageKeywords", descriptor);
                grammarItems.Add(d);
                // Third numeric field, parsed the same way. It comes last among the fields, after
                // ImageKeywords.
                numericDescriptor = new ComparisonNode(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8), typeof(double?), "_629840058", "ImageWidth", true, true, (v) =>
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
            // Token entries are appended after the twelve field entries. Their descriptor argument
            // is null because they bind no property.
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
            // A new list on each construction; Grammar switches to it when a token is pending.
            Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            if (detached == false)
            {
                d = new FieldDescriptor("(", "(", null);
                d.Description = "Sub-expression";
                Entries.Add(d);
            }
            // Recorded after both lists are built.
            IsDetached = detached;
        }
        /// <summary>
        /// The copy shares Context but is always attached, since the parameterless constructor is
        /// used.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new ImageFilterLeaf(){Context = Context};
        }
        /// <summary>
        /// Adds IsRoot from the argument to what CreateNode does.
        /// </summary>
        public override SearchNode CreateChild(bool isRoot)
        {
            return new ImageFilterLeaf(){IsRoot = isRoot, Context = Context};
        }
        public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // Example: with PendingToken set and IsOpenGroup false, only "(" is offered, or
                // nothing if detached. With IsOpenGroup true instead, the full field list comes
                // back.
                if ((PendingOpenToken != null) || (PendingToken != null && IsOpenGroup == false))
                {
                    return Entries;
                }
                return grammarItems;
            }
        }
        /// <summary>
        /// No operator string is known to a leaf.
        /// </summary>
        public override bool IsKnownOperator(string op)
        {
            return false;
        }
        /// <summary>
        /// Consistent with IsKnownOperator, nothing is ever found.
        /// </summary>
        public override FilterExpression FindOperator(string op)
        {
            return null;
        }
    }

}
