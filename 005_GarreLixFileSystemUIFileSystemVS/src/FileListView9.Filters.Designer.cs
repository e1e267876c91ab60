#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows;
	using System.Windows.Media.Animation;
	using System.Collections;
	using System.Collections.Generic;
				
	
	public partial class FileListView9 : System.Windows.DependencyObject , IPagedDocument
			{
		public partial class AuditColumnSet<ItemType> : FileListView10.DateSortRule<ItemType>
					{
			protected override void BuildColumns()
							{
				List<AppendResult> columns;
				AppendResult obj;
				
				columns = new List<AppendResult>(new AppendResult[]{new 
                                        FileIdSortColumn<ItemType>(false, false, false, false),new 
                                        FileIdEqualityFilter<ItemType>(true, false, false, false) , new
                                        FileIdOrderFilter<ItemType>(true, false, false, false) , new
                                        FileIdGroupFilter<ItemType>(true, true, false, false)	});
	
				if(FileSystemSyncView.IsInitialized)
				{
									columns.AddRange(new AppendResult[]{	new NameFilter<ItemType>(false, false, false, true),
					new SizeFilter<ItemType>(false, false, false, true),
					new ExtFilter<ItemType>(true, false, false, true),
					new CreateTimeFilter<ItemType>(true, true, true, false),
					new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
					new AdminToolbarCatalog<ItemType>(true, true, false, true),
					new ReportToolbarCatalog<ItemType>(false, false, true, false),
					new GroupFilter<ItemType>(false, false, true, false),
					new MinimalToolbarCatalog<ItemType>(false, false, false, false),
					new RangeFilter<ItemType>(true, true, true, false),
					new ExtendedCommandSet<ItemType>(true, true, true, false),
					new CompactColumnSet<ItemType>(true, true, false, false),
					new ReverseFilter<ItemType>(true, true, false, false),
					new CountFilter<ItemType>(true, true, false, true),
				});					}
				
				if(FileSystemSyncView.IsInitialized)
				{
									columns.AddRange(new AppendResult[]{new RootFilter<ItemType>(false, false, false)});}
	
				if(DisableDefaultSort == false)
				{
						foreach(AppendResult element in columns)
					{
						obj = element;
						obj.DisableDefaultSort = false;
					}
						if(ColumnSource!=null)
						{
											foreach(AppendResult element in ColumnSource.Columns)
						{
							obj = element;
						
							if(obj is GroupMarker)
							{
								columns.Add(obj);
								break;
							}							
						}
						}
					}		
				
				Items = columns.ToArray();
			}
		}
		
		public class CompactColumnSet<ItemType> : FileListView10.CompressedFilter<ItemType>
					{
			public CompactColumnSet()
													{
			}
			
			public CompactColumnSet(bool sortable, bool filterable, bool visible)
								: base(sortable,filterable,visible)
													{
			}
			
			public CompactColumnSet(bool sortable, bool filterable,bool grouped,bool visible)
								: base(sortable,filterable,grouped,visible)
													{
			}
	
			public override AppendResult CreateNew()
							{
				return new 
				    	CompactColumnSet<ItemType>();
		    }
			
			protected override void BuildColumns()
							{
				List<AppendResult> columns;
				AppendResult obj;
				
				columns = new List<AppendResult>(new AppendResult[]{new 
                                        FileIdSortColumn<ItemType>(false, false, false, false),new 
                                        FileIdEqualityFilter<ItemType>(true, false, false, false) , new
                                        FileIdOrderFilter<ItemType>(true, false, false, false) , new
                                        FileIdGroupFilter<ItemType>(true, true, false, false)	});
	
				if(FileSystemSyncView.IsInitialized)
				{
									columns.AddRange(new AppendResult[]{	new NameFilter<ItemType>(false, false, false, true),
					new SizeFilter<ItemType>(false, false, false, true),
					new ExtFilter<ItemType>(true, false, false, true),
					new CreateTimeFilter<ItemType>(true, true, true, false),
					new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
					new AdminToolbarCatalog<ItemType>(true, true, false, true),
					new ReportToolbarCatalog<ItemType>(false, false, true, false),
					new GroupFilter<ItemType>(false, false, true, false),
					new MinimalToolbarCatalog<ItemType>(false, false, false, false),
					new RangeFilter<ItemType>(true, true, true, false),
					new ExtendedCommandSet<ItemType>(true, true, true, false),
					new AuditColumnSet<ItemType>(true, true, false, false),
					new ReverseFilter<ItemType>(true, true, false, false),
					new CountFilter<ItemType>(true, true, false, true),
				});					}
				
				if(FileSystemSyncView.IsInitialized)
				{
									columns.AddRange(new AppendResult[]{new RootFilter<ItemType>(false, false, false)});}
	
				if(DisableDefaultSort == false)
				{
						foreach(AppendResult element in columns)
					{
						obj = element;
						obj.DisableDefaultSort = false;
					}
						if(ColumnSource!=null)
						{
											foreach(AppendResult element in ColumnSource.Columns)
						{
							obj = element;
						
							if(obj is GroupMarker)
							{
								columns.Add(obj);
								break;
							}							
						}
						}
					}		
				
				Items = columns.ToArray();
			}
		}
		
		public class ReverseFilter<ItemType> : FileListView10.ChecksumSort<ItemType>
					{
			public ReverseFilter()
													{
			}
			
			public ReverseFilter(bool sortable, bool filterable, bool visible)
								: base(sortable,filterable,visible)
													{
			}
			
			public ReverseFilter(bool sortable, bool filterable,bool grouped,bool visible)
								: base(sortable,filterable,grouped,visible)
													{
			}
	
			public override AppendResult CreateNew()
							{
				return new 
				    	ReverseFilter<ItemType>();
		    }
			
			protected override void BuildColumns()
							{
				List<AppendResult> columns;
				AppendResult obj;
				
				columns = new List<AppendResult>(new AppendResult[]{new 
                                        FileIdSortColumn<ItemType>(false, false, false, false),new 
                                        FileIdEqualityFilter<ItemType>(true, false, false, false) , new
                                        FileIdOrderFilter<ItemType>(true, false, false, false) , new
                                        FileIdGroupFilter<ItemType>(true, true, false, false)	});
	
				if(FileSystemSyncView.IsInitialized)
				{
									columns.AddRange(new AppendResult[]{	new NameFilter<ItemType>(false, false, false, true),
					new SizeFilter<ItemType>(false, false, false, true),
					new ExtFilter<ItemType>(true, false, false, true),
					new CreateTimeFilter<ItemType>(true, true, true, false),
					new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
					new AdminToolbarCatalog<ItemType>(true, true, false, true),
					new ReportToolbarCatalog<ItemType>(false, false, true, false),
					new GroupFilter<ItemType>(false, false, true, false),
					new MinimalToolbarCatalog<ItemType>(false, false, false, false),
					new RangeFilter<ItemType>(true, true, true, false),
					new ExtendedCommandSet<ItemType>(true, true, true, false),
					new AuditColumnSet<ItemType>(true, true, false, false),
					new CompactColumnSet<ItemType>(true, true, false, false),
					new CountFilter<ItemType>(true, true, false, true),
				});					}
				
				if(FileSystemSyncView.IsInitialized)
				{
									columns.AddRange(new AppendResult[]{new RootFilter<ItemType>(false, false, false)});}
	
				if(DisableDefaultSort == false)
				{
						foreach(AppendResult element in columns)
					{
						obj = element;
						obj.DisableDefaultSort = false;
					}
						if(ColumnSource!=null)
						{
											foreach(AppendResult element in ColumnSource.Columns)
						{
							obj = element;
						
							if(obj is GroupMarker)
							{
								columns.Add(obj);
								break;
							}							
						}
						}
					}		
				
				Items = columns.ToArray();
			}
		}
		
		public class CountFilter<ItemType> : FileListView10.LastWriteRule<ItemType>
					{
			public CountFilter()
													{
			}
			
			public CountFilter(bool sortable, bool filterable, bool visible)
								: base(sortable,filterable,visible)
													{
			}
			
			public CountFilter(bool sortable, bool filterable,bool grouped,bool visible)
								: base(sortable,filterable,grouped,visible)
													{
			}
	
			public override AppendResult CreateNew()
							{
				return new 
				    	CountFilter<ItemType>();
		    }
			
			protected override void BuildSteps()
							{
				List<AppendResult> columns;
				AppendResult obj;
				
				columns = new List<AppendResult>(new AppendResult[]{new 
                                        FileIdSortColumn<ItemType>(false, false, false, false),new 
                                        FileIdEqualityFilter<ItemType>(true, false, false, false) , new
                                        FileIdOrderFilter<ItemType>(true, false, false, false) , new
                                        FileIdGroupFilter<ItemType>(true, true, false, false)	});
	
				if(FileSystemSyncView.IsInitialized)
				{
									columns.AddRange(new AppendResult[]{	new NameFilter<ItemType>(false, false, false, true),
					new SizeFilter<ItemType>(false, false, false, true),
					new ExtFilter<ItemType>(true, false, false, true),
					new CreateTimeFilter<ItemType>(true, true, true, false),
					new ReadOnlyToolbarCatalog<ItemType>(true, false, false, false),
					new AdminToolbarCatalog<ItemType>(true, true, false, true),
					new ReportToolbarCatalog<ItemType>(false, false, true, false),
					new GroupFilter<ItemType>(false, false, true, false),
					new MinimalToolbarCatalog<ItemType>(false, false, false, false),
					new RangeFilter<ItemType>(true, true, true, false),
					new ExtendedCommandSet<ItemType>(true, true, true, false),
					new AuditColumnSet<ItemType>(true, true, false, false),
					new CompactColumnSet<ItemType>(true, true, false, false),
					new ReverseFilter<ItemType>(true, true, false, false),
				});					}
				
				if(FileSystemSyncView.IsInitialized)
				{
									columns.AddRange(new AppendResult[]{new RootFilter<ItemType>(false, false, false)});}
	
				if(DisableDefaultSort == false)
				{
						foreach(AppendResult element in columns)
					{
						obj = element;
						obj.DisableDefaultSort = false;
					}
						if(ColumnSource!=null)
						{
											foreach(AppendResult element in ColumnSource.Columns)
						{
							obj = element;
						
							if(obj is GroupMarker)
							{
								columns.Add(obj);
								break;
							}							
						}
						}
					}		
				
				Items = columns.ToArray();
			}
		}
		
		public class RootFilter<ItemType> : FileListView10.ArchiveSort<ItemType>
					{
			public RootFilter()
							: base(){
			}
			
			public RootFilter(bool sortable, bool filterable, bool visible)
								: base(sortable,filterable,visible)
													{
			}
			
	
			public override AppendResult CreateNew()
							{
				return new 
				    	RootFilter<ItemType>();
		    }
			
			
			public override AppendResult CloneWithSet()
							{
				AppendResult obj ;
				
				obj = base.CloneWithSet() ;
				(obj as RootFilter<ItemType>).@set = @set ;
				
				return obj;
			}				
			}
		
		public class ChildFilter<ItemType> : GroupMarker
					{
			private AppendResult nextStep = null;
			
			public ChildFilter()
							: base(){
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
					return "FileSystemRow";
				}					
			}		
			
			public override string Kind
							{
				get
									{
					return "ParentDVData";
				}					
			}		
			
			public override AppendResult Next
							{
				get
									{
					return nextStep;
				}
				set
									{
					nextStep = value;
				}
			}
			
			
			public override AppendResult CreateInstance()
							{
				return new ChildFilter<ItemType>();
		    }
			
			
			public override void Advance<TElement>(ref IEnumerable<TElement> Enum, out bool hasMore)
							{
				AppendResult Last;
				
			 	this.Append<TElement>(ref Enum, out Last, out hasMore);	
				
	
				if(Last != null
						&& Last.Successor != null
						&& hasMore == true)
								{
					
					Last.Successor.Advance<TElement>(ref Enum, out hasMore);
				}
			}
			
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult Last, out bool hasMore)
							{
				this.Append<TElement>(ref Enum,null,out Last, out hasMore);
			}
			
			
			
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? order, out AppendResult Last, out bool hasMore)
							{
				hasMore = true;
				
				Last = null;	
				
				if(Next != null)
								{
					Next.SortContext.ParameterExpr = SortContext.ParameterExpr;
					
					Next.SortContext.CompiledExpression = null;
					
					Next.Append<TElement>(ref Enum, order,out Last, out hasMore);
				}
			}
			
			public override void Append<TElement>(ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref IEnumerable<TElement> Enum, bool? order, out AppendResult Last, out bool hasMore)
							{
				hasMore = true;
				
				Last = null;	
				
				if(Next != null)
								{
					Next.SortContext.ParameterExpr = parameter;
					
					Next.SortContext.CompiledExpression = null;
					
					Next.Append<TElement>(ref Enum, order,out Last, out hasMore);
				}
			}
			
			protected override void BuildColumns()
							{
			}		
			}
		
		private delegate SortableItemList6 CreatePageDelegate();
		
		private delegate int CountDelegate();
		
		private delegate void IndexPairAction(int first, int second);
		
		private delegate void AddPageDelegate(SortableItemList6 page);
	}
}
#pragma warning restore 1591
