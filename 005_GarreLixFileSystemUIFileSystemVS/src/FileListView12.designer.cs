namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Windows;
	using Expression = System.Linq.Expressions.Expression;

	public partial class FileListView12 : DependencyObject, IPagedDocument
	{
		public partial class FileItemQuery<ItemType> : FileQueryBase<ItemType>
		where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			public override IEnumerable<ItemType> BuildQuery(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry _Entry, out bool __Valid)
			{
				__Valid = true;

				IEnumerable<ItemType> _Source_ = Source is IQueryable<ItemType> ?
						Source.AsQueryable().Select (d => d) :
						Source.Select (d => d);

				AppendResult _UI_OrderBy;

				QueryContext.SortOrder.Append<ItemType>(ref _Source_, QueryContext.Ascending, out _UI_OrderBy, out __Valid);
				if (!__Valid) return null;

				if (_UI_OrderBy != null && _UI_OrderBy.NextInChain != null)
				{
					_UI_OrderBy.NextInChain.ContinueSort<ItemType>(ref _Source_, out __Valid);
					if (!__Valid) return null;
				}

				if (columns != null && columns.Length > 0)
				{
					foreach (var _Column in columns)
					{
						_Column.Sorter.Append<ItemType>(ref _Source_, QueryContext.Ascending, out _UI_OrderBy, out __Valid);
						if (!__Valid) return null;
					}
				}

				Expression<Func<ItemType, bool>> _UI_WhereCondition = null;
				Func<ItemType, bool> _UI_LargeUnit_WhereCondition_Original = null;
				Func<ItemType, bool> _UI_LargeUnit_WhereCondition = null;

				ParameterExpression _ParameterExpression;
				if (_UI_ComposeFilterCondition != null)
					_ParameterExpression = _UI_ComposeFilterCondition.Parameters [0];
				else
				{
					if (_UI_ParameterExpression == null)
						_UI_ParameterExpression = Expression.Parameter(typeof(ItemType), "d");
					_ParameterExpression = _UI_ParameterExpression;
				}

				var _ColumnNames = new List<string>();
				if (columns != null)
				{
					foreach (var _Column in columns)
						_ColumnNames.Add (_Column.Name);
				}

				this.BuildPredicate(_Entry, _ColumnNames.ToArray(), _ParameterExpression,
																out _UI_WhereCondition, out _UI_LargeUnit_WhereCondition_Original, out __Valid);

				if (!__Valid)
					return null;

				if (_UI_ComposeFilterCondition != null)
				{
					if (_UI_WhereCondition != null)
					{
						var _Expression = Expression.AndAlso(_UI_WhereCondition.Body, _UI_ComposeFilterCondition.Body);
						_UI_WhereCondition = Expression.Lambda<Func<ItemType, bool>>(_Expression, _ParameterExpression);

						Func<ItemType, bool> _UI_LargeUnit_WhereCondition_Original_Func = _UI_LargeUnit_WhereCondition_Original;

						_UI_LargeUnit_WhereCondition = ((d) =>
							_UI_LargeUnit_WhereCondition_Original_Func(d) && this._UI_ComposeFilterCondition_Funct(d));
					}
					else
					{
						_UI_WhereCondition = _UI_ComposeFilterCondition;
						_UI_LargeUnit_WhereCondition_Original = _UI_ComposeFilterCondition_Funct;
					}
				}

				if (_UI_WhereCondition != null)
				{
					if (_Source_ is IQueryable<ItemType>)
						_Source_ = (_Source_ as IQueryable<ItemType>).Where (_UI_WhereCondition);
					else
						_Source_ = _Source_.Where (_UI_LargeUnit_WhereCondition ?? _UI_LargeUnit_WhereCondition_Original);
				}

				return _Source_;
			}
		}

		public class NameColumn<ItemType> : AppendResult
		{
			public NameColumn()
			{
			}

			public NameColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public NameColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult Clone()
			{
				return new NameColumn<ItemType>();
			}

			public override string Name
			{
				get
				{
					return "FileID";
				}
			}

			public override string Property
			{
				get
				{
					return "Label";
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

			public override void ContinueSort<LargeUnit_Name>(ref IEnumerable<LargeUnit_Name> Enum, out bool _Valid)
			{
				AppendResult _NextOrderBy;
				Append<LargeUnit_Name>(ref Enum, out _NextOrderBy, out _Valid);
				if(_NextOrderBy.NextInChain == null || !_Valid)
					return;

				_NextOrderBy.NextInChain.ContinueSort<LargeUnit_Name>(ref Enum, out _Valid);
			}

			public override void Append<LargeUnit_Name>(ref IEnumerable<LargeUnit_Name> Enum, out AppendResult _NextOrderBy, out bool _Valid)
			{
				Append<LargeUnit_Name>(ref Enum, null, out _NextOrderBy, out _Valid);
			}

			public override void Append<LargeUnit_Name>(ref IEnumerable<LargeUnit_Name> Enum, bool? _Ascending, out AppendResult _NextOrderBy, out bool _Valid)
			{
				_Valid = true;

				_NextOrderBy = this;
				var _AscendingFlag_ = _Ascending.HasValue ? _Ascending.Value : DefaultAscending;

				Expression<Func<LargeUnit_Name, string>> _Expression;

				var _ParameterExpression = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");

				var _Member = SortContext.CachedMemberSource == null ?
								Expression.PropertyOrField(_ParameterExpression, "Label") :
								Expression.PropertyOrField(SortContext.CachedMemberSource, "Label");
				var _Lambda = Expression.Lambda(_Member, _ParameterExpression);

				_Expression = _Lambda as Expression<Func<LargeUnit_Name, string>>;

				var _Method = _Expression.Compile();

				if (Enum is System.Linq.IOrderedQueryable<LargeUnit_Name> && (Enum as System.Linq.IQueryable<LargeUnit_Name>).Expression.Type == typeof(System.Linq.IOrderedQueryable<LargeUnit_Name>))
				{
					if (_AscendingFlag_)
						Enum = (Enum as System.Linq.IOrderedQueryable<LargeUnit_Name>).ThenBy (_Expression);
					else
						Enum = (Enum as System.Linq.IOrderedQueryable<LargeUnit_Name>).ThenByDescending (_Expression);

				}
				else if (Enum is IQueryable<LargeUnit_Name>)
				{
					if (_AscendingFlag_)
						Enum = (Enum as IQueryable<LargeUnit_Name>).OrderBy (_Expression);
					else
						Enum = (Enum as IQueryable<LargeUnit_Name>).OrderByDescending (_Expression);
				}
				else if (Enum is IOrderedEnumerable<LargeUnit_Name>)
				{
					if (_AscendingFlag_)
						Enum = (Enum as IOrderedEnumerable<LargeUnit_Name>).ThenBy (_Method as Func<LargeUnit_Name, string>);
					else
						Enum = (Enum as IOrderedEnumerable<LargeUnit_Name>).ThenByDescending (_Method as Func<LargeUnit_Name, string>);
				}
				else
				{
					if (_AscendingFlag_)
						Enum = Enum.OrderBy(_Method as Func<LargeUnit_Name, string>);
					else
						Enum = Enum.OrderByDescending(_Method as Func<LargeUnit_Name, string>);
				}
			
			}

			public override void Append<LargeUnit_Name>(ParameterExpression _UI_ParameterExpression, Expression _UI_SimpleToPropertyExpression, ref IEnumerable<LargeUnit_Name> Enum, bool? _Ascending, out AppendResult _NextOrderBy, out bool _Valid)
			{
				_Valid = true;
				_NextOrderBy = this;
				var _AscendingFlag_ = _Ascending.HasValue ? _Ascending.Value : DefaultAscending;

				SortContext.CachedParameter = _UI_ParameterExpression;
				var _Lambda = Expression.Lambda(Expression.PropertyOrField(_UI_SimpleToPropertyExpression, "Label"), _UI_ParameterExpression);

				Expression<Func<LargeUnit_Name, string>> _Expression = _Lambda as Expression<Func<LargeUnit_Name, string>>;

				var _Method = _Expression.Compile();

				if (Enum is System.Linq.IOrderedQueryable<LargeUnit_Name> && (Enum as System.Linq.IQueryable<LargeUnit_Name>).Expression.Type == typeof(System.Linq.IOrderedQueryable<LargeUnit_Name>))
				{
					if (_AscendingFlag_)
						Enum = (Enum as System.Linq.IOrderedQueryable<LargeUnit_Name>).ThenBy (_Expression);
					else
						Enum = (Enum as System.Linq.IOrderedQueryable<LargeUnit_Name>).ThenByDescending (_Expression);

				}
				else if (Enum is IQueryable<LargeUnit_Name>)
				{
					if (_AscendingFlag_)
						Enum = (Enum as IQueryable<LargeUnit_Name>).OrderBy (_Expression);
					else
						Enum = (Enum as IQueryable<LargeUnit_Name>).OrderByDescending (_Expression);
				}
				else if (Enum is IOrderedEnumerable<LargeUnit_Name>)
				{
					if (_AscendingFlag_)
						Enum = (Enum as IOrderedEnumerable<LargeUnit_Name>).ThenBy (_Method as Func<LargeUnit_Name, string>);
					else
						Enum = (Enum as IOrderedEnumerable<LargeUnit_Name>).ThenByDescending (_Method as Func<LargeUnit_Name, string>);
				}
				else
				{
					if (_AscendingFlag_)
						Enum = Enum.OrderBy(_Method as Func<LargeUnit_Name, string>);
					else
						Enum = Enum.OrderByDescending(_Method as Func<LargeUnit_Name, string>);
				}
					
			}

			protected override void BuildColumns()
			{
				var _Columns = new List<AppendResult>
				{
					new CameraModelColumn<ItemType>(true, false, false, false), 
					new CameraManufacturerColumn<ItemType>(true, false, false, false), 
					new ApertureSort<ItemType>(true, false, false, false), 
					new GpsAltitudeRefSort<ItemType>(true, false, false, false), 
					new BookmarkItem<ItemType>(true, false, false, false), 
					new ExifSortCriterion4<ItemType>(true, false, false, false), 
					new CopyrightColumn<ItemType>(true, false, false, false), 
					new ExifSortCriterion6<ItemType>(true, false, false, false), 
					new ExifSortCriterion7<ItemType>(true, false, false, false)};
				
				if (FileSystemSyncView.IsInitialized)
				{
					_Columns.AddRange(new AppendResult[]{
					new SizeColumn<ItemType>(true, false, false, false), 
					new DateColumn<ItemType>(true, false, false, false), 
					new TypeColumn<ItemType>(true, false, false, false), 
					new ArchiveNode<ItemType>(true, true, false, false), 
					new OwnerColumn<ItemType>(true, false, false, false), 
					new PathColumn<ItemType>(true, false, false, false), 
					new CopyrightSort<ItemType>(true, true, false, false), 
					new ModifiedColumn<ItemType>(true, true, false, false)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					_Columns.AddRange(new AppendResult[]{
					new CheckColumn2<ItemType>(false, false, false, true), 
					new CheckColumn<ItemType>(false, false, false, true), 
					new ApertureColumn<ItemType>(true, false, false, true), 
					new ActionColumn2<ItemType>(true, true, true, false), 
					new ExifSortCriterion20<ItemType>(true, false, false, false), 
					new TagColumn<ItemType>(true, true, false, true), 
					new AccessColumn<ItemType>(false, false, true, false), 
					new CommentColumn<ItemType>(false, false, true, false), 
					new CommentColumn2<ItemType>(false, false, false, false), 
					new ChecksumColumn2<ItemType>(true, true, true, false), 
					new CardView<ItemType>(true, true, true, false), 
					new DefaultColumnSet<ItemType>(true, true, false, false), 
					new ActionColumn<ItemType>(true, true, false, false), 
					new ChecksumColumn<ItemType>(true, true, false, false), 
					new CameraOwnerSort<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					_Columns.AddRange(new AppendResult[]{
					new ExifSortCriterion31<ItemType>(false, false, false)});
				}

				if (!DisableDefaultSort)
				{
					foreach (var _Column in _Columns)
					{
						var _ColumnItem = _Column;
						_ColumnItem.DisableDefaultSort = false;
					}

					if (ColumnSource != null)
					{
						foreach (AppendResult _SourceColumn in ColumnSource.Columns)
						{
							var _ColumnItem = _SourceColumn; 
							if (_ColumnItem is GroupMarker)
							{
								_Columns.Add (_ColumnItem);
								break;
							}
						}
					}
				}

				Items = _Columns.ToArray();
			}
		}

		public class CameraModelColumn<ItemType> : AppendResult
		{
			public CameraModelColumn()
			{
			}

			public CameraModelColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public CameraModelColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult Clone()
			{
				return new CameraModelColumn<ItemType>();
			}

			public override string Name
			{
				get
				{
					return "CameraModel";
				}
			}

			public override string Property
			{
				get
				{
					return "__1907284182";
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

			public override void ContinueSort<LargeUnit_Name>(ref IEnumerable<LargeUnit_Name> Enum, out bool _Valid)
			{
				AppendResult _NextOrderBy;
				Append<LargeUnit_Name>(ref Enum, out _NextOrderBy, out _Valid);
				if(_NextOrderBy.NextInChain == null || !_Valid)
					return;

				_NextOrderBy.NextInChain.ContinueSort<LargeUnit_Name>(ref Enum, out _Valid);
			}

			public override void Append<LargeUnit_Name>(ref IEnumerable<LargeUnit_Name> Enum, out AppendResult _NextOrderBy, out bool _Valid)
			{
				Append<LargeUnit_Name>(ref Enum, null, out _NextOrderBy, out _Valid);
			}

			public override void Append<LargeUnit_Name>(ref IEnumerable<LargeUnit_Name> Enum, bool? _Ascending, out AppendResult _NextOrderBy, out bool _Valid)
			{
				_Valid = true;

				_NextOrderBy = this;
				var _AscendingFlag_ = _Ascending.HasValue ? _Ascending.Value : DefaultAscending;

				Expression<Func<LargeUnit_Name, string>> _Expression;

				var _ParameterExpression = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");

				var _Member = SortContext.CachedMemberSource == null ?
								Expression.PropertyOrField(_ParameterExpression, "__1907284182") :
								Expression.PropertyOrField(SortContext.CachedMemberSource, "__1907284182");
				var _Lambda = Expression.Lambda(_Member, _ParameterExpression);

				_Expression = _Lambda as Expression<Func<LargeUnit_Name, string>>;

				var _Method = _Expression.Compile();

				if (Enum is System.Linq.IOrderedQueryable<LargeUnit_Name> && (Enum as System.Linq.IQueryable<LargeUnit_Name>).Expression.Type == typeof(System.Linq.IOrderedQueryable<LargeUnit_Name>))
				{
					if (_AscendingFlag_)
						Enum = (Enum as System.Linq.IOrderedQueryable<LargeUnit_Name>).ThenBy (_Expression);
					else
						Enum = (Enum as System.Linq.IOrderedQueryable<LargeUnit_Name>).ThenByDescending (_Expression);

				}
				else if (Enum is IQueryable<LargeUnit_Name>)
				{
					if (_AscendingFlag_)
						Enum = (Enum as IQueryable<LargeUnit_Name>).OrderBy (_Expression);
					else
						Enum = (Enum as IQueryable<LargeUnit_Name>).OrderByDescending (_Expression);
				}
				else if (Enum is IOrderedEnumerable<LargeUnit_Name>)
				{
					if (_AscendingFlag_)
						Enum = (Enum as IOrderedEnumerable<LargeUnit_Name>).ThenBy (_Method as Func<LargeUnit_Name, string>);
					else
						Enum = (Enum as IOrderedEnumerable<LargeUnit_Name>).ThenByDescending (_Method as Func<LargeUnit_Name, string>);
				}
				else
				{
					if (_AscendingFlag_)
						Enum = Enum.OrderBy(_Method as Func<LargeUnit_Name, string>);
					else
						Enum = Enum.OrderByDescending(_Method as Func<LargeUnit_Name, string>);
				}
			
			}

			public override void Append<LargeUnit_Name>(ParameterExpression _UI_ParameterExpression, Expression _UI_SimpleToPropertyExpression, ref IEnumerable<LargeUnit_Name> Enum, bool? _Ascending, out AppendResult _NextOrderBy, out bool _Valid)
			{
				_Valid = true;
				_NextOrderBy = this;
				var _AscendingFlag_ = _Ascending.HasValue ? _Ascending.Value : DefaultAscending;

				SortContext.CachedParameter = _UI_ParameterExpression;
				var _Lambda = Expression.Lambda(Expression.PropertyOrField(_UI_SimpleToPropertyExpression, "__1907284182"), _UI_ParameterExpression);

				Expression<Func<LargeUnit_Name, string>> _Expression = _Lambda as Expression<Func<LargeUnit_Name, string>>;

				var _Method = _Expression.Compile();

				if (Enum is System.Linq.IOrderedQueryable<LargeUnit_Name> && (Enum as System.Linq.IQueryable<LargeUnit_Name>).Expression.Type == typeof(System.Linq.IOrderedQueryable<LargeUnit_Name>))
				{
					if (_AscendingFlag_)
						Enum = (Enum as System.Linq.IOrderedQueryable<LargeUnit_Name>).ThenBy (_Expression);
					else
						Enum = (Enum as System.Linq.IOrderedQueryable<LargeUnit_Name>).ThenByDescending (_Expression);

				}
				else if (Enum is IQueryable<LargeUnit_Name>)
				{
					if (_AscendingFlag_)
						Enum = (Enum as IQueryable<LargeUnit_Name>).OrderBy (_Expression);
					else
						Enum = (Enum as IQueryable<LargeUnit_Name>).OrderByDescending (_Expression);
				}
				else if (Enum is IOrderedEnumerable<LargeUnit_Name>)
				{
					if (_AscendingFlag_)
						Enum = (Enum as IOrderedEnumerable<LargeUnit_Name>).ThenBy (_Method as Func<LargeUnit_Name, string>);
					else
						Enum = (Enum as IOrderedEnumerable<LargeUnit_Name>).ThenByDescending (_Method as Func<LargeUnit_Name, string>);
				}
				else
				{
					if (_AscendingFlag_)
						Enum = Enum.OrderBy(_Method as Func<LargeUnit_Name, string>);
					else
						Enum = Enum.OrderByDescending(_Method as Func<LargeUnit_Name, string>);
				}
					
			}

			protected override void BuildColumns()
			{
				var _Columns = new List<AppendResult>
				{
					new NameColumn<ItemType>(false, false, false, false), 
					new CameraManufacturerColumn<ItemType>(true, false, false, false), 
					new ApertureSort<ItemType>(true, false, false, false), 
					new GpsAltitudeRefSort<ItemType>(true, false, false, false), 
					new BookmarkItem<ItemType>(true, false, false, false), 
					new ExifSortCriterion4<ItemType>(true, false, false, false), 
					new CopyrightColumn<ItemType>(true, false, false, false), 
					new ExifSortCriterion6<ItemType>(true, false, false, false), 
					new ExifSortCriterion7<ItemType>(true, false, false, false)};
				
				if (FileSystemSyncView.IsInitialized)
				{
					_Columns.AddRange(new AppendResult[]{
					new SizeColumn<ItemType>(true, false, false, false), 
					new DateColumn<ItemType>(true, false, false, false), 
					new TypeColumn<ItemType>(true, false, false, false), 
					new ArchiveNode<ItemType>(true, true, false, false), 
					new OwnerColumn<ItemType>(true, false, false, false), 
					new PathColumn<ItemType>(true, false, false, false), 
					new CopyrightSort<ItemType>(true, true, false, false), 
					new ModifiedColumn<ItemType>(true, true, false, false)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					_Columns.AddRange(new AppendResult[]{
					new CheckColumn2<ItemType>(false, false, false, true), 
					new CheckColumn<ItemType>(false, false, false, true), 
					new ApertureColumn<ItemType>(true, false, false, true), 
					new ActionColumn2<ItemType>(true, true, true, false), 
					new ExifSortCriterion20<ItemType>(true, false, false, false), 
					new TagColumn<ItemType>(true, true, false, true), 
					new AccessColumn<ItemType>(false, false, true, false), 
					new CommentColumn<ItemType>(false, false, true, false), 
					new CommentColumn2<ItemType>(false, false, false, false), 
					new ChecksumColumn2<ItemType>(true, true, true, false), 
					new CardView<ItemType>(true, true, true, false), 
					new DefaultColumnSet<ItemType>(true, true, false, false), 
					new ActionColumn<ItemType>(true, true, false, false), 
					new ChecksumColumn<ItemType>(true, true, false, false), 
					new CameraOwnerSort<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized)
				{
					_Columns.AddRange(new AppendResult[]{
					new ExifSortCriterion31<ItemType>(false, false, false)});
				}

				if (!DisableDefaultSort)
				{
					foreach (var _Column in _Columns)
					{
						var _ColumnItem = _Column;
						_ColumnItem.DisableDefaultSort = false;
					}

					if (ColumnSource != null)
					{
						foreach (AppendResult _SourceColumn in ColumnSource.Columns)
						{
							var _ColumnItem = _SourceColumn; 
							if (_ColumnItem is GroupMarker)
							{
								_Columns.Add (_ColumnItem);
								break;
							}
						}
					}
				}

				Items = _Columns.ToArray();
			}
		}

		public partial class CameraManufacturerColumn<ItemType> : AppendResult
		{
			public CameraManufacturerColumn()
			{
			}

			public CameraManufacturerColumn(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public CameraManufacturerColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override AppendResult Clone()
			{
				return new CameraManufacturerColumn<ItemType>();
			}

			public override string Name
			{
				get
				{
					return "CameraManufacturer";
				}
			}

			public override string Property
			{
				get
				{
					return "__1572714342";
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

			public override void ContinueSort<LargeUnit_Name>(ref IEnumerable<LargeUnit_Name> Enum, out bool _Valid)
			{
				AppendResult _NextOrderBy;
				Append<LargeUnit_Name>(ref Enum, out _NextOrderBy, out _Valid);
				if(_NextOrderBy.NextInChain == null || !_Valid)
					return;

				_NextOrderBy.NextInChain.ContinueSort<LargeUnit_Name>(ref Enum, out _Valid);
			}

			public override void Append<LargeUnit_Name>(ref IEnumerable<LargeUnit_Name> Enum, out AppendResult _NextOrderBy, out bool _Valid)
			{
				Append<LargeUnit_Name>(ref Enum, null, out _NextOrderBy, out _Valid);
			}
		}
	}
}
