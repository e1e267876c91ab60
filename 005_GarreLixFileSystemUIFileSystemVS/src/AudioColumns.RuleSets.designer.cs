#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	
	public partial class AudioColumns : System.Windows.DependencyObject, IPagedDocument {
		
		public partial class ColumnKindF<ItemType> : FileListView10.HiddenFilter<ItemType> {
			
			protected override void BuildItems() {
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
					new ColumnKindA<ItemType>(false, false, false, false),
					new ColumnKindB<ItemType>(true, false, false, false),
					new ColumnKindC<ItemType>(true, false, false, false),
					new ColumnKindD<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized) {
					items.AddRange(new AppendResult[] {
						new ColumnKindE<ItemType>(false, false, false, true),
						new ArchiveRuleSet<ItemType>(true, false, false, true),
						new ColumnKindH<ItemType>(true, true, true, false),
						new ColumnKindI<ItemType>(true, false, false, false),
						new CacheRuleSet<ItemType>(true, true, false, true),
						new ColumnKindK<ItemType>(false, false, true, false),
						new ColumnKindL<ItemType>(false, false, true, false),
						new ColumnKindM<ItemType>(false, false, false, false),
						new ColumnKindN<ItemType>(true, true, true, false),
						new CodecSortColumn<ItemType>(true, true, true, false),
						new ColumnSetVariantC<ItemType>(true, true, false, false),
						new ColumnSetVariantD<ItemType>(true, true, false, false),
						new ColumnSetVariantE<ItemType>(true, true, false, false),
						new ColumnSetVariantF<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					items.Add(new CloneableColumnSet<ItemType>(false, false, false));
				}
				if (!this.DisableDefaultSort) {
					foreach (AppendResult item in items) {
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (AppendResult column in this.ColumnSource.Columns) {
							if (column is GroupMarker) {
								items.Add(column);
								break;
							}
						}
					}
				}
				this.Items = items.ToArray();
			}
		};
		
		public class ArchiveRuleSet<ItemType> : FileListView10.FolderFilter<ItemType> {
			
			public ArchiveRuleSet() : 
					base() {
			}
			
			public ArchiveRuleSet(bool flag1, bool flag2, bool flag4) : 
					base(flag1, flag2, flag4) {
			}
			
			public ArchiveRuleSet(bool flag1, bool flag2, bool flag3, bool flag4) : 
					base(flag1, flag2, flag3, flag4) {
			}
			
			public override AppendResult CreateNew() {
				return new ArchiveRuleSet<ItemType>();
            }
			
			protected override void BuildItems() {
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
					new ColumnKindA<ItemType>(false, false, false, false),
					new ColumnKindB<ItemType>(true, false, false, false),
					new ColumnKindC<ItemType>(true, false, false, false),
					new ColumnKindD<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized) {
					items.AddRange(new AppendResult[] {
						new ColumnKindE<ItemType>(false, false, false, true),
						new ColumnKindF<ItemType>(false, false, false, true),
						new ColumnKindH<ItemType>(true, true, true, false),
						new ColumnKindI<ItemType>(true, false, false, false),
						new CacheRuleSet<ItemType>(true, true, false, true),
						new ColumnKindK<ItemType>(false, false, true, false),
						new ColumnKindL<ItemType>(false, false, true, false),
						new ColumnKindM<ItemType>(false, false, false, false),
						new ColumnKindN<ItemType>(true, true, true, false),
						new CodecSortColumn<ItemType>(true, true, true, false),
						new ColumnSetVariantC<ItemType>(true, true, false, false),
						new ColumnSetVariantD<ItemType>(true, true, false, false),
						new ColumnSetVariantE<ItemType>(true, true, false, false),
						new ColumnSetVariantF<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					items.Add(new CloneableColumnSet<ItemType>(false, false, false));
				}
				if (!this.DisableDefaultSort) {
					foreach (AppendResult item in items) {
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (AppendResult column in this.ColumnSource.Columns) {
							if (column is GroupMarker) {
								items.Add(column);
								break;
							}
						}
					}
				}
				this.Items = items.ToArray();
			}
		}
		
		public class ColumnKindH<ItemType> : FileListView10.ExtensionSort<ItemType> {
			
			public ColumnKindH() : 
					base() {
			}
			
			public ColumnKindH(bool flag1, bool flag2, bool flag4) : 
					base(flag1, flag2, flag4) {
			}
			
			public ColumnKindH(bool flag1, bool flag2, bool flag3, bool flag4) : 
					base(flag1, flag2, flag3, flag4) {
			}
			
			public override AppendResult CreateNew() {
				return new ColumnKindH<ItemType>();
            }
			
			protected override void BuildItems() {
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
					new ColumnKindA<ItemType>(false, false, false, false),
					new ColumnKindB<ItemType>(true, false, false, false),
					new ColumnKindC<ItemType>(true, false, false, false),
					new ColumnKindD<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized) {
					items.AddRange(new AppendResult[] {
						new ColumnKindE<ItemType>(false, false, false, true),
						new ColumnKindF<ItemType>(false, false, false, true),
						new ArchiveRuleSet<ItemType>(true, false, false, true),
						new ColumnKindI<ItemType>(true, false, false, false),
						new CacheRuleSet<ItemType>(true, true, false, true),
						new ColumnKindK<ItemType>(false, false, true, false),
						new ColumnKindL<ItemType>(false, false, true, false),
						new ColumnKindM<ItemType>(false, false, false, false),
						new ColumnKindN<ItemType>(true, true, true, false),
						new CodecSortColumn<ItemType>(true, true, true, false),
						new ColumnSetVariantC<ItemType>(true, true, false, false),
						new ColumnSetVariantD<ItemType>(true, true, false, false),
						new ColumnSetVariantE<ItemType>(true, true, false, false),
						new ColumnSetVariantF<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					items.Add(new CloneableColumnSet<ItemType>(false, false, false));
				}
				if (!this.DisableDefaultSort) {
					foreach (AppendResult item in items) {
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (AppendResult column in this.ColumnSource.Columns) {
							if (column is GroupMarker) {
								items.Add(column);
								break;
							}
						}
					}
				}
				this.Items = items.ToArray();
			}
		}
		
		public class PolicyRuleSet<ItemType> : FileListView10.SortChain<ItemType> {
			
			public PolicyRuleSet() : 
					base() {
			}
			
			public PolicyRuleSet(bool flag1, bool flag2, bool flag4) : 
					base(flag1, flag2, flag4) {
			}
			
			public PolicyRuleSet(bool flag1, bool flag2, bool flag3, bool flag4) : 
					base(flag1, flag2, flag3, flag4) {
			}
			
			public override AppendResult CreateNew() {
				return new PolicyRuleSet<ItemType>();
            }
			
			protected override void InitializeSteps() {
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
					new ColumnKindA<ItemType>(false, false, false, false),
					new ColumnKindB<ItemType>(true, false, false, false),
					new ColumnKindC<ItemType>(true, false, false, false),
					new ColumnKindD<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized) {
					items.AddRange(new AppendResult[] {
						new ColumnKindE<ItemType>(false, false, false, true),
						new ColumnKindF<ItemType>(false, false, false, true),
						new ArchiveRuleSet<ItemType>(true, false, false, true),
						new ColumnKindH<ItemType>(true, true, true, false),
						new ColumnKindI<ItemType>(true, false, false, false),
						new CacheRuleSet<ItemType>(true, true, false, true),
						new ColumnKindK<ItemType>(false, false, true, false),
						new ColumnKindL<ItemType>(false, false, true, false),
						new ColumnKindM<ItemType>(false, false, false, false),
						new ColumnKindN<ItemType>(true, true, true, false),
						new CodecSortColumn<ItemType>(true, true, true, false),
						new ColumnSetVariantC<ItemType>(true, true, false, false),
						new ColumnSetVariantD<ItemType>(true, true, false, false),
						new ColumnSetVariantE<ItemType>(true, true, false, false),
						new ColumnSetVariantF<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					items.Add(new CloneableColumnSet<ItemType>(false, false, false));
				}
				if (!this.DisableDefaultSort) {
					foreach (AppendResult item in items) {
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (AppendResult column in this.ColumnSource.Columns) {
							if (column is GroupMarker) {
								items.Add(column);
								break;
							}
						}
					}
				}
				this.Items = items.ToArray();
			}
		}
		
		public class ColumnKindI<ItemType> : FileListView10.ArchiveFilter2<ItemType> {
			
			public ColumnKindI() : 
					base() {
			}
			
			public ColumnKindI(bool flag1, bool flag2, bool flag4) : 
					base(flag1, flag2, flag4) {
			}
			
			public ColumnKindI(bool flag1, bool flag2, bool flag3, bool flag4) : 
					base(flag1, flag2, flag3, flag4) {
			}
			
			public override AppendResult Clone() {
				return new ColumnKindI<ItemType>();
            }
			
			protected override void InitializeSteps() {
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
					new ColumnKindA<ItemType>(false, false, false, false),
					new ColumnKindB<ItemType>(true, false, false, false),
					new ColumnKindC<ItemType>(true, false, false, false),
					new ColumnKindD<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized) {
					items.AddRange(new AppendResult[] {
						new ColumnKindE<ItemType>(false, false, false, true),
						new ColumnKindF<ItemType>(false, false, false, true),
						new ArchiveRuleSet<ItemType>(true, false, false, true),
						new ColumnKindH<ItemType>(true, true, true, false),
						new CacheRuleSet<ItemType>(true, true, false, true),
						new ColumnKindK<ItemType>(false, false, true, false),
						new ColumnKindL<ItemType>(false, false, true, false),
						new ColumnKindM<ItemType>(false, false, false, false),
						new ColumnKindN<ItemType>(true, true, true, false),
						new CodecSortColumn<ItemType>(true, true, true, false),
						new ColumnSetVariantC<ItemType>(true, true, false, false),
						new ColumnSetVariantD<ItemType>(true, true, false, false),
						new ColumnSetVariantE<ItemType>(true, true, false, false),
						new ColumnSetVariantF<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					items.Add(new CloneableColumnSet<ItemType>(false, false, false));
				}
				if (!this.DisableDefaultSort) {
					foreach (AppendResult item in items) {
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (AppendResult column in this.ColumnSource.Columns) {
							if (column is GroupMarker) {
								items.Add(column);
								break;
							}
						}
					}
				}
				this.Items = items.ToArray();
			}
		}
		
		public class CacheRuleSet<ItemType> : FileListView10.CreateTimeSort<ItemType> {
			
			public CacheRuleSet() : 
					base() {
			}
			
			public CacheRuleSet(bool flag1, bool flag2, bool flag4) : 
					base(flag1, flag2, flag4) {
			}
			
			public CacheRuleSet(bool flag1, bool flag2, bool flag3, bool flag4) : 
					base(flag1, flag2, flag3, flag4) {
			}
			
			public override AppendResult Clone() {
				return new CacheRuleSet<ItemType>();
            }
			
			protected override void InitializeSteps() {
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
					new ColumnKindA<ItemType>(false, false, false, false),
					new ColumnKindB<ItemType>(true, false, false, false),
					new ColumnKindC<ItemType>(true, false, false, false),
					new ColumnKindD<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized) {
					items.AddRange(new AppendResult[] {
						new ColumnKindE<ItemType>(false, false, false, true),
						new ColumnKindF<ItemType>(false, false, false, true),
						new ArchiveRuleSet<ItemType>(true, false, false, true),
						new ColumnKindH<ItemType>(true, true, true, false),
						new ColumnKindI<ItemType>(true, false, false, false),
						new ColumnKindK<ItemType>(false, false, true, false),
						new ColumnKindL<ItemType>(false, false, true, false),
						new ColumnKindM<ItemType>(false, false, false, false),
						new ColumnKindN<ItemType>(true, true, true, false),
						new CodecSortColumn<ItemType>(true, true, true, false),
						new ColumnSetVariantC<ItemType>(true, true, false, false),
						new ColumnSetVariantD<ItemType>(true, true, false, false),
						new ColumnSetVariantE<ItemType>(true, true, false, false),
						new ColumnSetVariantF<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					items.Add(new CloneableColumnSet<ItemType>(false, false, false));
				}
				if (!this.DisableDefaultSort) {
					foreach (AppendResult item in items) {
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (AppendResult column in this.ColumnSource.Columns) {
							if (column is GroupMarker) {
								items.Add(column);
								break;
							}
						}
					}
				}
				this.Items = items.ToArray();
			}
		}
		
		public class LinkRuleSet<ItemType> : FileListView10.IsDirectorySort<ItemType> {
			
			public LinkRuleSet() : 
					base() {
			}
			
			public LinkRuleSet(bool flag1, bool flag2, bool flag4) : 
					base(flag1, flag2, flag4) {
			}
			
			public LinkRuleSet(bool flag1, bool flag2, bool flag3, bool flag4) : 
					base(flag1, flag2, flag3, flag4) {
			}
			
			public override AppendResult Clone() {
				return new LinkRuleSet<ItemType>();
            }
			
			protected override void InitializeChain() {
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
					new ColumnKindA<ItemType>(false, false, false, false),
					new ColumnKindB<ItemType>(true, false, false, false),
					new ColumnKindC<ItemType>(true, false, false, false),
					new ColumnKindD<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized) {
					items.AddRange(new AppendResult[] {
						new ColumnKindE<ItemType>(false, false, false, true),
						new ColumnKindF<ItemType>(false, false, false, true),
						new ArchiveRuleSet<ItemType>(true, false, false, true),
						new ColumnKindH<ItemType>(true, true, true, false),
						new ColumnKindI<ItemType>(true, false, false, false),
						new CacheRuleSet<ItemType>(true, true, false, true),
						new ColumnKindK<ItemType>(false, false, true, false),
						new ColumnKindL<ItemType>(false, false, true, false),
						new ColumnKindM<ItemType>(false, false, false, false),
						new ColumnKindN<ItemType>(true, true, true, false),
						new CodecSortColumn<ItemType>(true, true, true, false),
						new ColumnSetVariantC<ItemType>(true, true, false, false),
						new ColumnSetVariantD<ItemType>(true, true, false, false),
						new ColumnSetVariantE<ItemType>(true, true, false, false),
						new ColumnSetVariantF<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					items.Add(new CloneableColumnSet<ItemType>(false, false, false));
				}
				if (!this.DisableDefaultSort) {
					foreach (AppendResult item in items) {
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (AppendResult column in this.ColumnSource.Columns) {
							if (column is GroupMarker) {
								items.Add(column);
								break;
							}
						}
					}
				}
				this.Items = items.ToArray();
			}
		}
		
		public class ColumnKindK<ItemType> : FileListView10.FileExistsFilter<ItemType> {
			
			public ColumnKindK() : 
					base() {
			}
			
			public ColumnKindK(bool flag1, bool flag2, bool flag4) : 
					base(flag1, flag2, flag4) {
			}
			
			public ColumnKindK(bool flag1, bool flag2, bool flag3, bool flag4) : 
					base(flag1, flag2, flag3, flag4) {
			}
			
			public override AppendResult Clone() {
				return new ColumnKindK<ItemType>();
            }
			
			protected override void InitializeChain() {
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
					new ColumnKindA<ItemType>(false, false, false, false),
					new ColumnKindB<ItemType>(true, false, false, false),
					new ColumnKindC<ItemType>(true, false, false, false),
					new ColumnKindD<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized) {
					items.AddRange(new AppendResult[] {
						new ColumnKindE<ItemType>(false, false, false, true),
						new ColumnKindF<ItemType>(false, false, false, true),
						new ArchiveRuleSet<ItemType>(true, false, false, true),
						new ColumnKindH<ItemType>(true, true, true, false),
						new ColumnKindI<ItemType>(true, false, false, false),
						new CacheRuleSet<ItemType>(true, true, false, true),
						new ColumnKindL<ItemType>(false, false, true, false),
						new ColumnKindM<ItemType>(false, false, false, false),
						new ColumnKindN<ItemType>(true, true, true, false),
						new CodecSortColumn<ItemType>(true, true, true, false),
						new ColumnSetVariantC<ItemType>(true, true, false, false),
						new ColumnSetVariantD<ItemType>(true, true, false, false),
						new ColumnSetVariantE<ItemType>(true, true, false, false),
						new ColumnSetVariantF<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					items.Add(new CloneableColumnSet<ItemType>(false, false, false));
				}
				if (!this.DisableDefaultSort) {
					foreach (AppendResult item in items) {
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (AppendResult column in this.ColumnSource.Columns) {
							if (column is GroupMarker) {
								items.Add(column);
								break;
							}
						}
					}
				}
				this.Items = items.ToArray();
			}
		}
		
		public class ColumnKindL<ItemType> : FileListView10.CreatedSort<ItemType> {
			
			public ColumnKindL() : 
					base() {
			}
			
			public ColumnKindL(bool flag1, bool flag2, bool flag4) : 
					base(flag1, flag2, flag4) {
			}
			
			public ColumnKindL(bool flag1, bool flag2, bool flag3, bool flag4) : 
					base(flag1, flag2, flag3, flag4) {
			}
			
			public override AppendResult Clone() {
				return new ColumnKindL<ItemType>();
            }
			
			protected override void InitializeChain() {
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
					new ColumnKindA<ItemType>(false, false, false, false),
					new ColumnKindB<ItemType>(true, false, false, false),
					new ColumnKindC<ItemType>(true, false, false, false),
					new ColumnKindD<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized) {
					items.AddRange(new AppendResult[] {
						new ColumnKindE<ItemType>(false, false, false, true),
						new ColumnKindF<ItemType>(false, false, false, true),
						new ArchiveRuleSet<ItemType>(true, false, false, true),
						new ColumnKindH<ItemType>(true, true, true, false),
						new ColumnKindI<ItemType>(true, false, false, false),
						new CacheRuleSet<ItemType>(true, true, false, true),
						new ColumnKindK<ItemType>(false, false, true, false),
						new ColumnKindM<ItemType>(false, false, false, false),
						new ColumnKindN<ItemType>(true, true, true, false),
						new CodecSortColumn<ItemType>(true, true, true, false),
						new ColumnSetVariantC<ItemType>(true, true, false, false),
						new ColumnSetVariantD<ItemType>(true, true, false, false),
						new ColumnSetVariantE<ItemType>(true, true, false, false),
						new ColumnSetVariantF<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					items.Add(new CloneableColumnSet<ItemType>(false, false, false));
				}
				if (!this.DisableDefaultSort) {
					foreach (AppendResult item in items) {
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (AppendResult column in this.ColumnSource.Columns) {
							if (column is GroupMarker) {
								items.Add(column);
								break;
							}
						}
					}
				}
				this.Items = items.ToArray();
			}
		}
		
		public class ColumnKindM<ItemType> : FileListView10.AccessedSort<ItemType> {
			
			public ColumnKindM() : 
					base() {
			}
			
			public ColumnKindM(bool flag1, bool flag2, bool flag4) : 
					base(flag1, flag2, flag4) {
			}
			
			public ColumnKindM(bool flag1, bool flag2, bool flag3, bool flag4) : 
					base(flag1, flag2, flag3, flag4) {
			}
			
			public override AppendResult Clone() {
				return new ColumnKindM<ItemType>();
            }
			
			protected override void BuildFilters() {
				List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
					new ColumnKindA<ItemType>(false, false, false, false),
					new ColumnKindB<ItemType>(true, false, false, false),
					new ColumnKindC<ItemType>(true, false, false, false),
					new ColumnKindD<ItemType>(true, true, false, false)
				});
				if (FileSystemSyncView.IsInitialized) {
					items.AddRange(new AppendResult[] {
						new ColumnKindE<ItemType>(false, false, false, true),
						new ColumnKindF<ItemType>(false, false, false, true),
						new ArchiveRuleSet<ItemType>(true, false, false, true),
						new ColumnKindH<ItemType>(true, true, true, false),
						new ColumnKindI<ItemType>(true, false, false, false),
						new CacheRuleSet<ItemType>(true, true, false, true),
						new ColumnKindK<ItemType>(false, false, true, false),
						new ColumnKindL<ItemType>(false, false, true, false),
						new ColumnKindN<ItemType>(true, true, true, false),
						new CodecSortColumn<ItemType>(true, true, true, false),
						new ColumnSetVariantC<ItemType>(true, true, false, false),
						new ColumnSetVariantD<ItemType>(true, true, false, false),
						new ColumnSetVariantE<ItemType>(true, true, false, false),
						new ColumnSetVariantF<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized) {
					items.Add(new CloneableColumnSet<ItemType>(false, false, false));
				}
				if (!this.DisableDefaultSort) {
					foreach (AppendResult item in items) {
						item.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null) {
						foreach (AppendResult column in this.ColumnSource.Columns) {
							if (column is GroupMarker) {
								items.Add(column);
								break;
							}
						}
					}
				}
				this.Items = items.ToArray();
			}
		}
		
		public partial class DefaultRuleSet<ItemType> : FileListView10.ArchiveFilter<ItemType> {
			
			public DefaultRuleSet() : 
					base() {
			}
			
			public DefaultRuleSet(bool flag1, bool flag2, bool flag4) : 
					base(flag1, flag2, flag4) {
			}
			
			public DefaultRuleSet(bool flag1, bool flag2, bool flag3, bool flag4) : 
					base(flag1, flag2, flag3, flag4) {
			}
			
			public override AppendResult Clone() {
				return new DefaultRuleSet<ItemType>();
            }
		}
	}
}
#pragma warning restore 1591
