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
        /// Orders by category, then by detail, then by sequence, then by author when sequences
        /// match, which throws if Author is null.
        /// </summary>
        public int CompareTo(object obj)
        {
            AuditEntry other = obj as AuditEntry;

            if (Category == other.Category)
            {
                int byDetail = string.Compare(Detail, other.Detail);
                if (byDetail != 0) return byDetail;
                if (Sequence == other.Sequence)
                {
                    return Author.CompareTo(other.Author);
                }
                else return Sequence.CompareTo(other.Sequence);
            }
            else return string.Compare(Category, other.Category);
        }
    }
}
