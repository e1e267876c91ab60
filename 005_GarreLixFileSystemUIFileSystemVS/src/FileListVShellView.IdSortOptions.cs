/*
 * Sorts and filters the rows shown by the file list view. Each table source starts from its Source
 * and sets a first order: the composite column orders by IsFlagged, and the row selections start
 * unordered. It then adds more sort keys by calling Append or ApplyTo on AppendResult sort
 * options, builds a filter with BuildPredicate, and joins that filter with any FilterExpression.
 * The filter runs as an expression tree when the sequence is IQueryable and as a compiled delegate
 * otherwise. When any step sets succeeded to false, FetchItems stops and returns null.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows.Controls;
using System.Windows;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListVShellView: DependencyObject, IPagedDocument{
		/// <summary>
		/// A table source whose first sort key is IsFlagged. It then adds sort keys and filter
		/// terms for the columns whose names are listed in Names.
		/// </summary>
		public class CompositeKeyDescendingColumn<ItemType>:TableSource<ItemType>
			where ItemType:FileRecord10
		{
			/// <summary>
			/// Column names passed to the constructor and copied by Clone. A null or empty array
			/// skips the extra column sorts, but BuildPredicate still receives it.
			/// </summary>
			protected string[] Names=null;
			public CompositeKeyDescendingColumn(string[] names):base(){
                Names=names;
			}
			public override IQueryCopy Clone()
			{
				return new CompositeKeyDescendingColumn<ItemType>(Names){ParameterExpr=ParameterExpr};
			}
			public override IEnumerable<ItemType> FetchItems(
				FileRecord10 record,
				out bool succeeded
			){
				IEnumerable<ItemType> items;
				succeeded=true;
				// The queryable branch keeps the ordering inside the expression tree so a query
				// provider can translate it. Other sources are ordered in memory.
				if(QueryContext.IsAscending)
				{
				if(Source is IQueryable<ItemType>)
				items=Source.AsQueryable().OrderBy(d=>(d.IsFlagged));
				else
				items=Source.OrderBy(d=>(d.IsFlagged));
				}else{
				if(Source is IQueryable<ItemType>)
				items=Source.AsQueryable().OrderByDescending(d=>(d.IsFlagged));
				else
				items=Source.OrderByDescending(d=>(d.IsFlagged));
				}
				// The successor's sort options go on top of the IsFlagged order, so they are
				// expected to add secondary keys rather than replace the order.
				if(QueryContext.Successor!=null)
				{
				QueryContext.Successor.SortOptions.ApplyTo(ref items,out succeeded);
				if(!succeeded)return null;}
				if(Names!=null && Names.Length>0)
				{
				// Only columns present in QueryContext.Columns take part. A name in Names that
				// matches no column is silently ignored.
				var selectedColumns=QueryContext.Columns.Where(o=>Names.Contains(o.Name));
				var keyColumns=QueryContext.KeyColumns;
				bool found;
				foreach(var column in selectedColumns)
				{
					// A column is skipped when it, or its ColumnSource, is marked unsortable.
					if(column.IsUnsortable || (column.ColumnSource!=null && column.ColumnSource.IsUnsortable))
						continue;
					// Columns that are already key columns are matched by name and not appended
					// again, so a key is not sorted twice.
					found=false;
					foreach(var keyColumn in keyColumns)
					{
						if(keyColumn.Name==column.Name)
						{found=true;break;}
					}
					if(!found)
					{
				AppendResult last;
				// Every remaining column gets the same direction as the query, taken from
				// QueryContext.IsAscending rather than from its own default.
				column.SortOptions.Append(
					ref items,
					new bool?(QueryContext.IsAscending),
					out last,
					out succeeded);
				if(!succeeded)return null;
				}
				}
				}
				
				System.Linq.Expressions.Expression<Func<ItemType,bool>> predicate=null;
				Func<ItemType,bool> compiledPredicate=null;
				Func<ItemType,bool> combinedPredicate=null;
				// When FilterExpression exists, its own parameter is reused so the AndAlso body
				// below refers to one lambda parameter. Otherwise a parameter named d is created
				// once and cached in the parameter field for later calls.
				var parameterExpression=FilterExpression!=null ? FilterExpression.Parameters[0]
				:(parameter??(parameter=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d")));
				BuildPredicate(record,Names,parameterExpression,out predicate,out compiledPredicate,out succeeded);
				if(!succeeded)return null;
				
				// Three cases: with both a built predicate and a filter, the two are joined with
				// AND. With only the filter, the filter is used as the predicate. With neither, no
				// Where is applied.
				if(FilterExpression!=null)
				{
				if(predicate!=null)
				{
				var newBody=System.Linq.Expressions.Expression.AndAlso(
					predicate.Body,FilterExpression.Body);
				predicate=System.Linq.Expressions.Expression.Lambda<Func<ItemType,bool>>(
					newBody,parameterExpression);
				// The in-memory path can't use the joined expression tree without compiling it, so
				// it calls the two compiled delegates in turn. The && operator skips
				// FilterDelegate for rows the first test rejects.
				combinedPredicate=d=>(compiledPredicate(d) && FilterDelegate(d));
				}
				else
				{
					predicate=FilterExpression;
					compiledPredicate=FilterDelegate;
				}
				}
				if(predicate!=null)
				{

				// An IQueryable receives the expression form so the filter can be translated.
				// Other sequences use the delegate form.
				if(items is IQueryable<ItemType>)
				items=((IQueryable<ItemType>)items).Where(predicate);
				else
				{
				// For example, when there is no FilterExpression, combinedPredicate stays null and
				// compiledPredicate is used. When there is a filter but BuildPredicate gave no
				// predicate, compiledPredicate already holds FilterDelegate.
				items=items.Where(combinedPredicate??compiledPredicate);
				}
				}
				return items;
			}
		}

		/// <summary>
		/// A sort option that orders by the member named in Property. It reports no Next option,
		/// and any chaining continues only through Successor.
		/// </summary>
		public class FileIdSortOptions<ItemType>:AppendResult
		{
			public FileIdSortOptions():base(){}
			public FileIdSortOptions(
				bool isFileAttribute,
				bool isSet,
				bool isNegated
			):base(){
                IsFileAttribute=isFileAttribute;
                IsSet=isSet;
                IsNegated=isNegated;
			}
			public FileIdSortOptions(
				bool isFileAttribute,
				bool isSet,
				bool isRequired,
				bool isNegated
			):base(){
                IsFileAttribute=isFileAttribute;
                IsSet=isSet;
                IsRequired=isRequired;
                IsNegated=isNegated;
			}
			public override AppendResult CreateNew()
			{
				return new FileIdSortOptions<ItemType>();
			}

			public override string Name
			{
				get{
					return "ApplicationID";
				}
			}
			
			public override string Property
			{
				get{
					return "__189434894";
				}
			}
            


			/// <summary>
			/// Next always reads null, and the setter discards what it is given.
			/// </summary>
			public override AppendResult Next
			{
				get{
					return null;
				}
				set{
				}
			}



			/// <summary>
			/// Adds this option's key, then hands the sequence to the successor of the last option
			/// appended, if there is one. A failed Append skips the successor.
			/// </summary>
			public override void ApplyTo<TItem>(
			ref System.Collections.Generic.IEnumerable<TItem> Enum,
			out bool succeeded)
			{
				AppendResult last;
				Append(ref Enum,out last,out succeeded);
				if(last.Successor!=null && succeeded)
				last.Successor.ApplyTo(ref Enum,out succeeded);
			}




			/// <summary>
			/// Passes a null direction, so the overload below uses DefaultAscending.
			/// </summary>
			public override void Append<TItem>(
			ref System.Collections.Generic.IEnumerable<TItem> Enum,
			out AppendResult last,
			out bool succeeded)
			{
				Append(ref Enum,null,out last,out succeeded);
			}


			public override void Append<TItem>(
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
                bool? ascending,
			out AppendResult last,
			out bool succeeded)
			{
				succeeded=true;
				last=this;
                // An explicit direction wins. For example, null gives DefaultAscending, and false
                // gives a descending sort whatever the default is.
                bool bAsc=ascending!=null ?
                    (ascending.Value) : (this.DefaultAscending);
				
				// Reuses the parameter that the member-source overload stored in SortContext. This
				// lets both overloads build lambdas over the same parameter object.
				var parameterExpression=SortContext.CachedParameter==null ?
						System.Linq.Expressions.Expression.Parameter(
                            typeof(ItemType),
							"d"
						) : SortContext.CachedParameter;
				// When a cached member source exists, the member is read from that expression
				// instead of from the parameter itself. The key type is String.
				var keySelector=
				SortContext.CachedMemberSource==null ? 
						System.Linq.Expressions.Expression.Lambda(
						System.Linq.Expressions.Expression.PropertyOrField(parameterExpression,"__189434894")
						,parameterExpression) as System.Linq.Expressions.Expression<Func<TItem,String>> :
						System.Linq.Expressions.Expression.Lambda(
						System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource,"__189434894")
						,parameterExpression) as System.Linq.Expressions.Expression<Func<TItem,String>>;
				// The compiled form serves the in-memory branches. The expression form serves the
				// queryable branches.
				var compiledKeySelector=keySelector.Compile();
				// Queryable.OrderBy and ThenBy produce expressions typed IOrderedQueryable<TItem>.
				// Checking Expression.Type therefore allows ThenBy only after a real ordering
				// call. A source that merely implements the interface starts a new order with
				// OrderBy.
				if(Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				Enum=bAsc ? 
				((System.Linq.IOrderedQueryable<TItem>)Enum).ThenBy(keySelector) :
				((System.Linq.IOrderedQueryable<TItem>)Enum).ThenByDescending(keySelector);
				else if(Enum is System.Linq.IQueryable<TItem>)
				Enum=bAsc ? 
				((System.Linq.IQueryable<TItem>)Enum).OrderBy(keySelector) :
				((System.Linq.IQueryable<TItem>)Enum).OrderByDescending(keySelector);
				else if(Enum is System.Linq.IOrderedEnumerable<TItem>)
				Enum=bAsc ? 
				((System.Linq.IOrderedEnumerable<TItem>)Enum).ThenBy(compiledKeySelector) :
				((System.Linq.IOrderedEnumerable<TItem>)Enum).ThenByDescending(compiledKeySelector);
				else
				Enum=bAsc ?
				Enum.OrderBy(compiledKeySelector) :
				Enum.OrderByDescending(compiledKeySelector);
			}





			/// <summary>
			/// Sets up this sort from a caller-supplied parameter and member source. It stores the
			/// parameter in SortContext.CachedParameter, which the overload above reads on later
			/// calls.
			/// </summary>
			public override void Append<TItem>(
				System.Linq.Expressions.ParameterExpression parameterExpression,
				System.Linq.Expressions.Expression memberSource,
				ref System.Collections.Generic.IEnumerable<TItem> Enum,
                bool? ascending,
			out AppendResult last,
			out bool succeeded)
			{
				succeeded=true;
				last=this;
                bool bAsc=ascending!=null ?
                    (ascending.Value) : (this.DefaultAscending);
				
				SortContext.CachedParameter=parameterExpression;
				// The key lambda reads the member named by Property from memberSource and is bound
				// to parameterExpression. The member source must therefore be built from that same
				// parameter.
				var keySelector=System.Linq.Expressions.Expression.Lambda(
						System.Linq.Expressions.Expression.PropertyOrField(memberSource,"__189434894")
						,new System.Linq.Expressions.ParameterExpression[] { parameterExpression }) as System.Linq.Expressions.Expression<Func<TItem,String>>;
				var compiledKeySelector=keySelector.Compile();
				if(Enum is System.Linq.IOrderedQueryable<TItem> && (Enum as System.Linq.IQueryable<TItem>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TItem>))
				Enum=bAsc ? 
				((System.Linq.IOrderedQueryable<TItem>)Enum).ThenBy(keySelector) :
				((System.Linq.IOrderedQueryable<TItem>)Enum).ThenByDescending(keySelector);
				else if(Enum is System.Linq.IQueryable<TItem>)
				Enum=bAsc ? 
				((System.Linq.IQueryable<TItem>)Enum).OrderBy(keySelector) :
				((System.Linq.IQueryable<TItem>)Enum).OrderByDescending(keySelector);
				else if(Enum is System.Linq.IOrderedEnumerable<TItem>)
				Enum=bAsc ? 
				((System.Linq.IOrderedEnumerable<TItem>)Enum).ThenBy(compiledKeySelector) :
				((System.Linq.IOrderedEnumerable<TItem>)Enum).ThenByDescending(compiledKeySelector);
				else
				Enum=bAsc ?
				Enum.OrderBy(compiledKeySelector) :
				Enum.OrderByDescending(compiledKeySelector);
			}
			
			
            /// <summary>
            /// Builds the Items array of sort options. It starts with four fixed options and adds
            /// two more when FileSystemSyncView is initialized.
            /// </summary>
            protected override void BuildSortChain()
			{
				List<AppendResult> chain;
				AppendResult current;
				chain=new List<AppendResult>(
					new AppendResult[]{
						new ApplicationIdSortOptions<ItemType>(false,false,false,false),
						new CompositeSortOptions<ItemType>(true,true,false,false),
						new CompositeAscendingSortOptions<ItemType>(true,false,false,false),
						new CompositeDescendingSortOptions<ItemType>(true,true,true,false)
					});
				if(FileSystemSyncView.IsInitialized)
				{
				chain.AddRange(
					new AppendResult[]{
						new FileRowSortOptions<ItemType>(false,false,false),
						new ApplicationRowSortOptions<ItemType>(false,false,false)
					});
				}
				// The loop below, and the search for a group marker, run only when this option's
				// default sort is enabled. Otherwise Items holds just the fixed options.
				if(!DisableDefaultSort)
				{
				foreach(var option in chain)
				{
				current=option;
				// Forces DisableDefaultSort to false on every chained option, whatever their
				// constructors set.
				current.DisableDefaultSort=false;
				}
			if(ColumnSource!=null)
			{
				foreach(AppendResult column in ColumnSource.Columns)
				{
					current=column;
				// Only the first GroupMarker found among the ColumnSource columns is added, and
				// the search then stops.
				if(current is GroupMarker)
				{
					chain.Add(current);
					break;
				}}
				}
				}
				Items=chain.ToArray();
			}

		}



		/// <summary>
		/// A table source that takes Source unordered and applies the query's sort options. It then
		/// adds one sort key and one filter field for each FileNode entry.
		/// </summary>
		public class FileRowSelection<ItemType>:TableSource<ItemType>
			where ItemType:FileRecord10
		{
			/// <summary>
			/// Entries add sort keys in array order, and their names become the field names passed
			/// to BuildPredicate.
			/// </summary>
			protected FileNode[]Entries=null;
			public FileRowSelection(FileNode[]entries):base(){
                Entries=entries;
			}
			public override IQueryCopy Clone()
			{
				return new FileRowSelection<ItemType>(Entries){ParameterExpr=ParameterExpr};
			}

			/// <summary>
			/// Both row selections return the same TermLabel value but different TermKey values.
			/// </summary>
			public override string TermKey{
				get{
					return "__1107162288";
				}
			}
			
			public override string TermLabel{
				get{
					return "__665118483";
				}
			}
			public override IEnumerable<ItemType> FetchItems(
			FileRecord10 record,
			out bool succeeded
			){
			IEnumerable<ItemType> items;
			succeeded=true;
			// Both branches project with an identity Select, so direction doesn't matter yet. The
			// projection hides any existing ordering of Source, so the first Append starts a fresh
			// OrderBy instead of a ThenBy.
			if(QueryContext.IsAscending)
			{
			if(Source is IQueryable<ItemType>)
			items=((IQueryable<ItemType>)Source).Select(d=>d);
			else
			items=Source.Select(d=>d);
			}else
			{
			if(Source is IQueryable<ItemType>)
			items=((IQueryable<ItemType>)Source).Select(d=>d);
			else
			items=Source.Select(d=>d);
			}
				AppendResult last;
				// The query's own sort option sets the primary key. Its chain then continues
				// through the Successor of the last option appended.
				QueryContext.SortOptions.Append(
					ref items,
					new bool?(QueryContext.IsAscending),
					out last,
					out succeeded);
				if(!succeeded)return null;
				if(last.Successor!=null)
				{
				last.Successor.ApplyTo(ref items,out succeeded);
				if(!succeeded)return null;}
				// Each entry's sort option is appended after the query's keys, so entries act as
				// tie-breakers in array order.
				if(Entries!=null && Entries.Length>0)
				{
				foreach(var entry in Entries)
				{
				entry.SortOptions.Append(
					ref items,
					new bool?(QueryContext.IsAscending),
					out last,
					out succeeded);
				if(!succeeded)return null;
				}
				}
				
				System.Linq.Expressions.Expression<Func<ItemType,bool>> predicate=null;
				Func<ItemType,bool> compiledPredicate=null;
				Func<ItemType,bool> combinedPredicate=null;
				var parameterExpression=FilterExpression!=null ? FilterExpression.Parameters[0]
				:(parameter??(parameter=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d")));
				// A null Entries array gives an empty name list. BuildPredicate is still called
				// with it.
				var fieldNames=new System.Collections.Generic.List<string>();
				if(Entries!=null)
				foreach(var entry in Entries)
				fieldNames.Add(entry.Name);
				BuildPredicate(record,fieldNames.ToArray(),parameterExpression,out predicate,out compiledPredicate,out succeeded);
				if(!succeeded)return null;
				
				if(FilterExpression!=null)
				{
				if(predicate!=null)
				{
				var newBody=System.Linq.Expressions.Expression.AndAlso(
					predicate.Body,FilterExpression.Body);
				predicate=System.Linq.Expressions.Expression.Lambda<Func<ItemType,bool>>(
					newBody,parameterExpression);
				combinedPredicate=d=>(compiledPredicate(d) && FilterDelegate(d));
				}
				else
				{
					predicate=FilterExpression;
					compiledPredicate=FilterDelegate;
				}
				}
				if(predicate!=null)
				{

				// Both paths use the same filter joining as the composite column: the expression
				// form for IQueryable, and the delegate form otherwise.
				if(items is IQueryable<ItemType>)
				items=((IQueryable<ItemType>)items).Where(predicate);
				else
				{
				items=items.Where(combinedPredicate??compiledPredicate);
				}
				}
				return items;
			}
		}
		/// <summary>
		/// Works the same way as FileRowSelection. Only its TermKey value differs.
		/// </summary>
		public class ApplicationRowSelection<ItemType>:TableSource<ItemType>
			where ItemType:FileRecord10
		{
			protected FileNode[]Entries=null;
			public ApplicationRowSelection(FileNode[]entries):base(){
                Entries=entries;
			}
			public override IQueryCopy Clone()
			{
				return new ApplicationRowSelection<ItemType>(Entries){ParameterExpr=ParameterExpr};
			}

			public override string TermKey{
				get{
					return "__686863125";
				}
			}
			
			public override string TermLabel{
				get{
					return "__665118483";
				}
			}
			public override IEnumerable<ItemType> FetchItems(
			FileRecord10 record,
			out bool succeeded
			){
			IEnumerable<ItemType> items;
			succeeded=true;
			if(QueryContext.IsAscending)
			{
			if(Source is IQueryable<ItemType>)
			items=((IQueryable<ItemType>)Source).Select(d=>d);
			else
			items=Source.Select(d=>d);
			}else
			{
			if(Source is IQueryable<ItemType>)
			items=((IQueryable<ItemType>)Source).Select(d=>d);
			else
			items=Source.Select(d=>d);
			}
				AppendResult last;
				QueryContext.SortOptions.Append(
					ref items,
					new bool?(QueryContext.IsAscending),
					out last,
					out succeeded);
				if(!succeeded)return null;
				if(last.Successor!=null)
				{
				last.Successor.ApplyTo(ref items,out succeeded);
				if(!succeeded)return null;}
				if(Entries!=null && Entries.Length>0)
				{
				foreach(var entry in Entries)
				{
				entry.SortOptions.Append(
					ref items,
					new bool?(QueryContext.IsAscending),
					out last,
					out succeeded);
				if(!succeeded)return null;
				}
				}
				
				System.Linq.Expressions.Expression<Func<ItemType,bool>> predicate=null;
				Func<ItemType,bool> compiledPredicate=null;
				Func<ItemType,bool> combinedPredicate=null;
				var parameterExpression=FilterExpression!=null ? FilterExpression.Parameters[0]
				:(parameter??(parameter=System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d")));
				var fieldNames=new System.Collections.Generic.List<string>();
				if(Entries!=null)
				foreach(var entry in Entries)
				fieldNames.Add(entry.Name);
				BuildPredicate(record,fieldNames.ToArray(),parameterExpression,out predicate,out compiledPredicate,out succeeded);
				if(!succeeded)return null;
				
				if(FilterExpression!=null)
				{
				if(predicate!=null)
				{
				var newBody=System.Linq.Expressions.Expression.AndAlso(
					predicate.Body,FilterExpression.Body);
				predicate=System.Linq.Expressions.Expression.Lambda<Func<ItemType,bool>>(
					newBody,parameterExpression);
				combinedPredicate=d=>(compiledPredicate(d) && FilterDelegate(d));
				}
				else
				{
					predicate=FilterExpression;
					compiledPredicate=FilterDelegate;
				}
				}
				if(predicate!=null)
				{

				if(items is IQueryable<ItemType>)
				items=((IQueryable<ItemType>)items).Where(predicate);
				else
				{
				items=items.Where(combinedPredicate??compiledPredicate);
				}
				}
				return items;
			}
		}
		public partial class ApplicationIdSortOptions<ItemType>:AppendResult
		{
			public ApplicationIdSortOptions():base(){}
			public ApplicationIdSortOptions(
				bool isFileAttribute,
				bool isSet,
				bool isNegated
			):base(){
				IsFileAttribute=isFileAttribute;
				IsSet=isSet;
				IsNegated=isNegated;
			}
			public ApplicationIdSortOptions(
				bool isFileAttribute,
				bool isSet,
				bool isRequired,
				bool isNegated
			):base(){
				IsFileAttribute=isFileAttribute;
				IsSet=isSet;
				IsRequired=isRequired;
				IsNegated=isNegated;
			}
			public override AppendResult CreateNew()
			{
				return new ApplicationIdSortOptions<ItemType>();
			}

			/// <summary>
			/// The Name value shown here and the member named by Property are independent. The sort
			/// key comes from Property, not from Name.
			/// </summary>
			public override string Name
			{
				get{
					return "FileID";
				}
			}
			
			public override string Property
			{
				get{
					return "__390303800";
				}
			}
			


			/// <summary>
			/// As in FileIdSortOptions, Next is always null and assignments to it are ignored, so
			/// only Successor continues a chain.
			/// </summary>
			public override AppendResult Next
			{
				get{
					return null;
				}
				set{
				}
			}


			/// <summary>
			/// Adds this option's key, then continues with the last appended option's successor,
			/// but only when the append succeeded.
			/// </summary>
			public override void ApplyTo<TItem>(
			ref System.Collections.Generic.IEnumerable<TItem> Enum,
			out bool succeeded)
			{
				AppendResult last;
				Append(ref Enum,out last,out succeeded);
				if(last.Successor!=null && succeeded)
				last.Successor.ApplyTo(ref Enum,out succeeded);
			}




			/// <summary>
			/// Passes a null direction to the overload that takes an explicit one.
			/// </summary>
			public override void Append<TItem>(
			ref System.Collections.Generic.IEnumerable<TItem> Enum,
			out AppendResult last,
			out bool succeeded)
			{
				Append(ref Enum,null,out last,out succeeded);
			}
		}
    }
}
