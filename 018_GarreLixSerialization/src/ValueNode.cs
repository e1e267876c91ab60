/*
 * Holds one leaf value for the serializer. Inspect stores the incoming object and ToObject hands
 * it back, and each call refreshes IsNull from whether that object is null.
 */
using System;

namespace GarreLix.Serialization
{
    public abstract class ValueNode : SerializedNode
    {
        public bool IsDirty = false;
        /// <summary>
        /// Leaf values carry no identity: the getter yields null and any assignment is discarded.
        /// </summary>
        public override NodeItem ID
        {
            get { return null; }
            set { }
        }

        private object storedValue = null;
        public object value
        {
            get { return storedValue; }
            set { storedValue = value; }
        }
        private Type storedType = null;
        public virtual Type type
        {
            get { return storedType; }
            set { storedType = value; }
        }
        public override void Inspect(object obj, out DataExportMode mode)
        {
            mode = DataExportMode.None;
            value = obj;
            IsNull = obj == null;
        }
        public override void ToObject(out object obj)
        {
            obj = value;
            IsNull = obj == null;
        }

        public bool IsNull = false;
    }
}
