namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public partial class FileColumns : System.Windows.DependencyObject, IPagedDocument {
		public partial class CheckColumn<ItemType> : FileListView10.CreateTimeSort<ItemType> {
			protected override void InitializeSteps () {
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				list = new System.Collections.Generic.List<AppendResult> (
					new AppendResult[] {
						new FileColumns.ColumnEntry01<ItemType> (
							false, false, false, false
							)
					}
					);
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry02<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry03<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry04<ItemType> (
								true, false, false, true
								),
							new FileColumns.ColumnEntry05<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry06<ItemType> (
								true, false, false, false
								),
							new FileColumns.ColumnEntry08<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry09<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry10<ItemType> (
								false, false, false, false
								),
							new FileColumns.ColumnEntry11<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry12<ItemType> (
								true, true, true, false
								),
							new FileColumns.SearchColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.MoveMenuItem<ItemType> (
								true, true, false, false
								),
							new FileColumns.FolderColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.ExportMenuItem<ItemType> (
								true, true, false, true
								)
						}
						);
				}
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry13<ItemType> (
								false, false, false
								)
						}
						);
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult current in list) {
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult candidate in ColumnSource.Columns) {
							entry = candidate;
							if (entry is GroupMarker) {
								list.Add (entry);
								break;
							}
						}
					}
				}
				Items = list.ToArray ();
			}
		}
		
		public class FolderMenu<ItemType> : FileListView10.IsDirectorySort<ItemType> {
			public FolderMenu () {
			}
			public FolderMenu (
				bool firstFlag,
				bool secondFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				lastFlag
				) {
			}
			public FolderMenu (
				bool firstFlag,
				bool secondFlag,
				bool extraFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				extraFlag,
				lastFlag
				) {
			}
			public override AppendResult Clone () {
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns.FolderMenu<ItemType> ();
			}
			protected override void InitializeChain () {
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				list = new System.Collections.Generic.List<AppendResult> (
					new AppendResult[] {
						new FileColumns.ColumnEntry01<ItemType> (
							false, false, false, false
							)
					}
					);
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry02<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry03<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry04<ItemType> (
								true, false, false, true
								),
							new FileColumns.ColumnEntry05<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry06<ItemType> (
								true, false, false, false
								),
							new FileColumns.CheckColumn<ItemType> (
								true, true, false, true
								),
							new FileColumns.ColumnEntry08<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry09<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry10<ItemType> (
								false, false, false, false
								),
							new FileColumns.ColumnEntry11<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry12<ItemType> (
								true, true, true, false
								),
							new FileColumns.SearchColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.MoveMenuItem<ItemType> (
								true, true, false, false
								),
							new FileColumns.FolderColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.ExportMenuItem<ItemType> (
								true, true, false, true
								)
						}
						);
				}
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry13<ItemType> (
								false, false, false
								)
						}
						);
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult current in list) {
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult candidate in ColumnSource.Columns) {
							entry = candidate;
							if (entry is GroupMarker) {
								list.Add (entry);
								break;
							}
						}
					}
				}
				Items = list.ToArray ();
			}
		}
		
		public class ColumnEntry08<ItemType> : FileListView10.FileExistsFilter<ItemType> {
			public ColumnEntry08 () {
			}
			public ColumnEntry08 (
				bool firstFlag,
				bool secondFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				lastFlag
				) {
			}
			public ColumnEntry08 (
				bool firstFlag,
				bool secondFlag,
				bool extraFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				extraFlag,
				lastFlag
				) {
			}
			public override AppendResult Clone () {
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns.ColumnEntry08<ItemType> ();
			}
			protected override void InitializeChain () {
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				list = new System.Collections.Generic.List<AppendResult> (
					new AppendResult[] {
						new FileColumns.ColumnEntry01<ItemType> (
							false, false, false, false
							)
					}
					);
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry02<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry03<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry04<ItemType> (
								true, false, false, true
								),
							new FileColumns.ColumnEntry05<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry06<ItemType> (
								true, false, false, false
								),
							new FileColumns.CheckColumn<ItemType> (
								true, true, false, true
								),
							new FileColumns.ColumnEntry09<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry10<ItemType> (
								false, false, false, false
								),
							new FileColumns.ColumnEntry11<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry12<ItemType> (
								true, true, true, false
								),
							new FileColumns.SearchColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.MoveMenuItem<ItemType> (
								true, true, false, false
								),
							new FileColumns.FolderColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.ExportMenuItem<ItemType> (
								true, true, false, true
								)
						}
						);
				}
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry13<ItemType> (
								false, false, false
								)
						}
						);
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult current in list) {
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult candidate in ColumnSource.Columns) {
							entry = candidate;
							if (entry is GroupMarker) {
								list.Add (entry);
								break;
							}
						}
					}
				}
				Items = list.ToArray ();
			}
		}
		
		public class ColumnEntry09<ItemType> : FileListView10.CreatedSort<ItemType> {
			public ColumnEntry09 () {
			}
			public ColumnEntry09 (
				bool firstFlag,
				bool secondFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				lastFlag
				) {
			}
			public ColumnEntry09 (
				bool firstFlag,
				bool secondFlag,
				bool extraFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				extraFlag,
				lastFlag
				) {
			}
			public override AppendResult Clone () {
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns.ColumnEntry09<ItemType> ();
			}
			protected override void InitializeChain () {
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				list = new System.Collections.Generic.List<AppendResult> (
					new AppendResult[] {
						new FileColumns.ColumnEntry01<ItemType> (
							false, false, false, false
							)
					}
					);
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry02<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry03<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry04<ItemType> (
								true, false, false, true
								),
							new FileColumns.ColumnEntry05<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry06<ItemType> (
								true, false, false, false
								),
							new FileColumns.CheckColumn<ItemType> (
								true, true, false, true
								),
							new FileColumns.ColumnEntry08<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry10<ItemType> (
								false, false, false, false
								),
							new FileColumns.ColumnEntry11<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry12<ItemType> (
								true, true, true, false
								),
							new FileColumns.SearchColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.MoveMenuItem<ItemType> (
								true, true, false, false
								),
							new FileColumns.FolderColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.ExportMenuItem<ItemType> (
								true, true, false, true
								)
						}
						);
				}
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry13<ItemType> (
								false, false, false
								)
						}
						);
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult current in list) {
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult candidate in ColumnSource.Columns) {
							entry = candidate;
							if (entry is GroupMarker) {
								list.Add (entry);
								break;
							}
						}
					}
				}
				Items = list.ToArray ();
			}
		}
		
		public class ColumnEntry10<ItemType> : FileListView10.AccessedSort<ItemType> {
			public ColumnEntry10 () {
			}
			public ColumnEntry10 (
				bool firstFlag,
				bool secondFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				lastFlag
				) {
			}
			public ColumnEntry10 (
				bool firstFlag,
				bool secondFlag,
				bool extraFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				extraFlag,
				lastFlag
				) {
			}
			public override AppendResult Clone () {
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns.ColumnEntry10<ItemType> ();
			}
			protected override void BuildFilters () {
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				list = new System.Collections.Generic.List<AppendResult> (
					new AppendResult[] {
						new FileColumns.ColumnEntry01<ItemType> (
							false, false, false, false
							)
					}
					);
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry02<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry03<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry04<ItemType> (
								true, false, false, true
								),
							new FileColumns.ColumnEntry05<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry06<ItemType> (
								true, false, false, false
								),
							new FileColumns.CheckColumn<ItemType> (
								true, true, false, true
								),
							new FileColumns.ColumnEntry08<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry09<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry11<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry12<ItemType> (
								true, true, true, false
								),
							new FileColumns.SearchColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.MoveMenuItem<ItemType> (
								true, true, false, false
								),
							new FileColumns.FolderColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.ExportMenuItem<ItemType> (
								true, true, false, true
								)
						}
						);
				}
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry13<ItemType> (
								false, false, false
								)
						}
						);
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult current in list) {
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult candidate in ColumnSource.Columns) {
							entry = candidate;
							if (entry is GroupMarker) {
								list.Add (entry);
								break;
							}
						}
					}
				}
				Items = list.ToArray ();
			}
		}
		
		public class PropertiesMenu<ItemType> : FileListView10.ArchiveFilter<ItemType> {
			public PropertiesMenu () {
			}
			public PropertiesMenu (
				bool firstFlag,
				bool secondFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				lastFlag
				) {
			}
			public PropertiesMenu (
				bool firstFlag,
				bool secondFlag,
				bool extraFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				extraFlag,
				lastFlag
				) {
			}
			public override AppendResult Clone () {
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns.PropertiesMenu<ItemType> ();
			}
			protected override void BuildFilters () {
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				list = new System.Collections.Generic.List<AppendResult> (
					new AppendResult[] {
						new FileColumns.ColumnEntry01<ItemType> (
							false, false, false, false
							)
					}
					);
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry02<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry03<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry04<ItemType> (
								true, false, false, true
								),
							new FileColumns.ColumnEntry05<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry06<ItemType> (
								true, false, false, false
								),
							new FileColumns.CheckColumn<ItemType> (
								true, true, false, true
								),
							new FileColumns.ColumnEntry08<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry09<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry10<ItemType> (
								false, false, false, false
								),
							new FileColumns.ColumnEntry11<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry12<ItemType> (
								true, true, true, false
								),
							new FileColumns.SearchColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.MoveMenuItem<ItemType> (
								true, true, false, false
								),
							new FileColumns.FolderColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.ExportMenuItem<ItemType> (
								true, true, false, true
								)
						}
						);
				}
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry13<ItemType> (
								false, false, false
								)
						}
						);
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult current in list) {
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult candidate in ColumnSource.Columns) {
							entry = candidate;
							if (entry is GroupMarker) {
								list.Add (entry);
								break;
							}
						}
					}
				}
				Items = list.ToArray ();
			}
		}
		
		public class ColumnEntry11<ItemType> : FileListView10.AttributeSort<ItemType> {
			public ColumnEntry11 () {
			}
			public ColumnEntry11 (
				bool firstFlag,
				bool secondFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				lastFlag
				) {
			}
			public ColumnEntry11 (
				bool firstFlag,
				bool secondFlag,
				bool extraFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				extraFlag,
				lastFlag
				) {
			}
			public override AppendResult Clone () {
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns.ColumnEntry11<ItemType> ();
			}
			protected override void BuildFilters () {
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				list = new System.Collections.Generic.List<AppendResult> (
					new AppendResult[] {
						new FileColumns.ColumnEntry01<ItemType> (
							false, false, false, false
							)
					}
					);
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry02<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry03<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry04<ItemType> (
								true, false, false, true
								),
							new FileColumns.ColumnEntry05<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry06<ItemType> (
								true, false, false, false
								),
							new FileColumns.CheckColumn<ItemType> (
								true, true, false, true
								),
							new FileColumns.ColumnEntry08<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry09<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry10<ItemType> (
								false, false, false, false
								),
							new FileColumns.ColumnEntry12<ItemType> (
								true, true, true, false
								),
							new FileColumns.SearchColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.MoveMenuItem<ItemType> (
								true, true, false, false
								),
							new FileColumns.FolderColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.ExportMenuItem<ItemType> (
								true, true, false, true
								)
						}
						);
				}
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry13<ItemType> (
								false, false, false
								)
						}
						);
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult current in list) {
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult candidate in ColumnSource.Columns) {
							entry = candidate;
							if (entry is GroupMarker) {
								list.Add (entry);
								break;
							}
						}
					}
				}
				Items = list.ToArray ();
			}
		}
		
		public class ShortcutMenu<ItemType> : FileListView10.DefaultColumnSet<ItemType> {
			public ShortcutMenu () {
			}
			public ShortcutMenu (
				bool firstFlag,
				bool secondFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				lastFlag
				) {
			}
			public ShortcutMenu (
				bool firstFlag,
				bool secondFlag,
				bool extraFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				extraFlag,
				lastFlag
				) {
			}
			public override AppendResult Clone () {
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns.ShortcutMenu<ItemType> ();
			}
			protected override void BuildColumns () {
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				list = new System.Collections.Generic.List<AppendResult> (
					new AppendResult[] {
						new FileColumns.ColumnEntry01<ItemType> (
							false, false, false, false
							)
					}
					);
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry02<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry03<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry04<ItemType> (
								true, false, false, true
								),
							new FileColumns.ColumnEntry05<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry06<ItemType> (
								true, false, false, false
								),
							new FileColumns.CheckColumn<ItemType> (
								true, true, false, true
								),
							new FileColumns.ColumnEntry08<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry09<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry10<ItemType> (
								false, false, false, false
								),
							new FileColumns.ColumnEntry11<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry12<ItemType> (
								true, true, true, false
								),
							new FileColumns.SearchColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.MoveMenuItem<ItemType> (
								true, true, false, false
								),
							new FileColumns.FolderColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.ExportMenuItem<ItemType> (
								true, true, false, true
								)
						}
						);
				}
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry13<ItemType> (
								false, false, false
								)
						}
						);
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult current in list) {
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult candidate in ColumnSource.Columns) {
							entry = candidate;
							if (entry is GroupMarker) {
								list.Add (entry);
								break;
							}
						}
					}
				}
				Items = list.ToArray ();
			}
		}
		
		public class ColumnEntry12<ItemType> : FileListView10.EncryptedSort<ItemType> {
			public ColumnEntry12 () {
			}
			public ColumnEntry12 (
				bool firstFlag,
				bool secondFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				lastFlag
				) {
			}
			public ColumnEntry12 (
				bool firstFlag,
				bool secondFlag,
				bool extraFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				extraFlag,
				lastFlag
				) {
			}
			public override AppendResult Clone () {
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns.ColumnEntry12<ItemType> ();
			}
			protected override void BuildColumns () {
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				list = new System.Collections.Generic.List<AppendResult> (
					new AppendResult[] {
						new FileColumns.ColumnEntry01<ItemType> (
							false, false, false, false
							)
					}
					);
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry02<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry03<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry04<ItemType> (
								true, false, false, true
								),
							new FileColumns.ColumnEntry05<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry06<ItemType> (
								true, false, false, false
								),
							new FileColumns.CheckColumn<ItemType> (
								true, true, false, true
								),
							new FileColumns.ColumnEntry08<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry09<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry10<ItemType> (
								false, false, false, false
								),
							new FileColumns.ColumnEntry11<ItemType> (
								true, true, true, false
								),
							new FileColumns.SearchColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.MoveMenuItem<ItemType> (
								true, true, false, false
								),
							new FileColumns.FolderColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.ExportMenuItem<ItemType> (
								true, true, false, true
								)
						}
						);
				}
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry13<ItemType> (
								false, false, false
								)
						}
						);
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult current in list) {
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult candidate in ColumnSource.Columns) {
							entry = candidate;
							if (entry is GroupMarker) {
								list.Add (entry);
								break;
							}
						}
					}
				}
				Items = list.ToArray ();
			}
		}
		
		public class NavigationMenu<ItemType> : FileListView10.HiddenSort<ItemType> {
			public NavigationMenu () {
			}
			public NavigationMenu (
				bool firstFlag,
				bool secondFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				lastFlag
				) {
			}
			public NavigationMenu (
				bool firstFlag,
				bool secondFlag,
				bool extraFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				extraFlag,
				lastFlag
				) {
			}
			public override AppendResult Clone () {
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns.NavigationMenu<ItemType> ();
			}
			protected override void BuildColumns () {
				System.Collections.Generic.List<AppendResult> list;
				AppendResult entry;
				list = new System.Collections.Generic.List<AppendResult> (
					new AppendResult[] {
						new FileColumns.ColumnEntry01<ItemType> (
							false, false, false, false
							)
					}
					);
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry02<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry03<ItemType> (
								false, false, false, true
								),
							new FileColumns.ColumnEntry04<ItemType> (
								true, false, false, true
								),
							new FileColumns.ColumnEntry05<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry06<ItemType> (
								true, false, false, false
								),
							new FileColumns.CheckColumn<ItemType> (
								true, true, false, true
								),
							new FileColumns.ColumnEntry08<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry09<ItemType> (
								false, false, true, false
								),
							new FileColumns.ColumnEntry10<ItemType> (
								false, false, false, false
								),
							new FileColumns.ColumnEntry11<ItemType> (
								true, true, true, false
								),
							new FileColumns.ColumnEntry12<ItemType> (
								true, true, true, false
								),
							new FileColumns.SearchColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.MoveMenuItem<ItemType> (
								true, true, false, false
								),
							new FileColumns.FolderColumnLayout<ItemType> (
								true, true, false, false
								),
							new FileColumns.ExportMenuItem<ItemType> (
								true, true, false, true
								)
						}
						);
				}
				if (FileSystemSyncView.IsInitialized) {
					list.AddRange (
						new AppendResult[] {
							new FileColumns.ColumnEntry13<ItemType> (
								false, false, false
								)
						}
						);
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult current in list) {
						entry = current;
						entry.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult candidate in ColumnSource.Columns) {
							entry = candidate;
							if (entry is GroupMarker) {
								list.Add (entry);
								break;
							}
						}
					}
				}
				Items = list.ToArray ();
			}
		}
		
		public partial class BasicMenu<ItemType> : FileListView10.NormalSort<ItemType> {
			public BasicMenu () {
			}
			public BasicMenu (
				bool firstFlag,
				bool secondFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				lastFlag
				) {
			}
			public BasicMenu (
				bool firstFlag,
				bool secondFlag,
				bool extraFlag,
				bool lastFlag
				) : base (
				firstFlag,
				secondFlag,
				extraFlag,
				lastFlag
				) {
			}
			public override AppendResult Clone () {
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns.BasicMenu<ItemType> ();
			}
		}
	}
}
