/*
 * Orders a sequence of items by one member per step, for the columns named CameraManufacturer and
 * GPSAltitude and for CameraModelSortStep, as nested classes of ColumnCatalog2. Each Append gets a
 * direction from its argument or from DefaultAscending. It then builds a lambda that reads a fixed
 * string member, either from a new parameter or from the parameter and member source held in
 * SortContext. It applies that lambda with Queryable operators for queries and with Enumerable
 * operators otherwise, and uses ThenBy when the input is already ordered. ApplyChain runs one step
 * and follows the _Next field while notLast stays true. Initialize fills Items with peer steps,
 * subject to FeatureFlags.IsEnabled and DisableDefaultSort.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;

    public partial class ColumnCatalog2 : DependencyObject, IPagedDocument
    {
        
        public partial class CameraModelSortStep<ItemType> : AppendResult
        {
            /// <summary>
            /// Sorts Enum in place. The flag comes from direction when it has a value and from
            /// DefaultAscending otherwise. A true flag selects OrderBy or ThenBy, and a false flag
            /// selects the Descending variants. result is always this instance and notLast is
            /// always true, so a caller walking a chain keeps going.
            /// </summary>
            public override void Append<TEnum>(ref IEnumerable<TEnum> Enum, Nullable<bool> direction, out AppendResult result, out bool notLast)
            {
                notLast = true;
                result = this;
                var descending = direction.HasValue ? direction.Value : DefaultAscending;
                
                Expression<Func<TEnum, string>> exp;
                // A new parameter is typed as ItemType, so TEnum must be ItemType for the cast
                // below to succeed. A cached parameter must be the one that any cached member
                // source was built on. If it is not, the body refers to a parameter the lambda
                // does not declare, and Compile throws.
                ParameterExpression parameter = SortContext.CachedParameter == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                Func<TEnum, string> func;

// With no cached member source, the member is read straight off the parameter. With one, it is
// read off that expression, so the key can come from something other than the item itself.
if (SortContext.CachedMemberSource == null)
        {
        // The as-cast gives null unless the lambda's type is exactly Func<TEnum, string>. That
        // needs the parameter type to be TEnum and the member to be a string. A null here makes
        // exp.Compile below throw NullReferenceException.
        exp = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1907284182"), parameter) as Expression<Func<TEnum, string>>;
        }
        else
        {
                    exp = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1907284182"), parameter) as Expression<Func<TEnum, string>>;
        }
                // The compiled delegate serves the two in-memory branches. The query branches pass
                // the expression tree itself so that a query provider can translate it.
                func = exp.Compile();
                // Implementing IOrderedQueryable is not enough on its own. AsQueryable over a List
                // gives an object that implements it, but its Expression is a constant of type
                // EnumerableQuery<TEnum>. Only after Queryable.OrderBy or ThenBy does the
                // expression's static type become IOrderedQueryable<TEnum>, so this branch adds a
                // secondary key only to a query that already has one.
                if (Enum as IOrderedQueryable<TEnum> != null && (Enum as IQueryable<TEnum>).Expression.Type == typeof(IOrderedQueryable<TEnum>))
                {
                    if (descending)
                        Enum = (Enum as IOrderedQueryable<TEnum>).ThenBy(exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TEnum>).ThenByDescending(exp);
                }
                else if (Enum as IQueryable<TEnum> != null)
                {
                    // A query that is not yet ordered gets its primary key here. The result's
                    // expression then has the ordered type, so the next step in a chain takes the
                    // branch above.
                    if (descending)
                        Enum = (Enum as IQueryable<TEnum>).OrderBy(exp);
                    else
                        Enum = (Enum as IQueryable<TEnum>).OrderByDescending(exp);
                }
                else if (Enum as IOrderedEnumerable<TEnum> != null)
                {
                    // An IOrderedEnumerable from an earlier step keeps its keys, and this member
                    // only breaks ties. For example, items already ordered by one column that hold
                    // equal values there are then ordered by this member.
                    if (descending)
                        Enum = (Enum as IOrderedEnumerable<TEnum>).ThenBy(func);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEnum>).ThenByDescending(func);
                }
                else
                {
                    // Any other sequence, such as a List or an array, gets its first key here.
                    // OrderBy returns an IOrderedEnumerable, so a following step lands in the
                    // ThenBy branch.
                    if (descending)
                        Enum = Enum.OrderBy(func);
                    else
                        Enum = Enum.OrderByDescending(func);
                }
            }

            /// <summary>
            /// Uses the same ordering logic, but the caller supplies the parameter and the
            /// expression the member is read from. The lambda therefore does not depend on
            /// SortContext.
            /// </summary>
            public override void Append<TEnum>(ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TEnum> Enum, Nullable<bool> direction, out AppendResult result, out bool notLast)
            {
                notLast = true;
                result = this;
                var descending = direction.HasValue ? direction.Value : DefaultAscending;
                
                // Storing the parameter lets a later call to the overload above, seeing the same
                // SortContext, reuse it instead of creating a new one. CachedMemberSource is not
                // set here.
                SortContext.CachedParameter = ParameterExpr;

                // memberSource must be built on ParameterExpr for the compiled lambda to bind. The
                // cast has the same rule as before: ParameterExpr must be typed TEnum and the
                // member must be a string, or exp is null.
                var exp = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1907284182"), ParameterExpr) as Expression<Func<TEnum, string>>;
                Func<TEnum, string> func = exp.Compile();
                if (Enum as IOrderedQueryable<TEnum> != null && (Enum as IQueryable<TEnum>).Expression.Type == typeof(IOrderedQueryable<TEnum>))
                {
                    if (descending)
                        Enum = (Enum as IOrderedQueryable<TEnum>).ThenBy(exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TEnum>).ThenByDescending(exp);
                }
                else if (Enum as IQueryable<TEnum> != null)
                {
                    if (descending)
                        Enum = (Enum as IQueryable<TEnum>).OrderBy(exp);
                    else
                        Enum = (Enum as IQueryable<TEnum>).OrderByDescending(exp);
                }
                else if (Enum as IOrderedEnumerable<TEnum> != null)
                {
                    if (descending)
                        Enum = (Enum as IOrderedEnumerable<TEnum>).ThenBy(func);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEnum>).ThenByDescending(func);
                }
                else
                {
                    if (descending)
                        Enum = Enum.OrderBy(func);
                    else
                        Enum = Enum.OrderByDescending(func);
                }
            }

            /// <summary>
            /// Rebuilds Items from scratch on each call. It holds a fixed base list of peer steps,
            /// three batches added when FeatureFlags.IsEnabled reads true, and at most one
            /// SummaryColumn taken from ColumnSource. The base list names the other column types
            /// but not CameraModelSortStep itself.
            /// </summary>
            protected override void Initialize()
            {
                                // These nine entries are always present. With every flag check
                                // true, the list reaches 9 + 8 + 15 + 1 = 33 entries, plus one
                                // more if a SummaryColumn is found below.
                                var list = new List<AppendResult>(new AppendResult[] {
                        new FileIdSortStep<ItemType>(false, false, false, false),
                        new CameraManufacturerColumn<ItemType>(true, false, false, false),
                        new GpsAltitudeColumn<ItemType>(true, false, false, false),
                        new AttributesColumn<ItemType>(true, false, false, false),
                        new ExposureBiasColumn<ItemType>(true, false, false, false),
                        new DefaultColumnSet<ItemType>(true, false, false, false),
                        new FocalLengthColumn<ItemType>(true, false, false, false),
                        new GpsLongitudeRefColumn<ItemType>(true, false, false, false),
                        new GpsTimeStampColumn<ItemType>(true, false, false, false),
                    });

                // Each batch reads the flag separately and adds its entries after those already
                // present. List order follows the order of these checks, and the base entries
                // always come first.
                if (FeatureFlags.IsEnabled)
                {
                    
                    list.AddRange(new AppendResult[] {
                        new EditMenuItem<ItemType>(true, false, false, false),
                        new LensColumn<ItemType>(true, false, false, false),
                        new ExposureColumn<ItemType>(true, false, false, false),
                        new ApertureColumn<ItemType>(true, true, false, false),
                        new IsoColumn<ItemType>(true, false, false, false),
                        new ExportMenuItem<ItemType>(true, false, false, false),
                        new PrintMenuItem<ItemType>(true, true, false, false),
                        new CloseMenuItem<ItemType>(true, true, false, false)
                    });

                }

                // When both earlier checks pass, this batch of fifteen fills positions 17 through
                // 31, counting from zero.
                if (FeatureFlags.IsEnabled)
                {
                    
                    list.AddRange(new AppendResult[] {
                        new DateTakenColumn<ItemType>(false, false, false, true),
                        new FileSizeColumn<ItemType>(false, false, false, true),
                        new BookmarkItem<ItemType>(true, false, false, true),
                        new ExtendedNameColumn<ItemType>(true, true, true, false),
                        new ExtendedDateColumn<ItemType>(true, false, false, false),
                        new ExtendedSizeColumn<ItemType>(true, true, false, true),
                        new ExtendedTypeColumn<ItemType>(false, false, true, false),
                        new ArtistColumn<ItemType>(false, false, true, false),
                        new CopyrightColumn<ItemType>(false, false, false, false),
                        new CompactLayout<ItemType>(true, true, true, false),
                        new PreviewColumn<ItemType>(true, true, true, false),
                        new ChecksumColumn<ItemType>(true, true, false, false),
                        new ColumnItem<ItemType>(true, true, false, false),
                        new LabelColumn<ItemType>(true, true, false, false),
                        new ArchiveColumn<ItemType>(true, true, false, true)
                    });
                    
                }

                // This single entry goes after both earlier batches. It sits at index 32 when all
                // three checks pass and at index 9 when only this one does.
                if (FeatureFlags.IsEnabled)
                {
                    
                    list.AddRange(new AppendResult[] {
                        new CopyableViewColumn<ItemType>(false, false, false)
                    });

                }

                // Only when this step's own DisableDefaultSort is false does it push false onto
                // every listed step and look for a SummaryColumn. When it is true, the entries
                // keep whatever DisableDefaultSort they were created with, and no summary column
                // is added.
                if(!DisableDefaultSort)
                {
                    foreach(var item in list)
                    {
                        var ch = item;
                        ch.DisableDefaultSort = false;
                    }
                    // A null ColumnSource skips the search, so Items then holds only the list
                    // built above.
                    if (ColumnSource != null)
                    {
                        foreach (var column in ColumnSource.Columns)
                        {
                            var ch = column;
                            // Only the first SummaryColumn found is added, and break ends the
                            // scan. Several summary columns in ColumnSource.Columns therefore
                            // still give a single entry, placed at the end of the list.
                            if (ch as SummaryColumn != null)
                            {
                                list.Add(ch);
                                break;
                            }
                        }

                    }
                }

                // Items becomes a new array, so later changes to the local list would not reach
                // it. Each call to Initialize replaces the previous array.
                Items = list.ToArray();
            }
        }
        
        /// <summary>
        /// Sort step for the column named CameraManufacturer, keyed on the member that Property
        /// returns. The same member name is also written out in both Append overloads, so a change
        /// has to be made in all three places.
        /// </summary>
        public class CameraManufacturerColumn<ItemType> : AppendResult
        {
            public CameraManufacturerColumn() {  }
            /// <summary>
            /// The three-flag form sets IsFileAttribute, IsSet and IsNegated, and leaves IsRequired
            /// at its base-class default.
            /// </summary>
            public CameraManufacturerColumn(bool _isFileAttribute, bool _isSet, bool _isNegated) { this.IsFileAttribute = _isFileAttribute; this.IsSet = _isSet; this.IsNegated = _isNegated; }
            /// <summary>
            /// The four-flag form also sets IsRequired. The peer lists in the Initialize methods
            /// pass all four values for every entry except CopyableViewColumn.
            /// </summary>
            public CameraManufacturerColumn(bool _isFileAttribute, bool _isSet, bool _isRequired, bool _isNegated) { this.IsFileAttribute = _isFileAttribute; this.IsSet = _isSet; this.IsRequired = _isRequired; this.IsNegated = _isNegated; }

            /// <summary>
            /// The copy is built with the parameterless constructor. It starts with default flag
            /// values, not this instance's IsFileAttribute, IsSet, IsRequired and IsNegated.
            /// </summary>
            public override AppendResult Clone() { return new CameraManufacturerColumn<ItemType>(); }
            public override string Name { get { return "CameraManufacturer"; } }
            public override string Property { get { return "__1572714342"; } }
            
            /// <summary>
            /// Next always reads null and ignores writes. Chaining goes through the _Next field,
            /// which ApplyChain reads directly.
            /// </summary>
            public override AppendResult Next { get { return null; } set { } }

            /// <summary>
            /// Applies this step with the default direction, then recurses into _Next while notLast
            /// is true. Every Append here sets notLast to true, so in this class the walk continues
            /// until it reaches a step whose _Next is null.
            /// </summary>
            public override void ApplyChain<TEnum>(ref IEnumerable<TEnum> Enum, out bool notLast)
            {
                                AppendResult ch; 
                Append(ref Enum, out ch, out notLast);
                // ch is this instance, because Append always returns this. The check therefore
                // reads this step's own _Next.
                if (ch._Next != null && notLast)
                    ch._Next.ApplyChain(ref Enum, out notLast);
            }

            /// <summary>
            /// Passes a null direction, so the overload below falls back to DefaultAscending.
            /// </summary>
            public override void Append<TEnum>(ref IEnumerable<TEnum> Enum, out AppendResult result, out bool notLast)
            {
                Append(ref Enum, default(Nullable<bool>), out result, out notLast);
            }

            /// <summary>
            /// Works the same way as the first Append of CameraModelSortStep but reads this
            /// column's member. For a List of items with direction null and DefaultAscending true,
            /// the last branch runs Enum.OrderBy with the compiled delegate.
            /// </summary>
            public override void Append<TEnum>(ref IEnumerable<TEnum> Enum, Nullable<bool> direction, out AppendResult result, out bool notLast)
            {
                notLast = true;
                result = this;
                var descending = direction.HasValue ? direction.Value : DefaultAscending;
                
                Expression<Func<TEnum, string>> exp;
                // When SortContext holds no parameter, the new one is typed ItemType. Sorting an
                // IEnumerable of some other element type then leaves exp null after the cast.
                ParameterExpression parameter = SortContext.CachedParameter == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                Func<TEnum, string> func;

if (SortContext.CachedMemberSource == null)
        {
        exp = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1572714342"), parameter) as Expression<Func<TEnum, string>>;
        }
        else
        {
                    exp = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1572714342"), parameter) as Expression<Func<TEnum, string>>;
        }
                func = exp.Compile();
                // A query already sorted by an earlier step gains this member as a further key. A
                // query obtained straight from AsQueryable fails the Expression.Type test and is
                // sorted afresh in the next branch.
                if (Enum as IOrderedQueryable<TEnum> != null && (Enum as IQueryable<TEnum>).Expression.Type == typeof(IOrderedQueryable<TEnum>))
                {
                    if (descending)
                        Enum = (Enum as IOrderedQueryable<TEnum>).ThenBy(exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TEnum>).ThenByDescending(exp);
                }
                else if (Enum as IQueryable<TEnum> != null)
                {
                    if (descending)
                        Enum = (Enum as IQueryable<TEnum>).OrderBy(exp);
                    else
                        Enum = (Enum as IQueryable<TEnum>).OrderByDescending(exp);
                }
                else if (Enum as IOrderedEnumerable<TEnum> != null)
                {
                    if (descending)
                        Enum = (Enum as IOrderedEnumerable<TEnum>).ThenBy(func);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEnum>).ThenByDescending(func);
                }
                else
                {
                    if (descending)
                        Enum = Enum.OrderBy(func);
                    else
                        Enum = Enum.OrderByDescending(func);
                }
            }

            /// <summary>
            /// After this overload runs, SortContext.CachedParameter holds ParameterExpr. A
            /// following call to the overload above that sees the same SortContext then builds its
            /// lambda on that parameter.
            /// </summary>
            public override void Append<TEnum>(ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TEnum> Enum, Nullable<bool> direction, out AppendResult result, out bool notLast)
            {
                notLast = true;
                result = this;
                var descending = direction.HasValue ? direction.Value : DefaultAscending;
                
                SortContext.CachedParameter = ParameterExpr;

                // The member is read from memberSource rather than from the parameter directly.
                // memberSource must therefore be an expression built on ParameterExpr.
                var exp = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1572714342"), ParameterExpr) as Expression<Func<TEnum, string>>;
                Func<TEnum, string> func = exp.Compile();
                if (Enum as IOrderedQueryable<TEnum> != null && (Enum as IQueryable<TEnum>).Expression.Type == typeof(IOrderedQueryable<TEnum>))
                {
                    if (descending)
                        Enum = (Enum as IOrderedQueryable<TEnum>).ThenBy(exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TEnum>).ThenByDescending(exp);
                }
                else if (Enum as IQueryable<TEnum> != null)
                {
                    if (descending)
                        Enum = (Enum as IQueryable<TEnum>).OrderBy(exp);
                    else
                        Enum = (Enum as IQueryable<TEnum>).OrderByDescending(exp);
                }
                else if (Enum as IOrderedEnumerable<TEnum> != null)
                {
                    if (descending)
                        Enum = (Enum as IOrderedEnumerable<TEnum>).ThenBy(func);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEnum>).ThenByDescending(func);
                }
                else
                {
                    if (descending)
                        Enum = Enum.OrderBy(func);
                    else
                        Enum = Enum.OrderByDescending(func);
                }
            }

            /// <summary>
            /// Builds the same kind of peer list as the other steps, with CameraModelSortStep in
            /// the second slot and CameraManufacturerColumn left out. The flag batches and the
            /// summary-column step do not change.
            /// </summary>
            protected override void Initialize()
            {
                var list = new List<AppendResult>(new AppendResult[] {
                        new FileIdSortStep<ItemType>(false, false, false, false),
                        new CameraModelSortStep<ItemType>(true, false, false, false),
                        new GpsAltitudeColumn<ItemType>(true, false, false, false),
                        new AttributesColumn<ItemType>(true, false, false, false),
                        new ExposureBiasColumn<ItemType>(true, false, false, false),
                        new DefaultColumnSet<ItemType>(true, false, false, false),
                        new FocalLengthColumn<ItemType>(true, false, false, false),
                        new GpsLongitudeRefColumn<ItemType>(true, false, false, false),
                        new GpsTimeStampColumn<ItemType>(true, false, false, false),
                    });

                if (FeatureFlags.IsEnabled)
                {
                    
                    list.AddRange(new AppendResult[] {
                        new EditMenuItem<ItemType>(true, false, false, false),
                        new LensColumn<ItemType>(true, false, false, false),
                        new ExposureColumn<ItemType>(true, false, false, false),
                        new ApertureColumn<ItemType>(true, true, false, false),
                        new IsoColumn<ItemType>(true, false, false, false),
                        new ExportMenuItem<ItemType>(true, false, false, false),
                        new PrintMenuItem<ItemType>(true, true, false, false),
                        new CloseMenuItem<ItemType>(true, true, false, false)
                    });

                }

                if (FeatureFlags.IsEnabled)
                {
                    
                    list.AddRange(new AppendResult[] {
                        new DateTakenColumn<ItemType>(false, false, false, true),
                        new FileSizeColumn<ItemType>(false, false, false, true),
                        new BookmarkItem<ItemType>(true, false, false, true),
                        new ExtendedNameColumn<ItemType>(true, true, true, false),
                        new ExtendedDateColumn<ItemType>(true, false, false, false),
                        new ExtendedSizeColumn<ItemType>(true, true, false, true),
                        new ExtendedTypeColumn<ItemType>(false, false, true, false),
                        new ArtistColumn<ItemType>(false, false, true, false),
                        new CopyrightColumn<ItemType>(false, false, false, false),
                        new CompactLayout<ItemType>(true, true, true, false),
                        new PreviewColumn<ItemType>(true, true, true, false),
                        new ChecksumColumn<ItemType>(true, true, false, false),
                        new ColumnItem<ItemType>(true, true, false, false),
                        new LabelColumn<ItemType>(true, true, false, false),
                        new ArchiveColumn<ItemType>(true, true, false, true)
                    });
                    
                }

                if (FeatureFlags.IsEnabled)
                {
                    
                    list.AddRange(new AppendResult[] {
                        new CopyableViewColumn<ItemType>(false, false, false)
                    });

                }

                // The same rule applies as in CameraModelSortStep: the reset of the peers'
                // DisableDefaultSort and the summary lookup happen only while this step's own
                // DisableDefaultSort is false.
                if(!DisableDefaultSort)
                {
                    foreach(var item in list)
                    {
                        var ch = item;
                        ch.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (var column in ColumnSource.Columns)
                        {
                            var ch = column;
                            if (ch as SummaryColumn != null)
                            {
                                list.Add(ch);
                                break;
                            }
                        }

                    }
                }

                // A new array replaces Items on every call. With all flag checks true and a
                // summary column present, it holds 34 entries.
                Items = list.ToArray();
            }
        }
        
        /// <summary>
        /// Sort step for the column named GPSAltitude, following the same pattern. Keys compare as
        /// strings, so if the member holds numbers in text form, "100" orders before "20".
        /// </summary>
        public class GpsAltitudeColumn<ItemType> : AppendResult
        {
            public GpsAltitudeColumn() {  }
            /// <summary>
            /// The three-flag form leaves IsRequired at its base-class default.
            /// </summary>
            public GpsAltitudeColumn(bool _isFileAttribute, bool _isSet, bool _isNegated) { this.IsFileAttribute = _isFileAttribute; this.IsSet = _isSet; this.IsNegated = _isNegated; }
            public GpsAltitudeColumn(bool _isFileAttribute, bool _isSet, bool _isRequired, bool _isNegated) { this.IsFileAttribute = _isFileAttribute; this.IsSet = _isSet; this.IsRequired = _isRequired; this.IsNegated = _isNegated; }

            /// <summary>
            /// Like the other steps, the clone is created without copying this instance's flag
            /// values.
            /// </summary>
            public override AppendResult Clone() { return new GpsAltitudeColumn<ItemType>(); }
            public override string Name { get { return "GPSAltitude"; } }
            /// <summary>
            /// The member name returned here must match the literal used in both Append overloads,
            /// or Property and the actual sort key disagree.
            /// </summary>
            public override string Property { get { return "_1335598681"; } }
            
            /// <summary>
            /// Reads as null and discards assignments, so setting Next does not link steps. Only
            /// _Next affects ApplyChain.
            /// </summary>
            public override AppendResult Next { get { return null; } set { } }

            /// <summary>
            /// Runs Append with no direction, then hands the sequence to the step in _Next for as
            /// long as notLast stays true.
            /// </summary>
            public override void ApplyChain<TEnum>(ref IEnumerable<TEnum> Enum, out bool notLast)
            {
                                AppendResult ch; 
                Append(ref Enum, out ch, out notLast);
                if (ch._Next != null && notLast)
                    ch._Next.ApplyChain(ref Enum, out notLast);
            }

            /// <summary>
            /// A null direction makes the sort fall back to DefaultAscending.
            /// </summary>
            public override void Append<TEnum>(ref IEnumerable<TEnum> Enum, out AppendResult result, out bool notLast)
            {
                Append(ref Enum, default(Nullable<bool>), out result, out notLast);
            }

            /// <summary>
            /// Uses the same branch choice as the other steps. For example, when Enum is already an
            /// IOrderedEnumerable from an earlier column and the flag is false, ThenByDescending
            /// adds this member as a tie-breaker.
            /// </summary>
            public override void Append<TEnum>(ref IEnumerable<TEnum> Enum, Nullable<bool> direction, out AppendResult result, out bool notLast)
            {
                notLast = true;
                result = this;
                // direction overrides DefaultAscending only when it has a value. Passing false
                // explicitly selects the Descending operators even if the default is true.
                var descending = direction.HasValue ? direction.Value : DefaultAscending;
                
                Expression<Func<TEnum, string>> exp;
                ParameterExpression parameter = SortContext.CachedParameter == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                Func<TEnum, string> func;

if (SortContext.CachedMemberSource == null)
        {
        // Without a cached member source, the key is read straight off the item parameter, which
        // must be of type TEnum for the cast to succeed.
        exp = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "_1335598681"), parameter) as Expression<Func<TEnum, string>>;
        }
        else
        {
                    exp = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_1335598681"), parameter) as Expression<Func<TEnum, string>>;
        }
                func = exp.Compile();
                // The query branches pass exp, not func, so a provider can translate the ordering.
                // The in-memory branches use the compiled delegate.
                if (Enum as IOrderedQueryable<TEnum> != null && (Enum as IQueryable<TEnum>).Expression.Type == typeof(IOrderedQueryable<TEnum>))
                {
                    if (descending)
                        Enum = (Enum as IOrderedQueryable<TEnum>).ThenBy(exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TEnum>).ThenByDescending(exp);
                }
                else if (Enum as IQueryable<TEnum> != null)
                {
                    if (descending)
                        Enum = (Enum as IQueryable<TEnum>).OrderBy(exp);
                    else
                        Enum = (Enum as IQueryable<TEnum>).OrderByDescending(exp);
                }
                else if (Enum as IOrderedEnumerable<TEnum> != null)
                {
                    if (descending)
                        Enum = (Enum as IOrderedEnumerable<TEnum>).ThenBy(func);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEnum>).ThenByDescending(func);
                }
                else
                {
                    if (descending)
                        Enum = Enum.OrderBy(func);
                    else
                        Enum = Enum.OrderByDescending(func);
                }
            }

            /// <summary>
            /// Overload for a caller-supplied parameter and member source. It leaves ParameterExpr
            /// in SortContext.CachedParameter for later calls to the other overload.
            /// </summary>
            public override void Append<TEnum>(ParameterExpression ParameterExpr, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TEnum> Enum, Nullable<bool> direction, out AppendResult result, out bool notLast)
            {
                notLast = true;
                result = this;
                var descending = direction.HasValue ? direction.Value : DefaultAscending;
                
                SortContext.CachedParameter = ParameterExpr;

                // A null exp here, from a parameter type other than TEnum or a non-string member,
                // makes the Compile on the next line throw NullReferenceException.
                var exp = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1335598681"), ParameterExpr) as Expression<Func<TEnum, string>>;
                Func<TEnum, string> func = exp.Compile();
                if (Enum as IOrderedQueryable<TEnum> != null && (Enum as IQueryable<TEnum>).Expression.Type == typeof(IOrderedQueryable<TEnum>))
                {
                    if (descending)
                        Enum = (Enum as IOrderedQueryable<TEnum>).ThenBy(exp);
                    else
                        Enum = (Enum as IOrderedQueryable<TEnum>).ThenByDescending(exp);
                }
                else if (Enum as IQueryable<TEnum> != null)
                {
                    if (descending)
                        Enum = (Enum as IQueryable<TEnum>).OrderBy(exp);
                    else
                        Enum = (Enum as IQueryable<TEnum>).OrderByDescending(exp);
                }
                else if (Enum as IOrderedEnumerable<TEnum> != null)
                {
                    if (descending)
                        Enum = (Enum as IOrderedEnumerable<TEnum>).ThenBy(func);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEnum>).ThenByDescending(func);
                }
                else
                {
                    if (descending)
                        Enum = Enum.OrderBy(func);
                    else
                        Enum = Enum.OrderByDescending(func);
                }
            }

            /// <summary>
            /// The peer list puts CameraModelSortStep and CameraManufacturerColumn in slots two and
            /// three and omits GpsAltitudeColumn itself. The rest matches the other steps.
            /// </summary>
            protected override void Initialize()
            {
                                var list = new List<AppendResult>(new AppendResult[] {
                        new FileIdSortStep<ItemType>(false, false, false, false),
                        new CameraModelSortStep<ItemType>(true, false, false, false),
                        new CameraManufacturerColumn<ItemType>(true, false, false, false),
                        new AttributesColumn<ItemType>(true, false, false, false),
                        new ExposureBiasColumn<ItemType>(true, false, false, false),
                        new DefaultColumnSet<ItemType>(true, false, false, false),
                        new FocalLengthColumn<ItemType>(true, false, false, false),
                        new GpsLongitudeRefColumn<ItemType>(true, false, false, false),
                        new GpsTimeStampColumn<ItemType>(true, false, false, false),
                    });

                // Same flag gate as in the other Initialize methods. The eight entries follow the
                // nine base entries when the check passes.
                if (FeatureFlags.IsEnabled)
                {
                    
                    list.AddRange(new AppendResult[] {
                        new EditMenuItem<ItemType>(true, false, false, false),
                        new LensColumn<ItemType>(true, false, false, false),
                        new ExposureColumn<ItemType>(true, false, false, false),
                        new ApertureColumn<ItemType>(true, true, false, false),
                        new IsoColumn<ItemType>(true, false, false, false),
                        new ExportMenuItem<ItemType>(true, false, false, false),
                        new PrintMenuItem<ItemType>(true, true, false, false),
                        new CloseMenuItem<ItemType>(true, true, false, false)
                    });

                }

                if (FeatureFlags.IsEnabled)
                {
                    
                    list.AddRange(new AppendResult[] {
                        new DateTakenColumn<ItemType>(false, false, false, true),
                        new FileSizeColumn<ItemType>(false, false, false, true),
                        new BookmarkItem<ItemType>(true, false, false, true),
                        new ExtendedNameColumn<ItemType>(true, true, true, false),
                        new ExtendedDateColumn<ItemType>(true, false, false, false),
                        new ExtendedSizeColumn<ItemType>(true, true, false, true),
                        new ExtendedTypeColumn<ItemType>(false, false, true, false),
                        new ArtistColumn<ItemType>(false, false, true, false),
                        new CopyrightColumn<ItemType>(false, false, false, false),
                        new CompactLayout<ItemType>(true, true, true, false),
                        new PreviewColumn<ItemType>(true, true, true, false),
                        new ChecksumColumn<ItemType>(true, true, false, false),
                        new ColumnItem<ItemType>(true, true, false, false),
                        new LabelColumn<ItemType>(true, true, false, false),
                        new ArchiveColumn<ItemType>(true, true, false, true)
                    });
                    
                }

                if (FeatureFlags.IsEnabled)
                {
                    
                    list.AddRange(new AppendResult[] {
                        new CopyableViewColumn<ItemType>(false, false, false)
                    });

                }

                // Only when this step's DisableDefaultSort is false are the peers' flags reset and
                // a summary column sought.
                if(!DisableDefaultSort)
                {
                    foreach(var item in list)
                    {
                        var ch = item;
                        ch.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (var column in ColumnSource.Columns)
                        {
                            var ch = column;
                            if (ch as SummaryColumn != null)
                            {
                                list.Add(ch);
                                break;
                            }
                        }

                    }
                }

                // The array built here is what Items exposes until Initialize runs again.
                Items = list.ToArray();
            }
        }
        
        public partial class AttributesColumn<ItemType> : AppendResult
        {
            /// <summary>
            /// Only constructors appear for this step. They set the same flags as the other steps'
            /// constructors, and the three-flag form leaves IsRequired at its default.
            /// </summary>
            public AttributesColumn() {  }
            public AttributesColumn(bool _isFileAttribute, bool _isSet, bool _isNegated) { this.IsFileAttribute = _isFileAttribute; this.IsSet = _isSet; this.IsNegated = _isNegated; }
            public AttributesColumn(bool _isFileAttribute, bool _isSet, bool _isRequired, bool _isNegated) { this.IsFileAttribute = _isFileAttribute; this.IsSet = _isSet; this.IsRequired = _isRequired; this.IsNegated = _isNegated; }
        }
    } //end class 
} //end namespace 
