/*
 * Builds LINQ pipelines over a record source: each query operator's Execute first orders or passes
 * through its Source, then extends the ordering with sort rules taken from the shared QueryContext
 * and from column nodes, and finally filters the result with a predicate from BuildPredicate,
 * combined with any FilterExpression already set. Every step picks the Queryable or Enumerable
 * overload depending on whether the current sequence is IQueryable, so a queryable source keeps
 * its expression tree. A step that reports failure makes Execute return null with success false.
 * FileNameSortRule is a sort rule with a fixed name that applies itself and then any tail it
 * produces.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnCatalog
	{

			public partial class NameFilteredQuery<ItemType> : QueryOperatorBase<ItemType> where ItemType : DataRecord7
			{

				/// <summary>
				/// Matches by exact Name through Enumerable.Contains with the default string
				/// comparer, so the comparison is case-sensitive; selectedNames must be non-null or
				/// Contains throws.
				/// </summary>
				private bool MatchesSelectedName(FileNode node)
				{
					bool matches=selectedNames.Contains(node.Name);
					return matches;
				}
				

			}
			
			public class NameSortQuery<ItemType> : QueryOperatorBase<ItemType> where ItemType : DataRecord7
			{
				/// <summary>
				/// Null or empty means no extra column sorts are appended; BuildPredicate still
				/// receives the value as is, null included.
				/// </summary>
				protected string[] selectedNames = null;

				public NameSortQuery(string[] names)
				{
					this.selectedNames = names;
				}

				public override IQueryCopy Clone()
				{
					 // The names array is passed by reference, so the clone and the original share
					 // one array; only ParameterExpr is carried over besides it.
					 return new NameSortQuery<ItemType>(selectedNames) { ParameterExpr=ParameterExpr };
				}

				public override IEnumerable<ItemType> Execute(DataRecord7 record, out bool success)
				{
					IEnumerable<ItemType> items;
					success = true;
					// QueryContext.IsAscending sets the direction of this primary sort and is also
					// passed to every column sort appended below, so all keys run in one
					// direction.
					if ((QueryContext.IsAscending))
					{
						// A queryable source keeps Queryable operators so its provider sees an
						// expression tree; any other source is ordered in memory.
						if(Source is IQueryable<ItemType>)
						{
							items=Queryable.OrderBy(((IQueryable<ItemType>)(Source)).AsQueryable(), d => d.ItemName);
						}
						else
						{
							items=Enumerable.OrderBy((IEnumerable<ItemType>)(Source), d => d.ItemName);
						}
					}
					else
					{
						if(Source is IQueryable<ItemType>)
						{
							items=Queryable.OrderByDescending(((IQueryable<ItemType>)(Source)).AsQueryable(), d => d.ItemName);
						}
						else
						{
							items=Enumerable.OrderByDescending((IEnumerable<ItemType>)(Source), d => d.ItemName);
						}
					}
					// The context's tail rule is applied right after the primary sort and before
					// any per-column rule, so its keys come next in priority.
					if(QueryContext.Tail != null)
					{
						QueryContext.Tail.SortRule.ApplyToChain<ItemType>(ref items, out success);
						if(!success) return null;
					}
					// Example: selectedNames {"Size","Date"} with KeyColumns holding "Size"
					// appends only the Date rule, and only if Date and its parent are visible.
					if (selectedNames != null && selectedNames.Length > 0)
					{
						IEnumerable<FileNode> matches=QueryContext.AllColumns.Where(d => selectedNames.Contains(d.Name));
						FileNode[] keyColumns=QueryContext.KeyColumns;
						foreach(FileNode column in matches)
						{
							// A hidden column, or one whose parent is hidden, adds no sort key.
							if(column.IsHidden || (column.Parent != null && column.Parent.IsHidden)) continue;
							bool found=false;
							// Key columns are matched by Name with a linear scan, not by
							// reference.
							foreach(FileNode key in keyColumns)
							{
								if(key.Name == column.Name)
								{
									found = true;
									break;
								}
							}
							if(!found)
							{
								AppendResult appended;
								// The AppendResult is not used here; only success decides whether
								// Execute continues.
								column.SortRule.Append<ItemType>(ref items, QueryContext.IsAscending, out appended, out success);
								if(!success) return null;
							}
						}
					}
					Expression<Func<ItemType, bool>> filter=null;
					Func<ItemType, bool> predicate=null;
					Func<ItemType, bool> combined=null;
					ParameterExpression parameter;
					// Reusing FilterExpression's own parameter lets its body be joined with the
					// built filter by AndAlso; bodies bound to two different ParameterExpression
					// objects could not be compiled or translated as one lambda.
					if (FilterExpression != null) parameter = FilterExpression.Parameters[0];
					else
					{
						// Created once and cached on the instance, so later calls build over the
						// same parameter.
						if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
						parameter = DefaultParameter;
					}
					// BuildPredicate returns both an expression for the queryable path and a
					// delegate for the in-memory path, or fails and ends Execute.
					BuildPredicate(record, selectedNames, parameter, out filter, out predicate, out success);
					if (!success) return null;
					if (FilterExpression != null)
					{
						if (filter!=null)
						{
							// Both conditions are joined twice: as an expression for queryable
							// sources and, on the next line, as a delegate for in-memory
							// sequences.
							filter=Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
							// The lambda captures predicate and this, and short-circuits, so
							// FilterFunc runs only for items that pass predicate.
							combined=(d=> predicate(d) && this.FilterFunc(d));
						}
						else
						{
							// With no built filter, the existing FilterExpression and FilterFunc
							// are used unchanged.
							filter=FilterExpression;
						 predicate=FilterFunc;
						}
					}
					if (filter != null)
					{
						// The check is on items after sorting, because the appended rules replace
						// items through ref; combined is set only when both filters exist,
						// otherwise predicate alone applies.
						if(items is IQueryable<ItemType>) items=Queryable.Where(((IQueryable<ItemType>)items).AsQueryable(), filter); else items=Enumerable.Where(items, combined??predicate);
					}
					// The LINQ operators applied here are deferred, so sorting and filtering run
					// when the caller enumerates the result.
					return items;
				}

				

			}
			
			/// <summary>
			/// Same pipeline as NameSortQuery, but the primary key is PageNumber.
			/// </summary>
			public class PageSortQuery<ItemType> : QueryOperatorBase<ItemType> where ItemType : DataRecord7
			{
				protected string[] selectedNames = null;

				public PageSortQuery(string[] names)
				{
					this.selectedNames = names;
				}

				public override IQueryCopy Clone()
				{
					 return new PageSortQuery<ItemType>(selectedNames) { ParameterExpr=ParameterExpr };
				}

				public override IEnumerable<ItemType> Execute(DataRecord7 record, out bool success)
				{
					IEnumerable<ItemType> items;
					success = true;
					if ((QueryContext.IsAscending))
					{
						if(Source is IQueryable<ItemType>)
						{
							// Example: pages 3, 1, 2 come out as 1, 2, 3 when ascending and 3, 2,
							// 1 when descending, before any secondary keys.
							items=Queryable.OrderBy(((IQueryable<ItemType>)(Source)).AsQueryable(), d => d.PageNumber);
						}
						else
						{
							items=Enumerable.OrderBy((IEnumerable<ItemType>)(Source), d => d.PageNumber);
						}
					}
					else
					{
						if(Source is IQueryable<ItemType>)
						{
							items=Queryable.OrderByDescending(((IQueryable<ItemType>)(Source)).AsQueryable(), d => d.PageNumber);
						}
						else
						{
							items=Enumerable.OrderByDescending((IEnumerable<ItemType>)(Source), d => d.PageNumber);
						}
					}
					if(QueryContext.Tail != null)
					{
						QueryContext.Tail.SortRule.ApplyToChain<ItemType>(ref items, out success);
						if(!success) return null;
					}
					// Same rule as above: visible selected columns that are not key columns add
					// secondary sorts in the order AllColumns lists them.
					if (selectedNames != null && selectedNames.Length > 0)
					{
						IEnumerable<FileNode> matches=QueryContext.AllColumns.Where(d => selectedNames.Contains(d.Name));
						FileNode[] keyColumns=QueryContext.KeyColumns;
						foreach(FileNode column in matches)
						{
							if(column.IsHidden || (column.Parent != null && column.Parent.IsHidden)) continue;
							bool found=false;
							foreach(FileNode key in keyColumns)
							{
								if(key.Name == column.Name)
								{
									found = true;
									break;
								}
							}
							if(!found)
							{
								AppendResult appended;
								column.SortRule.Append<ItemType>(ref items, QueryContext.IsAscending, out appended, out success);
								if(!success) return null;
							}
						}
					}
					Expression<Func<ItemType, bool>> filter=null;
					Func<ItemType, bool> predicate=null;
					Func<ItemType, bool> combined=null;
					ParameterExpression parameter;
					if (FilterExpression != null) parameter = FilterExpression.Parameters[0];
					else
					{
						if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
						parameter = DefaultParameter;
					}
					BuildPredicate(record, selectedNames, parameter, out filter, out predicate, out success);
					if (!success) return null;
					if (FilterExpression != null)
					{
						if (filter!=null)
						{
							filter=Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
							combined=(d=> predicate(d) && this.FilterFunc(d));
						}
						else
						{
							filter=FilterExpression;
						 predicate=FilterFunc;
						}
					}
					if (filter != null)
					{
						if(items is IQueryable<ItemType>) items=Queryable.Where(((IQueryable<ItemType>)items).AsQueryable(), filter); else items=Enumerable.Where(items, combined??predicate);
					}
					return items;
				}

				

			}
			
			/// <summary>
			/// Passes records through unordered, then takes its ordering from the context's sort
			/// rule, that rule's tail, and then every given column in array order.
			/// </summary>
			public class SelectColumnsQuery<ItemType> : QueryOperatorBase<ItemType> where ItemType : DataRecord7
			{
				/// <summary>
				/// KeyName and KeyProperty return fixed strings that do not depend on the instance.
				/// </summary>
				public override string KeyName {get {return "_644174304";}}

				public override string KeyProperty {get {return "_644174304";}}
				
				protected FileNode[] selectedColumns = null;

				public SelectColumnsQuery(FileNode[] columns)
				{
					this.selectedColumns = columns;
				}

				public override IQueryCopy Clone()
				{
					 return new SelectColumnsQuery<ItemType>(selectedColumns) { ParameterExpr=ParameterExpr };
				}

				public override IEnumerable<ItemType> Execute(DataRecord7 record, out bool success)
				{
					IEnumerable<ItemType> items;
					success = true;
					if ((QueryContext.IsAscending))
					{
						if(Source is IQueryable<ItemType>)
						{
							// Both direction branches make the same identity Select, so the
							// direction matters only to the sort rules appended below.
							items=Queryable.Select(((IQueryable<ItemType>)Source).AsQueryable(), d => d);
						}
						else items=Enumerable.Select(Source, d => d);
					}
					else
					{
						if(Source is IQueryable<ItemType>)
						{
							items=Queryable.Select(((IQueryable<ItemType>)Source).AsQueryable(), d => d);
						}
						else items=Enumerable.Select(Source, d => d);
					}
					AppendResult appended;
					// Unlike the sort queries, this appends the context's own SortRule first and
					// then applies the tail reported in its AppendResult.
					QueryContext.SortRule.Append<ItemType>(ref items, QueryContext.IsAscending, out appended, out success);
					if(!success) return null;
					if(appended.Tail != null)
					{
						appended.Tail.ApplyToChain<ItemType>(ref items, out success);
						if(!success) return null;
					}
					if (selectedColumns != null && selectedColumns.Length > 0)
					{
						// No hidden or key-column check is made here; every given column appends
						// its rule, even one that repeats a key.
						foreach(FileNode column in selectedColumns)
						{
							// The appended variable is overwritten on each pass, and only success
							// is checked.
							column.SortRule.Append<ItemType>(ref items, QueryContext.IsAscending, out appended, out success);
							if(!success) return null;
						}
					}
					Expression<Func<ItemType, bool>> filter=null;
					Func<ItemType, bool> predicate=null;
					Func<ItemType, bool> combined=null;
					ParameterExpression parameter;
					if (FilterExpression != null) parameter = FilterExpression.Parameters[0];
					else
					{
						if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
						parameter = DefaultParameter;
					}
					// Column names are collected into a fresh array, so BuildPredicate gets an
					// empty array, not null, when selectedColumns is null.
					List<string> names=new List<string>();
					if (selectedColumns != null) foreach(FileNode node in selectedColumns) names.Add(node.Name);
					BuildPredicate(record, names.ToArray(), parameter, out filter, out predicate, out success);
					if (!success) return null;
					if (FilterExpression != null)
					{
						if (filter!=null)
						{
							filter=Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
							combined=(d=> predicate(d) && this.FilterFunc(d));
						}
						else
						{
							filter=FilterExpression;
						 predicate=FilterFunc;
						}
					}
					if (filter != null)
					{
						if(items is IQueryable<ItemType>) items=Queryable.Where(((IQueryable<ItemType>)items).AsQueryable(), filter); else items=Enumerable.Where(items, combined??predicate);
					}
					return items;
				}

				

			}
			
			/// <summary>
			/// Same pipeline as SelectColumnsQuery; it has its own KeyName but shares that class's
			/// KeyProperty string.
			/// </summary>
			public class SelectAllQuery<ItemType> : QueryOperatorBase<ItemType> where ItemType : DataRecord7
			{
				public override string KeyName {get {return "__60981764";}}

				public override string KeyProperty {get {return "_644174304";}}
				
				protected FileNode[] selectedColumns = null;

				public SelectAllQuery(FileNode[] columns)
				{
					this.selectedColumns = columns;
				}

				public override IQueryCopy Clone()
				{
					 return new SelectAllQuery<ItemType>(selectedColumns) { ParameterExpr=ParameterExpr };
				}

				public override IEnumerable<ItemType> Execute(DataRecord7 record, out bool success)
				{
					IEnumerable<ItemType> items;
					success = true;
					if ((QueryContext.IsAscending))
					{
						if(Source is IQueryable<ItemType>)
						{
							items=Queryable.Select(((IQueryable<ItemType>)Source).AsQueryable(), d => d);
						}
						else items=Enumerable.Select(Source, d => d);
					}
					else
					{
						if(Source is IQueryable<ItemType>)
						{
							items=Queryable.Select(((IQueryable<ItemType>)Source).AsQueryable(), d => d);
						}
						else items=Enumerable.Select(Source, d => d);
					}
					AppendResult appended;
					QueryContext.SortRule.Append<ItemType>(ref items, QueryContext.IsAscending, out appended, out success);
					if(!success) return null;
					if(appended.Tail != null)
					{
						appended.Tail.ApplyToChain<ItemType>(ref items, out success);
						if(!success) return null;
					}
					if (selectedColumns != null && selectedColumns.Length > 0)
					{
						foreach(FileNode column in selectedColumns)
						{
							column.SortRule.Append<ItemType>(ref items, QueryContext.IsAscending, out appended, out success);
							if(!success) return null;
						}
					}
					Expression<Func<ItemType, bool>> filter=null;
					Func<ItemType, bool> predicate=null;
					Func<ItemType, bool> combined=null;
					ParameterExpression parameter;
					if (FilterExpression != null) parameter = FilterExpression.Parameters[0];
					else
					{
						if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
						parameter = DefaultParameter;
					}
					List<string> names=new List<string>();
					if (selectedColumns != null) foreach(FileNode node in selectedColumns) names.Add(node.Name);
					BuildPredicate(record, names.ToArray(), parameter, out filter, out predicate, out success);
					if (!success) return null;
					if (FilterExpression != null)
					{
						if (filter!=null)
						{
							filter=Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
							combined=(d=> predicate(d) && this.FilterFunc(d));
						}
						else
						{
							filter=FilterExpression;
						 predicate=FilterFunc;
						}
					}
					if (filter != null)
					{
						if(items is IQueryable<ItemType>) items=Queryable.Where(((IQueryable<ItemType>)items).AsQueryable(), filter); else items=Enumerable.Where(items, combined??predicate);
					}
					return items;
				}

				

			}
			
			public partial class FileNameSortRule<ItemType> : AppendResult
			{
				/// <summary>
				/// Used by CreateNew; IsFileAttribute, IsSet, IsRequired and IsNegated are left
				/// untouched.
				/// </summary>
				public FileNameSortRule(){}

				public FileNameSortRule(bool isFileAttribute, bool isSet, bool isNegated)
				{
					IsFileAttribute = isFileAttribute;
					IsSet = isSet;
					IsNegated = isNegated;
				}

				/// <summary>
				/// Unlike the three-flag overload, this one also sets IsRequired.
				/// </summary>
				public FileNameSortRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
				{
					IsFileAttribute = isFileAttribute;
					IsSet = isSet;
					IsRequired = isRequired;
					IsNegated = isNegated;
				}

				/// <summary>
				/// Returns a new rule with untouched flags, not a copy of this rule's settings.
				/// </summary>
				public override AppendResult CreateNew()
				{
					return new FileNameSortRule<ItemType>();
				}

				/// <summary>
				/// The name is the same for every instance, whatever its flags.
				/// </summary>
				public override string Name
				{
					get {return "GroupID";}
				}

				public override string Property
				{
					get{return "_865653210";}
				}

				/// <summary>
				/// Reads always give null and writes are discarded, so a chain built through Next
				/// stops at this rule.
				/// </summary>
				public override AppendResult Next
				{
					get {return null;}
					set{}
				}

				/// <summary>
				/// Appends this rule, then walks the chain by recursing into each returned Tail
				/// until one has no Tail; a failure skips the rest of the chain and is passed back
				/// through success.
				/// </summary>
				public override void ApplyToChain<T>(ref IEnumerable<T> Enum, out bool success)
				{
					AppendResult result;
					Append<T>(ref Enum, out result, out success);
					if(result.Tail != null && success)
								result.Tail.ApplyToChain<T>(ref Enum, out success);
				}

				/// <summary>
				/// Forwards to the four-argument overload with null as its second argument, so the
				/// rule's own settings decide the sort.
				/// </summary>
				public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool success)
				{
					Append<T>(ref Enum, null, out result, out success);
				}

			}
	}
}
