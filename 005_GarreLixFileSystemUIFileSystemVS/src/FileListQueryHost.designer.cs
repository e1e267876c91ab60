using System.Collections.Generic;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListQueryHost : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class CompositeKeyOrder<ItemType> : AppendResult
        {
            protected override void BuildCriteria()
            {
                List<AppendResult> criteria = new List<AppendResult>(new AppendResult[] {
                    new FileIdSortSpec<ItemType>(false, false, false, false),
                    new ApplicationIdSortSpec<ItemType>(false, false, false, false),
                    new AssocWeightSortCriterion<ItemType>(true, true, false, false),
                    new CmdLineSortCriterion<ItemType>(true, false, false, false)
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    criteria.AddRange(new AppendResult[] {
                        new DataProcApplicationRefNode<ItemType>(false, false, false),
                        new FileWebUrlRefNode<ItemType>(false, false, false)
                    });
                }
                if (!DisableDefaultSort)
                {
                    AppendResult criterion;
                    foreach (AppendResult option in criteria)
                    {
                        criterion = option;
                        criterion.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            criterion = column;
                            if (criterion is GroupMarker)
                            {
                                criteria.Add(criterion);
                                break;
                            }
                        }
                    }
                }
                Items = criteria.ToArray();
            }
        }

        public class DataProcApplicationRefNode<ItemType> : AppendResult
        {
            private AppendResult nextNode = null;
            protected ShellDataQuery @set = null;

            public DataProcApplicationRefNode()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public DataProcApplicationRefNode(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult Clone()
            {
                return new DataProcApplicationRefNode<ItemType>();
            }

            public override AppendResult CreateCopy()
            {
                AppendResult copy = base.CreateCopy();
                (copy as DataProcApplicationRefNode<ItemType>).@set = @set;
                return copy;
            }

            public override string Name
            {
                get { return "DataProcApplicationRef"; }
            }

            public override string Property
            {
                get { return "__1933373991"; }
            }

            public override AppendResult Next
            {
                get { return nextNode; }
                set { nextNode = value; }
            }

            public override void ApplyChain<T>(ref IEnumerable<T> Enum, out bool succeeded)
            {
                AppendResult last;
                this.Append<T>(ref Enum, out last, out succeeded);
                if (last != null && last.Successor != null && succeeded) last.Successor.ApplyChain<T>(ref Enum, out succeeded);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult last, out bool succeeded)
            {
                this.Append<T>(ref Enum, (bool?)null, out last, out succeeded);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, bool? order, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = null;
                if (Next != null)
                {
                    Expression member;
                    ParameterExpression parameter;
                    if (SortContext.CachedParameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); else parameter = SortContext.CachedParameter;
                    if (SortContext.CachedMemberSource == null)
                    {
                        member = Expression.PropertyOrField(parameter, "__1933373991");
                    }
                    else
                    {
                        member = Expression.PropertyOrField(SortContext.CachedMemberSource, "__1933373991");
                    }
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append<T>(parameter, member, ref Enum, order, out last, out succeeded);
                }
            }

            public override void Append<T>(ParameterExpression parameter, Expression member, ref IEnumerable<T> Enum, bool? order, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = member;
                    member = Expression.PropertyOrField(member, "__1933373991");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append<T>(parameter, member, ref Enum, order, out last, out succeeded);
                }
            }

            protected override void BuildCriteria()
            {
                @set = new ShellDataQuery();
                @set.BuildColumns(true);
                List<AppendResult> criteria = new List<AppendResult>();
                foreach (FileNode node in @set.SortedItems)
                {
                    criteria.Add(node.Criterion);
                    node.Criterion.DisableDefaultSort = false;
                }
                Items = criteria.ToArray();
            }
        }

        public class FileWebUrlRefNode<ItemType> : AppendResult
        {
            private AppendResult nextNode = null;
            protected FileListControl @set = null;

            public FileWebUrlRefNode()
            {
                IsGroupOnly = true;
                DisableDefaultSort = false;
            }

            public FileWebUrlRefNode(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsGroupOnly = true;
                IsNegated = isNegated;
                DisableDefaultSort = false;
            }

            public override AppendResult Clone()
            {
                return new FileWebUrlRefNode<ItemType>();
            }

            public override AppendResult CreateCopy()
            {
                AppendResult copy = base.CreateCopy();
                (copy as FileWebUrlRefNode<ItemType>).@set = @set;
                return copy;
            }

            public override string Name
            {
                get { return "FileWebUrlRef"; }
            }

            public override string Property
            {
                get { return "_1513135462"; }
            }

            public override AppendResult Next
            {
                get { return nextNode; }
                set { nextNode = value; }
            }

            public override void ApplyChain<T>(ref IEnumerable<T> Enum, out bool succeeded)
            {
                AppendResult last;
                this.Append<T>(ref Enum, out last, out succeeded);
                if (last != null && last.Successor != null && succeeded) last.Successor.ApplyChain<T>(ref Enum, out succeeded);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult last, out bool succeeded)
            {
                this.Append<T>(ref Enum, (bool?)null, out last, out succeeded);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, bool? order, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = null;
                if (Next != null)
                {
                    Expression member;
                    ParameterExpression parameter;
                    if (SortContext.CachedParameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); else parameter = SortContext.CachedParameter;
                    if (SortContext.CachedMemberSource == null)
                    {
                        member = Expression.PropertyOrField(parameter, "_1513135462");
                    }
                    else
                    {
                        member = Expression.PropertyOrField(SortContext.CachedMemberSource, "_1513135462");
                    }
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append<T>(parameter, member, ref Enum, order, out last, out succeeded);
                }
            }

            public override void Append<T>(ParameterExpression parameter, Expression member, ref IEnumerable<T> Enum, bool? order, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = null;
                if (Next != null)
                {
                    SortContext.CachedParameter = parameter;
                    SortContext.CachedMemberSource = member;
                    member = Expression.PropertyOrField(member, "_1513135462");
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = member;
                    Next.Append<T>(parameter, member, ref Enum, order, out last, out succeeded);
                }
            }

            protected override void BuildCriteria()
            {
                @set = new FileListControl();
                @set.BuildColumns(true);
                List<AppendResult> criteria = new List<AppendResult>();
                foreach (FileNode node in @set.SortedItems)
                {
                    criteria.Add(node.Criterion);
                    node.Criterion.DisableDefaultSort = false;
                }
                Items = criteria.ToArray();
            }
        }

        public class CurrentTableNode<ItemType> : GroupMarker
        {
            public override string Tag
            {
                get { return "__717780871"; }
            }

            private AppendResult nextNode = null;

            public CurrentTableNode()
            {
                IsGroupOnly = true;
            }

            public override string Name
            {
                get { return "CurrentTable"; }
            }

            public override string Property
            {
                get { return "__1879299157"; }
            }

            public override AppendResult Next
            {
                get { return nextNode; }
                set { nextNode = value; }
            }

            public override AppendResult Clone()
            {
                return new CurrentTableNode<ItemType>();
            }

            public override void ApplyChain<T>(ref IEnumerable<T> Enum, out bool succeeded)
            {
                AppendResult last;
                this.Append<T>(ref Enum, out last, out succeeded);
                if (last != null && last.Successor != null && succeeded) last.Successor.ApplyChain<T>(ref Enum, out succeeded);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult last, out bool succeeded)
            {
                this.Append<T>(ref Enum, (bool?)null, out last, out succeeded);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, bool? order, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append<T>(ref Enum, order, out last, out succeeded);
                }
            }

            public override void Append<T>(ParameterExpression parameter, Expression member, ref IEnumerable<T> Enum, bool? order, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedMemberSource = null;
                    Next.Append<T>(ref Enum, order, out last, out succeeded);
                }
            }

            protected override void BuildCriteria() { }
        }

        private delegate SortableItemList14 CreatePageHandler();
        private delegate int CountProvider();
        private delegate void AppendPagesHandler(int first, int count);
        private delegate void AddPageHandler(SortableItemList14 page);
    }
}
