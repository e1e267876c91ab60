using System.Collections.Generic;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnFilterHost
	{
		/// <summary>
		/// StringSortRule's head, in the shape of its siblings (AdminGroupRule, AdminRoleRule, AuthSuccessRule):
		/// the flag constructors the rule lists call, the empty copy, the member it sorts on (the one its
		/// Append reads, __1314460821), no Next, and the chain step. Its column name is not shown by its
		/// callers and is left to the base.
		/// </summary>
		public partial class StringSortRule<ItemType>
		{
			public StringSortRule() : base() { }
			public StringSortRule(bool isFileAttribute, bool isSet, bool isNegated) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public StringSortRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateEmpty()
			{
				return new StringSortRule<ItemType>();
			}

			public override string Property { get { return "__1314460821"; } }

			public override AppendResult Next { set { } get { return null; } }

			public override void ApplyChain<T0>(ref IEnumerable<T0> Enum, out bool ok)
			{
				AppendResult result;
				this.Append<T0>(ref Enum, out result, out ok);
				if (result.ChainNext != null && ok) result.ChainNext.ApplyChain<T0>(ref Enum, out ok);
			}
		}
	}
}
