/*
 * Keeps a CompositeNode weakly, so the garbage collector may still reclaim it, together with an
 * index, a type and a strongly held source node.
 */
namespace GarreLix.Serialization
{
    public class WeakValueHolder
    {
        private System.WeakReference weakReference = null;
        public CompositeNode WeakValue
        {
            get
            {
                // Before the first assignment there is no reference yet, so the getter returns
                // null.
                if (weakReference == null)
                {
                    return null;
                }

                return weakReference.Target as CompositeNode;
            }
            set
            {
                // Each assignment replaces the reference, and assigning null makes the getter
                // return null.
                weakReference = new System.WeakReference(value);
            }
        }

        private int index;
        public int Index
        {
            get => index;
            set => index = value;
        }

        private System.Type valueType;
        public System.Type type
        {
            get => valueType;
            set => valueType = value;
        }

        /// <summary>
        /// Unlike WeakValue, this is a strong reference and keeps its node alive.
        /// </summary>
        private CompositeNode source;
        public CompositeNode Source
        {
            get => source;
            set => source = value;
        }
    }
}
namespace GarreLix.Serialization
{
    public abstract class ValueSerializer : SerializedNode
    {
        protected ValueSerializer() { }
    }
}
