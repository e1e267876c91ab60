/*
 * Orders and filters a record sequence for the audio column views. Each of the three query classes
 * sorts its Source by one fixed record member, ascending or descending according to
 * QueryContext.Ascending, and then applies any chained sort. It then appends the column orderings
 * of selected nodes and applies a predicate built from the record and the selected names, merged
 * with any existing predicate. An IQueryable source stays IQueryable all the way, so a provider
 * receives the whole chain as expressions. Any step that reports failure stops the chain and
 * returns null. ColumnKindA adds an ordering on the Label member, using ThenBy when the input is
 * already ordered and OrderBy when it is not.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows;
	using System.Windows.Controls;
	using System.Collections;
	using Expression = System.Linq.Expressions.Expression;

	public partial class AudioColumns: DependencyObject, IPagedDocument
	{
		public partial class CountSortedQuery<ItemType>: ItemKeyHelper<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22
		{
			/// <summary>
			/// Used as a filter over QueryContext.Nodes. It keeps nodes whose Name is in
			/// SelectedNames, and the string comparison is case sensitive.
			/// </summary>
			private bool
			MatchesSelectedName(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d)
			{
				return SelectedNames.Contains(d.Name);
			}
		}

		public class NameSortQuery<ItemType>: ItemKeyHelper<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22
		{
			/// <summary>
			/// The names passed at construction. If this is null or empty, the node-append step is
			/// skipped; the value is passed to BuildPredicate unchanged either way.
			/// </summary>
			protected String[] SelectedNames = null;

			/// <summary>
			/// With params, a call that passes no arguments gets an empty array rather than null.
			/// </summary>
			public
			NameSortQuery(params String[] names)
			{
				SelectedNames = names;
			}

			public override
			IQueryCopy
			Clone()
			{
				// The copy shares the same SelectedNames array instance and takes ParameterExpr.
				// Nothing else is set here.
				return new NameSortQuery<ItemType>(SelectedNames){
					ParameterExpr = ParameterExpr,
				};
			}

			public override
			IEnumerable<ItemType>
			EnumerateItems(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 record, out bool succeeded)
			{
				IEnumerable<ItemType> d;
				IEnumerable<FileNode> e;
				FileNode[] f;
				bool p;
				AppendResult t;
				Expression<Func<ItemType, bool>> v;
				Func<ItemType, bool> w;
				Func<ItemType, bool> x;
				ParameterExpression ar;
				succeeded = true;
				// Primary ordering. A queryable source keeps the ordering as an expression tree,
				// and other sources are ordered in memory. Either way the result is an ordered
				// sequence, so later orderings can extend it as secondary keys.
				if ((QueryContext.Ascending == true))
				{
					if (Source is IQueryable<ItemType>)
					{
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(r => r.__1968144817);
					}
					else
					{
						d = Source.OrderBy(r => r.__1968144817);
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(r => r.__1968144817);
					}
					else
					{
						d = Source.OrderByDescending(r => r.__1968144817);
					}
				}
				// The chained sort adds keys to d by ref. If it fails, null is returned and
				// succeeded is left false.
				if (QueryContext.ChainedSort != null)
				{
					QueryContext.ChainedSort.SortColumn.ApplyOrdering<ItemType>(ref d, out succeeded);
					if (!succeeded) return null;
				}
				// A node's column ordering is appended only if the node matches a selected name,
				// is not excluded, has no excluded parent, and has no same-named node in
				// SortedNodes. For example, with names {"A","B"}, SortedNodes holding A, and both
				// nodes included, only B's column is appended.
				if (SelectedNames != null && SelectedNames.Length > 0)
				{
					e = QueryContext.Nodes.Where(MatchesSelectedName);
					f = QueryContext.SortedNodes;
					foreach(FileNode o in e)
					{
						// Only the direct parent's exclusion is checked; ancestors further up are
						// not.
						if (o.IsExcluded != true && (o.Parent == null || o.Parent.IsExcluded != true))
						{
							p = false;
							// A linear scan by name, so SortedNodes is walked once for each
							// matching node.
							foreach(FileNode s in f)
							{
								if (s.Name == o.Name)
								{
									p = true;
									break;
								}
							}
							if (!p)
							{
								o.SortColumn.Append<ItemType>(ref d, QueryContext.Ascending, out t, out succeeded);
								if (!succeeded) return null;
							}
						}
					}
				}
				// v is the predicate expression and w its delegate form. x is set only when a
				// built predicate and an existing one have to be combined.
				v = null;
				w = null;
				x = null;
				// The existing predicate's parameter is reused so that both bodies can be joined
				// under one lambda. Otherwise a parameter is created once and kept in the field
				// for later calls.
				if (predicateExpression != null)
				{
					ar = predicateExpression.Parameters[0];
				}
				else
				{
					if (parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					ar = parameter;
				}
				// This builds the filter for record and SelectedNames against ar. A null v means
				// this step adds no filter.
				BuildPredicate(record, SelectedNames, ar, out v, out w, out succeeded);
				if (!succeeded) return null;
				// When a predicate already exists, the two are ANDed. The expressions are combined
				// by joining their bodies, which works because both use ar, and the delegates are
				// combined by calling w and then predicate. For example, a built d.X == 1 and an
				// existing d.Y > 0 give d => d.X == 1 && d.Y > 0. If nothing was built, the
				// existing predicate is used alone.
				if (predicateExpression != null)
				{
					if (v != null)
					{
						v = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(v.Body, predicateExpression.Body), new ParameterExpression[]{ar});
						x = r => w(r) && predicate(r);
					}
					else
					{
						v = predicateExpression;
						w = predicate;
					}
				}
				// A queryable d gets the expression so that the provider does the filtering. An
				// in-memory d gets x when both predicates were combined, and w otherwise. If there
				// is no predicate at all, d is returned without a filter.
				if (v != null)
				{
					if (d is IQueryable<ItemType>)
					{
						d = ((IQueryable<ItemType>)d).AsQueryable().Where(v);
					}
					else
					{
						d = d.Where(x != null ? x : w);
					}
				}
				return d;
			}

			private bool
			MatchesSelectedName(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d)
			{
				return SelectedNames.Contains(d.Name);
			}
		}

		/// <summary>
		/// Runs the same pipeline as NameSortQuery; only the record member used for the primary
		/// ordering differs.
		/// </summary>
		public class NullableIntSortQuery<ItemType>: ItemKeyHelper<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22
		{
			protected String[] SelectedNames = null;

			public
			NullableIntSortQuery(params String[] names)
			{
				SelectedNames = names;
			}

			public override
			IQueryCopy
			Clone()
			{
				return new NullableIntSortQuery<ItemType>(SelectedNames){
					ParameterExpr = ParameterExpr,
				};
			}

			public override
			IEnumerable<ItemType>
			EnumerateItems(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 record, out bool succeeded)
			{
				IEnumerable<ItemType> d;
				IEnumerable<FileNode> e;
				FileNode[] f;
				bool p;
				AppendResult t;
				Expression<Func<ItemType, bool>> v;
				Func<ItemType, bool> w;
				Func<ItemType, bool> x;
				ParameterExpression ar;
				succeeded = true;
				if ((QueryContext.Ascending == true))
				{
					if (Source is IQueryable<ItemType>)
					{
						// The primary key is this class's own record member; every later step
						// matches NameSortQuery.
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(r => r.__2001715417);
					}
					else
					{
						d = Source.OrderBy(r => r.__2001715417);
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(r => r.__2001715417);
					}
					else
					{
						d = Source.OrderByDescending(r => r.__2001715417);
					}
				}
				if (QueryContext.ChainedSort != null)
				{
					QueryContext.ChainedSort.SortColumn.ApplyOrdering<ItemType>(ref d, out succeeded);
					if (!succeeded) return null;
				}
				if (SelectedNames != null && SelectedNames.Length > 0)
				{
					e = QueryContext.Nodes.Where(MatchesSelectedName);
					f = QueryContext.SortedNodes;
					foreach(FileNode o in e)
					{
						if (o.IsExcluded != true && (o.Parent == null || o.Parent.IsExcluded != true))
						{
							p = false;
							foreach(FileNode s in f)
							{
								if (s.Name == o.Name)
								{
									p = true;
									break;
								}
							}
							if (!p)
							{
								o.SortColumn.Append<ItemType>(ref d, QueryContext.Ascending, out t, out succeeded);
								if (!succeeded) return null;
							}
						}
					}
				}
				v = null;
				w = null;
				x = null;
				if (predicateExpression != null)
				{
					ar = predicateExpression.Parameters[0];
				}
				else
				{
					if (parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					ar = parameter;
				}
				BuildPredicate(record, SelectedNames, ar, out v, out w, out succeeded);
				if (!succeeded) return null;
				if (predicateExpression != null)
				{
					if (v != null)
					{
						v = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(v.Body, predicateExpression.Body), new ParameterExpression[]{ar});
						x = r => w(r) && predicate(r);
					}
					else
					{
						v = predicateExpression;
						w = predicate;
					}
				}
				if (v != null)
				{
					if (d is IQueryable<ItemType>)
					{
						d = ((IQueryable<ItemType>)d).AsQueryable().Where(v);
					}
					else
					{
						d = d.Where(x != null ? x : w);
					}
				}
				return d;
			}

			private bool
			MatchesSelectedName(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d)
			{
				return SelectedNames.Contains(d.Name);
			}
		}

		/// <summary>
		/// Runs the same pipeline as NameSortQuery; only the record member used for the primary
		/// ordering differs.
		/// </summary>
		public class TextSortQuery<ItemType>: ItemKeyHelper<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22
		{
			protected String[] SelectedNames = null;

			public
			TextSortQuery(params String[] names)
			{
				SelectedNames = names;
			}

			public override
			IQueryCopy
			Clone()
			{
				return new TextSortQuery<ItemType>(SelectedNames){
					ParameterExpr = ParameterExpr,
				};
			}

			public override
			IEnumerable<ItemType>
			EnumerateItems(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord22 record, out bool succeeded)
			{
				IEnumerable<ItemType> d;
				IEnumerable<FileNode> e;
				FileNode[] f;
				bool p;
				AppendResult t;
				Expression<Func<ItemType, bool>> v;
				Func<ItemType, bool> w;
				Func<ItemType, bool> x;
				ParameterExpression ar;
				succeeded = true;
				if ((QueryContext.Ascending == true))
				{
					if (Source is IQueryable<ItemType>)
					{
						// The primary key is this class's own record member; every later step
						// matches NameSortQuery.
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(r => r._1879619971);
					}
					else
					{
						d = Source.OrderBy(r => r._1879619971);
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(r => r._1879619971);
					}
					else
					{
						d = Source.OrderByDescending(r => r._1879619971);
					}
				}
				if (QueryContext.ChainedSort != null)
				{
					QueryContext.ChainedSort.SortColumn.ApplyOrdering<ItemType>(ref d, out succeeded);
					if (!succeeded) return null;
				}
				if (SelectedNames != null && SelectedNames.Length > 0)
				{
					e = QueryContext.Nodes.Where(MatchesSelectedName);
					f = QueryContext.SortedNodes;
					foreach(FileNode o in e)
					{
						if (o.IsExcluded != true && (o.Parent == null || o.Parent.IsExcluded != true))
						{
							p = false;
							foreach(FileNode s in f)
							{
								if (s.Name == o.Name)
								{
									p = true;
									break;
								}
							}
							if (!p)
							{
								o.SortColumn.Append<ItemType>(ref d, QueryContext.Ascending, out t, out succeeded);
								if (!succeeded) return null;
							}
						}
					}
				}
				v = null;
				w = null;
				x = null;
				if (predicateExpression != null)
				{
					ar = predicateExpression.Parameters[0];
				}
				else
				{
					if (parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					ar = parameter;
				}
				BuildPredicate(record, SelectedNames, ar, out v, out w, out succeeded);
				if (!succeeded) return null;
				if (predicateExpression != null)
				{
					if (v != null)
					{
						v = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(v.Body, predicateExpression.Body), new ParameterExpression[]{ar});
						x = r => w(r) && predicate(r);
					}
					else
					{
						v = predicateExpression;
						w = predicate;
					}
				}
				if (v != null)
				{
					if (d is IQueryable<ItemType>)
					{
						d = ((IQueryable<ItemType>)d).AsQueryable().Where(v);
					}
					else
					{
						d = d.Where(x != null ? x : w);
					}
				}
				return d;
			}

			private bool
			MatchesSelectedName(GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d)
			{
				return SelectedNames.Contains(d.Name);
			}
		}

		public partial class ColumnKindA<ItemType>: AppendResult
		{
			/// <summary>
			/// The parameterless form is used by CreateNew, and every flag keeps its default.
			/// </summary>
			public
			ColumnKindA()
			{
			}

			public
			ColumnKindA(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			/// <summary>
			/// Only this overload sets IsRequired; the three-argument overload leaves it at its
			/// default.
			/// </summary>
			public
			ColumnKindA(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override
			AppendResult
			CreateNew()
			{
				return new ColumnKindA<ItemType>();
			}

			/// <summary>
			/// Name and Property are fixed, and the ordering code below always reads the Label
			/// member.
			/// </summary>
			public override
			string Name
			{
				get
				{
					return "FileID";
				}
			}

			public override
			string Property
			{
				get
				{
					return "Label";
				}
			}

			/// <summary>
			/// Next always reads as null and its setter discards the value, so this column never
			/// links to a following result.
			/// </summary>
			public override
			AppendResult Next
			{
				get
				{
					return null;
				}
				set
				{
				}
			}

			/// <summary>
			/// Appends this column in its default direction. If that succeeds and the result
			/// carries a ChainedSort, the chained sort is applied as well. Because the result is
			/// this instance, ChainedSort is read from this column.
			/// </summary>
			public override
			void
			ApplyOrdering<T>(ref IEnumerable<T> Enum, out bool succeeded)
			{
				AppendResult d;
				this.Append<T>(ref Enum, out d, out succeeded);
				if (d.ChainedSort != null && succeeded)
				{
					d.ChainedSort.ApplyOrdering<T>(ref Enum, out succeeded);
				}
			}

			public override
			void
			Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool succeeded)
			{
				// A null direction makes the overload below fall back to DefaultAscending.
				this.Append<T>(ref Enum, null, out result, out succeeded);
			}

			public override
			void
			Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
				Expression<Func<T, string>> e;
				ParameterExpression f;
				Func<T, string> o;
				// Uses the cached parameter if one exists; otherwise it creates a new parameter
				// typed as ItemType.
				if (SortContext.CachedParameter == null)
				{
					f = Expression.Parameter(typeof(ItemType), "d");
				}
				else
				{
					f = SortContext.CachedParameter;
				}
				// When a cached member source exists, Label is read from that expression, while
				// the lambda's parameter is still f.
				if (SortContext.CachedMemberSource == null)
				{
					e = Expression.Lambda(Expression.PropertyOrField(f, "Label"), new ParameterExpression[]{f}) as Expression<Func<T, string>>;
				}
				else
				{
					e = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "Label"), new ParameterExpression[]{f}) as Expression<Func<T, string>>;
				}
				// The compiled delegate serves the in-memory branches, and the expression serves
				// the queryable branches.
				o = e.Compile();
				// ThenBy is used only when the queryable's expression is already typed as an
				// ordered queryable, so an existing ordering is extended. Any other queryable gets
				// OrderBy, which starts a new primary ordering.
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (d)
						Enum = ((IOrderedQueryable<T>)Enum).ThenBy(e);
					else
						Enum = ((IOrderedQueryable<T>)Enum).ThenByDescending(e);
				}
				else if (Enum is IQueryable<T>)
				{
					if (d)
						Enum = ((IQueryable<T>)Enum).OrderBy(e);
					else
						Enum = ((IQueryable<T>)Enum).OrderByDescending(e);
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					// In memory, an IOrderedEnumerable input gets Label as a secondary key. Any
					// other sequence is ordered from scratch by Label.
					if (d)
						Enum = ((IOrderedEnumerable<T>)Enum).ThenBy(o);
					else
						Enum = ((IOrderedEnumerable<T>)Enum).ThenByDescending(o);
				}
				else
				{
					if (d)
						Enum = Enum.OrderBy(o);
					else
						Enum = Enum.OrderByDescending(o);
				}
			}
		}
	}
}
