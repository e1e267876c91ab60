/*
 * Sorts sequences of items by one nullable Boolean member, picked by name and read through an
 * expression tree, with each nested rule class handling one member. In each Append overload the
 * direction comes from the order argument or from DefaultAscending. It then builds a lambda over
 * the member and applies OrderBy or ThenBy, in their ascending or descending forms, to the
 * caller's sequence, which it replaces through ref. A query gets the expression tree and an
 * in-memory sequence gets the compiled delegate. The overload that takes a parameter stores it in
 * SortContext.CachedParameter, and the ref-only overloads later reuse it along with
 * SortContext.CachedMemberSource, so the order of calls decides whether several rules share one
 * lambda parameter. Filter applies a rule and then follows NextLink, and BuildRules fills Items
 * with a fixed list of companion rules, optional child rules and at most one group marker from
 * ColumnSource.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    
    
    public partial class FileFilterCatalog : System.Windows.DependencyObject, IPagedDocument
    {
        
        public partial class FolderIdMarkRule<ItemType> : AppendResult
        {
            /// <summary>
            /// Appends an ordering on the read-only flag.
            /// </summary>
            /// <param name="parameter">Parameter Expression</param>
            /// <param name="expression">Expression</param>
            /// <param name="Enum">Collection</param>
            /// <param name="order">Ordering</param>
            public override void Append<TItem>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref System.Collections.Generic.IEnumerable<TItem> Enum, System.Nullable<bool> order, out AppendResult handle, out bool finished)
            {
                // Both outputs are fixed whatever the input is: finished is always true and the
                // handle is this rule itself, so a caller that chains on them never stops early
                // because of this method.
                finished = true;	// Set Base Extention Finish Flag
                handle = this;	// Set Base Extention Handle
                // Verify assignment (HasValue)
                bool ascending = order.HasValue ? order.Value : DefaultAscending; // else by default
                // Caches the caller's parameter only when its type is exactly ItemType; any other
                // type resets the cache to null. A later ref-only Append in the sibling rules then
                // builds its own parameter instead of reusing a mismatched one. Example: with
                // ItemType string and a parameter typed object, CachedParameter becomes null.
                SortContext.CachedParameter = parameter.Type == typeof(ItemType) ? parameter : null;
                System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>> Lambda = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField((expression), "IsReadOnly"), new System.Linq.Expressions.ParameterExpression[] {
                            parameter}) as System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>>;	// Create Lambda Expression
                // The delegate is for the IEnumerable branches, and the queryable branches pass
                // the expression tree so a query provider can translate it. The first test also
                // checks that the query's Expression.Type is IOrderedQueryable<TItem>, which holds
                // after Queryable.OrderBy or ThenBy. Without that check a query that merely
                // implements the ordered interface would get ThenBy with no primary key.
                System.Func<TItem, System.Nullable<bool>> _f = Lambda.Compile();	// Compile Expression
                // Process extention method
                if ((Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)))
                {
                    // Perform Extending method :: Extend query list as query ordered list.
                    if (ascending) Enum = System.Linq.Queryable.ThenBy((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.ThenByDescending((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IQueryable<TItem>))
                {
                    // Perform Extending method :: Extend query list by ordered query list.
                    if (ascending) Enum = System.Linq.Queryable.OrderBy((Enum as System.Linq.IQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.OrderByDescending((Enum as System.Linq.IQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IOrderedEnumerable<TItem>))
                {
                    // Perform Extending method :: Extend enum by ordered enum list.
                    if (ascending) Enum = System.Linq.Enumerable.ThenBy((Enum as System.Linq.IOrderedEnumerable<TItem>), _f); else Enum = System.Linq.Enumerable.ThenByDescending((Enum as System.Linq.IOrderedEnumerable<TItem>), _f);
                }
                else
                {
                    // Perform Extending method :: Extend Enum as ordered list.
                    if (ascending) Enum = System.Linq.Enumerable.OrderBy(Enum, _f); else Enum = System.Linq.Enumerable.OrderByDescending(Enum, _f);
                }
            }
            /// <summary>
            /// Builds the base union.
            /// </summary>
            protected override void BuildRules()
            {
                // Entries are added in a fixed sequence and copied to Items without reordering, so
                // a rule's position here is its position in Items.
                System.Collections.Generic.List<AppendResult> Extended;
                // Delegated only holds the current loop element; nothing carries over between the
                // two loops through it.
                AppendResult Delegated;	// Current item.
                // Append the base items into an ordered list.
                Extended = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                                new FileFilterCatalog.DefaultRowRule<ItemType>(false, false, false, false),
                                new FileFilterCatalog.DisplayNameColumn<ItemType>(false, false, false, false),
                                new FileFilterCatalog.BackupRootColumn<ItemType>(true, true, true, false),
                                new FileFilterCatalog.BytesUnderColumn<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderIdFilterRule<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderExistsColumn<ItemType>(false, false, true, false),
                                new FileFilterCatalog.CreateTimeColumn<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderIdLinkRule<ItemType>(false, false, false, false),
                                new FileFilterCatalog.FolderIdStatusRule<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderIdPinRule<ItemType>(true, true, false, false),
                                new FileFilterCatalog.CompositeSortColumn<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderIdHideRule<ItemType>(true, true, false, false)});
                // The two child rules are added only when FileSystemSyncView.IsInitialized is set,
                // taking this list from 12 entries to 14; they use the three-flag constructor, so
                // IsRequired is left at its default.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Add the child list and tree rules.
                    Extended.AddRange(new AppendResult[] {
                                    new FileFilterCatalog.ChildListRule<ItemType>(true, false, false),
                                    new FileFilterCatalog.ChildTreeRule<ItemType>(true, false, false)});
                }
                // When DisableDefaultSort is true on this rule, the entries keep the setting they
                // were constructed with, and no group marker is added even if ColumnSource has
                // one.
                if ((DisableDefaultSort == false))
                {
                    // This pass runs before any group marker is appended, so it touches only the
                    // entries created above and a marker taken from ColumnSource keeps its own
                    // DisableDefaultSort.
                    foreach (AppendResult v in Extended)
                    {
                        Delegated = v;
                        // Written on each freshly constructed entry, so the change affects only
                        // this rule's own Items.
                        Delegated.DisableDefaultSort = false;
                    }
                    // A null ColumnSource is allowed; Items then holds only the built-in entries.
                    if ((ColumnSource != null))
                    {
                        // Columns are scanned in their stored order and the match is added by
                        // reference, so the marker instance is shared between ColumnSource and
                        // this rule's Items.
                        foreach (AppendResult v in ColumnSource.Columns)
                        {
                            Delegated = v;
                            // The test uses is, so an instance of any subclass of GroupMarker also
                            // matches.
                            if ((Delegated is GroupMarker))
                            {
                                // Only the first group marker is linked in.
                                Extended.Add(Delegated);
                                // Leaving here caps the additions at one: 12 base entries, plus 2
                                // child rules, plus 1 marker gives at most 15 entries in Items.
                                break;
                            }
                        }
                    }
                }
                // Set base union children.
                Items = Extended.ToArray();
            }
        }
        
        /// <summary>
        /// Orders items by the member named _685334087, read as a nullable Boolean, and reports
        /// itself under the name IsReparsePoint.
        /// </summary>
        public class ReparsePointFilter<ItemType> : AppendResult
        {
            
            #region AppendResult constructors
            /// <summary>
            /// Leaves every flag at its inherited default; Clone builds its copies through this
            /// constructor.
            /// </summary>
            public ReparsePointFilter()
            {
            }
            
            /// <summary>
            /// Sets every flag except IsRequired, which keeps its inherited default.
            /// </summary>
            public ReparsePointFilter(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            
            /// <summary>
            /// The argument order is file attribute, set, required, negated, the same order the
            /// BuildRules entries pass their four Booleans in.
            /// </summary>
            public ReparsePointFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            
            #endregion
            /// <summary>
            /// Creates a new reparse point filter.
            /// </summary>
            public override AppendResult Clone()
            {
                // The clone comes from the parameterless constructor, so IsFileAttribute, IsSet,
                // IsRequired and IsNegated set on this instance are not carried into it.
                return new ReparsePointFilter<ItemType>();
            }
            
            public override string Name
            {
                get
                {
                    // Name is only the label; the member that is actually read is the string
                    // returned by Property, and the two differ.
                    return "IsReparsePoint";
                }
            }
            
            public override string Property
            {
                get
                {
                    // Every Append overload here passes this exact string to PropertyOrField, so
                    // it must match a member of ItemType, or of the cached member source's type,
                    // or the lambda cannot be built.
                    return "_685334087";
                }
            }
            
            /// <summary>
            /// Next always reads null and ignores any assignment; Filter follows NextLink instead.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }
            
            /// <summary>
            /// Orders Enum by this rule in the default direction, then hands the result to the
            /// linked rule, which repeats the same step until a rule has no NextLink.
            /// </summary>
            public override void Filter<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out bool finished)
            {
                AppendResult handle;
                // Uses the overload without an order, so the direction comes from
                // DefaultAscending.
                this.Append<TItem>(ref Enum, out handle, out finished);
                // Append here always reports finished as true, so in practice only the presence of
                // NextLink decides whether the chain goes on.
                if (((handle.NextLink != null) 
                            && (finished != false)))
                {
                    // The next rule gets the sequence already ordered by this member; if it is a
                    // rule like this one, it sees an ordered input and adds a ThenBy key instead
                    // of replacing the order.
                    handle.NextLink.Filter<TItem>(ref Enum, out finished);
                }
            }
            
            /// <summary>
            /// A null order tells the next overload to fall back to DefaultAscending.
            /// </summary>
            public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult handle, out bool finished)
            {
                this.Append<TItem>(ref Enum, default(System.Nullable<bool>), out handle, out finished);
            }
            
            /// <summary>
            /// This overload has no caller-supplied parameter and takes its expression context from
            /// SortContext, so its result depends on whether a parameterized Append ran earlier and
            /// what it cached.
            /// </summary>
            public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, System.Nullable<bool> order, out AppendResult handle, out bool finished)
            {
                // Fixed outputs: finished is always true and the handle is always this rule.
                finished = true;
                handle = this;
                // Verify assignment (HasValue)
                bool ascending = order.HasValue ? order.Value : DefaultAscending; // else by default
                // ascending follows order when it has a value, true giving ascending and false
                // descending; a null order falls back to DefaultAscending.
                System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>> Lambda;
                System.Linq.Expressions.ParameterExpression p;
                // Reusing the cached parameter lets expressions built by several rules share one
                // ParameterExpression; with no cache a new parameter named d is made.
                if ((SortContext.CachedParameter == null))
                {
                    // The parameter is typed ItemType, not TItem. If the two differ, the inferred
                    // lambda type is Func<ItemType, bool?>, the as-cast below gives null and
                    // Compile throws.
                    p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                }
                else
                {
                    p = SortContext.CachedParameter;
                }
                System.Func<TItem, System.Nullable<bool>> _f;
                // With no cached member source the member is read straight off the item, giving d
                // => d._685334087.
                if ((SortContext.CachedMemberSource == null))
                {
                    Lambda = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(p, "_685334087"), new System.Linq.Expressions.ParameterExpression[] {
                                p}) as System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>>);
                }
                else
                {
                    // Reads the member from the cached source expression instead. The lambda still
                    // binds only p, so that source must be built over the same parameter or
                    // Compile throws for a variable out of scope. The member must be bool? either
                    // way for the cast to succeed.
                    Lambda = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_685334087"), new System.Linq.Expressions.ParameterExpression[] {
                                p}) as System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>>);
                }
                // Compile the expression.
                _f = Lambda.Compile();
                // Process extention method here.
                if ((Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)))
                {
                    // Perform Extending method :: Extend query based Enum of type TItem based Queryable as an ordered query method.
                    if (ascending) Enum = System.Linq.Queryable.ThenBy((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.ThenByDescending((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IQueryable<TItem>))
                {
                    // Perform Extending method :: Extend query based Enum of type TItem based on IQueryable with ordering.
                    if (ascending) Enum = System.Linq.Queryable.OrderBy((Enum as System.Linq.IQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.OrderByDescending((Enum as System.Linq.IQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IOrderedEnumerable<TItem>))
                {
                    // Perform Extending method :: Extend enum_t IOrderedEnumerable<TItem> with a delegate implementation.
                    if (ascending) Enum = System.Linq.Enumerable.ThenBy((Enum as System.Linq.IOrderedEnumerable<TItem>), _f); else Enum = System.Linq.Enumerable.ThenByDescending((Enum as System.Linq.IOrderedEnumerable<TItem>), _f);
                }
                else
                {
                    // Perform Extending method :: Extend enum_t IEnumerable<TItem> with a delegate implementation.
                    if (ascending) Enum = System.Linq.Enumerable.OrderBy(Enum, _f); else Enum = System.Linq.Enumerable.OrderByDescending(Enum, _f);
                }
            }
            
            /// <summary>
            /// The caller supplies both the lambda parameter and the expression to read the member
            /// from; passing the parameter itself as expression gives d =&gt; d._685334087.
            /// </summary>
            public override void Append<TItem>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref System.Collections.Generic.IEnumerable<TItem> Enum, System.Nullable<bool> order, out AppendResult handle, out bool finished)
            {
                // As in the other overloads, finished is always true and the handle is this rule.
                finished = true;	// Set Base Extention Finish Flag
                handle = this;	// Set Base Extention Handle
                // Verify assignment (HasValue)
                bool ascending = order.HasValue ? order.Value : DefaultAscending; // else by default
                // Leaves the parameter for later ref-only Append calls in the sibling rules; a
                // parameter of any type other than ItemType clears the cache instead.
                SortContext.CachedParameter = parameter.Type == typeof(ItemType) ? parameter : null;
                // The as-cast needs parameter typed TItem and the member typed bool?; any other
                // combination leaves Lambda null and the next line throws.
                System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>> Lambda = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField((expression), "_685334087"), new System.Linq.Expressions.ParameterExpression[] {
                            parameter}) as System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>>;	// Create Lambda Expression
                // Null sorts first: ordering the values true, null, false ascending gives null,
                // false, true with the default comparer for bool?. An input that already carries
                // an ordering, such as an IOrderedEnumerable, keeps its earlier key as primary and
                // gets this member as a tiebreaker.
                System.Func<TItem, System.Nullable<bool>> _f = Lambda.Compile();	// Compile Expression
                // Process extention method
                if ((Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)))
                {
                    // Perform Extending method :: Extend query list as query ordered list.
                    if (ascending) Enum = System.Linq.Queryable.ThenBy((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.ThenByDescending((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IQueryable<TItem>))
                {
                    // Perform Extending method :: Extend query list by ordered query list.
                    if (ascending) Enum = System.Linq.Queryable.OrderBy((Enum as System.Linq.IQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.OrderByDescending((Enum as System.Linq.IQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IOrderedEnumerable<TItem>))
                {
                    // Perform Extending method :: Extend enum by ordered enum list.
                    if (ascending) Enum = System.Linq.Enumerable.ThenBy((Enum as System.Linq.IOrderedEnumerable<TItem>), _f); else Enum = System.Linq.Enumerable.ThenByDescending((Enum as System.Linq.IOrderedEnumerable<TItem>), _f);
                }
                else
                {
                    // Perform Extending method :: Extend Enum as ordered list.
                    if (ascending) Enum = System.Linq.Enumerable.OrderBy(Enum, _f); else Enum = System.Linq.Enumerable.OrderByDescending(Enum, _f);
                }
            }
            /// <summary>
            /// Builds the base union.
            /// </summary>
            protected override void BuildRules()
            {
                // Same pattern as the previous BuildRules, but this list also contains
                // FolderIdMarkRule, so it starts at 13 entries.
                System.Collections.Generic.List<AppendResult> Extended;
                // Temporary holder for the element being visited; it keeps nothing between loops.
                AppendResult Delegated;	// Current item.
                // Append the base items into an ordered list.
                Extended = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                                new FileFilterCatalog.DefaultRowRule<ItemType>(false, false, false, false),
                                new FileFilterCatalog.DisplayNameColumn<ItemType>(false, false, false, false),
                                new FileFilterCatalog.BackupRootColumn<ItemType>(true, true, true, false),
                                new FileFilterCatalog.BytesUnderColumn<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderIdFilterRule<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderExistsColumn<ItemType>(false, false, true, false),
                                new FileFilterCatalog.CreateTimeColumn<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderIdLinkRule<ItemType>(false, false, false, false),
                                new FileFilterCatalog.FolderIdMarkRule<ItemType>(true, true, true, false),
                                new FileFilterCatalog.FolderIdStatusRule<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderIdPinRule<ItemType>(true, true, false, false),
                                new FileFilterCatalog.CompositeSortColumn<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderIdHideRule<ItemType>(true, true, false, false)});
                // With FileSystemSyncView.IsInitialized the two child rules are appended after the
                // fixed entries, taking the list to 15.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Add the child list and tree rules.
                    Extended.AddRange(new AppendResult[] {
                                    new FileFilterCatalog.ChildListRule<ItemType>(true, false, false),
                                    new FileFilterCatalog.ChildTreeRule<ItemType>(true, false, false)});
                }
                // If this rule has DisableDefaultSort set, neither the reset below nor the
                // group-marker lookup runs.
                if ((DisableDefaultSort == false))
                {
                    // Runs before the marker is appended, so only the rules constructed above are
                    // reset.
                    foreach (AppendResult v in Extended)
                    {
                        Delegated = v;
                        // Each entry here was constructed a few lines above, so the reset is not
                        // visible anywhere outside this list.
                        Delegated.DisableDefaultSort = false;
                    }
                    // With no ColumnSource only the built-in entries are kept.
                    if ((ColumnSource != null))
                    {
                        // Columns are scanned in order and the first GroupMarker found is added by
                        // reference, not copied.
                        foreach (AppendResult v in ColumnSource.Columns)
                        {
                            Delegated = v;
                            // Subclasses of GroupMarker also pass this is test.
                            if ((Delegated is GroupMarker))
                            {
                                // Only the first group marker is linked in.
                                Extended.Add(Delegated);
                                // The loop ends at the first match, so with all options active
                                // Items holds 13 + 2 + 1 = 16 entries.
                                break;
                            }
                        }
                    }
                }
                // Set base union children.
                Items = Extended.ToArray();
            }
        }
        
        /// <summary>
        /// Orders items by the member named _258222084, read as a nullable Boolean, and reports
        /// itself as IsSparseFile.
        /// </summary>
        public class SparseFileFilter<ItemType> : AppendResult
        {
            
            #region AppendResult constructors
            /// <summary>
            /// All flags keep their inherited defaults; Clone creates copies through this
            /// constructor.
            /// </summary>
            public SparseFileFilter()
            {
            }
            
            /// <summary>
            /// IsRequired is not set here and stays at its inherited default.
            /// </summary>
            public SparseFileFilter(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            
            /// <summary>
            /// Flags in order: file attribute, set, required, negated.
            /// </summary>
            public SparseFileFilter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            
            #endregion
            /// <summary>
            /// Creates a new sparse file filter.
            /// </summary>
            public override AppendResult Clone()
            {
                // Built through the parameterless constructor, so the flags of this instance do
                // not pass to the clone.
                return new SparseFileFilter<ItemType>();
            }
            
            public override string Name
            {
                get
                {
                    // Display name only; the member read by the lambdas is the one returned by
                    // Property.
                    return "IsSparseFile";
                }
            }
            
            public override string Property
            {
                get
                {
                    // Passed unchanged to PropertyOrField by all three Append overloads here, so
                    // it must name a bool? member of the item type or of the cached member source.
                    return "_258222084";
                }
            }
            
            /// <summary>
            /// The getter always returns null and the setter discards its value; linking between
            /// rules uses NextLink.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }
            
            /// <summary>
            /// Applies this rule in its default direction, then passes the reordered sequence down
            /// the NextLink chain recursively.
            /// </summary>
            public override void Filter<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out bool finished)
            {
                AppendResult handle;
                this.Append<TItem>(ref Enum, out handle, out finished);
                // Since Append always reports finished as true, the chain stops only where
                // NextLink is null.
                if (((handle.NextLink != null) 
                            && (finished != false)))
                {
                    // The linked rule sees an already ordered input, so a rule like this one adds
                    // a secondary key rather than a new primary order.
                    handle.NextLink.Filter<TItem>(ref Enum, out finished);
                }
            }
            
            public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult handle, out bool finished)
            {
                // Forwards a null order, which resolves to DefaultAscending.
                this.Append<TItem>(ref Enum, default(System.Nullable<bool>), out handle, out finished);
            }
            
            /// <summary>
            /// No parameter is passed in, so the lambda parameter and the member source both come
            /// from SortContext, whatever an earlier call left there.
            /// </summary>
            public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, System.Nullable<bool> order, out AppendResult handle, out bool finished)
            {
                finished = true;
                handle = this;
                // Verify assignment (HasValue)
                bool ascending = order.HasValue ? order.Value : DefaultAscending; // else by default
                System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>> Lambda;
                System.Linq.Expressions.ParameterExpression p;
                // Sharing the cached parameter keeps every rule's lambda on the same
                // ParameterExpression after a parameterized Append; otherwise a fresh one named d
                // is made.
                if ((SortContext.CachedParameter == null))
                {
                    // Typing the parameter as ItemType means TItem must be ItemType, or the cast
                    // to Func<TItem, bool?> fails and Compile throws on the null.
                    p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                }
                else
                {
                    p = SortContext.CachedParameter;
                }
                System.Func<TItem, System.Nullable<bool>> _f;
                // Without a cached member source the member is read directly from the item, giving
                // d => d._258222084.
                if ((SortContext.CachedMemberSource == null))
                {
                    Lambda = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(p, "_258222084"), new System.Linq.Expressions.ParameterExpression[] {
                                p}) as System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>>);
                }
                else
                {
                    // The cached source must be built over p, because p is the only parameter this
                    // lambda binds.
                    Lambda = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_258222084"), new System.Linq.Expressions.ParameterExpression[] {
                                p}) as System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>>);
                }
                // Compile the expression.
                _f = Lambda.Compile();
                // Process extention method here.
                if ((Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)))
                {
                    // Perform Extending method :: Extend query based Enum of type TItem based Queryable as an ordered query method.
                    if (ascending) Enum = System.Linq.Queryable.ThenBy((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.ThenByDescending((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IQueryable<TItem>))
                {
                    // Perform Extending method :: Extend query based Enum of type TItem based on IQueryable with ordering.
                    if (ascending) Enum = System.Linq.Queryable.OrderBy((Enum as System.Linq.IQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.OrderByDescending((Enum as System.Linq.IQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IOrderedEnumerable<TItem>))
                {
                    // Perform Extending method :: Extend enum_t IOrderedEnumerable<TItem> with a delegate implementation.
                    if (ascending) Enum = System.Linq.Enumerable.ThenBy((Enum as System.Linq.IOrderedEnumerable<TItem>), _f); else Enum = System.Linq.Enumerable.ThenByDescending((Enum as System.Linq.IOrderedEnumerable<TItem>), _f);
                }
                else
                {
                    // Perform Extending method :: Extend enum_t IEnumerable<TItem> with a delegate implementation.
                    if (ascending) Enum = System.Linq.Enumerable.OrderBy(Enum, _f); else Enum = System.Linq.Enumerable.OrderByDescending(Enum, _f);
                }
            }
            
            /// <summary>
            /// Caller-supplied form: the member is read from expression, and parameter becomes the
            /// lambda's only parameter.
            /// </summary>
            public override void Append<TItem>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref System.Collections.Generic.IEnumerable<TItem> Enum, System.Nullable<bool> order, out AppendResult handle, out bool finished)
            {
                // Outputs do not depend on the input: finished is true and the handle is this
                // rule.
                finished = true;	// Set Base Extention Finish Flag
                handle = this;	// Set Base Extention Handle
                // Verify assignment (HasValue)
                bool ascending = order.HasValue ? order.Value : DefaultAscending; // else by default
                // Caches the parameter for later ref-only calls only if it is typed ItemType, and
                // clears the cache otherwise.
                SortContext.CachedParameter = parameter.Type == typeof(ItemType) ? parameter : null;
                // Needs a bool? member and a parameter typed TItem; with anything else the cast
                // yields null and the Compile call throws.
                System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>> Lambda = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField((expression), "_258222084"), new System.Linq.Expressions.ParameterExpression[] {
                            parameter}) as System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>>;	// Create Lambda Expression
                // Queries receive Lambda so their provider can translate it, and in-memory
                // sequences receive this delegate. An ordered input gets ThenBy, so this member
                // only breaks ties left by earlier keys.
                System.Func<TItem, System.Nullable<bool>> _f = Lambda.Compile();	// Compile Expression
                // Process extention method
                if ((Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)))
                {
                    // Perform Extending method :: Extend query list as query ordered list.
                    if (ascending) Enum = System.Linq.Queryable.ThenBy((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.ThenByDescending((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IQueryable<TItem>))
                {
                    // Perform Extending method :: Extend query list by ordered query list.
                    if (ascending) Enum = System.Linq.Queryable.OrderBy((Enum as System.Linq.IQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.OrderByDescending((Enum as System.Linq.IQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IOrderedEnumerable<TItem>))
                {
                    // Perform Extending method :: Extend enum by ordered enum list.
                    if (ascending) Enum = System.Linq.Enumerable.ThenBy((Enum as System.Linq.IOrderedEnumerable<TItem>), _f); else Enum = System.Linq.Enumerable.ThenByDescending((Enum as System.Linq.IOrderedEnumerable<TItem>), _f);
                }
                else
                {
                    // Perform Extending method :: Extend Enum as ordered list.
                    if (ascending) Enum = System.Linq.Enumerable.OrderBy(Enum, _f); else Enum = System.Linq.Enumerable.OrderByDescending(Enum, _f);
                }
            }
            /// <summary>
            /// Builds the base union.
            /// </summary>
            protected override void BuildRules()
            {
                // This list includes FolderIdMarkRule and starts at 13 entries.
                System.Collections.Generic.List<AppendResult> Extended;
                // Holds only the element under the cursor; nothing is remembered across loops.
                AppendResult Delegated;	// Current item.
                // Append the base items into an ordered list.
                Extended = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                                new FileFilterCatalog.DefaultRowRule<ItemType>(false, false, false, false),
                                new FileFilterCatalog.DisplayNameColumn<ItemType>(false, false, false, false),
                                new FileFilterCatalog.BackupRootColumn<ItemType>(true, true, true, false),
                                new FileFilterCatalog.BytesUnderColumn<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderIdFilterRule<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderExistsColumn<ItemType>(false, false, true, false),
                                new FileFilterCatalog.CreateTimeColumn<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderIdLinkRule<ItemType>(false, false, false, false),
                                new FileFilterCatalog.FolderIdMarkRule<ItemType>(true, true, true, false),
                                new FileFilterCatalog.FolderIdStatusRule<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderIdPinRule<ItemType>(true, true, false, false),
                                new FileFilterCatalog.CompositeSortColumn<ItemType>(true, true, false, false),
                                new FileFilterCatalog.FolderIdHideRule<ItemType>(true, true, false, false)});
                // The child list and tree rules are appended only after FileSystemSyncView is
                // initialized.
                if (FileSystemSyncView.IsInitialized)
                {
                    // Add the child list and tree rules.
                    Extended.AddRange(new AppendResult[] {
                                    new FileFilterCatalog.ChildListRule<ItemType>(true, false, false),
                                    new FileFilterCatalog.ChildTreeRule<ItemType>(true, false, false)});
                }
                // With DisableDefaultSort set on this rule, the entries keep their constructed
                // setting and no marker is taken from ColumnSource.
                if ((DisableDefaultSort == false))
                {
                    // Resets only the rules constructed above, because the marker is appended
                    // after this loop.
                    foreach (AppendResult v in Extended)
                    {
                        Delegated = v;
                        Delegated.DisableDefaultSort = false;
                    }
                    // A null ColumnSource leaves Items with only the entries created here.
                    if ((ColumnSource != null))
                    {
                        // The first GroupMarker in Columns, by stored order, is added as a shared
                        // reference.
                        foreach (AppendResult v in ColumnSource.Columns)
                        {
                            Delegated = v;
                            // A subclass of GroupMarker also matches this test.
                            if ((Delegated is GroupMarker))
                            {
                                // Only the first group marker is linked in.
                                Extended.Add(Delegated);
                                // Stopping at the first match keeps the list at most 16 entries:
                                // 13 fixed, 2 child rules and 1 marker.
                                break;
                            }
                        }
                    }
                }
                // Set base union children.
                Items = Extended.ToArray();
            }
        }
        
        public partial class ColumnSetBuilder<ItemType> : AppendResult
        {
            
            #region AppendResult constructors
            /// <summary>
            /// Flags stay at their inherited defaults; Clone builds its copies with this
            /// constructor.
            /// </summary>
            public ColumnSetBuilder()
            {
            }
            
            /// <summary>
            /// Sets three flags; IsRequired stays at its default.
            /// </summary>
            public ColumnSetBuilder(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            
            /// <summary>
            /// Argument order matches the other rule constructors: file attribute, set, required,
            /// negated.
            /// </summary>
            public ColumnSetBuilder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            #endregion
            /// <summary>
            /// Creates a new system attribute column.
            /// </summary>
            public override AppendResult Clone()
            {
                // The new instance does not take over this instance's flags, because it comes from
                // the parameterless constructor.
                return new ColumnSetBuilder<ItemType>();
            }
            
            public override string Name
            {
                get
                {
                    // Reported name; the member actually read is the one returned by Property.
                    return "IsSystem";
                }
            }
            
            public override string Property
            {
                get
                {
                    // PropertyOrField looks up this exact string, so a member of that name and of
                    // type bool? must exist on the item or on the cached member source.
                    return "_1349288798";
                }
            }
            
            /// <summary>
            /// Next always reads null and assignments have no effect; Filter follows NextLink.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }
            
            /// <summary>
            /// Applies this rule with its default direction and then lets each linked rule refine
            /// the order in turn.
            /// </summary>
            public override void Filter<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out bool finished)
            {
                AppendResult handle;
                this.Append<TItem>(ref Enum, out handle, out finished);
                // finished is always true from Append here, so the check depends only on NextLink.
                if (((handle.NextLink != null) 
                            && (finished != false)))
                {
                    handle.NextLink.Filter<TItem>(ref Enum, out finished);
                }
            }
            
            public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, out AppendResult handle, out bool finished)
            {
                // Forwards a null order, which falls back to DefaultAscending.
                this.Append<TItem>(ref Enum, default(System.Nullable<bool>), out handle, out finished);
            }
            
            /// <summary>
            /// The expression context comes from SortContext, so a parameterized Append run earlier
            /// changes which parameter and member source this call uses.
            /// </summary>
            public override void Append<TItem>(ref System.Collections.Generic.IEnumerable<TItem> Enum, System.Nullable<bool> order, out AppendResult handle, out bool finished)
            {
                finished = true;
                handle = this;
                // Verify assignment (HasValue)
                bool ascending = order.HasValue ? order.Value : DefaultAscending; // else by default
                System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>> Lambda;
                System.Linq.Expressions.ParameterExpression p;
                // Reuses the cached parameter when present, so lambdas from several rules share
                // it; otherwise a new one named d is created.
                if ((SortContext.CachedParameter == null))
                {
                    // Typed as ItemType: a different TItem makes the cast below fail and Compile
                    // throw.
                    p = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                }
                else
                {
                    p = SortContext.CachedParameter;
                }
                System.Func<TItem, System.Nullable<bool>> _f;
                // With no member source cached, the lambda reads the member straight from the
                // item.
                if ((SortContext.CachedMemberSource == null))
                {
                    Lambda = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(p, "_1349288798"), new System.Linq.Expressions.ParameterExpression[] {
                                p}) as System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>>);
                }
                else
                {
                    // The cached source is used as the object that holds the member, and it must
                    // be built over p to compile.
                    Lambda = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_1349288798"), new System.Linq.Expressions.ParameterExpression[] {
                                p}) as System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>>);
                }
                // Compile the expression.
                _f = Lambda.Compile();
                // Process extention method here.
                if ((Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)))
                {
                    // Perform Extending method :: Extend query based Enum of type TItem based Queryable as an ordered query method.
                    if (ascending) Enum = System.Linq.Queryable.ThenBy((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.ThenByDescending((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IQueryable<TItem>))
                {
                    // Perform Extending method :: Extend query based Enum of type TItem based on IQueryable with ordering.
                    if (ascending) Enum = System.Linq.Queryable.OrderBy((Enum as System.Linq.IQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.OrderByDescending((Enum as System.Linq.IQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IOrderedEnumerable<TItem>))
                {
                    // Perform Extending method :: Extend enum_t IOrderedEnumerable<TItem> with a delegate implementation.
                    if (ascending) Enum = System.Linq.Enumerable.ThenBy((Enum as System.Linq.IOrderedEnumerable<TItem>), _f); else Enum = System.Linq.Enumerable.ThenByDescending((Enum as System.Linq.IOrderedEnumerable<TItem>), _f);
                }
                else
                {
                    // Perform Extending method :: Extend enum_t IEnumerable<TItem> with a delegate implementation.
                    if (ascending) Enum = System.Linq.Enumerable.OrderBy(Enum, _f); else Enum = System.Linq.Enumerable.OrderByDescending(Enum, _f);
                }
            }
            
            /// <summary>
            /// Caller-supplied parameter and expression; passing the parameter itself as expression
            /// reads the member directly from each item.
            /// </summary>
            public override void Append<TItem>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref System.Collections.Generic.IEnumerable<TItem> Enum, System.Nullable<bool> order, out AppendResult handle, out bool finished)
            {
                // finished is always true and the handle is always this rule.
                finished = true;	// Set Base Extention Finish Flag
                handle = this;	// Set Base Extention Handle
                // Verify assignment (HasValue)
                bool ascending = order.HasValue ? order.Value : DefaultAscending; // else by default
                // A parameter typed ItemType is cached for later ref-only calls; any other type
                // clears the cache.
                SortContext.CachedParameter = parameter.Type == typeof(ItemType) ? parameter : null;
                // The cast requires parameter typed TItem and a bool? member; otherwise Lambda is
                // null and the Compile call below throws.
                System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>> Lambda = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField((expression), "_1349288798"), new System.Linq.Expressions.ParameterExpression[] {
                            parameter}) as System.Linq.Expressions.Expression<System.Func<TItem, System.Nullable<bool>>>;	// Create Lambda Expression
                // Null values come first in ascending order, before false and then true. A query
                // whose last step was an ordering gets ThenBy, and an unordered query gets
                // OrderBy.
                System.Func<TItem, System.Nullable<bool>> _f = Lambda.Compile();	// Compile Expression
                // Process extention method
                if ((Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>)))
                {
                    // Perform Extending method :: Extend query list as query ordered list.
                    if (ascending) Enum = System.Linq.Queryable.ThenBy((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.ThenByDescending((Enum as System.Linq.IOrderedQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IQueryable<TItem>))
                {
                    // Perform Extending method :: Extend query list by ordered query list.
                    if (ascending) Enum = System.Linq.Queryable.OrderBy((Enum as System.Linq.IQueryable<TItem>), Lambda); else Enum = System.Linq.Queryable.OrderByDescending((Enum as System.Linq.IQueryable<TItem>), Lambda);
                }
                else if ((Enum is System.Linq.IOrderedEnumerable<TItem>))
                {
                    // Perform Extending method :: Extend enum by ordered enum list.
                    if (ascending) Enum = System.Linq.Enumerable.ThenBy((Enum as System.Linq.IOrderedEnumerable<TItem>), _f); else Enum = System.Linq.Enumerable.ThenByDescending((Enum as System.Linq.IOrderedEnumerable<TItem>), _f);
                }
                else
                {
                    // Perform Extending method :: Extend Enum as ordered list.
                    if (ascending) Enum = System.Linq.Enumerable.OrderBy(Enum, _f); else Enum = System.Linq.Enumerable.OrderByDescending(Enum, _f);
                }
            }
        }
    }
}
