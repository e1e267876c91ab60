	#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System;

	public partial class AudioColumns : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class AudioGenreColumn<ItemType> : AppendResult
		{
			public override void Append<TEntity>(ParameterExpression parameter, Expression source, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool success)
			{
				success = true;
				last = this;
				bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<TEntity, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "__733666463"), parameter) as Expression<Func<TEntity, string>>;
				Func<TEntity, string> keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					IOrderedQueryable<TEntity> ordered = (IOrderedQueryable<TEntity>)Enum;
					Enum = asc ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TEntity>)
				{
					IQueryable<TEntity> query = (IQueryable<TEntity>)Enum;
					Enum = asc ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TEntity>)
				{
					IOrderedEnumerable<TEntity> ordered = (IOrderedEnumerable<TEntity>)Enum;
					Enum = asc ? ordered.ThenBy(keyFunc) : ordered.ThenByDescending(keyFunc);
				}
				else
				{
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
				}
			}

			protected override void BuildSortSteps()
			{
				List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
					new ColumnKindA<ItemType>(false, false, false, false),
					new AlbumSortColumn<ItemType>(true, false, false, true),
					new AudioAlbumColumn<ItemType>(true, false, false, true),
					new AuthorSortColumn<ItemType>(true, false, false, true),
					new LengthSortColumn<ItemType>(true, true, false, true),
					new NumericSortRule<ItemType>(true, true, false, false),
					new AlbumAuthorSortRule<ItemType>(true, false, false, false),
					new BitRateSortRule<ItemType>(true, true, false, false),
					new FileSizeSortColumn<ItemType>(true, false, false, true)
				});
				if (FileSystemSyncView.IsInitialized)
				{
					steps.AddRange(new AppendResult[] {
						new ColumnKindB<ItemType>(true, false, false, false),
						new ColumnKindC<ItemType>(true, false, false, false),
						new ColumnKindD<ItemType>(true, true, false, false)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					steps.AddRange(new AppendResult[] {
						new ColumnKindE<ItemType>(false, false, false, true),
						new ColumnKindF<ItemType>(false, false, false, true),
						new ArchiveRuleSet<ItemType>(true, false, false, true),
						new ColumnKindH<ItemType>(true, true, true, false),
						new ColumnKindI<ItemType>(true, false, false, false),
						new CacheRuleSet<ItemType>(true, true, false, true),
						new ColumnKindK<ItemType>(false, false, true, false),
						new ColumnKindL<ItemType>(false, false, true, false),
						new ColumnKindM<ItemType>(false, false, false, false),
						new ColumnKindN<ItemType>(true, true, true, false),
						new CodecSortColumn<ItemType>(true, true, true, false),
						new ColumnSetVariantC<ItemType>(true, true, false, false),
						new ColumnSetVariantD<ItemType>(true, true, false, false),
						new ColumnSetVariantE<ItemType>(true, true, false, false),
						new ColumnSetVariantF<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					steps.AddRange(new AppendResult[] {
						new CloneableColumnSet<ItemType>(false, false, false)
					});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult step in steps)
						step.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								steps.Add(column);
								break;
							}
						}
					}
				}
				Items = steps.ToArray();
			}
		}

		public class AuthorSortColumn<ItemType> : AppendResult
		{
			public AuthorSortColumn()
			{
			}

			public AuthorSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public AuthorSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateCopy()
			{
				return new AuthorSortColumn<ItemType>();
			}

			public override string Name
			{
				get { return "AudioAuthor"; }
			}

			public override string Property
			{
				get { return "_588733331"; }
			}

			public override AppendResult Next
			{
				get { return null; }
				set { }
			}

			public override void ApplyChain<TEntity>(ref IEnumerable<TEntity> Enum, out bool success)
			{
				AppendResult last;
				Append<TEntity>(ref Enum, out last, out success);
				if (last.NextStep != null && success)
					last.NextStep.ApplyChain<TEntity>(ref Enum, out success);
			}

			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult last, out bool success)
			{
				Append<TEntity>(ref Enum, default(bool?), out last, out success);
			}

			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool success)
			{
				success = true;
				last = this;
				bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;
				ParameterExpression parameter;
				if (SortContext.CachedParameter == null)
					parameter = Expression.Parameter(typeof(ItemType), "d");
				else
					parameter = SortContext.CachedParameter;
				Expression owner = SortContext.CachedMemberSource == null ? (Expression)parameter : SortContext.CachedMemberSource;
				Expression<Func<TEntity, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(owner, "_588733331"), parameter) as Expression<Func<TEntity, string>>;
				Func<TEntity, string> keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					IOrderedQueryable<TEntity> ordered = (IOrderedQueryable<TEntity>)Enum;
					Enum = asc ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TEntity>)
				{
					IQueryable<TEntity> query = (IQueryable<TEntity>)Enum;
					Enum = asc ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TEntity>)
				{
					IOrderedEnumerable<TEntity> ordered = (IOrderedEnumerable<TEntity>)Enum;
					Enum = asc ? ordered.ThenBy(keyFunc) : ordered.ThenByDescending(keyFunc);
				}
				else
				{
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
				}
			}

			public override void Append<TEntity>(ParameterExpression parameter, Expression source, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool success)
			{
				success = true;
				last = this;
				bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<TEntity, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "_588733331"), parameter) as Expression<Func<TEntity, string>>;
				Func<TEntity, string> keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					IOrderedQueryable<TEntity> ordered = (IOrderedQueryable<TEntity>)Enum;
					Enum = asc ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TEntity>)
				{
					IQueryable<TEntity> query = (IQueryable<TEntity>)Enum;
					Enum = asc ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TEntity>)
				{
					IOrderedEnumerable<TEntity> ordered = (IOrderedEnumerable<TEntity>)Enum;
					Enum = asc ? ordered.ThenBy(keyFunc) : ordered.ThenByDescending(keyFunc);
				}
				else
				{
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
				}
			}

			protected override void BuildSortSteps()
			{
				List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
					new ColumnKindA<ItemType>(false, false, false, false),
					new AlbumSortColumn<ItemType>(true, false, false, true),
					new AudioAlbumColumn<ItemType>(true, false, false, true),
					new AudioGenreColumn<ItemType>(true, false, false, true),
					new LengthSortColumn<ItemType>(true, true, false, true),
					new NumericSortRule<ItemType>(true, true, false, false),
					new AlbumAuthorSortRule<ItemType>(true, false, false, false),
					new BitRateSortRule<ItemType>(true, true, false, false),
					new FileSizeSortColumn<ItemType>(true, false, false, true)
				});
				if (FileSystemSyncView.IsInitialized)
				{
					steps.AddRange(new AppendResult[] {
						new ColumnKindB<ItemType>(true, false, false, false),
						new ColumnKindC<ItemType>(true, false, false, false),
						new ColumnKindD<ItemType>(true, true, false, false)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					steps.AddRange(new AppendResult[] {
						new ColumnKindE<ItemType>(false, false, false, true),
						new ColumnKindF<ItemType>(false, false, false, true),
						new ArchiveRuleSet<ItemType>(true, false, false, true),
						new ColumnKindH<ItemType>(true, true, true, false),
						new ColumnKindI<ItemType>(true, false, false, false),
						new CacheRuleSet<ItemType>(true, true, false, true),
						new ColumnKindK<ItemType>(false, false, true, false),
						new ColumnKindL<ItemType>(false, false, true, false),
						new ColumnKindM<ItemType>(false, false, false, false),
						new ColumnKindN<ItemType>(true, true, true, false),
						new CodecSortColumn<ItemType>(true, true, true, false),
						new ColumnSetVariantC<ItemType>(true, true, false, false),
						new ColumnSetVariantD<ItemType>(true, true, false, false),
						new ColumnSetVariantE<ItemType>(true, true, false, false),
						new ColumnSetVariantF<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					steps.AddRange(new AppendResult[] {
						new CloneableColumnSet<ItemType>(false, false, false)
					});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult step in steps)
						step.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								steps.Add(column);
								break;
							}
						}
					}
				}
				Items = steps.ToArray();
			}
		}

		public class LengthSortColumn<ItemType> : AppendResult
		{
			public LengthSortColumn()
			{
			}

			public LengthSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public LengthSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateCopy()
			{
				return new LengthSortColumn<ItemType>();
			}

			public override string Name
			{
				get { return "AudioLength"; }
			}

			public override string Property
			{
				get { return "__1564892966"; }
			}

			public override AppendResult Next
			{
				get { return null; }
				set { }
			}

			public override void ApplyChain<TEntity>(ref IEnumerable<TEntity> Enum, out bool success)
			{
				AppendResult last;
				Append<TEntity>(ref Enum, out last, out success);
				if (last.NextStep != null && success)
					last.NextStep.ApplyChain<TEntity>(ref Enum, out success);
			}

			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult last, out bool success)
			{
				Append<TEntity>(ref Enum, default(bool?), out last, out success);
			}

			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool success)
			{
				success = true;
				last = this;
				bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;
				ParameterExpression parameter;
				if (SortContext.CachedParameter == null)
					parameter = Expression.Parameter(typeof(ItemType), "d");
				else
					parameter = SortContext.CachedParameter;
				Expression owner = SortContext.CachedMemberSource == null ? (Expression)parameter : SortContext.CachedMemberSource;
				Expression<Func<TEntity, TimeSpan?>> keySelector = Expression.Lambda(Expression.PropertyOrField(owner, "__1564892966"), parameter) as Expression<Func<TEntity, TimeSpan?>>;
				Func<TEntity, TimeSpan?> keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					IOrderedQueryable<TEntity> ordered = (IOrderedQueryable<TEntity>)Enum;
					Enum = asc ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TEntity>)
				{
					IQueryable<TEntity> query = (IQueryable<TEntity>)Enum;
					Enum = asc ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TEntity>)
				{
					IOrderedEnumerable<TEntity> ordered = (IOrderedEnumerable<TEntity>)Enum;
					Enum = asc ? ordered.ThenBy(keyFunc) : ordered.ThenByDescending(keyFunc);
				}
				else
				{
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
				}
			}

			public override void Append<TEntity>(ParameterExpression parameter, Expression source, ref IEnumerable<TEntity> Enum, bool? ascending, out AppendResult last, out bool success)
			{
				success = true;
				last = this;
				bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<TEntity, TimeSpan?>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "__1564892966"), parameter) as Expression<Func<TEntity, TimeSpan?>>;
				Func<TEntity, TimeSpan?> keyFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
				{
					IOrderedQueryable<TEntity> ordered = (IOrderedQueryable<TEntity>)Enum;
					Enum = asc ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TEntity>)
				{
					IQueryable<TEntity> query = (IQueryable<TEntity>)Enum;
					Enum = asc ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TEntity>)
				{
					IOrderedEnumerable<TEntity> ordered = (IOrderedEnumerable<TEntity>)Enum;
					Enum = asc ? ordered.ThenBy(keyFunc) : ordered.ThenByDescending(keyFunc);
				}
				else
				{
					Enum = asc ? Enum.OrderBy(keyFunc) : Enum.OrderByDescending(keyFunc);
				}
			}

			protected override void BuildSortSteps()
			{
				List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
					new ColumnKindA<ItemType>(false, false, false, false),
					new AlbumSortColumn<ItemType>(true, false, false, true),
					new AudioAlbumColumn<ItemType>(true, false, false, true),
					new AudioGenreColumn<ItemType>(true, false, false, true),
					new AuthorSortColumn<ItemType>(true, false, false, true),
					new NumericSortRule<ItemType>(true, true, false, false),
					new AlbumAuthorSortRule<ItemType>(true, false, false, false),
					new BitRateSortRule<ItemType>(true, true, false, false),
					new FileSizeSortColumn<ItemType>(true, false, false, true)
				});
				if (FileSystemSyncView.IsInitialized)
				{
					steps.AddRange(new AppendResult[] {
						new ColumnKindB<ItemType>(true, false, false, false),
						new ColumnKindC<ItemType>(true, false, false, false),
						new ColumnKindD<ItemType>(true, true, false, false)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					steps.AddRange(new AppendResult[] {
						new ColumnKindE<ItemType>(false, false, false, true),
						new ColumnKindF<ItemType>(false, false, false, true),
						new ArchiveRuleSet<ItemType>(true, false, false, true),
						new ColumnKindH<ItemType>(true, true, true, false),
						new ColumnKindI<ItemType>(true, false, false, false),
						new CacheRuleSet<ItemType>(true, true, false, true),
						new ColumnKindK<ItemType>(false, false, true, false),
						new ColumnKindL<ItemType>(false, false, true, false),
						new ColumnKindM<ItemType>(false, false, false, false),
						new ColumnKindN<ItemType>(true, true, true, false),
						new CodecSortColumn<ItemType>(true, true, true, false),
						new ColumnSetVariantC<ItemType>(true, true, false, false),
						new ColumnSetVariantD<ItemType>(true, true, false, false),
						new ColumnSetVariantE<ItemType>(true, true, false, false),
						new ColumnSetVariantF<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					steps.AddRange(new AppendResult[] {
						new CloneableColumnSet<ItemType>(false, false, false)
					});
				}
				if (!DisableDefaultSort)
				{
					foreach (AppendResult step in steps)
						step.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						{
							if (column is GroupMarker)
							{
								steps.Add(column);
								break;
							}
						}
					}
				}
				Items = steps.ToArray();
			}
		}

		public partial class NumericSortRule<ItemType> : AppendResult
		{
			public NumericSortRule()
			{
			}

			public NumericSortRule(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public NumericSortRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult CreateCopy()
			{
				return new NumericSortRule<ItemType>();
			}

			public override string Name
			{
				get { return "AduioTrackNumber"; }
			}

			public override string Property
			{
				get { return "_1405470689"; }
			}

			public override AppendResult Next
			{
				get { return null; }
				set { }
			}

			public override void ApplyChain<TEntity>(ref IEnumerable<TEntity> Enum, out bool success)
			{
				AppendResult last;
				Append<TEntity>(ref Enum, out last, out success);
				if (last.NextStep != null && success)
					last.NextStep.ApplyChain<TEntity>(ref Enum, out success);
			}

			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum, out AppendResult last, out bool success)
			{
				Append<TEntity>(ref Enum, default(bool?), out last, out success);
			}
		}
	}
}
#pragma warning restore 1591
