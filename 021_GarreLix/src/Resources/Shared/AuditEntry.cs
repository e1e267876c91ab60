using System;

namespace GarreLix.Resources.Shared
{
    [Serializable]
    public class AuditEntry : IComparable
    {
        public string Category;
        public string Detail = "";
        public int Sequence;
        public string Summary = "";
        public UserAccount Author;
        public long Size;
        public DateTime Timestamp;

        /// <summary>
        /// Orders by category, then by detail when sequences differ, then by author when sequences
        /// match, which throws if Author is null.
        /// </summary>
        public int CompareTo(object obj)
        {
            AuditEntry other = obj as AuditEntry;

            if (Category == other.Category)
            {
                if (Sequence == other.Sequence)
                {
                    return Author.CompareTo(other.Author);
                }
                else return string.Compare(Detail, other.Detail);
            }
            else return string.Compare(Category, other.Category);
        }
    }
}
