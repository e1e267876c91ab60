/*
 * Four query stages that order file-list records by one key each (entry name, Flag, SecondFlag or
 * ThirdFlag) and then layer more stages and filters on top. Each BuildQuery first orders Source in
 * the direction given by QueryContext.IsAscending. It then hands the result to the current sort
 * node's stage through ApplyChain and appends the stages of named, visible, non-excluded nodes.
 * Last, it narrows the rows with the BuildFilter result combined with FilterExpression. Every step
 * reports through succeeded, and the method returns null as soon as one fails.
 */
using System;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
					using System.Collections.Generic;
					using System.Linq.Expressions;
					using System.Linq;
					
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	partial class FileListControl4
	{
		public partial class NameSortQuery<ItemType> : FileListControl4.FilterStageBase<ItemType> where ItemType : RecordEntry
		{
				/// <summary>
				/// Returns the ordered and filtered sequence with succeeded true, or null with
				/// succeeded false when the sort chain, an appended stage or BuildFilter fails.
				/// succeeded starts true so that a run with no sort node and no filter names still
				/// reaches BuildFilter as a success.
				/// </summary>
				public override IEnumerable<ItemType> BuildQuery(FileEntry17 entity,out bool succeeded) 
				{
					IEnumerable<ItemType> result;
					succeeded=true;
					
					// With IsAscending false, names b, a, c come out as c, b, a.
					if(QueryContext.IsAscending) 
					{
						// The IQueryable branch keeps the key selector an expression tree, so the
						// query provider can translate the sort instead of it running in memory.
						if (this.Source is IQueryable<ItemType>) result = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderBy(d => d.EntryName);
						else result = this.Source.OrderBy(d => d.EntryName);
					}
					else
					{
						if (this.Source is IQueryable<ItemType>) result = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderByDescending(d => d.EntryName);
						else result = this.Source.OrderByDescending(d => d.EntryName);
					}
					
					if (QueryContext.CurrentSortNode != null)
					{
						// ApplyChain takes result by ref, so the current sort node's stage may
						// replace the whole sequence. Because it runs right after the primary
						// sort, it receives rows that are already ordered by EntryName.
						QueryContext.CurrentSortNode.Stage.ApplyChain<ItemType>(ref result, out succeeded);
						if (!succeeded) return null;
					}
					
					if (FilterNames != null && FilterNames.Length > 0)
					{
						// Only nodes whose Name is in FilterNames are picked. For example,
						// FilterNames {"A","B"} with available nodes A, B and C picks A and B; if
						// B is also in ExcludedNodes, only A's stage is appended.
						var ds = QueryContext.AvailableNodes.Where(d => FilterNames.Contains(d.Name));
						var ex = QueryContext.ExcludedNodes;
						AppendResult appendResult;
						
						foreach(var d in ds)
						{
							// A node is skipped when it or its direct parent is hidden; only one
							// parent level is checked.
							if(d.IsHidden || (d.Parent != null && d.Parent.IsHidden)) continue;
							bool found=false;
							// Exclusion is matched by Name rather than by reference, so a
							// different node object with the same name still counts as excluded.
							foreach(var i in ex)
							{ 
								if(i.Name == d.Name) { found=true ; break; }
							}
							if(found == false) 
							{
								// Each appended stage gets the current sort direction and may
								// replace result. appendResult is not read afterwards.
								d.Stage.Append<ItemType>(ref result,QueryContext.IsAscending,out appendResult,out succeeded);
								if(!succeeded) return null;
							}
						}
					}
					
					System.Linq.Expressions.Expression<Func<ItemType,bool>> l = null;
					Func<ItemType,bool> f=null;
					Func<ItemType,bool> x=null;
					// When there is no FilterExpression, a parameter named d is created on the
					// first call and cached in DefaultParameter, so later calls reuse the same
					// instance.
					var param = this.FilterExpression != null ? this.FilterExpression.Parameters[0] : this.DefaultParameter ?? (this.DefaultParameter = Expression.Parameter(typeof(ItemType),"d"));
				
						// BuildFilter yields the same condition in two forms: l for the queryable
						// path and f for the in-memory path. A null l means it adds no condition,
						// as the checks below assume.
						BuildFilter(
							entity,
							this.FilterNames,
						     param,
						     out l,
						     out f,
						     out succeeded
						);
						if(!succeeded) return null;
						if(this.FilterExpression != null)
						{
							if(l != null)
							{
								// AndAlso only works here because BuildFilter was given param, the
								// parameter of FilterExpression, so both bodies refer to the same
								// parameter.
								var o = Expression.AndAlso(l.Body, this.FilterExpression.Body);
								l = Expression.Lambda<Func<ItemType,bool>>(o, param);
								// This is the in-memory twin of the combined expression: a row
								// must pass both f and CompiledFilter, and CompiledFilter is not
								// called once f rejects the row.
								x = new Func<ItemType,bool>((ItemType d) => { return f(d) && this.CompiledFilter(d); });
							}
							else
							{
								// If BuildFilter adds nothing, FilterExpression and its compiled
								// form are used alone.
								l = this.FilterExpression;
								f = this.CompiledFilter;
							}
						}
						
						// If l is still null, no Where is added and the ordered result is returned
						// unchanged.
						if(l != null)
						{
							// Queryable results get the expression. Other sequences get a
							// delegate: x when both filters were joined, otherwise f.
							if(result is IQueryable<ItemType>) result = ((IQueryable<ItemType>)result).AsQueryable().Where(l);
							else result = result.Where(x ?? f);									
						}				
						return result;
				}
		}

		/// <summary>
		/// Runs the same pipeline as NameSortQuery but uses Flag as the primary sort key.
		/// </summary>
		public class FlagSortQuery2<ItemType> : FileListControl4.FilterStageBase<ItemType> where ItemType : RecordEntry
		{
			/// <summary>
			/// Names of nodes whose stages are appended; they are also passed to BuildFilter. Null
			/// or empty skips the append step.
			/// </summary>
			protected string[] FilterNames=null;
			public FlagSortQuery2
			(
			    string[]  filterNames
			) 
			{
				this.FilterNames=filterNames;
			}

			/// <summary>
			/// The copy gets the same FilterNames array instance, not a new array, and carries over
			/// ParameterExpr. Only these two values are passed on here.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListControl4.FlagSortQuery2<ItemType>
				(
						this.FilterNames
				)
				{
					ParameterExpr=this.ParameterExpr
				};
			}
				public override IEnumerable<ItemType> BuildQuery(FileEntry17 entity,out bool succeeded) 
				{
					IEnumerable<ItemType> result;
					succeeded=true;
					
					if(QueryContext.IsAscending) 
					{
						// Flag is the primary key; ApplyChain and the appended stages only work on
						// this ordering afterwards.
						if (this.Source is IQueryable<ItemType>) result = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderBy(d => d.Flag);
						else result = this.Source.OrderBy(d => d.Flag);
					}
					else
					{
						if (this.Source is IQueryable<ItemType>) result = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderByDescending(d => d.Flag);
						else result = this.Source.OrderByDescending(d => d.Flag);
					}
					
					if (QueryContext.CurrentSortNode != null)
					{
						QueryContext.CurrentSortNode.Stage.ApplyChain<ItemType>(ref result, out succeeded);
						if (!succeeded) return null;
					}
					
					if (FilterNames != null && FilterNames.Length > 0)
					{
						var ds = QueryContext.AvailableNodes.Where(d => FilterNames.Contains(d.Name));
						var ex = QueryContext.ExcludedNodes;
						AppendResult appendResult;
						
						foreach(var d in ds)
						{
							// Hidden nodes, and nodes with a hidden direct parent, add no stage.
							if(d.IsHidden || (d.Parent != null && d.Parent.IsHidden)) continue;
							bool found=false;
							foreach(var i in ex)
							{ 
								if(i.Name == d.Name) { found=true ; break; }
							}
							if(found == false) 
							{
								d.Stage.Append<ItemType>(ref result,QueryContext.IsAscending,out appendResult,out succeeded);
								if(!succeeded) return null;
							}
						}
					}
					
					System.Linq.Expressions.Expression<Func<ItemType,bool>> l = null;
					Func<ItemType,bool> f=null;
					Func<ItemType,bool> x=null;
					// Reusing FilterExpression's parameter is what lets the AndAlso below join the
					// two bodies.
					var param = this.FilterExpression != null ? this.FilterExpression.Parameters[0] : this.DefaultParameter ?? (this.DefaultParameter = Expression.Parameter(typeof(ItemType),"d"));
				
						BuildFilter(
							entity,
							this.FilterNames,
						     param,
						     out l,
						     out f,
						     out succeeded
						);
						if(!succeeded) return null;
						if(this.FilterExpression != null)
						{
							if(l != null)
							{
								var o = Expression.AndAlso(l.Body, this.FilterExpression.Body);
								l = Expression.Lambda<Func<ItemType,bool>>(o, param);
								// Both predicates must hold, matching the AndAlso expression built
								// just above for the queryable path.
								x = new Func<ItemType,bool>((ItemType d) => { return f(d) && this.CompiledFilter(d); });
							}
							else
							{
								l = this.FilterExpression;
								f = this.CompiledFilter;
							}
						}
						
						if(l != null)
						{
							// Only the queryable path uses l; the enumerable path depends on f or
							// x being set alongside it.
							if(result is IQueryable<ItemType>) result = ((IQueryable<ItemType>)result).AsQueryable().Where(l);
							else result = result.Where(x ?? f);									
						}				
						return result;
				}
		}

		/// <summary>
		/// Runs the same pipeline keyed on SecondFlag.
		/// </summary>
		public class SecondFlagSortQuery2<ItemType> : FileListControl4.FilterStageBase<ItemType> where ItemType : RecordEntry
		{
			protected string[] FilterNames=null;
			public SecondFlagSortQuery2
			(
			    string[]  filterNames
			) 
			{
				this.FilterNames=filterNames;
			}

			/// <summary>
			/// Like the other Clone methods, this shares the FilterNames array with the original,
			/// so changing its elements affects both instances.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListControl4.SecondFlagSortQuery2<ItemType>
				(
						this.FilterNames
				)
				{
					ParameterExpr=this.ParameterExpr
				};
			}
				public override IEnumerable<ItemType> BuildQuery(FileEntry17 entity,out bool succeeded) 
				{
					IEnumerable<ItemType> result;
					succeeded=true;
					
					if(QueryContext.IsAscending) 
					{
						// The ordering direction comes from QueryContext and not from this stage,
						// so all stages sharing a context sort the same way.
						if (this.Source is IQueryable<ItemType>) result = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderBy(d => d.SecondFlag);
						else result = this.Source.OrderBy(d => d.SecondFlag);
					}
					else
					{
						if (this.Source is IQueryable<ItemType>) result = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderByDescending(d => d.SecondFlag);
						else result = this.Source.OrderByDescending(d => d.SecondFlag);
					}
					
					if (QueryContext.CurrentSortNode != null)
					{
						QueryContext.CurrentSortNode.Stage.ApplyChain<ItemType>(ref result, out succeeded);
						if (!succeeded) return null;
					}
					
					if (FilterNames != null && FilterNames.Length > 0)
					{
						var ds = QueryContext.AvailableNodes.Where(d => FilterNames.Contains(d.Name));
						var ex = QueryContext.ExcludedNodes;
						AppendResult appendResult;
						
						foreach(var d in ds)
						{
							// A node that passes this check is still dropped if its name appears
							// in ExcludedNodes.
							if(d.IsHidden || (d.Parent != null && d.Parent.IsHidden)) continue;
							bool found=false;
							foreach(var i in ex)
							{ 
								if(i.Name == d.Name) { found=true ; break; }
							}
							if(found == false) 
							{
								d.Stage.Append<ItemType>(ref result,QueryContext.IsAscending,out appendResult,out succeeded);
								if(!succeeded) return null;
							}
						}
					}
					
					System.Linq.Expressions.Expression<Func<ItemType,bool>> l = null;
					Func<ItemType,bool> f=null;
					Func<ItemType,bool> x=null;
					// The cached DefaultParameter is used only when FilterExpression is null.
					var param = this.FilterExpression != null ? this.FilterExpression.Parameters[0] : this.DefaultParameter ?? (this.DefaultParameter = Expression.Parameter(typeof(ItemType),"d"));
				
						BuildFilter(
							entity,
							this.FilterNames,
						     param,
						     out l,
						     out f,
						     out succeeded
						);
						if(!succeeded) return null;
						if(this.FilterExpression != null)
						{
							if(l != null)
							{
								var o = Expression.AndAlso(l.Body, this.FilterExpression.Body);
								l = Expression.Lambda<Func<ItemType,bool>>(o, param);
								// f is taken from BuildFilter in this same call, so the closure
								// checks this query's filter names together with CompiledFilter.
								x = new Func<ItemType,bool>((ItemType d) => { return f(d) && this.CompiledFilter(d); });
							}
							else
							{
								l = this.FilterExpression;
								f = this.CompiledFilter;
							}
						}
						
						if(l != null)
						{
							// Each IQueryable check looks at the current result, not at Source,
							// because ApplyChain or Append may have swapped the sequence type.
							if(result is IQueryable<ItemType>) result = ((IQueryable<ItemType>)result).AsQueryable().Where(l);
							else result = result.Where(x ?? f);									
						}				
						return result;
				}
		}

		/// <summary>
		/// Runs the same pipeline keyed on ThirdFlag.
		/// </summary>
		public class ThirdFlagSortQuery<ItemType> : FileListControl4.FilterStageBase<ItemType> where ItemType : RecordEntry
		{
			protected string[] FilterNames=null;
			public ThirdFlagSortQuery
			(
			    string[]  filterNames
			) 
			{
				this.FilterNames=filterNames;
			}

			/// <summary>
			/// Returns a new ThirdFlagSortQuery built from the same FilterNames and ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListControl4.ThirdFlagSortQuery<ItemType>
				(
						this.FilterNames
				)
				{
					ParameterExpr=this.ParameterExpr
				};
			}
				public override IEnumerable<ItemType> BuildQuery(FileEntry17 entity,out bool succeeded) 
				{
					IEnumerable<ItemType> result;
					succeeded=true;
					
					if(QueryContext.IsAscending) 
					{
						// For example, ascending ThirdFlag values 3, 1, 2 come out as 1, 2, 3
						// before any chained stage runs.
						if (this.Source is IQueryable<ItemType>) result = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderBy(d => d.ThirdFlag);
						else result = this.Source.OrderBy(d => d.ThirdFlag);
					}
					else
					{
						if (this.Source is IQueryable<ItemType>) result = ((IQueryable<ItemType>)this.Source).AsQueryable().OrderByDescending(d => d.ThirdFlag);
						else result = this.Source.OrderByDescending(d => d.ThirdFlag);
					}
					
					if (QueryContext.CurrentSortNode != null)
					{
						QueryContext.CurrentSortNode.Stage.ApplyChain<ItemType>(ref result, out succeeded);
						if (!succeeded) return null;
					}
					
					if (FilterNames != null && FilterNames.Length > 0)
					{
						// The selection is lazy, but it is enumerated right away by the loop
						// below, so it reflects AvailableNodes as they are during this call.
						var ds = QueryContext.AvailableNodes.Where(d => FilterNames.Contains(d.Name));
						var ex = QueryContext.ExcludedNodes;
						AppendResult appendResult;
						
						foreach(var d in ds)
						{
							if(d.IsHidden || (d.Parent != null && d.Parent.IsHidden)) continue;
							bool found=false;
							foreach(var i in ex)
							{ 
								if(i.Name == d.Name) { found=true ; break; }
							}
							if(found == false) 
							{
								d.Stage.Append<ItemType>(ref result,QueryContext.IsAscending,out appendResult,out succeeded);
								if(!succeeded) return null;
							}
						}
					}
					
					System.Linq.Expressions.Expression<Func<ItemType,bool>> l = null;
					Func<ItemType,bool> f=null;
					Func<ItemType,bool> x=null;
					var param = this.FilterExpression != null ? this.FilterExpression.Parameters[0] : this.DefaultParameter ?? (this.DefaultParameter = Expression.Parameter(typeof(ItemType),"d"));
				
						BuildFilter(
							entity,
							this.FilterNames,
						     param,
						     out l,
						     out f,
						     out succeeded
						);
						if(!succeeded) return null;
						// With no FilterExpression, l and f from BuildFilter are applied as they
						// are, and x stays null.
						if(this.FilterExpression != null)
						{
							if(l != null)
							{
								var o = Expression.AndAlso(l.Body, this.FilterExpression.Body);
								l = Expression.Lambda<Func<ItemType,bool>>(o, param);
								x = new Func<ItemType,bool>((ItemType d) => { return f(d) && this.CompiledFilter(d); });
							}
							else
							{
								l = this.FilterExpression;
								f = this.CompiledFilter;
							}
						}
						
						if(l != null)
						{
							// The in-memory fallback passes x when it is set and f otherwise.
							if(result is IQueryable<ItemType>) result = ((IQueryable<ItemType>)result).AsQueryable().Where(l);
							else result = result.Where(x ?? f);									
						}				
						return result;
				}
		}
	}
}
