/*
 * Builds the sorted and filtered item sequences behind the sortable columns of FileListView7, with
 * one nested query class per sort key. Each Enumerate orders Source by a member of FileEntry3. It
 * then lets the current column's methods filter the sequence, and lets each selected column node
 * that is not an all-column node append its own step. Last, it applies a predicate from
 * BuildPredicate joined with FilterExpression. Every stage reads shared state on QueryContext, and
 * any stage that reports failure through the out flag makes Enumerate return null at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Windows;
using System.Data.Linq;
using Expression = System.Linq.Expressions.Expression;


using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI
{
	namespace FileSystemVShellDB
	{
		public partial class FileListView7 : System.Windows.DependencyObject, IPagedDocument
		{
			public partial class NameQuery2<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
			{
				/// <summary>
				/// Returns the source ordered by the name key and narrowed by the column and filter
				/// steps. Boolean1 is true on success; whenever a step sets it false the method
				/// returns null, so callers must check the flag before using the result.
				/// </summary>
				public override IEnumerable<ItemType> Enumerate(IFileEntry SourceEntry, out bool Boolean1)
				{
					IEnumerable<ItemType> temp_SourceIEmumerable = null;
					Func<ItemType, bool> Predicate = null;
					// Starts as success, so a run in which no step reports failure returns the
					// sequence with the flag true.
					Boolean1 = true;
					// The reverse flag selects ascending order and its absence descending order.
					// For example, keys 3, 1, 2 come out as 1, 2, 3 when the flag is set and as 3,
					// 2, 1 when it is not.
					if(QueryContext._NowIsReverse)
					{
						// For a queryable Source the lambda below becomes an expression tree, so
						// the ordering stays with the query provider; the other branch sorts in
						// memory with a compiled delegate.
						if(Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType> source_temp = Source.AsQueryable();
							temp_SourceIEmumerable = source_temp.OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry3).__766415880);
						}
						else
						{
							// The as-cast yields null for an item that is not a FileEntry3, so
							// this in-memory key selector expects every item to be one.
							temp_SourceIEmumerable = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry3).__766415880);
						}
					}
					else
					{						
						if(Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType> source_temp = Source.AsQueryable();
							temp_SourceIEmumerable = source_temp.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry3).__766415880);
						}
						else
						{
							temp_SourceIEmumerable = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry3).__766415880);
						}
					}
					// When a current column is set, its FilterDataSource receives the sequence by
					// ref and may replace it; a false flag from it ends the query with null.
					if(QueryContext._CurrentColumnMethodsArrayDictionary != null)
					{
						QueryContext._CurrentColumnMethodsArrayDictionary.Methods.FilterDataSource<ItemType>(ref temp_SourceIEmumerable, out Boolean1);
						if(!Boolean1)
						{
							return null;
						}
					}
					// A null or empty SelectedNames skips all column appends.
					if(SelectedNames != null && SelectedNames.Length > 0)
					{

						FileNode[] dataGridViewColumnMethodsCollectionArray = QueryContext._ColumnMethodsArray;
						// Deferred selection of the _ColumnMethodsArray nodes whose Name appears
						// in SelectedNames; it is evaluated when the loop below runs.
						IEnumerable<FileNode> temp_Iesm_DataGridViewColumnMethodsCollection
							= dataGridViewColumnMethodsCollectionArray.Where(d => SelectedNames.Contains(d.Name));
						FileNode[] all_ColumnMethodsArray
							= QueryContext.AllColumnMethodsArray;
						foreach(FileNode iterator in temp_Iesm_DataGridViewColumnMethodsCollection)
						{
							// Nodes marked to use the null method, either directly or through
							// their null layer, contribute nothing. Because && binds tighter than
							// ||, the null check guards only the layer test.
							if(iterator._UseNullMethod || iterator._NullLayerMethodsCollection != null && iterator._NullLayerMethodsCollection._UseNullMethod)
							{
								;
							}
							else
							{
								// Linear search that drops any node whose name also appears in
								// AllColumnMethodsArray. Example: with SelectedNames A and B,
								// column nodes A, B and C, and B among the all-column nodes, only
								// A gets an Append.
								bool is_allcolumn = false;
								foreach(FileNode allcolumn_iterator in all_ColumnMethodsArray)
								{
									if(allcolumn_iterator.Name == iterator.Name)
									{
										is_allcolumn = true;
										break;
									}
								}
								if(is_allcolumn == false)
								{
									AppendResult temp_AppendResult;
									// Append may replace the sequence by ref and receives the same
									// reverse flag used for the primary ordering; the AppendResult
									// is not read afterwards.
									iterator.Methods.Append<ItemType>(ref temp_SourceIEmumerable, QueryContext._NowIsReverse, out temp_AppendResult, out Boolean1);
									if(!Boolean1)
									{
										return null;
									}
								}
							}
						}
					}
					Expression<Func<ItemType, bool>> temp_Expression = null;
					Func<ItemType, bool> temp_Method = null;
					ParameterExpression temp_Parameter;
					// The predicate must be built on the same ParameterExpression as
					// FilterExpression, because AndAlso below joins the two bodies under one
					// lambda, and a second parameter would be unbound there.
					if(this.FilterExpression != null)
					{
						temp_Parameter = this.FilterExpression.Parameters[0];
					}
					else
					{
						// With no filter present, a parameter named d is created once and cached
						// on the instance for later calls.
						if(this.parameter == null)
						{
							this.parameter = Expression.Parameter(typeof(ItemType), "d");
						}
						temp_Parameter = this.parameter;
					}
					// BuildPredicate supplies both an expression form and a delegate form of the
					// test; either may come back null, and a false flag ends the query.
					BuildPredicate(SourceEntry, SelectedNames, temp_Parameter, out temp_Expression, out Predicate, out Boolean1);
					if(!Boolean1)
					{
						return null;
					}
					else
					{
						// If both the built expression and FilterExpression exist, they are joined
						// with AndAlso and a delegate that calls both. If only FilterExpression
						// exists, it is used alone. If neither exists, the sequence is returned
						// unfiltered.
						if(this.FilterExpression != null)
						{
							if(temp_Expression != null)
							{
								BinaryExpression temp_BinaryExpression1 = Expression.AndAlso(temp_Expression.Body, this.FilterExpression.Body);
								temp_Expression = Expression.Lambda<Func<ItemType, bool>>(temp_BinaryExpression1, temp_Parameter);
								// The closure captures Predicate, which is not reassigned in this
								// branch, so the delegate calls the one BuildPredicate returned.
								temp_Method = delegate(ItemType d) { return Predicate(d) && this.FilterPredicate(d); };
							}
							else
							{
								temp_Expression = this.FilterExpression;
								Predicate = FilterPredicate;
							}
						}
						if(temp_Expression != null)
						{
							// The queryable path filters with the expression. The in-memory path
							// uses the combined delegate when one was made, and Predicate
							// otherwise.
							if(temp_SourceIEmumerable is IQueryable<ItemType>)
							{
								temp_SourceIEmumerable = (temp_SourceIEmumerable as IQueryable<ItemType>).Where(temp_Expression);
							}
							else
							{
								temp_SourceIEmumerable = temp_SourceIEmumerable.Where(temp_Method == null ? Predicate : temp_Method);
							}
						}
						// The LINQ steps added in this method are deferred and run when the caller
						// enumerates the result.
						return temp_SourceIEmumerable;
					}
				}
			}
			/// <summary>
			/// Query whose Enumerate orders items by a nullable double member of FileEntry3 and
			/// otherwise follows the same column and filter steps as the name query.
			/// </summary>
			public class SizeQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
			{
				/// <summary>
				/// Column names whose nodes may append steps; null or empty means no appends.
				/// </summary>
				protected string[] SelectedNames = null;
				public SizeQuery(string[] selectedNames)
				{
					this.SelectedNames = selectedNames;
				}
				public override IQueryCopy CloneQuery()
				{
					// The clone shares the same SelectedNames array and, beyond it, sets only
					// ParameterExpr in its initializer.
					return new FileListView7.SizeQuery<ItemType>(SelectedNames) { ParameterExpr = this.ParameterExpr };
				}

				/// <summary>
				/// Same pipeline and null-on-failure contract as the name query; only the sort key
				/// differs.
				/// </summary>
				public override IEnumerable<ItemType> Enumerate(IFileEntry SourceEntry, out bool Boolean1)
				{
					IEnumerable<ItemType> temp_SourceIEmumerable = null;
					Func<ItemType, bool> Predicate = null;
					Boolean1 = true;
					if(QueryContext._NowIsReverse)
					{
						if(Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType> source_temp = Source.AsQueryable();
							ParameterExpression parameter_Expression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							// The key expression is built by hand. TypeAs casts the parameter to
							// FileEntry3, and the property is located through a getter found by
							// reflection on FileEntry9, searching public and non-public instance
							// methods that take no arguments.
							MemberExpression memberexp = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter_Expression, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(FileEntry9).GetMethod("get___1567855178", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[] {  }, null));
							// Expression.Lambda infers the delegate type from the getter's return
							// type, so this cast succeeds only while that property is double?.
							temp_SourceIEmumerable = source_temp.OrderBy<ItemType,System.Nullable<double>>((System.Linq.Expressions.Expression<System.Func<ItemType,System.Nullable<double>>>)(System.Linq.Expressions.Expression.Lambda(memberexp, new System.Linq.Expressions.ParameterExpression[]{parameter_Expression})));
						}
						else
						{
							// The in-memory branch reads the same member through a compiled
							// lambda, and its as-cast expects each item to be a FileEntry3.
							temp_SourceIEmumerable = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry3).__1567855178);
						}
					}
					else
					{						
						if(Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType> source_temp = Source.AsQueryable();
							ParameterExpression parameter_Expression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							// Descending counterpart of the hand-built key above, taken when the
							// reverse flag is not set.
							MemberExpression memberexp = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter_Expression, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(FileEntry9).GetMethod("get___1567855178", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[] {  }, null));
							temp_SourceIEmumerable = source_temp.OrderByDescending<ItemType,System.Nullable<double>>((System.Linq.Expressions.Expression<System.Func<ItemType,System.Nullable<double>>>)(System.Linq.Expressions.Expression.Lambda(memberexp, new System.Linq.Expressions.ParameterExpression[]{parameter_Expression})));
						}
						else
						{
							temp_SourceIEmumerable = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry3).__1567855178);
						}
					}
					if(QueryContext._CurrentColumnMethodsArrayDictionary != null)
					{
						// As in the name query, a false flag from the current column's filter
						// stops the query here.
						QueryContext._CurrentColumnMethodsArrayDictionary.Methods.FilterDataSource<ItemType>(ref temp_SourceIEmumerable, out Boolean1);
						if(!Boolean1)
						{
							return null;
						}
					}
					if(SelectedNames != null && SelectedNames.Length > 0)
					{
						FileNode[] dataGridViewColumnMethodsCollectionArray = QueryContext._ColumnMethodsArray;
						IEnumerable<FileNode> temp_Iesm_DataGridViewColumnMethodsCollection
							= dataGridViewColumnMethodsCollectionArray.Where(d => SelectedNames.Contains(d.Name));
						FileNode[] all_ColumnMethodsArray
							= QueryContext.AllColumnMethodsArray;
						
						foreach(FileNode iterator in temp_Iesm_DataGridViewColumnMethodsCollection)
						{
							// Nodes that use the null method are skipped, as in the name query.
							if(iterator._UseNullMethod || iterator._NullLayerMethodsCollection != null && iterator._NullLayerMethodsCollection._UseNullMethod)
							{
								;
							}
							else
							{
								bool is_allcolumn = false;
								foreach(FileNode allcolumn_iterator in all_ColumnMethodsArray)
								{
									if(allcolumn_iterator.Name == iterator.Name)
									{
										is_allcolumn = true;
										break;
									}
								}
								if(is_allcolumn == false)
								{
									AppendResult temp_AppendResult;
									// Each remaining selected node may replace the sequence; the
									// first failure returns null.
									iterator.Methods.Append<ItemType>(ref temp_SourceIEmumerable, QueryContext._NowIsReverse, out temp_AppendResult, out Boolean1);
									if(!Boolean1)
									{
										return null;
									}
								}
							}
						}
					}
					Expression<Func<ItemType, bool>> temp_Expression = null;
					Func<ItemType, bool> temp_Method = null;
					ParameterExpression temp_Parameter;
					if(this.FilterExpression != null)
					{
						temp_Parameter = this.FilterExpression.Parameters[0];
					}
					else
					{
						if(this.parameter == null)
						{
							this.parameter = Expression.Parameter(typeof(ItemType), "d");
						}
						temp_Parameter = this.parameter;
					}
					BuildPredicate(SourceEntry, SelectedNames, temp_Parameter, out temp_Expression, out Predicate, out Boolean1);
					if(!Boolean1)
					{
						return null;
					}
					else
					{
						if(this.FilterExpression != null)
						{
							if(temp_Expression != null)
							{
								// The built predicate and FilterExpression share temp_Parameter,
								// so the joined body stays bound to one lambda parameter.
								BinaryExpression temp_BinaryExpression1 = Expression.AndAlso(temp_Expression.Body, this.FilterExpression.Body);
								temp_Expression = Expression.Lambda<Func<ItemType, bool>>(temp_BinaryExpression1, temp_Parameter);
								temp_Method = delegate(ItemType d) { return Predicate(d) && this.FilterPredicate(d); };
							}
							else
							{
								temp_Expression = this.FilterExpression;
								Predicate = FilterPredicate;
							}
						}
						if(temp_Expression != null)
						{
							if(temp_SourceIEmumerable is IQueryable<ItemType>)
							{
								temp_SourceIEmumerable = (temp_SourceIEmumerable as IQueryable<ItemType>).Where(temp_Expression);
							}
							else
							{
								temp_SourceIEmumerable = temp_SourceIEmumerable.Where(temp_Method == null ? Predicate : temp_Method);
							}
						}
						return temp_SourceIEmumerable;
					}
				}
			}
			/// <summary>
			/// Query ordered by another nullable double member of FileEntry3, using the same
			/// pipeline as SizeQuery.
			/// </summary>
			public class ScoreQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
			{
				protected string[] SelectedNames = null;
				public ScoreQuery(string[] selectedNames)
				{
					this.SelectedNames = selectedNames;
				}
				public override IQueryCopy CloneQuery()
				{
					// Like the other clones, it shares the SelectedNames array and copies
					// ParameterExpr only.
					return new FileListView7.ScoreQuery<ItemType>(SelectedNames) { ParameterExpr = this.ParameterExpr };
				}

				public override IEnumerable<ItemType> Enumerate(IFileEntry SourceEntry, out bool Boolean1)
				{
					IEnumerable<ItemType> temp_SourceIEmumerable = null;
					Func<ItemType, bool> Predicate = null;
					Boolean1 = true;
					if(QueryContext._NowIsReverse)
					{
						if(Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType> source_temp = Source.AsQueryable();
							ParameterExpression parameter_Expression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							// Same hand-built key as the size query but through a different
							// getter. The reflected lookup must find that getter on FileEntry9 for
							// Expression.Property to accept it.
							MemberExpression memberexp = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter_Expression, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(FileEntry9).GetMethod("get__629840058", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[] {  }, null));
							temp_SourceIEmumerable = source_temp.OrderBy<ItemType,System.Nullable<double>>((System.Linq.Expressions.Expression<System.Func<ItemType,System.Nullable<double>>>)(System.Linq.Expressions.Expression.Lambda(memberexp, new System.Linq.Expressions.ParameterExpression[]{parameter_Expression})));
						}
						else
						{
							temp_SourceIEmumerable = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileEntry3)._629840058);
						}
					}
					else
					{						
						if(Source is IQueryable<ItemType>)
						{
							IQueryable<ItemType> source_temp = Source.AsQueryable();
							ParameterExpression parameter_Expression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
							MemberExpression memberexp = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter_Expression, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(FileEntry9).GetMethod("get__629840058", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[] {  }, null));
							// Used when the reverse flag is clear, giving largest keys first.
							temp_SourceIEmumerable = source_temp.OrderByDescending<ItemType,System.Nullable<double>>((System.Linq.Expressions.Expression<System.Func<ItemType,System.Nullable<double>>>)(System.Linq.Expressions.Expression.Lambda(memberexp, new System.Linq.Expressions.ParameterExpression[]{parameter_Expression})));
						}
						else
						{
							temp_SourceIEmumerable = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileEntry3)._629840058);
						}
					}
					if(QueryContext._CurrentColumnMethodsArrayDictionary != null)
					{
						// Current-column filtering comes after ordering, so any replacement
						// sequence it produces starts from the sorted one.
						QueryContext._CurrentColumnMethodsArrayDictionary.Methods.FilterDataSource<ItemType>(ref temp_SourceIEmumerable, out Boolean1);
						if(!Boolean1)
						{
							return null;
						}
					}
					if(SelectedNames != null && SelectedNames.Length > 0)
					{
						FileNode[] dataGridViewColumnMethodsCollectionArray = QueryContext._ColumnMethodsArray;
						IEnumerable<FileNode> temp_Iesm_DataGridViewColumnMethodsCollection
							= dataGridViewColumnMethodsCollectionArray.Where(d => SelectedNames.Contains(d.Name));
						FileNode[] all_ColumnMethodsArray
							= QueryContext.AllColumnMethodsArray;
						
						foreach(FileNode iterator in temp_Iesm_DataGridViewColumnMethodsCollection)
						{
							if(iterator._UseNullMethod || iterator._NullLayerMethodsCollection != null && iterator._NullLayerMethodsCollection._UseNullMethod)
							{
								;
							}
							else
							{
								bool is_allcolumn = false;
								foreach(FileNode allcolumn_iterator in all_ColumnMethodsArray)
								{
									if(allcolumn_iterator.Name == iterator.Name)
									{
										is_allcolumn = true;
										break;
									}
								}
								if(is_allcolumn == false)
								{
									AppendResult temp_AppendResult;
									// The reverse flag passed here keeps appended steps in the
									// same direction as the primary ordering.
									iterator.Methods.Append<ItemType>(ref temp_SourceIEmumerable, QueryContext._NowIsReverse, out temp_AppendResult, out Boolean1);
									if(!Boolean1)
									{
										return null;
									}
								}
							}
						}
					}
					Expression<Func<ItemType, bool>> temp_Expression = null;
					Func<ItemType, bool> temp_Method = null;
					ParameterExpression temp_Parameter;
					if(this.FilterExpression != null)
					{
						temp_Parameter = this.FilterExpression.Parameters[0];
					}
					else
					{
						if(this.parameter == null)
						{
							this.parameter = Expression.Parameter(typeof(ItemType), "d");
						}
						temp_Parameter = this.parameter;
					}
					// A failed predicate build returns null before any filter is applied.
					BuildPredicate(SourceEntry, SelectedNames, temp_Parameter, out temp_Expression, out Predicate, out Boolean1);
					if(!Boolean1)
					{
						return null;
					}
					else
					{
						if(this.FilterExpression != null)
						{
							if(temp_Expression != null)
							{
								BinaryExpression temp_BinaryExpression1 = Expression.AndAlso(temp_Expression.Body, this.FilterExpression.Body);
								temp_Expression = Expression.Lambda<Func<ItemType, bool>>(temp_BinaryExpression1, temp_Parameter);
								temp_Method = delegate(ItemType d) { return Predicate(d) && this.FilterPredicate(d); };
							}
							else
							{
								temp_Expression = this.FilterExpression;
								Predicate = FilterPredicate;
							}
						}
						if(temp_Expression != null)
						{
							if(temp_SourceIEmumerable is IQueryable<ItemType>)
							{
								temp_SourceIEmumerable = (temp_SourceIEmumerable as IQueryable<ItemType>).Where(temp_Expression);
							}
							else
							{
								// A non-queryable sequence receives the delegate, so the
								// expression form is not compiled on this path.
								temp_SourceIEmumerable = temp_SourceIEmumerable.Where(temp_Method == null ? Predicate : temp_Method);
							}
						}
						return temp_SourceIEmumerable;
					}
				}
			}
			public partial class LabelQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
			{
				/// <summary>
				/// Names held for the label filter and passed on unchanged by CloneQuery.
				/// </summary>
				protected string[] FilterNames = null;
				public LabelQuery(string[] filterNames)
				{
					this.FilterNames = filterNames;
				}
				public override IQueryCopy CloneQuery()
				{
					// The clone shares the FilterNames array and sets ParameterExpr only.
					return new FileListView7.LabelQuery<ItemType>(FilterNames) { ParameterExpr = this.ParameterExpr };
				}
			}
		}
	}
}
