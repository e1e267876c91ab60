/*
 * Four nested key-column sources share one FetchItems pipeline and differ only in the key property
 * they sort by and the name array they read. The pipeline sorts Source by the key, ascending when
 * QueryContext._566407612 is true and descending otherwise. It then lets QueryContext._909329986
 * rewrite the sequence and appends every named field node that is not already loaded. Last, it
 * builds a predicate from the record, joins it with the column's own FilterExpression and applies
 * it. Any failing step sets success to false and the method returns null at once, so callers must
 * check success rather than treat null as an empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Collections;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListVShellView
	{
        public partial class FileIdKeyColumn<ItemType> : FileListVShellView.TableSource<ItemType> where ItemType : Data.FileSystemVShellDB.FileRecord10
		{
			/// <summary>
			/// Returns a query built over Source, or null with success false. The OrderBy and Where
			/// operators built here are deferred, so callers must check success before enumerating.
			/// </summary>
			public override IEnumerable<ItemType> FetchItems(Data.FileSystemVShellDB.FileRecord10 record, out bool success)
			{
				// Starts true so that a run where no step reports failure still reports success.
				success = true;

				IEnumerable<ItemType> d;

				// The same flag is passed to Append below, so appended nodes use the same
				// direction as the sort.
				if (QueryContext._566407612)
				{
					// Testing for IQueryable lets the key lambda become an expression tree the
					// query provider can translate; otherwise it compiles to a delegate over
					// in-memory items.
					if (!(this.Source is IQueryable<ItemType>))
						d = Source.OrderBy(x => x.__189434894);
					else
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(x => x.__189434894);
				}
				else
				{
					if (!(this.Source is IQueryable<ItemType>))
						d = Source.OrderByDescending(x => x.__189434894);
					else
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(x => x.__189434894);
				}

				// When this is set, it may replace d through the ref parameter, and its failure
				// stops the method before any node is appended.
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref d, out success);
					if (!success) return null;
				}

				{
					// Without names, no nodes are appended, but BuildPredicate below still runs,
					// with the same empty or null FieldNames.
					if (this.FieldNames != null && this.FieldNames.Length > 0)
					{

						IEnumerable<FileNode> fieldNodes = QueryContext._976691184;

						// Array Contains uses default string equality, so names match
						// case-sensitively; the Where is lazy and runs inside the foreach.
						fieldNodes = fieldNodes.Where(n => this.FieldNames.Contains(n.Name));

						FileNode[] loadedNodes = QueryContext.__1125584296;

						foreach (FileNode node in fieldNodes)
						{
							// Because && binds tighter than ||, this skips a node when
							// node._213761316 is set, or when node._426120368 is non-null and its
							// own _213761316 is set.
							if (node._213761316 || node._426120368 != null && node._426120368._213761316)
								continue;
							else
							{
								// Linear name scan. For example, with FieldNames {"A","B"}, nodes
								// A, B, C and loaded B: C is removed by the Where, B is skipped
								// here, and only A is appended.
								bool isLoaded = false;
								foreach (FileNode loadedNode in loadedNodes)
								{
									if (loadedNode.Name == node.Name)
									{
										isLoaded = true;
										break;
									}
								}
								if (!isLoaded)
								{
									AppendResult appendResult;
									// Append may replace d, and appendResult is not read
									// afterwards; the first failure returns null, leaving the
									// remaining nodes unappended.
									node._377027632.Append<ItemType>(ref d, QueryContext._566407612, out appendResult, out success);
									if (!success)
										return null;
								}


							}
						}



					}

				}

				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression parameterExpression;
				// The column's own parameter is reused so that BuildPredicate's body and
				// FilterExpression's body refer to one ParameterExpression. That shared parameter
				// is required when both bodies are joined under a single lambda.
				if (this.FilterExpression != null)
					parameterExpression = this.FilterExpression.Parameters[0];
				else
				{
					// The parameter is cached in a field, so repeated calls pass BuildPredicate
					// the same instance.
					if (parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					parameterExpression = parameter;
				}
				// Produces both an expression form and a delegate form of the record-based
				// condition, so either can be applied depending on what d is.
				this.BuildPredicate(record, FieldNames, parameterExpression,
					out filterExpression, out predicate, out success);

				if (!success)
					return null;


				if (this.FilterExpression != null)
				{
					if (filterExpression != null)
					{
						// AndAlso short-circuits, so the record condition is evaluated first and
						// the column filter runs only for items that pass it.
						BinaryExpression body = Expression.AndAlso(filterExpression.Body,
							this.FilterExpression.Body);

						filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[]
						{
							parameterExpression
						});

						// Delegate counterpart of the combined expression, used when d is not
						// IQueryable.
						combinedPredicate = (x) =>
							predicate(x) && this.FilterDelegate(x);
					}
					
					else
					{
						// With no record condition, the column's own filter is used alone in both
						// of its forms.
						filterExpression = this.FilterExpression;
						predicate = this.FilterDelegate;
					}
				}

				// When neither condition exists, d is returned with only the ordering and appends
				// applied.
				if (filterExpression != null)
				{
					// d is tested again here because the steps above may have replaced it.
					if (d is IQueryable<ItemType>)
						d = ((IQueryable<ItemType>)d).AsQueryable().Where(filterExpression);
					else
						d = d.Where(combinedPredicate != null ? combinedPredicate : predicate);
				}

				return d;

			}
		}

		/// <summary>
		/// Same pipeline as FileIdKeyColumn, sorting by __390303800 and taking its names from the
		/// constructor.
		/// </summary>
		public class ApplicationIdKeyColumn<ItemType> : FileListVShellView.TableSource<ItemType> where ItemType : Data.FileSystemVShellDB.FileRecord10
		{
			protected string[] FilterNames = null;

			 /// <summary>
			 /// Keeps a reference to the caller's array rather than a copy, so later changes to
			 /// that array affect the names this column uses.
			 /// </summary>
			 public ApplicationIdKeyColumn(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            /// <summary>
            /// The clone shares FilterNames with the original and copies __1768156952; other state
            /// is left at the new instance's defaults.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return
                    new FileListVShellView.ApplicationIdKeyColumn<ItemType>(FilterNames)
                    {
                        __1768156952 = __1768156952,
                    };
            }

			public override IEnumerable<ItemType> FetchItems(Data.FileSystemVShellDB.FileRecord10 record, out bool success)
			{
				success = true;

				IEnumerable<ItemType> d;

				// Ascending on __390303800 when the flag is true, descending otherwise.
				if (QueryContext._566407612)
				{
					if (!(this.Source is IQueryable<ItemType>))
						d = Source.OrderBy(x => x.__390303800);
					else
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(x => x.__390303800);
				}
				else
				{
					if (!(this.Source is IQueryable<ItemType>))
						d = Source.OrderByDescending(x => x.__390303800);
					else
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(x => x.__390303800);
				}

				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref d, out success);
					if (!success) return null;
				}

				{
					if (this.FilterNames != null && this.FilterNames.Length > 0)
					{

						IEnumerable<FileNode> fieldNodes = QueryContext._976691184;

						fieldNodes = fieldNodes.Where(n => this.FilterNames.Contains(n.Name));

						FileNode[] loadedNodes = QueryContext.__1125584296;

						foreach (FileNode node in fieldNodes)
						{
							// Same skip rule as in FileIdKeyColumn: a set _213761316 on the node,
							// or on its non-null _426120368, excludes it.
							if (node._213761316 || node._426120368 != null && node._426120368._213761316)
								continue;
							else
							{
								bool isLoaded = false;
								foreach (FileNode loadedNode in loadedNodes)
								{
									if (loadedNode.Name == node.Name)
									{
										isLoaded = true;
										break;
									}
								}
								if (!isLoaded)
								{
									AppendResult appendResult;
									// A failing append returns null even when earlier nodes were
									// appended successfully.
									node._377027632.Append<ItemType>(ref d, QueryContext._566407612, out appendResult, out success);
									if (!success)
										return null;
								}


							}
						}



					}

				}

				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression parameterExpression;
				// Taking the parameter from FilterExpression keeps both bodies bound to the same
				// parameter when they are ANDed below.
				if (this.FilterExpression != null)
					parameterExpression = this.FilterExpression.Parameters[0];
				else
				{
					if (parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					parameterExpression = parameter;
				}
				this.BuildPredicate(record, FilterNames, parameterExpression,
					out filterExpression, out predicate, out success);

				if (!success)
					return null;


				if (this.FilterExpression != null)
				{
					// The join happens only when both the record condition and the column filter
					// exist.
					if (filterExpression != null)
					{
						BinaryExpression body = Expression.AndAlso(filterExpression.Body,
							this.FilterExpression.Body);

						filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[]
						{
							parameterExpression
						});

						combinedPredicate = (x) =>
							predicate(x) && this.FilterDelegate(x);
					}
					
					else
					{
						filterExpression = this.FilterExpression;
						predicate = this.FilterDelegate;
					}
				}

				if (filterExpression != null)
				{
					if (d is IQueryable<ItemType>)
						d = ((IQueryable<ItemType>)d).AsQueryable().Where(filterExpression);
					else
						d = d.Where(combinedPredicate != null ? combinedPredicate : predicate);
				}

				// On success, d carries the ordering and any filter, still unevaluated.
				return d;

			}
		}

		/// <summary>
		/// Same pipeline again, sorting by __1486825202.
		/// </summary>
		public class CompositeKeyColumn<ItemType> : FileListVShellView.TableSource<ItemType> where ItemType : Data.FileSystemVShellDB.FileRecord10
		{
			protected string[] FilterNames = null;

			 public CompositeKeyColumn(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            public override IQueryCopy Clone()
            {
                // As in the other Clone methods, the names array is shared rather than duplicated.
                return
                    new FileListVShellView.CompositeKeyColumn<ItemType>(FilterNames)
                    {
                        __1768156952 = __1768156952,
                    };
            }

			public override IEnumerable<ItemType> FetchItems(Data.FileSystemVShellDB.FileRecord10 record, out bool success)
			{
				success = true;

				IEnumerable<ItemType> d;

				// The sort direction comes only from QueryContext._566407612.
				if (QueryContext._566407612)
				{
					if (!(this.Source is IQueryable<ItemType>))
						d = Source.OrderBy(x => x.__1486825202);
					else
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(x => x.__1486825202);
				}
				else
				{
					if (!(this.Source is IQueryable<ItemType>))
						d = Source.OrderByDescending(x => x.__1486825202);
					else
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(x => x.__1486825202);
				}

				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref d, out success);
					if (!success) return null;
				}

				{
					if (this.FilterNames != null && this.FilterNames.Length > 0)
					{

						IEnumerable<FileNode> fieldNodes = QueryContext._976691184;

						fieldNodes = fieldNodes.Where(n => this.FilterNames.Contains(n.Name));

						FileNode[] loadedNodes = QueryContext.__1125584296;

						foreach (FileNode node in fieldNodes)
						{
							// Nodes passing this check are appended only if no loaded node has the
							// same Name.
							if (node._213761316 || node._426120368 != null && node._426120368._213761316)
								continue;
							else
							{
								bool isLoaded = false;
								foreach (FileNode loadedNode in loadedNodes)
								{
									if (loadedNode.Name == node.Name)
									{
										isLoaded = true;
										break;
									}
								}
								if (!isLoaded)
								{
									AppendResult appendResult;
									// d is passed by ref, so each successful append builds on the
									// result of the previous one.
									node._377027632.Append<ItemType>(ref d, QueryContext._566407612, out appendResult, out success);
									if (!success)
										return null;
								}


							}
						}



					}

				}

				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression parameterExpression;
				if (this.FilterExpression != null)
					parameterExpression = this.FilterExpression.Parameters[0];
				else
				{
					if (parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					parameterExpression = parameter;
				}
				// A false success from BuildPredicate discards the ordered and appended query.
				this.BuildPredicate(record, FilterNames, parameterExpression,
					out filterExpression, out predicate, out success);

				if (!success)
					return null;


				if (this.FilterExpression != null)
				{
					if (filterExpression != null)
					{
						BinaryExpression body = Expression.AndAlso(filterExpression.Body,
							this.FilterExpression.Body);

						filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[]
						{
							parameterExpression
						});

						// The closure reads predicate and FilterDelegate each time it is invoked,
						// not when it is created.
						combinedPredicate = (x) =>
							predicate(x) && this.FilterDelegate(x);
					}
					
					else
					{
						filterExpression = this.FilterExpression;
						predicate = this.FilterDelegate;
					}
				}

				if (filterExpression != null)
				{
					// IQueryable sources get the expression so the provider can translate it;
					// in-memory sequences get the delegate.
					if (d is IQueryable<ItemType>)
						d = ((IQueryable<ItemType>)d).AsQueryable().Where(filterExpression);
					else
						d = d.Where(combinedPredicate != null ? combinedPredicate : predicate);
				}

				return d;

			}
		}

		public partial class CompositeKeyAscendingColumn<ItemType> : FileListVShellView.TableSource<ItemType> where ItemType : Data.FileSystemVShellDB.FileRecord10
		{
			/// <summary>
			/// Same pipeline, sorting by __433524127; despite the class name, the direction still
			/// follows QueryContext._566407612.
			/// </summary>
			protected string[] FilterNames = null;

			 public CompositeKeyAscendingColumn(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            public override IQueryCopy Clone()
            {
                // The copy starts with a shared FilterNames reference and the same __1768156952.
                return
                    new FileListVShellView.CompositeKeyAscendingColumn<ItemType>(FilterNames)
                    {
                        __1768156952 = __1768156952,
                    };
            }

			public override IEnumerable<ItemType> FetchItems(Data.FileSystemVShellDB.FileRecord10 record, out bool success)
			{
				success = true;

				IEnumerable<ItemType> d;

				// When the flag is false, this column sorts descending like the others.
				if (QueryContext._566407612)
				{
					if (!(this.Source is IQueryable<ItemType>))
						d = Source.OrderBy(x => x.__433524127);
					else
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(x => x.__433524127);
				}
				else
				{
					if (!(this.Source is IQueryable<ItemType>))
						d = Source.OrderByDescending(x => x.__433524127);
					else
						d = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(x => x.__433524127);
				}

				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref d, out success);
					if (!success) return null;
				}

				{
					if (this.FilterNames != null && this.FilterNames.Length > 0)
					{

						IEnumerable<FileNode> fieldNodes = QueryContext._976691184;

						fieldNodes = fieldNodes.Where(n => this.FilterNames.Contains(n.Name));

						FileNode[] loadedNodes = QueryContext.__1125584296;

						foreach (FileNode node in fieldNodes)
						{
							if (node._213761316 || node._426120368 != null && node._426120368._213761316)
								continue;
							else
							{
								bool isLoaded = false;
								foreach (FileNode loadedNode in loadedNodes)
								{
									if (loadedNode.Name == node.Name)
									{
										isLoaded = true;
										break;
									}
								}
								if (!isLoaded)
								{
									AppendResult appendResult;
									// The flag passed here matches the sort direction chosen
									// above.
									node._377027632.Append<ItemType>(ref d, QueryContext._566407612, out appendResult, out success);
									if (!success)
										return null;
								}


							}
						}



					}

				}

				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression parameterExpression;
				// The parameter cached in the field is reused only when no FilterExpression is
				// set.
				if (this.FilterExpression != null)
					parameterExpression = this.FilterExpression.Parameters[0];
				else
				{
					if (parameter == null)
						parameter = Expression.Parameter(typeof(ItemType), "d");
					parameterExpression = parameter;
				}
				this.BuildPredicate(record, FilterNames, parameterExpression,
					out filterExpression, out predicate, out success);

				if (!success)
					return null;


				if (this.FilterExpression != null)
				{
					if (filterExpression != null)
					{
						BinaryExpression body = Expression.AndAlso(filterExpression.Body,
							this.FilterExpression.Body);

						filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[]
						{
							parameterExpression
						});

						// Both conditions must hold, and the record predicate is tested first.
						combinedPredicate = (x) =>
							predicate(x) && this.FilterDelegate(x);
					}
					
					else
					{
						filterExpression = this.FilterExpression;
						predicate = this.FilterDelegate;
					}
				}

				if (filterExpression != null)
				{
					// A null combinedPredicate means predicate alone carries the condition.
					if (d is IQueryable<ItemType>)
						d = ((IQueryable<ItemType>)d).AsQueryable().Where(filterExpression);
					else
						d = d.Where(combinedPredicate != null ? combinedPredicate : predicate);
				}

				// Returns the composed query; it is null only when a step reported failure.
				return d;

			}
		}
	}
}
