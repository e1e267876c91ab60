/*
 * Builds the item sequences behind sorted file listings. Each query orders its Source by one entry
 * field (modification date, size or access time) in the direction QueryContext.IsAscending gives.
 * It then applies the current node's sort column, appends the sort columns of named nodes not yet
 * in the order, and filters the result. These steps run in that fixed sequence, and a failure in
 * Apply, Append or BuildFilter makes ExecuteQuery return null with success false. IQueryable
 * sources stay IQueryable, so ordering and filtering are built as expression trees; other
 * sequences use delegates.
 */
#pragma warning disable 0436

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial  class FileListView6:
		DependencyObject, 
		IPagedDocument
	{
		public partial class DateOrderedFileQuery<ItemType>:
			
			FileQueryBase<ItemType>
			where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: its DateModified, the root's LastWrite (_1879829469).
			protected override string[] SortFields { get { return new[] { "LastWrite" }; } }
			/// <summary>
			/// Composes the result from LINQ operators on Source. success starts true and is
			/// cleared only by Apply, Append or BuildFilter.
			/// </summary>
			public
			override System.Collections.Generic.IEnumerable<ItemType> ExecuteQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
			{System.Collections.Generic.IEnumerable<FileNode> matches;FileNode[] orderedNodes;bool found;AppendResult appendResult;
				success=true;
				System.Collections.Generic.IEnumerable<ItemType> items;
				// Source is tested for IQueryable so that ordering goes through Queryable.OrderBy
				// and stays translatable by its provider. Plain sequences fall back to
				// Enumerable.OrderBy.
				if (QueryContext.IsAscending)
				{if (Source is System.Linq.IQueryable<ItemType>){items=((System.Linq.IQueryable<ItemType>)Source).OrderBy((ItemType d)=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))
						.DateModified);}
				else {items= ((System.Collections.Generic.IEnumerable<ItemType>)Source).OrderBy((ItemType d)=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))
						.DateModified);}}
				else {
					if (Source is System.Linq.IQueryable<ItemType>){items=((System.Linq.IQueryable<ItemType>)Source).OrderByDescending((ItemType d)=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))
						.DateModified);}
					else items= ((System.Collections.Generic.IEnumerable<ItemType>)Source).OrderByDescending((ItemType d)=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))
						.DateModified);}
				// CurrentNode's sort column refines the primary ordering. A null CurrentNode skips
				// this step.
				if (QueryContext.CurrentNode != null)
					{QueryContext.CurrentNode.SortColumn.Apply(ref items,out success);
					// A failing Apply stops the query. The null result, unlike an empty sequence,
					// marks the failure together with success false.
					if (!success) {System.Collections.Generic.IEnumerable<ItemType> dt = null;
					return dt;}}
				// Named nodes add ordering only when FileNames has entries. A null or empty array
				// skips this whole block.
				if (FileNames != null && FileNames.Length>0){
					matches=((System.Collections.Generic.IEnumerable<FileNode>)QueryContext.Nodes)
								.Where((FileNode d)=>FileNames.Contains(d.Name));
				    orderedNodes = QueryContext.OrderNodes;
				    // A node is skipped if it is excluded or its direct parent is excluded. Only
				    // the immediate parent is checked, not further ancestors.
				    foreach (FileNode node in matches)
				    	{if ((node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))) continue;
						found = false;
				        // Linear scan by Name. For FileNames {"a.txt","b.txt"} and an OrderNodes
				        // entry named "a.txt", only b.txt's sort column is appended, so names
				        // already in the order are not appended again.
				        foreach(FileNode other in orderedNodes)
				        	{if (other.Name == node.Name) {found=true; break;}
				        	}
						// Append extends items in the same direction as the primary ordering.
						if (!found)
							{node.SortColumn.Append(ref items, QueryContext.IsAscending, out appendResult ,out success);
							if (!success) {System.Collections.Generic.IEnumerable<ItemType> dt = null;
							return dt;}
							}}}System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
			System.Func<ItemType, bool> predicate = null;
			System.Func<ItemType, bool> combined = null;
			System.Linq.Expressions.ParameterExpression parameter;
			// The built filter must share the base filter's parameter, because both bodies are
			// joined with AndAlso under one lambda. With no base filter, a parameter is created
			// once and cached for later calls.
			if (BaseFilterExpression != null) parameter = BaseFilterExpression.Parameters[0];
			else
				{ if (CachedParameter == null) CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				parameter = CachedParameter;}
			// BuildFilter yields an expression form and a delegate form of the filter for entry
			// and FileNames. On failure it has already set success to false.
			BuildFilter(entry,FileNames,parameter,out filter,out predicate,out success);
			if (!success) return null;
			// With a base filter, a filter from BuildFilter is ANDed with it in both expression
			// and delegate form. Without one from BuildFilter, the base filter is used alone.
			if(BaseFilterExpression!=null)
				{if (filter != null) 
						{filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>
									(System.Linq.Expressions.Expression.AndAlso(filter.Body,BaseFilterExpression.Body), 
									new System.Linq.Expressions.ParameterExpression[]{parameter});
						// combined is set only here. Everywhere else the delegate path falls back
						// to predicate.
						combined = (d) => predicate(d) && BaseFilterDelegate(d);}
				else {filter=BaseFilterExpression; predicate=BaseFilterDelegate;}}
			// A null filter expression means no filtering. An IQueryable result is filtered
			// through the expression tree, and an in-memory one through the delegate.
			if (filter!=null)
			{if(items is System.Linq.IQueryable<ItemType>)items=((System.Collections.Generic.IEnumerable<ItemType>)items).AsQueryable().Where(filter);
			else items=((System.Collections.Generic.IEnumerable<ItemType>)items).Where(combined??predicate);}
			return items;}
			
	}
		public class SizeOrderedFileQuery<ItemType>:
			
			FileQueryBase<ItemType>
			where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: the root's FileSize (__446967716).
			protected override string[] SortFields { get { return new[] { "FileSize" }; } }
			/// <summary>
			/// Names of nodes whose sort columns may be appended when they are absent from
			/// QueryContext.OrderNodes. They are also passed to BuildFilter.
			/// </summary>
			protected  string[] FileNames = null;
			public SizeOrderedFileQuery (string[] fileNames):base () {FileNames=fileNames;}
			/// <summary>
			/// The clone receives the same FileNames array, not a copy, plus ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone() {return new SizeOrderedFileQuery<ItemType> (FileNames) {ParameterExpr=ParameterExpr};}
			/// <summary>
			/// Same pipeline as the date query, keyed on FileSize instead of DateModified.
			/// </summary>
			public
			override System.Collections.Generic.IEnumerable<ItemType> ExecuteQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
			{System.Collections.Generic.IEnumerable<FileNode> matches;FileNode[] orderedNodes;bool found;AppendResult appendResult;
				success=true;
				System.Collections.Generic.IEnumerable<ItemType> items;
				// Worked example: sizes 300, 10, 42 come out as 10, 42, 300 when ascending and
				// 300, 42, 10 when descending, before any sort column is applied.
				if (QueryContext.IsAscending)
				{if (Source is System.Linq.IQueryable<ItemType>){items=((System.Linq.IQueryable<ItemType>)Source).OrderBy((ItemType d)=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))
						.FileSize);}
				else {items= ((System.Collections.Generic.IEnumerable<ItemType>)Source).OrderBy((ItemType d)=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))
						.FileSize);}}
				else {
					if (Source is System.Linq.IQueryable<ItemType>){items=((System.Linq.IQueryable<ItemType>)Source).OrderByDescending((ItemType d)=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))
						.FileSize);}
					else items= ((System.Collections.Generic.IEnumerable<ItemType>)Source).OrderByDescending((ItemType d)=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))
						.FileSize);}
				// The current node's column is applied before any named-node columns are appended,
				// so it takes precedence over them.
				if (QueryContext.CurrentNode != null)
					{QueryContext.CurrentNode.SortColumn.Apply(ref items,out success);
					if (!success) {System.Collections.Generic.IEnumerable<ItemType> dt = null;
					return dt;}}
				if (FileNames != null && FileNames.Length>0){
					matches=((System.Collections.Generic.IEnumerable<FileNode>)QueryContext.Nodes)
								.Where((FileNode d)=>FileNames.Contains(d.Name));
				    orderedNodes = QueryContext.OrderNodes;
				    // Each matching node is checked separately, so two nodes sharing a listed name
				    // can each append their column.
				    foreach (FileNode node in matches)
				    	{if ((node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))) continue;
						found = false;
				        foreach(FileNode other in orderedNodes)
				        	{if (other.Name == node.Name) {found=true; break;}
				        	}
						if (!found)
							{node.SortColumn.Append(ref items, QueryContext.IsAscending, out appendResult ,out success);
							if (!success) {System.Collections.Generic.IEnumerable<ItemType> dt = null;
							return dt;}
							}}}System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
			System.Func<ItemType, bool> predicate = null;
			System.Func<ItemType, bool> combined = null;
			System.Linq.Expressions.ParameterExpression parameter;
			// Reusing CachedParameter keeps the ParameterExpression identical across calls when no
			// base filter exists.
			if (BaseFilterExpression != null) parameter = BaseFilterExpression.Parameters[0];
			else
				{ if (CachedParameter == null) CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				parameter = CachedParameter;}
			// Filter construction starts only after all ordering steps have succeeded.
			BuildFilter(entry,FileNames,parameter,out filter,out predicate,out success);
			if (!success) return null;
			if(BaseFilterExpression!=null)
				{if (filter != null) 
						{filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>
									(System.Linq.Expressions.Expression.AndAlso(filter.Body,BaseFilterExpression.Body), 
									new System.Linq.Expressions.ParameterExpression[]{parameter});
						combined = (d) => predicate(d) && BaseFilterDelegate(d);}
				else {filter=BaseFilterExpression; predicate=BaseFilterDelegate;}}
			// When both a built filter and a base filter exist, the delegate path uses combined,
			// so neither condition is dropped.
			if (filter!=null)
			{if(items is System.Linq.IQueryable<ItemType>)items=((System.Collections.Generic.IEnumerable<ItemType>)items).AsQueryable().Where(filter);
			else items=((System.Collections.Generic.IEnumerable<ItemType>)items).Where(combined??predicate);}
			return items;}
			
	}
		/// <summary>
		/// Orders entries by last access time (DateTimeAccessed). The named-node and filter steps
		/// match the size query.
		/// </summary>
		public class TimeOrderedFileQuery<ItemType>:
			
			FileQueryBase<ItemType>
			where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: its DateTimeAccessed, the root's LastAccess (__2089201813).
			protected override string[] SortFields { get { return new[] { "LastAccess" }; } }
			/// <summary>
			/// Null or empty FileNames skips the append step. BuildFilter still receives the array
			/// as given.
			/// </summary>
			protected  string[] FileNames = null;
			public TimeOrderedFileQuery (string[] fileNames):base () {FileNames=fileNames;}
			/// <summary>
			/// Like the size query's Clone, this shares the FileNames array and carries
			/// ParameterExpr over.
			/// </summary>
			public override IQueryCopy Clone() {return new TimeOrderedFileQuery<ItemType> (FileNames) {ParameterExpr=ParameterExpr};}
			public
			override System.Collections.Generic.IEnumerable<ItemType> ExecuteQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
			{System.Collections.Generic.IEnumerable<FileNode> matches;FileNode[] orderedNodes;bool found;AppendResult appendResult;
				success=true;
				System.Collections.Generic.IEnumerable<ItemType> items;
				// Ascending puts the least recently accessed entries first, and descending puts
				// the most recent first.
				if (QueryContext.IsAscending)
				{if (Source is System.Linq.IQueryable<ItemType>){items=((System.Linq.IQueryable<ItemType>)Source).OrderBy((ItemType d)=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))
						.DateTimeAccessed);}
				else {items= ((System.Collections.Generic.IEnumerable<ItemType>)Source).OrderBy((ItemType d)=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))
						.DateTimeAccessed);}}
				else {
					if (Source is System.Linq.IQueryable<ItemType>){items=((System.Linq.IQueryable<ItemType>)Source).OrderByDescending((ItemType d)=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))
						.DateTimeAccessed);}
					else items= ((System.Collections.Generic.IEnumerable<ItemType>)Source).OrderByDescending((ItemType d)=>((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10))
						.DateTimeAccessed);}
				// Only CurrentNode's own sort column is applied here. Columns of other named nodes
				// are handled in the append loop below.
				if (QueryContext.CurrentNode != null)
					{QueryContext.CurrentNode.SortColumn.Apply(ref items,out success);
					if (!success) {System.Collections.Generic.IEnumerable<ItemType> dt = null;
					return dt;}}
				// Nodes are drawn from QueryContext.Nodes, so a listed name with no node behind it
				// adds no ordering.
				if (FileNames != null && FileNames.Length>0){
					matches=((System.Collections.Generic.IEnumerable<FileNode>)QueryContext.Nodes)
								.Where((FileNode d)=>FileNames.Contains(d.Name));
				    orderedNodes = QueryContext.OrderNodes;
				    foreach (FileNode node in matches)
				    	{if ((node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))) continue;
						found = false;
				        foreach(FileNode other in orderedNodes)
				        	{if (other.Name == node.Name) {found=true; break;}
				        	}
						if (!found)
							{node.SortColumn.Append(ref items, QueryContext.IsAscending, out appendResult ,out success);
							if (!success) {System.Collections.Generic.IEnumerable<ItemType> dt = null;
							return dt;}
							}}}System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
			System.Func<ItemType, bool> predicate = null;
			System.Func<ItemType, bool> combined = null;
			System.Linq.Expressions.ParameterExpression parameter;
			if (BaseFilterExpression != null) parameter = BaseFilterExpression.Parameters[0];
			else
				{ if (CachedParameter == null) CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				parameter = CachedParameter;}
			// The query's own FileNames, not the entry's, go into the filter, so the same names
			// drive both ordering and filtering.
			BuildFilter(entry,FileNames,parameter,out filter,out predicate,out success);
			if (!success) return null;
			if(BaseFilterExpression!=null)
				{if (filter != null) 
						{filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>
									(System.Linq.Expressions.Expression.AndAlso(filter.Body,BaseFilterExpression.Body), 
									new System.Linq.Expressions.ParameterExpression[]{parameter});
						combined = (d) => predicate(d) && BaseFilterDelegate(d);}
				else {filter=BaseFilterExpression; predicate=BaseFilterDelegate;}}
			// Filtering is applied after all ordering, so it narrows the sorted sequence without
			// changing the relative order of the remaining items.
			if (filter!=null)
			{if(items is System.Linq.IQueryable<ItemType>)items=((System.Collections.Generic.IEnumerable<ItemType>)items).AsQueryable().Where(filter);
			else items=((System.Collections.Generic.IEnumerable<ItemType>)items).Where(combined??predicate);}
			return items;}
			
	}
		public partial class DateSortQuery<ItemType>:
			
			FileQueryBase<ItemType>
			where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// File names given at construction. Clone hands them on unchanged.
			/// </summary>
			protected  string[] FileNames = null;
			public DateSortQuery (string[] fileNames):base () {FileNames=fileNames;}
			/// <summary>
			/// The copy shares the FileNames array and carries ParameterExpr, as the other query
			/// clones do.
			/// </summary>
			public override IQueryCopy Clone() {return new DateSortQuery<ItemType> (FileNames) {ParameterExpr=ParameterExpr};}
	}
	}
}
