/*
 * Turns filter field names into column expressions over an entity path, builds and caches LINQ
 * filter predicates, and runs counts, lookups and inserts against a source that may be a LINQ to
 * SQL table, an entity set or a list. The Evaluate overloads map each known name to a column under
 * the instance's Path, recurse into sub-queries for the two reference names, and read the current
 * entity through ResolveEntity. ReapplyQuery builds the instance predicate, and ResetCache
 * maintains a shared predicate that ReapplyQuery folds into it. ResetCache clears the per-filter
 * cache, so later ReapplyQuery calls rebuild against the new shared predicate. CountEntities and
 * FindRecord then read the predicates ReapplyQuery and ResetCache set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Data.Linq;
using System.Windows;
using System;
using System.Collections;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class CustomImageHandler
		: DependencyObject, IPagedDocument
	{

		public abstract partial class QuerySource<ItemType>
			: FilterBase
			where ItemType:FileRecord2
		{
			/// <summary>
			/// Maps a flat field name to a column expression made of the fixed alias prefix, Path
			/// and the column name, e.g. Path "X." and "FileID" give the prefix plus "X.Label". For
			/// nullable columns whose value on the resolved entity is null, it returns the literal
			/// "null" and clears hasValue instead. Unknown names return "" with handled false.
			/// </summary>
			public override string Evaluate(RecordBase item, string Name, ref int depth, ref bool isMapped, out bool hasValue, out bool handled)
			{
				hasValue = true;
				handled = true;
				var entity = ResolveEntity(item, false);
				switch (Name)
				{
						case "ApplicationID":
							isMapped=true;
							return "_2049591891." + Path + "Name2";
						case "FileID":
							isMapped=true;
							return "_2049591891." + Path + "Label";
						case "AssocWeight":
							isMapped=true;
							if(entity.Size==null)
							{
								hasValue=false;
								return "null";
							}
							return "_2049591891." + Path + "Size";
						case "CmdLineParameters":
							isMapped=true;
							if(entity.Path2 == null)
							{
								hasValue=false;
								return "null";
							}
							return "_2049591891." + Path + "Path2";
						case "RunAsAdmin":
							isMapped=true;
							if(entity.IsSelected==null)
							{
								hasValue=false;
								return "null";
							}
							return "_2049591891." + Path + "IsSelected";
				}
				handled=false;
				return "";
			}
			
			public override string Evaluate(RecordBase item, FileNode node, ref int depth, ref bool isMapped, out bool hasValue, out bool handled)
			{
				return Evaluate(item, node, true, ref depth, ref isMapped, out hasValue, out handled);
			}
			
			/// <summary>
			/// Like the name-based overload, but Prefix decides whether the alias prefix is added,
			/// and the two reference names recurse into the node's sub-query. The entity is
			/// resolved with the parent node's UseLastSegment flag, or with false when the node has
			/// no parent.
			/// </summary>
			public override string Evaluate(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMapped, out bool hasValue, out bool handled)
			{
				hasValue = true;
				handled = true;
				var entity = ResolveEntity(item, null != node.Parent ? node.Parent.UseLastSegment : false);
				string result;
				string savedPath;
				string inner;
				string value;
				switch (node.Name)
				{
						case "ApplicationID":
							isMapped=true;
							if(Prefix)return "_2049591891."+(Path+"Name2");
							return Path+"Name2";
						case "FileID":
							isMapped=true;
							if(Prefix)return "_2049591891."+(Path+"Label");
							return Path+"Label";
						case "AssocWeight":
							isMapped=true;
							if(entity.Size==null)
							{
								hasValue=false;
								return "null";
							}
							if(Prefix)return "_2049591891."+(Path+"Size");
							return Path+"Size";
						case "CmdLineParameters":
							isMapped=true;
							if(entity.Path2 == null)
							{
								hasValue=false;
								return "null";
							}
							if(Prefix)return "_2049591891."+(Path+"Path2");
							return Path+"Path2";
						case "RunAsAdmin":
							isMapped=true;
							if(entity.IsSelected==null)
							{
								hasValue=false;
								return "null";
							}
							if(Prefix)return "_2049591891."+(Path+"IsSelected");
							return Path+"IsSelected";
						// A reference with no sub-node can't be resolved here, so it is reported
						// as unhandled with a null result.
						case "DataProcApplicationRef":
							if(node.SubNode==null)
							{
								handled=false;
								return null;
							}
							// Each level of navigation raises depth and points the sub-query's
							// Path at this Path plus one more segment, so nested column names
							// chain onto the outer path.
							depth++;
							savedPath = node.SubNode.DatabaseQuery.Path;
							node.SubNode.DatabaseQuery.Path = Path + "__1933373991.";
							if(FileSystemSyncView.IsInitialized)
							{
								if(Prefix)
								{
									// The sub-query is always called with Prefix false, and the
									// prefix is added once here only when it produced a value, so
									// a "null" literal stays unprefixed.
									inner = node.SubNode.DatabaseQuery.Evaluate(entity, node.SubNode,false, ref depth, ref isMapped, out hasValue, out handled);
									if(hasValue) result="_2049591891."+inner; else result=inner;
								}
								else result=node.SubNode.DatabaseQuery.Evaluate(entity, node.SubNode, false, ref depth, ref isMapped, out hasValue, out handled);
							}
							else 
							{
								if(Prefix)
								{
									inner = node.SubNode.DatabaseQuery.Evaluate(entity, node.SubNode,false, ref depth, ref isMapped, out hasValue, out handled);
									if(hasValue) result="_2049591891."+inner; else result=inner;
								}
								else
								result=node.SubNode.DatabaseQuery.Evaluate(entity, node.SubNode,false, ref depth, ref isMapped, out hasValue, out handled);
							}
							if(handled==false)
							{
								value=null;
								return value;
							}
							value = result;
							return value;
						case "FileImageRef":
							if(node.SubNode==null)
							{
								handled=false;
								return null;
							}
							depth++;
							savedPath = node.SubNode.DatabaseQuery.Path;
							node.SubNode.DatabaseQuery.Path = Path + "_1611905441.";
							if(FileSystemSyncView.IsInitialized)
							{
								if(Prefix)
								{
									inner = node.SubNode.DatabaseQuery.Evaluate(entity, node.SubNode,false, ref depth, ref isMapped, out hasValue, out handled);
									if(hasValue) result="_2049591891."+inner; else result=inner;
								}
								else result=node.SubNode.DatabaseQuery.Evaluate(entity, node.SubNode, false, ref depth, ref isMapped, out hasValue, out handled);
							}
							else 
							{
								if(Prefix)
								{
									inner = node.SubNode.DatabaseQuery.Evaluate(entity, node.SubNode,false, ref depth, ref isMapped, out hasValue, out handled);
									if(hasValue) result="_2049591891."+inner; else result=inner;
								}
								else
								result=node.SubNode.DatabaseQuery.Evaluate(entity, node.SubNode,false, ref depth, ref isMapped, out hasValue, out handled);
							}
							if(handled==false)
							{
								value=null;
								return value;
							}
							value = result;
							return value;
				}				
				handled=false;
				return "";
			}
			
			/// <summary>
			/// Walks Path segment by segment through reflected properties, e.g. Path "A.B." reads
			/// item.A.B, while last=true reads only item.B from item itself. An empty or blank Path
			/// returns the item. The result is null when the final object isn't an ItemType.
			/// </summary>
			protected ItemType ResolveEntity(RecordBase item, bool last)
			{
				if(Path.Trim()=="")return item as ItemType;
				string[] segments = Path.TrimEnd('.').Split('.');
				var current = (object)item;
				if(last)
				{
					PropertyInfo property =current.GetType().GetProperty(segments[segments.Length - 1]);
					current = property.GetValue(current, null);
				}
				else
				for(int index = 0; index < segments.Length;index++)
					{
						PropertyInfo property = current.GetType().GetProperty(segments[index]);
						current = property.GetValue(current, null);
					}
				return current as ItemType;
			}
			

			public void ReapplyQuery(FilterExpression filter)
			{
				ReapplyQuery(filter, false);
			}
			/// <summary>
			/// The cache is keyed by filter, with NullKey standing in for a null filter because a
			/// dictionary key can't be null. Each entry is an ArrayList holding the expression, the
			/// filter path and the compiled delegate at indexes 0, 1 and 2, read back in that order
			/// below. force rebuilds even on a cache hit.
			/// </summary>
			public void ReapplyQuery(FilterExpression filter, bool force)
			{
				CurrentKey = filter;
				ArrayList cacheEntry;
				var cacheKey = filter ?? QuerySource<ItemType>.NullKey;
				if (force ||	(!QuerySource<ItemType>.ExpressionCache.TryGetValue(cacheKey, out cacheEntry)))
				{
					cacheEntry = new ArrayList();

					Expression<Func<ItemType, bool>> newFilter = null;

					if (filter != null)
					{
						// When a shared predicate exists its parameter is reused, so both bodies
						// refer to the same ParameterExpression; a lambda whose body uses a
						// parameter it doesn't declare fails to compile.
						var filterParameter = QuerySource<ItemType>.SharedFilterExpression == null ? Expression.Parameter(typeof(ItemType), "d") : QuerySource<ItemType>.SharedFilterExpression.Parameters[0];
						var filterBody = filter.ToExpression(filterParameter, out FilterPath);
						newFilter = Expression.Lambda<Func<ItemType, bool>>(filterBody, filterParameter);
					}
					

					if (QuerySource<ItemType>.SharedFilterExpression == null)
					{
						FilterExpression = newFilter;
						CompiledFilter = FilterExpression == null ? null : FilterExpression.Compile();
					}
					else if (newFilter != null)
					{
						ParameterExpression parameter = QuerySource<ItemType>.SharedFilterExpression.Parameters[0];
						// The combined predicate is (!d.IsHidden || shared) && filter: rows that
						// aren't hidden pass the shared test regardless, and every row must still
						// pass the instance filter.
						var notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
						var visible = Expression.OrElse(notHidden, QuerySource<ItemType>.SharedFilterExpression.Body);
						FilterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(visible, newFilter.Body), parameter);
						CompiledFilter = FilterExpression.Compile();

					}
					else
					{
						ParameterExpression parameter = QuerySource<ItemType>.SharedFilterExpression.Parameters[0];
						var notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
						var visible = Expression.OrElse(notHidden, QuerySource<ItemType>.SharedFilterExpression.Body);
						FilterExpression = Expression.Lambda<Func<ItemType, bool>>(visible, parameter);
						CompiledFilter = FilterExpression.Compile();
					}
					cacheEntry.Add(FilterExpression);
					cacheEntry.Add(FilterPath);
					cacheEntry.Add(CompiledFilter);

					// A forced rebuild replaces the existing entry, since Add would throw on a
					// duplicate key.
					if (force == false || !QuerySource<ItemType>.ExpressionCache.ContainsKey(cacheKey))
						QuerySource<ItemType>.ExpressionCache.Add(cacheKey, cacheEntry);
					else
						QuerySource<ItemType>.ExpressionCache[cacheKey]=cacheEntry;
				}
				else
				{
					FilterExpression = cacheEntry[0] as Expression<Func<ItemType, bool>>;
					FilterPath = cacheEntry[1] as string;
					CompiledFilter = cacheEntry[2] as Func<ItemType, bool>;
				}
				LastKey = filter;
			}
			
			/// <summary>
			/// A null filter clears the shared filter and the per-filter cache, and returns "".
			/// </summary>
			public static string ResetCache(FilterExpression filter)
			{
				if (filter == null)
				{
					if (QuerySource<ItemType>.ExpressionCache != null)
						QuerySource<ItemType>.ExpressionCache.Clear();
					QuerySource<ItemType>.SharedFilterExpression = null;
					QuerySource<ItemType>.SharedCompiledFilter = null;
					return "";
				}
				else
				{
					// Any change to the shared predicate clears the per-filter cache, because its
					// compiled entries embed the previous shared body.
					if (QuerySource<ItemType>.ExpressionCache != null)
						QuerySource<ItemType>.ExpressionCache.Clear();
					string filterPath;
					if (QuerySource<ItemType>.SharedFilterExpression == null)
					{
						var newParameter = Expression.Parameter(typeof(ItemType), "d");
						var newBody = filter.ToExpression(newParameter, true, out filterPath);
						QuerySource<ItemType>.SharedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(newBody, newParameter);
						QuerySource<ItemType>.SharedCompiledFilter = QuerySource<ItemType>.SharedFilterExpression.Compile();
					}
					else
					{
						// A new shared filter is ANDed onto the existing one rather than replacing
						// it, so only a null call starts over.
						ParameterExpression parameter = QuerySource<ItemType>.SharedFilterExpression.Parameters[0];
						var addedBody = filter.ToExpression(parameter, true, out filterPath);
						var combinedBody = Expression.AndAlso(QuerySource<ItemType>.SharedFilterExpression.Body, addedBody);
						QuerySource<ItemType>.SharedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(combinedBody, parameter);
						QuerySource<ItemType>.SharedCompiledFilter = QuerySource<ItemType>.SharedFilterExpression.Compile();
					}

					return filterPath;
				}
			}
			
			public void RemoveFromCache(FilterExpression key)
			{
				QuerySource<ItemType>.ExpressionCache.Remove(key);
			}
			

			/// <summary>
			/// These statics exist once per closed generic type, so each ItemType has its own cache
			/// and shared predicate shared by all its instances.
			/// </summary>
			private static FilterExpression NullKey = new FilterParserState();
			protected static Dictionary<FilterExpression, ArrayList> ExpressionCache = new Dictionary<FilterExpression, ArrayList>();
			protected static Dictionary<string, ArrayList> StringExpressionCache = new Dictionary<string, ArrayList>();

			protected static Expression<Func<ItemType, bool>> SharedFilterExpression=null;
			protected static Func<ItemType, bool> SharedCompiledFilter=null;

			
						/// <summary>
						/// An IQueryable source is filtered with the expression tree so its
						/// provider can translate it. Any other source is filtered in memory with
						/// the compiled delegate. Any exception is shown in a message box and
						/// counted as 0.
						/// </summary>
						public int CountEntities()
				{
					try
					{
						return (FilterExpression==null)?
							((Source as IQueryable<ItemType>) == null ? Source.Select(d => d).Count() :
							(Source as IQueryable<ItemType>).AsQueryable().Select(d => d).Count()):
							((Source as IQueryable<ItemType>)==null?Source.Select(d => d).Where(CompiledFilter).Count():
							(Source as IQueryable<ItemType>).AsQueryable().Select(d => d).Where(FilterExpression).Count());
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
						return 0;
					}
				}
				/// <summary>
				/// For a LINQ to SQL table the insert is only queued until the context submits
				/// changes, while a list is changed at once. Other source types, or CanWrite being
				/// false, leave the source unchanged.
				/// </summary>
				public void InsertOnSubmit(ItemType record)
				{
					if (CanWrite)
					{
						if ((Source as System.Data.Linq.Table<ItemType>) != null) 
							((Source as System.Data.Linq.Table<ItemType>)).InsertOnSubmit(record);
						else if ((Source as List<ItemType>) != null)
							((Source as List<ItemType>)).Add(record);
					}
				}
				public void RemoveOnSubmit(ItemType record)
				{
					if (CanWrite)
					{
						if ((Source as System.Data.Linq.Table<ItemType>) != null) 
							((Source as System.Data.Linq.Table<ItemType>)).DeleteOnSubmit(record);
						else if ((Source as List<ItemType>) != null)
							((Source as List<ItemType>)).Remove(record);
					}
				}
				/// <summary>
				/// The record is added only when the entity set already has loaded or assigned
				/// values; otherwise the call does nothing.
				/// </summary>
				public void AddToEntitySet(ItemType record)
				{
					if ((Source as System.Data.Linq.EntitySet<ItemType>) != null)
					{
						var entitySet=(Source as System.Data.Linq.EntitySet<ItemType>);
						if(entitySet.HasLoadedOrAssignedValues)
							entitySet.Add(record);
					}
				}
				public void RemoveFromEntitySet(ItemType record)
				{
					if ((Source as System.Data.Linq.EntitySet<ItemType>) != null)
					{
						var entitySet=(Source as System.Data.Linq.EntitySet<ItemType>);
						if(entitySet.HasLoadedOrAssignedValues)
							entitySet.Remove(record);
					}
				}
				/// <summary>
				/// Finds the one record with the given Name2 and Label that isn't deleted, also
				/// requiring the shared predicate when one is set. SingleOrDefault returns null
				/// when nothing matches and throws when more than one record does.
				/// </summary>
				public override FileRecord2 FindRecord(string applicationId, string fileId)
				{
					ItemType record=null;
					if (SharedFilterExpression == null)
						 record = Source.Where(d => ((d.Name2 == applicationId) && (d.Label == fileId))&&(d.IsDeleted==false)).SingleOrDefault();
					else
					{
						if ((Source as IQueryable<ItemType>) != null)
						{
							var query = (Source as IQueryable<ItemType>).AsQueryable();
							record = query.Where(d => d.Name2 == applicationId && d.Label == fileId && d.IsDeleted==false).Where(SharedFilterExpression).SingleOrDefault();
						}
						else
							record = Source.Where(d => ((d.Name2 == applicationId) && (d.Label == fileId))&&(d.IsDeleted==false)).Where(SharedCompiledFilter).SingleOrDefault();
					}
					return record;
				}
		}
		public partial class FileIdPathBinding<ItemType> : QuerySource<ItemType>
			where ItemType:FileRecord2
		{
				/// <summary>
				/// Column names handed in at construction; Clone passes the same array reference to
				/// the copy.
				/// </summary>
				protected string[] OrderColumns = null;

			public FileIdPathBinding(string[] columns)
			{
				OrderColumns = columns;
			}
			public override IQueryCopy Clone()
			{
				// The copy carries over OrderColumns and ParameterExpr.
				return new FileIdPathBinding<ItemType>(OrderColumns){ ParameterExpr=ParameterExpr};
			}
		}
	}
}
