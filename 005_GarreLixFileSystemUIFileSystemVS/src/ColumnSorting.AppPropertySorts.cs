/*
 * Sorts a sequence of items by one member per sort step. Each step builds a key selector as an
 * expression tree and applies it to the sequence passed by ref. The nested step classes each read
 * one fixed member: Label, Size, Path2 or IsSelected. Each step either starts a new ordering or
 * adds a secondary key, depending on whether the sequence is a query or in memory and whether it
 * is already ordered. ApplyTo chains steps through NextStep, so the first step gives the primary
 * key and later steps break ties, while SortContext carries a shared lambda parameter between
 * steps. BuildSteps fills Items with fresh instances of the sibling steps, two more when
 * FileSystemSyncView is initialized, and the first SortMarker column unless default sorting is
 * disabled.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using global::System.Collections.Generic;
    using global::System.Linq;
    
    
    public partial class ColumnSorting : global::System.Windows.DependencyObject, global::GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument {
        
        public partial class AppIdFlags<ItemType> : AppendResult {
            
            public override void Append<T >(ref global::System.Collections.Generic.IEnumerable<T> Enum, bool? ascendingOverride, out AppendResult last, out bool proceed) {
                proceed = true;
                last = this;
                global::System.Boolean ascending = ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
                // Reuses the parameter cached by the other Append overload when there is one. A
                // body built from CachedMemberSource refers to that parameter, and a lambda that
                // declared a different ParameterExpression would fail at Compile with a variable
                // referenced from scope but not defined.
                global::System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter == null ? global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                // With no cached member source the key is read straight off the item, as d =>
                // d.Label. With one, Label is read off that expression instead, so the key can
                // come from an object reached from the item.
                global::System.Linq.Expressions.Expression memberSource = SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource;
                // PropertyOrField resolves Label on the static type of memberSource and throws
                // ArgumentException when no property or field of that name exists. Every item type
                // sorted by this step therefore needs the member.
                global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.String>> keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(memberSource, "Label"), new global::System.Linq.Expressions.ParameterExpression[] {
                                parameter}) as global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.String>>;
                // The compiled delegate is used only on the in-memory branches. The query branches
                // pass the expression tree itself so the provider can translate it.
                global::System.Func<T, global::System.String> compiledKey = keySelector.Compile();
                // Many IQueryable implementations, such as the one AsQueryable returns, also
                // implement IOrderedQueryable, so the interface check alone does not prove an
                // ordering exists. The query expression's static type is IOrderedQueryable<T> only
                // when the last operator was OrderBy, ThenBy or a descending form, and only then
                // is ThenBy allowed.
                if (Enum is global::System.Linq.IOrderedQueryable<T> && (Enum as global::System.Linq.IQueryable<T>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<T>)) {
                    if (ascending) {
                        // ThenBy keeps the existing order and breaks its ties by Label. For
                        // example, items already ordered by Size stay grouped by Size and are
                        // ordered by Label within equal sizes.
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenBy(keySelector);
                    }
                    else {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenByDescending(keySelector);
                    }
                }
                else {
                    // A query without an ordering gets a fresh OrderBy, which makes Label the
                    // query's primary key.
                    if (Enum is global::System.Linq.IQueryable<T>) {
                        if (ascending) {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderBy(keySelector);
                        }
                        else {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderByDescending(keySelector);
                        }
                    }
                    else {
                        // In-memory sequences follow the same rule with delegates: an
                        // IOrderedEnumerable left by an earlier step gets ThenBy, and anything
                        // else starts over with OrderBy. LINQ to Objects uses
                        // Comparer<string>.Default here, which puts null keys before any text.
                        if (Enum is global::System.Linq.IOrderedEnumerable<T>) {
                            if (ascending) {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenBy(compiledKey);
                            }
                            else {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenByDescending(compiledKey);
                            }
                        }
                        else {
                            // Plain enumerables, such as a list or an array, are sorted from
                            // scratch. Their existing order is not kept as a key, but it survives
                            // among equal Labels because Enumerable.OrderBy sorts stably.
                            if (ascending) {
                                Enum = Enum.OrderBy(compiledKey);
                            }
                            else {
                                Enum = Enum.OrderByDescending(compiledKey);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Does the same sort as the overload above, but the caller supplies both the lambda
            /// parameter and the expression Label is read from. It records ParameterExpr in
            /// SortContext.CachedParameter and leaves CachedMemberSource unchanged.
            /// </summary>
            public override void Append<T >(global::System.Linq.Expressions.ParameterExpression ParameterExpr, global::System.Linq.Expressions.Expression source, ref global::System.Collections.Generic.IEnumerable<T> Enum, bool? ascendingOverride, out AppendResult last, out bool proceed) {
                proceed = true;
                last = this;
                global::System.Boolean ascending = ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
                // Assigned before the key is built, so later calls of the other overload, by any
                // step reading the same SortContext, build their lambdas over this exact parameter
                // instance.
                SortContext.CachedParameter = ParameterExpr;
                // source must be built over ParameterExpr. If it refers to some other parameter,
                // the lambda holds an unbound variable and Compile throws.
                global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.String>> keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source, "Label"), new global::System.Linq.Expressions.ParameterExpression[] {
                                ParameterExpr}) as global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.String>>;
                global::System.Func<T, global::System.String> compiledKey = keySelector.Compile();
                // Uses the same ordered-query test as the other overload, so ThenBy is chosen only
                // when the query's expression already ends in an ordering operator.
                if (Enum is global::System.Linq.IOrderedQueryable<T> && (Enum as global::System.Linq.IQueryable<T>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<T>)) {
                    if (ascending) {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenBy(keySelector);
                    }
                    else {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenByDescending(keySelector);
                    }
                }
                else {
                    if (Enum is global::System.Linq.IQueryable<T>) {
                        if (ascending) {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderBy(keySelector);
                        }
                        else {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderByDescending(keySelector);
                        }
                    }
                    else {
                        if (Enum is global::System.Linq.IOrderedEnumerable<T>) {
                            if (ascending) {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenBy(compiledKey);
                            }
                            else {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenByDescending(compiledKey);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = Enum.OrderBy(compiledKey);
                            }
                            else {
                                Enum = Enum.OrderByDescending(compiledKey);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Replaces Items on every call with a fresh set of steps for the other columns; this
            /// Label step is not in its own list. The four base steps take (isFileAttribute, isSet,
            /// isRequired, isNegated), so AssocWeightSort(true, true, false, false) sets
            /// IsFileAttribute and IsSet and clears the other two.
            /// </summary>
            protected override void BuildSteps() {
                global::System.Collections.Generic.List<AppendResult> steps;
                AppendResult step;
                steps = new global::System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new ApplicationIdSort<ItemType>(false, false, false, false), 
                            new AssocWeightSort<ItemType>(true, true, false, false), 
                            new CmdLineParametersSort<ItemType>(true, false, false, false), 
                            new ChildFlags<ItemType>(true, true, true, false)});
                // Two more steps join only while FileSystemSyncView reports being initialized.
                // That check is made at the moment BuildSteps runs, so Items may have four or six
                // base entries.
                if (FileSystemSyncView.IsInitialized) {
                    steps.AddRange(new AppendResult[] {
                                new DataProcApplicationRefNode<ItemType>(false, false, false), 
                                new ArchiveSort<ItemType>(false, false, false)});
                }
                // When default sorting is on, each newly built step has DisableDefaultSort
                // cleared, and the first SortMarker column is appended after them. When it is off,
                // the steps stay as constructed and no marker is added.
                if (!this.DisableDefaultSort) {
                    foreach (AppendResult item in steps) {
                        step = item;
                        step.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null) {
                        // Scans ColumnSource.Columns in order and stops at the first SortMarker,
                        // so at most one marker is added even when several columns are markers. If
                        // no column is a marker, the list is left unchanged.
                        foreach (AppendResult column in this.ColumnSource.Columns) {
                            step = column;
                            if (step is SortMarker) {
                                steps.Add(step);
                                break;
                            }
                        }
                    }
                }
                // Example: with FileSystemSyncView initialized, default sorting on and one marker
                // column, Items holds seven steps: four base steps, two extra steps and the marker
                // last.
                this.Items = steps.ToArray();
            }
        }
        
        /// <summary>
        /// Sort step keyed on the item's Size member as a nullable double. The other steps also
        /// build it as one of their base steps, with IsFileAttribute and IsSet set.
        /// </summary>
        public class AssocWeightSort<ItemType> : AppendResult {
            
            /// <summary>
            /// Leaves every flag at its default. CreateFresh relies on this constructor.
            /// </summary>
            public AssocWeightSort() {
            }
            
            /// <summary>
            /// Three-flag form that leaves IsRequired at its default.
            /// </summary>
            public AssocWeightSort(bool isFileAttribute, bool isSet, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// Four-flag form, with arguments in the order the BuildSteps lists use.
            /// </summary>
            public AssocWeightSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// Returns a new instance with default flags rather than a copy, so this step's
            /// IsFileAttribute, IsSet, IsRequired and IsNegated values are not carried over.
            /// </summary>
            public override AppendResult CreateFresh() {
                return new AssocWeightSort<ItemType>();
            }
            
            public override string Name {
                get {
                    return "AssocWeight";
                }
            }
            
            /// <summary>
            /// Reports the member the key selector reads. It must stay equal to the literal passed
            /// to PropertyOrField in both Append overloads, or Property would describe a key other
            /// than the one actually sorted on.
            /// </summary>
            public override string Property {
                get {
                    return "Size";
                }
            }
            
            /// <summary>
            /// Next reads as null and discards assignments, so chaining goes through NextStep,
            /// which ApplyTo follows.
            /// </summary>
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            /// <summary>
            /// Applies this step's key in its default direction, then recurses into NextStep while
            /// proceed is true. Because Append sets last to this and proceed to true, a chain A→B→C
            /// orders by A with OrderBy, and B and C become ThenBy tie-breakers.
            /// </summary>
            public override void ApplyTo<T >(ref global::System.Collections.Generic.IEnumerable<T> Enum, out bool proceed) {
                AppendResult last;
                this.Append<T >(ref Enum, out last, out proceed);
                if (last.NextStep != null && proceed) {
                    last.NextStep.ApplyTo<T >(ref Enum, out proceed);
                }
            }
            
            /// <summary>
            /// Passes a null override, so the direction falls back to DefaultAscending.
            /// </summary>
            public override void Append<T >(ref global::System.Collections.Generic.IEnumerable<T> Enum, out AppendResult last, out bool proceed) {
                this.Append<T >(ref Enum, default(bool?), out last, out proceed);
            }
            
            /// <summary>
            /// Size is read as double?, and the lambda's run-time type follows the member's
            /// declared type. A member declared as plain double would make the as-cast yield null,
            /// so Size must be declared exactly as double?.
            /// </summary>
            public override void Append<T >(ref global::System.Collections.Generic.IEnumerable<T> Enum, bool? ascendingOverride, out AppendResult last, out bool proceed) {
                proceed = true;
                last = this;
                // An override wins when given: ascendingOverride set to false sorts descending
                // even when DefaultAscending is true.
                global::System.Boolean ascending = ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
                global::System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter == null ? global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                global::System.Linq.Expressions.Expression memberSource = SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource;
                global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.Nullable<global::System.Double>>> keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(memberSource, "Size"), new global::System.Linq.Expressions.ParameterExpression[] {
                                parameter}) as global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.Nullable<global::System.Double>>>;
                global::System.Func<T, global::System.Nullable<global::System.Double>> compiledKey = keySelector.Compile();
                // An already ordered query receives Size as a tie-breaker; an unordered query or
                // sequence is re-sorted with Size as its primary key.
                if (Enum is global::System.Linq.IOrderedQueryable<T> && (Enum as global::System.Linq.IQueryable<T>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<T>)) {
                    if (ascending) {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenBy(keySelector);
                    }
                    else {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenByDescending(keySelector);
                    }
                }
                else {
                    if (Enum is global::System.Linq.IQueryable<T>) {
                        if (ascending) {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderBy(keySelector);
                        }
                        else {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderByDescending(keySelector);
                        }
                    }
                    else {
                        // Under LINQ to Objects the nullable comparer places null before any
                        // number. Ascending sizes {3.5, null, 1} come out as null, 1, 3.5, and
                        // descending gives 3.5, 1, null.
                        if (Enum is global::System.Linq.IOrderedEnumerable<T>) {
                            if (ascending) {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenBy(compiledKey);
                            }
                            else {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenByDescending(compiledKey);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = Enum.OrderBy(compiledKey);
                            }
                            else {
                                Enum = Enum.OrderByDescending(compiledKey);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Reads Size from the caller's source expression instead of the item and records
            /// ParameterExpr for later lambdas. The branch choice matches the first overload.
            /// </summary>
            public override void Append<T >(global::System.Linq.Expressions.ParameterExpression ParameterExpr, global::System.Linq.Expressions.Expression source, ref global::System.Collections.Generic.IEnumerable<T> Enum, bool? ascendingOverride, out AppendResult last, out bool proceed) {
                proceed = true;
                last = this;
                global::System.Boolean ascending = ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
                // Must happen on every call, because another step may have cached a different
                // parameter in the shared context since the last one.
                SortContext.CachedParameter = ParameterExpr;
                global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.Nullable<global::System.Double>>> keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source, "Size"), new global::System.Linq.Expressions.ParameterExpression[] {
                                ParameterExpr}) as global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.Nullable<global::System.Double>>>;
                global::System.Func<T, global::System.Nullable<global::System.Double>> compiledKey = keySelector.Compile();
                if (Enum is global::System.Linq.IOrderedQueryable<T> && (Enum as global::System.Linq.IQueryable<T>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<T>)) {
                    if (ascending) {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenBy(keySelector);
                    }
                    else {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenByDescending(keySelector);
                    }
                }
                else {
                    if (Enum is global::System.Linq.IQueryable<T>) {
                        if (ascending) {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderBy(keySelector);
                        }
                        else {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderByDescending(keySelector);
                        }
                    }
                    else {
                        if (Enum is global::System.Linq.IOrderedEnumerable<T>) {
                            if (ascending) {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenBy(compiledKey);
                            }
                            else {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenByDescending(compiledKey);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = Enum.OrderBy(compiledKey);
                            }
                            else {
                                Enum = Enum.OrderByDescending(compiledKey);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// This list omits AssocWeightSort and includes AppIdFlags with all four flags false.
            /// The rest of the assembly matches the other steps.
            /// </summary>
            protected override void BuildSteps() {
                global::System.Collections.Generic.List<AppendResult> steps;
                AppendResult step;
                steps = new global::System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new ApplicationIdSort<ItemType>(false, false, false, false), 
                            new AppIdFlags<ItemType>(false, false, false, false), 
                            new CmdLineParametersSort<ItemType>(true, false, false, false), 
                            new ChildFlags<ItemType>(true, true, true, false)});
                // Adds the same two steps as in the other lists, under the same FileSystemSyncView
                // condition.
                if (FileSystemSyncView.IsInitialized) {
                    steps.AddRange(new AppendResult[] {
                                new DataProcApplicationRefNode<ItemType>(false, false, false), 
                                new ArchiveSort<ItemType>(false, false, false)});
                }
                if (!this.DisableDefaultSort) {
                    foreach (AppendResult item in steps) {
                        step = item;
                        step.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null) {
                        // Appends only the first SortMarker column, after the base and extra
                        // steps, so it always sorts last among them.
                        foreach (AppendResult column in this.ColumnSource.Columns) {
                            step = column;
                            if (step is SortMarker) {
                                steps.Add(step);
                                break;
                            }
                        }
                    }
                }
                // Example: without FileSystemSyncView initialized and with default sorting
                // disabled, Items holds just the four base steps.
                this.Items = steps.ToArray();
            }
        }
        
        /// <summary>
        /// Sort step keyed on the item's Path2 member as a string. It follows the same pattern as
        /// AssocWeightSort, with a string key in place of a nullable double.
        /// </summary>
        public class CmdLineParametersSort<ItemType> : AppendResult {
            
            public CmdLineParametersSort() {
            }
            
            /// <summary>
            /// Three-flag form; IsRequired keeps its default.
            /// </summary>
            public CmdLineParametersSort(bool isFileAttribute, bool isSet, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// Four-flag form; BuildSteps lists create this step as (true, false, false, false),
            /// which sets only IsFileAttribute.
            /// </summary>
            public CmdLineParametersSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// Creates an instance with default flags; settings from this step are not copied.
            /// </summary>
            public override AppendResult CreateFresh() {
                return new CmdLineParametersSort<ItemType>();
            }
            
            public override string Name {
                get {
                    return "CmdLineParameters";
                }
            }
            
            /// <summary>
            /// Must match the Path2 literal used by both Append overloads below.
            /// </summary>
            public override string Property {
                get {
                    return "Path2";
                }
            }
            
            /// <summary>
            /// Chaining does not use Next: it always returns null and ignores assignments. ApplyTo
            /// follows NextStep instead.
            /// </summary>
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            /// <summary>
            /// Sorts by Path2 in the default direction and then hands the reordered sequence to
            /// NextStep. The recursion stops when a step has no NextStep or proceed comes back
            /// false.
            /// </summary>
            public override void ApplyTo<T >(ref global::System.Collections.Generic.IEnumerable<T> Enum, out bool proceed) {
                AppendResult last;
                this.Append<T >(ref Enum, out last, out proceed);
                if (last.NextStep != null && proceed) {
                    last.NextStep.ApplyTo<T >(ref Enum, out proceed);
                }
            }
            
            public override void Append<T >(ref global::System.Collections.Generic.IEnumerable<T> Enum, out AppendResult last, out bool proceed) {
                this.Append<T >(ref Enum, default(bool?), out last, out proceed);
            }
            
            /// <summary>
            /// Path2 must be a string member reachable from the cached member source, or from the
            /// item when none is cached. Otherwise PropertyOrField throws, or the cast yields null
            /// and Compile throws.
            /// </summary>
            public override void Append<T >(ref global::System.Collections.Generic.IEnumerable<T> Enum, bool? ascendingOverride, out AppendResult last, out bool proceed) {
                proceed = true;
                last = this;
                global::System.Boolean ascending = ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
                global::System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter == null ? global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                global::System.Linq.Expressions.Expression memberSource = SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource;
                global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.String>> keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(memberSource, "Path2"), new global::System.Linq.Expressions.ParameterExpression[] {
                                parameter}) as global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.String>>;
                global::System.Func<T, global::System.String> compiledKey = keySelector.Compile();
                // The key is added as a tie-breaker only when the query already ends in an
                // ordering operator; otherwise Path2 becomes the primary key.
                if (Enum is global::System.Linq.IOrderedQueryable<T> && (Enum as global::System.Linq.IQueryable<T>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<T>)) {
                    if (ascending) {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenBy(keySelector);
                    }
                    else {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenByDescending(keySelector);
                    }
                }
                else {
                    if (Enum is global::System.Linq.IQueryable<T>) {
                        if (ascending) {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderBy(keySelector);
                        }
                        else {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderByDescending(keySelector);
                        }
                    }
                    else {
                        // For in-memory data, null paths sort before any text when ascending and
                        // after all text when descending.
                        if (Enum is global::System.Linq.IOrderedEnumerable<T>) {
                            if (ascending) {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenBy(compiledKey);
                            }
                            else {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenByDescending(compiledKey);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = Enum.OrderBy(compiledKey);
                            }
                            else {
                                Enum = Enum.OrderByDescending(compiledKey);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Takes the caller's parameter and source expression and reads Path2 off source. It
            /// updates the shared cached parameter before building the key.
            /// </summary>
            public override void Append<T >(global::System.Linq.Expressions.ParameterExpression ParameterExpr, global::System.Linq.Expressions.Expression source, ref global::System.Collections.Generic.IEnumerable<T> Enum, bool? ascendingOverride, out AppendResult last, out bool proceed) {
                proceed = true;
                last = this;
                global::System.Boolean ascending = ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
                // Later calls of the cached-path overload build their lambdas over this parameter,
                // so source and those later bodies must all use it.
                SortContext.CachedParameter = ParameterExpr;
                global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.String>> keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source, "Path2"), new global::System.Linq.Expressions.ParameterExpression[] {
                                ParameterExpr}) as global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.String>>;
                global::System.Func<T, global::System.String> compiledKey = keySelector.Compile();
                if (Enum is global::System.Linq.IOrderedQueryable<T> && (Enum as global::System.Linq.IQueryable<T>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<T>)) {
                    if (ascending) {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenBy(keySelector);
                    }
                    else {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenByDescending(keySelector);
                    }
                }
                else {
                    if (Enum is global::System.Linq.IQueryable<T>) {
                        if (ascending) {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderBy(keySelector);
                        }
                        else {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderByDescending(keySelector);
                        }
                    }
                    else {
                        if (Enum is global::System.Linq.IOrderedEnumerable<T>) {
                            if (ascending) {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenBy(compiledKey);
                            }
                            else {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenByDescending(compiledKey);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = Enum.OrderBy(compiledKey);
                            }
                            else {
                                Enum = Enum.OrderByDescending(compiledKey);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Builds the base list without CmdLineParametersSort itself. AssocWeightSort keeps its
            /// (true, true, false, false) flags here too.
            /// </summary>
            protected override void BuildSteps() {
                global::System.Collections.Generic.List<AppendResult> steps;
                AppendResult step;
                steps = new global::System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                            new ApplicationIdSort<ItemType>(false, false, false, false), 
                            new AppIdFlags<ItemType>(false, false, false, false), 
                            new AssocWeightSort<ItemType>(true, true, false, false), 
                            new ChildFlags<ItemType>(true, true, true, false)});
                // The two extra steps depend on FileSystemSyncView being initialized at the time
                // BuildSteps runs.
                if (FileSystemSyncView.IsInitialized) {
                    steps.AddRange(new AppendResult[] {
                                new DataProcApplicationRefNode<ItemType>(false, false, false), 
                                new ArchiveSort<ItemType>(false, false, false)});
                }
                // With default sorting enabled, the fresh steps get DisableDefaultSort cleared and
                // the first SortMarker column is appended; with it disabled, neither happens.
                if (!this.DisableDefaultSort) {
                    foreach (AppendResult item in steps) {
                        step = item;
                        step.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null) {
                        // Stops at the first SortMarker column in ColumnSource.Columns, so later
                        // marker columns are never added.
                        foreach (AppendResult column in this.ColumnSource.Columns) {
                            step = column;
                            if (step is SortMarker) {
                                steps.Add(step);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced with a new array, so a step list built earlier is not reused.
                this.Items = steps.ToArray();
            }
        }
        
        public partial class ChildFlags<ItemType> : AppendResult {
            
            /// <summary>
            /// Leaves every flag at its default; CreateFresh uses this constructor.
            /// </summary>
            public ChildFlags() {
            }
            
            /// <summary>
            /// Three-flag form; IsRequired is not set.
            /// </summary>
            public ChildFlags(bool isFileAttribute, bool isSet, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// Other steps build this as (true, true, true, false), making it the only base step
            /// with IsRequired set.
            /// </summary>
            public ChildFlags(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// Returns an instance with default flags, so IsRequired and the other flags of this
            /// step are not copied.
            /// </summary>
            public override AppendResult CreateFresh() {
                return new ChildFlags<ItemType>();
            }
            
            /// <summary>
            /// Name is only an identifier string; the sort key comes from the member named by
            /// Property.
            /// </summary>
            public override string Name {
                get {
                    return "RunAsAdmin";
                }
            }
            
            /// <summary>
            /// Must equal the IsSelected literal in both Append overloads.
            /// </summary>
            public override string Property {
                get {
                    return "IsSelected";
                }
            }
            
            /// <summary>
            /// The getter always returns null and the setter does nothing, so NextStep is the link
            /// ApplyTo follows.
            /// </summary>
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }
            
            /// <summary>
            /// Orders by IsSelected in the default direction, then passes the sequence to NextStep
            /// while proceed is true.
            /// </summary>
            public override void ApplyTo<T >(ref global::System.Collections.Generic.IEnumerable<T> Enum, out bool proceed) {
                AppendResult last;
                this.Append<T >(ref Enum, out last, out proceed);
                if (last.NextStep != null && proceed) {
                    last.NextStep.ApplyTo<T >(ref Enum, out proceed);
                }
            }
            
            public override void Append<T >(ref global::System.Collections.Generic.IEnumerable<T> Enum, out AppendResult last, out bool proceed) {
                this.Append<T >(ref Enum, default(bool?), out last, out proceed);
            }
            
            /// <summary>
            /// Reads IsSelected as bool?, so the member must be declared exactly as bool?; a plain
            /// bool would make the cast yield null and Compile throw.
            /// </summary>
            public override void Append<T >(ref global::System.Collections.Generic.IEnumerable<T> Enum, bool? ascendingOverride, out AppendResult last, out bool proceed) {
                proceed = true;
                last = this;
                global::System.Boolean ascending = ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
                global::System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter == null ? global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                global::System.Linq.Expressions.Expression memberSource = SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource;
                global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.Nullable<global::System.Boolean>>> keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(memberSource, "IsSelected"), new global::System.Linq.Expressions.ParameterExpression[] {
                                parameter}) as global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.Nullable<global::System.Boolean>>>;
                global::System.Func<T, global::System.Nullable<global::System.Boolean>> compiledKey = keySelector.Compile();
                if (Enum is global::System.Linq.IOrderedQueryable<T> && (Enum as global::System.Linq.IQueryable<T>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<T>)) {
                    if (ascending) {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenBy(keySelector);
                    }
                    else {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenByDescending(keySelector);
                    }
                }
                else {
                    if (Enum is global::System.Linq.IQueryable<T>) {
                        if (ascending) {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderBy(keySelector);
                        }
                        else {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderByDescending(keySelector);
                        }
                    }
                    else {
                        // The in-memory nullable comparer ranks null below false and false below
                        // true. Ascending {true, null, false} gives null, false, true, and
                        // descending gives true, false, null.
                        if (Enum is global::System.Linq.IOrderedEnumerable<T>) {
                            if (ascending) {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenBy(compiledKey);
                            }
                            else {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenByDescending(compiledKey);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = Enum.OrderBy(compiledKey);
                            }
                            else {
                                Enum = Enum.OrderByDescending(compiledKey);
                            }
                        }
                    }
                }
            }
            
            /// <summary>
            /// Reads IsSelected from the caller's source expression, records ParameterExpr for
            /// later steps, then picks ThenBy or OrderBy exactly as the other overload does.
            /// </summary>
            public override void Append<T >(global::System.Linq.Expressions.ParameterExpression ParameterExpr, global::System.Linq.Expressions.Expression source, ref global::System.Collections.Generic.IEnumerable<T> Enum, bool? ascendingOverride, out AppendResult last, out bool proceed) {
                proceed = true;
                last = this;
                global::System.Boolean ascending = ascendingOverride.HasValue ? ascendingOverride.Value : this.DefaultAscending;
                // Recorded before the lambda is built, so later lambdas that use the cached path
                // share this parameter with source.
                SortContext.CachedParameter = ParameterExpr;
                global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.Nullable<global::System.Boolean>>> keySelector = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source, "IsSelected"), new global::System.Linq.Expressions.ParameterExpression[] {
                                ParameterExpr}) as global::System.Linq.Expressions.Expression<global::System.Func<T, global::System.Nullable<global::System.Boolean>>>;
                global::System.Func<T, global::System.Nullable<global::System.Boolean>> compiledKey = keySelector.Compile();
                // An ordered query gets IsSelected as a secondary key; any other query or sequence
                // is re-sorted with IsSelected as its primary key.
                if (Enum is global::System.Linq.IOrderedQueryable<T> && (Enum as global::System.Linq.IQueryable<T>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<T>)) {
                    if (ascending) {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenBy(keySelector);
                    }
                    else {
                        Enum = ((global::System.Linq.IOrderedQueryable<T>)(Enum)).ThenByDescending(keySelector);
                    }
                }
                else {
                    if (Enum is global::System.Linq.IQueryable<T>) {
                        if (ascending) {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderBy(keySelector);
                        }
                        else {
                            Enum = ((global::System.Linq.IQueryable<T>)(Enum)).OrderByDescending(keySelector);
                        }
                    }
                    else {
                        if (Enum is global::System.Linq.IOrderedEnumerable<T>) {
                            if (ascending) {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenBy(compiledKey);
                            }
                            else {
                                Enum = ((global::System.Linq.IOrderedEnumerable<T>)(Enum)).ThenByDescending(compiledKey);
                            }
                        }
                        else {
                            if (ascending) {
                                Enum = Enum.OrderBy(compiledKey);
                            }
                            else {
                                Enum = Enum.OrderByDescending(compiledKey);
                            }
                        }
                    }
                }
            }
        }
    }
}
