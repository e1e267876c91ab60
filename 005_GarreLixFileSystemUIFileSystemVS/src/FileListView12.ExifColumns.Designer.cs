namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows;
	using System.Windows.Controls;
	
    public partial class FileListView12 : DependencyObject, IPagedDocument {
        public partial class DateColumn<ItemType>
            : FileListView17.DateSortColumn<ItemType> 
        {
            public DateColumn() { }
            public DateColumn(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated) { }
            public DateColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult Clone() { return new DateColumn<ItemType>(); }
        }

        public class SizeColumn<ItemType>
            : FileListView17.ImageTitleSort<ItemType> 
        {
            public SizeColumn() { }
            public SizeColumn(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated) { }
            public SizeColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated) { }
            public override AppendResult Clone() { return new SizeColumn<ItemType>(); }
            protected override void InitializeSteps() {
                System.Collections.Generic.List<AppendResult> items = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                    new NameColumn<ItemType> (false, false, false, false),
                    new CameraModelColumn<ItemType> (true, false, false, false),
                    new CameraManufacturerColumn<ItemType> (true, false, false, false),
                    new ApertureSort<ItemType> (true, false, false, false),
                    new GpsAltitudeRefSort<ItemType> (true, false, false, false),
                    new BookmarkItem<ItemType> (true, false, false, false),
                    new ExifSortCriterion4<ItemType> (true, false, false, false),
                    new CopyrightColumn<ItemType> (true, false, false, false),
                    new ExifSortCriterion6<ItemType> (true, false, false, false),
                    new ExifSortCriterion7<ItemType> (true, false, false, false),
                    });
                 if (FileSystemSyncView.IsInitialized)
                     items.AddRange(new AppendResult[] {
                        new DateColumn<ItemType> (true, false, false, false),
                        new TypeColumn<ItemType> (true, false, false, false),
                        new ArchiveNode<ItemType> (true, true, false, false),
                        new OwnerColumn<ItemType> (true, false, false, false),
                        new PathColumn<ItemType> (true, false, false, false),
                        new CopyrightSort<ItemType> (true, true, false, false),
                        new ModifiedColumn<ItemType> (true, true, false, false),
                        });

                 if (FileSystemSyncView.IsInitialized)
                     items.AddRange(new AppendResult[] {
                        new CheckColumn2<ItemType> (false, false, false, true),
                        new CheckColumn<ItemType> (false, false, false, true),
                        new ApertureColumn<ItemType> (true, false, false, true),
                        new ActionColumn2<ItemType> (true, true, true, false),
                        new ExifSortCriterion20<ItemType> (true, false, false, false),
                        new TagColumn<ItemType> (true, true, false, true),
                        new AccessColumn<ItemType> (false, false, true, false),
                        new CommentColumn<ItemType> (false, false, true, false),
                        new CommentColumn2<ItemType> (false, false, false, false),
                        new ChecksumColumn2<ItemType> (true, true, true, false),
                        new CardView<ItemType> (true, true, true, false),
                        new DefaultColumnSet<ItemType> (true, true, false, false),
                        new ActionColumn<ItemType> (true, true, false, false),
                        new ChecksumColumn<ItemType> (true, true, false, false),
                        new CameraOwnerSort<ItemType> (true, true, false, true),
                        });
                 if (FileSystemSyncView.IsInitialized)
                     items.AddRange(new AppendResult[] {
                        new ExifSortCriterion31<ItemType> (false, false, false),
                        });
                 if (!DisableDefaultSort) {
                     foreach (AppendResult item in items)
                         item.DisableDefaultSort = false;
                     if (null != ColumnSource) {
                         foreach (AppendResult candidate in ColumnSource.Columns) {
                             AppendResult column = candidate;
                             if (column is GroupMarker) {
                                 items.Add(column);
                                 break;
                             }
                         }
                     }
                 }
                 Items = items.ToArray();
             }
        }

        public partial class CopyrightColumn<ItemType> : AppendResult {
            protected override void BuildTagList() {
                System.Collections.Generic.List<AppendResult> items = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                    new NameColumn<ItemType> (false, false, false, false),
                    new CameraModelColumn<ItemType> (true, false, false, false),
                    new CameraManufacturerColumn<ItemType> (true, false, false, false),
                    new ApertureSort<ItemType> (true, false, false, false),
                    new GpsAltitudeRefSort<ItemType> (true, false, false, false),
                    new BookmarkItem<ItemType> (true, false, false, false),
                    new ExifSortCriterion4<ItemType> (true, false, false, false),
                    new ExifSortCriterion6<ItemType> (true, false, false, false),
                    new ExifSortCriterion7<ItemType> (true, false, false, false),
                    });
                 if (FileSystemSyncView.IsInitialized)
                     items.AddRange(new AppendResult[] {
                        new SizeColumn<ItemType> (true, false, false, false),
                        new DateColumn<ItemType> (true, false, false, false),
                        new TypeColumn<ItemType> (true, false, false, false),
                        new ArchiveNode<ItemType> (true, true, false, false),
                        new OwnerColumn<ItemType> (true, false, false, false),
                        new PathColumn<ItemType> (true, false, false, false),
                        new CopyrightSort<ItemType> (true, true, false, false),
                        new ModifiedColumn<ItemType> (true, true, false, false),
                        });

                 if (FileSystemSyncView.IsInitialized)
                     items.AddRange(new AppendResult[] {
                        new CheckColumn2<ItemType> (false, false, false, true),
                        new CheckColumn<ItemType> (false, false, false, true),
                        new ApertureColumn<ItemType> (true, false, false, true),
                        new ActionColumn2<ItemType> (true, true, true, false),
                        new ExifSortCriterion20<ItemType> (true, false, false, false),
                        new TagColumn<ItemType> (true, true, false, true),
                        new AccessColumn<ItemType> (false, false, true, false),
                        new CommentColumn<ItemType> (false, false, true, false),
                        new CommentColumn2<ItemType> (false, false, false, false),
                        new ChecksumColumn2<ItemType> (true, true, true, false),
                        new CardView<ItemType> (true, true, true, false),
                        new DefaultColumnSet<ItemType> (true, true, false, false),
                        new ActionColumn<ItemType> (true, true, false, false),
                        new ChecksumColumn<ItemType> (true, true, false, false),
                        new CameraOwnerSort<ItemType> (true, true, false, true),
                        });
                 if (FileSystemSyncView.IsInitialized)
                     items.AddRange(new AppendResult[] {
                        new ExifSortCriterion31<ItemType> (false, false, false),
                        });
                 if (!DisableDefaultSort) {
                     foreach (AppendResult item in items)
                         item.DisableDefaultSort = false;
                     if (null != ColumnSource) {
                         foreach (AppendResult candidate in ColumnSource.Columns) {
                             AppendResult column = candidate;
                             if (column is GroupMarker) {
                                 items.Add(column);
                                 break;
                             }
                         }
                     }
                 }
                 Items = items.ToArray();
             }
        }

        public class ExifSortCriterion6<ItemType> : AppendResult {
            public ExifSortCriterion6() { }
            public ExifSortCriterion6(bool isFileAttribute, bool isSet, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
            public ExifSortCriterion6(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }
            public override AppendResult CreateCopy() { return new ExifSortCriterion6<ItemType>(); }
            public override string Name { get { return "GPSLongitudeRef"; } }
            public override string Property { get { return "_1382514936"; } }
            public override AppendResult Next { get { return null; } set { } }
            public override void ApplyOrdering<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded) {
                 AppendResult last;

                 Append<TElement>(ref Enum, out last, out succeeded);
                 if (null != last.NextResult && succeeded)
                     last.NextResult.ApplyOrdering<TElement>(ref Enum, out succeeded);
             }

             public override  void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded) {
                 Append<TElement>(ref Enum, null, out last, out succeeded);
             }

             public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult last, out bool succeeded) {
                 succeeded = true;
                 last = this;
                 bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                 System.Linq.Expressions.Expression<System.Func<TElement, System.String>> property;
                 System.Linq.Expressions.ParameterExpression parameter;
                 if (null == SortContext.CachedParameter)
                     parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                 else
                     parameter = SortContext.CachedParameter;
                 if (null == SortContext.CachedMemberSource)
                     property =
                       System.Linq.Expressions.Expression.Lambda(
                         System.Linq.Expressions.Expression.PropertyOrField(parameter, "_1382514936")
                       , parameter
                       ) as System.Linq.Expressions.Expression<System.Func<TElement, System.String>>;
                 else
                     property =
                       System.Linq.Expressions.Expression.Lambda(
                         System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_1382514936")
                       , parameter
                       ) as System.Linq.Expressions.Expression<System.Func<TElement, System.String>>;
                 var fun = property.Compile();
                 if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
                     if (sortAscending)
                         Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(property);
                     else
                         Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(property);
                 }
                 else if (Enum is System.Linq.IQueryable<TElement>) {
                     if (sortAscending)
                         Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(property);
                     else
                         Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(property);
                 }
                 else if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
                     if (sortAscending)
                         Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(fun);
                     else
                         Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(fun);
                 }
                 else {
                     if (sortAscending)
                         Enum = Enum.OrderBy(fun);
                     else
                         Enum = Enum.OrderByDescending(fun);
                 }
             }
             public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult last, out bool succeeded) {
                 succeeded = true;
                 last = this;
                 bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                 SortContext.CachedParameter = parameter;
                 System.Linq.Expressions.Expression<System.Func<TElement, System.String>> property =
                   System.Linq.Expressions.Expression.Lambda(
                     System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1382514936")
                   , parameter
                   ) as System.Linq.Expressions.Expression<System.Func<TElement, System.String>>;
                 var fun = property.Compile();
                 if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
                     if (sortAscending)
                         Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(property);
                     else
                         Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(property);
                 }
                 else if (Enum is System.Linq.IQueryable<TElement>) {
                     if (sortAscending)
                         Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(property);
                     else
                         Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(property);
                 }
                 else if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
                     if (sortAscending)
                         Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(fun);
                     else
                         Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(fun);
                 }
                 else {
                     if (sortAscending)
                         Enum = Enum.OrderBy(fun);
                     else
                         Enum = Enum.OrderByDescending(fun);
                 }
             }
             protected override void BuildTagList() {
                 System.Collections.Generic.List<AppendResult> items = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                    new NameColumn<ItemType> (false, false, false, false),
                    new CameraModelColumn<ItemType> (true, false, false, false),
                    new CameraManufacturerColumn<ItemType> (true, false, false, false),
                    new ApertureSort<ItemType> (true, false, false, false),
                    new GpsAltitudeRefSort<ItemType> (true, false, false, false),
                    new BookmarkItem<ItemType> (true, false, false, false),
                    new ExifSortCriterion4<ItemType> (true, false, false, false),
                    new CopyrightColumn<ItemType> (true, false, false, false),
                    new ExifSortCriterion7<ItemType> (true, false, false, false),
                    });
                 if (FileSystemSyncView.IsInitialized)
                     items.AddRange(new AppendResult[] {
                        new SizeColumn<ItemType> (true, false, false, false),
                        new DateColumn<ItemType> (true, false, false, false),
                        new TypeColumn<ItemType> (true, false, false, false),
                        new ArchiveNode<ItemType> (true, true, false, false),
                        new OwnerColumn<ItemType> (true, false, false, false),
                        new PathColumn<ItemType> (true, false, false, false),
                        new CopyrightSort<ItemType> (true, true, false, false),
                        new ModifiedColumn<ItemType> (true, true, false, false),
                        });

                 if (FileSystemSyncView.IsInitialized)
                     items.AddRange(new AppendResult[] {
                        new CheckColumn2<ItemType> (false, false, false, true),
                        new CheckColumn<ItemType> (false, false, false, true),
                        new ApertureColumn<ItemType> (true, false, false, true),
                        new ActionColumn2<ItemType> (true, true, true, false),
                        new ExifSortCriterion20<ItemType> (true, false, false, false),
                        new TagColumn<ItemType> (true, true, false, true),
                        new AccessColumn<ItemType> (false, false, true, false),
                        new CommentColumn<ItemType> (false, false, true, false),
                        new CommentColumn2<ItemType> (false, false, false, false),
                        new ChecksumColumn2<ItemType> (true, true, true, false),
                        new CardView<ItemType> (true, true, true, false),
                        new DefaultColumnSet<ItemType> (true, true, false, false),
                        new ActionColumn<ItemType> (true, true, false, false),
                        new ChecksumColumn<ItemType> (true, true, false, false),
                        new CameraOwnerSort<ItemType> (true, true, false, true),
                        });
                 if (FileSystemSyncView.IsInitialized)
                     items.AddRange(new AppendResult[] {
                        new ExifSortCriterion31<ItemType> (false, false, false),
                        });
                 if (!DisableDefaultSort) {
                     foreach (AppendResult item in items)
                         item.DisableDefaultSort = false;
                     if (null != ColumnSource) {
                         foreach (AppendResult candidate in ColumnSource.Columns) {
                             AppendResult column = candidate;
                             if (column is GroupMarker) {
                                 items.Add(column);
                                 break;
                             }
                         }
                     }
                 }
                 Items = items.ToArray();
             }
        }

        public class ExifSortCriterion7<ItemType> : AppendResult {
            public ExifSortCriterion7() { }
            public ExifSortCriterion7(bool isFileAttribute, bool isSet, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
            public ExifSortCriterion7(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }
            public override AppendResult CreateCopy() { return new ExifSortCriterion7<ItemType>(); }
            public override string Name { get { return "GPSTimeStamp"; } }
            public override string Property { get { return "_1764067788"; } }
            public override AppendResult Next { get { return null; } set { } }
            public override void ApplyOrdering<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool succeeded) {
                 AppendResult last;

                 Append<TElement>(ref Enum, out last, out succeeded);
                 if (null != last.NextResult && succeeded)
                     last.NextResult.ApplyOrdering<TElement>(ref Enum, out succeeded);
             }

             public override  void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded) {
                 Append<TElement>(ref Enum, null, out last, out succeeded);
             }

             public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult last, out bool succeeded) {
                 succeeded = true;
                 last = this;
                 bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                 System.Linq.Expressions.Expression<System.Func<TElement, System.String>> property;
                 System.Linq.Expressions.ParameterExpression parameter;
                 if (null == SortContext.CachedParameter)
                     parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                 else
                     parameter = SortContext.CachedParameter;
                 if (null == SortContext.CachedMemberSource)
                     property =
                       System.Linq.Expressions.Expression.Lambda(
                         System.Linq.Expressions.Expression.PropertyOrField(parameter, "_1764067788")
                       , parameter
                       ) as System.Linq.Expressions.Expression<System.Func<TElement, System.String>>;
                 else
                     property =
                       System.Linq.Expressions.Expression.Lambda(
                         System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_1764067788")
                       , parameter
                       ) as System.Linq.Expressions.Expression<System.Func<TElement, System.String>>;
                 var fun = property.Compile();
                 if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
                     if (sortAscending)
                         Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(property);
                     else
                         Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(property);
                 }
                 else if (Enum is System.Linq.IQueryable<TElement>) {
                     if (sortAscending)
                         Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(property);
                     else
                         Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(property);
                 }
                 else if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
                     if (sortAscending)
                         Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(fun);
                     else
                         Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(fun);
                 }
                 else {
                     if (sortAscending)
                         Enum = Enum.OrderBy(fun);
                     else
                         Enum = Enum.OrderByDescending(fun);
                 }
             }
             public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? ascending, out AppendResult last, out bool succeeded) {
                 succeeded = true;
                 last = this;
                 bool sortAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                 SortContext.CachedParameter = parameter;
                 System.Linq.Expressions.Expression<System.Func<TElement, System.String>> property =
                   System.Linq.Expressions.Expression.Lambda(
                     System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1764067788")
                   , parameter
                   ) as System.Linq.Expressions.Expression<System.Func<TElement, System.String>>;
                 var fun = property.Compile();
                 if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
                     if (sortAscending)
                         Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(property);
                     else
                         Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(property);
                 }
                 else if (Enum is System.Linq.IQueryable<TElement>) {
                     if (sortAscending)
                         Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(property);
                     else
                         Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(property);
                 }
                 else if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
                     if (sortAscending)
                         Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(fun);
                     else
                         Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(fun);
                 }
                 else {
                     if (sortAscending)
                         Enum = Enum.OrderBy(fun);
                     else
                         Enum = Enum.OrderByDescending(fun);
                 }
             }
             protected override void BuildTagList() {
                 System.Collections.Generic.List<AppendResult> items = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                    new NameColumn<ItemType> (false, false, false, false),
                    new CameraModelColumn<ItemType> (true, false, false, false),
                    new CameraManufacturerColumn<ItemType> (true, false, false, false),
                    new ApertureSort<ItemType> (true, false, false, false),
                    new GpsAltitudeRefSort<ItemType> (true, false, false, false),
                    new BookmarkItem<ItemType> (true, false, false, false),
                    new ExifSortCriterion4<ItemType> (true, false, false, false),
                    new CopyrightColumn<ItemType> (true, false, false, false),
                    new ExifSortCriterion6<ItemType> (true, false, false, false),
                    });
                 if (FileSystemSyncView.IsInitialized)
                     items.AddRange(new AppendResult[] {
                        new SizeColumn<ItemType> (true, false, false, false),
                        new DateColumn<ItemType> (true, false, false, false),
                        new TypeColumn<ItemType> (true, false, false, false),
                        new ArchiveNode<ItemType> (true, true, false, false),
                        new OwnerColumn<ItemType> (true, false, false, false),
                        new PathColumn<ItemType> (true, false, false, false),
                        new CopyrightSort<ItemType> (true, true, false, false),
                        new ModifiedColumn<ItemType> (true, true, false, false),
                        });

                 if (FileSystemSyncView.IsInitialized)
                     items.AddRange(new AppendResult[] {
                        new CheckColumn2<ItemType> (false, false, false, true),
                        new CheckColumn<ItemType> (false, false, false, true),
                        new ApertureColumn<ItemType> (true, false, false, true),
                        new ActionColumn2<ItemType> (true, true, true, false),
                        new ExifSortCriterion20<ItemType> (true, false, false, false),
                        new TagColumn<ItemType> (true, true, false, true),
                        new AccessColumn<ItemType> (false, false, true, false),
                        new CommentColumn<ItemType> (false, false, true, false),
                        new CommentColumn2<ItemType> (false, false, false, false),
                        new ChecksumColumn2<ItemType> (true, true, true, false),
                        new CardView<ItemType> (true, true, true, false),
                        new DefaultColumnSet<ItemType> (true, true, false, false),
                        new ActionColumn<ItemType> (true, true, false, false),
                        new ChecksumColumn<ItemType> (true, true, false, false),
                        new CameraOwnerSort<ItemType> (true, true, false, true),
                        });
                 if (FileSystemSyncView.IsInitialized)
                     items.AddRange(new AppendResult[] {
                        new ExifSortCriterion31<ItemType> (false, false, false),
                        });
                 if (!DisableDefaultSort) {
                     foreach (AppendResult item in items)
                         item.DisableDefaultSort = false;
                     if (null != ColumnSource) {
                         foreach (AppendResult candidate in ColumnSource.Columns) {
                             AppendResult column = candidate;
                             if (column is GroupMarker) {
                                 items.Add(column);
                                 break;
                             }
                         }
                     }
                 }
                 Items = items.ToArray();
             }
        }
    }
}
