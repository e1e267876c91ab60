namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Threading;
	using System;
	
	public partial class FileFilterCatalog : global::System.Windows.DependencyObject, IPagedDocument
	{
		public partial class CompositeSortColumn<ItemType> : AppendResult
		{
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult lastNode, out bool succeeded)
			{
				Append<T>(ref Enum, null, out lastNode, out succeeded);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				var parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				var member = Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "_380215588");
				var keySelector = Expression.Lambda(member, new ParameterExpression[]{parameter}) as Expression<Func<T, DateTime?>>;
				var compiledSelector = keySelector.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) 
				{
					if(isAscending)
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<T>) 
				{
					if(isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<T>) 
				{
					if(isAscending)
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
					else
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
				}
				else
				{
					if(isAscending)
						Enum = Enum.OrderBy(compiledSelector);
					else
						Enum = Enum.OrderByDescending(compiledSelector);
				}
			}

			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter.Type == typeof(ItemType) ? parameter : null;
				var keySelector = Expression.Lambda(Expression.PropertyOrField(source, "_380215588"), new ParameterExpression[]{parameter}) as Expression<Func<T, DateTime?>>;
				var compiledSelector = keySelector.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) 
				{
					if(isAscending)
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<T>) 
				{
					if(isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<T>) 
				{
					if(isAscending)
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
					else
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
				}
				else
				{
					if(isAscending)
						Enum = Enum.OrderBy(compiledSelector);
					else
						Enum = Enum.OrderByDescending(compiledSelector);
				}
			}

			protected override void BuildSortChain()
			{
				var list = new List<AppendResult>()
				{
					new FileFilterCatalog.DefaultRowRule<ItemType>(false, false, false, false),
				new FileFilterCatalog.DisplayNameColumn<ItemType>(false, false, false, false),
				new FileFilterCatalog.BackupRootColumn<ItemType>(true, true, true, false),
				new FileFilterCatalog.BytesUnderColumn<ItemType>(true, true, false, false),
				new FileFilterCatalog.FolderIdFilterRule<ItemType>(true, true, false, false),
				new FileFilterCatalog.FolderExistsColumn<ItemType>(false, false, true, false),
				new FileFilterCatalog.CreateTimeColumn<ItemType>(true, true, false, false),
				new FileFilterCatalog.FolderIdLinkRule<ItemType>(false, false, false, false),
				new FileFilterCatalog.FolderIdMarkRule<ItemType>(true, true, true, false),
				new FileFilterCatalog.FolderIdStatusRule<ItemType>(true, true, false, false),
				new FileFilterCatalog.FolderIdPinRule<ItemType>(true, true, false, false),
				new FileFilterCatalog.FolderIdHideRule<ItemType>(true, true, false, false),
				};
				if(FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]
					{
						new FileFilterCatalog.ChildListRule<ItemType>(true, false, false),
					new FileFilterCatalog.ChildTreeRule<ItemType>(true, false, false),
					});
				}
				
				if(!DisableDefaultSort)
				{
					foreach (AppendResult item in list)
					{
						item.DisableDefaultSort = false;
					}
					if(ColumnSource != null)
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if(column is GroupMarker)
							{
								list.Add(column);
								break;
							}
						}
				}
				Items = list.ToArray();
			}
		}

		public class FolderIdHideRule<ItemType> : AppendResult
		{
			public FolderIdHideRule()
			{
			}

			public FolderIdHideRule(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public FolderIdHideRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateEmpty()
			{
				return new FileFilterCatalog.FolderIdHideRule<ItemType>();
			}

			public override string Name
			{
				get
				{
					return "LastWrite";
				}
			}
			
			public override string Property
			{
				get
				{
					return "_1879829469";
				}
			}

			public override AppendResult Next
			{
				get
				{
					return null;
				}
				set
				{
				}
			}
			
			public override void ApplySortChain<T>(ref IEnumerable<T> Enum, out bool succeeded)
			{	
				AppendResult lastNode;
				Append(ref Enum, out lastNode, out succeeded);
				if(!(lastNode.NextInChain == null || !succeeded))
					lastNode.NextInChain.ApplySortChain<T>(ref Enum, out succeeded);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult lastNode, out bool succeeded)
			{
				Append<T>(ref Enum, null, out lastNode, out succeeded);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				var parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				var member = Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "_1879829469");
				var keySelector = Expression.Lambda(member, new ParameterExpression[]{parameter}) as Expression<Func<T, DateTime?>>;
				var compiledSelector = keySelector.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) 
				{
					if(isAscending)
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<T>) 
				{
					if(isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<T>) 
				{
					if(isAscending)
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
					else
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
				}
				else
				{
					if(isAscending)
						Enum = Enum.OrderBy(compiledSelector);
					else
						Enum = Enum.OrderByDescending(compiledSelector);
				}
			}

			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter.Type == typeof(ItemType) ? parameter : null;
				var keySelector = Expression.Lambda(Expression.PropertyOrField(source, "_1879829469"), new ParameterExpression[]{parameter}) as Expression<Func<T, DateTime?>>;
				var compiledSelector = keySelector.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) 
				{
					if(isAscending)
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<T>) 
				{
					if(isAscending)
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<T>) 
				{
					if(isAscending)
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
					else
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
				}
				else
				{
					if(isAscending)
						Enum = Enum.OrderBy(compiledSelector);
					else
						Enum = Enum.OrderByDescending(compiledSelector);
				}
			}

			protected override void BuildSortChain()
			{
				var list = new List<AppendResult>()
				{
					new FileFilterCatalog.DefaultRowRule<ItemType>(false, false, false, false),
				new FileFilterCatalog.DisplayNameColumn<ItemType>(false, false, false, false),
				new FileFilterCatalog.BackupRootColumn<ItemType>(true, true, true, false),
				new FileFilterCatalog.BytesUnderColumn<ItemType>(true, true, false, false),
				new FileFilterCatalog.FolderIdFilterRule<ItemType>(true, true, false, false),
				new FileFilterCatalog.FolderExistsColumn<ItemType>(false, false, true, false),
				new FileFilterCatalog.CreateTimeColumn<ItemType>(true, true, false, false),
				new FileFilterCatalog.FolderIdLinkRule<ItemType>(false, false, false, false),
				new FileFilterCatalog.FolderIdMarkRule<ItemType>(true, true, true, false),
				new FileFilterCatalog.FolderIdStatusRule<ItemType>(true, true, false, false),
				new FileFilterCatalog.FolderIdPinRule<ItemType>(true, true, false, false),
				new FileFilterCatalog.CompositeSortColumn<ItemType>(true, true, false, false),
				};
				if(FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]
					{
						new FileFilterCatalog.ChildListRule<ItemType>(true, false, false),
					new FileFilterCatalog.ChildTreeRule<ItemType>(true, false, false),
					});
				}
				
				if(!DisableDefaultSort)
				{
					foreach (AppendResult item in list)
					{
						item.DisableDefaultSort = false;
					}
					if(ColumnSource != null)
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if(column is GroupMarker)
							{
								list.Add(column);
								break;
							}
						}
				}
				Items = list.ToArray();
			}
		}

		public class ChildListRule<ItemType> : AppendResult
		{
			private AppendResult nextColumn = null;
			protected FileFilterCatalog catalog = null;
			public ChildListRule()
			{
				IsGroupOnly = true;
				DisableDefaultSort = false;
			}

			public ChildListRule(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsGroupOnly = true;
				IsNegated = isNegated;
				DisableDefaultSort = false;
			}

			public override AppendResult CreateEmpty()
			{
				return new FileFilterCatalog.ChildListRule<ItemType>();
			}

			public override AppendResult CopyState()
			{
				var result = base.CopyState();
				(result as FileFilterCatalog.ChildListRule<ItemType>).catalog = catalog;
				return result;
			}

			public override string Name
			{
				get
				{
					return "UpperRef";
				}
			}
			
			public override string Property
			{
				get
				{
					return "_1243042837";
				}
			}

			public override AppendResult Next
			{
				get
				{
					return nextColumn;
				}
				set
				{
					nextColumn = value;
				}
			}
			
			public override void ApplySortChain<T>(ref IEnumerable<T> Enum, out bool succeeded)
			{	
				AppendResult lastNode;
				Append(ref Enum, out lastNode, out succeeded);
				if(lastNode != null && lastNode.NextInChain != null && succeeded)
					lastNode.NextInChain.ApplySortChain<T>(ref Enum, out succeeded);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult lastNode, out bool succeeded)
			{
				Append<T>(ref Enum, null, out lastNode, out succeeded);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = null;
				if(Next != null)
				{
					var parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
					var source = Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "_1243042837");
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = source;
					Next.Append<T>(parameter, source, ref Enum, ascending, out lastNode, out succeeded);
				}
			}

			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = null;
				if(Next != null)
				{
					SortContext.CachedParameter = parameter;
					SortContext.CachedMemberSource = source;
					source = Expression.PropertyOrField(source, "_1243042837");
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = source;
					Next.Append<T>(parameter, source, ref Enum, ascending, out lastNode, out succeeded);
				}
			}

			protected override void BuildSortChain()
			{
				catalog = new FileFilterCatalog();
				catalog.LoadEntries(true);
				var list = new List<AppendResult>();
				foreach (FileNode node in catalog.SortedItems)
				{
				list.Add(node.SortColumn);
				node.SortColumn.DisableDefaultSort = false;
				}
				Items = list.ToArray();
			}
		}

		public class ChildTreeRule<ItemType> : AppendResult
		{
			private AppendResult nextColumn = null;
			protected FileFilterCatalog catalog = null;
			public ChildTreeRule()
			{
				IsGroupOnly = true;
				DisableDefaultSort = false;
			}

			public ChildTreeRule(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsGroupOnly = true;
				IsNegated = isNegated;
				DisableDefaultSort = false;
			}

			public override AppendResult CreateEmpty()
			{
				return new FileFilterCatalog.ChildTreeRule<ItemType>();
			}

			public override AppendResult CopyState()
			{
				var result = base.CopyState();
				(result as FileFilterCatalog.ChildTreeRule<ItemType>).catalog = catalog;
				return result;
			}

			public override string Name
			{
				get
				{
					return "FolderRootRef";
				}
			}
			
			public override string Property
			{
				get
				{
					return "_1140664790";
				}
			}

			public override AppendResult Next
			{
				get
				{
					return nextColumn;
				}
				set
				{
					nextColumn = value;
				}
			}
			
			public override void ApplySortChain<T>(ref IEnumerable<T> Enum, out bool succeeded)
			{	
				AppendResult lastNode;
				Append(ref Enum, out lastNode, out succeeded);
				if(lastNode != null && lastNode.NextInChain != null && succeeded)
					lastNode.NextInChain.ApplySortChain<T>(ref Enum, out succeeded);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult lastNode, out bool succeeded)
			{
				Append<T>(ref Enum, null, out lastNode, out succeeded);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = null;
				if(Next != null)
				{
					var parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
					var source = Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "_1140664790");
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = source;
					Next.Append<T>(parameter, source, ref Enum, ascending, out lastNode, out succeeded);
				}
			}

			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = null;
				if(Next != null)
				{
					SortContext.CachedParameter = parameter;
					SortContext.CachedMemberSource = source;
					source = Expression.PropertyOrField(source, "_1140664790");
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = source;
					Next.Append<T>(parameter, source, ref Enum, ascending, out lastNode, out succeeded);
				}
			}

			protected override void BuildSortChain()
			{
				catalog = new FileFilterCatalog();
				catalog.LoadEntries(true);
				var list = new List<AppendResult>();
				foreach (FileNode node in catalog.SortedItems)
				{
				list.Add(node.SortColumn);
				node.SortColumn.DisableDefaultSort = false;
				}
				Items = list.ToArray();
			}
		}

		public class CurrentTableSortColumn<ItemType> : GroupMarker
		{
			public override string SourceKey
			{
				get
				{
					return "_2012052030";
				}
			}

			private AppendResult nextColumn = null;
			public CurrentTableSortColumn()
			{
				IsGroupOnly = true;
			}

			public override string Name
			{
				get
				{
					return "CurrentTable";
				}
			}
			
			public override string Property
			{
				get
				{
					return "__1879299157";
				}
			}

			public override AppendResult Next
			{
				get
				{
					return nextColumn;
				}
				set
				{
					nextColumn = value;
				}
			}
			
			public override AppendResult CreateEmpty()
			{
				return new FileFilterCatalog.CurrentTableSortColumn<ItemType>();
			}

			public override void ApplySortChain<T>(ref IEnumerable<T> Enum, out bool succeeded)
			{	
				AppendResult lastNode;
				Append(ref Enum, out lastNode, out succeeded);
				if(lastNode != null && lastNode.NextInChain != null && succeeded)
					lastNode.NextInChain.ApplySortChain<T>(ref Enum, out succeeded);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult lastNode, out bool succeeded)
			{
				Append<T>(ref Enum, null, out lastNode, out succeeded);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = null;
				if(Next != null)
				{
					Next.SortContext.CachedParameter = SortContext.CachedParameter;
					Next.SortContext.CachedMemberSource = null;
					Next.Append<T>(ref Enum, ascending, out lastNode, out succeeded);
				}
			}

			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastNode, out bool succeeded)
			{
				succeeded = true;
				lastNode = null;
				if(Next != null)
				{
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = null;
					Next.Append<T>(ref Enum, ascending, out lastNode, out succeeded);
				}
			}

			protected override void BuildSortChain()
			{
			}
		}

		private sealed class FirstItemMatcher
		{
			public FileSystemDataSource target;

			public bool IsSameItem(FileSystemDataSource item)
			{
				return item.Title == target.Title && item.IsVisible == target.IsVisible;
			}
		}

		private sealed class SecondItemMatcher
		{
			public FileSystemDataSource target;

			public bool IsSameEntry(FileSystemDataSource item)
			{
				return item.Title == target.Title && item.IsVisible == target.IsVisible;
			}
		}

		private sealed partial class ItemEnumerator : IEnumerable<FileSystemDataSource>, IEnumerable, IEnumerator<FileSystemDataSource>, IEnumerator, IDisposable
		{
			private FileSystemDataSource current;
			private int state;
			private int initialThreadId;
			public FileFilterCatalog owner;
			public bool hasMore;
			public PageContext currentPage;
			public FileSystemDataSource currentItem;
			public IEnumerator<PageContext> pageCursor;
			public IEnumerator<FileSystemDataSource> ItemCursor;

			IEnumerator<FileSystemDataSource> IEnumerable<FileSystemDataSource>.GetEnumerator()
			{
				ItemEnumerator enumerator;
				if (Thread.CurrentThread.ManagedThreadId == initialThreadId && state == -2)
				{
					state = 0;
					enumerator = this;
				}
				else
				{
					enumerator = new ItemEnumerator(0);
					enumerator.owner = owner;
				}
				return enumerator;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<FileSystemDataSource>)this).GetEnumerator();
			}

			bool IEnumerator.MoveNext()
			{
				bool handled = false;
				try
				{
					bool resumeItems;
					switch (state)
					{
						case 0:
							state = -1;
							owner.PageIndexes = null;
							resumeItems = false;
							break;
						case 3:
							state = 2;
							resumeItems = true;
							break;
						default:
							handled = true;
							return false;
					}
					while (true)
					{
						if (!resumeItems)
						{
							hasMore = true;
							owner.MovePages(owner.MinPages, out hasMore);
							if (!hasMore)
							{
								handled = true;
								return false;
							}
							pageCursor = owner.PageIndexes.GetEnumerator();
							state = 1;
						}
						while (resumeItems || pageCursor.MoveNext())
						{
							if (!resumeItems)
							{
								currentPage = pageCursor.Current;
								ItemCursor = currentPage.Items.GetEnumerator();
								state = 2;
							}
							resumeItems = false;
							if (ItemCursor.MoveNext())
							{
								currentItem = ItemCursor.Current;
								current = currentItem;
								state = 3;
								handled = true;
								return true;
							}
							DisposeItemCursor();
						}
						DisposeSourceCursor();
						if (!owner.CanUndo)
						{
							handled = true;
							return false;
						}
					}
				}
				finally
				{
					if (!handled)
						((IDisposable)this).Dispose();
				}
			}

			FileSystemDataSource IEnumerator<FileSystemDataSource>.Current
			{
				get
				{
					return current;
				}
			}

			void IEnumerator.Reset()
			{
				throw new NotSupportedException();
			}
		}
	}
}
#pragma warning restore 1591
