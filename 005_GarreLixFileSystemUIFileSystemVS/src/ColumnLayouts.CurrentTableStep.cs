/*
 * Defines column layouts whose BuildColumns fills Items with a fixed run of AppendResult entries,
 * and a group step that only forwards to its successor. CutCommand and ExtendedColumnLayout build
 * nearly the same list: nine base entries, then fourteen more and a CloneableColumn when
 * FileSystemSyncView.IsInitialized is true, then, unless the layout disables default sort, default
 * sort is switched back on for those entries and the first GroupMarker in ColumnSource is
 * appended. The two lists differ only in that each holds the other layout type rather than itself.
 * CurrentTableStep orders nothing itself: its Append overloads pass a parameter to Next and let
 * Next do the work, and AppendAndContinue walks on from the node Next reports.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System;
using GarreLix.FileSystem.Data.FileSystemVShellDB;





    namespace GarreLix.FileSystem.UI.FileSystemVShellDB
    {

    public partial class ColumnLayouts : DependencyObject, IPagedDocument
    {

        public partial class CutCommand<ItemType>: FileListView10.ChecksumSort<ItemType>
        {
            /// <summary>
            /// Items ends up in list order: base entries, initialized-only entries,
            /// CloneableColumn, then the borrowed GroupMarker. With IsInitialized false and a
            /// GroupMarker in ColumnSource, that is 9 + 1 = 10 entries; with it true, 9 + 14 + 1 +
            /// 1 = 25.
            /// </summary>
            protected override void BuildColumns()
            {

                    // These nine entries are present whatever the sync view's state; the flags are
                    // handed to each entry's constructor as they stand.
                    List<AppendResult> d = new List<AppendResult> 
                     {
                    
                     new EmptyQuery<ItemType>(false,false,false,false),
                     new OpenCommand<ItemType>(true,false,false,false),
                     new SaveCommand<ItemType>(true,false,false,false),
                     new ExportCommand<ItemType>(true,false,false,false),
                     new ArchiveSetting<ItemType>(true,true,false,false),
                     new CacheSetting<ItemType>(true,false,false,false),
                     new LogSetting<ItemType>(true,false,false,false),
                     new RefreshCommand<ItemType>(true,true,false,false),
                     new HelpCommand<ItemType>(true,true,false,false),

                };
                    if ((FileSystemSyncView.IsInitialized))
                    {
                        d.AddRange(new AppendResult[] 
                       {
                     new SettingsCommand<ItemType>(false,false,false,true),
                     new FolderDefaults<ItemType>(false,false,false,true),
                     new ArchiveDefaults<ItemType>(true,false,false,true),
                     new ExitCommand<ItemType>(true,true,true,false),
                     new LegacyDefaults<ItemType>(true,false,false,false),
                     new ReadOnlyDefaults<ItemType>(true,true,false,true),
                     new CopyCommand<ItemType>(false,false,true,false),
                     new AdvancedLayout<ItemType>(false,false,true,false),
                     new CompactLayout<ItemType>(false,false,false,false),
                     new ReportLayout<ItemType>(true,true,true,false),
                     new PrintLayout<ItemType>(true,true,true,false),
                     new ArchiveColumnLayout<ItemType>(true,true,false,false),
                     new BackupColumnLayout<ItemType>(true,true,false,false),
                     new ExtendedColumnLayout<ItemType>(true,true,false,true),
                    
                       });


                    }

                    // Tested on the same flag as the block above, so CloneableColumn is added
                    // exactly when those fourteen entries are, and always after them.
                    if ((FileSystemSyncView.IsInitialized))
                    {
                        d.AddRange(new AppendResult[]
                         { 
                    
                     new CloneableColumn<ItemType>(false,false,false),
                    
                        });
                    }
                    

                    // Only when this layout keeps default sort does it turn default sort back on
                    // for each entry built here; the GroupMarker is appended after that loop, so
                    // its own DisableDefaultSort is left as it was.
                    if (!DisableDefaultSort)
                    {
                        foreach (AppendResult current in d)
                            current.DisableDefaultSort = false;

                        if (ColumnSource != null)
                            foreach (AppendResult c in ColumnSource.Columns)
                                if (c is GroupMarker)
                                {
                                    // Only the first GroupMarker in ColumnSource.Columns is taken,
                                    // and the same instance is shared with ColumnSource rather
                                    // than copied.
                                    d.Add(c);
                                    break;
                                }
                    }

                    // Items is replaced by a fresh array, so calling BuildColumns again rebuilds
                    // from the current IsInitialized and ColumnSource.
                    Items = d.ToArray();

            }
        }


        /// <summary>
        /// Builds the same list as CutCommand, except that its fourteen-entry block holds a
        /// CutCommand where CutCommand's holds an ExtendedColumnLayout; a change to one list does
        /// not carry over to the other.
        /// </summary>
        public class ExtendedColumnLayout<ItemType>: FileListView10.LastWriteRule<ItemType>
        {
            public ExtendedColumnLayout()
            {

            }
            public ExtendedColumnLayout(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {

            }
            public ExtendedColumnLayout(bool option1, bool option2, bool option3, bool option4)
                : base(option1, option2, option3, option4)
            {

            }
            /// <summary>
            /// Returns an instance made with the parameterless constructor, so the boolean options
            /// given to this instance are not passed on.
            /// </summary>
            public override AppendResult CreateNew()
            { return new ExtendedColumnLayout<ItemType>(); }

            protected override void BuildColumns()
            {

                    List<AppendResult> d = new List<AppendResult> 
                     {
                    
                    new EmptyQuery<ItemType>(false,false,false,false),
                        new OpenCommand<ItemType>(true,false,false,false),
                     new SaveCommand<ItemType>(true,false,false,false),
                     new ExportCommand<ItemType>(true,false,false,false),
                     new ArchiveSetting<ItemType>(true,true,false,false),
                     new CacheSetting<ItemType>(true,false,false,false),
                     new LogSetting<ItemType>(true,false,false,false),
                     new RefreshCommand<ItemType>(true,true,false,false),
                     new HelpCommand<ItemType>(true,true,false,false),
                    
                  };
                    if ((FileSystemSyncView.IsInitialized))
                    {
                        d.AddRange(new AppendResult[] 
                       {
                     new SettingsCommand<ItemType>(false,false,false,true),
                     new FolderDefaults<ItemType>(false,false,false,true),
                     new ArchiveDefaults<ItemType>(true,false,false,true),
                     new ExitCommand<ItemType>(true,true,true,false),
                     new LegacyDefaults<ItemType>(true,false,false,false),
                     new ReadOnlyDefaults<ItemType>(true,true,false,true),
                     new CopyCommand<ItemType>(false,false,true,false),
                     new AdvancedLayout<ItemType>(false,false,true,false),
                     new CompactLayout<ItemType>(false,false,false,false),
                     new ReportLayout<ItemType>(true,true,true,false),
                     new PrintLayout<ItemType>(true,true,true,false),
                     new ArchiveColumnLayout<ItemType>(true,true,false,false),
                     new BackupColumnLayout<ItemType>(true,true,false,false),
                     new CutCommand<ItemType>(true,true,false,false),

                       });

                    }

                    if ((FileSystemSyncView.IsInitialized))
                    {
                        d.AddRange(new AppendResult[]
                         { 
                    
                     new CloneableColumn<ItemType>(false,false,false),
                    
                        });
                    }
                    

                    if (!DisableDefaultSort)
                    {
                        foreach (AppendResult current in d)
                            current.DisableDefaultSort = false;

                        if (ColumnSource != null)
                            foreach (AppendResult c in ColumnSource.Columns)
                                if (c is GroupMarker)
                                {
                                    d.Add(c);
                                    break;
                                }
                    }

                    Items = d.ToArray();

            }
        }

        public class CloneableColumn<ItemType>: FileListView10.ArchiveSort<ItemType>
        {
            public CloneableColumn()
            {

            }
            public CloneableColumn(bool option1, bool option2, bool option4)
                : base(option1, option2, option4)
            {

            }

            public override AppendResult CreateNew()
            { return new CloneableColumn<ItemType>(); }
            /// <summary>
            /// The base clone is made first and then given this instance's set, so both hold the
            /// same set value.
            /// </summary>
            public override AppendResult CloneWithSet()
            {
                AppendResult item = base.CloneWithSet();
                (item as CloneableColumn<ItemType>).set = set;
                return item;
            }
        }



        /// <summary>
        /// Group-only step whose Kind, Name and Property are fixed strings; all of its appending is
        /// delegated to Next.
        /// </summary>
        public class CurrentTableStep<ItemType>: GroupMarker
        {

            public override  string Kind { get {return "setCurrentTable"; } }


            public CurrentTableStep()
            {
                IsGroupOnly = true;
            }


            AppendResult nextStep = null;

            public override  string Name
            {
                get { return "CurrentTable"; }

            }


            public override string Property
            {
                get
                {
                    return "SchemaTables";
                }
            }

            public  override AppendResult Next
            {
                get { return nextStep; }
                set { nextStep = value; }
            }


            public override AppendResult CreateNew()
            { return new CurrentTableStep<ItemType>(); }

            /// <summary>
            /// With Next null, Append leaves Enum as it was and node null, so the walk stops here;
            /// otherwise it resumes from the NextInChain of the node Next reported, not from this
            /// step's own successor.
            /// </summary>
            public override void AppendAndContinue<T>(ref IEnumerable<T> Enum, out bool continueChain)
            {
                AppendResult node;

                this.Append<T>(ref Enum, out node, out continueChain);
              
                if (node != null && node.NextInChain != null && continueChain)
                    node.NextInChain.AppendAndContinue<T>(ref Enum, out continueChain);


            }



            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult lastNode, out bool continueChain)
            {

                this.Append<T>(ref Enum, null, out lastNode, out continueChain);
            }
            public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult lastNode, out bool continueChain)
            {
                // Defaults for a step with no successor: the chain may continue, but there is no
                // last node.
                continueChain = true;
                lastNode = null;

                if (Next != null)
                {

                    // Next takes over this step's cached parameter with its Member cleared, then
                    // performs the actual append; lastNode and continueChain are whatever Next
                    // reports.
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.Member = null;
                    Next.Append<T>(ref Enum, ascending, out lastNode, out continueChain);
                }

            }

            public override void Append<T>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression,
                                          ref IEnumerable<T> Enum, bool? ascending,
                                          out AppendResult lastNode, out bool continueChain)
            {


                continueChain = true;
                lastNode = null;

                if (Next != null)
                {

                    // Same forwarding as the overload above, except that Next gets the parameter
                    // passed in instead of this step's cached one.
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.Member = null;
                    Next.Append<T>(ref Enum, ascending, out lastNode, out continueChain);
                }


            }


            /// <summary>
            /// Empty: a group step builds no columns of its own.
            /// </summary>
            protected override void BuildColumns()
            {
            }
        }


        /// <summary>
        /// Callback signatures for creating a page, returning a count, loading pages from a start
        /// index for a count, and adding one page.
        /// </summary>
        private delegate DataPage CreatePageCallback();

        private delegate int CountCallback();

        private delegate void LoadPagesCallback(int start, int count);

        private delegate void AddPageCallback(DataPage page);

    }

    }
