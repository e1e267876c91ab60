namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Collections;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// The records of one type that a context holds in memory: the set (a bag, loaded on first read) and its
	/// index by EntityKey. A set is loaded from the type's table when the type is mapped; any set also takes
	/// the records handed to it (Add, Attach). Dropping the set (Reset) makes the next read load it again.
	/// </summary>
	public sealed class RecordStore<T> where T : class
	{
		private readonly object gate = new object();
		private ConcurrentBag<T> bag = new ConcurrentBag<T>();
		private ConcurrentDictionary<string, T> index = new ConcurrentDictionary<string, T>();
		private bool loaded;
		private bool reloading;

		public ConcurrentDictionary<string, T> Index { get { return index; } }

		public bool IsLoaded { get { return loaded; } }

		public static string KeyOf(T record)
		{
			ScriptibleEntity entity = record as ScriptibleEntity;
			return entity != null ? entity.EntityKey : record.ToString();
		}

		/// <summary>
		/// The set; its first read (and the first after a Reset) loads it: Loading and Sorting hand the
		/// records read to their listeners by ref before the set holds them, then Loaded and Requested
		/// (after a Reset, Refreshed as well) carry them.
		/// </summary>
		public ConcurrentBag<T> Read(FileSystemVShellDataContext context)
		{
			if (loaded) return bag;
			List<T> records;
			bool refresh;
			lock (gate)
			{
				if (loaded) return bag;
				loaded = true;
				refresh = reloading;
				reloading = false;
				records = context.ReadTable<T>();
				string setName = context.SetNameOf(typeof(T));
				records = context.RaiseByRef(ContextEventKind.Loading, records, setName);
				records = context.RaiseByRef(ContextEventKind.Sorting, records, setName);
				foreach (T record in records)
					Put(record);
			}
			string name = context.SetNameOf(typeof(T));
			FileSystemVShellDataContext.RaiseContextEvent(ContextEventKind.Loaded, null, records, name);
			FileSystemVShellDataContext.RaiseContextEvent(ContextEventKind.Requested, null, records, name);
			if (refresh) FileSystemVShellDataContext.RaiseContextEvent(ContextEventKind.Refreshed, null, records, name);
			return bag;
		}

		/// <summary>
		/// Null drops the set and its index (the next read loads it again); a bag replaces the set, and the
		/// index is built from it.
		/// </summary>
		public void Reset(ConcurrentBag<T> value)
		{
			lock (gate)
			{
				if (value == null)
				{
					reloading = loaded;
					loaded = false;
					bag = new ConcurrentBag<T>();
					index = new ConcurrentDictionary<string, T>();
					return;
				}
				bag = value;
				index = new ConcurrentDictionary<string, T>();
				foreach (T record in value)
					index[KeyOf(record)] = record;
				loaded = true;
			}
		}

		/// <summary>
		/// Takes a record into the set unless a live record with its key is there (a record marked deleted is
		/// replaced), and raises Imported with it. Returns whether it was taken.
		/// </summary>
		public bool Add(T record)
		{
			if (record == null) return false;
			lock (gate)
			{
				T present;
				ScriptibleEntity entity;
				if (index.TryGetValue(KeyOf(record), out present) && !ReferenceEquals(present, record)
					&& ((entity = present as ScriptibleEntity) == null || !entity.IsDeleted))
					return false;
				if (ReferenceEquals(present, record)) return false;
				Put(record);
			}
			FileSystemVShellDataContext.RaiseContextEvent(ContextEventKind.Imported, null, new[] { record }, FileSystemVShellDataContext.SetNameOfType(typeof(T)));
			return true;
		}

		/// <summary>
		/// Takes the record with the key out of the index, and raises Exported with it.
		/// </summary>
		public T Remove(string key)
		{
			T removed;
			if (key == null || !index.TryRemove(key, out removed)) return null;
			RecordBase record = removed as RecordBase;
			if (record != null) record.IsCached = false;
			FileSystemVShellDataContext.RaiseContextEvent(ContextEventKind.Exported, null, new[] { removed }, FileSystemVShellDataContext.SetNameOfType(typeof(T)));
			return removed;
		}

		private void Put(T record)
		{
			RecordBase cached = record as RecordBase;
			if (cached != null) cached.IsCached = true;
			bag.Add(record);
			index[KeyOf(record)] = record;
		}
	}

	public partial class FileSystemVShellDataContext
	{
		private readonly ConcurrentDictionary<Type, object> recordStores = new ConcurrentDictionary<Type, object>();

		/// <summary>
		/// The context's in-memory store of the records of a type (one per type).
		/// </summary>
		public RecordStore<T> Store<T>() where T : class
		{
			return (RecordStore<T>)recordStores.GetOrAdd(typeof(T), t => new RecordStore<T>());
		}

		/// <summary>
		/// The records of a type as a query source: the table when the type is mapped, else the store's set.
		/// </summary>
		public IEnumerable<T> Source<T>() where T : class
		{
			if (IsMapped(typeof(T))) return GetTable<T>();
			return Store<T>().Read(this);
		}

		public bool IsMapped(Type recordType)
		{
			return MetaTableOf(recordType, out string name) != null;
		}

		/// <summary>
		/// Every record of a mapped type's table; nothing for a type that no table holds.
		/// </summary>
		public List<T> ReadTable<T>() where T : class
		{
			return IsMapped(typeof(T)) ? GetTable<T>().ToList() : new List<T>();
		}

		/// <summary>
		/// SetNameOf for code that has no context at hand: the name of the table of the current context.
		/// </summary>
		public static string SetNameOfType(Type recordType)
		{
			return Current != null ? Current.SetNameOf(recordType) : recordType.Name;
		}

		/// <summary>
		/// Drops every loaded record set, so that each is read again from its table.
		/// </summary>
		public void ResetRecordStores()
		{
			foreach (object store in recordStores.Values)
				store.GetType().GetMethod("Reset").Invoke(store, new object[] { null });
		}

		/// <summary>
		/// Hands the records by ref to the listeners of the moment, one after the other: each may replace the
		/// list, and the list the last one leaves is returned.
		/// </summary>
		internal List<T> RaiseByRef<T>(ContextEventKind kind, List<T> records, string setName)
		{
			object list = records;
			RaiseContextEventByRef(kind, null, ref list, setName);
			return (list as IEnumerable ?? records).OfType<T>().ToList();
		}
	}
}
