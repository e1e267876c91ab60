/*
 * Builds sorted and filtered sequences of file entries for a list view. FlagAscendingQuery,
 * BoolAscendingQuery and FileIdHashQuery each build their query in BuildQuery through the same
 * pipeline. First they order Source by one FileRecord13 property in the direction
 * QueryContext.SortAscending gives. Then they let QueryContext.ForeignNode chain its sorter,
 * append the sorters of named nodes not yet applied, and finish with a Where combining
 * BuildFilter's output and FilterExpression. A failing stage sets succeeded to false and yields
 * null; FileIdOwnerQuery only stores names and copies itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI
{
	namespace FileSystemVShellDB
	{
		public partial class FileListView8
		{
			public partial class FlagAscendingQuery<ItemType>
			{
				#region FlagAscendingQuery
				/// <summary>
				/// Sorting and filtering through Queryable or Enumerable here are deferred, so the
				/// returned sequence is not enumerated by this method; on any stage failure the
				/// result is null and succeeded is false.
				/// </summary>
				public override IEnumerable<ItemType> BuildQuery( GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry , out bool succeeded )
				{
					IEnumerable<ItemType> dt=null;
					succeeded=true;
					
					if( QueryContext.SortAscending )
					{
						// The Queryable overload keeps the key selector as an expression tree so
						// an IQueryable provider can translate it; plain enumerables get a
						// compiled delegate instead.
						if( Source is IQueryable< ItemType > )
							dt = Queryable.OrderBy( Queryable.AsQueryable( Source ), d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13).NullableFlag );
						else
							dt = Enumerable.OrderBy( Source , d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13).NullableFlag );
					}
					else
					{
						if( Source is IQueryable< ItemType > )
							dt = Queryable.OrderByDescending( Queryable.AsQueryable( Source ), d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13).NullableFlag );
						else
							dt = Enumerable.OrderByDescending( Source , d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13).NullableFlag );
					}
					// The foreign sorter gets dt by reference and may replace it; it runs before
					// the named-node sorters, so they build on whatever sequence it leaves.
					if( QueryContext.ForeignNode != null )
					{
						QueryContext.ForeignNode.Sorter.ApplyChain( ref dt , out succeeded );
						if( succeeded==false ){ dt=null;goto end; }
					}
					{
						// A null or empty nameFilter skips this stage entirely and dt passes
						// through unchanged.
						if( nameFilter!=null && nameFilter.Length>0 )
						{
							var candidates = QueryContext.AllNodes
                                .Where( d => nameFilter.Contains( d.Name ) );
							var applied = QueryContext.AppliedNodes;
							// Nodes that are read-only, or whose parent is read-only, are skipped;
							// the rest are matched against AppliedNodes by Name. For example, with
							// nameFilter {"Size","Date"} and "Size" already applied, only the Date
							// node's sorter is appended.
							foreach( var node in candidates )
                            {if( node.IsReadOnly || node.Parent != null && node.Parent.IsReadOnly ){continue;}
								{
									bool found = false;
									foreach( var existing in applied )
									{
										if( existing.Name == node.Name )
										{
											found = true;
											break;
										}
									}
									if( found == false )
									{
										AppendResult odv;
										// Each appended sorter receives the current sort
										// direction, so all added keys follow the same ascending
										// or descending choice as the primary key.
										node.Sorter.Append( ref dt , QueryContext.SortAscending , out odv,out succeeded );
										if( succeeded==false ){ dt=null;goto end; }
									}
								}
							}
						}
					}
					{
						Expression< Func<ItemType,bool> > filterExpr = null;
						Func<ItemType,bool> filterFunc=null;
						Func<ItemType,bool> combinedFunc=null;
						// The same ParameterExpression must appear in both bodies before they are
						// joined with AndAlso; reusing FilterExpression's parameter, or a
						// DefaultParameter cached across calls, keeps the combined lambda bound to
						// one parameter instead of leaving an unbound one.
						ParameterExpression parameter= FilterExpression!=null ? FilterExpression.Parameters[0] : DefaultParameter ?? (DefaultParameter = Expression.Parameter(typeof(ItemType),"d"));
						BuildFilter( entry , nameFilter , parameter , out filterExpr , out filterFunc , out succeeded );
						if( succeeded==false ){ dt=null;goto end; }
						if( FilterExpression!=null )
						{
							if( filterExpr != null )
							{
								// Worked example: BuildFilter gives d => X and FilterExpression is
								// d => Y, so the result is d => X && Y over the single shared d.
								var body = Expression.AndAlso( filterExpr.Body , FilterExpression.Body );
								filterExpr = Expression.Lambda<Func<ItemType,bool>>( body, parameter  );
								
								// The in-memory twin of the combined expression; &&
								// short-circuits, so FilterPredicate runs only for items that
								// filterFunc accepts.
								combinedFunc = (d) => filterFunc( d ) && FilterPredicate( d );
							}
							else
							{
								// When BuildFilter yields no expression, the external filter is
								// used alone, both as expression and as delegate.
								filterExpr = FilterExpression;
								filterFunc = FilterPredicate;
							}
						}
						// With no filter from either source, dt is returned only sorted. The
						// queryable path applies the expression; the enumerable path prefers
						// combinedFunc and otherwise falls back to filterFunc.
						if( filterExpr != null )
						{
							if( dt is IQueryable< ItemType > ) dt = Queryable.Where( Queryable.AsQueryable( dt ) , filterExpr );
							else dt = Enumerable.Where( dt , combinedFunc ?? filterFunc );
						}
					}
					// Reached both on normal completion and by the goto on failure, where dt has
					// already been set to null.
					end:
					return dt;
				}
				#endregion //FlagAscendingQuery
			}
			/// <summary>
			/// Runs the same pipeline as FlagAscendingQuery but keys the primary sort on BoolFlag.
			/// The names given at construction both select which node sorters to append and are
			/// passed on to BuildFilter.
			/// </summary>
			public class BoolAscendingQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
			{
				protected string[] nameFilter = null;
				#region BoolAscendingQuery
				
				public BoolAscendingQuery( string[] names ) : base()
				{
					nameFilter = names;
				}
				
				/// <summary>
				/// Only nameFilter and ParameterExpr carry into the copy. The array is shared by
				/// reference, so changing its elements affects both instances.
				/// </summary>
				public override IQueryCopy CreateCopy()
				{
					return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.BoolAscendingQuery<ItemType>(nameFilter)
					{
						ParameterExpr = this.ParameterExpr,
					};
				}
				
				public override IEnumerable<ItemType> BuildQuery( GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry , out bool succeeded )
				{
					IEnumerable<ItemType> dt=null;
					succeeded=true;
					
					// The primary key is BoolFlag; any later sorters from the foreign node or
					// named nodes are added after this ordering.
					if( QueryContext.SortAscending )
					{
						if( Source is IQueryable< ItemType > )
							dt = Queryable.OrderBy( Queryable.AsQueryable( Source ), d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13).BoolFlag );
						else
							dt = Enumerable.OrderBy( Source , d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13).BoolFlag );
					}
					else
					{
						if( Source is IQueryable< ItemType > )
							dt = Queryable.OrderByDescending( Queryable.AsQueryable( Source ), d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13).BoolFlag );
						else
							dt = Enumerable.OrderByDescending( Source , d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13).BoolFlag );
					}
					if( QueryContext.ForeignNode != null )
					{
						QueryContext.ForeignNode.Sorter.ApplyChain( ref dt , out succeeded );
						if( succeeded==false ){ dt=null;goto end; }
					}
					{
						// The names-to-sorters stage matches FlagAscendingQuery's: read-only
						// nodes, nodes with a read-only parent, and names already applied are all
						// skipped.
						if( nameFilter!=null && nameFilter.Length>0 )
						{
							var candidates = QueryContext.AllNodes
                                .Where( d => nameFilter.Contains( d.Name ) );
							var applied = QueryContext.AppliedNodes;
							foreach( var node in candidates )
                            {if( node.IsReadOnly || node.Parent != null && node.Parent.IsReadOnly ){continue;}
								{
									bool found = false;
									foreach( var existing in applied )
									{
										if( existing.Name == node.Name )
										{
											found = true;
											break;
										}
									}
									if( found == false )
									{
										AppendResult odv;
										node.Sorter.Append( ref dt , QueryContext.SortAscending , out odv,out succeeded );
										if( succeeded==false ){ dt=null;goto end; }
									}
								}
							}
						}
					}
					{
						Expression< Func<ItemType,bool> > filterExpr = null;
						Func<ItemType,bool> filterFunc=null;
						Func<ItemType,bool> combinedFunc=null;
						// FilterExpression's parameter is reused when it exists, so its body and
						// the BuildFilter body can be joined under one lambda.
						ParameterExpression parameter= FilterExpression!=null ? FilterExpression.Parameters[0] : DefaultParameter ?? (DefaultParameter = Expression.Parameter(typeof(ItemType),"d"));
						BuildFilter( entry , nameFilter , parameter , out filterExpr , out filterFunc , out succeeded );
						if( succeeded==false ){ dt=null;goto end; }
						if( FilterExpression!=null )
						{
							if( filterExpr != null )
							{
								var body = Expression.AndAlso( filterExpr.Body , FilterExpression.Body );
								filterExpr = Expression.Lambda<Func<ItemType,bool>>( body, parameter  );
								
								combinedFunc = (d) => filterFunc( d ) && FilterPredicate( d );
							}
							else
							{
								filterExpr = FilterExpression;
								filterFunc = FilterPredicate;
							}
						}
						if( filterExpr != null )
						{
							// Expression and delegate are chosen by whether dt is still IQueryable
							// after the sorters ran, not by the original Source.
							if( dt is IQueryable< ItemType > ) dt = Queryable.Where( Queryable.AsQueryable( dt ) , filterExpr );
							else dt = Enumerable.Where( dt , combinedFunc ?? filterFunc );
						}
					}
					end:
					return dt;
				}
				#endregion //BoolAscendingQuery
			}
			/// <summary>
			/// Same pipeline again, with the primary sort keyed on the record's IsReadOnly value.
			/// </summary>
			public class FileIdHashQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
			{
				protected string[] nameFilter = null;
				#region FileIdHashQuery
				
				public FileIdHashQuery( string[] names ) : base()
				{
					nameFilter = names;
				}
				
				/// <summary>
				/// The copy shares the nameFilter array and ParameterExpr; no other state is set on
				/// it here.
				/// </summary>
				public override IQueryCopy CreateCopy()
				{
					return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.FileIdHashQuery<ItemType>(nameFilter)
					{
						ParameterExpr = this.ParameterExpr,
					};
				}
				
				public override IEnumerable<ItemType> BuildQuery( GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry , out bool succeeded )
				{
					IEnumerable<ItemType> dt=null;
					succeeded=true;
					
					// Ascending order puts false before true for this key; descending reverses
					// that.
					if( QueryContext.SortAscending )
					{
						if( Source is IQueryable< ItemType > )
							dt = Queryable.OrderBy( Queryable.AsQueryable( Source ), d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13).IsReadOnly );
						else
							dt = Enumerable.OrderBy( Source , d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13).IsReadOnly );
					}
					else
					{
						if( Source is IQueryable< ItemType > )
							dt = Queryable.OrderByDescending( Queryable.AsQueryable( Source ), d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13).IsReadOnly );
						else
							dt = Enumerable.OrderByDescending( Source , d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13).IsReadOnly );
					}
					if( QueryContext.ForeignNode != null )
					{
						QueryContext.ForeignNode.Sorter.ApplyChain( ref dt , out succeeded );
						if( succeeded==false ){ dt=null;goto end; }
					}
					{
						// An empty nameFilter skips appending, yet the array is still handed to
						// BuildFilter below.
						if( nameFilter!=null && nameFilter.Length>0 )
						{
							var candidates = QueryContext.AllNodes
                                .Where( d => nameFilter.Contains( d.Name ) );
							var applied = QueryContext.AppliedNodes;
							foreach( var node in candidates )
                            {if( node.IsReadOnly || node.Parent != null && node.Parent.IsReadOnly ){continue;}
								{
									bool found = false;
									foreach( var existing in applied )
									{
										if( existing.Name == node.Name )
										{
											found = true;
											break;
										}
									}
									if( found == false )
									{
										AppendResult odv;
										node.Sorter.Append( ref dt , QueryContext.SortAscending , out odv,out succeeded );
										if( succeeded==false ){ dt=null;goto end; }
									}
								}
							}
						}
					}
					{
						Expression< Func<ItemType,bool> > filterExpr = null;
						Func<ItemType,bool> filterFunc=null;
						Func<ItemType,bool> combinedFunc=null;
						ParameterExpression parameter= FilterExpression!=null ? FilterExpression.Parameters[0] : DefaultParameter ?? (DefaultParameter = Expression.Parameter(typeof(ItemType),"d"));
						// A BuildFilter failure discards the sorted dt and returns null, even
						// though the sort stages succeeded.
						BuildFilter( entry , nameFilter , parameter , out filterExpr , out filterFunc , out succeeded );
						if( succeeded==false ){ dt=null;goto end; }
						if( FilterExpression!=null )
						{
							if( filterExpr != null )
							{
								var body = Expression.AndAlso( filterExpr.Body , FilterExpression.Body );
								filterExpr = Expression.Lambda<Func<ItemType,bool>>( body, parameter  );
								
								combinedFunc = (d) => filterFunc( d ) && FilterPredicate( d );
							}
							else
							{
								filterExpr = FilterExpression;
								filterFunc = FilterPredicate;
							}
						}
						if( filterExpr != null )
						{
							if( dt is IQueryable< ItemType > ) dt = Queryable.Where( Queryable.AsQueryable( dt ) , filterExpr );
							else dt = Enumerable.Where( dt , combinedFunc ?? filterFunc );
						}
					}
					end:
					return dt;
				}
				#endregion //FileIdHashQuery
			}
			public partial class FileIdOwnerQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
			{
				/// <summary>
				/// Holds the names passed to the constructor; CreateCopy hands the same array to
				/// the new instance.
				/// </summary>
				protected string[] Names = null;
				#region FileIdOwnerQuery
				
				public FileIdOwnerQuery( string[] names ) : base()
				{
					Names = names;
				}
				
				/// <summary>
				/// The copy carries Names by reference along with ParameterExpr, matching the other
				/// query classes' copies.
				/// </summary>
				public override IQueryCopy CreateCopy()
				{
					return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView8.FileIdOwnerQuery<ItemType>(Names)
					{
						ParameterExpr = this.ParameterExpr,
					};
				}
				#endregion //FileIdOwnerQuery
			}
		}
	}
}
