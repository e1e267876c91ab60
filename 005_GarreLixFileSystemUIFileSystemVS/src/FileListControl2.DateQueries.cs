/*
 * Sorts and filters file-entry sequences for the list control, for both LINQ queries and in-memory
 * sequences. DateRangeQuery and SecondaryDateQuery each order Source by one entry key (_380215588
 * or _1879829469). They then chain the successor's sorter, add a sorter for each named node not
 * already ordered, and apply a Where filter that merges BuildFilter's result with
 * FilterExpression. BannerEntry is a sorter that orders by the Label member, using ThenBy on a
 * sequence that is already ordered and OrderBy otherwise. Each BuildQuery returns null as soon as
 * a chained step reports failure through success.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	partial class FileListControl2
	{

		#region Comparer
		
		public partial class DateRangeQuery<ItemType> : FileListControl2.QueryBase<ItemType>
		where ItemType : IFileEntry
		{
			
			/// <summary>
			/// Steps run in a fixed order: the primary OrderBy comes first so later sorters can add
			/// ThenBy keys, and the Where filter comes last, after every ordering.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool success)
			{
				IEnumerable<ItemType> e;
				success = true;

				// The direction in QueryContext applies to the primary key and to every extra node
				// sorter appended below.
				if (QueryContext.IsAscending)
				{
					// In memory the key is read through the entry interface, so Source may hold
					// any entry type; a query keeps the cast to FileRecord23.
					if ((Source as IQueryable<ItemType>) == null)
						e = Source.
							OrderBy(
							delegate(ItemType d)
							{
								return ((IFileEntry)d)._380215588;
							}
						);
					else
						e = (Source as IQueryable<ItemType>)
							.OrderBy(d => ((IFileEntry)(d as FileRecord23))._380215588);
				}
				else
				{
					if ((Source as IQueryable<ItemType>) == null)
						e = Source.
							OrderByDescending(
							delegate(ItemType d)
							{
								return ((IFileEntry)d)._380215588;
							}
						);
					else
						e = (Source as IQueryable<ItemType>)
							.OrderByDescending(d => ((IFileEntry)(d as FileRecord23))._380215588);
				}

				
				// The successor's whole chain is appended before the file-name nodes, so its keys
				// break ties before theirs do.
				if (QueryContext.Successor != null)
				{
					QueryContext.Successor.Sorter.
						AppendChain(
						ref e, out success
						);
					if (!success)
						return null;
				}

				// A null or empty FileNames adds no extra sort keys, and BuildFilter still
				// receives the same array.
				if (
					FileNames != null
					&&
					FileNames.Length > 0
					)
				{
					// Nodes are visited in AllNodes order, not FileNames order, so the order of
					// names in the array does not set the order of the keys.
					var orderedNodes = QueryContext.OrderedNodes;
					foreach (
						var node

						in
						QueryContext.AllNodes.Where(d=>

							FileNames.Contains(d.Name)
						)
						)
					{
						// A node that is a primary key, or whose Parents is one, never gets an
						// extra key.
						if (node.IsPrimaryKey
							||
							(node.Parents != null &&
							node.Parents.IsPrimaryKey))
							continue;

						// A node already among OrderedNodes is skipped so no key is sorted twice;
						// for example, with FileNames {"Size","Name"} and "Name" already ordered,
						// only the Size sorter is appended.
						var found = false;
						foreach (var orderedNode in
							orderedNodes
							)
						{
							if (
								orderedNode.Name == node.Name
								)
							{
								found = true;
								break;
							}
						}

						if (!found)
						{
							// The AppendResult is not used here; only success decides whether to
							// go on.
							AppendResult appended;
							node.Sorter.
								Append(
								ref e,
								QueryContext.IsAscending,
								out appended,
								out success
							);
							if (!success)
								return null;
						}
					}
				}

				Expression<Func<ItemType, bool>> filterExpression=null;
				Func<ItemType, bool> filterPredicate=null;
				Func<ItemType, bool> combinedPredicate=null;

				// parameter declaration
				ParameterExpression parameter;
				// Reusing FilterExpression's own parameter lets its body be joined with the built
				// filter under one lambda; otherwise a parameter is created once and cached in
				// DefaultParameter for later calls.
				if (FilterExpression != null)
					parameter = FilterExpression.Parameters[0];
				else
				{
					if (DefaultParameter == null)
						DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
					parameter = DefaultParameter;
				}

				// BuildFilter yields the filter both as an expression for queryables and as a
				// delegate for in-memory sequences, and either may come back null.
				BuildFilter(
					entry, 
					FileNames,
					parameter, out filterExpression, out filterPredicate
				, out success);
				if (!success)
					return null;
				
				// If both filters exist, their bodies are joined with AndAlso and the delegates
				// with &&; if only FilterExpression exists, it is used alone with FilterFunc; if
				// neither exists, no Where is added.
				if (FilterExpression != null)
				{
					if (filterExpression != null)
					{
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(
							Expression.AndAlso(
								filterExpression.Body,
								FilterExpression.Body
							),
							parameter
						);

						combinedPredicate = d => filterPredicate(d) && FilterFunc(d);

					}
					else
					{
						filterExpression = FilterExpression;
						filterPredicate = FilterFunc;
					}
				}
				
				
				// The check is made on e after sorting, not on Source, so the branch follows
				// whatever the sorters returned.
				if (filterExpression != null)
				{
					if (e as IQueryable<ItemType> != null)
						e = ((e as IQueryable<ItemType>)).
							Where(filterExpression);
					else
						e = e.
							Where(
							combinedPredicate != null ?
							combinedPredicate : 
							filterPredicate);

				}
				
				// The LINQ operators used here are deferred, so sorting and filtering happen only
				// when the caller enumerates the result.
				return e;
			}

		}
		#endregion

		#region Comparison
		/// <summary>
		/// Runs the same pipeline as DateRangeQuery, with _1879829469 as the primary key and
		/// FileNames supplied through the constructor.
		/// </summary>
		public class SecondaryDateQuery<TEntry> : FileListControl2.QueryBase<TEntry>
		where TEntry : IFileEntry
		{

			protected string[] FileNames
				= null;
			
			public SecondaryDateQuery(string[] fileNames)
			{
				
				FileNames = fileNames;
			}
			
			/// <summary>
			/// The clone gets the same FileNames array reference and ParameterExpr; no other state
			/// is carried over.
			/// </summary>
			public override IQueryClone Clone()
			{
				return new FileListControl2.SecondaryDateQuery<TEntry>(FileNames)
				{
				
					ParameterExpr = ParameterExpr,
				};
			}
			

			public override IEnumerable<TEntry> BuildQuery
			(IFileEntry entry,
			 out bool success
			 )
			{
				IEnumerable<TEntry> e;
				success = true;

				if (QueryContext.IsAscending)
				{
					if ((Source as IQueryable<TEntry>) == null)
						e = Source.
							OrderBy(
							delegate(TEntry d)
							{
								// Read through the entry interface, so any entry type sorts.
								return ((IFileEntry)d)._1879829469;
							}
						);
					else
						e = (Source as IQueryable<TEntry>)
							.OrderBy(d => ((IFileEntry)(d as FileRecord23))._1879829469);
				}
				else
				{
					if ((Source as IQueryable<TEntry>) == null)
						e = Source.
							OrderByDescending(
							delegate(TEntry d)
							{
								return ((IFileEntry)d)._1879829469;
							}
						);
					else
						e = (Source as IQueryable<TEntry>)
							.OrderByDescending(d => ((IFileEntry)(d as FileRecord23))._1879829469);
				}

				
				// As in DateRangeQuery, the successor chain comes before the extra file-name keys,
				// and a failure there ends the query with null.
				if (QueryContext.Successor != null)
				{
					QueryContext.Successor.Sorter.
						AppendChain(
						ref e, out success
						);
					if (!success)
						return null;
				}


				if (
					FileNames != null
					&&
					FileNames.Length > 0
					)
				{
					var orderedNodes = QueryContext.OrderedNodes;
					foreach (
						var node

						in
						QueryContext.AllNodes.Where(d=>

							FileNames.Contains(d.Name)
						)
						)
					{
						// Primary-key nodes and their children are skipped, as are nodes already
						// in OrderedNodes.
						if (node.IsPrimaryKey
							||
							(node.Parents != null &&
							node.Parents.IsPrimaryKey))
							continue;

						var found = false;
						foreach (var orderedNode in
							orderedNodes
							)
						{
							if (
								orderedNode.Name == node.Name
								)
							{
								found = true;
								break;
							}
						}

						if (!found)
						{
							AppendResult appended;
							node.Sorter.
								Append(
								ref e,
								QueryContext.IsAscending,
								out appended,
								out success
							);
							if (!success)
								return null;
						}
					}
				}

				Expression<Func<TEntry, bool>> filterExpression=null;
				Func<TEntry, bool> filterPredicate=null;
				Func<TEntry, bool> combinedPredicate=null;

				// parameter declaration
				ParameterExpression parameter;
				if (FilterExpression != null)
					parameter = FilterExpression.Parameters[0];
				else
				{
					if (DefaultParameter == null)
						DefaultParameter = Expression.Parameter(typeof(TEntry), "d");
					parameter = DefaultParameter;
				}

				// The file names also drive the filter, under the same shared parameter that is
				// used when FilterExpression is merged below.
				BuildFilter(
					entry, 
					FileNames,
					parameter, out filterExpression, out filterPredicate
				, out success);
				if (!success)
					return null;
				
				if (FilterExpression != null)
				{
					if (filterExpression != null)
					{
						filterExpression = Expression.Lambda<Func<TEntry, bool>>(
							Expression.AndAlso(
								filterExpression.Body,
								FilterExpression.Body
							),
							parameter
						);

						combinedPredicate = d => filterPredicate(d) && FilterFunc(d);

					}
					else
					{
						filterExpression = FilterExpression;
						filterPredicate = FilterFunc;
					}
				}
				
				
				if (filterExpression != null)
				{
					if (e as IQueryable<TEntry> != null)
						e = ((e as IQueryable<TEntry>)).
							Where(filterExpression);
					else
						e = e.
							Where(
							combinedPredicate != null ?
							combinedPredicate : 
							filterPredicate);

				}
				return e;
			}

		}
		#endregion


		#region ThenBy或ThenByDescending
		public partial class BannerEntry<ItemType> : AppendResult
		{

			public BannerEntry()
				: base()
			{
			}
			/// <summary>
			/// IsRequired is left at its default here; only the four-argument overload sets it.
			/// </summary>
			public BannerEntry(bool isFileAttribute, bool isSet, bool isNegated)
				: base()
			{

				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public BannerEntry(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
				: base()
			{

				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
                
				IsRequired = isRequired;
                
				IsNegated = isNegated;
			}
            

			public override AppendResult Copy()
			{
				return new BannerEntry<ItemType>();
			}
			
			public override string Name
			{
				get
				{
					return "FileID";
				}
			}

			/// <summary>
			/// Every overload below sorts on "Label", the member this property names.
			/// </summary>
			public override string Property
			{
				get
				{
					return "Label";
				}
			}

			/// <summary>
			/// Next is always null and its setter ignores the value, so chaining goes through
			/// Successor instead.
			/// </summary>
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
			/// Appends this entry's ordering, then recurses into the Successor chain; because
			/// result is this, the walk follows this entry's own Successor and stops at the first
			/// failure.
			/// </summary>
			public override void AppendChain<TItem>
			(
				ref IEnumerable<TItem> Enum,
				out bool success
			)
			{
				AppendResult result;
				this.Append(ref Enum, out result, out success);
                
				if (result.Successor != null && success)
				{
					result.Successor.
						AppendChain(ref Enum, out success);
				}
			}

			/// <summary>
			/// Passing null as the direction makes the overload below use DefaultAscending.
			/// </summary>
			public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool success)
			{
				Append(ref Enum, null, out result, out success);
			}


            
			public override void Append<TItem>
			(
				ref IEnumerable<TItem> Enum,
				bool? ascending,
				out AppendResult result,
				out bool success
			)
			{

				success = true;
                
				result = this;

				// For example, ascending null with DefaultAscending false gives a descending Label
				// key.
				bool isAscending = ascending == null ? DefaultAscending : ascending.Value;

				// The parameter cached by the other overload is reused when present; when
				// SortContext.CachedMemberSource is set, Label is read from that expression
				// instead of from the parameter.
				ParameterExpression parameter = SortContext.CachedParameter == null ?
					Expression.Parameter(typeof(ItemType), "d") :
					SortContext.CachedParameter;

				Expression<Func<TItem, string>> keySelector;
				if (SortContext.CachedMemberSource == null)
					keySelector = Expression.Lambda(
						Expression.PropertyOrField(
							parameter,
							"Label"
						),
						parameter
					) as Expression<Func<TItem, string>>;
				else
					keySelector = Expression.Lambda(
						Expression.PropertyOrField(
							SortContext.CachedMemberSource,
							"Label"
						),
						parameter
					) as Expression<Func<TItem, string>>;

				// Compiled once, and used only by the two in-memory branches.
				var keyFunc = keySelector.Compile();

				// The Expression.Type test checks that the query's top call is an ordering, since
				// a plain queryable can implement IOrderedQueryable without being sorted; after
				// Select or Where the type is IQueryable, so OrderBy is used instead of ThenBy.
				if (Enum as IOrderedQueryable<TItem> != null && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
				{
					Enum =
					isAscending ?
						((IOrderedQueryable<TItem>)(object)Enum).
						ThenBy(
						keySelector
						) :
						((IOrderedQueryable<TItem>)(object)Enum).
						ThenByDescending(
						keySelector);
				}
				else if (Enum as IQueryable<TItem> != null)
				{
					Enum =
					isAscending ?
						((IQueryable<TItem>)(object)Enum).
						OrderBy(
							keySelector
							)
					:
						((IQueryable<TItem>)(object)Enum).
						OrderByDescending(
							keySelector
							);

				}
				else if (Enum as IOrderedEnumerable<TItem> != null)
				{

					// For an in-memory sequence that is already ordered, Label becomes a secondary
					// key and the earlier keys keep their precedence.
					Enum = isAscending ?
						((IOrderedEnumerable<TItem>)(object)Enum).
						ThenBy(
						keyFunc
						) :
						((IOrderedEnumerable<TItem>)(object)Enum).
						ThenByDescending(
						keyFunc);
				}
				else
				{
					// Any other sequence is sorted afresh, with Label as the only key.
					Enum = isAscending ?
						((IEnumerable<TItem>)(object)Enum).
						OrderBy(
						keyFunc
						) :
						((IEnumerable<TItem>)(object)Enum).
						OrderByDescending(
						keyFunc);
				}
				
			}


			/// <summary>
			/// Builds the key from the caller's instance expression over the caller's parameter,
			/// and stores that parameter in SortContext so later calls of the overload above build
			/// their key on it.
			/// </summary>
			public override void Append<TItem>(

            ParameterExpression parameter				
			,

			Expression instance
			,
			ref IEnumerable<TItem> Enum,
			bool? ascending,
			out AppendResult result,
			out bool success
			)
			{

				success = true;
				result = this;

				bool isAscending = ascending == null ? DefaultAscending : ascending.Value;

				SortContext.CachedParameter = parameter;

				var keySelector =
					Expression.Lambda(
						Expression.PropertyOrField(
						instance
							,
								"Label"
							),
						parameter
						) as Expression<Func<TItem, string>>;

				var keyFunc = keySelector.Compile();

				if (Enum as IOrderedQueryable<TItem> != null && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
				{
					Enum =
					isAscending ?
						((IOrderedQueryable<TItem>)(object)Enum).
						ThenBy(
						keySelector
						) :
						((IOrderedQueryable<TItem>)(object)Enum).
						ThenByDescending(
						keySelector);
				}
				else if (Enum as IQueryable<TItem> != null)
				{
					Enum =
					isAscending ?
						((IQueryable<TItem>)(object)Enum).
						OrderBy(
							keySelector
							)
					:
						((IQueryable<TItem>)(object)Enum).
						OrderByDescending(
							keySelector
							);

				}
				else if (Enum as IOrderedEnumerable<TItem> != null)
				{

					Enum = isAscending ?
						((IOrderedEnumerable<TItem>)(object)Enum).
						ThenBy(
						keyFunc
						) :
						((IOrderedEnumerable<TItem>)(object)Enum).
						ThenByDescending(
						keyFunc);
				}
				else
				{
					Enum = isAscending ?
						((IEnumerable<TItem>)(object)Enum).
						OrderBy(
						keyFunc
						) :
						((IEnumerable<TItem>)(object)Enum).
						OrderByDescending(
						keyFunc);
				}
				
			}
		}
		#endregion
	}
}
