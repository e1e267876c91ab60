/*
 * Equality comparer for NodeItem keys: Equals uses IsEqualTo, and GetHashCode uses the item's own
 * hash code.
 */
using System.Collections.Generic;

namespace GarreLix.Serialization
{
    public class KeyComparer<T> : IEqualityComparer<T> where T : NodeItem
    {
        public bool Equals(T x, T y)
        {
            return x.IsEqualTo(y);
        }

        public int GetHashCode(T obj)
        {
            return obj.GetHashCode();
        }
    }
}
