namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System;
	public partial class FileListView10 : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class LastWriteRule<ItemType> : AppendResult
		{
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = this;
				var desc = ascending.HasValue ? ascending.Value : DefaultAscending;
				var parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
				var EP = SortContext.CachedMemberSource == null ? Expression.Lambda(Expression.PropertyOrField(parameter, "UpdatedOn"), parameter) as Expression<Func<TEntity, DateTime?>> : Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "UpdatedOn"), parameter) as Expression<Func<TEntity, DateTime?>>;
				var d = EP.Compile();
				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					if (desc) Enum = (Enum as IOrderedQueryable<TEntity>).ThenBy(EP);
					else Enum = (Enum as IOrderedQueryable<TEntity>).ThenByDescending(EP);
				}
				else if (Enum is IQueryable<TEntity>)
				{
					if (desc) Enum = (Enum as IQueryable<TEntity>).OrderBy(EP);
					else Enum = (Enum as IQueryable<TEntity>).OrderByDescending(EP);
				}
				else
				{
					if (Enum is IOrderedEnumerable<TEntity>)
					{
						if (desc) Enum = (Enum as IOrderedEnumerable<TEntity>).ThenBy(d);
						else Enum = (Enum as IOrderedEnumerable<TEntity>).ThenByDescending(d);
					}
					else
					{
						if (desc) Enum = Enum.OrderBy(d);
						else Enum = Enum.OrderByDescending(d);
					}
				}
			}
			public override void Append<TEntity>(ParameterExpression parameter, Expression source, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = this;
				var desc = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<TEntity, DateTime?>> EP = Expression.Lambda(Expression.PropertyOrField(source, "UpdatedOn"), parameter) as Expression<Func<TEntity, DateTime?>>;
				var d = EP.Compile();
				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					if (desc) Enum = (Enum as IOrderedQueryable<TEntity>).ThenBy(EP);
					else Enum = (Enum as IOrderedQueryable<TEntity>).ThenByDescending(EP);
				}
				else if (Enum is IQueryable<TEntity>)
				{
					if (desc) Enum = (Enum as IQueryable<TEntity>).OrderBy(EP);
					else Enum = (Enum as IQueryable<TEntity>).OrderByDescending(EP);
				}
				else
				{
					if (Enum is IOrderedEnumerable<TEntity>)
					{
						if (desc) Enum = (Enum as IOrderedEnumerable<TEntity>).ThenBy(d);
						else Enum = (Enum as IOrderedEnumerable<TEntity>).ThenByDescending(d);
					}
					else
					{
						if (desc) Enum = Enum.OrderBy(d);
						else Enum = Enum.OrderByDescending(d);
					}
				}
			}
			protected override void BuildSteps()
			{
				var list = new List<AppendResult>(new AppendResult[] {
					new BasicFilter<ItemType>(false, false, false, false),
					new DateSort<ItemType>(false, false, false, true),
					new HiddenFilter<ItemType>(false, false, false, true),
					new FolderFilter<ItemType>(true, false, false, true),
					new ExtensionSort<ItemType>(true, true, true, false),
					new ArchiveFilter2<ItemType>(true, false, false, false),
					new CreateTimeSort<ItemType>(true, true, false, true),
					new FileExistsFilter<ItemType>(false, false, true, false),
					new CreatedSort<ItemType>(false, false, true, false),
					new AccessedSort<ItemType>(false, false, false, false),
					new AttributeSort<ItemType>(true, true, true, false),
					new EncryptedSort<ItemType>(true, true, true, false),
					new DateSortRule<ItemType>(true, true, false, false),
					new CompressedFilter<ItemType>(true, true, false, false),
					new ChecksumSort<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[] { new ArchiveSort<ItemType>(false, false, false) });
				}
				if (!DisableDefaultSort)
				{
					foreach (var item in list)
					{
						item.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult item in ColumnSource.Columns)
						{
							if (item is GroupMarker)
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				Items = list.ToArray();
			}
		}
		public class ArchiveSort<ItemType> : AppendResult
		{
			private AppendResult _next = null;
			protected FileFilterCatalog set = null;
			public ArchiveSort()
			{
				IsGroupOnly = true;
				DisableDefaultSort = false;
			}
			public ArchiveSort(bool isFileAttribute, bool isSet, bool isNegated)
				: base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsGroupOnly = true;
				IsNegated = isNegated;
				DisableDefaultSort = false;
			}
			public override AppendResult CreateNew()
			{
				return new ArchiveSort<ItemType>();
			}
			public override AppendResult CloneWithSet()
			{
				var result = base.CloneWithSet();
				(result as ArchiveSort<ItemType>).set = set;
				return result;
			}
			public override string Name { get { return "FolderRef"; } }
			public override string Property { get { return "CurrentPage"; } }
			public override AppendResult Next
			{
				get
				{
					return _next;
				}
				set
				{
					_next = value;
				}
			}
			public override void Apply<TEntity>(ref IEnumerable<TEntity> Enum, out bool succeeded)
			{
				AppendResult lastNode;
				Append<TEntity>(ref Enum, out lastNode, out succeeded);
				if (lastNode != null && lastNode.Continuation != null
					&& succeeded) lastNode.Continuation.Apply<TEntity>(ref Enum, out succeeded);
			}
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult lastNode, out bool succeeded)
			{
				Append<TEntity>(ref Enum, default(bool?), out lastNode, out succeeded);
			}
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = null;
				if (Next != null)
				{
					Expression exp;
					ParameterExpression ep;
					if (SortContext.CachedParameter == null)
						ep = Expression.Parameter(typeof(ItemType), "d");
					else ep = SortContext.CachedParameter;
					if (SortContext.CachedMemberSource == null)
					{
						exp = Expression.PropertyOrField(ep, "CurrentPage");
					}
					else
					{
						exp = Expression.PropertyOrField(SortContext.CachedMemberSource, "CurrentPage");
					}
					Next.SortContext.CachedParameter = ep;
					Next.SortContext.CachedMemberSource = exp;

					Next.Append<TEntity>(ep, exp, ref Enum, ascending, out lastNode, out succeeded);
				}
			}
			public override void Append<TEntity>(ParameterExpression parameter, Expression source, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = null;
				if (Next != null)
				{
					SortContext.CachedParameter = parameter;
					SortContext.CachedMemberSource = source;

					source = Expression.PropertyOrField(source, "CurrentPage");

					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = source;

					Next.Append<TEntity>(parameter, source, ref Enum, ascending, out lastNode, out succeeded);
				}
			}
			protected override void BuildSteps()
			{
				set = new FileFilterCatalog();
				set.LoadEntries(true);
				var list = new List<AppendResult>();
				foreach (FileNode item in set.SortedItems)
				{
					list.Add(item.SortNode);
					item.SortNode.DisableDefaultSort = false;
				}
				Items = list.ToArray();
			}
		}
		public interface FileEntityQuery
		{
			List<string> Search(string query);
			List<string> SearchTop(string query, int number);
			List<string> SearchPage(string query, int ipage, int pagesize);
			void ClearSearch();
			SearchNode2 SearchNode { get; set; }
		}
		private delegate ShellItemsPanel CreatePageHandler();
		private delegate int GetNextPageIndexHandler();
		private delegate void ShowPagesHandler(int start, int count);
		private delegate void AddPageHandler(ShellItemsPanel page);
		public class CurrentTableSortNode<ItemType> : GroupMarker
		{
			public override string FilterKey
			{
				get
				{
					return "__67917807";
				}
			}
			private AppendResult _next = null;
			public CurrentTableSortNode()
			{
				IsGroupOnly = true;
			}
			public override string Name { get { return "CurrentTable"; } }
			public override string Property { get { return "__1879299157"; } }
			public override AppendResult Next
			{
				get
				{
					return _next;
				}
				set
				{
					_next = value;
				}
			}
			public override AppendResult CreateNew()
			{
				return new CurrentTableSortNode<ItemType>();
			}
			public override void Apply<TEntity>(ref IEnumerable<TEntity> Enum, out bool succeeded)
			{
				AppendResult lastNode;
				Append<TEntity>(ref Enum, out lastNode, out succeeded);
				if (lastNode != null && lastNode.Continuation != null
					&& succeeded) lastNode.Continuation.Apply<TEntity>(ref Enum, out succeeded);
			}
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult lastNode, out bool succeeded)
			{
				Append<TEntity>(ref Enum, default(bool?), out lastNode, out succeeded);
			}
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = null;
				if (Next != null)
				{
					Next.SortContext.CachedParameter = SortContext.CachedParameter;
					Next.SortContext.CachedMemberSource = null;

					Next.Append<TEntity>(ref Enum, ascending, out lastNode, out succeeded);
				}
			}
			public override void Append<TEntity>(ParameterExpression parameter, Expression source, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = null;
				if (Next != null)
				{
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = null;

					Next.Append<TEntity>(ref Enum, ascending, out lastNode, out succeeded);
				}
			}
			protected override void BuildSteps()
			{

			}
		}
	}
}
