/*
 * Builds a filtered, ordered sequence of entries for a list of requested names. BuildQuery first
 * orders Source by _1216886533, ascending or descending per QueryContext._566407612, then lets
 * QueryContext._909329986 trim the result. It then appends records for requested nodes that are
 * not flagged and not already in __1125584296. Finally it applies a predicate built by _147161953,
 * joined with __1510851633 when that is set. Any step that reports failure makes the method return
 * null with success false, and CreateCopy carries RequestedNames and __1768156952 into a new
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileQueryView
	{
		public class FlagSortedQuery2<ItemType> : FileQueryBase<ItemType>
			where ItemType : IFileEntry
		{
			protected string[] RequestedNames = null;

			public FlagSortedQuery2(string[] names) { RequestedNames = names; }

			public override IFileQueryState CreateCopy()
			{
				// The copy gets the same array reference, so changes to its elements show in both
				// queries.
				return new FlagSortedQuery2<ItemType>(RequestedNames) { __1768156952 = __1768156952 };
			}

			/// <summary>
			/// Get list of entities from source using this filter and extra conditions
			/// </summary>
			/// <param name="condition">Verification if entity can be added to list</param>
			/// <param name="success">True if everything is fine, false if call to database failed.</param>
			/// <returns>List of entities</returns>
			public override IEnumerable<ItemType> BuildQuery(IFileEntry condition, out Boolean success)
			{
				IEnumerable<ItemType> result = null;

				success = true;

				// sort
				if (QueryContext._566407612) result = (IEnumerable<ItemType>)(Source is IQueryable<ItemType> ? (Source as IQueryable<ItemType>).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord26))._1216886533) : Source.OrderBy(d => ((IFileEntry)(d as FileRecord26))._1216886533));
				else result = (IEnumerable<ItemType>)(Source is IQueryable<ItemType> ? (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord26))._1216886533) : Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord26))._1216886533));

				
				#region Check if base and child collumns are connected and remove extra records
				if (QueryContext._909329986 != null)
				{
					// Result is passed by ref so the call can replace the sequence with a narrowed
					// one; a failed call ends the build with null.
					QueryContext._909329986._377027632.__1968430632(ref result, out success);
					if (success == false) return null;
				}
				#endregion


				#region Add records where relations are missing
				if (RequestedNames != null && RequestedNames.Length > 0)
				{
					FileNode[] linkedNodes = QueryContext._976691184.Where(d => RequestedNames.Contains(d.Name)).ToArray();
					FileNode[] existingNodes = QueryContext.__1125584296;

					foreach (FileNode node in linkedNodes)
					{
						// Skips nodes flagged by _213761316, either directly or through their
						// _426120368 node.
						if (node._213761316 || (node._426120368 != null && node._426120368._213761316)) continue;

						Boolean found = false;

						// Example: requested {A, B}, _976691184 holds A, B and C, and __1125584296
						// holds B; only A reaches Append, unless A is flagged.
						foreach (FileNode existing in existingNodes)
						{
							if (existing.Name == node.Name)
							{
								found = true;
								break;
							}
						}
						if (found == true) continue;

						AppendResult appendResult;

						node._377027632.Append(ref result, QueryContext._566407612, out appendResult, out success);
						if (success == false) return null;
					}

				}
				#endregion


				System.Linq.Expressions.Expression<Func<ItemType, bool>> predicateExpression = null;

				Func<ItemType, bool> predicate = null;

				Func<ItemType, bool> combinedPredicate = null;


				// Both predicates are built on one parameter, taken from __1510851633 or cached in
				// _1860837233, so the AndAlso body below refers to a single bound parameter.
				_147161953(condition, RequestedNames, ((__1510851633 != null) ? __1510851633.Parameters[0] : _1860837233) ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")), out predicateExpression, out predicate, out success);
				if (success == false) return null;

				if (__1510851633 != null)
				{
					if (predicateExpression != null)
					{
						predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, __1510851633.Body), ((__1510851633 != null) ? __1510851633.Parameters[0] : _1860837233) ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
						combinedPredicate = (d) => predicate(d) && __1488656347(d);
					}
					else
					{
						predicateExpression = __1510851633;
						predicate = __1488656347;
					}
				}

				// Queryable sources get the expression so the provider can translate it; other
				// sequences use the delegate.
				if (predicateExpression != null) result = (result is IQueryable<ItemType>) ? (result as IQueryable<ItemType>).AsQueryable().Where(predicateExpression) : result.Where(combinedPredicate ?? predicate);

				return result;
			}
		}
	}
}
