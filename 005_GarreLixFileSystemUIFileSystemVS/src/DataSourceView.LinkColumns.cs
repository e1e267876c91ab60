using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using DataItem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord7;
	public partial class DataSourceView
	{
		// BuildTree's nodes 0-5 over the view's link records, whose mapped columns (GetMemberPath) are FileID
		// (Label), AddDate, BaseUrl, ContentUrl, IconUrl and LinkTitle. Our choice: the nodes take them in that
		// order; node 1 sorts by the date key its DateOrderedSource orders by. The keys are read by name, as the
		// record type is given only by the caller.

		/// <summary>Column step of node 0: FileID, through Label (as NameOrderedSource orders).</summary>
		public class RootColumnOptions<ItemType> : RecordColumnOptions<ItemType>
		{
			public RootColumnOptions() : base("FileID", "Label") { }
			public RootColumnOptions(bool isFileAttribute, bool isSet, bool isNegated) : base("FileID", "Label", isFileAttribute, isSet, isNegated) { }
		}

		/// <summary>Column step of node 1: the add date (as DateOrderedSource orders).</summary>
		public class FileIdColumnOptions<ItemType> : RecordColumnOptions<ItemType>
		{
			public FileIdColumnOptions() : base("AddDate", "__1976995655") { }
			public FileIdColumnOptions(bool isFileAttribute, bool isSet, bool isNegated) : base("AddDate", "__1976995655", isFileAttribute, isSet, isNegated) { }
		}

		/// <summary>Column step of node 2: BaseUrl.</summary>
		public class FolderColumnOptions<ItemType> : RecordColumnOptions<ItemType>
		{
			public FolderColumnOptions() : base("BaseUrl", "_2049225517") { }
			public FolderColumnOptions(bool isFileAttribute, bool isSet, bool isNegated) : base("BaseUrl", "_2049225517", isFileAttribute, isSet, isNegated) { }
		}

		/// <summary>Column step of node 3: ContentUrl.</summary>
		public class PathColumnOptions<ItemType> : RecordColumnOptions<ItemType>
		{
			public PathColumnOptions() : base("ContentUrl", "_922657072") { }
			public PathColumnOptions(bool isFileAttribute, bool isSet, bool isNegated) : base("ContentUrl", "_922657072", isFileAttribute, isSet, isNegated) { }
		}

		/// <summary>Column step of node 4: IconUrl.</summary>
		public class SizeColumnOptions<ItemType> : RecordColumnOptions<ItemType>
		{
			public SizeColumnOptions() : base("IconUrl", "__2110921807") { }
			public SizeColumnOptions(bool isFileAttribute, bool isSet, bool isNegated) : base("IconUrl", "__2110921807", isFileAttribute, isSet, isNegated) { }
		}

		/// <summary>Column step of node 5: LinkTitle.</summary>
		public class DateColumnOptions<ItemType> : RecordColumnOptions<ItemType>
		{
			public DateColumnOptions() : base("LinkTitle", "_739430690") { }
			public DateColumnOptions(bool isFileAttribute, bool isSet, bool isNegated) : base("LinkTitle", "_739430690", isFileAttribute, isSet, isNegated) { }
		}

		/// <summary>
		/// A column step that orders by one property of the record: ThenBy on an ordered sequence, OrderBy
		/// otherwise; a null direction takes DefaultAscending.
		/// </summary>
		public abstract class RecordColumnOptions<ItemType> : AppendResult
		{
			private readonly string name;
			private readonly string property;
			protected RecordColumnOptions(string name, string property)
			{
				this.name = name;
				this.property = property;
			}
			protected RecordColumnOptions(string name, string property, bool isFileAttribute, bool isSet, bool isNegated) : this(name, property)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public override string Name { get { return name; } }
			public override string Property { get { return property; } }
			public override void Append<TElement>(ref IEnumerable<TElement> items, bool? ascending, out AppendResult result, out bool ok)
			{
				ok = true;
				result = this;
				bool up = ascending.HasValue ? ascending.Value : DefaultAscending;
				ParameterExpression d = Expression.Parameter(typeof(TElement), "d");
				Expression<Func<TElement, object>> key = Expression.Lambda<Func<TElement, object>>(Expression.Convert(Expression.PropertyOrField(d, property), typeof(object)), d);
				if (items is IOrderedQueryable<TElement> && (items as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
					items = up ? ((IOrderedQueryable<TElement>)items).ThenBy(key) : ((IOrderedQueryable<TElement>)items).ThenByDescending(key);
				else if (items is IQueryable<TElement>)
					items = up ? ((IQueryable<TElement>)items).OrderBy(key) : ((IQueryable<TElement>)items).OrderByDescending(key);
				else if (items is IOrderedEnumerable<TElement>)
					items = up ? ((IOrderedEnumerable<TElement>)items).ThenBy(key.Compile()) : ((IOrderedEnumerable<TElement>)items).ThenByDescending(key.Compile());
				else
					items = up ? items.OrderBy(key.Compile()) : items.OrderByDescending(key.Compile());
			}
		}

		/// <summary>Node 2's source: ordered by BaseUrl, then as NameOrderedSource.</summary>
		public partial class FolderColumnSource<ItemType>
		{
			public override IEnumerable<ItemType> QueryRecords(DataItem master, out bool ok) { return QueryOrdered("_2049225517", SelectedNames, master, out ok); }
		}

		/// <summary>Node 3's source: ordered by ContentUrl, then as NameOrderedSource.</summary>
		public class PathColumnSource<ItemType> : EntitySource<ItemType> where ItemType : DataItem
		{
			protected string[] SelectedNames = null;
			public PathColumnSource(string[] selectedNames) : base() { SelectedNames = selectedNames; }
			public override IQueryCopy CloneWithState() { return new PathColumnSource<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr }; }
			public override IEnumerable<ItemType> QueryRecords(DataItem master, out bool ok) { return QueryOrdered("_922657072", SelectedNames, master, out ok); }
		}

		/// <summary>Node 4's source: ordered by IconUrl, then as NameOrderedSource.</summary>
		public class SizeColumnSource<ItemType> : EntitySource<ItemType> where ItemType : DataItem
		{
			protected string[] SelectedNames = null;
			public SizeColumnSource(string[] selectedNames) : base() { SelectedNames = selectedNames; }
			public override IQueryCopy CloneWithState() { return new SizeColumnSource<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr }; }
			public override IEnumerable<ItemType> QueryRecords(DataItem master, out bool ok) { return QueryOrdered("__2110921807", SelectedNames, master, out ok); }
		}

		/// <summary>Node 5's source: ordered by LinkTitle, then as NameOrderedSource.</summary>
		public class DateColumnSource<ItemType> : EntitySource<ItemType> where ItemType : DataItem
		{
			protected string[] SelectedNames = null;
			public DateColumnSource(string[] selectedNames) : base() { SelectedNames = selectedNames; }
			public override IQueryCopy CloneWithState() { return new DateColumnSource<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr }; }
			public override IEnumerable<ItemType> QueryRecords(DataItem master, out bool ok) { return QueryOrdered("_739430690", SelectedNames, master, out ok); }
		}

		public abstract partial class EntitySource<ItemType>
		{
			/// <summary>
			/// NameOrderedSource's pipeline over another key: order by the property (ascending per the context),
			/// let the context's sort node go on, append the selected names not yet keyed, then the key filter.
			/// </summary>
			protected IEnumerable<ItemType> QueryOrdered(string keyProperty, string[] selectedNames, DataItem master, out bool ok)
			{
				ok = true;
				ParameterExpression kp = Expression.Parameter(typeof(ItemType), "d");
				Expression<Func<ItemType, object>> key = Expression.Lambda<Func<ItemType, object>>(Expression.Convert(Expression.PropertyOrField(kp, keyProperty), typeof(object)), kp);
				IEnumerable<ItemType> items;
				if (QueryContext._566407612)
					items = Source is IQueryable<ItemType> ? Source.AsQueryable().OrderBy(key) : Source.OrderBy(key.Compile());
				else
					items = Source is IQueryable<ItemType> ? Source.AsQueryable().OrderByDescending(key) : Source.OrderByDescending(key.Compile());
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out ok);
					if (!ok) return null;
				}
				if (selectedNames != null && selectedNames.Length > 0)
				{
					FileNode[] props = QueryContext.__1125584296;
					foreach (FileNode mi in QueryContext._976691184.Where(p => selectedNames.Contains(p.Name)))
					{
						if (mi._213761316 == true || (mi._426120368 != null && mi._426120368._213761316 == true)) continue;
						if (props.Any(p => p.Name == mi.Name)) continue;
						AppendResult appendResult;
						mi._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out ok);
						if (!ok) return null;
					}
				}
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression pe;
				if (FilterExpression != null)
					pe = FilterExpression.Parameters[0];
				else
				{
					if (_1860837233 == null) _1860837233 = Expression.Parameter(typeof(ItemType), "d");
					pe = _1860837233;
				}
				_147161953(master, selectedNames, pe, out filterExpr, out predicate, out ok);
				if (!ok) return null;
				if (FilterExpression != null)
				{
					if (filterExpr != null)
					{
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpr.Body, FilterExpression.Body), new ParameterExpression[] { pe });
						Func<ItemType, bool> first = predicate;
						combined = d => first(d) && FilterPredicate(d);
					}
					else
					{
						filterExpr = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if (filterExpr != null)
				{
					if (items is IQueryable<ItemType>)
						items = items.AsQueryable().Where(filterExpr);
					else
						items = items.Where(combined != null ? combined : predicate);
				}
				return items;
			}
		}
	}
}
