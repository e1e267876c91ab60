/*
 * Defines query sources nested in FileLibraryViewModel that turn a Source sequence into a sorted
 * and filtered sequence, and sort steps that add ordering keys to such a sequence. Each Query
 * first sets a base ordering: Flag in CompositeKeyIndexSource, and QueryContext.SortStep in the
 * two array sources. It then adds successor and per-field sort steps, and finally combines the
 * predicate from BuildPredicate with FilterExpression. The expression tree is used while the
 * sequence is IQueryable, and a compiled delegate is used otherwise. Every step reports through an
 * out success flag, and a false flag makes Query stop and return null. ApplicationIdSorter orders
 * by Name2, choosing OrderBy or ThenBy by whether the sequence is already ordered, and its
 * Initialize assembles its list of sort steps into Items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileLibraryViewModel : DependencyObject, IPagedDocument
    {

        public partial class AndFilter<ItemType> : CachedQuery<ItemType>
           where ItemType : FileRecord11
        {
          
        }

        /// <summary>
        /// Query source whose base order is the Flag property, refined by the QueryContext
        /// successor step and by the sort steps of named columns.
        /// </summary>
        public class CompositeKeyIndexSource<ItemType> : CachedQuery<ItemType>
           where ItemType : FileRecord11
        {
           
            /// <summary>
            /// Column names, matched against QueryContext.Columns by Name; null or empty skips both
            /// the extra sort keys and the name list given to BuildPredicate.
            /// </summary>
            protected string[] SelectedFields = null;

            /// <summary>
            /// The params array is stored as given, so a caller passing an explicit array shares it
            /// with this instance.
            /// </summary>
            public CompositeKeyIndexSource(params string[] selectedFields)
            {
                this.SelectedFields = selectedFields;

            }

            /// <summary>
            /// Carries over only the field names, as the same array reference, and ParameterExpr
            /// into the new instance.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new CompositeKeyIndexSource<ItemType>(SelectedFields) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Returns null with success false as soon as any sort step or BuildPredicate fails;
            /// otherwise returns a lazily composed sequence with nothing enumerated yet.
            /// </summary>
            public override IEnumerable<ItemType> Query(FileRecord11 dsDef, out bool success)
            {
                IEnumerable<ItemType> result;



                // Starts as true so that a query with no successor, no selected fields and no
                // failing predicate reports success.
                success = true;


                //default order
                if (QueryContext.Ascending)
                {
                    // The IQueryable cast keeps the ordering as an expression that the query
                    // provider can translate; the Enumerable overload would sort in memory
                    // instead.
                    if (Source is IQueryable<ItemType>)
                    {
                        result = ((IQueryable<ItemType>)Source).OrderBy(d => d.Flag);
                    }
                    else
                    {
                        result = Source.OrderBy(d => d.Flag);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        result = ((IQueryable<ItemType>)Source).OrderByDescending(d => d.Flag);
                    }
                    else
                    {
                        result = Source.OrderByDescending(d => d.Flag);
                    }
                }

                // The successor's SortStep is applied to the Flag-ordered result, so its keys come
                // after Flag in the final ordering.
                if (QueryContext.Successor != null)
                {
                    QueryContext.Successor.SortStep.ApplyTo(ref result, out success);
                    if (!success) return null;
                }



                // Example: SelectedFields {"A","B"} with B already in PageSortColumns appends only
                // A's sort step, because B already takes part in the page's ordering.
                if (SelectedFields != null && SelectedFields.Length > 0)
                {
                    // Only columns known to QueryContext.Columns are used; a name in
                    // SelectedFields that has no matching column is ignored.
                    IEnumerable<FileNode> OtherOrderProprties = QueryContext.Columns.Where(d => SelectedFields.Contains(d.Name));
                    FileNode[] thisPageOrderProperties = QueryContext.PageSortColumns;

                    foreach (FileNode dOtherColSqlName in OtherOrderProprties)
                    {
                        // A column is skipped when it is excluded itself or when its ColumnSource
                        // is excluded; a column with no ColumnSource counts as not excluded.
                        if (!dOtherColSqlName.IsExcluded && (dOtherColSqlName.ColumnSource == null || !dOtherColSqlName.ColumnSource.IsExcluded))
                        {
                            // Set to true when the column's name is already among the page sort
                            // columns, which suppresses appending it again.
                            bool NewProp = false;
                            foreach (FileNode dThisPageProp in thisPageOrderProperties)
                            {
                                if (dThisPageProp.Name == dOtherColSqlName.Name)
                                {
                                    NewProp = true;
                                    break;
                                }
                            }

                            if (!NewProp)
                            {
                                AppendResult lastStep;
                                // Appends in the same direction as the Flag ordering; lastStep is
                                // not used afterwards.
                                dOtherColSqlName.SortStep.Append(ref result, QueryContext.Ascending, out lastStep, out success);
                                if (!success) return null;
                            }
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> leftPredicate = null;
                Func<ItemType, bool> fPageSpecificCheck = null;
                // The parameter that every combined lambda is built on, so that the bodies joined
                // with AndAlso refer to one and the same ParameterExpression.
                ParameterExpression pep;
                if (FilterExpression != null)
                {
                    pep = FilterExpression.Parameters[0];
                }
                else
                {
                    // Reuses the cached parameter field, creating it on first use, so repeated
                    // queries build predicates over the same parameter.
                    if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); pep = parameter;
                }


                // Builds the field-based predicate both as an expression over pep and as a
                // delegate; a failure returns null before any filter is applied.
                BuildPredicate(dsDef, SelectedFields, pep, out filterExpr, out leftPredicate, out success);
                if (!success) return null;

                if (FilterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        // Joining the bodies is valid only because both were built over pep; the
                        // FilterExpression body uses its own first parameter, which is pep here.
                        BinaryExpression andAlsoExpression = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);

                        // Rewraps the combined body as a single-parameter lambda so it can be
                        // passed to Queryable.Where.
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(andAlsoExpression, new ParameterExpression[] { pep });

                        // The closure captures leftPredicate and FilterDelegate, so the in-memory
                        // path checks both conditions, the field predicate first.
                        if (fPageSpecificCheck == null) fPageSpecificCheck = (d) => leftPredicate(d) && FilterDelegate(d);

                    }
                    else
                    {
                        // With no field predicate, the external filter is used alone, in both its
                        // expression and its delegate form.
                        filterExpr = FilterExpression;
                        leftPredicate = FilterDelegate;
                    }
                }

                if (filterExpr != null)
                {
                    // Queryable sources get the expression so the filter can run in the provider;
                    // other sequences are filtered by delegate.
                    if (result is IQueryable<ItemType>)
                    {
                        result = ((IQueryable<ItemType>)result).Where(filterExpr);
                    }
                    else
                    {
                        // Prefers the combined delegate when one was built, and otherwise the
                        // single predicate chosen above.
                        result = result.Where(fPageSpecificCheck != null ? fPageSpecificCheck : leftPredicate);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Query source that starts from QueryContext.SortStep, follows the successor of that
        /// step's last step, and then appends the sort step of each given column in order.
        /// </summary>
        public class ArrayFieldSource<ItemType> : CachedQuery<ItemType>
           where ItemType : FileRecord11
        {
            /// <summary>
            /// Fixed identifier string; ArrayRowSource returns the same Label but a different Kind.
            /// </summary>
            public override string Kind
            {
                get
                {
                    return "__1107162288";
                }
            }

            public override string Label
            {
                get
                {
                    return "_105382452";
                }
            }

            /// <summary>
            /// Columns whose SortStep is appended and whose Names are passed to BuildPredicate;
            /// null or empty means no extra keys.
            /// </summary>
            protected FileNode[] SelectedFields = null;

            public ArrayFieldSource(FileNode[] selectedFields)
            {
                this.SelectedFields = selectedFields;

            }

            public override IQueryCopy Clone()
            {
                return new ArrayFieldSource<ItemType>(SelectedFields) { ParameterExpr = ParameterExpr };
            }


            /// <summary>
            /// Same failure contract as CompositeKeyIndexSource.Query: any failing step yields null
            /// and success false.
            /// </summary>
            public override IEnumerable<ItemType> Query(FileRecord11 dsDef, out bool success)
            {
                IEnumerable<ItemType> result;

                // An identity Select produces a new sequence that is neither IOrderedEnumerable
                // nor an ordered query expression, so a step that checks this, as
                // ApplicationIdSorter does, begins with OrderBy rather than ThenBy.
                if (Source is IQueryable<ItemType>)
                {
                    result = ((IQueryable<ItemType>)Source).Select(d => d);
                }
                else result = Source.Select(d => d);

                success = true;

                AppendResult lastStep;
                // Both branches pass QueryContext.Ascending through, so the direction is decided
                // inside the sort step.
                if (QueryContext.Ascending)
                {
                    QueryContext.SortStep.Append(ref result, QueryContext.Ascending, out lastStep, out success);
                    if (!success) return null;
                }
                else
                {
                    QueryContext.SortStep.Append(ref result, QueryContext.Ascending, out lastStep, out success);
                    if (!success) return null;
                }

                // Continues the chain from whichever step Append reported as the last one, so keys
                // added by the successor come after the context's keys.
                if (lastStep != null && lastStep.Successor != null)
                {
                    lastStep.Successor.ApplyTo(ref result, out success);
                    if (!success) return null;
                }

                // Each column's key is appended in array order, so earlier columns take precedence
                // among these extra keys.
                if (SelectedFields != null && SelectedFields.Length > 0)
                {
                    foreach (FileNode dOrderProprties in SelectedFields)
                    {
                        dOrderProprties.SortStep.Append(ref result, QueryContext.Ascending, out lastStep, out success);
                        if (!success) return null;
                    }
                }


                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> leftPredicate = null;
                Func<ItemType, bool> fPageSpecificCheck = null;
                ParameterExpression pep;
                if (FilterExpression != null)
                {
                    pep = FilterExpression.Parameters[0];
                }
                else
                {
                    if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); pep = parameter;
                }

                // Only the names are passed to BuildPredicate, which takes a string array.
                List<string> Cols = new List<string>();
                // A null SelectedFields leaves Cols empty.
                if (SelectedFields != null) foreach (FileNode dCheckProps in SelectedFields)
                {
                    Cols.Add(dCheckProps.Name);
                }

                // An empty Cols array is still passed; what BuildPredicate does with no names is
                // decided there.
                BuildPredicate(dsDef, Cols.ToArray(), pep, out filterExpr, out leftPredicate, out success);
                if (!success) return null;

                if (FilterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        BinaryExpression andAlsoExpression = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);

                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(andAlsoExpression, new ParameterExpression[] { pep });

                        if (fPageSpecificCheck == null) fPageSpecificCheck = (d) => leftPredicate(d) && FilterDelegate(d);



                    }
                    else
                    {
                        filterExpr = FilterExpression;
                        leftPredicate = FilterDelegate;
                    }
                }

                // Applies the combined filter last, after all ordering keys, using the expression
                // for queryable sequences and the delegate otherwise.
                if (filterExpr != null)
                {
                    if (result is IQueryable<ItemType>)
                    {
                        result = ((IQueryable<ItemType>)result).Where(filterExpr);
                    }
                    else
                    {
                        result = result.Where(fPageSpecificCheck != null ? fPageSpecificCheck : leftPredicate);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Query source built the same way as ArrayFieldSource, reporting its own Kind and sharing
        /// that class's Label.
        /// </summary>
        public class ArrayRowSource<ItemType> : CachedQuery<ItemType>
          where ItemType : FileRecord11
        {

            public override string Kind
            {
                get
                {
                    return "__1867345831";
                }
            }

            public override string Label
            {
                get
                {
                    return "_105382452";
                }
            }

            /// <summary>
            /// Columns used both as extra sort keys in array order and, by Name, as input to
            /// BuildPredicate.
            /// </summary>
            protected FileNode[] SelectedFields = null;

            public ArrayRowSource(FileNode[] selectedFields)
            {
                this.SelectedFields = selectedFields;

            }

            public override IQueryCopy Clone()
            {
                return new ArrayRowSource<ItemType>(SelectedFields) { ParameterExpr = ParameterExpr };
            }


            /// <summary>
            /// Returns null with success false when any sort step or BuildPredicate fails.
            /// </summary>
            public override IEnumerable<ItemType> Query(FileRecord11 dsDef, out bool success)
            {
                IEnumerable<ItemType> result;

                // The identity Select leaves the sequence unordered, so the first sort step starts
                // a fresh ordering.
                if (Source is IQueryable<ItemType>)
                {
                    result = ((IQueryable<ItemType>)Source).Select(d => d);
                }
                else result = Source.Select(d => d);

                success = true;

                AppendResult lastStep;
                if (QueryContext.Ascending)
                {
                    QueryContext.SortStep.Append(ref result, QueryContext.Ascending, out lastStep, out success);
                    if (!success) return null;
                }
                else
                {
                    QueryContext.SortStep.Append(ref result, QueryContext.Ascending, out lastStep, out success);
                    if (!success) return null;
                }

                // The successor of the last appended step is applied before the per-column keys,
                // giving it higher precedence than those keys.
                if (lastStep != null && lastStep.Successor != null)
                {
                    lastStep.Successor.ApplyTo(ref result, out success);
                    if (!success) return null;
                }

                if (SelectedFields != null && SelectedFields.Length > 0)
                {
                    foreach (FileNode dOrderProprties in SelectedFields)
                    {
                        dOrderProprties.SortStep.Append(ref result, QueryContext.Ascending, out lastStep, out success);
                        if (!success) return null;
                    }
                }


                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> leftPredicate = null;
                Func<ItemType, bool> fPageSpecificCheck = null;
                ParameterExpression pep;
                if (FilterExpression != null)
                {
                    pep = FilterExpression.Parameters[0];
                }
                else
                {
                    if (parameter == null) parameter = Expression.Parameter(typeof(ItemType), "d"); pep = parameter;
                }

                List<string> Cols = new List<string>();
                // A null SelectedFields leaves Cols empty.
                if (SelectedFields != null) foreach (FileNode dCheckProps in SelectedFields)
                {
                    Cols.Add(dCheckProps.Name);
                }

                // A failure here returns null before the external FilterExpression is considered.
                BuildPredicate(dsDef, Cols.ToArray(), pep, out filterExpr, out leftPredicate, out success);
                if (!success) return null;


                if (FilterExpression != null)
                {
                    if (filterExpr != null)
                    {
                        BinaryExpression andAlsoExpression = Expression.AndAlso(filterExpr.Body, FilterExpression.Body);

                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(andAlsoExpression, new ParameterExpression[] { pep });

                        if (fPageSpecificCheck == null) fPageSpecificCheck = (d) => leftPredicate(d) && FilterDelegate(d);



                    }
                    else
                    {
                        filterExpr = FilterExpression;
                        leftPredicate = FilterDelegate;
                    }
                }

                if (filterExpr != null)
                {
                    // Queryable sequences are filtered by expression, so the provider can
                    // translate the condition.
                    if (result is IQueryable<ItemType>)
                    {
                        result = ((IQueryable<ItemType>)result).Where(filterExpr);
                    }
                    else
                    {
                        result = result.Where(fPageSpecificCheck != null ? fPageSpecificCheck : leftPredicate);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Sort step that orders a sequence by its Name2 member and links to further steps through
        /// Successor rather than Next.
        /// </summary>
        public class ApplicationIdSorter<ItemType> : AppendResult
        {

            public ApplicationIdSorter()

            {
            }

            /// <summary>
            /// ASC is stored in IsFileAttribute and NullFirst in IsNegated; the four-argument form
            /// also sets IsRequired.
            /// </summary>
            public ApplicationIdSorter(bool ASC, bool isSet, bool NullFirst)
            {
                this.IsFileAttribute = ASC;
                this.IsSet = isSet;
                this.IsNegated = NullFirst;
            }

            public ApplicationIdSorter(bool ASC, bool isSet, bool isRequired, bool NullFirst)
            {
                this.IsFileAttribute = ASC;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = NullFirst;
            }


            /// <summary>
            /// Returns a fresh instance built by the parameterless constructor, so flags set by the
            /// other constructors are not carried over.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new ApplicationIdSorter<ItemType>();
            }

            public override string Name
            {
                get
                {
                    return "ApplicationID";
                }
            }

            public override string Property
            {
                get
                {
                    return "Name2";
                }
            }
            /// <summary>
            /// Next is always null and assignments to it are ignored; chaining goes through
            /// Successor.
            /// </summary>
            public override AppendResult Next { get { return null; } set { } }

            /// <summary>
            /// Appends this step, then applies the Successor of the reported last step only if the
            /// append succeeded; the successor's outcome becomes the final success value.
            /// </summary>
            public override void ApplyTo<N>(ref IEnumerable<N> Enum, out bool success)
            {
                AppendResult dNext;
                this.Append<N>(ref Enum, out dNext, out success);

                if (dNext.Successor != null && success) dNext.Successor.ApplyTo<N>(ref Enum, out success);
            }

            public override void Append<N>(ref IEnumerable<N> Enum, out AppendResult lastStep, out bool success)
            {

                Append<N>(ref Enum, null, out lastStep, out success);
            }

            /// <summary>
            /// Always reports success and names itself as the last step; the direction comes from
            /// the argument, or from DefaultAscending when null is passed.
            /// </summary>
            public override void Append<N>(ref IEnumerable<N> Enum, bool? ascending, out AppendResult lastStep, out bool success)
            {
                success = true;
                lastStep = this;
                bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;

                ParameterExpression pe;
                // Reuses the parameter cached in SortContext so this key refers to the same
                // ParameterExpression as the steps around it.
                if (SortContext.CachedParameter == null) pe = Expression.Parameter(typeof(ItemType), "d");
                else pe = SortContext.CachedParameter;

                Expression<Func<N, string>> exp;
                // With a cached member source, Name2 is read from that member expression instead
                // of directly from the parameter.
                if (SortContext.CachedMemberSource == null)
                {
                    exp = Expression.Lambda(Expression.PropertyOrField(pe, "Name2"), pe) as Expression<Func<N, string>>;
                }
                else
                {
                    exp = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "Name2"), pe) as Expression<Func<N, string>>;
                }
                // The compiled delegate serves the in-memory branches, and the expression serves
                // the queryable ones.
                Func<N, string> _index = exp.Compile();

                // The expression type check tells an actually sorted query from a query object
                // that merely implements IOrderedQueryable; only the former takes ThenBy as a
                // secondary key.
                if (Enum is IOrderedQueryable<N> && (Enum as IQueryable<N>).Expression.Type == typeof(IOrderedQueryable<N>))
                {

                    if (asc) Enum = ((IOrderedQueryable<N>)Enum).ThenBy(exp);
                    else Enum = ((IOrderedQueryable<N>)Enum).ThenByDescending(exp);

                }
                else if (Enum is IQueryable<N>)
                {
                    if (asc) Enum = ((IQueryable<N>)Enum).OrderBy(exp);
                    else Enum = ((IQueryable<N>)Enum).OrderByDescending(exp);
                }
                else if (Enum is IOrderedEnumerable<N>)
                {
                    // Example: a sequence already ordered in memory by Flag becomes ThenBy(Name2),
                    // so Name2 only breaks ties between equal Flag values.
                    if (asc) Enum = ((IOrderedEnumerable<N>)Enum).ThenBy(_index);
                    else Enum = ((IOrderedEnumerable<N>)Enum).ThenByDescending(_index);
                }
                else
                {
                    // An unordered in-memory sequence starts a new ordering with Name2 as its
                    // primary key.
                    if (asc) Enum = Enum.OrderBy(_index);
                    else Enum = Enum.OrderByDescending(_index);
                }

            }

            /// <summary>
            /// Builds the key from a member expression supplied by the caller instead of
            /// SortContext.CachedMemberSource.
            /// </summary>
            public override void Append<N>(ParameterExpression pe, Expression prop, ref IEnumerable<N> Enum, bool? ascending, out AppendResult lastStep, out bool success)
            {
                success = true;
                lastStep = this;

                bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;

                // Stores the caller's parameter so that later Append calls without an explicit
                // parameter build their lambdas on it.
                SortContext.CachedParameter = pe;

                // Name2 is read from prop, and the lambda is built over pe, so prop is expected to
                // be an expression over pe.
                Expression<Func<N, string>> exp = Expression.Lambda(Expression.PropertyOrField(prop, "Name2"), pe) as Expression<Func<N, string>>;
                Func<N, string> _index = exp.Compile();


                // Same choice as the other overload: ThenBy only on an already ordered query or
                // sequence, and OrderBy otherwise.
                if (Enum is IOrderedQueryable<N> && (Enum as IQueryable<N>).Expression.Type == typeof(IOrderedQueryable<N>))
                {

                    if (asc) Enum = ((IOrderedQueryable<N>)Enum).ThenBy(exp);
                    else Enum = ((IOrderedQueryable<N>)Enum).ThenByDescending(exp);

                }
                else if (Enum is IQueryable<N>)
                {
                    if (asc) Enum = ((IQueryable<N>)Enum).OrderBy(exp);
                    else Enum = ((IQueryable<N>)Enum).OrderByDescending(exp);
                }
                else if (Enum is IOrderedEnumerable<N>)
                {
                    if (asc) Enum = ((IOrderedEnumerable<N>)Enum).ThenBy(_index);
                    else Enum = ((IOrderedEnumerable<N>)Enum).ThenByDescending(_index);
                }
                else
                {
                    if (asc) Enum = Enum.OrderBy(_index);
                    else Enum = Enum.OrderByDescending(_index);
                }
            }

            /// <summary>
            /// Builds the step list in a fixed order: four steps always, two more when
            /// FileSystemSyncView.IsInitialized, and at most one GroupMarker taken from
            /// ColumnSource.
            /// </summary>
            protected override void Initialize()
            {
                // The boolean arguments map through each step's constructor into IsFileAttribute,
                // IsSet, IsRequired and IsNegated in that order.
                List<AppendResult> steps = new List<AppendResult>(new AppendResult[] { new ApplicationIdFieldRule<ItemType>(false, false, false, false), new AssocWeightSort<ItemType>(true, true, false, false), new CmdLineParametersSort<ItemType>(true, false, false, false), new CompositeIndexRule<ItemType>(true, true, true, false) });



                // These two steps are added after the four fixed ones, so they come later in
                // Items.
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[] { new ApplicationRefNode<ItemType>(false, false, false), new ArrayRowRule<ItemType>(false, false, false) });

                }



                // When the default sort is enabled here, it is enabled on every collected step as
                // well.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult se in steps)
                    {
                        se.DisableDefaultSort = false;
                    }

                    // Only the first GroupMarker found among ColumnSource.Columns is appended, and
                    // it is added last.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult so in ColumnSource.Columns)
                        {
                            if (so is GroupMarker)
                            {
                                steps.Add(so);
                                break;
                            }
                        }
                    }

                }




                // Replaces Items with a new array holding the steps in list order.
                Items = steps.ToArray();
            }


        }

        public partial class ApplicationIdFieldRule<ItemType> : AppendResult
        {

            public ApplicationIdFieldRule()

            {
            }

            /// <summary>
            /// ASC is stored in IsFileAttribute and NullFirst in IsNegated, matching the
            /// ApplicationIdSorter constructors.
            /// </summary>
            public ApplicationIdFieldRule(bool ASC, bool isSet, bool NullFirst)
            {
                this.IsFileAttribute = ASC;
                this.IsSet = isSet;
                this.IsNegated = NullFirst;
            }

            public ApplicationIdFieldRule(bool ASC, bool isSet, bool isRequired, bool NullFirst)
            {
                this.IsFileAttribute = ASC;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = NullFirst;
            }


            /// <summary>
            /// Returns an instance from the parameterless constructor, so the constructor flags are
            /// not copied.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new ApplicationIdFieldRule<ItemType>();
            }

            public override string Name
            {
                get
                {
                    return "FileID";
                }
            }

            public override string Property
            {
                get
                {
                    return "Label";
                }
            }
            /// <summary>
            /// Next always reads as null and ignores assignment; further steps are reached through
            /// Successor.
            /// </summary>
            public override AppendResult Next { get { return null; } set { } }

            /// <summary>
            /// Appends this step, then applies the Successor of the reported last step only when
            /// success is still true.
            /// </summary>
            public override void ApplyTo<N>(ref IEnumerable<N> Enum, out bool success)
            {
                AppendResult dNext;
                this.Append<N>(ref Enum, out dNext, out success);

                if (dNext.Successor != null && success) dNext.Successor.ApplyTo<N>(ref Enum, out success);
            }

            /// <summary>
            /// Forwards with no explicit direction by passing null for ascending to the overload
            /// that takes a direction.
            /// </summary>
            public override void Append<N>(ref IEnumerable<N> Enum, out AppendResult lastStep, out bool success)
            {

                Append<N>(ref Enum, null, out lastStep, out success);
            }
        }


    }

}
