/*
 * Builds and caches LINQ filter predicates for a query over FileRecord11-derived records, and maps
 * filter field names to property path strings. BuildCriteria sets a static shared clause, and
 * ApplyKey combines it with each instance's key. ApplyKey then caches the resulting expression,
 * path and compiled delegate in KeyCache for that key. These fields are static in a generic class,
 * so each ItemType has its own set. CountItems and FindEntry apply the expression to IQueryable
 * sources and the compiled delegate to other sources. RenderTerm walks filter nodes, recursing
 * into child sources for reference fields, and uses ResolveTarget to reach the record that the
 * current Path points to.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Windows;
	using System.Windows.Media.Animation;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Shapes;
	using System.Windows.Documents;
	
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	public partial class FileLibraryViewModel : DependencyObject, IPagedDocument
	{
        /// <summary>
        /// Query base with cached filter predicates.
        /// </summary>
        /// <typeparam name="ItemType"></typeparam>
        public abstract partial class CachedQuery<ItemType> : FileLibraryViewModel.EntryProviderBase
			where ItemType : FileRecord11
		{
			#region Static members
			
			/// <summary>
			/// KeyCache key used when ApplyKey receives a null key, because a Dictionary cannot
			/// hold a null key; all null-key calls share this one entry.
			/// </summary>
			private static FilterExpression defaultKey = new ApplicationCriteria();
			
			/// <summary>
			/// Cached filter data by predicate.
			/// </summary>
			protected   static Dictionary<FilterExpression, ArrayList> KeyCache = new Dictionary<FilterExpression, ArrayList>();
			
			/// <summary>
			/// Cached filter data by name.
			/// </summary>
			protected   static Dictionary<string, ArrayList> NameCache = new Dictionary<string, ArrayList>();
			
			/// <summary>
			/// Lambda expression of the shared where clause.
			/// </summary>
			protected   static Expression<Func<ItemType, bool>> SharedFilter = null;
			
			/// <summary>
			/// Compiled shared where clause.
			/// </summary>
			protected   static Func<ItemType, bool> SharedPredicate = null;
			
			#endregion
			
			#region RenderTerm method
			
			/// <summary>
			/// Get the property path term for a field name.
			/// </summary>
			/// <returns></returns>
			public override string RenderTerm(RecordBase item, string Name, ref int index, ref bool inner, out bool isCorrect, out bool isProp)
			{
				// Both flags start true; only the default case clears isProp, and only a null
				// field value clears isCorrect.
				isCorrect = true;
				isProp = true;
				// Passing false walks every Path segment from item, so target is the record that
				// Path names. It is read only for the null checks below; ApplicationID and FileID
				// never consult it.
				ItemType target = ResolveTarget(item, false);
				
				switch (Name)
				{
					case "ApplicationID":
					{
						inner = true;
						return "_2049591891." + Path + "Name2";
					}
					
					case "FileID":
					{
						inner = true;
						return "_2049591891." + Path + "Label";
					}
					
					// For these three fields a null value on the current record yields the literal
					// "null" with isCorrect false instead of a path, e.g. a record whose Size is
					// null gives "null" for AssocWeight.
					case "AssocWeight":
					{
						inner = true;
						if (target.Size == null)
						{
							isCorrect = false;
							return "null";
						}
						return "_2049591891." + Path + "Size";
					}
					
					case "CmdLineParameters":
					{
						inner = true;
						if (target.Path2 == null)
						{
							isCorrect = false;
							return "null";
						}
						return "_2049591891." + Path + "Path2";
					}
					
					case "RunAsAdmin":
					{
						inner = true;
						if (target.IsSelected == null)
						{
							isCorrect = false;
							return "null";
						}
						return "_2049591891." + Path + "IsSelected";
					}
					
					// Unknown names are reported as non-properties with an empty term; this
					// overload never changes index.
					default:
					{
						isProp = false;
						return "";
					}
				}
			}
			
			#endregion
			
			#region RenderTerm method

			/// <summary>
			/// Get the property path term for a node, with prefix.
			/// </summary>
			/// <returns></returns>
			public override string RenderTerm(RecordBase item, FileNode node, ref int index, ref bool inner, out bool isCorrect, out bool isProp)
			{
				// Delegates with Prefix true, so the top-level term starts with the fixed prefix.
				return RenderTerm(item, node, true, ref index, ref inner, out isCorrect, out isProp);
			}

			#endregion

			#region RenderTerm method

			/// <summary>
			/// Get the property path term for a node.
			/// </summary>
			/// <returns></returns>
			
			public override string RenderTerm(RecordBase item, FileNode node, bool Prefix, ref int index, ref bool inner, out bool isCorrect, out bool isProp)
			{
				isCorrect = true;
				isProp = true;
				RecordBase source = item;
				// When the parent node is an OR node, only the last Path segment is read from
				// item; otherwise the whole path is walked.
				ItemType target = ResolveTarget(source, node.Parent != null ? node.Parent.IsOr : false);
				
				switch (node.Name)
				{
					case "ApplicationID":
					{
						inner = true;
						// Recursive calls pass Prefix false, so the prefix appears once, at the
						// front of a nested term.
						if (Prefix) return "_2049591891." + Path + "Name2";
						else return Path + "Name2";
					}
					
					case "FileID":
					{
						inner = true;
						if (Prefix) return "_2049591891." + Path + "Label";
						else return Path + "Label";
					}
					
					case "AssocWeight":
					{
						inner = true;
						if (target.Size == null)
						{
							isCorrect = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "Size";
						else return Path + "Size";
					}
					
					case "CmdLineParameters":
					{
						inner = true;
						if (target.Path2 == null)
						{
							isCorrect = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "Path2";
						else return Path + "Path2";
					}
					
					case "RunAsAdmin":
					{
						inner = true;
						if (target.IsSelected == null)
						{
							isCorrect = false;
							return "null";
						}
						if (Prefix) return "_2049591891." + Path + "IsSelected";
						else return Path + "IsSelected";
					}
					
					// Reference fields descend into the child node and render it through the
					// child's own source.
					case "DataProcApplicationRef":
					{
						// A reference without a child node cannot form a path, so it reports a
						// non-property with a null term, unlike the default case's empty string.
						if (node.Child == null)
						{
							isProp = false;
							return null;
						}
						
						// index is passed by reference through the whole recursion, so it counts
						// every reference level crossed; two nested references raise it by two.
						index++;
						// The child's Path extends this source's Path with the reference segment,
						// e.g. Path "" gives the child "__1933373991.", and a child FileID handled
						// as in this class then renders "__1933373991.Label".
						node.Child.FileSource.Path = Path + "__1933373991.";

						string term;
						if (FileSystemSyncView.IsInitialized)
						{
							if (Prefix)
							{
								string childTerm = node.Child.FileSource.RenderTerm(target, node.Child, false,
									ref index, ref inner, out isCorrect, out isProp);
								// The prefix is added only when the child term is correct; a child
								// that returned the literal "null" passes through unprefixed.
								term = isCorrect ? "_2049591891." + childTerm : childTerm;
							}
							else
								term = node.Child.FileSource.RenderTerm(target, node.Child, false,
									ref index, ref inner, out isCorrect, out isProp);
						}
						else
						{
							if (Prefix)
							{
								string childTerm = node.Child.FileSource.RenderTerm(target, node.Child, false,
									ref index, ref inner, out isCorrect, out isProp);
								term = isCorrect ? "_2049591891." + childTerm : childTerm;
							}
							else
								term = node.Child.FileSource.RenderTerm(target, node.Child, false,
									ref index, ref inner, out isCorrect, out isProp);
						}
						
						// isProp now holds the child's result; an unrecognised child field makes
						// the whole term null.
						if (!isProp)
							return null;
						
						return term;
					}

					case "FileLibraryRef":
					{
						if (node.Child == null)
						{
							isProp = false;
							return null;
						}
						
						index++;
						// Same steps as the other reference case, with its own segment appended to
						// Path.
						node.Child.FileSource.Path = Path + "__161971179.";

						string term;
						if (FileSystemSyncView.IsInitialized)
						{
							if (Prefix)
							{
								string childTerm = node.Child.FileSource.RenderTerm(target, node.Child, false,
									ref index, ref inner, out isCorrect, out isProp);
								term = isCorrect ? "_2049591891." + childTerm : childTerm;
							}
							else
								term = node.Child.FileSource.RenderTerm(target, node.Child, false,
									ref index, ref inner, out isCorrect, out isProp);
						}
						else
						{
							if (Prefix)
							{
								string childTerm = node.Child.FileSource.RenderTerm(target, node.Child, false,
									ref index, ref inner, out isCorrect, out isProp);
								term = isCorrect ? "_2049591891." + childTerm : childTerm;
							}
							else
								term = node.Child.FileSource.RenderTerm(target, node.Child, false,
									ref index, ref inner, out isCorrect, out isProp);
						}
						
						if (!isProp)
							return null;
						
						return term;
					}

					default:
					{
						isProp = false;
						return "";
					}
				}
			}
			
			#endregion

			#region ResolveTarget method
			
			/// <summary>
			/// Get instance of the context.
			/// </summary>
			/// <param name="item"></param>
			/// <param name="last"></param>
			/// <returns></returns>
			protected ItemType ResolveTarget(RecordBase item, bool last)
			{
				// A blank Path means item itself is the target; the as-cast yields null when item
				// is not an ItemType.
				if (Path.Trim() == "")
				{
					return item as ItemType;
				}
				
				// The trailing dot that RenderTerm appends to Path is trimmed first, so "A.B."
				// splits into ["A","B"] with no empty last segment.
				string[]      segments = Path.TrimEnd('.').Split('.');
				object        current = item;
				
				// With last true only the final segment is read, directly from item: for "A.B."
				// this returns item.B, whereas the loop returns item.A.B.
				if (last)
				{
					System.Reflection.PropertyInfo property = current.GetType().GetProperty(segments[segments.Length-1]);
					current = property.GetValue(current, null);
				}
				else
				{
					for (int index=0; index < segments.Length; index++)
					{
						System.Reflection.PropertyInfo property = current.GetType().GetProperty(segments[index]);
						current = property.GetValue(current, null);
					}
				}
				
				return current as ItemType;
			}
			
			#endregion
			
			#region ApplyKey method
			
			/// <summary>
			/// Create where clause.
			/// </summary>
			/// <param name="key"></param>
			public void ApplyKey(FilterExpression key)
			{
				ApplyKey(key, false);
			}

			/// <summary>
			/// Create where clause.
			/// </summary>
			/// <param name="key"></param>
			/// <param name="force"></param>
			public void ApplyKey(FilterExpression key, bool force)
			{
				// ActiveKey is set before the cache lookup, so it changes even when the result
				// comes from KeyCache.
				ActiveKey = key;
				
				ArrayList arr;
				FilterExpression cacheKey = key != null ? key : defaultKey;
				
				// force rebuilds and replaces the entry even when one is cached.
				if (force || !KeyCache.TryGetValue(cacheKey, out arr))
				{
					arr = new ArrayList();

					Expression<Func<ItemType, bool>> keyLambda = null;
					if (key != null)
					{
						// The key reuses the shared clause's parameter when one exists, so its
						// body can be joined with SharedFilter.Body below.
						ParameterExpression keyParameter = SharedFilter == null ?
							Expression.Parameter(typeof(ItemType), "d") : SharedFilter.Parameters[0];
						// ToExpression also sets FilterPath; when key is null, FilterPath keeps
						// its previous value, and that value is what gets cached.
						keyLambda = Expression.Lambda<Func<ItemType, bool>>(key.ToExpression(keyParameter, out FilterPath),
							new ParameterExpression[] { keyParameter });
					}

					// Without a shared clause the key lambda is used alone; a null key leaves
					// FilterExpression and FilterDelegate null, which CountItems treats as no
					// filter.
					if (SharedFilter == null)
					{
						this.FilterExpression = keyLambda;
						FilterDelegate = this.FilterExpression == null ? null : this.FilterExpression.Compile();
					}
					else if (keyLambda != null)
                    {
                        // Resulting filter is (!d.IsHidden || shared) && key: a record with
                        // IsHidden false passes the shared part whatever it says, and only hidden
                        // records must satisfy it. ItemType must expose an IsHidden member, or
                        // PropertyOrField throws.
                        var parameter = SharedFilter.Parameters[0];
                        var pred = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
                        var body = Expression.OrElse(pred, SharedFilter.Body);

                        this.FilterExpression =
                            Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(body, keyLambda.Body),
                                                                            new ParameterExpression[] { parameter }
                                                                            );
                        FilterDelegate = this.FilterExpression.Compile();
                    }
					else
                    {
                        // Without a key, the filter is just the shared part with the same IsHidden
                        // exemption.
                        var parameter = SharedFilter.Parameters[0];
                        var pred = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
                        var body = Expression.OrElse(pred, SharedFilter.Body);

                        this.FilterExpression =
                            Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { parameter });
                        FilterDelegate = this.FilterExpression.Compile();
					}
					
					// Order matters: the cache-hit branch reads indexes 0, 1 and 2 back as
					// expression, path and delegate.
					arr.Add(this.FilterExpression);
					arr.Add(FilterPath);
					arr.Add(FilterDelegate);
					
					// Without force, this is reached only after TryGetValue failed, so Add is
					// safe; with force the entry may already exist, so the indexer overwrites it.
					if (!force || !KeyCache.ContainsKey(cacheKey))
						KeyCache.Add(cacheKey, arr);
					else
						KeyCache[cacheKey] = arr;
				}
				else
				{
					// Cache hit: restores the three stored values without recompiling.
					this.FilterExpression = arr[0] as Expression<Func<ItemType, bool>>;
					FilterPath = arr[1] as string;
					FilterDelegate = arr[2] as Func<ItemType, bool>;
				}
				
				// LastKey keeps the original key, which may be null, not the defaultKey used for
				// caching.
				LastKey = key;
			}

            /// <summary>
            /// Create the shared where clause.
            /// </summary>
            /// <param name="predicate"></param>
            public static string BuildCriteria(FilterExpression predicate)
            {
				// A null predicate clears the shared clause and KeyCache.
				if (predicate == null)
				{
					if (KeyCache != null)
						KeyCache.Clear();
					SharedFilter = null;
					SharedPredicate = null;
					return "";
				}
				
				// Cached lambdas embed the old shared clause, so every later ApplyKey must
				// rebuild.
				if (KeyCache != null)
					KeyCache.Clear();

				string df;
				
				// The first call creates the parameter d and the clause; later calls AND each new
				// predicate onto the existing body with the same parameter, so criteria accumulate
				// until a null call resets them.
				if (SharedFilter == null)
				{
					ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					Expression body = predicate.ToExpression(parameter, true, out df);
					
					SharedFilter = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body,
                        new ParameterExpression[] { parameter }
                        );
					
					SharedPredicate = SharedFilter.Compile();
				}
				else
				{
					ParameterExpression parameter = SharedFilter.Parameters[0];
					Expression body = predicate.ToExpression(parameter, true, out df);
				
					SharedFilter = 
						System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>
						(
                        	Expression.AndAlso(SharedFilter.Body, body),
                        	new ParameterExpression[] { parameter }
                        );
						
					SharedPredicate = SharedFilter.Compile();
				}
				
				// Returns the df from this call's predicate only, not one for the accumulated
				// clause.
				return df;
            }

            #endregion

            #region ForgetKey method
			
			/// <summary>
			/// Remove predicate from the cache.
			/// </summary>
			/// <param name="key"></param>
			public void ForgetKey(FilterExpression key)
			{
				// key must not be null: Dictionary.Remove throws ArgumentNullException on a null
				// key.
				KeyCache.Remove(key);
			}
			
			#endregion

			#region CountItems method
		
			/// <summary>
			/// Count records with where clause.
			/// </summary>
			/// <returns></returns>
			public int CountItems()
			{
				try
				{
                    int result;

					// With no filter the count covers every record in Source.
					if (this.FilterExpression == null)
					{
						if (Source is IQueryable<ItemType>)
							result = (Source as IQueryable<ItemType>)
                                 .AsQueryable()
                                 .Select(d => d)
                                 .Count();
						else
                            result = Source.Select(d => d).Count();
					}
					else
					{
						// IQueryable sources get the expression tree so their provider can
						// translate it; other sources run the compiled delegate in memory.
						if (Source is IQueryable<ItemType>)
							result = ((Source as IQueryable<ItemType>)
                                    .AsQueryable()
                                    .Select(d => d).Where(this.FilterExpression)).Count();

						else
                            result = (Source.Select(d => d).Where(FilterDelegate)).Count();
					}
					
					return result;
				}
				catch (Exception ex)
				{
					// Any failure, including one from the query provider, is shown in a message
					// box and counted as zero.
					MessageBox.Show(ex.Message);
					return 0;
				}
			}

			#endregion

			#region InsertOnSubmit method
			
			/// <summary>
			/// Insert object to data context.
			/// </summary>
			/// <param name="entity"></param>
			public void InsertOnSubmit(ItemType entity)
			{
				// Nothing happens when CanModify is false, or when Source is neither a LINQ to SQL
				// Table nor a List. A Table only queues the insert until the data context submits
				// changes; a List changes at once.
				if (CanModify)
				{
					if (Source is System.Data.Linq.Table<ItemType>)
						(Source as System.Data.Linq.Table<ItemType>).InsertOnSubmit(entity);
					else if (Source is List<ItemType>)
						(Source as List<ItemType>).Add(entity);
				}
			}

			#endregion

			#region RemoveOnSubmit method
			
			/// <summary>
			/// Delete item from data context.
			/// </summary>
			/// <param name="entity"></param>
			public void RemoveOnSubmit(ItemType entity)
			{
				if (CanModify)
				{
					// Same source rules as InsertOnSubmit: a Table queues a delete, and a List
					// removes the first equal item at once.
					if (Source is System.Data.Linq.Table<ItemType>)
						(Source as System.Data.Linq.Table<ItemType>).DeleteOnSubmit(entity);
					else if (Source is List<ItemType>)
						(Source as List<ItemType>).Remove(entity);
				}
			}

			#endregion

			#region AddToEntitySet method
			
			/// <summary>
			/// Add object to a loaded entity set.
			/// </summary>
			/// <param name="entity"></param>
			public void AddToEntitySet(ItemType entity)
			{
				// Only an EntitySet that is already loaded or assigned is changed; an unloaded set
				// and all other source types are left alone.
				if (Source is System.Data.Linq.EntitySet<ItemType>)
				{
					System.Data.Linq.EntitySet<ItemType> set = Source as System.Data.Linq.EntitySet<ItemType>;
					if (set.HasLoadedOrAssignedValues) set.Add(entity);
				}
			}

			#endregion

			#region RemoveFromEntitySet method
			
			/// <summary>
			/// Remove object from a loaded entity set.
			/// </summary>
			/// <param name="entity"></param>
			public void RemoveFromEntitySet(ItemType entity)
			{
				// Mirrors AddToEntitySet, with the same loaded-set condition.
				if (Source is System.Data.Linq.EntitySet<ItemType>)
				{
					System.Data.Linq.EntitySet<ItemType> set = Source as System.Data.Linq.EntitySet<ItemType>;
					if (set.HasLoadedOrAssignedValues) set.Remove(entity);
				}
			}

			#endregion

			#region FindEntry method

			/// <summary>
			/// Get item with given identification.
			/// </summary>
			/// <param name="name"></param>
			/// <param name="label"></param>
			/// <returns></returns>
			public override FileRecord11 FindEntry(string name, string label)
			{
				ItemType entry = null;

				// Matches a non-template record by Name2 and Label. SingleOrDefault returns null
				// when none match and throws when more than one does.
				if (SharedFilter == null)
					entry = Source.Where(d => d.Name2 == name
&& d.Label == label && !d.IsTemplateItem
).SingleOrDefault();
				else
				{
					// IQueryable sources get the SharedFilter expression and others the compiled
					// SharedPredicate; neither adds the IsHidden exemption that ApplyKey uses.
					if (Source is IQueryable<ItemType>)
						entry = (Source as IQueryable<ItemType>).AsQueryable()
									.Where(d => d.Name2 == name
&& d.Label == label && !d.IsTemplateItem
)
									.Where(SharedFilter)
									.SingleOrDefault();

					else
						entry = Source.Where(d => d.Name2 == name
&& d.Label == label && !d.IsTemplateItem
)
									.Where(SharedPredicate).SingleOrDefault();
				}

				return entry;
			}

			#endregion
		}
		
		#region FileIdFieldSource class
		/// <summary>
		/// Query with a list of column names.
		/// </summary>
		public partial class FileIdFieldSource<ItemType> : CachedQuery<ItemType>
			where ItemType : FileRecord11
		{
			/// <summary>
			/// Column names.
			/// </summary>
			protected string[] FilterNames = null;
			
			/// <summary>
			/// Query with a list of column names.
			/// </summary>
			/// <param name="names">Column names.</param>
			public FileIdFieldSource(params string[] names)
			{
				// names is stored as given; a call with no arguments supplies an empty array.
				FilterNames = names;
			}

			/// <summary>
			/// Clone method.
			/// </summary>
			/// <returns></returns>
			public override IQueryCopy Clone()
			{
				// The clone receives the same names array, not a copy, plus the current
				// ParameterExpr; the cache fields are static and so already shared.
				return new FileLibraryViewModel.FileIdFieldSource<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}
		}
		#endregion
	}
}
