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

	/// <summary>
	/// Query copies whose Clone forms hand back the narrower kinds below.
	/// </summary>
	public abstract class QueryState : IQueryCopy
	{
		public new virtual QueryState Clone() { return (QueryState)Activator.CreateInstance(GetType()); }
		public new virtual QueryState CloneQuery() { return (QueryState)MemberwiseClone(); }
		public new virtual QueryState CreateCopy() { return (QueryState)Activator.CreateInstance(GetType()); }
	}

	public abstract class IQueryState : IQueryCopy
	{
		public new virtual IQueryState Clone() { return (IQueryState)Activator.CreateInstance(GetType()); }
		public new virtual IQueryState Copy() { return (IQueryState)MemberwiseClone(); }
		public new virtual IQueryState CloneQuery() { return (IQueryState)MemberwiseClone(); }
		public new virtual IQueryState CreateCopy() { return (IQueryState)Activator.CreateInstance(GetType()); }
	}

	public abstract class IFileQueryState : IQueryCopy
	{
		public new virtual IFileQueryState Clone() { return (IFileQueryState)Activator.CreateInstance(GetType()); }
		public new virtual IFileQueryState CloneQuery() { return (IFileQueryState)MemberwiseClone(); }
		public new virtual IFileQueryState CreateCopy() { return (IFileQueryState)Activator.CreateInstance(GetType()); }
	}

	public abstract class ISortCriteria : IQueryCopy
	{
		public new virtual ISortCriteria Clone() { return (ISortCriteria)Activator.CreateInstance(GetType()); }
		public new virtual ISortCriteria CloneQuery() { return (ISortCriteria)MemberwiseClone(); }
		public new virtual ISortCriteria CreateCopy() { return (ISortCriteria)Activator.CreateInstance(GetType()); }
		public virtual ISortCriteria CloneSource() { return (ISortCriteria)MemberwiseClone(); }
	}

	public abstract class IQueryClone : IQueryCopy
	{
		public new virtual IQueryClone Clone() { return (IQueryClone)Activator.CreateInstance(GetType()); }
	}

	public abstract class IFileQuery : IQueryCopy
	{
		public new virtual IFileQuery Clone() { return (IFileQuery)Activator.CreateInstance(GetType()); }
	}

	/// <summary>
	/// Further query-copy kinds, each the Clone type of the filters and sources that derive from it.
	/// </summary>
	public abstract class FilterClone : IQueryCopy
	{
		public new virtual FilterClone Clone() { return (FilterClone)Activator.CreateInstance(GetType()); }
	}

	public abstract class QueryNode : IQueryCopy
	{
		public new virtual QueryNode Clone() { return (QueryNode)Activator.CreateInstance(GetType()); }
	}

	public abstract class QueryCopy : IQueryCopy
	{
		public new virtual QueryCopy Clone() { return (QueryCopy)Activator.CreateInstance(GetType()); }
	}

	public abstract class QueryTemplate : IQueryCopy
	{
		public new virtual QueryTemplate Clone() { return (QueryTemplate)Activator.CreateInstance(GetType()); }
	}

	public abstract class FileQueryState : IQueryCopy
	{
		public new virtual FileQueryState Clone() { return (FileQueryState)Activator.CreateInstance(GetType()); }
	}

	public abstract class IColumnBinding : IQueryCopy
	{
		public new virtual IColumnBinding Clone() { return (IColumnBinding)Activator.CreateInstance(GetType()); }
	}
}
