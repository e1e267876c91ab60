/*
 * Builds sorted, grouped and filtered LINQ views over a source of file entries. Each BuildQuery
 * runs three stages in a fixed order: a first ordering (a nullable date read from FileRecord31 in
 * the two date queries, none in NameListQuery), then further keys appended by group sorters taken
 * from QueryContext, then a filter from BuildWhere joined with BaseFilter. Each stage has two
 * paths: expression trees when the view is IQueryable, compiled delegates otherwise. A stage that
 * clears _MatchFilter makes BuildQuery return null. ColumnEntry01 is a sorter that adds OrderBy or
 * ThenBy on a string member, depending on whether the view is already ordered.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using System.Collections.Generic;
	using System.Linq;

	public partial class FileColumns : System.Windows.DependencyObject, IPagedDocument
	{
		/// <summary>
		/// Provides a view sorted by the first date of a file, filtered by columns.
		/// </summary>
		public partial class DateSortQuery2<ItemType> : FileColumns.QueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Returns the built view, or null as soon as a group sorter or BuildWhere clears
			/// _MatchFilter; null is not an empty sequence, so callers must test for it before
			/// enumerating.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(IFileEntry _Entry, out bool _MatchFilter)
			{
				IEnumerable<ItemType> ResultView = null;
				_MatchFilter = true;

				#region ProcessSort

				if (QueryContext.IsAscending)
				{ //Asc
					// Queryable sources get an expression tree so that a provider can translate
					// the ordering; the getter is looked up on IFileEntry by reflection and read
					// from the entry converted with TypeAs to FileRecord31.
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> ResultViewIQueroyable = Source.AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

						var property = System.Linq.Expressions.Expression.Property(
						    System.Linq.Expressions.Expression.TypeAs(parameter, typeof(FileRecord31)),
						    typeof(IFileEntry).GetMethod("get__380215588",
						    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
						    null, new Type[0], null)
						);

						// The lambda is typed to Nullable<DateTime> so that its key type matches
						// the getter and the explicit OrderBy type arguments.
						var expression =
						System.Linq.Expressions.Expression.Lambda<Func<ItemType, System.Nullable<System.DateTime>>>(
							property
							,
							new System.Linq.Expressions.ParameterExpression[] {
							    parameter
						});

						ResultView = ResultViewIQueroyable.OrderBy<ItemType, System.Nullable<System.DateTime>>(expression);
					}

					else {
						// The in-memory path reads the same member through the IFileEntry cast, so
						// both paths order on the same key.
						ResultView = Source.OrderBy(
		                    (ItemType d) =>
							{
								return ((IFileEntry)((object)d as FileRecord31))._380215588;
							}
						);
					}
				}

				else
				{ //Desc
					// Mirrors the ascending branch; only OrderByDescending differs, so a change to
					// the key must be made in both branches.
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> ResultViewIQueroyable = Source.AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

						var property = System.Linq.Expressions.Expression.Property(
						    System.Linq.Expressions.Expression.TypeAs(parameter, typeof(FileRecord31)),
						    typeof(IFileEntry).GetMethod("get__380215588",
						    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
						    null, new Type[0], null)
						);

						var expression =
						System.Linq.Expressions.Expression.Lambda<Func<ItemType, System.Nullable<System.DateTime>>>(
							property
							,
							new System.Linq.Expressions.ParameterExpression[] {
							    parameter
						});

						ResultView = ResultViewIQueroyable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(expression);
					}

					else {

						ResultView = Source.OrderByDescending(
		                    (ItemType d) =>
							{
								return ((IFileEntry)((object)d as FileRecord31))._380215588;
							}
						);
					}
				}

				#endregion


				#region ProcessGroupBy


				// Runs after the date ordering, so a sorter that checks for an existing ordering,
				// as ColumnEntry01 does, adds its key as a ThenBy behind the date instead of
				// replacing it.
				if (QueryContext.ActiveGroup != null)
				{
					QueryContext.ActiveGroup.Sorter.ApplyNext<ItemType>(ref ResultView, out _MatchFilter);
					if (!_MatchFilter) return null;
				}


				if (this.ColumnNames != null && this.ColumnNames.Length > 0)
				{
					FileNode[] _GroupBy = QueryContext.Groups;
					// Result order follows QueryContext.Groups, not ColumnNames: with ColumnNames
					// {"A","B"} and Groups [B, C, A], B is handled before A.
					IEnumerable<FileNode> _GroupByApply = _GroupBy.Where(d => ColumnNames.Contains(d.Name));
					FileNode[] _UsedGroupBy = QueryContext.UsedGroups;

					foreach (FileNode _ItemGroupOrderBy in _GroupByApply)
					{
						//reject NonSort GroupBy
                        if (_ItemGroupOrderBy.IsNonSort || ((_ItemGroupOrderBy.Parent != null) && _ItemGroupOrderBy.Parent.IsNonSort)) continue;

						bool _IsUsed = false;

						// Groups are matched to used groups by Name only; with UsedGroups [B] in
						// the example above, only A is appended.
						foreach (FileNode item in _UsedGroupBy)
						{
							if (item.Name == _ItemGroupOrderBy.Name) { _IsUsed = true; break; }
						}

						if (!_IsUsed)
						{
							AppendResult _SortByItem;
							// The query direction is passed on, so each appended group key is
							// sorted in the same direction as the date.
							_ItemGroupOrderBy.Sorter.Append<ItemType>(ref ResultView, QueryContext.IsAscending, out _SortByItem, out _MatchFilter);
							if (!_MatchFilter) return null;
						}
					}
				}

				#endregion


				#region ProcessWhere


				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> _WhereApply = null;
				Func<ItemType, bool> _WherePrecompiled = null;
				Func<ItemType, bool> _WhereMerged = null;

				// The parameter of BaseFilter is reused when there is one, so that BuildWhere
				// builds its body against the same ParameterExpression; otherwise one
				// DefaultParameter is created once and kept for later builds.
				System.Linq.Expressions.ParameterExpression param; if (BaseFilter != null) param = BaseFilter.Parameters[0]; else {  if (DefaultParameter == null) DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); param = DefaultParameter; }

				BuildWhere(_Entry, this.ColumnNames, param, out _WhereApply, out _WherePrecompiled, out _MatchFilter);
				if (!_MatchFilter) return null;


				if (BaseFilter != null)
				{
					if (_WhereApply != null)
					{
						// AndAlso on the two bodies only yields a valid lambda because both bodies
						// refer to the same param; a body built on another parameter would leave
						// it unbound in the merged tree.
						var merged = System.Linq.Expressions.Expression.AndAlso(_WhereApply.Body, BaseFilter.Body);
						_WhereApply = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(merged, new System.Linq.Expressions.ParameterExpression[] { param });
						// The in-memory path joins the two compiled delegates instead of compiling
						// the merged tree; the column filter runs first and BaseFilterCompiled is
						// skipped when it fails.
						_WhereMerged = (ItemType d) => _WherePrecompiled(d) && BaseFilterCompiled(d);
					}
					else
					{
						// With no column filter, the base filter is used alone in both its tree
						// and compiled form.
						_WhereApply = BaseFilter;
						_WherePrecompiled = BaseFilterCompiled;
					}
				}

				if (_WhereApply != null)
				{
               		// A queryable view takes the merged tree; an in-memory view takes
               		// _WhereMerged, which is set only when both filters exist, or else the single
               		// precompiled delegate.
               		if (ResultView is IQueryable<ItemType>)
						ResultView = ResultView.AsQueryable().Where(_WhereApply);

					else
						ResultView = ResultView.Where(_WhereMerged != null ? _WhereMerged : _WherePrecompiled);
				}

				#endregion

				return ResultView;
			}
		}

		/// <summary>
		/// Provides a view sorted by the second date of a file, filtered by columns.
		/// </summary>
		public class SecondDateSortQuery<ItemType> : FileColumns.QueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Column names used to pick group sorters from QueryContext.Groups and passed to
			/// BuildWhere; null or empty skips the group stage.
			/// </summary>
			protected string[] ColumnNames = null;

			public SecondDateSortQuery(string[] _ColumnNames)
			{
				ColumnNames = _ColumnNames;
			}


			/// <summary>
			/// The copy gets the same ColumnNames array instance and this instance's ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone() {

				return new FileColumns.SecondDateSortQuery<ItemType>(ColumnNames){ ParameterExpr = ParameterExpr };
			}


			/// <summary>
			/// Same stages as DateSortQuery2.BuildQuery, but ordered on a different nullable date
			/// getter, get__1879829469, reached the same way through IFileEntry and FileRecord31.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(IFileEntry _Entry, out bool _MatchFilter)
			{
				IEnumerable<ItemType> ResultView = null;
				_MatchFilter = true;

				#region ProcessSort

				if (QueryContext.IsAscending)
				{ //Asc
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> ResultViewIQueroyable = Source.AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

						var property = System.Linq.Expressions.Expression.Property(
						    System.Linq.Expressions.Expression.TypeAs(parameter, typeof(FileRecord31)),
						    typeof(IFileEntry).GetMethod("get__1879829469",
						    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
						    null, new Type[0], null)
						);

						var expression =
						System.Linq.Expressions.Expression.Lambda<Func<ItemType, System.Nullable<System.DateTime>>>(
							property
							,
							new System.Linq.Expressions.ParameterExpression[] {
							    parameter
						});

						ResultView = ResultViewIQueroyable.OrderBy<ItemType, System.Nullable<System.DateTime>>(expression);
					}

					else {
						ResultView = Source.OrderBy(
		                    (ItemType d) =>
							{
								return ((IFileEntry)((object)d as FileRecord31))._1879829469;
							}
						);
					}
				}

				else
				{ //Desc
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> ResultViewIQueroyable = Source.AsQueryable();
						var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

						var property = System.Linq.Expressions.Expression.Property(
						    System.Linq.Expressions.Expression.TypeAs(parameter, typeof(FileRecord31)),
						    typeof(IFileEntry).GetMethod("get__1879829469",
						    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,
						    null, new Type[0], null)
						);

						var expression =
						System.Linq.Expressions.Expression.Lambda<Func<ItemType, System.Nullable<System.DateTime>>>(
							property
							,
							new System.Linq.Expressions.ParameterExpression[] {
							    parameter
						});

						ResultView = ResultViewIQueroyable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(expression);
					}

					else {

						ResultView = Source.OrderByDescending(
		                    (ItemType d) =>
							{
								return ((IFileEntry)((object)d as FileRecord31))._1879829469;
							}
						);
					}
				}

				#endregion


				#region ProcessGroupBy


				// Applied before the column groups, so its keys come right after the date key.
				if (QueryContext.ActiveGroup != null)
				{
					QueryContext.ActiveGroup.Sorter.ApplyNext<ItemType>(ref ResultView, out _MatchFilter);
					if (!_MatchFilter) return null;
				}


				if (this.ColumnNames != null && this.ColumnNames.Length > 0)
				{
					FileNode[] _GroupBy = QueryContext.Groups;
					// As in DateSortQuery2, order follows QueryContext.Groups and groups already
					// in UsedGroups are skipped by name.
					IEnumerable<FileNode> _GroupByApply = _GroupBy.Where(d => ColumnNames.Contains(d.Name));
					FileNode[] _UsedGroupBy = QueryContext.UsedGroups;

					foreach (FileNode _ItemGroupOrderBy in _GroupByApply)
					{
						//reject NonSort GroupBy
                        if (_ItemGroupOrderBy.IsNonSort || ((_ItemGroupOrderBy.Parent != null) && _ItemGroupOrderBy.Parent.IsNonSort)) continue;

						bool _IsUsed = false;

						foreach (FileNode item in _UsedGroupBy)
						{
							if (item.Name == _ItemGroupOrderBy.Name) { _IsUsed = true; break; }
						}

						if (!_IsUsed)
						{
							AppendResult _SortByItem;
							_ItemGroupOrderBy.Sorter.Append<ItemType>(ref ResultView, QueryContext.IsAscending, out _SortByItem, out _MatchFilter);
							if (!_MatchFilter) return null;
						}
					}
				}

				#endregion


				#region ProcessWhere


				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> _WhereApply = null;
				Func<ItemType, bool> _WherePrecompiled = null;
				Func<ItemType, bool> _WhereMerged = null;

				// Shares the parameter with BaseFilter so that the AndAlso merge below has one
				// bound parameter.
				System.Linq.Expressions.ParameterExpression param; if (BaseFilter != null) param = BaseFilter.Parameters[0]; else {  if (DefaultParameter == null) DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); param = DefaultParameter; }

				BuildWhere(_Entry, this.ColumnNames, param, out _WhereApply, out _WherePrecompiled, out _MatchFilter);
				if (!_MatchFilter) return null;


				if (BaseFilter != null)
				{
					if (_WhereApply != null)
					{
						// Column filter first, base filter second; the compiled form keeps the
						// same order and short-circuits.
						var merged = System.Linq.Expressions.Expression.AndAlso(_WhereApply.Body, BaseFilter.Body);
						_WhereApply = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(merged, new System.Linq.Expressions.ParameterExpression[] { param });
						_WhereMerged = (ItemType d) => _WherePrecompiled(d) && BaseFilterCompiled(d);
					}
					else
					{
						_WhereApply = BaseFilter;
						_WherePrecompiled = BaseFilterCompiled;
					}
				}

				if (_WhereApply != null)
				{

               		if (ResultView is IQueryable<ItemType>)
						ResultView = ResultView.AsQueryable().Where(_WhereApply);

					else
						ResultView = ResultView.Where(_WhereMerged != null ? _WhereMerged : _WherePrecompiled);
				}

				#endregion

				return ResultView;
			}

		}

		/// <summary>
		/// Provides a view ordered by a list of columns.
		/// </summary>
		public class NameListQuery<ItemType> : FileColumns.QueryBase<ItemType>
			where ItemType : IFileEntry
		{
			/// <summary>
			/// Fixed key string returned for this query kind.
			/// </summary>
			public override string ProviderKey {
				get { return "_1616782020"; }
			}

			/// <summary>
			/// Sorter nodes applied in array order after the context sorter; their names also
			/// select the filter columns.
			/// </summary>
			protected FileNode[] Columns = null;

			public NameListQuery(FileNode[] _Columns)
			{
				Columns = _Columns;
			}

			/// <summary>
			/// The copy shares the same Columns array and takes this instance's ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone() {
				return new FileColumns.NameListQuery<ItemType>(Columns){ ParameterExpr = ParameterExpr };
			}

			/// <summary>
			/// Orders only through sorters, starting with QueryContext.Sorter, then its NextResult
			/// chain, then each column's sorter, and then filters as the date queries do.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(IFileEntry _Entry, out bool _MatchFilter)
			{
				IEnumerable<ItemType> ResultView = null;
				_MatchFilter = true;

				#region ProcessSort

				// The identity Select gives a view with no ordering applied. The first sorter
				// appended below therefore starts a fresh OrderBy, even if Source already carried
				// an ordering, instead of adding a ThenBy to it.
				if (Source is IQueryable<ItemType>)
				{
					IQueryable<ItemType> ResultViewIQueroyable = Source.AsQueryable();
					var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

					var expression =
					System.Linq.Expressions.Expression.Lambda<Func<ItemType, ItemType>>(
						parameter
						,
						new System.Linq.Expressions.ParameterExpression[] {
						    parameter
					});

					ResultView = ResultViewIQueroyable.Select<ItemType, ItemType>(expression);
				}

				else {
					ResultView = Source.Select((ItemType d) => d);
				}

				#endregion


				#region ProcessGroupBy

				AppendResult _SortByItem;
				// Because the view is unordered here, this first key becomes the primary OrderBy
				// and all later keys are ThenBy levels.
				QueryContext.Sorter.Append<ItemType>(ref ResultView, QueryContext.IsAscending, out _SortByItem, out _MatchFilter);
				if (!_MatchFilter) return null;

				// Follows the chain that the context sorter returns, so its secondary keys come
				// before the column keys.
				if (_SortByItem != null && _SortByItem.NextResult != null)
				{
					_SortByItem.NextResult.ApplyNext<ItemType>(ref ResultView, out _MatchFilter);
					if (!_MatchFilter) return null;
				}

				if (this.Columns != null && this.Columns.Length > 0)
				{
					foreach (FileNode _ItemGroupOrderBy in this.Columns)
					{
						// Columns add keys in array order; the last column is the least
						// significant key.
						_ItemGroupOrderBy.Sorter.Append<ItemType>(ref ResultView, QueryContext.IsAscending, out _SortByItem, out _MatchFilter);
						if (!_MatchFilter) return null;
					}
				}

				#endregion


				#region ProcessWhere
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> _WhereApply = null;
				Func<ItemType, bool> _WherePrecompiled = null;
				Func<ItemType, bool> _WhereMerged = null;

				System.Linq.Expressions.ParameterExpression param; if (BaseFilter != null) param = BaseFilter.Parameters[0]; else {  if (DefaultParameter == null) DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); param = DefaultParameter; }


				// Column names are collected for BuildWhere; a null Columns gives an empty array.
				List<string> ArrayID = new List<string>();
				if (this.Columns != null)
					foreach (FileNode col in this.Columns) ArrayID.Add(col.Name);

				BuildWhere(_Entry, ArrayID.ToArray(), param, out _WhereApply, out _WherePrecompiled, out _MatchFilter);
				if (!_MatchFilter) return null;


				if (BaseFilter != null)
				{
					if (_WhereApply != null)
					{
						var merged = System.Linq.Expressions.Expression.AndAlso(_WhereApply.Body, BaseFilter.Body);
						_WhereApply = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(merged, new System.Linq.Expressions.ParameterExpression[] { param });
						_WhereMerged = (ItemType d) => _WherePrecompiled(d) && BaseFilterCompiled(d);
					}
					else
					{
						_WhereApply = BaseFilter;
						_WherePrecompiled = BaseFilterCompiled;
					}
				}

				if (_WhereApply != null)
				{

               		if (ResultView is IQueryable<ItemType>)
						ResultView = ResultView.AsQueryable().Where(_WhereApply);

					else
						ResultView = ResultView.Where(_WhereMerged != null ? _WhereMerged : _WherePrecompiled);
				}

				#endregion

				return ResultView;
			}

		}

		/// <summary>
		/// Sorts a view by the file identifier.
		/// </summary>
		public partial class ColumnEntry01<ItemType> : AppendResult
		{
            /// <summary>
            /// Empty instance, as returned by CreateEmpty; flags keep their defaults.
            /// </summary>
            public ColumnEntry01(){
            }

            public ColumnEntry01(bool _IsFileAttribute, bool _IsSet, bool _IsNegated){
				IsFileAttribute = _IsFileAttribute;
				IsSet = _IsSet;
				IsNegated = _IsNegated;
			}

            /// <summary>
            /// Same as the three-flag constructor but also sets IsRequired.
            /// </summary>
            public ColumnEntry01(bool _IsFileAttribute, bool _IsSet, bool _IsRequired, bool _IsNegated){
				IsFileAttribute = _IsFileAttribute;
				IsSet = _IsSet;
				IsRequired = _IsRequired;
				IsNegated = _IsNegated;
			}


			public override AppendResult CreateEmpty() {
				return new FileColumns.ColumnEntry01<ItemType>();
			}

			public override string Name {
				get { return "FileID"; }
			}

			public override string Property {
				get { return "__390303800"; }
			}

			/// <summary>
			/// Always null and ignores assignment, so a chain of sorters ends at this entry.
			/// </summary>
			public override AppendResult Next {
				get { return null; }
				set { }
			}

			/// <summary>
			/// Appends this key with DefaultAscending, then continues with NextResult only while
			/// the filter still matches.
			/// </summary>
			public override void ApplyNext<TItem>(ref IEnumerable<TItem> Enum, out bool _MatchFilter)
			{
				AppendResult _SortByItem;
				this.Append<TItem>(ref Enum, out _SortByItem, out _MatchFilter);
                if (_SortByItem.NextResult != null && _MatchFilter)
                    _SortByItem.NextResult.ApplyNext<TItem>(ref Enum, out _MatchFilter);
			}

			/// <summary>
			/// Passes a null direction, so the three-argument overload falls back to
			/// DefaultAscending.
			/// </summary>
			public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult _SortByItem, out bool _MatchFilter)
			{
				this.Append<TItem>(ref Enum, default(bool?), out _SortByItem, out _MatchFilter);
			}

			/// <summary>
			/// Adds an ordering on the string member "__390303800"; _SortByItem is always this
			/// instance.
			/// </summary>
			public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? _IsAscending, out AppendResult _SortByItem, out bool _MatchFilter)
			{
				_MatchFilter = true;
				_SortByItem = this;

				bool _IsASC = _IsAscending == null? DefaultAscending : _IsAscending.Value;

                System.Linq.Expressions.Expression<System.Func<TItem, string>> _Lambda;
				System.Linq.Expressions.ParameterExpression param;

				// Reuses the parameter stored by the LeftOperand overload so that all keys in one
				// sort share one ParameterExpression.
				if (SortContext.CachedParameter != null) param = SortContext.CachedParameter;
				else 	param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

				// With a cached member source, the member is read from that expression instead of
				// directly from the parameter.
				if (SortContext.CachedMemberSource == null) _Lambda = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(param, "__390303800"), new System.Linq.Expressions.ParameterExpression[] {param}) as System.Linq.Expressions.Expression<System.Func<TItem, string>>;
				else _Lambda = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__390303800"), new System.Linq.Expressions.ParameterExpression[] {param}) as System.Linq.Expressions.Expression<System.Func<TItem, string>>;

				// The compiled delegate serves the in-memory branches; the queryable branches use
				// the tree.
				Func<TItem, string> Precompiled = _Lambda.Compile();

				// The Expression.Type test separates a real ordering from a queryable that only
				// implements IOrderedQueryable, such as EnumerableQuery<T> over an unsorted list;
				// only a view whose last call returned IOrderedQueryable gets ThenBy.
				if (Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>)){
					if (_IsASC) Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(_Lambda);
					else Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(_Lambda);
				}
				else if (Enum is IQueryable<TItem>){
					if (_IsASC) Enum = (Enum as IQueryable<TItem>).OrderBy(_Lambda);
					else Enum = (Enum as IQueryable<TItem>).OrderByDescending(_Lambda);
				}
				else if (Enum is IOrderedEnumerable<TItem>){
					// An in-memory view already ordered keeps its keys; the new key ranks below
					// them.
					if (_IsASC) Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(Precompiled);
					else Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(Precompiled);
				}
				else {
					// An unordered in-memory view starts a fresh ordering with this key.
					if (_IsASC) Enum = Enum.OrderBy(Precompiled);
					else Enum = Enum.OrderByDescending(Precompiled);
				}

			}

			/// <summary>
			/// Builds the key from LeftOperand, an expression over param, so the member can be read
			/// from a nested object instead of the item itself.
			/// </summary>
			public override void Append<TItem>(
				System.Linq.Expressions.ParameterExpression param,
				System.Linq.Expressions.Expression LeftOperand,
				ref IEnumerable<TItem> Enum, bool? _IsAscending, out AppendResult _SortByItem, out bool _MatchFilter)
			{
				_MatchFilter = true;
				_SortByItem = this;

                bool IsASC = _IsAscending == null ? DefaultAscending : _IsAscending.Value;

                string _FieldName = "__390303800";

                // Stores param in SortContext so that later calls to the other Append overload
                // build their lambdas on the same parameter.
                SortContext.CachedParameter = param;

                // The lambda wraps the member read from LeftOperand and binds param as its only
                // parameter.
                System.Linq.Expressions.Expression<System.Func<TItem, string>> _Lambda = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(LeftOperand, _FieldName), new System.Linq.Expressions.ParameterExpression[] { param }) as System.Linq.Expressions.Expression<System.Func<TItem, string>>;
                Func<TItem, string> Precompiled = _Lambda.Compile();

				// Same four-way choice as the other overload: ThenBy on real orderings, OrderBy
				// otherwise, tree for queryables, delegate for in-memory views.
				if (Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
				{
					if (IsASC) Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(_Lambda);
					else Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(_Lambda);
				}
				else if (Enum is IQueryable<TItem>)
				{
					if (IsASC) Enum = (Enum as IQueryable<TItem>).OrderBy(_Lambda);
					else Enum = (Enum as IQueryable<TItem>).OrderByDescending(_Lambda);
				}
				else if (Enum is IOrderedEnumerable<TItem>)
				{
					if (IsASC) Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(Precompiled);
					else Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(Precompiled);
				}
				else
				{
					if (IsASC) Enum = Enum.OrderBy(Precompiled);
					else Enum = Enum.OrderByDescending(Precompiled);
				}
			}
		}

	}
}

#pragma warning restore 1591
