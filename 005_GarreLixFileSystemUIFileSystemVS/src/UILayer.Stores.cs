using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The store of one kind of record set (_1979174488's _1511113532 ... _825940725, which 007's API.LoadSet and
	/// UpdateSet page through): a query over its records (the data context's table, or a source handed in),
	/// ordered by the sort entry chosen among __1082002618 (each a column node whose __181858359 is its index
	/// and whose sort link orders the records) and filtered by the filter root applied last. Each request
	/// (_852933004) reads the next page of records into the page buffer (_1427964200) as groups of items; the
	/// records of one group share the value of the column the chosen entry sorts on. The store keeps what it
	/// built from its source (the source taken, the ordering, the filter) until one of its three flags is
	/// cleared (_1979174488.__530789121, by API.ReloadSet).
	/// </summary>
	public class RootSetStore<TRecord, TGroup, TItem> : QueryBase<TRecord>
		where TRecord : ScriptibleEntity
		where TGroup : RootSetGroup<TItem>, new()
		where TItem : RootSetItem, new()
	{
		private IEnumerable<TRecord> taken;
		private IEnumerable<TRecord> view;
		private int position;
		private List<TGroup> buffer;
		private readonly List<TRecord> loaded = new List<TRecord>();

		/// <summary>
		/// A store whose one sort entry (index 0) orders its records by the property mapped to column, ascending.
		/// </summary>
		public RootSetStore(string column)
		{
			KeyOrder order = new KeyOrder(__1613773853.ColumnsOf(typeof(TRecord)).First(c => c.Value == column).Key.Name, true);
			order.Name = column;
			__1082002618.Add(new FileNode(this, order, 0));
		}

		/// <summary>
		/// The sort entries; their __181858359 values are the sort indexes that API.LoadSet chooses by.
		/// </summary>
		public List<FileNode> __1082002618 = new List<FileNode>();

		/// <summary>
		/// Whether the store has taken its source (a source handed in stays; one taken from the data context is
		/// taken anew once this is cleared), has ordered it by the chosen entry, and has filtered it.
		/// </summary>
		public bool IsSourceTaken { get; set; }
		public bool IsOrdered { get; set; }
		public bool IsFiltered { get; set; }

		/// <summary>
		/// The chosen sort entry: the query's sort node.
		/// </summary>
		public FileNode _1372249341
		{
			get { return QueryContext.SortNode; }
			set
			{
				if (value != QueryContext.SortNode) IsOrdered = false;
				QueryContext.SortNode = value;
			}
		}

		/// <summary>
		/// Filters the records by root from the next request on.
		/// </summary>
		public void _1193233443(__1613773853 root)
		{
			ApplyFilter(root);
			IsFiltered = false;
		}

		/// <summary>
		/// Lets every record through from the next request on.
		/// </summary>
		public void _1193233443()
		{
			ApplyFilter(null);
			IsFiltered = false;
		}

		/// <summary>
		/// The groups of the page read last; emptying it (null) makes the next request start at the first record.
		/// </summary>
		public List<TGroup> _1427964200
		{
			get { return buffer; }
			set
			{
				buffer = value;
				if (value == null) position = 0;
			}
		}

		/// <summary>
		/// Whether records follow the page read last.
		/// </summary>
		public bool _1775006557 { get; private set; }

		/// <summary>
		/// Reads the records of the last run of pages anew from their data context (a LINQ to SQL source), so
		/// that the objects it handed out, which a refresh pairs with what it reads, hold the current values. A
		/// record whose row is gone stays as it was. An in-memory source holds the objects themselves.
		/// </summary>
		public void _1231480151()
		{
			ITable table = Source as ITable;
			if (table == null || table.Context == null) return;
			foreach (TRecord record in loaded)
			{
				try
				{
					table.Context.Refresh(RefreshMode.OverwriteCurrentValues, record);
				}
				catch (InvalidOperationException)
				{
				}
			}
		}

		/// <summary>
		/// Reads the next page of at most windowSize records into the page buffer, grouped; ok is false when the
		/// page can't be read (the source fails, the sort fails, or windowSize is below 1, which reads nothing).
		/// </summary>
		public void _852933004(int windowSize, out bool ok)
		{
			ok = windowSize > 0;
			if (!ok) return;
			List<TRecord> page;
			try
			{
				if (!(IsSourceTaken && IsOrdered && IsFiltered))
				{
					BuildView(out ok);
					if (!ok) return;
				}
				// One past the window tells whether more follow; a query source pages in the database.
				IQueryable<TRecord> query = view as IQueryable<TRecord>;
				page = (query != null ? query.Skip(position).Take(windowSize + 1) : view.Skip(position).Take(windowSize + 1)).ToList();
			}
			catch (DbException)
			{
				ok = false;
				return;
			}
			catch (InvalidOperationException)
			{
				ok = false;
				return;
			}
			if (position == 0) loaded.Clear();
			_1775006557 = page.Count > windowSize;
			if (_1775006557) page.RemoveAt(windowSize);
			position += page.Count;
			loaded.AddRange(page);
			buffer = Group(page);
		}

		private void BuildView(out bool ok)
		{
			if (!IsSourceTaken)
			{
				if (Source == null || ReferenceEquals(Source, taken))
					Source = taken = FileSystemVShellDataContext.Default.GetTable<TRecord>();
				IsSourceTaken = true;
			}
			view = Enumerate(null, out ok);
			if (ok) IsOrdered = IsFiltered = true;
		}

		private List<TGroup> Group(List<TRecord> page)
		{
			List<TGroup> groups = new List<TGroup>();
			FileNode node = QueryContext.SortNode;
			string name = node == null || node.Sorter == null ? null : node.Sorter.Property;
			PropertyInfo column = name == null ? null : typeof(TRecord).GetProperty(name);
			TGroup group = null;
			object value = null;
			foreach (TRecord record in page)
			{
				object next = column == null ? null : column.GetValue(record, null);
				if (group == null || !Equals(next, value))
				{
					group = new TGroup();
					groups.Add(group);
					value = next;
				}
				group.Items.Add(new TItem { _960416491 = record });
			}
			return groups;
		}

		/// <summary>
		/// A sort link that orders the records by one of their properties.
		/// </summary>
		public class KeyOrder : AppendResult
		{
			public KeyOrder(string property, bool ascending)
			{
				Name = property;
				Property = property;
				DefaultAscending = ascending;
			}

			public override void Append<T>(ref IEnumerable<T> items, bool? ascending, out AppendResult last, out bool ok)
			{
				last = this;
				ok = true;
				ParameterExpression d = Expression.Parameter(typeof(T), "d");
				LambdaExpression key = Expression.Lambda(Expression.Property(d, Property), d);
				IQueryable<T> query = items as IQueryable<T> ?? items.AsQueryable();
				string method = (ascending ?? DefaultAscending) ? "OrderBy" : "OrderByDescending";
				items = query.Provider.CreateQuery<T>(Expression.Call(typeof(Queryable), method, new[] { typeof(T), key.ReturnType }, query.Expression, Expression.Quote(key)));
			}
		}
	}

	/// <summary>
	/// A group of a store's page: its items in page order.
	/// </summary>
	public class RootSetGroup<TItem> where TItem : RootSetItem
	{
		public List<TItem> Items = new List<TItem>();
	}

	/// <summary>
	/// An item of a store's page: the record it stands for.
	/// </summary>
	public class RootSetItem
	{
		public ScriptibleEntity _960416491;
	}

	// The groups and items of the seven stores, as API.LoadSet and UpdateSet name them.
	public class __2063261224 : RootSetGroup<_1763218623> { }
	public class _1763218623 : RootSetItem { }
	public class __1988366743 : RootSetGroup<_761961234> { }
	public class _761961234 : RootSetItem { }
	public class __1541217268 : RootSetGroup<__1205712578> { }
	public class __1205712578 : RootSetItem { }
	public class __323746136 : RootSetGroup<_441868120> { }
	public class _441868120 : RootSetItem { }
	public class __360944247 : RootSetGroup<__609364910> { }
	public class __609364910 : RootSetItem { }
	public class _1396853760 : RootSetGroup<_269346493> { }
	public class _269346493 : RootSetItem { }
	public class _1596328890 : RootSetGroup<_1812254322> { }
	public class _1812254322 : RootSetItem { }
}
