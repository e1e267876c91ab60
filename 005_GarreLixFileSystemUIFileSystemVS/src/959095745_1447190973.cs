/*
 * Builds sorted and filtered sequences of file entries for a file list view. Each query class
 * orders Source by one key, with direction taken from QueryContext._566407612 (true picks OrderBy
 * and is also passed as the ascending argument to Append). Extra sort nodes then add later keys
 * through Append, and a filter built by _147161953, optionally joined with the instance's own
 * __1510851633 expression, narrows the result. EmptyColumnOptions is one such node: it sorts by
 * the __390303800 member and adds a ThenBy when the sequence is already ordered, so keys appended
 * later act as tie-breakers. IQueryable sources get expression trees and other sequences get
 * compiled delegates, and any step that reports failure makes the query return null.
 */
using System;

using System.Data;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView8
	{
		public partial class CreatedDateSort<ItemType> : FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// The query orders by _380215588 of each item read as FileRecord13, runs the context's
			/// _909329986 chain, appends keys for named fields not already in the sort list, and
			/// then filters. succeeded starts true and turns false only when a called step reports
			/// failure, in which case null is returned.
			/// </summary>
			public override IEnumerable<ItemType> QueryFiles(Data.FileSystemVShellDB.IFileEntry entry, out Boolean succeeded)
			{
				IEnumerable<ItemType> result;
				
				IEnumerable<FileNode> Fields;
				FileNode[] _2_SortFields;
				bool Exists;
				AppendResult NewOne;
				Expression<Func<ItemType, bool>> filterExpr;
				Func<ItemType, bool> filterFunc;
				Func<ItemType, bool> combinedFunc;
				ParameterExpression parameter;

				succeeded = true;

				if (QueryContext._566407612) {
					// The IQueryable test keeps the expression-tree overload, so the ordering
					// stays part of the provider query; a plain enumerable is sorted in memory.
					if (Source is IQueryable<ItemType>) 
					result = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileRecord13)._380215588);

					else result = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileRecord13)._380215588); 
				}
				else {
					if (Source is IQueryable<ItemType>) 
					result = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileRecord13)._380215588);
						else result =Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileRecord13)._380215588);
				}

				// The context's chain runs right after the primary date key, so its keys rank
				// next; a failure stops before any field keys are added.
				if (QueryContext._909329986 != null) {
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out succeeded);
					if (!succeeded) return null;
				}

				if (FileNames != null && FileNames.Length > 0)
				{
					// Only fields whose Name appears in FileNames are considered, and this Where
					// is evaluated lazily when the foreach runs.
					Fields = QueryContext._976691184.Where(d => FileNames.Contains(d.Name));

					_2_SortFields = QueryContext.__1125584296;

					foreach (var Field in Fields) {
						// && binds tighter than ||, so the null check guards only the test on
						// _426120368's own _213761316 flag.
						if (Field._213761316 || Field._426120368 != null && Field._426120368._213761316) continue; 
						Exists = false;
						// This is a linear scan by Name, so a field already in __1125584296 is not
						// appended twice. For example, FileNames {"A","B"} with "A" already in the
						// sort list appends only "B".
						foreach (var Field1 in _2_SortFields)
							if (Field1.Name == Field.Name) {
								Exists = true;
								break;
							}
						if (!Exists) {
							// result is already ordered here, so a node such as EmptyColumnOptions
							// adds this key as a ThenBy tie-breaker rather than a new primary
							// order.
							Field._377027632.Append(ref result, QueryContext._566407612, out NewOne, out succeeded);
							if (!succeeded) return null;
						}
					}
				}

				filterExpr = null;
				filterFunc = null;
				combinedFunc = null;
				// Reusing __1510851633's parameter lets the AndAlso below form one lambda over a
				// single parameter. Otherwise a parameter is made once and cached in _1860837233
				// for later calls.
				if (__1510851633 != null) parameter = __1510851633.Parameters[0];
				else parameter = _1860837233 ?? (_1860837233 = Expression.Parameter(typeof(ItemType), "d"));

				_147161953(entry, FileNames, parameter, out filterExpr, out filterFunc, out succeeded);
				if (!succeeded) return null;
				
				
				if (__1510851633 != null) {
					if (filterExpr != null) {
						// AndAlso joins both bodies on the shared parameter, so a provider sees
						// one Where clause. combinedFunc is the in-memory match: it calls
						// __1488656347 only when filterFunc passes.
						var _909329986 = Expression.AndAlso(filterExpr.Body, __1510851633.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(_909329986, parameter);
						combinedFunc = d => filterFunc(d) && this.__1488656347(d);
					}
					else {
						// With no filter from _147161953, the instance's own expression and
						// delegate are used unchanged.
						filterExpr = __1510851633;
						filterFunc = __1488656347;
					}
				}

				if (filterExpr != null) {
					// A queryable result takes the expression. An enumerable takes combinedFunc
					// when both filters were joined, and filterFunc otherwise.
					if (result is IQueryable<ItemType>)
						result = (result as IQueryable<ItemType>).Where(filterExpr);
					else result = result.Where(combinedFunc ?? filterFunc);
				}

				return result;
			}
	}
	/// <summary>
	/// This class runs the same pipeline as CreatedDateSort.QueryFiles, but with _1879829469 as the
	/// primary key and FileNames fixed at construction.
	/// </summary>
	public class FileIdParentQuery<ItemType> : FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry
		{
			protected string[] FileNames = null;

			public FileIdParentQuery(string[] fileNames)
			{
				FileNames = fileNames;
			}

			/// <summary>
			/// The copy shares the same FileNames array reference and carries over __1768156952.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileIdParentQuery<ItemType>(FileNames)
				       {
				       	__1768156952 = __1768156952
				       };
			}

		 	public override IEnumerable<ItemType> QueryFiles(Data.FileSystemVShellDB.IFileEntry entry, out Boolean succeeded)
			{
				IEnumerable<ItemType> result;
				
				IEnumerable<FileNode> Fields;
				FileNode[] _2_SortFields;
				bool Exists;
				AppendResult NewOne;
				Expression<Func<ItemType, bool>> filterExpr;
				Func<ItemType, bool> filterFunc;
				Func<ItemType, bool> combinedFunc;
				ParameterExpression parameter;

				succeeded = true;

				if (QueryContext._566407612)
				{
					if (Source is IQueryable<ItemType>) 
						result = Source.AsQueryable().OrderBy(d => (d as Data.FileSystemVShellDB.FileRecord13)._1879829469);
					else result = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileRecord13)._1879829469); 
				}
				else {
					if (Source is IQueryable<ItemType>) 
						result = Source.AsQueryable().OrderByDescending(d => (d as Data.FileSystemVShellDB.FileRecord13)._1879829469);
					else result = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileRecord13)._1879829469);
				}

				if (QueryContext._909329986 != null) {
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out succeeded);
					if (!succeeded) return null;
				}

				if (FileNames != null && FileNames.Length > 0)
				{
					Fields = QueryContext._976691184.Where(d => FileNames.Contains(d.Name));

					_2_SortFields = QueryContext.__1125584296;

					foreach (var Field in Fields) {
						if (Field._213761316 || Field._426120368 != null && Field._426120368._213761316) continue; 
						Exists = false;
						foreach (var Field1 in _2_SortFields)
							if (Field1.Name == Field.Name) {
								Exists = true;
								break;
							}
						if (!Exists) {
							Field._377027632.Append(ref result, QueryContext._566407612, out NewOne, out succeeded);
							if (!succeeded) return null;
						}
					}
				}

				filterExpr = null;
				filterFunc = null;
				combinedFunc = null;
				if (__1510851633 != null) parameter = __1510851633.Parameters[0];
				else parameter = _1860837233 ?? (_1860837233 = Expression.Parameter(typeof(ItemType), "d"));

				_147161953(entry, FileNames, parameter, out filterExpr, out filterFunc, out succeeded);
				if (!succeeded) return null;
				
				
				if (__1510851633 != null) {
					if (filterExpr != null) {
						var _909329986 = Expression.AndAlso(filterExpr.Body, __1510851633.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(_909329986, parameter);
						combinedFunc = d => filterFunc(d) && this.__1488656347(d);
						}
					else {
						filterExpr = __1510851633;
						filterFunc = __1488656347;
					}
				}

				if (filterExpr != null) {
					if (result is IQueryable<ItemType>)
						result = (result as IQueryable<ItemType>).Where(filterExpr);
				else result = result.Where(combinedFunc ?? filterFunc);
			}

				return result;
			}}
	/// <summary>
	/// Keys come from the context's node and then from each of SelectedFiles in array order; the
	/// filter is built from the selected names.
	/// </summary>
	public class FileIdArrayQuery<ItemType> : FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry
		{
			public override string DisplayName { get { return "_1706555312"; } }


			protected FileNode[] SelectedFiles = null;

			public FileIdArrayQuery(FileNode[] selectedFiles)
			{
				SelectedFiles = selectedFiles;
			}

			public override IQueryCopy Clone()
			{
				return new FileIdArrayQuery<ItemType>(SelectedFiles)
				       {
				       	__1768156952 = __1768156952
				       };
			}


		 	/// <summary>
		 	/// No fixed primary key is set here, so the first Append below supplies the primary
		 	/// order.
		 	/// </summary>
		 	public override IEnumerable<ItemType> QuerySelected(Data.FileSystemVShellDB.IFileEntry entry, out Boolean succeeded)
			{
				IEnumerable<ItemType> result;
				AppendResult NewOne;
				Expression<Func<ItemType, bool>> filterExpr;
				Func<ItemType, bool> filterFunc;
				Func<ItemType, bool> combinedFunc;
				ParameterExpression parameter;
				List<string> _2_SortoutNames;

				succeeded = true;




				if (QueryContext._566407612) {
					// Select(d => d) leaves an IQueryable whose expression is not an ordering, so
					// the first Append starts a fresh OrderBy rather than a ThenBy.
					if (Source is IQueryable<ItemType>) result = (Source as IQueryable<ItemType>).Select(d => d);
					else result = Source.Select(d => d); }
				else {
					if (Source is IQueryable<ItemType>) result = (Source as IQueryable<ItemType>).Select(d => d);
					else result = Source.Select(d => d);
				}

				// The context's node sets the primary key. NewOne is the node used, and its
				// _909329986 chain, if any, then appends its own keys.
				QueryContext._377027632.Append(ref result, QueryContext._566407612, out NewOne, out succeeded);
				if (!succeeded) return null;

				if (NewOne != null && NewOne._909329986 != null) {
					NewOne._909329986.__1968430632<ItemType>(ref result, out succeeded);
					if (!succeeded) return null; }

				// Every selected file appends one more key in the context's direction. Unlike
				// QueryFiles, names already in the sort list are not skipped.
				if (SelectedFiles != null && SelectedFiles.Length > 0)
					foreach (var Field in SelectedFiles) { Field._377027632.Append(ref result, QueryContext._566407612, out NewOne, out succeeded); 
						if (!succeeded) return null; }

				filterExpr = null;
				filterFunc = null;
				combinedFunc = null;
				if (__1510851633 != null) parameter = __1510851633.Parameters[0];
				else parameter = _1860837233 ?? (_1860837233 = Expression.Parameter(typeof(ItemType), "d"));

				// A null SelectedFiles passes an empty name array to _147161953 rather than null.
				_2_SortoutNames = new List<string>();
				if (SelectedFiles != null)
					foreach (var Field in SelectedFiles) _2_SortoutNames.Add(Field.Name);
				_147161953(entry, _2_SortoutNames.ToArray(), parameter, out filterExpr, out filterFunc, out succeeded);

				if (!succeeded) return null;


				// 添加过滤器
				if (__1510851633 != null)
				{
					if (filterExpr != null)
					{
						var _909329986 = Expression.AndAlso(filterExpr.Body, __1510851633.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(_909329986, parameter);
						combinedFunc = d => filterFunc(d) && this.__1488656347(d);
					}
					else {
						filterExpr = __1510851633;
						filterFunc = __1488656347;
					}
				}


				if (filterExpr != null)
				{
					if (result is IQueryable<ItemType>)
						result = (result as IQueryable<ItemType>).Where(filterExpr);
					else result = result.Where(combinedFunc ?? filterFunc);
				}

				return result;
			}

		}

	public partial class EmptyColumnOptions<ItemType> : AppendResult
	{
		public EmptyColumnOptions() { }

		public EmptyColumnOptions(bool isFileAttribute, bool isSet, bool isNegated)
		{
			IsFileAttribute = isFileAttribute;
			IsSet = isSet;
			IsNegated = isNegated;
		}

		public EmptyColumnOptions(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
			IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }

		public override AppendResult Clone()
		{
			// The copy carries over IsFileAttribute, IsSet, IsRequired and IsNegated.
			return new EmptyColumnOptions<ItemType>(IsFileAttribute, IsSet, IsRequired, IsNegated);
		}

		public override string Name { get { return "FileID"; } }
		/// <summary>
		/// PropertyOrField looks this member up by name on the element type, so the string must
		/// match a real member there.
		/// </summary>
		public override string Property { get { return "__390303800"; } }

		/// <summary>
		/// Next is always null and assignments are ignored, so this node ends any chain.
		/// </summary>
		public override AppendResult Next { get { return null; } set { } }

		/// <summary>
		/// Append always returns this as NewOne. The follow-up therefore runs this node's own
		/// _909329986 chain after its key, and only when the append succeeded.
		/// </summary>
		public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
		{
			AppendResult NewOne;
			Append(ref Enum, out NewOne, out succeeded);
			if (NewOne._909329986 != null && succeeded)
				NewOne._909329986.__1968430632<TElement>(ref Enum, out succeeded);
		}

		public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult newOne, out bool succeeded)
		{
			// A null ascending makes the overload below fall back to DefaultAscending.
			Append(ref Enum, null, out newOne, out succeeded);
		}


		/// <summary>
		/// The key reads __390303800 as a string. The expression form serves queryables, and the
		/// compiled delegate serves in-memory sequences.
		/// </summary>
		public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult newOne, out bool succeeded)
		{
			succeeded = true;
			newOne = this;
			var Ascending = ascending ?? DefaultAscending;
			Expression<Func<TElement, string>> expr;
			Func<TElement, string> func;
			ParameterExpression paramDSeg;

			// A parameter cached by the parameter-taking overload is reused, so lambdas share one
			// parameter; otherwise a fresh "d" of ItemType is made.
			if (SortContext.CachedParameter == null) paramDSeg = Expression.Parameter(typeof(ItemType), "d");
			else paramDSeg = SortContext.CachedParameter;

			// When CachedMemberSource is set, the member is read off that expression instead of
			// directly off the parameter.
			if (SortContext.CachedMemberSource == null)
			{
				var member = Expression.PropertyOrField(paramDSeg, "__390303800");
				expr = Expression.Lambda(member, paramDSeg) as Expression<Func<TElement, string>>;
			}
			else { var member = Expression.PropertyOrField(SortContext.CachedMemberSource, "__390303800"); expr = Expression.Lambda(member, paramDSeg) as Expression<Func<TElement, string>>; }

			func = expr.Compile();
			// The Expression.Type check means only a query whose expression is typed as an ordered
			// query gets ThenBy. After OrderBy it matches and ThenBy adds a tie-breaker; after
			// Select(d => d) it does not, and OrderBy starts over. Queryables are tested before
			// IOrderedEnumerable, so queries stay on the expression path.
			if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
				if (Ascending) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(expr);
				else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(expr); }
			else if (Enum is IQueryable<TElement>) {
				if (Ascending) Enum = (Enum as IQueryable<TElement>).OrderBy(expr);
				else Enum = (Enum as IQueryable<TElement>).OrderByDescending(expr); }
			else if (Enum is IOrderedEnumerable<TElement>) {
				// In memory, an ordered sequence gains this key as a secondary sort, and any other
				// sequence is sorted from scratch.
				if (Ascending) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(func);
				else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(func); }
			else {
				if (Ascending) Enum = Enum.OrderBy(func);
				else Enum = Enum.OrderByDescending(func);
			}
		}

		/// <summary>
		/// This overload takes a caller-supplied parameter and member source and stores the
		/// parameter in SortContext.CachedParameter. Later parameterless Append calls then build
		/// lambdas over that same parameter, and its ordering branches match those of the other
		/// overload.
		/// </summary>
		public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult newOne, out bool succeeded)
		{
			succeeded = true;
			newOne = this;
			var Ascending = ascending ?? DefaultAscending;

			SortContext.CachedParameter = parameter;

			var expr = Expression.Lambda(Expression.PropertyOrField(memberSource, "__390303800"), parameter) as Expression<Func<TElement, string>>;
			var func = expr.Compile();

			// The same ThenBy-versus-OrderBy choice is made here: a tie-breaker applies only when
			// the query's expression is already typed as ordered.
			if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
				if (Ascending) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(expr);
				else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(expr); }
			else if (Enum is IQueryable<TElement>) {
				if (Ascending) Enum = (Enum as IQueryable<TElement>).OrderBy(expr);
				else Enum = (Enum as IQueryable<TElement>).OrderByDescending(expr); }
			else if (Enum is IOrderedEnumerable<TElement>) {
				if (Ascending) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(func);
				else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(func); }
			else {
				if (Ascending) Enum = Enum.OrderBy(func);
				else Enum = Enum.OrderByDescending(func);
			}
		}
	}
	}
}
