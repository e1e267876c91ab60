/*
 * Maps named fields of an entry type to dotted path strings and turns filter objects into compiled
 * LINQ predicates. GetFieldPath finds the entity at the current Path by reflection through
 * ResolveEntity, and for reference nodes it extends the child source's Path and recurses.
 * SetFilter joins an instance filter with the shared filter built by AppendFilter and caches the
 * result per filter in static dictionaries, which exist once per closed ItemType. CountMatches,
 * FindEntry and the write methods then act on Source, using expressions for IQueryable sources and
 * compiled delegates for other sources.
 */
#pragma warning disable CS1591
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Xml.Linq;
	using System.Linq;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Windows;
	using System.Collections.Generic;
	using System.Collections;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Windows.Controls;
	using System.Windows.Markup;
	using System.Reflection;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using System.Data.Linq.SqlClient;
	using System.CodeDom.Compiler;

	public partial class FileSearchQueries : DependencyObject, IPagedDocument
	{
		public abstract partial class FilteredSource<ItemType>: EntryLookup where ItemType: AppEntry
		{
			/// <summary>
			/// The entity is resolved with last set to false, so the whole Path is walked. Each
			/// known name sets AtLeastOn and returns the prefixed path. For example, with Path "A."
			/// and Name "FileID" the result is "_2049591891.A.Label".
			/// </summary>
			public override string GetFieldPath(RecordBase item, string Name, ref int MetaItemIndex, ref bool AtLeastOn, out bool nullable, out bool op)
			{
				// Both flags stay true unless a case below clears them.
				nullable = true;
				op = true;
				ItemType tempItem = ResolveEntity(item, false);
				switch (Name)
				{
					case "ApplicationID":
						AtLeastOn = true;
						return "_2049591891." + Path + "Name2";
					case "FileID":
						AtLeastOn = true;
						return "_2049591891." + Path + "Label";
					case "AssocWeight":
						AtLeastOn = true;
						// When the resolved entity's property holds null, the literal "null" is
						// returned with nullable false instead of a path, so the caller compares
						// against null directly.
						if (tempItem.Size == null)
						{
							nullable = false;
							return "null";
						}
						return "_2049591891." + Path + "Size";
					case "CmdLineParameters":
						AtLeastOn = true;
						if (tempItem.Path2 == null)
						{
							nullable = false;
							return "null";
						}
						return "_2049591891." + Path + "Path2";
					case "RunAsAdmin":
						AtLeastOn = true;
						if (tempItem.IsSelected == null)
						{
							nullable = false;
							return "null";
						}
						return "_2049591891." + Path + "IsSelected";
					default:
						// An unknown name clears op and returns an empty string, not null.
						op = false;
						return "";
				}
			}
			
			/// <summary>
			/// Passes Prefix as true, so a top-level call always gets the "_2049591891." head on a
			/// matched path.
			/// </summary>
			public override string GetFieldPath(RecordBase item, FileNode node, ref int MetaItemIndex, ref bool AtLeastOn, out bool nullable, out bool op)
			{
				return GetFieldPath(item, node, true, ref MetaItemIndex, ref AtLeastOn, out nullable, out op);
			}
			
			public override string GetFieldPath(RecordBase item, FileNode node, bool Prefix, ref int MetaItemIndex, ref bool AtLeastOn, out bool nullable, out bool op)
			{
				nullable = true;
				op = true;
				RecordBase t = item;
				// When the node has Settings, ResolveLast decides whether only the final Path
				// segment is read. Without Settings the full Path is walked.
				ItemType tempItem = ResolveEntity(t, (node.Settings != null) ? node.Settings.ResolveLast : false);
				string expr;
				switch (node.Name)
				{
					case "ApplicationID":
						AtLeastOn = true;
						return (Prefix ? "_2049591891." : "") + Path + "Name2";
					case "FileID":
						AtLeastOn = true;
						return (Prefix ? "_2049591891." : "") + Path + "Label";
					case "AssocWeight":
						AtLeastOn = true;
						if (tempItem.Size == null)
						{
							nullable = false;
							return "null";
						}
						return (Prefix ? "_2049591891." : "") + Path + "Size";
					case "CmdLineParameters":
						AtLeastOn = true;
						if (tempItem.Path2 == null)
						{
							nullable = false;
							return "null";
						}
						return (Prefix ? "_2049591891." : "") + Path + "Path2";
					case "RunAsAdmin":
						AtLeastOn = true;
						if (tempItem.IsSelected == null)
						{
							nullable = false;
							return "null";
						}
						return (Prefix ? "_2049591891." : "") + Path + "IsSelected";
					// A reference with no child clears op and returns null. Otherwise
					// MetaItemIndex counts one more level, and the child is asked with Prefix
					// false so that the head is added once, here, and only when the child reports
					// nullable. Example: with Path "" and a child field "Label", the child gets
					// Path "__1933373991." and returns "__1933373991.Label", and the result is
					// "_2049591891.__1933373991.Label".
					case "DataProcApplicationRef":
						if (node.Child == null)
						{
							op = false;
							return null;
						}
						MetaItemIndex++;
						node.Child.ForeignSource.Path = Path + "__1933373991.";
						if (FileSystemSyncView.IsInitialized)
						{
							expr = node.Child.ForeignSource.GetFieldPath(tempItem, node.Child, false, ref MetaItemIndex, ref AtLeastOn, out nullable, out op);
							if (Prefix && nullable)
								expr = "_2049591891." + expr;
						}
						else
						{
							expr = node.Child.ForeignSource.GetFieldPath(tempItem, node.Child, false, ref MetaItemIndex, ref AtLeastOn, out nullable, out op);
							if (Prefix && nullable)
								expr = "_2049591891." + expr;
						}
						// If the child cleared op, the whole result becomes null, so the reference
						// counts as unresolved.
						return op ? expr : null;
					case "FileCustomVideoStreamRef":
						if (node.Child == null)
						{
							op = false;
							return null;
						}
						MetaItemIndex++;
						node.Child.ForeignSource.Path = Path + "_226769615.";
						if (FileSystemSyncView.IsInitialized)
						{
							expr = node.Child.ForeignSource.GetFieldPath(tempItem, node.Child, false, ref MetaItemIndex, ref AtLeastOn, out nullable, out op);
							if (Prefix && nullable)
								expr = "_2049591891." + expr;
						}
						else
						{
							expr = node.Child.ForeignSource.GetFieldPath(tempItem, node.Child, false, ref MetaItemIndex, ref AtLeastOn, out nullable, out op);
							if (Prefix && nullable)
								expr = "_2049591891." + expr;
						}
						return op ? expr : null;
				}
				// Names outside the switch end here with op false and an empty string.
				op = false;
				return "";
			}
			
			/// <summary>
			/// A blank Path returns the item itself cast to ItemType. Otherwise the trailing dot is
			/// dropped and the Path is split into property names. For example, "A.B." gives
			/// ["A","B"]: with last false this reads item.A.B, and with last true it reads only
			/// item.B. A final value that is not an ItemType yields null through the as cast.
			/// </summary>
			protected ItemType ResolveEntity(RecordBase item, bool last)
			{
				if (Path.Trim() == "") return item as ItemType;
				string[] keys = Path.TrimEnd('.').Split('.');
				object parent = item;
				if (last)
				{
					PropertyInfo pi = parent.GetType().GetProperty(keys[keys.Length - 1]);
					parent = pi.GetValue(parent, null);
				}
				else
				{
					for (int i = 0; i < keys.Length; i++)
					{
						PropertyInfo pi = parent.GetType().GetProperty(keys[i]);
						parent = pi.GetValue(parent, null);
					}
				}
				return parent as ItemType;
			}
			
			/// <summary>
			/// Passes forceReapplay as false, so an existing cache entry for this filter is reused.
			/// </summary>
			public void SetFilter(FilterExpression newFilter)
			{
				SetFilter(newFilter, false);
			}
			
			public void SetFilter(FilterExpression newFilter, bool forceReapplay)
			{
				activeFilter = newFilter;
				
				ArrayList tempObjects;
				// A null filter is stored under RootKeyInstance because Dictionary rejects null
				// keys.
				FilterExpression key = (newFilter != null) ? newFilter : RootKeyInstance;
				if (forceReapplay || !FilterCache.TryGetValue(key, out tempObjects))
				{
					tempObjects = new ArrayList();
					Expression<Func<ItemType, bool>> expr = null;
					if (newFilter != null) {
						// Reuses the shared filter's parameter so both bodies can be joined into
						// one lambda. Otherwise they would reference different parameter objects.
						ParameterExpression param = (SharedFilterExpression == null) ? Expression.Parameter(typeof(ItemType), "d") : SharedFilterExpression.Parameters[0];
						// ToExpression also fills the cacheKey field, which is then cached with
						// the expression.
						Expression expression = newFilter.ToExpression(param, out cacheKey);
						expr = Expression.Lambda<Func<ItemType, bool>>(expression, param);
					}
					else
						expr = null;
					// There are three outcomes. With no shared filter, the instance expression is
					// used alone, and a null filter leaves the delegate null. With both filters
					// the predicate is (!IsHidden || shared) && filter. With only the shared
					// filter it is (!IsHidden || shared). So any entry whose IsHidden is false
					// passes the shared part.
					if (SharedFilterExpression == null)
					{
						filterExpression = expr;
						filterDelegate = (filterExpression == null) ? null : filterExpression.Compile();
					}
					else if (expr != null)
					{
						ParameterExpression param = SharedFilterExpression.Parameters[0];
						Expression not = Expression.Not(Expression.PropertyOrField(param, "IsHidden"));
						Expression leftor = Expression.OrElse(not, SharedFilterExpression.Body);
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(leftor, expr.Body), param);
						filterDelegate = filterExpression.Compile();
					}
					else {
						ParameterExpression param = SharedFilterExpression.Parameters[0];
						Expression not = Expression.Not(Expression.PropertyOrField(param, "IsHidden"));
						Expression leftor = Expression.OrElse(not, SharedFilterExpression.Body);
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(leftor, param);
						filterDelegate = filterExpression.Compile();
					}
					// The cached list holds the expression, cacheKey and delegate in that order,
					// and the cache-hit branch below reads them back by the same indices.
					tempObjects.Add(filterExpression);
					tempObjects.Add(cacheKey);
					tempObjects.Add(filterDelegate);
					
					// A forced rebuild overwrites an existing entry, since Add would throw on a
					// duplicate key.
					if (forceReapplay && FilterCache.ContainsKey(key))
						FilterCache[key] = tempObjects;
					else
						FilterCache.Add(key, tempObjects);
				}
				else
				{
					filterExpression = tempObjects[0] as Expression<Func<ItemType, bool>>;
					cacheKey = tempObjects[1] as string;
					filterDelegate = tempObjects[2] as Func<ItemType, bool>;
				}
				// lastFilter is recorded on both the rebuild and the cache-hit paths.
				lastFilter = newFilter;
			}
			
			/// <summary>
			/// A null filter resets the shared filter and returns an empty string. Otherwise the
			/// new filter is ANDed onto the existing one, so appending F1 and then F2 gives d =&gt;
			/// F1 &amp;&amp; F2, and the prefix produced by ToExpression is returned.
			/// </summary>
			public static string AppendFilter(FilterExpression newFilter){
				if (newFilter == null){
					if (FilterCache != null) FilterCache.Clear();
					SharedFilterExpression = null;
					SharedFilterDelegate = null;
					return "";
				}
				
				// Every cached filter was built around the previous shared filter, so the cache is
				// emptied before that filter changes, also when null resets the shared filter.
				if (FilterCache != null) FilterCache.Clear();
				string prefix;
				
				if (SharedFilterExpression == null){
					var param = Expression.Parameter(typeof(ItemType), "d");
					Expression expression = newFilter.ToExpression(param, true, out prefix);
					SharedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(expression, param);
					SharedFilterDelegate = SharedFilterExpression.Compile();
				} else {
					var param = SharedFilterExpression.Parameters[0];
					Expression expression = newFilter.ToExpression(param, true, out prefix);
					var bodyAnd = Expression.AndAlso(SharedFilterExpression.Body, expression);
					SharedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(bodyAnd, param);
					SharedFilterDelegate = SharedFilterExpression.Compile();
				}
				return prefix;
			}
			
			/// <summary>
			/// Removes one cached entry, so the next SetFilter with that key rebuilds it against
			/// the current shared filter.
			/// </summary>
			public void RemoveFilter(FilterExpression key)
			{
				FilterCache.Remove(key);
			}
			
			/// <summary>
			/// For IQueryable sources the expression is passed on, so the query provider can
			/// translate the count. Other sources are filtered in memory with the compiled
			/// delegate. Any exception is shown in a message box and 0 is returned, so 0 can also
			/// mean failure.
			/// </summary>
			public int CountMatches(){
				try
				{
					int count;
					if (filterExpression == null)
					{
						if (Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType> source = (Source as IQueryable<ItemType>).AsQueryable();
							// The identity Select is built from a fresh parameter, and its type
							// matches filterExpression's ItemType input.
							ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
							count = source.Select(Expression.Lambda<Func<ItemType, ItemType>>(param, param))
								.Count();
						}
						else
							count = Source.Select(d => d).Count();
					}
					else
					{
						if (Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType> source = (Source as IQueryable<ItemType>).AsQueryable();
							ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
							count = source.Select(Expression.Lambda<Func<ItemType, ItemType>>(param, param))
								.Where(filterExpression).Count();
						}
						else
							count = Source.Select(d => d).Where(filterDelegate).Count();
					}
					return count;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					return 0;
				}
			}
			
			/// <summary>
			/// Does nothing unless CanWrite is true. A LINQ to SQL Table only queues the insert
			/// until SubmitChanges, a List changes at once, and other source types are ignored.
			/// </summary>
			public void InsertOnSubmit(ItemType newItem){
				if (!CanWrite) return;
				if (Source is Table<ItemType>)
					(Source as Table<ItemType>).InsertOnSubmit(newItem);
				else if (Source is List<ItemType>)
					(Source as List<ItemType>).Add(newItem);
			}
			
			/// <summary>
			/// Uses the same gate and source types as InsertOnSubmit, with DeleteOnSubmit queuing
			/// the delete until SubmitChanges.
			/// </summary>
			public void DeleteItem(ItemType newItem){
				if (!CanWrite) return;
				if (Source is Table<ItemType>)
					(Source as Table<ItemType>).DeleteOnSubmit(newItem);
				else if (Source is List<ItemType>)
					(Source as List<ItemType>).Remove(newItem);
			}
			
			/// <summary>
			/// Acts only on an EntitySet that has loaded or assigned values; in every other case
			/// the call does nothing.
			/// </summary>
			public void AddToSet(ItemType newItem){
				if (Source is EntitySet<ItemType>)
				{
					EntitySet<ItemType> es = Source as EntitySet<ItemType>;
					if (es.HasLoadedOrAssignedValues)
						es.Add(newItem);
				}
			}
			
			public void RemoveFromSet(ItemType newItem){
				if (Source is EntitySet<ItemType>)
				{
					EntitySet<ItemType> es = Source as EntitySet<ItemType>;
					if (es.HasLoadedOrAssignedValues)
						es.Remove(newItem);
				}
			}
			
			/// <summary>
			/// Matches Name2 and Label and skips entries with IsNew set. SingleOrDefault returns
			/// null when nothing matches and throws when more than one entry matches. The shared
			/// filter is applied here without the IsHidden clause that SetFilter adds.
			/// </summary>
			public override AppEntry FindEntry(string applicationId, string fileId)
			{
				ItemType entry;
				if (SharedFilterExpression == null)
					entry = Source.Where(d => d.Name2 == applicationId && d.Label == fileId && !d.IsNew).SingleOrDefault();
				else {
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> sourceQueryable = (Source as IQueryable<ItemType>).AsQueryable();
						entry = sourceQueryable.Where(d => d.Name2 == applicationId && d.Label == fileId && !d.IsNew)
							.Where(SharedFilterExpression)
							.SingleOrDefault();
					}
					else {
						entry = Source.Where(d => d.Name2 == applicationId && d.Label == fileId && !d.IsNew)
							.Where(SharedFilterDelegate).SingleOrDefault();
					}
				}
				return entry;
			}
			
			/// <summary>
			/// Stands in as the cache key for a null filter.
			/// </summary>
			private static FilterExpression RootKeyInstance = new DefaultFilterKey();
			/// <summary>
			/// Static, so every instance with the same ItemType shares it. Each value is the
			/// three-item list built in SetFilter.
			/// </summary>
			protected static Dictionary<FilterExpression, ArrayList> FilterCache = new Dictionary<FilterExpression, ArrayList>();
			protected static Dictionary<string, ArrayList> NameCache = new Dictionary<string, ArrayList>();
			/// <summary>
			/// Set only by AppendFilter and shared by all instances with the same ItemType. Filters
			/// cached in FilterCache embed its body.
			/// </summary>
			protected static Expression<Func<ItemType, bool>> SharedFilterExpression = null;
			protected static Func<ItemType, bool> SharedFilterDelegate = null;
		}
		
		public partial class FileIdColumn<ItemType>: FilteredSource<ItemType> where ItemType: AppEntry
		{
			private static Func<ItemType, string> ascendingNameKey;
			private static Func<ItemType, string> altNameSelector;
			
			protected string[] ColumnNames = null;
			
			public FileIdColumn(string[] newColumnNames){
				ColumnNames = newColumnNames;
			}
			
			/// <summary>
			/// The clone reuses the same ColumnNames array and ParameterExpr.
			/// </summary>
			public override IQueryCopy CloneSource()
			{
				return new FileIdColumn<ItemType>(ColumnNames){ ParameterExpr = ParameterExpr };
			}
		}
	}
}
#pragma warning restore CS1591
