/*
 * Builds the sorted and filtered item sequences behind the nested view classes of FileListView12.
 * Each Query runs one pipeline. It orders Source by one nullable property of FileEntry15,
 * ascending or descending per QueryContext._566407612. It lets QueryContext._909329986 rewrite the
 * sequence, then appends items from the FileNode entries of QueryContext._976691184 whose names
 * are listed and not excluded. Last, it applies a Where built from _147161953 and __1510851633. An
 * IQueryable Source is ordered and filtered with expression trees so its provider can translate
 * them; any other Source uses delegates. A step that reports ok false ends the query with null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	#region using directives
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.XPath;
	using System.Windows;
	using Data = GarreLix.FileSystem.Data;
	#endregion
	public partial class FileListView12 : DependencyObject, IPagedDocument {

		/// <summary>
		/// A sorted view of GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15 items.
		/// </summary>
		public partial class FlagSortedView<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry {
			// Its own order, first in a page's continuation: the root's IsSystem (_1349288798).
			protected override string[] SortFields { get { return new[] { "IsSystem" }; } }

			/// <summary>
			/// Returns a deferred sequence, or null with ok false when the hook, an Append or
			/// _147161953 fails. ok starts true, so a run with no failing step reports success. The
			/// entry argument is only passed on to _147161953.
			/// </summary>
			public override IEnumerable<ItemType> Query(Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
			{
				IEnumerable<ItemType> items = null;
				ok = true;
				// True orders ascending and false descending. In LINQ to Objects, bool? compares
				// null below false below true. So keys {true, null, false} come out null, false,
				// true ascending and true, false, null descending.
				if (QueryContext._566407612)
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> q = (Source as IQueryable<ItemType>).AsQueryable();
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// The tree mirrors the delegate branch: d is cast with TypeAs to
						// FileEntry15, and the property is reached through the IFileEntry getter
						// that reflection finds by name. If that getter is renamed, GetMethod
						// returns null and Expression.Property throws. The Func<ItemType, bool?>
						// type argument must match the property's type, or Expression.Lambda
						// throws.
						System.Linq.Expressions.MemberExpression ex = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(Data.FileSystemVShellDB.FileEntry15)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1349288798", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[0], null));
						items = q.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(ex, new System.Linq.Expressions.ParameterExpression[] {
							param}));
					}
					else items = Source.OrderBy(d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15))._1349288798);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> q = (Source as IQueryable<ItemType>).AsQueryable();
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression ex = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(Data.FileSystemVShellDB.FileEntry15)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1349288798", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[0], null));
						items = q.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(ex, new System.Linq.Expressions.ParameterExpression[] {
							param}));
					}
					else items = Source.OrderByDescending(d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15))._1349288798);
				}
				// When set, QueryContext._909329986 may replace the ordered sequence through the
				// ref argument before any names are appended. A failure there aborts the whole
				// query.
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632(ref items, out ok);
					if (!ok) return null;
				}
				// With a null or empty FileNames array, no FileNode entries are appended and the
				// ordered sequence goes straight to filtering.
				if ((FileNames != null) && (FileNames.Length > 0))
				{
					FileNode[] links = QueryContext._976691184;
					// Matching is by exact Name. The Where is lazy, so FileNames is read as the
					// loop below runs. Nodes are visited in the order of QueryContext._976691184,
					// not of FileNames.
					IEnumerable<FileNode> adds = links.Where(d => FileNames.Contains(d.Name));
					FileNode[] removed = QueryContext.__1125584296;
					foreach (FileNode add_link in adds) {
						// A node is skipped when its own _213761316 is true, or when its
						// _426120368 is set and that node's _213761316 is true. Only an exact true
						// value skips.
						if ((add_link._213761316 == true) || ((add_link._426120368 != null) && (add_link._426120368._213761316 == true))) continue;
						bool has = false;
						// A node whose Name also appears in QueryContext.__1125584296 is left out.
						// The loop stops at the first equal name, so duplicate names there change
						// nothing.
						foreach (FileNode r in removed)
						{
							if (r.Name == add_link.Name)
							{
								has = true;
								break;
							}
						}
						if (!has)
						{
							// Append gets the current sequence by reference and the same ascending
							// flag used for ordering. Each accepted node can therefore extend or
							// replace items in turn, building on what earlier nodes produced.
							add_link._377027632.Append(ref items, QueryContext._566407612, out AppendResult appendResult, out ok);
							if (!ok) return null;
						}
					}
				} 

				System.Linq.Expressions.Expression<Func<ItemType, bool>> wh = null;
				System.Func<ItemType, bool> dlg = null;
				// The filter parameter must be the very ParameterExpression inside __1510851633,
				// because AndAlso below merges both bodies under one lambda. A fresh parameter
				// would leave that body's references unbound. With no __1510851633, one parameter
				// is created once and cached in _1860837233 for later calls.
				System.Linq.Expressions.ParameterExpression param2 = (__1510851633 != null) ? __1510851633.Parameters[0] : (_1860837233 ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				System.Func<ItemType, bool> func;
				// _147161953 yields an expression filter and a matching delegate, both built on
				// param2. When wh comes back null and __1510851633 is null too, no Where is
				// applied.
				_147161953(entry, FileNames, param2, out wh, out func, out ok);
				if (!ok) return null;
				if (__1510851633 != null)
				{
					if (wh != null)
					{
						// AndAlso short-circuits, so the body of __1510851633 is evaluated only
						// for items that already pass wh.
						System.Linq.Expressions.BinaryExpression and_th = System.Linq.Expressions.Expression.AndAlso(wh.Body, __1510851633.Body);
						wh = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(and_th, new System.Linq.Expressions.ParameterExpression[] { param2 });
						if (dlg == null)
						{
							// This delegate mirrors the combined expression for sources that are
							// not IQueryable, in the same order: func first, then __1488656347.
							dlg = d => func(d) && __1488656347(d);
						}
					}
					else
					{
						// With no filter from _147161953, __1510851633 and its delegate
						// __1488656347 are used as they are. Results therefore agree across source
						// kinds only if the two describe the same condition.
						wh = __1510851633;
						func = __1488656347;
					}
				}
				if (wh != null)
				{
					// The test is on the current items, not Source, since the hook or an Append
					// may have swapped the sequence through the ref argument. A queryable sequence
					// gets the expression; any other gets the delegate.
					if (items is IQueryable<ItemType>) items = (items as IQueryable<ItemType>).AsQueryable().Where(wh);
					else items = items.Where(dlg ?? func);
				}
				// Nothing is enumerated here; the OrderBy and Where steps run only when the caller
				// enumerates the result.
				return items;
			}
			
		}

		/// <summary>
		/// A sorted view of GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15 items.
		/// </summary>
		public class StatusSortedView<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry {
			// Its own order, first in a page's continuation: the root's IsTemporary (_1614066864).
			protected override string[] SortFields { get { return new[] { "IsTemporary" }; } }

			/// <summary>
			/// Names selecting which FileNode entries of QueryContext._976691184 are appended. A
			/// null or empty array disables appending.
			/// </summary>
			protected string[] FilterNames = null;
			
			/// <summary>
			/// Keeps the caller's array itself, so later changes to its elements show up in later
			/// queries.
			/// </summary>
			public StatusSortedView(string[] names) {
				FilterNames = names;
			}

			public override IQueryCopy Clone()
			{
				// The copy shares the same FilterNames array and ParameterExpr with this instance.
				return new FileListView12.StatusSortedView<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
			public override IEnumerable<ItemType> Query(Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
			{
				IEnumerable<ItemType> items = null;
				ok = true;
				// Same ascending or descending choice and null-first ordering as
				// FlagSortedView.Query, keyed on _1614066864.
				if (QueryContext._566407612)
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> q = (Source as IQueryable<ItemType>).AsQueryable();
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression ex = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(Data.FileSystemVShellDB.FileEntry15)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1614066864", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[0], null));
						items = q.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(ex, new System.Linq.Expressions.ParameterExpression[] {
							param}));
					}
					else items = Source.OrderBy(d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15))._1614066864);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> q = (Source as IQueryable<ItemType>).AsQueryable();
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression ex = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(Data.FileSystemVShellDB.FileEntry15)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1614066864", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[0], null));
						items = q.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(ex, new System.Linq.Expressions.ParameterExpression[] {
							param}));
					}
					else items = Source.OrderByDescending(d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15))._1614066864);
				}
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632(ref items, out ok);
					if (!ok) return null;
				}
				// From here the pipeline matches the FlagSortedView one, using FilterNames in
				// place of FileNames.
				if ((FilterNames != null) && (FilterNames.Length > 0))
				{
					FileNode[] links = QueryContext._976691184;
					IEnumerable<FileNode> adds = links.Where(d => FilterNames.Contains(d.Name));
					FileNode[] removed = QueryContext.__1125584296;
					foreach (FileNode add_link in adds) {
						if ((add_link._213761316 == true) || ((add_link._426120368 != null) && (add_link._426120368._213761316 == true))) continue;
						bool has = false;
						foreach (FileNode r in removed)
						{
							if (r.Name == add_link.Name)
							{
								has = true;
								break;
							}
						}
						if (!has)
						{
							add_link._377027632.Append(ref items, QueryContext._566407612, out AppendResult appendResult, out ok);
							if (!ok) return null;
						}
					}
				} 

				System.Linq.Expressions.Expression<Func<ItemType, bool>> wh = null;
				System.Func<ItemType, bool> dlg = null;
				System.Linq.Expressions.ParameterExpression param2 = (__1510851633 != null) ? __1510851633.Parameters[0] : (_1860837233 ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				System.Func<ItemType, bool> func;
				// FilterNames is passed through, so the array that chose the appended nodes also
				// reaches the filter builder.
				_147161953(entry, FilterNames, param2, out wh, out func, out ok);
				if (!ok) return null;
				if (__1510851633 != null)
				{
					if (wh != null)
					{
						System.Linq.Expressions.BinaryExpression and_th = System.Linq.Expressions.Expression.AndAlso(wh.Body, __1510851633.Body);
						wh = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(and_th, new System.Linq.Expressions.ParameterExpression[] { param2 });
						if (dlg == null)
						{
							dlg = d => func(d) && __1488656347(d);
						}
					}
					else
					{
						wh = __1510851633;
						func = __1488656347;
					}
				}
				if (wh != null)
				{
					if (items is IQueryable<ItemType>) items = (items as IQueryable<ItemType>).AsQueryable().Where(wh);
					else items = items.Where(dlg ?? func);
				}
				return items;
			}
			
		}

		/// <summary>
		/// A date sorted view of GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15 items.
		/// </summary>
		public class DateSortedView<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry {
			// Its own order, first in a page's continuation: the root's LastAccess (__2089201813).
			protected override string[] SortFields { get { return new[] { "LastAccess" }; } }

			/// <summary>
			/// Names used both to pick appended FileNode entries and as input to _147161953. A null
			/// or empty array skips the append step.
			/// </summary>
			protected string[] FilterNames = null;
			
			/// <summary>
			/// Stores the array reference. A null array is allowed and just disables appending.
			/// </summary>
			public DateSortedView(string[] names) {
				FilterNames = names;
			}

			public override IQueryCopy Clone()
			{
				// The original and the copy share FilterNames and ParameterExpr, so both see the
				// same names array.
				return new FileListView12.DateSortedView<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
			public override IEnumerable<ItemType> Query(Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
			{
				IEnumerable<ItemType> items = null;
				ok = true;
				// Orders by the DateTime? key __2089201813. In LINQ to Objects a null date sorts
				// before every value. For {t2, null, t1} with t1 earlier than t2, ascending gives
				// null, t1, t2 and descending gives t2, t1, null.
				if (QueryContext._566407612)
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> q = (Source as IQueryable<ItemType>).AsQueryable();
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression ex = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(Data.FileSystemVShellDB.FileEntry15)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get___2089201813", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[0], null));
						// The lambda's result type here is DateTime? to match this getter. A
						// mismatch with the property type makes Expression.Lambda throw.
						items = q.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, DateTime?>>(ex, new System.Linq.Expressions.ParameterExpression[] {
							param}));
					}
					else items = Source.OrderBy(d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).__2089201813);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> q = (Source as IQueryable<ItemType>).AsQueryable();
						System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression ex = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(Data.FileSystemVShellDB.FileEntry15)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get___2089201813", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[0], null));
						items = q.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, DateTime?>>(ex, new System.Linq.Expressions.ParameterExpression[] {
							param}));
					}
					else items = Source.OrderByDescending(d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry15)).__2089201813);
				}
				// As in the other views, a failure from the hook ends the query with null before
				// any names are appended.
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632(ref items, out ok);
					if (!ok) return null;
				}
				if ((FilterNames != null) && (FilterNames.Length > 0))
				{
					FileNode[] links = QueryContext._976691184;
					IEnumerable<FileNode> adds = links.Where(d => FilterNames.Contains(d.Name));
					FileNode[] removed = QueryContext.__1125584296;
					foreach (FileNode add_link in adds) {
						// Same skip rule on _213761316 and _426120368 as in the other views.
						if ((add_link._213761316 == true) || ((add_link._426120368 != null) && (add_link._426120368._213761316 == true))) continue;
						bool has = false;
						foreach (FileNode r in removed)
						{
							if (r.Name == add_link.Name)
							{
								has = true;
								break;
							}
						}
						if (!has)
						{
							add_link._377027632.Append(ref items, QueryContext._566407612, out AppendResult appendResult, out ok);
							if (!ok) return null;
						}
					}
				} 

				System.Linq.Expressions.Expression<Func<ItemType, bool>> wh = null;
				System.Func<ItemType, bool> dlg = null;
				System.Linq.Expressions.ParameterExpression param2 = (__1510851633 != null) ? __1510851633.Parameters[0] : (_1860837233 ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
				System.Func<ItemType, bool> func;
				// A failure while building the filter returns null even though ordering and
				// appends already succeeded.
				_147161953(entry, FilterNames, param2, out wh, out func, out ok);
				if (!ok) return null;
				if (__1510851633 != null)
				{
					if (wh != null)
					{
						System.Linq.Expressions.BinaryExpression and_th = System.Linq.Expressions.Expression.AndAlso(wh.Body, __1510851633.Body);
						wh = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(and_th, new System.Linq.Expressions.ParameterExpression[] { param2 });
						if (dlg == null)
						{
							dlg = d => func(d) && __1488656347(d);
						}
					}
					else
					{
						wh = __1510851633;
						func = __1488656347;
					}
				}
				if (wh != null)
				{
					// Same queryable-or-delegate choice as above; the result stays lazy.
					if (items is IQueryable<ItemType>) items = (items as IQueryable<ItemType>).AsQueryable().Where(wh);
					else items = items.Where(dlg ?? func);
				}
				return items;
			}
			
		}

		/// <summary>
		/// A size sorted view of GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15 items.
		/// </summary>
		public partial class SizeSortQuery<ItemType> : GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry {

			/// <summary>
			/// Name array kept by reference and handed on unchanged by Clone; null is allowed.
			/// </summary>
			protected string[] FilterNames = null;
			
			public SizeSortQuery(string[] names) {
				FilterNames = names;
			}

			public override IQueryCopy Clone()
			{
				// Clone passes the same array and ParameterExpr, so the original and the copy
				// share them.
				return new FileListView12.SizeSortQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
			
		}
		
	} // FileListView12
} // GarreLix.FileSystem.UI.FileSystemVShellDB
