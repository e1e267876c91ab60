/*
 * Builds the sorted and filtered item sequence for the file list view, and defines sort nodes that
 * extend that sequence one ordering key at a time. QueryBuilder.Enumerate wraps the source and
 * passes it by ref to three kinds of sort step in turn: the context's sorter, that sorter's
 * NextNode chain, and each column's sort node. It then applies a combined filter predicate.
 * FileIdSorter and InfoPlaceholderSorter share one pattern and differ only in the member they read
 * the key from. Each picks OrderBy or ThenBy from the shape of the sequence it receives, so
 * earlier keys stay primary, and each shares a cached parameter through SortContext. Their
 * column-building methods list the other sort nodes, adding most of them only when
 * FileSystemSyncView is initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView7 : DependencyObject, IPagedDocument
	{
		public partial class QueryBuilder<ItemType>
			: QueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Returns null as soon as any sort or filter step clears proceed. Otherwise it returns
			/// a deferred sequence that is sorted first and filtered afterwards, so nothing runs
			/// until the caller enumerates it. Sort keys are applied in this order: the context's
			/// sorter with QueryContext.Ascending, then its NextNode chain, which gets no direction
			/// argument, then each column's sort node with QueryContext.Ascending.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool proceed)
			{
				IEnumerable<ItemType> Enum;
				AppendResult Node;
				proceed = true;
				// Both branches wrap the source in an identity Select. Its expression carries no
				// ordering (though the query's type may be ordered), so the first sort step below
				// starts with OrderBy instead of ThenBy on an ordering left on Source.
				if (QueryContext.Ascending) Enum = ((Source is IQueryable<ItemType>) ? ((IQueryable<ItemType>)Source).AsQueryable().Select((ItemType d) => d) : Source.Select((ItemType d) => d)); else Enum = ((Source is IQueryable<ItemType>) ? ((IQueryable<ItemType>)Source).AsQueryable().Select((ItemType d) => d) : Source.Select((ItemType d) => d));
				// Node receives the node that did the sorting; FileIdSorter and
				// InfoPlaceholderSorter return themselves here. Every later step sees the ordering
				// this call leaves, so later keys become ThenBy tie-breakers instead of replacing
				// it.
				QueryContext.SortNode.Sorter.Append<ItemType>(ref Enum, QueryContext.Ascending, out Node, out proceed);
				if (!proceed) return null;
				// A node without a NextNode ends the chain here, and the columns below still run.
				if (Node != null && Node.NextNode != null)
				{
					Node.NextNode.AppendNext<ItemType>(ref Enum, out proceed);
					if (!proceed) return null;
				}
				if (this.Columns != null && this.Columns.Length > 0)
				{
					// Columns are appended after the chain, so they only order items that tie on
					// every earlier key. For example, Label then one column gives
					// OrderBy(Label).ThenBy(column key).
					foreach (FileNode f in this.Columns)
					{
						f.SortNode.Append<ItemType>(ref Enum, QueryContext.Ascending, out Node, out proceed);
						if (!proceed) return null;
					}
				}

				#region Construct a Combined Predicate Expression
				Expression<Func<ItemType, bool>> Predicate = null; Func<ItemType, bool> func = null; Func<ItemType, bool> combined = null;
				ParameterExpression param;
				// When a FilterExpression exists, its own parameter is reused so that
				// BuildPredicate builds over that same ParameterExpression object. The AndAlso of
				// the two bodies below only yields a valid lambda when both bodies reference one
				// parameter instance.
				if (FilterExpression != null) param = FilterExpression.Parameters[0];
				else
				{
					// The parameter is created once and kept in the parameter field, so repeated
					// Enumerate calls without a filter build predicates over the same instance.
					if (parameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					param = parameter;
				}

				List<string> pns = new List<string>();
				// BuildPredicate receives the column names, not the column nodes; with no columns
				// it gets an empty array.
				if (this.Columns != null) foreach (FileNode f in this.Columns) pns.Add(f.Name);

				// BuildPredicate returns the test in two forms: an expression for IQueryable
				// sources and a delegate for in-memory ones. If it clears proceed, nothing is
				// returned.
				BuildPredicate(entry, pns.ToArray(), param, out Predicate, out func, out proceed);
				if (!proceed) return null;
				if (FilterExpression != null)
				{
					if (Predicate != null)
					{
						// Both forms are combined. For example, a built test d => A(d) and a
						// filter d => B(d) become the expression d => A(d) && B(d), and the
						// delegate calls func first, so FilterPredicate runs only for items that
						// pass it.
						Predicate = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(Predicate.Body, FilterExpression.Body), param);
						combined = d => func(d) && FilterPredicate(d);
					}
					else
					{
						// With no built predicate, the filter alone is used in both its expression
						// and delegate forms.
						Predicate = FilterExpression;
						func = FilterPredicate;
					}
				}
				// When there is neither a built predicate nor a filter, the sequence is returned
				// sorted but unfiltered.
				if (Predicate != null)
				{
					// A queryable source gets the expression so its provider can translate it. An
					// in-memory source gets the combined delegate if one was built, and func
					// otherwise.
					if (Enum is IQueryable<ItemType>) Enum = ((IQueryable<ItemType>)Enum).AsQueryable().Where(Predicate);
					else Enum = Enum.Where(combined != null ? combined : func);
				}
				#endregion

				return Enum;
			}
		}

		/// <summary>
		/// Sort node whose key is the string member named Label on each item, or on
		/// SortContext.CachedMemberSource when that is set.
		/// </summary>
		public class FileIdSorter<ItemType>
			: AppendResult
		{

			public FileIdSorter() : base() { }
			/// <summary>
			/// This overload leaves IsRequired at whatever the base type starts it with; the
			/// four-flag overload below sets it.
			/// </summary>
			public FileIdSorter(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public FileIdSorter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			/// <summary>
			/// The clone is built with the parameterless constructor, so flags set through the
			/// other constructors are not copied to it.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileIdSorter<ItemType>();
			}

			public override string Name
			{
				get
				{
					return "FileID";
				}
			}
			public override string Property
			{
				get
				{
					return "Label";
				}
			}

			/// <summary>
			/// Next always reads null and ignores assignments; chaining goes through NextNode,
			/// which AppendNext follows.
			/// </summary>
			public override AppendResult Next
			{
				get { return null; }
				set { return; }
			}

			/// <summary>
			/// Sorts by this node in its default direction, then recurses into NextNode while
			/// proceed stays true. A chain A → B → C therefore yields
			/// OrderBy(A).ThenBy(B).ThenBy(C).
			/// </summary>
			public override void AppendNext<T>(ref IEnumerable<T> Enum, out bool proceed)
			{
				AppendResult Node; this.Append<T>(ref Enum, out Node, out proceed);
				if (Node.NextNode != null && proceed) Node.NextNode.AppendNext<T>(ref Enum, out proceed);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult node, out bool proceed)
			{
				// A null override makes the overload below fall back to DefaultAscending.
				this.Append<T>(ref Enum, default(bool?), out node, out proceed);
			}

			/// <summary>
			/// Appends one ordering key to Enum in place and always reports success with itself as
			/// the node. The direction is the override when given, and DefaultAscending otherwise.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascendingOverride, out AppendResult node, out bool proceed)
			{
				proceed = true;
				node = this;
				bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
				ParameterExpression param;
				Expression<Func<T, string>> keySelector;
				Func<T, string> Compiled;
				// Reusing SortContext.CachedParameter keeps this key selector on the same
				// parameter object that a prior call of the explicit-source overload stored. A new
				// parameter is created only when none is cached.
				if (SortContext.CachedParameter == null) param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else param = SortContext.CachedParameter;
				// Expression.Lambda infers the delegate type from the parameter and member types.
				// The as-cast therefore gives an Expression<Func<T, string>> only when those types
				// are T and string. With a CachedMemberSource, the member is read from that
				// expression while the lambda still takes param.
				if (SortContext.CachedMemberSource == null) keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(param, "Label"), new ParameterExpression[] { param }) as Expression<Func<T, string>>;
				else keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "Label"), new ParameterExpression[] { param }) as Expression<Func<T, string>>;
				// The compiled delegate is used only by the two in-memory branches; queryable
				// branches pass the expression tree on.
				Compiled = keySelector.Compile();

				// Many queryables, such as EnumerableQuery<T>, implement IOrderedQueryable<T>
				// before any OrderBy, so the type test alone cannot tell. Checking Expression.Type
				// does: after Enumerate's identity Select it is IQueryable<T>, so the first key
				// takes OrderBy, and after that call it is IOrderedQueryable<T>, so the next key
				// takes ThenBy.
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (ascending) Enum = ((Enum as IOrderedQueryable<T>).ThenBy(keySelector));
					else Enum = ((Enum as IOrderedQueryable<T>).ThenByDescending(keySelector));
				}
				else if (Enum is IQueryable<T>)
				{
					// A queryable with no ordering yet starts the ordering chain with this key.
					if (ascending) Enum = ((Enum as IQueryable<T>).OrderBy(keySelector));
					else Enum = ((Enum as IQueryable<T>).OrderByDescending(keySelector));
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					// An in-memory sequence already ordered by Enumerable.OrderBy keeps that order
					// as primary and uses this key as the tie-breaker.
					if (ascending) Enum = ((Enum as IOrderedEnumerable<T>).ThenBy(Compiled));
					else Enum = ((Enum as IOrderedEnumerable<T>).ThenByDescending(Compiled));
				}
				else
				{
					// A plain in-memory sequence, such as Enumerable.Select output, is ordered by
					// this key first.
					if (ascending) Enum = (Enum.OrderBy(Compiled));
					else Enum = (Enum.OrderByDescending(Compiled));
				}
			}

			/// <summary>
			/// Builds the key from the given source expression over the given parameter. It stores
			/// param in SortContext.CachedParameter so that later calls of the overload above build
			/// their lambdas over the same parameter. It leaves CachedMemberSource unchanged.
			/// </summary>
			public override void Append<T>(ParameterExpression param, System.Linq.Expressions.Expression source, ref IEnumerable<T> Enum, bool? ascendingOverride, out AppendResult node, out bool proceed)
			{
				proceed = true;
				node = this;
				bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
				SortContext.CachedParameter = param;
				Expression<Func<T, string>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "Label"), new ParameterExpression[] { param }) as Expression<Func<T, string>>;
				Func<T, string> Compiled = keySelector.Compile();
				// Same OrderBy/ThenBy choice as the overload above, keyed on source.Label.
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (ascending) Enum = ((Enum as IOrderedQueryable<T>).ThenBy(keySelector));
					else Enum = ((Enum as IOrderedQueryable<T>).ThenByDescending(keySelector));
				}
				else if (Enum is IQueryable<T>)
				{
					if (ascending) Enum = ((Enum as IQueryable<T>).OrderBy(keySelector));
					else Enum = ((Enum as IQueryable<T>).OrderByDescending(keySelector));
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (ascending) Enum = ((Enum as IOrderedEnumerable<T>).ThenBy(Compiled));
					else Enum = ((Enum as IOrderedEnumerable<T>).ThenByDescending(Compiled));
				}
				else
				{
					if (ascending) Enum = (Enum.OrderBy(Compiled));
					else Enum = (Enum.OrderByDescending(Compiled));
				}
			}

			/// <summary>
			/// Replaces Items with the sort nodes listed alongside this one; its own type is not in
			/// the list. When FileSystemSyncView is initialized, the list holds 1 + 8 + 15 + 1 = 25
			/// nodes, otherwise only the first. If default sorting is enabled, one GroupMarker from
			/// ColumnSource may follow.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> l = new List<AppendResult>
				{
					new InfoPlaceholderSorter<ItemType>(true, false, false, false)
				};
				// Each of the three groups checks IsInitialized separately, so the groups are
				// added or skipped one by one according to the value read at that moment.
				if (FileSystemSyncView.IsInitialized) l.AddRange(new
					AppendResult[]
						{
							new FileColumnSet<ItemType>(true, false, false, false)
							, new DateColumn<ItemType>(true, false, false, false)
							, new ShellSizeField<ItemType>(true, false, false, false)
							, new OwnerColumn<ItemType>(true, true,  false, false)
							, new AttributesColumn<ItemType>(true, false, false, false)
							, new PathColumn<ItemType>(true, false, false, false)
							, new ShellPathField<ItemType>(true, true,  false, false)
							, new ShellTagField<ItemType>(true, true,  false, false)
						}
					);
				if (FileSystemSyncView.IsInitialized) l.AddRange(new
					AppendResult[]
						{
							new DocumentCommandSet<ItemType>(false, false, false,  true)
							, new HiddenSizeColumn<ItemType>(false, false, false,  true)
							, new HiddenDateColumn<ItemType>(true,  false, false,  true)
							, new SolutionCommandSet<ItemType>(true,  true,  true,  false)
							, new CodeCommandSet<ItemType>(true,  false, false, false)
							, new DesignerCommandSet<ItemType>(true,  true,  false,  true)
							, new ChecksumColumn<ItemType>(false, false, true,  false)
							, new CatalogVariantA<ItemType>(false, false, true,  false)
							, new CatalogVariantB<ItemType>(false, false, false, false)
							, new CatalogVariantD<ItemType>(true,  true,  true,  false)
							, new CatalogVariantF<ItemType>(true,  true,  true,  false)
							, new DetailViewBuilder<ItemType>(true,  true,  false, false)
							, new PreviewViewBuilder<ItemType>(true,  true,  false, false)
							, new DefaultColumnSet<ItemType>(true,  true,  false, false)
							, new ArchiveColumn<ItemType>(true,  true,  false,  true)
						}
					);
				if (FileSystemSyncView.IsInitialized) l.AddRange(new
					AppendResult[]
						{
							new ExtraColumn<ItemType>(false, false, false)
						}
					);
				// With default sorting enabled, every listed node is switched to allow it.
				// Otherwise the nodes keep their constructed setting and no GroupMarker is added.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult node in l)
					{
						node.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					{
						foreach (AppendResult node in this.ColumnSource.Columns)
						{
							// Only the first GroupMarker found is taken. It is added after the
							// reset loop, so its own DisableDefaultSort setting is left as it was.
							if (node is GroupMarker) { l.Add(node); break; }
						}
					}
				}
				// Items is assigned a new array built from the list.
				Items = l.ToArray();
			}
		}

		/// <summary>
		/// Same sort node pattern as FileIdSorter, but the key is read from the member whose name
		/// Property returns. Its column list starts with FileIdSorter instead of itself.
		/// </summary>
		public class InfoPlaceholderSorter<ItemType>
			: AppendResult
		{

			public InfoPlaceholderSorter() : base() { }
			public InfoPlaceholderSorter(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public InfoPlaceholderSorter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			/// <summary>
			/// As with FileIdSorter, the clone uses the parameterless constructor, so constructor
			/// flags are not carried over.
			/// </summary>
			public override AppendResult Clone()
			{
				return new InfoPlaceholderSorter<ItemType>();
			}

			public override string Name
			{
				get
				{
					return "InfoPlaceHolder";
				}
			}
			public override string Property
			{
				get
				{
					return "__1673830117";
				}
			}

			/// <summary>
			/// Next is fixed at null; the chain is followed through NextNode only.
			/// </summary>
			public override AppendResult Next
			{
				get { return null; }
				set { return; }
			}

			/// <summary>
			/// Sorts by this node's member in its default direction, then continues down NextNode
			/// while proceed stays true.
			/// </summary>
			public override void AppendNext<T>(ref IEnumerable<T> Enum, out bool proceed)
			{
				AppendResult Node; this.Append<T>(ref Enum, out Node, out proceed);
				if (Node.NextNode != null && proceed) Node.NextNode.AppendNext<T>(ref Enum, out proceed);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult node, out bool proceed)
			{
				this.Append<T>(ref Enum, default(bool?), out node, out proceed);
			}

			/// <summary>
			/// Reuses the cached parameter and member source the same way as FileIdSorter, with
			/// this node's member name in place of Label.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascendingOverride, out AppendResult node, out bool proceed)
			{
				proceed = true;
				node = this;
				bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
				ParameterExpression param;
				Expression<Func<T, string>> keySelector;
				Func<T, string> Compiled;
				if (SortContext.CachedParameter == null) param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else param = SortContext.CachedParameter;
				if (SortContext.CachedMemberSource == null) keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(param, "__1673830117"), new ParameterExpression[] { param }) as Expression<Func<T, string>>;
				else keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1673830117"), new ParameterExpression[] { param }) as Expression<Func<T, string>>;
				Compiled = keySelector.Compile();

				// ThenBy is used only when the queryable's expression is already an ordering call;
				// otherwise the branches below start a new ordering or extend an in-memory one.
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (ascending) Enum = ((Enum as IOrderedQueryable<T>).ThenBy(keySelector));
					else Enum = ((Enum as IOrderedQueryable<T>).ThenByDescending(keySelector));
				}
				else if (Enum is IQueryable<T>)
				{
					if (ascending) Enum = ((Enum as IQueryable<T>).OrderBy(keySelector));
					else Enum = ((Enum as IQueryable<T>).OrderByDescending(keySelector));
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (ascending) Enum = ((Enum as IOrderedEnumerable<T>).ThenBy(Compiled));
					else Enum = ((Enum as IOrderedEnumerable<T>).ThenByDescending(Compiled));
				}
				else
				{
					if (ascending) Enum = (Enum.OrderBy(Compiled));
					else Enum = (Enum.OrderByDescending(Compiled));
				}
			}

			/// <summary>
			/// Caches param for later calls of the overload above and reads the key from the given
			/// source expression.
			/// </summary>
			public override void Append<T>(ParameterExpression param, System.Linq.Expressions.Expression source, ref IEnumerable<T> Enum, bool? ascendingOverride, out AppendResult node, out bool proceed)
			{
				proceed = true;
				node = this;
				bool ascending = ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
				SortContext.CachedParameter = param;
				// The cast holds only when the member is string-typed and param has type T.
				Expression<Func<T, string>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "__1673830117"), new ParameterExpression[] { param }) as Expression<Func<T, string>>;
				Func<T, string> Compiled = keySelector.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (ascending) Enum = ((Enum as IOrderedQueryable<T>).ThenBy(keySelector));
					else Enum = ((Enum as IOrderedQueryable<T>).ThenByDescending(keySelector));
				}
				else if (Enum is IQueryable<T>)
				{
					if (ascending) Enum = ((Enum as IQueryable<T>).OrderBy(keySelector));
					else Enum = ((Enum as IQueryable<T>).OrderByDescending(keySelector));
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (ascending) Enum = ((Enum as IOrderedEnumerable<T>).ThenBy(Compiled));
					else Enum = ((Enum as IOrderedEnumerable<T>).ThenByDescending(Compiled));
				}
				else
				{
					if (ascending) Enum = (Enum.OrderBy(Compiled));
					else Enum = (Enum.OrderByDescending(Compiled));
				}
			}

			/// <summary>
			/// Builds the same node list as FileIdSorter.BuildColumns, except that the first entry
			/// is FileIdSorter: 25 nodes when FileSystemSyncView is initialized and 1 otherwise,
			/// plus an optional GroupMarker.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> l = new List<AppendResult>
				{
					new FileIdSorter<ItemType>(false, false, false, false)
				};
				if (FileSystemSyncView.IsInitialized) l.AddRange(new
					AppendResult[]
						{
							new FileColumnSet<ItemType>(true, false, false, false)
							, new DateColumn<ItemType>(true, false, false, false)
							, new ShellSizeField<ItemType>(true, false, false, false)
							, new OwnerColumn<ItemType>(true, true,  false, false)
							, new AttributesColumn<ItemType>(true, false, false, false)
							, new PathColumn<ItemType>(true, false, false, false)
							, new ShellPathField<ItemType>(true, true,  false, false)
							, new ShellTagField<ItemType>(true, true,  false, false)
						}
					);
				if (FileSystemSyncView.IsInitialized) l.AddRange(new
					AppendResult[]
						{
							new DocumentCommandSet<ItemType>(false, false, false,  true)
							, new HiddenSizeColumn<ItemType>(false, false, false,  true)
							, new HiddenDateColumn<ItemType>(true,  false, false,  true)
							, new SolutionCommandSet<ItemType>(true,  true,  true,  false)
							, new CodeCommandSet<ItemType>(true,  false, false, false)
							, new DesignerCommandSet<ItemType>(true,  true,  false,  true)
							, new ChecksumColumn<ItemType>(false, false, true,  false)
							, new CatalogVariantA<ItemType>(false, false, true,  false)
							, new CatalogVariantB<ItemType>(false, false, false, false)
							, new CatalogVariantD<ItemType>(true,  true,  true,  false)
							, new CatalogVariantF<ItemType>(true,  true,  true,  false)
							, new DetailViewBuilder<ItemType>(true,  true,  false, false)
							, new PreviewViewBuilder<ItemType>(true,  true,  false, false)
							, new DefaultColumnSet<ItemType>(true,  true,  false, false)
							, new ArchiveColumn<ItemType>(true,  true,  false,  true)
						}
					);
				if (FileSystemSyncView.IsInitialized) l.AddRange(new
					AppendResult[]
						{
							new ExtraColumn<ItemType>(false, false, false)
						}
					);
				// The reset and the GroupMarker append happen only while default sorting is
				// enabled.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult node in l)
					{
						node.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					{
						foreach (AppendResult node in this.ColumnSource.Columns)
						{
							if (node is GroupMarker) { l.Add(node); break; }
						}
					}
				}
				Items = l.ToArray();
			}
		}

		/// <summary>
		/// Column set whose sorting comes from FileListView17.ImageTitleSort. All three
		/// constructors forward unchanged to that base.
		/// </summary>
		public class FileColumnSet<ItemType>
			: FileListView17.ImageTitleSort<ItemType>
		{
			public FileColumnSet() : base() { }
			public FileColumnSet(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public FileColumnSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }

			/// <summary>
			/// The clone uses the parameterless constructor and drops constructor flags.
			/// </summary>
			public override AppendResult Clone()
			{
				return new FileColumnSet<ItemType>();
			}

			/// <summary>
			/// Fills Items with the step nodes that accompany this column set. It starts with both
			/// FileIdSorter and InfoPlaceholderSorter and leaves out its own type. That gives 2 + 7
			/// + 15 + 1 = 25 nodes when initialized and 2 when not.
			/// </summary>
			protected override void InitializeSteps()
			{
				List<AppendResult> l = new List<AppendResult>
					{
						new FileIdSorter<ItemType>(false, false, false, false)
						, new InfoPlaceholderSorter<ItemType>(true,  false, false, false)
					};
				if (FileSystemSyncView.IsInitialized) l.AddRange(new
						AppendResult[]
							{
								new DateColumn<ItemType>(true, false, false, false)
								, new ShellSizeField<ItemType>(true, false, false, false)
								, new OwnerColumn<ItemType>(true, true,  false, false)
								, new AttributesColumn<ItemType>(true, false, false, false)
								, new PathColumn<ItemType>(true, false, false, false)
								, new ShellPathField<ItemType>(true, true,  false, false)
								, new ShellTagField<ItemType>(true, true,  false, false)
							}
					);
				if (FileSystemSyncView.IsInitialized) l.AddRange(new
						AppendResult[]
							{
								new DocumentCommandSet<ItemType>(false, false, false,  true)
								, new HiddenSizeColumn<ItemType>(false, false, false,  true)
								, new HiddenDateColumn<ItemType>(true,  false, false,  true)
								, new SolutionCommandSet<ItemType>(true,  true,  true,  false)
								, new CodeCommandSet<ItemType>(true,  false, false, false)
								, new DesignerCommandSet<ItemType>(true,  true,  false,  true)
								, new ChecksumColumn<ItemType>(false, false, true,  false)
								, new CatalogVariantA<ItemType>(false, false, true,  false)
								, new CatalogVariantB<ItemType>(false, false, false, false)
								, new CatalogVariantD<ItemType>(true,  true,  true,  false)
								, new CatalogVariantF<ItemType>(true,  true,  true,  false)
								, new DetailViewBuilder<ItemType>(true,  true,  false, false)
								, new PreviewViewBuilder<ItemType>(true,  true,  false, false)
								, new DefaultColumnSet<ItemType>(true,  true,  false, false)
								, new ArchiveColumn<ItemType>(true,  true,  false,  true)
							}
					);
				if (FileSystemSyncView.IsInitialized) l.AddRange(new
						AppendResult[]
							{
								new ExtraColumn<ItemType>(false, false, false)
							}
					);
				// As in the sorters' BuildColumns: reset each node's DisableDefaultSort, then add
				// at most one GroupMarker from ColumnSource.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult node in l)
					{
						node.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					{
						foreach (AppendResult node in this.ColumnSource.Columns)
						{
							if (node is GroupMarker) { l.Add(node); break; }
						}
					}
				}
				// Items is rebuilt from the list on every call.
				Items = l.ToArray();
			}
		}
		public partial class DateColumn<ItemType>
			: FileListView17.DateSortColumn<ItemType>
		{
			/// <summary>
			/// Sorting behaviour comes from FileListView17.DateSortColumn; these constructors only
			/// forward their flags to it.
			/// </summary>
			public DateColumn() : base() { }
			public DateColumn(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public DateColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }

			/// <summary>
			/// Returns a fresh parameterless instance, so flags given to the other constructors are
			/// not copied.
			/// </summary>
			public override AppendResult Clone()
			{
				return new DateColumn<ItemType>();
			}
		}
	}
}
