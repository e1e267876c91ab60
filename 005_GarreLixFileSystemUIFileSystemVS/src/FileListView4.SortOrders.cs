/*
 * Builds the filtered and sorted item sequence for a file list, and defines sort-order nodes and
 * the child lists that column nodes offer. FilteredQuery.BuildQuery wraps Source and applies the
 * QueryContext sort node, then that node's NextOrdering chain, then one ordering per name filter.
 * It then applies a where filter from BuildWhereExpressions, combined with any
 * WhereExpression/WherePredicate pair. Each sort node appends OrderBy or ThenBy on its key: an
 * expression tree for IQueryable sources, a compiled delegate for in-memory ones. Any step that
 * reports continueCommand false stops the build, and null is returned. The column classes rebuild
 * their Items from a fixed list that depends on FileSystemSyncView.IsInitialized.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView4 : DependencyObject, IPagedDocument
	{
		public partial class FilteredQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Orderings are all applied before the filter, and each Append rewrites source through
			/// the ref parameter. A later key therefore sees an already ordered sequence and
			/// becomes ThenBy rather than a new OrderBy.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery( GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool continueCommand )
			{
				IEnumerable<ItemType> source;
				AppendResult tmpElement;
				
				// Marks the build as continuing; each later step may overwrite this, and any false
				// result ends the method with null.
				continueCommand = true;
				
				// The identity Select hides any ordering Source already carries. For a queryable,
				// the new expression's type is IQueryable<T>, not IOrderedQueryable<T>; for an
				// enumerable, Select returns a plain iterator. Either way the first Append starts
				// a fresh OrderBy instead of a ThenBy on the old order.
				if( Source is IQueryable<ItemType> )
				{
					source = ((IQueryable<ItemType>)Source).AsQueryable().Select(d => d);
				}
				else
				{
					source = Source.Select(d => d);
				}

				// tmpElement receives the node that did the appending; for FileIdOrder this is the
				// node itself. Its NextOrdering decides whether more keys follow.
				QueryContext.SortNode.Append<ItemType>( ref source, ( QueryContext.AccessToDB ), out tmpElement, out continueCommand );

				if( !continueCommand )
				{
					return ( null );
				}

				// AppendNext walks the NextOrdering chain, and each link applies its own key.
				// Because source is now ordered, each of those keys is added as a secondary
				// ThenBy.
				if( tmpElement != null && tmpElement.NextOrdering != null)
				{
					tmpElement.NextOrdering.AppendNext<ItemType>( ref source, out continueCommand );

					if( !continueCommand )
					{
						return ( null );
					}
				}
				
				// Each name filter adds its own ordering, in array order, after the sort node's
				// keys. tmpElement is overwritten on each pass and is not read afterwards.
				if((NameFilters != null) && (NameFilters.Length > 0))
				{
					foreach( FileNode d in NameFilters )
					{
						d.Ordering.Append<ItemType>( ref source, ( QueryContext.AccessToDB ), out tmpElement, out continueCommand );

						if( !continueCommand )
						{
							return ( null );
						}
					}
				}
				
				Expression<Func<ItemType, bool>> exprWhere;

				Func<ItemType, bool> fnctWhere = null;
				
				ParameterExpression param;

				Func<ItemType, bool> fnctWhereF;

				// The where lambda must use the same ParameterExpression as WhereExpression.
				// Otherwise the AndAlso body below would refer to a parameter the final lambda
				// does not declare.
				if( WhereExpression != null )
				{
					param = WhereExpression.Parameters[0];
				}
				else
				{
					// The fallback parameter is created once and kept in WhereParameter, so later
					// builds reuse the same instance.
					if( WhereParameter == null )
					{
						WhereParameter = Expression.Parameter( typeof( ItemType ), "d" );
					}
					
					param = WhereParameter;
				}

				// Column names follow NameFilters order; a null NameFilters gives an empty array.
				var columnNames = new List<string>();
				
				if( NameFilters != null )
				{
					foreach (var property in NameFilters)
					{
						columnNames.Add(property.Name);
					}
				}
				
				// Produces an expression form and a delegate form of the same condition. A null
				// exprWhere means this step adds no filter.
				BuildWhereExpressions( entry, columnNames.ToArray(), param, out exprWhere, out fnctWhereF, out continueCommand );
				
				if( !continueCommand )
				{
					return ( null );
				}
				
				// With both conditions, the expression bodies are joined with AndAlso under the
				// shared parameter, and the delegates are joined the same way. With only
				// WhereExpression, it is used alone and WherePredicate becomes the delegate form.
				if( WhereExpression != null )
				{
					if( exprWhere != null )
					{
						BinaryExpression andCombination
							= Expression.AndAlso( exprWhere.Body, WhereExpression.Body );

						exprWhere = Expression.Lambda<Func<ItemType, bool>>( andCombination, param );

						fnctWhere = d => ( fnctWhereF( d ) && WherePredicate( d ) );
					}
					else
					{
						exprWhere = WhereExpression;
						fnctWhereF = WherePredicate;
					}
				}

				// Queryable sources get the expression tree so the provider can translate it;
				// in-memory sources get a delegate. The combined delegate is preferred when one
				// was built. When exprWhere is null, no Where is added, even if a delegate exists.
				if( exprWhere != null )
				{
					if( source is IQueryable<ItemType> )
					{
						source = ((IQueryable<ItemType>)source).Where( exprWhere );
					}
					else
					{
						source = source.Where( fnctWhere != null ? fnctWhere : fnctWhereF );
					}
				}

				return ( source );
			}
		}

		/// <summary>
		/// Sort node whose key is the Label member. It reports the name "FileID" and has no Next;
		/// its key is hard-coded to "Label" in Append rather than read through Property.
		/// </summary>
		public class FileIdOrder<ItemType> : AppendResult
		{
			public FileIdOrder() : base()
			{
			}
			
			/// <summary>
			/// IsRequired is not assigned by this constructor.
			/// </summary>
			public FileIdOrder(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			
			public FileIdOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			/// <summary>
			/// Returns a default-constructed node; the flags passed to this instance's constructor
			/// are not carried over.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return ( new FileListView4.FileIdOrder<ItemType>() );
			}
			
			public override string Name
			{
				get
				{ 
					return ( "FileID" );
				}
			}
			
			public override string Property
			{
				get
				{ 
					return ( "Label" );
				}
			}

			/// <summary>
			/// The getter always yields null and the setter discards its value, so this node never
			/// chains through Next. Only NextOrdering is followed.
			/// </summary>
			public override AppendResult Next
			{
				get
				{ 
					return ( null );
				}
				
				set
				{
				}
			}

			#pragma warning disable 1572
			/// <summary>
			/// Applies this node's key, then recurses into NextOrdering of the returned node, which
			/// is this node. Recursion stops when NextOrdering is null or continueCommand turns
			/// false.
			/// </summary>
			public override void AppendNext<TElement>( ref IEnumerable<TElement> Enum, out bool continueCommand )
			{
				AppendResult tmpElement;

				Append( ref Enum, out tmpElement, out continueCommand );

				if( (tmpElement.NextOrdering != null)
					&& (continueCommand) )
				{
					tmpElement.NextOrdering.AppendNext<TElement>( ref Enum, out continueCommand );
				}
			}
			#pragma warning restore 1572

			/// <summary>
			/// Passing null leaves the direction to DefaultAscending.
			/// </summary>
			public override void Append<TElement>( ref IEnumerable<TElement> Enum, out AppendResult orderings, out bool continueCommand )
			{
				Append( ref Enum, default(bool?), out orderings, out continueCommand );
			}

			public override void Append<TElement>( ref IEnumerable<TElement> Enum, bool? assendingOrder, out AppendResult orderings, out bool continueCommand )
			{
				continueCommand = true;
				
				orderings = this;
				
				// An explicit direction wins. For example, null with DefaultAscending true sorts
				// ascending, while false with DefaultAscending true sorts descending.
				bool isAssendingOrder = ( assendingOrder != null ? (bool)assendingOrder : DefaultAscending );
				
				Expression<Func<TElement, string>> expr;
				
				// Reuses the parameter cached by the other Append overload when there is one, so
				// both build on one parameter. Otherwise it creates a new parameter of ItemType.
				ParameterExpression param
						= ( SortContext.CachedParameter == null ? Expression.Parameter( typeof( ItemType ), "d" ) : SortContext.CachedParameter );

				Func<TElement, string> exprF;
				
				// Without a cached member source, Label is read straight from the parameter. With
				// one, Label is read from that expression while the lambda still takes param.
				if( SortContext.CachedMemberSource == null )
				{
					MemberExpression body = Expression.PropertyOrField( param, "Label" );
					
					// Lambda infers its delegate type from the parameter and body types. The
					// as-cast succeeds only when that parameter is TElement and Label is string;
					// otherwise expr is null.
					expr = Expression.Lambda( body, param ) as Expression<Func<TElement, string>>;
				}
				else
				{
					MemberExpression body = Expression.PropertyOrField( SortContext.CachedMemberSource, "Label" );
					
					expr = Expression.Lambda( body, param ) as Expression<Func<TElement, string>>;
				}

				// The compiled delegate serves the in-memory branches; the expression form serves
				// queryables.
				exprF = expr.Compile();

				// Checking the expression type, not only the interface, tells apart a query whose
				// last call was OrderBy or ThenBy from a queryable that merely implements
				// IOrderedQueryable. EnumerableQuery is one such queryable. Only the former takes
				// ThenBy.
				if( Enum is IOrderedQueryable<TElement> && ((IQueryable<TElement>)Enum).Expression.Type == typeof( IOrderedQueryable<TElement> ) )
				{
					Enum = isAssendingOrder
						   ? (((IOrderedQueryable<TElement>)Enum)).ThenBy( expr )
						   : (((IOrderedQueryable<TElement>)Enum)).ThenByDescending( expr );
				}
				else if( Enum is IQueryable<TElement> )
				{
					// Any other queryable starts a new primary order with the expression tree, as
					// after the identity Select in BuildQuery.
					Enum = isAssendingOrder
						   ? ((IQueryable<TElement>)Enum).OrderBy( expr )
						   : ((IQueryable<TElement>)Enum).OrderByDescending( expr );
				}
				else if( Enum is IOrderedEnumerable<TElement> )
				{
					// Enumerable.OrderBy and ThenBy return IOrderedEnumerable, so a second
					// in-memory key becomes ThenBy. Anything else, such as the output of Where or
					// Select, gets a fresh OrderBy.
					Enum = isAssendingOrder
						   ? ((IOrderedEnumerable<TElement>)Enum).ThenBy( exprF )
						   : ((IOrderedEnumerable<TElement>)Enum).ThenByDescending( exprF );
				}
				else
				{
					Enum = isAssendingOrder ? Enum.OrderBy( exprF ) : Enum.OrderByDescending( exprF );
				}
			}
			
			/// <summary>
			/// Variant for a key nested inside another expression. Label is read from exprInner,
			/// and the lambda takes the caller's param.
			/// </summary>
			public override void Append<TElement>( ParameterExpression param, Expression exprInner, ref IEnumerable<TElement> Enum, bool? assendingOrder, out AppendResult orderings, out bool continueCommand )
			{
				continueCommand = true;
				
				orderings = this;
				
				bool isAssendingOrder
						= ( assendingOrder != null
							? (bool)assendingOrder : DefaultAscending );

				// Storing param here is shared state: a later call of the other overload on this
				// SortContext reuses it. Only the parameter is cached, not exprInner.
				SortContext.CachedParameter = param;

				var bodyF
						= Expression.PropertyOrField( exprInner, "Label" );
				
				Expression<Func<TElement, string>> expr;
				
				expr = Expression.Lambda( bodyF, param ) as Expression<Func<TElement, string>>;
				
				Func<TElement, string> exprF;
				
				exprF = expr.Compile();

				// Same dispatch as the other overload, written with early returns; queryables
				// never reach the enumerable branches.
				if( Enum is IOrderedQueryable<TElement> && ((IQueryable<TElement>)Enum).Expression.Type == typeof( IOrderedQueryable<TElement> ) )
				{
					Enum = isAssendingOrder
						   ? (((IOrderedQueryable<TElement>)Enum)).ThenBy( expr )
						   : (((IOrderedQueryable<TElement>)Enum)).ThenByDescending( expr );

					return;
				}

				if( Enum is IQueryable<TElement> )
				{
					Enum = isAssendingOrder
						   ? ((IQueryable<TElement>)Enum).OrderBy( expr )
						   : ((IQueryable<TElement>)Enum).OrderByDescending( expr );

					return;
				}

				if( Enum is IOrderedEnumerable<TElement> )
				{
					Enum = isAssendingOrder
						   ? ((IOrderedEnumerable<TElement>)Enum).ThenBy( exprF )
						   : ((IOrderedEnumerable<TElement>)Enum).ThenByDescending( exprF );
				}
				else
				{
					Enum = isAssendingOrder ? Enum.OrderBy( exprF ) : Enum.OrderByDescending( exprF );
				}
			}

			/// <summary>
			/// The list starts empty, so without FileSystemSyncView initialized, Items is empty.
			/// Initialized, it holds the 15 listed nodes plus CountColumn, 16 in all.
			/// </summary>
			protected override void BuildItems()
			{
				#pragma warning disable 1572,1573
				List<AppendResult> tmpList = new List<AppendResult>( new AppendResult[] { } );
				AppendResult tmpElement;
				
				if( FileSystemSyncView.IsInitialized )
				{
					tmpList.AddRange( new AppendResult[] {
								new FileListView4.IconColumn<ItemType>( false, false, false, true),
								new FileListView4.FolderEntry<ItemType>( false, false, false, true),
								new FileListView4.DateColumn<ItemType>( true, false, false, true),
								new FileListView4.SortOrderVariant4<ItemType>( true, true, true, false),
								new FileListView4.CompactMenu<ItemType>( true, false, false, false),
								new FileListView4.ExtendedMenu<ItemType>( true, true, false, true),
								new FileListView4.AttributeColumn<ItemType>( false, false, true, false),
								new FileListView4.PermissionColumn<ItemType>( false, false, true, false),
								new FileListView4.LinkColumn<ItemType>( false, false, false, false),
								new FileListView4.ChecksumColumn<ItemType>( true, true, true, false),
								new FileListView4.GridLayoutSetA<ItemType>( true, true, true, false),
								new FileListView4.GridLayoutSetJ<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderPrimary<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderSecondary<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderTertiary<ItemType>( true, true, false, true)
								} );
				}
				
				if( FileSystemSyncView.IsInitialized )
				{
					tmpList.AddRange( new AppendResult[] {
								new FileListView4.CountColumn<ItemType>( false, false, false ) } );
				}
				
				// The flag is cleared only on the nodes built here. The GroupMarker added
				// afterwards keeps its own setting.
				if( !DisableDefaultSort )
				{
					foreach( AppendResult d in tmpList )
					{
						tmpElement = d;

						tmpElement.DisableDefaultSort = false;
					}

					// Only the first GroupMarker among ColumnSource.Columns is appended, because
					// of the break. With default sort enabled and such a marker present, the
					// initialized list grows to 17.
					if( ColumnSource != null )
					{
						foreach( AppendResult d in ColumnSource.Columns )
						{
							tmpElement = d;

							if( tmpElement is GroupMarker )
							{
								tmpList.Add( tmpElement );
								break;
							}
						}
					}
				}
				
				// Items is replaced wholesale on each build, not merged with earlier contents.
				Items = tmpList.ToArray();
				#pragma warning restore 1572,1573
			}
		}
		
		/// <summary>
		/// Column node whose child list is built in BuildChildren rather than BuildItems; its
		/// constructors only forward their flags to ContentUriColumn.
		/// </summary>
		public class DefaultSortOrder<ItemType> : FileColumns.ContentUriColumn<ItemType>
		{
			public DefaultSortOrder() : base()
			{
			}
			
			public DefaultSortOrder(bool isFileAttribute, bool isSet, bool isNegated)
				: base( isFileAttribute, isSet, isNegated )
			{
			}
			
			public DefaultSortOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
				: base( isFileAttribute, isSet, isRequired, isNegated )
			{
			}
			
			public override AppendResult CreateInstance()
			{
				return ( new FileListView4.DefaultSortOrder<ItemType>() );
			}
			
			protected override void BuildChildren()
			{
				#pragma warning disable 1572,1573
				// Unlike FileIdOrder's list, this one always begins with a FileIdOrder. It is 1
				// entry when uninitialized and 17 when initialized: FileIdOrder, the 15 nodes and
				// CountColumn.
				List<AppendResult> tmpList = new List<AppendResult>( new AppendResult[]{ new FileListView4.FileIdOrder<ItemType>( false, false, false, false ) } );
				AppendResult tmpElement;
				
				if( FileSystemSyncView.IsInitialized )
				{
					tmpList.AddRange( new AppendResult[] {
								new FileListView4.IconColumn<ItemType>( false, false, false, true),
								new FileListView4.FolderEntry<ItemType>( false, false, false, true),
								new FileListView4.DateColumn<ItemType>( true, false, false, true),
								new FileListView4.SortOrderVariant4<ItemType>( true, true, true, false),
								new FileListView4.CompactMenu<ItemType>( true, false, false, false),
								new FileListView4.ExtendedMenu<ItemType>( true, true, false, true),
								new FileListView4.AttributeColumn<ItemType>( false, false, true, false),
								new FileListView4.PermissionColumn<ItemType>( false, false, true, false),
								new FileListView4.LinkColumn<ItemType>( false, false, false, false),
								new FileListView4.ChecksumColumn<ItemType>( true, true, true, false),
								new FileListView4.GridLayoutSetA<ItemType>( true, true, true, false),
								new FileListView4.GridLayoutSetJ<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderPrimary<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderSecondary<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderTertiary<ItemType>( true, true, false, true)
								} );
				}
				
				if( FileSystemSyncView.IsInitialized )
				{
					tmpList.AddRange( new AppendResult[] {
								new FileListView4.CountColumn<ItemType>( false, false, false ) } );
				}
				
				// Same rule as the other builders: clear DisableDefaultSort on every built child,
				// then add at most one GroupMarker from ColumnSource.
				if( !DisableDefaultSort )
				{
					foreach( AppendResult d in tmpList )
					{
						tmpElement = d;

						tmpElement.DisableDefaultSort = false;
					}

					if( ColumnSource != null )
					{
						foreach( AppendResult d in ColumnSource.Columns )
						{
							tmpElement = d;

							if( tmpElement is GroupMarker )
							{
								tmpList.Add( tmpElement );
								break;
							}
						}
					}
				}
				
				Items = tmpList.ToArray();
				#pragma warning restore 1572,1573
			}
		}
		
		/// <summary>
		/// Overrides CreateEmpty rather than CreateInstance; it still returns a fresh
		/// default-constructed node.
		/// </summary>
		public class IconColumn<ItemType> : FileListView10.DateSort<ItemType>
		{
			public IconColumn() : base()
			{
			}
			
			public IconColumn(bool isFileAttribute, bool isSet, bool isNegated)
				: base( isFileAttribute, isSet, isNegated )
			{
			}
			
			public IconColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
				: base( isFileAttribute, isSet, isRequired, isNegated )
			{
			}
			
			public override AppendResult CreateEmpty()
			{
				return ( new FileListView4.IconColumn<ItemType>() );
			}
			
			protected override void BuildItems()
			{
				#pragma warning disable 1572,1573
				// Starts with FileIdOrder. The initialized block lists 14 nodes, leaving out
				// IconColumn itself, so the initialized total before any GroupMarker is 16.
				List<AppendResult> tmpList = new List<AppendResult>( new AppendResult[]{ new FileListView4.FileIdOrder<ItemType>( false, false, false, false ) } );
				AppendResult tmpElement;
				
				if( FileSystemSyncView.IsInitialized )
				{
					tmpList.AddRange( new AppendResult[] {
								new FileListView4.FolderEntry<ItemType>( false, false, false, true),
								new FileListView4.DateColumn<ItemType>( true, false, false, true),
								new FileListView4.SortOrderVariant4<ItemType>( true, true, true, false),
								new FileListView4.CompactMenu<ItemType>( true, false, false, false),
								new FileListView4.ExtendedMenu<ItemType>( true, true, false, true),
								new FileListView4.AttributeColumn<ItemType>( false, false, true, false),
								new FileListView4.PermissionColumn<ItemType>( false, false, true, false),
								new FileListView4.LinkColumn<ItemType>( false, false, false, false),
								new FileListView4.ChecksumColumn<ItemType>( true, true, true, false),
								new FileListView4.GridLayoutSetA<ItemType>( true, true, true, false),
								new FileListView4.GridLayoutSetJ<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderPrimary<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderSecondary<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderTertiary<ItemType>( true, true, false, true)
								} );
				}
				
				if( FileSystemSyncView.IsInitialized )
				{
					tmpList.AddRange( new AppendResult[] {
								new FileListView4.CountColumn<ItemType>( false, false, false ) } );
				}
				
				// Clears DisableDefaultSort on each child, then appends the first GroupMarker
				// found in ColumnSource, if any.
				if( !DisableDefaultSort )
				{
					foreach( AppendResult d in tmpList )
					{
						tmpElement = d;

						tmpElement.DisableDefaultSort = false;
					}

					if( ColumnSource != null )
					{
						foreach( AppendResult d in ColumnSource.Columns )
						{
							tmpElement = d;

							if( tmpElement is GroupMarker )
							{
								tmpList.Add( tmpElement );
								break;
							}
						}
					}
				}
				
				Items = tmpList.ToArray();
				#pragma warning restore 1572,1573
			}
		}
		
		public class FolderEntry<ItemType> : FileListView10.HiddenFilter<ItemType>
		{
			public FolderEntry() : base()
			{
			}
			
			public FolderEntry(bool isFileAttribute, bool isSet, bool isNegated)
				: base( isFileAttribute, isSet, isNegated )
			{
			}
			
			public FolderEntry(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
				: base( isFileAttribute, isSet, isRequired, isNegated )
			{
			}
			
			/// <summary>
			/// Fresh default-constructed node; constructor flags are not copied.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return ( new FileListView4.FolderEntry<ItemType>() );
			}
			
			protected override void BuildItems()
			{
				#pragma warning disable 1572,1573
				// Starts with FileIdOrder. The initialized list leaves out FolderEntry itself,
				// giving 16 entries before any GroupMarker, or 1 when uninitialized.
				List<AppendResult> tmpList = new List<AppendResult>( new AppendResult[]{ new FileListView4.FileIdOrder<ItemType>( false, false, false, false ) } );
				AppendResult tmpElement;
				
				if( FileSystemSyncView.IsInitialized )
				{
					tmpList.AddRange( new AppendResult[] {
								new FileListView4.IconColumn<ItemType>( false, false, false, true),
								new FileListView4.DateColumn<ItemType>( true, false, false, true),
								new FileListView4.SortOrderVariant4<ItemType>( true, true, true, false),
								new FileListView4.CompactMenu<ItemType>( true, false, false, false),
								new FileListView4.ExtendedMenu<ItemType>( true, true, false, true),
								new FileListView4.AttributeColumn<ItemType>( false, false, true, false),
								new FileListView4.PermissionColumn<ItemType>( false, false, true, false),
								new FileListView4.LinkColumn<ItemType>( false, false, false, false),
								new FileListView4.ChecksumColumn<ItemType>( true, true, true, false),
								new FileListView4.GridLayoutSetA<ItemType>( true, true, true, false),
								new FileListView4.GridLayoutSetJ<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderPrimary<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderSecondary<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderTertiary<ItemType>( true, true, false, true)
								} );
				}
				
				if( FileSystemSyncView.IsInitialized )
				{
					tmpList.AddRange( new AppendResult[] {
								new FileListView4.CountColumn<ItemType>( false, false, false ) } );
				}
				
				// Default-sort handling matches the other builders: children are re-enabled and at
				// most one GroupMarker is added.
				if( !DisableDefaultSort )
				{
					foreach( AppendResult d in tmpList )
					{
						tmpElement = d;

						tmpElement.DisableDefaultSort = false;
					}

					if( ColumnSource != null )
					{
						foreach( AppendResult d in ColumnSource.Columns )
						{
							tmpElement = d;

							if( tmpElement is GroupMarker )
							{
								tmpList.Add( tmpElement );
								break;
							}
						}
					}
				}
				
				Items = tmpList.ToArray();
				#pragma warning restore 1572,1573
			}
		}
		
		public class DateColumn<ItemType> : FileListView10.FolderFilter<ItemType>
		{
			public DateColumn() : base()
			{
			}
			
			public DateColumn(bool isFileAttribute, bool isSet, bool isNegated)
				: base( isFileAttribute, isSet, isNegated )
			{
			}
			
			public DateColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
				: base( isFileAttribute, isSet, isRequired, isNegated )
			{
			}
			
			public override AppendResult CreateInstance()
			{
				return ( new FileListView4.DateColumn<ItemType>() );
			}
			
			protected override void BuildItems()
			{
				#pragma warning disable 1572,1573
				// Starts with FileIdOrder. The initialized list leaves out DateColumn itself,
				// giving 16 entries before any GroupMarker.
				List<AppendResult> tmpList = new List<AppendResult>( new AppendResult[]{ new FileListView4.FileIdOrder<ItemType>( false, false, false, false ) } );
				AppendResult tmpElement;
				
				if( FileSystemSyncView.IsInitialized )
				{
					tmpList.AddRange( new AppendResult[] {
								new FileListView4.IconColumn<ItemType>( false, false, false, true),
								new FileListView4.FolderEntry<ItemType>( false, false, false, true),
								new FileListView4.SortOrderVariant4<ItemType>( true, true, true, false),
								new FileListView4.CompactMenu<ItemType>( true, false, false, false),
								new FileListView4.ExtendedMenu<ItemType>( true, true, false, true),
								new FileListView4.AttributeColumn<ItemType>( false, false, true, false),
								new FileListView4.PermissionColumn<ItemType>( false, false, true, false),
								new FileListView4.LinkColumn<ItemType>( false, false, false, false),
								new FileListView4.ChecksumColumn<ItemType>( true, true, true, false),
								new FileListView4.GridLayoutSetA<ItemType>( true, true, true, false),
								new FileListView4.GridLayoutSetJ<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderPrimary<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderSecondary<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderTertiary<ItemType>( true, true, false, true)
								} );
				}
				
				if( FileSystemSyncView.IsInitialized )
				{
					tmpList.AddRange( new AppendResult[] {
								new FileListView4.CountColumn<ItemType>( false, false, false ) } );
				}
				
				// Re-enables default sort on the built children and adds only the first
				// GroupMarker from ColumnSource.
				if( !DisableDefaultSort )
				{
					foreach( AppendResult d in tmpList )
					{
						tmpElement = d;

						tmpElement.DisableDefaultSort = false;
					}

					if( ColumnSource != null )
					{
						foreach( AppendResult d in ColumnSource.Columns )
						{
							tmpElement = d;

							if( tmpElement is GroupMarker )
							{
								tmpList.Add( tmpElement );
								break;
							}
						}
					}
				}
				
				Items = tmpList.ToArray();
				#pragma warning restore 1572,1573
			}
		}
		
		public class SortOrderVariant4<ItemType> : FileListView10.ExtensionSort<ItemType>
		{
			public SortOrderVariant4() : base()
			{
			}
			
			public SortOrderVariant4(bool isFileAttribute, bool isSet, bool isNegated)
				: base( isFileAttribute, isSet, isNegated )
			{
			}
			
			public SortOrderVariant4(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
				: base( isFileAttribute, isSet, isRequired, isNegated )
			{
			}
			
			public override AppendResult CreateInstance()
			{
				// Fresh default-constructed node; constructor flags are not copied.
				return ( new FileListView4.SortOrderVariant4<ItemType>() );
			}
			
			protected override void BuildItems()
			{
				#pragma warning disable 1572,1573
				// Starts with FileIdOrder. The initialized list leaves out SortOrderVariant4
				// itself, giving 16 entries before any GroupMarker.
				List<AppendResult> tmpList = new List<AppendResult>( new AppendResult[]{ new FileListView4.FileIdOrder<ItemType>( false, false, false, false ) } );
				AppendResult tmpElement;
				
				if( FileSystemSyncView.IsInitialized )
				{
					tmpList.AddRange( new AppendResult[] {
								new FileListView4.IconColumn<ItemType>( false, false, false, true),
								new FileListView4.FolderEntry<ItemType>( false, false, false, true),
								new FileListView4.DateColumn<ItemType>( true, false, false, true),
								new FileListView4.CompactMenu<ItemType>( true, false, false, false),
								new FileListView4.ExtendedMenu<ItemType>( true, true, false, true),
								new FileListView4.AttributeColumn<ItemType>( false, false, true, false),
								new FileListView4.PermissionColumn<ItemType>( false, false, true, false),
								new FileListView4.LinkColumn<ItemType>( false, false, false, false),
								new FileListView4.ChecksumColumn<ItemType>( true, true, true, false),
								new FileListView4.GridLayoutSetA<ItemType>( true, true, true, false),
								new FileListView4.GridLayoutSetJ<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderPrimary<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderSecondary<ItemType>( true, true, false, false),
								new FileListView4.ColumnBuilderTertiary<ItemType>( true, true, false, true)
								} );
				}
				
				if( FileSystemSyncView.IsInitialized )
				{
					tmpList.AddRange( new AppendResult[] {
								new FileListView4.CountColumn<ItemType>( false, false, false ) } );
				}
				
				// Same default-sort rule as the sibling builders; Items is then replaced with the
				// assembled array.
				if( !DisableDefaultSort )
				{
					foreach( AppendResult d in tmpList )
					{
						tmpElement = d;

						tmpElement.DisableDefaultSort = false;
					}

					if( ColumnSource != null )
					{
						foreach( AppendResult d in ColumnSource.Columns )
						{
							tmpElement = d;

							if( tmpElement is GroupMarker )
							{
								tmpList.Add( tmpElement );
								break;
							}
						}
					}
				}
				
				Items = tmpList.ToArray();
				#pragma warning restore 1572,1573
			}
		}
		
		public partial class DefaultMenu<ItemType> : FileListView10.SortChain<ItemType>
		{
			public DefaultMenu() : base()
			{
			}
			
			public DefaultMenu(bool isFileAttribute, bool isSet, bool isNegated)
				: base( isFileAttribute, isSet, isNegated )
			{
			}
			
			public DefaultMenu(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
				: base( isFileAttribute, isSet, isRequired, isNegated )
			{
			}
			
			/// <summary>
			/// Returns a fresh default-constructed DefaultMenu; its other behaviour comes from
			/// SortChain and from other parts of this partial class.
			/// </summary>
			public override AppendResult CreateInstance()
			{
				return ( new FileListView4.DefaultMenu<ItemType>() );
			}
		}
	}
}
