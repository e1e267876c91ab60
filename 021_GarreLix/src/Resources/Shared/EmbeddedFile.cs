/*
 * Defines a plain serializable file record and a labelled item that sorts by its Order value.
 */
using System;

using GarreLix;
using GarreLix.Resources.Encoders;

namespace GarreLix.Resources.Shared
{
    [Serializable]
    public class EmbeddedFile
    {
        public byte[] Content;
        public byte[] Signature;
        public string Location;
        public string Checksum;

        public bool IsCompressed = false;
        public string name = "";
    }

    [Serializable]
    public class OrderedItem : IComparable
    {
        public int Position;
        public string Label;
        public string Tooltip;

        public bool IsVisible = false;
        public int Order = 0;

        public int CompareTo(object obj)
        {
            OrderedItem other = obj as OrderedItem;
            // Sorts ascending by Order. Order 2 against Order 5 gives -3, so the first item sorts
            // earlier.
            return Order - other.Order;
        }
    }
}
