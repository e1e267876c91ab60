using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	partial class FileFilterCatalog
	{
		public abstract partial class DataSource<ItemType>
		{
			/// <summary>
			/// The lambda parameter, under the name the status, pin and date sources carry it over to their copies.
			/// </summary>
			public ParameterExpression __1768156952
			{
				get { return ParameterExpr; }
				set { ParameterExpr = value; }
			}

			/// <summary>
			/// Whether the source is an EntitySet that holds its values already, so that adding or removing one
			/// does not load the set (the records are no class type to name EntitySet&lt;ItemType&gt; with).
			/// </summary>
			private static bool IsLoadedEntitySet(object source)
			{
				if (source == null || !source.GetType().IsGenericType || source.GetType().GetGenericTypeDefinition() != typeof(System.Data.Linq.EntitySet<>))
					return false;
				return (bool)source.GetType().GetProperty("HasLoadedOrAssignedValues").GetValue(source, null);
			}

			/// <summary>
			/// What the catalog's sources do after their first key: the current sort chain, the named columns
			/// not sorted yet (in the order of QueryContext._976691184, skipping hidden ones), then the key
			/// filter built from record joined to FilterExpression. Returns null on failure.
			/// </summary>
			protected IEnumerable<ItemType> ContinueEnumeration(IEnumerable<ItemType> result, FileRecord18 record, string[] names, out bool continueProcessing)
			{
				continueProcessing = true;
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out continueProcessing);
					if (!continueProcessing) return null;
				}
				if (names != null && names.Length > 0)
				{
					FileNode[] currentFields = QueryContext.__1125584296;
					foreach (FileNode field in QueryContext._976691184.Where(f => names.Contains(f.Name)))
					{
						if (field._213761316 || (field._426120368 != null && field._426120368._213761316)) continue;
						if (currentFields.Any(current => current.Name == field.Name)) continue;
						AppendResult appendResult;
						field._377027632.Append<ItemType>(ref result, QueryContext._566407612, out appendResult, out continueProcessing);
						if (!continueProcessing) return null;
					}
				}
				Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool> entityFilter = null;
				Func<ItemType, bool> combinedFilter = null;
				ParameterExpression parameter = (FilterExpression != null) ? FilterExpression.Parameters[0] : (parameterExpression ?? (parameterExpression = Expression.Parameter(typeof(ItemType), "d")));
				BuildExpression(record, names, parameter, out filter, out entityFilter, out continueProcessing);
				if (!continueProcessing) return null;
				if (FilterExpression != null)
				{
					if (filter != null)
					{
						filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
						combinedFilter = e => entityFilter(e) && CompiledFilter(e);
					}
					else
					{
						filter = FilterExpression;
						entityFilter = CompiledFilter;
					}
				}
				if (filter != null)
					result = result is IQueryable<ItemType> ? ((IQueryable<ItemType>)result).Where(filter) : result.Where(combinedFilter ?? entityFilter);
				return result;
			}
		}

		public partial class FolderIdStatusSource<ItemType>
		{
			/// <summary>
			/// The names of the fields to sort on after the status key, as in the catalog's other sources.
			/// </summary>
			protected string[] SelectedNames = null;

			public FolderIdStatusSource(string[] selectedNames)
			{
				this.SelectedNames = selectedNames;
			}

			public override IQueryCopy CreateCopy()
			{
				return new FileFilterCatalog.FolderIdStatusSource<ItemType>(this.SelectedNames) { __1768156952 = this.__1768156952 };
			}
		}

		/// <summary>
		/// The source of the read-only column (FolderIdMarkRule, which the catalog's node list pairs it with): the
		/// records ordered by IsReadOnly, then the catalog's usual steps.
		/// </summary>
		public class FolderIdMarkSource<ItemType> : FileFilterCatalog.DataSource<ItemType> where ItemType : FileRecord18
		{
			protected string[] SelectedNames = null;

			public FolderIdMarkSource(string[] selectedNames)
			{
				this.SelectedNames = selectedNames;
			}

			public override IQueryCopy CreateCopy()
			{
				return new FileFilterCatalog.FolderIdMarkSource<ItemType>(this.SelectedNames) { __1768156952 = this.__1768156952 };
			}

			public override IEnumerable<ItemType> EnumerateSource(FileRecord18 record, out bool continueProcessing)
			{
				IEnumerable<ItemType> result;
				if (QueryContext._566407612)
					result = (Source is IQueryable<ItemType>) ? (IEnumerable<ItemType>)Source.AsQueryable<ItemType>().OrderBy(d => d.IsReadOnly) : Source.OrderBy(d => d.IsReadOnly);
				else
					result = (Source is IQueryable<ItemType>) ? (IEnumerable<ItemType>)Source.AsQueryable<ItemType>().OrderByDescending(d => d.IsReadOnly) : Source.OrderByDescending(d => d.IsReadOnly);
				return ContinueEnumeration(result, record, SelectedNames, out continueProcessing);
			}
		}
	}
}
