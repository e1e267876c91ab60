/*
 * Builds a sorted and filtered query over a caller-chosen list of field nodes. BuildQuery wraps
 * Source in an identity Select and appends the context sorter and its Successor chain. It then
 * adds each field's sorter in array order and applies a Where filter built from the field names,
 * merged with FilterExpression when one is set. Any step that reports failure makes BuildQuery
 * return null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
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
		#region FieldSelectionQuery
		public class FieldSelectionQuery<TEntry> : FileListControl2.QueryBase<TEntry>
		where TEntry : IFileEntry
		{

			public override string DisplayName
			{
				get
				{
					return "__1867345831";
				}
			}

			protected FileNode[] Fields
				= null;
			
			public FieldSelectionQuery(FileNode[] fields)
			{
				
				Fields = fields;
			}
			
			/// <summary>
			/// The clone shares the same Fields array and copies ParameterExpr.
			/// </summary>
			public override IQueryClone Clone()
			{
				return new FileListControl2.FieldSelectionQuery<TEntry>(Fields)
				{
					ParameterExpr = ParameterExpr,
				};
			}
			
			public override IEnumerable<TEntry> BuildQuery(IFileEntry entry, out bool success)
			{
				IEnumerable<TEntry> e;
				success = true;

				// Both direction branches only wrap Source in an identity Select; the result is
				// not an ordered sequence, so a sorter such as BannerEntry starts with OrderBy
				// rather than ThenBy.
				if (QueryContext.IsAscending)
				{
					if ((Source as IQueryable<TEntry>) == null)
						e = Source.
							Select(
							delegate(TEntry d)
							{
								return
									d;
							}
						);
					else
						e = (Source as IQueryable<TEntry>).
							Select(d => d);
				}
				else
				{
					if ((Source as IQueryable<TEntry>) == null)
						e = Source.
							Select(
							delegate(TEntry d)
							{
								return
									d;
							}
						);
					else
						e = (Source as IQueryable<TEntry>).
							Select(d => d);
				}

				AppendResult appended;
				QueryContext.Sorter.
					Append(
					ref e,
					QueryContext.IsAscending,
					out appended,
					out success
				);
				if (!success)
					return null;

				// The context sorter's Successor chain runs before the field keys, so those keys
				// are lower in precedence.
				if (appended.Successor != null)
				{
					appended.Successor.AppendChain(ref e, out success);
					if (!success)
						return null;
				}

				if (Fields != null
					&&
					Fields.Length > 0
					)
				{
					// Unlike the date queries, fields are not checked for primary keys or existing
					// ordering, so each one is appended in array order.
					foreach (var field in Fields)
					{
						field.Sorter.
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

				Expression<Func<TEntry, bool>> filterExpression = null;
				Func<TEntry, bool> filterPredicate = null;
				Func<TEntry, bool> combinedPredicate = null;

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

				// A null Fields gives BuildFilter an empty name array rather than null.
				var names = new List<string>();
				if (Fields != null)
				{
					foreach (var field in Fields)
						names.Add(field.Name);
				}

				BuildFilter(
					entry,
					names.ToArray(),
					parameter, out filterExpression, out filterPredicate
				, out success);
				if (!success)
					return null;

				// The filters are merged as in the date queries: bodies joined with AndAlso under
				// the shared parameter, and delegates joined with &&.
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
	}
}
