/*
 * Builds a sorted and filtered sequence of file entries from a query's Source. The classes differ
 * only in the key they sort by first. BuildFilteredSequence orders by that key in the direction
 * QueryContext gives, lets the primary sort node refine the order, and appends the sort rules of
 * named, enabled nodes that are not already applied. It then narrows the result with a predicate
 * from BuildPredicate and the optional FilterExpression. When Source is an IQueryable every step
 * stays an expression tree; otherwise compiled delegates run in memory. Any failed step sets
 * succeeded to false and returns null, so callers must check the flag.
 */
#region Using Statements
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
#endregion

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileQueryView : DependencyObject, IPagedDocument
	{
public partial class NumericOrderedFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
{
public override IEnumerable<ItemType> BuildFilteredSequence(IFileEntry entry, out bool succeeded)
{
IEnumerable<ItemType> ordered; IEnumerable<FileNode> nodes; AppendResult appendResult;
succeeded=true; 
if(QueryContext.SortAscending)
{
// Testing Source for IQueryable picks the branch: a queryable keeps the lambda as an expression
// for its provider, while a plain sequence gets an in-memory OrderBy. Each item is read through
// FileRecord26 to reach SortKey.
ordered=(Source as IQueryable<ItemType>) == null

? (IEnumerable<ItemType>)Source.OrderBy(d => ((IFileEntry)(d as FileRecord26)).SortKey)

: Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord26)).SortKey);
}
else
{
ordered=(Source as IQueryable<ItemType>) == null

? (IEnumerable<ItemType>)Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord26)).SortKey)

: Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord26)).SortKey);
}
// ApplySort receives the ordered sequence by reference and may replace it; on failure the whole
// build stops with null.
if(QueryContext.PrimarySortNode!=null)
{
QueryContext.PrimarySortNode.SortRule.ApplySort<ItemType>(ref ordered, out succeeded); if(!succeeded) return null;
}

if(FilterNames!=null && FilterNames.Length>0)
{
// Only sort nodes whose Name appears in FilterNames take part. With FilterNames {"A","B"} and
// AppliedNodes holding a node named "A", only node B gets its rule appended.
nodes=QueryContext.SortNodes.Where(d => FilterNames.Contains(d.Name));
FileNode[] checkedItems=QueryContext.AppliedNodes;
foreach(FileNode node in nodes)
{
// A node is skipped when it or its direct parent is disabled; only one level of parent is checked
// here.
if(node.IsDisabled || node.Parent!=null && node.Parent.IsDisabled)
continue;

bool flag=false;
// Names are compared against AppliedNodes so that a rule already applied is not appended twice;
// the scan stops at the first match.
foreach(FileNode other in checkedItems)
	if(other.Name==node.Name)
	{
		flag=true;
		break;
	}

if(!flag)
{
node.SortRule.Append<ItemType>(ref ordered, QueryContext.SortAscending, out appendResult, out succeeded);
if(!succeeded) return null;
}
}
}
Expression<Func<ItemType, bool>> filterExpr=null;
Func<ItemType, bool> predicate=null;
Func<ItemType, bool> combined=null;
// The joined lambda must use the same ParameterExpression instance as FilterExpression's body,
// because expression trees bind parameters by instance. With no FilterExpression, a parameter
// named d is created once and cached in DefaultParameter for later calls.
ParameterExpression parameter=FilterExpression!=null ? FilterExpression.Parameters[0] : (DefaultParameter==null ? (DefaultParameter=Expression.Parameter(typeof(ItemType),"d")) : DefaultParameter);
BuildPredicate(entry, FilterNames, parameter, out filterExpr, out predicate, out succeeded); if(!succeeded) return null;
if(FilterExpression!=null)
{
// Both filters apply here. The expression form joins the two bodies with AndAlso for queryable
// sources. The delegate form chains them with short-circuit &&, so CompiledFilter runs only on
// items that predicate accepts.
if(filterExpr!=null)
{
BinaryExpression body=Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
filterExpr=Expression.Lambda<Func<ItemType, bool>>(body, parameter);
combined=x=> predicate(x) && CompiledFilter(x);
}
else
{
// When BuildPredicate yields no expression, FilterExpression and its compiled delegate stand
// alone.
filterExpr=FilterExpression;
predicate=CompiledFilter;
}
}
// No filter is applied when filterExpr ends up null, even if a delegate exists. In-memory
// sequences use combined when both filters were joined and predicate otherwise; queryables get the
// expression tree.
if(filterExpr!=null)
ordered = (ordered as IQueryable<ItemType>)==null ? ordered.Where(combined ?? predicate) : ordered.AsQueryable().Where(filterExpr);
return ordered;
}
}
public class FlagOrderedFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
{
/// <summary>
/// Copies made by CreateCopy receive this same array reference.
/// </summary>
protected string[] FilterNames = null;
public FlagOrderedFilter(string[] filterNames)
{
FilterNames = filterNames;
}
/// <summary>
/// The copy gets the same filter names and ParameterExpr; DefaultParameter and other state are not
/// set on it.
/// </summary>
public override IQueryCopy CreateCopy()
{
return new FlagOrderedFilter<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
}
public override IEnumerable<ItemType> BuildFilteredSequence(IFileEntry entry, out bool succeeded)
{
IEnumerable<ItemType> ordered; IEnumerable<FileNode> nodes; AppendResult appendResult;
succeeded=true; 
if(QueryContext.SortAscending)
{
// Same pipeline as the numeric filter, except that the first ordering is by ArchiveProperty.
ordered=(Source as IQueryable<ItemType>) == null

? (IEnumerable<ItemType>)Source.OrderBy(d => ((IFileEntry)(d as FileRecord26)).ArchiveProperty)

: Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord26)).ArchiveProperty);
}
else
{
ordered=(Source as IQueryable<ItemType>) == null

? (IEnumerable<ItemType>)Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord26)).ArchiveProperty)

: Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord26)).ArchiveProperty);
}
if(QueryContext.PrimarySortNode!=null)
{
QueryContext.PrimarySortNode.SortRule.ApplySort<ItemType>(ref ordered, out succeeded); if(!succeeded) return null;
}

if(FilterNames!=null && FilterNames.Length>0)
{
nodes=QueryContext.SortNodes.Where(d => FilterNames.Contains(d.Name));
FileNode[] checkedItems=QueryContext.AppliedNodes;
foreach(FileNode node in nodes)
{
if(node.IsDisabled || node.Parent!=null && node.Parent.IsDisabled)
continue;

bool flag=false;
foreach(FileNode other in checkedItems)
	if(other.Name==node.Name)
	{
		flag=true;
		break;
	}

if(!flag)
{
// Append is given the current sort direction, so appended rules follow the same direction as the
// first key.
node.SortRule.Append<ItemType>(ref ordered, QueryContext.SortAscending, out appendResult, out succeeded);
if(!succeeded) return null;
}
}
}
Expression<Func<ItemType, bool>> filterExpr=null;
Func<ItemType, bool> predicate=null;
Func<ItemType, bool> combined=null;
// The AndAlso body built below is valid only when both sides refer to this one
// ParameterExpression.
ParameterExpression parameter=FilterExpression!=null ? FilterExpression.Parameters[0] : (DefaultParameter==null ? (DefaultParameter=Expression.Parameter(typeof(ItemType),"d")) : DefaultParameter);
BuildPredicate(entry, FilterNames, parameter, out filterExpr, out predicate, out succeeded); if(!succeeded) return null;
if(FilterExpression!=null)
{
if(filterExpr!=null)
{
BinaryExpression body=Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
filterExpr=Expression.Lambda<Func<ItemType, bool>>(body, parameter);
combined=x=> predicate(x) && CompiledFilter(x);
}
else
{
filterExpr=FilterExpression;
predicate=CompiledFilter;
}
}
if(filterExpr!=null)
ordered = (ordered as IQueryable<ItemType>)==null ? ordered.Where(combined ?? predicate) : ordered.AsQueryable().Where(filterExpr);
return ordered;
}
}
public class StatusOrderedFilter<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
{
protected string[] FilterNames = null;
/// <summary>
/// A null or empty array skips the node-appending step, but it is still passed to BuildPredicate.
/// </summary>
public StatusOrderedFilter(string[] filterNames)
{
FilterNames = filterNames;
}
public override IQueryCopy CreateCopy()
{
return new StatusOrderedFilter<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
}
public override IEnumerable<ItemType> BuildFilteredSequence(IFileEntry entry, out bool succeeded)
{
IEnumerable<ItemType> ordered; IEnumerable<FileNode> nodes; AppendResult appendResult;
succeeded=true; 
if(QueryContext.SortAscending)
{
// Items are first ordered by CompressedProperty, ascending or descending as QueryContext says; the
// remaining steps match the other filters.
ordered=(Source as IQueryable<ItemType>) == null

? (IEnumerable<ItemType>)Source.OrderBy(d => ((IFileEntry)(d as FileRecord26)).CompressedProperty)

: Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord26)).CompressedProperty);
}
else
{
ordered=(Source as IQueryable<ItemType>) == null

? (IEnumerable<ItemType>)Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord26)).CompressedProperty)

: Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord26)).CompressedProperty);
}
if(QueryContext.PrimarySortNode!=null)
{
QueryContext.PrimarySortNode.SortRule.ApplySort<ItemType>(ref ordered, out succeeded); if(!succeeded) return null;
}

if(FilterNames!=null && FilterNames.Length>0)
{
nodes=QueryContext.SortNodes.Where(d => FilterNames.Contains(d.Name));
FileNode[] checkedItems=QueryContext.AppliedNodes;
foreach(FileNode node in nodes)
{
if(node.IsDisabled || node.Parent!=null && node.Parent.IsDisabled)
continue;

bool flag=false;
foreach(FileNode other in checkedItems)
	if(other.Name==node.Name)
	{
		flag=true;
		break;
	}

if(!flag)
{
// A failed Append aborts the build at once, so rules from later nodes are never appended.
node.SortRule.Append<ItemType>(ref ordered, QueryContext.SortAscending, out appendResult, out succeeded);
if(!succeeded) return null;
}
}
}
Expression<Func<ItemType, bool>> filterExpr=null;
Func<ItemType, bool> predicate=null;
Func<ItemType, bool> combined=null;
ParameterExpression parameter=FilterExpression!=null ? FilterExpression.Parameters[0] : (DefaultParameter==null ? (DefaultParameter=Expression.Parameter(typeof(ItemType),"d")) : DefaultParameter);
BuildPredicate(entry, FilterNames, parameter, out filterExpr, out predicate, out succeeded); if(!succeeded) return null;
if(FilterExpression!=null)
{
if(filterExpr!=null)
{
BinaryExpression body=Expression.AndAlso(filterExpr.Body, FilterExpression.Body);
filterExpr=Expression.Lambda<Func<ItemType, bool>>(body, parameter);
combined=x=> predicate(x) && CompiledFilter(x);
}
else
{
filterExpr=FilterExpression;
predicate=CompiledFilter;
}
}
if(filterExpr!=null)
ordered = (ordered as IQueryable<ItemType>)==null ? ordered.Where(combined ?? predicate) : ordered.AsQueryable().Where(filterExpr);
return ordered;
}
}
public partial class OrderedFilterQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
{
/// <summary>
/// Holds the names that select sort nodes and that are handed to predicate building.
/// </summary>
protected string[] FilterNames = null;
public OrderedFilterQuery(string[] filterNames)
{
FilterNames = filterNames;
}
/// <summary>
/// Copies share the FilterNames array and take over ParameterExpr.
/// </summary>
public override IQueryCopy CreateCopy()
{
return new OrderedFilterQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
}
}
}
}
