using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Xml.Serialization;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data.Linq.SqlClient;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Data;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListFilter: DependencyObject, IPagedDocument
	{
		public partial class BccSortNode<ItemType>: AppendResult
		{
			protected override void BuildCriteria()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[]{new FileListFilter.BaseRule<ItemType>(false,false,false,false),new FileListFilter.ToSortNode<ItemType>(true,false,false,true),new FileListFilter.CcSortNode<ItemType>(true,false,false,false),new FileListFilter.PrioritySortCriterion<ItemType>(true,true,false,false)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.ArchiveSortOrder<ItemType>(true,false,false,true),new FileListFilter.DateColumn<ItemType>(true,false,false,true),new FileListFilter.RangeRule<ItemType>(true,false,false,true),new FileListFilter.ActionColumn<ItemType>(true,true,false,true),new FileListFilter.FolderShellMenu<ItemType>(true,false,false,false),new FileListFilter.DriveShellMenu<ItemType>(true,false,false,false),new FileListFilter.CutCommand<ItemType>(true,false,false,false),new FileListFilter.CopyCommand<ItemType>(true,false,false,false)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.ArchiveShellMenu<ItemType>(false,false,false,true),new FileListFilter.ClipboardShellMenu<ItemType>(false,false,false,true),new FileListFilter.ExtendedRuleSet<ItemType>(true,false,false,true),new FileListFilter.LinkColumn<ItemType>(true,true,true,false),new FileListFilter.LegacyRuleSet<ItemType>(true,false,false,false),new FileListFilter.BasicRuleSet<ItemType>(true,true,false,true),new FileListFilter.CompactRuleSet<ItemType>(false,false,true,false),new FileListFilter.ChecksumColumn<ItemType>(false,false,true,false),new FileListFilter.HelpCommand<ItemType>(false,false,false,false),new FileListFilter.NotEmptyRule<ItemType>(true,true,true,false),new FileListFilter.ReferenceColumn<ItemType>(true,true,true,false),new FileListFilter.CompactColumnSet<ItemType>(true,true,false,false),new FileListFilter.DetailColumnSet<ItemType>(true,true,false,false),new FileListFilter.EmailRule<ItemType>(true,true,false,false),new FileListFilter.CloseViewCommand<ItemType>(true,true,false,true)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.AuditRule<ItemType>(false,false,false)});
				if(!DisableDefaultSort)
				{
					{
						foreach(AppendResult entry in items)
						{
							item = entry;
							item.DisableDefaultSort = false;
						}
					}
					if(ColumnSource!=null)
					{
						foreach(AppendResult candidate in ColumnSource.Columns)
						{
							item = candidate;
							if(item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}
		public class PrioritySortCriterion<ItemType>: AppendResult
		{
			public PrioritySortCriterion()
			{
			}
			public PrioritySortCriterion(bool isFileAttribute,bool isSet,bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public PrioritySortCriterion(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			public override AppendResult CreateInstance()
			{
				return new FileListFilter.PrioritySortCriterion<ItemType>();
			}
			public override string Name
			{
				get
				{
					return "MsgPriority";
				}
			}
			public override string Property
			{
				get
				{
					return "__1340673056";
				}
			}
			public override AppendResult Next
			{
				get
				{
					return null;
				}
				set
				{
				}
			}
			public override void AppendRemaining<TElement>(ref IEnumerable<TElement> Enum,out bool proceed)
			{
				AppendResult last;
				Append<TElement>(ref Enum,out last,out proceed);
				if(!(last.NextCriterion==null||!proceed))last.NextCriterion.AppendRemaining<TElement>(ref Enum,out proceed);
			}
			public override void Append<TElement>(ref IEnumerable<TElement> Enum,out AppendResult lastResult,out bool proceed)
			{
				Append<TElement>(ref Enum,((bool?)null),out lastResult,out proceed);
			}
			public override void Append<TElement>(ref IEnumerable<TElement> Enum,bool? ascendingOverride,out AppendResult lastResult,out bool proceed)
			{
				proceed = true;
				lastResult = this;
				bool ascending = ascendingOverride!=null?ascendingOverride.Value:DefaultAscending;
				Expression<Func<TElement,int?>> keySelector;
				ParameterExpression parameter=SortContext.CachedParameter??Expression.Parameter(typeof(ItemType),"d");
				if(SortContext.CachedMemberSource==null)keySelector=Expression.Lambda(Expression.PropertyOrField(parameter,"__1340673056"),parameter) as Expression<Func<TElement,int?>>;
				else keySelector=Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource,"__1340673056"),parameter) as Expression<Func<TElement,int?>>;
				Func<TElement,int?> keyFunc=keySelector.Compile();
				if(Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if(ascending)Enum=(Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else Enum=(Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else if(Enum is IQueryable<TElement>)
				{
					if(ascending)Enum=(Enum as IQueryable<TElement>).OrderBy(keySelector);
					else Enum=(Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else if(Enum is IOrderedEnumerable<TElement>)
				{
					if(ascending)Enum=(Enum as IOrderedEnumerable<TElement>).ThenBy(keyFunc);
					else Enum=(Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyFunc);
				}
				else
				{
					if(ascending)Enum=Enum.OrderBy(keyFunc);
					else Enum=Enum.OrderByDescending(keyFunc);
				}
			}
			public override void Append<TElement>(ParameterExpression ParameterExpr,Expression memberSource,ref IEnumerable<TElement> Enum,bool? ascendingOverride,out AppendResult lastResult,out bool proceed)
			{
				proceed = true;
				lastResult = this;
				bool ascending = ascendingOverride!=null?ascendingOverride.Value:DefaultAscending;
				SortContext.CachedParameter=ParameterExpr;
				Expression<Func<TElement,int?>> keySelector=Expression.Lambda(Expression.PropertyOrField(memberSource,"__1340673056"),ParameterExpr) as Expression<Func<TElement,int?>>;
				Func<TElement,int?> keyFunc=keySelector.Compile();
				if(Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					if(ascending)Enum=(Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else Enum=(Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else if(Enum is IQueryable<TElement>)
				{
					if(ascending)Enum=(Enum as IQueryable<TElement>).OrderBy(keySelector);
					else Enum=(Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else if(Enum is IOrderedEnumerable<TElement>)
				{
					if(ascending)Enum=(Enum as IOrderedEnumerable<TElement>).ThenBy(keyFunc);
					else Enum=(Enum as IOrderedEnumerable<TElement>).ThenByDescending(keyFunc);
				}
				else
				{
					if(ascending)Enum=Enum.OrderBy(keyFunc);
					else Enum=Enum.OrderByDescending(keyFunc);
				}
			}
			protected override void BuildCriteria()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[]{new FileListFilter.BaseRule<ItemType>(false,false,false,false),new FileListFilter.ToSortNode<ItemType>(true,false,false,true),new FileListFilter.CcSortNode<ItemType>(true,false,false,false),new FileListFilter.BccSortNode<ItemType>(true,false,false,false)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.ArchiveSortOrder<ItemType>(true,false,false,true),new FileListFilter.DateColumn<ItemType>(true,false,false,true),new FileListFilter.RangeRule<ItemType>(true,false,false,true),new FileListFilter.ActionColumn<ItemType>(true,true,false,true),new FileListFilter.FolderShellMenu<ItemType>(true,false,false,false),new FileListFilter.DriveShellMenu<ItemType>(true,false,false,false),new FileListFilter.CutCommand<ItemType>(true,false,false,false),new FileListFilter.CopyCommand<ItemType>(true,false,false,false)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.ArchiveShellMenu<ItemType>(false,false,false,true),new FileListFilter.ClipboardShellMenu<ItemType>(false,false,false,true),new FileListFilter.ExtendedRuleSet<ItemType>(true,false,false,true),new FileListFilter.LinkColumn<ItemType>(true,true,true,false),new FileListFilter.LegacyRuleSet<ItemType>(true,false,false,false),new FileListFilter.BasicRuleSet<ItemType>(true,true,false,true),new FileListFilter.CompactRuleSet<ItemType>(false,false,true,false),new FileListFilter.ChecksumColumn<ItemType>(false,false,true,false),new FileListFilter.HelpCommand<ItemType>(false,false,false,false),new FileListFilter.NotEmptyRule<ItemType>(true,true,true,false),new FileListFilter.ReferenceColumn<ItemType>(true,true,true,false),new FileListFilter.CompactColumnSet<ItemType>(true,true,false,false),new FileListFilter.DetailColumnSet<ItemType>(true,true,false,false),new FileListFilter.EmailRule<ItemType>(true,true,false,false),new FileListFilter.CloseViewCommand<ItemType>(true,true,false,true)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.AuditRule<ItemType>(false,false,false)});
				if(!DisableDefaultSort)
				{
					{
						foreach(AppendResult entry in items)
						{
							item = entry;
							item.DisableDefaultSort = false;
						}
					}
					if(ColumnSource!=null)
					{
						foreach(AppendResult candidate in ColumnSource.Columns)
						{
							item = candidate;
							if(item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}
		public class CompactSortOrder<ItemType>: FileListView16.MessageUriSorter<ItemType>
		{
			public CompactSortOrder()
			{
			}
			public CompactSortOrder(bool isFileAttribute,bool isSet,bool isNegated) : base(isFileAttribute,isSet,isNegated)
			{
			}
			public CompactSortOrder(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated) : base(isFileAttribute,isSet,isRequired,isNegated)
			{
			}
			public override AppendResult CreateNew()
			{
				return new FileListFilter.CompactSortOrder<ItemType>();
			}
			protected override void BuildSteps()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[]{new FileListFilter.BaseRule<ItemType>(false,false,false,false),new FileListFilter.ToSortNode<ItemType>(true,false,false,true),new FileListFilter.CcSortNode<ItemType>(true,false,false,false),new FileListFilter.BccSortNode<ItemType>(true,false,false,false),new FileListFilter.PrioritySortCriterion<ItemType>(true,true,false,false)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.ArchiveSortOrder<ItemType>(true,false,false,true),new FileListFilter.DateColumn<ItemType>(true,false,false,true),new FileListFilter.RangeRule<ItemType>(true,false,false,true),new FileListFilter.ActionColumn<ItemType>(true,true,false,true),new FileListFilter.FolderShellMenu<ItemType>(true,false,false,false),new FileListFilter.DriveShellMenu<ItemType>(true,false,false,false),new FileListFilter.CutCommand<ItemType>(true,false,false,false),new FileListFilter.CopyCommand<ItemType>(true,false,false,false)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.ArchiveShellMenu<ItemType>(false,false,false,true),new FileListFilter.ClipboardShellMenu<ItemType>(false,false,false,true),new FileListFilter.ExtendedRuleSet<ItemType>(true,false,false,true),new FileListFilter.LinkColumn<ItemType>(true,true,true,false),new FileListFilter.LegacyRuleSet<ItemType>(true,false,false,false),new FileListFilter.BasicRuleSet<ItemType>(true,true,false,true),new FileListFilter.CompactRuleSet<ItemType>(false,false,true,false),new FileListFilter.ChecksumColumn<ItemType>(false,false,true,false),new FileListFilter.HelpCommand<ItemType>(false,false,false,false),new FileListFilter.NotEmptyRule<ItemType>(true,true,true,false),new FileListFilter.ReferenceColumn<ItemType>(true,true,true,false),new FileListFilter.CompactColumnSet<ItemType>(true,true,false,false),new FileListFilter.DetailColumnSet<ItemType>(true,true,false,false),new FileListFilter.EmailRule<ItemType>(true,true,false,false),new FileListFilter.CloseViewCommand<ItemType>(true,true,false,true)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.AuditRule<ItemType>(false,false,false)});
				if(!DisableDefaultSort)
				{
					{
						foreach(AppendResult entry in items)
						{
							item = entry;
							item.DisableDefaultSort = false;
						}
					}
					if(ColumnSource!=null)
					{
						foreach(AppendResult candidate in ColumnSource.Columns)
						{
							item = candidate;
							if(item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}
		public class ArchiveSortOrder<ItemType>: FileListView16.FileIdAscOptions<ItemType>
		{
			public ArchiveSortOrder()
			{
			}
			public ArchiveSortOrder(bool isFileAttribute,bool isSet,bool isNegated) : base(isFileAttribute,isSet,isNegated)
			{
			}
			public ArchiveSortOrder(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated) : base(isFileAttribute,isSet,isRequired,isNegated)
			{
			}
			public override AppendResult CreateInstance()
			{
				return new FileListFilter.ArchiveSortOrder<ItemType>();
			}
			protected override void BuildSteps()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[]{new FileListFilter.BaseRule<ItemType>(false,false,false,false),new FileListFilter.ToSortNode<ItemType>(true,false,false,true),new FileListFilter.CcSortNode<ItemType>(true,false,false,false),new FileListFilter.BccSortNode<ItemType>(true,false,false,false),new FileListFilter.PrioritySortCriterion<ItemType>(true,true,false,false)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.DateColumn<ItemType>(true,false,false,true),new FileListFilter.RangeRule<ItemType>(true,false,false,true),new FileListFilter.ActionColumn<ItemType>(true,true,false,true),new FileListFilter.FolderShellMenu<ItemType>(true,false,false,false),new FileListFilter.DriveShellMenu<ItemType>(true,false,false,false),new FileListFilter.CutCommand<ItemType>(true,false,false,false),new FileListFilter.CopyCommand<ItemType>(true,false,false,false)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.ArchiveShellMenu<ItemType>(false,false,false,true),new FileListFilter.ClipboardShellMenu<ItemType>(false,false,false,true),new FileListFilter.ExtendedRuleSet<ItemType>(true,false,false,true),new FileListFilter.LinkColumn<ItemType>(true,true,true,false),new FileListFilter.LegacyRuleSet<ItemType>(true,false,false,false),new FileListFilter.BasicRuleSet<ItemType>(true,true,false,true),new FileListFilter.CompactRuleSet<ItemType>(false,false,true,false),new FileListFilter.ChecksumColumn<ItemType>(false,false,true,false),new FileListFilter.HelpCommand<ItemType>(false,false,false,false),new FileListFilter.NotEmptyRule<ItemType>(true,true,true,false),new FileListFilter.ReferenceColumn<ItemType>(true,true,true,false),new FileListFilter.CompactColumnSet<ItemType>(true,true,false,false),new FileListFilter.DetailColumnSet<ItemType>(true,true,false,false),new FileListFilter.EmailRule<ItemType>(true,true,false,false),new FileListFilter.CloseViewCommand<ItemType>(true,true,false,true)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.AuditRule<ItemType>(false,false,false)});
				if(!DisableDefaultSort)
				{
					{
						foreach(AppendResult entry in items)
						{
							item = entry;
							item.DisableDefaultSort = false;
						}
					}
					if(ColumnSource!=null)
					{
						foreach(AppendResult candidate in ColumnSource.Columns)
						{
							item = candidate;
							if(item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}
		public class DateColumn<ItemType>: FileListView16.FileIdOptions1<ItemType>
		{
			public DateColumn()
			{
			}
			public DateColumn(bool isFileAttribute,bool isSet,bool isNegated) : base(isFileAttribute,isSet,isNegated)
			{
			}
			public DateColumn(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated) : base(isFileAttribute,isSet,isRequired,isNegated)
			{
			}
			public override AppendResult CreateInstance()
			{
				return new FileListFilter.DateColumn<ItemType>();
			}
			protected override void BuildSteps()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[]{new FileListFilter.BaseRule<ItemType>(false,false,false,false),new FileListFilter.ToSortNode<ItemType>(true,false,false,true),new FileListFilter.CcSortNode<ItemType>(true,false,false,false),new FileListFilter.BccSortNode<ItemType>(true,false,false,false),new FileListFilter.PrioritySortCriterion<ItemType>(true,true,false,false)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.ArchiveSortOrder<ItemType>(true,false,false,true),new FileListFilter.RangeRule<ItemType>(true,false,false,true),new FileListFilter.ActionColumn<ItemType>(true,true,false,true),new FileListFilter.FolderShellMenu<ItemType>(true,false,false,false),new FileListFilter.DriveShellMenu<ItemType>(true,false,false,false),new FileListFilter.CutCommand<ItemType>(true,false,false,false),new FileListFilter.CopyCommand<ItemType>(true,false,false,false)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.ArchiveShellMenu<ItemType>(false,false,false,true),new FileListFilter.ClipboardShellMenu<ItemType>(false,false,false,true),new FileListFilter.ExtendedRuleSet<ItemType>(true,false,false,true),new FileListFilter.LinkColumn<ItemType>(true,true,true,false),new FileListFilter.LegacyRuleSet<ItemType>(true,false,false,false),new FileListFilter.BasicRuleSet<ItemType>(true,true,false,true),new FileListFilter.CompactRuleSet<ItemType>(false,false,true,false),new FileListFilter.ChecksumColumn<ItemType>(false,false,true,false),new FileListFilter.HelpCommand<ItemType>(false,false,false,false),new FileListFilter.NotEmptyRule<ItemType>(true,true,true,false),new FileListFilter.ReferenceColumn<ItemType>(true,true,true,false),new FileListFilter.CompactColumnSet<ItemType>(true,true,false,false),new FileListFilter.DetailColumnSet<ItemType>(true,true,false,false),new FileListFilter.EmailRule<ItemType>(true,true,false,false),new FileListFilter.CloseViewCommand<ItemType>(true,true,false,true)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.AuditRule<ItemType>(false,false,false)});
				if(!DisableDefaultSort)
				{
					{
						foreach(AppendResult entry in items)
						{
							item = entry;
							item.DisableDefaultSort = false;
						}
					}
					if(ColumnSource!=null)
					{
						foreach(AppendResult candidate in ColumnSource.Columns)
						{
							item = candidate;
							if(item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}
		public class RangeRule<ItemType>: FileListView16.CloseFileItem<ItemType>
		{
			public RangeRule()
			{
			}
			public RangeRule(bool isFileAttribute,bool isSet,bool isNegated) : base(isFileAttribute,isSet,isNegated)
			{
			}
			public RangeRule(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated) : base(isFileAttribute,isSet,isRequired,isNegated)
			{
			}
			public override AppendResult CreateInstance()
			{
				return new FileListFilter.RangeRule<ItemType>();
			}
			protected override void BuildColumns()
			{
				List<AppendResult> items;
				AppendResult item;
				items = new List<AppendResult>(new AppendResult[]{new FileListFilter.BaseRule<ItemType>(false,false,false,false),new FileListFilter.ToSortNode<ItemType>(true,false,false,true),new FileListFilter.CcSortNode<ItemType>(true,false,false,false),new FileListFilter.BccSortNode<ItemType>(true,false,false,false),new FileListFilter.PrioritySortCriterion<ItemType>(true,true,false,false)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.ArchiveSortOrder<ItemType>(true,false,false,true),new FileListFilter.DateColumn<ItemType>(true,false,false,true),new FileListFilter.ActionColumn<ItemType>(true,true,false,true),new FileListFilter.FolderShellMenu<ItemType>(true,false,false,false),new FileListFilter.DriveShellMenu<ItemType>(true,false,false,false),new FileListFilter.CutCommand<ItemType>(true,false,false,false),new FileListFilter.CopyCommand<ItemType>(true,false,false,false)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.ArchiveShellMenu<ItemType>(false,false,false,true),new FileListFilter.ClipboardShellMenu<ItemType>(false,false,false,true),new FileListFilter.ExtendedRuleSet<ItemType>(true,false,false,true),new FileListFilter.LinkColumn<ItemType>(true,true,true,false),new FileListFilter.LegacyRuleSet<ItemType>(true,false,false,false),new FileListFilter.BasicRuleSet<ItemType>(true,true,false,true),new FileListFilter.CompactRuleSet<ItemType>(false,false,true,false),new FileListFilter.ChecksumColumn<ItemType>(false,false,true,false),new FileListFilter.HelpCommand<ItemType>(false,false,false,false),new FileListFilter.NotEmptyRule<ItemType>(true,true,true,false),new FileListFilter.ReferenceColumn<ItemType>(true,true,true,false),new FileListFilter.CompactColumnSet<ItemType>(true,true,false,false),new FileListFilter.DetailColumnSet<ItemType>(true,true,false,false),new FileListFilter.EmailRule<ItemType>(true,true,false,false),new FileListFilter.CloseViewCommand<ItemType>(true,true,false,true)});
				if(FileSystemSyncView.IsInitialized)items.AddRange(new AppendResult[]{new FileListFilter.AuditRule<ItemType>(false,false,false)});
				if(!DisableDefaultSort)
				{
					{
						foreach(AppendResult entry in items)
						{
							item = entry;
							item.DisableDefaultSort = false;
						}
					}
					if(ColumnSource!=null)
					{
						foreach(AppendResult candidate in ColumnSource.Columns)
						{
							item = candidate;
							if(item is GroupMarker)
							{
								items.Add(item);
								break;
							}
						}
					}
				}
				Items = items.ToArray();
			}
		}
		public partial class ActionColumn<ItemType>: FileListView16.FileIdOptions3<ItemType>
		{
			public ActionColumn()
			{
			}
			public ActionColumn(bool isFileAttribute,bool isSet,bool isNegated) : base(isFileAttribute,isSet,isNegated)
			{
			}
			public ActionColumn(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated) : base(isFileAttribute,isSet,isRequired,isNegated)
			{
			}
			public override AppendResult CreateCopy()
			{
				return new FileListFilter.ActionColumn<ItemType>();
			}
		}
	}
}
