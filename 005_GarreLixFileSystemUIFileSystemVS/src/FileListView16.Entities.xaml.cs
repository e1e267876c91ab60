/*
 * Builds LINQ sort-and-filter pipelines for a paged file list, and they work the same way over
 * in-memory sequences and IQueryable sources. The two query classes start from Source and set a
 * first ordering. They then chain further sort keys through Sorter objects taken from QueryContext
 * and column nodes, AND a predicate from BuildPredicate with any FilterExpression, and apply it
 * with Where. The two AppendResult subclasses are such sort keys: each builds a string key
 * selector on its Property member and picks OrderBy or ThenBy by whether the sequence is already
 * ordered, so successive calls become primary, secondary and later keys. A step that reports
 * succeeded false makes Enumerate return null, and SortContext.CachedParameter lets one Append
 * call hand its lambda parameter to later ones.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
//  Linq Entity FileListView16
/// <summary>
/// UI Entities for Linq Service for DB: FileSystemVShellDataContext, Data Namespace: GarreLix.FileSystem.Data.FileSystemVShellDB
/// </summary>
public partial class FileListView16 : DependencyObject,IPagedDocument {

		#region Accessed Date Query
		public partial class AccessedDateQuery<ItemType>:FileQueryBase<ItemType> where ItemType:IFileEntry{
			/// <summary>
			/// Orders Source by last access time, then by the sort node's chain, then by each
			/// filtered column not already sorted, and filters the result last; a null return means
			/// a sorter or BuildPredicate reported failure.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry,out bool succeeded) {
				succeeded=true;
				IEnumerable<ItemType> Enum;
				if(QueryContext.IsAscending){
					// The Queryable path keeps the key as an expression tree so a query provider
					// can translate it; the Enumerable path runs the lambda on each item in
					// memory.
					if(Source is IQueryable<ItemType>)
						Enum=((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d=>((IFileEntry)(d as FileRecord29)).LastAccessTime);
					else Enum=Source.OrderBy(d=>((IFileEntry)(d as FileRecord29)).LastAccessTime);
				} else {
					if(Source is IQueryable<ItemType>)
						Enum=((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d=>((IFileEntry)(d as FileRecord29)).LastAccessTime);
					else Enum=Source.OrderByDescending(d=>((IFileEntry)(d as FileRecord29)).LastAccessTime);
				}
				// The sort node's sorter works on the already ordered sequence and may replace
				// Enum; on failure the query stops with null.
				if(QueryContext.SortNode!=null){
					QueryContext.SortNode.Sorter.ApplyOrdering<ItemType>(ref Enum,out succeeded);
					if(!succeeded) return null;
				}
				#region ?
				// Columns named in NameFilter get a sort key unless they are ignored, their column
				// source is ignored, or a node of the same name is already in SortedNodes; for
				// example, with two filter names of which one is already sorted, only one key is
				// appended.
				if(NameFilter!=null&&NameFilter.Length>0){
					IEnumerable<FileNode> selectedNodes=from d in QueryContext.Columns where NameFilter.Contains(d.Name) select d;
					FileNode[] sortedNodes=QueryContext.SortedNodes;
					foreach(FileNode i in selectedNodes){
						if(i.IsIgnored||(i.ColumnSource!=null&&i.ColumnSource.IsIgnored))continue;
						bool found=false;
						foreach(FileNode j in sortedNodes) {
							if(j.Name==i.Name){
								found=true;
								break;
							}
						}
						if(found)continue;
						// appended is not read afterwards; only succeeded decides whether to
						// continue.
						AppendResult appended;
						i.Sorter.Append<ItemType>(ref Enum,QueryContext.IsAscending,out appended,out succeeded);
						if(!succeeded) return null;
					}
				}
				#endregion
				Expression<Func<ItemType,bool>> predicateExpr=null;
				Func<ItemType,bool> predicateFunc=null;
				ParameterExpression param;
				// The predicate must share FilterExpression's ParameterExpression, because AndAlso
				// below joins both bodies under one lambda; a body on a different parameter would
				// leave it unbound when compiled or translated.
				if(FilterExpression!=null) param=FilterExpression.Parameters[0];
				else {
					// Without a filter the parameter is created once and kept in the parameter
					// field for later calls.
					if(parameter==null) parameter=Expression.Parameter(typeof(ItemType),"d");
					param=parameter;
				}
				// predicateExpr may come back null when there is nothing to add; the branches
				// below then use FilterExpression alone or skip Where.
				BuildPredicate(entry,NameFilter,param,out predicateExpr,out predicateFunc,out succeeded);
				if(!succeeded) return null;
				if(FilterExpression!=null){
					if(predicateExpr==null){
						predicateExpr=FilterExpression;
						predicateFunc=FilterPredicate;
					} else {
						var body=Expression.AndAlso(predicateExpr.Body,FilterExpression.Body);
						predicateExpr=Expression.Lambda<Func<ItemType,bool>>(body,param);
						// The delegate is copied to a local first; a lambda calling predicateFunc
						// directly would see the reassigned variable and call itself without end.
						var firstFunc=predicateFunc;
						predicateFunc=d=>firstFunc(d)&&FilterPredicate(d);
					}
				}
				// Which form is used depends on the runtime type of Enum after sorting: an
				// IQueryable gets the expression tree, anything else the delegate.
				if(predicateExpr!=null){
					if(Enum is IQueryable<ItemType>)
						Enum=((IQueryable<ItemType>)Enum).AsQueryable().Where(predicateExpr);
					else Enum=Enum.Where(predicateFunc);
				}
				return Enum;
			}
		}
		#endregion

		#region Column List
		/// <summary>
		/// Query over a fixed set of column nodes: orders by the context sorter and its NextSort,
		/// then by each selected node in array order, and filters on the nodes' names.
		/// </summary>
		public class ColumnListSource<ItemType>:FileQueryBase<ItemType> where ItemType:IFileEntry {
			public override string FilterLabel {
				get {
					return "_312054355";
				}
			}
			/// <summary>
			/// Null or empty means no extra sort keys and an empty name list for the predicate.
			/// </summary>
			protected FileNode[] SelectedNames=null;
			public ColumnListSource(FileNode[] selectedNames) {
				SelectedNames=selectedNames;
			}
			/// <summary>
			/// The clone keeps the same SelectedNames array and the same ParameterExpr, so both
			/// instances see the same node objects.
			/// </summary>
			public override IQueryCopy Clone() {
				var copy = new ColumnListSource<ItemType>(SelectedNames);
				copy.ParameterExpr=ParameterExpr;
				return copy;
			
			}

			public override IEnumerable<ItemType> Enumerate(IFileEntry entry,out bool succeeded) {
				succeeded=true;
				IEnumerable<ItemType> Enum;
				// Both branches apply an identity Select; the wrapped result is not seen as
				// ordered, so the first Append below starts a fresh OrderBy instead of a ThenBy on
				// any ordering Source already had.
				if(QueryContext.IsAscending){
					if(Source is IQueryable<ItemType>) Enum=
						((IQueryable<ItemType>)Source).AsQueryable().Select(d=>d);
					else Enum=Source.Select(d=>d);
				} else {
					if(Source is IQueryable<ItemType>) Enum=
						((IQueryable<ItemType>)Source).AsQueryable().Select(d=>d);
					else Enum=Source.Select(d=>d);
				}
				AppendResult appended;
				// The context sorter becomes the primary key, with IsAscending passed as its
				// direction.
				QueryContext.Sorter.Append<ItemType>(ref Enum,QueryContext.IsAscending,out appended,out succeeded);
				if(!succeeded) return null;
				// A NextSort on the returned result adds its own ordering after the primary key.
				if(appended!=null && appended.NextSort!=null){
					appended.NextSort.ApplyOrdering<ItemType>(ref Enum,out succeeded);
					if(!succeeded) return null;
				}
				#region ?
				// Each selected node adds a further key in array order; the earlier appended value
				// is overwritten here and not used again.
				if(SelectedNames!=null&&SelectedNames.Length>0){
					foreach(FileNode i in SelectedNames) {
						i.Sorter.Append<ItemType>(ref Enum,QueryContext.IsAscending,out appended,out succeeded);
						if(!succeeded) return null;
					}
				}
				#endregion
				Expression<Func<ItemType,bool>> predicateExpr=null;
				Func<ItemType,bool> predicateFunc=null;
				ParameterExpression param;
				if(FilterExpression!=null) param=FilterExpression.Parameters[0];
				else {
					if(parameter==null) parameter=Expression.Parameter(typeof(ItemType),"d");
					param=parameter;
				}
				// Names follow SelectedNames order; a null array gives BuildPredicate an empty
				// array rather than null.
				var names=new List<string>();
				if(SelectedNames!=null)
					foreach(var i in SelectedNames) names.Add(i.Name);
				BuildPredicate(entry,names.ToArray(),param,out predicateExpr,out predicateFunc,out succeeded);
				if(!succeeded) return null;
				// The built predicate is combined with FilterExpression as in AccessedDateQuery,
				// on one shared parameter, with the delegate kept in step.
				if(FilterExpression!=null){
					if(predicateExpr==null){
						predicateExpr=FilterExpression;
						predicateFunc=FilterPredicate;
					} else {
						var body=Expression.AndAlso(predicateExpr.Body,FilterExpression.Body);
						predicateExpr=Expression.Lambda<Func<ItemType,bool>>(body,param);
						var firstFunc=predicateFunc;
						predicateFunc=d=>firstFunc(d)&&FilterPredicate(d);
					}
				}
				if(predicateExpr!=null){
					if(Enum is IQueryable<ItemType>)
						Enum=((IQueryable<ItemType>)Enum).AsQueryable().Where(predicateExpr);
					else Enum=Enum.Where(predicateFunc);
				}
				return Enum;
			}
		}
		#endregion

		#region File ID
		/// <summary>
		/// Sort key on the member named by Property, listed as FileID; BuildSortChain fills Items
		/// with the candidate entries.
		/// </summary>
		public class CoreShellItem<ItemType>:AppendResult {
			public CoreShellItem() {
			}
			public CoreShellItem(bool isFileAttribute,bool isSet,bool isNegated) {
				IsFileAttribute=isFileAttribute;
				IsSet=isSet;
				IsNegated=isNegated;
			}
			public CoreShellItem(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated) {
				IsFileAttribute=isFileAttribute;
				IsSet=isSet;
				IsRequired=isRequired;
				IsNegated=isNegated;
			}
			public override AppendResult CreateNew() {
				return new CoreShellItem<ItemType>();
			}

			public override string Name {
				get {
					return "FileID";
				}
			}
			public override string Property {
				get {
					return "__390303800";
				}
			}
			/// <summary>
			/// Always null; assignments are ignored.
			/// </summary>
			public override AppendResult Next {
				get {
					return null;
				}set{

				}
			}
			#region Sort Implementations
			/// <typeparam name="TEntity">Method Entity Type of  FileSystemVShell</typeparam>
			public override void ApplyOrdering<TEntity>(ref IEnumerable<TEntity> Enum,out bool succeeded) {
				// Adds this key in its default direction, then follows NextSort; since Append
				// returns this as result, the chain continues from this instance's NextSort.
				AppendResult appended;
				this.Append<TEntity>(ref Enum,out appended,out succeeded);
				if(appended.NextSort!=null&&succeeded) appended.NextSort.ApplyOrdering<TEntity>(ref Enum,out succeeded);
			}

			/// <typeparam name="TEntity">Method Entity Type of  FileSystemVShell</typeparam>
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum,out AppendResult result,out bool succeeded) {
				// A null direction makes the key fall back to DefaultAscending.
				Append<TEntity>(ref Enum,null,out result,out succeeded);
			}
			/// <typeparam name="TEntity">Method Entity Type of  FileSystemVShell</typeparam>
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum,bool? ascending,out AppendResult result,out bool succeeded) {
				succeeded=true;
				result=this;
				var isAscending=ascending.HasValue?ascending.Value:DefaultAscending;
				// A parameter stored by the memberSource overload is reused so this key reads from
				// the same lambda parameter as earlier keys; otherwise a new one is made.
				var param=SortContext.CachedParameter==null?
					Expression.Parameter(typeof(ItemType),"d"):
					SortContext.CachedParameter;
				// With a cached member source the property is read from that expression instead of
				// from the parameter directly.
				var keySelector=Expression.Lambda(SortContext.CachedMemberSource==null?
					Expression.PropertyOrField(param,"__390303800"):
					Expression.PropertyOrField(SortContext.CachedMemberSource,"__390303800"),
					param) as Expression<Func<TEntity,string>>;
				// The compiled delegate is used only on the two in-memory branches.
				var keyFunc=keySelector.Compile();
				// IQueryable types can implement IOrderedQueryable while unsorted, so the
				// interface alone can't tell; ThenBy is chosen only when the expression's static
				// type is IOrderedQueryable, meaning the last operator was an ordering. Example:
				// after Select(d=>d) the type is IQueryable, so this key becomes the primary
				// OrderBy.
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>)){
					if(isAscending)Enum=((IOrderedQueryable<TEntity>)Enum).ThenBy(keySelector);
					else Enum=((IOrderedQueryable<TEntity>)Enum).ThenByDescending(keySelector);
				}
				else if(Enum is IQueryable<TEntity>){
					if(isAscending)Enum=((IQueryable<TEntity>)Enum).OrderBy(keySelector);
					else Enum=((IQueryable<TEntity>)Enum).OrderByDescending(keySelector);
				}
				else if(Enum is IOrderedEnumerable<TEntity>){
					// An ordered in-memory sequence gets this key as a tie-breaker; after OrderBy
					// on access time, equal times are ordered by this key.
					if(isAscending)Enum=((IOrderedEnumerable<TEntity>)Enum).ThenBy(keyFunc);
					else Enum=((IOrderedEnumerable<TEntity>)Enum).ThenByDescending(keyFunc);
				}
				else{
					// Unordered in-memory input: this key becomes the primary ordering.
					if(isAscending)Enum=Enum.OrderBy(keyFunc);
					else Enum=Enum.OrderByDescending(keyFunc);
				}
			}
			/// <typeparam name="TEntity">Method Entity Type of  FileSystemVShell</typeparam>
			public override void Append<TEntity>(ParameterExpression parameterExpression,Expression memberSource,ref IEnumerable<TEntity> Enum,bool? ascending,
				out AppendResult result,out bool succeeded) {
				succeeded=true;
				result=this;
				var isAscending=ascending.HasValue?ascending.Value:DefaultAscending;
				// Later Append calls without a parameter build on this one; CachedMemberSource is
				// not set here.
				SortContext.CachedParameter=parameterExpression;
				// The key always reads from memberSource here, with no fallback to the parameter.
				var keySelector=Expression.Lambda(
					Expression.PropertyOrField(memberSource,"__390303800"),
					parameterExpression) as Expression<Func<TEntity,string>>;
				var keyFunc=keySelector.Compile();
				// Same choice between ThenBy and OrderBy as in the overload above.
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>)){
					if(isAscending)Enum=((IOrderedQueryable<TEntity>)Enum).ThenBy(keySelector);
					else Enum=((IOrderedQueryable<TEntity>)Enum).ThenByDescending(keySelector);
				}
				else if(Enum is IQueryable<TEntity>){
					if(isAscending)Enum=((IQueryable<TEntity>)Enum).OrderBy(keySelector);
					else Enum=((IQueryable<TEntity>)Enum).OrderByDescending(keySelector);
				}
				else if(Enum is IOrderedEnumerable<TEntity>){
					if(isAscending)Enum=((IOrderedEnumerable<TEntity>)Enum).ThenBy(keyFunc);
					else Enum=((IOrderedEnumerable<TEntity>)Enum).ThenByDescending(keyFunc);
				}
				else{
					if(isAscending)Enum=Enum.OrderBy(keyFunc);
					else Enum=Enum.OrderByDescending(keyFunc);
				}
			}
			#endregion
			#region Items
			/// <summary>
			/// Items gets eight fixed entries, sixteen more when FileSystemSyncView is initialized,
			/// and at most one group marker at the end.
			/// </summary>
			protected override void BuildSortChain() {
				// List order is the order of Items; each entry gets its flags through its
				// constructor.
				var list=new List<AppendResult>(
					new AppendResult[] { 
				new FileIdAscOptions<ItemType>(true,false,false,true),
				new FileIdOptions1<ItemType>(true,false,false,true),
				new CloseFileItem<ItemType>(true,false,false,true),
				new FileIdOptions3<ItemType>(true,true,false,true),
				new CopyItem<ItemType>(true,false,false,false),
				new ColumnSetBuilder<ItemType>(true,false,false,false),
				new FileIdOptions6<ItemType>(true,false,false,false),
				new BooleanColumn<ItemType>(true,false,false,false)
				}
				);

				if(FileSystemSyncView.IsInitialized){
					list.AddRange(new AppendResult[] { 
				new ExportItem<ItemType>(false,false,false,true),
				new FileIdOptions10<ItemType>(false,false,false,true),
				new ComputedColumn<ItemType>(true,false,false,true),
				new DecryptItem<ItemType>(true,true,true,false),
				new CompactShellItemGroup<ItemType>(true,false,false,false),
				new FileIdOptions14<ItemType>(true,true,false,true),
				    new EmptyShellItemGroup<ItemType>(false,false,true,false),
				new FileIdOptions16<ItemType>(false,false,true,false),
				new ArchiveShellItem<ItemType>(false,false,false,false),
				new FileIdOptions18<ItemType>(true,true,true,false),
				new AboutItem<ItemType>(true,true,true,false),
				new FileIdOptions20<ItemType>(true,true,false,false),
				new ExtendedTableLayout<ItemType>(true,true,false,false),
				new CompactTableLayout<ItemType>(true,true,false,false),
				new DesktopShellItem<ItemType>(true,true,false,true)
				    });
				}

				// Tested again on its own, so this entry is added under the same condition, after
				// the fifteen above.
				if(FileSystemSyncView.IsInitialized){
					list.AddRange(new AppendResult[] { 
					new CloneableFieldSpec<ItemType>(false,false,false)
				});
				} 
				// When default sorting is allowed, each entry's own DisableDefaultSort is cleared;
				// AppendResult is a class, so setting it through x changes the object in the list.
				if(!DisableDefaultSort){
					foreach(AppendResult d in list) {
						var x=d;
						x.DisableDefaultSort=false;
					}
					// Only the first GroupMarker in ColumnSource.Columns is added; none is added
					// if ColumnSource is null or holds no marker.
					if(ColumnSource!=null){
						foreach(AppendResult i in ColumnSource.Columns) {
							if(i is GroupMarker){
								list.Add(i);
								break;
							}
						}
					}
				}
				Items=list.ToArray();
			}
			#endregion
		}
		#endregion

		#region Message Uri
		public partial class MessageUriSorter<ItemType>:AppendResult {
			public MessageUriSorter() {
			}
			public MessageUriSorter(bool isFileAttribute,bool isSet,bool isNegated) {
				IsFileAttribute=isFileAttribute;
				IsSet=isSet;
				IsNegated=isNegated;
			}
			public MessageUriSorter(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated) {
				IsFileAttribute=isFileAttribute;
				IsSet=isSet;
				IsRequired=isRequired;
				IsNegated=isNegated;
			}
			public override AppendResult CreateNew() {
				return new MessageUriSorter<ItemType>();
			}

			/// <summary>
			/// Same sort-key logic as CoreShellItem, keyed on this class's Property member and
			/// listed as MessageUri, without a BuildSortChain of its own.
			/// </summary>
			public override string Name {
				get {
					return "MessageUri";
				}
			}
			public override string Property {
				get {
					return "__1123658831";
				}
			}
			/// <summary>
			/// Always null; assignments are ignored.
			/// </summary>
			public override AppendResult Next {
				get {
					return null;
				}set{

				}
			}
			#region Sort Implementations
			/// <typeparam name="TEntity">Method Entity Type of  FileSystemVShell</typeparam>
			public override void ApplyOrdering<TEntity>(ref IEnumerable<TEntity> Enum,out bool succeeded) {
				AppendResult appended;
				this.Append<TEntity>(ref Enum,out appended,out succeeded);
				// NextSort is followed only when this key was added successfully.
				if(appended.NextSort!=null&&succeeded) appended.NextSort.ApplyOrdering<TEntity>(ref Enum,out succeeded);
			}

			/// <typeparam name="TEntity">Method Entity Type of  FileSystemVShell</typeparam>
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum,out AppendResult result,out bool succeeded) {
				Append<TEntity>(ref Enum,null,out result,out succeeded);
			}
			/// <typeparam name="TEntity">Method Entity Type of  FileSystemVShell</typeparam>
			public override void Append<TEntity>(ref IEnumerable<TEntity> Enum,bool? ascending,out AppendResult result,out bool succeeded) {
				succeeded=true;
				result=this;
				var isAscending=ascending.HasValue?ascending.Value:DefaultAscending;
				// Reuses the cached parameter when present, as in CoreShellItem.
				var param=SortContext.CachedParameter==null?
					Expression.Parameter(typeof(ItemType),"d"):
					SortContext.CachedParameter;
				var keySelector=Expression.Lambda(SortContext.CachedMemberSource==null?
					Expression.PropertyOrField(param,"__1123658831"):
					Expression.PropertyOrField(SortContext.CachedMemberSource,"__1123658831"),
					param) as Expression<Func<TEntity,string>>;
				var keyFunc=keySelector.Compile();
				// ThenBy only on a sequence whose expression type shows an existing ordering;
				// otherwise OrderBy starts a new one.
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>)){
					if(isAscending)Enum=((IOrderedQueryable<TEntity>)Enum).ThenBy(keySelector);
					else Enum=((IOrderedQueryable<TEntity>)Enum).ThenByDescending(keySelector);
				}
				else if(Enum is IQueryable<TEntity>){
					if(isAscending)Enum=((IQueryable<TEntity>)Enum).OrderBy(keySelector);
					else Enum=((IQueryable<TEntity>)Enum).OrderByDescending(keySelector);
				}
				else if(Enum is IOrderedEnumerable<TEntity>){
					if(isAscending)Enum=((IOrderedEnumerable<TEntity>)Enum).ThenBy(keyFunc);
					else Enum=((IOrderedEnumerable<TEntity>)Enum).ThenByDescending(keyFunc);
				}
				else{
					if(isAscending)Enum=Enum.OrderBy(keyFunc);
					else Enum=Enum.OrderByDescending(keyFunc);
				}
			}
			/// <typeparam name="TEntity">Method Entity Type of  FileSystemVShell</typeparam>
			public override void Append<TEntity>(ParameterExpression parameterExpression,Expression memberSource,ref IEnumerable<TEntity> Enum,bool? ascending,
				out AppendResult result,out bool succeeded) {
				succeeded=true;
				result=this;
				var isAscending=ascending.HasValue?ascending.Value:DefaultAscending;
				// Cached here for later Append calls that read SortContext.CachedParameter.
				SortContext.CachedParameter=parameterExpression;
				var keySelector=Expression.Lambda(
					Expression.PropertyOrField(memberSource,"__1123658831"),
					parameterExpression) as Expression<Func<TEntity,string>>;
				var keyFunc=keySelector.Compile();
				if(Enum is IOrderedQueryable<TEntity> && (Enum as IQueryable<TEntity>).Expression.Type == typeof(IOrderedQueryable<TEntity>)){
					if(isAscending)Enum=((IOrderedQueryable<TEntity>)Enum).ThenBy(keySelector);
					else Enum=((IOrderedQueryable<TEntity>)Enum).ThenByDescending(keySelector);
				}
				else if(Enum is IQueryable<TEntity>){
					if(isAscending)Enum=((IQueryable<TEntity>)Enum).OrderBy(keySelector);
					else Enum=((IQueryable<TEntity>)Enum).OrderByDescending(keySelector);
				}
				else if(Enum is IOrderedEnumerable<TEntity>){
					if(isAscending)Enum=((IOrderedEnumerable<TEntity>)Enum).ThenBy(keyFunc);
					else Enum=((IOrderedEnumerable<TEntity>)Enum).ThenByDescending(keyFunc);
				}
				else{
					if(isAscending)Enum=Enum.OrderBy(keyFunc);
					else Enum=Enum.OrderByDescending(keyFunc);
				}
			}
			#endregion

		}
		#endregion
	}
}
