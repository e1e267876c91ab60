using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ReferenceChainHost
	{
		/// <summary>
		/// Sorts by the Name2 member under the rule name ApplicationID, the first key of a handler
		/// row; the other rules of the host offer it first.
		/// </summary>
		public class ChainStepOne<ItemType> : AppendResult
		{
			public ChainStepOne ()
			{
			}
			
			public ChainStepOne (bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public ChainStepOne (bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			public override AppendResult CreateNew ()
			{
				return new ChainStepOne<ItemType> ();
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

			public override void Evaluate<TRow> (ref IEnumerable<TRow> Enum, out bool proceed)
			{
				AppendResult result;
				
				Append (ref Enum, out result, out proceed);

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
				Expression<Func<TRow, string>> e = (SortContext.CachedMemberSource == null ? 
					(Expression.Lambda (Expression.PropertyOrField (p, "Name2"), p) as Expression<Func<TRow, string>>) : 
						(Expression.Lambda (Expression.PropertyOrField (SortContext.CachedMemberSource, "Name2"), p) as 
							Expression<Func<TRow, string>>));
						
				Func<TRow, string> o = e.Compile ();
							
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
			
			public override void Append<TRow> (ParameterExpression parameterExpr, Expression memberSource, ref IEnumerable<TRow> Enum, bool? ascending, out AppendResult
				result, out bool proceed)
			{
				proceed = true;
				result = this;
				
				bool d = (ascending.HasValue ? ascending.Value : DefaultAscending);
				
				SortContext.CachedParameter = parameterExpr;
				
				Expression<Func<TRow, string>> e = 
					(Expression.Lambda (Expression.PropertyOrField (memberSource, "Name2"), parameterExpr) as 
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

			protected override void BuildChain()
			{
				List<AppendResult> steps = new List<AppendResult> (new AppendResult []{new ChainStepTwo<ItemType> (false, false, false, false), 
					new AssocWeightSortRule<ItemType> (true, true, false, false), 
					new ChainStepFour<ItemType> (true, false, false, false), 
					new ChainBuilder<ItemType> (true, true, true, false)});

				if (FileSystemSyncView.IsInitialized)
					steps.AddRange (new AppendResult [] { new DataProcApplicationRef<ItemType> (false, false, false), 
						new FileCustomAppDataRef<ItemType> (false, false, false)});

				if (DisableDefaultSort == false)
				{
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
		/// The FileID rule (the Label member): its constructors, names and entry points, beside the
		/// Append overloads and BuildChain in ReferenceChainHost.cs.
		/// </summary>
		public partial class ChainStepTwo<ItemType> : AppendResult
		{
			public ChainStepTwo ()
			{
			}
			
			public ChainStepTwo (bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public ChainStepTwo (bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			
			public override AppendResult CreateNew ()
			{
				return new ChainStepTwo<ItemType> ();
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

			public override void Evaluate<TRow> (ref IEnumerable<TRow> Enum, out bool proceed)
			{
				AppendResult result;
				
				Append (ref Enum, out result, out proceed);

				if ((result.NextInChain != null) && proceed)
					result.NextInChain.Evaluate (ref Enum, out proceed);
					
				return;
			}

			public override void Append<TRow> (ref IEnumerable<TRow> Enum, out AppendResult
				result, out bool proceed)
			{
				Append (ref Enum, null, out result, out proceed);
			}
		}
	}
}
