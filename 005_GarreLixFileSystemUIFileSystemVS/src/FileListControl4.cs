/*
 * Turns column names into member-path strings, builds LINQ predicates over a record source, and
 * counts, edits and looks up records through them. BuildFilterPath maps a node's name to a member,
 * and for reference columns it recurses into a child stage whose Path is this Path plus one member
 * and a dot. ResolvePathItem follows that same Path by reflection. ApplyCriteria combines one
 * instance's criteria with a static shared predicate built by ReplaceCriteria and caches the
 * result per criteria; static fields of a generic class exist once per closed type, so all stages
 * of one ItemType share that predicate and cache. ReplaceCriteria clears the cache, so each stage
 * must call ApplyCriteria again to pick up a new shared predicate, while FindByPath applies only
 * the shared predicate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB{
		public partial class FileListControl4:DependencyObject
				{

						public abstract partial class FilterStageBase<ItemType>:FileListControl4.SourceBase
				where ItemType:RecordEntry
				{

						/// <summary>
						/// Used as the CriteriaCache key when ApplyCriteria gets a null criteria,
						/// since a Dictionary key cannot be null.
						/// </summary>
						private static FilterExpression emptyCriteria=new StoreFilter();
						/// <summary>
						/// Each entry is a three-item list holding the lambda, the filter key
						/// string and the compiled delegate at indexes 0, 1 and 2, which is the
						/// order ApplyCriteria writes and reads them.
						/// </summary>
						protected static System.Collections.Generic.Dictionary<FilterExpression, ArrayList> CriteriaCache=new System.Collections.Generic.Dictionary<FilterExpression, ArrayList>();
						protected static System.Collections.Generic.Dictionary<string, ArrayList> PathCriteriaCache=new System.Collections.Generic.Dictionary<string, ArrayList>();
						/// <summary>
						/// Null means no shared filter. Otherwise ReplaceCriteria grows it with
						/// AndAlso, and ApplyCriteria and FindByPath reuse its single parameter so
						/// that bodies from different lambdas can be merged.
						/// </summary>
						protected static System.Linq.Expressions.Expression<Func<ItemType, bool>> SharedFilterExpression=null;
						/// <summary>
						/// Kept in step with SharedFilterExpression by ReplaceCriteria; FindByPath
						/// uses it when the source is not queryable.
						/// </summary>
						protected static Func<ItemType, bool> SharedCompiledFilter=null;

						/// <summary>
						/// Returns the member path expression string for the column named by the node.
						/// </summary>
						/// <param name="item">The element from data source.</param>
						/// <param name="node">The node that names the column.</param>
						/// <param name="Prefix">Adding prefix for member names.</param>
						/// <param name="depth">The level of navigation into referenced elements.</param>
						/// <param name="matched">Set when the column was found.</param>
						/// <param name="hasValue">False when the value of the column is null.</param>
						/// <param name="succeeded">False when no path could be built.</param>
						/// <returns></returns>
						public override string BuildFilterPath (RecordBase item, FileNode node, bool Prefix,
								ref int depth, ref bool matched, out bool hasValue, out bool succeeded)
								{
										// These defaults stand unless a nullable column turns out
										// null or a nested call overwrites them through out.
										hasValue=true;
										succeeded=true;
										var d=item;
										// When node._426120368 is null, last is false and
										// ResolvePathItem walks every segment of Path.
										bool last=node._426120368!=null?node._426120368._213761316:false;
										// The resolved entity is used both for the null checks on
										// nullable columns and as the item passed down to nested
										// stages.
										var entity=ResolvePathItem(d, last);
								
										if(node.Name!=null)
												{
														switch(node.Name)
																{
																		case "StoreID":
																				matched=true;
																				// With Path "" and Prefix true the result is
																				// "_2049591891._1422317499"; with Path "X." and
																				// Prefix false it is "X._1422317499".
																				return Prefix?"_2049591891."+Path+"_1422317499":Path+"_1422317499";
																		case "AccntSysID":
																				matched=true;
																				return Prefix?"_2049591891."+Path+"_1746177331":Path+"_1746177331";
																		case "ApplCntxtID":
																				matched=true;
																				return Prefix?"_2049591891."+Path+"_1354540479":Path+"_1354540479";
																		case "AllocationFailed":
																				matched=true;
																				return Prefix?"_2049591891."+Path+"_2084052876":Path+"_2084052876";
																		case "IsStoreActive":
																				matched=true;
																				return Prefix?"_2049591891."+Path+"_975546977":Path+"_975546977";
																		case "IsUpdatePending":
																				matched=true;
																				return Prefix?"_2049591891."+Path+"__1712461958":Path+"__1712461958";
																		case "StoreEntry":
																				matched=true;
																				return Prefix?"_2049591891."+Path+"__1297394259":Path+"__1297394259";
																		case "StoreEntryDisplay":
																				matched=true;
																				return Prefix?"_2049591891."+Path+"__1718638501":Path+"__1718638501";
																		case "StoreEntryKind":
																				matched=true;
																				return Prefix?"_2049591891."+Path+"_1245751044":Path+"_1245751044";
																		case "StoreEntryKindDispl":
																				matched=true;
																				return Prefix?"_2049591891."+Path+"__99687594":Path+"__99687594";
																		case "StoreName":
																				matched=true;
																				return Prefix?"_2049591891."+Path+"__1178241997":Path+"__1178241997";
																		case "IsDefaultStore":
																				matched=true;
																				// For a nullable column whose value on the resolved
																				// entity is null, the literal text "null" is
																				// returned instead of a member path, and hasValue is
																				// cleared so that the caller can tell the two apart.
																				if(entity._1005881434==null){
																				hasValue=false;
																				return "null";
																		}
																				return Prefix?"_2049591891."+Path+"_1005881434":Path+"_1005881434";
																		case "IsStoreAvailable":
																				matched=true;
																				if(entity.__737663749==null){
																				hasValue=false;
																				return "null";
																		}
																				return Prefix?"_2049591891."+Path+"__737663749":Path+"__737663749";
																		case "StorePath":
																				matched=true;
																				if(entity._1202491489==null){
																				hasValue=false;
																				return "null";
																		}
																				return Prefix?"_2049591891."+Path+"_1202491489":Path+"_1202491489";
																		case "StoreRoot":
																				matched=true;
																				if(entity._2055482249==null){
																				hasValue=false;
																				return "null";
																		}
																				return Prefix?"_2049591891."+Path+"_2055482249":Path+"_2055482249";
																		case "TempFilePath":
																				matched=true;
																				if(entity.__1867468190==null){
																				hasValue=false;
																				return "null";
																		}
																				return Prefix?"_2049591891."+Path+"__1867468190":Path+"__1867468190";
																		case "AccountSystemRef":
																				// A reference column needs its child node; without
																				// one the build fails with a null result.
																				if(node._909329986==null)
																						{
																								succeeded=false;
																								return null;
																						}
																				// depth is passed by ref through each nested call,
																				// so it counts every reference hop taken along the
																				// whole chain.
																				depth+=1;
																				// Setting the child stage's Path before the call
																				// makes the member path it returns begin with this
																				// stage's Path plus the reference member; for
																				// example, Path "" gives the child a Path of
																				// "__1933935310.".
																				node._909329986.__1131323166.Path=Path+"__1933935310.";
																		
																				{
																				string subPath;
																				if(FileSystemSyncView.IsInitialized)
																						{
																								if(Prefix)
																										{
																												// The nested call always gets Prefix false, so the
																												// prefix is added only here and only once, at the
																												// front of the full path.
																												var sub=node._909329986.__1131323166.BuildFilterPath(
			(RecordBase)entity, 
				node._909329986, 
					false, 
						ref depth, 
							ref matched, 
								out hasValue, 
									out succeeded);
																												// A real path gets the prefix, for example
																												// "__1933935310.Y" becomes
																												// "_2049591891.__1933935310.Y", while a "null"
																												// result from the child is passed on unchanged.
																												if(hasValue)
																														{
																																subPath="_2049591891."+sub;
																														}
																												else
																														{
																																subPath=sub;
																														}
																										}
																								else{
																										subPath=node._909329986.__1131323166.BuildFilterPath(
			(RecordBase)entity, 
				node._909329986, 
					false, 
						ref depth, 
							ref matched, 
								out hasValue, 
									out succeeded);
																								}
																						}
																				else{
																						if(Prefix)
																								{
																										var sub=node._909329986.__1131323166.BuildFilterPath(
			(RecordBase)entity, 
				node._909329986, 
					false, 
						ref depth, 
							ref matched, 
								out hasValue, 
									out succeeded);
																										if(hasValue)
																												{
																														subPath="_2049591891."+sub;
																												}
																										else
																												{
																														subPath=sub;
																												}
																								}
																						else{
																								subPath=node._909329986.__1131323166.BuildFilterPath(
			(RecordBase)entity, 
				node._909329986, 
					false, 
						ref depth, 
							ref matched, 
								out hasValue, 
									out succeeded);
																						}
																				}
																				// If the child fails, null is returned rather than a
																				// partial path.
																				if(!succeeded)
																						{
																								return null;
																						}
																				return subPath;
																		}
																		case "ApplContextRef":
																				if(node._909329986==null)
																						{
																								succeeded=false;
																								return null;
																						}
																				depth+=1;
																				// This follows the same steps as AccountSystemRef,
																				// but it extends Path with the member _963606457
																				// instead.
																				node._909329986.__1131323166.Path=Path+"_963606457.";
																		
																				{
																				string subPath;
																				if(FileSystemSyncView.IsInitialized)
																						{
																								if(Prefix)
																										{
																												var sub=node._909329986.__1131323166.BuildFilterPath(
			(RecordBase)entity, 
				node._909329986, 
					false, 
						ref depth, 
							ref matched, 
								out hasValue, 
									out succeeded);
																												if(hasValue)
																														{
																																subPath="_2049591891."+sub;
																														}
																												else
																														{
																																subPath=sub;
																														}
																										}
																								else{
																										subPath=node._909329986.__1131323166.BuildFilterPath(
			(RecordBase)entity, 
				node._909329986, 
					false, 
						ref depth, 
							ref matched, 
								out hasValue, 
									out succeeded);
																								}
																						}
																				else{
																						if(Prefix)
																								{
																										var sub=node._909329986.__1131323166.BuildFilterPath(
			(RecordBase)entity, 
				node._909329986, 
					false, 
						ref depth, 
							ref matched, 
								out hasValue, 
									out succeeded);
																										if(hasValue)
																												{
																														subPath="_2049591891."+sub;
																												}
																										else
																												{
																														subPath=sub;
																												}
																								}
																						else{
																								subPath=node._909329986.__1131323166.BuildFilterPath(
			(RecordBase)entity, 
				node._909329986, 
					false, 
						ref depth, 
							ref matched, 
								out hasValue, 
									out succeeded);
																						}
																				}
																				if(!succeeded)
																						{
																								return null;
																						}
																				return subPath;
																		}
																		default:
																				break;
																		}
														}	
												// An unknown or null name returns an empty string
												// with succeeded false, and matched keeps the value
												// the caller passed in.
												succeeded=false;
												return "";
										}


						/// <summary>
						///  Resolves the element at the member path of this stage.
						/// </summary>
						/// <param name="item">The element of data source.</param>
						/// <param name="last">True when the path is for final property.</param>
						/// <returns></returns>
						protected ItemType ResolvePathItem(RecordBase item, bool last)
								{
										// An empty or blank Path means the stage works on the item
										// itself; the as cast yields null when the item is not an
										// ItemType.
										if(Path.Trim()=="")
												return item as ItemType;
										// Path carries a trailing dot, as set by a parent stage,
										// so "A.B." splits into "A" and "B".
										var parts=Path.TrimEnd('.').Split('.');
										object o=item;
										if(last)
												{
														// With last set, only the final segment is read, and
														// it is read straight off the item: for "A.B." that
														// is item.B.
														var info=o.GetType().GetProperty(parts[parts.Length-1]);
														o=info.GetValue(o, null);
												}
										else{
												for(int i=0; i<parts.Length; i++)
														{
																// Each segment is read by reflection from the
																// previous value; a segment that names no property,
																// or a null value along the way, throws.
																var info=o.GetType().GetProperty(parts[i]);
																object p=info.GetValue(o, null);
																o=p;
														}
												}
										// The result is null when the final object is not an
										// ItemType.
										return o as ItemType;
								}

						public void ApplyCriteria (FilterExpression criteria)
								{
										// Uses a cached predicate for this criteria when one
										// exists.
										ApplyCriteria (criteria, false);
								}

						/// <summary>
						///  Filters a sequence of values based on a predicate.
						/// </summary> 
						/// <param name="criteria">The predicate expression to test each element for a condition.</param>
						/// <param name="replace">If true forces this operation even if there is an expression already present in the key cache.</param>
						public void ApplyCriteria (FilterExpression criteria, bool replace)
								{
										// Criteria is set before the cache lookup, so it changes
										// even when the cached predicate is reused.
										Criteria=criteria;

										ArrayList getarray=new ArrayList();

										FilterExpression key=criteria!=null?criteria:emptyCriteria;
										// A rebuild happens when replace is set or the key has no
										// entry; otherwise the three fields are restored from the
										// cached list.
										if(replace || !CriteriaCache.TryGetValue(key, out getarray))
												{
														getarray=new ArrayList();
		
														System.Linq.Expressions.Expression<Func<ItemType, bool>> l=null;
														if(criteria!=null)
																{
																		// The shared filter's own parameter must be reused;
																		// a fresh ParameterExpression would leave l.Body
																		// unbound once it is merged with the shared body
																		// below.
																		var parameter=SharedFilterExpression==null?System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
																				:SharedFilterExpression.Parameters[0];
																		// ToExpression also writes FilterKey through its out
																		// argument, so FilterKey keeps its earlier value
																		// when criteria is null.
																		l=System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(
					criteria.ToExpression(parameter, out FilterKey),
			new System.Linq.Expressions.ParameterExpression[]{parameter});
																}

													if(SharedFilterExpression==null)
														{
																// Without a shared filter the predicate is just l,
																// so a null criteria leaves both FilterExpression
																// and CompiledFilter null, and CountItems then
																// counts everything.
																FilterExpression=l;
																CompiledFilter=FilterExpression==null?null:FilterExpression.Compile();
														}
												else
														if(l!=null)
																{
																		var mkd=SharedFilterExpression.Parameters[0];
																		// The result is (!d.IsHidden || shared(d)) &&
																		// criteria(d): a visible item skips the shared test,
																		// and a hidden item passes only if the shared filter
																		// accepts it.
																		System.Linq.Expressions.UnaryExpression nexpr=System.Linq.Expressions.Expression.Not(
					System.Linq.Expressions.Expression.PropertyOrField(mkd, "IsHidden"));

																		System.Linq.Expressions.BinaryExpression orElse=
					System.Linq.Expressions.Expression.OrElse(nexpr, SharedFilterExpression.Body);

																		FilterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>
			(
					System.Linq.Expressions.Expression.AndAlso(
					orElse, l.Body), new System.Linq.Expressions.ParameterExpression[]{mkd});
																		CompiledFilter = FilterExpression.Compile();
																}
														else
																{
																		var mkd=SharedFilterExpression.Parameters[0];
																		// With no criteria, only the IsHidden and
																		// shared-filter part remains as the predicate.
																		System.Linq.Expressions.UnaryExpression nexpr=System.Linq.Expressions.Expression.Not(
					System.Linq.Expressions.Expression.PropertyOrField(mkd, "IsHidden"));

																		System.Linq.Expressions.BinaryExpression orElse=
					System.Linq.Expressions.Expression.OrElse(nexpr, SharedFilterExpression.Body);

																		FilterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>
			(
					orElse, 
						new System.Linq.Expressions.ParameterExpression[]{mkd});
																		CompiledFilter = FilterExpression.Compile();
																}
												// The items must be added in this order, because the
												// cache-hit branch reads them back by index 0, 1 and
												// 2.
												getarray.Add(FilterExpression);
												getarray.Add(FilterKey);
												getarray.Add(CompiledFilter);
												// Add is used on a cache miss and the indexer is
												// used when replacing an existing key, because Add
												// on a key that is already present throws.
												if(!replace || !CriteriaCache.ContainsKey(key))
														CriteriaCache.Add(key, getarray);
												else
														CriteriaCache[key]=getarray;
										} else
												{
														FilterExpression=getarray[0] as System.Linq.Expressions.Expression<Func<ItemType, bool>>;
														FilterKey = getarray[1] as string;
														CompiledFilter = getarray[2] as Func<ItemType, bool>;
												}
										// LastCriteria is set on both paths, whether the predicate
										// was rebuilt or taken from the cache.
										LastCriteria=criteria;
								}

						/// <summary>
						/// Returns the string that ToExpression produces for the criteria, or an
						/// empty string when the criteria is null.
						/// </summary>
						public static  string ReplaceCriteria(FilterExpression criteria)
								{
										// Null criteria clears the shared filter and the criteria
										// cache.
										if(criteria==null) {
												if(CriteriaCache!=null) CriteriaCache.Clear();
												SharedFilterExpression=null;
												SharedCompiledFilter=null;
												return "";
										}

										// Cached predicates contain the old shared body, so the
										// cache is emptied; stages that have already applied
										// criteria keep their old predicates until they call
										// ApplyCriteria again.
										if(CriteriaCache!=null) CriteriaCache.Clear();
		
										string str;
										if(SharedFilterExpression==null)
												{
														var parameter=System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
														var le=criteria.ToExpression(parameter, true, out str);

														SharedFilterExpression=System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(le, 
			new System.Linq.Expressions.ParameterExpression[]{parameter});
														SharedCompiledFilter = SharedFilterExpression.Compile();
												}
										else
												{
														// Reusing the existing parameter lets the old body
														// and the new one bind to the same item.
														var mkd=SharedFilterExpression.Parameters[0];
														var le=criteria.ToExpression(
																mkd, true, out str);

														// Calls add up: after ReplaceCriteria(A) and
														// ReplaceCriteria(B), the shared filter is A && B,
														// and only a null call resets it.
														var andAlso=System.Linq.Expressions.Expression.AndAlso(SharedFilterExpression.Body, le);
														SharedFilterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(andAlso, new System.Linq.Expressions.ParameterExpression[]{mkd});
														SharedCompiledFilter=SharedFilterExpression.Compile();
												}
										return str;
								}

						public void RemoveCriteria(FilterExpression key)
								{
										// Removing a key that is absent does nothing; after
										// removal, the next ApplyCriteria with that key builds its
										// predicate again.
										CriteriaCache.Remove(key);
								}

						/// <summary>
						/// Counts the number of elements in a sequence.
						/// </summary>
						/// <returns>The number of elements in the input sequence.</returns>
						public int CountItems()
								{
										try {
											// Queryable sources get the expression tree, which the
											// provider can translate, and other sources get the
											// compiled delegate; with no FilterExpression, every
											// element is counted.
											return FilterExpression == null ? (Source is IQueryable<ItemType>?(Source as IQueryable<ItemType>).AsQueryable().Select(d => d).Count()
			:Source.Select(d => d).Count())
			: (Source is IQueryable<ItemType> ? (Source as IQueryable<ItemType>).AsQueryable().Select(d => d)
			.Where(FilterExpression).Count() : Source.Select(d => d).Where(CompiledFilter).Count());
										}
										catch(Exception e) {
												// Any failure is shown in a message box and reported
												// as 0, so a count of 0 can also mean the query
												// failed.
												System.Windows.MessageBox.Show(e.Message);
												return 0;
										}
								}

						public void InsertOnSubmit (ItemType  entry)
								{
										// Does nothing unless IsEditable is set. A LINQ to SQL
										// Table only queues the insert until SubmitChanges, a List
										// adds the entry at once, and any other source type is
										// ignored.
										if(IsEditable) {
												if(Source is System.Data.Linq.Table<ItemType>)
														(Source as System.Data.Linq.Table<ItemType>).
						InsertOnSubmit(entry);
												else
														if(Source is System.Collections.Generic.List<ItemType>)
																(Source as System.Collections.Generic.List<ItemType>).Add(entry);
										}
								}

						public void RemoveOnSubmit (ItemType  entry)
								{
										// Mirrors InsertOnSubmit: a Table queues a delete, a List
										// removes the entry at once, and any other source is left
										// unchanged.
										if(IsEditable) {
												if(Source is System.Data.Linq.Table<ItemType>)
														(Source as System.Data.Linq.Table<ItemType>).
						DeleteOnSubmit(entry);
												else
														if(Source is System.Collections.Generic.List<ItemType>)
																(Source as System.Collections.Generic.List<ItemType>).Remove(entry);
										}
								}

						public void AddToEntitySet (ItemType  entry)
								{
										if(Source is System.Data.Linq.EntitySet<ItemType>)
												{
														System.Data.Linq.EntitySet<ItemType> t=Source as System.Data.Linq.EntitySet<ItemType>;
														// The entry is added only when the set already has
														// loaded or assigned values; otherwise the call does
														// nothing.
														if(t.HasLoadedOrAssignedValues)
																t.Add(entry);
												}
								}

						public void RemoveFromEntitySet (ItemType  entry)
								{
										if(Source is System.Data.Linq.EntitySet<ItemType>)
												{
														System.Data.Linq.EntitySet<ItemType> t=Source as System.Data.Linq.EntitySet<ItemType>;
														// As in AddToEntitySet, nothing happens unless the
														// set has loaded or assigned values.
														if(t.HasLoadedOrAssignedValues)
																t.Remove(entry);
												}
								}

						/// <summary>
						/// Matches on _1422317499, the member that BuildFilterPath maps StoreID to,
						/// and skips records whose _52993035 is set. The result is null when
						/// nothing is found.
						/// </summary>
						public override FileEntry17 FindByPath (string path)
								{
										ItemType result=default(ItemType);

										if(SharedFilterExpression==null
												)
												{
														if(FileSystemSyncView.IsInitialized)
																{
																		RecordEntry clist;
																		// Once FileSystemSyncView is initialized, the lookup
																		// is a dictionary hit keyed by path rather than a
																		// query over Source.
																		if(FileSystemVShellDataContext.__399426139._1878876537.TryGetValue(path, out clist) && !clist._52993035)
																				return clist;
																}
														else
																result=System.Linq.Enumerable.SingleOrDefault
													(Source.Where(d=>d._1422317499==path
															&& !d._52993035
																));
												}
										else
												{
														// For a queryable source, the shared filter goes
														// into the query as an expression tree.
														if(Source is System.Linq.IQueryable<ItemType>)

																result=System.Linq.Queryable.SingleOrDefault
													(
					Source.AsQueryable().Where(
				d=>d._1422317499==path&& 
					!d._52993035
						).Where(SharedFilterExpression));
												else
														{
																if(FileSystemSyncView.IsInitialized)
																		{
																				RecordEntry clist;
																				// The dictionary hit must also pass the compiled
																				// shared filter before it is returned.
																				if(FileSystemVShellDataContext.__399426139._1878876537.TryGetValue(path, out clist) && 
						!clist._52993035 && 
							SharedCompiledFilter(clist as ItemType))
																						return clist;
																		}
																else
																		result=System.Linq.Enumerable.SingleOrDefault
													(Source.Where(d=>d._1422317499==path
															&& !d._52993035
																));
														}
										
												}
										return result;
								}

				}
		}
}
