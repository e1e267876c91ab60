using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl2
	{
		/// <summary>
		/// The page window (pages kept before the end ones are dropped), under the name the library file
		/// records' loads read it by as page settings (FileRecord3): PageOffset's field.
		/// </summary>
		public int MinPageItems { get { return maxWindowSize; } set { maxWindowSize = value; } }

		/// <summary>Orders the library files by the application title (node 1), then as StringSortedQuery does.</summary>
		public class AppTitleQuery<ItemType> : FileListControl2.KeySortedQuery<ItemType, string> where ItemType : IFileEntry
		{
			public AppTitleQuery(string[] nameFilter) : base(nameFilter, d => (d as FileRecord23).AppTitle) { }
			public override IQueryClone Clone() { return new FileListControl2.AppTitleQuery<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr }; }
		}

		/// <summary>Orders the library files by the application version (node 2), then as StringSortedQuery does.</summary>
		public class AppVersionQuery<ItemType> : FileListControl2.KeySortedQuery<ItemType, string> where ItemType : IFileEntry
		{
			public AppVersionQuery(string[] nameFilter) : base(nameFilter, d => (d as FileRecord23).AppVersion) { }
			public override IQueryClone Clone() { return new FileListControl2.AppVersionQuery<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr }; }
		}

		/// <summary>Orders the library files by the copyright text (node 3), then as StringSortedQuery does.</summary>
		public class AppCopyrightQuery<ItemType> : FileListControl2.KeySortedQuery<ItemType, string> where ItemType : IFileEntry
		{
			public AppCopyrightQuery(string[] nameFilter) : base(nameFilter, d => (d as FileRecord23).AppCopyright) { }
			public override IQueryClone Clone() { return new FileListControl2.AppCopyrightQuery<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr }; }
		}

		/// <summary>Orders the library files by the application description (node 4), then as StringSortedQuery does.</summary>
		public class AppDescriptionQuery<ItemType> : FileListControl2.KeySortedQuery<ItemType, string> where ItemType : IFileEntry
		{
			public AppDescriptionQuery(string[] nameFilter) : base(nameFilter, d => (d as FileRecord23).AppDescription) { }
			public override IQueryClone Clone() { return new FileListControl2.AppDescriptionQuery<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr }; }
		}

		/// <summary>Orders the library files by the producer (node 5), then as StringSortedQuery does.</summary>
		public class AppProducerQuery<ItemType> : FileListControl2.KeySortedQuery<ItemType, string> where ItemType : IFileEntry
		{
			public AppProducerQuery(string[] nameFilter) : base(nameFilter, d => (d as FileRecord23).AppProducer) { }
			public override IQueryClone Clone() { return new FileListControl2.AppProducerQuery<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr }; }
		}

		/// <summary>Orders the library files by the runtime type (node 6), then as StringSortedQuery does.</summary>
		public class AppRuntimeTypeQuery<ItemType> : FileListControl2.KeySortedQuery<ItemType, string> where ItemType : IFileEntry
		{
			public AppRuntimeTypeQuery(string[] nameFilter) : base(nameFilter, d => (d as FileRecord23).AppRuntimeType) { }
			public override IQueryClone Clone() { return new FileListControl2.AppRuntimeTypeQuery<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr }; }
		}

		/// <summary>Orders the library files by the number of the file's handler rows (node 19, our choice), then as StringSortedQuery does.</summary>
		public class CountQuery<ItemType> : FileListControl2.KeySortedQuery<ItemType, int> where ItemType : IFileEntry
		{
			public CountQuery(string[] nameFilter) : base(nameFilter, d => (d as FileRecord23).Libraries.Count) { }
			public override IQueryClone Clone() { return new FileListControl2.CountQuery<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr }; }
		}

		/// <summary>Orders the library files by the file's edit mark (node 20, our choice), then as StringSortedQuery does.</summary>
		public class ActionQuery<ItemType> : FileListControl2.KeySortedQuery<ItemType, bool> where ItemType : IFileEntry
		{
			public ActionQuery(string[] nameFilter) : base(nameFilter, d => (d as FileRecord23).IsEditable2) { }
			public override IQueryClone Clone() { return new FileListControl2.ActionQuery<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr }; }
		}

		/// <summary>
		/// The build of StringSortedQuery over another key: the records ordered by the key (QueryContext.Ascending),
		/// then by the child query and the named nodes not yet loaded, then the key filter joined with the query's
		/// own filter.
		/// </summary>
		public abstract class KeySortedQuery<ItemType, TKey> : FileListControl2.QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[] NameFilter = null;
			private readonly Expression<Func<ItemType, TKey>> key;
			private Func<ItemType, TKey> compiledKey;
			protected KeySortedQuery(string[] nameFilter, Expression<Func<ItemType, TKey>> key)
			{
				NameFilter = nameFilter;
				this.key = key;
			}
			public override IEnumerable<ItemType> BuildQuery(IFileEntry fsinfo, out bool loaded)
			{
				IEnumerable<ItemType> filtered;
				loaded = true;
				if (compiledKey == null) compiledKey = key.Compile();
				if (QueryContext.Ascending)
				{
					if (this.Source is IQueryable<ItemType>)
						filtered = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderBy(key);
					else filtered = this.Source.OrderBy(compiledKey);
				}
				else
				{
					if (this.Source is IQueryable<ItemType>)
						filtered = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderByDescending(key);
					else filtered = this.Source.OrderByDescending(compiledKey);
				}
				if (QueryContext.Child != null)
				{
					QueryContext.Child.Query.Apply<ItemType>(ref filtered, out loaded);
					if (!loaded) return null;
				}
				if (NameFilter != null && NameFilter.Length > 0)
				{
					FileNode[] loadedNodes = QueryContext.LoadedNodes;
					foreach (FileNode si in QueryContext.Nodes.Where(d => NameFilter.Contains(d.Name)))
					{
						if (si.IsLoaded || (si.Parent != null && si.Parent.IsLoaded)) continue;
						if (loadedNodes.Any(ln => ln.Name == si.Name)) continue;
						AppendResult t;
						si.Query.Append<ItemType>(ref filtered, new bool?(QueryContext.Ascending), out t, out loaded);
						if (!loaded) return null;
					}
				}
				Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression par;
				if (linqFilter != null) par = linqFilter.Parameters[0]; else { if (defaultParameter == null) defaultParameter = Expression.Parameter(typeof(ItemType), "d"); par = defaultParameter; }
				BuildFilter(fsinfo, NameFilter, par, out filter, out predicate, out loaded);
				if (!loaded) return null;
				if (linqFilter != null)
				{
					if (filter != null)
					{
						filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, linqFilter.Body), par);
						Func<ItemType, bool> first = predicate;
						combined = o => first(o) && this.linqFilter2(o);
					}
					else
					{
						filter = linqFilter;
						predicate = linqFilter2;
					}
				}
				if (filter != null)
				{
					if (filtered is IQueryable<ItemType>)
						filtered = ((IQueryable<ItemType>)filtered).AsQueryable().Where(filter);
					else
						filtered = filtered.Where(combined != null ? combined : predicate);
				}
				return filtered;
			}
		}

		/// <summary>The filter root of the list's queries (QueryBase.CreateFilterExpression): the library file records' mapped columns.</summary>
		public class FileIdentityTarget : __1613773853
		{
			public FileIdentityTarget() : base(typeof(FileRecord23)) { }
		}

		public abstract partial class QueryBase<ItemType>
		{
			/// <summary>
			/// The record of Source with the given label that passes the query's filter, which AssignEntry and
			/// GetPageItem load a list item's entry by: the expression for a query source, the compiled
			/// predicate in memory (as FileListView3's queries find theirs).
			/// </summary>
			public override IFileEntry FindRecord(string label)
			{
				if (Source == null)
					return null;
				if (linqFilter == null)
					return Source.Where(d => d.Label == label).SingleOrDefault();
				if (Source is IQueryable<ItemType>)
					return Source.AsQueryable().Where(d => d.Label == label).Where(linqFilter).SingleOrDefault();
				return Source.Where(d => d.Label == label).Where(linqFilter2).SingleOrDefault();
			}
		}
	}
}
