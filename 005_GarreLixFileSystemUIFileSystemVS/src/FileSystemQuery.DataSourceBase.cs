/*
 * Maps field names of an application-entry data source to SQL column text, and builds, caches and
 * applies LINQ filter predicates over that source. ToSqlClause turns a name into an alias-prefixed
 * column path; for reference names it hands off to a child node's data source after extending that
 * source's Path. AppendFilter builds a static combined predicate that every instance with the same
 * ItemType shares, and it clears FilterCache. ApplyFilter then builds or reuses a predicate for
 * one filter that folds in that combined predicate. CountEntities and FindEntry query Source with
 * the expression tree when Source is IQueryable and with the compiled delegate otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using CLO = GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{

	public partial class FileSystemQuery : DependencyObject, IPagedDocument {

		public abstract partial class DataSourceBase<ItemType> : EntryResolver
			where ItemType: CLO.AppEntry
		{
			/// <summary>
			/// FilterCache key used when ApplyFilter gets a null filter, since a Dictionary rejects
			/// null keys.
			/// </summary>
			private static FilterExpression DefaultKey = new DefaultFilterKey();
			/// <summary>
			/// Each entry holds, in this order, the predicate expression, the filter SQL string and
			/// the compiled delegate; ApplyFilter reads them back by index 0, 1 and 2.
			/// </summary>
			protected static Dictionary<FilterExpression, System.Collections.ArrayList> FilterCache = new Dictionary<FilterExpression, System.Collections.ArrayList>();
			protected static Dictionary<string, System.Collections.ArrayList> NameCache = new Dictionary<string, System.Collections.ArrayList>();
			/// <summary>
			/// AND of every filter passed to AppendFilter since the last reset; null means none has
			/// been appended. Being static, it is shared per closed ItemType.
			/// </summary>
			protected static Expression<Func<ItemType, bool>> CombinedPredicate = null;
			protected static Func<ItemType, bool> CombinedCompiledPredicate = null;

			/// <summary>
			/// Returns the alias prefix plus Path plus the mapped column, e.g. Path "" and "FileID"
			/// give "_2049591891.Label". For the three nullable fields, a null value on the
			/// resolved entity returns the literal "null" with is_null set to false. Unknown names
			/// set valid_name false and return "".
			/// </summary>
			public override string ToSqlClause(CLO.RecordBase item, string Name, ref int param_index, ref bool is_entry, out bool is_null, out bool valid_name) {
				is_null=true;
				valid_name=true;
				ItemType _this=ResolveEntity(item, false);
				switch (Name){
					case "ApplicationID":
						is_entry=true;
						return "_2049591891."+Path+"Name2";
					case "FileID":
						is_entry=true;
						return "_2049591891."+Path+"Label";
					case "AssocWeight":
						is_entry=true;
						if (!_this.Size.HasValue){
							is_null=false;
							return "null";
						}
						return "_2049591891."+Path+"Size";
					case "CmdLineParameters":
						is_entry=true;
						if (_this.Path2==null){
							is_null=false;
							return "null";
						}
						return "_2049591891."+Path+"Path2";
					case "RunAsAdmin":
						is_entry=true;
						if (!_this.IsSelected.HasValue){
							is_null=false;
							return "null";
						}
						return "_2049591891."+Path+"IsSelected";
					default:
						valid_name=false;
						return "";
				}
			}

			/// <summary>
			/// Same as the overload below with the alias prefix turned on.
			/// </summary>
			public override string ToSqlClause(CLO.RecordBase item, FileNode prm, ref int param_index, ref bool is_entry, out bool is_null, out bool valid_name) {
				return ToSqlClause(item, prm, true, ref param_index, ref is_entry, out is_null, out valid_name);
			}

			/// <summary>
			/// Like the name-only overload, but the prefix is optional and two reference names
			/// recurse into the child node's data source, building a dotted column path one hop per
			/// level.
			/// </summary>
			public override string ToSqlClause(CLO.RecordBase item, FileNode prm, bool use_at_prefix, ref int param_index, ref bool is_entry, out bool is_null, out bool valid_name) {
				is_null=true;
				valid_name=true;
				// LookupOnly makes ResolveEntity read just the last Path segment instead of
				// walking the whole chain.
				ItemType _this=ResolveEntity(item, (prm.Options!=null?prm.Options.LookupOnly:false));
				string query;
				switch (prm.Name){
					case "ApplicationID":
						is_entry=true;
						return (use_at_prefix?"_2049591891.":"")+Path+"Name2";
					case "FileID":
						is_entry=true;
						return (use_at_prefix?"_2049591891.":"")+Path+"Label";
					case "AssocWeight":
						is_entry=true;
						if (!_this.Size.HasValue){
							is_null=false;
							return "null";
						}
						return (use_at_prefix?"_2049591891.":"")+Path+"Size";
					case "CmdLineParameters":
						is_entry=true;
						if (_this.Path2==null){
							is_null=false;
							return "null";
						}
						return (use_at_prefix?"_2049591891.":"")+Path+"Path2";
					case "RunAsAdmin":
						is_entry=true;
						if (!_this.IsSelected.HasValue){
							is_null=false;
							return "null";
						}
						return (use_at_prefix?"_2049591891.":"")+Path+"IsSelected";
					case "DataProcApplicationRef":
						if (prm.ChildNode==null){
							valid_name=false;
							return null;
						}
						// Counts one step for each reference hop taken, so a chain two references
						// deep raises param_index by two.
						param_index++;
						// The child's Path must be set before the call, because the child builds
						// its column text and resolves its entity from it.
						prm.ChildNode.FileDataSource.Path=Path+"__1933373991.";
						query=prm.ChildNode.FileDataSource.ToSqlClause(_this, prm.ChildNode, false, ref param_index, ref is_entry, out is_null, out valid_name);
						// The child runs without the prefix so the alias appears once, at the
						// outermost level, and never in front of a literal "null".
						if (use_at_prefix && is_null) query="_2049591891."+query;
						// An invalid name further down yields null here rather than "".
						return valid_name?query:null;
					case "FileCustomVideoStreamRef":
						if (prm.ChildNode==null){
							valid_name=false;
							return null;
						}
						param_index++;
						prm.ChildNode.FileDataSource.Path=Path+"_226769615.";
						query=prm.ChildNode.FileDataSource.ToSqlClause(_this, prm.ChildNode, false, ref param_index, ref is_entry, out is_null, out valid_name);
						if (use_at_prefix && is_null) query="_2049591891."+query;
						return valid_name?query:null;
				}
				// Names matched by no case end here.
				valid_name=false;
				return "";
			}

			/// <summary>
			/// Trims trailing dots from Path and splits it, e.g. "A.B." becomes ["A","B"], then
			/// reads item.A and then .B by reflection. With last set, only the final segment is
			/// read, directly on item. Each segment must be a public property of the object reached
			/// so far, and no value along the way may be null.
			/// </summary>
			protected ItemType ResolveEntity(CLO.RecordBase item, bool last)
			{
				// A blank Path means item is itself the entity; a non-ItemType yields null.
				if (Path.Trim()=="") return item as ItemType;
				string[] Paths=Path.TrimEnd(new char[1]{'.'}).Split(new char[1]{'.'});
				object obj = item;
				if (last)
				{
					PropertyInfo pi = obj.GetType().GetProperty(Paths[Paths.Length - 1]);
					obj = pi.GetValue(obj, null);
				}
				else
				{
					for (int i = 0; i < Paths.Length; i++)
					{
						PropertyInfo pi = obj.GetType().GetProperty(Paths[i]);
						obj = pi.GetValue(obj, null);
					}
				}
				return obj as ItemType;
			}

			public void ApplyFilter(FilterExpression filter){
				ApplyFilter(filter, false);
			}

			/// <summary>
			/// A null filter leaves only the combined predicate in effect, or no predicate at all.
			/// With refresh set, the cached entry is rebuilt even when one exists.
			/// </summary>
			public void ApplyFilter(FilterExpression filter, bool refresh){
                                activeFilter = (filter==null?null:filter);
				System.Collections.ArrayList cached;
                                FilterExpression key = (filter==null?DefaultKey:filter);
				if (refresh || !FilterCache.TryGetValue(key, out cached))
				{
					cached = new System.Collections.ArrayList();
                                        System.Linq.Expressions.Expression<Func<ItemType, bool>> where_expr;
					if (filter != null)
					{
                                                // Expression trees must share one
                                                // ParameterExpression instance for bodies to be
                                                // combined, so the combined predicate's parameter is
                                                // reused when there is one.
                                                ParameterExpression d = CombinedPredicate==null?Expression.Parameter(typeof(ItemType), "d"):CombinedPredicate.Parameters[0];
                                                // Also sets FilterSql through its out parameter.
                                                Expression core_expr = filter.ToExpression(d, out FilterSql);
                                                {where_expr = Expression.Lambda<Func<ItemType, bool>>(core_expr, d);}
					}
                                        else
					{
                                                where_expr = null;
					}
                                        // With no combined predicate, the filter stands alone; a
                                        // null predicate makes CountEntities count every row.
                                        if (CombinedPredicate==null){
                                                PredicateExpression = where_expr;
                                                CompiledPredicate = PredicateExpression==null?null:PredicateExpression.Compile();
	                                }
                                        else if (where_expr!=null)
					{
            					// Builds (!d.IsHidden || combined) && filter: a row that is not
            					// hidden skips the combined predicate, and a hidden row must
            					// satisfy it.
            					ParameterExpression d = CombinedPredicate.Parameters[0];
            					UnaryExpression notDeleted = Expression.Not(Expression.PropertyOrField(d, "IsHidden"));
				                BinaryExpression expr = Expression.OrElse(notDeleted, CombinedPredicate.Body);
                                                PredicateExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expr, where_expr.Body), d);
                                                CompiledPredicate = PredicateExpression.Compile();
                                         }
                                        else
					{
            					// No filter but a combined predicate: only the (!d.IsHidden ||
            					// combined) part applies.
            					ParameterExpression d = CombinedPredicate.Parameters[0];
            					UnaryExpression notDeleted = Expression.Not(Expression.PropertyOrField(d, "IsHidden"));
				                BinaryExpression expr = Expression.OrElse(notDeleted, CombinedPredicate.Body);
                                                PredicateExpression = Expression.Lambda<Func<ItemType, bool>>(expr, d);
                                                CompiledPredicate = PredicateExpression.Compile();
					}
					// This order must match the indexes read back on a cache hit.
					cached.Add(PredicateExpression);
					cached.Add(FilterSql);
					cached.Add(CompiledPredicate);
                                        // This branch is entered only on a miss or a refresh, so
                                        // Add runs only when the key is absent and the indexer
                                        // replaces an existing entry.
                                        if (!refresh || !FilterCache.ContainsKey(key)) FilterCache.Add(key, cached);
					else FilterCache[key] = cached;
				}
				else
				{
					PredicateExpression = cached[0] as Expression<Func<ItemType, bool>>;
					FilterSql = cached[1] as string;
					CompiledPredicate = cached[2] as Func<ItemType, bool>;
				}
                                extraFilter = (filter==null?null:filter);
			}

                        /// <summary>
                        /// A null filter resets the combined predicate and the cache. Otherwise the
                        /// filter is ANDed into CombinedPredicate and recompiled, and FilterCache
                        /// is cleared because cached predicates embed the old combined body. The
                        /// returned SQL covers only this filter.
                        /// </summary>
                        public static string AppendFilter(FilterExpression filter){
				if (filter == null){if (FilterCache!=null) FilterCache.Clear();CombinedPredicate=null;CombinedCompiledPredicate=null;return "";}
				if (FilterCache!=null) FilterCache.Clear();
				string where;
				if (CombinedPredicate==null)
				{
					ParameterExpression d = Expression.Parameter(typeof(ItemType),"d");
					Expression expr=filter.ToExpression(d, true,out where);
					CombinedPredicate = Expression.Lambda<Func<ItemType, bool>>(expr, d);
					CombinedCompiledPredicate = CombinedPredicate.Compile();
				}
				else
				{
					ParameterExpression d = CombinedPredicate.Parameters[0];
					Expression expr=filter.ToExpression(d, true, out where);
					BinaryExpression expr2 = Expression.AndAlso(CombinedPredicate.Body, expr);
					CombinedPredicate = Expression.Lambda<Func<ItemType, bool>>(expr2, d);
					CombinedCompiledPredicate = CombinedPredicate.Compile();
				}
				return where;
			}

			/// <summary>
			/// The next ApplyFilter with this key rebuilds its predicate.
			/// </summary>
			public void RemoveFilter(FilterExpression key){
				FilterCache.Remove(key);
			}

			/// <summary>
			/// On IQueryable the expression tree goes to the query provider; any other source runs
			/// the compiled delegate in memory. Any exception is shown in a message box and the
			/// count is 0.
			/// </summary>
			public int CountEntities(){
				int count;
                                try{
					if (PredicateExpression==null){
                                            if (Source is IQueryable<ItemType>)count=(Source as IQueryable<ItemType>).Select(d=>d).Count();
					    else count = Source.Select(d=>d).Count();
					}
					else
					{
                                            if (Source is IQueryable<ItemType>) count = (Source as IQueryable<ItemType>).Select(d=>d).Where(PredicateExpression).Count();
				            else count=Source.Select(d=>d).Where(CompiledPredicate).Count();
					}
				}
				catch(Exception ex)
                                {MessageBox.Show(ex.Message);count=0;}
				return count;
			}

			/// <summary>
			/// Runs only when IsQueryable is true. A Table queues the insert until changes are
			/// submitted, a List adds at once, and other source types are ignored.
			/// </summary>
			public void InsertOnSubmit(ItemType item){
				if (IsQueryable){
					if (Source is Table<ItemType>) (Source as Table<ItemType>).InsertOnSubmit(item);
					else if (Source is List<ItemType>) (Source as List<ItemType>).Add(item);
				}
			}

			/// <summary>
			/// Same dispatch as InsertOnSubmit: a Table queues the delete, a List removes at once.
			/// </summary>
			public void DeleteItem(ItemType item){
				if (IsQueryable){
					if (Source is Table<ItemType>) (Source as Table<ItemType>).DeleteOnSubmit(item);
					else if (Source is List<ItemType>) (Source as List<ItemType>).Remove(item);
				}
			}

			/// <summary>
			/// Adds only to an EntitySet that has loaded or assigned values; otherwise nothing
			/// happens.
			/// </summary>
			public void AddToSet(ItemType item){
				if (Source is EntitySet<ItemType>){
                                    EntitySet<ItemType> entities = Source as EntitySet<ItemType>;
                                    if (entities.HasLoadedOrAssignedValues)
                                        entities.Add(item);
                                }
			}

			/// <summary>
			/// Removes only from an EntitySet that has loaded or assigned values; otherwise nothing
			/// happens.
			/// </summary>
			public void RemoveFromSet(ItemType item){
				if (Source is EntitySet<ItemType>){
                                    EntitySet<ItemType> entities = Source as EntitySet<ItemType>;
                                    if (entities.HasLoadedOrAssignedValues)
                                        entities.Remove(item);
                                }
			}

			/// <summary>
			/// Finds the entry that is not deleted and matches both keys, narrowed by the combined
			/// predicate when there is one. SingleOrDefault returns null when nothing matches and
			/// throws when several do.
			/// </summary>
			public override CLO.AppEntry FindEntry(string appKey, string fileKey)
			{
				ItemType _this=null; 
				if (CombinedPredicate == null) _this=Source.Where(d=>d.Name2==appKey && d.Label==fileKey && !d.IsDeleted).SingleOrDefault();
				else{
                                        if (Source is IQueryable<ItemType>)
                                        _this = (Source as IQueryable<ItemType>).Where(d=>d.Name2==appKey && d.Label==fileKey && !d.IsDeleted).Where(CombinedPredicate).SingleOrDefault();
					else _this = Source.Where(d=>d.Name2==appKey && d.Label==fileKey && !d.IsDeleted).Where(CombinedCompiledPredicate).SingleOrDefault();
				}
				return _this as CLO.AppEntry;
			}
		}

		public partial class FileIdColumn<ItemType> : DataSourceBase<ItemType>
			where ItemType: CLO.AppEntry
		{
                        static Func<ItemType,string> ascendingKeySelector;
                        static Func<ItemType,string> descendingKeySelector;

    			/// <summary>
    			/// Set only through the constructor and passed on by Clone.
    			/// </summary>
    			protected string[] FilterValues=null;
			public FileIdColumn(string[] filterValues){
    				FilterValues=filterValues;
			}

			/// <summary>
			/// The copy shares the same FilterValues array and keeps ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone(){
                                #region VV
                                return new FileIdColumn<ItemType>(FilterValues){ParameterExpr=ParameterExpr};
                                #endregion
			}

		}
	}
}
