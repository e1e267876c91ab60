using System;
using System.Collections.ObjectModel;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public abstract partial class FieldMeta
	{
		// The members under the names that FieldCondition, PropertyExpression and
		// FileFilterGroup.ReferencedContentField (terms deriving from FieldMeta directly)
		// give them: the parse stage, the stage whose style marks the token, the position a term
		// attaches at, the record and value types, the key flag, the chosen operator, the null
		// operators, the texts that only start an operator, the null flag and the operator list.
		public QueryToken.NodeKind Mode { get => __664371117; set => __664371117 = value; }
		public QueryToken.NodeKind ActiveKind { get => _1360417693; set => _1360417693 = value; }
		public int Depth { get => __528019420; set => __528019420 = value; }
		public int Priority { get => __528019420; set => __528019420 = value; }
		public Type TargetType { get => __709042917; set => __709042917 = value; }
		public Type DataContextType { get => __709042917; set => __709042917 = value; }
		public Type ValueType { get => __709042917; set => __709042917 = value; }
		public Type PropertyType { get => __1302903020; set => __1302903020 = value; }
		public bool IsEnumeration { get => __4439084; set => __4439084 = value; }
		public FilterOperator CurrentOperator { get => __1909498472; set => __1909498472 = value; }
		protected static readonly FilterOperator[] NullableOperators = __651688714;
		protected static readonly FilterOperator[] OptionalOperators = __651688714;
		protected static readonly string[] TopLevel = _1826693005;
		protected static readonly string[] Keywords = _1826693005;
		public virtual bool HasOptions { get => _1659957604; set => _1659957604 = value; }
		public virtual ObservableCollection<FilterOperator> Options { get => Tokens; set => Tokens = value; }

		protected bool FindNextSeparator(int startIndex, string text, out int index, out string separator)
		{
			return __1931509113(startIndex, text, out index, out separator);
		}
	}
}
