namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System;
	using System.Windows;
	using Expression = System.Linq.Expressions.Expression;


	#pragma warning disable 1591

	public partial class FileListView16 : System.Windows.DependencyObject, IPagedDocument
	{
        public partial class ColumnSetBuilder<ItemType> : AppendResult
        {
            protected override void BuildColumns()
            {
                List<AppendResult> list;
                AppendResult entry;

                list = new List<AppendResult>(new AppendResult[]
                {
					new CoreShellItem<ItemType>(false, false, false, false),
					new FileIdAscOptions<ItemType>(true, false, false, true),
					new FileIdOptions1<ItemType>(true, false, false, true),
					new CloseFileItem<ItemType>(true, false, false, true),
					new FileIdOptions3<ItemType>(true, true, false, true),
					new CopyItem<ItemType>(true, false, false, false),
					new FileIdOptions6<ItemType>(true, false, false, false),
					new BooleanColumn<ItemType>(true, false, false, false)
                });

				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]
					{
						new ExportItem<ItemType>(false, false, false, true),
						new FileIdOptions10<ItemType>(false, false, false, true),
						new ComputedColumn<ItemType>(true, false, false, true),
						new DecryptItem<ItemType>(true, true, true, false),
						new CompactShellItemGroup<ItemType>(true, false, false, false),
						new FileIdOptions14<ItemType>(true, true, false, true),
						new EmptyShellItemGroup<ItemType>(false, false, true, false),
						new FileIdOptions16<ItemType>(false, false, true, false),
						new ArchiveShellItem<ItemType>(false, false, false, false),
						new FileIdOptions18<ItemType>(true, true, true, false),
						new AboutItem<ItemType>(true, true, true, false),
						new FileIdOptions20<ItemType>(true, true, false, false),
						new ExtendedTableLayout<ItemType>(true, true, false, false),
						new CompactTableLayout<ItemType>(true, true, false, false),
						new DesktopShellItem<ItemType>(true, true, false, true)
					});
				}

				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]
					{
						new CloneableFieldSpec<ItemType>(false, false, false)
					});
				}

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            entry = item;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }
                Items = list.ToArray();
            }
        }
        public class FileIdOptions6<ItemType> : AppendResult
        {
            public FileIdOptions6() { }

            public FileIdOptions6(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public FileIdOptions6(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
				IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew()
            {
                return new FileIdOptions6<ItemType>();
            }

            public override string Name	{ get { return "ReplyToMsgID"; } }

            public override string Property	{ get { return "_2141031626"; } }

            public override AppendResult Next	{ get { return null; } set {} }

            public override void ApplyChain<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out bool succeeded)
            {
                AppendResult result;

                Append<TEntity>(ref Enum, out result, out succeeded);
                if (result.NextInChain != null && succeeded)
                    result.NextInChain.ApplyChain<TEntity>(ref Enum, out succeeded);
            }

            public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out AppendResult result, out bool succeeded)
            {
                Append<TEntity>(ref Enum, default(bool?), out result, out succeeded);
            }

            public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool isAscending = ascending ?? DefaultAscending;
                ParameterExpression param = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression member = SortContext.CachedMemberSource == null
                    ? Expression.PropertyOrField(param, "_2141031626")
                    : Expression.PropertyOrField(SortContext.CachedMemberSource, "_2141031626");
                Expression<Func<TEntity, string>> expr = Expression.Lambda(member, new ParameterExpression[] { param }) as Expression<Func<TEntity, string>>;
                Func<TEntity, string> orderByFunc = expr.Compile();
                if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TEntity>)
                            .ThenBy(expr);
                    else
                        Enum = (Enum as IOrderedQueryable<TEntity>)
                            .ThenByDescending(expr);
                else if (Enum is IQueryable<TEntity>)
                    if (isAscending)
                        Enum = (Enum as IQueryable<TEntity>)
                            .OrderBy(expr);
                    else
                        Enum = (Enum as IQueryable<TEntity>)
                            .OrderByDescending(expr);
                else if (Enum is IOrderedEnumerable<TEntity>)
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TEntity>)
                            .ThenBy(orderByFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEntity>)
                            .ThenByDescending(orderByFunc);
                else if (isAscending)
                    Enum = Enum.OrderBy(orderByFunc);
                else
                    Enum = Enum.OrderByDescending(orderByFunc);
            }

            public override void Append<TEntity>(ParameterExpression parameter, Expression source, ref System.Collections.Generic.IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool isAscending = ascending ?? DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TEntity, string>> keyExpr = ((Expression<Func<TEntity, string>>)(Expression.Lambda(Expression.PropertyOrField(source, "_2141031626"), new ParameterExpression[] {
                            parameter}) as Expression<Func<TEntity, string>>));
                System.Func<TEntity, string> keyFunc = keyExpr.Compile();
                if (Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>))
                    if (isAscending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>)
                            .ThenBy(keyExpr);
                    else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>)
                            .ThenByDescending(keyExpr);
                else if (Enum is System.Linq.IQueryable<TEntity>)
                    if (isAscending)
                        Enum = (Enum as System.Linq.IQueryable<TEntity>)
                            .OrderBy(keyExpr);
                    else
                        Enum = (Enum as System.Linq.IQueryable<TEntity>)
                            .OrderByDescending(keyExpr);
                else if (Enum is System.Linq.IOrderedEnumerable<TEntity>)
                    if (isAscending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>)
                            .ThenBy(keyFunc);
                    else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>)
                            .ThenByDescending(keyFunc);
                else if (isAscending)
                    Enum = System.Linq.Enumerable.OrderBy(Enum, keyFunc);
                else
                    Enum = System.Linq.Enumerable.OrderByDescending(Enum, keyFunc);
            }

            protected override void BuildColumns()
            {
                List<AppendResult> list;
                AppendResult entry;

                list = new List<AppendResult>(new AppendResult[]
                {
					new CoreShellItem<ItemType>(false, false, false, false),
					new FileIdAscOptions<ItemType>(true, false, false, true),
					new FileIdOptions1<ItemType>(true, false, false, true),
					new CloseFileItem<ItemType>(true, false, false, true),
					new FileIdOptions3<ItemType>(true, true, false, true),
					new CopyItem<ItemType>(true, false, false, false),
					new ColumnSetBuilder<ItemType>(true, false, false, false),
					new BooleanColumn<ItemType>(true, false, false, false)
                });

				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]
					{
						new ExportItem<ItemType>(false, false, false, true),
						new FileIdOptions10<ItemType>(false, false, false, true),
						new ComputedColumn<ItemType>(true, false, false, true),
						new DecryptItem<ItemType>(true, true, true, false),
						new CompactShellItemGroup<ItemType>(true, false, false, false),
						new FileIdOptions14<ItemType>(true, true, false, true),
						new EmptyShellItemGroup<ItemType>(false, false, true, false),
						new FileIdOptions16<ItemType>(false, false, true, false),
						new ArchiveShellItem<ItemType>(false, false, false, false),
						new FileIdOptions18<ItemType>(true, true, true, false),
						new AboutItem<ItemType>(true, true, true, false),
						new FileIdOptions20<ItemType>(true, true, false, false),
						new ExtendedTableLayout<ItemType>(true, true, false, false),
						new CompactTableLayout<ItemType>(true, true, false, false),
						new DesktopShellItem<ItemType>(true, true, false, true)
					});
				}

				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]
					{
						new CloneableFieldSpec<ItemType>(false, false, false)
					});
				}

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            entry = item;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }
                Items = list.ToArray();
            }
        }
        public class BooleanColumn<ItemType> : AppendResult
        {
            public BooleanColumn() { }

            public BooleanColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public BooleanColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
				IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew()
            {
                return new BooleanColumn<ItemType>();
            }

            public override string Name	{ get { return "MsgSender"; } }

            public override string Property	{ get { return "_1924989523"; } }

            public override AppendResult Next	{ get { return null; } set {} }

            public override void ApplyChain<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out bool succeeded)
            {
                AppendResult result;

                Append<TEntity>(ref Enum, out result, out succeeded);
                if (result.NextInChain != null && succeeded)
                    result.NextInChain.ApplyChain<TEntity>(ref Enum, out succeeded);
            }

            public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out AppendResult result, out bool succeeded)
            {
                Append<TEntity>(ref Enum, default(bool?), out result, out succeeded);
            }

            public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool isAscending = ascending ?? DefaultAscending;
                ParameterExpression param = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression member = SortContext.CachedMemberSource == null
                    ? Expression.PropertyOrField(param, "_1924989523")
                    : Expression.PropertyOrField(SortContext.CachedMemberSource, "_1924989523");
                Expression<Func<TEntity, string>> expr = Expression.Lambda(member, new ParameterExpression[] { param }) as Expression<Func<TEntity, string>>;
                Func<TEntity, string> orderByFunc = expr.Compile();
                if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TEntity>)
                            .ThenBy(expr);
                    else
                        Enum = (Enum as IOrderedQueryable<TEntity>)
                            .ThenByDescending(expr);
                else if (Enum is IQueryable<TEntity>)
                    if (isAscending)
                        Enum = (Enum as IQueryable<TEntity>)
                            .OrderBy(expr);
                    else
                        Enum = (Enum as IQueryable<TEntity>)
                            .OrderByDescending(expr);
                else if (Enum is IOrderedEnumerable<TEntity>)
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TEntity>)
                            .ThenBy(orderByFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEntity>)
                            .ThenByDescending(orderByFunc);
                else if (isAscending)
                    Enum = Enum.OrderBy(orderByFunc);
                else
                    Enum = Enum.OrderByDescending(orderByFunc);
            }

            public override void Append<TEntity>(ParameterExpression parameter, Expression source, ref System.Collections.Generic.IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool isAscending = ascending ?? DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TEntity, string>> keyExpr = ((Expression<Func<TEntity, string>>)(Expression.Lambda(Expression.PropertyOrField(source, "_1924989523"), new ParameterExpression[] {
                            parameter}) as Expression<Func<TEntity, string>>));
                System.Func<TEntity, string> keyFunc = keyExpr.Compile();
                if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TEntity>)
                            .ThenBy(keyExpr);
                    else
                        Enum = (Enum as IOrderedQueryable<TEntity>)
                            .ThenByDescending(keyExpr);
                else if (Enum is IQueryable<TEntity>)
                    if (isAscending)
                        Enum = (Enum as IQueryable<TEntity>)
                            .OrderBy(keyExpr);
                    else
                        Enum = (Enum as IQueryable<TEntity>)
                            .OrderByDescending(keyExpr);
                else if (Enum is IOrderedEnumerable<TEntity>)
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TEntity>)
                            .ThenBy(keyFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEntity>)
                            .ThenByDescending(keyFunc);
                else if (isAscending)
                    Enum = System.Linq.Enumerable.OrderBy(Enum, keyFunc);
                else
                    Enum = System.Linq.Enumerable.OrderByDescending(Enum, keyFunc);
            }

            protected override void BuildColumns()
            {
                List<AppendResult> list;
                AppendResult entry;

                list = new List<AppendResult>(new AppendResult[]
                {
					new CoreShellItem<ItemType>(false, false, false, false),
					new FileIdAscOptions<ItemType>(true, false, false, true),
					new FileIdOptions1<ItemType>(true, false, false, true),
					new CloseFileItem<ItemType>(true, false, false, true),
					new FileIdOptions3<ItemType>(true, true, false, true),
					new CopyItem<ItemType>(true, false, false, false),
					new ColumnSetBuilder<ItemType>(true, false, false, false),
					new FileIdOptions6<ItemType>(true, false, false, false)
                });

				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]
					{
						new ExportItem<ItemType>(false, false, false, true),
						new FileIdOptions10<ItemType>(false, false, false, true),
						new ComputedColumn<ItemType>(true, false, false, true),
						new DecryptItem<ItemType>(true, true, true, false),
						new CompactShellItemGroup<ItemType>(true, false, false, false),
						new FileIdOptions14<ItemType>(true, true, false, true),
						new EmptyShellItemGroup<ItemType>(false, false, true, false),
						new FileIdOptions16<ItemType>(false, false, true, false),
						new ArchiveShellItem<ItemType>(false, false, false, false),
						new FileIdOptions18<ItemType>(true, true, true, false),
						new AboutItem<ItemType>(true, true, true, false),
						new FileIdOptions20<ItemType>(true, true, false, false),
						new ExtendedTableLayout<ItemType>(true, true, false, false),
						new CompactTableLayout<ItemType>(true, true, false, false),
						new DesktopShellItem<ItemType>(true, true, false, true)
					});
				}

				if (FileSystemSyncView.IsInitialized)
				{
					list.AddRange(new AppendResult[]
					{
						new CloneableFieldSpec<ItemType>(false, false, false)
					});
				}

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        entry = item;
                        entry.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            entry = item;
                            if (entry is GroupMarker)
                            {
                                list.Add(entry);
                                break;
                            }
                        }
                    }
                }
                Items = list.ToArray();
            }
        }
        public partial class SendDateTimeSort<ItemType> : AppendResult
        {
            public SendDateTimeSort() { }

            public SendDateTimeSort(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public SendDateTimeSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
				IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew()
            {
                return new SendDateTimeSort<ItemType>();
            }

            public override string Name	{ get { return "SendDateTime"; } }

            public override string Property	{ get { return "__702496624"; } }

            public override AppendResult Next	{ get { return null; } set {} }

            public override void ApplyChain<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out bool succeeded)
            {
                AppendResult result;

                Append<TEntity>(ref Enum, out result, out succeeded);
                if (result.NextInChain != null && succeeded)
                    result.NextInChain.ApplyChain<TEntity>(ref Enum, out succeeded);
            }

            public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, out AppendResult result, out bool succeeded)
            {
                Append<TEntity>(ref Enum, default(bool?), out result, out succeeded);
            }

            public override void Append<TEntity>(ref System.Collections.Generic.IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool isAscending = ascending ?? DefaultAscending;
                ParameterExpression param = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression member = SortContext.CachedMemberSource == null
                    ? Expression.PropertyOrField(param, "__702496624")
                    : Expression.PropertyOrField(SortContext.CachedMemberSource, "__702496624");
                Expression<Func<TEntity, DateTime?>> expr = Expression.Lambda(member, new ParameterExpression[] { param }) as Expression<Func<TEntity, DateTime?>>;
                Func<TEntity, DateTime?> orderByFunc = expr.Compile();
                if (Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>))
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TEntity>)
                            .ThenBy(expr);
                    else
                        Enum = (Enum as IOrderedQueryable<TEntity>)
                            .ThenByDescending(expr);
                else if (Enum is IQueryable<TEntity>)
                    if (isAscending)
                        Enum = (Enum as IQueryable<TEntity>)
                            .OrderBy(expr);
                    else
                        Enum = (Enum as IQueryable<TEntity>)
                            .OrderByDescending(expr);
                else if (Enum is IOrderedEnumerable<TEntity>)
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TEntity>)
                            .ThenBy(orderByFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TEntity>)
                            .ThenByDescending(orderByFunc);
                else if (isAscending)
                    Enum = Enum.OrderBy(orderByFunc);
                else
                    Enum = Enum.OrderByDescending(orderByFunc);
            }

            public override void Append<TEntity>(ParameterExpression parameter, Expression source, ref System.Collections.Generic.IEnumerable<TEntity> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool isAscending = ascending ?? DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TEntity, DateTime?>> keyExpr = ((Expression<Func<TEntity, DateTime?>>)(Expression.Lambda(Expression.PropertyOrField(source, "__702496624"), new ParameterExpression[] {
                            parameter}) as Expression<Func<TEntity, DateTime?>>));
                System.Func<TEntity, DateTime?> keyFunc = keyExpr.Compile();
                if (Enum is System.Linq.IOrderedQueryable<TEntity> && (Enum as System.Linq.IQueryable<TEntity>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TEntity>))
                    if (isAscending)
                        Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>)
                            .ThenBy(keyExpr);
                    else
                        Enum = (Enum as System.Linq.IOrderedQueryable<TEntity>)
                            .ThenByDescending(keyExpr);
                else if (Enum is System.Linq.IQueryable<TEntity>)
                    if (isAscending)
                        Enum = (Enum as System.Linq.IQueryable<TEntity>)
                            .OrderBy(keyExpr);
                    else
                        Enum = (Enum as System.Linq.IQueryable<TEntity>)
                            .OrderByDescending(keyExpr);
                else if (Enum is System.Linq.IOrderedEnumerable<TEntity>)
                    if (isAscending)
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>)
                            .ThenBy(keyFunc);
                    else
                        Enum = (Enum as System.Linq.IOrderedEnumerable<TEntity>)
                            .ThenByDescending(keyFunc);
                else if (isAscending)
                    Enum = System.Linq.Enumerable.OrderBy(Enum, keyFunc);
                else
                    Enum = System.Linq.Enumerable.OrderByDescending(Enum, keyFunc);
            }
        }
	}

	#pragma warning restore 1591
}
