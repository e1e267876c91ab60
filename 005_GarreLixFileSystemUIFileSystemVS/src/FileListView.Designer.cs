namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Windows;
    using System.Collections.Generic;


    public partial class FileListView : DependencyObject, IPagedDocument
    {
        public partial class DefaultLayoutProvider<ItemType> : FileListView10.ArchiveFilter<ItemType>
        {
            public DefaultLayoutProvider(bool first, bool second, bool last)
                : base(first, second, last)
            { }

            public DefaultLayoutProvider(bool first, bool second, bool extra, bool last)
                : base(first, second, extra, last)
            { }

            public override AppendResult Clone()
            {
                return new DefaultLayoutProvider<ItemType>();
            }

            protected override void BuildFilters()
            {
                List<AppendResult> argumentList;

                argumentList = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdOrdering<ItemType>(false, false, false, false),
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new WideGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    argumentList.AddRange(new AppendResult[]
                    {
                        new MinimalGridColumns<ItemType>(false, false, false, true),
                        new BasicGridColumns<ItemType>(false, false, false, true),
                        new CompactColumnLayout<ItemType>(true, false, false, true),
                        new ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new GroupedColumnLayout<ItemType>(true, true, false, true),
                        new ListColumnLayout<ItemType>(false, false, true, false),
                        new DetailColumnLayout<ItemType>(false, false, true, false),
                        new SimpleColumnLayout<ItemType>(false, false, false, false),
                        new CompactLayoutProvider<ItemType>(true, true, true, false),
                        new MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new ArchiveTableSchema<ItemType>(true, true, false, false),
                        new AuditTableSchema<ItemType>(true, true, false, false),
                        new SummaryTableSchema<ItemType>(true, true, false, false),
                        new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }



                if (FileSystemSyncView.IsInitialized)
                    argumentList.AddRange(new AppendResult[]
                    {
                        new CloneableColumn<ItemType>(false, false, false),
                    });

                if (!DisableDefaultSort)
                {
                    foreach (var arg in argumentList)
                    {
                        arg.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                argumentList.Add(item);
                                break;
                            }
                }

                Items = argumentList.ToArray();
            }

        }



        public class CompactLayoutProvider<ItemType> : FileListView10.AttributeSort<ItemType>
        {
            public CompactLayoutProvider() { }

            public CompactLayoutProvider(bool first, bool second, bool last)
                : base(first, second, last)
            { }

            public CompactLayoutProvider(bool first, bool second, bool extra, bool last)
                : base(first, second, extra, last)
            { }

            public override AppendResult Clone()
            {
                return new CompactLayoutProvider<ItemType>();
            }

            protected override void BuildFilters()
            {
                List<AppendResult> argumentList;

                argumentList = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdOrdering<ItemType>(false, false, false, false),
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new WideGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    argumentList.AddRange(new AppendResult[]
                    {
                        new MinimalGridColumns<ItemType>(false, false, false, true),
                        new BasicGridColumns<ItemType>(false, false, false, true),
                        new CompactColumnLayout<ItemType>(true, false, false, true),
                        new ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new GroupedColumnLayout<ItemType>(true, true, false, true),
                        new ListColumnLayout<ItemType>(false, false, true, false),
                        new DetailColumnLayout<ItemType>(false, false, true, false),
                        new SimpleColumnLayout<ItemType>(false, false, false, false),
                        new MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new ArchiveTableSchema<ItemType>(true, true, false, false),
                        new AuditTableSchema<ItemType>(true, true, false, false),
                        new SummaryTableSchema<ItemType>(true, true, false, false),
                        new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                    argumentList.AddRange(new AppendResult[]
                    {
                        new CloneableColumn<ItemType>(false, false, false),
                    });

                if (!DisableDefaultSort)
                {
                    foreach (var arg in argumentList)
                    {
                        arg.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                argumentList.Add(item);
                                break;
                            }
                }

                Items = argumentList.ToArray();
            }
        }



        public class ExtendedLayoutProvider<ItemType> : FileListView10.DefaultColumnSet<ItemType>
        {
            public ExtendedLayoutProvider() { }

            public ExtendedLayoutProvider(bool first, bool second, bool last)
                : base(first, second, last)
            { }

            public ExtendedLayoutProvider(bool first, bool second, bool extra, bool last)
                : base(first, second, extra, last)
            { }

            public override AppendResult Clone()
            {
                return new ExtendedLayoutProvider<ItemType>();
            }

            protected override void BuildColumns()
            {
                List<AppendResult> argumentList;

                argumentList = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdOrdering<ItemType>(false, false, false, false),
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new WideGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    argumentList.AddRange(new AppendResult[]
                    {
                        new MinimalGridColumns<ItemType>(false, false, false, true),
                        new BasicGridColumns<ItemType>(false, false, false, true),
                        new CompactColumnLayout<ItemType>(true, false, false, true),
                        new ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new GroupedColumnLayout<ItemType>(true, true, false, true),
                        new ListColumnLayout<ItemType>(false, false, true, false),
                        new DetailColumnLayout<ItemType>(false, false, true, false),
                        new SimpleColumnLayout<ItemType>(false, false, false, false),
                        new CompactLayoutProvider<ItemType>(true, true, true, false),
                        new MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new ArchiveTableSchema<ItemType>(true, true, false, false),
                        new AuditTableSchema<ItemType>(true, true, false, false),
                        new SummaryTableSchema<ItemType>(true, true, false, false),
                        new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                    argumentList.AddRange(new AppendResult[]
                    {
                        new CloneableColumn<ItemType>(false, false, false),
                    });

                if (!DisableDefaultSort)
                {
                    foreach (var arg in argumentList)
                    {
                        arg.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                argumentList.Add(item);
                                break;
                            }
                }

                Items = argumentList.ToArray();
            }
        }



        public class MinimalLayoutProvider<ItemType> : FileListView10.EncryptedSort<ItemType>
        {
            public MinimalLayoutProvider() { }

            public MinimalLayoutProvider(bool first, bool second, bool last)
                : base(first, second, last)
            { }

            public MinimalLayoutProvider(bool first, bool second, bool extra, bool last)
                : base(first, second, extra, last)
            { }

            public override AppendResult Clone()
            {
                return new MinimalLayoutProvider<ItemType>();
            }

            protected override void BuildColumns()
            {
                List<AppendResult> argumentList;

                argumentList = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdOrdering<ItemType>(false, false, false, false),
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new WideGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    argumentList.AddRange(new AppendResult[]
                    {
                        new MinimalGridColumns<ItemType>(false, false, false, true),
                        new BasicGridColumns<ItemType>(false, false, false, true),
                        new CompactColumnLayout<ItemType>(true, false, false, true),
                        new ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new GroupedColumnLayout<ItemType>(true, true, false, true),
                        new ListColumnLayout<ItemType>(false, false, true, false),
                        new DetailColumnLayout<ItemType>(false, false, true, false),
                        new SimpleColumnLayout<ItemType>(false, false, false, false),
                        new CompactLayoutProvider<ItemType>(true, true, true, false),
                        new ArchiveTableSchema<ItemType>(true, true, false, false),
                        new AuditTableSchema<ItemType>(true, true, false, false),
                        new SummaryTableSchema<ItemType>(true, true, false, false),
                        new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                    argumentList.AddRange(new AppendResult[]
                    {
                        new CloneableColumn<ItemType>(false, false, false),
                    });

                if (!DisableDefaultSort)
                {
                    foreach (var arg in argumentList)
                    {
                        arg.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                argumentList.Add(item);
                                break;
                            }
                }

                Items = argumentList.ToArray();
            }

        }



        public class ReadOnlyLayoutProvider<ItemType> : FileListView10.HiddenSort<ItemType>
        {
            public ReadOnlyLayoutProvider() { }

            public ReadOnlyLayoutProvider(bool first, bool second, bool last)
                : base(first, second, last)
            { }

            public ReadOnlyLayoutProvider(bool first, bool second, bool extra, bool last)
                : base(first, second, extra, last)
            { }

            public override AppendResult Clone()
            {
                return new ReadOnlyLayoutProvider<ItemType>();
            }

            protected override void BuildColumns()
            {
                List<AppendResult> argumentList;

                argumentList = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdOrdering<ItemType>(false, false, false, false),
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new WideGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    argumentList.AddRange(new AppendResult[]
                    {
                        new MinimalGridColumns<ItemType>(false, false, false, true),
                        new BasicGridColumns<ItemType>(false, false, false, true),
                        new CompactColumnLayout<ItemType>(true, false, false, true),
                        new ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new GroupedColumnLayout<ItemType>(true, true, false, true),
                        new ListColumnLayout<ItemType>(false, false, true, false),
                        new DetailColumnLayout<ItemType>(false, false, true, false),
                        new SimpleColumnLayout<ItemType>(false, false, false, false),
                        new CompactLayoutProvider<ItemType>(true, true, true, false),
                        new MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new ArchiveTableSchema<ItemType>(true, true, false, false),
                        new AuditTableSchema<ItemType>(true, true, false, false),
                        new SummaryTableSchema<ItemType>(true, true, false, false),
                        new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                    argumentList.AddRange(new AppendResult[]
                    {
                        new CloneableColumn<ItemType>(false, false, false),
                    });

                if (!DisableDefaultSort)
                {
                    foreach (var arg in argumentList)
                    {
                        arg.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                argumentList.Add(item);
                                break;
                            }
                }

                Items = argumentList.ToArray();
            }
        }



        public class TreeLayoutProvider<ItemType> : FileListView10.NormalSort<ItemType>
        {
            public TreeLayoutProvider() { }

            public TreeLayoutProvider(bool first, bool second, bool last)
                : base(first, second, last)
            { }

            public TreeLayoutProvider(bool first, bool second, bool extra, bool last)
                : base(first, second, extra, last)
            { }

            public override AppendResult Clone()
            {
                return new TreeLayoutProvider<ItemType>();
            }

            protected override void BuildColumns()
            {
                List<AppendResult> argumentList;

                argumentList = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdOrdering<ItemType>(false, false, false, false),
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new WideGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    argumentList.AddRange(new AppendResult[]
                    {
                        new MinimalGridColumns<ItemType>(false, false, false, true),
                        new BasicGridColumns<ItemType>(false, false, false, true),
                        new CompactColumnLayout<ItemType>(true, false, false, true),
                        new ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new GroupedColumnLayout<ItemType>(true, true, false, true),
                        new ListColumnLayout<ItemType>(false, false, true, false),
                        new DetailColumnLayout<ItemType>(false, false, true, false),
                        new SimpleColumnLayout<ItemType>(false, false, false, false),
                        new CompactLayoutProvider<ItemType>(true, true, true, false),
                        new MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new ArchiveTableSchema<ItemType>(true, true, false, false),
                        new AuditTableSchema<ItemType>(true, true, false, false),
                        new SummaryTableSchema<ItemType>(true, true, false, false),
                        new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                    argumentList.AddRange(new AppendResult[]
                    {
                        new CloneableColumn<ItemType>(false, false, false),
                    });

                if (!DisableDefaultSort)
                {
                    foreach (var arg in argumentList)
                    {
                        arg.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                argumentList.Add(item);
                                break;
                            }
                }

                Items = argumentList.ToArray();
            }
        }



        public class GridLayoutProvider<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
        {
            public GridLayoutProvider() { }

            public GridLayoutProvider(bool first, bool second, bool last)
                : base(first, second, last)
            { }

            public GridLayoutProvider(bool first, bool second, bool extra, bool last)
                : base(first, second, extra, last)
            { }

            public override AppendResult Clone()
            {
                return new GridLayoutProvider<ItemType>();
            }

            protected override void BuildItems()
            {
                List<AppendResult> argumentList;

                argumentList = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdOrdering<ItemType>(false, false, false, false),
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new WideGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    argumentList.AddRange(new AppendResult[]
                    {
                        new MinimalGridColumns<ItemType>(false, false, false, true),
                        new BasicGridColumns<ItemType>(false, false, false, true),
                        new CompactColumnLayout<ItemType>(true, false, false, true),
                        new ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new GroupedColumnLayout<ItemType>(true, true, false, true),
                        new ListColumnLayout<ItemType>(false, false, true, false),
                        new DetailColumnLayout<ItemType>(false, false, true, false),
                        new SimpleColumnLayout<ItemType>(false, false, false, false),
                        new CompactLayoutProvider<ItemType>(true, true, true, false),
                        new MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new ArchiveTableSchema<ItemType>(true, true, false, false),
                        new AuditTableSchema<ItemType>(true, true, false, false),
                        new SummaryTableSchema<ItemType>(true, true, false, false),
                        new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                    argumentList.AddRange(new AppendResult[]
                    {
                        new CloneableColumn<ItemType>(false, false, false),
                    });

                if (!DisableDefaultSort)
                {
                    foreach (var arg in argumentList)
                    {
                        arg.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                argumentList.Add(item);
                                break;
                            }
                }

                Items = argumentList.ToArray();
            }

        }



        public class ListLayoutProvider<ItemType> : FileListView10.OfflineFilter<ItemType>
        {
            public ListLayoutProvider() { }

            public ListLayoutProvider(bool first, bool second, bool last)
                : base(first, second, last)
            { }

            public ListLayoutProvider(bool first, bool second, bool extra, bool last)
                : base(first, second, extra, last)
            { }

            public override AppendResult CreateInstance()
            {
                return new ListLayoutProvider<ItemType>();
            }

            protected override void BuildItems()
            {
                List<AppendResult> argumentList;

                argumentList = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdOrdering<ItemType>(false, false, false, false),
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new WideGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    argumentList.AddRange(new AppendResult[]
                    {
                        new MinimalGridColumns<ItemType>(false, false, false, true),
                        new BasicGridColumns<ItemType>(false, false, false, true),
                        new CompactColumnLayout<ItemType>(true, false, false, true),
                        new ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new GroupedColumnLayout<ItemType>(true, true, false, true),
                        new ListColumnLayout<ItemType>(false, false, true, false),
                        new DetailColumnLayout<ItemType>(false, false, true, false),
                        new SimpleColumnLayout<ItemType>(false, false, false, false),
                        new CompactLayoutProvider<ItemType>(true, true, true, false),
                        new MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new ArchiveTableSchema<ItemType>(true, true, false, false),
                        new AuditTableSchema<ItemType>(true, true, false, false),
                        new SummaryTableSchema<ItemType>(true, true, false, false),
                        new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                    argumentList.AddRange(new AppendResult[]
                    {
                        new CloneableColumn<ItemType>(false, false, false),
                    });

                if (!DisableDefaultSort)
                {
                    foreach (var arg in argumentList)
                    {
                        arg.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                argumentList.Add(item);
                                break;
                            }
                }

                Items = argumentList.ToArray();
            }
        }



        public class DetailLayoutProvider<ItemType> : FileListView10.ReparsePointFilter<ItemType>
        {
            public DetailLayoutProvider() { }

            public DetailLayoutProvider(bool first, bool second, bool last)
                : base(first, second, last)
            { }

            public DetailLayoutProvider(bool first, bool second, bool extra, bool last)
                : base(first, second, extra, last)
            { }

            public override AppendResult CreateInstance()
            {
                return new DetailLayoutProvider<ItemType>();
            }

            protected override void BuildItems()
            {
                List<AppendResult> argumentList;

                argumentList = new List<AppendResult>(new AppendResult[]
                {
                    new FileIdOrdering<ItemType>(false, false, false, false),
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new WideGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false),
                });

                if (FileSystemSyncView.IsInitialized)
                {
                    argumentList.AddRange(new AppendResult[]
                    {
                        new MinimalGridColumns<ItemType>(false, false, false, true),
                        new BasicGridColumns<ItemType>(false, false, false, true),
                        new CompactColumnLayout<ItemType>(true, false, false, true),
                        new ExtendedColumnLayout<ItemType>(true, true, true, false),
                        new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                        new GroupedColumnLayout<ItemType>(true, true, false, true),
                        new ListColumnLayout<ItemType>(false, false, true, false),
                        new DetailColumnLayout<ItemType>(false, false, true, false),
                        new SimpleColumnLayout<ItemType>(false, false, false, false),
                        new CompactLayoutProvider<ItemType>(true, true, true, false),
                        new MinimalLayoutProvider<ItemType>(true, true, true, false),
                        new ArchiveTableSchema<ItemType>(true, true, false, false),
                        new AuditTableSchema<ItemType>(true, true, false, false),
                        new SummaryTableSchema<ItemType>(true, true, false, false),
                        new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                    argumentList.AddRange(new AppendResult[]
                    {
                        new CloneableColumn<ItemType>(false, false, false),
                    });

                if (!DisableDefaultSort)
                {
                    foreach (var arg in argumentList)
                    {
                        arg.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                argumentList.Add(item);
                                break;
                            }
                }

                Items = argumentList.ToArray();
            }

        }


        public partial class HiddenLayoutProvider<ItemType> : FileListView10.ColumnSortChain<ItemType>
        {
            public HiddenLayoutProvider() { }

            public HiddenLayoutProvider(bool first, bool second, bool last)
                : base(first, second, last)
            { }

            public HiddenLayoutProvider(bool first, bool second, bool extra, bool last)
                : base(first, second, extra, last)
            { }

            public override AppendResult CreateInstance()
            {
                return new HiddenLayoutProvider<ItemType>();
            }
        }
    }
}
