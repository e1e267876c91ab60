using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView8
	{
		/// <summary>
		/// The page factory and page add that CreatePage and InitializePage marshal to the dispatcher
		/// thread, as the other views declare theirs over their own page kinds.
		/// </summary>
		private delegate DocumentPage CreatePageHandler();

		private delegate void AddPageHandler(DocumentPage page);

		public abstract partial class FileQueryBase<TItem>
		{
			/// <summary>
			/// The record of Source with the given label that passes the applied filter, which
			/// BindItemRecord and FindItem9 rebind an item to (as FileListView10's query base finds its
			/// records): the expression for a query source, the compiled predicate in memory.
			/// </summary>
			public override IFileEntry FindRecord(string label)
			{
				if (Source == null)
					return null;
				if (FilterExpression == null)
					return Source.Where(d => d.Label == label).SingleOrDefault();
				if (Source is IQueryable<TItem>)
					return Source.AsQueryable().Where(d => d.Label == label).Where(FilterExpression).SingleOrDefault();
				return Source.Where(d => d.Label == label).Where(FilterPredicate).SingleOrDefault();
			}
		}

		/// <summary>
		/// The filter root of FileListView8 (its web address records, FileRecord13): the filter text that
		/// ApplyFilter parses and the node its query base creates. It lists FileID over FileRecord13 first,
		/// then the file fields of FileQueryNode, as the other file views' roots (FileIdQueryNode,
		/// ExtendedFileCriteria) list theirs.
		/// </summary>
		public class ExpressionBuilder : FileQueryNode
		{
			private ObservableCollection<FieldDescriptor> fields;

			public ExpressionBuilder() : this(false)
			{
			}

			public ExpressionBuilder(bool excludeEntityCommandFields) : base(true)
			{
				fields = new ObservableCollection<FieldDescriptor>();
				dataEntityType = typeof(FileRecord13);
				FieldDescriptor2 textCriterion = new FieldDescriptor2(typeof(FileRecord13), typeof(string), "__390303800", "FileID", false, false);
				textCriterion.ContainingNode = this;
				fields.Add(new FieldDescriptor("__390303800", "FileID", textCriterion));
				foreach (FieldDescriptor baseItem in base.Grammar)
					if (!fields.Any(x => x.FieldName == baseItem.FieldName))
						fields.Add(baseItem);
				Entries = new ObservableCollection<FieldDescriptor>();
				if (!excludeEntityCommandFields)
				{
					fields.Add(new FieldDescriptor("", "(", null) { Description = "Sub-expression" });
					fields.Add(new FieldDescriptor("", "!", null) { Description = "Not" });
					Entries.Add(new FieldDescriptor("", "(", null) { Description = "Sub-expression" });
				}
				IsDetached = excludeEntityCommandFields;
			}

			public override ObservableCollection<FieldDescriptor> Grammar
			{
				get { return (PendingOpenToken != null || (PendingToken != null && !IsOpenGroup)) ? Entries : fields; }
			}

			public override FilterExpression CreateNode()
			{
				return new ExpressionBuilder() { Context = Context };
			}

			public override SearchNode CreateChild(bool isRoot)
			{
				return new ExpressionBuilder() { IsRoot = isRoot, Context = Context };
			}
		}

		/// <summary>
		/// The column of the flat-rows node (BuildColumns' priority 23): a group that sorts nothing itself
		/// and hands the sort on to the column after it, with the parameter it was given, as the other
		/// views' current-table columns do.
		/// </summary>
		public class FlatRowsOptions<ItemType> : GroupMarker
		{
			public FlatRowsOptions()
			{
				IsGroupOnly = true;
			}

			public override string Name { get { return "CurrentTable"; } }

			public override string Property { get { return "__1879299157"; } }

			public override AppendResult CreateNew()
			{
				return new FlatRowsOptions<ItemType>();
			}

			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool proceed)
			{
				proceed = true;
				result = null;
				if (Next != null)
				{
					Next.SortContext.CachedParameter = SortContext.CachedParameter;
					Next.SortContext.CachedMemberSource = null;
					Next.Append<T>(ref Enum, ascending, out result, out proceed);
				}
			}

			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool proceed)
			{
				proceed = true;
				result = null;
				if (Next != null)
				{
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = null;
					Next.Append<T>(ref Enum, ascending, out result, out proceed);
				}
			}
		}
	}
}
