/*
 * Declares nine FilterOperator subclasses, one per query operator, each of which supplies a
 * symbol, a display name, a set of aliases and a format string. Most of these values come from the
 * generated StringResources class, and the Aliases getters all rebuild a new array on every read.
 * Each such getter splits a resource string on '|' and drops empty pieces. Six symbols are literal
 * strings, and three return members inherited from FilterOperator. The base type's consumers
 * decide how these members are used.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Operator whose symbol is the literal phrase "ends with"; its display name, aliases and
    /// format are all looked up in the resources.
    /// </summary>
    public class EndsWithFilter : FilterOperator
    {
        public override string Symbol
        {
            get
            {
                return "ends with";
            }
        }

        public override string DisplayName
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.EndsWithOpr;
            }
        }

        /// <summary>
        /// Example: a resource value of "a|b||c|" splits into five pieces, and the empty ones are
        /// dropped, giving {"a","b","c"}. An empty resource value yields an empty array.
        /// </summary>
        public override string[] Aliases
        {
            get
            {
                System.Collections.Generic.List<string> tmp = new System.Collections.Generic.List<string>();
                string[] brs = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.EndsWithBrf.Split('|');
                tmp.AddRange(from d in brs where !string.IsNullOrEmpty(d) select d);
                return tmp.ToArray();
            }
        }

        /// <summary>
        /// Read from the resources on each access, not cached in the instance.
        /// </summary>
        public override string Format
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.EndsWithFmt;
            }
        }
    }

    /// <summary>
    /// Operator with the literal symbol "contains", built the same way as EndsWithFilter but
    /// reading the Contains resource entries.
    /// </summary>
    public class ContainsFilter : FilterOperator
    {
        public override string Symbol
        {
            get
            {
                return "contains";
            }
        }

        public override string DisplayName
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.ContainsOpr;
            }
        }

        /// <summary>
        /// A new list and array are built on every read, so callers may change the returned array
        /// without affecting later reads.
        /// </summary>
        public override string[] Aliases
        {
            get
            {
                System.Collections.Generic.List<string> tmp = new System.Collections.Generic.List<string>();
                string[] brs = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.ContainsBrf.Split('|');
                tmp.AddRange(from d in brs where !string.IsNullOrEmpty(d) select d);
                return tmp.ToArray();
            }
        }

        public override string Format
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.ContainsFmt;
            }
        }
    }

    /// <summary>
    /// Operator with the one-word literal symbol "in"; its name, aliases and format all come from
    /// the In resource entries.
    /// </summary>
    public class InFilter : FilterOperator
    {
        public override string Symbol
        {
            get
            {
                return "in";
            }
        }

        public override string DisplayName
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.InOpr;
            }
        }

        /// <summary>
        /// Splitting on '|' lets a single resource entry hold several alternative spellings for the
        /// operator.
        /// </summary>
        public override string[] Aliases
        {
            get
            {
                System.Collections.Generic.List<string> tmp = new System.Collections.Generic.List<string>();
                string[] brs = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.InBrf.Split('|');
                tmp.AddRange(from d in brs where !string.IsNullOrEmpty(d) select d);
                return tmp.ToArray();
            }
        }

        public override string Format
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.InFmt;
            }
        }
    }

    /// <summary>
    /// Operator with the literal symbol "matches"; its display name comes from the MatchOpr entry.
    /// </summary>
    public class MatchesFilter : FilterOperator
    {
        public override string Symbol
        {
            get
            {
                return "matches";
            }
        }

        public override string DisplayName
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MatchOpr;
            }
        }

        /// <summary>
        /// Only non-empty pieces are kept, so doubled or trailing separators in the resource add no
        /// blank alias.
        /// </summary>
        public override string[] Aliases
        {
            get
            {
                System.Collections.Generic.List<string> tmp = new System.Collections.Generic.List<string>();
                string[] brs = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MatchBrf.Split('|');
                tmp.AddRange(from d in brs where !string.IsNullOrEmpty(d) select d);
                return tmp.ToArray();
            }
        }

        public override string Format
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MatchFmt;
            }
        }
    }

    /// <summary>
    /// The symbol includes an opening brace after the word, so the keyword and the brace form a
    /// single literal symbol.
    /// </summary>
    public class KeywordsFilter : FilterOperator
    {
        public override string Symbol
        {
            get
            {
                return "keywords {";
            }
        }

        public override string DisplayName
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.KeywordsOpr;
            }
        }

        /// <summary>
        /// Aliases are read from KeywordsBrf; like the others, they are recomputed on each access.
        /// </summary>
        public override string[] Aliases
        {
            get
            {
                System.Collections.Generic.List<string> tmp = new System.Collections.Generic.List<string>();
                string[] brs = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.KeywordsBrf.Split('|');
                tmp.AddRange(from d in brs where !string.IsNullOrEmpty(d) select d);
                return tmp.ToArray();
            }
        }

        public override string Format
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.KeywordsFmt;
            }
        }
    }

    /// <summary>
    /// Unlike the literal-symbol operators, this one returns the TakeAll member inherited from
    /// FilterOperator, so its symbol is defined by the base type.
    /// </summary>
    public class TakeAllFilter : FilterOperator
    {
        public override string Symbol
        {
            get
            {
                return TakeAll;
            }
        }

        public override string DisplayName
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.TakeAllOpr;
            }
        }

        /// <summary>
        /// The same split-and-filter step as the other operators, reading the TakeAllBrf entry.
        /// </summary>
        public override string[] Aliases
        {
            get
            {
                System.Collections.Generic.List<string> tmp = new System.Collections.Generic.List<string>();
                string[] brs = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.TakeAllBrf.Split('|');
                tmp.AddRange(from d in brs where !string.IsNullOrEmpty(d) select d);
                return tmp.ToArray();
            }
        }

        public override string Format
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.TakeAllFmt;
            }
        }
    }

    /// <summary>
    /// The symbol is the inherited First member rather than a literal in this class.
    /// </summary>
    public class FirstFilter : FilterOperator
    {
        public override string Symbol
        {
            get
            {
                return First;
            }
        }

        public override string DisplayName
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.FirstOpr;
            }
        }

        /// <summary>
        /// Built from FirstBrf; a resource made only of separators yields no aliases.
        /// </summary>
        public override string[] Aliases
        {
            get
            {
                System.Collections.Generic.List<string> tmp = new System.Collections.Generic.List<string>();
                string[] brs = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.FirstBrf.Split('|');
                tmp.AddRange(from d in brs where !string.IsNullOrEmpty(d) select d);
                return tmp.ToArray();
            }
        }

        public override string Format
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.FirstFmt;
            }
        }
    }

    /// <summary>
    /// The symbol comes from the inherited AtPage member.
    /// </summary>
    public class AtPageFilter : FilterOperator
    {
        public override string Symbol
        {
            get
            {
                return AtPage;
            }
        }

        public override string DisplayName
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.AtPageOpr;
            }
        }

        /// <summary>
        /// Built from AtPageBrf by the same '|' split that drops empty entries.
        /// </summary>
        public override string[] Aliases
        {
            get
            {
                System.Collections.Generic.List<string> tmp = new System.Collections.Generic.List<string>();
                string[] brs = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.AtPageBrf.Split('|');
                tmp.AddRange(from d in brs where !string.IsNullOrEmpty(d) select d);
                return tmp.ToArray();
            }
        }

        public override string Format
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.AtPageFmt;
            }
        }
    }

    /// <summary>
    /// Unlike the other operators, both the symbol and the display name here are the same literal
    /// phrase rather than a resource lookup.
    /// </summary>
    public class PageSizeFilter : FilterOperator
    {
        public override string Symbol
        {
            get
            {
                return "where size of pages is";
            }
        }

        public override string DisplayName
        {
            get
            {
                return "where size of pages is";
            }
        }

        /// <summary>
        /// Aliases and format still come from the PageSize resource entries, even though the
        /// display name does not.
        /// </summary>
        public override string[] Aliases
        {
            get
            {
                System.Collections.Generic.List<string> tmp = new System.Collections.Generic.List<string>();
                string[] brs = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.PageSizeBrf.Split('|');
                tmp.AddRange(from d in brs where !string.IsNullOrEmpty(d) select d);
                return tmp.ToArray();
            }
        }

        public override string Format
        {
            get
            {
                return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.PageSizeFmt;
            }
        }
    }
}
