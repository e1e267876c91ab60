namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    
    
    public partial class FileListView17 : DependencyObject, IPagedDocument
    {
        
        public partial class MinimalMenu<ItemType> : FileListView10.DefaultColumnSet<ItemType>
        {
            public MinimalMenu(bool first, bool second, bool last) : 
                    base(first, second, last)
            {
            }
            
            public MinimalMenu(bool first, bool second, bool third, bool last) : 
                    base(first, second, third, last)
            {
            }
            
            public override AppendResult Clone()
            {
                return new MinimalMenu<ItemType>();
            }
            
            protected override void BuildColumns()
            {
                List<AppendResult> items = new List<AppendResult>();

                items.Add(new FileIdSort<ItemType>(false, false, false, false));

                items.Add(new ImageTitleSort<ItemType>(true, false, false, false));

                items.Add(new DateSortColumn<ItemType>(true, false, false, false));

                items.Add(new TakenOnSortCriterion<ItemType>(true, false, false, false));

                items.Add(new RatingSortColumn<ItemType>(true, true, false, false));

                items.Add(new AuthorColumn<ItemType>(true, false, false, false));

                items.Add(new AuthorSortColumn<ItemType>(true, false, false, false));

                items.Add(new DoubleSortColumn<ItemType>(true, true, false, false));

                items.Add(new ImageWidthColumn<ItemType>(true, true, false, false));

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new KeywordSortColumn<ItemType>(false, false, false, true));

                    items.Add(new ArtistSortColumn<ItemType>(false, false, false, true));

                    items.Add(new AlbumSortColumn<ItemType>(true, false, false, true));

                    items.Add(new YearSortColumn<ItemType>(true, true, true, false));

                    items.Add(new CompactMenu<ItemType>(true, false, false, false));

                    items.Add(new CreatedSortColumn<ItemType>(true, true, false, true));

                    items.Add(new DurationSortColumn<ItemType>(false, false, true, false));

                    items.Add(new BitrateSortColumn<ItemType>(false, false, true, false));

                    items.Add(new HeightSortColumn<ItemType>(false, false, false, false));

                    items.Add(new ChannelSortColumn<ItemType>(true, true, true, false));

                    items.Add(new LengthSortColumn<ItemType>(true, true, true, false));

                    items.Add(new ColorSortColumn<ItemType>(true, true, false, false));

                    items.Add(new TagSortColumn<ItemType>(true, true, false, false));

                    items.Add(new GenreSortColumn<ItemType>(true, true, false, false));

                    items.Add(new ReadOnlyTableLayout<ItemType>(true, true, false, true));
                }

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new SettableColumn<ItemType>(false, false, false));
                }

                if ((DisableDefaultSort == false))
                {
                    foreach (AppendResult item in items)
                    {
                        item.DisableDefaultSort = false;
                    }

                    if ((ColumnSource != null))
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if ((column is GroupMarker))
                            {
                                items.Add(column);

                                break;
                            }
                        }
                    }
                }

                this.Items = items.ToArray();
            }
        }
        
        public class LengthSortColumn<ItemType> : FileListView10.EncryptedSort<ItemType>
        {
            public LengthSortColumn() : 
                    base()
            {
            }
            
            public LengthSortColumn(bool first, bool second, bool last) : 
                    base(first, second, last)
            {
            }
            
            public LengthSortColumn(bool first, bool second, bool third, bool last) : 
                    base(first, second, third, last)
            {
            }
            
            public override AppendResult Clone()
            {
                return new LengthSortColumn<ItemType>();
            }
            
            protected override void BuildColumns()
            {
                List<AppendResult> items = new List<AppendResult>();

                items.Add(new FileIdSort<ItemType>(false, false, false, false));

                items.Add(new ImageTitleSort<ItemType>(true, false, false, false));

                items.Add(new DateSortColumn<ItemType>(true, false, false, false));

                items.Add(new TakenOnSortCriterion<ItemType>(true, false, false, false));

                items.Add(new RatingSortColumn<ItemType>(true, true, false, false));

                items.Add(new AuthorColumn<ItemType>(true, false, false, false));

                items.Add(new AuthorSortColumn<ItemType>(true, false, false, false));

                items.Add(new DoubleSortColumn<ItemType>(true, true, false, false));

                items.Add(new ImageWidthColumn<ItemType>(true, true, false, false));

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new KeywordSortColumn<ItemType>(false, false, false, true));

                    items.Add(new ArtistSortColumn<ItemType>(false, false, false, true));

                    items.Add(new AlbumSortColumn<ItemType>(true, false, false, true));

                    items.Add(new YearSortColumn<ItemType>(true, true, true, false));

                    items.Add(new CompactMenu<ItemType>(true, false, false, false));

                    items.Add(new CreatedSortColumn<ItemType>(true, true, false, true));

                    items.Add(new DurationSortColumn<ItemType>(false, false, true, false));

                    items.Add(new BitrateSortColumn<ItemType>(false, false, true, false));

                    items.Add(new HeightSortColumn<ItemType>(false, false, false, false));

                    items.Add(new ChannelSortColumn<ItemType>(true, true, true, false));

                    items.Add(new ColorSortColumn<ItemType>(true, true, false, false));

                    items.Add(new TagSortColumn<ItemType>(true, true, false, false));

                    items.Add(new GenreSortColumn<ItemType>(true, true, false, false));

                    items.Add(new ReadOnlyTableLayout<ItemType>(true, true, false, true));
                }

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new SettableColumn<ItemType>(false, false, false));
                }

                if ((DisableDefaultSort == false))
                {
                    foreach (AppendResult item in items)
                    {
                        item.DisableDefaultSort = false;
                    }

                    if ((ColumnSource != null))
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if ((column is GroupMarker))
                            {
                                items.Add(column);

                                break;
                            }
                        }
                    }
                }

                this.Items = items.ToArray();
            }
        }
        
        public class ShellDbFileNode<ItemType> : FileListView10.HiddenSort<ItemType>
        {
            public ShellDbFileNode() : 
                    base()
            {
            }
            
            public ShellDbFileNode(bool first, bool second, bool last) : 
                    base(first, second, last)
            {
            }
            
            public ShellDbFileNode(bool first, bool second, bool third, bool last) : 
                    base(first, second, third, last)
            {
            }
            
            public override AppendResult Clone()
            {
                return new ShellDbFileNode<ItemType>();
            }
            
            protected override void BuildColumns()
            {
                List<AppendResult> items = new List<AppendResult>();

                items.Add(new FileIdSort<ItemType>(false, false, false, false));

                items.Add(new ImageTitleSort<ItemType>(true, false, false, false));

                items.Add(new DateSortColumn<ItemType>(true, false, false, false));

                items.Add(new TakenOnSortCriterion<ItemType>(true, false, false, false));

                items.Add(new RatingSortColumn<ItemType>(true, true, false, false));

                items.Add(new AuthorColumn<ItemType>(true, false, false, false));

                items.Add(new AuthorSortColumn<ItemType>(true, false, false, false));

                items.Add(new DoubleSortColumn<ItemType>(true, true, false, false));

                items.Add(new ImageWidthColumn<ItemType>(true, true, false, false));

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new KeywordSortColumn<ItemType>(false, false, false, true));

                    items.Add(new ArtistSortColumn<ItemType>(false, false, false, true));

                    items.Add(new AlbumSortColumn<ItemType>(true, false, false, true));

                    items.Add(new YearSortColumn<ItemType>(true, true, true, false));

                    items.Add(new CompactMenu<ItemType>(true, false, false, false));

                    items.Add(new CreatedSortColumn<ItemType>(true, true, false, true));

                    items.Add(new DurationSortColumn<ItemType>(false, false, true, false));

                    items.Add(new BitrateSortColumn<ItemType>(false, false, true, false));

                    items.Add(new HeightSortColumn<ItemType>(false, false, false, false));

                    items.Add(new ChannelSortColumn<ItemType>(true, true, true, false));

                    items.Add(new LengthSortColumn<ItemType>(true, true, true, false));

                    items.Add(new ColorSortColumn<ItemType>(true, true, false, false));

                    items.Add(new TagSortColumn<ItemType>(true, true, false, false));

                    items.Add(new GenreSortColumn<ItemType>(true, true, false, false));

                    items.Add(new ReadOnlyTableLayout<ItemType>(true, true, false, true));
                }

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new SettableColumn<ItemType>(false, false, false));
                }

                if ((DisableDefaultSort == false))
                {
                    foreach (AppendResult item in items)
                    {
                        item.DisableDefaultSort = false;
                    }

                    if ((ColumnSource != null))
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if ((column is GroupMarker))
                            {
                                items.Add(column);

                                break;
                            }
                        }
                    }
                }

                this.Items = items.ToArray();
            }
        }
        
        public class ShellDbLinkNode<ItemType> : FileListView10.NormalSort<ItemType>
        {
            public ShellDbLinkNode() : 
                    base()
            {
            }
            
            public ShellDbLinkNode(bool first, bool second, bool last) : 
                    base(first, second, last)
            {
            }
            
            public ShellDbLinkNode(bool first, bool second, bool third, bool last) : 
                    base(first, second, third, last)
            {
            }
            
            public override AppendResult Clone()
            {
                return new ShellDbLinkNode<ItemType>();
            }
            
            protected override void BuildColumns()
            {
                List<AppendResult> items = new List<AppendResult>();

                items.Add(new FileIdSort<ItemType>(false, false, false, false));

                items.Add(new ImageTitleSort<ItemType>(true, false, false, false));

                items.Add(new DateSortColumn<ItemType>(true, false, false, false));

                items.Add(new TakenOnSortCriterion<ItemType>(true, false, false, false));

                items.Add(new RatingSortColumn<ItemType>(true, true, false, false));

                items.Add(new AuthorColumn<ItemType>(true, false, false, false));

                items.Add(new AuthorSortColumn<ItemType>(true, false, false, false));

                items.Add(new DoubleSortColumn<ItemType>(true, true, false, false));

                items.Add(new ImageWidthColumn<ItemType>(true, true, false, false));

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new KeywordSortColumn<ItemType>(false, false, false, true));

                    items.Add(new ArtistSortColumn<ItemType>(false, false, false, true));

                    items.Add(new AlbumSortColumn<ItemType>(true, false, false, true));

                    items.Add(new YearSortColumn<ItemType>(true, true, true, false));

                    items.Add(new CompactMenu<ItemType>(true, false, false, false));

                    items.Add(new CreatedSortColumn<ItemType>(true, true, false, true));

                    items.Add(new DurationSortColumn<ItemType>(false, false, true, false));

                    items.Add(new BitrateSortColumn<ItemType>(false, false, true, false));

                    items.Add(new HeightSortColumn<ItemType>(false, false, false, false));

                    items.Add(new ChannelSortColumn<ItemType>(true, true, true, false));

                    items.Add(new LengthSortColumn<ItemType>(true, true, true, false));

                    items.Add(new ColorSortColumn<ItemType>(true, true, false, false));

                    items.Add(new TagSortColumn<ItemType>(true, true, false, false));

                    items.Add(new GenreSortColumn<ItemType>(true, true, false, false));

                    items.Add(new ReadOnlyTableLayout<ItemType>(true, true, false, true));
                }

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new SettableColumn<ItemType>(false, false, false));
                }

                if ((DisableDefaultSort == false))
                {
                    foreach (AppendResult item in items)
                    {
                        item.DisableDefaultSort = false;
                    }

                    if ((ColumnSource != null))
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if ((column is GroupMarker))
                            {
                                items.Add(column);

                                break;
                            }
                        }
                    }
                }

                this.Items = items.ToArray();
            }
        }
        
        public class ShellDbDriveNode<ItemType> : FileListView10.NotContentIndexedFilter<ItemType>
        {
            public ShellDbDriveNode() : 
                    base()
            {
            }
            
            public ShellDbDriveNode(bool first, bool second, bool last) : 
                    base(first, second, last)
            {
            }
            
            public ShellDbDriveNode(bool first, bool second, bool third, bool last) : 
                    base(first, second, third, last)
            {
            }
            
            public override AppendResult Clone()
            {
                return new ShellDbDriveNode<ItemType>();
            }
            
            protected override void BuildItems()
            {
                List<AppendResult> items = new List<AppendResult>();

                items.Add(new FileIdSort<ItemType>(false, false, false, false));

                items.Add(new ImageTitleSort<ItemType>(true, false, false, false));

                items.Add(new DateSortColumn<ItemType>(true, false, false, false));

                items.Add(new TakenOnSortCriterion<ItemType>(true, false, false, false));

                items.Add(new RatingSortColumn<ItemType>(true, true, false, false));

                items.Add(new AuthorColumn<ItemType>(true, false, false, false));

                items.Add(new AuthorSortColumn<ItemType>(true, false, false, false));

                items.Add(new DoubleSortColumn<ItemType>(true, true, false, false));

                items.Add(new ImageWidthColumn<ItemType>(true, true, false, false));

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new KeywordSortColumn<ItemType>(false, false, false, true));

                    items.Add(new ArtistSortColumn<ItemType>(false, false, false, true));

                    items.Add(new AlbumSortColumn<ItemType>(true, false, false, true));

                    items.Add(new YearSortColumn<ItemType>(true, true, true, false));

                    items.Add(new CompactMenu<ItemType>(true, false, false, false));

                    items.Add(new CreatedSortColumn<ItemType>(true, true, false, true));

                    items.Add(new DurationSortColumn<ItemType>(false, false, true, false));

                    items.Add(new BitrateSortColumn<ItemType>(false, false, true, false));

                    items.Add(new HeightSortColumn<ItemType>(false, false, false, false));

                    items.Add(new ChannelSortColumn<ItemType>(true, true, true, false));

                    items.Add(new LengthSortColumn<ItemType>(true, true, true, false));

                    items.Add(new ColorSortColumn<ItemType>(true, true, false, false));

                    items.Add(new TagSortColumn<ItemType>(true, true, false, false));

                    items.Add(new GenreSortColumn<ItemType>(true, true, false, false));

                    items.Add(new ReadOnlyTableLayout<ItemType>(true, true, false, true));
                }

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new SettableColumn<ItemType>(false, false, false));
                }

                if ((DisableDefaultSort == false))
                {
                    foreach (AppendResult item in items)
                    {
                        item.DisableDefaultSort = false;
                    }

                    if ((ColumnSource != null))
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if ((column is GroupMarker))
                            {
                                items.Add(column);

                                break;
                            }
                        }
                    }
                }

                this.Items = items.ToArray();
            }
        }
        
        public class ShellDbSearchNode<ItemType> : FileListView10.OfflineFilter<ItemType>
        {
            public ShellDbSearchNode() : 
                    base()
            {
            }
            
            public ShellDbSearchNode(bool first, bool second, bool last) : 
                    base(first, second, last)
            {
            }
            
            public ShellDbSearchNode(bool first, bool second, bool third, bool last) : 
                    base(first, second, third, last)
            {
            }
            
            public override AppendResult CreateInstance()
            {
                return new ShellDbSearchNode<ItemType>();
            }
            
            protected override void BuildItems()
            {
                List<AppendResult> items = new List<AppendResult>();

                items.Add(new FileIdSort<ItemType>(false, false, false, false));

                items.Add(new ImageTitleSort<ItemType>(true, false, false, false));

                items.Add(new DateSortColumn<ItemType>(true, false, false, false));

                items.Add(new TakenOnSortCriterion<ItemType>(true, false, false, false));

                items.Add(new RatingSortColumn<ItemType>(true, true, false, false));

                items.Add(new AuthorColumn<ItemType>(true, false, false, false));

                items.Add(new AuthorSortColumn<ItemType>(true, false, false, false));

                items.Add(new DoubleSortColumn<ItemType>(true, true, false, false));

                items.Add(new ImageWidthColumn<ItemType>(true, true, false, false));

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new KeywordSortColumn<ItemType>(false, false, false, true));

                    items.Add(new ArtistSortColumn<ItemType>(false, false, false, true));

                    items.Add(new AlbumSortColumn<ItemType>(true, false, false, true));

                    items.Add(new YearSortColumn<ItemType>(true, true, true, false));

                    items.Add(new CompactMenu<ItemType>(true, false, false, false));

                    items.Add(new CreatedSortColumn<ItemType>(true, true, false, true));

                    items.Add(new DurationSortColumn<ItemType>(false, false, true, false));

                    items.Add(new BitrateSortColumn<ItemType>(false, false, true, false));

                    items.Add(new HeightSortColumn<ItemType>(false, false, false, false));

                    items.Add(new ChannelSortColumn<ItemType>(true, true, true, false));

                    items.Add(new LengthSortColumn<ItemType>(true, true, true, false));

                    items.Add(new ColorSortColumn<ItemType>(true, true, false, false));

                    items.Add(new TagSortColumn<ItemType>(true, true, false, false));

                    items.Add(new GenreSortColumn<ItemType>(true, true, false, false));

                    items.Add(new ReadOnlyTableLayout<ItemType>(true, true, false, true));
                }

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new SettableColumn<ItemType>(false, false, false));
                }

                if ((DisableDefaultSort == false))
                {
                    foreach (AppendResult item in items)
                    {
                        item.DisableDefaultSort = false;
                    }

                    if ((ColumnSource != null))
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if ((column is GroupMarker))
                            {
                                items.Add(column);

                                break;
                            }
                        }
                    }
                }

                this.Items = items.ToArray();
            }
        }
        
        public class ShellDbArchiveNode<ItemType> : FileListView10.ReparsePointFilter<ItemType>
        {
            public ShellDbArchiveNode() : 
                    base()
            {
            }
            
            public ShellDbArchiveNode(bool first, bool second, bool last) : 
                    base(first, second, last)
            {
            }
            
            public ShellDbArchiveNode(bool first, bool second, bool third, bool last) : 
                    base(first, second, third, last)
            {
            }
            
            public override AppendResult CreateInstance()
            {
                return new ShellDbArchiveNode<ItemType>();
            }
            
            protected override void BuildItems()
            {
                List<AppendResult> items = new List<AppendResult>();

                items.Add(new FileIdSort<ItemType>(false, false, false, false));

                items.Add(new ImageTitleSort<ItemType>(true, false, false, false));

                items.Add(new DateSortColumn<ItemType>(true, false, false, false));

                items.Add(new TakenOnSortCriterion<ItemType>(true, false, false, false));

                items.Add(new RatingSortColumn<ItemType>(true, true, false, false));

                items.Add(new AuthorColumn<ItemType>(true, false, false, false));

                items.Add(new AuthorSortColumn<ItemType>(true, false, false, false));

                items.Add(new DoubleSortColumn<ItemType>(true, true, false, false));

                items.Add(new ImageWidthColumn<ItemType>(true, true, false, false));

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new KeywordSortColumn<ItemType>(false, false, false, true));

                    items.Add(new ArtistSortColumn<ItemType>(false, false, false, true));

                    items.Add(new AlbumSortColumn<ItemType>(true, false, false, true));

                    items.Add(new YearSortColumn<ItemType>(true, true, true, false));

                    items.Add(new CompactMenu<ItemType>(true, false, false, false));

                    items.Add(new CreatedSortColumn<ItemType>(true, true, false, true));

                    items.Add(new DurationSortColumn<ItemType>(false, false, true, false));

                    items.Add(new BitrateSortColumn<ItemType>(false, false, true, false));

                    items.Add(new HeightSortColumn<ItemType>(false, false, false, false));

                    items.Add(new ChannelSortColumn<ItemType>(true, true, true, false));

                    items.Add(new LengthSortColumn<ItemType>(true, true, true, false));

                    items.Add(new ColorSortColumn<ItemType>(true, true, false, false));

                    items.Add(new TagSortColumn<ItemType>(true, true, false, false));

                    items.Add(new GenreSortColumn<ItemType>(true, true, false, false));

                    items.Add(new ReadOnlyTableLayout<ItemType>(true, true, false, true));
                }

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new SettableColumn<ItemType>(false, false, false));
                }

                if ((DisableDefaultSort == false))
                {
                    foreach (AppendResult item in items)
                    {
                        item.DisableDefaultSort = false;
                    }

                    if ((ColumnSource != null))
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if ((column is GroupMarker))
                            {
                                items.Add(column);

                                break;
                            }
                        }
                    }
                }

                this.Items = items.ToArray();
            }
        }
        
        public class ShellDbTrashNode<ItemType> : FileListView10.ColumnSortChain<ItemType>
        {
            public ShellDbTrashNode() : 
                    base()
            {
            }
            
            public ShellDbTrashNode(bool first, bool second, bool last) : 
                    base(first, second, last)
            {
            }
            
            public ShellDbTrashNode(bool first, bool second, bool third, bool last) : 
                    base(first, second, third, last)
            {
            }
            
            public override AppendResult CreateInstance()
            {
                return new ShellDbTrashNode<ItemType>();
            }
            
            protected override void BuildColumns()
            {
                List<AppendResult> items = new List<AppendResult>();

                items.Add(new FileIdSort<ItemType>(false, false, false, false));

                items.Add(new ImageTitleSort<ItemType>(true, false, false, false));

                items.Add(new DateSortColumn<ItemType>(true, false, false, false));

                items.Add(new TakenOnSortCriterion<ItemType>(true, false, false, false));

                items.Add(new RatingSortColumn<ItemType>(true, true, false, false));

                items.Add(new AuthorColumn<ItemType>(true, false, false, false));

                items.Add(new AuthorSortColumn<ItemType>(true, false, false, false));

                items.Add(new DoubleSortColumn<ItemType>(true, true, false, false));

                items.Add(new ImageWidthColumn<ItemType>(true, true, false, false));

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new KeywordSortColumn<ItemType>(false, false, false, true));

                    items.Add(new ArtistSortColumn<ItemType>(false, false, false, true));

                    items.Add(new AlbumSortColumn<ItemType>(true, false, false, true));

                    items.Add(new YearSortColumn<ItemType>(true, true, true, false));

                    items.Add(new CompactMenu<ItemType>(true, false, false, false));

                    items.Add(new CreatedSortColumn<ItemType>(true, true, false, true));

                    items.Add(new DurationSortColumn<ItemType>(false, false, true, false));

                    items.Add(new BitrateSortColumn<ItemType>(false, false, true, false));

                    items.Add(new HeightSortColumn<ItemType>(false, false, false, false));

                    items.Add(new ChannelSortColumn<ItemType>(true, true, true, false));

                    items.Add(new LengthSortColumn<ItemType>(true, true, true, false));

                    items.Add(new ColorSortColumn<ItemType>(true, true, false, false));

                    items.Add(new TagSortColumn<ItemType>(true, true, false, false));

                    items.Add(new GenreSortColumn<ItemType>(true, true, false, false));

                    items.Add(new ReadOnlyTableLayout<ItemType>(true, true, false, true));
                }

                if ((FileSystemSyncView.IsInitialized == true))
                {
                    items.Add(new SettableColumn<ItemType>(false, false, false));
                }

                if ((DisableDefaultSort == false))
                {
                    foreach (AppendResult item in items)
                    {
                        item.DisableDefaultSort = false;
                    }

                    if ((ColumnSource != null))
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if ((column is GroupMarker))
                            {
                                items.Add(column);

                                break;
                            }
                        }
                    }
                }

                this.Items = items.ToArray();
            }
        }
        
        public partial class BaseTableLayout<ItemType> : FileListView10.SystemFlagColumn<ItemType>
        {
            public BaseTableLayout() : 
                    base()
            {
            }
            
            public BaseTableLayout(bool first, bool second, bool last) : 
                    base(first, second, last)
            {
            }
            
            public BaseTableLayout(bool first, bool second, bool third, bool last) : 
                    base(first, second, third, last)
            {
            }
            
            public override AppendResult CreateInstance()
            {
                return new BaseTableLayout<ItemType>();
            }
        }
    }
}
