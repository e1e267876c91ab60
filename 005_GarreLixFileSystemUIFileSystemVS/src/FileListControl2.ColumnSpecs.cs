/*
 * Four nested column-set classes each build a fixed, ordered list of AppendResult entries and
 * store it in Items. BuildColumns or BuildSteps always adds nine base entries. When
 * FileSystemSyncView.IsInitialized is true, it also adds a larger batch and then a ColumnSpec20.
 * Unless the set's own DisableDefaultSort is true, every collected entry has DisableDefaultSort
 * cleared, and the first GroupMarker found in ColumnSource.Columns is appended at the end.
 * CurrentTableNode is a group-only marker with no columns of its own: its Append calls pass the
 * sort parameter to Next and let Next do the work, and Traverse then hands the same sequence to
 * the appended result's Successor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region Classes
	public partial class FileListControl2 : DependencyObject, IPagedDocument
	{
		public partial class ArchiveColumnSet<ItemType> : FileListView10.DateSortRule<ItemType>
		{
			/// <summary>
			/// Resulting size: 9 entries when FileSystemSyncView is not initialized, or 9 + 14 + 1
			/// = 24 when it is, plus one more if a GroupMarker is found while DisableDefaultSort is
			/// false.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> d;
				AppendResult e;
				// These nine entries come first in every case, in this order, so their positions
				// in Items do not depend on initialization state.
				d = new List<AppendResult>(new AppendResult[]{new BannerEntry<ItemType>(false, false, false, false), new ColumnSpec02<ItemType>(true, false, false, true), new ColumnSpec03<ItemType>(true, false, false, true), new ColumnSpec04<ItemType>(true, false, false, false), new ColumnSpec05<ItemType>(true, false, false, false), new ColumnSpec06<ItemType>(true, false, false, true), new ColumnSpec07<ItemType>(true, false, false, true), new ColumnSpec08<ItemType>(true, false, false, true), new ColumnSpec09<ItemType>(true, false, false, true)});
				// The second batch is only added once FileSystemSyncView is initialized, and it
				// keeps its fixed order after the first nine entries.
				if (FileSystemSyncView.IsInitialized)
					d.AddRange(new AppendResult[]{new ButtonEntry<ItemType>(false, false, false, true), new AuthorColumn<ItemType>(false, false, false, true), new ColumnSpec12<ItemType>(true, false, false, true), new CheckEntry<ItemType>(true, true, true, false), new ColumnSpec14<ItemType>(true, false, false, false), new ColumnSpec15<ItemType>(true, true, false, true), new CompactColumnSet<ItemType>(false, false, true, false), new DetailColumnSet<ItemType>(false, false, true, false), new ExtendedColumnSet<ItemType>(false, false, false, false), new CountColumn<ItemType>(true, true, true, false), new ActionEntry<ItemType>(true, true, true, false), new ColumnSpec17<ItemType>(true, true, false, false), new ColumnSpec18<ItemType>(true, true, false, false), new ColumnSpec19<ItemType>(true, true, false, true)});
				// Checked separately after the second batch, so ColumnSpec20 always lands after it
				// and is the last built entry, ahead of any group marker.
				if (FileSystemSyncView.IsInitialized)
					d.AddRange(new AppendResult[]{new ColumnSpec20<ItemType>(false, false, false)});
				// When this set's DisableDefaultSort is true, this block is skipped: entries keep
				// their own flags and no group marker is added.
				if (!DisableDefaultSort)
				{
					foreach (var y in d)
					{
						e = y;
						e.DisableDefaultSort = false;
					}
					// Only the first GroupMarker in ColumnSource.Columns is taken; the loop stops
					// there, and a null ColumnSource or a source with no marker adds nothing.
					if (ColumnSource != null)
						foreach (var k in ColumnSource.Columns)
						{
							e = k;
							if (e is GroupMarker)
							{
								d.Add(e);
								break;
							}
						}
				}
				
				// Items is replaced with a new array on each build rather than merged with earlier
				// contents.
				Items = d.ToArray();
			}
		}
		public class ColumnSpec17<ItemType> : FileListView10.CompressedFilter<ItemType>
		{
			public ColumnSpec17() { }
			public ColumnSpec17(bool includeSelf, bool includeChildren, bool natural) : base(includeSelf, includeChildren, natural) { }
			
			public ColumnSpec17(bool includeSelf, bool includeChildren, bool includeParent, bool natural) : base(includeSelf, includeChildren, includeParent, natural) { }
			
			/// <summary>
			/// Uses the parameterless constructor, so the flags this instance was built with are
			/// not carried into the new one.
			/// </summary>
			public override AppendResult CreateNew()
			{
				return new ColumnSpec17<ItemType>();
			}
			
			/// <summary>
			/// Same assembly as ArchiveColumnSet, but the second batch lists ArchiveColumnSet where
			/// ColumnSpec17 would be, so the set never contains its own type.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> d;
				AppendResult e;
				d = new List<AppendResult>(new AppendResult[]{new BannerEntry<ItemType>(false, false, false, false), new ColumnSpec02<ItemType>(true, false, false, true), new ColumnSpec03<ItemType>(true, false, false, true), new ColumnSpec04<ItemType>(true, false, false, false), new ColumnSpec05<ItemType>(true, false, false, false), new ColumnSpec06<ItemType>(true, false, false, true), new ColumnSpec07<ItemType>(true, false, false, true), new ColumnSpec08<ItemType>(true, false, false, true), new ColumnSpec09<ItemType>(true, false, false, true)});
				if (FileSystemSyncView.IsInitialized)
					d.AddRange(new AppendResult[]{new ButtonEntry<ItemType>(false, false, false, true), new AuthorColumn<ItemType>(false, false, false, true), new ColumnSpec12<ItemType>(true, false, false, true), new CheckEntry<ItemType>(true, true, true, false), new ColumnSpec14<ItemType>(true, false, false, false), new ColumnSpec15<ItemType>(true, true, false, true), new CompactColumnSet<ItemType>(false, false, true, false), new DetailColumnSet<ItemType>(false, false, true, false), new ExtendedColumnSet<ItemType>(false, false, false, false), new CountColumn<ItemType>(true, true, true, false), new ActionEntry<ItemType>(true, true, true, false), new ArchiveColumnSet<ItemType>(true, true, false, false), new ColumnSpec18<ItemType>(true, true, false, false), new ColumnSpec19<ItemType>(true, true, false, true)});
				if (FileSystemSyncView.IsInitialized)
					d.AddRange(new AppendResult[]{new ColumnSpec20<ItemType>(false, false, false)});
				if (!DisableDefaultSort)
				{
					foreach (var y in d)
					{
						e = y;
						e.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
						foreach (var k in ColumnSource.Columns)
						{
							e = k;
							if (e is GroupMarker)
							{
								d.Add(e);
								break;
							}
						}
				}
				
				Items = d.ToArray();
			}
		}
		public class ColumnSpec18<ItemType> : FileListView10.ChecksumSort<ItemType>
		{
			public ColumnSpec18() { }
			public ColumnSpec18(bool includeSelf, bool includeChildren, bool natural) : base(includeSelf, includeChildren, natural) { }
			
			public ColumnSpec18(bool includeSelf, bool includeChildren, bool includeParent, bool natural) : base(includeSelf, includeChildren, includeParent, natural) { }
			
			public override AppendResult CreateNew()
			{
				return new ColumnSpec18<ItemType>();
			}
			
			/// <summary>
			/// Same assembly again; here ColumnSpec17 takes the place of ColumnSpec18 in the second
			/// batch.
			/// </summary>
			protected override void BuildColumns()
			{
				List<AppendResult> d;
				AppendResult e;
				d = new List<AppendResult>(new AppendResult[]{new BannerEntry<ItemType>(false, false, false, false), new ColumnSpec02<ItemType>(true, false, false, true), new ColumnSpec03<ItemType>(true, false, false, true), new ColumnSpec04<ItemType>(true, false, false, false), new ColumnSpec05<ItemType>(true, false, false, false), new ColumnSpec06<ItemType>(true, false, false, true), new ColumnSpec07<ItemType>(true, false, false, true), new ColumnSpec08<ItemType>(true, false, false, true), new ColumnSpec09<ItemType>(true, false, false, true)});
				if (FileSystemSyncView.IsInitialized)
					d.AddRange(new AppendResult[]{new ButtonEntry<ItemType>(false, false, false, true), new AuthorColumn<ItemType>(false, false, false, true), new ColumnSpec12<ItemType>(true, false, false, true), new CheckEntry<ItemType>(true, true, true, false), new ColumnSpec14<ItemType>(true, false, false, false), new ColumnSpec15<ItemType>(true, true, false, true), new CompactColumnSet<ItemType>(false, false, true, false), new DetailColumnSet<ItemType>(false, false, true, false), new ExtendedColumnSet<ItemType>(false, false, false, false), new CountColumn<ItemType>(true, true, true, false), new ActionEntry<ItemType>(true, true, true, false), new ArchiveColumnSet<ItemType>(true, true, false, false), new ColumnSpec17<ItemType>(true, true, false, false), new ColumnSpec19<ItemType>(true, true, false, true)});
				if (FileSystemSyncView.IsInitialized)
					d.AddRange(new AppendResult[]{new ColumnSpec20<ItemType>(false, false, false)});
				if (!DisableDefaultSort)
				{
					foreach (var y in d)
					{
						e = y;
						e.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
						foreach (var k in ColumnSource.Columns)
						{
							e = k;
							if (e is GroupMarker)
							{
								d.Add(e);
								break;
							}
						}
				}
				
				Items = d.ToArray();
			}
		}
		public class ColumnSpec19<ItemType> : FileListView10.LastWriteRule<ItemType>
		{
			public ColumnSpec19() { }
			public ColumnSpec19(bool includeSelf, bool includeChildren, bool natural) : base(includeSelf, includeChildren, natural) { }
			
			public ColumnSpec19(bool includeSelf, bool includeChildren, bool includeParent, bool natural) : base(includeSelf, includeChildren, includeParent, natural) { }
			
			public override AppendResult CreateNew()
			{
				return new ColumnSpec19<ItemType>();
			}
			
			/// <summary>
			/// Overrides BuildSteps rather than BuildColumns but assembles Items the same way,
			/// leaving ColumnSpec19 out of its own second batch.
			/// </summary>
			protected override void BuildSteps()
			{
				List<AppendResult> d;
				AppendResult e;
				d = new List<AppendResult>(new AppendResult[]{new BannerEntry<ItemType>(false, false, false, false), new ColumnSpec02<ItemType>(true, false, false, true), new ColumnSpec03<ItemType>(true, false, false, true), new ColumnSpec04<ItemType>(true, false, false, false), new ColumnSpec05<ItemType>(true, false, false, false), new ColumnSpec06<ItemType>(true, false, false, true), new ColumnSpec07<ItemType>(true, false, false, true), new ColumnSpec08<ItemType>(true, false, false, true), new ColumnSpec09<ItemType>(true, false, false, true)});
				if (FileSystemSyncView.IsInitialized)
					d.AddRange(new AppendResult[]{new ButtonEntry<ItemType>(false, false, false, true), new AuthorColumn<ItemType>(false, false, false, true), new ColumnSpec12<ItemType>(true, false, false, true), new CheckEntry<ItemType>(true, true, true, false), new ColumnSpec14<ItemType>(true, false, false, false), new ColumnSpec15<ItemType>(true, true, false, true), new CompactColumnSet<ItemType>(false, false, true, false), new DetailColumnSet<ItemType>(false, false, true, false), new ExtendedColumnSet<ItemType>(false, false, false, false), new CountColumn<ItemType>(true, true, true, false), new ActionEntry<ItemType>(true, true, true, false), new ArchiveColumnSet<ItemType>(true, true, false, false), new ColumnSpec17<ItemType>(true, true, false, false), new ColumnSpec18<ItemType>(true, true, false, false)});
				if (FileSystemSyncView.IsInitialized)
					d.AddRange(new AppendResult[]{new ColumnSpec20<ItemType>(false, false, false)});
				if (!DisableDefaultSort)
				{
					foreach (var y in d)
					{
						e = y;
						e.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
						foreach (var k in ColumnSource.Columns)
						{
							e = k;
							if (e is GroupMarker)
							{
								d.Add(e);
								break;
							}
						}
				}
				
				Items = d.ToArray();
			}
		}
		/// <summary>
		/// Builds no list of its own and offers only the three-flag constructor, unlike
		/// ColumnSpec17–19, which also take an includeParent flag.
		/// </summary>
		public class ColumnSpec20<ItemType> : FileListView10.ArchiveSort<ItemType>
		{
			public ColumnSpec20() { }
			public ColumnSpec20(bool includeSelf, bool includeChildren, bool natural) : base(includeSelf, includeChildren, natural) { }
			
			public override AppendResult CreateNew()
			{
				return new ColumnSpec20<ItemType>();
			}
			
			/// <summary>
			/// After the base clone is made, this instance's set value is copied onto it. The cast
			/// expects the base clone to be a ColumnSpec20&lt;ItemType&gt;.
			/// </summary>
			public override AppendResult CloneWithSet()
			{
				var clone = base.CloneWithSet();
				(clone as ColumnSpec20<ItemType>).set = set;
				return clone;
			}
		}
		/// <summary>
		/// Group-only marker whose Key and Property are fixed strings and whose sorting work is all
		/// delegated to the entry held in Next.
		/// </summary>
		public class CurrentTableNode<ItemType> : GroupMarker
		{
			public override string Key
			{
				get
				{
					return "__1867345831";
				}
			}
			public override string Name
			{
				get
				{
					return "CurrentTable";
				}
			}
			public override string Property
			{
				get
				{
					return "__1879299157";
				}
			}
			/// <summary>
			/// Null until a caller assigns Next; while null, every Append leaves the sequence
			/// unchanged.
			/// </summary>
			private AppendResult nextColumn = null;
			public override AppendResult Next
			{
				get
				{
					return nextColumn;
				}
				set
				{
					nextColumn = value;
				}
			}
			
			/// <summary>
			/// IsGroupOnly is set at construction, so every instance, including those made by
			/// CreateNew, is marked as group-only.
			/// </summary>
			public CurrentTableNode() : base()
			{
				IsGroupOnly = true;
			}
			
			public override AppendResult CreateNew()
			{
				return new CurrentTableNode<ItemType>();
			}
			
			/// <summary>
			/// Appends first, then continues only when something was appended, that result has a
			/// Successor, and the append reported handled. The Successor's handled value then
			/// becomes the final one; with no Next, the chain stops with handled true.
			/// </summary>
			public override void Traverse<TElement>(ref IEnumerable<TElement> Enum, out bool handled)
			{
				AppendResult appended;
				Append(ref Enum, out appended, out handled);
				// if the appended expression has a successor, let it answer next
				if(appended != null && appended.Successor != null && handled)
				appended.Successor.Traverse(ref Enum, out handled);
			}
			
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool handled)
			{
				Append(ref Enum, default(bool?), out result, out handled);
			}
			
			/// <summary>
			/// Defaults to handled = true and result = null, so a node without Next reports success
			/// without changing Enum. With Next set, Next's own handled and result overwrite these
			/// defaults.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? order, out AppendResult result, out bool handled)
			{
				handled = true;
				result = null;
				if (Next != null)
				{
					// The cached expression is cleared after the parameter is copied, so Next does
					// not reuse an expression cached before its parameter changed.
					Next.SortContext.ParameterExpr = SortContext.ParameterExpr;
					Next.SortContext.CachedExpression = null;
					Next.Append(ref Enum, order, out result, out handled);
				}
			}
			
			/// <summary>
			/// Same forwarding as the overload above, except the caller's parameter is given to
			/// Next in place of this node's own SortContext.ParameterExpr.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref IEnumerable<TElement> Enum, bool? order, out AppendResult result, out bool handled)
			{
				handled = true;
				result = null;
				if (Next != null)
				{
					Next.SortContext.ParameterExpr = parameter;
					Next.SortContext.CachedExpression = null;
					Next.Append(ref Enum, order, out result, out handled);
				}
			}
			
			/// <summary>
			/// Left empty: the marker adds no columns and relies on Next for any sorting.
			/// </summary>
			protected override void BuildColumns()
			{
				
			}
		}
		/// <summary>
		/// Private delegate signatures usable only within FileListControl2: one returns a
		/// TreeNode3, one returns an int, one takes an index and a count, and one takes a
		/// TreeNode3.
		/// </summary>
		private delegate TreeNode3 PageProvider();
		private delegate int ComputeCountDelegate();
		private delegate void InsertPageDelegate(int index, int count);
		private delegate void PageAction(TreeNode3 page);
	}
	#endregion
}
