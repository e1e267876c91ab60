/*
 * Builds ordered, filtered sequences of file entries. In ListQueryWrapper, SizeOrderedFileQuery
 * and DateOrderedFileQuery, Execute sorts Source by one string property of FileRecord7, in the
 * direction given by QueryContext.SortAscending. It then lets the primary column's sorter reorder
 * the result and appends sorts for visible named columns not already in QueryContext.SortColumns.
 * Last, it applies a filter from BuildFilter joined with any FilterExpression. An IQueryable
 * source keeps expression trees and any other source uses delegates, and a failed sorter or filter
 * step returns null. The three Execute bodies differ only in the sort property and the name array
 * they read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Controls;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
public partial class FileListControl:
System.Windows.DependencyObject, IPagedDocument
{
public partial class ListQueryWrapper<ItemType>:
FileListControl.QueryBase<ItemType>
where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
{
/// <summary>
/// This Execute reads its column names from filterNames.
/// </summary>
public override IEnumerable<ItemType> Execute
(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
{
// An early return below leaves succeeded as the failing step set it; when no step fails, the final
// value comes from BuildFilter.
succeeded = true;
IEnumerable<FileNode> columns;
FileNode[] sortedColumns;
bool found;
AppendResult appendResult;
Expression<Func<ItemType, bool>> filterExpr;
Func<ItemType, bool> filterFunc;
ParameterExpression p;
IEnumerable<ItemType> ordered;
if(QueryContext.SortAscending
)
{
// Testing for IQueryable lets a query provider receive an expression tree it can translate, while
// a plain enumerable goes to the delegate branch.
var querySource = Source as IQueryable<ItemType>;
if(querySource!=null)
{
var query = querySource.AsQueryable();
var param = Expression.Parameter(typeof(ItemType), "d");
// Builds d => (d as FileRecord7)._922657072 by hand, looking the getter up by name with public and
// non-public flags; if GetMethod finds nothing, Expression.Property throws ArgumentNullException.
var member = Expression.Property
(Expression.TypeAs
(param,typeof(FileRecord7)),typeof(FileRecord7).GetMethod
("get__922657072",
BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance
, null, new Type[] { }, null));
Expression<Func<ItemType, string>> lambda;
lambda = Expression.Lambda<Func<ItemType, string>>
(member, new[] {param});
// Queryable.OrderBy keeps the sequence an IQueryable, so the final Where can still take its
// expression branch unless a sorter below replaces the sequence.
ordered = Queryable.OrderBy<ItemType, string>(query, lambda );
}
else
ordered = Source.OrderBy((ItemType d) => (d as FileRecord7)._922657072);
}
else
{
// Mirrors the ascending branch; only OrderByDescending differs.
var querySource = Source as IQueryable<ItemType>;
if(querySource!=null)
{
var query = querySource.AsQueryable();
var param = Expression.Parameter(typeof(ItemType), "d");
var member = Expression.Property
(Expression.TypeAs
(param,typeof(FileRecord7)),typeof(FileRecord7).GetMethod
("get__922657072",
BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance
, null, new Type[] { }, null));
Expression<Func<ItemType, string>> lambda;
lambda = Expression.Lambda<Func<ItemType, string>>
(member, new[] {param});
ordered = Queryable.OrderByDescending<ItemType, string>(query, lambda );
}
else
ordered = Source.OrderByDescending((ItemType d) => (d as FileRecord7)._922657072);
}
// The primary column's sorter gets the sequence by ref and may replace it; a false succeeded
// aborts the whole query.
if(QueryContext.PrimaryColumn!=null
)
{
QueryContext.PrimaryColumn.Sorter.
ApplyOrdering
<ItemType>
(
ref ordered,
out succeeded);
if(!succeeded
)
{
return null;
}
}
// Extra sort keys come only from named columns: a column is appended when neither it nor its
// parent is hidden and no SortColumns entry has the same Name. Example: names {A, B}, both
// visible, SortColumns holding A: only B's sorter appends, in the current SortAscending direction.
if(filterNames
!=null&&filterNames
.Length>0)
{
var allColumns = QueryContext.Columns;
columns = allColumns
.Where((FileNode dm) => filterNames.Contains(dm.Name));
sortedColumns = QueryContext.SortColumns;
foreach (var column in columns)
{
if(column.IsHidden||
column.Parent!=null
&& column.Parent.IsHidden) continue;
// Reset for each column so a match on an earlier column does not carry over.
found = false;
foreach (var sorted in sortedColumns)
{
if(sorted.Name==column.Name)
{
found = true;
break;
}
}
if(!found)
{
column.Sorter.
Append<ItemType>
(
ref ordered,
QueryContext.SortAscending
,out appendResult,
out
succeeded);
if(!succeeded)
{
return null;
}
}
}
}
filterExpr = null;
filterFunc = null;
// The parameter must be the one FilterExpression already uses, because its Body is spliced into
// the combined lambda below; without an external filter, one ParameterExpression is created and
// cached in DefaultParameter for later calls.
if (FilterExpression != null)
p = FilterExpression.Parameters[0];
else
p = (DefaultParameter ?? (DefaultParameter = Expression.Parameter(typeof(ItemType), "d")));
// BuildFilter gets the same names and parameter, so any filterExpr it returns is built over p and
// can share a lambda with FilterExpression.
BuildFilter(entry, filterNames, p,
out filterExpr, out filterFunc, out succeeded);
if (!
succeeded
) { return null; }
// When both filters exist they are joined with AndAlso in both forms, expression and delegate;
// when BuildFilter returns none, the external filter is used alone.
if (FilterExpression != null)
{
if (filterExpr != null)
{
filterExpr = Expression.Lambda<Func<ItemType, bool>>(
Expression.AndAlso(filterExpr.Body, FilterExpression.Body),
new[] {p});
// baseFilter captures the current delegate before filterFunc is reassigned; capturing filterFunc
// itself would make the new delegate call itself endlessly.
var baseFilter = filterFunc;
filterFunc = delegate (ItemType d)
{
return baseFilter(d) && FilterDelegate(d);
};
}
else
{
filterExpr = FilterExpression;
filterFunc = FilterDelegate;
}
}
// With no filter from either source the ordering is returned unfiltered. The check is on ordered's
// runtime type, so an IQueryable keeps the expression for its provider and anything else gets the
// delegate.
if(filterExpr
!=null)
{
ordered = ordered is IQueryable<ItemType>
? ((IQueryable<ItemType>)ordered).Where(filterExpr)
: ordered.Where(filterFunc);
}
return ordered;
}
}
/// <summary>
/// Same pipeline as ListQueryWrapper, keyed on FileRecord7's __2110921807 property and reading
/// names from NameFilters.
/// </summary>
public class SizeOrderedFileQuery<ItemType>:
FileListControl.QueryBase<ItemType>
where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
{
/// <summary>
/// Stored as given by the constructor; null or empty skips the column-append step, and the same
/// value is passed to BuildFilter.
/// </summary>
protected string[] NameFilters = null;
public SizeOrderedFileQuery(string[] nameFilters)
{
NameFilters = nameFilters;
}
/// <summary>
/// The copy shares the NameFilters array and the parameter (ParameterExpr, as the family's other queries copy it). The array itself is not copied, so changing
/// its contents affects both queries.
/// </summary>
public override IQueryCopy Clone()
{
return new FileListControl.SizeOrderedFileQuery<ItemType>(NameFilters)
{ParameterExpr=ParameterExpr};
}
public override IEnumerable<ItemType> Execute
(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
{
succeeded = true;
IEnumerable<FileNode> columns;
FileNode[] sortedColumns;
bool found;
AppendResult appendResult;
Expression<Func<ItemType, bool>> filterExpr;
Func<ItemType, bool> filterFunc;
ParameterExpression p;
IEnumerable<ItemType> ordered;
if(QueryContext.SortAscending
)
{
var querySource = Source as IQueryable<ItemType>;
if(querySource!=null)
{
var query = querySource.AsQueryable();
var param = Expression.Parameter(typeof(ItemType), "d");
// Hand-built key lambda for the getter get___2110921807, with the same lookup rules as
// ListQueryWrapper.
var member = Expression.Property
(Expression.TypeAs
(param,typeof(FileRecord7)),typeof(FileRecord7).GetMethod
("get___2110921807",
BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance
, null, new Type[] { }, null));
Expression<Func<ItemType, string>> lambda;
lambda = Expression.Lambda<Func<ItemType, string>>
(member, new[] {param});
ordered = Queryable.OrderBy<ItemType, string>(query, lambda );
}
else
ordered = Source.OrderBy((ItemType d) => (d as FileRecord7).__2110921807);
}
else
{
var querySource = Source as IQueryable<ItemType>;
if(querySource!=null)
{
var query = querySource.AsQueryable();
var param = Expression.Parameter(typeof(ItemType), "d");
var member = Expression.Property
(Expression.TypeAs
(param,typeof(FileRecord7)),typeof(FileRecord7).GetMethod
("get___2110921807",
BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance
, null, new Type[] { }, null));
Expression<Func<ItemType, string>> lambda;
lambda = Expression.Lambda<Func<ItemType, string>>
(member, new[] {param});
ordered = Queryable.OrderByDescending<ItemType, string>(query, lambda );
}
else
ordered = Source.OrderByDescending((ItemType d) => (d as FileRecord7).__2110921807);
}
// A sorter failure returns null before any filtering.
if(QueryContext.PrimaryColumn!=null
)
{
QueryContext.PrimaryColumn.Sorter.
ApplyOrdering
<ItemType>
(
ref ordered,
out succeeded);
if(!succeeded
)
{
return null;
}
}
// Same visibility and duplicate-name rules as ListQueryWrapper for appending column sorts.
if(NameFilters
!=null&&NameFilters
.Length>0)
{
var allColumns = QueryContext.Columns;
columns = allColumns
.Where((FileNode dm) => NameFilters.Contains(dm.Name));
sortedColumns = QueryContext.SortColumns;
foreach (var column in columns)
{
if(column.IsHidden||
column.Parent!=null
&& column.Parent.IsHidden) continue;
found = false;
foreach (var sorted in sortedColumns)
{
if(sorted.Name==column.Name)
{
found = true;
break;
}
}
if(!found)
{
column.Sorter.
Append<ItemType>
(
ref ordered,
QueryContext.SortAscending
,out appendResult,
out
succeeded);
if(!succeeded)
{
return null;
}
}
}
}
filterExpr = null;
filterFunc = null;
// p must match FilterExpression's parameter for the AndAlso splice below.
if (FilterExpression != null)
p = FilterExpression.Parameters[0];
else
p = (DefaultParameter ?? (DefaultParameter = Expression.Parameter(typeof(ItemType), "d")));
BuildFilter(entry, NameFilters, p,
out filterExpr, out filterFunc, out succeeded);
if (!
succeeded
) { return null; }
if (FilterExpression != null)
{
if (filterExpr != null)
{
filterExpr = Expression.Lambda<Func<ItemType, bool>>(
Expression.AndAlso(filterExpr.Body, FilterExpression.Body),
new[] {p});
// Captured first so the combined delegate does not call itself.
var baseFilter = filterFunc;
filterFunc = delegate (ItemType d)
{
return baseFilter(d) && FilterDelegate(d);
};
}
else
{
filterExpr = FilterExpression;
filterFunc = FilterDelegate;
}
}
if(filterExpr
!=null)
{
ordered = ordered is IQueryable<ItemType>
? ((IQueryable<ItemType>)ordered).Where(filterExpr)
: ordered.Where(filterFunc);
}
return ordered;
}
}
/// <summary>
/// Same pipeline again, keyed on FileRecord7's _739430690 property with its own NameFilters field.
/// </summary>
public class DateOrderedFileQuery<ItemType>:
FileListControl.QueryBase<ItemType>
where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
{
protected string[] NameFilters = null;
public DateOrderedFileQuery(string[] nameFilters)
{
NameFilters = nameFilters;
}
public override IQueryCopy Clone()
{
return new FileListControl.DateOrderedFileQuery<ItemType>(NameFilters)
{ParameterExpr=ParameterExpr};
}
public override IEnumerable<ItemType> Execute
(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
{
succeeded = true;
IEnumerable<FileNode> columns;
FileNode[] sortedColumns;
bool found;
AppendResult appendResult;
Expression<Func<ItemType, bool>> filterExpr;
Func<ItemType, bool> filterFunc;
ParameterExpression p;
IEnumerable<ItemType> ordered;
if(QueryContext.SortAscending
)
{
var querySource = Source as IQueryable<ItemType>;
if(querySource!=null)
{
var query = querySource.AsQueryable();
var param = Expression.Parameter(typeof(ItemType), "d");
// Key lambda for the getter get__739430690; an ascending and a descending branch each build it
// separately.
var member = Expression.Property
(Expression.TypeAs
(param,typeof(FileRecord7)),typeof(FileRecord7).GetMethod
("get__739430690",
BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance
, null, new Type[] { }, null));
Expression<Func<ItemType, string>> lambda;
lambda = Expression.Lambda<Func<ItemType, string>>
(member, new[] {param});
ordered = Queryable.OrderBy<ItemType, string>(query, lambda );
}
else
ordered = Source.OrderBy((ItemType d) => (d as FileRecord7)._739430690);
}
else
{
var querySource = Source as IQueryable<ItemType>;
if(querySource!=null)
{
var query = querySource.AsQueryable();
var param = Expression.Parameter(typeof(ItemType), "d");
var member = Expression.Property
(Expression.TypeAs
(param,typeof(FileRecord7)),typeof(FileRecord7).GetMethod
("get__739430690",
BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance
, null, new Type[] { }, null));
Expression<Func<ItemType, string>> lambda;
lambda = Expression.Lambda<Func<ItemType, string>>
(member, new[] {param});
ordered = Queryable.OrderByDescending<ItemType, string>(query, lambda );
}
else
ordered = Source.OrderByDescending((ItemType d) => (d as FileRecord7)._739430690);
}
// Sorter failure returns null here too.
if(QueryContext.PrimaryColumn!=null
)
{
QueryContext.PrimaryColumn.Sorter.
ApplyOrdering
<ItemType>
(
ref ordered,
out succeeded);
if(!succeeded
)
{
return null;
}
}
if(NameFilters
!=null&&NameFilters
.Length>0)
{
var allColumns = QueryContext.Columns;
columns = allColumns
.Where((FileNode dm) => NameFilters.Contains(dm.Name));
sortedColumns = QueryContext.SortColumns;
// Hidden columns, and columns whose parent is hidden, add no sort key.
foreach (var column in columns)
{
if(column.IsHidden||
column.Parent!=null
&& column.Parent.IsHidden) continue;
found = false;
foreach (var sorted in sortedColumns)
{
if(sorted.Name==column.Name)
{
found = true;
break;
}
}
if(!found)
{
column.Sorter.
Append<ItemType>
(
ref ordered,
QueryContext.SortAscending
,out appendResult,
out
succeeded);
if(!succeeded)
{
return null;
}
}
}
}
filterExpr = null;
filterFunc = null;
// Reuses FilterExpression's parameter, or the cached DefaultParameter, so every piece of the
// filter refers to one ParameterExpression.
if (FilterExpression != null)
p = FilterExpression.Parameters[0];
else
p = (DefaultParameter ?? (DefaultParameter = Expression.Parameter(typeof(ItemType), "d")));
BuildFilter(entry, NameFilters, p,
out filterExpr, out filterFunc, out succeeded);
if (!
succeeded
) { return null; }
if (FilterExpression != null)
{
if (filterExpr != null)
{
filterExpr = Expression.Lambda<Func<ItemType, bool>>(
Expression.AndAlso(filterExpr.Body, FilterExpression.Body),
new[] {p});
// Captured before reassignment so the new delegate calls the BuildFilter one.
var baseFilter = filterFunc;
filterFunc = delegate (ItemType d)
{
return baseFilter(d) && FilterDelegate(d);
};
}
else
{
filterExpr = FilterExpression;
filterFunc = FilterDelegate;
}
}
if(filterExpr
!=null)
{
// The choice between expression and delegate follows the runtime type left after the sorters ran.
ordered = ordered is IQueryable<ItemType>
? ((IQueryable<ItemType>)ordered).Where(filterExpr)
: ordered.Where(filterFunc);
}
return ordered;
}
}public partial class FilteredFileQuery<ItemType>:
FileListControl.QueryBase<ItemType>
where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
{
/// <summary>
/// Holds the caller's array itself, so later changes to its contents are visible here.
/// </summary>
protected string[] FilterNames = null;
public FilteredFileQuery(string[] nameFilters)
{
FilterNames = nameFilters;
}
public override IQueryCopy Clone()
{
// The copy is built from the same array reference, and ParameterExpr is the only member the
// initializer sets.
return new FileListControl.FilteredFileQuery<ItemType>(FilterNames)
{ParameterExpr=ParameterExpr};
}
}
}}
