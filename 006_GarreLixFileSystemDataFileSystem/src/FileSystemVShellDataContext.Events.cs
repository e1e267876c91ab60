namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Linq;
	using System.Reflection;

	/// <summary>
	/// The moments at which the context raises its record events: around SubmitChanges (Changing before the
	/// write; Inserted, Updated, Deleted, Changed and Saved after it; Deleting before the deletes), when one of
	/// its record sets loads (Requested, Loading, Loaded, Sorting), when a loaded set is dropped and read again
	/// (Refreshed), and when records are taken into a set from outside or handed out of it (Imported, Exported).
	/// </summary>
	public enum ContextEventKind
	{
		Changing,
		Deleting,
		Inserted,
		Updated,
		Deleted,
		Changed,
		Saved,
		Requested,
		Loading,
		Loaded,
		Sorting,
		Refreshed,
		Imported,
		Exported
	}

	public partial class FileSystemVShellDataContext
	{
		private static readonly Dictionary<ContextEventKind, List<Delegate>> eventListeners = new Dictionary<ContextEventKind, List<Delegate>>();

		/// <summary>
		/// Every record event of the context is stored by the moment it announces. A listener is a delegate of
		/// one of the shapes (RecordBase sender, [ref] List&lt;T&gt; records, string setName) or (T record); its
		/// record type T chooses which records it hears.
		/// </summary>
		protected static void Listen(ContextEventKind kind, Delegate handler)
		{
			if (handler == null) return;
			lock (eventListeners)
			{
				List<Delegate> list;
				if (!eventListeners.TryGetValue(kind, out list)) eventListeners[kind] = list = new List<Delegate>();
				list.Add(handler);
			}
		}

		protected static void Unlisten(ContextEventKind kind, Delegate handler)
		{
			if (handler == null) return;
			lock (eventListeners)
			{
				List<Delegate> list;
				if (eventListeners.TryGetValue(kind, out list))
				{
					int at = list.LastIndexOf(handler);
					if (at >= 0) list.RemoveAt(at);
				}
			}
		}

		/// <summary>
		/// Hands the records to every listener of the moment: a list listener gets, in one list, those records
		/// that are of its list's element type (none of them: it is not called); a single-record listener gets
		/// them one by one. Returns the number of listeners called.
		/// </summary>
		public static int RaiseContextEvent(ContextEventKind kind, RecordBase sender, IEnumerable records, string setName)
		{
			object list = records;
			return RaiseContextEventByRef(kind, sender, ref list, setName);
		}

		/// <summary>
		/// RaiseContextEvent for records that the listeners may replace: a listener that takes its list by
		/// ref may hand back another list, which then stands for the records of its type in what the next
		/// listener gets and in what is returned through records.
		/// </summary>
		public static int RaiseContextEventByRef(ContextEventKind kind, RecordBase sender, ref object records, string setName)
		{
			Delegate[] listeners;
			lock (eventListeners)
			{
				List<Delegate> list;
				if (!eventListeners.TryGetValue(kind, out list) || list.Count == 0) return 0;
				listeners = list.ToArray();
			}
			List<object> all = records is IEnumerable ? ((IEnumerable)records).Cast<object>().Where(r => r != null).ToList() : new List<object>();
			int called = 0;
			foreach (Delegate listener in listeners)
			{
				ParameterInfo[] parameters = listener.GetType().GetMethod("Invoke").GetParameters();
				if (parameters.Length == 1)
				{
					foreach (object record in all.Where(r => parameters[0].ParameterType.IsInstanceOfType(r)).ToList())
					{
						listener.DynamicInvoke(record);
						called++;
					}
					continue;
				}
				if (parameters.Length != 3 || !parameters[0].ParameterType.IsAssignableFrom(typeof(RecordBase))) continue;
				bool byRef = parameters[1].ParameterType.IsByRef;
				Type listType = byRef ? parameters[1].ParameterType.GetElementType() : parameters[1].ParameterType;
				Type itemType = listType.IsGenericType ? listType.GetGenericArguments()[0] : typeof(object);
				IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
				foreach (object record in all.Where(r => itemType.IsInstanceOfType(r)))
					items.Add(record);
				if (items.Count == 0) continue;
				object[] arguments = new object[] { sender, items, setName };
				listener.DynamicInvoke(arguments);
				called++;
				if (byRef && !ReferenceEquals(arguments[1], items))
				{
					all = all.Where(r => !itemType.IsInstanceOfType(r)).ToList();
					if (arguments[1] != null) all.AddRange(((IEnumerable)arguments[1]).Cast<object>().Where(r => r != null));
					records = all;
				}
			}
			return called;
		}

		/// <summary>
		/// The name under which the records of a type are announced: the table the type maps to, else the
		/// type's name.
		/// </summary>
		public string SetNameOf(Type recordType)
		{
			MetaTableOf(recordType, out string name);
			return name;
		}

		private System.Data.Linq.Mapping.MetaTable MetaTableOf(Type recordType, out string name)
		{
			System.Data.Linq.Mapping.MetaTable table = null;
			try { table = Mapping.GetTable(recordType); }
			catch (InvalidOperationException) { }
			name = table != null ? table.TableName : recordType.Name;
			return table;
		}

		/// <summary>
		/// Writes the pending changes like DataContext.SubmitChanges and announces them: Changing with every
		/// record to be written and Deleting with the records to be deleted before the write; after it, each
		/// written RecordBase carries its Change (Added, Modified, Deleted) and IsCommitted, and Inserted,
		/// Updated, Deleted, then Changed and Saved carry the records. Records of one table go out together,
		/// under the table's name.
		/// </summary>
		public override void SubmitChanges(System.Data.Linq.ConflictMode failureMode)
		{
			ChangeSet changes = GetChangeSet();
			List<object> written = changes.Inserts.Concat(changes.Updates).Concat(changes.Deletes).ToList();
			RaiseByTable(ContextEventKind.Changing, written);
			RaiseByTable(ContextEventKind.Deleting, changes.Deletes);
			base.SubmitChanges(failureMode);
			Mark(changes.Inserts, ChangeKind.Added);
			Mark(changes.Updates, ChangeKind.Modified);
			Mark(changes.Deletes, ChangeKind.Deleted);
			RaiseByTable(ContextEventKind.Inserted, changes.Inserts);
			RaiseByTable(ContextEventKind.Updated, changes.Updates);
			RaiseByTable(ContextEventKind.Deleted, changes.Deletes);
			RaiseByTable(ContextEventKind.Changed, written);
			RaiseByTable(ContextEventKind.Saved, written);
		}

		private static void Mark(IEnumerable<object> records, ChangeKind change)
		{
			foreach (RecordBase record in records.OfType<RecordBase>())
			{
				record.Change = change;
				record.IsCommitted = true;
			}
		}

		private void RaiseByTable(ContextEventKind kind, IEnumerable<object> records)
		{
			foreach (var group in records.GroupBy(r => r.GetType()))
				RaiseContextEvent(kind, null, group.ToList(), SetNameOf(group.Key));
		}
	}
}
