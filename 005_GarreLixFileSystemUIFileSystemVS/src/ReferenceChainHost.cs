/*
 * Orders sequences of items by one fixed member per rule and builds the list of sibling rules that
 * a rule can hand off to. The rule classes read Label, Size, Path2 or IsSelected. Their Append
 * overloads turn that member into a key selector, then pick OrderBy for an unsorted sequence or
 * ThenBy when an ordering is already in place, so rules applied in turn layer secondary keys.
 * Evaluate applies a rule in its default direction and passes the result on to NextInChain while
 * proceed stays true. The overloads that take a parameter expression store it in
 * SortContext.CachedParameter, and the other overloads read it back, along with
 * CachedMemberSource, when they build their selectors. BuildChain fills Items with the other
 * rules, adds two more once FileSystemSyncView is initialized, and adds a group marker from the
 * column source when default sorting is on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ReferenceChainHost : DependencyObject, IPagedDocument
	{
		public partial class ChainStepTwo<ItemType> : AppendResult
		{
			/// <summary>
			/// Sorts by Label using a selector built from the shared cache. When
			/// SortContext.CachedParameter is null a new ItemType parameter is created. When
			/// CachedMemberSource is set, Label is read from that expression rather than directly
			/// from the parameter, so the key can come from a nested object.
			/// </summary>
			public override void Append<TRow>(ref IEnumerable<TRow> Enum, bool? ascending, out AppendResult
				result, out bool proceed) 
			{
				// Always reports success and returns itself as the result, so a caller such as
				// Evaluate continues with this rule's own NextInChain.
				proceed = true;
				result = this;
				// A null ascending falls back to DefaultAscending; for example, ascending null
				// with DefaultAscending false gives a descending order.
				bool d = (ascending.HasValue ? ascending.Value : DefaultAscending);
				
				ParameterExpression p = (SortContext.CachedParameter == null ? 
					Expression.Parameter (typeof (ItemType), "d") : SortContext.CachedParameter);
				// The lambda is cast to a typed expression so it can feed Queryable.OrderBy; the
				// as-cast yields null unless TRow matches the parameter's type and the member is a
				// string.
				Expression<Func<TRow, string>> e = (SortContext.CachedMemberSource == null ? 
					(Expression.Lambda (Expression.PropertyOrField (p, "Label"), p) as Expression<Func<TRow, string>>) : 
						(Expression.Lambda (Expression.PropertyOrField (SortContext.CachedMemberSource, "Label"), p) as 
							Expression<Func<TRow, string>>));
				// The compiled delegate serves the in-memory branches, while the expression tree e
				// serves the IQueryable branches so that a query provider can translate the key.
				Func<TRow, string> o = e.Compile ();
								
				// Testing the expression's static type, not only the interface, separates a query
				// that has already passed through OrderBy from a queryable source that merely
				// implements IOrderedQueryable, as LINQ's EnumerableQuery does. ThenBy is only
				// meaningful on the former, so any other queryable falls through to the OrderBy
				// branch and gets a new primary key.
				if (Enum is IOrderedQueryable<TRow> && (Enum as IQueryable<TRow>).Expression.Type == typeof(IOrderedQueryable<TRow>))
				{
					if (d)
						Enum = (Enum as IOrderedQueryable<TRow>).ThenBy (e);
					else
						Enum = (Enum as IOrderedQueryable<TRow>).ThenByDescending (e);
				}
				else if (Enum is IQueryable<TRow>)
				{
					// An unsorted query takes Label as its primary key.
					if (d)
						Enum = (Enum as IQueryable<TRow>).OrderBy (e);
					else
						Enum = (Enum as IQueryable<TRow>).OrderByDescending (e);
				}
				else if (Enum is IOrderedEnumerable<TRow>)
				{
					// An in-memory sequence already ordered by an earlier rule keeps that order
					// and uses Label only to break ties. For example, rows ordered by Size as
					// 5,10,10 stay that way, and the two 10s are arranged by Label.
					if (d)
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenBy (o);
					else
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenByDescending (o);
				}
				else
				{
					// Any other sequence, such as a plain list, is sorted afresh, which makes
					// Label the primary key for every rule applied after it.
					if (d)
						Enum = Enum.OrderBy (o);
					else
						Enum = Enum.OrderByDescending (o);
				}
			}
			
			/// <summary>
			/// Orders the same way as the other overload, but the caller supplies both the
			/// parameter and the expression that Label is read from. The parameter is then cached
			/// so that later calls to the cache-reading overloads build against it.
			/// </summary>
			public override void Append<TRow>(ParameterExpression parameterExpr, Expression memberSource, ref IEnumerable<TRow> Enum, bool? ascending, out AppendResult
				result, out bool proceed)
			{
				proceed = true;
				result = this;
				bool d = (ascending.HasValue ? ascending.Value : DefaultAscending);
				
				// Stored before the lambda is built. CachedMemberSource is not touched here, so
				// the cache-reading overloads still read the member from whatever source was
				// cached earlier, or from the parameter itself when none was.
				SortContext.CachedParameter = parameterExpr;
				
				// memberSource has to be written in terms of parameterExpr, either the parameter
				// itself or a member chain on it; otherwise the lambda refers to a parameter it
				// does not bind, and compiling it throws.
				Expression<Func<TRow, string>> e = 
					(Expression.Lambda (Expression.PropertyOrField (memberSource, "Label"), parameterExpr) as 
						Expression<Func<TRow, string>>);
				Func<TRow, string> f = e.Compile ();
							
				if (Enum is IOrderedQueryable<TRow> && (Enum as IQueryable<TRow>).Expression.Type == typeof(IOrderedQueryable<TRow>))
				{
					if (d)
						Enum = (Enum as IOrderedQueryable<TRow>).ThenBy (e);
					else
						Enum = (Enum as IOrderedQueryable<TRow>).ThenByDescending (e);
				}
				else if (Enum is IQueryable<TRow>)
				{
					if (d)
						Enum = (Enum as IQueryable<TRow>).OrderBy (e);
					else
						Enum = (Enum as IQueryable<TRow>).OrderByDescending (e);
				}
				else if (Enum is IOrderedEnumerable<TRow>)
				{
					if (d)
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenBy (f);
					else
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenByDescending (f);
				}
				else
				{
					if (d)
						Enum = Enum.OrderBy (f);
					else
						Enum = Enum.OrderByDescending (f);
				}
			}

			/// <summary>
			/// Fills Items with the rules this one can hand off to: the four other sort rules in a
			/// fixed order, never ChainStepTwo itself.
			/// </summary>
			protected override void BuildChain()
			{
				// For the classes shown below, the four booleans set IsFileAttribute, IsSet,
				// IsRequired and IsNegated in that order. For example, AssocWeightSortRule gets
				// IsFileAttribute and IsSet true, and ChainBuilder gets IsRequired true as well.
				List<AppendResult> steps = new List<AppendResult> (new AppendResult []{new ChainStepOne<ItemType> (false, false, false, false), 
					new AssocWeightSortRule<ItemType> (true, true, false, false), 
					new ChainStepFour<ItemType> (true, false, false, false), 
					new ChainBuilder<ItemType> (true, true, true, false)});

				// The two reference rules join only once FileSystemSyncView is initialized, so the
				// list holds four steps before that and six after.
				if (FileSystemSyncView.IsInitialized)
					steps.AddRange (new AppendResult [] { new DataProcApplicationRef<ItemType> (false, false, false), 
						new FileCustomAppDataRef<ItemType> (false, false, false)});

				// With default sorting enabled on this rule, every collected step is forced to
				// DisableDefaultSort false, so the setting carries through the whole list.
				if (DisableDefaultSort == false)
				{
					//Cascade resetting DisableDefaultSort and append the group marker of the columns:
					foreach (AppendResult d in steps)
						d.DisableDefaultSort = false;
					
					// Only the first GroupMarker among the columns is added, at the end of the
					// list; with no column source or no marker, the list stays as it is.
					if (ColumnSource != null)
						foreach (AppendResult o in ColumnSource.Columns)
							if (o is GroupMarker)
							{
								steps.Add (o);
								break;
							}
				}
				
				// Items is replaced whole on each build, so rebuilding discards the earlier array.
				Items = steps.ToArray ();
			}
		}
	
		/// <summary>
		/// Sorts by Size as a nullable double and otherwise works like ChainStepTwo. Its Next
		/// always reads null and ignores writes, so evaluation moves on only through NextInChain.
		/// </summary>
		public class AssocWeightSortRule<ItemType> : AppendResult
		{
			/// <summary>
			/// Used by CreateNew; all flags keep their defaults.
			/// </summary>
			public AssocWeightSortRule ()
			{
			}
			
			/// <summary>
			/// The three-flag form leaves IsRequired at its default.
			/// </summary>
			public AssocWeightSortRule (bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public AssocWeightSortRule (bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			/// <summary>
			/// Returns a new rule with default flags; this instance's flag values are not carried
			/// over.
			/// </summary>
			public override AppendResult CreateNew ()
			{
				return new AssocWeightSortRule<ItemType> ();
			}
			
			public override string Name
			{
				get
				{
					return "AssocWeight";
				}
			}

			/// <summary>
			/// Names the same member that the selectors below read.
			/// </summary>
			public override string Property
			{
				get
				{
					return "Size";
				}
			}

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
			/// Applies this rule in the default direction, then hands the reordered sequence to
			/// NextInChain unless proceed came back false. Because Append sets result to this, the
			/// next link is this rule's own NextInChain, and the chain recurses one link at a time
			/// until a link is null.
			/// </summary>
			public override void Evaluate<TRow> (ref IEnumerable<TRow> Enum, out bool proceed)
			{
				AppendResult result;
				
				Append (ref Enum, out result, out proceed);

				//are there any more conditions to filter by ?
				if ((result.NextInChain != null) && proceed)
					result.NextInChain.Evaluate (ref Enum, out proceed);
					
				return;
			}

			/// <summary>
			/// Passing null for ascending makes the direction fall back to DefaultAscending.
			/// </summary>
			public override void Append<TRow> (ref IEnumerable<TRow> Enum, out AppendResult
				result, out bool proceed)
			{
				Append (ref Enum, null, out result, out proceed);
			}

			public override void Append<TRow> (ref IEnumerable<TRow> Enum, bool? ascending, out AppendResult
				result, out bool proceed)
			{
				proceed = true;
				result = this;
				bool d = (ascending.HasValue ? ascending.Value : DefaultAscending);
				
				ParameterExpression p = (SortContext.CachedParameter == null ? 
					Expression.Parameter (typeof (ItemType), "d") : SortContext.CachedParameter);
				// Size keys are nullable doubles. With LINQ's default comparer in memory, null
				// sorts before any value, so an ascending order puts items without a size first.
				Expression<Func<TRow, double?>> e = (SortContext.CachedMemberSource == null ? 
					(Expression.Lambda (Expression.PropertyOrField (p, "Size"), p) as Expression<Func<TRow, double?>>) : 
						(Expression.Lambda (Expression.PropertyOrField (SortContext.CachedMemberSource, "Size"), p) as 
							Expression<Func<TRow, double?>>));
						
				Func<TRow, double?> o = e.Compile ();
							
				if (Enum is IOrderedQueryable<TRow> && (Enum as IQueryable<TRow>).Expression.Type == typeof(IOrderedQueryable<TRow>))
				{
					if (d)
						Enum = (Enum as IOrderedQueryable<TRow>).ThenBy (e);
					else
						Enum = (Enum as IOrderedQueryable<TRow>).ThenByDescending (e);
				}
				else if (Enum is IQueryable<TRow>)
				{
					if (d)
						Enum = (Enum as IQueryable<TRow>).OrderBy (e);
					else
						Enum = (Enum as IQueryable<TRow>).OrderByDescending (e);
				}
				else if (Enum is IOrderedEnumerable<TRow>)
				{
					if (d)
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenBy (o);
					else
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenByDescending (o);
				}
				else
				{
					if (d)
						Enum = Enum.OrderBy (o);
					else
						Enum = Enum.OrderByDescending (o);
				}
			}
			
			/// <summary>
			/// Caller-supplied-parameter version for Size. Like ChainStepTwo's, it stores
			/// parameterExpr in the cache before building the lambda.
			/// </summary>
			public override void Append<TRow> (ParameterExpression parameterExpr, Expression memberSource, ref IEnumerable<TRow> Enum, bool? ascending, out AppendResult
				result, out bool proceed)
			{
				proceed = true;
				result = this;
				
				bool d = (ascending.HasValue ? ascending.Value : DefaultAscending);
				
				SortContext.CachedParameter = parameterExpr;
				
				Expression<Func<TRow, double?>> e = 
					(Expression.Lambda (Expression.PropertyOrField (memberSource, "Size"), parameterExpr) as 
						Expression<Func<TRow, double?>>);
				Func<TRow, double?> f = e.Compile ();
							
				if (Enum is IOrderedQueryable<TRow> && (Enum as IQueryable<TRow>).Expression.Type == typeof(IOrderedQueryable<TRow>))
				{
					if (d)
						Enum = (Enum as IOrderedQueryable<TRow>).ThenBy (e);
					else
						Enum = (Enum as IOrderedQueryable<TRow>).ThenByDescending (e);
				}
				else if (Enum is IQueryable<TRow>)
				{
					if (d)
						Enum = (Enum as IQueryable<TRow>).OrderBy (e);
					else
						Enum = (Enum as IQueryable<TRow>).OrderByDescending (e);
				}
				else if (Enum is IOrderedEnumerable<TRow>)
				{
					if (d)
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenBy (f);
					else
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenByDescending (f);
				}
				else
				{
					if (d)
						Enum = Enum.OrderBy (f);
					else
						Enum = Enum.OrderByDescending (f);
				}
			}

			/// <summary>
			/// Lists the four other sort rules, with ChainStepTwo second and this rule left out.
			/// The reference rules and the group marker are added under the same conditions as in
			/// ChainStepTwo.
			/// </summary>
			protected override void BuildChain()
			{
				List<AppendResult> steps = new List<AppendResult> (new AppendResult []{new ChainStepOne<ItemType> (false, false, false, false), 
					new ChainStepTwo<ItemType> (false, false, false, false), 
					new ChainStepFour<ItemType> (true, false, false, false), 
					new ChainBuilder<ItemType> (true, true, true, false)});

				if (FileSystemSyncView.IsInitialized)
					steps.AddRange (new AppendResult [] { new DataProcApplicationRef<ItemType> (false, false, false), 
						new FileCustomAppDataRef<ItemType> (false, false, false)});

				if (DisableDefaultSort == false)
				{
					//Cascade resetting DisableDefaultSort and append the group marker of the columns:
					foreach (AppendResult d in steps)
						d.DisableDefaultSort = false;
					
					if (ColumnSource != null)
						foreach (AppendResult o in ColumnSource.Columns)
							if (o is GroupMarker)
							{
								steps.Add (o);
								break;
							}
				}
				
				Items = steps.ToArray ();
			}
		}

		/// <summary>
		/// Sorts by Path2 as a string under the name CmdLineParameters. Its Next likewise always
		/// reads null and discards assignments.
		/// </summary>
		public class ChainStepFour<ItemType> : AppendResult
		{
			public ChainStepFour ()
			{
			}
			
			public ChainStepFour (bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public ChainStepFour (bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			public override AppendResult CreateNew ()
			{
				return new ChainStepFour<ItemType> ();
			}
			
			public override string Name
			{
				get
				{
					return "CmdLineParameters";
				}
			}

			public override string Property
			{
				get
				{
					return "Path2";
				}
			}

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
			/// Chains the same way as AssocWeightSortRule.Evaluate: default direction first, then
			/// NextInChain while proceed holds.
			/// </summary>
			public override void Evaluate<TRow> (ref IEnumerable<TRow> Enum, out bool proceed)
			{
				AppendResult result;
				
				Append (ref Enum, out result, out proceed);

				//are there any more conditions to filter by ?
				if ((result.NextInChain != null) && proceed)
					result.NextInChain.Evaluate (ref Enum, out proceed);
					
				return;
			}

			public override void Append<TRow> (ref IEnumerable<TRow> Enum, out AppendResult
				result, out bool proceed)
			{
				// A null direction here means DefaultAscending decides the order.
				Append (ref Enum, null, out result, out proceed);
			}

			public override void Append<TRow> (ref IEnumerable<TRow> Enum, bool? ascending, out AppendResult
				result, out bool proceed)
			{
				proceed = true;
				result = this;
				bool d = (ascending.HasValue ? ascending.Value : DefaultAscending);
				
				ParameterExpression p = (SortContext.CachedParameter == null ? 
					Expression.Parameter (typeof (ItemType), "d") : SortContext.CachedParameter);
				Expression<Func<TRow, string>> e = (SortContext.CachedMemberSource == null ? 
					(Expression.Lambda (Expression.PropertyOrField (p, "Path2"), p) as Expression<Func<TRow, string>>) : 
						(Expression.Lambda (Expression.PropertyOrField (SortContext.CachedMemberSource, "Path2"), p) as 
							Expression<Func<TRow, string>>));
						
				Func<TRow, string> o = e.Compile ();
								
				// The branch choice matches the other rules, so running this rule after a Size
				// sort makes Path2 the tie-breaker. For example, sizes 10,5,10 with paths b,a,a
				// come out as (5,a),(10,a),(10,b) in ascending order.
				if (Enum is IOrderedQueryable<TRow> && (Enum as IQueryable<TRow>).Expression.Type == typeof(IOrderedQueryable<TRow>))
				{
					if (d)
						Enum = (Enum as IOrderedQueryable<TRow>).ThenBy (e);
					else
						Enum = (Enum as IOrderedQueryable<TRow>).ThenByDescending (e);
				}
				else if (Enum is IQueryable<TRow>)
				{
					if (d)
						Enum = (Enum as IQueryable<TRow>).OrderBy (e);
					else
						Enum = (Enum as IQueryable<TRow>).OrderByDescending (e);
				}
				else if (Enum is IOrderedEnumerable<TRow>)
				{
					if (d)
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenBy (o);
					else
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenByDescending (o);
				}
				else
				{
					if (d)
						Enum = Enum.OrderBy (o);
					else
						Enum = Enum.OrderByDescending (o);
				}
			}
			
			/// <summary>
			/// Caller-supplied-parameter version for Path2; it updates the cached parameter before
			/// building the lambda.
			/// </summary>
			public override void Append<TRow> (ParameterExpression parameterExpr, Expression memberSource, ref IEnumerable<TRow> Enum, bool? ascending, out AppendResult
				result, out bool proceed)
			{
				proceed = true;
				result = this;
				bool d = (ascending.HasValue ? ascending.Value : DefaultAscending);
				
				SortContext.CachedParameter = parameterExpr;
				
				Expression<Func<TRow, string>> e = 
					(Expression.Lambda (Expression.PropertyOrField (memberSource, "Path2"), parameterExpr) as 
						Expression<Func<TRow, string>>);
				Func<TRow, string> f = e.Compile ();
							
				if (Enum is IOrderedQueryable<TRow> && (Enum as IQueryable<TRow>).Expression.Type == typeof(IOrderedQueryable<TRow>))
				{
					if (d)
						Enum = (Enum as IOrderedQueryable<TRow>).ThenBy (e);
					else
						Enum = (Enum as IOrderedQueryable<TRow>).ThenByDescending (e);
				}
				else if (Enum is IQueryable<TRow>)
				{
					if (d)
						Enum = (Enum as IQueryable<TRow>).OrderBy (e);
					else
						Enum = (Enum as IQueryable<TRow>).OrderByDescending (e);
				}
				else if (Enum is IOrderedEnumerable<TRow>)
				{
					if (d)
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenBy (f);
					else
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenByDescending (f);
				}
				else
				{
					if (d)
						Enum = Enum.OrderBy (f);
					else
						Enum = Enum.OrderByDescending (f);
				}
			}

			/// <summary>
			/// Here AssocWeightSortRule moves to third place, and this rule is the one left out of
			/// its own list.
			/// </summary>
			protected override void BuildChain()
			{
				List<AppendResult> steps = new List<AppendResult> (new AppendResult []{new ChainStepOne<ItemType> (false, false, false, false), 
					new ChainStepTwo<ItemType> (false, false, false, false), 
					new AssocWeightSortRule<ItemType> (true, true, false, false), 
					new ChainBuilder<ItemType> (true, true, true, false)});

				if (FileSystemSyncView.IsInitialized)
					steps.AddRange (new AppendResult [] { new DataProcApplicationRef<ItemType> (false, false, false), 
						new FileCustomAppDataRef<ItemType> (false, false, false)});

				if (DisableDefaultSort == false)
				{
					//Cascade resetting DisableDefaultSort and append the group marker of the columns:
					foreach (AppendResult d in steps)
						d.DisableDefaultSort = false;
					
					if (ColumnSource != null)
						foreach (AppendResult o in ColumnSource.Columns)
							if (o is GroupMarker)
							{
								steps.Add (o);
								break;
							}
				}
				
				Items = steps.ToArray ();
			}
		}

		public partial class ChainBuilder<ItemType> : AppendResult
		{
			public ChainBuilder ()
			{
			}
			
			public ChainBuilder (bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public ChainBuilder (bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			/// <summary>
			/// Used by CreateNew; all flags keep their defaults.
			/// </summary>
			public override AppendResult CreateNew ()
			{
				return new ChainBuilder<ItemType> ();
			}
			
			public override string Name
			{
				get
				{
					// Sorts by IsSelected under the name RunAsAdmin.
					return "RunAsAdmin";
				}
			}

			public override string Property
			{
				get
				{
					return "IsSelected";
				}
			}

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
			/// Chains like the other rules: default direction first, then NextInChain while proceed
			/// holds.
			/// </summary>
			public override void Evaluate<TRow> (ref IEnumerable<TRow> Enum, out bool proceed)
			{
				AppendResult result;
				
				Append (ref Enum, out result, out proceed);

				//are there any more conditions to filter by ?
				if ((result.NextInChain != null) && proceed)
					result.NextInChain.Evaluate (ref Enum, out proceed);
					
				return;
			}

			public override void Append<TRow> (ref IEnumerable<TRow> Enum, out AppendResult
				result, out bool proceed)
			{
				Append (ref Enum, null, out result, out proceed);
			}

			public override void Append<TRow> (ref IEnumerable<TRow> Enum, bool? ascending, out AppendResult
				result, out bool proceed)
			{
				proceed = true;
				result = this;
				bool d = (ascending.HasValue ? ascending.Value : DefaultAscending);
				
				ParameterExpression p = (SortContext.CachedParameter == null ? 
					Expression.Parameter (typeof (ItemType), "d") : SortContext.CachedParameter);
				// Keys are nullable booleans. With the default comparer, null sorts before false
				// and false before true, so an ascending order puts selected items last.
				Expression<Func<TRow, bool?>> e = (SortContext.CachedMemberSource == null ? 
					(Expression.Lambda (Expression.PropertyOrField (p, "IsSelected"), p) as Expression<Func<TRow, bool?>>) : 
						(Expression.Lambda (Expression.PropertyOrField (SortContext.CachedMemberSource, "IsSelected"), p) as 
							Expression<Func<TRow, bool?>>));
						
				Func<TRow, bool?> o = e.Compile ();
							
				if (Enum is IOrderedQueryable<TRow> && (Enum as IQueryable<TRow>).Expression.Type == typeof(IOrderedQueryable<TRow>))
				{
					if (d)
						Enum = (Enum as IOrderedQueryable<TRow>).ThenBy (e);
					else
						Enum = (Enum as IOrderedQueryable<TRow>).ThenByDescending (e);
				}
				else if (Enum is IQueryable<TRow>)
				{
					if (d)
						Enum = (Enum as IQueryable<TRow>).OrderBy (e);
					else
						Enum = (Enum as IQueryable<TRow>).OrderByDescending (e);
				}
				else if (Enum is IOrderedEnumerable<TRow>)
				{
					if (d)
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenBy (o);
					else
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenByDescending (o);
				}
				else
				{
					if (d)
						Enum = Enum.OrderBy (o);
					else
						Enum = Enum.OrderByDescending (o);
				}
			}
			
			/// <summary>
			/// Caller-supplied-parameter version for IsSelected; it records parameterExpr in the
			/// cache first.
			/// </summary>
			public override void Append<TRow> (ParameterExpression parameterExpr, Expression memberSource, ref IEnumerable<TRow> Enum, bool? ascending, out AppendResult
				result, out bool proceed)
			{
				proceed = true;
				result = this;
				
				bool d = (ascending.HasValue ? ascending.Value : DefaultAscending);
				
				SortContext.CachedParameter = parameterExpr;
				
				Expression<Func<TRow, bool?>> e = 
					(Expression.Lambda (Expression.PropertyOrField (memberSource, "IsSelected"), parameterExpr) as 
						Expression<Func<TRow, bool?>>);
				Func<TRow, bool?> f = e.Compile ();
							
				// Uses the same ordered-query test as the other rules. On an unordered sequence, a
				// descending order puts selected items first.
				if (Enum is IOrderedQueryable<TRow> && (Enum as IQueryable<TRow>).Expression.Type == typeof(IOrderedQueryable<TRow>))
				{
					if (d)
						Enum = (Enum as IOrderedQueryable<TRow>).ThenBy (e);
					else
						Enum = (Enum as IOrderedQueryable<TRow>).ThenByDescending (e);
				}
				else if (Enum is IQueryable<TRow>)
				{
					if (d)
						Enum = (Enum as IQueryable<TRow>).OrderBy (e);
					else
						Enum = (Enum as IQueryable<TRow>).OrderByDescending (e);
				}
				else if (Enum is IOrderedEnumerable<TRow>)
				{
					if (d)
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenBy (f);
					else
						Enum = (Enum as IOrderedEnumerable<TRow>).ThenByDescending (f);
				}
				else
				{
					if (d)
						Enum = Enum.OrderBy (f);
					else
						Enum = Enum.OrderByDescending (f);
				}
			}
		}
	}
}
