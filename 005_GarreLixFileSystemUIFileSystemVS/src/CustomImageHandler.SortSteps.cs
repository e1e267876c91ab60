/*
 * Builds a tree of sort steps that turn a chosen path of members into a LINQ member-access
 * expression over the item type. CompositeStep.Build assembles the top-level steps. It adds two
 * reference steps when FileSystemSyncView is initialized and, if default sort is enabled, the
 * first GroupMarker column from ColumnSource. ApplicationRefStep and ChildListOptions each build a
 * data object whose sorted records supply their child steps. During Append, each step extends the
 * member path by its Property and passes the parameter and path to Next through Next's
 * SortContext. CurrentTableStep resets that path to the bare parameter, and Evaluate follows the
 * last step's Continuation.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    
    
    public partial class CustomImageHandler : System.Windows.DependencyObject, IPagedDocument
    {
        
        public partial class CompositeStep<ItemType> : AppendResult
        {
            
            /// <summary>
            /// Fills Items with the steps offered at this level, in the order they are added: four
            /// fixed steps, then the optional reference steps, then an optional group marker. For
            /// example, with FileSystemSyncView initialized and a GroupMarker column present, Items
            /// holds seven entries; with neither, it holds four.
            /// </summary>
            protected override void Build()
            {
                // инициализация ветвей для построения кода и выборки данных
                System.Collections.Generic.List<AppendResult> steps;
                AppendResult step;
                // список ветвей кода для выборки данных
                steps = new System.Collections.Generic.List<AppendResult>(
                    new AppendResult[]
                        {
                                new ApplicationIdSort<ItemType>(false, false, false, false),
                                new FileIdSort<ItemType>(false, false, false, false),
                                new AssocWeightCriterion<ItemType>(true, true, false, false),
                                new CmdLineParametersCriterion<ItemType>(true, false, false, false)
                        });
                // добавляем ветви серверной информации
                if (FileSystemSyncView.IsInitialized)
                {
                    // These two steps are added only while FileSystemSyncView.IsInitialized is
                    // true; otherwise only the four fixed steps remain.
                    steps.AddRange(new AppendResult[]{
                            new ApplicationRefStep<ItemType>(false, false, false),
                            new ChildListOptions<ItemType>(false, false, false)});
                }
                // проверка на определение стартовой ветви
                if (this.DisableDefaultSort == false)
                {
                    // сброс флагов в нестартовую ветвь
                    foreach (AppendResult candidate in steps)
                    {
                        step = candidate;
                        step.DisableDefaultSort = false;
                    }
                    // есть доп ветви
                    if (this.ColumnSource != null)
                    {
                        // Only the first GroupMarker found in ColumnSource.Columns is added, and
                        // the break stops the scan so later markers are ignored. If no column is a
                        // GroupMarker, nothing is added. The column object itself goes into the
                        // list, so Items and ColumnSource refer to the same instance.
                        foreach (AppendResult candidate in this.ColumnSource.Columns)
                        {
                            step = candidate;
                            if (step is GroupMarker)
                            {
                                steps.Add(candidate);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced by a new array on each Build, so repeated builds do not
                // accumulate steps.
                Items = steps.ToArray();
            }
        }
        
        /// <summary>
        /// Path step whose segment is the member named by Property. Both constructors set
        /// IsGroupOnly to true and clear DisableDefaultSort. Its child steps come from the records
        /// of a ShellDataQuery built in Build.
        /// </summary>
        public class ApplicationRefStep<ItemType> : AppendResult
        {
            
            /// <summary>
            /// Backs Next; while it is null, every Append overload reports proceed as true and last
            /// as null and adds nothing.
            /// </summary>
            private AppendResult nextStep = null;
            /// <summary>
            /// Приложение обработки
            /// </summary>
            protected ShellDataQuery set = null;
            
            /// <summary>
            /// Used by CreateEmpty; IsFileAttribute, IsSet and IsNegated keep whatever defaults the
            /// base type gives them.
            /// </summary>
            public ApplicationRefStep()
            {
                this.IsGroupOnly = true;
                this.DisableDefaultSort = false;
            }
            
            public ApplicationRefStep(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsGroupOnly = true;
                this.IsNegated = isNegated;
                this.DisableDefaultSort = false;
            }
            
            public override AppendResult CreateEmpty()
            {
                return new ApplicationRefStep<ItemType>();
            }
            
            /// <summary>
            /// The duplicate gets the same set reference, so the original and the copy share one
            /// ShellDataQuery and its records rather than each building their own.
            /// </summary>
            public override AppendResult Duplicate()
            {
                AppendResult d = base.Duplicate();
                (d as ApplicationRefStep<ItemType>).set = this.set;
                return d;
            }
            
            public override global::System.String Name
            {
                get
                {
                    return "DataProcApplicationRef"; // DataProcApplicationRef
                }
            }
            
            public override string Property
            {
                get
                {
                    // This literal must match the member name passed to PropertyOrField in both
                    // Append overloads; changing one without the others makes Property disagree
                    // with the expression actually built.
                    return "__1933373991";
                }
            }
            
            public override AppendResult Next
            {
                get
                {
                    return this.nextStep;
                }
                set
                {
                    this.nextStep = value;
                }
            }
            
            /// <summary>
            /// Appends this step's path through Next, then, if the chain reported a last step with
            /// a Continuation and proceed is still true, evaluates that continuation on the same
            /// Enum. Because Enum is passed by ref, the continuation sees the sequence as the first
            /// pass left it.
            /// </summary>
            public override void Evaluate<TItem>(ref global::System.Collections.Generic.IEnumerable<TItem> Enum, out global::System.Boolean proceed)
            {
                AppendResult lastStep;
                this.Append<TItem>(ref Enum, out lastStep, out proceed);
                if (lastStep != null && lastStep.Continuation != null && proceed == true)
                    lastStep.Continuation.Evaluate<TItem>(ref Enum, out proceed);
            }
            
            public override void Append<TItem>(ref global::System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult last, out global::System.Boolean proceed)
            {
                this.Append<TItem>(ref Enum, null, out last, out proceed);
            }
            
            /// <summary>
            /// Entry point when no expression exists yet. It reuses the cached parameter or creates
            /// one named d of type ItemType, then starts the member access from the cached member
            /// source if present, otherwise from the parameter. With an empty cache, the result is
            /// d.__1933373991, handed to Next both as the argument and as Next's
            /// CachedMemberSource.
            /// </summary>
            public override void Append<TItem>(ref global::System.Collections.Generic.IEnumerable<TItem> Enum, global::System.Nullable<global::System.Boolean> direction, out AppendResult last, out global::System.Boolean proceed)
            {
                proceed = true;
                last = null;
                if (this.Next != null)
                {
                    global::System.Linq.Expressions.Expression expression;// выражение
                    global::System.Linq.Expressions.ParameterExpression ParameterExpr;
                    if (this.SortContext.CachedParameter == null) // параметр отсутствует, создать новый
                        ParameterExpr = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); // Создание параметра для типа в сборке
                    else
                        ParameterExpr = this.SortContext.CachedParameter;
                    if (this.SortContext.CachedMemberSource == null)
                    {
                        expression = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "__1933373991");
                    }
                    else
                    {
                        expression = System.Linq.Expressions.Expression.PropertyOrField(this.SortContext.CachedMemberSource, "__1933373991");
                    }
                    // Next's SortContext is written before Next.Append runs, so the following step
                    // sees this step's parameter and path even if it later takes the
                    // expression-free overload.
                    this.Next.SortContext.CachedParameter = ParameterExpr;
                    this.Next.SortContext.CachedMemberSource = expression;
                    this.Next.Append<TItem>(ParameterExpr, expression, ref Enum, direction, out last, out proceed);
                }
            }
            
            /// <summary>
            /// Called by a preceding step that already built a path. It stores the incoming
            /// parameter and path in its own SortContext, then adds its member. For example, an
            /// incoming d.A becomes d.A.__1933373991 for Next. Nothing is stored when Next is null.
            /// </summary>
            public override void Append<TItem>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression expression, ref global::System.Collections.Generic.IEnumerable<TItem> Enum, global::System.Nullable<global::System.Boolean> direction, out AppendResult last, out global::System.Boolean proceed)
            {
                proceed = true;
                last = null;
                if (this.Next != null)
                {
                    this.SortContext.CachedParameter = ParameterExpr;
                    this.SortContext.CachedMemberSource = expression;
                    expression = System.Linq.Expressions.Expression.PropertyOrField(expression, "__1933373991");
                    this.Next.SortContext.CachedParameter = ParameterExpr;
                    this.Next.SortContext.CachedMemberSource = expression;
                    this.Next.Append<TItem>(ParameterExpr, expression, ref Enum, direction, out last, out proceed);
                }
            }
            
            /// <summary>
            /// Creates a fresh ShellDataQuery on every call, builds its records, and exposes each
            /// sorted record's Column as a child step. A previous set is dropped, though duplicates
            /// made earlier keep the old one.
            /// </summary>
            protected override void Build()
            {
                // инициализация элемента
                this.set = new ShellDataQuery();
                // активация полей
                this.set.BuildRecords(true);
                // инициализация списка полей
                System.Collections.Generic.List<AppendResult> steps = new System.Collections.Generic.List<AppendResult>();
                // Children follow SortedItems order, and each child's DisableDefaultSort is
                // cleared as it is collected.
                foreach (FileNode item in this.set.SortedItems)
                {
                    steps.Add(item.Column);
                    item.Column.DisableDefaultSort = false;
                }
                Items = steps.ToArray();
            }
        }
        
        /// <summary>
        /// Works the same way as ApplicationRefStep, but its path segment is _1611905441 and its
        /// child steps come from a FileListView17.
        /// </summary>
        public class ChildListOptions<ItemType> : AppendResult
        {
            
            private AppendResult nextStep = null;
            /// <summary>
            /// Сборка
            /// </summary>
            protected FileListView17 set = null;
            
            public ChildListOptions()
            {
                this.IsGroupOnly = true;
                this.DisableDefaultSort = false;
            }
            
            public ChildListOptions(global::System.Boolean isFileAttribute, global::System.Boolean isSet, global::System.Boolean isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsGroupOnly = true;
                this.IsNegated = isNegated;
                this.DisableDefaultSort = false;
            }
            
            public override AppendResult CreateEmpty()
            {
                return new ChildListOptions<ItemType>();
            }
            
            /// <summary>
            /// The duplicate shares this step's FileListView17 instance instead of building a new
            /// one.
            /// </summary>
            public override AppendResult Duplicate()
            {
                AppendResult d = base.Duplicate();
                (d as ChildListOptions<ItemType>).set = this.set;
                return d;
            }
            
            public override global::System.String Name
            {
                get
                {
                    return "FileImageRef";
                }
            }
            
            public override string Property
            {
                get
                {
                    // Must match the member name used by PropertyOrField in both Append overloads
                    // below.
                    return "_1611905441";
                }
            }
            
            public override AppendResult Next
            {
                get
                {
                    return this.nextStep;
                }
                set
                {
                    this.nextStep = value;
                }
            }
            
            /// <summary>
            /// Same two-phase flow as ApplicationRefStep.Evaluate: append the path, then run the
            /// last step's Continuation only if proceed is still true.
            /// </summary>
            public override void Evaluate<TItem>(ref global::System.Collections.Generic.IEnumerable<TItem> Enum, out global::System.Boolean proceed)
            {
                AppendResult lastStep;
                this.Append<TItem>(ref Enum, out lastStep, out proceed);
                if (lastStep != null && lastStep.Continuation != null && proceed == true)
                    lastStep.Continuation.Evaluate<TItem>(ref Enum, out proceed);
            }
            
            public override void Append<TItem>(ref global::System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult last, out global::System.Boolean proceed)
            {
                this.Append<TItem>(ref Enum, null, out last, out proceed);
            }
            
            /// <summary>
            /// Starts a new path from the cached or newly created parameter d, or extends the
            /// cached member source, then hands parameter and path to Next. For example, with no
            /// cache, Next receives d._1611905441.
            /// </summary>
            public override void Append<TItem>(ref global::System.Collections.Generic.IEnumerable<TItem> Enum, global::System.Nullable<global::System.Boolean> direction, out AppendResult last, out global::System.Boolean proceed)
            {
                proceed = true;
                last = null;
                if (this.Next != null)
                {
                    global::System.Linq.Expressions.Expression expression;// выражение
                    global::System.Linq.Expressions.ParameterExpression ParameterExpr;
                    if (this.SortContext.CachedParameter == null) // параметр отсутствует, создать новый
                        ParameterExpr = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); // Создание параметра для типа в сборке
                    else
                        ParameterExpr = this.SortContext.CachedParameter;
                    if (this.SortContext.CachedMemberSource == null)
                    {
                        expression = System.Linq.Expressions.Expression.PropertyOrField(ParameterExpr, "_1611905441");
                    }
                    else
                    {
                        expression = System.Linq.Expressions.Expression.PropertyOrField(this.SortContext.CachedMemberSource, "_1611905441");
                    }
                    this.Next.SortContext.CachedParameter = ParameterExpr;
                    this.Next.SortContext.CachedMemberSource = expression;
                    this.Next.Append<TItem>(ParameterExpr, expression, ref Enum, direction, out last, out proceed);
                }
            }
            
            /// <summary>
            /// Records the incoming parameter and path, appends _1611905441 to the path, and
            /// forwards the result, so a path d.A becomes d.A._1611905441.
            /// </summary>
            public override void Append<TItem>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression expression, ref global::System.Collections.Generic.IEnumerable<TItem> Enum, global::System.Nullable<global::System.Boolean> direction, out AppendResult last, out global::System.Boolean proceed)
            {
                proceed = true;
                last = null;
                if (this.Next != null)
                {
                    this.SortContext.CachedParameter = ParameterExpr;
                    this.SortContext.CachedMemberSource = expression;
                    expression = System.Linq.Expressions.Expression.PropertyOrField(expression, "_1611905441");
                    this.Next.SortContext.CachedParameter = ParameterExpr;
                    this.Next.SortContext.CachedMemberSource = expression;
                    this.Next.Append<TItem>(ParameterExpr, expression, ref Enum, direction, out last, out proceed);
                }
            }
            
            /// <summary>
            /// Rebuilds a FileListView17 on each call and turns its sorted records' Columns into
            /// Items, clearing DisableDefaultSort on each.
            /// </summary>
            protected override void Build()
            {
                // инициализация элемента
                this.set = new FileListView17();
                // активация полей
                this.set.BuildRecords(true);
                // инициализация списка полей
                System.Collections.Generic.List<AppendResult> steps = new System.Collections.Generic.List<AppendResult>();
                foreach (FileNode item in this.set.SortedItems)
                {
                    steps.Add(item.Column);
                    item.Column.DisableDefaultSort = false;
                }
                Items = steps.ToArray();
            }
        }
        
        /// <summary>
        /// Group marker that adds no member segment; it only resets the path for the step after it.
        /// It has no child Items, and only the parameterless constructor exists, which sets
        /// IsGroupOnly.
        /// </summary>
        public class CurrentTableStep<ItemType> : GroupMarker
        {
            
            /// <summary>
            /// Fixed tag value returned for every instance of this step.
            /// </summary>
            public override string Tag => "__467003715";
            
            private AppendResult nextStep = null;
            
            public CurrentTableStep()
            {
                this.IsGroupOnly = true;
            }
            
            public override global::System.String Name
            {
                get
                {
                    return "CurrentTable"; // CurrentTable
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
                    return this.nextStep;
                }
                set
                {
                    this.nextStep = value;
                }
            }
            
            public override AppendResult CreateEmpty()
            {
                return new CurrentTableStep<ItemType>();
            }
            
            /// <summary>
            /// Same as the other Evaluate methods: append, then follow the last step's Continuation
            /// while proceed is true.
            /// </summary>
            public override void Evaluate<TItem>(ref global::System.Collections.Generic.IEnumerable<TItem> Enum, out global::System.Boolean proceed)
            {
                AppendResult lastStep;
                this.Append<TItem>(ref Enum, out lastStep, out proceed);
                if (lastStep != null && lastStep.Continuation != null && proceed == true)
                    lastStep.Continuation.Evaluate<TItem>(ref Enum, out proceed);
            }
            
            public override void Append<TItem>(ref global::System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult last, out global::System.Boolean proceed)
            {
                this.Append<TItem>(ref Enum, null, out last, out proceed);
            }
            
            /// <summary>
            /// Passes on its own cached parameter but sets Next's CachedMemberSource to null.
            /// Next's expression-free Append therefore starts a fresh member access on the
            /// parameter instead of extending a path. For example, if an earlier step had built
            /// d.A, the step after this marker builds d.B, not d.A.B. If the cached parameter is
            /// null, the next step creates its own.
            /// </summary>
            public override void Append<TItem>(ref global::System.Collections.Generic.IEnumerable<TItem> Enum, global::System.Nullable<global::System.Boolean> direction, out AppendResult last, out global::System.Boolean proceed)
            {
                proceed = true;
                last = null;
                if (this.Next != null)
                {
                    this.Next.SortContext.CachedParameter = this.SortContext.CachedParameter;
                    this.Next.SortContext.CachedMemberSource = null;
                    this.Next.Append<TItem>(ref Enum, direction, out last, out proceed);
                }
            }
            
            /// <summary>
            /// The incoming expression is not used. Only ParameterExpr is kept, and the path is
            /// restarted exactly as in the overload above.
            /// </summary>
            public override void Append<TItem>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression expression, ref global::System.Collections.Generic.IEnumerable<TItem> Enum, global::System.Nullable<global::System.Boolean> direction, out AppendResult last, out global::System.Boolean proceed)
            {
                proceed = true;
                last = null;
                if (this.Next != null)
                {
                    this.Next.SortContext.CachedParameter = ParameterExpr;
                    this.Next.SortContext.CachedMemberSource = null;
                    this.Next.Append<TItem>(ref Enum, direction, out last, out proceed);
                }
            }
            
            /// <summary>
            /// Intentionally leaves Items untouched, so this marker never offers child steps.
            /// </summary>
            protected override void Build()
            {
            }
        }
        
        /// <summary>
        /// Private delegate signatures for marshalling page creation, counting, range appends and
        /// page additions as method calls; none of them is invoked within these types.
        /// </summary>
        private delegate FileListModel3 CreatePageDispatchDelegate();
        
        private delegate int CountProvider();
        
        private delegate void AppendDispatchDelegate(int start, int count);
        
        private delegate void AddPageDispatchDelegate(FileListModel3 page);
    }
}
