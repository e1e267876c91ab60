/*
 * Supplies nested column types of ColumnCatalog2 that either add one sort key to a sequence or
 * build the list of sibling columns they expose. GpsTimeStampColumn.Append turns one string member
 * of each element into a key selector. It chains that key onto the sequence as a first or a
 * follow-up ordering, passing expression trees to queryables and compiled delegates to in-memory
 * sequences. Each BuildColumns override assembles fresh sibling instances, adding three more
 * groups only while FileSystemSyncView.IsInitialized is true, clears DisableDefaultSort on them
 * unless the owner has it set, may borrow one GroupMarker from ColumnSource, and publishes the
 * result as Items. Each Clone override returns a new instance built with the parameterless
 * constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using System.Windows;
using flat0Type = System.String;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ColumnCatalog2 : DependencyObject, IPagedDocument
    {
        public partial class GpsTimeStampColumn<ItemType> : AppendResult
        {
            /// <summary>
            /// Replaces Enum through the ref parameter with a sequence sorted by this column. When
            /// several columns call Append in turn, each call looks at what the previous one left
            /// in Enum, so the first becomes OrderBy and later ones become ThenBy.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, System.Linq.Expressions.Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult next, out bool handled)
            {
                // Both out values are fixed before any branch runs: the call always reports itself
                // handled and names this column as the next step.
                handled = true;
                next = this;
                // An explicit direction wins, and null falls back to DefaultAscending; for
                // example, ascending = null with DefaultAscending false takes the descending
                // branches below.
                bool asc = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Leaves the parameter that this call's lambda is bound to in the shared
                // SortContext.CachedParameter, where it stays after the call returns.
                SortContext.CachedParameter = parameter;
                // Builds parameter => source.member with the non-generic Expression.Lambda and
                // casts the result with as. The cast succeeds only when parameter has type
                // TElement and the member is a string (flat0Type aliases System.String); otherwise
                // LambdaE is null and Compile below throws NullReferenceException. PropertyOrField
                // throws ArgumentException if source's type has no member of that name.
                Expression<Func<TElement, flat0Type>> LambdaE = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "_1764067788"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, flat0Type>>;
                
                // The compiled delegate serves only the two in-memory branches, although it is
                // compiled on every call. The queryable branches pass LambdaE itself, so a query
                // provider receives an expression tree it can inspect rather than an opaque
                // delegate.
                Func<TElement, flat0Type> Lambda = LambdaE.Compile();
                // The type test alone does not show that a sort has been applied:
                // EnumerableQuery<T>, returned by AsQueryable, implements IOrderedQueryable<T>
                // even when unsorted. The query expression's static type becomes
                // IOrderedQueryable<TElement> only after an OrderBy or ThenBy call has been
                // composed onto it. Checking it sends an unsorted query to OrderBy instead of
                // ThenBy.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    // Keeps the keys already applied and adds this member as a tie-breaker among
                    // elements that compare equal on them.
                    if (asc)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(LambdaE);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(LambdaE);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    // Covers a query with no composed ordering. The query starts a fresh ordering
                    // with this member as its primary key.
                    if (asc)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(LambdaE);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(LambdaE);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    // Covers an in-memory sequence already sorted, for example by a previous
                    // Append. The compiled delegate becomes a secondary key and the earlier keys
                    // keep priority.
                    if (asc)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(Lambda);
                    else
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(Lambda);

                }
                else
                {
                    // Covers any other sequence, such as a List<T>, which starts a new ordering.
                    // The result is an IOrderedEnumerable, so the next column's Append reaches the
                    // ThenBy branch above; for example, sorting a list by this column and then
                    // another gives list.OrderBy(this).ThenBy(other).
                    if (asc)
                        Enum = Enum.OrderBy(Lambda);
                    else
                        Enum = Enum.OrderByDescending(Lambda);
                }
            }
            
            /// <summary>
            /// Rebuilds Items from scratch on each call. This list never contains
            /// GpsTimeStampColumn itself: it has 9 entries when FileSystemSyncView.IsInitialized is
            /// false and 9 + 8 + 15 + 1 = 33 when it is true, plus at most one borrowed
            /// GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> list ;
                AppendResult tProperty; 
                // Every entry is a new instance, so no column object is shared between two lists
                // built here. The list order is kept in Items.
                list = new List<AppendResult>(new AppendResult[] {
            new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), 
                new ColumnCatalog2.CameraModelSortStep<ItemType>(true, false, false, false), 
                new ColumnCatalog2.CameraManufacturerColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsAltitudeColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.AttributesColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.ExposureBiasColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.DefaultColumnSet<ItemType>(true, false, false, false), 
                new ColumnCatalog2.FocalLengthColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsLongitudeRefColumn<ItemType>(true, false, false, false)});
                // The flag is read separately for each of the three conditional groups. Each group
                // is therefore appended only if the flag is true at the moment of that check.
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false)});
                // Holds fifteen further columns appended after the previous group, so their
                // indices in Items depend on whether the earlier groups were added.
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true), 
                        new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true), 
                        new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true), 
                        new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), 
                        new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), 
                        new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), 
                        new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), 
                        new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true)});
                // This single entry is the only one in the list constructed with three arguments
                // instead of four.
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false)});

                // When the owner has DisableDefaultSort set, the children keep whatever value
                // their constructors gave them and no GroupMarker is borrowed.
                if (!this.DisableDefaultSort)
                {
                    // Runs after all conditional groups are in the list, so columns added only
                    // when the view is initialized are reset too.
                    foreach (AppendResult item in list)
                    {
                        tProperty = item;
                        tProperty.DisableDefaultSort = false;
                    }
                    // With no ColumnSource this step is skipped. Otherwise the GroupMarker object
                    // itself is appended rather than a copy, so the same instance then appears in
                    // both ColumnSource.Columns and Items.
                    if (this.ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            tProperty = item;
                            if (tProperty is GroupMarker)
                            {
                                list.Add(tProperty);
                                // Stops at the first GroupMarker, so a list gains at most one even
                                // if ColumnSource holds several.
                                break;
                            }
                        }
                }
                // The array is a snapshot of the list. For example, with the flag initialized and
                // ColumnSource holding a GroupMarker, Items gets 34 entries with the marker last.
                Items = list.ToArray();
	        }
        }
        /// <summary>
        /// EditMenuItem is a column derived from FileListView17.ImageTitleSort. Its BuildColumns
        /// uses the same scheme as above but moves GpsTimeStampColumn into the unconditional group
        /// and leaves EditMenuItem out of its own list.
        /// </summary>
        public class EditMenuItem<ItemType> : FileListView17.ImageTitleSort<ItemType>
        {
            public EditMenuItem() : base() { }
            public EditMenuItem(System.Boolean isSortable, System.Boolean isVisible, System.Boolean isDefault):base(isSortable, isVisible, isDefault){}
            /// <summary>
            /// All four flags go to the base unchanged; the three-argument overload omits
            /// isReadOnly and calls the base's three-argument constructor instead.
            /// </summary>
            public EditMenuItem(System.Boolean isSortable, System.Boolean isVisible, System.Boolean isReadOnly, System.Boolean isDefault):base(isSortable, isVisible, isReadOnly, isDefault){}
            /// <summary>
            /// The copy comes from the parameterless constructor, so neither the flags passed to
            /// the other constructors nor any Items already built carry over to it.
            /// </summary>
            public override AppendResult Clone()
            {
                return new EditMenuItem<ItemType>();
            }
            
            /// <summary>
            /// The list has 10 entries when the view flag is false and 10 + 7 + 15 + 1 = 33 when it
            /// is true, before any GroupMarker is borrowed.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> list ;
                AppendResult tProperty; 
                list = new List<AppendResult>(new AppendResult[] {
            new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), 
                new ColumnCatalog2.CameraModelSortStep<ItemType>(true, false, false, false), 
                new ColumnCatalog2.CameraManufacturerColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsAltitudeColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.AttributesColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.ExposureBiasColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.DefaultColumnSet<ItemType>(true, false, false, false), 
                new ColumnCatalog2.FocalLengthColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsLongitudeRefColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsTimeStampColumn<ItemType>(true, false, false, false)});
                // This group is one shorter than GpsTimeStampColumn's second group because
                // EditMenuItem does not list itself, which leaves seven entries.
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true), 
                        new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true), 
                        new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true), 
                        new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), 
                        new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), 
                        new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), 
                        new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), 
                        new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false)});

                // The reset and the GroupMarker lookup follow the same rule as in
                // GpsTimeStampColumn. Any of these lists that finds the marker holds the same
                // object.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        tProperty = item;
                        tProperty.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            tProperty = item;
                            if (tProperty is GroupMarker)
                            {
                                list.Add(tProperty);
                                break;
                            }
                        }
                }
                // The new array replaces the previous Items entirely, so entries from an earlier
                // build do not survive.
                Items = list.ToArray();
	        }
        }
        /// <summary>
        /// LensColumn is derived from FileListView17.DateSortColumn. Its list contains every
        /// sibling in the shared scheme except LensColumn itself.
        /// </summary>
        public class LensColumn<ItemType> : FileListView17.DateSortColumn<ItemType>
        {
            public LensColumn() : base() { }
            public LensColumn(System.Boolean isSortable, System.Boolean isVisible, System.Boolean isDefault):base(isSortable, isVisible, isDefault){}
            /// <summary>
            /// Forwards the flags in the same order as the base constructor's parameters; the
            /// overloads differ only in whether isReadOnly is supplied.
            /// </summary>
            public LensColumn(System.Boolean isSortable, System.Boolean isVisible, System.Boolean isReadOnly, System.Boolean isDefault):base(isSortable, isVisible, isReadOnly, isDefault){}
            /// <summary>
            /// Returns a new LensColumn built with the parameterless constructor, with no state
            /// copied from this instance.
            /// </summary>
            public override AppendResult Clone()
            {
                return new LensColumn<ItemType>();
            }
            
            /// <summary>
            /// Produces 10 entries when the view flag is false and 33 when it is true, plus an
            /// optional GroupMarker at the end.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> list ;
                AppendResult tProperty; 
                list = new List<AppendResult>(new AppendResult[] {
            new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), 
                new ColumnCatalog2.CameraModelSortStep<ItemType>(true, false, false, false), 
                new ColumnCatalog2.CameraManufacturerColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsAltitudeColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.AttributesColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.ExposureBiasColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.DefaultColumnSet<ItemType>(true, false, false, false), 
                new ColumnCatalog2.FocalLengthColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsLongitudeRefColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsTimeStampColumn<ItemType>(true, false, false, false)});
                // This group starts with EditMenuItem and skips LensColumn, keeping seven entries.
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true), 
                        new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true), 
                        new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true), 
                        new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), 
                        new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), 
                        new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), 
                        new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), 
                        new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false)});

                // The owner's own DisableDefaultSort value decides whether each child's flag is
                // cleared here.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        tProperty = item;
                        tProperty.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            tProperty = item;
                            if (tProperty is GroupMarker)
                            {
                                list.Add(tProperty);
                                break;
                            }
                        }
                }
                // Publishes the assembled list, including a borrowed GroupMarker if one was found.
                Items = list.ToArray();
	        }
        }
        /// <summary>
        /// ExposureColumn is derived from FileListView17.TakenOnSortCriterion. It follows the same
        /// list pattern and excludes ExposureColumn from its own columns.
        /// </summary>
        public class ExposureColumn<ItemType> : FileListView17.TakenOnSortCriterion<ItemType>
        {
            public ExposureColumn() : base() { }
            public ExposureColumn(System.Boolean isSortable, System.Boolean isVisible, System.Boolean isDefault):base(isSortable, isVisible, isDefault){}
            public ExposureColumn(System.Boolean isSortable, System.Boolean isVisible, System.Boolean isReadOnly, System.Boolean isDefault):base(isSortable, isVisible, isReadOnly, isDefault){}
            /// <summary>
            /// Gives a fresh ExposureColumn with default constructor state rather than a copy of
            /// this one.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ExposureColumn<ItemType>();
            }
            
            /// <summary>
            /// The list is rebuilt on each call with fresh instances of every sibling except
            /// ExposureColumn.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> list ;
                AppendResult tProperty; 
                list = new List<AppendResult>(new AppendResult[] {
            new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), 
                new ColumnCatalog2.CameraModelSortStep<ItemType>(true, false, false, false), 
                new ColumnCatalog2.CameraManufacturerColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsAltitudeColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.AttributesColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.ExposureBiasColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.DefaultColumnSet<ItemType>(true, false, false, false), 
                new ColumnCatalog2.FocalLengthColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsLongitudeRefColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsTimeStampColumn<ItemType>(true, false, false, false)});
                // LensColumn takes ExposureColumn's usual place here, so this group also has seven
                // entries.
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true), 
                        new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true), 
                        new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true), 
                        new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), 
                        new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), 
                        new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), 
                        new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), 
                        new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false)});

                // When the owner's DisableDefaultSort is true, this whole block is skipped and no
                // child flag is touched.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        tProperty = item;
                        tProperty.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            tProperty = item;
                            if (tProperty is GroupMarker)
                            {
                                list.Add(tProperty);
                                break;
                            }
                        }
                }
                // Totals 10 entries when the view flag is false and 33 when it is true, before the
                // optional marker.
                Items = list.ToArray();
	        }
        }
        /// <summary>
        /// ApertureColumn is derived from FileListView17.RatingSortColumn. Its list omits
        /// ApertureColumn and keeps every other sibling in the usual order.
        /// </summary>
        public class ApertureColumn<ItemType> : FileListView17.RatingSortColumn<ItemType>
        {
            public ApertureColumn() : base() { }
            public ApertureColumn(System.Boolean isSortable, System.Boolean isVisible, System.Boolean isDefault):base(isSortable, isVisible, isDefault){}
            public ApertureColumn(System.Boolean isSortable, System.Boolean isVisible, System.Boolean isReadOnly, System.Boolean isDefault):base(isSortable, isVisible, isReadOnly, isDefault){}
            /// <summary>
            /// Returns a new ApertureColumn from the parameterless constructor, dropping any flags
            /// this instance was built with.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ApertureColumn<ItemType>();
            }
            
            protected override void BuildColumns()
            {
                List<AppendResult> list ;
                AppendResult tProperty; 
                list = new List<AppendResult>(new AppendResult[] {
            new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), 
                new ColumnCatalog2.CameraModelSortStep<ItemType>(true, false, false, false), 
                new ColumnCatalog2.CameraManufacturerColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsAltitudeColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.AttributesColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.ExposureBiasColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.DefaultColumnSet<ItemType>(true, false, false, false), 
                new ColumnCatalog2.FocalLengthColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsLongitudeRefColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsTimeStampColumn<ItemType>(true, false, false, false)});
                // ApertureColumn's own slot is missing from this group, which leaves seven entries
                // ending with CloseMenuItem.
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true), 
                        new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true), 
                        new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true), 
                        new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), 
                        new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), 
                        new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), 
                        new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), 
                        new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false)});

                // The flags are reset before the GroupMarker lookup, so a borrowed marker keeps
                // its own DisableDefaultSort value.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        tProperty = item;
                        tProperty.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            tProperty = item;
                            if (tProperty is GroupMarker)
                            {
                                list.Add(tProperty);
                                break;
                            }
                        }
                }
                // Assigns 10 or 33 entries depending on the view flag, plus one more if a
                // GroupMarker was borrowed.
                Items = list.ToArray();
	        }
        }
        /// <summary>
        /// ShellColumnFifth is derived from FileListView17.ImageColumnSet. It is not itself one of
        /// the listed siblings, so its list includes every column used in the scheme.
        /// </summary>
        public class ShellColumnFifth<ItemType> : FileListView17.ImageColumnSet<ItemType>
        {
            public ShellColumnFifth() : base() { }
            public ShellColumnFifth(System.Boolean isSortable, System.Boolean isVisible, System.Boolean isDefault):base(isSortable, isVisible, isDefault){}
            public ShellColumnFifth(System.Boolean isSortable, System.Boolean isVisible, System.Boolean isReadOnly, System.Boolean isDefault):base(isSortable, isVisible, isReadOnly, isDefault){}
            /// <summary>
            /// Builds a new ShellColumnFifth through the parameterless constructor, with none of
            /// this instance's state copied.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ShellColumnFifth<ItemType>();
            }
            
            /// <summary>
            /// Gives the largest list in the set: 10 entries when the view flag is false, and 10 +
            /// 8 + 15 + 1 = 34 when it is true, plus an optional GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> list ;
                AppendResult tProperty; 
                list = new List<AppendResult>(new AppendResult[] {
            new ColumnCatalog2.FileIdSortStep<ItemType>(false, false, false, false), 
                new ColumnCatalog2.CameraModelSortStep<ItemType>(true, false, false, false), 
                new ColumnCatalog2.CameraManufacturerColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsAltitudeColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.AttributesColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.ExposureBiasColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.DefaultColumnSet<ItemType>(true, false, false, false), 
                new ColumnCatalog2.FocalLengthColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsLongitudeRefColumn<ItemType>(true, false, false, false), 
                new ColumnCatalog2.GpsTimeStampColumn<ItemType>(true, false, false, false)});
                // This is the full eight-column group, because no sibling here needs to be left
                // out.
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.EditMenuItem<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.LensColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExposureColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ApertureColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.IsoColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExportMenuItem<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.PrintMenuItem<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.CloseMenuItem<ItemType>(true, true, false, false)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.DateTakenColumn<ItemType>(false, false, false, true), 
                        new ColumnCatalog2.FileSizeColumn<ItemType>(false, false, false, true), 
                        new ColumnCatalog2.BookmarkItem<ItemType>(true, false, false, true), 
                        new ColumnCatalog2.ExtendedNameColumn<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.ExtendedDateColumn<ItemType>(true, false, false, false), 
                        new ColumnCatalog2.ExtendedSizeColumn<ItemType>(true, true, false, true), 
                        new ColumnCatalog2.ExtendedTypeColumn<ItemType>(false, false, true, false), 
                        new ColumnCatalog2.ArtistColumn<ItemType>(false, false, true, false), 
                        new ColumnCatalog2.CopyrightColumn<ItemType>(false, false, false, false), 
                        new ColumnCatalog2.CompactLayout<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.PreviewColumn<ItemType>(true, true, true, false), 
                        new ColumnCatalog2.ChecksumColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.ColumnItem<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.LabelColumn<ItemType>(true, true, false, false), 
                        new ColumnCatalog2.ArchiveColumn<ItemType>(true, true, false, true)});
                if (FileSystemSyncView.IsInitialized)
                    list.AddRange(new AppendResult[] { new ColumnCatalog2.CopyableViewColumn<ItemType>(false, false, false)});

                // Follows the same owner-controlled reset and single-marker lookup as the other
                // BuildColumns overrides.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult item in list)
                    {
                        tProperty = item;
                        tProperty.DisableDefaultSort = false;
                    }
                    if (this.ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            tProperty = item;
                            if (tProperty is GroupMarker)
                            {
                                list.Add(tProperty);
                                break;
                            }
                        }
                }
                // Items becomes a new array whose order matches the order in which the groups were
                // appended above.
                Items = list.ToArray();
	        }
        }
        public partial class IsoColumn<ItemType> : FileListView17.AuthorColumn<ItemType>
        {
            public IsoColumn() : base() { }
            public IsoColumn(System.Boolean isSortable, System.Boolean isVisible, System.Boolean isDefault):base(isSortable, isVisible, isDefault){}
            /// <summary>
            /// Passes all four flags to FileListView17.AuthorColumn in the order it declares them.
            /// </summary>
            public IsoColumn(System.Boolean isSortable, System.Boolean isVisible, System.Boolean isReadOnly, System.Boolean isDefault):base(isSortable, isVisible, isReadOnly, isDefault){}
            /// <summary>
            /// Returns a new IsoColumn from the parameterless constructor, without the flags used
            /// to build this instance.
            /// </summary>
            public override AppendResult Clone()
            {
                return new IsoColumn<ItemType>();
            }
        }
    }
}
