/*
 * Pairs a resource with a content item and access and modification times, and orders entries by
 * their Resource using the resource's own comparison.
 */
using System;

using GarreLix;
using GarreLix.Resources.Encoders;
using GarreLix.Resources.Shared;


namespace GarreLix.Code.Globalization
{
    [Serializable]
    public class ResourceEntry : IComparable
    {
        public DateTime LastAccessed;
        public DateTime LastModified;
        public IResource Resource = null;
        public ContentBase Item = null;

        public int CompareTo(object obj)
        {
            ResourceEntry other = obj as ResourceEntry;

            // Entries without a Resource sort first, and two entries without one compare equal.
            if (Resource == null && other.Resource != null) return -1;
            if (Resource != null && other.Resource == null) return 1;
            if (Resource == null && other.Resource == null) return 0;

            return Resource.CompareTo(other.Resource);
        }
    }
}
