// The query copy stands under several names in the families (a query hands itself back from its
// clone forms under its family's name, and the same copy is passed on under another); they are all
// IQueryCopy.
global using QueryState = GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy;
global using IQueryState = GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy;
global using IFileQueryState = GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy;
global using ISortCriteria = GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy;
global using IQueryClone = GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy;
global using IFileQuery = GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy;
global using FilterClone = GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy;
global using QueryNode = GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy;
global using QueryCopy = GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy;
global using QueryTemplate = GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy;
global using FileQueryState = GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy;
global using IColumnBinding = GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy;
using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// Base of the filter and formatter classes that copy a query definition: the clone forms, the filter-node factories and the keys that they override.
	/// </summary>
	public abstract partial class IQueryCopy
	{
		public virtual IQueryCopy Clone() { return (IQueryCopy)Activator.CreateInstance(GetType()); }
		public virtual FilterExpression CreateFilter() { return default; }
		public virtual IQueryCopy Copy() { return (IQueryCopy)MemberwiseClone(); }
		public virtual IQueryCopy CloneQuery() { return (IQueryCopy)MemberwiseClone(); }
		public virtual IQueryCopy CreateCopy() { return (IQueryCopy)Activator.CreateInstance(GetType()); }
		public virtual string Key { get; set; }
		public virtual string TypeKey { get; set; }
		public virtual FilterExpression CreateNode() { return default; }
		public virtual string DisplayName { get; set; }
		public virtual string TypeName { get; set; }
		protected virtual void BuildItems() { }
		public virtual FilterExpression CreateQuery() { return default; }
		public virtual string FilterKey { get; set; }
		public virtual string FilterLabel { get; set; }
		public virtual string Label { get; set; }
		public virtual FilterExpression CreateKey() { return default; }
		public virtual string ProviderName { get; set; }
		public virtual string Kind { get; set; }
		public virtual IQueryCopy CloneWithKeys() { return (IQueryCopy)MemberwiseClone(); }
		public virtual string EntitySetName { get; set; }
		public virtual string ItemTypeKey { get; set; }
		public virtual string ProviderKey { get; set; }
		public virtual string Category { get; set; }
		public virtual string SourceName { get; set; }
		public virtual string TemplateKey { get; set; }
		public virtual string Name { get; set; }
		public virtual string StepName { get; set; }
		public virtual string StepKey { get; set; }
		public virtual FilterExpression CreateRootTerm() { return default; }
		public virtual string Tag { get; set; }
		public virtual string BaseTypeKey { get; set; }
		public virtual FilterExpression CreateRoot() { return default; }
		public virtual string DisplayKey { get; set; }
		public virtual string Title { get; set; }
		public virtual string Code { get; set; }
		public virtual string Description { get; set; }
		public virtual FilterExpression CreateBuilder() { return default; }
		public virtual FilterExpression CreateFilterBuilder() { return default; }
		public virtual string Caption { get; set; }
		public virtual string ProviderId { get; set; }
		public virtual string CategoryName { get; set; }
		public virtual string GroupName { get; set; }
		public virtual string SourceKind { get; set; }
		public virtual string SourceTag { get; set; }
		public virtual IQueryCopy CloneSource() { return (IQueryCopy)MemberwiseClone(); }
		public virtual string TermKey { get; set; }
		public virtual string TermLabel { get; set; }
		public virtual string GroupKey { get; set; }
		public virtual string ConsumerName { get; set; }
		public virtual string NameKey { get; set; }
		public virtual FilterExpression CreateCriteria() { return default; }
		public virtual string StyleKey { get; set; }
		public virtual string KindName { get; set; }
		public virtual string SourceKindName { get; set; }
		public virtual FilterExpression CreateRootCondition() { return default; }
		public virtual string UITypeName { get; set; }
		public virtual string EntityName { get; set; }
		public virtual string BaseEntityName { get; set; }
		public virtual string Scope { get; set; }
		public virtual string Alias { get; set; }
		public virtual string EntityKey { get; set; }
		// The copy's keys, filter-node factories and clone forms under the other families' names.
		public virtual string TableName { get; set; }
		public virtual string BaseTableName { get; set; }
		public virtual string EntityTypeName { get; set; }
		public virtual string QueryId { get; set; }
		public virtual string Text { get; set; }
		public virtual string Keyword { get; set; }
		public virtual string Symbol { get; set; }
		public virtual string FormatKey { get; set; }
		public virtual string SortKey { get; set; }
		public virtual string KeyName { get; set; }
		public virtual FilterExpression GetSource() { return default; }
		public virtual FilterExpression GetFolder() { return default; }
		public virtual FilterExpression CreateTemplate() { return default; }
		public virtual FilterExpression CreateRule() { return default; }
		public virtual FilterExpression CreateItemCollection() { return default; }
		public virtual FilterExpression CreateExpression() { return default; }
		public virtual FilterExpression CreateFilterExpression() { return default; }
		public virtual FilterExpression CreateDescriptor() { return default; }
		public virtual FilterExpression CreateSortKey() { return default; }
		public virtual FilterExpression NewCollection() { return default; }
		public virtual IQueryCopy CloneWithState() { return (IQueryCopy)MemberwiseClone(); }
		public virtual IQueryCopy CloneFormatter() { return (IQueryCopy)MemberwiseClone(); }
		public virtual IQueryCopy CloneWithSet() { return (IQueryCopy)MemberwiseClone(); }
		public virtual IQueryCopy CloneFolderQuery() { return (IQueryCopy)MemberwiseClone(); }
		public virtual IQueryCopy CloneDocumentQuery() { return (IQueryCopy)MemberwiseClone(); }
		public virtual IQueryCopy CloneFolderListQuery() { return (IQueryCopy)MemberwiseClone(); }
		public virtual IQueryCopy Duplicate() { return (IQueryCopy)MemberwiseClone(); }
		/// <summary>
		/// The member-path forms that the copies override, each under the names its family uses: a column
		/// name, a column node, or a node with a prefix flag. The base resolves nothing.
		/// </summary>
		public virtual System.Linq.Expressions.ParameterExpression ParameterExpr { get; set; }
		public virtual string BuildFilterPath(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildFilterPath(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildFilterPath(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetBindingPath(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetBindingPath(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetBindingPath(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ResolveField(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ResolveField(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ResolveField(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ResolveWithPrefix(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ResolveWithPrefix(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ResolveWithPrefix(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildClause(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildClause(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildClause(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildCondition(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildCondition(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildCondition(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildExpression(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildExpression(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildExpression(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildFilterClause(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildFilterClause(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildFilterClause(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildFilterString(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildFilterString(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildFilterString(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildMemberPath(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildMemberPath(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildMemberPath(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildPath(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildPath(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string BuildPath(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Describe(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Describe(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Describe(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Evaluate(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Evaluate(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Evaluate(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Format(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Format(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Format(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string FormatColumn(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string FormatColumn(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string FormatColumn(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string FormatField(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string FormatField(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string FormatField(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string FormatMember(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string FormatMember(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string FormatMember(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetExpression(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetExpression(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetExpression(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetFieldPath(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetFieldPath(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetFieldPath(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetMemberPath(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetMemberPath(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetMemberPath(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetMemberText(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetMemberText(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetMemberText(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetPath(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetPath(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetPath(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetPropertyPath(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetPropertyPath(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetPropertyPath(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetSqlValue(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetSqlValue(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string GetSqlValue(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Match(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Match(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Match(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string RenderClause(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string RenderClause(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string RenderClause(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string RenderField(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string RenderField(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string RenderField(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string RenderFilter(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string RenderFilter(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string RenderFilter(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string RenderTerm(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string RenderTerm(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string RenderTerm(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Resolve(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Resolve(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Resolve(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ResolveFieldPath(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ResolveFieldPath(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ResolveFieldPath(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ToSqlClause(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ToSqlClause(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ToSqlClause(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ToSqlText(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ToSqlText(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string ToSqlText(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Translate(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Translate(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string Translate(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string TranslateName(RecordBase item, string name, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string TranslateName(RecordBase item, FileNode node, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }
		public virtual string TranslateName(RecordBase item, FileNode node, bool prefix, ref int depth, ref bool isProperty, out bool hasValue, out bool succeeded) { hasValue = false; succeeded = false; return null; }

	}
}
