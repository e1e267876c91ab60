/*
 * Each nested column class of FileListView10 adds one ordering key to a sequence, using a lambda
 * that reads the member named by its Property string. The Apply methods call the column's Append
 * and then, as long as each step succeeds, the NextStep of the returned column, so several columns
 * chain into one OrderBy followed by ThenBy calls. Append passes the expression tree when the
 * sequence is an IQueryable and the compiled delegate otherwise. SortContext holds a shared
 * parameter: the overload that takes a parameter stores it, and the simpler overload reuses it.
 * InitializeSteps fills Items with the columns that may follow the current one.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Xml.Serialization;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data.Linq.SqlClient;
    using System.Data.Linq.Provider;
    using System.Collections.Generic;
    using System.Collections;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Linq.Expressions;
    using Expression = System.Linq.Expressions.Expression;
    
    
    /// <summary>
    /// <para>Vista de lista de archivos.</para>
    /// </summary>
    public partial class FileListView10 : DependencyObject, IPagedDocument {
    
        /// <summary>Columna de ordenación por un valor lógico opcional de la entidad.</summary>
        public partial class SortChain<ItemType> : AppendResult {
            
            /// <summary>Añade la ordenación de esta columna a la secuencia.</summary>
            /// <typeparam name="IT">Tipo de los elementos de la secuencia.</typeparam>
            /// <param name="Enum">Secuencia a ordenar.</param>
            /// <param name="ascending">Orden ascendente; si no tiene valor se usa el orden por defecto.</param>
            /// <param name="result">Columna que ha realizado la operación.</param>
            /// <param name="succeeded">Indica si la operación tuvo éxito.</param>
            public override void Append<IT>(ref IEnumerable<IT> Enum, Nullable<bool> ascending, out AppendResult result, out bool succeeded) {
                // The lambda reads the member "__945901087" typed Nullable<bool>, so that member
                // must have exactly this type and ItemType must equal IT; otherwise the as cast
                // below yields null and Compile throws.
                Expression<Func<IT, Nullable<Boolean>>> b;
                // Reuses the parameter cached in SortContext so lambdas from different columns
                // share one ParameterExpression; with nothing cached, a new parameter named d of
                // type ItemType is made.
                ParameterExpression parameter = SortContext.CachedParameter == null ?
                    Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                // Both outputs are fixed: every call reports success and names this column as the
                // one that acted, so a caller continues with this column's NextStep.
                succeeded = true; 
                result = this;
                // A null ascending falls back to DefaultAscending; for example ascending = null
                // with DefaultAscending = true gives oA = true and an ascending key.
                var oA = (ascending.HasValue) ? ascending.Value : DefaultAscending;
                // With a cached member source, the property is read from that expression while the
                // lambda still binds parameter, so that source must be built on the same parameter
                // for Compile to succeed.
                b = (SortContext.CachedMemberSource == null) ?
                     (Expression.Lambda(Expression.PropertyOrField(parameter, "__945901087")
                            , new ParameterExpression[] { parameter }) as Expression<Func<IT, Nullable<Boolean>>>) :
                     (Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__945901087")
                            , new ParameterExpression[] { parameter }) as Expression<Func<IT, Nullable<Boolean>>>);
                // The delegate is used only by the two in-memory branches; the queryable branches
                // pass the expression tree so the query provider can translate it.
                var b_ = b.Compile();
                // Testing the expression's static type, not just the interface, tells whether the
                // query's last operator was an ordering, because a query object can implement
                // IOrderedQueryable without being ordered. For example, after source.OrderBy(x =>
                // x.Name), Expression.Type is IOrderedQueryable<IT>, so this column becomes a
                // secondary key after Name.
                if (Enum is IOrderedQueryable<IT> && (Enum as IQueryable<IT>).Expression.Type == typeof(IOrderedQueryable<IT>)) {
                    if (oA) Enum = (Enum as IOrderedQueryable<IT>).ThenBy(b);
                    else Enum = (Enum as IOrderedQueryable<IT>).ThenByDescending(b);
                }
                else if (Enum is IQueryable<IT>) {
                    // An unordered query gets this column as its primary key; where null values
                    // land is up to the query provider.
                    if (oA) Enum = (Enum as IQueryable<IT>).OrderBy(b);
                    else Enum = (Enum as IQueryable<IT>).OrderByDescending(b);
                }
                else if (Enum is IOrderedEnumerable<IT>) {
                    // An in-memory sequence that is already ordered is refined with ThenBy, so
                    // earlier columns keep priority.
                    if (oA) Enum = (Enum as IOrderedEnumerable<IT>).ThenBy(b_);
                    else Enum = (Enum as IOrderedEnumerable<IT>).ThenByDescending(b_);
                } else {
                    // The default comparer for bool? puts null first: true, null, false sorted
                    // ascending give null, false, true, and descending gives true, false, null.
                    // The result is an IOrderedEnumerable, so a following column takes the ThenBy
                    // branch.
                    if (oA) Enum = Enum.OrderBy(b_);
                    else Enum = Enum.OrderByDescending(b_);
                }
            }

            /// <summary>Añade la ordenación de esta columna a la secuencia, a partir de una expresión de origen.</summary>
            /// <typeparam name="IT">Tipo de los elementos de la secuencia.</typeparam>
            /// <param name="parameter">Parámetro de la expresión lambda.</param>
            /// <param name="source">Expresión que contiene la propiedad a ordenar.</param>
            /// <param name="Enum">Secuencia a ordenar.</param>
            /// <param name="ascending">Orden ascendente; si no tiene valor se usa el orden por defecto.</param>
            /// <param name="result">Columna que ha realizado la operación.</param>
            /// <param name="succeeded">Indica si la operación tuvo éxito.</param>
            public override void Append<IT>(ParameterExpression parameter, Expression source, ref IEnumerable<IT> Enum, Nullable<bool> ascending, out AppendResult result, out bool succeeded) {
                // Same member and types as the overload above, but the member is read from the
                // supplied source and the lambda binds the supplied parameter, so source must be
                // built on that parameter.
                Expression<Func<IT, Nullable<Boolean>>> oB;
                succeeded = true;
                result = this;
                var oA = (ascending.HasValue) ? ascending.Value : DefaultAscending;
                // Caching the parameter lets later calls to the overload without one build lambdas
                // on it; in SortChain this is the only write to SortContext.CachedParameter.
                SortContext.CachedParameter = parameter;
                oB = Expression.Lambda(Expression.PropertyOrField(source, "__945901087")
                            , new ParameterExpression[] { parameter }) as Expression<Func<IT, Nullable<Boolean>>>;
                var oC = oB.Compile();
                // Same four-way choice as the other overload: ordered query, other query, ordered
                // in-memory sequence, plain sequence.
                if (Enum is IOrderedQueryable<IT> && (Enum as IQueryable<IT>).Expression.Type == typeof(IOrderedQueryable<IT>)) {
                    if (oA) Enum = (Enum as IOrderedQueryable<IT>).ThenBy(oB);
                    else Enum = (Enum as IOrderedQueryable<IT>).ThenByDescending(oB);
                }
                else if (Enum is IQueryable<IT>) {
                    if (oA) Enum = (Enum as IQueryable<IT>).OrderBy(oB);
                    else Enum = (Enum as IQueryable<IT>).OrderByDescending(oB);
                }
                else if (Enum is IOrderedEnumerable<IT>) {
                    if (oA) Enum = (Enum as IOrderedEnumerable<IT>).ThenBy(oC);
                    else Enum = (Enum as IOrderedEnumerable<IT>).ThenByDescending(oC);
                } else {
                    if (oA) Enum = Enum.OrderBy(oC);
                    else Enum = Enum.OrderByDescending(oC);
                }
            }

            /// <summary>Construye la lista de columnas que pueden seguir a esta en la ordenación.</summary>
            protected override void InitializeSteps() {
                // The sixteen candidate columns that may follow this one; SortChain itself is left
                // out. Constructor arguments follow the order isFileAttribute, isSet, isRequired,
                // isNegated.
                var oA = new List<AppendResult>(
                    new AppendResult[] { 
                        new BasicFilter<ItemType>(false, false, false, false)
                        , new DateSort<ItemType>(false, false, false, true)
                        , new HiddenFilter<ItemType>(false, false, false, true), new FolderFilter<ItemType>(true, false, false, true)
                        , new ExtensionSort<ItemType>(true, true, true, false)
                        , new ArchiveFilter2<ItemType>(true, false, false, false)
                        , new CreateTimeSort<ItemType>(true, true, false, true)
                        , new FileExistsFilter<ItemType>(false, false, true, false)
                        , new CreatedSort<ItemType>(false, false, true, false)
                        , new AccessedSort<ItemType>(false, false, false, false)
                        , new AttributeSort<ItemType>(true, true, true, false)
                        , new EncryptedSort<ItemType>(true, true, true, false), new DateSortRule<ItemType>(true, true, false, false)
                        , new CompressedFilter<ItemType>(true, true, false, false), new ChecksumSort<ItemType>(true, true, false, false)
                        , new LastWriteRule<ItemType>(true, true, false, true)
                     });
                // ArchiveSort is added after the fixed entries, using the three-argument
                // constructor, so IsRequired is not set here.
                if (FileSystemSyncView.IsEnabled) {
                    oA.AddRange(new AppendResult[] { new ArchiveSort<ItemType>(false, false, false) });
                }
                // Only when this column keeps default sorting do all followers get
                // DisableDefaultSort cleared and a group marker appended; otherwise they keep the
                // value they were constructed with.
                if (!DisableDefaultSort) {
                    foreach (var _iPQ in oA) { _iPQ.DisableDefaultSort = false; }
                    if (ColumnSource != null) { 
                        // Only the first GroupMarker found in ColumnSource.Columns is added, and
                        // the break stops the search; a null ColumnSource adds none. The same
                        // instance is added, not a new one.
                        foreach (AppendResult _iPQ in ColumnSource.Columns) {
                            if (_iPQ is GroupMarker) { 
                                oA.Add(_iPQ);
                                break;
                            }
                        }
                    }
                }
                // Items holds the sixteen fixed columns, then ArchiveSort when enabled, then at
                // most one GroupMarker last: between 16 and 18 entries.
                Items = oA.ToArray();
            }
        }

        /// <summary>Columna de ordenación por el tipo MIME.</summary>
        public class ArchiveFilter2<ItemType> : AppendResult {

            /// <summary>
            /// Leaves all four flags unset; Clone relies on this constructor.
            /// </summary>
            public ArchiveFilter2() {
            }

            /// <summary>
            /// Sets every flag except IsRequired.
            /// </summary>
            public ArchiveFilter2(bool isFileAttribute, bool isSet, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public ArchiveFilter2(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// The clone comes from the parameterless constructor, so flags set on this instance
            /// are not given to it.
            /// </summary>
            public override AppendResult Clone() {
                return new ArchiveFilter2<ItemType>();
            }

            /// <summary>
            /// Name is a display key; the sort lambdas use the different string returned by
            /// Property.
            /// </summary>
            public override string Name {
                get { return "MimeType"; }
            }

            public override string Property {
                get { return "_1826570197"; }
            }

            /// <summary>
            /// Next is always null and ignores assignments; chaining goes through NextStep in
            /// Apply.
            /// </summary>
            public override AppendResult Next {
                get { return null; }
                set { }
            }

            /// <summary>Aplica esta columna y, si tiene éxito, la siguiente de la cadena.</summary>
            public override void Apply<IT>(ref IEnumerable<IT> Enum, out bool succeeded) {
                AppendResult result;
                // No direction is passed, so DefaultAscending decides the order.
                this.Append<IT>(ref Enum, out result, out succeeded);
                // The chain continues only after a success, and succeeded ends as the value from
                // the last step run. Each further step adds one nested call.
                if (result.NextStep != null && succeeded) result.NextStep.Apply<IT>(ref Enum, out succeeded);
            }

            public override void Append<IT>(ref IEnumerable<IT> Enum, out AppendResult result, out bool succeeded) {
                // Passing null for ascending defers to DefaultAscending in the overload below.
                this.Append<IT>(ref Enum, null, out result, out succeeded);
            }

            public override void Append<IT>(ref IEnumerable<IT> Enum, Nullable<bool> ascending, out AppendResult result, out bool succeeded) {
                // As in SortChain, but the member "_1826570197" must be of type string for the as
                // cast to give a non-null lambda.
                Expression<Func<IT, string>> b;
                // Shares the parameter cached in SortContext, or creates one named d of type
                // ItemType.
                ParameterExpression parameter = SortContext.CachedParameter == null ?
                    Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                succeeded = true;
                result = this;
                var oA = (ascending.HasValue) ? ascending.Value : DefaultAscending;
                // A cached member source changes only where the property is read from; the lambda
                // still binds parameter.
                b = (SortContext.CachedMemberSource == null) ?
                     (Expression.Lambda(Expression.PropertyOrField(parameter, "_1826570197")
                            , new ParameterExpression[] { parameter }) as Expression<Func<IT, string>>) :
                     (Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_1826570197")
                            , new ParameterExpression[] { parameter }) as Expression<Func<IT, string>>);
                var b_ = b.Compile();
                // Only a query whose last operator produced an ordered type gets ThenBy; other
                // queries start a new ordering.
                if (Enum is IOrderedQueryable<IT> && (Enum as IQueryable<IT>).Expression.Type == typeof(IOrderedQueryable<IT>)) {
                    if (oA) Enum = (Enum as IOrderedQueryable<IT>).ThenBy(b);
                    else Enum = (Enum as IOrderedQueryable<IT>).ThenByDescending(b);
                }
                else if (Enum is IQueryable<IT>) {
                    if (oA) Enum = (Enum as IQueryable<IT>).OrderBy(b);
                    else Enum = (Enum as IQueryable<IT>).OrderByDescending(b);
                }
                else if (Enum is IOrderedEnumerable<IT>) {
                    // In memory, ThenBy keeps earlier columns as the main keys.
                    if (oA) Enum = (Enum as IOrderedEnumerable<IT>).ThenBy(b_);
                    else Enum = (Enum as IOrderedEnumerable<IT>).ThenByDescending(b_);
                } else {
                    // The default string comparer is culture-sensitive and puts null first: "b",
                    // null, "a" ascending give null, "a", "b".
                    if (oA) Enum = Enum.OrderBy(b_);
                    else Enum = Enum.OrderByDescending(b_);
                }
            }

            public override void Append<IT>(ParameterExpression parameter, Expression source, ref IEnumerable<IT> Enum, Nullable<bool> ascending, out AppendResult result, out bool succeeded) {
                Expression<Func<IT, string>> oB;
                succeeded = true;
                result = this;
                var oA = (ascending.HasValue) ? ascending.Value : DefaultAscending;
                // Caches the given parameter in SortContext for later calls to the simpler
                // overload.
                SortContext.CachedParameter = parameter;
                oB = Expression.Lambda(Expression.PropertyOrField(source, "_1826570197")
                            , new ParameterExpression[] { parameter }) as Expression<Func<IT, string>>;
                // The compiled form is used only when the sequence is not an IQueryable.
                var oC = oB.Compile();
                if (Enum is IOrderedQueryable<IT> && (Enum as IQueryable<IT>).Expression.Type == typeof(IOrderedQueryable<IT>)) {
                    if (oA) Enum = (Enum as IOrderedQueryable<IT>).ThenBy(oB);
                    else Enum = (Enum as IOrderedQueryable<IT>).ThenByDescending(oB);
                }
                else if (Enum is IQueryable<IT>) {
                    if (oA) Enum = (Enum as IQueryable<IT>).OrderBy(oB);
                    else Enum = (Enum as IQueryable<IT>).OrderByDescending(oB);
                }
                else if (Enum is IOrderedEnumerable<IT>) {
                    if (oA) Enum = (Enum as IOrderedEnumerable<IT>).ThenBy(oC);
                    else Enum = (Enum as IOrderedEnumerable<IT>).ThenByDescending(oC);
                } else {
                    if (oA) Enum = Enum.OrderBy(oC);
                    else Enum = Enum.OrderByDescending(oC);
                }
            }

            /// <summary>Construye la lista de columnas que pueden seguir a esta en la ordenación.</summary>
            protected override void InitializeSteps() {
                // Fifteen candidate columns; ArchiveFilter2 itself is left out, while SortChain's
                // list includes it.
                var oA = new List<AppendResult>(
                    new AppendResult[] { 
                        new BasicFilter<ItemType>(false, false, false, false)
                        , new DateSort<ItemType>(false, false, false, true)
                        , new HiddenFilter<ItemType>(false, false, false, true), new FolderFilter<ItemType>(true, false, false, true)
                        , new ExtensionSort<ItemType>(true, true, true, false)
                        , new CreateTimeSort<ItemType>(true, true, false, true)
                        , new FileExistsFilter<ItemType>(false, false, true, false)
                        , new CreatedSort<ItemType>(false, false, true, false)
                        , new AccessedSort<ItemType>(false, false, false, false)
                        , new AttributeSort<ItemType>(true, true, true, false)
                        , new EncryptedSort<ItemType>(true, true, true, false), new DateSortRule<ItemType>(true, true, false, false)
                        , new CompressedFilter<ItemType>(true, true, false, false), new ChecksumSort<ItemType>(true, true, false, false)
                        , new LastWriteRule<ItemType>(true, true, false, true)
                     });
                // ArchiveSort comes after the fixed entries and before any group marker.
                if (FileSystemSyncView.IsEnabled) {
                    oA.AddRange(new AppendResult[] { new ArchiveSort<ItemType>(false, false, false) });
                }
                // Followers are allowed default sorting only when this column allows it.
                if (!DisableDefaultSort) {
                    foreach (var _iPQ in oA) { _iPQ.DisableDefaultSort = false; }
                    if (ColumnSource != null) { 
                        // At most one GroupMarker is appended, the first one in
                        // ColumnSource.Columns.
                        foreach (AppendResult _iPQ in ColumnSource.Columns) {
                            if (_iPQ is GroupMarker) { 
                                oA.Add(_iPQ);
                                break;
                            }
                        }
                    }
                }
                // Items holds between 15 and 17 entries.
                Items = oA.ToArray();
            }
        }

        /// <summary>Columna de ordenación por la fecha de creación.</summary>
        public class CreateTimeSort<ItemType> : AppendResult {

            /// <summary>
            /// Leaves all flags unset; Clone uses this constructor.
            /// </summary>
            public CreateTimeSort() {
            }

            /// <summary>
            /// Sets every flag except IsRequired.
            /// </summary>
            public CreateTimeSort(bool isFileAttribute, bool isSet, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public CreateTimeSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// A fresh instance without this one's flag values.
            /// </summary>
            public override AppendResult Clone() {
                return new CreateTimeSort<ItemType>();
            }

            public override string Name {
                get { return "CreateTime"; }
            }

            /// <summary>
            /// The member name the lambdas read; it must hold a Nullable&lt;DateTime&gt;.
            /// </summary>
            public override string Property {
                get { return "__1124629653"; }
            }

            /// <summary>
            /// Always null; the chain advances through NextStep.
            /// </summary>
            public override AppendResult Next {
                get { return null; }
                set { }
            }

            /// <summary>Aplica esta columna y, si tiene éxito, la siguiente de la cadena.</summary>
            public override void Apply<IT>(ref IEnumerable<IT> Enum, out bool succeeded) {
                AppendResult result;
                // Null direction, so DefaultAscending applies.
                this.Append<IT>(ref Enum, out result, out succeeded);
                // Stops after the first failed step; otherwise recurses into the next column.
                if (result.NextStep != null && succeeded) result.NextStep.Apply<IT>(ref Enum, out succeeded);
            }

            public override void Append<IT>(ref IEnumerable<IT> Enum, out AppendResult result, out bool succeeded) {
                this.Append<IT>(ref Enum, null, out result, out succeeded);
            }

            public override void Append<IT>(ref IEnumerable<IT> Enum, Nullable<bool> ascending, out AppendResult result, out bool succeeded) {
                // The lambda type requires the member to be exactly Nullable<DateTime> and
                // ItemType to equal IT.
                Expression<Func<IT, Nullable<DateTime>>> b;
                // The shared cached parameter, or a new one named d.
                ParameterExpression parameter = SortContext.CachedParameter == null ?
                    Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                succeeded = true;
                result = this;
                // Explicit direction wins; null uses DefaultAscending.
                var oA = (ascending.HasValue) ? ascending.Value : DefaultAscending;
                // A cached member source is read instead of the parameter itself, but the lambda
                // still binds parameter.
                b = (SortContext.CachedMemberSource == null) ?
                     (Expression.Lambda(Expression.PropertyOrField(parameter, "__1124629653")
                            , new ParameterExpression[] { parameter }) as Expression<Func<IT, Nullable<DateTime>>>) :
                     (Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1124629653")
                            , new ParameterExpression[] { parameter }) as Expression<Func<IT, Nullable<DateTime>>>);
                var b_ = b.Compile();
                // The expression-type test separates an ordered query from one that only
                // implements the interface.
                if (Enum is IOrderedQueryable<IT> && (Enum as IQueryable<IT>).Expression.Type == typeof(IOrderedQueryable<IT>)) {
                    if (oA) Enum = (Enum as IOrderedQueryable<IT>).ThenBy(b);
                    else Enum = (Enum as IOrderedQueryable<IT>).ThenByDescending(b);
                }
                else if (Enum is IQueryable<IT>) {
                    if (oA) Enum = (Enum as IQueryable<IT>).OrderBy(b);
                    else Enum = (Enum as IQueryable<IT>).OrderByDescending(b);
                }
                else if (Enum is IOrderedEnumerable<IT>) {
                    if (oA) Enum = (Enum as IOrderedEnumerable<IT>).ThenBy(b_);
                    else Enum = (Enum as IOrderedEnumerable<IT>).ThenByDescending(b_);
                } else {
                    // The default comparer for DateTime? puts null first, then earlier values
                    // before later ones; descending reverses this, with null last.
                    if (oA) Enum = Enum.OrderBy(b_);
                    else Enum = Enum.OrderByDescending(b_);
                }
            }

            public override void Append<IT>(ParameterExpression parameter, Expression source, ref IEnumerable<IT> Enum, Nullable<bool> ascending, out AppendResult result, out bool succeeded) {
                Expression<Func<IT, Nullable<DateTime>>> oB;
                succeeded = true;
                result = this;
                var oA = (ascending.HasValue) ? ascending.Value : DefaultAscending;
                // Stores the parameter for later calls that do not pass one.
                SortContext.CachedParameter = parameter;
                oB = Expression.Lambda(Expression.PropertyOrField(source, "__1124629653")
                            , new ParameterExpression[] { parameter }) as Expression<Func<IT, Nullable<DateTime>>>;
                var oC = oB.Compile();
                // Same branch order as the other overload, so a given sequence shape always gets
                // the same operator.
                if (Enum is IOrderedQueryable<IT> && (Enum as IQueryable<IT>).Expression.Type == typeof(IOrderedQueryable<IT>)) {
                    if (oA) Enum = (Enum as IOrderedQueryable<IT>).ThenBy(oB);
                    else Enum = (Enum as IOrderedQueryable<IT>).ThenByDescending(oB);
                }
                else if (Enum is IQueryable<IT>) {
                    if (oA) Enum = (Enum as IQueryable<IT>).OrderBy(oB);
                    else Enum = (Enum as IQueryable<IT>).OrderByDescending(oB);
                }
                else if (Enum is IOrderedEnumerable<IT>) {
                    if (oA) Enum = (Enum as IOrderedEnumerable<IT>).ThenBy(oC);
                    else Enum = (Enum as IOrderedEnumerable<IT>).ThenByDescending(oC);
                } else {
                    if (oA) Enum = Enum.OrderBy(oC);
                    else Enum = Enum.OrderByDescending(oC);
                }
            }

            /// <summary>Construye la lista de columnas que pueden seguir a esta en la ordenación.</summary>
            protected override void InitializeSteps() {
                // Fifteen candidates; CreateTimeSort itself is left out, and ArchiveFilter2 is
                // included.
                var oA = new List<AppendResult>(
                    new AppendResult[] { 
                        new BasicFilter<ItemType>(false, false, false, false)
                        , new DateSort<ItemType>(false, false, false, true)
                        , new HiddenFilter<ItemType>(false, false, false, true), new FolderFilter<ItemType>(true, false, false, true)
                        , new ExtensionSort<ItemType>(true, true, true, false)
                        , new ArchiveFilter2<ItemType>(true, false, false, false)
                        , new FileExistsFilter<ItemType>(false, false, true, false)
                        , new CreatedSort<ItemType>(false, false, true, false)
                        , new AccessedSort<ItemType>(false, false, false, false)
                        , new AttributeSort<ItemType>(true, true, true, false)
                        , new EncryptedSort<ItemType>(true, true, true, false), new DateSortRule<ItemType>(true, true, false, false)
                        , new CompressedFilter<ItemType>(true, true, false, false), new ChecksumSort<ItemType>(true, true, false, false)
                        , new LastWriteRule<ItemType>(true, true, false, true)
                     });
                // Optional extra column, added only when FileSystemSyncView.IsEnabled.
                if (FileSystemSyncView.IsEnabled) {
                    oA.AddRange(new AppendResult[] { new ArchiveSort<ItemType>(false, false, false) });
                }
                // Clearing DisableDefaultSort on each follower happens only when this column has
                // it cleared.
                if (!DisableDefaultSort) {
                    foreach (var _iPQ in oA) { _iPQ.DisableDefaultSort = false; }
                    if (ColumnSource != null) { 
                        // The first GroupMarker found ends the search.
                        foreach (AppendResult _iPQ in ColumnSource.Columns) {
                            if (_iPQ is GroupMarker) { 
                                oA.Add(_iPQ);
                                break;
                            }
                        }
                    }
                }
                // Items holds between 15 and 17 entries, with any GroupMarker last.
                Items = oA.ToArray();
            }
        }

        /// <summary>Columna de ordenación que indica si la entrada es un directorio.</summary>
        public partial class IsDirectorySort<ItemType> : AppendResult {

            /// <summary>
            /// Leaves all flags unset; Clone uses this constructor.
            /// </summary>
            public IsDirectorySort() {
            }

            /// <summary>
            /// Sets every flag except IsRequired.
            /// </summary>
            public IsDirectorySort(bool isFileAttribute, bool isSet, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public IsDirectorySort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// The clone gets no flag values from this instance.
            /// </summary>
            public override AppendResult Clone() {
                return new IsDirectorySort<ItemType>();
            }

            public override string Name {
                get { return "IsDirectory"; }
            }

            /// <summary>
            /// Member name read when this column sorts.
            /// </summary>
            public override string Property {
                get { return "__1539410377"; }
            }

            /// <summary>
            /// Always null; setting it has no effect.
            /// </summary>
            public override AppendResult Next {
                get { return null; }
                set { }
            }

            /// <summary>Aplica esta columna y, si tiene éxito, la siguiente de la cadena.</summary>
            public override void Apply<IT>(ref IEnumerable<IT> Enum, out bool succeeded) {
                AppendResult result;
                // Direction is left to DefaultAscending.
                this.Append<IT>(ref Enum, out result, out succeeded);
                // Only a successful step moves on to NextStep of the returned column.
                if (result.NextStep != null && succeeded) result.NextStep.Apply<IT>(ref Enum, out succeeded);
            }

            public override void Append<IT>(ref IEnumerable<IT> Enum, out AppendResult result, out bool succeeded) {
                // Null ascending means the overload receiving it uses DefaultAscending.
                this.Append<IT>(ref Enum, null, out result, out succeeded);
            }
        }
    }
}
