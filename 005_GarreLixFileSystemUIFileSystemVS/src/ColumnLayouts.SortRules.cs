/*
 * Defines nested sort rules for ColumnLayouts: two rules that order a sequence or query by one
 * string member each, and command rules built on view column types. Each sort rule's Append turns
 * the incoming sequence into an ordered one, using ThenBy when the input already carries an
 * ordering and OrderBy otherwise. AppendAndContinue follows NextInChain, so several rules stack
 * into one multi-key ordering. The Append overload that takes a parameter expression stores it in
 * SortContext.CachedParameter, and the simpler overloads reuse it to build their key lambdas. Each
 * child builder collects the other rules into a list, adds more when
 * FileSystemSyncView.IsInitialized is set, and publishes the list as Items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnLayouts : DependencyObject, IPagedDocument
	{
		public partial class EmptyQuery<ItemType> : AppendResult
		{
			/// <summary>
			/// Sets only three flags. IsRequired is not assigned here, so it keeps whatever value
			/// the base construction gave it; the four-argument form below sets it explicitly.
			/// </summary>
			public EmptyQuery( bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public EmptyQuery( bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// The copy is built through the parameterless constructor, so flag values passed to
			/// the other constructors are not carried over to it.
			/// </summary>
			public override AppendResult CreateInstance()
				{return new EmptyQuery<ItemType>();}
			public override string Name
			{
				get { return "FileID"; }
			}
			/// <summary>
			/// Both key lambdas below write this same member name as their own literal instead of
			/// reading Property. Changing this getter alone does not change which member the rule
			/// sorts on.
			/// </summary>
			public override string Property
			{
				get { return "__390303800"; }
			}
            
			/// <summary>
			/// Reads always yield null and assignments are discarded, so chaining is driven by
			/// NextInChain rather than by this property.
			/// </summary>
			public override AppendResult Next
			{
				get { return null; }
				set { }
			}
			/// <summary>
			/// Append here always reports success and returns this instance as last, so the chain
			/// continues whenever NextInChain is set. Example: with a List&lt;T&gt; as input, this
			/// rule applies OrderBy. The next rule then receives an IOrderedEnumerable and applies
			/// ThenBy, which gives a two-key sort.
			/// </summary>
			public override void AppendAndContinue<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
			{
				AppendResult last;
				this.Append(ref Enum, out last, out succeeded);
				if (!(last.NextInChain == null || !succeeded))
					last.NextInChain.AppendAndContinue(ref Enum, out succeeded);
			}

			/// <summary>
			/// Passes a Nullable&lt;bool&gt; with no value, so the direction falls back to
			/// DefaultAscending.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded)
			{
				Append(ref Enum, new System.Nullable<bool>(), out last, out succeeded);
			}
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, System.Nullable<bool> sortAscending, out AppendResult last, out bool succeeded)
			{
				succeeded = true;
				last = this;
              
				// A null direction uses DefaultAscending. A true direction sorts ascending even
				// when DefaultAscending is false, and a false direction sorts descending.
				bool isAscending = !sortAscending.HasValue ? DefaultAscending : sortAscending.Value;
                
				Expression<System.Func<TElement, string>> keySelector;
                        {
                            // The lambda's parameter must be the same ParameterExpression instance
                            // that its body refers to. If CachedMemberSource was built from
                            // CachedParameter, a fresh parameter here would leave the body
                            // pointing at an unbound variable, and Compile would throw.
                            System.Linq.Expressions.ParameterExpression parameter =
                                 SortContext.CachedParameter == null
                                    ? Expression.Parameter(typeof(ItemType), "d")
                                    : SortContext.CachedParameter;
                            keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource, "__390303800"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
                        }
				// The compiled delegate serves the in-memory branches. The expression tree itself
				// is kept for the IQueryable branches so that a query provider can translate it.
				// The delegate is compiled on every call, whichever branch runs.
				System.Func<TElement, string> compiledKey =
					keySelector.Compile();

				// A provider's query object can implement IOrderedQueryable even before any
				// ordering has been applied. Checking that the expression's static type is
				// IOrderedQueryable confirms that an OrderBy call is already at the top of the
				// tree, so ThenBy only stacks on a real ordering.
				if(Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if( isAscending )
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else 
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else if(Enum is IQueryable<TElement>)
				{
					// A query with no ordering yet starts a fresh primary ordering on this key.
					if( isAscending )
						Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
					else 
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else if(Enum is IOrderedEnumerable<TElement>)
				{
					// An in-memory sequence that is already sorted keeps its earlier keys, and
					// this key only breaks ties among elements that compare equal on them.
					if( isAscending )
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey);
					else 
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
				}
				else
				{
					// Any other sequence, such as a plain array or list, gets this key as its
					// first ordering.
					if( isAscending )
						Enum = Enum.OrderBy(compiledKey);
					else 
						Enum = Enum.OrderByDescending(compiledKey);
				}
			}
			/// <summary>
			/// The caller supplies both the parameter and the expression that the member is read
			/// from. This lets the key reach a member nested inside the element, as long as
			/// memberSource is built on parameterExpr.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameterExpr, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TElement> Enum, System.Nullable<bool> sortAscending, out AppendResult last, out bool succeeded)
			{
				succeeded = true;
				last = this;
              
				bool isAscending = !sortAscending.HasValue ? DefaultAscending : sortAscending.Value;
                
                // Only the parameter is stored. CachedMemberSource is read by the overload above
                // but is not written here, so later calls there pair this parameter with whatever
                // source was cached earlier, or with the parameter itself if none was.
                SortContext.CachedParameter = parameterExpr;
				// There is no null fallback in this overload. Expression.PropertyOrField throws
				// ArgumentNullException when memberSource is null.
				Expression<System.Func<TElement, string>> keySelector = 
					Expression.Lambda(Expression.PropertyOrField(memberSource, "__390303800"), new ParameterExpression[] { parameterExpr }) as Expression<Func<TElement, string>>;
				System.Func<TElement, string> compiledKey =
					keySelector.Compile();

				if(Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if( isAscending )
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else 
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else if(Enum is IQueryable<TElement>)
				{
					if( isAscending )
						Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
					else 
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else if(Enum is IOrderedEnumerable<TElement>)
				{
					if( isAscending )
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey);
					else 
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
				}
				else
				{
					if( isAscending )
						Enum = Enum.OrderBy(compiledKey);
					else 
						Enum = Enum.OrderByDescending(compiledKey);
				}
			}
            
			/// <summary>
			/// Builds the list of rules offered alongside this one. The list never includes an
			/// EmptyQuery itself. With FileSystemSyncView initialized it holds 1 + 8 + 15 + 1 = 25
			/// entries, plus at most one GroupMarker column; otherwise it holds 1 entry, or 2 with
			/// a GroupMarker.
			/// </summary>
			protected override void BuildChildren()
			{
				List<AppendResult> XHorizon_NEXT;
                AppendResult XVertical;
				XHorizon_NEXT = new List<AppendResult> {
                    new AscendingSort<ItemType>(true, false, false, false)
				};
				// Each of the three initialized checks appends its own block, always in the same
				// order, so list positions stay fixed for a given IsInitialized state.
				if(FileSystemSyncView.IsInitialized)
				{
					XHorizon_NEXT.AddRange(new AppendResult[] {
							new OpenCommand<ItemType>(true, false, false, false),
							new SaveCommand<ItemType>(true, false, false, false),
							new ExportCommand<ItemType>(true, false, false, false),
							new ArchiveSetting<ItemType>(true, true, false, false),
							new CacheSetting<ItemType>(true, false, false, false),
							new LogSetting<ItemType>(true, false, false, false),
							new RefreshCommand<ItemType>(true, true, false, false),
							new HelpCommand<ItemType>(true, true, false, false)
					});
				}
                if (FileSystemSyncView.IsInitialized)
                {
                    XHorizon_NEXT.AddRange(new AppendResult[] {
							new SettingsCommand<ItemType>(false, false, false, true),
							new FolderDefaults<ItemType>(false, false, false, true),
							new ArchiveDefaults<ItemType>(true, false, false, true),
							new ExitCommand<ItemType>(true, true, true, false),
							new LegacyDefaults<ItemType>(true, false, false, false),
							new ReadOnlyDefaults<ItemType>(true, true, false, true),
							new CopyCommand<ItemType>(false, false, true, false),
							new AdvancedLayout<ItemType>(false, false, true, false),
							new CompactLayout<ItemType>(false, false, false, false),
							new ReportLayout<ItemType>(true, true, true, false),
							new PrintLayout<ItemType>(true, true, true, false),
							new ArchiveColumnLayout<ItemType>(true, true, false, false),
							new BackupColumnLayout<ItemType>(true, true, false, false),
						    new CutCommand<ItemType>(true, true, false, false),
							new ExtendedColumnLayout<ItemType>(true, true, false, true)
					});
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    XHorizon_NEXT.AddRange(new AppendResult[] {
							new CloneableColumn<ItemType>(false, false, false)
					});
                }
				// When this rule has default sorting disabled, the children keep their own
				// DisableDefaultSort values and no GroupMarker column is added.
				if( !DisableDefaultSort)
				{
					// Each child is switched to allow default sorting, matching this rule's own
					// setting.
					foreach(AppendResult item in XHorizon_NEXT)
					{
                        XVertical = item;
						XVertical.DisableDefaultSort = false;
					}

					// When there is no column source, the list ends with the rules built above.
					if( 
						ColumnSource
						!=
						null
					)
					{
						// Only the first GroupMarker in column order is taken. The break stops the
						// scan, so later markers are never added.
						foreach(AppendResult column in 
							ColumnSource.Columns)
							if((XVertical = column) is GroupMarker)
							{
								XHorizon_NEXT.Add(XVertical);
								break;
							}
					}
				}
				// Items receives an array copy, so the local list is not shared with it after this
				// point.
				Items = XHorizon_NEXT.ToArray();
			}
		}
        /// <summary>
        /// Behaves like EmptyQuery in every method, but its key lambdas read the member named by
        /// this class's own Property.
        /// </summary>
        public class AscendingSort<ItemType> : AppendResult
        {
            /// <summary>
            /// Used by CreateInstance. All flags keep their default values.
            /// </summary>
            public AscendingSort() : base() { }
            public AscendingSort(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public AscendingSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            public override AppendResult CreateInstance()
            {
                return new AscendingSort<ItemType>();
            }
            public override string Name
            {
                get { return "InfoPlaceHolder"; }
            }
            public override string Property
            {
                get { return "__1673830117"; }
            }

            public override AppendResult Next
            {
                get { return null; }
                set { }
            }
            /// <summary>
            /// The chain continues whenever NextInChain is set, because Append here always succeeds
            /// and returns this instance as last.
            /// </summary>
            public override void AppendAndContinue<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult last;
                this.Append(ref Enum, out last, out succeeded);
                if (!(last.NextInChain == null || !succeeded))
                    last.NextInChain.AppendAndContinue(ref Enum, out succeeded);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded)
            {
                Append(ref Enum, new System.Nullable<bool>(), out last, out succeeded);
            }
            /// <summary>
            /// Chooses among the same four branches as EmptyQuery. A query or sequence that is
            /// already ordered gets ThenBy or ThenByDescending; anything else gets OrderBy or
            /// OrderByDescending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, System.Nullable<bool> sortAscending, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = this;

                bool isAscending = !sortAscending.HasValue ? DefaultAscending : sortAscending.Value;

                Expression<System.Func<TElement, string>> keySelector;
                {
                    // When no parameter is cached yet, a new one of type ItemType is made. That
                    // type must equal TElement, or the typed cast below yields null.
                    System.Linq.Expressions.ParameterExpression parameter =
                         SortContext.CachedParameter == null
                            ? Expression.Parameter(typeof(ItemType), "d")
                            : SortContext.CachedParameter;
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource, "__1673830117"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
                }
                System.Func<TElement, string> compiledKey =
                    keySelector.Compile();

                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (isAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
                }
                else
                {
                    if (isAscending)
                        Enum = Enum.OrderBy(compiledKey);
                    else
                        Enum = Enum.OrderByDescending(compiledKey);
                }
            }
            public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameterExpr, System.Linq.Expressions.Expression memberSource, ref IEnumerable<TElement> Enum, System.Nullable<bool> sortAscending, out AppendResult last, out bool succeeded)
            {
                succeeded = true;
                last = this;

                bool isAscending = !sortAscending.HasValue ? DefaultAscending : sortAscending.Value;

                // The next call to the parameterless overloads on any rule reuses this parameter
                // through SortContext.
                SortContext.CachedParameter = parameterExpr;
                Expression<System.Func<TElement, string>> keySelector =
                    Expression.Lambda(Expression.PropertyOrField(memberSource, "__1673830117"), new ParameterExpression[] { parameterExpr }) as Expression<Func<TElement, string>>;
                System.Func<TElement, string> compiledKey =
                    keySelector.Compile();

                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (isAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
                }
                else
                {
                    if (isAscending)
                        Enum = Enum.OrderBy(compiledKey);
                    else
                        Enum = Enum.OrderByDescending(compiledKey);
                }
            }

            /// <summary>
            /// Mirrors EmptyQuery's builder, except that this list starts with an EmptyQuery and
            /// never includes an AscendingSort.
            /// </summary>
            protected override void BuildChildren()
            {
                List<AppendResult> XHorizon_NEXT;
                AppendResult XVertical;
                // Holds 1 entry, or 25 entries once FileSystemSyncView is initialized, before any
                // GroupMarker column is added.
                XHorizon_NEXT = new List<AppendResult> {
                  new EmptyQuery<ItemType>(false, false, false, false)
                };
                if (FileSystemSyncView.IsInitialized)
                {
                    XHorizon_NEXT.AddRange(new AppendResult[] {
							new OpenCommand<ItemType>(true, false, false, false),
							new SaveCommand<ItemType>(true, false, false, false),
							new ExportCommand<ItemType>(true, false, false, false),
							new ArchiveSetting<ItemType>(true, true, false, false),
							new CacheSetting<ItemType>(true, false, false, false),
							new LogSetting<ItemType>(true, false, false, false),
							new RefreshCommand<ItemType>(true, true, false, false),
							new HelpCommand<ItemType>(true, true, false, false)
					});
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    XHorizon_NEXT.AddRange(new AppendResult[] {
							new SettingsCommand<ItemType>(false, false, false, true),
							new FolderDefaults<ItemType>(false, false, false, true),
							new ArchiveDefaults<ItemType>(true, false, false, true),
							new ExitCommand<ItemType>(true, true, true, false),
							new LegacyDefaults<ItemType>(true, false, false, false),
							new ReadOnlyDefaults<ItemType>(true, true, false, true),
							new CopyCommand<ItemType>(false, false, true, false),
							new AdvancedLayout<ItemType>(false, false, true, false),
							new CompactLayout<ItemType>(false, false, false, false),
							new ReportLayout<ItemType>(true, true, true, false),
							new PrintLayout<ItemType>(true, true, true, false),
							new ArchiveColumnLayout<ItemType>(true, true, false, false),
							new BackupColumnLayout<ItemType>(true, true, false, false),
						    new CutCommand<ItemType>(true, true, false, false),
							new ExtendedColumnLayout<ItemType>(true, true, false, true)
					});
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    XHorizon_NEXT.AddRange(new AppendResult[] {
							new CloneableColumn<ItemType>(false, false, false)
					});
                }
                // The same gate as in EmptyQuery decides whether children have default sorting
                // re-enabled and whether a GroupMarker is appended.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in XHorizon_NEXT)
                    {
                        XVertical = item;
                        XVertical.DisableDefaultSort = false;
                    }

                    if (
                        ColumnSource
                        !=
                        null
                    )
                    {
                        // The break keeps at most one GroupMarker column in the list.
                        foreach (AppendResult column in
                            ColumnSource.Columns)
                            if ((XVertical = column) is GroupMarker)
                            {
                                XHorizon_NEXT.Add(XVertical);
                                break;
                            }
                    }
                }
                Items = XHorizon_NEXT.ToArray();
            }
        }
		/// <summary>
		/// Takes its sorting behaviour from the base column type. It supplies only its
		/// constructors, a Clone, and the list of sibling rules built in InitializeSteps.
		/// </summary>
		public class OpenCommand<ItemType> : FileListView17.ImageTitleSort<ItemType>
		{
			public OpenCommand() : base(){}
			public OpenCommand( bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated){}
			public OpenCommand( bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated){}
			/// <summary>
			/// Uses the parameterless constructor, so the four flags given to the other
			/// constructors are not copied.
			/// </summary>
			public override AppendResult Clone()
				{return new OpenCommand<ItemType>();}
			/// <summary>
			/// Follows the same pattern as the sort rules' child builders. The list holds both sort
			/// rules and every command listed there except OpenCommand.
			/// </summary>
			protected override void InitializeSteps()
			{
				List<AppendResult> XHorizon_NEXT;
                AppendResult XVertical;
				// Both sort rules come first: EmptyQuery at index 0, then AscendingSort at index
				// 1.
				XHorizon_NEXT = new List<AppendResult> {
                  new EmptyQuery<ItemType>(false, false, false, false),
                 new AscendingSort<ItemType>(true, false, false, false)
				};
				if(FileSystemSyncView.IsInitialized)
				{
					// Only seven entries are added here, because OpenCommand leaves itself out.
					// When initialized, the total is 2 + 7 + 15 + 1 = 25.
					XHorizon_NEXT.AddRange(new AppendResult[] {
							new SaveCommand<ItemType>(true, false, false, false),
							new ExportCommand<ItemType>(true, false, false, false),
							new ArchiveSetting<ItemType>(true, true, false, false),
							new CacheSetting<ItemType>(true, false, false, false),
							new LogSetting<ItemType>(true, false, false, false),
							new RefreshCommand<ItemType>(true, true, false, false),
							new HelpCommand<ItemType>(true, true, false, false)
					});
				}
                if (FileSystemSyncView.IsInitialized)
                {
                    XHorizon_NEXT.AddRange(new AppendResult[] {
							new SettingsCommand<ItemType>(false, false, false, true),
							new FolderDefaults<ItemType>(false, false, false, true),
							new ArchiveDefaults<ItemType>(true, false, false, true),
							new ExitCommand<ItemType>(true, true, true, false),
							new LegacyDefaults<ItemType>(true, false, false, false),
							new ReadOnlyDefaults<ItemType>(true, true, false, true),
							new CopyCommand<ItemType>(false, false, true, false),
							new AdvancedLayout<ItemType>(false, false, true, false),
							new CompactLayout<ItemType>(false, false, false, false),
							new ReportLayout<ItemType>(true, true, true, false),
							new PrintLayout<ItemType>(true, true, true, false),
							new ArchiveColumnLayout<ItemType>(true, true, false, false),
							new BackupColumnLayout<ItemType>(true, true, false, false),
						    new CutCommand<ItemType>(true, true, false, false),
							new ExtendedColumnLayout<ItemType>(true, true, false, true)
					});
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    XHorizon_NEXT.AddRange(new AppendResult[] {
							new CloneableColumn<ItemType>(false, false, false)
					});
                }
				// DisableDefaultSort decides whether children have default sorting re-enabled and
				// whether the first GroupMarker column from ColumnSource is appended.
				if( !DisableDefaultSort)
				{
					foreach(AppendResult item in XHorizon_NEXT)
					{
                        XVertical = item;
						XVertical.DisableDefaultSort = false;
					}

					if( 
						ColumnSource
						!=
						null
					)
					{
						foreach(AppendResult column in 
							ColumnSource.Columns)
							if((XVertical = column) is GroupMarker)
							{
								XHorizon_NEXT.Add(XVertical);
								break;
							}
					}
				}
				// Items receives a fresh array built from the list.
				Items = XHorizon_NEXT.ToArray();
			}
		}
		/// <summary>
		/// Based on a date column type, with the same child-list pattern under the
		/// BuildPropertyCriteria hook.
		/// </summary>
		public class SaveCommand<ItemType> : FileListView17.DateSortColumn<ItemType>
		{
			public SaveCommand() : base(){}
			public SaveCommand( bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated){}
			public SaveCommand( bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated){}
			/// <summary>
			/// The copy starts from the parameterless constructor, so constructor flags are not
			/// carried over.
			/// </summary>
			public override AppendResult Clone()
				{return new SaveCommand<ItemType>();}
			/// <summary>
			/// The list holds both sort rules and every command listed there except SaveCommand,
			/// which gives 25 entries when FileSystemSyncView is initialized.
			/// </summary>
			protected override void BuildPropertyCriteria()
			{
				List<AppendResult> XHorizon_NEXT;
                AppendResult XVertical;
				XHorizon_NEXT = new List<AppendResult> {
                  new EmptyQuery<ItemType>(false, false, false, false),
                 new AscendingSort<ItemType>(true, false, false, false)
				};
				if(FileSystemSyncView.IsInitialized)
				{
					// OpenCommand takes the first slot that SaveCommand holds in the other lists;
					// SaveCommand itself is left out.
					XHorizon_NEXT.AddRange(new AppendResult[] {
							new OpenCommand<ItemType>(true, false, false, false),
							new ExportCommand<ItemType>(true, false, false, false),
							new ArchiveSetting<ItemType>(true, true, false, false),
							new CacheSetting<ItemType>(true, false, false, false),
							new LogSetting<ItemType>(true, false, false, false),
							new RefreshCommand<ItemType>(true, true, false, false),
							new HelpCommand<ItemType>(true, true, false, false)
					});
				}
                if (FileSystemSyncView.IsInitialized)
                {
                    XHorizon_NEXT.AddRange(new AppendResult[] {
							new SettingsCommand<ItemType>(false, false, false, true),
							new FolderDefaults<ItemType>(false, false, false, true),
							new ArchiveDefaults<ItemType>(true, false, false, true),
							new ExitCommand<ItemType>(true, true, true, false),
							new LegacyDefaults<ItemType>(true, false, false, false),
							new ReadOnlyDefaults<ItemType>(true, true, false, true),
							new CopyCommand<ItemType>(false, false, true, false),
							new AdvancedLayout<ItemType>(false, false, true, false),
							new CompactLayout<ItemType>(false, false, false, false),
							new ReportLayout<ItemType>(true, true, true, false),
							new PrintLayout<ItemType>(true, true, true, false),
							new ArchiveColumnLayout<ItemType>(true, true, false, false),
							new BackupColumnLayout<ItemType>(true, true, false, false),
						    new CutCommand<ItemType>(true, true, false, false),
							new ExtendedColumnLayout<ItemType>(true, true, false, true)
					});
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    XHorizon_NEXT.AddRange(new AppendResult[] {
							new CloneableColumn<ItemType>(false, false, false)
					});
                }
				// When default sorting is enabled, each child's flag is cleared and at most one
				// GroupMarker column is appended.
				if( !DisableDefaultSort)
				{
					foreach(AppendResult item in XHorizon_NEXT)
					{
                        XVertical = item;
						XVertical.DisableDefaultSort = false;
					}

					if( 
						ColumnSource
						!=
						null
					)
					{
						foreach(AppendResult column in 
							ColumnSource.Columns)
							if((XVertical = column) is GroupMarker)
							{
								XHorizon_NEXT.Add(XVertical);
								break;
							}
					}
				}
				Items = XHorizon_NEXT.ToArray();
			}
		}
		public partial class ExportCommand<ItemType> : FileListView17.TakenOnSortCriterion<ItemType>
		{
			/// <summary>
			/// Adds only constructors and a copy method; the ordering logic comes from the base
			/// criterion type.
			/// </summary>
			public ExportCommand() : base(){}
			public ExportCommand( bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated){}
			public ExportCommand( bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated){}
			/// <summary>
			/// Like the other copy methods, this returns an instance built with the parameterless
			/// constructor, so the flag values passed to the other constructors are not carried
			/// over to the copy.
			/// </summary>
			public override AppendResult CloneTakenOn()
				{return new ExportCommand<ItemType>();}
		}
	}
}
