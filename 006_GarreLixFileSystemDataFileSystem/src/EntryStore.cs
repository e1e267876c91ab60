namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Collections;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// One set of the entry store: records by key (EntityKey; an application entry's is its application id,
	/// ApplicationInfo.Id, by which the providers look it up), filled on first use by the listeners of the
	/// context's Loading moment whose bag is of this record type (the data providers' *Loading handlers: they
	/// list the records they made or changed, which the set takes in with the bag's), then raising Loaded for
	/// each changed record. When a table maps the type, the rows of the current context's table come in with
	/// the first use as well.
	/// </summary>
	public sealed class StoreSet<T> : IEnumerable<T> where T : class
	{
		private readonly object gate = new object();
		private readonly ConcurrentDictionary<string, T> records = new ConcurrentDictionary<string, T>();
		private bool loaded;

		public static string KeyOf(T record)
		{
			ApplicationInfo application = record as ApplicationInfo;
			if (application != null) return application.Id;
			ScriptibleEntity entity = record as ScriptibleEntity;
			return entity != null ? entity.EntityKey : Convert.ToString(record);
		}

		public int Count { get { Load(); return records.Count; } }

		public T this[string key]
		{
			get
			{
				T record;
				if (!TryGetValue(key, out record)) throw new KeyNotFoundException(key);
				return record;
			}
		}

		public bool TryGetValue(string key, out T record)
		{
			Load();
			if (key == null) { record = null; return false; }
			return records.TryGetValue(key, out record);
		}

		/// <summary>
		/// Takes a record into the set (a record with the same key is replaced).
		/// </summary>
		public void Add(T record)
		{
			if (record == null) return;
			Load();
			string key = KeyOf(record);
			records[key ?? Guid.NewGuid().ToString()] = record;
		}

		/// <summary>
		/// Takes a new record into the set and, when a table maps its type, queues its insert on the current
		/// context for the next SubmitChanges.
		/// </summary>
		public void InsertOnSubmit(T record)
		{
			Add(record);
			FileSystemVShellDataContext context = FileSystemVShellDataContext.Current;
			if (record != null && context != null && context.IsMapped(typeof(T)))
				context.GetTable<T>().InsertOnSubmit(record);
		}

		public bool Remove(T record)
		{
			T removed;
			return record != null && records.TryRemove(KeyOf(record) ?? string.Empty, out removed);
		}

		public IEnumerator<T> GetEnumerator()
		{
			Load();
			return records.Values.ToList().GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		private void Load()
		{
			if (loaded) return;
			List<T> changed;
			lock (gate)
			{
				if (loaded) return;
				loaded = true;
				ConcurrentBag<T> all = new ConcurrentBag<T>(records.Values);
				FileSystemVShellDataContext context = FileSystemVShellDataContext.Current;
				if (context != null)
					foreach (T row in context.ReadTable<T>())
						all.Add(row);
				changed = new List<T>();
				FileSystemVShellDataContext.RaiseStoreLoading(all, changed);
				foreach (T record in all.Concat(changed))
				{
					string key = KeyOf(record);
					if (key != null) records.TryAdd(key, record);
				}
			}
			if (changed.Count > 0)
				FileSystemVShellDataContext.RaiseContextEvent(ContextEventKind.Loaded, null, changed, FileSystemVShellDataContext.SetNameOfType(typeof(T)));
		}
	}

	public sealed partial class ContextEntryStore
	{
		private readonly ConcurrentDictionary<string, object> sets = new ConcurrentDictionary<string, object>();

		private StoreSet<T> Set<T>(string name) where T : class
		{
			return (StoreSet<T>)sets.GetOrAdd(name, n => new StoreSet<T>());
		}

		private ConcurrentBag<T> Bag<T>(string name)
		{
			return (ConcurrentBag<T>)sets.GetOrAdd(name, n => new ConcurrentBag<T>());
		}
	}

	public partial class FileSystemVShellDataContext
	{
		private static readonly ContextEntryStore entryStore = new ContextEntryStore();

		/// <summary>
		/// The data providers' in-memory store of the shell's records, shared by the whole program.
		/// </summary>
		public static ContextEntryStore EntryStore { get { return entryStore; } }

		/// <summary>
		/// Hands a store's bag to the listeners of the Loading moment that load records of its type (delegates
		/// of the shape (ConcurrentBag&lt;T&gt; all, List&lt;T&gt; changed, ref result)): each adds the records it
		/// has to the bag and lists the ones it changed in changed.
		/// </summary>
		public static int RaiseStoreLoading<T>(ConcurrentBag<T> all, List<T> changed)
		{
			Delegate[] listeners;
			lock (eventListeners)
			{
				List<Delegate> list;
				if (!eventListeners.TryGetValue(ContextEventKind.Loading, out list) || list.Count == 0) return 0;
				listeners = list.ToArray();
			}
			int called = 0;
			foreach (Delegate listener in listeners)
			{
				System.Reflection.ParameterInfo[] parameters = listener.GetType().GetMethod("Invoke").GetParameters();
				if (parameters.Length != 3 || parameters[0].ParameterType != typeof(ConcurrentBag<T>)) continue;
				Type resultType = parameters[2].ParameterType.IsByRef ? parameters[2].ParameterType.GetElementType() : parameters[2].ParameterType;
				object result = resultType.IsValueType ? Activator.CreateInstance(resultType) : null;
				listener.DynamicInvoke(all, changed, result);
				called++;
			}
			return called;
		}
	}
}
