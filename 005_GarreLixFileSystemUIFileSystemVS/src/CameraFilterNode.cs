/*
 * Camera and GPS filter group that layers its own FileEntry15 fields over the image grammar it
 * inherits from ImageFilterNode. The base constructor runs first with true and builds the image
 * list as detached. This constructor then replaces dataEntityType, adds FileID and nine camera
 * fields, and copies across each inherited entry whose Name is not yet taken. Only after that does
 * it append "(" and "!" when attached. Grammar chooses between the merged list and Entries from
 * the pending-token state, and operator lookups defer to ImageFilterNode.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class CameraFilterNode : ImageFilterNode
    {
        /// <summary>
        /// This list is separate from ImageFilterNode's private list of the same name. The instance
        /// holds both, and the Grammar override here returns only this one.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> grammarItems;
        public CameraFilterNode() : this(false) { }
        /// <summary>
        /// The base call passes true whatever detached is, so the image list built by
        /// ImageFilterNode adds no "(" or "!" of its own. IsDetached is set from detached at the
        /// end of this constructor.
        /// </summary>
        public CameraFilterNode(bool detached) : base(true)
        {
            grammarItems = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            // Overwrites the FileEntry9 type that ImageFilterNode stored during the base call. The
            // image descriptors copied in below still name FileEntry9.
            dataEntityType = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15);
            FieldDescriptor d;
            FieldDescriptor2 descriptor;
            // These descriptors target FileEntry15 and point ContainingNode at this node. The
            // base-built image descriptors point at the same object, because this inside the base
            // constructor is this same instance.
            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15), typeof(string), "__390303800", "FileID", false, false)
            {
                ContainingNode = this
            };
            d = new FieldDescriptor("__390303800", "FileID", descriptor);
            grammarItems.Add(d);
            {
                // Nine string camera and GPS fields, each passing true, false as the last two
                // arguments. They are added in a fixed order that the final list keeps.
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15), typeof(string), "__1907284182", "CameraModel", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__1907284182", "CameraModel", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15), typeof(string), "__1572714342", "CameraManufacturer", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__1572714342", "CameraManufacturer", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15), typeof(string), "_1335598681", "GPSAltitude", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1335598681", "GPSAltitude", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15), typeof(string), "_1356778624", "GPSAltitudeRef", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1356778624", "GPSAltitudeRef", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15), typeof(string), "_2040888423", "GPSLatitude", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_2040888423", "GPSLatitude", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15), typeof(string), "__918808099", "GPSLatitudeRef", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__918808099", "GPSLatitudeRef", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15), typeof(string), "_1473782113", "GPSLongitude", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1473782113", "GPSLongitude", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15), typeof(string), "_1382514936", "GPSLongitudeRef", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1382514936", "GPSLongitudeRef", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15), typeof(string), "_1764067788", "GPSTimeStamp", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1764067788", "GPSTimeStamp", descriptor);
                grammarItems.Add(d);
            }
            // base.Grammar calls ImageFilterNode's getter, so with no token pending it yields that
            // class's list. An entry is copied only when no entry already here shares its Name.
            // Example: the inherited FileID is skipped because FileID was added above, while
            // ImageTitle is appended after GPSTimeStamp.
            foreach (FieldDescriptor d1 in base.Grammar)
            {
                if (grammarItems.Where(d2 => d2.Name == d1.Name).Count() == 0)
                {
                    grammarItems.Add(d1);
                }
            }
            // Added after the merge, so when attached, "(" and "!" are the last two entries.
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
            // Replaces the Entries list that the base constructor set up. Attached nodes get a
            // single "(" entry.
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
        /// Uses the parameterless constructor, so the new node is attached whatever this one is,
        /// and it shares Context.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new CameraFilterNode(){Context = Context};
        }
        /// <summary>
        /// Same as CreateNode, with IsRoot taken from the argument.
        /// </summary>
        public override SearchNode CreateChild(bool isRoot)
        {
            return new CameraFilterNode(){IsRoot = isRoot, Context = Context};
        }
        public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // A pending open token, or a pending token outside an open group, limits the
                // choices to Entries; otherwise the merged list is returned.
                if ((PendingOpenToken != null) || (PendingToken != null && IsOpenGroup == false))
                {
                    return Entries;
                }
                return grammarItems;
            }
        }
        /// <summary>
        /// Delegates to ImageFilterNode, so this group recognises exactly the operators the image
        /// group does.
        /// </summary>
        public override bool IsKnownOperator(string op)
        {
            return base.IsKnownOperator(op);
        }
        /// <summary>
        /// Same delegation for the lookup that returns the operator's expression.
        /// </summary>
        public override FilterExpression FindOperator(string op)
        {
            return base.FindOperator(op);
        }
    }

}
