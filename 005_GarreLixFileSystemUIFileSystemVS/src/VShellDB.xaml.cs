/*
 * Builds sorted, filtered row sequences of file records through four cursor classes that differ
 * only in the key used for the first sort: FileId, SecondKey, ThirdKey or FourthKey. Each
 * FetchItems call does four things in order. It sorts Source by that key in the direction given by
 * QueryContext.Ascending, then lets the context's sort node reorder the result. Next it appends
 * the orderings of the enabled, non-excluded nodes named in the cursor's name list, and finally it
 * applies a filter built from the passed record joined with the cursor's own filterExpression.
 * When a step sets doNextStep to false, the call ends with null. An IQueryable source keeps
 * Queryable operators and expression trees throughout, while in-memory sources get Enumerable
 * operators and delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ShellDatabaseView : DependencyObject, IPagedDocument
    {
		public partial class FirstKeyQuery<ItemType> : EntryCursor<ItemType> where ItemType : FileRecord30
		{
			/// <summary>
			/// Returns null, not an empty sequence, when the sort node, a selected node or
			/// BuildFilter sets doNextStep to false, so a false flag always comes with a null
			/// result.
			/// </summary>
			public override IEnumerable<ItemType> FetchItems(FileRecord30 record, out bool doNextStep)
			{
				doNextStep = true;
				// The IQueryable test picks Queryable.OrderBy over Enumerable.OrderBy, so a
				// query-backed Source keeps its provider while an in-memory list is sorted in
				// memory. Either way d is a lazy base ordering by FileId that the later steps
				// build on.
				IEnumerable<ItemType> d = ((QueryContext.Ascending) ? ((!(Source is IQueryable<ItemType>)) ? (IEnumerable<ItemType>)Enumerable.OrderBy(Source, (ItemType r) => r.FileId) : Queryable.OrderBy(Source.AsQueryable(), (ItemType r) => r.FileId)) : ((!(Source is IQueryable<ItemType>)) ? (IEnumerable<ItemType>)Enumerable.OrderByDescending(Source, (ItemType r) => r.FileId) : Queryable.OrderByDescending(Source.AsQueryable(), (ItemType r) => r.FileId)));
				if (QueryContext.SortNode != null)
				{
					// d is passed by ref, so the sort node's ordering may replace the sequence,
					// and every later step works on whatever it leaves there.
					QueryContext.SortNode.Ordering.ApplyTo(ref d, out doNextStep);
					if (!doNextStep)
					{
						return null;
					}
				}
				// A null or empty name list skips all appended orderings, leaving only the base
				// key and the sort node's ordering.
				if (keyNames != null && keyNames.Length != 0)
				{
					FileNode[] ftp = QueryContext.AllNodes;
					// Nodes are visited in AllNodes order, not name-list order. For example, with
					// names {"b","a"} and AllNodes [a, b], a's ordering is appended first. A name
					// that matches two nodes appends both.
					foreach (FileNode o in from n in ftp
								where keyNames.Contains(n.Name)
								select n)
					{
						// A node is skipped when it or its direct parent is disabled. Only one
						// parent level is checked here.
						if (o.IsDisabled || (o.Parent != null && o.Parent.IsDisabled))
						{
							continue;
						}
						bool p = false;
						// Exclusion is matched by Name, not by reference, so any excluded node
						// with the same name blocks this one. The scan stops at the first match.
						FileNode[] instances = QueryContext.ExcludedNodes;
						foreach (FileNode s in instances)
						{
							if (s.Name == o.Name)
							{
								p = true;
								break;
							}
						}
						if (!p)
						{
							// The discarded out value plays no part here; only doNextStep decides
							// whether the chain continues.
							o.Ordering.Append(ref d, QueryContext.Ascending, out var _, out doNextStep);
							if (!doNextStep)
							{
								return null;
							}
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> cb3 = null;
				Func<ItemType, bool> cb = null;
				// Reusing filterExpression's own parameter lets its body be joined with
				// BuildFilter's body under one lambda. A body that referred to a different
				// ParameterExpression would not be bound by the new lambda. With no
				// filterExpression, one parameter named "d" is created once and cached in
				// rowParameter for later calls.
				ParameterExpression parameter = (filterExpression != null) ? filterExpression.Parameters[0] : ((rowParameter == null) ? (rowParameter = Expression.Parameter(typeof(ItemType), "d")) : rowParameter);
				// BuildFilter receives the record, the name list and the shared parameter, and
				// returns a tree and a delegate through out values; it can also stop the chain.
				BuildFilter(record, keyNames, parameter, out expression, out cb3, out doNextStep);
				if (!doNextStep)
				{
					return null;
				}
				if (filterExpression != null)
				{
					if (expression != null)
					{
						// AndAlso short-circuits, so the record-based condition is tested first
						// and filterExpression only for rows that pass it.
						BinaryExpression body = Expression.AndAlso(expression.Body, filterExpression.Body);
						expression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
						// cb mirrors the combined tree for in-memory sequences. The closure reads
						// cb3 and compiledFilter each time a row is tested, not when cb is
						// created.
						cb = ((ItemType r) => cb3(r) && compiledFilter(r));
					}
					else
					{
						// With no record-based condition, the cursor's own filter is used alone,
						// both as a tree and as a delegate.
						expression = filterExpression;
						cb3 = compiledFilter;
					}
				}
				if (expression != null)
				{
					// The tree is used only while d is still IQueryable. Otherwise cb is used when
					// both filters exist, and cb3 when only one does. With no filter at all, the
					// ordered sequence is returned unfiltered.
					d = ((!(d is IQueryable<ItemType>)) ? Enumerable.Where(d, cb ?? cb3) : Queryable.Where(d.AsQueryable(), expression));
				}
				return d;
			}
		}
		/// <summary>
		/// Runs the same pipeline as FirstKeyQuery but sorts first by SecondKey and holds its own
		/// name list.
		/// </summary>
		public class FileIdSource<ItemType> : EntryCursor<ItemType> where ItemType : FileRecord30
		{
			/// <summary>
			/// Names of the nodes whose orderings are appended and which are passed to BuildFilter;
			/// null or empty selects none.
			/// </summary>
			protected string[] selectedNames = null;

			public FileIdSource(string[] names)
			{
				selectedNames = names;
			}

			/// <summary>
			/// The copy receives the same names array instance, not a copy of it, along with the
			/// same ParameterExpr, so a change to the array shows in both cursors.
			/// </summary>
			public override IQueryCopy CloneWithKeys()
			{
				return new FileIdSource<ItemType>(selectedNames)
				{
					ParameterExpr = ParameterExpr
				};
			}

			/// <summary>
			/// Follows the same steps and null-on-stop rule as FirstKeyQuery.FetchItems, differing
			/// only in the base key and the name list it reads.
			/// </summary>
			public override IEnumerable<ItemType> FetchItems(FileRecord30 record, out bool doNextStep)
			{
				doNextStep = true;
				// Base ordering by SecondKey, largest first when QueryContext.Ascending is false.
				IEnumerable<ItemType> d = ((QueryContext.Ascending) ? ((!(Source is IQueryable<ItemType>)) ? (IEnumerable<ItemType>)Enumerable.OrderBy(Source, (ItemType r) => r.SecondKey) : Queryable.OrderBy(Source.AsQueryable(), (ItemType r) => r.SecondKey)) : ((!(Source is IQueryable<ItemType>)) ? (IEnumerable<ItemType>)Enumerable.OrderByDescending(Source, (ItemType r) => r.SecondKey) : Queryable.OrderByDescending(Source.AsQueryable(), (ItemType r) => r.SecondKey)));
				if (QueryContext.SortNode != null)
				{
					QueryContext.SortNode.Ordering.ApplyTo(ref d, out doNextStep);
					if (!doNextStep)
					{
						return null;
					}
				}
				if (selectedNames != null && selectedNames.Length != 0)
				{
					FileNode[] ftp = QueryContext.AllNodes;
					// The ordering each selected node appends lands after the base key and the
					// sort node's ordering, never before them.
					foreach (FileNode o in from n in ftp
								where selectedNames.Contains(n.Name)
								select n)
					{
						if (o.IsDisabled || (o.Parent != null && o.Parent.IsDisabled))
						{
							continue;
						}
						bool p = false;
						FileNode[] instances = QueryContext.ExcludedNodes;
						foreach (FileNode s in instances)
						{
							if (s.Name == o.Name)
							{
								p = true;
								break;
							}
						}
						if (!p)
						{
							o.Ordering.Append(ref d, QueryContext.Ascending, out var _, out doNextStep);
							if (!doNextStep)
							{
								return null;
							}
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> cb3 = null;
				Func<ItemType, bool> cb = null;
				ParameterExpression parameter = (filterExpression != null) ? filterExpression.Parameters[0] : ((rowParameter == null) ? (rowParameter = Expression.Parameter(typeof(ItemType), "d")) : rowParameter);
				BuildFilter(record, selectedNames, parameter, out expression, out cb3, out doNextStep);
				if (!doNextStep)
				{
					return null;
				}
				if (filterExpression != null)
				{
					if (expression != null)
					{
						BinaryExpression body = Expression.AndAlso(expression.Body, filterExpression.Body);
						expression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
						cb = ((ItemType r) => cb3(r) && compiledFilter(r));
					}
					else
					{
						expression = filterExpression;
						cb3 = compiledFilter;
					}
				}
				if (expression != null)
				{
					// For example, with a List source, a filterExpression and a BuildFilter
					// condition, Enumerable.Where runs cb and tests both conditions on each row.
					d = ((!(d is IQueryable<ItemType>)) ? Enumerable.Where(d, cb ?? cb3) : Queryable.Where(d.AsQueryable(), expression));
				}
				return d;
			}
		}
		/// <summary>
		/// ThirdKey variant. Otherwise it matches FileIdSource, including how CloneWithKeys shares
		/// the name array.
		/// </summary>
		public class FileIdOrderSource<ItemType> : EntryCursor<ItemType> where ItemType : FileRecord30
		{
			protected string[] selectedNames = null;

			public FileIdOrderSource(string[] names)
			{
				selectedNames = names;
			}

			public override IQueryCopy CloneWithKeys()
			{
				return new FileIdOrderSource<ItemType>(selectedNames)
				{
					ParameterExpr = ParameterExpr
				};
			}

			public override IEnumerable<ItemType> FetchItems(FileRecord30 record, out bool doNextStep)
			{
				doNextStep = true;
				// With Ascending false, rows with the largest ThirdKey come first in the base
				// ordering.
				IEnumerable<ItemType> d = ((QueryContext.Ascending) ? ((!(Source is IQueryable<ItemType>)) ? (IEnumerable<ItemType>)Enumerable.OrderBy(Source, (ItemType r) => r.ThirdKey) : Queryable.OrderBy(Source.AsQueryable(), (ItemType r) => r.ThirdKey)) : ((!(Source is IQueryable<ItemType>)) ? (IEnumerable<ItemType>)Enumerable.OrderByDescending(Source, (ItemType r) => r.ThirdKey) : Queryable.OrderByDescending(Source.AsQueryable(), (ItemType r) => r.ThirdKey)));
				if (QueryContext.SortNode != null)
				{
					QueryContext.SortNode.Ordering.ApplyTo(ref d, out doNextStep);
					if (!doNextStep)
					{
						return null;
					}
				}
				if (selectedNames != null && selectedNames.Length != 0)
				{
					FileNode[] ftp = QueryContext.AllNodes;
					foreach (FileNode o in from n in ftp
								where selectedNames.Contains(n.Name)
								select n)
					{
						if (o.IsDisabled || (o.Parent != null && o.Parent.IsDisabled))
						{
							continue;
						}
						bool p = false;
						FileNode[] instances = QueryContext.ExcludedNodes;
						foreach (FileNode s in instances)
						{
							if (s.Name == o.Name)
							{
								p = true;
								break;
							}
						}
						if (!p)
						{
							o.Ordering.Append(ref d, QueryContext.Ascending, out var _, out doNextStep);
							if (!doNextStep)
							{
								return null;
							}
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> cb3 = null;
				Func<ItemType, bool> cb = null;
				ParameterExpression parameter = (filterExpression != null) ? filterExpression.Parameters[0] : ((rowParameter == null) ? (rowParameter = Expression.Parameter(typeof(ItemType), "d")) : rowParameter);
				BuildFilter(record, selectedNames, parameter, out expression, out cb3, out doNextStep);
				if (!doNextStep)
				{
					return null;
				}
				if (filterExpression != null)
				{
					if (expression != null)
					{
						BinaryExpression body = Expression.AndAlso(expression.Body, filterExpression.Body);
						expression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
						cb = ((ItemType r) => cb3(r) && compiledFilter(r));
					}
					else
					{
						expression = filterExpression;
						cb3 = compiledFilter;
					}
				}
				if (expression != null)
				{
					d = ((!(d is IQueryable<ItemType>)) ? Enumerable.Where(d, cb ?? cb3) : Queryable.Where(d.AsQueryable(), expression));
				}
				return d;
			}
		}

		/// <summary>
		/// FourthKey variant of the same cursor, with its own name list and cloning.
		/// </summary>
		public class FileIdKeySource<ItemType> : EntryCursor<ItemType> where ItemType : FileRecord30
		{
			protected string[] selectedNames = null;

			public FileIdKeySource(string[] names)
			{
				selectedNames = names;
			}

			public override IQueryCopy CloneWithKeys()
			{
				return new FileIdKeySource<ItemType>(selectedNames)
				{
					ParameterExpr = ParameterExpr
				};
			}

			public override IEnumerable<ItemType> FetchItems(FileRecord30 record, out bool doNextStep)
			{
				doNextStep = true;
				IEnumerable<ItemType> d = ((QueryContext.Ascending) ? ((!(Source is IQueryable<ItemType>)) ? (IEnumerable<ItemType>)Enumerable.OrderBy(Source, (ItemType r) => r.FourthKey) : Queryable.OrderBy(Source.AsQueryable(), (ItemType r) => r.FourthKey)) : ((!(Source is IQueryable<ItemType>)) ? (IEnumerable<ItemType>)Enumerable.OrderByDescending(Source, (ItemType r) => r.FourthKey) : Queryable.OrderByDescending(Source.AsQueryable(), (ItemType r) => r.FourthKey)));
				if (QueryContext.SortNode != null)
				{
					QueryContext.SortNode.Ordering.ApplyTo(ref d, out doNextStep);
					if (!doNextStep)
					{
						return null;
					}
				}
				if (selectedNames != null && selectedNames.Length != 0)
				{
					FileNode[] ftp = QueryContext.AllNodes;
					// Contains on a string array uses default string equality, so a name must
					// match exactly, including case.
					foreach (FileNode o in from n in ftp
								where selectedNames.Contains(n.Name)
								select n)
					{
						if (o.IsDisabled || (o.Parent != null && o.Parent.IsDisabled))
						{
							continue;
						}
						bool p = false;
						FileNode[] instances = QueryContext.ExcludedNodes;
						foreach (FileNode s in instances)
						{
							if (s.Name == o.Name)
							{
								p = true;
								break;
							}
						}
						if (!p)
						{
							o.Ordering.Append(ref d, QueryContext.Ascending, out var _, out doNextStep);
							if (!doNextStep)
							{
								return null;
							}
						}
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> cb3 = null;
				Func<ItemType, bool> cb = null;
				// The name list also goes to BuildFilter, so the selected names shape the filter
				// as well as the ordering.
				ParameterExpression parameter = (filterExpression != null) ? filterExpression.Parameters[0] : ((rowParameter == null) ? (rowParameter = Expression.Parameter(typeof(ItemType), "d")) : rowParameter);
				BuildFilter(record, selectedNames, parameter, out expression, out cb3, out doNextStep);
				if (!doNextStep)
				{
					return null;
				}
				if (filterExpression != null)
				{
					if (expression != null)
					{
						BinaryExpression body = Expression.AndAlso(expression.Body, filterExpression.Body);
						expression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
						cb = ((ItemType r) => cb3(r) && compiledFilter(r));
					}
					else
					{
						expression = filterExpression;
						cb3 = compiledFilter;
					}
				}
				if (expression != null)
				{
					// Filtering comes after all orderings, so on an IQueryable source the provider
					// gets a single Where over the ordered query.
					d = ((!(d is IQueryable<ItemType>)) ? Enumerable.Where(d, cb ?? cb3) : Queryable.Where(d.AsQueryable(), expression));
				}
				return d;
			}
		}
	}

}
