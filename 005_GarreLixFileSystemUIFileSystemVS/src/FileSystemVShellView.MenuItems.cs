/*
 * Builds sorted and filtered sequences of file entries and supplies criterion items that add sort
 * keys to them. Each QueryFiles call starts from Source, passes the sequence by ref through a
 * chain of AppendResult sorters via Append and ApplyChain, and then narrows it with a filter from
 * BuildFilter, merged with FilterExpression when one is set. Each step reports failure through its
 * succeeded out parameter, and QueryFiles then returns null at once. Sort and filter steps use
 * expression trees when the sequence is IQueryable, so a LINQ provider can translate them, and
 * compiled delegates otherwise. BasicMenuItem writes the parameter it last received into
 * SourceTemplate.CachedParameter, and a later call without a parameter reuses it.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Windows;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Expression = System.Linq.Expressions.Expression;
    using System.Data.Linq;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using GarreLix.FileSystem.UI;
    using GarreLix.FileSystem.UI.FileSystemVShellDB;

    public partial class FileSystemVShellView : DependencyObject, IPagedDocument {

        public partial class FilteredQuery<ItemType> : FileSystemVShellView.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {

            /// <summary>
            /// Works in four stages: sort by FilesDataVersion, apply the successor chain, append a
            /// sorter for each named criterion, then filter. The result is lazy, so nothing runs
            /// until it is enumerated. On any failed stage it returns null with succeeded false.
            /// </summary>
            public override IEnumerable<ItemType> QueryFiles(IFileEntry entry, out bool succeeded) {

                // The queryable check keeps a database-backed Source as an expression tree, so the
                // ordering is translated by its provider rather than run in memory. The direction
                // comes only from QueryContext.SortAscending; for example, false gives a
                // descending FilesDataVersion order in both branches.
                IEnumerable<ItemType> e = QueryContext.SortAscending
                    ? (Source is IQueryable<ItemType>
                        ? (from d in (Source as IQueryable<ItemType>) orderby ((IFileEntry)(d as FileEntry12)).FilesDataVersion ascending select d) as IEnumerable<ItemType>
                        : from d in Source orderby ((IFileEntry)(d as FileEntry12)).FilesDataVersion ascending select d)
                    : (Source is System.Linq.IQueryable<ItemType>
                        ? (from d in (Source as System.Linq.IQueryable<ItemType>) orderby ((IFileEntry)(d as FileEntry12)).FilesDataVersion descending select d) as IEnumerable<ItemType>
                        : from d in Source orderby ((IFileEntry)(d as FileEntry12)).FilesDataVersion descending select d);

                // The successor's sorters run after the FilesDataVersion ordering, so their keys
                // refine it as secondary keys and do not replace it.
                if(QueryContext.Successor != null) {
                    QueryContext.Successor.Sorter.ApplyChain<ItemType>(ref e, out succeeded);
                    if(!succeeded) return null;
                }

                AppendResult appendResult;

                // Only criteria whose Name appears in FileNames take part, in the order of
                // QueryContext.Criteria rather than the order of FileNames. A name listed twice
                // still matches each criterion once, because the loop walks Criteria.
                if(FileNames != null && FileNames.Length > 0)
                    foreach(FileNode d in QueryContext.Criteria.Where(n => FileNames.Contains(n.Name))) {

                        // A criterion is skipped if it is disabled or if the source it sorts from
                        // is disabled.
                        if(d.IsDisabled || (d.SortSource != null && d.SortSource.IsDisabled)) continue;
                        bool dt = false;
                        // Criteria that share a name with a preset node are skipped. This keeps a
                        // key that the presets already supply from being appended a second time.
                        foreach(FileNode preset in QueryContext.PresetNodes) {
                            if(preset.Name == d.Name) {
                                dt = true;
                                break;
                            }
                        }
                        if(dt) continue;

                        // Each Append call gets the sequence from the previous one, so key order
                        // follows loop order. The appendResult out value is not used here.
                        d.Sorter.Append<ItemType>(ref e, QueryContext.SortAscending, out appendResult, out succeeded);

                        if(!succeeded) return null;

                    }

                Expression<Func<ItemType, bool>> x = null;
                Func<ItemType, bool> cs = null;
                Func<ItemType, bool> combined = null;
                // The filter lambda must use the same ParameterExpression as FilterExpression,
                // because the two bodies are merged with AndAlso below and a different parameter
                // object would leave the merged body unbound. With no FilterExpression, one
                // parameter is created the first time and cached in DefaultParameter for later
                // calls.
                ParameterExpression cq = FilterExpression == null
                    ? (DefaultParameter == null ? DefaultParameter = Expression.Parameter(typeof(ItemType), "d") : DefaultParameter)
                    : FilterExpression.Parameters[0];
                // The names in FileNames are passed on, so the filter covers the same criteria
                // that were used for sorting. The code below uses x for queryable sequences and cs
                // for in-memory ones.
                BuildFilter(entry, FileNames, cq, out x, out cs, out succeeded);

                if(!succeeded) return null;

                // There are four cases. If both x and FilterExpression are null, no filter is
                // applied. If only x is set, x and cs are used as they are. If only
                // FilterExpression is set, it replaces them. If both are set, the bodies are
                // merged with AndAlso.
                if(FilterExpression != null) {
                    if(x != null) {
                        // For example, with x as d => A(d) and FilterExpression as d => B(d), this
                        // gives d => A(d) && B(d), and combined does the same for delegates.
                        BinaryExpression da = Expression.AndAlso(x.Body, FilterExpression.Body);
                        x = Expression.Lambda<Func<ItemType, bool>>(da, new ParameterExpression[] { cq });
                        combined = d => cs(d) && CompiledFilter(d);
                    }
                    else {
                        x = FilterExpression;
                        cs = CompiledFilter;
                    }
                }

                // A queryable sequence gets the expression so that the filter can be translated.
                // Otherwise the delegate is used, and combined is preferred because it holds both
                // conditions when both exist.
                if(x != null) {
                    if(e is System.Linq.IQueryable<ItemType>)
                        e = (e as System.Linq.IQueryable<ItemType>).Where(x);
                    else e = e.Where(combined ?? cs);
                }

                // Nothing has run yet; the sorts and filters execute when the caller enumerates e.
                return e;

            }

        }

        /// <summary>
        /// Sorts and filters Source by an explicit array of selected FileNode items rather than by
        /// criteria matched through FileNames.
        /// </summary>
        public class FileSelectionQuery<ItemType> : FileSystemVShellView.FileQueryBase<ItemType>
            where ItemType : IFileEntry {

            /// <summary>
            /// Returns a fixed string that does not depend on the selection.
            /// </summary>
            public override string Label {
                get {
                    return "__1040545276";
                }
            }

            /// <summary>
            /// Supplies both the sorters appended and the names passed to BuildFilter. A null or
            /// empty array adds neither.
            /// </summary>
            protected FileNode[] SelectedFiles = null;

            public FileSelectionQuery(FileNode[] selectedFiles) {
                this.SelectedFiles = selectedFiles;
            }

            /// <summary>
            /// Passes the same SelectedFiles array reference and copies ParameterExpr, so changes
            /// to the array's elements are seen by both queries.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileSelectionQuery<ItemType>(this.SelectedFiles) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Follows the same steps as FilteredQuery.QueryFiles, except that sorting starts from
            /// QueryContext.Sorter and its successor chain rather than from a FilesDataVersion
            /// ordering.
            /// </summary>
            public override IEnumerable<ItemType> QueryFiles(IFileEntry entry, out bool succeeded) {
                // Either branch yields an unordered projection of Source, so the sort direction
                // takes effect only through the Append calls below.
                IEnumerable<ItemType> e = QueryContext.SortAscending
                    ? (Source is IQueryable<ItemType>
                        ? (from d in (Source as IQueryable<ItemType>) select d) as IEnumerable<ItemType>
                        : from d in Source select d)
                    : (Source is IQueryable<ItemType>
                        ? (from d in (Source as IQueryable<ItemType>) select d) as IEnumerable<ItemType>
                        : from d in Source select d);

                AppendResult appendResult;

                // This is the first ordering applied, so it becomes the primary sort key and every
                // later Append becomes a secondary key.
                QueryContext.Sorter.Append<ItemType>(ref e, QueryContext.SortAscending, out appendResult, out succeeded);

                if(!succeeded) return null;

                // The successor comes from the Append result rather than from QueryContext, so the
                // chain continues from whichever item the sorter returned.
                if(appendResult != null && appendResult.Successor != null) {
                    appendResult.Successor.ApplyChain<ItemType>(ref e, out succeeded);
                    if(!succeeded) return null;
                }

                // Selected files add their sorters in array order, after the context sorter and
                // its chain.
                if(SelectedFiles != null && SelectedFiles.Length > 0)
                    foreach(FileNode d in SelectedFiles) {

                        d.Sorter.Append<ItemType>(ref e, QueryContext.SortAscending, out appendResult, out succeeded);

                        if(!succeeded) return null;
                    }

                Expression<Func<ItemType, bool>> x = null;
                Func<ItemType, bool> cs = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression cq = FilterExpression == null
                    ? (DefaultParameter == null ? DefaultParameter = Expression.Parameter(typeof(ItemType), "d") : DefaultParameter)
                    : FilterExpression.Parameters[0];
                // Like the loop above, a null SelectedFiles adds no names.
                List<string> cy = new List<string>();
                if(SelectedFiles != null) foreach(var d in SelectedFiles) cy.Add(d.Name);

                // The names collected from SelectedFiles take the place of FileNames. With no
                // selection an empty array is passed rather than null.
                BuildFilter(entry, cy.ToArray(), cq, out x, out cs, out succeeded);

                if(!succeeded) return null;

                // Merges with FilterExpression in the same four cases as FilteredQuery: neither, x
                // only, FilterExpression only, or both joined with AndAlso.
                if(FilterExpression != null) {
                    if(x != null) {
                        BinaryExpression da = Expression.AndAlso(x.Body, FilterExpression.Body);
                        x = Expression.Lambda<Func<ItemType, bool>>(da, new ParameterExpression[] { cq });
                        combined = d => cs(d) && CompiledFilter(d);
                    }
                    else {
                        x = FilterExpression;
                        cs = CompiledFilter;
                    }
                }

                // A queryable sequence keeps the expression form; an in-memory one uses the
                // delegate.
                if(x != null) {
                    if(e is System.Linq.IQueryable<ItemType>)
                        e = (e as System.Linq.IQueryable<ItemType>).Where(x);
                    else e = e.Where(combined ?? cs);
                }

                // The sequence is still lazy, as in FilteredQuery.
                return e;
            }

        }

        public partial class BasicMenuItem<ItemType> : AppendResult {

            public BasicMenuItem() {
            }

            /// <summary>
            /// This three-flag form leaves IsRequired at its default value.
            /// </summary>
            public BasicMenuItem(bool isFileAttribute, bool isSet, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public BasicMenuItem(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a fresh instance made with the parameterless constructor, so the flag values
            /// set by the other constructors are not carried over.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new BasicMenuItem<ItemType>();
            }

            #region Methods

            /// <summary>
            /// A fixed name and property identify this item, and Append sorts by a member with the
            /// same literal name as Property.
            /// </summary>
            public override string Name {
                get {
                    return "FileID";
                }
            }

            public override string Property {
                get {
                    return "__390303800";
                }
            }

            /// <summary>
            /// Next always reads null and ignores any value assigned, so linking to the next item
            /// has to go through Successor.
            /// </summary>
            public override AppendResult Next {
                get {
                    return null;
                }
                set {
                }
            }

            /// <summary>
            /// Appends this item's key using DefaultAscending, then follows Successor recursively,
            /// stopping at the first failure. Because Append always sets result to this, the
            /// successor read is this item's own.
            /// </summary>
            public override void ApplyChain<TItem>(ref IEnumerable<TItem> Enum, out bool succeeded) {

                AppendResult result;
                this.Append<TItem>(ref Enum, out result, out succeeded);

                // The check on succeeded stops the chain as soon as one link reports failure.
                if(result.Successor != null && succeeded)
                    result.Successor.ApplyChain<TItem>(ref Enum, out succeeded);

            }

            /// <summary>
            /// A null direction tells the next overload to use DefaultAscending.
            /// </summary>
            public override void Append<TItem>
                (ref IEnumerable<TItem> Enum, out AppendResult result, out bool succeeded) {

                this.Append<TItem>(ref Enum, null, out result, out succeeded);
            }

            /// <summary>
            /// Adds one sort key over the member with the fixed name, choosing ThenBy when an
            /// ordering is already in place and OrderBy otherwise. It always reports success and
            /// returns itself.
            /// </summary>
            public override void Append<TItem>
                (ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = this;
                // For example, ascending of null with DefaultAscending true sorts ascending, while
                // an explicit false always sorts descending.
                bool isAscending = ascending.HasValue
                    ? ascending.Value
                    : DefaultAscending;

                // Reuses the parameter cached by the explicit-parameter overload when one exists,
                // so the key lambda lines up with expressions built earlier on that parameter.
                ParameterExpression parameter = SourceTemplate.CachedParameter == null
                    ? Expression.Parameter(typeof(ItemType), "d")
                    : SourceTemplate.CachedParameter;
                // The cast succeeds only if ItemType is the same as TItem and the member is of
                // type string, because Expression.Lambda infers the delegate type from the
                // parameter and the body.
                Expression<Func<TItem, string>> keySelector = (SourceTemplate.CachedMemberSource == null
                ? Expression.Lambda(Expression.PropertyOrField(parameter, "__390303800"), new ParameterExpression[] { parameter })
                : Expression.Lambda(Expression.PropertyOrField(SourceTemplate.CachedMemberSource, "__390303800"), new ParameterExpression[] { parameter })) as Expression<Func<TItem, string>>;
                // Compiled once per call for the in-memory branches. The queryable branches take
                // the expression tree itself.
                Func<TItem, string> compiledKeySelector = keySelector.Compile();

                // Some queryables implement IOrderedQueryable without having an ordering call at
                // the root of their expression. Checking the expression's type means ThenBy is
                // used only after a real OrderBy or ThenBy. Any other queryable starts a new
                // ordering with OrderBy.
                if(Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
                    if(isAscending)
                        Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(keySelector);
                    else Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(keySelector);

                else if(Enum is IQueryable<TItem>)
                    if(isAscending)
                        Enum = (Enum as IQueryable<TItem>).OrderBy(keySelector);
                    else Enum = (Enum as IQueryable<TItem>).OrderByDescending(keySelector);

                else if(Enum is IOrderedEnumerable<TItem>)
                    if(isAscending)
                        Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(compiledKeySelector);
                    else Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(compiledKeySelector);

                else if(isAscending)
                        Enum = Enum.OrderBy(compiledKeySelector);
                    else Enum = Enum.OrderByDescending(compiledKeySelector);
            }

            /// <summary>
            /// Like the overload above, but the caller supplies the parameter and the expression
            /// the member is read from. This allows the key to be taken from a nested object rather
            /// than from the item itself.
            /// </summary>
            public override void Append<TItem>
                (ParameterExpression parameter, Expression memberSource, ref IEnumerable<TItem> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = this;
                bool isAscending = ascending.HasValue
                    ? ascending.Value
                    : DefaultAscending;

                // Caching the parameter here lets later calls without an explicit parameter build
                // lambdas on the same ParameterExpression.
                SourceTemplate.CachedParameter = parameter;
                // The member is read from memberSource, but the lambda binds parameter, so
                // memberSource has to be built on that same parameter.
                Expression<Func<TItem, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "__390303800"), new ParameterExpression[] { parameter }) as Expression<Func<TItem, string>>;
                Func<TItem, string> compiledKeySelector = keySelector.Compile();

                if(Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
                    if(isAscending)
                        Enum = (Enum as IOrderedQueryable<TItem>).ThenBy(keySelector);
                    else Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending(keySelector);

                else if(Enum is IQueryable<TItem>)
                    if(isAscending)
                        Enum = (Enum as IQueryable<TItem>).OrderBy(keySelector);
                    else Enum = (Enum as IQueryable<TItem>).OrderByDescending(keySelector);

                else if(Enum is IOrderedEnumerable<TItem>)
                    if(isAscending)
                        Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy(compiledKeySelector);
                    else Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending(compiledKeySelector);

                else if(isAscending)
                        Enum = Enum.OrderBy(compiledKeySelector);
                    else Enum = Enum.OrderByDescending(compiledKeySelector);

                return;
            }

            /// <summary>
            /// Collects the child criteria into Items. Every group depends on
            /// FileSystemSyncView.IsInitialized; when it is false, Items ends up holding at most
            /// the group marker borrowed from SortSource.
            /// </summary>
            protected override void BuildCriteria() {

                // The list starts empty; unlike NewMenuEntry, it does not include an item of its
                // own type.
                List<AppendResult> items = new List<AppendResult>(new AppendResult[0]);

                AppendResult item;

                // The additions run in order, so the position of each item in Items follows this
                // listing.
                if(FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                                new NewMenuEntry<ItemType>(true, false, false, true)
                                , new ColumnLayout<ItemType>(true, false, false, true)
                                , new FileMenuEntry<ItemType>(true, false, false, true)
                                , new DateLayout<ItemType>(true, false, false, true)
                                , new TypeLayout<ItemType>(true, true, false, true)
                                , new LengthLayout<ItemType>(true, true, false, false)
                                , new HelpMenuEntry<ItemType>(true, false, false, false)
                                , new PathLayout<ItemType>(true, true, false, false)
                                , new ModeLayout<ItemType>(true, false, false, true)
                            });
                }

                if(FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                                new AttrLayout<ItemType>(true, false, false, false)
                                , new ActionMenuItem<ItemType>(true, false, false, false)
                                , new ComboColumn<ItemType>(true, true, false, false)
                            });
                }

                if(FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                                new ArchiveShellItem<ItemType>(false, false, false, true)
                                , new ContextMenuItem<ItemType>(false, false, false, true)
                                , new CheckedMenuItem<ItemType>(true, false, false, true)

                                , new CompactShellRules<ItemType>(true, true, true, false)
                                , new BitrateLayout<ItemType>(true, false, false, false)
                                , new ChannelLayout<ItemType>(true, true, false, true)

                                , new ExportMenuEntry<ItemType>(false, false, true, false)
                                , new CodecLayout<ItemType>(false, false, true, false)
                                , new ArchiveMenuEntry<ItemType>(false, false, false, false)

                                , new DeferredShellItem<ItemType>(true, true, true, false)
                                , new CompactShellView<ItemType>(true, true, true, false)

                                , new ExtendedColumnLayout<ItemType>(true, true, false, false)
                                , new CompactColumnLayout<ItemType>(true, true, false, false)
                                , new DiscLayout<ItemType>(true, true, false, false)

                                , new ExtendedShellItem<ItemType>(true, true, false, true)
                            });

                }

                // GroupLayout uses the three-flag constructor, so its IsRequired keeps its default
                // value.
                if(FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                            new GroupLayout<ItemType>(false, false, false)
                        });
                }

                // Children have their default sort enabled only when this item's own default sort
                // is enabled. Otherwise their flags are left as they are and no group marker is
                // added.
                if(!DisableDefaultSort) {
                    foreach(AppendResult entry in items) {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }

                    // Only the first GroupMarker found in SortSource.Criteria is appended, and it
                    // goes at the end of the list so that it follows every other child. With no
                    // SortSource, nothing is added.
                    if(SortSource != null)
                        foreach(AppendResult criterion in SortSource.Criteria) {
                            item = criterion;
                            if(item is GroupMarker) {
                                items.Add(item);
                                break;
                            }
                        }
                }

                // Items receives a snapshot array, so later changes to the local list would not
                // reach it.
                Items = items.ToArray();
            }


            #endregion
        }

        /// <summary>
        /// Builds the same set of children as BasicMenuItem, except that a BasicMenuItem takes the
        /// place of the NewMenuEntry entry and comes first.
        /// </summary>
        public class NewMenuEntry<ItemType> : FileListView.TitleCriterion<ItemType> {

            public NewMenuEntry() { }
            public NewMenuEntry(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) {
            }
            public NewMenuEntry(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) {
            }

            public override AppendResult CreateInstance() {
                return new NewMenuEntry<ItemType>();
            }

            #region Methods

            /// <summary>
            /// Applies the same IsInitialized groups and default-sort rules as
            /// BasicMenuItem.BuildCriteria.
            /// </summary>
            protected override void BuildCriteria() {

                // This BasicMenuItem is added whether or not IsInitialized is true, so Items is
                // never empty.
                List<AppendResult> items = new List<AppendResult>(new AppendResult[] {
                                new BasicMenuItem<ItemType>(false, false, false, false)
                            });

                AppendResult item;

                if(FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                                new ColumnLayout<ItemType>(true, false, false, true)
                                , new FileMenuEntry<ItemType>(true, false, false, true)
                                , new DateLayout<ItemType>(true, false, false, true)
                                , new TypeLayout<ItemType>(true, true, false, true)
                                , new LengthLayout<ItemType>(true, true, false, false)
                                , new HelpMenuEntry<ItemType>(true, false, false, false)
                                , new PathLayout<ItemType>(true, true, false, false)
                                , new ModeLayout<ItemType>(true, false, false, true)
                            });
                }

                if(FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                                new AttrLayout<ItemType>(true, false, false, false)
                                , new ActionMenuItem<ItemType>(true, false, false, false)
                                , new ComboColumn<ItemType>(true, true, false, false)
                            });
                }

                if(FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                                new ArchiveShellItem<ItemType>(false, false, false, true)
                                , new ContextMenuItem<ItemType>(false, false, false, true)
                                , new CheckedMenuItem<ItemType>(true, false, false, true)

                                , new CompactShellRules<ItemType>(true, true, true, false)
                                , new BitrateLayout<ItemType>(true, false, false, false)
                                , new ChannelLayout<ItemType>(true, true, false, true)

                                , new ExportMenuEntry<ItemType>(false, false, true, false)
                                , new CodecLayout<ItemType>(false, false, true, false)
                                , new ArchiveMenuEntry<ItemType>(false, false, false, false)

                                , new DeferredShellItem<ItemType>(true, true, true, false)
                                , new CompactShellView<ItemType>(true, true, true, false)

                                , new ExtendedColumnLayout<ItemType>(true, true, false, false)
                                , new CompactColumnLayout<ItemType>(true, true, false, false)
                                , new DiscLayout<ItemType>(true, true, false, false)

                                , new ExtendedShellItem<ItemType>(true, true, false, true)
                            });

                }

                if(FileSystemSyncView.IsInitialized) {
                    items.AddRange(new AppendResult[] {
                            new GroupLayout<ItemType>(false, false, false)
                        });
                }

                // This enables the default sort on every child, including the leading
                // BasicMenuItem, and then borrows the first group marker from SortSource.
                if(!DisableDefaultSort) {
                    foreach(AppendResult entry in items) {
                        item = entry;
                        item.DisableDefaultSort = false;
                    }

                    if(SortSource != null)
                        foreach(AppendResult criterion in SortSource.Criteria) {
                            item = criterion;
                            if(item is GroupMarker) {
                                items.Add(item);
                                break;
                            }
                        }
                }

                // Stores a snapshot of the list as an array.
                Items = items.ToArray();
            }

            #endregion

        }

        public partial class ColumnLayout<ItemType> : FileListView.AlbumCriterion<ItemType> {

            /// <summary>
            /// Adds only constructors and CreateInstance; its sorting behaviour comes entirely from
            /// its base class.
            /// </summary>
            public ColumnLayout() { }
            public ColumnLayout(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) {
            }
            public ColumnLayout(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) {
            }

            /// <summary>
            /// Like the other items, it returns a default instance without copying the constructor
            /// flags.
            /// </summary>
            public override AppendResult CreateInstance() {
                return new ColumnLayout<ItemType>();
            }

        }


    }

}
