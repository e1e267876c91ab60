/*
 * Builds the filtered, ordered item sequence that the paged file list shows. Each ApplyFilter
 * orders Source by one FileEntry15 property, in the direction set by
 * QueryContext.defaultIsAscending. It then lets QueryContext.DefaultSortField add a dynamic where
 * clause and passes the query through addFilter.Append for each selected field that is neither
 * calculated nor a key field. Last, it ANDs the predicate from FillPredicate with any
 * FilterExpression. IQueryable sources get expression trees the provider can translate, while
 * plain sequences get delegates, and any step that reports failure through OK makes the method
 * return null.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Markup;

using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
public partial class FileListView12 : System.Windows.DependencyObject, IPagedDocument {
public partial class LabelOrderedQuery<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry {
/// <summary>
/// Orders by NOMBREPLANTILLA. The key selector casts each item with "as FileEntry15", so items must
/// be FileEntry15 instances; any other item yields null there.
/// </summary>
public override IEnumerable<ItemType> ApplyFilter(Data.FileSystemVShellDB.IFileEntry entry, out bool OK) {
IEnumerable<ItemType> q = null;
if(QueryContext.defaultIsAscending) {
// Queryable.OrderBy keeps an expression tree so a LINQ provider can run the sort.
// Enumerable.OrderBy would pull every row into memory first.
if(Source is IQueryable<ItemType>)
q = ((IQueryable<ItemType>)Source).OrderBy((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).NOMBREPLANTILLA);
else
q = Source.OrderBy((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).NOMBREPLANTILLA);
}
else {
if(Source is IQueryable<ItemType>)
q = ((IQueryable<ItemType>)Source).OrderByDescending((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).NOMBREPLANTILLA);
else
q = Source.OrderByDescending((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).NOMBREPLANTILLA);
}
// OK is only assigned by a step that runs. If this and the selected-field step are skipped,
// FillPredicate is the first call to set it.
if(QueryContext.DefaultSortField != null) {
QueryContext.DefaultSortField.addFilter.AppenDynamicLINQkWhereClause<ItemType>(ref q, out OK);
if(!OK)
return null;
}
// A null or empty selectedNames array skips per-field handling entirely.
if(selectedNames != null && selectedNames.Length > 0) {
IEnumerable<FileNode> selectedFields =
from d in QueryContext.Fields
where this.selectedNames.Contains<string>(d.Name)
select d;
FileNode[] keyFields = QueryContext.KeyFields;
foreach(FileNode field in selectedFields) {
// Calculated fields, and fields whose lookup is calculated, are skipped before the key-field
// check.
if(field.isCalculated || (field.lookupInfo != null && field.lookupInfo.isCalculated))
continue;
bool isExisting = false;
// Linear scan by name. With key fields [Id] and selected [Id, Size], only Size reaches Append, so
// key fields are never appended twice.
foreach(FileNode RecordTypeField in keyFields) {
if(RecordTypeField.Name == field.Name) {
isExisting = true;
break;
}
}
if(!isExisting) {
// Each Append may replace q through the ref parameter, so later fields build on the query that
// earlier fields returned.
field.addFilter.Append<ItemType>(ref q, QueryContext.defaultIsAscending, out AppendResult _, out OK);
if(!OK)
return null;
}
}
}
System.Linq.Expressions.Expression<Func<ItemType, bool>> predicate = null;
Func<ItemType, bool> where = null;
Func<ItemType, bool> combinedWhere = null;
// When FilterExpression exists its own parameter is reused. An AndAlso body may only refer to the
// one ParameterExpression the final lambda declares. Otherwise a "d" parameter is created once and
// cached in DefaultParameter.
System.Linq.Expressions.ParameterExpression parameter = FilterExpression == null ? 
(DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) :
FilterExpression.Parameters[0];
// FillPredicate may leave predicate null, meaning the entry adds no condition.
FillPredicate(entry, selectedNames, parameter, out predicate, out where, out OK);
if(!OK) return null;
if(FilterExpression != null) {
if(predicate != null) {
// Both bodies are joined on the shared parameter, so the result is a single lambda the provider
// can translate.
System.Linq.Expressions.BinaryExpression br = System.Linq.Expressions.Expression.AndAlso(predicate.Body, FilterExpression.Body);
predicate = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(br, parameter);
// The delegate form mirrors the expression for in-memory sources. The && stops FilterFunc from
// running on items that where already rejects.
combinedWhere = (ItemType d) => where(d) && FilterFunc(d);
}
else {
// With no FillPredicate condition, the FilterExpression and its FilterFunc delegate stand in as
// the whole filter.
predicate = FilterExpression;
where = FilterFunc;
}
}
if(predicate != null) {
// The same choice of path as the ordering step. IQueryable gets the expression; otherwise
// combinedWhere is used when both parts exist, and where alone when not.
if(q is IQueryable<ItemType>)
q = ((IQueryable<ItemType>)q).Where(predicate);
else
q = q.Where(combinedWhere ?? where);
}
return q;
}
}
/// <summary>
/// Same pipeline as LabelOrderedQuery, keyed on TAMANOPLANTILLA.
/// </summary>
public class SizeSortedFilter<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry {
protected string[] selectedNames = null;
/// <summary>
/// Stores the caller's array reference as the selected field names; null is allowed and skips the
/// per-field step.
/// </summary>
public SizeSortedFilter(string[] param0) {
selectedNames = param0;
}
/// <summary>
/// The clone shares the selectedNames array with this instance and carries over ParameterExpr.
/// </summary>
public override IQueryCopy Clone() {
return new SizeSortedFilter<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
}
/// <summary>
/// Identical in order and failure handling to LabelOrderedQuery.ApplyFilter, except that the sort
/// key is TAMANOPLANTILLA.
/// </summary>
public override IEnumerable<ItemType> ApplyFilter(Data.FileSystemVShellDB.IFileEntry entry, out bool OK) {
IEnumerable<ItemType> q = null;
if(QueryContext.defaultIsAscending) {
if(Source is IQueryable<ItemType>)
q = ((IQueryable<ItemType>)Source).OrderBy((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).TAMANOPLANTILLA);
else
q = Source.OrderBy((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).TAMANOPLANTILLA);
}
else {
if(Source is IQueryable<ItemType>)
q = ((IQueryable<ItemType>)Source).OrderByDescending((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).TAMANOPLANTILLA);
else
q = Source.OrderByDescending((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).TAMANOPLANTILLA);
}
if(QueryContext.DefaultSortField != null) {
QueryContext.DefaultSortField.addFilter.AppenDynamicLINQkWhereClause<ItemType>(ref q, out OK);
if(!OK)
return null;
}
if(selectedNames != null && selectedNames.Length > 0) {
IEnumerable<FileNode> selectedFields =
from d in QueryContext.Fields
where this.selectedNames.Contains<string>(d.Name)
select d;
// Key fields are read once per call, before the loop that tests each selected field against them.
FileNode[] keyFields = QueryContext.KeyFields;
foreach(FileNode field in selectedFields) {
if(field.isCalculated || (field.lookupInfo != null && field.lookupInfo.isCalculated))
continue;
bool isExisting = false;
foreach(FileNode RecordTypeField in keyFields) {
if(RecordTypeField.Name == field.Name) {
isExisting = true;
break;
}
}
if(!isExisting) {
field.addFilter.Append<ItemType>(ref q, QueryContext.defaultIsAscending, out AppendResult _, out OK);
if(!OK)
return null;
}
}
}
System.Linq.Expressions.Expression<Func<ItemType, bool>> predicate = null;
Func<ItemType, bool> where = null;
Func<ItemType, bool> combinedWhere = null;
System.Linq.Expressions.ParameterExpression parameter = FilterExpression == null ? 
(DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) :
FilterExpression.Parameters[0];
// The parameter passed here is the same one used when the predicate is combined below, so both
// expression bodies agree.
FillPredicate(entry, selectedNames, parameter, out predicate, out where, out OK);
if(!OK) return null;
if(FilterExpression != null) {
if(predicate != null) {
System.Linq.Expressions.BinaryExpression br = System.Linq.Expressions.Expression.AndAlso(predicate.Body, FilterExpression.Body);
predicate = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(br, parameter);
combinedWhere = (ItemType d) => where(d) && FilterFunc(d);
}
else {
predicate = FilterExpression;
where = FilterFunc;
}
}
if(predicate != null) {
if(q is IQueryable<ItemType>)
q = ((IQueryable<ItemType>)q).Where(predicate);
else
q = q.Where(combinedWhere ?? where);
}
return q;
}
}
/// <summary>
/// Same pipeline again, keyed on PLANTILLA.
/// </summary>
public class LabelSortedFilter<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry {
protected string[] selectedNames = null;
public LabelSortedFilter(string[] param0) {
selectedNames = param0;
}
public override IQueryCopy Clone() {
// As with the other clones, the names array is shared rather than copied.
return new LabelSortedFilter<ItemType>(selectedNames) { ParameterExpr = ParameterExpr };
}
/// <summary>
/// Only the PLANTILLA key selector differs from the two sibling ApplyFilter methods.
/// </summary>
public override IEnumerable<ItemType> ApplyFilter(Data.FileSystemVShellDB.IFileEntry entry, out bool OK) {
IEnumerable<ItemType> q = null;
if(QueryContext.defaultIsAscending) {
if(Source is IQueryable<ItemType>)
q = ((IQueryable<ItemType>)Source).OrderBy((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).PLANTILLA);
else
q = Source.OrderBy((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).PLANTILLA);
}
else {
if(Source is IQueryable<ItemType>)
q = ((IQueryable<ItemType>)Source).OrderByDescending((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).PLANTILLA);
else
q = Source.OrderByDescending((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).PLANTILLA);
}
if(QueryContext.DefaultSortField != null) {
QueryContext.DefaultSortField.addFilter.AppenDynamicLINQkWhereClause<ItemType>(ref q, out OK);
if(!OK)
return null;
}
if(selectedNames != null && selectedNames.Length > 0) {
IEnumerable<FileNode> selectedFields =
from d in QueryContext.Fields
where this.selectedNames.Contains<string>(d.Name)
select d;
// Fields whose names appear among the key fields are left out of the Append step below.
FileNode[] keyFields = QueryContext.KeyFields;
foreach(FileNode field in selectedFields) {
if(field.isCalculated || (field.lookupInfo != null && field.lookupInfo.isCalculated))
continue;
bool isExisting = false;
foreach(FileNode RecordTypeField in keyFields) {
if(RecordTypeField.Name == field.Name) {
isExisting = true;
break;
}
}
if(!isExisting) {
field.addFilter.Append<ItemType>(ref q, QueryContext.defaultIsAscending, out AppendResult _, out OK);
if(!OK)
return null;
}
}
}
System.Linq.Expressions.Expression<Func<ItemType, bool>> predicate = null;
Func<ItemType, bool> where = null;
Func<ItemType, bool> combinedWhere = null;
System.Linq.Expressions.ParameterExpression parameter = FilterExpression == null ? 
(DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) :
FilterExpression.Parameters[0];
// A false OK from FillPredicate aborts before any where clause is added, and null is returned.
FillPredicate(entry, selectedNames, parameter, out predicate, out where, out OK);
if(!OK) return null;
if(FilterExpression != null) {
if(predicate != null) {
System.Linq.Expressions.BinaryExpression br = System.Linq.Expressions.Expression.AndAlso(predicate.Body, FilterExpression.Body);
predicate = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(br, parameter);
combinedWhere = (ItemType d) => where(d) && FilterFunc(d);
}
else {
predicate = FilterExpression;
where = FilterFunc;
}
}
if(predicate != null) {
if(q is IQueryable<ItemType>)
q = ((IQueryable<ItemType>)q).Where(predicate);
else
q = q.Where(combinedWhere ?? where);
}
return q;
}
}
public partial class BoolQuery<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry {
/// <summary>
/// Names given at construction; no code in this class reads them.
/// </summary>
protected string[] FilterNames = null;
public BoolQuery(string[] param0) {
FilterNames = param0;
}
public override IQueryCopy Clone() {
// The clone receives the same FilterNames array reference and the current ParameterExpr.
return new BoolQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
}
}
}
} // GarreLix.FileSystem.UI.FileSystemVShellDB
