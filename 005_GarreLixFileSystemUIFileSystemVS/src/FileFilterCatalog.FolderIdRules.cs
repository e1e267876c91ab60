/*
 * Defines sort columns that each order a sequence by one member of the item type, found by name
 * through an expression tree. The column classes share one pattern. Constructors set filter flags,
 * Name and Property report a display name and a member name, and the Append overloads build a
 * key-selector lambda. That lambda is attached with OrderBy or ThenBy, as an expression tree for
 * IQueryable sources or as a compiled delegate for in-memory ones. ApplyTo runs Append and passes
 * the re-ordered sequence on to NextInChain, so chained columns become successive ThenBy keys.
 * SortContext carries a cached parameter and member source between calls: the four-argument Append
 * writes the parameter and the three-argument Append reads it, and each BuildColumns override
 * assembles a column list into Items.
 */
using System;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileFilterCatalog : DependencyObject, IPagedDocument
    {
		public partial class ColumnSetBuilder<ItemType> : AppendResult {
        	/// <summary>
        	/// Fills Items with a standard column set: a fixed list of thirteen columns, then two
        	/// child rules when FileSystemSyncView.IsInitialized is true, then, when default
        	/// sorting is allowed, the first GroupMarker found in ColumnSource.
        	/// </summary>
        	protected override void BuildColumns() {
        // For the column classes whose constructors are shown here, the four flags are
        // isFileAttribute, isSet, isRequired and isNegated in that order. So
        // FolderIdStatusRule(true,true,false,false) sets IsFileAttribute and IsSet and leaves
        // IsRequired and IsNegated false.
        var columns = new List<AppendResult>(new AppendResult[] {
            new FileFilterCatalog.DefaultRowRule<ItemType>(false,false,false,false),
    		new DisplayNameColumn<ItemType>(false,false,false,false),
    		new BackupRootColumn<ItemType>(true,true,true,false),
    		new BytesUnderColumn<ItemType>(true,true,false,false),
    		new FolderIdFilterRule<ItemType>(true,true,false,false),
    		new FolderExistsColumn<ItemType>(false,false,true,false),
    		new CreateTimeColumn<ItemType>(true,true,false,false),
    		new FolderIdLinkRule<ItemType>(false,false,false,false),
    		new FolderIdMarkRule<ItemType>(true,true,true,false),
    		new FolderIdStatusRule<ItemType>(true,true,false,false),
    		new FolderIdPinRule<ItemType>(true,true,false,false),
    		new CompositeSortColumn<ItemType>(true,true,false,false),
    		new FolderIdHideRule<ItemType>(true,true,false,false),
		});
					// The child rules go after the whole fixed list and are built with three flags
					// instead of four.
					if (FileSystemSyncView.IsInitialized) {
                    	columns.AddRange(new AppendResult[] {
            				new ChildListRule<ItemType>(true,false,false),
							new ChildTreeRule<ItemType>(true,false,false),
						});
                    }
					// Every column collected so far, child rules included, has DisableDefaultSort
					// cleared. This reset runs before the group marker is added, so the marker
					// keeps whatever DisableDefaultSort value it already had.
					if (!DisableDefaultSort) {
                        foreach(var column in columns) {column.DisableDefaultSort = false;}
                        if (ColumnSource != null) {
                            foreach (AppendResult item in ColumnSource.Columns) {
                                // The break takes only the first GroupMarker: with two markers in
                                // ColumnSource.Columns the second is ignored, and with a null
                                // ColumnSource none is added.
                                if (item is GroupMarker) {
                                columns.Add(item);
                                    break;
                                }
                            }
                        }
                    }
					// Items is replaced by a new array built from the list, so later edits to the
					// local list do not reach it.
					Items = columns.ToArray();
					}

		}
		/// <summary>
		/// Sort column whose key is a nullable bool read from the member named by Property, and
		/// whose Name reports IsTemporary.
		/// </summary>
		public class TemporaryColumn<ItemType> : AppendResult {
			public TemporaryColumn() : base()
			{
			}

			/// <summary>
			/// IsRequired is not assigned by this form and keeps whatever the base constructor
			/// left.
			/// </summary>
			public TemporaryColumn(bool isFileAttribute, bool isSet, bool isNegated)
				: base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			/// <summary>
			/// Four-flag form used by the BuildColumns lists; it takes the same flags as the
			/// three-flag form, with isRequired inserted before isNegated.
			/// </summary>
			public TemporaryColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
				: base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// The copy is built with the parameterless constructor, so it carries the base
			/// defaults for IsFileAttribute, IsSet, IsRequired and IsNegated rather than this
			/// instance's values.
			/// </summary>
			public override AppendResult Clone() {
				return new FileFilterCatalog.TemporaryColumn<ItemType>();
			}
			public override string Name {
				get {
						return "IsTemporary";
					}
			}
			/// <summary>
			/// The Append overloads repeat this literal in their PropertyOrField calls instead of
			/// reading Property, so changing one does not change the other.
			/// </summary>
			public override string Property {
				get {
						return "_1614066864";
					}
			}
			/// <summary>
			/// Next always returns null and its setter discards the value; chaining runs through
			/// NextInChain in ApplyTo instead.
			/// </summary>
			public override AppendResult Next {
				get {
						return null;
					}
				set {
					}
			}
			/// <summary>
			/// Append sets result to this column, so the recursion follows this.NextInChain. For a
			/// chain A to B, A applies OrderBy, then B sees an already ordered sequence and applies
			/// ThenBy, giving A as the primary key and B as the secondary one.
			/// </summary>
			public override void ApplyTo<TElement>(ref IEnumerable<TElement> Enum,out bool success)
			{	AppendResult result;
				Append(ref Enum,out result,out success);
				// The chain stops when NextInChain is null or when Append reports failure; the
				// Append overloads of this class set success to true.
				if(result.NextInChain != null && success)	result.NextInChain.ApplyTo(ref Enum,out success);
			}
        	/// <summary>
        	/// Passes a null direction, which the next overload replaces with DefaultAscending.
        	/// </summary>
        	public override void Append<TElement>(ref IEnumerable<TElement> Enum,out AppendResult result,out bool success) {Append(ref Enum,default(Nullable<bool>),out result,out success);}
        	public override void Append<TElement>(ref IEnumerable<TElement> Enum,Nullable<bool> ascending,out AppendResult result,out bool success) {
					success = true;
					result = this;
								// A supplied direction overrides DefaultAscending; for example,
								// ascending false sorts descending even when DefaultAscending is
								// true.
								var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Reuses the parameter cached by an earlier four-argument Append when there is
				// one; otherwise it makes a new parameter of ItemType named d, and the lambda
				// below is built over whichever was chosen.
				var parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				// Without a cached member source the member is read straight from the parameter,
				// giving a selector shaped like d => d.member.
				Expression memberSource = SortContext.CachedMemberSource ?? parameter;
        		// The expression tree is kept for queryable sources so that a query provider can
        		// translate the key; the compiled delegate serves the in-memory branches.
        		Expression<Func<TElement,Nullable<bool>>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource,"_1614066864"),parameter) as Expression<Func<TElement,Nullable<bool>>>;
				var compiledSelector = keySelector.Compile();
        		 // A query can implement IOrderedQueryable without having been sorted. Only a
        		 // query whose expression came from OrderBy or ThenBy has the type
        		 // IOrderedQueryable<TElement>, so ThenBy is chosen only when an ordering already
        		 // exists, and that earlier ordering stays the primary key.
        		 if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
                        if (isAscending) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                        else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
        		} else if (Enum is IQueryable<TElement>) {
                        // An unsorted queryable gets a fresh OrderBy, which becomes the primary
                        // key for any columns that follow in the chain.
                        if (isAscending) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                        else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                } else if (Enum is IOrderedEnumerable<TElement>) {
                        // An in-memory sequence already ordered by an earlier column keeps that
                        // order, and ThenBy breaks ties by this key.
                        if (isAscending) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledSelector);
                        else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledSelector);
                } else {
                        // A plain enumerable starts a new ordering; with the default comparer for
                        // bool?, null sorts before false and false before true when ascending.
                        if (isAscending) Enum = Enum.OrderBy(compiledSelector);
                        else Enum = Enum.OrderByDescending(compiledSelector);
                }
		}

        	/// <summary>
        	/// Variant for callers that supply both the parameter and the member source; the lambda
        	/// is built over the given ParameterExpr instead of a cached or newly made one.
        	/// </summary>
        	public override void Append<TElement>(ParameterExpression ParameterExpr,Expression memberSource,ref IEnumerable<TElement> Enum,Nullable<bool> ascending,out AppendResult result,out bool success) {
					success = true;
					result = this;
								var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
        		// Storing the caller's parameter here, when it is of the item type, lets later
        		// columns that use the two-argument Append build selectors over the same parameter.
        		SortContext.CachedParameter = ParameterExpr.Type == typeof(ItemType) ? ParameterExpr : null;
				// memberSource comes from the caller and is used as it is;
				// SortContext.CachedMemberSource is neither read nor updated by this overload.
				Expression<Func<TElement,Nullable<bool>>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource,"_1614066864"),ParameterExpr) as Expression<Func<TElement,Nullable<bool>>>;
				var compiledSelector = keySelector.Compile();
        		 if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
                        if (isAscending) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                        else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
        		} else if (Enum is IQueryable<TElement>) {
                        if (isAscending) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                        else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                } else if (Enum is IOrderedEnumerable<TElement>) {
                        if (isAscending) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledSelector);
                        else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledSelector);
                } else {
                        if (isAscending) Enum = Enum.OrderBy(compiledSelector);
                        else Enum = Enum.OrderByDescending(compiledSelector);
                }
		}

        	/// <summary>
        	/// Builds the same thirteen fixed columns, child rules and group-marker step as
        	/// ColumnSetBuilder.BuildColumns, with the same flags.
        	/// </summary>
        	protected override void BuildColumns() {
        var columns = new List<AppendResult>(new AppendResult[] {
            new FileFilterCatalog.DefaultRowRule<ItemType>(false,false,false,false),
    		new DisplayNameColumn<ItemType>(false,false,false,false),
    		new BackupRootColumn<ItemType>(true,true,true,false),
    		new BytesUnderColumn<ItemType>(true,true,false,false),
    		new FolderIdFilterRule<ItemType>(true,true,false,false),
    		new FolderExistsColumn<ItemType>(false,false,true,false),
    		new CreateTimeColumn<ItemType>(true,true,false,false),
    		new FolderIdLinkRule<ItemType>(false,false,false,false),
    		new FolderIdMarkRule<ItemType>(true,true,true,false),
    		new FolderIdStatusRule<ItemType>(true,true,false,false),
    		new FolderIdPinRule<ItemType>(true,true,false,false),
    		new CompositeSortColumn<ItemType>(true,true,false,false),
    		new FolderIdHideRule<ItemType>(true,true,false,false),
		});
					if (FileSystemSyncView.IsInitialized) {
                    	columns.AddRange(new AppendResult[] {
            				new ChildListRule<ItemType>(true,false,false),
							new ChildTreeRule<ItemType>(true,false,false),
						});
                    }
					if (!DisableDefaultSort) {
                        foreach(var column in columns) {column.DisableDefaultSort = false;}
                        if (ColumnSource != null) {
                            foreach (AppendResult item in ColumnSource.Columns) {
                                if (item is GroupMarker) {
                                columns.Add(item);
                                    break;
                                }
                            }
                        }
                    }
					Items = columns.ToArray();
					}

		}
		/// <summary>
		/// Sort column keyed on a nullable DateTime member named by Property and reported as
		/// LastAccess; its Append overloads choose between OrderBy and ThenBy the same way
		/// TemporaryColumn does.
		/// </summary>
		public class FolderIdStatusRule<ItemType> : AppendResult {
			public FolderIdStatusRule() : base()
			{
			}

			public FolderIdStatusRule(bool isFileAttribute, bool isSet, bool isNegated)
				: base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public FolderIdStatusRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
				: base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Like TemporaryColumn.Clone, this returns a default-constructed column without this
			/// instance's flags.
			/// </summary>
			public override AppendResult Clone() {
				return new FileFilterCatalog.FolderIdStatusRule<ItemType>();
			}
			public override string Name {
				get {
						return "LastAccess";
					}
			}
			public override string Property {
				get {
						return "__2089201813";
					}
			}
			public override AppendResult Next {
				get {
						return null;
					}
				set {
					}
			}
			/// <summary>
			/// Same chaining as TemporaryColumn.ApplyTo: sort by this key, then hand the sequence
			/// to NextInChain while success holds.
			/// </summary>
			public override void ApplyTo<TElement>(ref IEnumerable<TElement> Enum,out bool success)
			{	AppendResult result;
				Append(ref Enum,out result,out success);
				if(result.NextInChain != null && success)	result.NextInChain.ApplyTo(ref Enum,out success);
			}
        	public override void Append<TElement>(ref IEnumerable<TElement> Enum,out AppendResult result,out bool success) {Append(ref Enum,default(Nullable<bool>),out result,out success);}
        	public override void Append<TElement>(ref IEnumerable<TElement> Enum,Nullable<bool> ascending,out AppendResult result,out bool success) {
					success = true;
					result = this;
								var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Because SortContext is read here, the selector depends on which four-argument
				// Append ran last: after one with an ItemType parameter, this lambda shares that
				// parameter.
				var parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				Expression memberSource = SortContext.CachedMemberSource ?? parameter;
        		// With a DateTime? key in in-memory ordering, null comes before any date, so
        		// entries without a value lead when ascending and trail when descending.
        		Expression<Func<TElement,Nullable<System.DateTime>>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource,"__2089201813"),parameter) as Expression<Func<TElement,Nullable<System.DateTime>>>;
				var compiledSelector = keySelector.Compile();
        		 // Example: a sequence already passed through OrderBy on another column gets
        		 // ThenBy here, so entries tied on that column are then ordered by this date.
        		 if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
                        if (isAscending) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                        else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
        		} else if (Enum is IQueryable<TElement>) {
                        if (isAscending) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                        else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                } else if (Enum is IOrderedEnumerable<TElement>) {
                        if (isAscending) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledSelector);
                        else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledSelector);
                } else {
                        if (isAscending) Enum = Enum.OrderBy(compiledSelector);
                        else Enum = Enum.OrderByDescending(compiledSelector);
                }
		}

        	public override void Append<TElement>(ParameterExpression ParameterExpr,Expression memberSource,ref IEnumerable<TElement> Enum,Nullable<bool> ascending,out AppendResult result,out bool success) {
					success = true;
					result = this;
								var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
        		// A parameter of any other type clears the cache to null, so a later
        		// three-argument Append makes a fresh parameter instead of reusing a mismatched
        		// one.
        		SortContext.CachedParameter = ParameterExpr.Type == typeof(ItemType) ? ParameterExpr : null;
				Expression<Func<TElement,Nullable<System.DateTime>>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource,"__2089201813"),ParameterExpr) as Expression<Func<TElement,Nullable<System.DateTime>>>;
				var compiledSelector = keySelector.Compile();
        		 if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
                        if (isAscending) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                        else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
        		} else if (Enum is IQueryable<TElement>) {
                        if (isAscending) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                        else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                } else if (Enum is IOrderedEnumerable<TElement>) {
                        if (isAscending) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledSelector);
                        else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledSelector);
                } else {
                        if (isAscending) Enum = Enum.OrderBy(compiledSelector);
                        else Enum = Enum.OrderByDescending(compiledSelector);
                }
		}

        	/// <summary>
        	/// This list leaves out FolderIdStatusRule, which the ColumnSetBuilder list includes,
        	/// so it has twelve fixed columns before the optional additions.
        	/// </summary>
        	protected override void BuildColumns() {
        var columns = new List<AppendResult>(new AppendResult[] {
            new FileFilterCatalog.DefaultRowRule<ItemType>(false,false,false,false),
    		new DisplayNameColumn<ItemType>(false,false,false,false),
    		new BackupRootColumn<ItemType>(true,true,true,false),
    		new BytesUnderColumn<ItemType>(true,true,false,false),
    		new FolderIdFilterRule<ItemType>(true,true,false,false),
    		new FolderExistsColumn<ItemType>(false,false,true,false),
    		new CreateTimeColumn<ItemType>(true,true,false,false),
    		new FolderIdLinkRule<ItemType>(false,false,false,false),
    		new FolderIdMarkRule<ItemType>(true,true,true,false),
    		new FolderIdPinRule<ItemType>(true,true,false,false),
    		new CompositeSortColumn<ItemType>(true,true,false,false),
    		new FolderIdHideRule<ItemType>(true,true,false,false),
		});
					if (FileSystemSyncView.IsInitialized) {
                    	columns.AddRange(new AppendResult[] {
            				new ChildListRule<ItemType>(true,false,false),
							new ChildTreeRule<ItemType>(true,false,false),
						});
                    }
					if (!DisableDefaultSort) {
                        foreach(var column in columns) {column.DisableDefaultSort = false;}
                        if (ColumnSource != null) {
                            foreach (AppendResult item in ColumnSource.Columns) {
                                if (item is GroupMarker) {
                                columns.Add(item);
                                    break;
                                }
                            }
                        }
                    }
					Items = columns.ToArray();
					}

		}
		/// <summary>
		/// Sort column keyed on a nullable long member named by Property and reported as LastStay.
		/// </summary>
		public class FolderIdPinRule<ItemType> : AppendResult {
			public FolderIdPinRule() : base()
			{
			}

			public FolderIdPinRule(bool isFileAttribute, bool isSet, bool isNegated)
				: base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public FolderIdPinRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
				: base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Returns a default-constructed column; the flags of this instance are not carried
			/// over.
			/// </summary>
			public override AppendResult Clone() {
				return new FileFilterCatalog.FolderIdPinRule<ItemType>();
			}
			public override string Name {
				get {
						return "LastStay";
					}
			}
			public override string Property {
				get {
						return "__1918805074";
					}
			}
			public override AppendResult Next {
				get {
						return null;
					}
				set {
					}
			}
			public override void ApplyTo<TElement>(ref IEnumerable<TElement> Enum,out bool success)
			{	AppendResult result;
				Append(ref Enum,out result,out success);
				if(result.NextInChain != null && success)	result.NextInChain.ApplyTo(ref Enum,out success);
			}
        	/// <summary>
        	/// Passes a null direction so that DefaultAscending decides the order.
        	/// </summary>
        	public override void Append<TElement>(ref IEnumerable<TElement> Enum,out AppendResult result,out bool success) {Append(ref Enum,default(Nullable<bool>),out result,out success);}
        	public override void Append<TElement>(ref IEnumerable<TElement> Enum,Nullable<bool> ascending,out AppendResult result,out bool success) {
					success = true;
					result = this;
								var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				var parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				Expression memberSource = SortContext.CachedMemberSource ?? parameter;
        		// With a long? key, zero and negative values are ordinary keys; only null sorts
        		// ahead of them in ascending in-memory ordering.
        		Expression<Func<TElement,Nullable<long>>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource,"__1918805074"),parameter) as Expression<Func<TElement,Nullable<long>>>;
				var compiledSelector = keySelector.Compile();
        		 if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
                        if (isAscending) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                        else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
        		} else if (Enum is IQueryable<TElement>) {
                        if (isAscending) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                        else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                } else if (Enum is IOrderedEnumerable<TElement>) {
                        if (isAscending) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledSelector);
                        else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledSelector);
                } else {
                        if (isAscending) Enum = Enum.OrderBy(compiledSelector);
                        else Enum = Enum.OrderByDescending(compiledSelector);
                }
		}

        	public override void Append<TElement>(ParameterExpression ParameterExpr,Expression memberSource,ref IEnumerable<TElement> Enum,Nullable<bool> ascending,out AppendResult result,out bool success) {
					success = true;
					result = this;
								var isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
        		// This overload writes the cache rather than reading it, so it has to run before a
        		// three-argument Append for that call to share ParameterExpr.
        		SortContext.CachedParameter = ParameterExpr.Type == typeof(ItemType) ? ParameterExpr : null;
				Expression<Func<TElement,Nullable<long>>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource,"__1918805074"),ParameterExpr) as Expression<Func<TElement,Nullable<long>>>;
				var compiledSelector = keySelector.Compile();
        		 if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
                        if (isAscending) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                        else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
        		} else if (Enum is IQueryable<TElement>) {
                        if (isAscending) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                        else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                } else if (Enum is IOrderedEnumerable<TElement>) {
                        if (isAscending) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledSelector);
                        else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledSelector);
                } else {
                        if (isAscending) Enum = Enum.OrderBy(compiledSelector);
                        else Enum = Enum.OrderByDescending(compiledSelector);
                }
		}

        	/// <summary>
        	/// This list leaves out FolderIdPinRule and keeps FolderIdStatusRule, so it also has
        	/// twelve fixed columns before the child rules and the group marker.
        	/// </summary>
        	protected override void BuildColumns() {
        var columns = new List<AppendResult>(new AppendResult[] {
            new FileFilterCatalog.DefaultRowRule<ItemType>(false,false,false,false),
    		new DisplayNameColumn<ItemType>(false,false,false,false),
    		new BackupRootColumn<ItemType>(true,true,true,false),
    		new BytesUnderColumn<ItemType>(true,true,false,false),
    		new FolderIdFilterRule<ItemType>(true,true,false,false),
    		new FolderExistsColumn<ItemType>(false,false,true,false),
    		new CreateTimeColumn<ItemType>(true,true,false,false),
    		new FolderIdLinkRule<ItemType>(false,false,false,false),
    		new FolderIdMarkRule<ItemType>(true,true,true,false),
    		new FolderIdStatusRule<ItemType>(true,true,false,false),
    		new CompositeSortColumn<ItemType>(true,true,false,false),
    		new FolderIdHideRule<ItemType>(true,true,false,false),
		});
					if (FileSystemSyncView.IsInitialized) {
                    	columns.AddRange(new AppendResult[] {
            				new ChildListRule<ItemType>(true,false,false),
							new ChildTreeRule<ItemType>(true,false,false),
						});
                    }
					if (!DisableDefaultSort) {
                        foreach(var column in columns) {column.DisableDefaultSort = false;}
                        if (ColumnSource != null) {
                            foreach (AppendResult item in ColumnSource.Columns) {
                                if (item is GroupMarker) {
                                columns.Add(item);
                                    break;
                                }
                            }
                        }
                    }
					Items = columns.ToArray();
					}

		}
		public partial class CompositeSortColumn<ItemType> : AppendResult {
			/// <summary>
			/// Column reported as LastVisit whose ApplyTo runs the two-argument Append and then
			/// continues along NextInChain.
			/// </summary>
			public CompositeSortColumn() : base()
			{
			}

			public CompositeSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
				: base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public CompositeSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
				: base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Like the other Clone overrides here, this builds a fresh column through the
			/// parameterless constructor.
			/// </summary>
			public override AppendResult Clone() {
				return new FileFilterCatalog.CompositeSortColumn<ItemType>();
			}
			public override string Name {
				get {
						return "LastVisit";
					}
			}
			public override string Property {
				get {
						return "_380215588";
					}
			}
			/// <summary>
			/// Always null, with a setter that discards the value, so the chain can only continue
			/// through NextInChain.
			/// </summary>
			public override AppendResult Next {
				get {
						return null;
					}
				set {
					}
			}
			public override void ApplyTo<TElement>(ref IEnumerable<TElement> Enum,out bool success)
			{	AppendResult result;
				Append(ref Enum,out result,out success);
				// Whether the chain goes on depends both on NextInChain and on the success value
				// that Append reports for this column.
				if(result.NextInChain != null && success)	result.NextInChain.ApplyTo(ref Enum,out success);
			}
		}
	}
}
