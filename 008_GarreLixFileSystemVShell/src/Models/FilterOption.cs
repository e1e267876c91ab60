using System.Collections.Generic;

namespace GarreLix.FileSystem.VShell.Models
{
    /// <summary>
    /// A view option of a node set (the node set view's view-mode box lists a set's options, its
    /// option trees select one): the value chosen (Value) out of the values the option takes
    /// (Values; the set view reads Values[0] as recursive and Values[1] as not), the option above it
    /// (Parent; a root option has none), whether it was applied once (IsTouched) and the argument it
    /// was given (Argument). Written from the node set view, its one caller.
    /// </summary>
    public class FilterOption
    {
        private readonly List<string> values = new List<string>();

        public FilterOption()
        {
        }

        public FilterOption(FilterOption parent, params string[] values)
        {
            Parent = parent;
            this.values.AddRange(values);
            if (this.values.Count > 0)
                Value = this.values[0];
        }

        public FilterOption Parent { get; set; }

        public List<string> Values
        {
            get { return values; }
        }

        public string Value { get; set; }

        public bool IsTouched { get; set; }

        public object Argument { get; set; }
    }
}
