using System;
using System.Windows;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView6 : DependencyObject, IPagedDocument
	{
		public partial class ColumnSet<ItemType> : FileListView10.ChecksumSort<ItemType>
		{
			public ColumnSet(bool initialized, bool propagationComplete, bool hideCollapsed) : base(initialized, propagationComplete, hideCollapsed)
			{
			}
			public ColumnSet(bool initialized, bool propagationComplete, bool includeNull, bool hideCollapsed) : base(initialized, propagationComplete, includeNull, hideCollapsed)
			{
			}
			public override AppendResult CreateNew()
			{
				return new ColumnSet<ItemType>();
			}
			protected override void BuildColumns()
			{
				List<AppendResult> n = new List<AppendResult>
				{
					new FileIdColumn<ItemType>(false, false, false, false),
					new FolderItem<ItemType>(true, false, false, false),
					new FileItem<ItemType>(true, false, false, false),
					new ArchiveItem<ItemType>(true, true, false, false)
				};
				if (FileSystemSyncView.IsInitialized)
				{
					n.AddRange(new AppendResult[]
					{
						new DateColumn<ItemType>(false, false, false, true),
						new GroupedColumn<ItemType>(false, false, false, true),
						new PathColumn<ItemType>(true, false, false, true),
						new AttributesColumn<ItemType>(true, true, true, false),
						new CommentColumn<ItemType>(true, false, false, false),
						new ExportColumn<ItemType>(true, true, false, true),
						new ChecksumColumn<ItemType>(false, false, true, false),
						new CachedItem<ItemType>(false, false, true, false),
						new DebugToolbarLayout<ItemType>(false, false, false, false),
						new ArchiveToolbarLayout<ItemType>(true, true, true, false),
						new FlagColumn<ItemType>(true, true, true, false),
						new FlatLayout<ItemType>(true, true, false, false),
						new MaskedColumn<ItemType>(true, true, false, false),
						new AlternateColumnSet<ItemType>(true, true, false, true)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					n.AddRange(new AppendResult[]
					{
						new ActionColumn<ItemType>(false, false, false)
					});
				}
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult t in n)
					{
						t.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					{
						foreach (AppendResult u in this.ColumnSource.Columns)
						{
							if (u is GroupMarker)
							{
								n.Add(u);
								break;
							}
						}
					}
				}
				this.Items = n.ToArray();
			}
		}
		public class AlternateColumnSet<T> : FileListView10.LastWriteRule<T>
		{
			public AlternateColumnSet()
			{
			}
			public AlternateColumnSet(bool initialized, bool propagationComplete, bool hideCollapsed) : base(initialized, propagationComplete, hideCollapsed)
			{
			}
			public AlternateColumnSet(bool initialized, bool propagationComplete, bool includeNull, bool hideCollapsed) : base(initialized, propagationComplete, includeNull, hideCollapsed)
			{
			}
			public override AppendResult CreateNew()
			{
				return new AlternateColumnSet<T>();
			}
			protected override void BuildSteps()
			{
				List<AppendResult> n = new List<AppendResult>
				{
					new FileIdColumn<T>(false, false, false, false),
					new FolderItem<T>(true, false, false, false),
					new FileItem<T>(true, false, false, false),
					new ArchiveItem<T>(true, true, false, false)
				};
				if (FileSystemSyncView.IsInitialized)
				{
					n.AddRange(new AppendResult[]
					{
						new DateColumn<T>(false, false, false, true),
						new GroupedColumn<T>(false, false, false, true),
						new PathColumn<T>(true, false, false, true),
						new AttributesColumn<T>(true, true, true, false),
						new CommentColumn<T>(true, false, false, false),
						new ExportColumn<T>(true, true, false, true),
						new ChecksumColumn<T>(false, false, true, false),
						new CachedItem<T>(false, false, true, false),
						new DebugToolbarLayout<T>(false, false, false, false),
						new ArchiveToolbarLayout<T>(true, true, true, false),
						new FlagColumn<T>(true, true, true, false),
						new FlatLayout<T>(true, true, false, false),
						new MaskedColumn<T>(true, true, false, false),
						new ColumnSet<T>(true, true, false, false)
					});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					n.AddRange(new AppendResult[]
					{
						new ActionColumn<T>(false, false, false)
					});
				}
				if (!this.DisableDefaultSort)
				{
					foreach (AppendResult t in n)
					{
						t.DisableDefaultSort = false;
					}
					if (this.ColumnSource != null)
					{
						foreach (AppendResult u in this.ColumnSource.Columns)
						{
							if (u is GroupMarker)
							{
								n.Add(u);
								break;
							}
						}
					}
				}
				this.Items = n.ToArray();
			}
		}
		public class ActionColumn<T> : FileListView10.ArchiveSort<T>
		{
			public ActionColumn()
			{
			}
			public ActionColumn(bool initialized, bool propagationComplete, bool hideCollapsed) : base(initialized, propagationComplete, hideCollapsed)
			{
			}
			public override AppendResult CreateNew()
			{
				return new ActionColumn<T>();
			}
			public override AppendResult CloneWithSet()
			{
				AppendResult copy = base.CloneWithSet();
				(copy as ActionColumn<T>).set = set;
				return copy;
			}
		}
		public class CurrentTableNode<T> : GroupMarker
		{
			public override string KeyName 
			{
				get 
				{
					return "_1972981107";
				}
			}
			private AppendResult nextNode = null;
			public CurrentTableNode()
			{
				IsGroupOnly = true;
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
			public override AppendResult Next
			{
				get
				{
					return nextNode;
				}
				set
				{
					nextNode = value;
				}
			}
			public override AppendResult CreateNew()
			{
				return new CurrentTableNode<T>();
			}
			public override void Traverse<Tin>(ref IEnumerable<Tin> Enum, out bool success)
			{
				AppendResult _Next; Append<Tin>(ref Enum, out _Next, out success);
				if (_Next != null && _Next.Index != null && success) _Next.Index.Traverse<Tin>(ref Enum, out success);
			}
			public override void Append<Tin>(ref IEnumerable<Tin> Enum, out AppendResult ___Next, out bool success)
			{
				Append<Tin>(ref Enum, null, out ___Next, out success);
			}
			public override void Append<Tin>(ref IEnumerable<Tin> Enum, bool? __descending, out AppendResult ___Next, out bool success)
			{
				success = true; ___Next = null;
				if (Next != null)
				{
					Next.SortContext.ParameterExpr = SortContext.ParameterExpr; Next.SortContext.Expression = null; Next.Append<Tin>(ref Enum, __descending, out ___Next, out success);
				}
			}
			public override void Append<Tin>(ParameterExpression Parameter, System.Linq.Expressions.Expression Expression, ref IEnumerable<Tin> Enum, bool? __descending, out AppendResult ___Next, out bool success)
			{
				success = true; ___Next = null;
				if (Next != null)
				{
					Next.SortContext.ParameterExpr = Parameter; Next.SortContext.Expression = null; Next.Append<Tin>(ref Enum, __descending, out ___Next, out success);
				}
			}
			protected override void BuildItems()
			{
			}
		}
		private delegate SortableItemList5 GroupProvider();
		private delegate int CountProvider();
		private delegate void IndexAction(int index, int count);
		private delegate void GroupAction(SortableItemList5 group);
	}
}
