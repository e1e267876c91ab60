using System;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// Pairs a record kind with a predicate over FilterValue. Predicate is null when the
	/// constructor is given null, and it can also be reassigned freely.
	/// </summary>
	public class FilterRule
	{
		private RecordKind kind = RecordKind.Unknown;
		public Func<FilterValue, bool> Predicate = null;
		/// <summary>
		/// Defaults to false unless the three-argument constructor is used.
		/// </summary>
		public bool AllowEmpty = false;

		public FilterRule(RecordKind type, Func<FilterValue, bool> 
		       predicate)
		{
			kind = type;
			Predicate = predicate;
		}
		public FilterRule(RecordKind type, Func<FilterValue, bool> 
		       predicate, 
		       bool allowEmpty)
		{
			kind = type;
			Predicate = predicate;
			AllowEmpty = allowEmpty;
		}

		/// <summary>
		/// A filter-text operator rule as QueryParser lists them: the operator text, its display word
		/// and tip, and whether it is the default choice of a filter row (FilterCriterion).
		/// </summary>
		public string Options = null;
		public string Word = null;
		public string Tip = null;
		public bool IsDefault = false;

		// The operator text, under the names the families' filter rows read it by.
		public string OperatorName { get { return Options; } }
		public string RuleName { get { return Options; } }
		public string Name { get { return Options; } }
		public string Operator { get { return Options; } }
		public string OperatorKey { get { return Options; } }
		public string __849864887 { get { return Options; } }
		public string TypeName { get { return Options; } }
		public string Operators { get { return Options; } }
		public string Key { get { return Options; } }
		public string Code { get { return Options; } }

		public FilterRule(string options, string word, string tip, bool isDefault)
		{
			Options = options;
			Word = word;
			Tip = tip;
			IsDefault = isDefault;
		}

		public RecordKind Kind
		{
			get
			{
				return kind;
			}

			set
			{
				kind = value;
			}
		}
	}
}
