/*
 * Turns operator symbols typed into a filter query into operator objects, each with a fixed Symbol
 * plus a display name, a format string and aliases read from StringResources. Create is the
 * factory from a symbol string to a new instance. Matches is the shared lookup that tests typed
 * text against an operator's Symbol and Aliases, either as a whole string or as a prefix. The
 * concrete operators differ only in which resource entries they read. They re-read those entries
 * on every property access, so no operator holds state of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Subclasses supply Symbol, DisplayName and Format. Aliases defaults to an empty array, so
    /// Matches compares against Symbol alone unless a subclass overrides it.
    /// </summary>
    public abstract class FilterOperator
    {
        /// <summary>
        /// The switch compares the whole string, case-sensitively, and each call returns a new
        /// instance. "AND", "is  null" with two spaces, or null all reach no case and fall through
        /// to the throw below.
        /// </summary>
        public static FilterOperator Create(string symbol)
        {
            switch (symbol)
            {
                case "&&": return new AndOperator();
                case "||": return new OrOperator();
                case "!": return new NotOperator();

                case "==": return new EqualsOperator();
                case "!=": return new NotEqualsOperator();

                case ">": return new GreaterThanOperator();
                case ">=": return new GreaterOrEqualOperator();

                case "<": return new LessThanOperator();
                case "<=": return new LessOrEqualOperator();

                // Multi-word symbols have to arrive with exactly one space between words, exactly
                // as written here.
                case "is null": return new IsNullOperator();
                case "is not null": return new IsNotNullOperator();


                case "starts with": return new StartsWithOperator();
                case "ends with": return new EndsWithFilter();

                case "contains": return new ContainsFilter();

            }

            // Any symbol without a case ends here. The message is built from the OpTypeUnkownFmt
            // resource with the rejected symbol as its only argument.
            throw new Exception(
                    String.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.OpTypeUnkownFmt, symbol));
        }

        /// <summary>
        /// These three are plain public strings. Create has no case for any of them, so passing one
        /// of them to Create throws.
        /// </summary>
        public const string TakeAll = "take all";
        public const string First = "first";
        public const string AtPage = "at page";

        public abstract string Symbol { get; }
        public abstract string DisplayName { get; }
        public abstract string Format { get; }

        /// <summary>
        /// A new empty array is built on each read, so callers can't change a shared default.
        /// </summary>
        public virtual String[] Aliases { get { return new string[] { }; } }

        /// <summary>
        /// Returns true as soon as Symbol or any alias passes the test. exact selects whole-string
        /// equality; otherwise text only has to be a prefix, which suits completion while the user
        /// is still typing.
        /// </summary>
        public virtual bool Matches(string text, bool exact)
        {
            string s;

            // Exact mode uses ordinal ==, so case and spacing must match exactly.
            if (exact)
            {
                if (Symbol == text) return true;

                foreach (string alias in Aliases)
                {
                    s = alias;
                    if (s == text) return true;
                }
            }
            else
            {
                // Prefix mode uses string.StartsWith(string), which compares with the current
                // culture. Examples: text "!" matches both NotOperator ("!") and NotEqualsOperator
                // ("!="). Empty text matches every operator, because every string starts with "".
                if (Symbol.StartsWith(text)) return true;


                foreach (string alias in Aliases)
                {
                    s = alias;
                    if (s.StartsWith(text)) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Anything that turns the operator into text, such as an item shown in a list control,
        /// shows the localized DisplayName rather than Symbol.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }
    }

    /// <summary>
    /// Logical conjunction. Its aliases come from the AndBrf resource.
    /// </summary>
    public class AndOperator : FilterOperator
    {
        public override string Symbol { get { return "&&"; } }
        public override string DisplayName { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.AndOpr; } }

        /// <summary>
        /// The list is rebuilt from the resource on every read. Callers that loop over Aliases
        /// repeatedly pay for a split each time.
        /// </summary>
        public override string[] Aliases
        {
            get
            {
                List<string> aliases = new List<string>();
                // AndBrf holds the aliases joined by '|'. For example "a||b|" splits into "a", "",
                // "b", "".
                string[] v = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.AndBrf.Split(new char[] { '|' });
                // Empty pieces are dropped, so doubled or trailing separators add no "" alias.
                // That matters because a "" alias would make exact Matches succeed for empty text.
                aliases.AddRange(from d in v where !String.IsNullOrEmpty(d) select d);
                return aliases.ToArray();
            }
        }

        public override string Format { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.AndFmt; } }
    }

    /// <summary>
    /// Same alias scheme as AndOperator, reading OrBrf; the symbol is "||".
    /// </summary>
    public class OrOperator : FilterOperator
    {
        public override string Symbol { get { return "||"; } }
        public override string DisplayName { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.OrOpr; } }

        public override string[] Aliases
        {
            get
            {
                List<string> aliases = new List<string>();
                string[] v = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.OrBrf.Split(new char[] { '|' });
                aliases.AddRange(from d in v where !String.IsNullOrEmpty(d) select d);
                return aliases.ToArray();
            }
        }

        public override string Format { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.OrFmt; } }
    }

    /// <summary>
    /// Logical negation with the one-character symbol "!". In prefix mode it is also matched by
    /// text meant for "!=".
    /// </summary>
    public class NotOperator : FilterOperator
    {
        public override string Symbol { get { return "!"; } }
        public override string DisplayName { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.NotOpr; } }

        public override string[] Aliases
        {
            get
            {
                List<string> aliases = new List<string>();
                string[] v = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.NotBrf.Split(new char[] { '|' });
                aliases.AddRange(from d in v where !String.IsNullOrEmpty(d) select d);
                return aliases.ToArray();
            }
        }

        public override string Format { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.NotFmt; } }
    }

    /// <summary>
    /// Create has no case for "(..)", so this operator is only obtained by constructing it
    /// directly. Its DisplayName is a literal rather than a resource, and it has no aliases.
    /// </summary>
    public class BraceOperator : FilterOperator
    {
        public override string Symbol { get { return "(..)"; } }
        public override string DisplayName { get { return "(..)"; } }

        public override string[] Aliases
        {
            get { return new string[] { }; }
        }

        public override string Format { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.BraceFmt; } }
    }

    /// <summary>
    /// Equality; its aliases are split from EqBrf the same way as AndOperator's.
    /// </summary>
    public class EqualsOperator : FilterOperator
    {
        public override string Symbol { get { return "=="; } }
        public override string DisplayName { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.EqOpr; } }

        public override string[] Aliases
        {
            get
            {
                List<string> aliases = new List<string>();
                string[] v = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.EqBrf.Split(new char[] { '|' });
                aliases.AddRange(from d in v where !String.IsNullOrEmpty(d) select d);
                return aliases.ToArray();
            }
        }

        public override string Format { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.EqFmt; } }
    }

    /// <summary>
    /// Inequality, symbol "!=". Its aliases come from NotEqsBrf.
    /// </summary>
    public class NotEqualsOperator : FilterOperator
    {
        public override string Symbol { get { return "!="; } }
        public override string DisplayName { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.NotEqsOpr; } }

        public override string[] Aliases
        {
            get
            {
                List<string> aliases = new List<string>();
                string[] v = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.NotEqsBrf.Split(new char[] { '|' });
                aliases.AddRange(from d in v where !String.IsNullOrEmpty(d) select d);
                return aliases.ToArray();
            }
        }

        public override string Format { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.NotEqsFmt; } }
    }

    /// <summary>
    /// Strict greater-than. Prefix text "&gt;" also matches GreaterOrEqualOperator's "&gt;=".
    /// </summary>
    public class GreaterThanOperator : FilterOperator
    {
        public override string Symbol { get { return ">"; } }
        public override string DisplayName { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.GtOpr; } }

        public override string[] Aliases
        {
            get
            {
                List<string> aliases = new List<string>();
                string[] v = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.GtBrf.Split(new char[] { '|' });
                aliases.AddRange(from d in v where !String.IsNullOrEmpty(d) select d);
                return aliases.ToArray();
            }
        }

        public override string Format { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.GtFmt; } }
    }

    /// <summary>
    /// Greater-or-equal; aliases from GtEqBrf.
    /// </summary>
    public class GreaterOrEqualOperator : FilterOperator
    {
        public override string Symbol { get { return ">="; } }
        public override string DisplayName { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.GtEqOpr; } }

        public override string[] Aliases
        {
            get
            {
                List<string> aliases = new List<string>();
                string[] v = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.GtEqBrf.Split(new char[] { '|' });
                aliases.AddRange(from d in v where !String.IsNullOrEmpty(d) select d);
                return aliases.ToArray();
            }
        }

        public override string Format { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.GtEqFmt; } }
    }

    /// <summary>
    /// Strict less-than. Like "&gt;", prefix text "&lt;" also matches "&lt;=".
    /// </summary>
    public class LessThanOperator : FilterOperator
    {
        public override string Symbol { get { return "<"; } }
        public override string DisplayName { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.LtOpr; } }

        public override string[] Aliases
        {
            get
            {
                List<string> aliases = new List<string>();
                string[] v = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.LtBrf.Split(new char[] { '|' });
                aliases.AddRange(from d in v where !String.IsNullOrEmpty(d) select d);
                return aliases.ToArray();
            }
        }

        public override string Format { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.LtFmt; } }
    }

    /// <summary>
    /// Less-or-equal; aliases from LtEqBrf.
    /// </summary>
    public class LessOrEqualOperator : FilterOperator
    {
        public override string Symbol { get { return "<="; } }
        public override string DisplayName { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.LtEqOpr; } }

        public override string[] Aliases
        {
            get
            {
                List<string> aliases = new List<string>();
                string[] v = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.LtEqBrf.Split(new char[] { '|' });
                aliases.AddRange(from d in v where !String.IsNullOrEmpty(d) select d);
                return aliases.ToArray();
            }
        }

        public override string Format { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.LtEqFmt; } }
    }

    /// <summary>
    /// Takes no right-hand value by its symbol. In prefix mode, text "is" or "is n" matches both
    /// this and IsNotNullOperator, while "is no" matches only "is not null".
    /// </summary>
    public class IsNullOperator : FilterOperator
    {
        public override string Symbol { get { return "is null"; } }
        public override string DisplayName { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.IsNullOpr; } }

        public override string[] Aliases
        {
            get
            {
                List<string> aliases = new List<string>();
                string[] v = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.IsNullBrf.Split(new char[] { '|' });
                aliases.AddRange(from d in v where !String.IsNullOrEmpty(d) select d);
                return aliases.ToArray();
            }
        }

        public override string Format { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.IsNullFmt; } }
    }

    /// <summary>
    /// Negated null test; aliases from IsNotNullBrf.
    /// </summary>
    public class IsNotNullOperator : FilterOperator
    {
        public override string Symbol { get { return "is not null"; } }
        public override string DisplayName { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.IsNotNullOpr; } }

        public override string[] Aliases
        {
            get
            {
                List<string> aliases = new List<string>();
                string[] v = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.IsNotNullBrf.Split(new char[] { '|' });
                aliases.AddRange(from d in v where !String.IsNullOrEmpty(d) select d);
                return aliases.ToArray();
            }
        }

        public override string Format { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.IsNotNullFmt; } }
    }

    /// <summary>
    /// String prefix test with a two-word symbol. Its aliases come from StartsWithBrf, split like
    /// the others.
    /// </summary>
    public class StartsWithOperator : FilterOperator
    {
        public override string Symbol { get { return "starts with"; } }
        public override string DisplayName { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.StartsWithOpr; } }

        public override string[] Aliases
        {
            get
            {
                List<string> aliases = new List<string>();
                string[] v = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.StartsWithBrf.Split(new char[] { '|' });
                aliases.AddRange(from d in v where !String.IsNullOrEmpty(d) select d);
                return aliases.ToArray();
            }
        }

        public override string Format { get { return GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.StartsWithFmt; } }
    }
}
