#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;

	public partial class FileListControl2 : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class EntryCatalogBase<ItemType> : FileListView10.HiddenSort<ItemType>
		{
			protected override void BuildColumns()
			{
				System.Collections.Generic.List
					<
						AppendResult
					>
					items = default;
				AppendResult
					item = default;
				items = new System.Collections.Generic.List
									<
										AppendResult
									>
									(
										new AppendResult[]
										{
											new BannerEntry<ItemType>(false, false, false, false),
											new ColumnSpec02<ItemType>(true, false, false, true),
											new ColumnSpec03<ItemType>(true, false, false, true),
											new ColumnSpec04<ItemType>(true, false, false, false),
											new ColumnSpec05<ItemType>(true, false, false, false),
											new ColumnSpec06<ItemType>(true, false, false, true),
											new ColumnSpec07<ItemType>(true, false, false, true),
											new ColumnSpec08<ItemType>(true, false, false, true),
											new ColumnSpec09<ItemType>(true, false, false, true)
										}
									);

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ButtonEntry<ItemType>(false, false, false, true),
							new AuthorColumn<ItemType>(false, false, false, true),
							new ColumnSpec12<ItemType>(true, false, false, true),
							new CheckEntry<ItemType>(true, true, true, false),
							new ColumnSpec14<ItemType>(true, false, false, false),
							new ColumnSpec15<ItemType>(true, true, false, true),
							new CompactColumnSet<ItemType>(false, false, true, false),
							new DetailColumnSet<ItemType>(false, false, true, false),
							new ExtendedColumnSet<ItemType>(false, false, false, false),
							new CountColumn<ItemType>(true, true, true, false),
							new ActionEntry<ItemType>(true, true, true, false),
							new ArchiveColumnSet<ItemType>(true, true, false, false),
							new ColumnSpec17<ItemType>(true, true, false, false),
							new ColumnSpec18<ItemType>(true, true, false, false),
							new ColumnSpec19<ItemType>(true, true, false, true)
						}
					);
				}

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ColumnSpec20<ItemType>(false, false, false)
						}
					);
				}

				if (DisableDefaultSort == false)
				{
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}

				Items = items.ToArray();
			}
		}

		public class StandardEntryCatalog<ItemType> : FileListView10.NormalSort<ItemType>
		{
			public StandardEntryCatalog()
				: base()
			{
			}

			public StandardEntryCatalog(bool isVisible, bool isEnabled, bool isDefault)
				: base(isVisible, isEnabled, isDefault)
			{
			}

			public StandardEntryCatalog(bool isVisible, bool isEnabled, bool isOptional, bool isDefault)
				: base(isVisible, isEnabled, isOptional, isDefault)
			{
			}

			public override AppendResult Clone()
			{
				return new StandardEntryCatalog<ItemType>();
			}
			
			protected override void BuildColumns()
			{
				System.Collections.Generic.List
					<
						AppendResult
					>
					items = default;
				AppendResult
					item = default;
				items = new System.Collections.Generic.List
									<
										AppendResult
									>
									(
										new AppendResult[]
										{
											new BannerEntry<ItemType>(false, false, false, false),
											new ColumnSpec02<ItemType>(true, false, false, true),
											new ColumnSpec03<ItemType>(true, false, false, true),
											new ColumnSpec04<ItemType>(true, false, false, false),
											new ColumnSpec05<ItemType>(true, false, false, false),
											new ColumnSpec06<ItemType>(true, false, false, true),
											new ColumnSpec07<ItemType>(true, false, false, true),
											new ColumnSpec08<ItemType>(true, false, false, true),
											new ColumnSpec09<ItemType>(true, false, false, true)
										}
									);

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ButtonEntry<ItemType>(false, false, false, true),
							new AuthorColumn<ItemType>(false, false, false, true),
							new ColumnSpec12<ItemType>(true, false, false, true),
							new CheckEntry<ItemType>(true, true, true, false),
							new ColumnSpec14<ItemType>(true, false, false, false),
							new ColumnSpec15<ItemType>(true, true, false, true),
							new CompactColumnSet<ItemType>(false, false, true, false),
							new DetailColumnSet<ItemType>(false, false, true, false),
							new ExtendedColumnSet<ItemType>(false, false, false, false),
							new CountColumn<ItemType>(true, true, true, false),
							new ActionEntry<ItemType>(true, true, true, false),
							new ArchiveColumnSet<ItemType>(true, true, false, false),
							new ColumnSpec17<ItemType>(true, true, false, false),
							new ColumnSpec18<ItemType>(true, true, false, false),
							new ColumnSpec19<ItemType>(true, true, false, true)
						}
					);
				}

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ColumnSpec20<ItemType>(false, false, false)
						}
					);
				}

				if (DisableDefaultSort == false)
				{
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}

				Items = items.ToArray();
			}
		}

		public class ExtendedEntryCatalog<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
		{
			public ExtendedEntryCatalog()
				: base()
			{
			}

			public ExtendedEntryCatalog(bool isVisible, bool isEnabled, bool isDefault)
				: base(isVisible, isEnabled, isDefault)
			{
			}

			public ExtendedEntryCatalog(bool isVisible, bool isEnabled, bool isOptional, bool isDefault)
				: base(isVisible, isEnabled, isOptional, isDefault)
			{
			}

			public override AppendResult Clone()
			{
				return new ExtendedEntryCatalog<ItemType>();
			}
			
			protected override void BuildItems()
			{
				System.Collections.Generic.List
					<
						AppendResult
					>
					items = default;
				AppendResult
					item = default;
				items = new System.Collections.Generic.List
									<
										AppendResult
									>
									(
										new AppendResult[]
										{
											new BannerEntry<ItemType>(false, false, false, false),
											new ColumnSpec02<ItemType>(true, false, false, true),
											new ColumnSpec03<ItemType>(true, false, false, true),
											new ColumnSpec04<ItemType>(true, false, false, false),
											new ColumnSpec05<ItemType>(true, false, false, false),
											new ColumnSpec06<ItemType>(true, false, false, true),
											new ColumnSpec07<ItemType>(true, false, false, true),
											new ColumnSpec08<ItemType>(true, false, false, true),
											new ColumnSpec09<ItemType>(true, false, false, true)
										}
									);

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ButtonEntry<ItemType>(false, false, false, true),
							new AuthorColumn<ItemType>(false, false, false, true),
							new ColumnSpec12<ItemType>(true, false, false, true),
							new CheckEntry<ItemType>(true, true, true, false),
							new ColumnSpec14<ItemType>(true, false, false, false),
							new ColumnSpec15<ItemType>(true, true, false, true),
							new CompactColumnSet<ItemType>(false, false, true, false),
							new DetailColumnSet<ItemType>(false, false, true, false),
							new ExtendedColumnSet<ItemType>(false, false, false, false),
							new CountColumn<ItemType>(true, true, true, false),
							new ActionEntry<ItemType>(true, true, true, false),
							new ArchiveColumnSet<ItemType>(true, true, false, false),
							new ColumnSpec17<ItemType>(true, true, false, false),
							new ColumnSpec18<ItemType>(true, true, false, false),
							new ColumnSpec19<ItemType>(true, true, false, true)
						}
					);
				}

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ColumnSpec20<ItemType>(false, false, false)
						}
					);
				}

				if (DisableDefaultSort == false)
				{
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}

				Items = items.ToArray();
			}
		}

		public class AdvancedEntryCatalog<ItemType> : FileListView10.OfflineFilter<ItemType>
		{
			public AdvancedEntryCatalog()
				: base()
			{
			}

			public AdvancedEntryCatalog(bool isVisible, bool isEnabled, bool isDefault)
				: base(isVisible, isEnabled, isDefault)
			{
			}

			public AdvancedEntryCatalog(bool isVisible, bool isEnabled, bool isOptional, bool isDefault)
				: base(isVisible, isEnabled, isOptional, isDefault)
			{
			}

			public override AppendResult CreateInstance()
			{
				return new AdvancedEntryCatalog<ItemType>();
			}
			
			protected override void BuildItems()
			{
				System.Collections.Generic.List
					<
						AppendResult
					>
					items = default;
				AppendResult
					item = default;
				items = new System.Collections.Generic.List
									<
										AppendResult
									>
									(
										new AppendResult[]
										{
											new BannerEntry<ItemType>(false, false, false, false),
											new ColumnSpec02<ItemType>(true, false, false, true),
											new ColumnSpec03<ItemType>(true, false, false, true),
											new ColumnSpec04<ItemType>(true, false, false, false),
											new ColumnSpec05<ItemType>(true, false, false, false),
											new ColumnSpec06<ItemType>(true, false, false, true),
											new ColumnSpec07<ItemType>(true, false, false, true),
											new ColumnSpec08<ItemType>(true, false, false, true),
											new ColumnSpec09<ItemType>(true, false, false, true)
										}
									);

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ButtonEntry<ItemType>(false, false, false, true),
							new AuthorColumn<ItemType>(false, false, false, true),
							new ColumnSpec12<ItemType>(true, false, false, true),
							new CheckEntry<ItemType>(true, true, true, false),
							new ColumnSpec14<ItemType>(true, false, false, false),
							new ColumnSpec15<ItemType>(true, true, false, true),
							new CompactColumnSet<ItemType>(false, false, true, false),
							new DetailColumnSet<ItemType>(false, false, true, false),
							new ExtendedColumnSet<ItemType>(false, false, false, false),
							new CountColumn<ItemType>(true, true, true, false),
							new ActionEntry<ItemType>(true, true, true, false),
							new ArchiveColumnSet<ItemType>(true, true, false, false),
							new ColumnSpec17<ItemType>(true, true, false, false),
							new ColumnSpec18<ItemType>(true, true, false, false),
							new ColumnSpec19<ItemType>(true, true, false, true)
						}
					);
				}

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ColumnSpec20<ItemType>(false, false, false)
						}
					);
				}

				if (DisableDefaultSort == false)
				{
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}

				Items = items.ToArray();
			}
		}

		public class LegacyEntryCatalog<ItemType> : FileListView10.ReparsePointFilter<ItemType>
		{
			public LegacyEntryCatalog()
				: base()
			{
			}

			public LegacyEntryCatalog(bool isVisible, bool isEnabled, bool isDefault)
				: base(isVisible, isEnabled, isDefault)
			{
			}

			public LegacyEntryCatalog(bool isVisible, bool isEnabled, bool isOptional, bool isDefault)
				: base(isVisible, isEnabled, isOptional, isDefault)
			{
			}

			public override AppendResult CreateInstance()
			{
				return new LegacyEntryCatalog<ItemType>();
			}
			
			protected override void BuildItems()
			{
				System.Collections.Generic.List
					<
						AppendResult
					>
					items = default;
				AppendResult
					item = default;
				items = new System.Collections.Generic.List
									<
										AppendResult
									>
									(
										new AppendResult[]
										{
											new BannerEntry<ItemType>(false, false, false, false),
											new ColumnSpec02<ItemType>(true, false, false, true),
											new ColumnSpec03<ItemType>(true, false, false, true),
											new ColumnSpec04<ItemType>(true, false, false, false),
											new ColumnSpec05<ItemType>(true, false, false, false),
											new ColumnSpec06<ItemType>(true, false, false, true),
											new ColumnSpec07<ItemType>(true, false, false, true),
											new ColumnSpec08<ItemType>(true, false, false, true),
											new ColumnSpec09<ItemType>(true, false, false, true)
										}
									);

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ButtonEntry<ItemType>(false, false, false, true),
							new AuthorColumn<ItemType>(false, false, false, true),
							new ColumnSpec12<ItemType>(true, false, false, true),
							new CheckEntry<ItemType>(true, true, true, false),
							new ColumnSpec14<ItemType>(true, false, false, false),
							new ColumnSpec15<ItemType>(true, true, false, true),
							new CompactColumnSet<ItemType>(false, false, true, false),
							new DetailColumnSet<ItemType>(false, false, true, false),
							new ExtendedColumnSet<ItemType>(false, false, false, false),
							new CountColumn<ItemType>(true, true, true, false),
							new ActionEntry<ItemType>(true, true, true, false),
							new ArchiveColumnSet<ItemType>(true, true, false, false),
							new ColumnSpec17<ItemType>(true, true, false, false),
							new ColumnSpec18<ItemType>(true, true, false, false),
							new ColumnSpec19<ItemType>(true, true, false, true)
						}
					);
				}

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ColumnSpec20<ItemType>(false, false, false)
						}
					);
				}

				if (DisableDefaultSort == false)
				{
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}

				Items = items.ToArray();
			}
		}

		public class CompactEntryCatalog<ItemType> : FileListView10.ColumnSortChain<ItemType>
		{
			public CompactEntryCatalog()
				: base()
			{
			}

			public CompactEntryCatalog(bool isVisible, bool isEnabled, bool isDefault)
				: base(isVisible, isEnabled, isDefault)
			{
			}

			public CompactEntryCatalog(bool isVisible, bool isEnabled, bool isOptional, bool isDefault)
				: base(isVisible, isEnabled, isOptional, isDefault)
			{
			}

			public override AppendResult CreateInstance()
			{
				return new CompactEntryCatalog<ItemType>();
			}
			
			protected override void BuildColumns()
			{
				System.Collections.Generic.List
					<
						AppendResult
					>
					items = default;
				AppendResult
					item = default;
				items = new System.Collections.Generic.List
									<
										AppendResult
									>
									(
										new AppendResult[]
										{
											new BannerEntry<ItemType>(false, false, false, false),
											new ColumnSpec02<ItemType>(true, false, false, true),
											new ColumnSpec03<ItemType>(true, false, false, true),
											new ColumnSpec04<ItemType>(true, false, false, false),
											new ColumnSpec05<ItemType>(true, false, false, false),
											new ColumnSpec06<ItemType>(true, false, false, true),
											new ColumnSpec07<ItemType>(true, false, false, true),
											new ColumnSpec08<ItemType>(true, false, false, true),
											new ColumnSpec09<ItemType>(true, false, false, true)
										}
									);

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ButtonEntry<ItemType>(false, false, false, true),
							new AuthorColumn<ItemType>(false, false, false, true),
							new ColumnSpec12<ItemType>(true, false, false, true),
							new CheckEntry<ItemType>(true, true, true, false),
							new ColumnSpec14<ItemType>(true, false, false, false),
							new ColumnSpec15<ItemType>(true, true, false, true),
							new CompactColumnSet<ItemType>(false, false, true, false),
							new DetailColumnSet<ItemType>(false, false, true, false),
							new ExtendedColumnSet<ItemType>(false, false, false, false),
							new CountColumn<ItemType>(true, true, true, false),
							new ActionEntry<ItemType>(true, true, true, false),
							new ArchiveColumnSet<ItemType>(true, true, false, false),
							new ColumnSpec17<ItemType>(true, true, false, false),
							new ColumnSpec18<ItemType>(true, true, false, false),
							new ColumnSpec19<ItemType>(true, true, false, true)
						}
					);
				}

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ColumnSpec20<ItemType>(false, false, false)
						}
					);
				}

				if (DisableDefaultSort == false)
				{
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}

				Items = items.ToArray();
			}
		}

		public class ExpandedEntryCatalog<ItemType> : FileListView10.SystemFlagColumn<ItemType>
		{
			public ExpandedEntryCatalog()
				: base()
			{
			}

			public ExpandedEntryCatalog(bool isVisible, bool isEnabled, bool isDefault)
				: base(isVisible, isEnabled, isDefault)
			{
			}

			public ExpandedEntryCatalog(bool isVisible, bool isEnabled, bool isOptional, bool isDefault)
				: base(isVisible, isEnabled, isOptional, isDefault)
			{
			}

			public override AppendResult CreateInstance()
			{
				return new ExpandedEntryCatalog<ItemType>();
			}
			
			protected override void BuildColumns()
			{
				System.Collections.Generic.List
					<
						AppendResult
					>
					items = default;
				AppendResult
					item = default;
				items = new System.Collections.Generic.List
									<
										AppendResult
									>
									(
										new AppendResult[]
										{
											new BannerEntry<ItemType>(false, false, false, false),
											new ColumnSpec02<ItemType>(true, false, false, true),
											new ColumnSpec03<ItemType>(true, false, false, true),
											new ColumnSpec04<ItemType>(true, false, false, false),
											new ColumnSpec05<ItemType>(true, false, false, false),
											new ColumnSpec06<ItemType>(true, false, false, true),
											new ColumnSpec07<ItemType>(true, false, false, true),
											new ColumnSpec08<ItemType>(true, false, false, true),
											new ColumnSpec09<ItemType>(true, false, false, true)
										}
									);

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ButtonEntry<ItemType>(false, false, false, true),
							new AuthorColumn<ItemType>(false, false, false, true),
							new ColumnSpec12<ItemType>(true, false, false, true),
							new CheckEntry<ItemType>(true, true, true, false),
							new ColumnSpec14<ItemType>(true, false, false, false),
							new ColumnSpec15<ItemType>(true, true, false, true),
							new CompactColumnSet<ItemType>(false, false, true, false),
							new DetailColumnSet<ItemType>(false, false, true, false),
							new ExtendedColumnSet<ItemType>(false, false, false, false),
							new CountColumn<ItemType>(true, true, true, false),
							new ActionEntry<ItemType>(true, true, true, false),
							new ArchiveColumnSet<ItemType>(true, true, false, false),
							new ColumnSpec17<ItemType>(true, true, false, false),
							new ColumnSpec18<ItemType>(true, true, false, false),
							new ColumnSpec19<ItemType>(true, true, false, true)
						}
					);
				}

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ColumnSpec20<ItemType>(false, false, false)
						}
					);
				}

				if (DisableDefaultSort == false)
				{
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}

				Items = items.ToArray();
			}
		}

		public class SecureEntryCatalog<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
		{
			public SecureEntryCatalog()
				: base()
			{
			}

			public SecureEntryCatalog(bool isVisible, bool isEnabled, bool isDefault)
				: base(isVisible, isEnabled, isDefault)
			{
			}

			public SecureEntryCatalog(bool isVisible, bool isEnabled, bool isOptional, bool isDefault)
				: base(isVisible, isEnabled, isOptional, isDefault)
			{
			}

			public override AppendResult CreateInstance()
			{
				return new SecureEntryCatalog<ItemType>();
			}
			
			protected override void BuildColumns()
			{
				System.Collections.Generic.List
					<
						AppendResult
					>
					items = default;
				AppendResult
					item = default;
				items = new System.Collections.Generic.List
									<
										AppendResult
									>
									(
										new AppendResult[]
										{
											new BannerEntry<ItemType>(false, false, false, false),
											new ColumnSpec02<ItemType>(true, false, false, true),
											new ColumnSpec03<ItemType>(true, false, false, true),
											new ColumnSpec04<ItemType>(true, false, false, false),
											new ColumnSpec05<ItemType>(true, false, false, false),
											new ColumnSpec06<ItemType>(true, false, false, true),
											new ColumnSpec07<ItemType>(true, false, false, true),
											new ColumnSpec08<ItemType>(true, false, false, true),
											new ColumnSpec09<ItemType>(true, false, false, true)
										}
									);

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ButtonEntry<ItemType>(false, false, false, true),
							new AuthorColumn<ItemType>(false, false, false, true),
							new ColumnSpec12<ItemType>(true, false, false, true),
							new CheckEntry<ItemType>(true, true, true, false),
							new ColumnSpec14<ItemType>(true, false, false, false),
							new ColumnSpec15<ItemType>(true, true, false, true),
							new CompactColumnSet<ItemType>(false, false, true, false),
							new DetailColumnSet<ItemType>(false, false, true, false),
							new ExtendedColumnSet<ItemType>(false, false, false, false),
							new CountColumn<ItemType>(true, true, true, false),
							new ActionEntry<ItemType>(true, true, true, false),
							new ArchiveColumnSet<ItemType>(true, true, false, false),
							new ColumnSpec17<ItemType>(true, true, false, false),
							new ColumnSpec18<ItemType>(true, true, false, false),
							new ColumnSpec19<ItemType>(true, true, false, true)
						}
					);
				}

				if (FileSystemSyncView.IsInitialized == true)
				{
					items.AddRange
					(
						new AppendResult[]
						{
							new ColumnSpec20<ItemType>(false, false, false)
						}
					);
				}

				if (DisableDefaultSort == false)
				{
					foreach (AppendResult entry in items)
					{
						item = entry;
						item.DisableDefaultSort = false;
					}

					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							item = column;
							if (item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}

				Items = items.ToArray();
			}
		}

		public partial class ArchiveColumnSet<ItemType> : FileListView10.DateSortRule<ItemType>
		{
			public ArchiveColumnSet()
				: base()
			{
			}

			public ArchiveColumnSet(bool isVisible, bool isEnabled, bool isDefault)
				: base(isVisible, isEnabled, isDefault)
			{
			}

			public ArchiveColumnSet(bool isVisible, bool isEnabled, bool isOptional, bool isDefault)
				: base(isVisible, isEnabled, isOptional, isDefault)
			{
			}

			public override AppendResult CreateInstance()
			{
				return new ArchiveColumnSet<ItemType>();
			}
		}
	}
}
#pragma warning restore 1591
