namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Linq;
	using System.Linq.Expressions;

	public partial class FileListView10
	{
		/// <summary>
		/// The flag constructors that the menu and column kinds of every family derived from SortChain pass on
		/// (as ColumnSortChain has them); the parameterless one leaves the flags at their defaults.
		/// </summary>
		public partial class SortChain<ItemType>
		{
			public SortChain() { }
			public SortChain(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public SortChain(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
		}

		/// <summary>
		/// The hidden-attribute column under the name that the column lists (BuildColumns/BuildItems) and PagedFileView use: HiddenSort.
		/// </summary>
		public class HiddenFilter<ItemType> : HiddenSort<ItemType>
		{
			public HiddenFilter() { }
			public HiddenFilter(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public HiddenFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new HiddenFilter<ItemType>(); }
		}

		/// <summary>
		/// The directory-attribute column under the name that the column lists and PagedFileView use: IsDirectorySort.
		/// </summary>
		public class FolderFilter<ItemType> : IsDirectorySort<ItemType>
		{
			public FolderFilter() { }
			public FolderFilter(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public FolderFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			public override AppendResult Clone() { return new FolderFilter<ItemType>(); }
		}

		/// <summary>
		/// The file-extension column (FileExt, member __1301504490) that the column lists of every family
		/// offer and that PagedFileView's ExtensionSort derives from: it orders by the extension text, as
		/// the other columns of this view order by their members.
		/// </summary>
		public class ExtensionSort<ItemType> : AppendResult
		{
			public ExtensionSort() { }
			public ExtensionSort(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public ExtensionSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			public override AppendResult CreateInstance() { return new ExtensionSort<ItemType>(); }
			public override string Name { get { return "FileExt"; } }
			public override string Property { get { return "__1301504490"; } }
			/// <summary>
			/// Always null, as for the other columns of this view; chaining goes through ChainNext.
			/// </summary>
			public override AppendResult Next { get { return null; } set { } }
			public override void ApplyChain<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool continueChain)
			{
				AppendResult appended;
				Append<TElement>(ref Enum, out appended, out continueChain);
				if (appended.ChainNext != null && continueChain) appended.ChainNext.ApplyChain<TElement>(ref Enum, out continueChain);
			}
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult appended, out bool continueChain)
			{
				Append<TElement>(ref Enum, default(bool?), out appended, out continueChain);
			}
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult appended, out bool continueChain)
			{
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				Order(parameter, SortContext.CachedMemberSource ?? parameter, ref Enum, ascending, out appended, out continueChain);
			}
			public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult appended, out bool continueChain)
			{
				// Caches the parameter only; memberSource must be built over it.
				SortContext.CachedParameter = parameter;
				Order(parameter, memberSource, ref Enum, ascending, out appended, out continueChain);
			}
			/// <summary>
			/// An ordered sequence gets a secondary key (ThenBy), any other one its first key; a query keeps
			/// the expression so that the database sorts, a list sorts in memory.
			/// </summary>
			private void Order<TElement>(ParameterExpression parameter, Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult appended, out bool continueChain)
			{
				continueChain = true;
				appended = this;
				bool ascendingOrder = ascending.HasValue ? ascending.Value : DefaultAscending;
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "__1301504490"), parameter) as Expression<Func<TElement, string>>;
				Func<TElement, string> compiledKey = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
					Enum = ascendingOrder ? Queryable.ThenBy(Enum as IOrderedQueryable<TElement>, keySelector) : Queryable.ThenByDescending(Enum as IOrderedQueryable<TElement>, keySelector);
				else if (Enum is IQueryable<TElement>)
					Enum = ascendingOrder ? Queryable.OrderBy(Enum as IQueryable<TElement>, keySelector) : Queryable.OrderByDescending(Enum as IQueryable<TElement>, keySelector);
				else if (Enum is IOrderedEnumerable<TElement>)
					Enum = ascendingOrder ? Enumerable.ThenBy(Enum as IOrderedEnumerable<TElement>, compiledKey) : Enumerable.ThenByDescending(Enum as IOrderedEnumerable<TElement>, compiledKey);
				else
					Enum = ascendingOrder ? Enumerable.OrderBy(Enum, compiledKey) : Enumerable.OrderByDescending(Enum, compiledKey);
			}
		}
	}
}
