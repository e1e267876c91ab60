/*
 * Declares FileListView17's dependency properties and routed commands, nested query classes, a
 * static item cache, and change handlers. QueryBase turns column names into string fragments for
 * record matching and clause building. OrderedFilter sorts a source by Label, runs column
 * appenders, then narrows the result with a combined predicate. GetItem and CreateItem fill the
 * static itemsByKey cache, which every FileListView17 instance shares and SetAutoSave empties. The
 * change handlers move themselves onto the dispatcher thread, then pass FileItem6 wrappers to
 * FileSystemSyncView.FolderEntryWriter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using FolderEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2;
	public partial class FileListView17 : DependencyObject, IPagedDocument
	{
		// Using a DependencyProperty as the backing store for SourcePath.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty SourcePathProperty =
		    DependencyProperty.Register("SourcePath", typeof(string), typeof(FileListView17), new UIPropertyMetadata(null));

		// Using a DependencyProperty as the backing store for Name.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty NameProperty =
		    DependencyProperty.Register("Name", typeof(string), typeof(FileListView17), new UIPropertyMetadata(null));

		// Using a DependencyProperty as the backing store for Title21.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty Title21Property =
		    DependencyProperty.Register("Title21", typeof(string), typeof(FileListView17), new UIPropertyMetadata(null));

		// Using a DependencyProperty as the backing store for PageCount.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty PageCountProperty =
		    DependencyProperty.Register("PageCount", typeof(int), typeof(FileListView17), new UIPropertyMetadata(0,
				(o, e) =>
				{
					(o as FileListView17).PageCount = (int)e.NewValue;
				}));

		// Using a DependencyProperty as the backing store for IsBusy.  This enables animation, styling, binding, etc...
		public static readonly DependencyProperty IsBusyProperty =
		    DependencyProperty.Register("IsBusy", typeof(bool), typeof(FileListView17), new UIPropertyMetadata(true));
		/// <summary>
		/// These static commands use FileListView17 as owner type, so one instance of each is
		/// shared by every view that binds them.
		/// </summary>
		public static readonly RoutedCommand SelectAllCommand = new RoutedCommand("SelectAllCommand", typeof(FileListView17));
		public static readonly RoutedCommand ClearSelectionCommand = new RoutedCommand("ClearSelectionCommand", typeof(FileListView17));
		public static readonly RoutedCommand MoveUpCommand = new RoutedCommand("MoveUpCommand", typeof(FileListView17));
		public static readonly RoutedCommand MoveDownCommand = new RoutedCommand("MoveDownCommand", typeof(FileListView17));
		public static readonly RoutedCommand RemoveCommand = new RoutedCommand("RemoveCommand", typeof(FileListView17));

		/// <summary>
		/// The name-based Match always reports a value and success and returns an empty fragment.
		/// Both node-based methods add one to counter and then pass the call on to the linked
		/// node's SortContext.
		/// </summary>
		public class PassThroughFilter : IFileQuery
		{
			public override string FilterKey
			{
				get
				{
					return "__1505500569";
				}
			}
			public override string FilterLabel
			{
				get
				{
					return "__1505500569";
				}
			}

			public override FilterExpression NewCollection()
			{
				return null;
			}

			/// <summary>
			/// The array is only stored here and passed on by Clone; no match method reads it.
			/// </summary>
			private FileNode[] nameFilters = null;
			public PassThroughFilter(FileNode[] filters)
			{
				nameFilters = filters;
			}

			public override IFileQuery Clone()
			{
				// The copy shares the same filter array reference and carries over ParameterExpr.
				return new FileListView17.PassThroughFilter(nameFilters) { ParameterExpr = ParameterExpr };
			}
			public override string Match(Data.FileSystemVShellDB.RecordBase item, string Name, ref int counter, ref bool joined, out bool hasValue, out bool success)
			{
				// Both flags are set before counter changes, so the caller always sees a
				// successful match with a value for any name, null included.
				success = true;
				hasValue = true;
				counter++;

				return "";
			}
			public override string Match(Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int counter, ref bool joined, out bool hasValue, out bool success)
			{
				// With counter at 3, this makes it 4 before the delegate adds its own steps.
				// node.LinkedNode and its SortContext must be non-null, or the call throws
				// NullReferenceException.
				counter++;

				return node.LinkedNode.SortContext.Match(item, node.LinkedNode, ref counter, ref joined, out hasValue, out success);
			}

			public override string BuildClause(Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int counter, ref bool joined, out bool hasValue, out bool success)
			{
				// Counts this step, then hands the Prefix flag through unchanged so the linked
				// node decides on qualification.
				counter++;
				return node.LinkedNode.SortContext.BuildClause(item, node.LinkedNode, Prefix, ref counter, ref joined, out hasValue, out success);
			}
		}

		/// <summary>
		/// Adds image-specific column names on top of FileListView10.FileQueryBase; any name not
		/// listed in the switches goes to the base implementation.
		/// </summary>
		public abstract class QueryBase<ItemType> : FileListView10.FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry
		{
			public override string FilterKey
			{
				get
				{
					return "__1505500569";
				}
			}
			public override string FilterLabel
			{
				get
				{
					return "__1505500569";
				}
			}

			public QueryBase()
				: base()
			{
			}

			/// <summary>
			/// New filter nodes for this query family are ImageFilterNode instances.
			/// </summary>
			public override FilterExpression CreateNode()
			{
				return new ImageFilterNode();
			}

			public override string Match(Data.FileSystemVShellDB.RecordBase item, string Name, ref int counter, ref bool joined, out bool hasValue, out bool success)
			{
				// These defaults hold for every case below unless a null image property clears
				// hasValue.
				hasValue = true;
				success = true;

				// The false argument is fixed here; BuildClause passes true only for a column that
				// references an index column.
				var Item = ResolveItem(item, false);

				switch (Name)
				{
					case "FileID":
						// FileID has no null check, so it always reports a value and returns the
						// qualified column fragment.
						joined = true;
						return "_2049591891." + Path + "__390303800";

					// Image file specific properties
					case "ImageTitle":
						joined = true;
						// Item must be a FileEntry9 here, because the as cast yields null for any
						// other type and the property access would then throw.
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageTitle == null)
						{
							// A null property sets hasValue to false and returns the literal
							// "null" instead of a column reference. joined and success stay true.
							// Every image case below follows this same pattern.
							hasValue = false;
							return "null";
						}
						// The fragment joins the fixed qualifier, the current Path and a
						// per-column suffix, in that order.
						return "_2049591891." + Path + "__1473732534";

					case "ImageSubject":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageSubject == null)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "__2032496829";

					case "ImageTakenOn":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageTakenOn == null)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "_1588596689";

					case "ImageRating":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageRating == null)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "_424662796";

					case "ImageUri":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageUri == null)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "__1287650592";

					case "ImageAuthor":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageAuthor == null)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "_1935100339";

					case "ImageComments":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageComments == null)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "_1999647381";

					case "ImageCopyright":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageCopyright == null)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "__766415880";

					case "ImageData":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageData == null)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "__2003418071";

					case "ImageHeight":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageHeight == null)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "__1567855178";

					case "ImageKeywords":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageKeywords == null)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "_1176270169";

					case "ImageWidth":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageWidth == null)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "_629840058";

					default:
						// The base call reassigns hasValue and success, so the defaults set above
						// do not carry over.
						return base.Match(item, Name, ref counter, ref joined, out hasValue, out success);
				}
			}
			/// <summary>
			/// Equivalent to BuildClause with Prefix set to true, so both Match overloads give
			/// qualified fragments.
			/// </summary>
			public override string Match(Data.FileSystemVShellDB.RecordBase item, FileNode column, ref int counter, ref bool joined, out bool hasValue, out bool success)
			{
				return BuildClause(item, column, true, ref counter, ref joined, out hasValue, out success);
			}
			public override string BuildClause(Data.FileSystemVShellDB.RecordBase item, FileNode column, bool Prefix, ref int counter, ref bool joined, out bool hasValue, out bool success)
			{
				// Same defaults as the name-based Match. Here the switch keys on column.Name
				// rather than a plain string.
				hasValue = true;
				success = true;

				// Resolution is index-aware only when the column refers to another column marked
				// IsIndex.
				var Item = ResolveItem(item, column.ReferencedColumn != null && column.ReferencedColumn.IsIndex);

				switch (column.Name)
				{
					case "FileID":
						joined = true;
						// Prefix decides only whether the fixed qualifier is prepended. Without
						// it, the fragment is just Path plus the column suffix.
						if (Prefix) return "_2049591891." + Path + "__390303800"; else
							return Path + "__390303800";

					// Image file specific properties
					case "ImageTitle":
						joined = true;
						// The null handling matches Match: a missing value returns "null" whatever
						// Prefix is.
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageTitle == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "__1473732534"; else
							return Path + "__1473732534";

					case "ImageSubject":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageSubject == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "__2032496829"; else
							return Path + "__2032496829";

					case "ImageTakenOn":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageTakenOn == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "_1588596689"; else
							return Path + "_1588596689";

					case "ImageRating":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageRating == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "_424662796"; else
							return Path + "_424662796";

					case "ImageUri":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageUri == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "__1287650592"; else
							return Path + "__1287650592";

					case "ImageAuthor":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageAuthor == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "_1935100339"; else
							return Path + "_1935100339";

					case "ImageComments":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageComments == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "_1999647381"; else
							return Path + "_1999647381";

					case "ImageCopyright":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageCopyright == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "__766415880"; else
							return Path + "__766415880";

					case "ImageData":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageData == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "__2003418071"; else
							return Path + "__2003418071";

					case "ImageHeight":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageHeight == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "__1567855178"; else
							return Path + "__1567855178";

					case "ImageKeywords":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageKeywords == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "_1176270169"; else
							return Path + "_1176270169";

					case "ImageWidth":
						joined = true;
						if ((Item as Data.FileSystemVShellDB.FileEntry9).ImageWidth == null)
						{
							hasValue = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "_629840058"; else
							return Path + "_629840058";

					default:
						// Unknown column names, Prefix included, go to FileQueryBase.
						return base.BuildClause(item, column, Prefix, ref counter, ref joined, out hasValue, out success);
				}
			}
		}

		/// <summary>
		/// Produces the item sequence. It sorts by Label, applies appenders, then filters.
		/// </summary>
		public class OrderedFilter<ItemType> : QueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Names of columns whose appenders run after sorting. A null or empty array skips that
			/// step.
			/// </summary>
			protected string[] columnNames = null;
			public OrderedFilter(string[] names)
			{
				columnNames = names;
			}

			/// <summary>
			/// The clone shares the same name array reference and ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new OrderedFilter<ItemType>(columnNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(Data.FileSystemVShellDB.IFileEntry root, out bool success)
			{
				// Stays true unless an appender or BuildPredicate reports a failure. In that case
				// Enumerate returns null.
				success = true;

				IEnumerable<ItemType> result = null;
				// Ascending order comes from QueryContext. A source that is IQueryable uses the
				// Queryable overloads, so the sort stays an expression tree for its provider; any
				// other source is sorted in memory.
				if (QueryContext.Ascending)
				{
					if (Source is IQueryable<ItemType>)
						result = ((IQueryable<ItemType>)(Source as IQueryable<ItemType>)).OrderBy(d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry9)).Label);
					else
						result = Source.OrderBy((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry9)).Label);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						result = ((IQueryable<ItemType>)(Source as IQueryable<ItemType>)).OrderByDescending(d => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry9)).Label);
					else
						result = Source.OrderByDescending((ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)(d as Data.FileSystemVShellDB.FileEntry9)).Label);
				}

				// Применим параметры заполнения, заданные через свойство LinkedNode данной ноды
				if (QueryContext.LinkedNode != null)
				{
					// The linked node's appender may replace result. On failure the method returns
					// null and success stays false.
					QueryContext.LinkedNode.ItemAppender.Apply(ref result, out success);
					if (!success) return null;
				}

				// Применим специальные свойства, определенные ключом columnNames
				if (columnNames != null && columnNames.Length > 0)
					foreach (var p in from d in QueryContext.Columns where columnNames.Contains(d.Name) select d)
					{
						// Пропускаем свойства индексов, т.к. основная колонка в запросе - индекс
						if (p.IsIndex || p.ReferencedColumn != null && p.ReferencedColumn.IsIndex) continue;

						// Set when the column is already an order column, so its appender is not
						// run a second time. For example, with columnNames {A, B} and B in
						// OrderColumns, only A's appender runs, provided A is not an index column.
						bool pas = false;
						foreach (var p2 in QueryContext.OrderColumns)
							if (p2.Name == p.Name)
							{
								pas = true;
								break;
							}

						if (!pas)
						{
							AppendResult appendResult;

							// Each qualifying column may replace result. A failure stops the loop
							// and returns null.
							p.ItemAppender.Append(ref result, QueryContext.Ascending, out appendResult, out success);
							if (!success) return null;
						}
					}

				System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				// Reuses FilterExpression's own parameter when there is one, so both lambda bodies
				// can be joined under a single parameter. Otherwise a parameter named d is created
				// once and cached in the parameter field.
				var filterParameter = (FilterExpression != null ? FilterExpression.Parameters[0] : (parameter ?? (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))));
				// Builds this filter's expression and matching delegate over the same parameter. A
				// failure here returns null.
				BuildPredicate(root, columnNames, filterParameter, out filterExpression, out predicate, out success);
				if (!success) return null;

				if (FilterExpression != null)
				{
					if (filterExpression != null)
					{
						// Both bodies are joined with AndAlso under the shared parameter for
						// queryable sources. The delegate pair is joined in the next line for
						// in-memory sources.
						filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), filterParameter);
						combinedPredicate = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						// When BuildPredicate yields no expression, the external filter is used
						// alone in both its expression and delegate forms.
						filterExpression = FilterExpression;
						predicate = FilterPredicate;
					}
				}

				// Filtering runs only when an expression exists after the merge above.
				if (filterExpression != null)
				{
					// Queryable results take the expression. In-memory results take
					// combinedPredicate when both filters exist, otherwise predicate.
					if (result is IQueryable<ItemType>)
						result = (result as IQueryable<ItemType>).Where(filterExpression);
					else
						result = result.Where(combinedPredicate ?? predicate);
				}

				return result;
			}
		}

		public partial class NameListFilter<ItemType> : QueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// The names this filter was built with; Clone passes the same array reference on.
			/// </summary>
			protected string[] FilterNames = null;
			public NameListFilter(string[] names)
			{
				FilterNames = names;
			}

			public override IQueryCopy Clone()
			{
				return new NameListFilter<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
		}

		private static FilterExpression activeSourceBacking = null;

		/// <summary>
		/// Static, so every FileListView17 instance shares one cache, keyed by the record's Label
		/// as a string.
		/// </summary>
		private static Dictionary<string, EncryptedItem> itemsByKey = new Dictionary<string, EncryptedItem>();
		/// <summary>
		/// The type checks run in order, and the first match decides the wrapper class. FileEntry15
		/// gives ExecutableItem, FileEntry3 gives ColumnEntry, and anything else gives
		/// EncryptedItem.
		/// </summary>
		public static EncryptedItem CreateItem(Data.FileSystemVShellDB.IFileEntry entry)
		{
			if (entry is Data.FileSystemVShellDB.FileEntry15) return new ExecutableItem(entry);
			else
				if (entry is Data.FileSystemVShellDB.FileEntry3) return new ColumnEntry(entry);
			// Тут временно для типа FileEntry9 пока не реализованы специализированные классы.
			else
				return new EncryptedItem(entry);
		}

		/// <summary>
		/// With no Lookup the item is left unchanged. If the key is not found, Entry keeps its old
		/// record, but Filter is still set to the lookup.
		/// </summary>
		public void FillItem(EncryptedItem item, string key)
		{
			var lookup = Lookup;
			if (lookup != null)
			{
				Data.FileSystemVShellDB.IFileEntry newItem = lookup.FindRecord(key);
				if (newItem != null) item.Entry = newItem;
				item.Filter = lookup;
			}
		}

		/// <summary>
		/// Returns null when there is no Lookup or the key finds no record. Otherwise it returns
		/// the cached wrapper for the record's Label, creating it on first use.
		/// </summary>
		public EncryptedItem GetItem(string key)
		{
			var lookup = Lookup;
			if (lookup == null) return null;

			Data.FileSystemVShellDB.IFileEntry newItem = lookup.FindRecord(key);
			if (newItem != null)
			{
				EncryptedItem cachedItem;
				// A cache hit reuses the existing wrapper and only swaps in the fresh record, so
				// callers holding that wrapper see the update.
				if (itemsByKey.TryGetValue(newItem.Label.ToString(), out cachedItem))
					cachedItem.Entry = newItem;
				else
				{
					cachedItem = CreateItem(newItem);
					// Add runs only after TryGetValue missed on the same key, so this path never
					// throws for a duplicate key.
					itemsByKey.Add(newItem.Label.ToString(), cachedItem);
				}

				// Filter is refreshed on every call, for new and cached wrappers alike.
				cachedItem.Filter = lookup;

				return cachedItem;
			}
			else return null;
		}

		public void SetAutoSave(bool value)
		{
			// Every call empties the shared cache, so later GetItem calls build fresh wrappers
			// through CreateItem.
			itemsByKey.Clear();
		}

		private void OnFilesChanged(Data.FileSystemVShellDB.RecordBase sender, List<Data.FileSystemVShellDB.FileEntry14> items, string tableName)
		{
			// Notifications for any other table name are ignored.
			if (tableName != "__492322991") return;
			// When called off the UI thread, the handler re-invokes itself synchronously through
			// the Dispatcher and returns, so the body below runs once, on the dispatcher thread.
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke((ListLoadedHandler<Data.FileSystemVShellDB.FileEntry14>)OnFilesChanged, new object[] { sender, items, tableName });
				return;
			}
			List<FileItem6> changedItems = new List<FileItem6>();
			foreach (var d in items)
			{
				// Each changed entry gets a new wrapper that is marked dirty. The global dirty
				// flag is also set, so at least one pending change is recorded.
				var nd = new FileItem6(d);
				nd.IsDirty = true;
				FileItem6.IsGlobalDirty = true;
				changedItems.Add(nd);
			}
			// The writer is called only when the batch is non-empty.
			if (changedItems.Count > 0) FileSystemSyncView.FolderEntryWriter.ApplyItemChanges(changedItems.ToArray());
		}
		private void OnFilesChangedByRef(Data.FileSystemVShellDB.RecordBase sender, ref List<Data.FileSystemVShellDB.FileEntry14> items, string tableName)
		{
			if (tableName != "__492322991")
			{
				return;
			}
		}

		private void OnFolderItemsChanged(Data.FileSystemVShellDB.RecordBase sender, List<FolderEntry> items, string tableName)
		{
			// Same table filter and thread marshalling as OnFilesChanged, but items are split by
			// IsPinned.
			if (tableName != "__492322991") return;
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke((ListLoadedHandler<FolderEntry>)OnFolderItemsChanged, new object[] { sender, items, tableName });
				return;
			}
			List<FileItem6> changedItems = new List<FileItem6>();
			// Unpinned items become new FileItem6 objects created with true and sent to AddItems.
			// For items {A unpinned, B pinned, C unpinned}, AddItems gets [A, C] and
			// ApplyItemChanges gets [B].
			foreach (var folder in from d in items where d.IsPinned == false select d)
			{
				var nd = FileItem6.Create(true);
				nd.Entry = folder;
				changedItems.Add(nd);
			}
			if (changedItems.Count > 0)
			{
				FileSystemSyncView.FolderEntryWriter.AddItems(changedItems.ToArray());
				// Clearing lets the same list collect the pinned batch without resending the added
				// items.
				changedItems.Clear();
			}
			foreach (var folder in from d in items where d.IsPinned select d)
			{
				// Pinned items are treated like file changes: wrapped, marked dirty and applied as
				// updates.
				var nd = new FileItem6(folder);
				nd.IsDirty = true;
				FileItem6.IsGlobalDirty = true;
				changedItems.Add(nd);
			}
			if (changedItems.Count > 0) FileSystemSyncView.FolderEntryWriter.ApplyItemChanges(changedItems.ToArray());
		}
	}
}
