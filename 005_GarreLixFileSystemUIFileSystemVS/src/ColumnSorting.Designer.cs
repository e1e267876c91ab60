namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows;
	using System.Windows.Controls;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	
	public partial class ColumnSorting : DependencyObject , IPagedDocument
	{
		public partial class ChildFlags<ItemType> : AppendResult
		{
			protected override void BuildChildren()
			{
				List<AppendResult> global_sets = new List<AppendResult>(new AppendResult[]
				{
				new ApplicationIdSort<ItemType>(false, false, false, false), new AppIdFlags<ItemType>(false, false, false, false), new AssocWeightSort<ItemType>(true, true, false, false), new CmdLineParametersSort<ItemType>(true, false, false, false)
				});
				if (FileSystemSyncView.IsInitialized)
				{
					global_sets.AddRange(new AppendResult[]
					{
					new DataProcApplicationRefNode<ItemType>(false, false, false), new ArchiveSort<ItemType>(false, false, false)
					});
				}
				if (DisableDefaultSort == false)
				{
					foreach (AppendResult entry in global_sets) {
						var current = entry;
						current.DisableDefaultSort = false;
					}
					if (ColumnSource != null)
					{
						foreach (AppendResult entry in ColumnSource.Columns)
						{
							var current = entry;
							if (current is SortMarker)
							{
								global_sets.Add(current);
								break;
							}
						}
					}
				}
				Items = global_sets.ToArray();
			}
		}
        
		public class DataProcApplicationRefNode<ItemType> : AppendResult 
		{
			private AppendResult nextNode = null;
			
			protected ShellDataQuery set = null;
			public DataProcApplicationRefNode()
			{
				IsGroupOnly = true;
				DisableDefaultSort = false;
			}
			
			public DataProcApplicationRefNode(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsGroupOnly = true;
				IsNegated = isNegated;
				DisableDefaultSort = false;
			}
			
			public override AppendResult CreateEmpty()
			{
				return new ColumnSorting.DataProcApplicationRefNode<ItemType>();
			}
			public override AppendResult Clone()
			{
				AppendResult copy = base.Clone();
				(copy as ColumnSorting.DataProcApplicationRefNode<ItemType>).set = set;
				return copy;
			}
			public override string Name {
				get {
					return "DataProcApplicationRef";
				}
			}
			public override string Property {
				get {
					return "__1933373991";
				}
			}
			public override AppendResult Next {
				get
				{
					return nextNode;
				}
				set {
					nextNode = value;
				}
			}
			public override void Walk<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool hit)
			{
				AppendResult next;
				this.Append<TElement>(ref Enum, out next, out hit);
				if (next != null && next.Continuation != null && hit == true)
				{
					next.Continuation.Walk<TElement>(ref Enum, out hit); return;
				}
			}
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult next, out bool hit)
			{
				this.Append<TElement>(ref Enum, null, out next, out hit);
			}
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? option, out AppendResult next, out bool hit)
			{
				hit = true;
				next = null;
				if (Next != null)
				{
					System.Linq.Expressions.Expression member;
					System.Linq.Expressions.ParameterExpression parameter = (SortContext.CachedParameter == null) ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
					if (SortContext.CachedMemberSource == null)
						member = System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1933373991");
					else
						member = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource,  "__1933373991");
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = member;
					Next.Append<TElement>(parameter, member, ref Enum, option, out next, out hit); return;
				}
			}
			
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression member, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? option, out AppendResult next, out bool hit)
			{
				hit = true;
				next = null;
				if (Next != null)
				{
					SortContext.CachedParameter = parameter;
					SortContext.CachedMemberSource = member;
					member = System.Linq.Expressions.Expression.PropertyOrField(member, "__1933373991");
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = member;
					Next.Append<TElement>(parameter, member, ref Enum, option, out next, out hit); return;
				}
			}
			
			protected override void BuildChildren()
			{
				set = new ShellDataQuery();
				set.BuildNodes(true);
				List<AppendResult> list = new List<AppendResult>();
				foreach (FileNode setd in set.SortedItems)
				{
					list.Add(setd.SortStep);
					setd.SortStep.DisableDefaultSort = false;
				}
				Items = list.ToArray();
			}
		}

		public class ArchiveSort<ItemType> : AppendResult 
		{
			private AppendResult nextNode = null;
			
			protected FileSystemVShellView set = null;
			public ArchiveSort()
			{
				IsGroupOnly = true;
				DisableDefaultSort = false;
			}
			
			public ArchiveSort(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsGroupOnly = true;
				IsNegated = isNegated;
				DisableDefaultSort = false;
			}
			
			public override AppendResult CreateEmpty()
			{
				return new ColumnSorting.ArchiveSort<ItemType>();
			}
			public override AppendResult Clone()
			{
				AppendResult copy = base.Clone();
				(copy as ColumnSorting.ArchiveSort<ItemType>).set = set;
				return copy;
			}
			public override string Name {
				get {
					return "FileCustomAudioStreamRef";
				}
			}
			public override string Property {
				get {
					return "__1485211145";
				}
			}
			public override AppendResult Next {
				get
				{
					return nextNode;
				}
				set {
					nextNode = value;
				}
			}
			public override void Walk<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool hit)
			{
				AppendResult next;
				this.Append<TElement>(ref Enum, out next, out hit);
				if (next != null && next.Continuation != null && hit == true)
				{
					next.Continuation.Walk<TElement>(ref Enum, out hit); return;
				}
			}
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult next, out bool hit)
			{
				this.Append<TElement>(ref Enum, null, out next, out hit);
			}
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? option, out AppendResult next, out bool hit)
			{
				hit = true;
				next = null;
				if (Next != null)
				{
					System.Linq.Expressions.Expression member;
					System.Linq.Expressions.ParameterExpression parameter = (SortContext.CachedParameter == null) ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
					if (SortContext.CachedMemberSource == null)
						member = System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1485211145");
					else
						member = System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource,  "__1485211145");
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = member;
					Next.Append<TElement>(parameter, member, ref Enum, option, out next, out hit); return;
				}
			}
			
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression member, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? option, out AppendResult next, out bool hit)
			{
				hit = true;
				next = null;
				if (Next != null)
				{
					SortContext.CachedParameter = parameter;
					SortContext.CachedMemberSource = member;
					member = System.Linq.Expressions.Expression.PropertyOrField(member, "__1485211145");
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = member;
					Next.Append<TElement>(parameter, member, ref Enum, option, out next, out hit); return;
				}
			}
			
			protected override void BuildChildren()
			{
				set = new FileSystemVShellView();
				set.BuildNodes(true);
				List<AppendResult> list = new List<AppendResult>();
				foreach (FileNode setd in set.SortedItems)
				{
					list.Add(setd.SortStep);
					setd.SortStep.DisableDefaultSort = false;
				}
				Items = list.ToArray();
			}
		}
		
		public class CurrentTableNode<ItemType> : SortMarker 
		{
            public override string NodeKey {
				get {
					return "_444095422";
				}
			}
			private AppendResult nextNode = null;
			
			public CurrentTableNode()
			{
				IsGroupOnly = true;
			}
			public override string Name {
				get {
					return "CurrentTable";
				}
			}
			public override string Property {
				get {
					return "__1879299157";
				}
			}
			public override AppendResult Next {
				get
				{
					return nextNode;
				}
				set {
					nextNode = value;
				}
			}
			public override AppendResult CreateEmpty()
			{
				return new ColumnSorting.CurrentTableNode<ItemType>();
			}
			public override void Walk<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool hit)
			{
				AppendResult next;
				this.Append<TElement>(ref Enum, out next, out hit);
				if (next != null && next.Continuation != null && hit == true)
				{
					next.Continuation.Walk<TElement>(ref Enum, out hit); return;
				}
			}
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult next, out bool hit)
			{
				this.Append<TElement>(ref Enum, null, out next, out hit);
			}
			
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? option, out AppendResult next, out bool hit)
			{
				hit = true;
				next = null;
				if (Next != null)
				{
					Next.SortContext.CachedParameter = SortContext.CachedParameter;
					Next.SortContext.CachedMemberSource = null;
					Next.Append<TElement>(ref Enum, option, out next, out hit); return;
				}
			}
			
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression member, ref System.Collections.Generic.IEnumerable<TElement> Enum, bool? option, out AppendResult next, out bool hit)
			{
				hit = true;
				next = null;
				if (Next != null)
				{
					Next.SortContext.CachedParameter = parameter;
					Next.SortContext.CachedMemberSource = null;
					Next.Append<TElement>(ref Enum, option, out next, out hit); return;
				}
			}
			
			protected override void BuildChildren()
			{
			}
		}

		
		#region Delegates
		private delegate FileListModel CreatePageDelegate();
		
		private delegate int CountSelector();
		
		private delegate void FillWindowDelegate(int first, int count);
		
		private delegate void AddPageDelegate(FileListModel page);
		#endregion
	}
}
