/*
 * Extends MediaItem with an array of content items that a hidden flag can mask. It can also reduce
 * pending changes to a single dirty collection.
 */
using System;
using GarreLix.Resources.Encoders;
using GarreLix.Resources.Shared;

namespace GarreLix.Resources.Shared
{
    [Serializable]
    public class MediaCollection : MediaItem, IComparable
    {
        public bool IsHidden2 = false;
        public ContentItem[] ItemArray = null;
        public ContentItem[] Items { get
        {
            // While IsHidden2 is set, reads return an empty array and writes are ignored, so
            // ItemArray keeps its value.
            if (IsHidden2) return new ContentItem[0];
            return ItemArray;
        }
        set
        {
            if (!IsHidden2)
            {
                ItemArray = value;
            }
        }
        }

        public int CompareTo(object obj)
        {
            MediaCollection other = obj as MediaCollection;
            // A null or non-collection argument makes this instance sort after it. Hidden
            // collections come first, then the order is by ID, and for equal IDs by the difference
            // in Version.
            if (other == null) return 1;
            if (IsHidden2 && !other.IsHidden2) return -1;
            if (!IsHidden2 && other.IsHidden2) return 1;
            if (ID == other.ID)
            {
                if (Version != other.Version) return Version - other.Version;
                return 0;
            }
            return string.Compare(ID, other.ID);
        }


        /// <summary>
        /// Compression of nested changes
        /// </summary>
        public bool TryGetChanged(out MediaCollection Changed)
        {
            if (IsDirty)
            {
                // A dirty collection is reported as itself. Otherwise only the first dirty item is
                // reported, wrapped in a new collection that copies this collection's identity and
                // offsets and takes that item's content type, decoded data and note.
                Changed = this;
                return true;
            }

            if (Items != null)
            {
                foreach (ContentItem item in Items)
                {
                    if (item.IsDirty)
                    {
                        Changed = new MediaCollection();
                        Changed.ID = this.ID;
                        Changed.Version = Version;
                        Changed.Group = Group;
                        Changed.Enabled = true;
                        Changed.IsDirty = true;
                        Changed.EndOffset = EndOffset;
                        Changed.StartOffset = StartOffset;
                        Changed.IsHidden2 = false;

                        Changed.ContentType = item.ContentType;
                        Changed.Data = item.Data;
                        Changed.Note = item.Note;
                        return true;
                    }
                }
            }

            Changed = null;
            return false;
        }
    }
}
