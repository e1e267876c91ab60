/*
 * Builds the list of fields and tokens a search leaf offers while a filter over ItemRecord camera
 * and GPS properties is being typed, and hands back either that list or a shorter one depending on
 * which token is pending. The constructor fills grammarItems with one FieldDescriptor per
 * property. Each wraps a FieldDescriptor2 whose ContainingNode points back at this leaf. Unless
 * the leaf is detached, the "(" and "!" entries are appended after the fields. Grammar reads
 * PendingOpenToken, PendingToken and IsOpenGroup from SearchNode to choose the list, and the
 * operator lookups always answer false and null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class CameraFilterLeaf : SearchNode
    {
        /// <summary>
        /// Grammar hands out this same collection by reference, so edits a caller makes show up in
        /// later reads on this instance.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> grammarItems;
        /// <summary>
        /// The parameterless form builds an attached leaf with the "(" and "!" entries present;
        /// CreateNode and CreateChild both go through it.
        /// </summary>
        public CameraFilterLeaf() : this(false) { }
        protected System.Type DataType = null;
        /// <summary>
        /// detached only gates the three token entries. The ten field descriptors are added either
        /// way, so a detached leaf offers the fields with no grouping or negation.
        /// </summary>
        public CameraFilterLeaf(bool detached)
        {
            grammarItems = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            FieldDescriptor d;
            FieldDescriptor2 descriptor;
            // FileID goes in first and is the only field here passing false as the fifth argument.
            // Each FieldDescriptor repeats the key string and display name of the FieldDescriptor2
            // it wraps.
            descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord), typeof(string), "__390303800", "FileID", false, false)
            {
                ContainingNode = this
            };
            d = new FieldDescriptor("__390303800", "FileID", descriptor);
            grammarItems.Add(d);
            {
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord), typeof(string), "__1907284182", "CameraModel", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__1907284182", "CameraModel", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord), typeof(string), "__1572714342", "CameraManufacturer", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__1572714342", "CameraManufacturer", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord), typeof(string), "_1335598681", "GPSAltitude", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1335598681", "GPSAltitude", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord), typeof(string), "_1356778624", "GPSAltitudeRef", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1356778624", "GPSAltitudeRef", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord), typeof(string), "_2040888423", "GPSLatitude", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_2040888423", "GPSLatitude", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord), typeof(string), "__918808099", "GPSLatitudeRef", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("__918808099", "GPSLatitudeRef", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord), typeof(string), "_1473782113", "GPSLongitude", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1473782113", "GPSLongitude", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord), typeof(string), "_1382514936", "GPSLongitudeRef", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1382514936", "GPSLongitudeRef", descriptor);
                grammarItems.Add(d);
                descriptor = new FieldDescriptor2(typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord), typeof(string), "_1764067788", "GPSTimeStamp", true, false)
                {
                    ContainingNode = this
                };
                d = new FieldDescriptor("_1764067788", "GPSTimeStamp", descriptor);
                grammarItems.Add(d);
            }
            // Token entries come after the fields, so with detached false the list is the ten
            // fields followed by "(" and "!", twelve entries in all. Their descriptor argument is
            // null because they bind no property.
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
            // Entries is rebuilt on every construction. It holds just "(" when attached and
            // nothing when detached, and Grammar returns it while a token is pending.
            Entries = new System.Collections.ObjectModel.ObservableCollection<FieldDescriptor>();
            if (detached == false)
            {
                d = new FieldDescriptor("(", "(", null);
                d.Description = "Sub-expression";
                Entries.Add(d);
            }
            // Recorded last, after both lists exist.
            IsDetached = detached;
        }
        /// <summary>
        /// The copy gets the same Context but not this leaf's detached state, because the
        /// parameterless constructor always builds an attached leaf.
        /// </summary>
        public override FilterExpression CreateNode()
        {
            return new CameraFilterLeaf(){Context = Context};
        }
        /// <summary>
        /// Same as CreateNode, plus IsRoot taken from the caller.
        /// </summary>
        public override SearchNode CreateChild(bool isRoot)
        {
            return new CameraFilterLeaf(){IsRoot = isRoot, Context = Context};
        }
        public override System.Collections.ObjectModel.ObservableCollection<FieldDescriptor> Grammar
        {
            get
            {
                // Example: with PendingOpenToken set, Entries is returned. With PendingToken set
                // and IsOpenGroup true, the test fails and grammarItems is returned. With both
                // pending values null, grammarItems is also returned.
                if ((PendingOpenToken != null) || (PendingToken != null && IsOpenGroup == false))
                {
                    return Entries;
                }
                return grammarItems;
            }
        }
        /// <summary>
        /// A leaf has no operators of its own, so every op string, null or empty included, is
        /// reported as unknown.
        /// </summary>
        public override bool IsKnownOperator(string op)
        {
            return false;
        }
        /// <summary>
        /// Consistent with IsKnownOperator: no op maps to an expression, so callers always get
        /// null.
        /// </summary>
        public override FilterExpression FindOperator(string op)
        {
            return null;
        }
    }

}
