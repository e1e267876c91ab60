using System;

namespace GarreLix.Serialization
{
    /// <summary>
    /// Id of one type or object node in a serialized graph, and the reference that points at it.
    /// Written for the missing class from its callers. Two ids are equal when IsEqualTo says so,
    /// so an id read back from a stream finds the node registered under an equal id.
    /// </summary>
    public abstract class NodeItem : SerializedNode
    {
        public override NodeItem ID { get { return null; } set { } }

        /// <summary>
        /// The object (or type node) the id stands for; held weakly like the nodes' values.
        /// </summary>
        WeakReference valueRef = null;
        public Object Value { get { return valueRef == null ? null : valueRef.Target; } set { valueRef = new WeakReference(value); } }

        public DataExportMode ExportMode = DataExportMode.None;
        public String ExportFileName = null;

        /// <summary>
        /// Position of an object member reference among its owner's object members.
        /// </summary>
        public Int32 MemberIndex = -1;

        /// <summary>
        /// True for a reference to no object (a null or skipped member).
        /// </summary>
        public Boolean IsNull = false;

        /// <summary>
        /// False when the id's entry was inherited from a parent serializer, so the node is not
        /// described in this serializer's output yet.
        /// </summary>
        public Boolean IsRegistered = true;

        public abstract Boolean IsEmpty { get; }
        public abstract NodeItem Copy();
        public abstract Boolean IsEqualTo(NodeItem other);

        public override Boolean Equals(Object obj)
        {
            return obj is NodeItem && IsEqualTo(obj as NodeItem);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
