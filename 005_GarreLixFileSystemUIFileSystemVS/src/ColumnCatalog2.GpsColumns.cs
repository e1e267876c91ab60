/*
 * Defines sortable columns for a column catalog and the default column lists those entries build.
 * Each column adds one ordering step to an IEnumerable: it builds a lambda over a fixed member
 * name, then applies OrderBy or ThenBy in either queryable or in-memory form, depending on what
 * the sequence already is. ApplyChain then hands the sequence on to the next link. The
 * BuildColumns overrides assemble a base list, extend it with three more groups only while
 * FileSystemSyncView.IsInitialized is true, may append one GroupMarker taken from ColumnSource,
 * and store the result in Items. SortContext holds a parameter and a member source shared across
 * Append calls, and the five-argument Append writes the parameter that later calls reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB{
   public partial class ColumnCatalog2:DependencyObject, IPagedDocument{
      public partial class DefaultColumnSet<ItemType>:AppendResult{
         /// <summary>
         /// Fills Items with this set's columns: nine when FileSystemSyncView.IsInitialized is
         /// false, 33 when it is true, plus one more when ColumnSource holds a GroupMarker. The
         /// booleans go straight to each column's constructor; for the column types defined here,
         /// the four-argument form maps them to IsFileAttribute, IsSet, IsRequired and IsNegated in
         /// that order.
         /// </summary>
         protected override void BuildColumns(){
            // Base list, always present, and its order is the order in Items. It includes
            // GpsLongitudeRefColumn and FocalLengthColumn, each of which builds its own variant of
            // this list.
            var columns=new List<AppendResult>(new AppendResult[]{
            new FileIdSortStep<ItemType>(false,false,false,false),
            new CameraModelSortStep<ItemType>(true,false,false,false),
            new CameraManufacturerColumn<ItemType>(true,false,false,false),
            new GpsAltitudeColumn<ItemType>(true,false,false,false),
            new AttributesColumn<ItemType>(true,false,false,false),
            new ExposureBiasColumn<ItemType>(true,false,false,false),
            new FocalLengthColumn<ItemType>(true,false,false,false),
            new GpsLongitudeRefColumn<ItemType>(true,false,false,false),
            new GpsTimeStampColumn<ItemType>(true,false,false,false)
            });
            // The flag is read again before each of the three groups, so each group is added only
            // if the flag is true at that moment.
            if(UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized){

            // Eight entries, taking positions 10 through 17 after the base nine.
            columns.AddRange(new AppendResult[]{
            new EditMenuItem<ItemType>(true,false,false,false),
            new LensColumn<ItemType>(true,false,false,false),
            new ExposureColumn<ItemType>(true,false,false,false),
            new ApertureColumn<ItemType>(true,true,false,false),
            new IsoColumn<ItemType>(true,false,false,false),
            new ExportMenuItem<ItemType>(true,false,false,false),
            new PrintMenuItem<ItemType>(true,true,false,false),
            new CloseMenuItem<ItemType>(true,true,false,false)
            });
            }
            if(UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized){

            // Fifteen entries, taking positions 18 through 32 when the previous group was also
            // added.
            columns.AddRange(new AppendResult[]{
            new DateTakenColumn<ItemType>(false,false,false,true),
            new FileSizeColumn<ItemType>(false,false,false,true),
            new BookmarkItem<ItemType>(true,false,false,true),
            new ExtendedNameColumn<ItemType>(true,true,true,false),
            new ExtendedDateColumn<ItemType>(true,false,false,false),
            new ExtendedSizeColumn<ItemType>(true,true,false,true),
            new ExtendedTypeColumn<ItemType>(false,false,true,false),
            new ArtistColumn<ItemType>(false,false,true,false),
            new CopyrightColumn<ItemType>(false,false,false,false),
            new CompactLayout<ItemType>(true,true,true,false),
            new PreviewColumn<ItemType>(true,true,true,false),
            new ChecksumColumn<ItemType>(true,true,false,false),
            new ColumnItem<ItemType>(true,true,false,false),
            new LabelColumn<ItemType>(true,true,false,false),
            new ArchiveColumn<ItemType>(true,true,false,true)
            });
            }
            if(UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized){

            // Built with the three-argument constructor, so this entry gets no fourth flag; it
            // stays last unless a group marker follows.
            columns.AddRange(new AppendResult[]{
            new CopyableViewColumn<ItemType>(false,false,false)
            });
            }
            // Runs only when this set's own DisableDefaultSort is false; then every gathered
            // column is set to false as well, and a group marker may be appended. When it is true,
            // the columns keep their own values and no marker is added.
            if(!DisableDefaultSort){
               foreach(var column in columns){
               var current=column;
               current.DisableDefaultSort=false;
               }
               // Copies at most one entry from ColumnSource.Columns, the first that is a
               // GroupMarker, and stops there. If none matches, nothing is added. The entry is
               // added by reference, so Items and ColumnSource share that object.
               if(ColumnSource!=null){
               foreach(AppendResult sourceColumn in ColumnSource.Columns){
               var candidate=sourceColumn;
               if(candidate is GroupMarker){
               columns.Add(candidate);
               break;
               }
               }
               }
            }
            // Items is replaced outright on each run, so building twice discards the earlier array
            // rather than merging with it.
            Items=columns.ToArray();
         }
      }
	  /// <summary>
	  /// Sort column keyed by the string member named in Property and shown as GPSLongitudeRef.
	  /// Next never yields a successor; ApplyChain follows NextLink instead.
	  /// </summary>
	  public class GpsLongitudeRefColumn<ItemType>:AppendResult{
	     public GpsLongitudeRefColumn(){
	     }
         /// <summary>
         /// Leaves IsRequired untouched, so it keeps the base type's value.
         /// </summary>
         public GpsLongitudeRefColumn(bool isFileAttribute, bool isSet, bool isNegated){
         IsFileAttribute=isFileAttribute;
         IsSet=isSet;
         IsNegated=isNegated;
         }
         /// <summary>
         /// Sets all four flags in argument order; BuildColumns uses this form.
         /// </summary>
         public GpsLongitudeRefColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated){
         IsFileAttribute=isFileAttribute;
         IsSet=isSet;
         IsRequired=isRequired;
         IsNegated=isNegated;
         }
         /// <summary>
         /// Returns an instance from the parameterless constructor, so the clone carries none of
         /// this instance's flag values.
         /// </summary>
         public override AppendResult Clone(){
         return new GpsLongitudeRefColumn<ItemType>();
         }
         public override string  Name{
         get{
         return "GPSLongitudeRef";
         }
         }
         /// <summary>
         /// Key member name. The Append methods repeat the same literal instead of reading this
         /// property, so both must change together.
         /// </summary>
         public override string  Property{
         get{
         return "_1382514936";
         }
         }
         /// <summary>
         /// Always reads as null and drops any assigned value, so a walk along Next ends at this
         /// column.
         /// </summary>
         public override AppendResult Next{
         get{
         return null;
         }
         set{ 
         }
         }
         /// <summary>
         /// Applies this column's ordering with the default direction; if that succeeded and
         /// NextLink is set, it recurses into NextLink, so each link orders after the one before
         /// it. Because last is always this, the chain followed is this column's own NextLink.
         /// Example: with A then B on an unordered list, A adds OrderBy and B adds ThenBy, so B
         /// only breaks ties left by A.
         /// </summary>
         public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool  succeeded){
         AppendResult last;
         Append<TElement>(ref Enum, out last, out succeeded);
         if(last.NextLink!=null && succeeded)last.NextLink.ApplyChain<TElement>(ref Enum, out succeeded);
         }
         /// <summary>
         /// Passes a null direction, which the next overload turns into DefaultAscending.
         /// </summary>
         public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult  last, out bool  succeeded){
         Append<TElement>(ref Enum, default(Nullable<bool>), out last, out succeeded);
         }
         /// <summary>
         /// Adds one ordering step for the member named in Property, always reporting success with
         /// this column as last. The as cast yields null unless the built lambda is exactly
         /// Func&lt;TElement, string&gt;, so TElement must be the parameter's type and the member
         /// must be a string, or Compile fails.
         /// </summary>
         public override void Append<TElement>(ref IEnumerable<TElement> Enum, Nullable<bool> ascending, out AppendResult  last, out bool  succeeded){
         succeeded=true;
         last=this;
         var isAscending=ascending.HasValue? ascending.Value : DefaultAscending;
         Expression<Func<TElement, string>> keyExpression;
         // Reuses a parameter stored by an earlier five-argument Append when present; otherwise it
         // makes a new parameter of type ItemType named d.
         var parameter=SortContext.CachedParameter??Expression.Parameter(typeof(ItemType), "d");
         Func<TElement, string> keySelector;
         // With no cached member source, the key reads the member straight off the parameter (d =>
         // d.member). With one, the key reads it off that source expression, which must be built
         // over the same parameter for Compile to succeed.
         if(SortContext.CachedMemberSource==null){
         var member=Expression.PropertyOrField(parameter, "_1382514936");
         keyExpression=Expression.Lambda(member,new ParameterExpression[]{parameter}) as Expression<Func<TElement, string>> ;
         }
         else{
         var sourceMember=Expression.PropertyOrField(SortContext.CachedMemberSource, "_1382514936");
         keyExpression=Expression.Lambda(sourceMember,new ParameterExpression[]{parameter}) as Expression<Func<TElement, string>> ;
         }
         // Compiled on every call, but only the two in-memory branches use the delegate; the
         // queryable branches pass the expression tree so a provider can translate it.
         keySelector=keyExpression.Compile();
         // A sequence from AsQueryable already implements IOrderedQueryable before any sort, so
         // the query expression's type is checked too. Only a query whose last operator was
         // OrderBy or ThenBy has exactly that type, and only then does ThenBy add a secondary key.
         // Example: list.AsQueryable() falls to OrderBy below, while list.AsQueryable().OrderBy(x
         // => x.A) gets ThenBy here.
         if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)){
         if(isAscending)Enum=(Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression);
         else Enum=(Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
         }
         else if(Enum is System.Linq.IQueryable<TElement>){
         // Any other queryable starts a new ordering, with this member as the primary key.
         if(isAscending)Enum=(Enum as System.Linq.IQueryable<TElement>).OrderBy(keyExpression);
         else Enum=(Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
         }
         else if(Enum is System.Linq.IOrderedEnumerable<TElement>){
         // An in-memory sequence that is already ordered keeps its earlier keys, and this member
         // only breaks ties.
         if(isAscending)Enum=(Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector);
         else Enum=(Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
         }
         else{
         // A plain sequence gets a fresh ordering through the compiled delegate; an empty one
         // yields an empty ordered sequence.
         if(isAscending)Enum=Enum.OrderBy(keySelector);
         else Enum=Enum.OrderByDescending(keySelector);
         }
         }
         /// <summary>
         /// For callers that supply their own parameter and member source, such as a key held on an
         /// object reached from the element. It stores ParameterExpr in SortContext.CachedParameter
         /// for later calls of the overload above, but leaves CachedMemberSource unset.
         /// memberSource must be an expression over ParameterExpr that has a member with this name.
         /// </summary>
         public override void Append<TElement>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<TElement> Enum, Nullable<bool> ascending, out AppendResult  last, out bool  succeeded){
         succeeded=true;
         last=this;
         var isAscending=ascending.HasValue? ascending.Value : DefaultAscending;
         SortContext.CachedParameter=ParameterExpr;
         // The key is always read from memberSource; passing ParameterExpr itself as memberSource
         // gives the plain d => d.member form.
         var keyExpression=(Expression.Lambda(Expression.PropertyOrField(memberSource, "_1382514936"), new ParameterExpression[]{ParameterExpr}) as Expression<Func<TElement,string>>);
         var keySelector=keyExpression.Compile();
         // Same four-way dispatch as above: ThenBy only after a real earlier ordering, the
         // expression tree for queryables, the delegate for in-memory sequences.
         if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)){
         if(isAscending)Enum=(Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression);
         else Enum=(Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
         }
         else if(Enum is System.Linq.IQueryable<TElement>){
         if(isAscending)Enum=(Enum as System.Linq.IQueryable<TElement>).OrderBy(keyExpression);
         else Enum=(Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
         }
         else if(Enum is System.Linq.IOrderedEnumerable<TElement>){
         if(isAscending)Enum=(Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector);
         else Enum=(Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
         }
         else{
         if(isAscending)Enum=Enum.OrderBy(keySelector);
         else Enum=Enum.OrderByDescending(keySelector);
         }
         }
         /// <summary>
         /// Same layout as DefaultColumnSet.BuildColumns, except that the base list holds a
         /// DefaultColumnSet seventh and no GpsLongitudeRefColumn, so this column does not list
         /// itself.
         /// </summary>
         protected override void BuildColumns(){
            var columns=new List<AppendResult>(new AppendResult[]{
            new FileIdSortStep<ItemType>(false,false,false,false),
            new CameraModelSortStep<ItemType>(true,false,false,false),
            new CameraManufacturerColumn<ItemType>(true,false,false,false),
            new GpsAltitudeColumn<ItemType>(true,false,false,false),
            new AttributesColumn<ItemType>(true,false,false,false),
            new ExposureBiasColumn<ItemType>(true,false,false,false),
            new DefaultColumnSet<ItemType>(true,false,false,false),
            new FocalLengthColumn<ItemType>(true,false,false,false),
            new GpsTimeStampColumn<ItemType>(true,false,false,false)
            });
            // Same three groups, each gated on FileSystemSyncView.IsInitialized, giving 33 entries
            // when it stays true.
            if(UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized){

            columns.AddRange(new AppendResult[]{
            new EditMenuItem<ItemType>(true,false,false,false),
            new LensColumn<ItemType>(true,false,false,false),
            new ExposureColumn<ItemType>(true,false,false,false),
            new ApertureColumn<ItemType>(true,true,false,false),
            new IsoColumn<ItemType>(true,false,false,false),
            new ExportMenuItem<ItemType>(true,false,false,false),
            new PrintMenuItem<ItemType>(true,true,false,false),
            new CloseMenuItem<ItemType>(true,true,false,false)
            });
            }
            if(UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized){

            columns.AddRange(new AppendResult[]{
            new DateTakenColumn<ItemType>(false,false,false,true),
            new FileSizeColumn<ItemType>(false,false,false,true),
            new BookmarkItem<ItemType>(true,false,false,true),
            new ExtendedNameColumn<ItemType>(true,true,true,false),
            new ExtendedDateColumn<ItemType>(true,false,false,false),
            new ExtendedSizeColumn<ItemType>(true,true,false,true),
            new ExtendedTypeColumn<ItemType>(false,false,true,false),
            new ArtistColumn<ItemType>(false,false,true,false),
            new CopyrightColumn<ItemType>(false,false,false,false),
            new CompactLayout<ItemType>(true,true,true,false),
            new PreviewColumn<ItemType>(true,true,true,false),
            new ChecksumColumn<ItemType>(true,true,false,false),
            new ColumnItem<ItemType>(true,true,false,false),
            new LabelColumn<ItemType>(true,true,false,false),
            new ArchiveColumn<ItemType>(true,true,false,true)
            });
            }
            if(UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized){

            columns.AddRange(new AppendResult[]{
            new CopyableViewColumn<ItemType>(false,false,false)
            });
            }
            // Same handling: reset every gathered column and append the first GroupMarker from
            // ColumnSource, if one exists.
            if(!DisableDefaultSort){
               foreach(var column in columns){
               var current=column;
               current.DisableDefaultSort=false;
               }
               if(ColumnSource!=null){
               foreach(AppendResult sourceColumn in ColumnSource.Columns){
               var candidate=sourceColumn;
               if(candidate is GroupMarker){
               columns.Add(candidate);
               break;
               }
               }
               }
            }
            Items=columns.ToArray();
         }
      }
	  /// <summary>
	  /// Same sorting behaviour as GpsLongitudeRefColumn, keyed by a different member.
	  /// </summary>
	  public class FocalLengthColumn<ItemType>:AppendResult{
	     public FocalLengthColumn(){
	     }
         /// <summary>
         /// Leaves IsRequired at the base value.
         /// </summary>
         public FocalLengthColumn(bool isFileAttribute, bool isSet, bool isNegated){
         IsFileAttribute=isFileAttribute;
         IsSet=isSet;
         IsNegated=isNegated;
         }
         public FocalLengthColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated){
         IsFileAttribute=isFileAttribute;
         IsSet=isSet;
         IsRequired=isRequired;
         IsNegated=isNegated;
         }
         /// <summary>
         /// The clone starts with base flag values; none are copied.
         /// </summary>
         public override AppendResult Clone(){
         return new FocalLengthColumn<ItemType>();
         }
         /// <summary>
         /// The display name is GPSLongitude, not text matching the class name, so lookups by Name
         /// must use this string.
         /// </summary>
         public override string  Name{
         get{
         return "GPSLongitude";
         }
         }
         /// <summary>
         /// The Append methods repeat this literal, so any rename must change all three places.
         /// </summary>
         public override string  Property{
         get{
         return "_1473782113";
         }
         }
         /// <summary>
         /// Null successor; assignments are dropped.
         /// </summary>
         public override AppendResult Next{
         get{
         return null;
         }
         set{ 
         }
         }
         /// <summary>
         /// Sorts by this column, then follows NextLink while each step succeeds.
         /// </summary>
         public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool  succeeded){
         AppendResult last;
         Append<TElement>(ref Enum, out last, out succeeded);
         if(last.NextLink!=null && succeeded)last.NextLink.ApplyChain<TElement>(ref Enum, out succeeded);
         }
         public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult  last, out bool  succeeded){
         Append<TElement>(ref Enum, default(Nullable<bool>), out last, out succeeded);
         }
         /// <summary>
         /// Same key building as in GpsLongitudeRefColumn: the cached or a new ItemType parameter,
         /// with the member read from it or from SortContext.CachedMemberSource.
         /// </summary>
         public override void Append<TElement>(ref IEnumerable<TElement> Enum, Nullable<bool> ascending, out AppendResult  last, out bool  succeeded){
         succeeded=true;
         last=this;
         var isAscending=ascending.HasValue? ascending.Value : DefaultAscending;
         Expression<Func<TElement, string>> keyExpression;
         var parameter=SortContext.CachedParameter??Expression.Parameter(typeof(ItemType), "d");
         Func<TElement, string> keySelector;
         if(SortContext.CachedMemberSource==null){
         var member=Expression.PropertyOrField(parameter, "_1473782113");
         keyExpression=Expression.Lambda(member,new ParameterExpression[]{parameter}) as Expression<Func<TElement, string>> ;
         }
         else{
         var sourceMember=Expression.PropertyOrField(SortContext.CachedMemberSource, "_1473782113");
         keyExpression=Expression.Lambda(sourceMember,new ParameterExpression[]{parameter}) as Expression<Func<TElement, string>> ;
         }
         keySelector=keyExpression.Compile();
         // ThenBy is used only when the expression type shows an earlier OrderBy; a fresh
         // queryable falls through to OrderBy.
         if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)){
         if(isAscending)Enum=(Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression);
         else Enum=(Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
         }
         else if(Enum is System.Linq.IQueryable<TElement>){
         if(isAscending)Enum=(Enum as System.Linq.IQueryable<TElement>).OrderBy(keyExpression);
         else Enum=(Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
         }
         else if(Enum is System.Linq.IOrderedEnumerable<TElement>){
         // An already ordered in-memory sequence keeps its earlier keys.
         if(isAscending)Enum=(Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector);
         else Enum=(Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
         }
         else{
         if(isAscending)Enum=Enum.OrderBy(keySelector);
         else Enum=Enum.OrderByDescending(keySelector);
         }
         }
         /// <summary>
         /// Overwrites SortContext.CachedParameter, so call order matters: after this, the
         /// four-argument Append of any column reading that context builds its lambda over
         /// ParameterExpr.
         /// </summary>
         public override void Append<TElement>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<TElement> Enum, Nullable<bool> ascending, out AppendResult  last, out bool  succeeded){
         succeeded=true;
         last=this;
         var isAscending=ascending.HasValue? ascending.Value : DefaultAscending;
         SortContext.CachedParameter=ParameterExpr;
         var keyExpression=(Expression.Lambda(Expression.PropertyOrField(memberSource, "_1473782113"), new ParameterExpression[]{ParameterExpr}) as Expression<Func<TElement,string>>);
         var keySelector=keyExpression.Compile();
         if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)){
         if(isAscending)Enum=(Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression);
         else Enum=(Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
         }
         else if(Enum is System.Linq.IQueryable<TElement>){
         if(isAscending)Enum=(Enum as System.Linq.IQueryable<TElement>).OrderBy(keyExpression);
         else Enum=(Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
         }
         else if(Enum is System.Linq.IOrderedEnumerable<TElement>){
         if(isAscending)Enum=(Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector);
         else Enum=(Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
         }
         else{
         if(isAscending)Enum=Enum.OrderBy(keySelector);
         else Enum=Enum.OrderByDescending(keySelector);
         }
         }
         /// <summary>
         /// Like the other overrides, with DefaultColumnSet seventh and GpsLongitudeRefColumn
         /// eighth in the base list, in place of this column.
         /// </summary>
         protected override void BuildColumns(){
            var columns=new List<AppendResult>(new AppendResult[]{
            new FileIdSortStep<ItemType>(false,false,false,false),
            new CameraModelSortStep<ItemType>(true,false,false,false),
            new CameraManufacturerColumn<ItemType>(true,false,false,false),
            new GpsAltitudeColumn<ItemType>(true,false,false,false),
            new AttributesColumn<ItemType>(true,false,false,false),
            new ExposureBiasColumn<ItemType>(true,false,false,false),
            new DefaultColumnSet<ItemType>(true,false,false,false),
            new GpsLongitudeRefColumn<ItemType>(true,false,false,false),
            new GpsTimeStampColumn<ItemType>(true,false,false,false)
            });
            if(UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized){

            columns.AddRange(new AppendResult[]{
            new EditMenuItem<ItemType>(true,false,false,false),
            new LensColumn<ItemType>(true,false,false,false),
            new ExposureColumn<ItemType>(true,false,false,false),
            new ApertureColumn<ItemType>(true,true,false,false),
            new IsoColumn<ItemType>(true,false,false,false),
            new ExportMenuItem<ItemType>(true,false,false,false),
            new PrintMenuItem<ItemType>(true,true,false,false),
            new CloseMenuItem<ItemType>(true,true,false,false)
            });
            }
            if(UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized){

            columns.AddRange(new AppendResult[]{
            new DateTakenColumn<ItemType>(false,false,false,true),
            new FileSizeColumn<ItemType>(false,false,false,true),
            new BookmarkItem<ItemType>(true,false,false,true),
            new ExtendedNameColumn<ItemType>(true,true,true,false),
            new ExtendedDateColumn<ItemType>(true,false,false,false),
            new ExtendedSizeColumn<ItemType>(true,true,false,true),
            new ExtendedTypeColumn<ItemType>(false,false,true,false),
            new ArtistColumn<ItemType>(false,false,true,false),
            new CopyrightColumn<ItemType>(false,false,false,false),
            new CompactLayout<ItemType>(true,true,true,false),
            new PreviewColumn<ItemType>(true,true,true,false),
            new ChecksumColumn<ItemType>(true,true,false,false),
            new ColumnItem<ItemType>(true,true,false,false),
            new LabelColumn<ItemType>(true,true,false,false),
            new ArchiveColumn<ItemType>(true,true,false,true)
            });
            }
            if(UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized){

            columns.AddRange(new AppendResult[]{
            new CopyableViewColumn<ItemType>(false,false,false)
            });
            }
            // Columns are reset and a group marker is sought only when this column's
            // DisableDefaultSort is false.
            if(!DisableDefaultSort){
               foreach(var column in columns){
               var current=column;
               current.DisableDefaultSort=false;
               }
               if(ColumnSource!=null){
               foreach(AppendResult sourceColumn in ColumnSource.Columns){
               var candidate=sourceColumn;
               if(candidate is GroupMarker){
               columns.Add(candidate);
               break;
               }
               }
               }
            }
            // Replaces Items with the newly built array.
            Items=columns.ToArray();
         }
      }
	  public partial class GpsTimeStampColumn<ItemType>:AppendResult{
	     /// <summary>
	     /// Sort column shown as GPSTimeStamp, with the same flag constructors, Clone, Next and
	     /// ordering logic as the columns above. This parameterless form, also used by Clone,
	     /// leaves every flag at the base value.
	     /// </summary>
	     public GpsTimeStampColumn(){
	     }
         public GpsTimeStampColumn(bool isFileAttribute, bool isSet, bool isNegated){
         IsFileAttribute=isFileAttribute;
         IsSet=isSet;
         IsNegated=isNegated;
         }
         public GpsTimeStampColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated){
         IsFileAttribute=isFileAttribute;
         IsSet=isSet;
         IsRequired=isRequired;
         IsNegated=isNegated;
         }
         /// <summary>
         /// Returns a new instance without this one's flags.
         /// </summary>
         public override AppendResult Clone(){
         return new GpsTimeStampColumn<ItemType>();
         }
         public override string  Name{
         get{
         return "GPSTimeStamp";
         }
         }
         /// <summary>
         /// Key member name; the Append method repeats this literal.
         /// </summary>
         public override string  Property{
         get{
         return "_1764067788";
         }
         }
         public override AppendResult Next{
         get{
         return null;
         }
         set{ 
         }
         }
         /// <summary>
         /// ApplyChain always uses the default direction; a caller wanting a set direction calls
         /// the Append that takes a nullable direction.
         /// </summary>
         public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool  succeeded){
         AppendResult last;
         Append<TElement>(ref Enum, out last, out succeeded);
         if(last.NextLink!=null && succeeded)last.NextLink.ApplyChain<TElement>(ref Enum, out succeeded);
         }
         public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult  last, out bool  succeeded){
         Append<TElement>(ref Enum, default(Nullable<bool>), out last, out succeeded);
         }
         /// <summary>
         /// Worked case: with ascending null and DefaultAscending true on an unordered list, this
         /// adds OrderBy on the member; passing false adds OrderByDescending whatever
         /// DefaultAscending is.
         /// </summary>
         public override void Append<TElement>(ref IEnumerable<TElement> Enum, Nullable<bool> ascending, out AppendResult  last, out bool  succeeded){
         succeeded=true;
         last=this;
         var isAscending=ascending.HasValue? ascending.Value : DefaultAscending;
         Expression<Func<TElement, string>> keyExpression;
         // A parameter stored by an earlier five-argument Append is reused, keeping it consistent
         // with any cached member source.
         var parameter=SortContext.CachedParameter??Expression.Parameter(typeof(ItemType), "d");
         Func<TElement, string> keySelector;
         if(SortContext.CachedMemberSource==null){
         var member=Expression.PropertyOrField(parameter, "_1764067788");
         keyExpression=Expression.Lambda(member,new ParameterExpression[]{parameter}) as Expression<Func<TElement, string>> ;
         }
         else{
         var sourceMember=Expression.PropertyOrField(SortContext.CachedMemberSource, "_1764067788");
         keyExpression=Expression.Lambda(sourceMember,new ParameterExpression[]{parameter}) as Expression<Func<TElement, string>> ;
         }
         keySelector=keyExpression.Compile();
         // ThenBy applies only when the query expression's type proves an earlier ordering.
         if(Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)){
         if(isAscending)Enum=(Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression);
         else Enum=(Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
         }
         else if(Enum is System.Linq.IQueryable<TElement>){
         if(isAscending)Enum=(Enum as System.Linq.IQueryable<TElement>).OrderBy(keyExpression);
         else Enum=(Enum as System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
         }
         else if(Enum is System.Linq.IOrderedEnumerable<TElement>){
         if(isAscending)Enum=(Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector);
         else Enum=(Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
         }
         else{
         // Without an earlier ordering, this member becomes the primary key.
         if(isAscending)Enum=Enum.OrderBy(keySelector);
         else Enum=Enum.OrderByDescending(keySelector);
         }
         }
      }
   }
}
