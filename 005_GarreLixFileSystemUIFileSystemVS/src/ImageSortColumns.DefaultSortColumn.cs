using System.Collections.Generic;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ImageSortColumns
	{
		/// <summary>
		/// The head of the first column that ImageSortColumns.cs continues: the FileID column, which sorts by
		/// the record's Label as the first column of the other views does, made and chained like TitleSortColumn.
		/// </summary>
		public partial class DefaultSortColumn<ItemType>
		{
			public DefaultSortColumn()
			{
			}

			public DefaultSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public DefaultSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateEmpty()
			{
				return new DefaultSortColumn<ItemType>();
			}

			public override string Name
			{
				get { return "FileID"; }
			}

			public override string Property
			{
				get { return "Label"; }
			}

			/// <summary>
			/// As for TitleSortColumn, chaining goes through NextInChain; Next is always null.
			/// </summary>
			public override AppendResult Next
			{
				get { return default(AppendResult); }
				set { }
			}

			public override void ApplySortChain<TEntity>(ref IEnumerable<TEntity> Enum, out bool proceed)
			{
				AppendResult result;
				Append<TEntity>(ref Enum, out result, out proceed);
				if (result.NextInChain != null && proceed)
					result.NextInChain.ApplySortChain<TEntity>(ref Enum, out proceed);
			}

			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult result, out bool proceed)
			{
				Append<TEntity>(ref Enum, default(bool?), out result, out proceed);
			}

			/// <summary>
			/// Sorts over the cached parameter (or a new one of ItemType) and the cached member source, when
			/// there is one, through the overload that ImageSortColumns.cs holds.
			/// </summary>
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ascendingOverride, out AppendResult result, out bool proceed)
			{
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				Append<TEntity>(parameter, SortContext.CachedMemberSource ?? parameter, ref Enum, ascendingOverride, out result, out proceed);
			}
		}
	}
}
