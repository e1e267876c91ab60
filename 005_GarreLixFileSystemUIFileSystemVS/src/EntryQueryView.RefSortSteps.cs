/*
 * Builds LINQ sort chains for entry queries out of linked rule objects. ColumnSortStepSix is a
 * terminal step: it turns a member path into a key selector over AllocatedSize and adds OrderBy or
 * ThenBy to the sequence, and its LoadRules assembles an ordered rule list that may end with a
 * group marker. EntryCategoryRef, FileSysTypeRef, ExtensionSortColumn and OptionalSortStepFour are
 * navigation rules, each extending the member path by one property (Files, Folders2, Parent,
 * Attachments). Each hands the parameter and path to its Next rule, both as arguments and through
 * that rule's SortContext. CurrentTable passes the parameter on but clears the cached path, so the
 * rule after it starts again from the item itself, and ApplyTo continues with the NextStep of the
 * last rule reached once a chain resolves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	//////////////////////////////////////////////////////////////////////////////////////////////
	public partial class EntryQueryView : DependencyObject, IPagedDocument
	{
		public partial class ColumnSortStepSix<ItemType> : AppendResult
		{
			//////////////////////////////////////////////////////////////////////////////////
			public override void Append<TItem>(ParameterExpression parameter, Expression memberSource,
				ref IEnumerable<TItem> Enum, bool? asc,
				out AppendResult last, out bool resolved)
			{
				// Always reports resolved and names itself as the last rule, so a caller's ApplyTo
				// may go on to this rule's NextStep.
				resolved = true ;
				last = this ;
				// A null asc falls back to DefaultAscending; for example asc = false gives a
				// descending sort whatever DefaultAscending holds.
				var ascending = asc.HasValue ? asc.Value : this.DefaultAscending ; 

				// Caches the parameter so rules chained after this one can build selectors over
				// the same lambda parameter.
				this.SortContext.CachedParameter = parameter ;
				// The key is memberSource.AllocatedSize; reached through EntryCategoryRef the
				// lambda is d => d.Files.AllocatedSize. The as-cast needs the lambda to take TItem
				// and yield long?, so the parameter must be of type TItem and the member typed
				// long?.
				var keySelector = Expression.Lambda (Expression.PropertyOrField (memberSource, "AllocatedSize"), parameter) as Expression<Func<TItem, long?>> ;

				// The compiled delegate serves the in-memory branches, while the expression tree
				// itself is passed to the IQueryable branches so a query provider can translate
				// it.
				var compiledKey = keySelector.Compile () ;  


				// ThenBy keeps the earlier ordering as the primary key. A source can implement
				// IOrderedQueryable without having been sorted, so this also requires the query
				// expression to be typed IOrderedQueryable, as Queryable.OrderBy and ThenBy calls
				// are; otherwise the query is treated as unsorted below.
				if (Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
				{
					if (ascending)
						Enum = (Enum as IOrderedQueryable<TItem>).ThenBy (keySelector) ;
					else
						Enum = (Enum as IOrderedQueryable<TItem>).ThenByDescending (keySelector) ;
				}
				else if (Enum is IQueryable<TItem>)
				{
					// An unsorted query starts a new ordering with this key as the primary key.
					if (ascending)
						Enum = (Enum as IQueryable<TItem>).OrderBy (keySelector) ;
					else
						Enum = (Enum as IQueryable<TItem>).OrderByDescending (keySelector) ;
				}
				else if (Enum is IOrderedEnumerable<TItem>)
				{
					// An in-memory sequence already sorted by LINQ to Objects gets this key as a
					// secondary key.
					if (ascending)
						Enum = (Enum as IOrderedEnumerable<TItem>).ThenBy (compiledKey) ;
					else
						Enum = (Enum as IOrderedEnumerable<TItem>).ThenByDescending (compiledKey) ;
				}
				else
				{
					// Any other sequence, such as a plain list or array, gets a new ordering with
					// this key as the only key.
					if (ascending)
						Enum = Enum.OrderBy (compiledKey) ;
					else
						Enum = Enum.OrderByDescending (compiledKey) ; 
				}
			}
			//////////////////////////////////////////////////////////////////////////////////
			protected override void LoadRules ()
			{
				// Items keeps the list order: these six steps come first, then the four navigation
				// rules when they are added, then at most one group marker.
				var rules = new List<AppendResult>
						         {
                               new EntryQueryView.EntryIdSort<ItemType>(false, false, false, false),
                               new EntryQueryView.DescendingSortColumn<ItemType>(false, false, false, false),
                               new EntryQueryView.ColumnSortStepTwo<ItemType>(false, false, false, false),
                               new EntryQueryView.ColumnSortStepThree<ItemType>(true, true, false, false),
                               new EntryQueryView.ColumnSortStepFour<ItemType>(true, true, false, false),
                               new EntryQueryView.ColumnSortStepFive<ItemType>(true, true, false, false)
                            } ;

				// The four navigation rules are added only when FileSystemSyncView has been
				// initialized; otherwise Items holds just the six fixed steps plus any group
				// marker.
				if (FileSystemSyncView.IsInitialized) 
				{
               rules.AddRange (new AppendResult[]
                            {
                               new EntryQueryView.EntryCategoryRef<ItemType>(true, false, false)/*EntryCategory*/,
                               new EntryQueryView.FileSysTypeRef<ItemType>(true, false, false)/*FileSysType*/,
                               new EntryQueryView.ExtensionSortColumn<ItemType>(true, false, false)/*Upper*/,
                               new EntryQueryView.OptionalSortStepFour<ItemType>(true, false, false)/*RemoteSite*/
                            }) ;
            }

				// When this rule's own DisableDefaultSort is false, it clears the flag on every
				// rule gathered so far and only then looks for a group marker. The marker is added
				// after that loop, so its own flag is left as it was.
				if (DisableDefaultSort == false)
				{
					foreach (AppendResult d in rules)
						d.DisableDefaultSort = false ;

					// With no ColumnSource no marker is added, and Items holds only the rules
					// built above.
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							// Only the first GroupMarker in column order is appended; the break
							// stops there even if later columns are markers too.
							if(column is GroupMarker)
							{
								rules.Add (column) ;
								break ;
							}
						}
					}
				}

           // Each call builds a fresh array from the list and replaces Items with it.
           Items = rules.ToArray () ;
			}
			//////////////////////////////////////////////////////////////////////////////////
		}
		//////////////////////////////////////////////////////////////////////////////////////////
		public class EntryCategoryRef<ItemType> : AppendResult // EntryCategory
		{
			/// <summary>
			/// Backing store for Next: the rule that receives this rule's extended member path.
			/// While it is null, every Append leaves the sequence untouched, reports resolved and
			/// returns no last rule.
			/// </summary>
			AppendResult nextRule = null ;

			/// <summary>
			/// Set EXPECTED to be loaded
			/// </summary>
			protected NoteTreeModel set = null ;

			//////////////////////////////////////////////////////////////////////////////////
			public EntryCategoryRef()
			{
				// Group-only and not disabling the default sort. This is the form CreateEmpty
				// returns; IsFileAttribute, IsSet and IsNegated are not set here.
				IsGroupOnly = true ;
				DisableDefaultSort = false ;
			}

            //////////////////////////////////////////////////////////////////////////////////
			public
				EntryCategoryRef(bool isFileAttribute, bool isSet, bool isNegated)
			{
				// Copies the three flags; IsGroupOnly and DisableDefaultSort take the same values
				// whatever the arguments.
				IsFileAttribute = isFileAttribute ;
				IsSet = isSet ;
				IsGroupOnly = true ;

				IsNegated = isNegated ;
				DisableDefaultSort = false ;
			}
			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult
				CreateEmpty ()
			{
				// Returns a bare instance from the parameterless constructor, with no Next and no
				// loaded set.
				return new EntryQueryView.EntryCategoryRef<ItemType> () ;
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult Clone ()
			{
				// The base copy is cast back to this type to copy set, so base.Clone must return
				// an EntryCategoryRef<ItemType>. The clone shares the original's NoteTreeModel
				// instead of loading its own.
				AppendResult copy = base.Clone() ;

				(copy as EntryQueryView.EntryCategoryRef<ItemType>).set = set ;

				return copy ;
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override string Name
			{
				get 
				{
					return "EntryCategoryRef" ;
				}
			}
			//////////////////////////////////////////////////////////////////////////////////
			public override string
				Property
			{
				get
				{
					// Property names the member this rule steps through, the same name both
					// path-building Append overloads use.
					return "Files" ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult
				Next 
			{
				get
				{
					return nextRule ;
				}

				set
				{
					nextRule = value ;
				}
			}

			/// <summary>
			/// Runs this rule's chain. Only if the chain resolved and reached a last rule with a
			/// NextStep does it apply that step to the already sorted sequence; resolved then ends
			/// as that step's result.
			/// </summary>
			public override void ApplyTo<TItem>(ref IEnumerable<TItem> Enum, out bool resolved)
			{
				AppendResult last ;
				Append<TItem>(ref Enum, out last, out resolved) ;

				if (null != last && null != last.NextStep && resolved /* Next exist and all resolved*/)
						last.NextStep.ApplyTo<TItem> (ref Enum, out resolved) ;
			}

			public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult last, out bool resolved)
			{
				// Passing null for asc lets the terminal step fall back to its DefaultAscending.
				Append<TItem>(ref Enum, null, out last, out resolved) ;
			}

			public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? asc,
				out AppendResult last, out bool resolved)
			{
				// With no Next the sequence stays as it was, resolved is true and last is null, so
				// ApplyTo stops after this rule.
				resolved = true ;

				last = null ;

				if (Next != null)
				{
					// Entry at the start of a chain: reuses the parameter cached in SortContext,
					// or else makes a new one named d of type ItemType.
					var parameter = SortContext.CachedParameter == null ? Expression.Parameter (typeof (ItemType), "d") : SortContext.CachedParameter ;

					// Extends the cached path by Files, or starts the path at the parameter. For
					// example, with nothing cached the path is d.Files; with d.Parent cached it is
					// d.Parent.Files.
					var memberSource = Expression.PropertyOrField (SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource, "Files") ; 

					// The parameter and new path are stored in Next's SortContext as well as
					// passed as arguments, so Next can also start from them through its
					// parameterless overloads.
					Next.SortContext.CachedParameter = parameter ;
					Next.SortContext.CachedMemberSource = memberSource ;

					// Next sets last and resolved; this rule only forwards them.
					Next.Append<TItem>(parameter, memberSource, ref Enum, asc, out last, out resolved) ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override void Append<TItem>(ParameterExpression parameter, Expression memberSource,
				ref IEnumerable<TItem> Enum, bool? asc,
				out AppendResult last, out bool resolved)
			{
				resolved = true ;
				last = null ;

				if (Next != null)
				{
					// Called from an earlier rule in the chain: its parameter and path are cached
					// here first, and the Files step is then built on the cached path.
					this.SortContext.CachedParameter = parameter ;
					this.SortContext.CachedMemberSource = memberSource ;

					memberSource = Expression.PropertyOrField (
						SortContext.CachedMemberSource == null ?
								memberSource as ParameterExpression : SortContext.CachedMemberSource
								, "Files") ;

					// For example, given d and d.Parent, Next receives d and d.Parent.Files, and a
					// ColumnSortStepSix placed there would sort by d.Parent.Files.AllocatedSize.
					Next.SortContext.CachedParameter = parameter ;
					Next.SortContext.CachedMemberSource = memberSource ;

					Next.Append<TItem>(parameter, memberSource, ref Enum, asc, out last, out resolved) ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			protected override void LoadRules ()
			{
				// Loads a new NoteTreeModel into set, replacing any instance shared through Clone,
				// and initializes its columns before SortedItems is read.
				set = new NoteTreeModel () ;
				set.InitializeColumns(true) ;

				List<AppendResult> rules = new List<AppendResult>();
            
				// Items holds each node's SortRule in SortedItems order, each with the default
				// sort enabled again; the foreach cast requires every item to be a FileNode.
				foreach (FileNode d in set.SortedItems)
				{
					rules.Add (d.SortRule) ; 
					d.SortRule.DisableDefaultSort = false ;
				}

				Items = rules.ToArray () ;
			}
			//////////////////////////////////////////////////////////////////////////////////
		}
		//////////////////////////////////////////////////////////////////////////////////////////
		public class FileSysTypeRef<ItemType> : AppendResult //  FileSysType
		{
			/// <summary>
			/// Built the same way as EntryCategoryRef, with Folders2 as the path step and a
			/// FileSysTypeCatalog as the loaded set.
			/// </summary>
			AppendResult nextRule = null ;

			/// <summary>
			/// Set EXPECTED to be loaded
			/// </summary>
			protected FileSysTypeCatalog set = null ;

			//////////////////////////////////////////////////////////////////////////////////
			public FileSysTypeRef()
			{
				IsGroupOnly = true ;
				DisableDefaultSort = false ;
			}

            //////////////////////////////////////////////////////////////////////////////////
			public
				FileSysTypeRef(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute ;
				IsSet = isSet ;
				IsGroupOnly = true ;

				IsNegated = isNegated ;
				DisableDefaultSort = false ;
			}
			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult
				CreateEmpty ()
			{
				return new EntryQueryView.FileSysTypeRef<ItemType> () ;
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult Clone ()
			{
				// Clones share the FileSysTypeCatalog instance held in set.
				AppendResult copy = base.Clone() ;

				(copy as EntryQueryView.FileSysTypeRef<ItemType>).set = set ;

				return copy ;
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override string Name
			{
				get 
				{
					return "FileSysTypeRef" ;
				}
			}
			//////////////////////////////////////////////////////////////////////////////////
			public override string
				Property
			{
				get
				{
					return "Folders2" ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult
				Next 
			{
				get
				{
					return nextRule ;
				}

				set
				{
					nextRule = value ;
				}
			}

			public override void ApplyTo<TItem>(ref IEnumerable<TItem> Enum, out bool resolved)
			{
				AppendResult last ;
				Append<TItem>(ref Enum, out last, out resolved) ;

				if (null != last && null != last.NextStep && resolved /* Next exist and all resolved*/)
						last.NextStep.ApplyTo<TItem> (ref Enum, out resolved) ;
			}

			public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult last, out bool resolved)
			{
				Append<TItem>(ref Enum, null, out last, out resolved) ;
			}

			public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? asc,
				out AppendResult last, out bool resolved)
			{
				resolved = true ;

				last = null ;

				if (Next != null)
				{
					var parameter = SortContext.CachedParameter == null ? Expression.Parameter (typeof (ItemType), "d") : SortContext.CachedParameter ;

					// For example d becomes d.Folders2, and a cached d.Files becomes
					// d.Files.Folders2.
					var memberSource = Expression.PropertyOrField (SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource, "Folders2") ; 

					Next.SortContext.CachedParameter = parameter ;
					Next.SortContext.CachedMemberSource = memberSource ;

					Next.Append<TItem>(parameter, memberSource, ref Enum, asc, out last, out resolved) ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override void Append<TItem>(ParameterExpression parameter, Expression memberSource,
				ref IEnumerable<TItem> Enum, bool? asc,
				out AppendResult last, out bool resolved)
			{
				resolved = true ;
				last = null ;

				if (Next != null)
				{
					this.SortContext.CachedParameter = parameter ;
					this.SortContext.CachedMemberSource = memberSource ;

					// The Folders2 step is appended to the path this rule was given, then passed
					// on with the same parameter.
					memberSource = Expression.PropertyOrField (
						SortContext.CachedMemberSource == null ?
								memberSource as ParameterExpression : SortContext.CachedMemberSource
								, "Folders2") ;

					Next.SortContext.CachedParameter = parameter ;
					Next.SortContext.CachedMemberSource = memberSource ;

					Next.Append<TItem>(parameter, memberSource, ref Enum, asc, out last, out resolved) ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			protected override void LoadRules ()
			{
				// Each load creates its own catalog and collects the SortRule of every FileNode it
				// lists.
				set = new FileSysTypeCatalog () ;
				set.InitializeColumns(true) ;

				List<AppendResult> rules = new List<AppendResult>();
            
				foreach (FileNode d in set.SortedItems)
				{
					rules.Add (d.SortRule) ; 
					d.SortRule.DisableDefaultSort = false ;
				}

				Items = rules.ToArray () ;
			}
			//////////////////////////////////////////////////////////////////////////////////
		}
		//////////////////////////////////////////////////////////////////////////////////////////
		public class ExtensionSortColumn<ItemType> : AppendResult // Upper
		{
			/// <summary>
			/// Navigation rule stepping through Parent; its loaded set is a new EntryQueryView, and
			/// Name reports UpperRef.
			/// </summary>
			AppendResult nextRule = null ;

			/// <summary>
			/// Set EXPECTED to be loaded
			/// </summary>
			protected EntryQueryView set = null ;

			//////////////////////////////////////////////////////////////////////////////////
			public ExtensionSortColumn()
			{
				IsGroupOnly = true ;
				DisableDefaultSort = false ;
			}

            //////////////////////////////////////////////////////////////////////////////////
			public
				ExtensionSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute ;
				IsSet = isSet ;
				IsGroupOnly = true ;

				IsNegated = isNegated ;
				DisableDefaultSort = false ;
			}
			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult
				CreateEmpty ()
			{
				return new EntryQueryView.ExtensionSortColumn<ItemType> () ;
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult Clone ()
			{
				AppendResult copy = base.Clone() ;

				(copy as EntryQueryView.ExtensionSortColumn<ItemType>).set = set ;

				return copy ;
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override string Name
			{
				get 
				{
					return "UpperRef" ;
				}
			}
			//////////////////////////////////////////////////////////////////////////////////
			public override string
				Property
			{
				get
				{
					return "Parent" ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult
				Next 
			{
				get
				{
					return nextRule ;
				}

				set
				{
					nextRule = value ;
				}
			}

			public override void ApplyTo<TItem>(ref IEnumerable<TItem> Enum, out bool resolved)
			{
				AppendResult last ;
				Append<TItem>(ref Enum, out last, out resolved) ;

				if (null != last && null != last.NextStep && resolved /* Next exist and all resolved*/)
						last.NextStep.ApplyTo<TItem> (ref Enum, out resolved) ;
			}

			public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult last, out bool resolved)
			{
				Append<TItem>(ref Enum, null, out last, out resolved) ;
			}

			public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? asc,
				out AppendResult last, out bool resolved)
			{
				resolved = true ;

				last = null ;

				if (Next != null)
				{
					var parameter = SortContext.CachedParameter == null ? Expression.Parameter (typeof (ItemType), "d") : SortContext.CachedParameter ;

					// For example d becomes d.Parent; two of these rules chained give
					// d.Parent.Parent.
					var memberSource = Expression.PropertyOrField (SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource, "Parent") ; 

					Next.SortContext.CachedParameter = parameter ;
					Next.SortContext.CachedMemberSource = memberSource ;

					Next.Append<TItem>(parameter, memberSource, ref Enum, asc, out last, out resolved) ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override void Append<TItem>(ParameterExpression parameter, Expression memberSource,
				ref IEnumerable<TItem> Enum, bool? asc,
				out AppendResult last, out bool resolved)
			{
				resolved = true ;
				last = null ;

				if (Next != null)
				{
					this.SortContext.CachedParameter = parameter ;
					this.SortContext.CachedMemberSource = memberSource ;

					memberSource = Expression.PropertyOrField (
						SortContext.CachedMemberSource == null ?
								memberSource as ParameterExpression : SortContext.CachedMemberSource
								, "Parent") ;

					Next.SortContext.CachedParameter = parameter ;
					Next.SortContext.CachedMemberSource = memberSource ;

					Next.Append<TItem>(parameter, memberSource, ref Enum, asc, out last, out resolved) ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			protected override void LoadRules ()
			{
				// Builds a separate EntryQueryView only to read its SortedItems; it is a new
				// instance, not the view that holds this rule.
				set = new EntryQueryView () ;
				set.InitializeColumns(true) ;

				List<AppendResult> rules = new List<AppendResult>();
            
				foreach (FileNode d in set.SortedItems)
				{
					rules.Add (d.SortRule) ; 
					d.SortRule.DisableDefaultSort = false ;
				}

				Items = rules.ToArray () ;
			}
			//////////////////////////////////////////////////////////////////////////////////
		}
		//////////////////////////////////////////////////////////////////////////////////////////
		public class OptionalSortStepFour<ItemType> : AppendResult // RemoteSite
		{
			/// <summary>
			/// Navigation rule stepping through Attachments, with a SitePager as its loaded set and
			/// RemoteSiteRef as its Name.
			/// </summary>
			AppendResult nextRule = null ;

			/// <summary>
			/// Set EXPECTED to be loaded
			/// </summary>
         protected SitePager set = null ;

			//////////////////////////////////////////////////////////////////////////////////
			public OptionalSortStepFour()
			{
				IsGroupOnly = true ;
				DisableDefaultSort = false ;
			}

            //////////////////////////////////////////////////////////////////////////////////
			public
				OptionalSortStepFour(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute ;
				IsSet = isSet ;
				IsGroupOnly = true ;

				IsNegated = isNegated ;
				DisableDefaultSort = false ;
			}
			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult
				CreateEmpty ()
			{
				return new EntryQueryView.OptionalSortStepFour<ItemType> () ;
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult Clone ()
			{
				AppendResult copy = base.Clone() ;

				(copy as EntryQueryView.OptionalSortStepFour<ItemType>).set = set ;

				return copy ;
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override string Name
			{
				get 
				{
					return "RemoteSiteRef" ;
				}
			}
			//////////////////////////////////////////////////////////////////////////////////
			public override string
				Property
			{
				get
				{
					return "Attachments" ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult
				Next 
			{
				get
				{
					return nextRule ;
				}

				set
				{
					nextRule = value ;
				}
			}

			public override void ApplyTo<TItem>(ref IEnumerable<TItem> Enum, out bool resolved)
			{
				AppendResult last ;
				Append<TItem>(ref Enum, out last, out resolved) ;

				if (null != last && null != last.NextStep && resolved /* Next exist and all resolved*/)
						last.NextStep.ApplyTo<TItem> (ref Enum, out resolved) ;
			}

			public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult last, out bool resolved)
			{
				Append<TItem>(ref Enum, null, out last, out resolved) ;
			}

			public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? asc,
				out AppendResult last, out bool resolved)
			{
				resolved = true ;

				last = null ;

				if (Next != null)
				{
					var parameter = SortContext.CachedParameter == null ? Expression.Parameter (typeof (ItemType), "d") : SortContext.CachedParameter ;

					// For example d becomes d.Attachments, and a cached d.Parent becomes
					// d.Parent.Attachments.
					var memberSource = Expression.PropertyOrField (SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource, "Attachments") ; 

					Next.SortContext.CachedParameter = parameter ;
					Next.SortContext.CachedMemberSource = memberSource ;

					Next.Append<TItem>(parameter, memberSource, ref Enum, asc, out last, out resolved) ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override void Append<TItem>(ParameterExpression parameter, Expression memberSource,
				ref IEnumerable<TItem> Enum, bool? asc,
				out AppendResult last, out bool resolved)
			{
				resolved = true ;
				last = null ;

				if (Next != null)
				{
					this.SortContext.CachedParameter = parameter ;
					this.SortContext.CachedMemberSource = memberSource ;

					memberSource = Expression.PropertyOrField (
						SortContext.CachedMemberSource == null ?
								memberSource as ParameterExpression : SortContext.CachedMemberSource
								, "Attachments") ;

					Next.SortContext.CachedParameter = parameter ;
					Next.SortContext.CachedMemberSource = memberSource ;

					Next.Append<TItem>(parameter, memberSource, ref Enum, asc, out last, out resolved) ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			protected override void LoadRules ()
			{
				// Each load creates its own SitePager and collects the SortRule of every FileNode
				// it lists.
				set = new SitePager () ;
				set.InitializeColumns(true) ;

				List<AppendResult> rules = new List<AppendResult>();
            
				foreach (FileNode d in set.SortedItems)
				{
					rules.Add (d.SortRule) ; 
					d.SortRule.DisableDefaultSort = false ;
				}

				Items = rules.ToArray () ;
			}
			//////////////////////////////////////////////////////////////////////////////////
		}
		//////////////////////////////////////////////////////////////////////////////////////////
		public class CurrentTable<ItemType> : GroupMarker // CurrentTable
		{
			public override string RuleKey
			{
				get
				{
					return "_1508652526" ;
				}
			}

			/// <summary>
			/// The rule that resumes after this marker, starting again from the item rather than
			/// from the path built so far.
			/// </summary>
			AppendResult nextRule = null ;

			//////////////////////////////////////////////////////////////////////////////////
			public CurrentTable()
			{
				// Only IsGroupOnly is set here; unlike the navigation rules, DisableDefaultSort is
				// not assigned and Clone is not overridden.
				IsGroupOnly = true ;
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override string Name
			{
				get 
				{
					return "CurrentTable" ;
				}
			}
			//////////////////////////////////////////////////////////////////////////////////
			public override string
				Property
			{
				get
				{
					return "__1879299157" ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult
				Next 
			{
				get
				{
					return nextRule ;
				}

				set
				{
					nextRule = value ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override AppendResult
				CreateEmpty ()
			{
				return new EntryQueryView.CurrentTable<ItemType>() ;
			}

			public override void ApplyTo<TItem>(ref IEnumerable<TItem> Enum, out bool resolved)
			{
				AppendResult last ;
				Append<TItem>(ref Enum, out last, out resolved) ;

				if (null != last && null != last.NextStep && resolved /* Next exist and all resolved*/)
						last.NextStep.ApplyTo<TItem> (ref Enum, out resolved) ;
			}

			public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult last, out bool resolved)
			{
				Append<TItem>(ref Enum, null, out last, out resolved) ;
			}

			public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? asc,
				out AppendResult last, out bool resolved)
			{
				resolved = true ;

				last = null ;

				if (Next != null)
				{
					// Hands on its own cached parameter but clears the cached path, so Next's
					// parameterless Append builds from the parameter again. For example, after
					// d.Files a following FileSysTypeRef yields d.Folders2, not d.Files.Folders2.
					Next.SortContext.CachedParameter = this.SortContext.CachedParameter ;
					Next.SortContext.CachedMemberSource = null ;

					Next.Append<TItem>(ref Enum, asc, out last, out resolved) ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			public override void Append<TItem>(ParameterExpression parameter, Expression memberSource,
				ref IEnumerable<TItem> Enum, bool? asc,
				out AppendResult last, out bool resolved)
			{
				resolved = true ;
				last = null ;

				if (Next != null)
				{
					// The memberSource argument is dropped; only the parameter carries over into
					// Next's fresh path.
					Next.SortContext.CachedParameter = parameter ;
					Next.SortContext.CachedMemberSource = null ;

					Next.Append<TItem>(ref Enum, asc, out last, out resolved) ;
				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			protected override void LoadRules ()
			{
			}
		}
		//////////////////////////////////////////////////////////////////////////////////////////
		private delegate FileListView11 GroupProvider () ;
		/// <summary>
		/// Private delegate shapes: a callback returning an int, an action over a pair of ints, and
		/// an action taking a FileListView11.
		/// </summary>
		private delegate int CountProvider () ;
		private delegate void IndexPairAction (int first, int second) ;
		private delegate void GroupAction (FileListView11 group) ;
	}
}
