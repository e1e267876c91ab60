/*
 * Receives loaded record lists for named sets and passes them to the sync view's writers. Each
 * handler first moves itself onto the dispatcher thread. It then sends unpinned records as new
 * items and pinned records as changed items. The nested query types turn filter trees and member
 * names into text and compiled LINQ predicates. CompositeFilter hands member formatting down to
 * each node's inner query. EntitySource builds, combines and caches filter lambdas for its Source,
 * and keeps pendingFilter, appliedFilter, FilterExpression, FilterPredicate and FilterText in
 * step.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Xml.XPath;
using System.Reflection;
using System.Globalization;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using DataItem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7;
	public partial class DataSourceView : DependencyObject, IPagedDocument
	{
		#region Public Fields
		public static readonly DependencyProperty PrefixProperty =
		   DependencyProperty.Register("Prefix", typeof(string), typeof(DataSourceView), new UIPropertyMetadata(null));
		public static readonly DependencyProperty NameProperty =
		   DependencyProperty.Register("Name", typeof(string), typeof(DataSourceView), new UIPropertyMetadata(null));
		public static readonly DependencyProperty UrlProperty =
		   DependencyProperty.Register("Url", typeof(string), typeof(DataSourceView), new UIPropertyMetadata(null));
		/// <summary>
		/// The change callback copies each new value into the instance's PageCount member, so
		/// writes made through the dependency property also reach that member.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty =
		   DependencyProperty.Register("PageCount", typeof(int), typeof(DataSourceView), new UIPropertyMetadata(0, (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
		   {
			   (o as DataSourceView).PageCount = (int)e.NewValue;
		   }));
		/// <summary>
		/// Defaults to true, unlike the other properties here, which default to null or 0.
		/// </summary>
		public static readonly DependencyProperty DescendingProperty =
		   DependencyProperty.Register("Descending", typeof(bool), typeof(DataSourceView), new UIPropertyMetadata(true));
		/// <summary>
		/// Five routed commands owned by DataSourceView, each identified by the string passed here;
		/// handlers and bindings must use these static instances.
		/// </summary>
		public static readonly RoutedCommand ViewCommandA = new RoutedCommand("__1525976745", typeof(DataSourceView));
		public static readonly RoutedCommand ViewCommandB = new RoutedCommand("__322813668", typeof(DataSourceView));
		public static readonly RoutedCommand ViewCommandC = new RoutedCommand("_1273374442", typeof(DataSourceView));
		public static readonly RoutedCommand ViewCommandD = new RoutedCommand("__1627662700", typeof(DataSourceView));
		public static readonly RoutedCommand ViewCommandE = new RoutedCommand("_163136395", typeof(DataSourceView));
		#endregion //Public Fields
		#region fields
		/// <summary>
		/// These are static, so one root filter and one index are shared by every DataSourceView
		/// instance.
		/// </summary>
		private static FilterExpression currentRoot = null;
		private static Dictionary<string, FileItem12> itemIndex = new Dictionary<string, FileItem12>();
		#endregion //fields
		/// <summary>
		/// Loaders can raise this for any set, so everything except the one set name checked below
		/// is ignored.
		/// </summary>
		private void OnDirectoryRecordsLoaded(RecordBase sender, List<DirectoryRecord> items, string setName)
		{
			if (setName != "__1465997938") return;
			// When raised off the UI thread, the handler calls itself again synchronously through
			// Dispatcher.Invoke with the same arguments; that second call passes CheckAccess and
			// does the work.
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new ListLoadedHandler<DirectoryRecord>(OnDirectoryRecordsLoaded), sender, items, setName);
			}
			else
			{
				// Unpinned records become freshly created entries and go to AddItems. Pinned
				// records are wrapped through the FileRecord10 constructor, flagged as changed and
				// go to UpdateItems. All adds are sent before any updates.
				List<FileEntry6> entries = new List<FileEntry6>();
				foreach (DirectoryRecord record in (from d in items where !((RecordBase)d).IsPinned select d))
				{
					FileEntry6 entry = FileEntry6.Create(true);
					entry.Data = record;
					entries.Add(entry);
				}
				if (entries.Count > 0)
				{
					FileSystemSyncView.TagRecordWriter.AddItems(entries.ToArray());
					// The list is cleared so the same list can carry the update batch without
					// resending the entries just added.
					entries.Clear();
				}
				foreach (DirectoryRecord record in (from d in items where ((RecordBase)d).IsPinned select d))
				{
					FileEntry6 entry = new FileEntry6((FileRecord10)record);
					entry.IsEntityChanged = true;
					// The static flag is set for the whole entry type, not just this entry, as
					// soon as any pinned record is seen.
					FileEntry6.EntitiesChanged = true;
					entries.Add(entry);
				}
				if (entries.Count > 0) 
					FileSystemSyncView.TagRecordWriter.UpdateItems(entries.ToArray());
			}
		}
		/// <summary>
		/// Every FileChange is treated as an existing entity here: nothing is added, each one is
		/// wrapped, flagged as changed and sent as an update.
		/// </summary>
		private void OnChangesLoaded(RecordBase sender, List<FileChange> items, string setName)
		{
			if (setName != "_303028443") return;
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new ListLoadedHandler<FileChange>(OnChangesLoaded), sender, items, setName);
			}
			else
			{
				List<FileChangeNotice> notices = new List<FileChangeNotice>();
				foreach (FileChange change in items)
				{
					FileChangeNotice notice = new FileChangeNotice(change);
					notice.IsEntityChanged = true;
					FileChangeNotice.EntitiesChanged = true;
					notices.Add(notice);
				}
				if (notices.Count > 0) 
					FileSystemSyncView.ChangeWriter.UpdateItems(notices.ToArray());
			}
		}


		private void OnChangesLoading(RecordBase sender, ref List<FileChange> items, string setName)
		{
			if (setName != "_303028443")
			{
			}

		}

		/// <summary>
		/// This handler uses the same set name as OnChangesLoaded, so both FileChange and
		/// FileItemChange lists for that set end up at ChangeWriter. This one splits its items into
		/// adds and updates by IsPinned.
		/// </summary>
		private void OnItemChangesLoaded(RecordBase sender, List<FileItemChange> items, string setName)
		{
			if (setName != "_303028443") return;
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new ListLoadedHandler<FileItemChange>(OnItemChangesLoaded), sender, items, setName);
			}
			else
			{
				List<FileChangeNotice> notices = new List<FileChangeNotice>();
				foreach (FileItemChange change in (from d in items where !((RecordBase)d).IsPinned select d))
				{
					FileChangeNotice notice = FileChangeNotice.Create(true);
					notice.Data = change;
					notices.Add(notice);
				}
				if (notices.Count > 0)
				{
					FileSystemSyncView.ChangeWriter.AddItems(notices.ToArray());
					notices.Clear();
				}
				// The second pass runs over the same items; because IsPinned is a bool, each
				// change falls into exactly one of the two passes.
				foreach (FileItemChange change in (from d in items where ((RecordBase)d).IsPinned select d))
				{
					FileChangeNotice notice = new FileChangeNotice((FileChangeSource)change);
					notice.IsEntityChanged = true;
					FileChangeNotice.EntitiesChanged = true;
					notices.Add(notice);
				}
				if (notices.Count > 0) 
					FileSystemSyncView.ChangeWriter.UpdateItems(notices.ToArray());
			}
		}

		/// <summary>
		/// Works the same way as OnChangesLoaded, but only for its own set name.
		/// </summary>
		private void OnSourceChangesLoaded(RecordBase sender, List<FileChange> items, string setName)
		{
			if (setName != "__216502810") return;
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new ListLoadedHandler<FileChange>(OnSourceChangesLoaded), sender, items, setName);
			}
			else
			{
				List<FileChangeNotice> notices = new List<FileChangeNotice>();
				foreach (FileChange change in items)
				{
					FileChangeNotice notice = new FileChangeNotice(change);
					notice.IsEntityChanged = true;
					FileChangeNotice.EntitiesChanged = true;
					notices.Add(notice);
				}
				if (notices.Count > 0) 
					FileSystemSyncView.ChangeWriter.UpdateItems(notices.ToArray());
			}
		}
		

		private void OnSourceChangesLoading(RecordBase sender, ref List<FileChange> items, string setName)
		{
			if (setName != "__216502810")
			{
			}
		}
		

		/// <summary>
		/// Mirrors OnItemChangesLoaded for the other set name: unpinned items are added first, then
		/// pinned items are sent as updates.
		/// </summary>
		private void OnSourceItemChangesLoaded(RecordBase sender, List<FileItemChange> items, string setName)
		{
			if (setName != "__216502810") return;
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(new ListLoadedHandler<FileItemChange>(OnSourceItemChangesLoaded), sender, items, setName);
			}
			else
			{
				List<FileChangeNotice> notices = new List<FileChangeNotice>();
				foreach (FileItemChange change in (from d in items where !((RecordBase)d).IsPinned select d))
				{
					FileChangeNotice notice = FileChangeNotice.Create(true);
					notice.Data = change;
					notices.Add(notice);
				}
				if (notices.Count > 0)
				{
					FileSystemSyncView.ChangeWriter.AddItems(notices.ToArray());
					notices.Clear();
				}
				foreach (FileItemChange change in (from d in items where ((RecordBase)d).IsPinned select d))
				{
					FileChangeNotice notice = new FileChangeNotice((FileChangeSource)change);
					notice.IsEntityChanged = true;
					FileChangeNotice.EntitiesChanged = true;
					notices.Add(notice);
				}
				if (notices.Count > 0) 
					FileSystemSyncView.ChangeWriter.UpdateItems(notices.ToArray());
			}
		}
		

		/// <summary>
		/// Both name overrides return the same string, so every derived source reports one set name
		/// and one type name.
		/// </summary>
		public abstract class DataSourceBase : IQueryCopy
		{
			public abstract DataItem FindByKey(string Label);
			public override string EntitySetName
			{
				get
				{
					return "_43411050";
				}
			}
			public override string EntityTypeName
			{
				get
				{
					return "_43411050";
				}
			}
		}


		/// <summary>
		/// Keeps the selected nodes and delegates member formatting to each node's inner query.
		/// CreateExpression returns null, so this type never supplies a root of its own for
		/// parsing.
		/// </summary>
		public class CompositeFilter : IQueryCopy
		{
			public override string EntitySetName
			{
				get
				{
					return "_43411050";
				}
			}
			public override string EntityTypeName
			{
				get
				{
					return "_43411050";
				}
			}
			public override FilterExpression CreateExpression()
			{
				return null;
			}
			private FileNode[] selectedNames = null;
			public CompositeFilter(FileNode[] names)
			{
				selectedNames = names;
			}
			/// <summary>
			/// The clone shares the same selectedNames array reference and copies ParameterExpr.
			/// </summary>
			public override IQueryCopy CloneWithState()
			{ // clone
				return new CompositeFilter(selectedNames) { ParameterExpr = ParameterExpr };
			}
			/// <summary>
			/// The by-name overload always succeeds with an empty string, marks the result as a
			/// reference, and leaves found untouched.
			/// </summary>
			public override string FormatMember(RecordBase item, string Name, ref int counter, ref bool found, out bool isReference, out bool success)
			{
				success = true;
				isReference = true;
				counter += 1;
				return "";
			}
			public override string FormatMember(RecordBase item, FileNode node, ref int counter, ref bool found, out bool isReference, out bool success)
			{
				// Each composite level adds one to counter before delegating. For example, a node
				// whose inner query is an EntitySource goes from 0 to 1, because EntitySource does
				// not change counter.
				counter += 1;
				return node.Inner.Query.FormatMember(item, node.Inner, ref counter, ref found, out isReference, out success);
			}
			public override string FormatMember(RecordBase item, FileNode node, bool Prefix, ref int counter, ref bool found, out bool isReference, out bool success)
			{
				counter += 1;
				return node.Inner.Query.FormatMember(item, node.Inner, Prefix, ref counter, ref found, out isReference, out success);
			}
		}

		public abstract partial class EntitySource<ItemType> : DataSourceBase where ItemType : DataItem
		{
			/// <summary>
			/// CanModify is true only when this is an IQueryable or a List of ItemType.
			/// </summary>
			public IEnumerable<ItemType> Source = null;
			protected ParameterExpression parameter = null;
			/// <summary>
			/// SetSource writes pendingFilter first and appliedFilter last; once it returns, the
			/// two hold the same filter.
			/// </summary>
			protected FilterExpression pendingFilter = null;
			protected FilterExpression appliedFilter = null;
			protected Expression<Func<ItemType, bool>> FilterExpression = null;
			/// <summary>
			/// Always assigned together with FilterExpression, and null exactly when that
			/// expression is null.
			/// </summary>
			protected Func<ItemType, bool> FilterPredicate = null;
			/// <summary>
			/// Filled from the text that filter.ToExpression produces, or read back from the cache.
			/// </summary>
			public string FilterText = "";
			public EntitySource()
			{
			}
			public bool CanModify
			{
				get
				{
					return Source is IQueryable<ItemType> || Source is List<ItemType>;
				}
			}
			/// <summary>
			/// BuildKeyFilter uses the returned object as the parse root and requires the parser to
			/// hand back that same instance.
			/// </summary>
			public override FilterExpression CreateExpression()
			{
				return new EntityFilterExpression();
			}
			public abstract IEnumerable<ItemType> QueryRecords(DataItem entity, out bool success);
			/// <summary>
			/// With a null entity, success is true and both outputs are null. If parsing does not
			/// return the root itself, the outputs also stay null while success stays true.
			/// </summary>
			protected virtual void BuildKeyFilter(DataItem entity, string[] Keys, ParameterExpression param, out Expression<Func<ItemType, bool>> lambda, out Func<ItemType, bool> predicate, out bool success)
			{
				success = true;
				lambda = null;
				predicate = null;
				if (entity != null)
				{
					string keyText = GetKeyExpression(entity, Keys, out success);
					if (!success) return;
					// The key joins the entity label and the key text; a label "A" with key text
					// "x=1" gives "A_(x=1)".
					string cacheKey = entity.Label + "_(" + keyText + ")";
					ArrayList cached = null;
					// The entry is rebuilt when it is missing or was compiled against a different
					// ParameterExpression instance. The comparison is by reference, so the cached
					// lambda always matches the caller's parameter.
					if (!CacheByName.TryGetValue(cacheKey, out cached) || cached[2] as ParameterExpression != param)
					{
						FilterExpression root = CreateExpression();
						FilterExpression parsed = ParseExpression(root, keyText);
						if (parsed != null && root == parsed)
						{
							ConstantExpression constant = Expression.Constant(entity);
							string text;
							Expression body = parsed.ToExpression(param, constant, false, out text);
							lambda = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { param });
							// Compiled once per cache entry; the slots hold lambda, predicate and
							// parameter in that order.
							predicate = lambda.Compile();
							if (cached == null)
							{
								cached = new ArrayList();
								cached.Add(lambda);
								cached.Add(predicate);
								cached.Add(param);
								CacheByName.Add(cacheKey, cached);
							}
							else
							{
								// A stale entry is updated in place, because calling
								// Dictionary.Add again with an existing key would throw.
								cached[0] = lambda;
								cached[1] = predicate;
								cached[2] = param;
							}
						}
					}
					else
					{
						lambda = cached[0] as Expression<Func<ItemType, bool>>;
						predicate = cached[1] as Func<ItemType, bool>;
					}
				}
			}
			/// <summary>
			/// Maps known member names to path text: a fixed root identifier, then this source's
			/// Path, then the stored member name. It returns the literal "null" when the record's
			/// value is null. Unknown names return an empty string with success false, and counter
			/// is never changed here.
			/// </summary>
			public override string FormatMember(RecordBase item, string Name, ref int counter, ref bool found, out bool isReference, out bool success)
			{
				isReference = true;
				success = true;
				// Passing false makes ResolveItem walk the whole Path from item.
				ItemType record = ResolveItem(item, false);
				string result;
				switch (Name)
				{
					case "FileID":
					{
						found = true;
						return "_2049591891." + Path + "Label";
					}
					case "AddDate":
					{
						isReference = false;
						found = true;
						if (record.AddDate == null)
						{
							isReference = false;
							return "null";
						}
						else
						{
							// AddDate is written as a literal timestamp in invariant culture with
							// millisecond precision and a " Utc" suffix, not as a reference.
							return record.AddDate.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " Utc";
						}
					}
					case "BaseUrl":
					{
						found = true;
						if (record._2049225517 == null)
						{
							isReference = false;
							return "null";
						}
						else
						{
							return "_2049591891." + Path + "_2049225517";
						}
					}
					case "ContentUrl":
					{
						found = true;
						if (record._922657072 == null)
						{
							isReference = false;
							return "null";
						}
						else
						{
							return "_2049591891." + Path + "_922657072";
						}
					}
					case "IconUrl":
					{
						found = true;
						if (record.__2110921807 == null)
						{
							isReference = false;
							return "null";
						}
						else
						{
							return "_2049591891." + Path + "__2110921807";
						}
					}
					case "LinkTitle":
					{
						found = true;
						if (record._739430690 == null)
						{
							isReference = false;
							return "null";
						}
						else
						{
							return "_2049591891." + Path + "_739430690";
						}
					}
					default:
					{
						success = false;
						result = "";
						break;
					}
				}
				return result;
			}
			/// <summary>
			/// This overload always prefixes with the root identifier.
			/// </summary>
			public override string FormatMember(RecordBase item, FileNode node, ref int counter, ref bool found, out bool isReference, out bool success)
			{
				return FormatMember(item, node, true, ref counter, ref found, out isReference, out success);
			}
			public override string FormatMember(RecordBase item, FileNode node, bool Prefix, ref int counter, ref bool found, out bool isReference, out bool success)
			{
				isReference = true;
				success = true;
				// When the node's relation is marked last, only the final Path segment is read
				// from item; with no relation, the whole path is walked.
				ItemType record = ResolveItem(item, node.Relation != null ? node.Relation.IsLast : false);
				string result;
				switch (node.Name)
				{
					case "FileID":
					{
						found = true;
						// With Prefix false the root identifier is dropped and only Path and the
						// member name remain.
						return Prefix ? "_2049591891." + Path + "Label" : Path + "Label";
					}
					case "AddDate":
					{
						isReference = false;
						found = true;
						if (record.AddDate == null)
						{
							isReference = false;
							return "null";
						}
						else
						{
							return record.AddDate.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " Utc";
						}
					}
					case "BaseUrl":
					{
						found = true;
						if (record._2049225517 == null)
						{
							isReference = false;
							return "null";
						}
						else
						{
							return Prefix ? "_2049591891." + Path + "_2049225517" : Path + "_2049225517";
						}
					}
					case "ContentUrl":
					{
						found = true;
						if (record._922657072 == null)
						{
							isReference = false;
							return "null";
						}
						else
						{
							return Prefix ? "_2049591891." + Path + "_922657072" : Path + "_922657072";
						}
					}
					case "IconUrl":
					{
						found = true;
						if (record.__2110921807 == null)
						{
							isReference = false;
							return "null";
						}
						else
						{
							return Prefix ? "_2049591891." + Path + "__2110921807" : Path + "__2110921807";
						}
					}
					case "LinkTitle":
					{
						found = true;
						if (record._739430690 == null)
						{
							isReference = false;
							return "null";
						}
						else
						{
							return Prefix ? "_2049591891." + Path + "_739430690" : Path + "_739430690";
						}
					}
					default:
					{
						success = false;
						result = "";
						break;
					}
				}
				return result;
			}
			/// <summary>
			/// A blank Path returns item itself. Otherwise trailing dots are trimmed and the path
			/// is split, so "Folder.Owner." gives Folder and Owner. With last false, Folder is read
			/// and then Owner is read from it; with last true, Owner is read straight from item. A
			/// result that is not an ItemType comes back as null.
			/// </summary>
			protected ItemType ResolveItem(RecordBase item, bool last)
			{
				if (Path.Trim() == "") return item as ItemType;
				string[] parts = Path.TrimEnd(new char[] { '.' }).Split(new char[] { '.' });
				object current = item;
				if (last)
				{
					PropertyInfo property = current.GetType().GetProperty(parts[parts.Length - 1]);
					current = property.GetValue(current, null);
				}
				else
				{
					for (int index = 0; index < parts.Length; index++)
					{
						PropertyInfo property = current.GetType().GetProperty(parts[index]);
						current = property.GetValue(current, null);
					}
				}
				return current as ItemType;
			}
			public void SetSource(FilterExpression filter)
			{
				SetSource(filter, false);
			}
			/// <summary>
			/// A null filter is stored under emptyKey, because Dictionary does not accept null
			/// keys. Passing refresh rebuilds the entry even when one is already cached.
			/// </summary>
			public void SetSource(FilterExpression filter, bool refresh)
			{
				pendingFilter = filter;
				ArrayList cached;
				FilterExpression key = filter != null ? filter : emptyKey;
				if (refresh || !CacheByKey.TryGetValue(key, out cached))
				{
					cached = new ArrayList();
					Expression<Func<ItemType, bool>> lambda;
					if (filter != null)
					{
						// Reusing the cached expression's parameter lets this filter's body be
						// combined with that expression's body in one lambda.
						ParameterExpression param = CachedFilterExpression == null ? Expression.Parameter(typeof(ItemType), "d") : CachedFilterExpression.Parameters[0];
						Expression body = filter.ToExpression(param, out FilterText);
						lambda = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { param });
					}
					else
					{
						lambda = null;
					}
					// There are three cases. With no cached expression, the filter lambda is used
					// alone, and null means no filtering. Otherwise an item passes only when it is
					// not hidden or meets the cached expression, and, if present, also meets the
					// new filter. A hidden item whose cached body is false is therefore always
					// excluded.
					if (CachedFilterExpression == null)
					{
						FilterExpression = lambda;
						FilterPredicate = FilterExpression == null ? null : FilterExpression.Compile();
					}
					else if (lambda != null)
					{
						ParameterExpression shared = CachedFilterExpression.Parameters[0];
						UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(shared, "IsHidden"));
						BinaryExpression visible = Expression.OrElse(notHidden, CachedFilterExpression.Body);
						FilterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(visible, lambda.Body), new ParameterExpression[] { shared });
						FilterPredicate = FilterExpression.Compile();
					}
					else
					{
						ParameterExpression shared = CachedFilterExpression.Parameters[0];
						UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(shared, "IsHidden"));
						BinaryExpression visible = Expression.OrElse(notHidden, CachedFilterExpression.Body);
						FilterExpression = Expression.Lambda<Func<ItemType, bool>>(visible, new ParameterExpression[] { shared });
						FilterPredicate = FilterExpression.Compile();
					}
					// Slot order here is expression, text, predicate, which differs from the
					// lambda, predicate, parameter order used by BuildKeyFilter's cache.
					cached.Add(FilterExpression);
					cached.Add(FilterText);
					cached.Add(FilterPredicate);
					// A missing key is added; with refresh and an existing key, the entry is
					// replaced instead.
					if (!refresh || !CacheByKey.ContainsKey(key)) CacheByKey.Add(key, cached);
					else CacheByKey[key] = cached;
				}
				else
				{
					// A cache hit restores all three members together, so they always come from
					// the same build.
					FilterExpression = cached[0] as Expression<Func<ItemType, bool>>;
					FilterText = cached[1] as string;
					FilterPredicate = cached[2] as Func<ItemType, bool>;
				}
				appliedFilter = filter;
			}
		}
	}
}
