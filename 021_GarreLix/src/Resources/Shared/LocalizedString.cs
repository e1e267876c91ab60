/*
 * Pairs a key with localized text and offers two orderings: by text through CompareTo, or by key
 * through KeyComparer.
 */
using System;
using System.Collections.Generic;

namespace GarreLix.Resources.Shared
{
    public class LocalizedString : IComparable
    {
        public string Key;
        public TextItemSet Value;

        public int CompareTo(object obj)
        {
            LocalizedString other = (LocalizedString)obj;
            // Ampersands are removed and case is ignored, so "&Save" and "save" compare equal.
            return string.Compare(Value.Text.Replace("&", ""), other.Value.Text.Replace("&", ""), true);
        }
    }

    public class KeyComparer : System.Collections.IComparer
    {
        public int Compare(object a, object b)
        {
            LocalizedString first = a as LocalizedString;
            LocalizedString second = b as LocalizedString;
            return string.Compare(first.Key, second.Key);
        }
    }

}
