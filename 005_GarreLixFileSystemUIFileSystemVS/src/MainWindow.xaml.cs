/*
 * Defines sort rules for a paged file-system query. Each nested generic rule reads one member of
 * the item (Path2, Label, Size or IsSelected) as an ordering key and appends that key to an
 * IEnumerable<T> passed by reference. Append builds the key lambda over ItemType, then picks
 * OrderBy for the first key or ThenBy when the sequence is already ordered, for both query and
 * in-memory sequences. ApplyTo appends its own key and then walks the Successor chain, so linked
 * rules become primary, secondary and later keys. The overload that takes a parameter expression
 * stores it in SortContext.CachedParameter, and the shorter overload reuses it together with
 * CachedMemberSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Common;
using System.Collections;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemQuery : DependencyObject, IPagedDocument
	{
        /// <summary>
        /// Orders items by their Path2 member as a string key. The rule is exposed under the name
        /// CmdLineParameters.
        /// </summary>
        public class CmdLineParametersSortRule<ItemType> : AppendResult
        {
            public CmdLineParametersSortRule()
            {
            }
            /// <summary>
            /// Sets three of the four flags; IsRequired keeps whatever value the base type gives
            /// it.
            /// </summary>
            public CmdLineParametersSortRule(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet; 
                IsNegated = isNegated;
            }//CmdLineParametersSortRule

            /// <summary>
            /// Sets all four flags in the order the sibling lists in BuildChildren pass them: file
            /// attribute, set, required, negated.
            /// </summary>
            public CmdLineParametersSortRule(
              bool isFileAttribute,
              bool isSet,
              bool isRequired,
              bool isNegated
            )
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }//CmdLineParametersSortRule

            /// <summary>
            /// Returns a blank instance made with the parameterless constructor, so none of the
            /// flags set on this rule carry over to the copy.
            /// </summary>
            public override AppendResult CreateNew(
            )
            {
                return new FileSystemQuery.CmdLineParametersSortRule<ItemType>();                
            }//create 		

            #region SmartDBParameter Properties

            /// <summary>
            /// Display name of the rule. It differs from the member that is actually sorted, which
            /// Property names.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "CmdLineParameters";
                }//get

            }//Name

            /// <summary>
            /// Names the member used as the key; the lambdas below hard-code the same "Path2" text,
            /// so both must change together.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "Path2";
                } 

            }//Property

            /// <summary>
            /// The getter yields null and the setter discards its value; chaining between rules
            /// goes through Successor in ApplyTo.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return default(CmdLineParametersSortRule<ItemType>);
                }//get
                set
                {
                }//set

            }//Next
            #endregion //SmartDBParameter Properties

            /// <summary>
            /// Appends this rule's key, then hands the same sequence to the successor of the last
            /// appended rule, recursing down the chain. The chain stops when there is no successor
            /// or when a step reports failure. Each Append here reports success and returns itself
            /// as last, so every linked rule gets a turn.
            /// </summary>
            public override void ApplyTo<T>(ref IEnumerable<T> Enum, out Boolean
            succeeded)
            {
                AppendResult last;
                this.Append(ref Enum, out last, out succeeded);
                // Only continues when this step succeeded, so a failing rule leaves later keys
                // unapplied and its failure reaches the caller.
                if (last.Successor != null && succeeded == true)
                    last.Successor.ApplyTo(ref Enum, out succeeded);
            }//ApplyTo

            /// <summary>
            /// Passes a null override, which makes the main overload fall back to DefaultAscending.
            /// </summary>
            public override void Append<T>(
            ref IEnumerable<T> Enum,
            out AppendResult last,
            out Boolean succeeded)
            {
                Append(ref Enum, default(System.Nullable<Boolean>), out
                last, out succeeded);
            }//Append

            /// <summary>
            /// Uses the parameter and member source cached in SortContext when present; otherwise
            /// it creates a fresh parameter named d of ItemType and reads Path2 straight off it.
            /// PropertyOrField throws ArgumentException if the source type has no member of that
            /// name.
            /// </summary>
            public override void Append<T>(
            ref IEnumerable<T> Enum,
            System.Nullable<Boolean> ascendingOverride,
            out AppendResult last,
            out Boolean succeeded
            )
            {
                succeeded = true;
                last = this;
                // An explicit override wins: passing false sorts descending even when
                // DefaultAscending is true.
                bool ascending = ascendingOverride.HasValue ?
                ascendingOverride.Value : DefaultAscending;
                
                // Reusing the cached parameter keeps this lambda bound to the same parameter that
                // CachedMemberSource was built on; a new parameter would not match it.
                var parameter = SortContext.CachedParameter != null ?
                      SortContext.CachedParameter : Expression.Parameter(typeof(ItemType), "d");

                Expression memberSource = parameter;
                if (SortContext.CachedMemberSource != null)
                    memberSource = SortContext.CachedMemberSource;

                // The untyped lambda is cast to a string-keyed expression over T. T must match the
                // lambda's parameter type and Path2 must be a string, or the cast gives no usable
                // selector.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "Path2"), new ParameterExpression[] { parameter }) as Expression<Func<T, string>>;
                   
                if (ascending)
                {
                       // Picks ThenBy only for a query whose expression already has type
                       // IOrderedQueryable<T>, which is the type that Queryable.OrderBy gives its
                       // result. The interface test alone is not enough, because
                       // EnumerableQuery<T> implements IOrderedQueryable<T> even when nothing has
                       // been ordered. Example: a fresh query takes OrderBy, and the next rule in
                       // the chain then sees the ordered expression type and takes ThenBy.
                       if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                              IOrderedQueryable<T>).ThenBy(keySelector);
                       else if
                              (Enum is IQueryable<T>)
                       Enum =
                       (Enum as
                              IQueryable<T>).OrderBy(keySelector);
                       else if
                          (Enum is IOrderedEnumerable<T>)
                       Enum =
                       (Enum as
                              IOrderedEnumerable<T>).ThenBy(keySelector.Compile());
                       else
                       Enum =
                Enum.OrderBy(keySelector.Compile());

                       // Returns early so the descending branches below are skipped.
                       return;
                }//if

                // Mirrors the ascending cascade with descending operators. In-memory sequences use
                // a compiled delegate, while queries keep the expression so a provider can
                // translate it.
                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                       IOrderedQueryable<T>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<T>)
                       Enum =
                (Enum as
                              IQueryable<T>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<T>)
                       Enum =
                (Enum as
                              IOrderedEnumerable<T>).ThenByDescending(keySelector.Compile());
                else
                       Enum = Enum.OrderByDescending(keySelector.Compile());
                      
                return;
            }//Append

            /// <summary>
            /// Variant for callers that supply their own parameter and member source, such as a key
            /// read from an expression built over the parameter. It records only the parameter in
            /// SortContext; CachedMemberSource is left as it was.
            /// </summary>
            public override void Append<T>(
            ParameterExpression parameter,
            Expression memberSource,
            ref IEnumerable<T> Enum,
            System.Nullable<Boolean> ascendingOverride,
            out AppendResult last,
            out Boolean succeeded)
            {
                succeeded = true;
                last = this;
                bool ascending = ascendingOverride.HasValue ?
                ascendingOverride.Value : DefaultAscending;
                // Recording the parameter lets later calls to the shorter overload build lambdas
                // on the same parameter.
                SortContext.CachedParameter = parameter;

                // Reads Path2 from the supplied member source instead of from the parameter
                // itself, so memberSource must be an expression over parameter whose type has that
                // member.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "Path2"), new ParameterExpression[] { parameter }) as Expression<Func<T, string>>;

                // Same ordering choice as the shorter overload: ThenBy continues an existing
                // ordering, and OrderBy starts a new one.
                if (ascending)
                {
                       if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                              IOrderedQueryable<T>).ThenBy(keySelector);
                       else if
                              (Enum is IQueryable<T>)
                       Enum =
                       (Enum as
                              IQueryable<T>).OrderBy(keySelector);
                       else if
                          (Enum is IOrderedEnumerable<T>)
                       Enum =
                       (Enum as
                              IOrderedEnumerable<T>).ThenBy(keySelector.Compile());
                       else
                       Enum =
                Enum.OrderBy(keySelector.Compile());

                       return;
                }//if

                // Descending path. Example: paths "b", "a", "c" come out as "c", "b", "a" when
                // this rule is the first key.
                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                       IOrderedQueryable<T>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<T>)
                       Enum =
                (Enum as
                              IQueryable<T>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<T>)
                       Enum =
                (Enum as
                              IOrderedEnumerable<T>).ThenByDescending(keySelector.Compile());
                else
                       Enum = Enum.OrderByDescending(keySelector.Compile());

                return;
            }//Append
            
            /// <summary>
            /// Fills Items with fresh instances of the sibling sort rules, leaving out this rule's
            /// own type. Two reference nodes are added only when the sync view is initialized. When
            /// default sorting is enabled, the first group marker column is added as well.
            /// </summary>
            protected override void BuildChildren()
            {
                List<AppendResult> list;

                AppendResult item;

                // Four-argument constructors, so flags read file attribute, set, required,
                // negated; only CompositeKeySortRule is created with IsRequired true.
                list = new List<AppendResult>
            (new AppendResult[]{
            new FileSystemQuery.ApplicationIdSort<ItemType>(false,false,false,false),
new FileSystemQuery.AppIdRule<ItemType>(false,false,false,false),
new FileSystemQuery.AssocWeightSortRule<ItemType>(true,true,false,false),
new FileSystemQuery.CompositeKeySortRule<ItemType>(true,true,true,false),
              });
				// The reference-node children depend on the sync view, so before it is initialized
				// Items holds only the four base rules.
				if ( FileSystemSyncView.IsInitialized )
				{
					list.AddRange(new AppendResult[]{
new FileSystemQuery.DataProcApplicationRefNode<ItemType>(false,false,false),
new FileSystemQuery.FileCustomVideoStreamRefNode<ItemType>(false,false,false),
              });
				}
				// When default sorting is disabled, the children keep their own DisableDefaultSort
				// values and no group marker is added.
				if ( DisableDefaultSort == false)
				{
					// Makes every listed child follow default sorting, matching this rule's
					// setting.
					foreach( AppendResult d in list )
					{
						item = d;
						item.DisableDefaultSort = false;
					}
					// Without a ColumnSource no group marker is looked for, and Items ends with
					// the rule children.
					if( ColumnSource != null )
					{
						foreach( AppendResult d in ColumnSource.Columns )
						{
							item = d;
							if( item is GroupMarker )
							{
								list.Add(item);
								// Stops at the first GroupMarker, so at most one column is added
								// even if several exist.
								break;
							}
						}
					}
				}
				
					// Items is replaced as a whole with a snapshot array, so later changes to the
					// local list do not affect it.
					Items = list.ToArray();
            }//BuildChildren            
        
        }//CmdLineParametersSortRule
          
        public partial class AppIdRule<ItemType> : AppendResult
        {
            /// <summary>
            /// Sorts by the Label member as a string key, resolving the parameter and member source
            /// from SortContext the same way the other rules do.
            /// </summary>
            public override void Append<T>(
            ref IEnumerable<T> Enum,
            System.Nullable<Boolean> ascendingOverride,
            out AppendResult last,
            out Boolean succeeded)
            {
                succeeded = true;
                last = this;
                bool ascending = ascendingOverride.HasValue ?
                ascendingOverride.Value : DefaultAscending;

                // Without a cached parameter each call makes a new ItemType parameter named d, and
                // Label is then read directly from the item.
                var parameter = SortContext.CachedParameter != null ?
                      SortContext.CachedParameter : Expression.Parameter(typeof(ItemType), "d");

                Expression memberSource = parameter;
                if (SortContext.CachedMemberSource != null)
                    memberSource = SortContext.CachedMemberSource;

                // Cast to a string-keyed selector, so Label must be a string member of the source
                // type for the selector to be usable.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "Label"), new ParameterExpression[] { parameter }) as Expression<Func<T, string>>;
                   
                if (ascending)
                {
                       // An in-memory IOrderedEnumerable keeps its earlier keys through ThenBy;
                       // any other plain sequence is sorted from scratch by OrderBy.
                       if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                              IOrderedQueryable<T>).ThenBy(keySelector);
                       else if
                              (Enum is IQueryable<T>)
                       Enum =
                       (Enum as
                              IQueryable<T>).OrderBy(keySelector);
                       else if
                          (Enum is IOrderedEnumerable<T>)
                       Enum =
                       (Enum as
                              IOrderedEnumerable<T>).ThenBy(keySelector.Compile());
                       else
                       Enum =
                Enum.OrderBy(keySelector.Compile());

                       return;
                }//if

                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                       IOrderedQueryable<T>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<T>)
                       Enum =
                (Enum as
                              IQueryable<T>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<T>)
                       Enum =
                (Enum as
                              IOrderedEnumerable<T>).ThenByDescending(keySelector.Compile());
                else
                       Enum = Enum.OrderByDescending(keySelector.Compile());
                      
                return;
            }//Append

            /// <summary>
            /// Stores the supplied parameter for later shorter-overload calls, then orders by Label
            /// taken from memberSource.
            /// </summary>
            public override void Append<T>(
            System.Linq.Expressions.ParameterExpression parameter,
            System.Linq.Expressions.Expression memberSource,
            ref IEnumerable<T> Enum,
            System.Nullable<Boolean> ascendingOverride,
            out AppendResult last,
            out Boolean succeeded)
            {
                succeeded = true;
                last = this;
                bool ascending = ascendingOverride.HasValue ?
                ascendingOverride.Value : DefaultAscending;
                // Writing the cache here changes what every later shorter-overload call sharing
                // this SortContext uses as its parameter.
                SortContext.CachedParameter = parameter;

                // Label must be reachable on memberSource's type; otherwise PropertyOrField throws
                // before any ordering happens.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "Label"), new ParameterExpression[] { parameter }) as Expression<Func<T, string>>;

                if (ascending)
                {
                       if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                              IOrderedQueryable<T>).ThenBy(keySelector);
                       else if
                              (Enum is IQueryable<T>)
                       Enum =
                       (Enum as
                              IQueryable<T>).OrderBy(keySelector);
                       else if
                          (Enum is IOrderedEnumerable<T>)
                       Enum =
                       (Enum as
                              IOrderedEnumerable<T>).ThenBy(keySelector.Compile());
                       else
                       Enum =
                Enum.OrderBy(keySelector.Compile());

                       return;
                }//if

                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                       IOrderedQueryable<T>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<T>)
                       Enum =
                (Enum as
                              IQueryable<T>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<T>)
                       Enum =
                (Enum as
                              IOrderedEnumerable<T>).ThenByDescending(keySelector.Compile());
                else
                       Enum = Enum.OrderByDescending(keySelector.Compile());

                return;
            }//Append
            
            /// <summary>
            /// Builds this rule's child list, including CmdLineParametersSortRule with only the
            /// file-attribute flag set, and excluding AppIdRule itself.
            /// </summary>
            protected override void BuildChildren()
            {
                List<AppendResult> list;

                AppendResult item;

                // The order here is the order of Items, so ApplicationIdSort stays first and
                // CompositeKeySortRule last among the base rules.
                list = new List<AppendResult>
            (new AppendResult[]{
            new FileSystemQuery.ApplicationIdSort<ItemType>(false,false,false,false),
new FileSystemQuery.AssocWeightSortRule<ItemType>(true,true,false,false),
new FileSystemQuery.CmdLineParametersSortRule<ItemType>(true,false,false,false),
new FileSystemQuery.CompositeKeySortRule<ItemType>(true,true,true,false),
              });
				// The same two reference nodes are appended only after the sync view reports that
				// it is initialized.
				if ( FileSystemSyncView.IsInitialized )
				{
					list.AddRange(new AppendResult[]{
new FileSystemQuery.DataProcApplicationRefNode<ItemType>(false,false,false),
new FileSystemQuery.FileCustomVideoStreamRefNode<ItemType>(false,false,false),
              });
				}
                            
				// Pushes the enabled default-sort setting down to the children before the group
				// marker is looked up.
				if ( DisableDefaultSort == false)
				{
					foreach( AppendResult d in list )
					{
						item = d;
						item.DisableDefaultSort = false;
					}
					if( ColumnSource != null )
					{
						foreach( AppendResult d in ColumnSource.Columns )
						{
							item = d;
							// Only a GroupMarker column is taken; other columns in ColumnSource
							// are skipped.
							if( item is GroupMarker )
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				
					// The resulting array replaces any earlier Items.
					Items = list.ToArray();
            }//BuildChildren            
        
        }//AppIdRule
          
        /// <summary>
        /// Orders items by their Size member as a nullable double key, under the name AssocWeight.
        /// </summary>
        public class AssocWeightSortRule<ItemType> : AppendResult
        {
            public AssocWeightSortRule()
            {
            }//AssocWeightSortRule
            /// <summary>
            /// The three-flag form leaves IsRequired untouched.
            /// </summary>
            public AssocWeightSortRule(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet; 
                IsNegated = isNegated;
            }//AssocWeightSortRule

            /// <summary>
            /// Full flag set; the sibling lists create this rule with isFileAttribute and isSet
            /// true and isRequired false.
            /// </summary>
            public AssocWeightSortRule(
              bool isFileAttribute,
              bool isSet,
              bool isRequired,
              bool isNegated
            )
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }//AssocWeightSortRule

            /// <summary>
            /// A new rule with default flags and no successor taken from this one.
            /// </summary>
            public override AppendResult CreateNew(
            )
            {
                return new FileSystemQuery.AssocWeightSortRule<ItemType>();                
            }//create 		

            #region SmartDBParameter Properties

            /// <summary>
            /// Name shown for the rule; the sorted member is Size, as Property states.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "AssocWeight";
                }//get

            }//Name

            /// <summary>
            /// Must match the "Size" literal in the key lambdas below.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "Size";
                } 

            }//Property

            /// <summary>
            /// Always yields null, and assignment has no effect.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return default(AssocWeightSortRule<ItemType>);
                }//get
                set
                {
                }//set

            }//Next
            #endregion //SmartDBParameter Properties

            /// <summary>
            /// Appends the Size key and then lets the successor of the returned last rule append
            /// its own key, so this rule becomes the primary key when it heads the chain.
            /// </summary>
            public override void ApplyTo<T>(ref IEnumerable<T> Enum, out Boolean
            succeeded)
            {
                AppendResult last;
                this.Append(ref Enum, out last, out succeeded);
                // Since Append reports success and returns itself, this condition depends only on
                // whether a successor is linked.
                if (last.Successor != null && succeeded == true)
                    last.Successor.ApplyTo(ref Enum, out succeeded);
            }//ApplyTo

            /// <summary>
            /// A null override means DefaultAscending decides the direction.
            /// </summary>
            public override void Append<T>(
            ref IEnumerable<T> Enum,
            out AppendResult last,
            out Boolean succeeded)
            {
                Append(ref Enum, default(System.Nullable<Boolean>), out
                last, out succeeded);
            }//Append

            /// <summary>
            /// Builds a Size key over the cached or new parameter and appends it as a new ordering
            /// or a tie-breaker.
            /// </summary>
            public override void Append<T>(
            ref IEnumerable<T> Enum,
            System.Nullable<Boolean> ascendingOverride,
            out AppendResult last,
            out Boolean succeeded
            )
            {
                succeeded = true;
                last = this;
                bool ascending = ascendingOverride.HasValue ?
                ascendingOverride.Value : DefaultAscending;
                
                var parameter = SortContext.CachedParameter != null ?
                      SortContext.CachedParameter : Expression.Parameter(typeof(ItemType), "d");

                Expression memberSource = parameter;
                if (SortContext.CachedMemberSource != null)
                    memberSource = SortContext.CachedMemberSource;

                // The cast expects Size to be typed Double?; with another type the typed selector
                // is not obtained.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "Size"), new ParameterExpression[] { parameter }) as Expression<Func<T, Double?>>;
                   
                // Ascending with in-memory sorting uses the default comparer for Double?, which
                // puts nulls first. Example: sizes 5, null, 2 become null, 2, 5.
                if (ascending)
                {
                       if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                              IOrderedQueryable<T>).ThenBy(keySelector);
                       else if
                              (Enum is IQueryable<T>)
                       Enum =
                       (Enum as
                              IQueryable<T>).OrderBy(keySelector);
                       else if
                          (Enum is IOrderedEnumerable<T>)
                       Enum =
                       (Enum as
                              IOrderedEnumerable<T>).ThenBy(keySelector.Compile());
                       else
                       Enum =
                Enum.OrderBy(keySelector.Compile());

                       return;
                }//if

                // Descending reverses that order: sizes 5, null, 2 become 5, 2, null in memory. A
                // query provider decides null placement itself.
                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                       IOrderedQueryable<T>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<T>)
                       Enum =
                (Enum as
                              IQueryable<T>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<T>)
                       Enum =
                (Enum as
                              IOrderedEnumerable<T>).ThenByDescending(keySelector.Compile());
                else
                       Enum = Enum.OrderByDescending(keySelector.Compile());
                      
                return;
            }//Append

            /// <summary>
            /// Overload that binds the Size key to a caller-supplied parameter and member source
            /// and remembers the parameter for later calls.
            /// </summary>
            public override void Append<T>(
            ParameterExpression parameter,
            Expression memberSource,
            ref IEnumerable<T> Enum,
            System.Nullable<Boolean> ascendingOverride,
            out AppendResult last,
            out Boolean succeeded)
            {
                succeeded = true;
                last = this;
                bool ascending = ascendingOverride.HasValue ?
                ascendingOverride.Value : DefaultAscending;
                // Only the parameter is cached; a later shorter-overload call pairs it with
                // whatever CachedMemberSource already holds.
                SortContext.CachedParameter = parameter;

                // Same Double? typing rule as the shorter overload, with the member taken from
                // memberSource.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "Size"), new ParameterExpression[] { parameter }) as Expression<Func<T, Double?>>;

                if (ascending)
                {
                       if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                              IOrderedQueryable<T>).ThenBy(keySelector);
                       else if
                              (Enum is IQueryable<T>)
                       Enum =
                       (Enum as
                              IQueryable<T>).OrderBy(keySelector);
                       else if
                          (Enum is IOrderedEnumerable<T>)
                       Enum =
                       (Enum as
                              IOrderedEnumerable<T>).ThenBy(keySelector.Compile());
                       else
                       Enum =
                Enum.OrderBy(keySelector.Compile());

                       return;
                }//if

                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                       IOrderedQueryable<T>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<T>)
                       Enum =
                (Enum as
                              IQueryable<T>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<T>)
                       Enum =
                (Enum as
                              IOrderedEnumerable<T>).ThenByDescending(keySelector.Compile());
                else
                       Enum = Enum.OrderByDescending(keySelector.Compile());

                return;
            }//Append
            
            /// <summary>
            /// Child list for the size rule: the other base rules, the two conditional reference
            /// nodes, and possibly one group marker.
            /// </summary>
            protected override void BuildChildren()
            {
                List<AppendResult> list;

                AppendResult item;

                // CmdLineParametersSortRule is created with only isFileAttribute true, just as
                // AppIdRule does.
                list = new List<AppendResult>
            (new AppendResult[]{
            new FileSystemQuery.ApplicationIdSort<ItemType>(false,false,false,false),
new FileSystemQuery.AppIdRule<ItemType>(false,false,false,false),
new FileSystemQuery.CmdLineParametersSortRule<ItemType>(true,false,false,false),
new FileSystemQuery.CompositeKeySortRule<ItemType>(true,true,true,false),
              });
				// Reference nodes appear only after initialization, so Items can differ between
				// calls made before and after it.
				if ( FileSystemSyncView.IsInitialized )
				{
					list.AddRange(new AppendResult[]{
new FileSystemQuery.DataProcApplicationRefNode<ItemType>(false,false,false),
new FileSystemQuery.FileCustomVideoStreamRefNode<ItemType>(false,false,false),
              });
				}
                            
				// Applies the default-sort setting to the children and then searches for a group
				// marker.
				if ( DisableDefaultSort == false)
				{
					foreach( AppendResult d in list )
					{
						item = d;
						item.DisableDefaultSort = false;
					}
					if( ColumnSource != null )
					{
						foreach( AppendResult d in ColumnSource.Columns )
						{
							item = d;
							// The first GroupMarker found is appended after any reference nodes,
							// so it ends the list.
							if( item is GroupMarker )
							{
								list.Add(item);
								break;
							}
						}
					}
				}
				
					// Publishes the finished list as the Items array.
					Items = list.ToArray();
            }//BuildChildren            
        
        }//AssocWeightSortRule
          
        public partial class CompositeKeySortRule<ItemType> : AppendResult
        {
            /// <summary>
            /// Parameterless form used by CreateNew; every flag keeps its default.
            /// </summary>
            public CompositeKeySortRule()
            {
            }//CompositeKeySortRule
            public CompositeKeySortRule(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet; 
                IsNegated = isNegated;
            }//CompositeKeySortRule

            /// <summary>
            /// The sibling lists use this form with isFileAttribute, isSet and isRequired all true.
            /// </summary>
            public CompositeKeySortRule(
              bool isFileAttribute,
              bool isSet,
              bool isRequired,
              bool isNegated
            )
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }//CompositeKeySortRule

            /// <summary>
            /// Returns a blank CompositeKeySortRule, with no flags copied.
            /// </summary>
            public override AppendResult CreateNew(
            )
            {
                return new FileSystemQuery.CompositeKeySortRule<ItemType>();                
            }//create 		

            #region SmartDBParameter Properties

            /// <summary>
            /// Display name RunAsAdmin, while ordering uses the IsSelected member.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "RunAsAdmin";
                }//get

            }//Name

            /// <summary>
            /// Must stay in step with the "IsSelected" literal used to build the key lambdas.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "IsSelected";
                } 

            }//Property

            /// <summary>
            /// Yields null and ignores assignment, like the other rules.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return default(CompositeKeySortRule<ItemType>);
                }//get
                set
                {
                }//set

            }//Next
            #endregion //SmartDBParameter Properties

            /// <summary>
            /// Appends the IsSelected key and then continues down the Successor chain, stopping at
            /// the first missing successor.
            /// </summary>
            public override void ApplyTo<T>(ref IEnumerable<T> Enum, out Boolean
            succeeded)
            {
                AppendResult last;
                this.Append(ref Enum, out last, out succeeded);
                if (last.Successor != null && succeeded == true)
                    last.Successor.ApplyTo(ref Enum, out succeeded);
            }//ApplyTo

            /// <summary>
            /// Delegates with no override, so DefaultAscending sets the direction.
            /// </summary>
            public override void Append<T>(
            ref IEnumerable<T> Enum,
            out AppendResult last,
            out Boolean succeeded)
            {
                Append(ref Enum, default(System.Nullable<Boolean>), out
                last, out succeeded);
            }//Append

            /// <summary>
            /// Orders by a nullable boolean key taken from the cached member source or from a new
            /// parameter over ItemType.
            /// </summary>
            public override void Append<T>(
            ref IEnumerable<T> Enum,
            System.Nullable<Boolean> ascendingOverride,
            out AppendResult last,
            out Boolean succeeded
            )
            {
                succeeded = true;
                last = this;
                bool ascending = ascendingOverride.HasValue ?
                ascendingOverride.Value : DefaultAscending;
                
                // Reuses the parameter cached by an earlier parameter-taking call, so the lambda
                // matches CachedMemberSource.
                var parameter = SortContext.CachedParameter != null ?
                      SortContext.CachedParameter : Expression.Parameter(typeof(ItemType), "d");

                Expression memberSource = parameter;
                if (SortContext.CachedMemberSource != null)
                    memberSource = SortContext.CachedMemberSource;

                // IsSelected must be typed Boolean? for the cast to give a typed selector.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "IsSelected"), new ParameterExpression[] { parameter }) as Expression<Func<T, Boolean?>>;
                   
                // In memory, ascending order of Boolean? is null, false, true, so with IsSelected
                // as the primary key unselected items come before selected ones.
                if (ascending)
                {
                       if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                              IOrderedQueryable<T>).ThenBy(keySelector);
                       else if
                              (Enum is IQueryable<T>)
                       Enum =
                       (Enum as
                              IQueryable<T>).OrderBy(keySelector);
                       else if
                          (Enum is IOrderedEnumerable<T>)
                       Enum =
                       (Enum as
                              IOrderedEnumerable<T>).ThenBy(keySelector.Compile());
                       else
                       Enum =
                Enum.OrderBy(keySelector.Compile());

                       return;
                }//if

                // Descending gives true, false, null in memory, placing selected items first.
                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                       IOrderedQueryable<T>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<T>)
                       Enum =
                (Enum as
                              IQueryable<T>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<T>)
                       Enum =
                (Enum as
                              IOrderedEnumerable<T>).ThenByDescending(keySelector.Compile());
                else
                       Enum = Enum.OrderByDescending(keySelector.Compile());
                      
                return;
            }//Append

            /// <summary>
            /// Binds the IsSelected key to the supplied parameter and member source and caches the
            /// parameter for the shorter overload.
            /// </summary>
            public override void Append<T>(
            ParameterExpression parameter,
            Expression memberSource,
            ref IEnumerable<T> Enum,
            System.Nullable<Boolean> ascendingOverride,
            out AppendResult last,
            out Boolean succeeded)
            {
                succeeded = true;
                last = this;
                bool ascending = ascendingOverride.HasValue ?
                ascendingOverride.Value : DefaultAscending;
                // Later shorter-overload calls on any rule sharing this SortContext will build on
                // this parameter.
                SortContext.CachedParameter = parameter;

                // Throws ArgumentException if memberSource's type has no IsSelected member.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "IsSelected"), new ParameterExpression[] { parameter }) as Expression<Func<T, Boolean?>>;

                if (ascending)
                {
                       // After an earlier rule ordered the query, its expression type is
                       // IOrderedQueryable<T>, so IsSelected becomes a tie-breaker instead of
                       // replacing the earlier ordering.
                       if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                              IOrderedQueryable<T>).ThenBy(keySelector);
                       else if
                              (Enum is IQueryable<T>)
                       Enum =
                       (Enum as
                              IQueryable<T>).OrderBy(keySelector);
                       else if
                          (Enum is IOrderedEnumerable<T>)
                       Enum =
                       (Enum as
                              IOrderedEnumerable<T>).ThenBy(keySelector.Compile());
                       else
                       Enum =
                Enum.OrderBy(keySelector.Compile());

                       return;
                }//if

                // Descending variant of the same four-way choice between query and in-memory
                // operators.
                if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
                       Enum =
                       (Enum as
                       IOrderedQueryable<T>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<T>)
                       Enum =
                (Enum as
                              IQueryable<T>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<T>)
                       Enum =
                (Enum as
                              IOrderedEnumerable<T>).ThenByDescending(keySelector.Compile());
                else
                       Enum = Enum.OrderByDescending(keySelector.Compile());

                return;
            }//Append
          
        }//CompositeKeySortRule
	
	}//FileSystemQuery	
}//GarreLix.FileSystem.UI.FileSystemVShellDB
