#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System;
	
	public partial class FileQueryView : global::System.Windows.DependencyObject, IPagedDocument
	{
		private delegate SortableGridModel TableGetter();
		
		private delegate int CountProvider();
		
		private delegate void IntPairHandler(int first, int second);
		
		private delegate void TableHandler(SortableGridModel table);
		
		public enum SourceKind
		{
			Unknown = 0,
			Native = 1,
			Net = 2,
		}
		
		public partial class FilterRuleSet<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.LastWriteRule<ItemType>
		{
			protected override void BuildSteps()
			{
				SortCriterion[] criteria = new SortCriterion[] {
                        new ColumnGroup<ItemType>(false, false, false, false),
                        new AppTitleColumn<ItemType>(true, false, false, true),
                        new AppVersionColumn<ItemType>(true, false, false, true),
                        new AppCopyrightColumn<ItemType>(true, false, false, false),
                        new DescriptionNode<ItemType>(true, false, false, false),
                        new FavoriteShellEntry<ItemType>(true, false, false, true),
                        new DefaultRuleSet<ItemType>(true, false, false, true),
                        new InListRule<ItemType>(true, false, false, true),
                        new LikeRule<ItemType>(true, false, false, true)
                    };
				global::System.Collections.Generic.List<SortCriterion> enumerable = new global::System.Collections.Generic.List<SortCriterion>(criteria);
				if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == true))
				{
					enumerable.AddRange(new SortCriterion[] {
                            new AssemblyNameRule<ItemType>(false, false, false, true),
                            new CompanyNameRule<ItemType>(false, false, false, true),
                            new BetweenRule<ItemType>(true, false, false, true),
                            new AndGroupRule<ItemType>(true, true, true, false),
                            new BookmarkShellEntry<ItemType>(true, false, false, false),
                            new FormNode<ItemType>(true, true, false, true),
                            new ArchiveCatalogPage<ItemType>(false, false, true, false),
                            new MethodNode<ItemType>(false, false, true, false),
                            new DefaultLayout<ItemType>(false, false, false, false),
                            new ButtonNode<ItemType>(true, true, true, false),
                            new ListNode<ItemType>(true, true, true, false),
                            new ArchiveEntryBuilder<ItemType>(true, true, false, false),
                            new BooleanRule<ItemType>(true, true, false, false),
                            new IdentityRule<ItemType>(true, true, false, false)
                        });
				}
				if ((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized == true))
				{
					enumerable.AddRange(new SortCriterion[] {
                            new ExtraNode<ItemType>(false, false, false)
                        });
				}
				if ((this.DisableDefaultSort == false))
				{
					foreach (SortCriterion criterion in enumerable)
					{
						criterion.DisableDefaultSort = false;
					}
					if ((this.ColumnSource != null))
					{
						foreach (SortCriterion column in this.ColumnSource.Columns)
						{
							{
								if (column is GroupMarker)
								{
									enumerable.Add(column);
									break;
								}
							}
						}
					}
				}
				this.Items = enumerable.ToArray();
			}
		}
		
		public class ExtraNode<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10.ArchiveSort<ItemType>
		{
			public ExtraNode()
			{
			}
			
			public ExtraNode(bool option1, bool option2, bool option3) : 
					base(option1, option2, option3)
			{
			}
			
			public override SortCriterion CreateNew()
			{
				return new ExtraNode<ItemType>();
			}
			
			public override SortCriterion CloneWithSet()
			{
				SortCriterion criterion = base.CloneWithSet();
				((ExtraNode<ItemType>)(criterion)).@set = this.@set;
				return criterion;
			}
		}
		
		public class CurrentTableRule<ItemType> : global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker
		{
			public override string Caption
			{
				get
				{
					return "_998832731";
				}
			}
			
			private SortCriterion nextRule = null;
			
			public CurrentTableRule()
			{
				this.IsGroupOnly = true;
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
			
			public override SortCriterion Next
			{
				get
				{
					return this.nextRule;
				}
				set
				{
					this.nextRule = value;
				}
			}
			
			public override SortCriterion CreateNew()
			{
				return new CurrentTableRule<ItemType>();
			}
			
			public override void AppendChain<TItem>(ref global::System.Collections.Generic.IEnumerable<TItem> @Enum, out bool proceed)
			{
				SortCriterion last;
				this.Append<TItem>(ref @Enum, out last, out proceed);
				if (((last != null) 
							&& ((last.Continuation != null) 
							&& (proceed == true))))
				{
					last.Continuation.AppendChain<TItem>(ref @Enum, out proceed);
				}
			}
			
			public override void Append<TItem>(ref global::System.Collections.Generic.IEnumerable<TItem> @Enum, out SortCriterion last, out bool proceed)
			{
				this.Append<TItem>(ref @Enum, null, out last, out proceed);
			}
			
			public override void Append<TItem>(ref global::System.Collections.Generic.IEnumerable<TItem> @Enum, bool? order, out SortCriterion last, out bool proceed)
			{
				proceed = true;
				last = null;
				if ((this.Next != null))
				{
					this.Next.SortContext.ParameterExpr = this.SortContext.ParameterExpr;
					this.Next.SortContext.BodyExpr = null;
					this.Next.Append<TItem>(ref @Enum, order, out last, out proceed);
				}
			}
			
			public override void Append<TItem>(global::System.Linq.Expressions.ParameterExpression parameter, global::System.Linq.Expressions.Expression expression, ref global::System.Collections.Generic.IEnumerable<TItem> @Enum, bool? order, out SortCriterion last, out bool proceed)
			{
				proceed = true;
				last = null;
				if ((this.Next != null))
				{
					this.Next.SortContext.ParameterExpr = parameter;
					this.Next.SortContext.BodyExpr = null;
					this.Next.Append<TItem>(ref @Enum, order, out last, out proceed);
				}
			}
			
			protected override void BuildRules()
			{
			}
		}
	}
}
#pragma warning restore 1591
