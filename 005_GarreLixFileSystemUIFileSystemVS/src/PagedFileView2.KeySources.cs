using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class PagedFileView2 : DependencyObject, IPagedDocument
	{
		#region Types

		/// <summary>
		/// Represents a query source that orders its records by a text key and filters them by the selected nodes.
		/// </summary>
		/// <typeparam name="ItemType">An entity type which is representing a table from the database.</typeparam>
		public partial class FileIdSource<ItemType> : QueryTable<ItemType> where ItemType : FileRecord2
		{
			#region Methods

			/// <summary>
			/// Represents a filter method implementation of a query source.
			/// </summary>
			/// <param name="record">The record the query is evaluated against.</param>
			/// <param name="finished">Referes to a result of the finish flag. If it is false, the filtration process will be cancelled.</param>
			/// <returns>An enumerable object which will be a subset of the filtration process.</returns>
			public override IEnumerable<ItemType> QueryRecords(FileRecord2 record, out bool finished)
			{
				IEnumerable<ItemType> items;
				IEnumerable<FileNode> nodes;
				FileNode[] appliedNodes;
				bool found;
				AppendResult appendResult;
				finished = true;
				if (QueryContext.IsAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();
						{
							var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							// The key selector is built as an expression tree so that LINQ to SQL
							// can translate the ordering into the query it sends to the database.
							// The getter is looked up on FileRecord2 with public and non-public
							// binding flags, and Expression.Property resolves that getter to its
							// property. A compiled delegate here would make the sort run in memory
							// instead.
							var keySelector = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(System.Linq.Expressions.Expression.Property(param, typeof(FileRecord2).GetMethod("get___189434894", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), param);
							items = query.OrderBy(keySelector);
						}
					}
					else
					{
						IEnumerable<ItemType> query = Source;
						{
							// When Source is not IQueryable, a plain delegate reading the same key
							// gives the same order in memory. Both branches must read the same
							// member, or the two kinds of source will sort differently.
							Func<ItemType, string> keySelector =
								delegate(ItemType d) { string key = d.__189434894; return key; };
							items = query.OrderBy(keySelector);
						}
					}
				}
				else
				{
					// The descending branch mirrors the ascending one and differs only in
					// OrderByDescending. Keep the two key selectors identical.
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();
						{
							var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							var keySelector = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(System.Linq.Expressions.Expression.Property(param, typeof(FileRecord2).GetMethod("get___189434894", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), param);
							items = query.OrderByDescending(keySelector);
						}
					}
					else
					{
						IEnumerable<ItemType> query = Source;
						{
							Func<ItemType, string> keySelector =
								delegate(ItemType d) { string key = d.__189434894; return key; };
							items = query.OrderByDescending(keySelector);
						}
					}
				}
				// The extra ordering runs after the primary sort, so it refines that sort rather
				// than replacing it. If it reports finished as false, the whole query stops and
				// null is returned, so callers must check the flag before using the result.
				if (QueryContext.ExtraOrdering != null)
				{
					QueryContext.ExtraOrdering.Behavior.ApplyOrdering<ItemType>(ref items, out finished);
					if (!finished) return null;
				}
				if (SelectedNames != null
					&& SelectedNames.Length > 0)
				{
					// Nodes are matched to the selected names by exact Name equality. A name that
					// matches no node adds nothing, and duplicate names in the selection do not
					// duplicate the nodes.
					nodes = QueryContext.AllNodes.Where(d => SelectedNames.Contains(d.Name));
					appliedNodes = QueryContext.AppliedNodes;
					foreach (FileNode node in nodes)
					{
						// A node is skipped when it is disabled or when its direct parent is
						// disabled. Only one level of parent is checked here.
						if (node.IsDisabled
							|| (node.Parent != null
								&& node.Parent.IsDisabled))
							continue;
						found = false;
						// A node whose name is already among the applied nodes is not appended
						// again, so the query it contributes is merged only once.
						foreach (FileNode applied in appliedNodes)
						{
							if (applied.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							// The current sort direction is passed through so that the appended
							// records follow the same order. Append may replace items, so the
							// IQueryable test further down must look at the result of this call.
							node.Behavior.Append<ItemType>(ref items, QueryContext.IsAscending, out appendResult, out finished);
							if (!finished) return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> filterPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				// When PredicateExpression exists, its own parameter is reused so that its body
				// and the built filter body refer to the same ParameterExpression. Otherwise, the
				// cached Parameter is created once and then reused on later calls.
				System.Linq.Expressions.ParameterExpression parameter = PredicateExpression == null ? (Parameter ?? (Parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : PredicateExpression.Parameters[0];
				// BuildPredicate may yield an expression, a delegate, or neither. If it reports
				// finished as false, null is returned and no filtering takes place.
				BuildPredicate(record, SelectedNames, parameter, out filterExpression, out filterPredicate, out finished);
				if (!finished) return null;
				if (PredicateExpression != null)
				{
					if (filterExpression != null)
					{
						// The built filter comes first and the stored predicate second. AndAlso
						// short-circuits, so the stored predicate is evaluated only for records
						// the filter keeps.
						System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, PredicateExpression.Body);
						filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, parameter);
						combinedPredicate = d => filterExpression.Compile()(d) && ((System.Func<ItemType, bool>)Predicate)(d);
					}
					else
					{
						// With no built filter, the stored expression and delegate are used on
						// their own.
						filterExpression = PredicateExpression;
						filterPredicate = Predicate;
					}
				}
				if (filterExpression != null)
				{
					// The type is tested after the ordering and appending steps, because those
					// steps can leave items as an in-memory sequence. A query still on the
					// database gets the expression; otherwise the delegate form is used, with the
					// combined predicate preferred.
					if (items is IQueryable<ItemType>)
						items = ((IQueryable<ItemType>)items).AsQueryable().Where(filterExpression);
					else items = items.Where(combinedPredicate ?? filterPredicate);
				}
				// The result is deferred, so ordering and filtering run only when the caller
				// enumerates it.
				return items;
			}

			#endregion Methods
		}

		/// <summary>
		/// Represents a query source that orders its records by a text key and filters them by the selected nodes.
		/// </summary>
		/// <typeparam name="ItemType">An entity type which is representing a table from the database.</typeparam>
		public class ApplicationIdSource<ItemType> : QueryTable<ItemType> where ItemType : FileRecord2
		{
			#region Fields

			/// <summary>
			/// Represents the names of the selected nodes.
			/// </summary>
			protected string[] SelectedNames = null;

			#endregion Fields

			#region Methods

			/// <summary>
			/// Initializes a new instance of ApplicationIdSource.
			/// </summary>
			/// <param name="names">Represents the names of the selected nodes.</param>
			public ApplicationIdSource(string[] names)
			{
				SelectedNames = names;
			}

			/// <summary>
			/// Returns a copy of the query source.
			/// </summary>
			/// <returns>A copy of the query source.</returns>
			public override IQueryCopy Clone()
			{
				// The copy shares the same SelectedNames array and ParameterExpr, so changing the
				// array later affects both instances.
				return new ApplicationIdSource<ItemType>(SelectedNames)
				{
					ParameterExpr = ParameterExpr
				};
			}

			/// <summary>
			/// Represents a filter method implementation of a query source.
			/// </summary>
			/// <param name="record">The record the query is evaluated against.</param>
			/// <param name="finished">Referes to a result of the finish flag. If it is false, the filtration process will be cancelled.</param>
			/// <returns>An enumerable object which will be a subset of the filtration process.</returns>
			public override IEnumerable<ItemType> QueryRecords(FileRecord2 record, out bool finished)
			{
				IEnumerable<ItemType> items;
				IEnumerable<FileNode> nodes;
				FileNode[] appliedNodes;
				bool found;
				AppendResult appendResult;
				finished = true;
				if (QueryContext.IsAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();
						{
							var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							// The expression tree lets LINQ to SQL translate the ordering into the
							// database query. The getter is found through reflection with public
							// and non-public flags, and Expression.Property maps it to its
							// property.
							var keySelector = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(System.Linq.Expressions.Expression.Property(param, typeof(FileRecord2).GetMethod("get___390303800", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), param);
							items = query.OrderBy(keySelector);
						}
					}
					else
					{
						IEnumerable<ItemType> query = Source;
						{
							// This is the in-memory counterpart for a Source that is not
							// IQueryable. It must read the same member as the expression form.
							Func<ItemType, string> keySelector =
								delegate(ItemType d) { string key = d.__390303800; return key; };
							items = query.OrderBy(keySelector);
						}
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();
						{
							var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							var keySelector = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(System.Linq.Expressions.Expression.Property(param, typeof(FileRecord2).GetMethod("get___390303800", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), param);
							items = query.OrderByDescending(keySelector);
						}
					}
					else
					{
						IEnumerable<ItemType> query = Source;
						{
							Func<ItemType, string> keySelector =
								delegate(ItemType d) { string key = d.__390303800; return key; };
							items = query.OrderByDescending(keySelector);
						}
					}
				}
				// The extra ordering refines the primary sort. If finished is false, null is
				// returned and the query is abandoned.
				if (QueryContext.ExtraOrdering != null)
				{
					QueryContext.ExtraOrdering.Behavior.ApplyOrdering<ItemType>(ref items, out finished);
					if (!finished) return null;
				}
				if (SelectedNames != null
					&& SelectedNames.Length > 0)
				{
					// Nodes are matched to the selected names by exact Name equality. Unknown
					// names add nothing.
					nodes = QueryContext.AllNodes.Where(d => SelectedNames.Contains(d.Name));
					appliedNodes = QueryContext.AppliedNodes;
					foreach (FileNode node in nodes)
					{
						// Disabled nodes, and nodes whose direct parent is disabled, are left out.
						if (node.IsDisabled
							|| (node.Parent != null
								&& node.Parent.IsDisabled))
							continue;
						found = false;
						// A node that is already applied, matched by name, is skipped so that it
						// is not merged twice.
						foreach (FileNode applied in appliedNodes)
						{
							if (applied.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							// Append may replace items and uses the current direction, so merged
							// records follow the primary order.
							node.Behavior.Append<ItemType>(ref items, QueryContext.IsAscending, out appendResult, out finished);
							if (!finished) return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> filterPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				// This reuses the predicate's own parameter so that the two bodies joined below
				// share one ParameterExpression. Otherwise the cached Parameter is used, created
				// on first use.
				System.Linq.Expressions.ParameterExpression parameter = PredicateExpression == null ? (Parameter ?? (Parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : PredicateExpression.Parameters[0];
				// If this step reports finished as false, null is returned without filtering.
				BuildPredicate(record, SelectedNames, parameter, out filterExpression, out filterPredicate, out finished);
				if (!finished) return null;
				if (PredicateExpression != null)
				{
					if (filterExpression != null)
					{
						// The built filter is placed before the stored predicate, and the second
						// is evaluated only when the first holds.
						System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, PredicateExpression.Body);
						filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, parameter);
						combinedPredicate = d => filterExpression.Compile()(d) && ((System.Func<ItemType, bool>)Predicate)(d);
					}
					else
					{
						filterExpression = (System.Linq.Expressions.Expression<System.Func<ItemType, bool>>)PredicateExpression;
						filterPredicate = (System.Func<ItemType, bool>)Predicate;
					}
				}
				if (filterExpression != null)
				{
					// The type is checked after appending, because the earlier steps may have
					// turned items into an in-memory sequence. In that case the delegate form is
					// applied.
					if (items is IQueryable<ItemType>)
						items = ((IQueryable<ItemType>)items).AsQueryable().Where(filterExpression);
					else items = items.Where(combinedPredicate ?? filterPredicate);
				}
				return items;
			}

			#endregion Methods
		}

		/// <summary>
		/// Represents a query source that orders its records by a numeric key and filters them by the selected nodes.
		/// </summary>
		/// <typeparam name="ItemType">An entity type which is representing a table from the database.</typeparam>
		public class CompositeKeySource<ItemType> : QueryTable<ItemType> where ItemType : FileRecord2
		{
			#region Fields

			/// <summary>
			/// Represents the names of the selected nodes.
			/// </summary>
			protected string[] SelectedNames = null;

			#endregion Fields

			#region Methods

			/// <summary>
			/// Initializes a new instance of CompositeKeySource.
			/// </summary>
			/// <param name="names">Represents the names of the selected nodes.</param>
			public CompositeKeySource(string[] names)
			{
				SelectedNames = names;
			}

			/// <summary>
			/// Returns a copy of the query source.
			/// </summary>
			/// <returns>A copy of the query source.</returns>
			public override IQueryCopy Clone()
			{
				// The copy shares the SelectedNames array and ParameterExpr with this instance.
				return new CompositeKeySource<ItemType>(SelectedNames)
				{
					ParameterExpr = ParameterExpr
				};
			}

			/// <summary>
			/// Represents a filter method implementation of a query source.
			/// </summary>
			/// <param name="record">The record the query is evaluated against.</param>
			/// <param name="finished">Referes to a result of the finish flag. If it is false, the filtration process will be cancelled.</param>
			/// <returns>An enumerable object which will be a subset of the filtration process.</returns>
			public override IEnumerable<ItemType> QueryRecords(FileRecord2 record, out bool finished)
			{
				IEnumerable<ItemType> items;
				IEnumerable<FileNode> nodes;
				FileNode[] appliedNodes;
				bool found;
				AppendResult appendResult;
				finished = true;
				if (QueryContext.IsAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();
						{
							var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							// The key is a nullable double, so the expression type must be
							// Func<ItemType, double?>; a non-nullable type would not match the
							// property. The expression tree keeps the ordering translatable by
							// LINQ to SQL.
							var keySelector = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<double>>>(System.Linq.Expressions.Expression.Property(param, typeof(FileRecord2).GetMethod("get___1486825202", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), param);
							items = query.OrderBy(keySelector);
						}
					}
					else
					{
						IEnumerable<ItemType> query = Source;
						{
							// In memory, the default comparer for double? sorts null below every
							// value. Ascending order therefore puts records without a key first,
							// and descending order puts them last.
							Func<ItemType, System.Nullable<double>> keySelector =
								delegate(ItemType d) { System.Nullable<double> key = d.__1486825202; return key; };
							items = query.OrderBy(keySelector);
						}
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();
						{
							var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							var keySelector = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<double>>>(System.Linq.Expressions.Expression.Property(param, typeof(FileRecord2).GetMethod("get___1486825202", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), param);
							items = query.OrderByDescending(keySelector);
						}
					}
					else
					{
						IEnumerable<ItemType> query = Source;
						{
							Func<ItemType, System.Nullable<double>> keySelector =
								delegate(ItemType d) { System.Nullable<double> key = d.__1486825202; return key; };
							items = query.OrderByDescending(keySelector);
						}
					}
				}
				// The extra ordering is applied on top of the numeric sort. If finished is false,
				// the query stops and null is returned.
				if (QueryContext.ExtraOrdering != null)
				{
					QueryContext.ExtraOrdering.Behavior.ApplyOrdering<ItemType>(ref items, out finished);
					if (!finished) return null;
				}
				if (SelectedNames != null
					&& SelectedNames.Length > 0)
				{
					// Selected nodes are matched by exact Name equality.
					nodes = QueryContext.AllNodes.Where(d => SelectedNames.Contains(d.Name));
					appliedNodes = QueryContext.AppliedNodes;
					foreach (FileNode node in nodes)
					{
						// A node is skipped if it, or its direct parent, is disabled.
						if (node.IsDisabled
							|| (node.Parent != null
								&& node.Parent.IsDisabled))
							continue;
						found = false;
						// Nodes already applied, matched by name, are not appended again.
						foreach (FileNode applied in appliedNodes)
						{
							if (applied.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							// Append uses the current sort direction and may replace items.
							node.Behavior.Append<ItemType>(ref items, QueryContext.IsAscending, out appendResult, out finished);
							if (!finished) return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> filterPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				// The predicate's own parameter is reused when one exists, so the joined bodies
				// bind to a single ParameterExpression.
				System.Linq.Expressions.ParameterExpression parameter = PredicateExpression == null ? (Parameter ?? (Parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : PredicateExpression.Parameters[0];
				BuildPredicate(record, SelectedNames, parameter, out filterExpression, out filterPredicate, out finished);
				if (!finished) return null;
				if (PredicateExpression != null)
				{
					if (filterExpression != null)
					{
						// Filter first, stored predicate second, joined with short-circuit AND.
						System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, PredicateExpression.Body);
						filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, parameter);
						combinedPredicate = d => filterExpression.Compile()(d) && ((System.Func<ItemType, bool>)Predicate)(d);
					}
					else
					{
						filterExpression = (System.Linq.Expressions.Expression<System.Func<ItemType, bool>>)PredicateExpression;
						filterPredicate = (System.Func<ItemType, bool>)Predicate;
					}
				}
				if (filterExpression != null)
				{
					// The expression is used only while items is still IQueryable after appending;
					// otherwise the delegate form is used.
					if (items is IQueryable<ItemType>)
						items = ((IQueryable<ItemType>)items).AsQueryable().Where(filterExpression);
					else items = items.Where(combinedPredicate ?? filterPredicate);
				}
				return items;
			}

			#endregion Methods
		}

		/// <summary>
		/// Represents a query source that orders its records by a text key and filters them by the selected nodes.
		/// </summary>
		/// <typeparam name="ItemType">An entity type which is representing a table from the database.</typeparam>
		public partial class CompositeKeyFilterSource<ItemType> : QueryTable<ItemType> where ItemType : FileRecord2
		{
			#region Fields

			/// <summary>
			/// Represents the names of the selected nodes.
			/// </summary>
			protected string[] SelectedNames = null;

			#endregion Fields

			#region Methods

			/// <summary>
			/// Initializes a new instance of CompositeKeyFilterSource.
			/// </summary>
			/// <param name="names">Represents the names of the selected nodes.</param>
			public CompositeKeyFilterSource(string[] names)
			{
				SelectedNames = names;
			}

			/// <summary>
			/// Returns a copy of the query source.
			/// </summary>
			/// <returns>A copy of the query source.</returns>
			public override IQueryCopy Clone()
			{
				// The copy shares the SelectedNames array and ParameterExpr.
				return new CompositeKeyFilterSource<ItemType>(SelectedNames)
				{
					ParameterExpr = ParameterExpr
				};
			}

			/// <summary>
			/// Represents a filter method implementation of a query source.
			/// </summary>
			/// <param name="record">The record the query is evaluated against.</param>
			/// <param name="finished">Referes to a result of the finish flag. If it is false, the filtration process will be cancelled.</param>
			/// <returns>An enumerable object which will be a subset of the filtration process.</returns>
			public override IEnumerable<ItemType> QueryRecords(FileRecord2 record, out bool finished)
			{
				IEnumerable<ItemType> items;
				IEnumerable<FileNode> nodes;
				FileNode[] appliedNodes;
				bool found;
				AppendResult appendResult;
				finished = true;
				if (QueryContext.IsAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();
						{
							var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							// The expression tree over the getter, found with public and
							// non-public flags, keeps the ordering translatable by LINQ to SQL.
							var keySelector = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(System.Linq.Expressions.Expression.Property(param, typeof(FileRecord2).GetMethod("get___433524127", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), param);
							items = query.OrderBy(keySelector);
						}
					}
					else
					{
						IEnumerable<ItemType> query = Source;
						{
							// The in-memory selector must read the same member as the expression
							// form.
							Func<ItemType, string> keySelector =
								delegate(ItemType d) { string key = d.__433524127; return key; };
							items = query.OrderBy(keySelector);
						}
					}
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();
						{
							var param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							var keySelector = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(System.Linq.Expressions.Expression.Property(param, typeof(FileRecord2).GetMethod("get___433524127", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), param);
							items = query.OrderByDescending(keySelector);
						}
					}
					else
					{
						IEnumerable<ItemType> query = Source;
						{
							Func<ItemType, string> keySelector =
								delegate(ItemType d) { string key = d.__433524127; return key; };
							items = query.OrderByDescending(keySelector);
						}
					}
				}
				// The extra ordering refines the primary sort, and a false finished flag ends the
				// query with null.
				if (QueryContext.ExtraOrdering != null)
				{
					QueryContext.ExtraOrdering.Behavior.ApplyOrdering<ItemType>(ref items, out finished);
					if (!finished) return null;
				}
				if (SelectedNames != null
					&& SelectedNames.Length > 0)
				{
					// Nodes are matched to the selected names by exact Name equality.
					nodes = QueryContext.AllNodes.Where(d => SelectedNames.Contains(d.Name));
					appliedNodes = QueryContext.AppliedNodes;
					foreach (FileNode node in nodes)
					{
						// Disabled nodes, and nodes under a disabled direct parent, are skipped.
						if (node.IsDisabled
							|| (node.Parent != null
								&& node.Parent.IsDisabled))
							continue;
						found = false;
						// A name already among the applied nodes is not merged a second time.
						foreach (FileNode applied in appliedNodes)
						{
							if (applied.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							// Append follows the current direction and may replace items.
							node.Behavior.Append<ItemType>(ref items, QueryContext.IsAscending, out appendResult, out finished);
							if (!finished) return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> filterPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				// The parameter is shared with PredicateExpression when it exists, so the combined
				// body stays bound to one parameter.
				System.Linq.Expressions.ParameterExpression parameter = PredicateExpression == null ? (Parameter ?? (Parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : PredicateExpression.Parameters[0];
				BuildPredicate(record, SelectedNames, parameter, out filterExpression, out filterPredicate, out finished);
				if (!finished) return null;
				if (PredicateExpression != null)
				{
					if (filterExpression != null)
					{
						// Filter first, stored predicate second, joined with short-circuit AND.
						System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, PredicateExpression.Body);
						filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, parameter);
						combinedPredicate = d => filterExpression.Compile()(d) && ((System.Func<ItemType, bool>)Predicate)(d);
					}
					else
					{
						filterExpression = (System.Linq.Expressions.Expression<System.Func<ItemType, bool>>)PredicateExpression;
						filterPredicate = (System.Func<ItemType, bool>)Predicate;
					}
				}
				if (filterExpression != null)
				{
					// The type is checked after appending, because items may have become an
					// in-memory sequence that needs the delegate form.
					if (items is IQueryable<ItemType>)
						items = ((IQueryable<ItemType>)items).AsQueryable().Where(filterExpression);
					else items = items.Where(combinedPredicate ?? filterPredicate);
				}
				return items;
			}

			#endregion Methods
		}

		#endregion Types
	}
}
