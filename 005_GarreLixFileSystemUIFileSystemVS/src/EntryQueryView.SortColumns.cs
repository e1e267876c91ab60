using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public partial class EntryQueryView:System.Windows.DependencyObject,IPagedDocument {
		public partial class DescendingSortColumn<ItemType>:AppendResult {
			/// <summary>
			/// Appends the current instance of the <see cref="DescendingSortColumn&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The entity type over which the query is executed.</typeparam>
			/// <param name="ParameterExpr">The parameter of the underlying <see cref="System.Linq.Expressions.LambdaExpression"/> in the query.</param>
			/// <param name="exp">The expression associated with the underlying <see cref="System.Linq.Expressions.LambdaExpression"/> in the query.</param>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="ascending">If <b>null</b> then use the default order of items in the underlying LINQ query for this instance. If not <b>null</b>, specifies whether to use ascending or descending order for this instance.</param>
			/// <param name="appended">An instance of the <see cref="AppendResult"/> that the current instance of the <see cref="DescendingSortColumn&lt;ItemType&gt;"/> class is based upon.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void Append<TEntity>(global::System.Linq.Expressions.ParameterExpression ParameterExpr,global::System.Linq.Expressions.Expression exp,ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,bool? ascending,out AppendResult appended,out bool continueNext) {
				// This column never stops the chain. continueNext is always true, and appended is
				// always this instance.
				continueNext=true;
				appended=this;
				// A null ascending falls back to DefaultAscending, so a caller that gives no
				// direction gets the column's own default order.
				bool sortAscending=ascending.HasValue ? ascending.Value : DefaultAscending;
				// The caller's parameter is stored in SortContext so that later columns in the
				// chain can use it. The overloads that take no parameter read it back, so every
				// key lambda in one query is built over the same ParameterExpression.
				SortContext.CachedParameter=ParameterExpr;
				// The key lambda reads the member named by Property from exp and binds
				// ParameterExpr as its parameter. The `as` cast gives null when TEntity or the
				// member type does not match string, and Compile on the next line then throws a
				// NullReferenceException.
				var keyExpr=(global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(exp,"_1537474387"),ParameterExpr)) as global::System.Linq.Expressions.Expression<global::System.Func<TEntity,string>>;
				// The delegate is compiled on every call, even when a query branch below makes no
				// use of it.
				System.Func<TEntity,string> keyFunc=keyExpr.Compile();
				// IOrderedQueryable is tested before IQueryable because every ordered query is
				// also a plain query. Swapping the two tests would call OrderBy on an already
				// ordered query and throw away the earlier keys instead of adding a ThenBy. Both
				// query branches pass the expression tree, so LINQ to SQL can still translate the
				// sort. Only the two enumerable branches use the compiled delegate.
				if(Enum as global::System.Linq.IOrderedQueryable<TEntity>!=null && (Enum as global::System.Linq.IQueryable<TEntity>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TEntity>))
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenBy(keyExpr); else Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenByDescending(keyExpr);
				else if(Enum as global::System.Linq.IQueryable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderBy(keyExpr); else Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderByDescending(keyExpr);
				else if(Enum as global::System.Linq.IOrderedEnumerable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenBy(keyFunc); else Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenByDescending(keyFunc);
				else 
				 if(sortAscending) Enum=Enum.OrderBy(keyFunc); else Enum=Enum.OrderByDescending(keyFunc);
			}
			/// <summary>
			/// Builds the list of other columns that may be sorted on after this one. The list
			/// leaves out this column itself and is stored in Items.
			/// </summary>
			protected override void BuildColumns() {
				global::System.Collections.Generic.List<AppendResult > columns;
				AppendResult  column;
				// The first two entries are built with all flags false. The later entries are
				// built with the file-attribute and set flags true and the other two flags false.
				columns=new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult >(new AppendResult [] {new EntryIdSort<ItemType>(false,false,false,false),new ColumnSortStepTwo<ItemType>(false,false,false,false),new ColumnSortStepThree<ItemType>(true,true,false,false),new ColumnSortStepFour<ItemType>(true,true,false,false),new ColumnSortStepFive<ItemType>(true,true,false,false),new ColumnSortStepSix<ItemType>(true,true,false,false)});
				// These four columns are offered only once FileSystemSyncView reports that it is
				// initialized. They use the three-argument constructor, so IsRequired keeps its
				// default value.
				if(FileSystemSyncView.IsInitialized==true) columns.AddRange(new AppendResult [] {new EntryCategoryRef<ItemType>(true,false,false),new FileSysTypeRef<ItemType>(true,false,false),new ExtensionSortColumn<ItemType>(true,false,false),new OptionalSortStepFour<ItemType>(true,false,false)});
				// The reset below, and the pickup of a group marker, happen only when default
				// sorting is enabled on this column.
				if(DisableDefaultSort==false) {
					foreach(var candidate in columns) {
						column=candidate;
						// Each candidate gets DisableDefaultSort cleared so that it inherits the
						// enabled state of the column that offers it.
						column.DisableDefaultSort=false;
					}
					if(ColumnSource!=null) foreach(AppendResult candidate in ColumnSource.Columns) {
						column=candidate;
						// Only the first GroupMarker found in ColumnSource is added; the break
						// stops the scan there. Other columns from the source are never added.
						if(column as GroupMarker!=null) { columns.Add(column); break; }
					}
				}
				// Items receives an array snapshot, so later changes to the local list are not
				// seen through it.
				Items=columns.ToArray();
			}
		}
		/// <summary>
		/// Represents a member of <see cref="System.Int32" /> type of the DisplayOrder property that is being used for a sort operation.
		/// </summary>
		public class ColumnSortStepTwo<ItemType>:AppendResult {
			public ColumnSortStepTwo() {}
			public ColumnSortStepTwo(bool isFileAttribute,bool isSet,bool isNegated) { IsFileAttribute=isFileAttribute; IsSet=isSet; IsNegated=isNegated; }
			public ColumnSortStepTwo(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated) { IsFileAttribute=isFileAttribute; IsSet=isSet; IsRequired=isRequired; IsNegated=isNegated; }
			public override  AppendResult  Clone() {
				// Returns a new instance from the parameterless constructor. The flag values set
				// through the other constructors are not carried over.
				return new ColumnSortStepTwo<ItemType>();
			}
			/// <summary>
			/// Name is the label shown for the column. Property is the member name the key lambdas
			/// actually read.
			/// </summary>
			public override string Name { get { return "DisplayOrder"; } }
			public override string Property { get { return "__2045281002"; } }
			/// <summary>
			/// Next always reads null and the setter discards the value, so chaining goes through
			/// Successor instead.
			/// </summary>
			public override AppendResult Next { get { return null; } set { } }
			/// <summary>
			/// Appends the current instance of the <see cref="ColumnSortStepTwo&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The type of the entity over which the query is executed.</typeparam>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void ApplyOrdering<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,out bool continueNext) {
				     AppendResult appended;
				     Append(ref Enum,out appended,out continueNext);
				     // Successor is read from appended rather than from this, so an Append that
				     // hands back another instance steers which chain is followed.
				     if(appended.Successor!=null && continueNext==true) appended.Successor.ApplyOrdering(ref Enum,out continueNext);
			}
			/// <summary>
			/// Appends the current instance of the <see cref="ColumnSortStepTwo&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The type of the entity over which the query is executed.</typeparam>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="appended">The instance of the <see cref="AppendResult"/> the current instance is based upon.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void Append<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,out  AppendResult  appended,out bool continueNext) {
				// Passes null for ascending, so a sort that starts here uses DefaultAscending.
				Append(ref Enum,null,out appended,out continueNext);
			}
			/// <summary>
			/// Appends the current instance of the <see cref="ColumnSortStepTwo&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The entity type over which the query is executed.</typeparam>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="ascending">If <b>null</b> then use the default order of items in the underlying LINQ query for this instance. If not <b>null</b>, specifies whether to use ascending or descending order for this instance.</param>
			/// <param name="appended">An instance of the <see cref="AppendResult"/> that the current instance of the <see cref="ColumnSortStepTwo&lt;ItemType&gt;"/> class is based upon.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void Append<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,bool? ascending,out AppendResult appended,out bool continueNext) {
				continueNext=true;
				appended=this;
				bool sortAscending=ascending.HasValue ? ascending.Value : DefaultAscending;
				// When nothing has cached a parameter, a new one is made of type ItemType named
				// "d". The key lambda is then typed over ItemType, so TEntity must be ItemType, or
				// else the cast two lines down gives null.
				global::System.Linq.Expressions.ParameterExpression parameter=(SortContext.CachedParameter==null) ? global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d") : SortContext.CachedParameter;
				global::System.Linq.Expressions.Expression source;
				// A cached member source lets the key be read from a member expression hung off
				// the parameter instead of from the parameter itself. Without one, the property is
				// read directly from the entity.
				if(SortContext.CachedMemberSource==null) source=parameter; else source=SortContext.CachedMemberSource;
				// The literal here must match Property. The int key type must match the member's
				// type, or the `as` cast gives null and Compile throws.
				var keyExpr=(global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source,"__2045281002"),parameter)) as global::System.Linq.Expressions.Expression<global::System.Func<TEntity,int>>;
				System.Func<TEntity,int> keyFunc=keyExpr.Compile();
				// Same dispatch as the other columns: an existing ordering is extended with
				// ThenBy, and a query stays an expression tree so the database does the sort. Only
				// plain enumerables use the compiled delegate.
				if(Enum as global::System.Linq.IOrderedQueryable<TEntity>!=null && (Enum as global::System.Linq.IQueryable<TEntity>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TEntity>))
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenBy(keyExpr); else Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenByDescending(keyExpr);
				else if(Enum as global::System.Linq.IQueryable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderBy(keyExpr); else Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderByDescending(keyExpr);
				else if(Enum as global::System.Linq.IOrderedEnumerable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenBy(keyFunc); else Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenByDescending(keyFunc);
				else 
				 if(sortAscending) Enum=Enum.OrderBy(keyFunc); else Enum=Enum.OrderByDescending(keyFunc);
			}
			
			/// <summary>
			/// Appends the current instance of the <see cref="ColumnSortStepTwo&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The entity type over which the query is executed.</typeparam>
			/// <param name="ParameterExpr">The parameter of the underlying <see cref="System.Linq.Expressions.LambdaExpression"/> in the query.</param>
			/// <param name="exp">The expression associated with the underlying <see cref="System.Linq.Expressions.LambdaExpression"/> in the query.</param>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="ascending">If <b>null</b> then use the default order of items in the underlying LINQ query for this instance. If not <b>null</b>, specifies whether to use ascending or descending order for this instance.</param>
			/// <param name="appended">An instance of the <see cref="AppendResult"/> that the current instance of the <see cref="ColumnSortStepTwo&lt;ItemType&gt;"/> class is based upon.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void Append<TEntity>(global::System.Linq.Expressions.ParameterExpression ParameterExpr,global::System.Linq.Expressions.Expression exp,ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,bool? ascending,out AppendResult appended,out bool continueNext) {
				continueNext=true;
				appended=this;
				bool sortAscending=ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter=ParameterExpr;
				// Stores the caller's parameter for later columns, then builds an int key over
				// exp. The direction rules are the same as in the overload above.
				var keyExpr=(global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(exp,"__2045281002"),ParameterExpr)) as global::System.Linq.Expressions.Expression<global::System.Func<TEntity,int>>;
				System.Func<TEntity,int> keyFunc=keyExpr.Compile();
				if(Enum as global::System.Linq.IOrderedQueryable<TEntity>!=null && (Enum as global::System.Linq.IQueryable<TEntity>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TEntity>))
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenBy(keyExpr); else Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenByDescending(keyExpr);
				else if(Enum as global::System.Linq.IQueryable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderBy(keyExpr); else Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderByDescending(keyExpr);
				else if(Enum as global::System.Linq.IOrderedEnumerable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenBy(keyFunc); else Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenByDescending(keyFunc);
				else 
				 if(sortAscending) Enum=Enum.OrderBy(keyFunc); else Enum=Enum.OrderByDescending(keyFunc);
			}
			/// <summary>
			/// Offers every listed column except this one as a further sort. The optional four
			/// depend on FileSystemSyncView being initialized, as in the other columns.
			/// </summary>
			protected override void BuildColumns() {
				global::System.Collections.Generic.List<AppendResult > columns;
				AppendResult  column;
				columns=new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult >(new AppendResult [] {new EntryIdSort<ItemType>(false,false,false,false),new DescendingSortColumn<ItemType>(false,false,false,false),new ColumnSortStepThree<ItemType>(true,true,false,false),new ColumnSortStepFour<ItemType>(true,true,false,false),new ColumnSortStepFive<ItemType>(true,true,false,false),new ColumnSortStepSix<ItemType>(true,true,false,false)});
				if(FileSystemSyncView.IsInitialized==true) columns.AddRange(new AppendResult [] {new EntryCategoryRef<ItemType>(true,false,false),new FileSysTypeRef<ItemType>(true,false,false),new ExtensionSortColumn<ItemType>(true,false,false),new OptionalSortStepFour<ItemType>(true,false,false)});
				if(DisableDefaultSort==false) {
					foreach(var candidate in columns) {
						column=candidate;
						column.DisableDefaultSort=false;
					}
					if(ColumnSource!=null) foreach(AppendResult candidate in ColumnSource.Columns) {
						column=candidate;
						// At most one group marker is taken from ColumnSource, and it is always
						// added after the fixed columns.
						if(column as GroupMarker!=null) { columns.Add(column); break; }
					}
				}
				Items=columns.ToArray();
			}
		}
		/// <summary>
		/// Represents a member of <see cref="System.String" /> type of the EntryLabel property that is being used for a sort operation.
		/// </summary>
		public class EntryLabelColumn<ItemType>:AppendResult {
			public EntryLabelColumn() {}
			public EntryLabelColumn(bool isFileAttribute,bool isSet,bool isNegated) { IsFileAttribute=isFileAttribute; IsSet=isSet; IsNegated=isNegated; }
			public EntryLabelColumn(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated) { IsFileAttribute=isFileAttribute; IsSet=isSet; IsRequired=isRequired; IsNegated=isNegated; }
			public override  AppendResult  Clone() {
				return new EntryLabelColumn<ItemType>();
			}
			public override string Name { get { return "EntryLabel"; } }
			public override string Property { get { return "_860114865"; } }
			public override AppendResult Next { get { return null; } set { } }
			/// <summary>
			/// Appends the current instance of the <see cref="EntryLabelColumn&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The type of the entity over which the query is executed.</typeparam>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void ApplyOrdering<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,out bool continueNext) {
				     AppendResult appended;
				     Append(ref Enum,out appended,out continueNext);
				     if(appended.Successor!=null && continueNext==true) appended.Successor.ApplyOrdering(ref Enum,out continueNext);
			}
			/// <summary>
			/// Appends the current instance of the <see cref="EntryLabelColumn&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The type of the entity over which the query is executed.</typeparam>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="appended">The instance of the <see cref="AppendResult"/> the current instance is based upon.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void Append<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,out  AppendResult  appended,out bool continueNext) {
				// With a null direction, this column sorts by its DefaultAscending value.
				Append(ref Enum,null,out appended,out continueNext);
			}
			/// <summary>
			/// Appends the current instance of the <see cref="EntryLabelColumn&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The entity type over which the query is executed.</typeparam>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="ascending">If <b>null</b> then use the default order of items in the underlying LINQ query for this instance. If not <b>null</b>, specifies whether to use ascending or descending order for this instance.</param>
			/// <param name="appended">An instance of the <see cref="AppendResult"/> that the current instance of the <see cref="EntryLabelColumn&lt;ItemType&gt;"/> class is based upon.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void Append<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,bool? ascending,out AppendResult appended,out bool continueNext) {
				continueNext=true;
				appended=this;
				bool sortAscending=ascending.HasValue ? ascending.Value : DefaultAscending;
				// The fallback parameter is typed as ItemType, so this overload needs TEntity to
				// equal ItemType unless an earlier column has cached a parameter.
				global::System.Linq.Expressions.ParameterExpression parameter=(SortContext.CachedParameter==null) ? global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d") : SortContext.CachedParameter;
				global::System.Linq.Expressions.Expression source;
				if(SortContext.CachedMemberSource==null) source=parameter; else source=SortContext.CachedMemberSource;
				// The key type is string. In memory, OrderBy uses the default string comparer,
				// while the query branches leave the comparison to the database's collation.
				var keyExpr=(global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source,"_860114865"),parameter)) as global::System.Linq.Expressions.Expression<global::System.Func<TEntity,string>>;
				System.Func<TEntity,string> keyFunc=keyExpr.Compile();
				if(Enum as global::System.Linq.IOrderedQueryable<TEntity>!=null && (Enum as global::System.Linq.IQueryable<TEntity>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TEntity>))
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenBy(keyExpr); else Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenByDescending(keyExpr);
				else if(Enum as global::System.Linq.IQueryable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderBy(keyExpr); else Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderByDescending(keyExpr);
				else if(Enum as global::System.Linq.IOrderedEnumerable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenBy(keyFunc); else Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenByDescending(keyFunc);
				else 
				 if(sortAscending) Enum=Enum.OrderBy(keyFunc); else Enum=Enum.OrderByDescending(keyFunc);
			}
			
			/// <summary>
			/// Appends the current instance of the <see cref="EntryLabelColumn&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The entity type over which the query is executed.</typeparam>
			/// <param name="ParameterExpr">The parameter of the underlying <see cref="System.Linq.Expressions.LambdaExpression"/> in the query.</param>
			/// <param name="exp">The expression associated with the underlying <see cref="System.Linq.Expressions.LambdaExpression"/> in the query.</param>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="ascending">If <b>null</b> then use the default order of items in the underlying LINQ query for this instance. If not <b>null</b>, specifies whether to use ascending or descending order for this instance.</param>
			/// <param name="appended">An instance of the <see cref="AppendResult"/> that the current instance of the <see cref="EntryLabelColumn&lt;ItemType&gt;"/> class is based upon.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void Append<TEntity>(global::System.Linq.Expressions.ParameterExpression ParameterExpr,global::System.Linq.Expressions.Expression exp,ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,bool? ascending,out AppendResult appended,out bool continueNext) {
				continueNext=true;
				appended=this;
				bool sortAscending=ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter=ParameterExpr;
				// The key is built over exp with the caller's parameter. The parameter is cached
				// first so that later columns in the same chain bind to it.
				var keyExpr=(global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(exp,"_860114865"),ParameterExpr)) as global::System.Linq.Expressions.Expression<global::System.Func<TEntity,string>>;
				System.Func<TEntity,string> keyFunc=keyExpr.Compile();
				if(Enum as global::System.Linq.IOrderedQueryable<TEntity>!=null && (Enum as global::System.Linq.IQueryable<TEntity>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TEntity>))
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenBy(keyExpr); else Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenByDescending(keyExpr);
				else if(Enum as global::System.Linq.IQueryable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderBy(keyExpr); else Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderByDescending(keyExpr);
				else if(Enum as global::System.Linq.IOrderedEnumerable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenBy(keyFunc); else Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenByDescending(keyFunc);
				else 
				 if(sortAscending) Enum=Enum.OrderBy(keyFunc); else Enum=Enum.OrderByDescending(keyFunc);
			}
			/// <summary>
			/// This list offers both the DisplayOrder and the descending column as next choices,
			/// because only this column itself is left out.
			/// </summary>
			protected override void BuildColumns() {
				global::System.Collections.Generic.List<AppendResult > columns;
				AppendResult  column;
				columns=new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult >(new AppendResult [] {new EntryIdSort<ItemType>(false,false,false,false),new DescendingSortColumn<ItemType>(false,false,false,false),new ColumnSortStepTwo<ItemType>(false,false,false,false),new ColumnSortStepThree<ItemType>(true,true,false,false),new ColumnSortStepFour<ItemType>(true,true,false,false),new ColumnSortStepFive<ItemType>(true,true,false,false),new ColumnSortStepSix<ItemType>(true,true,false,false)});
				if(FileSystemSyncView.IsInitialized==true) columns.AddRange(new AppendResult [] {new EntryCategoryRef<ItemType>(true,false,false),new FileSysTypeRef<ItemType>(true,false,false),new ExtensionSortColumn<ItemType>(true,false,false),new OptionalSortStepFour<ItemType>(true,false,false)});
				if(DisableDefaultSort==false) {
					foreach(var candidate in columns) {
						column=candidate;
						column.DisableDefaultSort=false;
					}
					if(ColumnSource!=null) foreach(AppendResult candidate in ColumnSource.Columns) {
						column=candidate;
						if(column as GroupMarker!=null) { columns.Add(column); break; }
					}
				}
				Items=columns.ToArray();
			}
		}
		/// <summary>
		/// Represents a member of <see cref="System.DateTime" /> type of the LastVisit property that is being used for a sort operation.
		/// </summary>
		public class ColumnSortStepThree<ItemType>:AppendResult {
			public ColumnSortStepThree() {}
			public ColumnSortStepThree(bool isFileAttribute,bool isSet,bool isNegated) { IsFileAttribute=isFileAttribute; IsSet=isSet; IsNegated=isNegated; }
			public ColumnSortStepThree(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated) { IsFileAttribute=isFileAttribute; IsSet=isSet; IsRequired=isRequired; IsNegated=isNegated; }
			public override  AppendResult  Clone() {
				return new ColumnSortStepThree<ItemType>();
			}
			public override string Name { get { return "LastVisit"; } }
			public override string Property { get { return "_380215588"; } }
			public override AppendResult Next { get { return null; } set { } }
			/// <summary>
			/// Appends the current instance of the <see cref="ColumnSortStepThree&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The type of the entity over which the query is executed.</typeparam>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void ApplyOrdering<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,out bool continueNext) {
				     AppendResult appended;
				     Append(ref Enum,out appended,out continueNext);
				     if(appended.Successor!=null && continueNext==true) appended.Successor.ApplyOrdering(ref Enum,out continueNext);
			}
			/// <summary>
			/// Appends the current instance of the <see cref="ColumnSortStepThree&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The type of the entity over which the query is executed.</typeparam>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="appended">The instance of the <see cref="AppendResult"/> the current instance is based upon.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void Append<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,out  AppendResult  appended,out bool continueNext) {
				// Starts the sort with the default direction, since null is passed as ascending.
				Append(ref Enum,null,out appended,out continueNext);
			}
			/// <summary>
			/// Appends the current instance of the <see cref="ColumnSortStepThree&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The entity type over which the query is executed.</typeparam>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="ascending">If <b>null</b> then use the default order of items in the underlying LINQ query for this instance. If not <b>null</b>, specifies whether to use ascending or descending order for this instance.</param>
			/// <param name="appended">An instance of the <see cref="AppendResult"/> that the current instance of the <see cref="ColumnSortStepThree&lt;ItemType&gt;"/> class is based upon.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void Append<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,bool? ascending,out AppendResult appended,out bool continueNext) {
				continueNext=true;
				appended=this;
				bool sortAscending=ascending.HasValue ? ascending.Value : DefaultAscending;
				// As in the other columns, the parameter comes from SortContext when it is set,
				// and otherwise it is created as ItemType named "d".
				global::System.Linq.Expressions.ParameterExpression parameter=(SortContext.CachedParameter==null) ? global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d") : SortContext.CachedParameter;
				global::System.Linq.Expressions.Expression source;
				if(SortContext.CachedMemberSource==null) source=parameter; else source=SortContext.CachedMemberSource;
				// The key is a nullable DateTime. Entries with no value still take part in the
				// sort, and in memory the default comparer places nulls before every date when
				// ascending.
				var keyExpr=(global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source,"_380215588"),parameter)) as global::System.Linq.Expressions.Expression<global::System.Func<TEntity,System.Nullable<System.DateTime>>>;
				System.Func<TEntity,System.Nullable<System.DateTime>> keyFunc=keyExpr.Compile();
				if(Enum as global::System.Linq.IOrderedQueryable<TEntity>!=null && (Enum as global::System.Linq.IQueryable<TEntity>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TEntity>))
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenBy(keyExpr); else Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenByDescending(keyExpr);
				else if(Enum as global::System.Linq.IQueryable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderBy(keyExpr); else Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderByDescending(keyExpr);
				else if(Enum as global::System.Linq.IOrderedEnumerable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenBy(keyFunc); else Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenByDescending(keyFunc);
				else 
				 if(sortAscending) Enum=Enum.OrderBy(keyFunc); else Enum=Enum.OrderByDescending(keyFunc);
			}
			
			/// <summary>
			/// Appends the current instance of the <see cref="ColumnSortStepThree&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The entity type over which the query is executed.</typeparam>
			/// <param name="ParameterExpr">The parameter of the underlying <see cref="System.Linq.Expressions.LambdaExpression"/> in the query.</param>
			/// <param name="exp">The expression associated with the underlying <see cref="System.Linq.Expressions.LambdaExpression"/> in the query.</param>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="ascending">If <b>null</b> then use the default order of items in the underlying LINQ query for this instance. If not <b>null</b>, specifies whether to use ascending or descending order for this instance.</param>
			/// <param name="appended">An instance of the <see cref="AppendResult"/> that the current instance of the <see cref="ColumnSortStepThree&lt;ItemType&gt;"/> class is based upon.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void Append<TEntity>(global::System.Linq.Expressions.ParameterExpression ParameterExpr,global::System.Linq.Expressions.Expression exp,ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,bool? ascending,out AppendResult appended,out bool continueNext) {
				continueNext=true;
				appended=this;
				bool sortAscending=ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter=ParameterExpr;
				// The member must be a nullable DateTime for the cast to succeed. A non-nullable
				// DateTime member makes the lambda type differ, and the cast gives null.
				var keyExpr=(global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(exp,"_380215588"),ParameterExpr)) as global::System.Linq.Expressions.Expression<global::System.Func<TEntity,System.Nullable<System.DateTime>>>;
				System.Func<TEntity,System.Nullable<System.DateTime>> keyFunc=keyExpr.Compile();
				if(Enum as global::System.Linq.IOrderedQueryable<TEntity>!=null && (Enum as global::System.Linq.IQueryable<TEntity>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TEntity>))
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenBy(keyExpr); else Enum=(Enum as global::System.Linq.IOrderedQueryable<TEntity>).ThenByDescending(keyExpr);
				else if(Enum as global::System.Linq.IQueryable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderBy(keyExpr); else Enum=(Enum as global::System.Linq.IQueryable<TEntity>).OrderByDescending(keyExpr);
				else if(Enum as global::System.Linq.IOrderedEnumerable<TEntity>!=null)
				 if(sortAscending) Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenBy(keyFunc); else Enum=(Enum as global::System.Linq.IOrderedEnumerable<TEntity>).ThenByDescending(keyFunc);
				else 
				 if(sortAscending) Enum=Enum.OrderBy(keyFunc); else Enum=Enum.OrderByDescending(keyFunc);
			}
			protected override void BuildColumns() {
				global::System.Collections.Generic.List<AppendResult > columns;
				AppendResult  column;
				// The LastVisit column is left out of its own list, and the two false-flag columns
				// lead it.
				columns=new global::System.Collections.Generic.List<global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult >(new AppendResult [] {new EntryIdSort<ItemType>(false,false,false,false),new DescendingSortColumn<ItemType>(false,false,false,false),new ColumnSortStepTwo<ItemType>(false,false,false,false),new ColumnSortStepFour<ItemType>(true,true,false,false),new ColumnSortStepFive<ItemType>(true,true,false,false),new ColumnSortStepSix<ItemType>(true,true,false,false)});
				if(FileSystemSyncView.IsInitialized==true) columns.AddRange(new AppendResult [] {new EntryCategoryRef<ItemType>(true,false,false),new FileSysTypeRef<ItemType>(true,false,false),new ExtensionSortColumn<ItemType>(true,false,false),new OptionalSortStepFour<ItemType>(true,false,false)});
				if(DisableDefaultSort==false) {
					foreach(var candidate in columns) {
						column=candidate;
						column.DisableDefaultSort=false;
					}
					if(ColumnSource!=null) foreach(AppendResult candidate in ColumnSource.Columns) {
						column=candidate;
						if(column as GroupMarker!=null) { columns.Add(column); break; }
					}
				}
				Items=columns.ToArray();
			}
		}
		/// <summary>
		/// Represents the SchemaUri property that is being used for a sort operation.
		/// </summary>
		public partial class PropertySortColumn<ItemType>:AppendResult {
			public PropertySortColumn() {}
			public PropertySortColumn(bool isFileAttribute,bool isSet,bool isNegated) { IsFileAttribute=isFileAttribute; IsSet=isSet; IsNegated=isNegated; }
			public PropertySortColumn(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated) { IsFileAttribute=isFileAttribute; IsSet=isSet; IsRequired=isRequired; IsNegated=isNegated; }
			public override  AppendResult  Clone() {
				// The clone is a fresh default instance and does not copy the flag values.
				return new PropertySortColumn<ItemType>();
			}
			public override string Name { get { return "SchemaUri"; } }
			/// <summary>
			/// Property is the member name used to read the sort key. Name is only the label for
			/// the column.
			/// </summary>
			public override string Property { get { return "_1800041906"; } }
			/// <summary>
			/// Next is fixed at null, and any value assigned to it is dropped.
			/// </summary>
			public override AppendResult Next { get { return null; } set { } }
			/// <summary>
			/// Appends the current instance of the <see cref="PropertySortColumn&lt;ItemType&gt;"/> class to the given LINQ query.
			/// </summary>
			/// <typeparam name="TEntity">The type of the entity over which the query is executed.</typeparam>
			/// <param name="Enum">The LINQ query to apply the current instance to.</param>
			/// <param name="continueNext">Determines whether to continue the operation as no more append operations is required.</param>
			public override void ApplyOrdering<TEntity>(ref global::System.Collections.Generic.IEnumerable<TEntity> Enum,out bool continueNext) {
				     AppendResult appended;
				     Append(ref Enum,out appended,out continueNext);
				     if(appended.Successor!=null && continueNext==true) appended.Successor.ApplyOrdering(ref Enum,out continueNext);
			}
		}
	}
}
