namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListPanel : System.Windows.DependencyObject, IPagedDocument
	{
		#region Class Information
		public partial class FourthQuery<ItemType> : FileListPanel.CachedQueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase, GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem
		{
			public override System.Collections.Generic.IEnumerable<ItemType> EnumerateSource(
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem context, out bool succeeded)
			{
				System.Collections.Generic.IEnumerable<ItemType> items;
				FilterContext filterContext = new FilterContext();
				filterContext.Owner = this;
				succeeded = true;
				if (QueryContext.SortAscending)
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						items = System.Linq.Queryable.OrderBy<ItemType, string>(
							System.Linq.Queryable.AsQueryable<ItemType>(Source), d => d.SortKey);
					}
					else
					{
						if (ascendingKeySelector == null)
							ascendingKeySelector = new System.Func<ItemType, string>(SelectName);
						items = System.Linq.Enumerable.OrderBy<ItemType, string>(Source, ascendingKeySelector);
					}
				}
				else
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						items = System.Linq.Queryable.OrderByDescending<ItemType, string>(
							System.Linq.Queryable.AsQueryable<ItemType>(Source), d => d.SortKey);
					}
					else
					{
						if (descendingKeySelector == null)
							descendingKeySelector = new System.Func<ItemType, string>(SelectNameDescending);
						items = System.Linq.Enumerable.OrderByDescending<ItemType, string>(Source, descendingKeySelector);
					}
				}
				if (QueryContext.NextNode != null)
				{
					QueryContext.NextNode.Sorter.ApplyToChain<ItemType>(ref items, out succeeded);
					if (!succeeded)
						return null;
				}
				if (Names != null && Names.Length > 0)
				{
					System.Collections.Generic.IEnumerable<FileNode> selected =
						System.Linq.Enumerable.Where<FileNode>(QueryContext.Columns, MatchesNames);
					FileNode[] applied = QueryContext.AppliedNodes;
					foreach (FileNode node in selected)
					{
						if (node.IsHidden || node.ColumnSource != null && node.ColumnSource.IsHidden)
							continue;
						bool found = false;
						foreach (FileNode appliedNode in applied)
						{
							if (appliedNode.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult appended;
							node.Sorter.Append<ItemType>(ref items, new bool?(QueryContext.SortAscending), out appended, out succeeded);
							if (!succeeded)
								return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
				filterContext.Predicate = null;
				System.Func<ItemType, bool> combined = null;
				System.Linq.Expressions.ParameterExpression parameter;
				if (CurrentExpression != null)
				{
					parameter = CurrentExpression.Parameters[0];
				}
				else
				{
					if (RootParameter == null)
						RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					parameter = RootParameter;
				}
				BuildFilter(context, Names, parameter, out filter, out filterContext.Predicate, out succeeded);
				if (!succeeded)
					return null;
				if (CurrentExpression != null)
				{
					if (filter != null)
					{
						filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
							System.Linq.Expressions.Expression.AndAlso(filter.Body, CurrentExpression.Body), parameter);
						combined = new System.Func<ItemType, bool>(filterContext.MatchesBoth);
					}
					else
					{
						filter = CurrentExpression;
						filterContext.Predicate = CurrentPredicate;
					}
				}
				if (filter != null)
				{
					if (items is System.Linq.IQueryable<ItemType>)
						items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filter);
					else
						items = System.Linq.Enumerable.Where<ItemType>(items, combined ?? filterContext.Predicate);
				}
				return items;
			}
			private static string SelectName(ItemType d)
			{
				return d.SortKey;
			}
			private static string SelectNameDescending(ItemType d)
			{
				return d.SortKey;
			}
			private bool MatchesNames(FileNode d)
			{
				return System.Linq.Enumerable.Contains<string>(Names, d.Name);
			}
			internal sealed class FilterContext
			{
				public System.Func<ItemType, bool> Predicate;
				public FileListPanel.FourthQuery<ItemType> Owner;
				public bool MatchesBoth(ItemType d)
				{
					return Predicate(d) && Owner.CurrentPredicate(d);
				}
			}
		}
		#endregion
		#region Class Information
		public class ExpandQuery<ItemType> : FileListPanel.CachedQueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase, GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem
		{
			private static System.Func<ItemType, string> secondaryAscendingKey;
			private static System.Func<ItemType, string> secondaryDescendingKey;
			protected System.String[] Names = null;
			public 
				ExpandQuery(System.String[] names)
			{
				Names = names;
			}
			public override IQueryCopy Clone()
			{
				return new FileListPanel.ExpandQuery<ItemType>(
					Names)
				{ParameterExpr = ParameterExpr}
					;
			}
			public override System.Collections.Generic.IEnumerable<ItemType> EnumerateSource(
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem context, out bool succeeded)
			{
				System.Collections.Generic.IEnumerable<ItemType> items;
				SecondaryFilterContext filterContext = new SecondaryFilterContext();
				filterContext.Owner = this;
				succeeded = true;
				if (QueryContext.SortAscending)
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						items = System.Linq.Queryable.OrderBy<ItemType, string>(
							System.Linq.Queryable.AsQueryable<ItemType>(Source), d => d.SecondarySortKey);
					}
					else
					{
						if (secondaryAscendingKey == null)
							secondaryAscendingKey = new System.Func<ItemType, string>(SelectSecondaryName);
						items = System.Linq.Enumerable.OrderBy<ItemType, string>(Source, secondaryAscendingKey);
					}
				}
				else
				{
					if (Source is System.Linq.IQueryable<ItemType>)
					{
						items = System.Linq.Queryable.OrderByDescending<ItemType, string>(
							System.Linq.Queryable.AsQueryable<ItemType>(Source), d => d.SecondarySortKey);
					}
					else
					{
						if (secondaryDescendingKey == null)
							secondaryDescendingKey = new System.Func<ItemType, string>(SelectSecondaryNameDescending);
						items = System.Linq.Enumerable.OrderByDescending<ItemType, string>(Source, secondaryDescendingKey);
					}
				}
				if (QueryContext.NextNode != null)
				{
					QueryContext.NextNode.Sorter.ApplyToChain<ItemType>(ref items, out succeeded);
					if (!succeeded)
						return null;
				}
				if (Names != null && Names.Length > 0)
				{
					System.Collections.Generic.IEnumerable<FileNode> selected =
						System.Linq.Enumerable.Where<FileNode>(QueryContext.Columns, MatchesNames);
					FileNode[] applied = QueryContext.AppliedNodes;
					foreach (FileNode node in selected)
					{
						if (node.IsHidden || node.ColumnSource != null && node.ColumnSource.IsHidden)
							continue;
						bool found = false;
						foreach (FileNode appliedNode in applied)
						{
							if (appliedNode.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult appended;
							node.Sorter.Append<ItemType>(ref items, new bool?(QueryContext.SortAscending), out appended, out succeeded);
							if (!succeeded)
								return null;
						}
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
				filterContext.Predicate = null;
				System.Func<ItemType, bool> combined = null;
				System.Linq.Expressions.ParameterExpression parameter;
				if (CurrentExpression != null)
				{
					parameter = CurrentExpression.Parameters[0];
				}
				else
				{
					if (RootParameter == null)
						RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					parameter = RootParameter;
				}
				BuildFilter(context, Names, parameter, out filter, out filterContext.Predicate, out succeeded);
				if (!succeeded)
					return null;
				if (CurrentExpression != null)
				{
					if (filter != null)
					{
						filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
							System.Linq.Expressions.Expression.AndAlso(filter.Body, CurrentExpression.Body), parameter);
						combined = new System.Func<ItemType, bool>(filterContext.MatchesBoth);
					}
					else
					{
						filter = CurrentExpression;
						filterContext.Predicate = CurrentPredicate;
					}
				}
				if (filter != null)
				{
					if (items is System.Linq.IQueryable<ItemType>)
						items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filter);
					else
						items = System.Linq.Enumerable.Where<ItemType>(items, combined ?? filterContext.Predicate);
				}
				return items;
			}
			private static string SelectSecondaryName(ItemType d)
			{
				return d.SecondarySortKey;
			}
			private static string SelectSecondaryNameDescending(ItemType d)
			{
				return d.SecondarySortKey;
			}
			private bool MatchesNames(FileNode d)
			{
				return System.Linq.Enumerable.Contains<string>(Names, d.Name);
			}
			internal sealed class SecondaryFilterContext
			{
				public System.Func<ItemType, bool> Predicate;
				public FileListPanel.ExpandQuery<ItemType> Owner;
				public bool MatchesBoth(ItemType d)
				{
					return Predicate(d) && Owner.CurrentPredicate(d);
				}
			}
		}
		#endregion
		#region Class Information
		public class PassThroughQuery<ItemType> : FileListPanel.CachedQueryBase<ItemType>
			where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase, GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem
		{
			public override System.String CategoryName
			{
				get
				{
					return "__758433638";
				}
			}
			public override System.String GroupName
			{
				get
				{
					return "_662402951";
				}
			}
			protected FileNode[] Items = null;
			public 
				PassThroughQuery(FileNode[] items)
			{
				Items = items;
			}
			public override IQueryCopy Clone()
			{
				return new FileListPanel.PassThroughQuery<ItemType>(
					Items)
				{ParameterExpr = ParameterExpr}
					;
			}
			public override System.Collections.Generic.IEnumerable<ItemType> EnumerateSource(
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileChangeItem context, out bool succeeded)
			{
				System.Collections.Generic.IEnumerable<ItemType> items;
				AppendResult appended;
				PassThroughFilterContext filterContext = new PassThroughFilterContext();
				filterContext.Owner = this;
				succeeded = true;
				if (QueryContext.SortAscending)
				{
					if (Source is System.Linq.IQueryable<ItemType>)
						items = System.Linq.Queryable.Select<ItemType, ItemType>(
							System.Linq.Queryable.AsQueryable<ItemType>(Source), d => d);
					else
						items = System.Linq.Enumerable.Select<ItemType, ItemType>(Source, d => d);
				}
				else
				{
					if (Source is System.Linq.IQueryable<ItemType>)
						items = System.Linq.Queryable.Select<ItemType, ItemType>(
							System.Linq.Queryable.AsQueryable<ItemType>(Source), d => d);
					else
						items = System.Linq.Enumerable.Select<ItemType, ItemType>(Source, d => d);
				}
				QueryContext.Sorter.Append<ItemType>(ref items, new bool?(QueryContext.SortAscending), out appended, out succeeded);
				if (!succeeded)
					return null;
				if (appended != null && appended.NextNode != null)
				{
					appended.NextNode.ApplyToChain<ItemType>(ref items, out succeeded);
					if (!succeeded)
						return null;
				}
				if (Items != null && Items.Length > 0)
				{
					foreach (FileNode node in Items)
					{
						node.Sorter.Append<ItemType>(ref items, new bool?(QueryContext.SortAscending), out appended, out succeeded);
						if (!succeeded)
							return null;
					}
				}
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
				filterContext.Predicate = null;
				System.Func<ItemType, bool> combined = null;
				System.Linq.Expressions.ParameterExpression parameter;
				if (CurrentExpression != null)
				{
					parameter = CurrentExpression.Parameters[0];
				}
				else
				{
					if (RootParameter == null)
						RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					parameter = RootParameter;
				}
				System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
				if (Items != null)
				{
					foreach (FileNode node in Items)
						names.Add(node.Name);
				}
				BuildFilter(context, names.ToArray(), parameter, out filter, out filterContext.Predicate, out succeeded);
				if (!succeeded)
					return null;
				if (CurrentExpression != null)
				{
					if (filter != null)
					{
						filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
							System.Linq.Expressions.Expression.AndAlso(filter.Body, CurrentExpression.Body), parameter);
						combined = new System.Func<ItemType, bool>(filterContext.MatchesBoth);
					}
					else
					{
						filter = CurrentExpression;
						filterContext.Predicate = CurrentPredicate;
					}
				}
				if (filter != null)
				{
					if (items is System.Linq.IQueryable<ItemType>)
						items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filter);
					else
						items = System.Linq.Enumerable.Where<ItemType>(items, combined ?? filterContext.Predicate);
				}
				return items;
			}
			internal sealed class PassThroughFilterContext
			{
				public System.Func<ItemType, bool> Predicate;
				public FileListPanel.PassThroughQuery<ItemType> Owner;
				public bool MatchesBoth(ItemType d)
				{
					return Predicate(d) && Owner.CurrentPredicate(d);
				}
			}
		}
		#endregion
		#region Class Information
		public class ApplIdSort<ItemType> : AppendResult
		{
			public 
				ApplIdSort()
			{
			}
			public 
				ApplIdSort(
					System.Boolean isFileAttribute, 
					System.Boolean isSet, 
					System.Boolean isNegated)
			{
				IsFileAttribute			= isFileAttribute;
				IsSet			= isSet;
				IsNegated			= isNegated;
			}
			public 
				ApplIdSort(
					System.Boolean isFileAttribute, 
					System.Boolean isSet, 
					System.Boolean isRequired, 
					System.Boolean isNegated)
			{
				IsFileAttribute			= isFileAttribute;
				IsSet			= isSet;
				IsRequired			= isRequired;
				IsNegated			= isNegated;
			}
			public override AppendResult CreateNew()
			{
				return new FileListPanel.ApplIdSort<ItemType>();
			}
			public override System.String Name
			{
				get
				{
					return "ApplID";
				}
			}
			public override System.String Property
			{
				get
				{
					return "__2074010347";
				}
			}
			public override AppendResult Next
			{
				get
				{
					return null
						;
				}
				set
				{
				}
			}
			public override void ApplyToChain<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> 
					Enum, out bool succeeded)
			{
				AppendResult appended;
				this.Append(ref Enum, out appended, out succeeded);
						
				if(appended.NextNode != null &&
						succeeded)
					appended.NextNode.ApplyToChain(ref Enum, out succeeded)
						;
			}
			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> 
					Enum, 
				out AppendResult result, out bool succeeded)
			{
				Append(ref Enum, null, out result, out succeeded);
			}
			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> 
					Enum, System.Nullable<bool> ascending, 
				out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				bool isAscending
							= (ascending.HasValue ? ascending.Value : this.DefaultAscending)
								;
				System.Linq.Expressions.Expression<System.Func<TItem, string>> 
					keyExpression
						;
				System.Linq.Expressions.ParameterExpression parameter;
				if(SortContext.CachedParameter == null)
					parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				else
					parameter = SortContext.CachedParameter;
				if(SortContext.CachedMemberSource == null)
				{
					keyExpression
						= 
					System.Linq.Expressions
						.
					Expression
						.
					Lambda(	
							System.Linq.Expressions
								.
							Expression
								.
							PropertyOrField(
										
									parameter, 
									
									"__2074010347"
							),
										
									parameter
					)
					as
						System.Linq.Expressions
							.
									Expression<System.Func<TItem, string>>
									;
				}
				else
				{
					keyExpression
						= 
						System.Linq.Expressions
							.
						Expression
							.
						Lambda(	
								System.Linq.Expressions
									.
								Expression
									.
								PropertyOrField(
											
										SortContext.CachedMemberSource, 
										
										"__2074010347"
								),
											
								parameter
						)
						as
							System.Linq.Expressions
								.
								Expression<System.Func<TItem, string>>;
				}
				System.Func<TItem, string> keySelector
					= keyExpression.Compile()
						;
				if(Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				{
					if(isAscending)
						Enum = System.Linq.Queryable.ThenBy<TItem, string>(
							Enum
								as 
						System.Linq.IOrderedQueryable<TItem>, 
									keyExpression)
								;
					else 
						Enum = System.Linq.Queryable.
							ThenByDescending<TItem, string>(
								Enum
									as 
									System.Linq.IOrderedQueryable
										<TItem>, 
										keyExpression);
				}
				else if(Enum is System.Linq.IQueryable<TItem>)
				{
					if(isAscending)
						Enum = System.Linq.Queryable.OrderBy
							<TItem, 
							string>(
								Enum
									as 
								System.Linq.IQueryable<TItem>, 
									keyExpression
					);
						
					else 
						Enum = System.Linq.Queryable.OrderByDescending
							<TItem, string>(
								Enum
									as 
									System.Linq.IQueryable
										<TItem>, 
										keyExpression);
				}
				else if(Enum is System.Linq.IOrderedEnumerable<TItem>)
				{
					if(isAscending)
						Enum = System.Linq.Enumerable.ThenBy<TItem, string>(
							Enum as 
						System.Linq.IOrderedEnumerable<TItem>, 
									keySelector)
								;
					else 
						Enum = System.Linq.Enumerable.
							ThenByDescending<TItem, string>(
							Enum as 
						System.Linq.IOrderedEnumerable<TItem>, 
									keySelector);
			
				}
				else
				{
					if(isAscending)
						Enum = System.Linq.Enumerable.OrderBy
							<TItem, 
							string>(
								Enum, 
									keySelector
						);
						
					else 
						Enum = System.Linq.Enumerable	
							.
							OrderByDescending<TItem, string>(Enum, 
									keySelector);
				}
			}
		
			public override void Append<TItem>(
				System.Linq.Expressions.ParameterExpression
					parameter, 
				System.Linq.Expressions.Expression 
					memberSource, 
				ref System.Collections.Generic.IEnumerable<TItem> 
					Enum, System.Nullable<bool> ascending, 
				out AppendResult result, out bool succeeded)
			{
				succeeded = true;
				result = this;
				bool isAscending
					= (ascending.HasValue ? ascending.Value : this.DefaultAscending)
						;
				SortContext
						.
						CachedParameter 
							= parameter;
				System.Linq.Expressions.Expression<System.Func<TItem, string>> 
						keyExpression
							= 
					System.Linq.Expressions
						.
					Expression
						.
					Lambda(	
							System.Linq.Expressions
								.
							Expression
								.
							PropertyOrField(
											memberSource, 
										
										"__2074010347"
							),
										
										parameter
									)
									as
						System.Linq.Expressions
							.
							Expression<System.Func<TItem, string>>
							;
				System.Func<TItem, string> keySelector
					= keyExpression.Compile()
						;
						if(Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
						{
							if(isAscending)
								Enum = System.Linq.Queryable
									.
									ThenBy<TItem, string>(
								Enum
									as 
						System.Linq.IOrderedQueryable<TItem>, 
									keyExpression)
								;
							else 
								Enum = System.Linq.Queryable
								.
								ThenByDescending<TItem, string>(
								Enum
									as 
									System.Linq.IOrderedQueryable
										<TItem>, 
										keyExpression)
										;
						}
						else if(Enum is System.Linq.IQueryable<TItem>)
						{
							if(isAscending)
								Enum = 
									System.Linq.Queryable.
									OrderBy
									<TItem, 
									string>(
								Enum
									as 
								System.Linq.IQueryable<TItem>, 
									keyExpression
						);
								
							else 
								Enum = 
									System.Linq.Queryable
									.
									OrderByDescending
									<TItem, string>(
								Enum
									as 
									System.Linq.IQueryable
										<TItem>, 
										keyExpression);
						}
						else if(Enum is System.Linq.IOrderedEnumerable<TItem>)
						{
							if(isAscending)
								Enum = System.Linq.Enumerable.ThenBy<TItem, string>(
							Enum as 
						System.Linq.IOrderedEnumerable<TItem>, 
									keySelector)
								;
							else 
								Enum = System.Linq.Enumerable
										.
										ThenByDescending<TItem, string>(
							Enum as 
						System.Linq.IOrderedEnumerable<TItem>, 
									keySelector);
					
						}
						else
						{
							if(isAscending)
								Enum = System.Linq.Enumerable
									.
										OrderBy
									<TItem, 
									string>(
								Enum, 
									keySelector
						);
								
							else 
								Enum = 
									System.Linq.Enumerable
									.
									OrderByDescending<TItem, string>(Enum, 
									keySelector);
						}
			}
			protected override void InitializeNodes()
			{
				System.Collections.Generic.List<AppendResult>
							steps
								= new
						System.Collections.Generic.List<AppendResult>(
							new AppendResult[]{
									new FileListPanel.
										DataAppNameSort<ItemType>(
											false, 
											false, 
											false, 
											false
									),
									new FileListPanel.
										FileExtensionSortStep<ItemType>(
											false, 
											false, 
											false, 
											false
									), 
									new FileListPanel.
										AppEditionSortStep<ItemType>(
											true, 
											false, 
											false, 
											false
									), 
									new FileListPanel.
										AppVersionSortStep<ItemType>(
											true, 
											false, 
											false, 
											false
									)
						});      
				
						if(FileSystemSyncView.IsInitialized)
						{
							steps
								.AddRange(new AppendResult[]{new 
	
								FileListPanel.ExecutableRefFilter<ItemType>(
									false, 
									false, 
									false)});
						}
						if(! DisableDefaultSort)
							{
								foreach(AppendResult step in 
									steps)
								{
									AppendResult current = step;
									current.
										DisableDefaultSort = false
										;
								}
								if(ColumnSource != null)
								{
									foreach(AppendResult column in 
										ColumnSource.Columns)
									{
										AppendResult current = column
											;
										if(
											current is 
										GroupMarker
										)
										{
											steps.Add(
												current
													);
											break;
										}
									}
								}
							}
							Items = 
								steps.ToArray()
									;
			}
		}
		#endregion
		#region Class Information
		public partial class DataAppNameSort<ItemType> : AppendResult
		{
			public 
				DataAppNameSort()
			{
			}
			public 
				DataAppNameSort(
					System.Boolean isFileAttribute, 
					System.Boolean isSet, 
					System.Boolean isNegated)
			{
				IsFileAttribute			= isFileAttribute;
				IsSet			= isSet;
				IsNegated			= isNegated;
			}
			public 
				DataAppNameSort(
					System.Boolean isFileAttribute, 
					System.Boolean isSet, 
					System.Boolean isRequired, 
					System.Boolean isNegated)
			{
				IsFileAttribute			= isFileAttribute;
				IsSet			= isSet;
				IsRequired			= isRequired;
				IsNegated			= isNegated;
			}
			public override AppendResult CreateNew()
			{
				return new FileListPanel.DataAppNameSort<ItemType>();
			}
			public override System.String Name
			{
				get
				{
					return "DataAppName";
				}
			}
			public override System.String Property
			{
				get
				{
					return "_247287060";
				}
			}
			public override AppendResult Next
			{
				get
				{
					return null
						;
				}
				set
				{
				}
			}
			public override void ApplyToChain<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> 
					Enum, out bool succeeded)
			{
				AppendResult appended;
				this.Append(ref Enum, out appended, out succeeded);
						
				if(appended.NextNode != null &&
						succeeded)
					appended.NextNode.ApplyToChain(ref Enum, out succeeded)
						;
			}
			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> 
					Enum, 
				out AppendResult result, out bool succeeded)
			{
				Append(ref Enum, null, out result, out succeeded);
			}
		}
		#endregion
	}
}
